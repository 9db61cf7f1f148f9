/*
 * Unity trigger callbacks on an NPC object that look up the entity owning the collider entering or
 * leaving and check whether it is the main role.
 */
using UnityEngine;

public class NPCTrigger : MonoBehaviour {
    public EntityBase entity;

    #region Unity lifecycle

    void OnTriggerEnter(Collider other)
    {
        if (EntityManager.Instance.GetEntityByGameObject(other.gameObject) is EntityMainRole)
        {
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (EntityManager.Instance.GetEntityByGameObject(other.gameObject) is EntityMainRole)
        {
        }
    }
    #endregion
}

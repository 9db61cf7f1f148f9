/*
 * The trigger collider of a door (EntityDoor adds it): when the main role walks in, DoorManager
 * handles the door doorId.
 */
using UnityEngine;

public class DoorTrigger : MonoBehaviour
{
    public int doorId;

    void OnTriggerEnter(Collider other)
    {
        if (EntityManager.Instance.GetEntityByGameObject(other.gameObject) is EntityMainRole)
        {
            DoorManager.Instance.EnterDoorTrigger(doorId);
        }
    }
}

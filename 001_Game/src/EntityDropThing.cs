/*
 * Empty MonoBehaviour; its Start and Update hooks do nothing.
 */
using UnityEngine;
public class EntityDropThing :MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}

/*
 * A boot component that may sit on the Driver object before GameApp takes over; GameApp calls
 * Destory and removes it. It holds nothing on this build, so Destory only stops what it runs.
 */
using UnityEngine;

public class Driver : MonoBehaviour
{
    public void Destory()
    {
        StopAllCoroutines();
    }
}

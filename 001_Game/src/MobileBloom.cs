/*
 * Stand-in for the MobileBloom image effect, a bloom pass on the main camera. There is no renderer
 * behind this build: the component keeps its on/off state (ApplyEffect on, RemoveEffect off) and
 * draws nothing.
 */
using UnityEngine;

public class MobileBloom : MonoBehaviour
{
    public void ApplyEffect()
    {
        enabled = true;
    }

    public void RemoveEffect()
    {
        enabled = false;
    }
}

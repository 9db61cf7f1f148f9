/*
 * The base of the game's own UI scripts (FrameAnimationPublic); it adds nothing to MonoBehaviour.
 */
using UnityEngine;

public class MonoBehaviourExt : MonoBehaviour
{
}

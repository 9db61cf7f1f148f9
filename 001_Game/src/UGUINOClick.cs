/*
 * Lets clicks through: a UI object carrying it, and its children, are never hit by the pointer, so
 * what lies behind (the main screen under the chat box) receives the click instead.
 */
using UnityEngine;

public class UGUINOClick : MonoBehaviour, ICanvasRaycastFilter
{
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        return false;
    }
}

/*
 * A touch that the game can change: TouchManager copies a real touch into it (SetTouch) and
 * makes ones of its own from the mouse and KeyManager from the keyboard, so all input reaches the
 * joysticks and the scene in one form. A touch not made from a finger has fingerId -1.
 */
using UnityEngine;

public class TouchExt
{
    public TouchPhase phase;
    public Vector2 position;
    public int fingerId = -1;
    public Vector2 direction;
    public int tapCount;

    public TouchExt()
    {
    }

    public TouchExt(Touch kTouch)
    {
        SetTouch(kTouch);
    }

    public void SetTouch(Touch kTouch)
    {
        fingerId = kTouch.fingerId;
        position = kTouch.position;
        phase = kTouch.phase;
    }
}

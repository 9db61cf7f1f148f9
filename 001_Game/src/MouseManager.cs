/*
 * Forwards IMGUI mouse down, up and drag events to mouseCallBack, together with the EventSystem's
 * currently selected GameObject.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseManager : Singleton<MouseManager>
{
    public enum MouseEventType
    {
        MouseDown,
        MouseUp,
        MouseDrag,
        MouseClick,
        MouseDBClick,
    };

    public delegate void MouseCallBack(MouseEventType kEvt, GameObject kGO);
    public MouseCallBack mouseCallBack;

    public void Run(bool bRun = true)
    {
    }

    private void OnGUI(float dt)
    {
        if (mouseCallBack == null)
        {
            return;
        }

        // Passes whatever is selected in the UI, which can be null when nothing is selected.
        GameObject kCurGO = EventSystem.current.currentSelectedGameObject;
        Event e = Event.current;

        if (e.isMouse)
        {
            switch (e.type)
            {
                case EventType.MouseDown:
                    mouseCallBack(MouseEventType.MouseDown, kCurGO);
                    break;
                case EventType.MouseUp:
                    mouseCallBack(MouseEventType.MouseUp, kCurGO);
                    break;
                case EventType.MouseDrag:
                    mouseCallBack(MouseEventType.MouseDrag, kCurGO);
                    break;
            }

            // A double click fires MouseDown first and then MouseDBClick for the same event.
            if (e.type == EventType.MouseDown && e.clickCount == 2)
            {
                mouseCallBack(MouseEventType.MouseDBClick, kCurGO);
            }
        }
    }
}

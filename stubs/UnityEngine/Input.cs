// Part of the stand-in for the Unity engine: Input fed by the caller (SetKey, SetMouse, SetTouches are stand-in only), Touch, KeyCode,
// and the IMGUI Event that reflects this frame's input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Touch(int fingerId, Vector2 position, TouchPhase phase, Vector2 deltaPosition = default)
        {
            this.fingerId = fingerId; this.position = position; this.phase = phase; this.deltaPosition = deltaPosition;
        }
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    // A key or button change counts as "down"/"up" from the moment it is fed until the end of the next frame;
    // fed touches last the same way.
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly Dictionary<KeyCode, int> downAt = new Dictionary<KeyCode, int>(), upAt = new Dictionary<KeyCode, int>();
        static Touch[] fedTouches = new Touch[0];
        static int touchesAt = -10;
        internal static Vector3 lastMousePosition;

        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches => Recent(touchesAt) ? (Touch[])fedTouches.Clone() : new Touch[0];

        static bool Recent(int frame) => Time.frameCount <= frame + 1;

        public static void SetKey(KeyCode key, bool down)
        {
            if (down ? !held.Add(key) : !held.Remove(key)) return;
            (down ? downAt : upAt)[key] = Time.frameCount;
        }

        public static void SetMouse(Vector3 position, int button, bool down)
        {
            mousePosition = position;
            SetKey(KeyCode.Mouse0 + button, down);
        }

        public static void SetTouches(params Touch[] touches)
        {
            fedTouches = touches ?? new Touch[0];
            touchesAt = Time.frameCount;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => downAt.TryGetValue(key, out var f) && Recent(f);
        public static bool GetKeyUp(KeyCode key) => upAt.TryGetValue(key, out var f) && Recent(f);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                // Unity smooths these axes over time. Here the value jumps straight to -1, 0 or 1;
                // pressing both keys of one axis gives 0.
                case "Horizontal": return Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow);
                case "Vertical": return Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);
                // The raw change in pixels since the last frame end, without the sensitivity
                // scaling Unity applies.
                case "Mouse X": return mousePosition.x - lastMousePosition.x;
                case "Mouse Y": return mousePosition.y - lastMousePosition.y;
                // Unity throws for an axis name that is not set up; here it gives 0.
                default: return 0f;
            }
        }
        static float Axis(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1f : 0f;

        internal static void NextFrame() => Event.Build();
        internal static void EndFrame() => lastMousePosition = mousePosition;

        internal static void Clear()
        {
            held.Clear(); downAt.Clear(); upAt.Clear();
            fedTouches = new Touch[0]; touchesAt = -10;
            mousePosition = lastMousePosition = Vector3.zero;
        }
    }

    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8 }

    // One event a frame (OnGUI runs once a frame here): a mouse change first, then a key change, else a drag/move, else Repaint.
    public sealed class Event
    {
        static Event frameEvent = new Event();
        public static Event current => frameEvent;
        public EventType type { get; private set; } = EventType.Repaint;
        public KeyCode keyCode { get; private set; }
        public int clickCount { get; private set; }
        public bool isMouse => type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseMove || type == EventType.MouseDrag;

        internal static void Build()
        {
            var e = new Event();
            bool moved = Input.mousePosition != Input.lastMousePosition;
            for (int b = 0; b < 3 && e.type == EventType.Repaint; b++)
            {
                if (Input.GetMouseButtonDown(b)) { e.type = EventType.MouseDown; e.clickCount = 1; }
                else if (Input.GetMouseButtonUp(b)) { e.type = EventType.MouseUp; e.clickCount = 1; }
            }
            if (e.type == EventType.Repaint)
                foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
                {
                    if (k >= KeyCode.Mouse0 || k == KeyCode.None) continue;
                    if (Input.GetKeyDown(k)) { e.type = EventType.KeyDown; e.keyCode = k; break; }
                    if (Input.GetKeyUp(k)) { e.type = EventType.KeyUp; e.keyCode = k; break; }
                }
            if (e.type == EventType.Repaint && moved)
                e.type = Input.GetMouseButton(0) || Input.GetMouseButton(1) ? EventType.MouseDrag : EventType.MouseMove;
            frameEvent = e;
        }
    }
}

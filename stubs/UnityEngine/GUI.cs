// Part of the stand-in for the Unity engine: immediate-mode GUI/GUILayout with nothing drawn. A caller answers them through
// the stand-in-only GUI.PressButton and GUILayout.AnswerTextField.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        static readonly List<string> pressed = new List<string>();

        // The next GUI.Button(rect, text) call with this text returns true, once.
        public static void PressButton(string text) => pressed.Add(text);

        public static bool Button(Rect position, string text) => pressed.Remove(text);

        internal static void Clear() { pressed.Clear(); GUILayout.answers.Clear(); }
    }

    public sealed class GUILayoutOption
    {
        internal readonly float width;
        internal GUILayoutOption(float width) { this.width = width; }
    }

    public static class GUILayout
    {
        internal static readonly Queue<string> answers = new Queue<string>();

        // The next TextField call returns this value, once.
        public static void AnswerTextField(string value) => answers.Enqueue(value);

        public static string TextField(string text, int maxLength, params GUILayoutOption[] options)
        {
            if (answers.Count == 0) return text;
            string v = answers.Dequeue() ?? "";
            return maxLength > 0 && v.Length > maxLength ? v.Substring(0, maxLength) : v;
        }

        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static GUILayoutOption Width(float width) => new GUILayoutOption(width);
    }
}

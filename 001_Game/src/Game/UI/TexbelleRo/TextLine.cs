/*
 * One row of a text block that places each fragment it accepts right after the previous one and
 * grows to cover it. It asks the element for a fragment no wider than the room left, so the row
 * exceeds its set width only by a glyph or picture wider than that alone, which a fresh row takes.
 * It returns null to tell the caller that the row is done.
 */
using UnityEngine;

namespace Game.UI.TexbelleRo
{
    public class TextLine
    {
        private static int _index = 0;
        private float _lineWidth;

        public GameObject GameObject { get; private set; }
        public TextBlock TextBlock { get; private set; }

        public TextLine(TextBlock textBlock, float lineWidth)
        {
            TextBlock = textBlock;
            _lineWidth = lineWidth;
            CreateGameObject();
        }

        private void CreateGameObject()
        {
            GameObject = new GameObject(GetGameObjectName());
            GameObjectHelper.AddTopLeftRectTransform(GameObject, Vector2.zero,  Vector2.zero);
        }

        private string GetGameObjectName()
        {
            return string.Format("textLine_{0}", _index++);
        }

        public GameObject CreateFragment(ContentElement element)
        {
            if(element == null)
            {
                return null;
            }
            var go = element.GetFragment(GetAvailableWidth());
            if(go != null)
            {
                var rect = go.GetComponent<RectTransform>();
                // Fragments sit side by side: on a 200-wide line, fragments of 80 and 50 go at x 0
                // and x 80, Width becomes 130, and 70 is left.
                rect.anchoredPosition = new Vector2(Width, rect.anchoredPosition.y);
                Width += rect.sizeDelta.x;
                GameObjectHelper.AddToParent(go, GameObject);
                UpdateSize(Width, Height);
            }
            return go;
        }

        private float GetAvailableWidth()
        {
            return _lineWidth - Width;
        }

        private void UpdateSize(float w, float h)
        {
            var rect = GameObject.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(w, h);
        }

        public virtual float Width { get; private set; }
        /// <summary>
        /// A line is always one font size high, and TextBlock's layout relies on this.
        /// </summary>
        public virtual float Height { get { return TextBlock.FontData.fontSize; } }
        public Vector2 Position
        {
            get
            {
                var rect = GameObject.GetComponent<RectTransform>();
                return rect.anchoredPosition;
            }
            set
            {
                var rect = GameObject.GetComponent<RectTransform>();
                rect.anchoredPosition = value;
            }

        }
    }
}

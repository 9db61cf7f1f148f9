/*
 * Keeps the graphics of a UI object drawn only while its rect (SelfRectTransform, by default its own)
 * overlaps the Boundary rect, so pooled HUD numbers and texts parked or moved outside the HUD root are
 * not drawn. Both rects lie in the plane of the canvas that UICamera draws, so they are compared in
 * world space. With no Boundary nothing is changed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI.UIComponent
{
    public class RenderingAgent : MonoBehaviour
    {
        public Camera UICamera { get; set; }
        public RectTransform Boundary { get; set; }
        public RectTransform SelfRectTransform { get; set; }

        void LateUpdate()
        {
            RectTransform self = SelfRectTransform != null ? SelfRectTransform : transform as RectTransform;
            if (Boundary == null || self == null)
                return;
            bool visible = Overlaps(WorldRect(self), WorldRect(Boundary));
            foreach (Graphic graphic in self.gameObject.GetComponents<Graphic>())
                graphic.enabled = visible;
        }

        private static Rect WorldRect(RectTransform trans)
        {
            Rect r = trans.rect;
            Vector3 pos = trans.position, scale = trans.lossyScale;
            return new Rect(pos.x + r.x * scale.x, pos.y + r.y * scale.y, r.width * scale.x, r.height * scale.y);
        }

        private static bool Overlaps(Rect a, Rect b)
        {
            return a.x < b.x + b.width && b.x < a.x + a.width && a.y < b.y + b.height && b.y < a.y + a.height;
        }
    }
}

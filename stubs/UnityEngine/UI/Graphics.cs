// Part of the stand-in for the Unity engine: uGUI graphics (Graphic, Image, RawImage, Text, Mask, layout groups, raycaster),
// text measuring (TextGenerator: each glyph fontSize * 0.5 wide, rich-text tags zero wide), UIVertex and RectTransformUtility.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector2 uv0;
        public static UIVertex simpleVert = new UIVertex { color = new Color32(255, 255, 255, 255) };
    }

    public struct UICharInfo { public float charWidth; }

    public struct TextGenerationSettings
    {
        public Font font;
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public FontStyle fontStyle;
        public TextAnchor textAnchor;
        public bool generateOutOfBounds;
        public Vector2 generationExtents;
        public Vector2 pivot;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
    }

    // One character record and one quad (4 vertices) per character of the string, laid out on one line.
    public sealed class TextGenerator
    {
        static readonly Regex tag = new Regex(@"</?(b|i|size|color|material|quad)(=[^>]*)?>", RegexOptions.Compiled);
        readonly List<UICharInfo> chars = new List<UICharInfo>();
        readonly List<UIVertex> vertices = new List<UIVertex>();
        public IList<UICharInfo> characters => chars;
        public IList<UIVertex> verts => vertices;

        internal static float GlyphWidth(int fontSize) => fontSize * 0.5f;

        public bool Populate(string str, TextGenerationSettings settings)
        {
            chars.Clear(); vertices.Clear();
            if (str == null) return false;
            var zero = new bool[str.Length];
            if (settings.richText) foreach (Match m in tag.Matches(str)) for (int i = 0; i < m.Length; i++) zero[m.Index + i] = true;
            float x = 0f, w = GlyphWidth(settings.fontSize), h = settings.fontSize;
            for (int i = 0; i < str.Length; i++)
            {
                float cw = zero[i] || char.IsControl(str[i]) ? 0f : w;
                chars.Add(new UICharInfo { charWidth = cw });
                float qw = str[i] == ' ' ? 0f : cw;
                foreach (var p in new[] { new Vector3(x, 0f), new Vector3(x + qw, 0f), new Vector3(x + qw, -h), new Vector3(x, -h) })
                    vertices.Add(new UIVertex { position = p, color = settings.color });
                x += cw;
            }
            return true;
        }
    }

    public static class RectTransformUtility
    {
        // Screen-space overlay: screen points are world points, so this is the inverse of the rect's transform.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // This stub ignores the cam argument and always returns true. Unity, given a camera,
            // casts a ray from it to the rect's plane and returns false when that ray misses.
            localPoint = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            return true;
        }
    }
}

namespace UnityEngine.Sprites
{
    public static class DataUtility
    {
        /// <summary>
        /// This stub always gives the full 0 to 1 range, whatever the sprite. Unity gives the
        /// sprite's outer UV rectangle within its texture, which is smaller for a packed sprite.
        /// </summary>
        public static Vector4 GetOuterUV(Sprite sprite) => new Vector4(0f, 0f, 1f, 1f);
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(CanvasRenderer))]
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        Color tint = Color.white;
        Material mat;
        internal Color canvasColor = Color.white;

        public Color color { get => tint; set => tint = value; }
        public virtual Material material { get => mat; set => mat = value; }
        public RectTransform rectTransform => transform as RectTransform;

        // No renderer: the alpha is set at once.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasColor.a = alpha;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>();
        /// <summary>
        /// These mark nothing in this stub, as it has no rebuild. In Unity they queue the graphic
        /// for a layout, vertex or material rebuild.
        /// </summary>
        public virtual void SetAllDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }
        public virtual void SetNativeSize() { }

        // One quad over the rect, in the graphic's color.
        protected virtual void OnFillVBO(List<UIVertex> vbo)
        {
            var r = rectTransform.rect;
            var v = UIVertex.simpleVert;
            v.color = tint;
            v.position = new Vector3(r.x, r.y); v.uv0 = new Vector2(0f, 0f); vbo.Add(v);
            v.position = new Vector3(r.x, r.y + r.height); v.uv0 = new Vector2(0f, 1f); vbo.Add(v);
            v.position = new Vector3(r.x + r.width, r.y + r.height); v.uv0 = new Vector2(1f, 1f); vbo.Add(v);
            v.position = new Vector3(r.x + r.width, r.y); v.uv0 = new Vector2(1f, 0f); vbo.Add(v);
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        float fill = 1f;
        Sprite overrideSpriteV;
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get => overrideSpriteV ?? sprite; set => overrideSpriteV = value; }
        public Type type { get; set; }
        public bool preserveAspect { get; set; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }

        public override void SetNativeSize()
        {
            var s = overrideSprite;
            // Unity also sets anchorMax to anchorMin and scales the size by the sprite's pixels
            // per unit relative to the canvas. Here the textureRect size is copied unchanged.
            if (s != null && rectTransform != null) rectTransform.sizeDelta = s.textureRect.size;
        }
    }

    public class RawImage : MaskableGraphic { public Texture texture { get; set; } }

    public class FontData
    {
        public static FontData defaultFontData => new FontData();
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public bool richText { get; set; } = true;
        public TextAnchor alignment { get; set; }
    }

    public class Text : MaskableGraphic
    {
        string content = "";
        public string text { get => content; set => content = value ?? ""; }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public bool supportRichText { get; set; } = true;
        public TextAnchor alignment { get; set; }

        float LineWidth(string line)
        {
            var gen = new TextGenerator();
            gen.Populate(line, new TextGenerationSettings { fontSize = fontSize, richText = supportRichText });
            float w = 0f;
            foreach (var c in gen.characters) w += c.charWidth;
            return w;
        }

        // Approximate: each visible character is fontSize * 0.5 wide; lines break at '\n' and wrap at the rect's width.
        public float preferredWidth
        {
            get { float w = 0f; foreach (var line in content.Split('\n')) w = Mathf.Max(w, LineWidth(line)); return w; }
        }

        public float preferredHeight
        {
            get
            {
                float width = rectTransform != null ? rectTransform.rect.width : 0f;
                int lines = 0;
                foreach (var line in content.Split('\n'))
                    lines += width > 0f ? Mathf.Max(1, Mathf.CeilToInt(LineWidth(line) / width)) : 1;
                return lines * fontSize * lineSpacing;
            }
        }
    }

    /// <summary>
    /// This stub only holds the setting and does not clip children, unlike Unity's Mask.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class Mask : UIBehaviour { public bool showMaskGraphic { get; set; } = true; }

    public class GraphicRaycaster : UIBehaviour { }

    /// <summary>
    /// Layout groups here only keep their settings and never position children, whereas Unity's
    /// arrange the child rects when layout is rebuilt.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour { }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; }
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
    }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}

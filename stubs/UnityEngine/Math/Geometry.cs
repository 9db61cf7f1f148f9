// Part of the stand-in for the Unity engine: Rect, Bounds, Ray, RaycastHit and LayerMask.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Rect
    {
        public float x, y;
        float w, h;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; w = width; h = height; }
        public float width { get => w; set => w = value; }
        public float height { get => h; set => h = value; }
        public Vector2 size => new Vector2(w, h);
        public float xMin => x;
        public float yMin => y;
        public float xMax => x + w;
        public float yMax => y + h;
        public override string ToString() => $"(x:{x:F2}, y:{y:F2}, width:{w:F2}, height:{h:F2})";
    }

    public struct Bounds
    {
        Vector3 c, e;
        public Bounds(Vector3 center, Vector3 size) { c = center; e = size * 0.5f; }
        public Vector3 center => c;
        public Vector3 extents => e;
        public Vector3 size => e * 2f;
        public Vector3 min => c - e;
        public Vector3 max => c + e;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        // Built-in layers keep Unity's numbers; a project layer gets the next free number (8..31) the first time it is named.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            lock (names)
            {
                int i = names.IndexOf(layerName);
                if (i >= 0) return i;
                if (names.Count >= 32) return -1;
                // Unity returns -1 for a name not set up in the project. Here any new name is
                // accepted while fewer than 32 are stored.
                names.Add(layerName);
                return names.Count - 1;
            }
        }
    }
}

// Part of the stand-in for the Unity engine: Transform (hierarchy, local/world composition) and RectTransform (anchored layout values).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        internal Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        internal virtual Vector3 LocalPos { get => lp; set => lp = value; }
        public Vector3 localPosition { get => LocalPos; set => LocalPos = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

        internal Transform Root { get { var t = this; while (t.parentTr != null) t = t.parentTr; return t; } }
        internal Matrix4x4 LocalToWorld => parentTr == null ? Matrix4x4.TRS(LocalPos, lr, ls) : parentTr.LocalToWorld * Matrix4x4.TRS(LocalPos, lr, ls);
        public Vector3 TransformPoint(Vector3 p) => LocalToWorld.MultiplyPoint3x4(p);
        internal Vector3 InverseTransformPoint(Vector3 p) => LocalToWorld.inverse.MultiplyPoint3x4(p);

        public Vector3 position
        {
            get => parentTr == null ? LocalPos : parentTr.TransformPoint(LocalPos);
            set => LocalPos = parentTr == null ? value : parentTr.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentTr == null ? lr : parentTr.rotation * lr;
            set => lr = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentTr == null ? ls : Vector3.Scale(parentTr.lossyScale, ls);
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Transform parent { get => parentTr; set => SetParent(value, true); }
        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if ((object)parent == parentTr) return;
            for (var p = parent; p != null; p = p.parentTr) if (p == this) return;
            bool wasActive = owner.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            Reparent(parent);
            if (worldPositionStays)
            {
                rotation = wr;
                Vector3 ps = parentTr == null ? Vector3.one : parentTr.lossyScale;
                ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
                position = wp;
            }
            if (wasActive != owner.activeInHierarchy) EngineLoop.RefreshTree(owner);
        }
        static float Div(float a, float b) => b == 0f ? a : a / b;

        internal void Reparent(Transform parent)
        {
            parentTr?.children.Remove(this);
            parentTr = Alive(parent) ? parent : null;
            parentTr?.children.Add(this);
        }

        internal virtual void CopyLocal(Transform src) { lp = src.lp; lr = src.lr; ls = src.ls; }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Transform Find(string name)
        {
            if (name == null) return null;
            Transform cur = this;
            foreach (var part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var ch in cur.children) if (ch.owner.name == part) { next = ch; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }
        public Transform FindChild(string name) => Find(name);

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void SetSiblingIndex(int index)
        {
            // A root transform keeps its place in this stub, whereas Unity reorders root objects
            // within their scene.
            if (parentTr == null) return;
            var list = parentTr.children;
            list.Remove(this);
            list.Insert(index < 0 ? 0 : index > list.Count ? list.Count : index, this);
        }

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Rotate(Vector3 eulerAngles) => lr = lr * Quaternion.Euler(eulerAngles);
        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));
        public void Rotate(Vector3 axis, float angle) => lr = lr * Quaternion.AngleAxis(angle, axis);
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, Vector3.up);
        }
    }

    // localPosition is derived from anchoredPosition and the parent's rect, so the two always agree.
    public sealed class RectTransform : Transform
    {
        Vector2 anchorMinV = new Vector2(0.5f, 0.5f), anchorMaxV = new Vector2(0.5f, 0.5f), pivotV = new Vector2(0.5f, 0.5f);
        Vector2 anchoredPos, size = new Vector2(100f, 100f);
        float z;

        public Vector2 anchoredPosition { get => anchoredPos; set => anchoredPos = value; }
        public Vector2 sizeDelta { get => size; set => size = value; }
        public Vector2 anchorMin { get => anchorMinV; set => anchorMinV = value; }
        public Vector2 anchorMax { get => anchorMaxV; set => anchorMaxV = value; }
        public Vector2 pivot { get => pivotV; set => pivotV = value; }

        Rect ParentRect => parentTr is RectTransform p ? p.rect : new Rect(0f, 0f, Screen.width, Screen.height);

        // A root canvas covers the screen, as a screen-space canvas does.
        public Rect rect
        {
            get
            {
                if (parentTr == null && owner != null && owner.GetComponent<Canvas>() != null)
                    return new Rect(-pivotV.x * Screen.width, -pivotV.y * Screen.height, Screen.width, Screen.height);
                Vector2 ps = ParentRect.size;
                float w = ps.x * (anchorMaxV.x - anchorMinV.x) + size.x, h = ps.y * (anchorMaxV.y - anchorMinV.y) + size.y;
                return new Rect(-pivotV.x * w, -pivotV.y * h, w, h);
            }
        }

        Vector2 AnchorReference
        {
            get
            {
                if (!(parentTr is RectTransform)) return Vector2.zero;
                Rect pr = ParentRect;
                float ax = anchorMinV.x + (anchorMaxV.x - anchorMinV.x) * pivotV.x, ay = anchorMinV.y + (anchorMaxV.y - anchorMinV.y) * pivotV.y;
                return new Vector2(pr.x + pr.width * ax, pr.y + pr.height * ay);
            }
        }

        internal override Vector3 LocalPos
        {
            get { var r = AnchorReference; return new Vector3(r.x + anchoredPos.x, r.y + anchoredPos.y, z); }
            set { var r = AnchorReference; anchoredPos = new Vector2(value.x - r.x, value.y - r.y); z = value.z; }
        }

        public Vector2 offsetMin
        {
            get => anchoredPos - Vector2.Scale(size, pivotV);
            set
            {
                Vector2 d = value - offsetMin;
                size -= d;
                anchoredPos += Vector2.Scale(d, Vector2.one - pivotV);
            }
        }
        public Vector2 offsetMax
        {
            get => anchoredPos + Vector2.Scale(size, Vector2.one - pivotV);
            set
            {
                Vector2 d = value - offsetMax;
                size += d;
                anchoredPos += Vector2.Scale(d, pivotV);
            }
        }

        internal override void CopyLocal(Transform src)
        {
            base.CopyLocal(src);
            if (src is RectTransform r)
            {
                anchorMinV = r.anchorMinV; anchorMaxV = r.anchorMaxV; pivotV = r.pivotV;
                anchoredPos = r.anchoredPos; size = r.size; z = r.z;
            }
            else LocalPos = src.lp;
        }
    }
}

// Part of the stand-in for the Unity engine: GameObject (components, activation, Find, AddComponent/GetComponent).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool selfActive = true;
        internal bool dontDestroy;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            tr = components != null && components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            tr.owner = this;
            this.components.Add(tr);
            EngineLoop.gameObjects.Add(this);
            if (components != null) foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;

        // A prefab-like object that lives outside the scene (not found, not updated) until it is instantiated.
        internal static GameObject CreateAsset(string name)
        {
            var go = new GameObject(name);
            EngineLoop.gameObjects.Remove(go);
            return go;
        }
        /// <summary>
        /// Any int is stored here; Unity only accepts layers 0 to 31 and reports an error for
        /// others.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted here; Unity throws when the tag is not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Renderer renderer => GetComponent<Renderer>();
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && (tr.parentTr == null || tr.parentTr.owner.activeInHierarchy);
        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (selfActive == value || isDestroyed) return;
            selfActive = value;
            EngineLoop.RefreshTree(this);
        }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            var all = EngineLoop.gameObjects.ToArray();
            if (name.IndexOf('/') < 0)
                return all.FirstOrDefault(g => !g.isDestroyed && g.name == name && g.activeInHierarchy);
            bool rootOnly = name.StartsWith("/");
            string path = name.TrimStart('/');
            int cut = path.IndexOf('/');
            string first = cut < 0 ? path : path.Substring(0, cut), rest = cut < 0 ? "" : path.Substring(cut + 1);
            foreach (var g in all)
            {
                if (g.isDestroyed || g.name != first || rootOnly && g.tr.parentTr != null) continue;
                var t = rest.Length == 0 ? g.tr : g.tr.Find(rest);
                if (t != null && t.owner.activeInHierarchy) return t.owner;
            }
            return null;
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>().mesh = new Mesh();
            go.AddComponent<MeshRenderer>();
            // The mesh is empty and the collider is a BoxCollider for every type. Unity gives each
            // primitive its own shape and a matching collider (SphereCollider, CapsuleCollider,
            // MeshCollider and so on).
            go.AddComponent<BoxCollider>();
            return go;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            var c = CreateComponent(componentType);
            if (c is MonoBehaviour mb) mb.Refresh();
            return c;
        }

        public Component AddComponent(string className)
        {
            var t = EngineLoop.FindType(className);
            if (t == null) { Debug.LogError("AddComponent: no script class named " + className); return null; }
            return AddComponent(t);
        }

        // Makes and attaches a component without calling its messages (Instantiate runs them once the tree is complete).
        internal Component CreateComponent(Type t)
        {
            if (isDestroyed || t == null) return null;
            if (t == typeof(Transform)) return tr;
            if (t == typeof(RectTransform)) { MakeRectTransform(); return tr; }
            if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract)
            {
                Debug.LogError("AddComponent: " + t.Name + " is not a component class");
                return null;
            }
            foreach (RequireComponent req in t.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.type != null && GetComponent(req.type) == null) CreateComponent(req.type);
            // No DisallowMultipleComponent check, so a second copy of the same class is always
            // attached; Unity refuses to add it.
            var c = (Component)Activator.CreateInstance(t, true);
            c.owner = this;
            components.Add(c);
            if (c is MonoBehaviour mb) EngineLoop.behaviours.Add(mb);
            if (c is Canvas && tr.parentTr == null) tr.localPosition = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
            return c;
        }

        void MakeRectTransform()
        {
            if (tr is RectTransform) return;
            var old = tr;
            var rt = new RectTransform { owner = this };
            rt.parentTr = old.parentTr;
            if (old.parentTr != null) old.parentTr.children[old.parentTr.children.IndexOf(old)] = rt;
            rt.children.AddRange(old.children);
            foreach (var ch in rt.children) ch.parentTr = rt;
            rt.localRotation = old.localRotation;
            rt.localScale = old.localScale;
            rt.localPosition = old.localPosition;
            components[components.IndexOf(old)] = rt;
            tr = rt;
            old.isDestroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t && !c.isDestroyed) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.isDestroyed) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (var c in components) if (!c.isDestroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }

        public T[] GetComponents<T>() => components.Where(c => !c.isDestroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => Descendants(false).SelectMany(g => g.components).Where(c => !c.isDestroyed).OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
            => Descendants(includeInactive).SelectMany(g => g.components).Where(c => !c.isDestroyed).OfType<T>().ToArray();

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
            => Descendants(includeInactive).SelectMany(g => g.components).Where(c => !c.isDestroyed && type.IsInstanceOfType(c)).ToArray();

        public T GetComponentInParent<T>()
        {
            for (var t = tr; t != null; t = t.parentTr)
                if (t.owner.activeInHierarchy) { var c = t.owner.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        // Depth-first, this object first; inactive branches are left out unless asked for.
        internal IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var ch in tr.children.ToArray())
                foreach (var g in ch.owner.Descendants(includeInactive)) yield return g;
        }
    }
}

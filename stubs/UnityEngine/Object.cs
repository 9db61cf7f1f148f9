// Part of the stand-in for the Unity engine: Object (with "destroyed equals null"), Component, Behaviour, and the script attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }

    public class Object
    {
        static int lastId;
        readonly int instanceId = System.Threading.Interlocked.Increment(ref lastId);
        internal bool isDestroyed;
        internal bool destroyQueued;
        string objName = "";

        public virtual string name { get => objName; set => objName = value; }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => instanceId;

        internal static bool Alive(Object o) => (object)o != null && !o.isDestroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            return !Alive(a) && !Alive(b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }
        public override int GetHashCode() => instanceId;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // Destroy takes effect at the end of the current (or next) frame, as in Unity.
        public static void Destroy(Object obj)
        {
            if (!Alive(obj) || obj.destroyQueued) return;
            obj.destroyQueued = true;
            EngineLoop.destroyQueue.Add(obj);
        }

        /// <summary>
        /// allowDestroyingAssets is ignored, so an asset is destroyed like any other object. Unity
        /// refuses to destroy assets unless that flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) => EngineLoop.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Given a child object, this marks the root of its whole tree. Unity only accepts root
            // GameObjects (or their components) and warns otherwise.
            if (Alive(go)) go.transform.Root.owner.dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static Object FindObjectOfType(Type type) => FindObjectsOfType<Object>().FirstOrDefault(o => type.IsInstanceOfType(o));

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var go in EngineLoop.gameObjects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) found.Add(g);
                foreach (var c in go.components) if (c is T t && !(c is Behaviour b && !b.enabled)) found.Add(t);
            }
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner?.transform;
        public override string name { get => owner != null ? owner.name : base.name; set { if (owner != null) owner.name = value; else base.name = value; } }
        public string tag { get => owner.tag; set => owner.tag = value; }
        public Camera camera => owner.GetComponent<Camera>();
        public Renderer renderer => owner.GetComponent<Renderer>();

        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set { if (isEnabled == value) return; isEnabled = value; EnabledChanged(); }
        }
        public bool isActiveAndEnabled => isEnabled && owner != null && owner.activeInHierarchy;
        internal virtual void EnabledChanged() { }
    }

    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }
    [AttributeUsage(AttributeTargets.Field, Inherited = true)]
    public abstract class PropertyAttribute : Attribute { }

    // Instantiate: copies a GameObject tree with new component instances. Public and [SerializeField] fields are copied
    // shallowly (arrays and lists as new containers); references into the copied tree are pointed at the copies;
    // UnityEvents get fresh, empty instances.
    static class Cloner
    {
        internal static Object Clone(Object original)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return CloneTree(go, out _);
            if (original is Component c)
            {
                CloneTree(c.gameObject, out var map);
                return (Object)map[c];
            }
            var copy = original is Material m ? new Material(m) : (Object)CloneAsset(original);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static object CloneAsset(Object o)
        {
            var copy = Activator.CreateInstance(o.GetType(), true);
            foreach (var f in Fields(o.GetType())) f.SetValue(copy, f.GetValue(o));
            return copy;
        }

        static GameObject CloneTree(GameObject src, out Dictionary<object, object> map)
        {
            map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            var root = CopyObjects(src, null, map, pairs);
            root.name = src.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            EngineLoop.RefreshTree(root);
            return root;
        }

        static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var dst = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            dst.layer = src.layer; dst.tag = src.tag; dst.selfActive = src.selfActive;
            map[src] = dst;
            if (parent != null) dst.transform.Reparent(parent);
            foreach (var c in src.components.ToArray())
            {
                if (!Object.Alive(c)) continue;
                Component copy = c is Transform ? dst.transform
                    : dst.components.FirstOrDefault(x => x.GetType() == c.GetType() && !map.ContainsValue(x)) ?? dst.CreateComponent(c.GetType());
                if (copy == null) continue;
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in src.transform.children.ToArray())
                CopyObjects(child.gameObject, dst.transform, map, pairs);
            return dst;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        // Fields below Component/Behaviour/MonoBehaviour; stand-in types keep all their state, project types what Unity serialises.
        static FieldInfo[] Fields(Type t)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(t, out var fs)) return fs;
                var list = new List<FieldInfo>();
                for (var k = t; k != null && k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component) && k != typeof(Object); k = k.BaseType)
                {
                    bool engine = k.Assembly == typeof(Object).Assembly;
                    foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                        if (engine || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serialisable(f.FieldType)) list.Add(f);
                    }
                }
                return fieldCache[t] = list.ToArray();
            }
        }

        static bool Serialisable(Type t)
        {
            if (t.IsArray) return Serialisable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialisable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract && !typeof(Object).IsAssignableFrom(t)) return false;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Transform ft) { ((Transform)to).CopyLocal(ft); return; }
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            foreach (var f in Fields(from.GetType())) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var m)) return m;
            // A copied UnityEvent starts empty here. Unity's Instantiate carries the serialized
            // persistent listeners over to the clone.
            if (v is Events.UnityEventBase) return Activator.CreateInstance(v.GetType(), true);
            if (v is Array arr && arr.Rank == 1)
            {
                var copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) { var e = copy.GetValue(i); if (e != null && map.TryGetValue(e, out var me)) copy.SetValue(me, i); }
                return copy;
            }
            if (v is System.Collections.IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (System.Collections.IList)Activator.CreateInstance(v.GetType());
                foreach (var e in list) copy.Add(e != null && map.TryGetValue(e, out var me) ? me : e);
                return copy;
            }
            // Any other value passes through as the same reference, including an instance of a
            // [Serializable] class, so the original and the clone share it. Unity gives the clone
            // its own copy of serialized class data.
            return v;
        }
    }
}

// Part of the stand-in for the Unity engine: TextAsset, AssetBundle and Resources. An AssetBundle is a plain folder or a zip
// (or, failing both, a single file); each file becomes a TextAsset, or a blank placeholder for art (a .prefab may outline
// its object tree, see Prefab). Resources.Load reads the "Resources" folder under Application.dataPath the same way.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public sealed class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(string name, byte[] data) { this.name = name; this.data = data ?? new byte[0]; }
        public byte[] bytes => data;
        public string text => AssetFiles.Decode(data);
        public override string ToString() => text;
    }

    static class AssetFiles
    {
        static readonly HashSet<string> art = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            { ".png", ".jpg", ".tga", ".prefab", ".mat", ".ogg", ".wav", ".mp3", ".mp4", ".shader", ".anim", ".controller", ".fbx" };

        internal static bool IsArt(string file) => art.Contains(Path.GetExtension(file));

        internal static string Decode(byte[] data)
        {
            if (data == null) return "";
            int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(data, skip, data.Length - skip);
        }

        // The asset for one file: its name is the file name without extension, as Unity names assets.
        internal static Object Make(string file, Func<byte[]> read, Type wanted = null)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            Object o;
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png": case ".jpg": case ".tga":
                    var tex = new Texture2D(2, 2);
                    o = wanted == typeof(Sprite) ? new Sprite { texture = tex } : (Object)tex;
                    break;
                case ".prefab": o = Prefab(name, read()); break;
                case ".fbx": o = GameObject.CreateAsset(name); break;
                case ".mat": o = new Material(new Shader { name = "Standard" }); break;
                case ".ogg": case ".wav": case ".mp3": o = new AudioClip(); break;
                case ".shader": o = new Shader(); break;
                case ".controller": o = new RuntimeAnimatorController(); break;
                case ".mp4": case ".anim": o = new Object(); break;
                default: o = new TextAsset(name, read()); break;
            }
            o.name = name;
            return o;
        }

        // A .prefab file is empty (a blank object) or an outline of the object tree: one object a line, the root first,
        // each child indented one step (two spaces or a tab) under its parent, written "name" or "name : Class Class"
        // with the component classes it carries; a renderer gets a blank material. The root takes the file's name.
        static GameObject Prefab(string name, byte[] data)
        {
            var root = GameObject.CreateAsset(name);
            var parents = new List<(int depth, GameObject go)>();
            foreach (string raw in Decode(data).Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                string text = line.TrimStart(' ', '\t');
                if (text.Length == 0) continue;
                int depth = line.Substring(0, line.Length - text.Length).Replace("\t", "  ").Length / 2;
                int colon = text.IndexOf(" : ", StringComparison.Ordinal);
                GameObject go = root;
                if (parents.Count > 0)
                {
                    while (parents.Count > 1 && parents[parents.Count - 1].depth >= depth) parents.RemoveAt(parents.Count - 1);
                    go = GameObject.CreateAsset(colon < 0 ? text : text.Substring(0, colon));
                    go.transform.Reparent(parents[parents.Count - 1].go.transform);
                }
                if (colon >= 0)
                    foreach (string cls in text.Substring(colon + 3).Split(' ', StringSplitOptions.RemoveEmptyEntries))
                    {
                        var type = EngineLoop.FindType(cls);
                        if (type == null) { Debug.LogError("Prefab " + name + ": no component class named " + cls); continue; }
                        var c = go.CreateComponent(type);
                        if (c is MonoBehaviour mb) EngineLoop.behaviours.Remove(mb);
                        if (c is Renderer r) r.sharedMaterial = new Material(new Shader { name = "Standard" });
                    }
                parents.Add((depth, go));
            }
            return root;
        }
    }

    public sealed class AssetBundle : Object
    {
        readonly List<Object> assets = new List<Object>();
        readonly string bundleName;

        AssetBundle(string bundleName) { this.bundleName = bundleName; name = bundleName; }

        internal static AssetBundle FromFolder(string dir)
        {
            var b = new AssetBundle(Path.GetFileNameWithoutExtension(dir.TrimEnd('/', '\\')));
            foreach (var f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                b.assets.Add(AssetFiles.Make(f, () => File.ReadAllBytes(f)));
            return b;
        }

        // A zip archive, or else the single file itself.
        internal static AssetBundle FromBytes(string sourceName, byte[] data)
        {
            var b = new AssetBundle(Path.GetFileNameWithoutExtension(sourceName));
            if (data.Length >= 4 && data[0] == 'P' && data[1] == 'K' && data[2] == 3 && data[3] == 4)
            {
                using var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read);
                foreach (var e in zip.Entries.Where(e => e.Name.Length > 0).OrderBy(e => e.FullName, StringComparer.Ordinal))
                {
                    var entry = e;
                    b.assets.Add(AssetFiles.Make(entry.FullName, () =>
                    {
                        using var s = entry.Open();
                        var ms = new MemoryStream();
                        s.CopyTo(ms);
                        return ms.ToArray();
                    }));
                }
            }
            else b.assets.Add(AssetFiles.Make(sourceName, () => data));
            return b;
        }

        public Object[] LoadAll() => assets.Where(a => !a.isDestroyed).ToArray();

        // The only asset, else the asset named like the bundle, else the first one.
        public Object mainAsset
            => assets.Count == 1 ? assets[0] : assets.FirstOrDefault(a => a.name == bundleName) ?? assets.FirstOrDefault();

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (var a in assets) DestroyImmediate(a);
            assets.Clear();
            isDestroyed = true;
        }
    }

    public static class Resources
    {
        public static Object Load(string path) => Load(path, null);
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        static Object Load(string path, Type wanted)
        {
            string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
            string stem = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            var files = Directory.GetFiles(dir, stem + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == stem).OrderBy(f => f, StringComparer.Ordinal);
            foreach (var f in files)
            {
                var o = AssetFiles.Make(f, () => File.ReadAllBytes(f), wanted);
                if (wanted == null || wanted.IsInstanceOfType(o)) return o;
            }
            return null;
        }

        public static void UnloadAsset(Object assetToUnload) { }
    }
}

// Part of the stand-in for the Unity engine: cameras, renderers, materials, shaders, textures, meshes, sprites, fonts, canvas,
// terrain, Screen and SystemInfo. Nothing is drawn; members hold their values (Camera projection math is real).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }
    public enum RenderTextureReadWrite { Default, Linear, sRGB }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public bool isOrthoGraphic { get => orthographic; set => orthographic = value; }
        public float orthographicSize { get; set; } = 5f;
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public float aspect => pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight;

        // The enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var go in EngineLoop.gameObjects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy) { var c = go.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
                return null;
            }
        }

        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                // camera space looks down -z: the third row is negated
                var m = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
                m.n.M13 = -m.n.M13; m.n.M23 = -m.n.M23; m.n.M33 = -m.n.M33; m.n.M43 = -m.n.M43;
                return m;
            }
        }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                // OpenGL-style clip space, as Unity reports it (element [r,c] is n.M(c+1)(r+1))
                var p = new Matrix4x4();
                float n = nearClipPlane, f = farClipPlane;
                if (orthographic)
                {
                    float h = orthographicSize, w = h * aspect;
                    p.n.M11 = 1f / w; p.n.M22 = 1f / h; p.n.M33 = -2f / (f - n); p.n.M43 = -(f + n) / (f - n); p.n.M44 = 1f;
                }
                else
                {
                    float t = 1f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
                    p.n.M11 = t / aspect; p.n.M22 = t; p.n.M33 = -(f + n) / (f - n); p.n.M43 = -2f * f * n / (f - n); p.n.M34 = -1f;
                }
                return p;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector4 v = worldToCameraMatrix * new Vector4(position.x, position.y, position.z, 1f);
            Vector4 c = projectionMatrix * v;
            float w = Math.Abs(c.w) < 1e-7f ? 1e-7f : c.w;
            return new Vector3((c.x / w + 1f) * 0.5f, (c.y / w + 1f) * 0.5f, -v.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float nx = position.x / pixelWidth * 2f - 1f, ny = position.y / pixelHeight * 2f - 1f;
            var inv = (projectionMatrix * worldToCameraMatrix).inverse;
            Vector4 a = inv * new Vector4(nx, ny, -1f, 1f), b = inv * new Vector4(nx, ny, 1f, 1f);
            Vector3 pa = (Vector3)a / a.w, pb = (Vector3)b / b.w;
            return new Ray(pa, pb - pa);
        }

        public void Render() { }
        public void RenderWithShader(Shader shader, string replacementTag) { }
        public void SetTargetBuffers(RenderBuffer colorBuffer, RenderBuffer depthBuffer) { }
    }

    public class Renderer : Component
    {
        Material[] materials = new Material[0];
        bool instanced;
        public Material sharedMaterial { get => materials.Length > 0 ? materials[0] : null; set { materials = new[] { value }; instanced = false; } }
        public Material[] sharedMaterials => (Material[])materials.Clone();
        // Like Unity, reading material gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!instanced && sharedMaterial != null) { materials[0] = new Material(sharedMaterial); instanced = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; instanced = true; }
        }
        public int sortingOrder { get; set; }
    }
    public class MeshRenderer : Renderer { }
    public class ParticleRenderer : Renderer { }
    /// <summary>
    /// BakeMesh leaves the mesh untouched, unlike Unity, which fills it with the renderer's current
    /// pose.
    /// </summary>
    public class SkinnedMeshRenderer : Renderer { public void BakeMesh(Mesh mesh) { } }

    public sealed class Mesh : Object { }
    public sealed class MeshFilter : Component
    {
        /// <summary>
        /// mesh and sharedMesh are the same object here, unlike Unity, where reading mesh gives the
        /// filter its own copy.
        /// </summary>
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get => mesh; set => mesh = value; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        /// <summary>
        /// The source text is ignored and the shader is a new one named "Custom", unlike Unity,
        /// which builds the shader from that text.
        /// </summary>
        public Material(string contents) { shader = new Shader { name = "Custom" }; }
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name; renderQueue = source.renderQueue;
            foreach (var kv in source.props) props[kv.Key] = kv.Value;
        }
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;
        T Get<T>(string key, T fallback) => props.TryGetValue(key, out var v) && v is T t ? t : fallback;
        public Color GetColor(string name) => Get(name, Color.white);
        public void SetColor(string name, Color value) => props[name] = value;
        public float GetFloat(string name) => Get(name, 0f);
        public void SetFloat(string name, float value) => props[name] = value;
        public Vector4 GetVector(string name) => Get(name, Vector4.zero);
        public void SetVector(string name, Vector4 value) => props[name] = value;
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        public void SetTexture(string name, Texture value) => props[name] = value;
        public Vector2 GetTextureOffset(string name) => Get(name + "#offset", Vector2.zero);
        public void SetTextureOffset(string name, Vector2 value) => props[name + "#offset"] = value;
        public Vector2 GetTextureScale(string name) => Get(name + "#scale", Vector2.one);
        public void SetTextureScale(string name, Vector2 value) => props[name + "#scale"] = value;
    }

    public sealed class Shader : Object
    {
        internal static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
        internal Shader() { }
        /// <summary>
        /// Always gives a new Shader with the requested name and never null, unlike Unity, which
        /// returns null when no shader of that name exists.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        public static void SetGlobalFloat(string name, float value) => globals[name] = value;
        public static void SetGlobalVector(string name, Vector4 value) => globals[name] = value;
        public static void SetGlobalMatrix(string name, Matrix4x4 value) => globals[name] = value;
        public static void SetGlobalTexture(string name, Texture value) => globals[name] = value;
        public static void WarmupAllShaders() { }
    }

    public struct RenderBuffer { }

    public class Texture : Object
    {
        internal int w, h;
        public int width => w;
        public int height => h;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }
    public sealed class Texture2D : Texture { internal Texture2D(int width, int height) { w = width; h = height; } }
    public sealed class RenderTexture : Texture
    {
        /// <summary>
        /// depth and format are dropped and only width and height are kept, unlike Unity, where
        /// both can be read back from the texture.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default) { w = width; h = height; }
        public RenderBuffer colorBuffer => new RenderBuffer();
        public RenderBuffer depthBuffer => new RenderBuffer();
        public void Release() { }
    }

    public sealed class Sprite : Object
    {
        internal Texture2D texture;
        /// <summary>
        /// Always the whole texture, unlike Unity, where the rect is the sprite's own area within
        /// its texture.
        /// </summary>
        public Rect textureRect => texture == null ? new Rect() : new Rect(0f, 0f, texture.width, texture.height);
    }

    public sealed class Font : Object { }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour { public float scaleFactor { get; set; } = 1f; }
    public sealed class CanvasRenderer : Component { public void Clear() { } }

    public sealed class ParticleSystem : Component
    {
        internal bool playing, paused;
        internal float simulatedTime;
        public void Play() { playing = true; paused = false; }
        public void Pause() { paused = true; }
        public void Clear() { simulatedTime = 0f; }
        /// <summary>
        /// withChildren is ignored and the system is not paused afterwards, unlike Unity, where
        /// Simulate also steps child systems when asked and leaves the system paused.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart) { simulatedTime = restart ? t : simulatedTime + t; }
    }

    public sealed class SplatPrototype
    {
        public Texture2D texture { get; set; }
        public Texture2D normalMap { get; set; }
        public Vector2 tileSize { get; set; }
        public Vector2 tileOffset { get; set; }
    }
    public sealed class TerrainData : Object { public SplatPrototype[] splatPrototypes { get; set; } }
    public sealed class Terrain : Behaviour { public TerrainData terrainData { get; set; } = new TerrainData(); }

    public static class GL { public static void IssuePluginEvent(int eventID) { } }
    public static class StaticBatchingUtility { public static void Combine(GameObject staticBatchRoot) { } }

    public static class Screen
    {
        /// <summary>
        /// These can be set here; in Unity width and height are read-only and follow the real
        /// window.
        /// </summary>
        public static int width { get; set; } = 1136;
        public static int height { get; set; } = 640;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }
    public static class SleepTimeout { public const int SystemSetting = -2; }

    public static class SystemInfo
    {
        /// <summary>
        /// Fixed values stand in for queried hardware, except the machine name, processor count and
        /// architecture, and memory taken from the GC; deviceUniqueIdentifier is built from the
        /// machine name, so machines with the same name share it.
        /// </summary>
        public static string deviceModel => "Stand-in PC";
        public static string deviceName => Environment.MachineName;
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string deviceUniqueIdentifier => "standin-" + Environment.MachineName.ToLowerInvariant();
        public static string graphicsDeviceName => "Stand-in GPU";
        public static string graphicsDeviceVersion => "None";
        public static int graphicsMemorySize => 1024;
        public static int graphicsPixelFillrate => 1000;
        public static int graphicsShaderLevel => 30;
        public static int processorCount => Environment.ProcessorCount;
        public static int processorFrequency => 0; // not known here, as the engine reports it when it can't tell
        public static string processorType => System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString();
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
    }
}

// Part of the stand-in for the Unity engine: namespaces that the project names in a `using` but takes nothing from.
namespace UnityEngine.SceneManagement { internal static class NamespaceMarker { } }
namespace UnityEngine.Rendering { internal static class NamespaceMarker { } }

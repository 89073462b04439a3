// Plain stand-in for the Unity engine that lets the project's code run: namespaces the code imports but never uses.
namespace UnityEngine.Networking { internal static class NamespaceMarker { } }
namespace TMPro { internal static class NamespaceMarker { } }
namespace DG.Tweening { internal static class NamespaceMarker { } }

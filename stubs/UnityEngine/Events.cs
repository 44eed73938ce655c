// Stand-in for Unity's UnityEngine.Events and UnityEngine.Networking namespaces: imported by the game, nothing used.
namespace UnityEngine.Events { internal static class Placeholder { } }
namespace UnityEngine.Networking { internal static class Placeholder { } }

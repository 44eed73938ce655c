// Stand-in for Unity's editor namespaces (UnityEditor, UnityEditor.SceneManagement): imported by editor-side helpers, nothing used.
namespace UnityEditor { internal static class Placeholder { } }
namespace UnityEditor.SceneManagement { internal static class Placeholder { } }

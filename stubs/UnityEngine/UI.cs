// Stand-in for Unity's UnityEngine.UI (uGUI): only the component types the game keeps in fields.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour { }
    /// <summary>onClick: what the inspector wires; the host's tap (OnClick) stands for the pointer click.</summary>
    public class Button : MonoBehaviour { public System.Action onClick; void OnClick() { if (onClick != null) onClick(); } }
}

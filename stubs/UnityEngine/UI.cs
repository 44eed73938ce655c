// Stand-in for Unity's UnityEngine.UI (uGUI): only the component types the game keeps in fields.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour { }
    public class Button : MonoBehaviour { }
}

// The plug-in test scene: Example's IMGUI screens, the more-games button and an AD3DViewGroup of two billboards in front of the main camera.
using UnityEngine;
using UnityEngine.UI;
using XQPlugins;

public static partial class Scenes
{
    static void Plugins()
    {
        // All four Example scripts share one object.
        Make(null, "Example", typeof(Example), typeof(ExampleBanner), typeof(ExampleInsert), typeof(ExampleVedio));
        var more = Add<XQMoreGame>(null, "XQMoreGame");
        more.m_ButtonMoreGame = Add<Button>(more.gameObject, "MoreGame");
        // The button's onClick is set to XQMoreGame's onClick object, so both refer to one event.
        more.m_ButtonMoreGame.onClick = more.onClick;
        more.m_ImageCN = Add<Image>(more.m_ButtonMoreGame.gameObject, "CN");
        more.m_ImageEN = Add<Image>(more.m_ButtonMoreGame.gameObject, "EN");
        // Tagged MainCamera so that Camera.main finds it.
        Make(null, "Main Camera", typeof(Camera)).tag = "MainCamera";
        var group = Make(null, "AD3DViewGroup", typeof(AD3DViewGroup));
        for (int i = 0; i < 2; i++)
        {
            var view = Make(group, "AD3DView" + i, typeof(MeshRenderer), typeof(BoxCollider), typeof(AD3DView));
            view.layer = LayerMask.NameToLayer("3D-AD");
            // The views sit at x 0 and x 3, both 5 units along z.
            view.transform.position = new Vector3(i * 3, 0, 5);
            view.GetComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
            // Each view starts with an empty texture array.
            view.GetComponent<AD3DView>().curTexs = new Texture2D[0];
        }
    }
}

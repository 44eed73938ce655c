using UnityEngine;
using UnityEngine.UI;
//控制一组广告
public class AD3DViewGroup : MonoBehaviour
{
    private float refreshTime = 5f;

    void Awake()
    {
    }

    void Start()
    {
        // Getting the singleton also creates XQNativeManager. initAD only sends the config request
        // once per XQNative, so every group after the first reuses it.
        XQPlugins.XQNative manager = XQPlugins.XQNative.instance;
        manager.initAD();

    }

    void Update()
    {

    }

    void updateTexture()
    {
        AD3DView[] childs = gameObject.GetComponentsInChildren<AD3DView>();
        for (int i = 0; i < childs.Length; i++)
        {
            childs[i].updateTexture();
        }
    }
    /// <summary>
    /// This is called when a download batch finishes. It looks the group up by its GameObject name,
    /// so it does nothing when no active object is named exactly "AD3DViewGroup". GameObject.Find
    /// skips inactive objects.
    /// </summary>
    public static void startResetTexture()
    {
        GameObject group = GameObject.Find("AD3DViewGroup");
        if (group == null)
        {
            return;
        }
        AD3DViewGroup viewgroup = group.GetComponent<AD3DViewGroup>();
        if (viewgroup == null)
        {
            return;
        }
        viewgroup.resetTexture();
    }
    public void resetTexture()
    {
        // GetComponentsInChildren without includeInactive skips inactive children, so hidden views
        // keep their old texture.
        AD3DView[] childs = gameObject.GetComponentsInChildren<AD3DView>();
        for (int i = 0; i < childs.Length; i++)
        {
            childs[i].resetTexture();
        }
    }

}

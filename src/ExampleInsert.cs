/*
 * Draws insert-ad buttons in a column centered on the left quarter of the screen. It initializes
 * through XQInsert, then requests and shows through XQInsertManager.
 */
using UnityEngine;
using XQPlugins;


public class ExampleInsert : MonoBehaviour 
{
    void Awake()
    {

    }

    void Start()
    {

    }
    void Update()
    {

    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(Screen.width * 0.25f - 100,Screen.height*0.1f,200,100), "Insert 初始化"))
        {
            XQInsert ad = XQInsert.instance;
            XQInsert.instance.initAD();
        }

        if (GUI.Button(new Rect(Screen.width * 0.25f - 100,Screen.height*0.2f,200,100), "Insert 请求"))
        {
            XQInsertManager.instance.requestAD();
        }

        // Checked on every OnGUI pass, so the show button appears only while haveAD reports an ad.
        if (XQInsert.instance.haveAD())
        {


            if (GUI.Button(new Rect(Screen.width * 0.25f - 100,Screen.height*0.3f,200,100), "Insert 展示"))
            {
                XQInsertManager.instance.showAD();
            }
        }
    }
}

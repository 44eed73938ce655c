/*
 * Three 200x100 buttons centered horizontally (x is half the width minus 100) at 10%, 20% and 30%
 * of screen height. They initialize, show and hide the banner through XQBannerManager.
 */
using UnityEngine;
using XQPlugins;


public class ExampleBanner : MonoBehaviour 
{
    void OnGUI()
    {

        if (GUI.Button(new Rect(Screen.width * 0.5f - 100,Screen.height*0.1f,200,100), "Banner 初始化"))
        {
            XQBannerManager ad = XQBannerManager.instance;
            XQBannerManager.instance.initAD();
        }
        
        if (GUI.Button(new Rect(Screen.width * 0.5f -100,Screen.height*0.2f,200,100), "Banner 展示"))
        {
            XQBannerManager.instance.showAD();
        }

        if (GUI.Button(new Rect(Screen.width * 0.5f  - 100,Screen.height*0.3f,200,100), "Banner 隐藏"))
        {
            XQBannerManager.instance.hideAD();
        }
    }
}

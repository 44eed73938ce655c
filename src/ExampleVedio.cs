/*
 * Draws video-ad buttons centered on the right quarter of the screen, clear of the insert and
 * banner examples. It initializes through XQVedio, then plays the revive or unlock video through
 * XQVedioManager, the unlock call with argument 1.
 */
using UnityEngine;
using XQPlugins;

public class ExampleVedio : MonoBehaviour 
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
        if (GUI.Button(new Rect(Screen.width * 0.75f - 100,Screen.height*0.1f,200,100), "Vedio 初始化"))
        {
            XQVedio ad = XQVedio.instance;
            XQVedio.instance.initAD();
        }
        
        if (GUI.Button(new Rect(Screen.width * 0.75f - 100,Screen.height*0.2f,200,100), "Vedio 展示Reilve)"))
        {
            XQVedioManager.instance.playADOfRelive();
        }

        if (GUI.Button(new Rect(Screen.width * 0.75f - 100,Screen.height*0.3f,200,100), "Vedio 展示Unlock"))
        {
            XQVedioManager.instance.playADOfUnLock(1);
        }
    }
}

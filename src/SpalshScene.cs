/*
 * Shows a tap-to-start screen. Start hides the tips label and the logo, then calls
 * `callback_GetLanguage` directly; that method shows them, starts menu music, switches to Chinese
 * text and logo for Chinese, and pulses the label. Taps load MainScene once `isReady` is set.
 */
using UnityEngine;
using System;

public class SpalshScene : Singleton<SpalshScene>
{
    public GameObject logo;
    public UILabel tips;

    private bool isReady;
    // Use this for initialization
    void Awake()
    {
        InitInstance();
    }

    void Start()
    {
        tips.enabled = false;
        logo.GetComponent<UISprite>().enabled = false;
        callback_GetLanguage();
    }

    //语言读取回调
    public void callback_GetLanguage()
    {
        
        isReady = true;
        tips.enabled = true;
        logo.GetComponent<UISprite>().enabled = true;
        MusicControl.instance.PlayMusic(MusicEnum.Menu);

        if (GameConfig.m_language == GameLanguage.CHINESE)
        {
            tips.text = "轻触屏幕开始游戏！";
            tips.MakePixelPerfect();
            // This gives the sprite name "LOGO_CN".
            logo.GetComponent<UISprite>().spriteName = ("LOGO" + "_CN").ToUpper();
        }

        TipsAnimation();
    }

    public void TipsAnimation()
    {
        // Fades the label between alpha 0 and 1 over one second; PingPong keeps it fading back and
        // forth.
        TweenAlpha ta = TweenAlpha.Begin(tips.gameObject, 1, 1);
        ta.from = 0;
        ta.to = 1;
        ta.style = UITweener.Style.PingPong;
    }

    void OnClick()
    {
        // Taps are ignored until the language callback has run.
        if (!isReady)
            return;

        Debug.Log("------------");

        Application.LoadLevel("MainScene");
    }
}

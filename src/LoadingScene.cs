/*
 * Intermediate scene that loads the scene named in curScene asynchronously, while showing a
 * localized logo and a pulsing loading label.
 */
using System.Collections;
using UnityEngine;

public class LoadingScene : Singleton<LoadingScene>
{
    public static string curScene;

    private AsyncOperation m_Async;

    public UILabel loading;
    public UISprite logo;

    private Camera _camera;

    void Awake()
    {

    }

    void Start()
    {
        if (GameConfig.m_language == GameLanguage.CHINESE)
        {
            loading.text = "载入中...";
            loading.MakePixelPerfect();

            logo.spriteName = "LOGO_CN";
            logo.MakePixelPerfect();
            // Scale is set after MakePixelPerfect, so the logo shows at twice its native size.
            logo.transform.localScale = 2 * Vector3.one;
        }
        else
        {
            logo.spriteName = "LOGO_EN";
            logo.MakePixelPerfect();
            logo.transform.localScale = 2 * Vector3.one;
        }


        Singleton<MusicControl>.instance.StopMusic();

        m_Async = null;
        StartCoroutine(loadScene());

        LoadingAnimation();
    }

    public void LoadingAnimation()
    {
        // The label's alpha swings between 0 and 1 over 2 seconds, back and forth.
        TweenAlpha tween = TweenAlpha.Begin(loading.gameObject, 2, 1f);
        tween.to = 1f;
        tween.from = 0f;
        tween.style = UITweener.Style.PingPong;
    }

    IEnumerator loadScene()
    {

        m_Async = Application.LoadLevelAsync(curScene);
        // Unity switches to the loaded scene when the operation completes.
        yield return m_Async;


    }

    public void Update()
    {

        // m_Async stays null until the coroutine starts the load.
        if (m_Async == null)
        {
            return;
        }

        if (!m_Async.isDone)
        {
            Debug.Log("%: " + m_Async.progress * 100f);
        }
    }
}

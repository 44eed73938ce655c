/*
 * Controls the popup shown after a crash. showLayer pauses the player and marks the crash and
 * pause states. Start wires the close, video, unlock and background-mask clicks, then sets up
 * images and layout. A finished rewarded video or callback_FinishUnLock opens the replay layer and
 * hides this one. Closing or tapping the mask goes to the fail layer with the game-over sound.
 */
using UnityEngine;
using XQPlugins;

public class GameCrashLayer : MonoBehaviour {

	public UIButton m_ButtonClose;
	public UIButton m_ButtonUnLock;
	public UIButton m_ButtonVideo;

    public UISprite title;
    public GameObject mask;


	// Use this for initialization
	void Awake () {
        
        
	}
	
	void Start () {
        UIEventListener.Get(m_ButtonClose.gameObject).onClick = OnClose;
        UIEventListener.Get(m_ButtonVideo.gameObject).onClick = OnVideo;
        UIEventListener.Get(m_ButtonUnLock.gameObject).onClick = OnUnlock;
        UIEventListener.Get(mask).onClick = OnMask;
        InitUI();
	}

    public void InitUI()
    {

        // Chinese swaps in the -cn title and unlock images. Other languages keep the defaults.
        if (GameConfig.m_language == GameLanguage.CHINESE)
        {
            title.spriteName = "title-cn";
            title.MakePixelPerfect();
            GameTools.setButtonImages(m_ButtonUnLock, "unlock-cn");
        }
        initLayer();
    }

    public void showLayer()
    {
        Player.Instance().GamePause();
        Singleton<GameStateManager>.instance.gameState = GameStateManager.GameState.GameCrash;
        GameConfig.PlayerState = PlayerState.Pause;
        gameObject.SetActive(true);
    }

    public void hideLayer()
    {
        gameObject.SetActive(false);
    }

    void OnClose(GameObject obj)
    {
        hideLayer();
        GameUIManager.instance.m_GameFailLayer.showLayer();
        Singleton<SoundControl>.instance.PlaySound(SoundEnum.GameOver);
    }

    void OnVideo(GameObject obj)
    {
        // With no ad ready the tap does nothing. A failed ad also changes nothing, because
        // callback_FailOfRelive is empty.
        if (XQVedio.instance.haveAD())
        {
            XQVedio.instance.playAD(callback_FinishOfRelive, callback_FailOfRelive, XQVedio.videoType.Relive);
        }
    }

    void OnUnlock(GameObject obj)
    {
        // This handler only requests the RewindTime purchase. callback_FinishUnLock does the
        // hiding and replay.
        PayManager.instance.OnPay(PayManager.PayType.RewindTime);
    }

    public void OnMask(GameObject obj)
    {
        OnClose(obj);
    }

    /// <summary>
    /// Only the video button shows, and setting its local x to 0 centres it under its parent.
    /// </summary>
    public void initLayer()
    {
        m_ButtonVideo.gameObject.SetActive(true);
        m_ButtonUnLock.gameObject.SetActive(false);
        Vector3 videoPosition = m_ButtonVideo.transform.localPosition;
        videoPosition.x = 0;
        m_ButtonVideo.transform.localPosition = videoPosition;
    }

    //成功解锁回调
    public void callback_FinishUnLock()
    {
        GameUIManager.instance.m_GameRePlayLayer.showLayer();
        Player.Instance().GamePause();
        hideLayer();
    }

    //成功视频回调
    public void callback_FinishMedia()
    {
        GameUIManager.instance.m_GameRePlayLayer.showLayer();
        hideLayer();
    }

    void callback_FailOfRelive()
    {
    }

    void callback_FinishOfRelive()
    {
        GameUIManager.instance.m_GameRePlayLayer.showLayer();
        hideLayer();
    }
}

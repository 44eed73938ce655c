/*
 * Dialog offering three ways to unlock a level: watch a video, share, or buy every level, with the
 * stored level index passed to the video and share calls. showLayer saves the game state and
 * switches to GameLevels, and the close, mask and finish paths all go through hideLayer, which
 * restores it. Each of those paths also re-enables the level layer's buttons, and the finish
 * callbacks redraw its levels.
 */
using UnityEngine;
using XQPlugins;
using UnityEngine.UI;

public class GameUnLockLayer : MonoBehaviour
{

    public UIButton m_ButtonClose;
    public UIButton m_ButtonBuy;
    public UIButton m_ButtonVideo;
    public UIButton m_ButtonShare;
    public UISprite m_SpriteFree;
    public UISprite m_SpriteBuy;
    public UISprite m_SpriteShare;
    public UISprite title;

    public GameObject mask;

    private int m_unLockIndex;
    /// <summary>
    /// Level index handed to the video and share calls.
    /// </summary>
    public int unLockLevel
    {
        get
        {
            return m_unLockIndex;
        }
        set
        {
            m_unLockIndex = value;
        }
    }

     void Awake()
    {
        
    }
    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(m_ButtonClose.gameObject).onClick = OnClose;
        UIEventListener.Get(m_ButtonVideo.gameObject).onClick = OnVedio;
        UIEventListener.Get(m_ButtonShare.gameObject).onClick = OnShare;
        UIEventListener.Get(m_ButtonBuy.gameObject).onClick = OnBuy;
        UIEventListener.Get(mask).onClick = OnMask;
        InitUI();
        initLayer();
    }

    public void InitUI()
    {
        if (GameConfig.m_language == GameLanguage.CHINESE)
        {
            GameTools.SetSpriteImage(m_SpriteBuy, "unlock-buy-des-cn");
            GameTools.SetSpriteImage(m_SpriteFree, "unlock-vedio-des-cn");
            GameTools.SetSpriteImage(m_SpriteShare, "unlock-share-des-cn");
            GameTools.SetSpriteImage(title, "unlock-title-cn");

        }
    }

    private GameStateManager.GameState m_stateBefore;

    /// <summary>
    /// The share and purchase callbacks close this dialog in the GameLevels state; the state it
    /// found is back when it closes.
    /// </summary>
    public void showLayer()
    {
        m_stateBefore = Singleton<GameStateManager>.instance.gameState;
        Singleton<GameStateManager>.instance.gameState = GameStateManager.GameState.GameLevels;
        gameObject.SetActive(true);
    }

    public void hideLayer()
    {
        // The state is restored only while the dialog is shown, so a second call, or a call on a
        // dialog never shown, does not write back a stale saved state.
        if (gameObject.activeSelf)
        {
            Singleton<GameStateManager>.instance.gameState = m_stateBefore;
        }
        gameObject.SetActive(false);
    }

    public void OnMask(GameObject obj)
    {
        OnClose(obj);
    }

    void OnClose(GameObject obj)
    {
        hideLayer();
        // Both the close button and the mask re-enable the level layer's buttons here.
        GameTools.setButtonsEnable(GameUIManager.instance.m_GameLevelLayer.gameObject, true);
    }
    void OnVedio(GameObject obj)
    {
        XQVedioManager.instance.playADOfUnLock(m_unLockIndex);
    }


    void OnShare(GameObject obj)
    {
        XQUMengSocial.instance.openShare("Roof Fly", m_unLockIndex);
    }
    void OnBuy(GameObject obj)
    {
        PayManager.instance.OnPay(PayManager.PayType.UnLockAllLevels);
    }

    public void initLayer()
    {
        // Shows the video button with its free label and hides buy, then places video and share
        // symmetrically at x -206 and 206.
        m_ButtonVideo.gameObject.SetActive(true);
        m_SpriteFree.gameObject.SetActive(true);
        m_ButtonBuy.gameObject.SetActive(false);
        Vector3 pos = m_ButtonVideo.transform.localPosition;
        pos.x = -206;
        m_ButtonVideo.transform.localPosition = pos;
        pos = m_ButtonShare.transform.localPosition;
        pos.x = 206;
        m_ButtonShare.transform.localPosition = pos;
    }

    public void callback_FinishUnLock()
    {
        hideLayer();
        GameTools.setButtonsEnable(GameUIManager.instance.m_GameLevelLayer.gameObject, true);
        GameUIManager.instance.m_GameLevelLayer.updateAllLevels();
    }

    public void callback_FinishMedia()
    {
        hideLayer();      
        GameTools.setButtonsEnable(GameUIManager.instance.m_GameLevelLayer.gameObject, true);
        GameUIManager.instance.m_GameLevelLayer.updateAllLevels();
    }

    public void callback_FinishShare()
    {
        hideLayer();
        GameTools.setButtonsEnable(GameUIManager.instance.m_GameLevelLayer.gameObject, true);
        GameUIManager.instance.m_GameLevelLayer.updateAllLevels();
    }

}

/*
 * Holds the game scene's UI layers and exposes itself through a static instance so the layers can
 * reach one another. Awake briefly activates every layer so each runs its own Awake and its
 * colliders can be found. It then turns those colliders into non-triggers, hides every layer again
 * and static-batches objects tagged static. Start applies the saved sound setting,
 * OnFinishWalkPath moves the game to the waiting-to-start state and OnPause opens the pause layer.
 */
using UnityEngine;

public class GameUIManager : MonoBehaviour
{
    static GameUIManager _instance;
    

    public GameLayer m_GameLayer;
    public GamePauseLayer m_GamePauseLayer;
    public GameLevelLayer m_GameLevelLayer;
    public GameHelpLayer m_GameHelpLayer;
    public GameCrashLayer m_GameCrashLayer;
    public GamePassLayer m_GamePassLayer;
    public GameRePlayLayer m_GameRePlayLayer;
    public GameUnLockLayer m_GameUnLockLayer;
    public GameFailLayer m_GameFailLayer;
    public GameShopLayer m_GameShopLayer;
    public static GameUIManager instance
    {
        get
        {
            return _instance;
        }
    }
    // Use this for initialization
    void Awake()
    {
        m_GameLayer.gameObject.SetActive(true);
        m_GamePauseLayer.gameObject.SetActive(true);
        m_GameLevelLayer.gameObject.SetActive(true);
        m_GameHelpLayer.gameObject.SetActive(true);
        m_GameCrashLayer.gameObject.SetActive(true);
        m_GamePassLayer.gameObject.SetActive(true);
        m_GameRePlayLayer.gameObject.SetActive(true);
        m_GameUnLockLayer.gameObject.SetActive(true);
        m_GameFailLayer.gameObject.SetActive(true);
        m_GameShopLayer.gameObject.SetActive(true);
        // GetComponentsInChildren skips inactive children by default, which is why the layers are
        // activated first.
        ControlAllTrigger(false);
        m_GameLayer.gameObject.SetActive(false);
        m_GamePauseLayer.gameObject.SetActive(false);
        m_GameLevelLayer.gameObject.SetActive(false);
        m_GameHelpLayer.gameObject.SetActive(false);
        m_GameCrashLayer.gameObject.SetActive(false);
        m_GamePassLayer.gameObject.SetActive(false);
        m_GameRePlayLayer.gameObject.SetActive(false);
        m_GameUnLockLayer.gameObject.SetActive(false);
        m_GameFailLayer.gameObject.SetActive(false);
        m_GameShopLayer.gameObject.SetActive(false);
        // Assigned only after the layers' Awake calls, so instance is still null while those calls
        // run.
        _instance = this;

        GameObject[] objs = GameObject.FindGameObjectsWithTag("static");
        for (int i = 0; i < objs.Length; ++i)
        {
            StaticBatchingUtility.Combine(objs[i]);
        }

    }

    public void ControlAllTrigger(bool isTrigger)
    {
        BoxCollider[] boxColliders = gameObject.GetComponentsInChildren<BoxCollider>();
        for (int i = 0; i < boxColliders.Length; ++i)
        {
            boxColliders[i].isTrigger = isTrigger;
        }
    }
    void Start()
    {
        if (GameSave.instance.sound)
        {
            Player.Instance().UnPauseSound(); 
        }
        else
        {
            Player.Instance().PauseSound();
        }
    }


    void Update()
    {
    }

    public void OnFinishWalkPath()
    {
        Singleton<GameStateManager>.instance.gameState = GameStateManager.GameState.GameWaitToStart;
        Player.Instance().GameStart();
        Singleton<SoundControl>.instance.PlaySound(SoundEnum.Engine);
    }

    public void OnPause()
    {
        // Pause is accepted only during play; in any other state the tap is ignored.
        if ( Singleton<GameStateManager>.instance.gameState != GameStateManager.GameState.GamePlaying )
        {
            return;
        }
        instance.m_GamePauseLayer.showLayer();

        m_GameLayer.hideLayer();

    }
}

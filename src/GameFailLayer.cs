/*
 * Drives the failed-level screen. Start wires each button to its handler and runs InitUI, which
 * swaps in Chinese artwork when that language is set and then hides the upgrade button. showLayer
 * sets the global game state to GameFail, reports the failed level to analytics, fills the labels
 * through initLayer and only then activates the layer. initLayer and OnNext use the same
 * next-level rule, so whether Next is shown matches what pressing it does. The other handlers hide
 * this layer and then open another layer or load a scene.
 */
using UnityEngine;

public class GameFailLayer : MonoBehaviour
{
    public UIButton btnlevels;
    public UIButton btnhome;
    public UIButton btnretry;

    public UIButton btnnext;
    public UIButton btnrank;
    public UIButton btnupgrade;

    public UIButton btnShare;
    public UIButton btnRate;



    public UILabel labeltargettime;
    public UILabel labelmission;
    public UILabel labelbesttime;

    public UISprite misson;
    public UISprite title;
    public UISprite targettime;
    public UISprite besttime;
    void Awake()
    {

    }
    void Start()
    {

        UIEventListener.Get(btnlevels.gameObject).onClick = OnLevels;
        UIEventListener.Get(btnhome.gameObject).onClick = OnHome;
        UIEventListener.Get(btnretry.gameObject).onClick = OnRetry;
        UIEventListener.Get(btnnext.gameObject).onClick = OnNext;
        UIEventListener.Get(btnrank.gameObject).onClick = OnLeaderboard;
        UIEventListener.Get(btnupgrade.gameObject).onClick = OnUpgrade;
        UIEventListener.Get(btnShare.gameObject).onClick = OnShare;
        UIEventListener.Get(btnRate.gameObject).onClick = OnRate;

        InitUI();
    }
    public void InitUI()
    {

        if (GameConfig.m_language == GameLanguage.CHINESE)
        {
            GameTools.SetSpriteImage(misson, "mission-title-cn");
            GameTools.SetSpriteImage(title, "lose-cn");
            GameTools.SetSpriteImage(besttime, "best-time-cn");
            GameTools.SetSpriteImage(targettime, "target-time-cn");
            GameTools.setButtonImages(btnupgrade,"upgrade-cn" );
        }

        // This runs after the language branch, so the upgrade button is hidden in every language
        // even though its Chinese images are set above.
        btnupgrade.gameObject.SetActive(false);

    }
    public void OnShare(GameObject obj)
    {
        XQPlugins.XQUMengSocial.instance.openShare("Roof Fly", 0);
    }
    public void OnRate(GameObject obj)
    {
        XQPlugins.XQPopUpRate.instance.openRateLink();
    }

    /// <summary>
    /// show Fail Layer
    /// </summary>
    public void showLayer()
    {
		Singleton<GameStateManager>.instance.gameState = GameStateManager.GameState.GameFail;
        XQPlugins.XQUmengStatistics.instance.GameAnalytics_FailLevel(GameConfig.Level);
        initLayer();
        gameObject.SetActive(true);
    }

    public void hideLayer()
    {
		gameObject.SetActive(false);
    }


    public void initLayer()
    {
        // GameConfig.Level indexes the TIMES table directly, so it must lie within that table's
        // range.
        float targetTime = GameLayerCountDown.TIMES[GameConfig.Level];
        int targetSeconds = (int)targetTime;
        labeltargettime.text = GameTools.timeToString(targetSeconds);

        // Levels are zero-based internally, and "d2" pads the one-based number, so Level 4 shows
        // "05".
        labelmission.text = (GameConfig.Level + 1).ToString("d2");


        GameSave.LevelData levelData = GameSave.instance.GetLevelData(
            GameSave.instance.currentCar, GameConfig.Level);
        // A stored used time below 4 is shown as "---" instead of a formatted time.
        if (levelData.nUsedTime < 4)
        {
            labelbesttime.text = "---";
        }
        else
        {
            labelbesttime.text = GameTools.timeToString(levelData.nUsedTime);

        }

        // Example: when Level is levelMAX - 1, next wraps to 0 and car advances by one, which
        // gives the first level of the following car. Otherwise car stays the same and next is
        // Level + 1.
        int next = (GameConfig.Level + 1) % GameConfig.levelMAX;

        int car = -1;
        if (GameConfig.Level + 1 == GameConfig.levelMAX)
        {
            car = (int)GameSave.instance.currentCar + 1;
        }
        else
        {
            car = (int)GameSave.instance.currentCar;
        }
        // If car falls outside car1..car3, for example after the last level of car3, this logs and
        // returns before touching Next or Retry, so they keep their state from the previous
        // showing.
        if (car > (int)CarType.car3 || car < (int)CarType.car1)
        {
            Debug.Log("car type error");
            return;
        }
        GameSave.LevelData nextLevel =
                                GameSave.instance.GetLevelData((CarType)car, next);
        // If the next level is locked, Next is hidden and Retry moves to x = 350. Otherwise Retry
        // moves to x = -350 and Next is shown.
        if (nextLevel.nLevelState == GameSave.LevelState.Lock)
        {
            btnnext.gameObject.SetActive(false);
            Vector2 position = btnretry.transform.localPosition;
            position.x = 350;
            btnretry.transform.localPosition = position;

        }
        else
        {

            Vector2 position = btnretry.transform.localPosition;
            position.x = -350;
            btnretry.transform.localPosition = position;
            btnnext.gameObject.SetActive(true);
        }


    }



	private void OnLevels(GameObject obj)
	{
        
		hideLayer();
        GameUIManager.instance.m_GameLevelLayer.comeFrom = GameLevelLayer.EComeFrom.Fail;
		GameUIManager.instance.m_GameLevelLayer.showLayer();
	}

	private void OnHome(GameObject obj)
	{
		hideLayer();
		GameTools.LoadLevel("MainScene");
	}

	private void OnRetry(GameObject obj)
	{
		GameTools.LoadLevel(SceneName.LevelName(GameSave.instance.currentCar,GameConfig.Level));
	}

	private void OnNext(GameObject obj)
	{
        int next = (GameConfig.Level + 1) % GameConfig.levelMAX;

        int car = -1;
        if (GameConfig.Level + 1 == GameConfig.levelMAX)
        {
            car = (int)GameSave.instance.currentCar + 1;
        }
        else
        {
            car = (int)GameSave.instance.currentCar;
        }
        if (car > (int)CarType.car3 || car < (int)CarType.car1)
        {
            Debug.Log("car type error");
            return;
        }
        GameSave.LevelData nextLevel =
                                GameSave.instance.GetLevelData((CarType)car, next);
        // A locked next level opens the unlock layer for that level number and leaves the current
        // car and level unchanged. An unlocked one writes both to GameSave and GameConfig before
        // loading its scene.
        if (nextLevel.nLevelState == GameSave.LevelState.Lock)
        {
           
                GameUIManager.instance.m_GameUnLockLayer.unLockLevel = next;
                GameUIManager.instance.m_GameUnLockLayer.showLayer();           
        }
        else
        {

            GameSave.instance.currentCar=(CarType)car;
            GameConfig.Level =next;
            GameTools.LoadLevel(SceneName.LevelName(GameSave.instance.currentCar, GameConfig.Level));

        }
	}

	private void OnLeaderboard(GameObject obj)
	{
        XQPlugins.IOS_GameCenter.instance.showLeaderBoard();
	}

	private void OnUpgrade(GameObject obj)
	{
        hideLayer();
        GameUIManager.instance.m_GameShopLayer.eCome = GameShopLayer.Come.Fail;
        GameUIManager.instance.m_GameShopLayer.showLayer();
	}


}

/*
 * Shows one level-select cell for a level index and handles its clicks. Each refresh reads the
 * level from GameSave. A locked level shows a lock or video-lock background, an unlocked one a
 * plain background, and a passed one its best time, score and lit stars. Clicking a locked level
 * unlocks it through a rewarded video or the unlock dialog; clicking any other level loads it.
 */
using UnityEngine;
using XQPlugins;

public class LevelButton : MonoBehaviour
{
    private const string STAR_ON = "StarOn";
    private const string STAR_OFF = "StarOff";
    private const string LOCK = "lockbg";
    private const string UNLOCK = "unlockbg";
    private const string VIDEOLOCK = "videoLock";
    private int index;
    public UILabel levelNum;
    public UIButton m_Button;
    public UILabel m_LabelScore;
    public UILabel m_LabelTime;
    public UISprite[] m_Stars;

    public void init(int level)
    {
        index = level;
        // The shown number is 1-based: index 0 displays 1.
        levelNum.text = index + 1 + string.Empty;
        updateLevelButton();
    }

    public void updateLevelButton()
    {
        GameSave.LevelData levelData = GameSave.instance.GetLevelData(GameSave.instance.currentCar, index);
        if (levelData.nLevelState == GameSave.LevelState.Lock)
        {
            if (XQPlugins.XQVedio.instance.haveAD())
            {
                m_Button.normalSprite = VIDEOLOCK;
            }
            else
            {
                m_Button.normalSprite = LOCK;
            }
            // Locked buttons stay enabled so a click can start the unlock flow.
            m_Button.isEnabled = true;
            for (int j = 0; j < m_Stars.Length; j++)
            {
                m_Stars[j].spriteName = STAR_OFF;
            }
            m_LabelScore.enabled = false;
            m_LabelTime.enabled = false;
            return;
        }
        if (levelData.nLevelState == GameSave.LevelState.UnLock)
        {
            m_Button.isEnabled = true;
            m_Button.normalSprite = UNLOCK;
            m_LabelScore.enabled = false;
            m_LabelTime.enabled = false;
            for (int j = 0; j < m_Stars.Length; j++)
            {
                m_Stars[j].spriteName = STAR_OFF;
            }
            return;
        }
        if (levelData.nLevelState == GameSave.LevelState.Pass)
        {
            Debug.Log("level " + levelData.dataString());
            m_Button.isEnabled = true;
            m_LabelScore.enabled = true;
            m_LabelTime.enabled = true;
            m_LabelTime.text = GameTools.timeToString(levelData.nUsedTime);
            m_LabelScore.text = GameTools.scoreToString(levelData.nScore);
            // The first nStar stars are lit: 2 stars with three sprites gives on, on, off.
            for (int j = 0; j < m_Stars.Length; j++)
            {
                if (j < levelData.nStar)
                {
                    m_Stars[j].spriteName = STAR_ON;
                }
                else
                {
                    m_Stars[j].spriteName = STAR_OFF;
                }
            }
        }
    }

    /// <summary>
    /// A locked level with no video ready opens the unlock dialog for it.
    /// </summary>
    private void OnClick()
    {
        if (GameSave.instance.GetLevelData(GameSave.instance.currentCar, index).nLevelState == GameSave.LevelState.Lock)
        {
            if (XQPlugins.XQVedio.instance.haveAD())
            {
                // With a video available, the finish callback unlocks the level.
                XQPlugins.XQVedio.instance.playAD(callback_FinishOfUnLock, callback_FailOfUnLock, XQPlugins.XQVedio.videoType.unlockLevel);
            }
            else
            {
                UnLockLayer.instance.unLockLevel = index;
                UnLockLayer.instance.Show();
                // The level list's colliders are disabled so it takes no clicks while the dialog
                // is open.
                GameTools.setButtonsEnable(LevelLayer.instance.gameObject, false);
            }
            return;
        }

        string str = SceneName.LevelName(GameSave.instance.currentCar, index);
        Debug.Log("str = " + str);
        // The chosen index is kept in GameConfig.Level. The scene for the current car and level is
        // then loaded through the loading scene.
        GameConfig.Level = index;
        GameTools.LoadLevel(str);
    }

    private void OnFree(GameObject obj)
    {
        Debug.Log("看视频解锁：" + index + "成功");
        GameSave.instance.SetLevelUnlock(index);
        this.updateLevelButton();
    }

    /// <summary>
    /// On failure the level stays locked and the button is unchanged.
    /// </summary>
    private void callback_FailOfUnLock()
    {
    }

    private void callback_FinishOfUnLock()
    {
        // SetLevelUnlock saves the new state, and the refresh then shows the unlocked background.
        GameSave.instance.SetLevelUnlock(index);
        this.updateLevelButton();
    }
}

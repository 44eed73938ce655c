/*
 * Draws one button of the level grid from the current car's save data and handles its clicks. init
 * stores the zero-based level index and shows it one-based. updateLevelButton then picks the
 * background, stars, time and score from the level's state. A click loads an unlocked or passed
 * level; for a locked level it plays a video ad, and finishing the video unlocks the level and
 * redraws the button.
 */
using UnityEngine;

public class GameLevelButton : MonoBehaviour
{

    public UILabel levelNum;
    public UIButton m_Button;
    public UISprite[] m_Stars;
    public UILabel m_LabelScore;
    public UILabel m_LabelTime;

    const string LOCK = "lockbg";
    const string UNLOCK = "unlockbg";
    const string VIDEOLOCK = "videoLock";
    const string STAR_ON = "StarOn";
    const string STAR_OFF = "StarOff";

    private int index;
    public void init(int level)
    {
        index = level;
        levelNum.text = (index + 1) + string.Empty;
        updateLevelButton();
    }
    /// <summary>
    /// 刷新关卡按钮
    /// </summary>
    public void updateLevelButton()
    {
        GameSave.LevelData ld = GameSave.instance.GetLevelData(GameSave.instance.currentCar, index);
        if (ld.nLevelState == GameSave.LevelState.Lock)
        {
            if (XQPlugins.XQVedio.instance.haveAD())
            {
                m_Button.normalSprite = VIDEOLOCK;
            }
            else
            {
                m_Button.normalSprite = LOCK;
            }
            // Locked buttons stay enabled so they still respond to clicks and can start the unlock
            // video.
            m_Button.isEnabled = true;
            for (int i = 0; i < m_Stars.Length; i++)
            {
                m_Stars[i].spriteName = STAR_OFF;
            }
            m_LabelScore.enabled = false;
            m_LabelTime.enabled = false;
        }
        else if (ld.nLevelState == GameSave.LevelState.UnLock)
        {
            m_Button.isEnabled = true;
            m_Button.normalSprite = UNLOCK;
            m_LabelScore.enabled = false;
            m_LabelTime.enabled = false;
            for (int i = 0; i < m_Stars.Length; i++)
            {
                m_Stars[i].spriteName = STAR_OFF;
            }
        }
        else if (ld.nLevelState == GameSave.LevelState.Pass)
        {
            m_Button.isEnabled = true;
            m_LabelScore.enabled = true;
            m_LabelTime.enabled = true;
            m_LabelTime.text = GameTools.timeToString(ld.nUsedTime);
            m_LabelScore.text = GameTools.scoreToString(ld.nScore);

            for (int i = 0; i < m_Stars.Length; i++)
            {
                // The first nStar sprites are lit: with nStar 2 and three sprites, two are on and
                // one is off.
                if (i < ld.nStar)
                {
                    m_Stars[i].spriteName = STAR_ON;
                }
                else
                {
                    m_Stars[i].spriteName = STAR_OFF;
                }
            }
        }
    }
    private void OnClick()
    {
        // The state is read again at click time, so a level unlocked since the last redraw loads
        // directly.
        GameSave.LevelData ld = GameSave.instance.GetLevelData(GameSave.instance.currentCar, index);
        if (ld.nLevelState == GameSave.LevelState.Lock)
        {
            //Begin UnlockVideo 
            if (XQPlugins.XQVedio.instance.haveAD())
            {
                // If no video is available, clicking a locked level does nothing.
                XQPlugins.XQVedio.instance.playAD(callback_FinishOfUnLock, callback_FailOfUnLock, XQPlugins.XQVedio.videoType.unlockLevel);
            }
        }
        else
        {

            string str = SceneName.LevelName(GameSave.instance.currentCar, index);
            Debug.Log("str = " + str);
            // Level is set before loading so the new scene and later screens use this index.
            GameConfig.Level = index;
            GameTools.LoadLevel(str);
        }
    }
    private void OnFree(GameObject obj)
    {
        Debug.Log("看视频解锁：" + index + "成功");
        GameSave.instance.SetLevelUnlock(index);
        updateLevelButton();
    }
    /// <summary>
    /// A failed video leaves the level locked and the button unchanged.
    /// </summary>
    void callback_FailOfUnLock() { 
    }
    void callback_FinishOfUnLock() {
        GameSave.instance.SetLevelUnlock(index);
        updateLevelButton();
    }

}

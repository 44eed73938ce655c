/*
 * Runs the in-play HUD: the mission label, progress text, pause and camera buttons, and the
 * parking, protection and countdown widgets it references. showLayer returns the game to play by
 * setting GamePlaying, resuming the player, restoring timeScale 1 and setting PlayerState.Play.
 * startResumeCountdown instead sets GameWaitCountDown and counts 3, 2, 1 through chained tweens,
 * then restores play itself.
 */
using UnityEngine;

public class GameLayer : MonoBehaviour
{
    public UIButton btnPause;
    public UIButton cameraSwitch;
    public GameLayerProtection protection;
    public GameLayerParking parking;
    public GameLayerCountDown coutdown;
    public UILabel levelLabel;
    public UILabel countdownResume;
    public UILabel m_LabelProgross;

    private TweenScale tweenScale;
    private TweenPosition tweenMoveTo;

    private int countdown = 3;

    void Awake()
    {
    }
    void Start()
    {
        countdownResume.gameObject.SetActive(false);
        UIEventListener.Get(btnPause.gameObject).onClick = OnPause;
        UIEventListener.Get(cameraSwitch.gameObject).onClick = OnCamera;
        if (GameConfig.m_language == GameLanguage.CHINESE)
        {
            // The mission number is one-based and padded to two digits, so Level 2 shows "03".
            levelLabel.text = "关卡 " + (GameConfig.Level + 1).ToString("d2");
        }
        else
        {
            levelLabel.text = "MISSION " + (GameConfig.Level + 1).ToString("d2");
        }

    }
	/// <summary>
	/// 显示游戏层
	/// </summary>
	public void showLayer(){
		Singleton<GameStateManager>.instance.gameState = GameStateManager.GameState.GamePlaying;
		Player.Instance().GameContinue ();
		Time.timeScale = 1f;
		GameConfig.PlayerState = PlayerState.Play;
		gameObject.SetActive (true);
	}
	
	/// <summary>
	/// 隐藏游戏层
	/// </summary>
	public void hideLayer(){
		gameObject.SetActive (false);
	}

    #region 进度条设置
    public void setProgress(int passed, int total)
    {
        m_LabelProgross.text = passed + "/" + total;
    }
    #endregion

	/// <summary>
	/// 点击的响应
	/// </summary>
	/// <param name="obj">Object.</param>
	private void OnPause(GameObject obj){
		GameUIManager.instance.OnPause ();
	}

	#region 停车超时进度条
	
	/// <summary>
	/// 设置停车超时百分比
	/// </summary>
	/// <param name="per">Per.</param>
	public void setParkingPer(int per){
		// Outside GamePlaying the parking bar always gets 0, which hides it and resets its
		// smoothed value.
		if (Singleton<GameStateManager>.instance.gameState != GameStateManager.GameState.GamePlaying) {
			parking.setValue(0);
			return;
		}
		parking.setValue (per);
	}
	#endregion
	
	
	private void OnCamera(GameObject obj){
        Debug.Log(Singleton<GameStateManager>.instance.gameState);
		if (Singleton<GameStateManager>.instance.gameState != GameStateManager.GameState.GamePlaying) {
			return;
		}
        Debug.Log(Player.Instance().getCameraState());
		// The camera toggles only between the in-car and outside views; the Ground state is left
		// as it is.
		if (Player.Instance().getCameraState() == ViewState.CARIN) {
			Player.Instance().SetCarOutState();
		}
		else if(Player.Instance().getCameraState() != ViewState.Ground){
			Player.Instance().SetCarInState();
		}
	}
	
	
	#region 继续游戏倒计时
	public void startResumeCountdown(){
		Singleton<GameStateManager>.instance.gameState = GameStateManager.GameState.GameWaitCountDown;
		countdownResume.gameObject.SetActive (true);
		countdown = 3;
		updateCountdownAction ();
	}

	private void updateCountdownAction(){
		Debug.Log ("updateCountdownAction countdown = " + countdown);
		// Each finished position tween calls this method again by name through eventReceiver and
		// callWhenFinished, so that string must match the method name. Trace: the first call shows
		// "3" and decrements, the next calls show 2 and 1, and the fourth call sees 0, restores
		// play and hides the label.
		if (countdown == 0) {
			Singleton<GameStateManager>.instance.gameState = GameStateManager.GameState.GamePlaying;
			Time.timeScale = 1;
			cancelResumeCountdown();
			GameConfig.PlayerState = PlayerState.Play;
			return;
		}
		countdownResume.text = string.Empty + countdown;
		TweenScale ts = TweenScale.Begin (countdownResume.gameObject, 0.2f, Vector3.one);
		// Each number scales down from 2 to 1 over 0.2 seconds, and the 1-second position tween
		// paces the count.
		ts.from = new Vector3 (2f, 2f, 2f);
		
		TweenPosition tm=TweenPosition.Begin (countdownResume.gameObject,1,Vector3.zero);
		tm.eventReceiver = gameObject;
		tm.callWhenFinished = "updateCountdownAction";
		countdown--;
	}

	public void cancelResumeCountdown(){
		Debug.Log ("cancelResumeCountdown");
		countdownResume.gameObject.SetActive (false);
		
	}
	#endregion
}

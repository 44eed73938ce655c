/*
 * Shows how close the car is to a finished park and triggers the level pass.
 * GameLayer.setParkingPer feeds setValue a percentage, which is smoothed onto the slider. Holding
 * the value at 70% or more for two seconds while playing runs AdjustLevelUp. Once isPass is set,
 * setValue and Update return at once.
 */
using UnityEngine;

public class GameLayerParking : Singleton<GameLayerParking>
{

    public UISlider m_SliderParking;
    public UISprite m_SliderParkingPre;
    public UISprite positionHint;
	/// <summary>
	/// 当前停车的百分比
	/// </summary>
	private float m_curPer;
	/// <summary>
	/// 到达这提示，触发过关的百分比
	/// </summary>
	private const float m_LevelUpPer = 0.7f;
	/// <summary>
	/// 过关标志位
	/// </summary>
	private bool isPass;
	private int showCount=6;
    void Awake()
    {
        InitInstance();
    }
	// Use this for initialization
	void Start () {
		m_SliderParking.gameObject.SetActive (false);
		m_curPer = 0;
	}

	public void setValue(int per)
	{
		if( isPass==true)
		{
			return;		
		}
		if (per == 0) {
			if(m_SliderParking.gameObject.activeSelf){
				m_SliderParking.gameObject.SetActive(false);
			}
			m_curPer=0;
		}else{
			if(!m_SliderParking.gameObject.activeSelf){
				m_SliderParking.gameObject.SetActive(true);
			}
			// Each call moves m_curPer 10% of the way to the target. From 0 with per held at 100,
			// the value after n calls is 1 - 0.9^n, which first reaches 0.7 on the 12th call
			// (0.718).
			float targetPer=(float)per/100.0f;
			m_curPer=Mathf.Lerp(m_curPer,targetPer,0.1f);
			m_SliderParking.value=m_curPer;
		}
		if( Singleton<GameStateManager>.instance.gameState==GameStateManager.GameState.GamePlaying)
		{
			// The invoke is scheduled once and cancelled as soon as the value drops below the
			// threshold or play stops, so the two seconds must be unbroken.
			if(m_curPer>=m_LevelUpPer){
				if(IsInvoking("AdjustLevelUp")==false)
					Invoke ("AdjustLevelUp",2f);
			}else{
				if(IsInvoking("AdjustLevelUp")==true)
					CancelInvoke ("AdjustLevelUp");
			}
			
		}
		else
		{
			if(IsInvoking("AdjustLevelUp")==true)
				CancelInvoke ("AdjustLevelUp");
		}
	}

	/// <summary>
	/// 停车停的差不多，过关
	/// </summary>
	public void AdjustLevelUp(){
		// The state is checked again because it can change during the two-second delay. The saved
		// time is the countdown's elapsed time, truncated to whole seconds.
		if( Singleton<GameStateManager>.instance.gameState!=GameStateManager.GameState.GamePlaying)
		{
			return;		
		}
		isPass=true;
		showCount = 6;
		LevelUpAnimation ();
		Singleton<SoundControl>.instance.PlaySound (SoundEnum.LevelUp);
        GameUIManager.instance.m_GamePassLayer.showLayer();
        GameUIManager.instance.m_GameLayer.hideLayer();
		Singleton<GameStateManager>.instance.gameState=GameStateManager.GameState.GamePass;
		GameSave.instance.SetLevelPass (GameConfig.Level, (int)GameUIManager.instance.m_GameLayer.coutdown.Time);
		XQPlugins.XQUmengStatistics.instance.GameAnalytics_FinishLevel (GameConfig.Level);
		GameUIManager.instance.m_GameLevelLayer.updateAllLevels();
        GameUIManager.instance.m_GameLayer.protection.m_SpriteRound.enabled = false;
		Player.Instance().GameLevelUp();
	}

	/// <summary>
	/// 停车完成闪烁动画
	/// </summary>
	private void LevelUpAnimation(){
		// With showCount at 6, this chains six 0.2-second tweens, fading out on even counts and in
		// on odd ones, each calling this method again when it finishes. The seventh call hides the
		// slider.
		if (showCount == 0) {
			m_SliderParking.gameObject.SetActive(false);
			return;
		}
		if (showCount%2==0) {
			TweenAlpha ta=TweenAlpha.Begin(m_SliderParkingPre.gameObject,0.2f,0);
			ta.eventReceiver=gameObject;
			ta.callWhenFinished="LevelUpAnimation";
		}else{
			TweenAlpha ta=TweenAlpha.Begin(m_SliderParkingPre.gameObject,0.2f,1);
			ta.eventReceiver=gameObject;
			ta.callWhenFinished="LevelUpAnimation";
		}
		showCount--;
	}
	
	// Update is called once per frame
	void Update () {
		if( isPass==true)
		{
			return;		
		}
		if( Singleton<GameStateManager>.instance.gameState!=GameStateManager.GameState.GamePlaying &&
		    Singleton<GameStateManager>.instance.gameState!=GameStateManager.GameState.GamePass )
		{
			if(m_SliderParking.gameObject.activeSelf){
				m_SliderParking.gameObject.SetActive(false);
			}
		}
	}
}

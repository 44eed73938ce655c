/*
 * Shows the level-complete screen. showLayer sets the pass state and fills in the run's time, the
 * target and best times, the mission number, the stars and the score, then activates the layer.
 * Stars light one after another through a chain of scale tweens. The score counts up on a
 * repeating timer until it reaches the total. The buttons hand over to level select, the home
 * scene, a retry, the next level or the shop.
 */
using UnityEngine;
using XQPlugins;
public class GamePassLayer : MonoBehaviour {
	public UIButton btnlevels;
	public UIButton btnhome;
	public UIButton btnretry;
	public UIButton btnnext;
	public UIButton btnrank;
	public UIButton btnupgrade;
	public UIButton btnShare;
	public UIButton btnRate;

	public UISprite misson;
	public UISprite title;
	public UISprite yourtime;
	public UISprite targettime;
	public UISprite besttime;
	public UISprite score;

	public UILabel labelyourtime;
	public UILabel labeltargetitme;
	public UILabel labelmission;
	public UILabel labelbesttime;
	public UILabel labelscore;
	public UILabel labeldouble;
	
	/// <summary>
	/// Sprite name given to each earned star.
	/// </summary>
	private const string STARON = "star-on";
	public UISprite[] m_SpriteStars;
	/// <summary>
	/// Score count-up state: the final score, the value now shown and the step added per tick.
	/// </summary>
	private int ntargetscore;
	private int ncurrentscore;
	private int nspeedscore;
	/// <summary>
	/// Set once a count-up has finished; later showings then write the final score at once instead
	/// of counting again.
	/// </summary>
	private bool bScoreAnim;

	/// <summary>
	/// Index of the star now animating; the chain ends once it reaches m_NumOfStar.
	/// </summary>
	private int m_IndexStar;
	private int m_NumOfStar = 1;
	
	void Awake() {
	}

	// Use this for initialization
	void Start () {
		UIEventListener.Get( btnlevels.gameObject).onClick = OnLevels;
		UIEventListener.Get( btnhome.gameObject).onClick = OnHome;
		UIEventListener.Get( btnretry.gameObject).onClick = OnRetry;
		UIEventListener.Get( btnnext.gameObject).onClick = OnNext;
		UIEventListener.Get( btnrank.gameObject).onClick = OnLeaderboard;
		UIEventListener.Get( btnupgrade.gameObject).onClick = OnUpgrade;
		UIEventListener.Get( btnShare.gameObject).onClick = OnShare;
		UIEventListener.Get( btnRate.gameObject).onClick = OnRate;
		InitUI();
		bScoreAnim = false;
	}

	public void InitUI() {
		if (GameConfig.m_language == GameLanguage.CHINESE) {
			GameTools.SetSpriteImage(misson, "mission-title-cn");
			GameTools.SetSpriteImage(title, "success-title-cn");
			GameTools.SetSpriteImage(yourtime, "your-time-cn");
			GameTools.SetSpriteImage(besttime, "best-time-cn");
			GameTools.SetSpriteImage(score, "score-cn");
			GameTools.SetSpriteImage(targettime, "target-time-cn");
			GameTools.setButtonImages(btnupgrade, "upgrade-cn");
		}
		// The upgrade button is hidden whatever the language.
		btnupgrade.gameObject.SetActive(false);
	}
	public void OnShare(GameObject obj) {
		XQUMengSocial.instance.openShare("Roof Fly",0);
	}
	
	public void OnRate(GameObject obj) {
		XQPopUpRate.instance.openRateLink();
	}

	public void showLayer() {
		Singleton<GameStateManager>.instance.gameState = GameStateManager.GameState.GamePass;
		this.initLayer();
		this.gameObject.SetActive( true);
	}

	public void hideLayer() {
		this.gameObject.SetActive( false);
	}

	public void initLayer() {
		if( GameSave.instance.ScoreDouble) {
			labeldouble.gameObject.SetActive(true);
		} else {
			labeldouble.gameObject.SetActive(false);
		}
		// The countdown time is floored to whole seconds each time it is used, for display,
		// saving, stars and score.
		labelyourtime.text = GameTools.timeToString(Mathf.FloorToInt( GameUIManager.instance.m_GameLayer.coutdown.Time));
		float targetTime = GameLayerCountDown.TIMES[GameConfig.Level];
		int target = (int)targetTime;
		labeltargetitme.text = GameTools.timeToString(target);
		labelmission.text = (GameConfig.Level + 1).ToString("d2");
		// The run is recorded before the level data is read back, so the best-time label reflects
		// whatever SetLevelData stored.
		GameSave.instance.SetLevelData( GameConfig.Level, Mathf.FloorToInt( GameUIManager.instance.m_GameLayer.coutdown.Time));
		GameSave.LevelData data = GameSave.instance.GetLevelData(GameSave.instance.currentCar,GameConfig.Level);
		
		// 默认值四秒， 方便前面判断
		if( data.nUsedTime < 4) {
			labelbesttime.text = "---";
		} else {
			labelbesttime.text = GameTools.timeToString( data.nUsedTime);
		}
		m_NumOfStar = GameTools.getStarNumber(GameConfig.Level, Mathf.FloorToInt( GameUIManager.instance.m_GameLayer.coutdown.Time));
		ntargetscore = GameTools.getScoreByTime (GameConfig.Level, Mathf.FloorToInt( GameUIManager.instance.m_GameLayer.coutdown.Time));
		ncurrentscore = 0;
		// The count aims for about 60 steps: a score of 1200 adds 20 per tick. A score under 60
		// would give a step of 0, so the step is raised to 1 and the count still ends.
		nspeedscore = ntargetscore / 60;
		if (nspeedscore < 1){
			nspeedscore = 1;
		}
		labelscore.text = "" + ncurrentscore;
		// Stars start one second after showing; the score starts after half a second and ticks
		// every 0.01 s.
		Invoke("startStarAnimation",1f);
		if (!bScoreAnim){
			InvokeRepeating("updateScore",0.5f,0.01f);
		} else {
			labelscore.text = "" + ntargetscore;
		}
	}
	/// <summary>
	/// Lights star m_IndexStar and scales it to 1.5 over 0.2 s. starZoomInFinish then shrinks it
	/// back to 1, and starZoomOutFinish moves on to the next star, so the stars light strictly in
	/// order.
	/// </summary>
	private void startStarAnimation() {
		if( m_NumOfStar <= m_IndexStar) return;
		Debug.Log( "m_IndexStar " + m_IndexStar);
		m_SpriteStars[m_IndexStar].spriteName = STARON;
		TweenScale scale = TweenScale.Begin( m_SpriteStars[m_IndexStar].gameObject, 0.2f, new Vector3(1.5f, 1.5f, 1.5f));
		scale.eventReceiver = gameObject;
		scale.callWhenFinished = "starZoomInFinish";
		Singleton<SoundControl>.instance.PlaySound(SoundEnum.Star);
	}
	
	private void starZoomInFinish() {
		TweenScale scale = TweenScale.Begin( m_SpriteStars[m_IndexStar].gameObject, 0.2f, Vector3.one);
		scale.eventReceiver = gameObject;
		scale.callWhenFinished = "starZoomOutFinish";
	}
	
	private void starZoomOutFinish() {
		m_IndexStar ++;
		startStarAnimation();
	}

	private void updateScore(){
		ncurrentscore += nspeedscore;
		// The last step is clamped so the label never overshoots, the repeat stops, and the tick
		// sound plays only on the steps before it.
		if (ncurrentscore >= ntargetscore){
			ncurrentscore = ntargetscore;
			CancelInvoke("updateScore");
			bScoreAnim = true;
		} else {
			Singleton<SoundControl>.instance.PlaySound(SoundEnum.Score);
		}
		labelscore.text = "" + ncurrentscore;
	}
	private void OnLevels(GameObject obj) {
		this.hideLayer();
		// Marks this layer as the return target when level select closes.
		GameUIManager.instance.m_GameLevelLayer.comeFrom = GameLevelLayer.EComeFrom.Pass;
		GameUIManager.instance.m_GameLevelLayer.showLayer();
	}
	
	private void OnHome(GameObject obj) {
		this.hideLayer();
		GameTools.LoadLevel( "MainScene");
	}

	private void OnRetry(GameObject obj) {
		GameTools.LoadLevel( SceneName.LevelName(GameSave.instance.currentCar,GameConfig.Level));
	}
	
	private void OnNext(GameObject obj) {
		// After the last of the 20 levels, play wraps to level 0 of the next car. A car type
		// this build does not have stops here.
		int next = (GameConfig.Level + 1) % GameConfig.levelMAX;

		// Example: on level 19 of 20, next is 0 and car is the current car plus one; on level 5,
		// next is 6 and car stays the same.
		int car = -1;
		if(GameConfig.Level+1 == GameConfig.levelMAX){
			car = (int)GameSave.instance.currentCar + 1;
		} else {
			car = (int)GameSave.instance.currentCar;
		}
		// A car index outside the enum leaves the screen as it is.
		if(car >= (int)CarType.CAR_MAXNUM || car < 0){
			Debug.Log("car type error");
			return;
		}
		GameSave.LevelState state = GameSave.instance.GetLevelData((CarType)car,next).nLevelState;
		//没解锁
		if(state == GameSave.LevelState.Lock)
		{
			// For a locked target, the unlock layer gets the level index, and the saved car and
			// level stay unchanged.
			GameUIManager.instance.m_GameUnLockLayer.unLockLevel = next;
			GameUIManager.instance.m_GameUnLockLayer.showLayer();
		}
		else{
			// Car and level are written before the load, so the new scene reads them.
			GameSave.instance.currentCar = (CarType)car;
			GameConfig.Level = next;
			GameTools.LoadLevel( SceneName.LevelName(GameSave.instance.currentCar,GameConfig.Level));
		}
	}

	private void OnLeaderboard(GameObject obj) {
		IOS_GameCenter.instance.showLeaderBoard();
	}
	
	private void OnUpgrade(GameObject obj) {
		this.hideLayer();
		// Tells the shop it was opened from this layer.
		GameUIManager.instance.m_GameShopLayer.eCome = GameShopLayer.Come.Pass;
		GameUIManager.instance.m_GameShopLayer.showLayer();
	}
}

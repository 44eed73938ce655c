/*
 * Runs the pause screen. showLayer stops play by pausing the player, marking the player state
 * paused and setting the time scale to 0, then shows the layer. The panel edits settings kept in
 * GameSave: sound, graphics quality, control side and control mode. Each handler writes the new
 * value, then calls a matching update method that redraws the buttons from GameSave. InitUI runs
 * those same update methods once, so the panel opens showing the saved values. ButtonControlMode
 * and ButtonControlDirection mark their on state by disabling the button and showing an on sprite.
 */
using UnityEngine;
using System;
using XQPlugins;
public class GamePauseLayer : MonoBehaviour {
	private const string QUALITY_MIN = "Quality_Min";
	private const string QUALITY_MAX = "Quality_Max";
	
	private const string SOUNDON = "SoundOn";
	private const string SOUNDOFF = "SoundOff";
	public UIButton close;
	public UIButton retry;
	public UIButton home;
	public UIButton levels;
	public UIButton help;
	public UIButton removeAds;

	//buttons tilts wheel
	public ButtonControlMode btns;
	public ButtonControlMode tilt;
	public ButtonControlMode wheel;
	//left right
	public ButtonControlDirection left;
	public ButtonControlDirection right;

	public UIButton sound;
	public UIButton quality;

	public GameObject mask;

	
	void Awake() {
	}

	// Use this for initialization
	void Start () {
		UIEventListener.Get( close.gameObject).onClick = OnClose;
		UIEventListener.Get( retry.gameObject).onClick = OnRetry;
		UIEventListener.Get( home.gameObject).onClick = OnMenu;
		UIEventListener.Get( levels.gameObject).onClick = OnLevels;
		UIEventListener.Get( help.gameObject).onClick = OnHelp;
		UIEventListener.Get( removeAds.gameObject).onClick = OnRemoveAd;
		UIEventListener.Get( left.gameObject).onClick = OnLeftOrRight;
		UIEventListener.Get( right.gameObject).onClick = OnLeftOrRight;
		UIEventListener.Get( btns.gameObject).onClick = OnControlMode;
		UIEventListener.Get( tilt.gameObject).onClick = OnControlMode;
		UIEventListener.Get( wheel.gameObject).onClick = OnControlMode;
		UIEventListener.Get( sound.gameObject).onClick = OnSound;
		UIEventListener.Get( quality.gameObject).onClick = OnQuality;
		UIEventListener.Get(mask).onClick = OnMask;
		InitUI();
	}

	public void showLayer() {
		Singleton<GameStateManager>.instance.gameState = GameStateManager.GameState.GamePause;
		Player.Instance().GamePause();
		GameConfig.PlayerState = PlayerState.Pause;
		// A time scale of 0 halts scaled game time; nothing in this class sets it back.
		Time.timeScale = 0;
		this.gameObject.SetActive( true);
	}
	
	public void hideLayer() {
		this.gameObject.SetActive( false);
	}
	public void InitUI() {
		if (GameConfig.m_language == GameLanguage.CHINESE) {
			// Each localized label is a child named text, and MakePixelPerfect resizes it to its
			// new sprite; a missing child would throw here.
			retry.transform.Find("text").GetComponent<UISprite>().spriteName = "setting-retry-text-cn";
			retry.transform.Find("text").GetComponent<UISprite>().MakePixelPerfect();
			home.transform.Find("text").GetComponent<UISprite>().spriteName = "setting-home-text-cn";
			home.transform.Find("text").GetComponent<UISprite>().MakePixelPerfect();
			levels.transform.Find("text").GetComponent<UISprite>().spriteName = "choseLevel";
			levels.transform.Find("text").GetComponent<UISprite>().MakePixelPerfect();
			help.transform.Find("text").GetComponent<UISprite>().spriteName = "setting-help-text-cn";
			help.transform.Find("text").GetComponent<UISprite>().MakePixelPerfect();
			removeAds.transform.Find("text").GetComponent<UISprite>().spriteName = "setting-removeads-cn";
			removeAds.transform.Find("text").GetComponent<UISprite>().MakePixelPerfect();
			//controlMode
			btns.text.spriteName = "buttons-text-cn";
			btns.text.MakePixelPerfect();
			tilt.text.spriteName = "tilt-text-cn";
			tilt.text.MakePixelPerfect();
			wheel.text.spriteName = "wheel-text-cn";
			wheel.text.MakePixelPerfect();
		}

		// These calls read GameSave, so the buttons match the stored settings before the first
		// click.
		updateSound();
		updateLeftOrRight();
		updateControlMode();
		updateQuality();
		UpdateOthers();
		initLayer();
	}
	public void UpdateOthers() {
	}

	public void initLayer(){
		if (GameSave.instance.removeAds) {
			removeAds.gameObject.SetActive(false);
		}
		removeAds.gameObject.SetActive(false);
	}
	public void OnMask(GameObject obj) {
		OnClose(obj);
	}
	
	private void OnClose(GameObject obj) {
		// Resuming is left to the game layer's showLayer; this layer only hides itself.
		GameUIManager.instance.m_GameLayer.showLayer();
		this.hideLayer();
	}
	
	private void OnRetry(GameObject obj) {
		GameTools.LoadLevel( SceneName.LevelName(GameSave.instance.currentCar,GameConfig.Level));
	}
	
	private void OnMenu(GameObject obj) {
		GameTools.LoadLevel( "MainScene");
	}

	private void OnLevels(GameObject obj) {
		// Pause as the source makes closing level select reopen this layer.
		GameUIManager.instance.m_GameLevelLayer.comeFrom = GameLevelLayer.EComeFrom.Pause;
		GameUIManager.instance.m_GameLevelLayer.showLayer();
		this.hideLayer();
	}

	private void OnHelp(GameObject obj) {
		GameUIManager.instance.m_GameHelpLayer.showLayer();
		this.hideLayer();
	}
	
	private void OnRemoveAd(GameObject obj) {
		PayManager.instance.OnPay(PayManager.PayType.RemoveAds);
	}

	
	private void OnSound(GameObject obj) {
		// The flag is flipped first, so the icon and the player's sound both follow the new value.
		GameSave.instance.sound = !GameSave.instance.sound;
		updateSound();
		if( GameSave.instance.sound) {
			Player.Instance().UnPauseSound();
		} else {
			Player.Instance().PauseSound();
		}
	}
	private void OnQuality(GameObject obj) {
		// Toggles between Low and High; any other stored value becomes Low.
		if (GameSave.instance.quality == GameSave.Quality.Low) {
			GameSave.instance.quality = GameSave.Quality.High;
		} else {
			GameSave.instance.quality = GameSave.Quality.Low;
		}
		updateQuality();
	}
	
	private void updateQuality() {
		// The button shows the other setting, the one a press switches to: Low shows the Max
		// sprite, with -cn variants for Chinese.
		if (GameSave.instance.quality == GameSave.Quality.Low) {
			if (GameConfig.m_language == GameLanguage.CHINESE) {
				quality.normalSprite = "Quality_Max-cn";
			} else {
				quality.normalSprite = QUALITY_MAX;
			}
		} else {
			if (GameConfig.m_language == GameLanguage.CHINESE) {
				quality.normalSprite = "Quality_Min-cn";
			} else {
				quality.normalSprite = QUALITY_MIN;
			}
		}

		// The light is found by the scene object name Directional Light. Without it, or without a
		// Light on it, the method returns before antialiasing changes.
		GameObject objLight = GameObject.Find("Directional Light");
		if (null == objLight) return;
		Light light = objLight.GetComponent("Light") as Light;
		if (null == light) return;
		// Both levels keep shadows off and the projector on; only antialiasing differs, 0 for low
		// and 2 for high.
		if (GameSave.instance.quality == GameSave.Quality.Low) {
			light.shadows = LightShadows.None;
			Player.Instance().ControlProjector(true);
			QualitySettings.antiAliasing = 0;
		} else {
			light.shadows = LightShadows.None;
			QualitySettings.antiAliasing = 2;
			Player.Instance().ControlProjector(true);
		}
	}
	
	private void updateSound() {
		if( GameSave.instance.sound) {
			sound.normalSprite = SOUNDON;
		} else {
			sound.normalSprite = SOUNDOFF;
		}
	}
	private void OnLeftOrRight(GameObject obj) {
		// The sender is found by comparing the clicked object. The choice goes into both GameSave
		// and PlayerControlConfig; a click from any other object changes nothing but still
		// redraws.
		if (left.gameObject.Equals(obj)) {
			GameSave.instance.controlDirection = PlayerControlDirection.LEFT;
			PlayerControlConfig.playerControlDirection = PlayerControlDirection.LEFT;
		} else if (right.gameObject.Equals(obj)) {
			GameSave.instance.controlDirection = PlayerControlDirection.RIGHT;
			PlayerControlConfig.playerControlDirection = PlayerControlDirection.RIGHT;
		}
		updateLeftOrRight();
	}
	private void updateLeftOrRight() {
		// The two buttons are set from one stored value, so at most one shows as on.
		left.isOn = (GameSave.instance.controlDirection == PlayerControlDirection.LEFT);
		right.isOn = (GameSave.instance.controlDirection == PlayerControlDirection.RIGHT);
	}
	private void OnControlMode(GameObject obj) {
		if (btns.gameObject.Equals(obj)) {
			GameSave.instance.controlMode = PlayerControlMode.BUTTONS;
			PlayerControlConfig.playerControlMode = PlayerControlMode.BUTTONS;
		} else if (tilt.gameObject.Equals(obj)) {
			GameSave.instance.controlMode = PlayerControlMode.TILT;
			PlayerControlConfig.playerControlMode = PlayerControlMode.TILT;
		} else if (wheel.gameObject.Equals(obj)) {
			GameSave.instance.controlMode = PlayerControlMode.WHEEL;
			PlayerControlConfig.playerControlMode = PlayerControlMode.WHEEL;
		}
		updateControlMode();
	}
	
	private void updateControlMode() {
		// Same scheme for the three mode buttons: only the one matching the stored mode is on.
		btns.isOn = (GameSave.instance.controlMode == PlayerControlMode.BUTTONS);
		tilt.isOn = (GameSave.instance.controlMode == PlayerControlMode.TILT);
		wheel.isOn = (GameSave.instance.controlMode == PlayerControlMode.WHEEL);
	}
}

/// <summary>
/// Awake needs children named on and text. Setting isOn true disables the button and shows the on
/// sprite, and the getter reads the state back from isEnabled.
/// </summary>
public class ButtonControlMode : UIButton{
	public UISprite m_SpriteOn;
	public UISprite text;

	void Awake() {
		m_SpriteOn = this.transform.Find("on").GetComponent<UISprite>();
		text = this.transform.Find("text").GetComponent<UISprite>();
	}
	public bool isOn {
		get {
			return !isEnabled;
		}
		set {
			isEnabled = !value;
			if( null != m_SpriteOn) {
				m_SpriteOn.enabled = value;
			}
		}
	}
}
/// <summary>
/// Same toggle as ButtonControlMode, but it has only the on child.
/// </summary>
public class ButtonControlDirection : UIButton{
	public UISprite m_SpriteOn;
	
	void Awake() {
		m_SpriteOn = this.transform.Find("on").GetComponent<UISprite>();
	}
	
	public bool isOn {
		get {
			return !isEnabled;
		}
		set {
			isEnabled = !value;
			if( null != m_SpriteOn) {
				m_SpriteOn.enabled = value;
			}
		}
	}
}

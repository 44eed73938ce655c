using UnityEngine;

public class SettingLayer : Singleton<SettingLayer> {
	private const string SOUNDON 		= "SoundOn";
	private const string SOUNDOFF 		= "SoundOff";

	public UIButton m_ButtonClose;				//关闭按钮
	public ButtonControlMode m_ButtonButtons;	//操控：点和按钮
	public ButtonControlMode m_ButtonTilt;		//操控：重力感应
	public ButtonControlMode m_ButtonWheel;		//操控：转轮
	public ButtonControlDirection m_ButtonLeft;	//左转方向按钮
	public ButtonControlDirection m_ButtonRight;//右转方向按钮
	public UIButton m_ButtonSound;				//声音按钮
	public UIButton m_ButtonRestore;			//恢复内购
	public UIButton m_ButtonQuality;			//画面质量

	public GameObject mask  ;

	private const string QUALITY_MIN 	= "Quality_Min";
	private const string QUALITY_MAX 	= "Quality_Max";

	void Awake () {
		InitInstance();
		UIEventListener.Get (m_ButtonClose.gameObject).onClick = OnClose;
		UIEventListener.Get (m_ButtonLeft.gameObject).onClick = OnLeftOrRight;
		UIEventListener.Get (m_ButtonRight.gameObject).onClick = OnLeftOrRight;
		UIEventListener.Get (m_ButtonButtons.gameObject).onClick = OnControlMode;
		UIEventListener.Get (m_ButtonTilt.gameObject).onClick = OnControlMode;
		UIEventListener.Get (m_ButtonWheel.gameObject).onClick = OnControlMode;
		UIEventListener.Get (m_ButtonSound.gameObject).onClick = OnSound;
		UIEventListener.Get (m_ButtonRestore.gameObject).onClick = OnRestore;
		UIEventListener.Get (m_ButtonQuality.gameObject).onClick = OnQuality;
		UIEventListener.Get (mask).onClick = OnMask;
	}
	
	// Use this for initialization
	void Start () {
		InitUI ();
		updateSound ();
		updateLeftOrRight ();
		updateControlMode ();
		updateQuality ();
		InitLayer ();
		Hide ();

	}

	public void InitUI(){
		if(GameConfig.m_language == GameLanguage.CHINESE){
			GameTools.setButtonImages(m_ButtonQuality,QUALITY_MAX+"-cn");
			GameTools.setButtonImages(m_ButtonRestore,"restore"+"-cn");
		}
	}

	public void OnMask(GameObject obj){
		OnClose (obj);
	}

	public void Show(){
		GameStateManager.instance.gameState = GameStateManager.GameState.NGUISetting;
		gameObject.SetActive (true);
	}

	public void Hide(){
		if (Application.loadedLevelName.Contains ("MainScene")) {
			GameStateManager.instance.gameState = GameStateManager.GameState.NGUIMain;
		}
		gameObject.SetActive (false);
	}
	          
	public void InitLayer(){
#if UNITY_IOS || UNITY_EDITOR
		m_ButtonRestore.gameObject.SetActive(true);
		m_ButtonQuality.gameObject.transform.localPosition = new Vector3(-233f,0f,0f);
		m_ButtonSound.gameObject.transform.localPosition = new Vector3(85f,0f,0f);
		
#elif UNITY_ANDROID || UNITY_PLAYER 
		m_ButtonRestore.gameObject.SetActive(false);
		m_ButtonQuality.gameObject.transform.localPosition = new Vector3(-220f,0f,0f);
		m_ButtonSound.gameObject.transform.localPosition = new Vector3(175f,0f,0f);
#endif
	}

	private void OnClose(GameObject obj){
		Hide ();
		GameTools.setButtonsEnable (MainLayer.instance.gameObject,true);
		MainLayer.instance.ControlEasyTouch (true);
	}

	public void OnClose(){
		Hide ();
		GameTools.setButtonsEnable (MainLayer.instance.gameObject,true);
		MainLayer.instance.ControlEasyTouch (true);
	}


	private void OnRestore(GameObject obj){
		XQPlugins.PayManager.instance.OnRestore ();
	}

	private void OnSound(GameObject obj){
		GameSave.instance.sound = !GameSave.instance.sound;
		updateSound ();
	}

	private void OnQuality(GameObject obj){
		if (GameSave.instance.quality == GameSave.Quality.High) {
			GameSave.instance.quality = GameSave.Quality.Low;
		} else {
			GameSave.instance.quality = GameSave.Quality.High;
		}
		updateQuality ();
	}

	private void updateQuality(){
		if (GameSave.instance.quality == GameSave.Quality.High) {
			if(GameConfig.m_language == GameLanguage.CHINESE){
				m_ButtonQuality.normalSprite = QUALITY_MAX+"-cn";
			}else{
				m_ButtonQuality.normalSprite = QUALITY_MAX;
			}
		} else {
			if(GameConfig.m_language == GameLanguage.CHINESE){
				m_ButtonQuality.normalSprite = QUALITY_MIN+"-cn";
			}else{
				m_ButtonQuality.normalSprite = QUALITY_MIN;
			}
		}
		
		GameObject go = GameObject.Find ("Directional Light");
		if (go == null) {
			return;
		}
		Light light = go.GetComponent<Light>();
	}
	
	private void updateSound(){
		if (GameSave.instance.sound) {
			m_ButtonSound.normalSprite = SOUNDON;
		}else{
			m_ButtonSound.normalSprite = SOUNDOFF;
		}
		if (GameSave.instance.sound) {
			MusicControl.instance.PlayMusic(MusicEnum.Menu);
		} else {
			MusicControl.instance.StopMusic();
		}
	}

	private void OnLeftOrRight(GameObject obj){
		if (m_ButtonLeft.gameObject.Equals (obj)) {
			GameSave.instance.controlDirection = PlayerControlDirection.LEFT;
		}else if(m_ButtonRight.gameObject.Equals (obj)){
			GameSave.instance.controlDirection = PlayerControlDirection.RIGHT;
		}
		updateLeftOrRight ();
	}

	private void updateLeftOrRight(){
		m_ButtonLeft.isOn = (GameSave.instance.controlDirection == PlayerControlDirection.LEFT);
		m_ButtonRight.isOn = (GameSave.instance.controlDirection == PlayerControlDirection.RIGHT);
	}

	private void OnControlMode(GameObject obj){
		if (m_ButtonButtons.gameObject.Equals (obj)) {
			GameSave.instance.controlMode = PlayerControlMode.BUTTONS;
		} else if (m_ButtonTilt.gameObject.Equals (obj)) {
			GameSave.instance.controlMode = PlayerControlMode.TILT;
		} else if (m_ButtonWheel.gameObject.Equals (obj)) {
			GameSave.instance.controlMode = PlayerControlMode.WHEEL;
		}
		updateControlMode ();
	}

	private void updateControlMode(){
		m_ButtonButtons.isOn = (GameSave.instance.controlMode == PlayerControlMode.BUTTONS);
		m_ButtonTilt.isOn = (GameSave.instance.controlMode == PlayerControlMode.TILT);
		m_ButtonWheel.isOn = (GameSave.instance.controlMode == PlayerControlMode.WHEEL);
	}
}

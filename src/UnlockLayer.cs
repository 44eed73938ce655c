/*
 * Runs the level unlock popup. The caller sets unLockLevel, and the panel offers a rewarded video,
 * a share, or the unlock-all purchase. Start localises sprites, wires the buttons and the mask,
 * hides the panel and lays it out through initLayer. The three finish callbacks each hide the
 * popup, re-enable LevelLayer's buttons and call its updateAllLevels.
 */
using UnityEngine;

public class UnLockLayer : Singleton<UnLockLayer> {
	public UIButton m_ButtonClose;
	public UIButton m_ButtonBuy;
	public UIButton m_ButtonVideo;
	public UIButton m_ButtonShare;

	public UISprite m_SpriteFree;
	public UISprite m_SpriteBuy;
	public UISprite m_SpriteShare;

	public UISprite title;

	private int m_unLockIndex;

	public GameObject mask;

	public int unLockLevel{
		get{return m_unLockIndex;}
		set{
			m_unLockIndex = value;
		}
	}

	void Awake () {
		InitInstance();
	}

	public void Show(){
		gameObject.SetActive (true);
	}

	public void Hide(){
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Shows the video button and free label, hides the buy button, and places the video and share
	/// buttons at x = -206 and 206, symmetric about the centre.
	/// </summary>
	public void initLayer(){
		m_ButtonVideo.gameObject.SetActive (true);
		m_SpriteFree.gameObject.SetActive (true);
		m_ButtonBuy.gameObject.SetActive (false);
		
		Vector3 vec = m_ButtonVideo.transform.localPosition;
		vec.x = -206;
		m_ButtonVideo.transform.localPosition = vec;

		vec = m_ButtonShare.transform.localPosition;
		vec.x = 206;
		m_ButtonShare.transform.localPosition = vec;
		
	}


	// Use this for initialization
	void Start () {

		InitUI ();

		UIEventListener.Get (m_ButtonClose.gameObject).onClick = OnClose;
		UIEventListener.Get (m_ButtonVideo.gameObject).onClick = OnVedio;
		UIEventListener.Get (m_ButtonShare.gameObject).onClick = OnShare;
		UIEventListener.Get (m_ButtonBuy.gameObject).onClick = OnBuy;
		UIEventListener.Get (mask).onClick = OnMask;

		Hide ();
		initLayer ();
	}

	public void InitUI(){
		if (GameConfig.m_language == GameLanguage.CHINESE) {

			GameTools.SetSpriteImage(m_SpriteBuy,"unlock-buy-des-cn");
			GameTools.SetSpriteImage(m_SpriteFree,"unlock-vedio-des-cn");
			GameTools.SetSpriteImage(m_SpriteShare,"unlock-share-des-cn");
			GameTools.SetSpriteImage(title,"unlock-title-cn");

		}
	}

	/// <summary>
	/// The GameObject overload serves the click listener and the mask; the parameterless one lets
	/// other code close the popup the same way.
	/// </summary>
	private void OnClose(GameObject obj){
		Hide ();
		GameTools.setButtonsEnable (LevelLayer.instance.gameObject,true);
	}

	public void OnClose(){
		Hide ();
		GameTools.setButtonsEnable (LevelLayer.instance.gameObject,true);
	}

	public void OnMask(GameObject obj){
		OnClose (obj);
	}

	/// <summary>
	/// The video and share calls both receive unLockLevel.
	/// </summary>
	private void OnVedio(GameObject obj){
		XQPlugins.XQVedioManager.instance.playADOfUnLock (unLockLevel);
	}

	private void OnShare(GameObject obj){
		XQPlugins.XQUMengSocial.instance.openShare ("Roof Fly",unLockLevel);
	}

	private void OnBuy(GameObject obj){
		XQPlugins.PayManager.instance.OnPay (XQPlugins.PayManager.PayType.UnLockAllLevels);
	}

	/// <summary>
	/// Purchase, video and share completions all run these same three steps.
	/// </summary>
	public void callback_FinishUnLock(){
		Hide();
		GameTools.setButtonsEnable (LevelLayer.instance.gameObject,true);
		LevelLayer.instance.updateAllLevels ();
	}

	public void callback_FinishMedia(){
		Hide();
		GameTools.setButtonsEnable (LevelLayer.instance.gameObject,true);
		LevelLayer.instance.updateAllLevels ();
	}

	public void callback_FinishShare(){
		Hide();
		GameTools.setButtonsEnable (LevelLayer.instance.gameObject,true);
		LevelLayer.instance.updateAllLevels ();
	}
}

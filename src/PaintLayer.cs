/*
 * Drives the car paint panel. Start wires the arrow, return and three skin buttons to handlers and
 * hides the panel, and Show refreshes it through Init before activating it. Init points the skin
 * buttons at the current car's images and hides the lock sprites once GameSave reports skins
 * owned. A skin click either applies the matching material from SkinManager and saves the choice,
 * or opens the skin purchase.
 */
using UnityEngine;

public class PaintLayer : Singleton<PaintLayer> {

	public UIButton btnArrowLeft;				//左按钮 (切换汽车)
	public UIButton btnArrowRight;				//右按钮
	public UIButton btnReturn;					//返回按钮
	
	public UIButton btnSkin1;					//皮肤1
	public UISprite btnSkin1Lock;
	public UIButton btnSkin2;					//皮肤2
	public UISprite btnSkin2Lock;
	public UIButton btnSkin3;					//皮肤3
	public UISprite btnSkin3Lock;


	void Awake () {
		InitInstance();
	}

	// Use this for initialization
	void Start () {
		UIEventListener.Get(btnArrowLeft.gameObject).onClick = OnLeft;
		UIEventListener.Get(btnArrowRight.gameObject).onClick = OnRight;
		UIEventListener.Get(btnReturn.gameObject).onClick = OnReturn;

		UIEventListener.Get(btnSkin1.gameObject).onClick = OnSkin;
		UIEventListener.Get(btnSkin2.gameObject).onClick = OnSkin;
		UIEventListener.Get(btnSkin3.gameObject).onClick = OnSkin;

		Hide();
	}

	public void Init(){
		if(GameSave.instance.currentCar == CarType.car1){
			GameTools.setButtonImages(btnSkin1,"car1skin1");
			GameTools.setButtonImages(btnSkin2,"car1skin2");
			GameTools.setButtonImages(btnSkin3,"car1skin3");
		}else if(GameSave.instance.currentCar == CarType.car2){
			GameTools.setButtonImages(btnSkin1,"car2skin1");
			GameTools.setButtonImages(btnSkin2,"car2skin2");
			GameTools.setButtonImages(btnSkin3,"car2skin3");
		}else if(GameSave.instance.currentCar == CarType.car3){
			GameTools.setButtonImages(btnSkin1,"car3skin1");
			GameTools.setButtonImages(btnSkin2,"car3skin2");
			GameTools.setButtonImages(btnSkin3,"car3skin3");
		}

		// The lock sprites are only ever hidden here; with no skins owned, they keep whatever
		// state the scene gave them.
		if(GameSave.instance.SkinOwned){
			btnSkin1Lock.gameObject.SetActive(false);
			btnSkin2Lock.gameObject.SetActive(false);
			btnSkin3Lock.gameObject.SetActive(false);
		}
	}

	public void OnSkin(GameObject obj){
		// 第一件皮肤
		if (obj.Equals (btnSkin1.gameObject)) {
			ApplySkin(0);
		} else if (obj.Equals (btnSkin2.gameObject)) {
			ApplySkin(1);
		} else if (obj.Equals (btnSkin3.gameObject)) {
			ApplySkin(2);
		}
	}

	/// <summary>
	/// index 0 to 2 picks both the material in the current car's array and the saved skin slot, so
	/// each car's material array needs at least three entries.
	/// </summary>
	private void ApplySkin(int index){
		if (GameSave.instance.SkinOwned) {
			ChooseCar3D.instance.GetCurMesh().sharedMaterial = SkinManager.instance.GetCurrentMat()[index];
			GameSave.instance.SetCarSkin(GameSave.instance.currentCar,index);
		} else {
			XQPlugins.PayManager.instance.OnPay(XQPlugins.PayManager.PayType.skin);
		}
	}

	/// <summary>
	/// Re-runs Init so the lock sprites follow the current ownership flag.
	/// </summary>
	public void CB_Buy(){
		Init();
	}

	public void OnLeft(GameObject obj){
		ChooseCar3D.instance.Pre();
	}

	public void OnRight(GameObject obj){
		ChooseCar3D.instance.Next();
	}

	public void OnReturn(GameObject obj){
		Hide();
		MainLayer.instance.Show();
	}

	public void Show(){
		Init();
		GameStateManager.instance.gameState = GameStateManager.GameState.NGUIPaint;
		gameObject.SetActive (true);
	}

	public void Hide(){
		gameObject.SetActive (false);
	}
}

/*
 * Runs the shop panel. Awake records the scroll panel's clip size, and Start rebuilds the grid
 * from it, wires each button to a handler and syncs item states before hiding the panel. Every
 * purchase button only calls PayManager.OnPay with its pay type; CB_Buy re-runs Init, which marks
 * items bought from GameSave's flags. Return closes the panel and turns MainLayer's buttons and
 * touch control back on.
 */
using UnityEngine;

public class ShopLayer : Singleton<ShopLayer> {
	
	public UIButton btnCar1;						//购买汽车1
	public UIButton btnCar2;						//购买汽车2
	public UIButton btnUnlimitedRepaired;			//无限修复
	public UIButton btnDouble;						//双倍奖励
	public UIButton btnUnlockAll;					//解锁所有关卡
	public UIButton btnUnlimitedEnergy;				//无限燃料
	public UIButton btnRemoveAds;					//移除广告
	public UIButton btnSkin;						//一套皮肤
	
	public UIButton btnReturn;						//返回按钮

	// 面板滚动
	public UIScrollView scrollView;
	public GameObject uiGrid;
	public float pageWidth;
	public float pageHeight;

	public enum EState{
		BOUGHT,UNBOUGHT
	};

	void Awake () {
		InitInstance();
		// finalClipRegion holds the size in z and w, and the values are cut to whole numbers.
		// NGUIShopAdjustLocation reads them in its Start, so they are set here in Awake.
		pageWidth = (int)scrollView.GetComponent<UIPanel>().finalClipRegion.z;
		pageHeight = (int)scrollView.GetComponent<UIPanel>().finalClipRegion.w;
	}

	public void Init(){
		if(GameSave.instance.IsUnlockAllLevels()){
			// Init only ever moves items to BOUGHT; an item already marked stays bought. The car
			// and energy buttons have no ownership check here.
			btnUnlockAll.GetComponent<ShopItem>().state = EState.BOUGHT;
			btnUnlockAll.GetComponent<ShopItem>().UpdateItem();
		}
		if(GameSave.instance.rewindTime){
			btnUnlimitedRepaired.GetComponent<ShopItem>().state = EState.BOUGHT;
			btnUnlimitedRepaired.GetComponent<ShopItem>().UpdateItem();
		}
		if(GameSave.instance.ScoreDouble){
			btnDouble.GetComponent<ShopItem>().state = EState.BOUGHT;
			btnDouble.GetComponent<ShopItem>().UpdateItem();
		}
		if(GameSave.instance.removeAds){
			btnRemoveAds.GetComponent<ShopItem>().state = EState.BOUGHT;
			btnRemoveAds.GetComponent<ShopItem>().UpdateItem();
		}
		if(GameSave.instance.SkinOwned){
			btnSkin.GetComponent<ShopItem>().state = EState.BOUGHT;
			btnSkin.GetComponent<ShopItem>().UpdateItem();
		}
	}

	// Use this for initialization
	void Start () {
		// Any existing UIGrid is removed and a fresh one is added, so each cell is one page wide
		// and 800 high.
		UIGrid grid = uiGrid.GetComponent<UIGrid>();
		if(grid){
			Destroy(grid);
		}
		grid = uiGrid.AddComponent<UIGrid>();
		grid.cellWidth = pageWidth;
		grid.cellHeight = 800f;

		UIEventListener.Get (btnCar1.gameObject).onClick = OnCar1;
		UIEventListener.Get (btnCar2.gameObject).onClick = OnCar2;
		UIEventListener.Get (btnUnlimitedRepaired.gameObject).onClick = OnUnlimitedRepaired;
		UIEventListener.Get (btnDouble.gameObject).onClick = OnDouble;
		UIEventListener.Get (btnUnlockAll.gameObject).onClick = OnUnlockAllLevels;
		UIEventListener.Get (btnUnlimitedEnergy.gameObject).onClick = OnUnlimitedEnergy;
		UIEventListener.Get (btnRemoveAds.gameObject).onClick = OnRemoveAds;
		UIEventListener.Get (btnSkin.gameObject).onClick = OnSkin;
		UIEventListener.Get (btnReturn.gameObject).onClick = OnReturn;
		
		// InitUI and Init run before Hide, so the panel is already up to date the first time Show
		// activates it.
		InitUI ();
		Init ();
		Hide ();
	}

	public void InitUI(){
		if (GameConfig.m_language == GameLanguage.CHINESE) {
			btnUnlimitedRepaired.GetComponent<ShopItem>().title.GetComponent<UISprite>().spriteName = "shopunlimitedrepairtext-cn";
			btnDouble.GetComponent<ShopItem>().title.GetComponent<UISprite>().spriteName = "shopdoublescoretext-cn";
			btnUnlockAll.GetComponent<ShopItem>().title.GetComponent<UISprite>().spriteName = "shopunlockalltext-cn";
			btnRemoveAds.GetComponent<ShopItem>().title.GetComponent<UISprite>().spriteName = "shopremoveadstext-cn";
		}
	}


	/// <summary>
	/// Sets the NGUIShop state; Hide leaves the game state unchanged.
	/// </summary>
	public void Show(){
		GameStateManager.instance.gameState = GameStateManager.GameState.NGUIShop;
		gameObject.SetActive (true);
	}

	public void Hide(){
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Hides the shop and turns MainLayer's buttons and EasyTouch control back on.
	/// </summary>
	public void OnReturn(GameObject obj){
		Hide ();
		GameTools.setButtonsEnable (MainLayer.instance.gameObject,true);
		MainLayer.instance.ControlEasyTouch (true);
	}

	public void OnCar1(GameObject obj){
		XQPlugins.PayManager.instance.OnPay (XQPlugins.PayManager.PayType.car1);
	}
	
	public void OnCar2(GameObject obj){
		XQPlugins.PayManager.instance.OnPay (XQPlugins.PayManager.PayType.car2);
	}
	
	public void OnUnlimitedRepaired(GameObject obj){
		XQPlugins.PayManager.instance.OnPay (XQPlugins.PayManager.PayType.RewindTime);
	}
	
	public void OnDouble(GameObject obj){
		XQPlugins.PayManager.instance.OnPay (XQPlugins.PayManager.PayType.doubled);
	}
	
	public void OnUnlockAllLevels(GameObject obj){
		XQPlugins.PayManager.instance.OnPay (XQPlugins.PayManager.PayType.UnLockAllLevels);
	}

	public void OnUnlimitedEnergy(GameObject obj){

		XQPlugins.PayManager.instance.OnPay (XQPlugins.PayManager.PayType.unlimitedenergy);
	}

	public void OnRemoveAds(GameObject obj){
		XQPlugins.PayManager.instance.OnPay (XQPlugins.PayManager.PayType.RemoveAds);
	}

	public void OnSkin(GameObject obj){
		XQPlugins.PayManager.instance.OnPay (XQPlugins.PayManager.PayType.skin);
	}

	/// <summary>
	/// Init only marks items bought, so calling it again after a payment is enough to refresh the
	/// items.
	/// </summary>
	public void CB_Buy(){
		Init ();
	}
}

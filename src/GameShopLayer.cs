/*
 * Shop screen that lists purchasable items and passes each tap to PayManager along with the item's
 * pay type. Items already owned, according to the saved flags in GameSave, are shown as bought.
 * Awake records the scroll panel's clip size so it is ready before any Start, including the button
 * layout that reads pageWidth and pageHeight. Start then rebuilds the grid with one page per cell
 * and wires the buttons. CB_Buy re-runs Init to refresh the bought marks, and OnReturn goes back
 * to the fail or pass layer named by eCome.
 */
using UnityEngine;
using XQPlugins;


public class GameShopLayer : MonoBehaviour
{
    public enum Come
    {
        Fail,
        Pass
    }
    /// <summary>
    /// Chooses which layer OnReturn shows when the shop closes.
    /// </summary>
    public Come eCome = Come.Fail;
    public UIButton btnCar1;
    public UIButton btnCar2;
    public UIButton btnUnlimitedRepaired;
    public UIButton btnDouble;
    public UIButton btnUnlockAll;
    public UIButton btnUnlimitedEnergy;
    public UIButton btnRemoveAds;
    public UIButton btnSkin;
    public UIButton btnReturn;


    public UIScrollView scrollView;
    public GameObject uiGrid;
    public float pageWidth;
    public float pageHeight;
    void Awake()
    {
        // In NGUI's final clip region, z and w are the width and height.
        pageWidth = scrollView.GetComponent<UIPanel>().finalClipRegion.z;
        pageHeight = scrollView.GetComponent<UIPanel>().finalClipRegion.w;
    }
    // Use this for initialization
    void Start()
    {
        // Replaces any grid already on the object with a fresh one whose cell width is the page
        // width, so each cell is one scroll page wide.
        UIGrid grid = uiGrid.GetComponent<UIGrid>();
        if (grid)
        {
            DestroyObject(grid);
        }
        grid = uiGrid.AddComponent<UIGrid>();
        grid.cellWidth = pageWidth;
        grid.cellHeight = 900;
        UIEventListener.Get(btnCar1.gameObject).onClick = OnCar1;
        UIEventListener.Get(btnCar2.gameObject).onClick = OnCar2;
        UIEventListener.Get(btnUnlimitedRepaired.gameObject).onClick = OnUnlimitedRepaired;
        UIEventListener.Get(btnDouble.gameObject).onClick = OnDouble;
        UIEventListener.Get(btnUnlockAll.gameObject).onClick = OnUnlockAllLevels;
        UIEventListener.Get(btnUnlimitedEnergy.gameObject).onClick = OnUnlimitedEnergy;
        UIEventListener.Get(btnRemoveAds.gameObject).onClick = OnRemoveAds;
        UIEventListener.Get(btnSkin.gameObject).onClick = OnSkin;
        UIEventListener.Get(btnReturn.gameObject).onClick = OnReturn;
        InitUI();
        Init();
    }

    public void InitUI()
    {
        // Only Chinese swaps the title sprites. Other languages keep the sprites already assigned.
        if (GameConfig.m_language == GameLanguage.CHINESE)
        {
            btnUnlimitedRepaired.GetComponent<ShopItem>().title.GetComponent<UISprite>().spriteName = "shopunlimitedrepairtext-cn";
            btnDouble.GetComponent<ShopItem>().title.GetComponent<UISprite>().spriteName = "shopdoublescoretext-cn";
            btnUnlockAll.GetComponent<ShopItem>().title.GetComponent<UISprite>().spriteName = "shopunlockalltext-cn";
            btnRemoveAds.GetComponent<ShopItem>().title.GetComponent<UISprite>().spriteName = "shopremoveadstext-cn";
        }
    }

    /// <summary>
    /// hideLayer leaves the game state as it is, so GameShop remains until another caller changes
    /// it.
    /// </summary>
    public void showLayer()
    {
        Singleton<GameStateManager>.instance.gameState = GameStateManager.GameState.GameShop;
        gameObject.SetActive(true);
    }
    public void Init()
    {
        // This method only ever sets marks to BOUGHT and never clears them, so calling Init again
        // only adds marks. The two car buttons and the energy button get no mark here.
        if (GameSave.instance.IsUnlockAllLevels())
        {
            btnUnlockAll.GetComponent<ShopItem>().state = ShopLayer.EState.BOUGHT;
            btnUnlockAll.GetComponent<ShopItem>().UpdateItem();
        }
        if (GameSave.instance.rewindTime)
        {
            btnUnlimitedRepaired.GetComponent<ShopItem>().state = ShopLayer.EState.BOUGHT;
            btnUnlimitedRepaired.GetComponent<ShopItem>().UpdateItem();
        }
        if (GameSave.instance.ScoreDouble)
        {
            btnDouble.GetComponent<ShopItem>().state = ShopLayer.EState.BOUGHT;
            btnDouble.GetComponent<ShopItem>().UpdateItem();
        }
        if (GameSave.instance.removeAds)
        {
            btnRemoveAds.GetComponent<ShopItem>().state = ShopLayer.EState.BOUGHT;
            btnRemoveAds.GetComponent<ShopItem>().UpdateItem();
        }
        if (GameSave.instance.SkinOwned)
        {
            btnSkin.GetComponent<ShopItem>().state = ShopLayer.EState.BOUGHT;
            btnSkin.GetComponent<ShopItem>().UpdateItem();
        }
    }
    public void hideLayer()
    {
        gameObject.SetActive(false);
    }

    public void OnReturn(GameObject obj)
    {
        Singleton<SoundControl>.instance.PlaySound(SoundEnum.Button);
        hideLayer();
        // The shop is hidden first, then the layer chosen by eCome is shown.
        if (eCome == Come.Fail)
        {
            GameUIManager.instance.m_GameFailLayer.showLayer();
        }
        else if (eCome == Come.Pass)
        {
            GameUIManager.instance.m_GamePassLayer.showLayer();
        }
    }

    public void OnCar1(GameObject obj)
    {
        Singleton<SoundControl>.instance.PlaySound(SoundEnum.Button);
        // This handler only plays the click and names the item; PayManager does the rest.
        PayManager.instance.OnPay(PayManager.PayType.car1);
    }

    public void OnCar2(GameObject obj)
    {
        Singleton<SoundControl>.instance.PlaySound(SoundEnum.Button);
        PayManager.instance.OnPay(PayManager.PayType.car2);
    }

    public void OnUnlimitedRepaired(GameObject obj)
    {
        Singleton<SoundControl>.instance.PlaySound(SoundEnum.Button);
        PayManager.instance.OnPay(PayManager.PayType.RewindTime);
    }
    public void OnDouble(GameObject obj)
    {
        Singleton<SoundControl>.instance.PlaySound(SoundEnum.Button);
        PayManager.instance.OnPay(PayManager.PayType.doubled);
    }

    public void OnUnlockAllLevels(GameObject obj)
    {
        Singleton<SoundControl>.instance.PlaySound(SoundEnum.Button);
        PayManager.instance.OnPay(PayManager.PayType.UnLockAllLevels);
    }

    public void OnUnlimitedEnergy(GameObject obj)
    {
        Singleton<SoundControl>.instance.PlaySound(SoundEnum.Button);
        PayManager.instance.OnPay(PayManager.PayType.unlimitedenergy);
    }

    public void OnRemoveAds(GameObject obj)
    {
        Singleton<SoundControl>.instance.PlaySound(SoundEnum.Button);
        PayManager.instance.OnPay(PayManager.PayType.RemoveAds);
    }

    public void OnSkin(GameObject obj)
    {
        Singleton<SoundControl>.instance.PlaySound(SoundEnum.Button);
        PayManager.instance.OnPay(PayManager.PayType.skin);
    }

    /// <summary>
    /// Re-reads the saved flags so that items bought since the last check show as bought.
    /// </summary>
    public void CB_Buy()
    {
        Init();
    }
}

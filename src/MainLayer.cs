/*
 * Runs the main menu: titles and button images for the chosen language, click handlers for each
 * button, car browsing through ChooseCar3D, and switching to the level, paint, shop and setting
 * layers. Opening an overlay layer disables this menu's buttons and the EasyTouch component on the
 * root so the car camera stops taking gestures. LevelLayer.OnReturn turns both back on. InitUI
 * runs again after each car change or purchase so the buy button appears only for cars that are
 * not owned.
 */
using UnityEngine;
using XQPlugins;

public class MainLayer : Singleton<MainLayer>
{

    public GameObject m_titleCN;
    public GameObject m_titleEN;

    public GameObject m_btnMission;
    public GameObject m_btnPaint;
    public GameObject m_btnShopping;
    public GameObject m_btnSetting;

    public GameObject m_btnClose;
    public GameObject m_btnMode;


    public GameObject m_btnLeftArrow;
    public GameObject m_btnRightArrow;

    public GameObject m_btnRank;
    public GameObject m_btnShare;
    public GameObject m_btnInvite;

    public GameObject btnBuy;

    public UISprite spname;
    public GameObject m_levelIcon;
    public GameObject m_levelText;
    public GameObject m_levelExpBg;
    public GameObject m_levelExpFg;
    public GameObject m_scoreIcon;
    public GameObject m_scoreText;


    /// <summary>
    /// Control mode chosen by ModeClick, which copies it into GameConfig.PlayerControlMode.
    /// </summary>
    public ControlMode controlMode = ControlMode.Car;

    void Awake()
    {
        InitInstance();
    }

    // Use this for initialization
    void Start()
    {
        // The UI is prepared and handlers are wired before Show sets the game state to the main
        // menu.
        InitUI();
        InitEvent();
        ControlAllTrigger();
        Show();
    }
    /// <summary>
    /// 控制某些点不是触发器
    /// </summary>
    public void ControlAllTrigger()
    {
        BoxCollider[] colliders = transform.parent.GetComponentsInChildren<BoxCollider>();
        for (int i = 0; i < colliders.Length; i ++ )
        {
            colliders[i].isTrigger = false;
        }
    }

    #region Show And Hide
    public void Show()
    {
        Singleton<GameStateManager>.instance.gameState = GameStateManager.GameState.NGUIMain;
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    #endregion

    #region Event
    public void InitEvent()
    {
        UIEventListener.Get(m_btnMission).onClick = MissionClick;
        UIEventListener.Get(m_btnPaint).onClick = PaintClick;
        UIEventListener.Get(m_btnShopping).onClick = ShoppingClick;
        UIEventListener.Get(m_btnSetting).onClick = SettingClick;
        
        UIEventListener.Get(m_btnClose).onClick = CloseClick;
        UIEventListener.Get(m_btnMode).onClick = ModeClick;

        UIEventListener.Get(m_btnLeftArrow).onClick = LeftArrowClick;
        UIEventListener.Get(m_btnRightArrow).onClick = RightArrowClick;

        UIEventListener.Get(btnBuy).onClick = OnBuy;

        UIEventListener.Get(m_btnShare).onClick = OnShare;
        UIEventListener.Get(m_btnRank).onClick = OnRank;

    }

    /// <summary>
    /// 分享
    /// </summary>
    /// <param name="obj"></param>
    public void OnShare(GameObject obj)
    {
        XQUMengSocial.instance.openShare("Roof Fly",0);
    }
    /// <summary>
    /// 排行榜
    /// </summary>
    /// <param name="obj"></param>
    public void OnRank(GameObject obj)
    {
        IOS_GameCenter.instance.showLeaderBoard();
    }

    public void OnBuy(GameObject obj)
    {

        // The pay type is one step behind the car: car2 buys PayType.car1 and car3 buys
        // PayType.car2. Any other car starts no payment.
        if (GameSave.instance.currentCar == CarType.car2)
        {
            PayManager.instance.OnPay(PayManager.PayType.car1);
        }
        else if (GameSave.instance.currentCar == CarType.car3)
        {
            PayManager.instance.OnPay(PayManager.PayType.car2);
        }
    }

    public void LeftArrowClick(GameObject obj)
    {
        // After the car changes, InitUI refreshes the buy button for the new car.
        Singleton<ChooseCar3D>.instance.Pre();

        InitUI();
    }

    public void RightArrowClick(GameObject obj)
    {
        Singleton<ChooseCar3D>.instance.Next();

        InitUI();
    }

    public void ModeClick(GameObject obj)
    {
        // Decides from GameConfig's current mode rather than the local field, then writes the
        // toggled value to both.
        if (GameConfig.PlayerControlMode == ControlMode.Car)
        {
            controlMode = ControlMode.Fly;
        }
        else
        {
            controlMode = ControlMode.Car;
        }
        GameConfig.PlayerControlMode = controlMode;
    }


    /// <summary>
    /// 退出
    /// </summary>
    /// <param name="obj"></param>
    public void CloseClick(GameObject obj)
    {
        XQSystem.instance.sysQuit();
    }

    /// <summary>
    /// 选择关卡
    /// </summary>
    /// <param name="obj"></param>
    public void MissionClick(GameObject obj)
    {
        // The level list opens only when the current car is owned.
        if (!GameSave.instance.m_gameData.bOwned[(int)GameSave.instance.currentCar])
        {
            return;
        }
        
        XQHandle.startAD = true;
        Singleton<LevelLayer>.instance.Show();
        // Disables the menu's buttons and touch input while the level layer is open.
        // LevelLayer.OnReturn turns both back on.
        GameTools.setButtonsEnable(gameObject, false);
        ControlEasyTouch(false);
    }
    /// <summary>
    /// 涂鸦界面
    /// </summary>
    /// <param name="obj"></param>
    public void PaintClick(GameObject obj)
    {
        
        Singleton<PaintLayer>.instance.Show();

        // The paint layer replaces this menu by hiding it, instead of disabling its buttons.
        Hide();
    }

    public void ControlEasyTouch(bool enable)
    {
        // Requires an EasyTouch component on the root of this object's hierarchy.
        gameObject.transform.root.GetComponent<EasyTouch>().enable = enable;
    }

    /// <summary>
    /// 购买界面
    /// </summary>
    /// <param name="obj"></param>
    public void ShoppingClick(GameObject obj)
    {
        Singleton<ShopLayer>.instance.Show();
        GameTools.setButtonsEnable(gameObject, false);
        ControlEasyTouch(false);
    }

    /// <summary>
    /// 设置界面
    /// </summary>
    /// <param name="obj"></param>
    public void SettingClick(GameObject obj)
    {
      
        Singleton<SettingLayer>.instance.Show();

        GameTools.setButtonsEnable(gameObject, false);

        ControlEasyTouch(false);
    }


    #endregion

    #region init ui
    public void InitUI()
    {
        // The English branch only switches the titles and keeps the images already on the buttons.
        if (GameConfig.m_language == GameLanguage.CHINESE)
        {
            m_titleCN.SetActive(true);
            m_titleEN.SetActive(false);

            GameTools.setButtonImages(m_btnMission.GetComponent<UIButton>(), "GameStart");
            GameTools.setButtonImages(m_btnPaint.GetComponent<UIButton>(), "mainpaint-cn");
            GameTools.setButtonImages(m_btnShopping.GetComponent<UIButton>(), "mainshop-cn");


            GameTools.setButtonImages(btnBuy.GetComponent<UIButton>(), "MainBuy-cn");
        }
        else if (GameConfig.m_language == GameLanguage.ENGLISH)
        {
            m_titleCN.SetActive(false);
            m_titleEN.SetActive(true);

           
        }

        // The shop button is hidden whatever the language.
        m_btnShopping.SetActive(false);
        // The buy button shows only when the current car is not owned.
        if (GameSave.instance.m_gameData.bOwned[(int)GameSave.instance.currentCar])
        {
            btnBuy.SetActive(false);
        }
        else 
        {
            btnBuy.SetActive(true);
        }
    }

    /// <summary>
    /// Re-runs InitUI so the buy button reflects the new ownership state.
    /// </summary>
    public void BuyCB()
    {
        InitUI();
    }

    #endregion
}

using System;
using UnityEngine;

using XQPlugins;

namespace XQPlugins
{
    public class PayManager : MonoBehaviour
    {
        public enum PayType
        {//此处应注意顺序
            RewindTime, //倒时间
            UnLockAllLevels,//解锁所有关卡
            RemoveAds, //去广告
            car1,
            car2,
            skin,
            doubled,
            unlimitedenergy,
            PayNUM
        }

        private bool _init = false;

        private static PayManager _instance;

        public static PayManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameObject("PayManager").AddComponent<PayManager>();
                }
                return _instance;
            }
        }

        void Awake()
        {


            _instance = this;
            DontDestroyOnLoad(this);
            initPay();

        }

        public void initPay()
        {
            if (_init) { return; }
            AndroidHandle.Call("Pay_init");
            _init = true;
        }

        public void OnPayRemoveAD()
        {

        }

        public void OnPayRestore()
        {
        }

        public void OnPay(PayType type)
        {
            if (!_init) { return; }
            Debug.Log("OnPay ：" + type);
#if UNITY_IPHONE
            IOS_InAppPurchase.instance.BuyIndex(type);
#else
            // Store index in the order callback_payScuccess decodes; other types are not sold.
            int index = Array.IndexOf(new[] { PayType.doubled, PayType.RemoveAds, PayType.RewindTime, PayType.UnLockAllLevels }, type);
            if (index < 0) { return; }
            OnPay(index);
#endif
        }



        public void OnPay(int index)
        {
            Debug.Log("OnPay:" + index);
            AndroidHandle.Call("Pay_payGold", index);
        }



        public void OnRestore()
        {
#if UNITY_IPHONE
            IOS_InAppPurchase.instance.BuyRestore();
#endif
        }

        #region CallBack
        public void callback_payScuccess(int index)
        {
            switch (index)
            {
                case 0:
                    instance.payScuccess_callback(PayManager.PayType.doubled);
                    break;
                case 1:
                    instance.payScuccess_callback(PayManager.PayType.RemoveAds);
                    break;

                case 2:
                    instance.payScuccess_callback(PayManager.PayType.RewindTime);
                    break;

                case 3:
                    instance.payScuccess_callback(PayManager.PayType.UnLockAllLevels);
                    break;
            }
        }
        public void callback_payScuccess(string indexstr)
        {
            callback_payScuccess(Convert.ToInt32(indexstr));
        }

        public void payScuccess_callback(PayType payType)
        {
            if ((int)payType >= (int)PayType.PayNUM || (int)payType < 0) { return; }
            switch (payType)
            {
                case PayType.RewindTime:
                    GameSave.instance.rewindTime = true;
                    if (Singleton<GameStateManager>.m_instance != null && Singleton<GameStateManager>.instance.gameState == GameStateManager.GameState.GameCrash
                        && GameUIManager.instance != null)
                    {
                        GameUIManager.instance.m_GameCrashLayer.callback_FinishUnLock();
                    }
                    RefreshShopUI();
                    break;
                case PayType.UnLockAllLevels:
                    GameSave.instance.SetAllLevelUnlock();
                    //更新UI
                    if (Singleton<GameStateManager>.instance.gameState == GameStateManager.GameState.GameLevels || Singleton<GameStateManager>.instance.gameState == GameStateManager.GameState.GameShop)
                    {
                        if (GameUIManager.instance != null)
                        {
                            GameUIManager.instance.m_GameUnLockLayer.callback_FinishUnLock();
                        }
                    }
                    if (Singleton<GameStateManager>.instance.gameState == GameStateManager.GameState.NGUILevel || Singleton<GameStateManager>.instance.gameState == GameStateManager.GameState.NGUIShop)
                    {
                        if (UnLockLayer.m_instance != null)
                        {
                            UnLockLayer.instance.callback_FinishUnLock();
                        }
                    }
                    RefreshShopUI();
                    break;
                case PayType.RemoveAds:
                    GameSave.instance.removeAds = true;
                    if (GameUIManager.instance != null && Singleton<GameStateManager>.instance.gameState == GameStateManager.GameState.GamePause && GameUIManager.instance.m_GamePauseLayer != null)
                    {
                        GameUIManager.instance.m_GamePauseLayer.removeAds.gameObject.SetActive(false);
                    }
                    RefreshShopUI();
                    break;
                case PayType.car1:
                    GameSave.instance.BuyCar(1);
                    if (Singleton<GameStateManager>.instance.gameState == GameStateManager.GameState.NGUIMain)
                    {
                        Singleton<MainLayer>.instance.BuyCB();
                    }
                    RefreshShopUI();
                    break;
                case PayType.car2:
                    GameSave.instance.BuyCar(2);
                    if (Singleton<GameStateManager>.instance.gameState == GameStateManager.GameState.NGUIMain)
                    {
                        Singleton<MainLayer>.instance.BuyCB();
                    }
                    RefreshShopUI();
                    break;
                case PayType.doubled:
                    GameSave.instance.ScoreDouble = true;

                    RefreshShopUI();
                    break;
                case PayType.skin:
                    GameSave.instance.SkinOwned = true;
                    RefreshShopUI();
                    if (Singleton<GameStateManager>.instance.gameState == GameStateManager.GameState.NGUIPaint)
                    {
                        if (PaintLayer.m_instance != null)
                        {
                            PaintLayer.instance.CB_Buy();
                        }
                    }
                    break;
                case PayType.unlimitedenergy:

                    RefreshShopUI();
                    break;
            }

            XQUmengStatistics.instance.GameAnalytics_Pay(GoldPrice.m_GoldPrice[(int)payType], 1);
            XQUmengStatistics.instance.GameAnalytics_Buy(string.Empty + payType, 1, 1);

        }

        public void RefreshShopUI()
        {
            if (Singleton<GameStateManager>.instance.gameState == GameStateManager.GameState.NGUIShop)
            {
                if (ShopLayer.m_instance != null)
                {
                    ShopLayer.instance.CB_Buy();
                }
            }
            if (Singleton<GameStateManager>.instance.gameState == GameStateManager.GameState.GameShop)
            {
                if (GameUIManager.instance != null)
                {
                    GameUIManager.instance.m_GameShopLayer.CB_Buy();
                }
            }
        }

        public void callback_payFail()
        {
        }


        #endregion

    }
}

/*
 * Runs iOS in-app purchases through a singleton component. Awake picks one of two product ID lists
 * by the configured language and hands it to IOS_InAppPurchaseManager. Buy requests map a PayType
 * or a plain index onto that list, and the store's callbacks map a product ID back to its index
 * for PayManager. BuyIndex, BuyItem and UnlockProducts therefore all depend on the same list
 * order.
 */
using UnityEngine;
using System.Collections.Generic;
using SA.IOSNative.StoreKit;

namespace XQPlugins
{
    public class IOS_InAppPurchase : MonoBehaviour
    {
        private static IOS_InAppPurchase _instance;
        public static IOS_InAppPurchase instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameObject("IOS_InAppPurchase").AddComponent<IOS_InAppPurchase>();
                    DontDestroyOnLoad(_instance);
                }
                return _instance;
            }
        }

        /// <summary>
        /// Order matters in both language lists: index 0 is doubled, 1 remove ads, 2 rewind time
        /// and 3 unlock all levels.
        /// </summary>
        private List<string> nProductIDs = new List<string>();

        private void Awake()
        {
            // Any language other than CN gets the second list.
            if (XQPluginsConfig.nLanguage == XQPluginsConfig.ConfigLanguage.CN)
            {
                nProductIDs = new List<string>()
                {
                    "com.AlraTo.RoofFlyCN.Doubled",
                    "com.AlraTo.RoofFlyCN.RemoveAds",
                    "com.AlraTo.RoofFlyCN.RewindTime",
                    "com.AlraTo.RoofFlyCN.UnLockAllLevels",
                };
            }
            else
            {
                nProductIDs = new List<string>()
                {
                    "com.AlraTo.RoofFlyEN.Doubled",
                    "com.AlraTo.RoofFlyEN.RemoveAds",
                    "com.AlraTo.RoofFlyEN.RewindTime",
                    "com.AlraTo.RoofFlyEN.UnLockAllLevels",
                };
            }
            IOS_InAppPurchaseManager.init(nProductIDs);
        }

        public void BuyIndex(PayManager.PayType payType)
        {
            // 8 marks a PayType with no product. It stays 8 unless one of the four cases matches,
            // and in that case the method returns below.
            int nIndex = 8;
            switch (payType)
            {
                case PayManager.PayType.doubled:
                    nIndex = 0;
                    break;
                case PayManager.PayType.RemoveAds:
                    nIndex = 1;
                    break;
                case PayManager.PayType.RewindTime:
                    nIndex = 2;
                    break;
                case PayManager.PayType.UnLockAllLevels:
                    nIndex = 3;
                    break;
            }

            if (nIndex == 8)
            {
                return;
            }

            // Guards the list lookup; with four IDs, every mapped index from 0 to 3 passes.
            if (nIndex >= nProductIDs.Count)
            {
                return;
            }
            IOS_InAppPurchaseManager.buyItem(nProductIDs[nIndex]);
        }

        public void BuyItem(int index)
        {
            Debug.LogError("index = " + index + " nProductIDs.Length = " + nProductIDs.Count);
            // Both ends are checked, so an index of -1 or 4 returns before the store is called.
            if (index >= nProductIDs.Count || index < 0)
            {
                return;
            }

            Debug.Log("nProductIDs[index] = " + nProductIDs[index]);

            IOS_InAppPurchaseManager.buyItem(nProductIDs[index]);
        }

        /// <summary>
        /// 恢复购物 - 恢复的是非消耗品
        /// </summary>
        public void BuyRestore()
        {
            SA.Common.Pattern.Singleton<PaymentManager>.Instance.RestorePurchases();
        }

        //////////////////////事件回掉信息  


        
        public void UnlockProducts(string id)
        {
            if (nProductIDs.Contains(id))
            {
                // The callback receives the product's list position; for example, a RemoveAds ID
                // reports 1. IDs not in the list produce no callback.
                PayManager.instance.callback_payScuccess(nProductIDs.IndexOf(id));
            }
        }

        public void FailedProducts(string id)
        {
            // The id is not used, so every failure gives the same callback.
            PayManager.instance.callback_payFail();
        }

    }
}

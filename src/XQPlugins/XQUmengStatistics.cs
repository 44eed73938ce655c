/*
 * Forwards analytics calls to native code through AndroidHandle. XQUmengConfig holds per-language
 * app keys and social ids. XQUmengStatistics picks the Android key by nLanguage in Awake and sends
 * init, and its methods pass events, payments, item use, bonuses and level progress straight
 * through.
 */
using System;

using UnityEngine;

namespace XQPlugins
{
    /// <summary>
    /// Keys are grouped by language and platform; Awake chooses among them by nLanguage.
    /// </summary>
    public class XQUmengConfig
    {
        //IOS
        public const string n_CN_iphone_id = "YOUR_UMENG_CN_IPHONE_APPKEY";
        public const string n_CN_iPad_id = "YOUR_UMENG_CN_IPAD_APPKEY";
        //android
        public const string n_CN_Android_id = "YOUR_UMENG_CN_ANDROID_APPKEY";
        //IOS
        public const string n_EN_iphone_id = "YOUR_UMENG_EN_IPHONE_APPKEY";
        public const string n_EN_iPad_id = "YOUR_UMENG_EN_IPAD_APPKEY";
        //android
        public const string n_EN_Android_id = "YOUR_UMENG_EN_ANDROID_APPKEY";
        //友盟分享
        public const long QQ_AppID = 0L;
        public const string QQ_Key = "YOUR_QQ_APP_KEY";
        /// WeChat
        public const string Wechat_AppID = "YOUR_WECHAT_APP_ID";
        public const string Wechat_Key = "YOUR_WECHAT_APP_SECRET";
        public const string Sina_AppID = "YOUR_SINA_APP_KEY";
        public const string Sina_Key = "YOUR_SINA_APP_SECRET";
        /// Facebook
        public const string Facebook_AppID = "YOUR_FACEBOOK_APP_ID";
        public const string Facebook_Key = "";
        public const string Facebook_Name = "Driving School 3D";
        /// Twitter
        public const string Twitter_AppID = "YOUR_TWITTER_CONSUMER_KEY";
        public const string Twitter_Key = "YOUR_TWITTER_CONSUMER_SECRET";
    }

    public class XQUmengStatistics : MonoBehaviour
    {
        public enum PayChannel
        {
            AppStore_Or_GooglePlay = 1,
            YiJie = 21,
            YiJie_360 = 22,
            YiJie_MM = 23,
        }
        public struct GameItem
        {
            public const string nContinue = "继续";
            public const string nUnLockLevel = "解锁关卡";
        }

        static XQUmengStatistics _instance;
        public static XQUmengStatistics instance
        {
            get
            {
                // Adding the component runs Awake at once, which sends init with the language key,
                // so nLanguage must be set first.
                if (_instance == null)
                {
                    GameObject obj = new GameObject("XQUmengStatistics");
                    _instance = obj.AddComponent<XQUmengStatistics>();
                }

                // Runs on every access, not only on creation; passing the component keeps its
                // GameObject across scene loads.
                DontDestroyOnLoad(_instance);
                return _instance;
            }
           
        }

        void Awake()
        {
            // Starts from the EN keys and switches to CN ones; only the Android key reaches native
            // code.
            string iPhone_id = XQUmengConfig.n_EN_iphone_id;
            string iPad_id = XQUmengConfig.n_EN_iPad_id;
            string android_id = XQUmengConfig.n_EN_Android_id;

            if (XQPluginsConfig.nLanguage == XQPluginsConfig.ConfigLanguage.CN)
            {
                iPhone_id = XQUmengConfig.n_CN_iphone_id;
                iPad_id = XQUmengConfig.n_CN_iPad_id;
                android_id = XQUmengConfig.n_CN_Android_id;
            }
            //Android
            AndroidHandle.Call("UM_Init", android_id);

        }

        //统计
        public struct UMengKey
        {
            public const string nKeyMediaUnLock = "MediaUnLock";
            public const string nKeyMediaRelive = "MediaRelive";
        }
        /// <summary>
        /// Logs, then sends the event id alone; the overloads below add a label.
        /// </summary>
        public void onEvent(string eventId)
        {
            Debug.Log("eventID:" + eventId);
            //Android
            AndroidHandle.Call("UM_OnEvent", eventId);
        }
        public void onEvent(string eventId, int label)
        {
            // The int becomes its decimal string and goes through the string overload, so 5
            // arrives as "5".
            onEvent(eventId, Convert.ToString(label));
        }
        public void onEvent(string eventId, string label)
        {
            Debug.Log("eventID:" + eventId + " label:" + label);
            //Android
            AndroidHandle.Call("UM_OnEventWithLabel", eventId, label);
        }



        //购买钻石的统计
        public void GameAnalytics_Pay(float price, int coin)
        {
            // The channel sent is always 1.
            PayChannel channel = PayChannel.AppStore_Or_GooglePlay;
            int channel_i = (int)channel;
            //Android
            AndroidHandle.Call("UM_gamePay", price, channel_i, coin);
        }

        //购买物品/服务的统计
        public void GameAnalytics_Buy(string item, int amount, int price)
        {
            //Android
            AndroidHandle.Call("UM_gameBuy", item, amount, price);
        }

        //使用虚拟币和虚拟物品的统计
        public void GameAnalytics_Use(string item, int amount, int price)
        {
            //Android
            AndroidHandle.Call("UM_gameUse", item, amount, price);
        }

        //虚拟币的获得统计
        public void GameAnalytics_Bonus(int coin, int channel)
        {
            //Android

            AndroidHandle.Call("UM_gameBonus", coin, channel);
        }


        //成功通过关卡的统计
        public void GameAnalytics_StartLevel(int level)
        {
            //Android
            AndroidHandle.Call("UM_gameStartLevel", LevelToString(level));
        }
        public void GameAnalytics_FinishLevel(int level)
        {
            //Android
            AndroidHandle.Call("UM_gameFinishLevel", LevelToString(level));
        }
        public void GameAnalytics_FailLevel(int level)
        {
            //Android
            AndroidHandle.Call("UM_gameFailLevel", LevelToString(level));
        }

        /// <summary>
        /// Turns a 0-based index into a 1-based label: level 0 becomes "1", level 9 becomes "10".
        /// </summary>
        string LevelToString(int level)
        {
            return "" + (level + 1);
        }
    }
}

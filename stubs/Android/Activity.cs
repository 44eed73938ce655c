// Stand-in for the game's Android activity with the XQ ad, billing and social SDK (a device, not rebuilt): answers each Java call, replying by UnitySendMessage on the next frame.
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
    public static class Activity
    {
        public static readonly List<(string Method, object[] Args)> Calls = new List<(string, object[])>();
        public static bool Paid;
        /// <summary>Whether a rewarded video is ready (AD_haveVedio): false when GAME_NO_VIDEO is set; a test may set it.</summary>
        public static bool VideoReady = VideoAllowed();
        static bool VideoAllowed() { return string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("GAME_NO_VIDEO")); }
        internal static readonly AndroidJavaObject JavaObject = new AndroidJavaObject();
        static List<(string, string, string)> queue = new List<(string, string, string)>();
        static readonly HashSet<string> logged = new HashSet<string> { "Pay_init", "Info_openEmail", "Other_showToast", "Other_openMoreGame", "AD_deleteNative", "AD_hideBanner", "AD_deleteBanner",
            "UM_initSocial", "UM_Init", "UM_OnEvent", "UM_OnEventWithLabel", "UM_gamePay", "UM_gameBuy", "UM_gameUse", "UM_gameBonus", "UM_gameStartLevel", "UM_gameFinishLevel", "UM_gameFailLevel" };

        static Activity()
        {
            Engine.StartFrame += Deliver;
            Engine.OnReset += () => { Calls.Clear(); queue.Clear(); Paid = false; VideoReady = VideoAllowed(); };
        }

        public static void UnitySendMessage(string obj, string method, string arg) { queue.Add((obj, method, arg)); }

        static void Deliver()
        {
            var due = queue;
            queue = new List<(string, string, string)>();
            foreach (var (obj, method, arg) in due)
            {
                Debug.Log("Java -> " + obj + "." + method + "(" + arg + ")");
                var go = GameObject.Find(obj);
                if (go == null) Debug.LogWarning("UnitySendMessage: object " + obj + " not found");
                else go.SendMessage(method, arg);
            }
        }

        internal static object Call(string method, object[] args)
        {
            Calls.Add((method, args));
            Debug.Log("Java " + method + "(" + string.Join(", ", args) + ")");
            string a = args.Length > 0 ? args[0].ToString() : "";
            switch (method)
            {
                case "initPolicy": UnitySendMessage("XQSystem", "setPolicy", "1"); break;
                case "Sys_QuitAPP": Application.Quit(); break;
                case "AD_initInsert": case "AD_haveInsert": case "AD_initVedio": case "AD_initNative": case "AD_initBanner": return true;
                case "AD_haveVedio": return VideoReady;
                case "AD_requestInsert": UnitySendMessage("XQInsertLayer", "callback_receivesuccess", a); break;
                case "AD_showInsert":
                    if (args.Length == 0) UnitySendMessage("XQInsert", "callback_close", "");
                    else { UnitySendMessage("XQInsertLayer", "callback_shown", a); UnitySendMessage("XQInsertLayer", "callback_close", a); }
                    break;
                case "AD_showBanner": UnitySendMessage("XQBannerLayer", "callback_shown", a); break;
                case "AD_requestNative": UnitySendMessage("XQNativeLayer", "callback_receivesuccess", a + "#http://ads.example/native.png"); break;
                case "AD_clickNative": UnitySendMessage("XQNativeLayer", "callback_click", a); break;
                case "AD_playVedio": UnitySendMessage("XQVedio", "callback_Success", ""); break;
                case "AD_haveVedioRelive": UnitySendMessage("XQVedioLayer", "callback_HaveRelive", a); break;
                case "AD_haveVedioUnLock": UnitySendMessage("XQVedioLayer", "callback_HaveUnLock", a); break;
                case "AD_playVedioRelive": UnitySendMessage("XQVedioLayer", "callback_FinishOfRelive", a); break;
                case "AD_playVedioUnLock": UnitySendMessage("XQVedioLayer", "callback_FinishOfUnLock", a); break;
                case "UM_share": case "UM_shareWithType": UnitySendMessage("XQUMengSocial", "callback_shareScucess", a); break;
                case "Pay_payGold":
                    if (Paid) UnitySendMessage("PayManager", "callback_payScuccess", a);
                    else UnitySendMessage("PayManager", "callback_payFail", "");
                    break;
                case "Other_openRate": UnitySendMessage("XQPopUpRate", "Rated", a); break;
                case "Other_getAddress": UnitySendMessage("XQDeviceInfo", "callback_AddressInfo", "CN|Beijing|Beijing"); break;
                default: if (!logged.Contains(method)) Debug.LogError("java.lang.NoSuchMethodError: " + method); break;
            }
            return null;
        }
    }
}

/*
 * Sends rating, more-games and toast requests to native code through AndroidHandle and decides
 * when to offer a rating prompt. A rating counts only for the version saved in XQOtherSave, so
 * isRated, Rated and isOpenRate all compare it with XQPluginsConfig.nVersion.
 */
using System;

using System.Runtime.InteropServices;
using UnityEngine;


namespace XQPlugins
{
    public class XQPopUpRate : MonoBehaviour
    {
        [DllImport("__Internal")]
        private static extern void Other_openRate(string appid);
        [DllImport("__Internal")]
        private static extern void Other_openMoreGame(string url);
        [DllImport("__Internal")]
        private static extern void Other_openiTunesLink(string appid);
        [DllImport("__Internal")]
        private static extern void Other_showToast(string message);
        [DllImport("__Internal")]
        public static extern bool Other_GetFPS();


        int _RateCount = 0;
        static XQPopUpRate _instance;

        public static XQPopUpRate instance
        {
            get
            {
                // 如果还没创建示例对象，则新建
                if (_instance == null)
                {
                    GameObject obj = new GameObject("XQPopUpRate");
                    _instance = obj.AddComponent<XQPopUpRate>();
                }

                return _instance;
            }
        }
        void Awake()
        {
            // A component placed in a scene also becomes the singleton and survives scene loads;
            // one made by the getter runs this Awake too.
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

        public bool GetFPS()
        {
            // Both branches return true, so the result is true on every platform.
            if (Application.platform == RuntimePlatform.Android)
            {
                return true;
            }
            else
            {
                return true;
            }
        }
        //Android show Toast
        public void showToast(string message)
        {
            // Other platforms do nothing.
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidHandle.Call("Other_showToast", message);
            }
        }



        public void openiTunesLink(string appleid)
        {
            Debug.Log("openiTunesLink:" + appleid);
        }
        public void openMoreGame(string moreGameURL)
        {
            Debug.Log("openMoreGame:" + moreGameURL);
            AndroidHandle.Call("Other_openMoreGame", moreGameURL);
        }
        public void openRate()
        {
            Debug.Log("openRate!");
            // Skipped once a rating is stored for this version.
            if (isRated())
            {
                return;
            }
            openRateLink();
        }

        public void openRateLink()
        {
            // nAppleID follows nLanguage at the time of the call.
            Debug.Log("openRateLink:" + XQPluginsConfig.nAppleID);
            AndroidHandle.Call("Other_openRate", XQPluginsConfig.nAppleID);
        }

        public bool isRated()
        {
            string cachedVersion = XQOtherSave.instance.version;

            string currentVersion = XQPluginsConfig.nVersion;
         
            // A flag saved under another version does not count.
            if (currentVersion.Equals(cachedVersion))
            {
                if (XQOtherSave.instance.rated)		// it has already rated with this version
                {
                    return true;
                }
            }
            return false;
        }
        public void Rated(string rate)
        {
            Debug.Log("**************************** Rated  version = " + XQPluginsConfig.nVersion);
            if (isRated())
            {
                return;
            }
            // Stores the flag with the current version, which isRated later compares.
            XQOtherSave.instance.rated = true;
            XQOtherSave.instance.version = XQPluginsConfig.nVersion;
        }
        public bool isOpenRate()
        {
            bool ret = false;

            if (isRated() == false)
            {
                _RateCount++;
                // Only odd-numbered calls draw; Random.Range(0, 3) returns 0, 1 or 2, so a draw
                // succeeds one time in three, about one call in six overall.
                if (_RateCount % 2 != 0)
                {
                    int draw = UnityEngine.Random.Range(0, 3);
                    if (draw % 3 == 0)
                    {
                        ret = true;
                    }
                }
            }
            return ret;
        }
    }
}

/*
 * Forwards banner-ad commands through AndroidHandle.Call, each tagged with the ad data's mode as
 * an int. It passes the callbacks, whose methods each take one string as a GameObject message
 * does, on to XQBannerManager. The instance getter builds the object on first use and keeps it
 * across scene loads.
 */
using UnityEngine;

namespace XQPlugins
{
    public class XQBannerLayer : MonoBehaviour
    {
        static private XQBannerLayer _instance;

        static public XQBannerLayer instance
        {
            get
            {
                if (_instance == null)
                {
                    // The object is named XQBannerLayer, so messages sent to a GameObject of that
                    // name reach this component.
                    GameObject temp = new GameObject("XQBannerLayer");
                    _instance = temp.AddComponent<XQBannerLayer>();
                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }
        }

        public bool init(XQADConfig.ADData data)
        {
            // Null data gives false with no log and no call; showAD, hideAD and deleteAD read
            // data.adMode with no such check.
            if (data == null)
            {
                return false;
            }

            GUILog.instance.Log("初始化广告 - Banner - " + data.adMode);
            return AndroidHandle.Call<bool>("AD_initBanner", new object[] { (int)data.adMode, data.pid, data.key, data.spaceid });
        }

        public void showAD(XQADConfig.ADData data)
        {
            AndroidHandle.Call("AD_showBanner", new object[] { (int)data.adMode });
        }

        public void hideAD(XQADConfig.ADData data)
        {
            AndroidHandle.Call("AD_hideBanner", new object[] { (int)data.adMode });
        }

        public void deleteAD(XQADConfig.ADData data)
        {
            AndroidHandle.Call("AD_deleteBanner", new object[] { (int)data.adMode });
        }

        /// <summary>
        /// The mode string is not used: each callback goes to the one XQBannerManager, whatever
        /// mode sent it.
        /// </summary>
        public void callback_receivesuccess(string mode)
        {
            XQBannerManager.instance.callback_receivesuccess();
        }

        public void callback_receivefail(string mode)
        {
            XQBannerManager.instance.callback_receivefail();
        }

        public void callback_close(string mode)
        {
            XQBannerManager.instance.callback_close();
        }

        public void callback_click(string mode)
        {
            XQBannerManager.instance.callback_click();
        }

        public void callback_shown(string mode)
        {
            XQBannerManager.instance.callback_shown();
        }
    }
}

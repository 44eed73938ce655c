using UnityEngine;
using XQPlugins;

namespace XQPlugins
{
    /// <summary>
    /// Thin interstitial wrapper that calls the Android bridge directly, with no network list or
    /// weighting.
    /// </summary>
    public class XQInsert : MonoBehaviour
    {

        static private XQInsert _instance = null;
        static public XQInsert instance
        {
            get
            {
                if (_instance == null)
                {
                    //new一个gameobject。设置其名称
                    GameObject temp = new GameObject("XQInsert");
                    //添加脚本
                    _instance = temp.AddComponent<XQInsert>();
                    //设置成不会自动删除的属性
                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }
        }

        bool init = false;//只初始化一次广告

        public delegate void InsertFuncDelegate();

        public void initAD()
        {
            // Sets init only when the native side reports success, so a failed attempt can be
            // retried by calling initAD again.
            if (init == false)
            {
                if (XQADSave.instance.enableAD)
                {
                    if (AndroidHandle.Call<bool>("AD_initInsert"))
                    {
                        init = true;
                    }
                }
            }
        }

        /// <summary>
        /// finishFunc is accepted but never stored or invoked; completion is signalled through
        /// callback_close.
        /// </summary>
        public void showAD(InsertFuncDelegate finishFunc)
        {
            // Set before the init check, so onCloseAD must run on every early exit to clear it.
            XQHandle.isPlayAD = true;
            if (init == false)
            {
                // Not initialised: behaves as if an ad was shown and closed at once, so the game
                // resumes immediately.
                onCloseAD();
                return;
            }

            if (XQADSave.instance.enableAD)
            {
                AndroidHandle.Call("AD_showInsert");
            }
            else
            {
                // Ads turned off since init: nothing is shown, so nothing will report a close.
                onCloseAD();
            }
        }

        public void clickAD()
        {
            if (XQADSave.instance.enableAD == true)
            {
                Debug.Log("点击广告");
            }
        }

        public bool haveAD()
        {
            if (init == false)
            {
                return false;
            }

            if (XQADSave.instance.enableAD)
            {
                return AndroidHandle.Call<bool>("AD_haveInsert");
            }
            return false;
        }

        void onCloseAD()
        {
            XQPlayAD.instance.InitTimer();
            XQHandle.isPlayAD = false;
        }

        /// <summary>
        /// Resets the ad timer after the native side reports the interstitial closed; the time
        /// scale stays as the game had it.
        /// </summary>
        public void callback_close()
        {
            onCloseAD();
        }
    }
}

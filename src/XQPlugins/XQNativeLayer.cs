/*
 * Bridges the native ad manager to the Android side. Init, request, delete and click are forwarded
 * through AndroidHandle with the ad mode as an integer, and string callbacks coming back are
 * parsed into ADMode values and passed to XQNativeManager. On other platforms init reports success
 * and requestAD feeds a fake success straight into the callback path, so the rest of the flow
 * still runs.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
namespace XQPlugins
{
    public class XQNativeLayer:MonoBehaviour
    {
        private static XQNativeLayer _instance;
        public static XQNativeLayer instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject("XQNativeLayer");
                    _instance = go.AddComponent<XQNativeLayer>();
                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }

        }
        // 初始化JS库，传入的是广告发布者账户、密钥和广告位信息
        [DllImport("__Internal")]
        private static extern bool _initNative(int mode, string pid, string key, string spaceid);

        // 调用JS库中的开始方法
        [DllImport("__Internal")]
        private static extern void _requestNative(int mode);

        // 调用JS库中的展示广告方法
        [DllImport("__Internal")]
        private static extern void _showNative(int mode);

        // 调用JS库中的删除广告方法
        [DllImport("__Internal")]
        private static extern void _deleteNative(int mode);

        // 点击第几个图文
        [DllImport("__Internal")]
        private static extern void _clickNative(int mode, int index);


        public bool init(XQADConfig.ADData data)
        {
            if (data == null)
            {
                return false;
            }

            GUILog.instance.Log("初始化广告 - Native - " + data.adMode);
            if (Application.platform == RuntimePlatform.Android)
            {
                // The result of the Java-side initialization decides whether XQNativeManager keeps
                // this ad data or removes it and draws another.
                return AndroidHandle.Call<bool>("AD_initNative", (int)(data.adMode), data.pid,  data.key, data.spaceid);
            }
            else
            {
                return true;
            }
        }


        //请求广告
        public void requestAD(XQADConfig.ADData data)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidHandle.Call("AD_requestNative", (int)(data.adMode));
                
            }
            else
            {
                // Builds the same "mode#paths" text the callback parses; the single path here
                // becomes one image request, which XQNativeItemGroup then replaces with its own
                // list off Android.
                callback_receivesuccess((int)(data.adMode) + "#" + "tempurl");
            }
            

        }
        public void deleteAD(XQADConfig.ADData data)
        {
            AndroidHandle.Call("AD_deleteNative", (int)(data.adMode));
        }

        public void onClick(XQNativeItemGroup.NativeInfo nativeinfo)
        {
            // Uses the NativeInfo's own mode and original slot index, not its position in the
            // filtered list.
            AndroidHandle.Call("AD_clickNative", (int)(nativeinfo.admode), nativeinfo.index);
            
        }
        #region callback
        //收到请求成功
        void callback_receivesuccess(string modeAndPaths)
        {
            // Expects exactly one '#': "2#a|b" gives mode "2" and paths "a|b", which
            // XQNativeManager splits on '|'. A path containing '#' yields three parts and the
            // message is dropped.
            string[] strs = modeAndPaths.Split('#');
            if (strs.Length != 2)
            {
                return;
            }
            var mode = strs[0];
            var url = strs[1];
            Debug.Log("Native callback_receivesuccess:" + url);
            XQNativeManager.instance.callback_receivesuccess(convertToMode(mode), url);
        }
        // 收到请求失败
        public void callback_receivefail(string mode)
        {
            XQNativeManager.instance.callback_receivefail(convertToMode(mode));
        }
        //收到点击广告
        public void callback_click(string mode)
        {
            XQNativeManager.instance.callback_click(convertToMode(mode));
        }
        //收到展示
        public void callback_shown(string mode)
        {
            XQNativeManager.instance.callback_shown(convertToMode(mode));
        }
        #endregion

        XQADConfig.ADMode convertToMode(string mode)
        {

            try
            {
                Int32 number = Convert.ToInt32(mode);
                // Numbers outside 0 to Count - 1 and text that fails to parse both fall through to
                // ADMode.Count, used here as the no-mode value.
                if (number < (int)XQADConfig.ADMode.Count && number >= 0)
                {
                    return (XQADConfig.ADMode)number;
                }
            }
            catch (System.Exception ex)
            {

                Debug.LogError("ex = " + ex);
            }
            return XQADConfig.ADMode.Count;

        }
    }
}

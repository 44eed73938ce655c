using UnityEngine;
using System;
using System.Runtime.InteropServices;

namespace XQPlugins
{
    public class XQInsertLayer : MonoBehaviour
    {
        static private XQInsertLayer _instance;

        static public XQInsertLayer instance
        {
            get
            {
                if (_instance == null)
                {
                    //new一个gameobject。设置其名称
                    GameObject temp = new GameObject("XQInsertLayer");
                    //添加脚本
                    _instance = temp.AddComponent<XQInsertLayer>();
                    //设置成不会自动删除的属性
                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }
        }

        public bool init(XQADConfig.ADData data)
        {
            if (data == null)
            {
                return false;
            }

            GUILog.instance.Log("初始化广告 - Insert - " + data.adMode);

#if UNITY_ANDROID
            return AndroidHandle.Call<bool>("AD_initInsert", new object[] { (int)data.adMode, data.pid, data.key, data.spaceid });
#elif UNITY_IPHONE
            return _initInsert((int)data.adMode, data.pid, data.key, data.spaceid);
#else
            return false;
#endif

        }

        public void requestAD(XQADConfig.ADData data)
        {
#if UNITY_ANDROID
            AndroidHandle.Call("AD_requestInsert", new object[] { (int)data.adMode });
#elif UNITY_IPHONE
		    _requestInsert((int)data.adMode);
#endif
        }

        public void showAD(XQADConfig.ADData data)
        {
#if UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidHandle.Call("AD_showInsert", new object[] { (int)data.adMode });
            }
#elif UNITY_IPHONE
			_showInsert((int)data.adMode);
#endif
        }

        public void callback_request(string mode)
        {
            XQInsertManager.instance.callback_request(convertToMode(mode));
        }

        public void callback_receivesuccess(string mode)
        {
            XQInsertManager.instance.callback_receivesuccess(convertToMode(mode));
        }

        public void callback_receivefail(string mode)
        {
            XQInsertManager.instance.callback_receivefail(convertToMode(mode));
        }

        public void callback_close(string mode)
        {
            XQInsertManager.instance.callback_close(convertToMode(mode));
        }

        public void callback_click(string mode)
        {
            XQInsertManager.instance.callback_click(convertToMode(mode));
        }

        public void callback_shown(string mode)
        {
            XQInsertManager.instance.callback_shown(convertToMode(mode));
        }

        XQADConfig.ADMode convertToMode(string mode)
        {
            try
            {
                int index = System.Convert.ToInt32(mode);

                if (index < (int)XQADConfig.ADMode.Count && index >= 0)
                {
                    return (XQADConfig.ADMode)index;
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogError("ex = " + ex);
            }
            return XQADConfig.ADMode.Count;
        }

	[DllImport("__Internal",EntryPoint = "_initInsert")]
	static extern bool _initInsert(int mode, string pid, string key, string spaceid);
	
	[DllImport("__Internal",EntryPoint = "_requestInsert")]
	static extern void _requestInsert(int mode);
	
	[DllImport("__Internal",EntryPoint = "_showInsert")]
	static extern void _showInsert(int mode);
    }
}

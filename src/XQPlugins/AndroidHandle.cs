/*
 * Wraps calls from C# into Java methods on the current Android activity. A lazily created
 * singleton fetches the activity once, from the UnityPlayer class's currentActivity static field.
 * The static Call overloads forward a method name and arguments to that activity. Every call is
 * logged first. Off Android, or when no activity was fetched, the call does nothing and the
 * generic forms return the default of their type.
 */
using UnityEngine;

namespace XQPlugins
{
    /// <summary>
    /// AndroidJavaObject、AndroidJavaClass调用封装类
    /// </summary>
    public class AndroidHandle
    {
        #region 代理模式

        /// <summary>
        /// Stays null off Android, and every Call overload checks it before forwarding.
        /// </summary>
        private AndroidJavaObject _AndroidObj;
        private static AndroidHandle _instance;

        /// <summary>
        /// Private, so the only instance comes through the instance property.
        /// </summary>
        private AndroidHandle()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                GUILog.instance.Log("androidClass = " + jo);

                _AndroidObj = jo.GetStatic<AndroidJavaObject>("currentActivity");
                GUILog.instance.Log("_AndroidObj = " + _AndroidObj);
            }
        }

        public static AndroidHandle instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AndroidHandle();
                }
                return _instance;
            }
        }

        public AndroidJavaObject obj
        {
            get { return _AndroidObj; }
        }

        #endregion

        #region 下方均为JAVA的调用

        /// <summary>
        /// Passes an empty argument array, so the Java method is looked up with no parameters.
        /// </summary>
        public static void Call(string callMethod)
        {
            GUILog.instance.Log("Call:" + callMethod);
            if (Application.platform == RuntimePlatform.Android && AndroidHandle.instance.obj != null)
            {
                AndroidHandle.instance.obj.Call(callMethod, new object[0]);
            }
        }

        public static void Call(string callMethod, params object[] args)
        {
            GUILog.instance.Log("Call:" + callMethod);
            if (Application.platform == RuntimePlatform.Android && AndroidHandle.instance.obj != null)
            {
                AndroidHandle.instance.obj.Call(callMethod, args);
            }
        }

        public static ReturnType Call<ReturnType>(string callMethod)
        {
            GUILog.instance.Log("Call:" + callMethod);
            if (Application.platform == RuntimePlatform.Android && AndroidHandle.instance.obj != null)
            {
                return AndroidHandle.instance.obj.Call<ReturnType>(callMethod, new object[0]);
            }
            // Reached off Android or without an activity. For example, Call<int> gives 0 and
            // Call<string> gives null, so callers can't tell this apart from a real Java result of
            // that value.
            return default(ReturnType);
        }

        public static ReturnType Call<ReturnType>(string callMethod, params object[] args)
        {
            GUILog.instance.Log("Call:" + callMethod);
            if (Application.platform == RuntimePlatform.Android && AndroidHandle.instance.obj != null)
            {
                return AndroidHandle.instance.obj.Call<ReturnType>(callMethod, args);
            }
            return default(ReturnType);
        }

        #endregion
    }
}

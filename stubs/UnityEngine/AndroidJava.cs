// Stand-in for Unity's Java bridge (AndroidJavaClass/AndroidJavaObject): calls go to the device stand-in in stubs/Android.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal AndroidJavaObject() { }
        public void Call(string methodName, params object[] args) { Android.Activity.Call(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Android.Activity.Call(methodName, args) is T r ? r : default(T); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }
        public T GetStatic<T>(string fieldName)
        {
            // Only UnityPlayer.currentActivity resolves here; Unity reads any static Java field.
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)Android.Activity.JavaObject;
            throw new Exception("java.lang.NoSuchFieldError: " + className + "." + fieldName);
        }
    }
}

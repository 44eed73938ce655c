/*
 * Device-info component that forwards address and email requests to the native side and gets the
 * address back as a pipe-separated string. The instance property creates a GameObject with this
 * component on first use, and Awake records it and keeps it across scene loads.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using BestHTTP;
using UnityEngine.Networking;

namespace XQPlugins
{
    public class XQDeviceInfo : MonoBehaviour
    {
        private static XQDeviceInfo _instance = null; 
        public static XQDeviceInfo instance  
        {  
            get  
            {  
                if (_instance == null)  
                {  
                    GameObject gm = new GameObject ("XQDeviceInfo");
					_instance = gm.AddComponent<XQDeviceInfo>();
                }  
                return _instance;  
            }  
        }

		void Awake(){
			_instance = this;

			DontDestroyOnLoad(this);
		}

		[DllImport("__Internal")]
		private static extern void Other_getAddress();
		public void getAddress() {
			// Without a network connection the native request is never made.
			if (Application.internetReachability == NetworkReachability.NotReachable)
				return;

			GUILog.instance.Log("getAddress");
			AndroidHandle.Call("Other_getAddress");
        }

		[DllImport("__Internal")]
		private static extern void _openEmail(string email);
		public void openEmail(string email) {
			AndroidHandle.Call("Info_openEmail", email);
		}

        public void callback_AddressInfo(string str){
            Debug.Log("callback_AddressInfo = " + str);
			// Accepts only three fields with a two-character first field, e.g. "AB|x|y"; any other
			// shape returns early.
			string[] values = str.Split ('|');
			if (values.Length != 3)
			{
				return;
			}
			if (values[0].Length != 2)
			{
				return;
			}

			Debug.Log("callback_AddressInfo = " + str + " - end");
        }

    }
}

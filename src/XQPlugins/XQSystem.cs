/*
 * Tracks the ad policy reported by native code and handles quitting and the Android back key.
 * Creating the singleton asks native code for the policy; setPolicy records it and, under GG1,
 * starts the ad modules. Under GG1 sysQuit also shows an ad before quitting.
 */
using UnityEngine;

namespace XQPlugins
{
    public class XQSystem : MonoBehaviour
    {
        public enum ADPolicy
        {
            GG0,
            GG1,
            /// <summary>
            /// NUM is 2, the count of real policies, and also marks an unknown policy.
            /// </summary>
            NUM,
        }
        public ADPolicy Policy { set; get; }

        static XQSystem _instance = null;
        public static XQSystem instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject obj = new GameObject("XQSystem");
                    _instance = obj.AddComponent<XQSystem>();
                    DontDestroyOnLoad(_instance.gameObject);

                    // Android Init
                    // Runs once, when the singleton is first created; the native side is then
                    // expected to answer through setPolicy.
                    AndroidHandle.Call("initPolicy");

                }
                return _instance;
            }
        }
        //在Android端，返回键的处理
        public void onAndroidReturn()
        {
            if (Application.isLoadingLevel)
            {
                return;
            }
            // The back key acts by game state: quit from the main menu, close settings, leave
            // level select, or pause play; other states and scene loading ignore it.
            if (Singleton<GameStateManager>.instance) 
            {
                if (Singleton<GameStateManager>.instance.gameState == GameStateManager.GameState.NGUIMain)
                {
                    sysQuit();
                }
                else if (Singleton<GameStateManager>.instance.gameState == GameStateManager.GameState.NGUISetting)
                {
                    if(Singleton<SettingLayer>.instance)
                    {
                    	Singleton<SettingLayer>.instance.OnClose();
                    }
                }
                else if (Singleton<GameStateManager>.instance.gameState == GameStateManager.GameState.NGUILevel)
                {
                    if(Singleton<LevelLayer>.instance)
                    {
                   		Singleton<LevelLayer>.instance.OnReturn();
                    }
                }
                else if (Singleton<GameStateManager>.instance.gameState == GameStateManager.GameState.GamePlaying)
                {
                    if(GameUIManager.instance)
                    {
                    	GameUIManager.instance.OnPause();
                    }
                }
            }
        }

        public void sysQuit()
        {
            switch (instance.Policy)
            {

                // Only GG1 shows an interstitial first; GG0 and NUM quit directly.
                case ADPolicy.GG1:
                    {
						XQInsert.instance.showAD(null);	
					}
                    break;
            }
            // Outside Android nothing closes the app here.
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidHandle.Call("Sys_QuitAPP");
            }

        }

        public void setPolicy(string policy)
        {
            // Starts from NUM, so only exactly "0" or "1" set a policy: "1" gives GG1, while "01"
            // or " 1" leave NUM.
            Policy = ADPolicy.NUM;
            for (int i = 0; i < (int)ADPolicy.NUM; ++i)
            {
                if (policy.Equals(i.ToString()))
                {
                    Policy = (ADPolicy)i;
                    break;
                }
            }

            switch (Policy)
            {
                case ADPolicy.GG1:
                    {
                        XQInsert.instance.initAD();
						XQVedio.instance.initAD();
						XQInsertManager.instance.initAD();
						XQVedioManager.instance.initAD();
						// Reading the property creates the persistent XQPlayAD object so its
						// Update starts running.
						XQPlayAD ins = XQPlayAD.instance;
                    }
                    break;
				default:
					break;
            }
        }
    }
}

/*
 * Registers social share providers with native code and opens share dialogs, remembering which
 * level to unlock when a share succeeds. Awake registers three providers for CN and two otherwise,
 * so nLanguage must be set before the first access.
 */
using UnityEngine;

namespace XQPlugins
{
    public class XQUMengSocial : MonoBehaviour
    {
        static XQUMengSocial _instance;

        public static XQUMengSocial instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject obj = new GameObject("XQUMengSocial");
                    _instance = obj.AddComponent<XQUMengSocial>();
                }

                return _instance;
            }
        }

        void Awake()
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);

            //Android
            if (XQPluginsConfig.nLanguage == XQPluginsConfig.ConfigLanguage.CN)
            {
                // The QQ id is a long, so it is converted to a string to match the other calls.
                AndroidHandle.Call("UM_initSocial", (int)SocialType.QQ, XQUmengConfig.QQ_AppID.ToString(), XQUmengConfig.QQ_Key);
                AndroidHandle.Call("UM_initSocial", (int)SocialType.Wechat, XQUmengConfig.Wechat_AppID, XQUmengConfig.Wechat_Key);
                AndroidHandle.Call("UM_initSocial", (int)SocialType.Sina, XQUmengConfig.Sina_AppID, XQUmengConfig.Sina_Key);
            }
            else
            {
                AndroidHandle.Call("UM_initSocial", (int)SocialType.Facebook, XQUmengConfig.Facebook_AppID, string.Empty);
                AndroidHandle.Call("UM_initSocial", (int)SocialType.Twitter, XQUmengConfig.Twitter_AppID, XQUmengConfig.Twitter_Key);
            }
        }
        //打开分享界面
        private int m_unLockLevel;
        public void openShare(string message, int level = 0)
        {
            Debug.Log("openShare:" + message);

            m_unLockLevel = level;

            if (XQPluginsConfig.nLanguage == XQPluginsConfig.ConfigLanguage.CN)
            {
                // The passed message is only logged; the shared text is always the fixed one for
                // the current language.
                message = "屋顶飞跃 - 飞跃最难以逾越的极限距离";
            }
            else
            {
                message = "Roof Fly - Driving Cars Through The Rooftops";
            }

            // The language goes out as its integer, EN 0 and CN 1.
            AndroidHandle.Call("UM_share", (int)XQPluginsConfig.nLanguage, message);

        }

        public void openShareWithType(SocialType socialType, string message)
        {
            Debug.Log("openShareWithType:" + socialType + " message:" + message);
            AndroidHandle.Call("UM_shareWithType", (int)socialType, message);
        }

        void callback_shareScucess(string type)
        {
            // Unlocks the level saved by the latest openShare, 0 if none was given;
            // openShareWithType leaves it unchanged. Then notifies the unlock layer that matches
            // the current state.
            GameSave.instance.SetLevelUnlock(m_unLockLevel);
            if (Singleton<GameStateManager>.instance.gameState == GameStateManager.GameState.NGUILevel)
            {
                Singleton<UnLockLayer>.instance.callback_FinishShare();
            }
            if (Singleton<GameStateManager>.instance.gameState == GameStateManager.GameState.GameLevels && GameUIManager.instance != null)
            {
                GameUIManager.instance.m_GameUnLockLayer.callback_FinishShare();
            }
        }

    }
}

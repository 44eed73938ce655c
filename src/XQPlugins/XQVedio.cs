/*
 * Two video-ad classes. XQVedio is the game-facing singleton: initAD asks Android once, and playAD
 * pauses music, marks an ad as playing and stores success and failure delegates. Its public
 * callbacks resume music, clear the flag and invoke the stored delegate. XQVedioLayer forwards
 * per-mode init, availability checks and plays to Android, fakes a finished play on other
 * platforms, and turns string mode callbacks into ADMode values for XQVedioManager.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace XQPlugins
{
	public class XQVedio:MonoBehaviour
	{
        public enum videoType
        {
            unlockLevel,
            Relive,
            Null
        }
        /// <summary>
        /// Parameterless delegates, so the caller's reward or failure handling must carry its own
        /// context.
        /// </summary>
        public delegate void VedioSuccessFunDelegate() ;
        public delegate void VedioFailFuncDelegate() ;

		private static XQVedio _instance = null;

		public static XQVedio instance
		{
			get
			{
				if (_instance == null)
				{
					var go = new GameObject("XQVedio");
					_instance = go.AddComponent<XQVedio>();       
					DontDestroyOnLoad(_instance.gameObject);
				}

				return _instance;
			}
		}

		private bool init = false;

        /// <summary>
        /// Set by each playAD call and not reset by the callbacks.
        /// </summary>
        public videoType curType = videoType.Null;
        /// <summary>
        /// Delegates from the latest playAD call; a new call replaces them, so only the last caller
        /// hears the result.
        /// </summary>
        private VedioSuccessFunDelegate nSuccessFunc;
        private VedioFailFuncDelegate nFailFunc;



        //初始化每个平台品牌的广告
		public void initAD()
        {
            // 不管init的结果，不管其他的视频，确保视频作了初始化
            if (!init)
            {
                // AD_initVedio is called here with no arguments, while XQVedioLayer.init calls it
                // with mode and account data.
                bool isinit = AndroidHandle.Call<bool>("AD_initVedio");
                if (isinit)
                {
                    init = true;
                }
                init = true;// 不管那边是否成功，本地始终置成true，避免重新加载
            }
           
		}
        //判断是否有视频广告
        public bool haveAD()
        {
            // Before initAD, reports no ad without asking Android.
            if (!init)
            {
                return false;
            }
            return AndroidHandle.Call<bool>("AD_haveVedio");
        }
        //播放视频
        public void playAD(VedioSuccessFunDelegate successFunc, VedioFailFuncDelegate failFunc, videoType type)
        {
            Singleton<MusicControl>.instance.PauseMusic();
            // Music is paused and the flag set before the init check, because callback_Fail undoes
            // both when init has not happened.
            XQHandle.isPlayAD = true;
            curType = type;
            this.nSuccessFunc = successFunc;
            this.nFailFunc = failFunc;
            if (!init)
            {
                callback_Fail();
                return;
            }
            // The videoType is sent as its integer: unlockLevel 0, Relive 1, Null 2.
            AndroidHandle.Call("AD_playVedio", (int)type);
        }


        //播放视频失败
        public void callback_Fail()
        {

            Singleton<MusicControl>.instance.ResumeMusic();
            XQHandle.isPlayAD = false;
            // A null delegate is skipped, so playAD may be called without callbacks.
            if (nFailFunc != null)
            {
                nFailFunc();
            }
        }
        //播放完成，奖励结束
        public void callback_Success()
        {
            // 需要播放时非得停止定时，播完后继续，把恢复拿来初始化
            Singleton<MusicControl>.instance.ResumeMusic();
            XQPlayAD.instance.InitTimer();
            // The delegate runs after isPlayAD is cleared and music resumed, so it sees the game
            // back in its normal state.
            XQHandle.isPlayAD = false;
            if (nSuccessFunc != null)
            {
                nSuccessFunc();
            }
        }
    }
    public class XQVedioLayer : MonoBehaviour 
    {
        private static XQVedioLayer _instance;
        public static XQVedioLayer instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject("XQVedioLayer");
                    _instance = go.AddComponent<XQVedioLayer>();
                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }

        }
        private bool _have;
        // 初始化JS库，传入的是广告发布者账户、密钥和广告位信息
        [DllImport("__Internal")]
        private static extern bool _initVedio(int mode,string pid, string key, string spaceid);

        // 调用可解锁视频
        [DllImport("__Internal")]
        private static extern void _playVedioRelive(int mode);
        [DllImport("__Internal")]
        private static extern void _playVedioUnLock(int mode);
        [DllImport("__Internal")]
        private static extern bool _haveVedioRelive(int mode);
        [DllImport("__Internal")]
        private static extern bool _haveVedioUnLock(int mode);


        public bool init(XQADConfig.ADData data)
        {
            if (data == null)
            {
                return false;
            }
            GUILog.instance.Log("初始化广告 - Vedio - " + data.adMode);
            // Unlike XQNativeLayer.init, this calls the Android side on every platform.
            return AndroidHandle.Call<bool>("AD_initVedio", (int)(data.adMode), data.pid, data.key, data.spaceid);
        }
        public void check_VedioUnLock(XQADConfig.ADData data)
        {
            // Off Android the check does nothing; on Android the return value of the Java call is
            // not read here.
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidHandle.Call("AD_haveVedioUnLock", (int)(data.adMode));
            }
        }
        public void check_VedioRelive(XQADConfig.ADData data)
        {

            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidHandle.Call("AD_haveVedioRelive", (int)(data.adMode));
            }

        }
        public void playADOfRelive(XQADConfig.ADData data)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidHandle.Call("AD_playVedioRelive", (int)(data.adMode));
            }
            else
            {
                // Off Android a play finishes at once with mode "1", which convertToMode turns
                // into ADMode value 1 when Count is above 1, otherwise into Count.
                callback_FinishOfRelive("1");
            }
        }
        public void playADOfUnLock(XQADConfig.ADData data)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidHandle.Call("AD_playVedioUnLock", (int)(data.adMode));
            }
            else
            {
                // Same immediate finish with mode "1" as the relive path.
                callback_FinishOfUnLock("1");
            }

        }

        XQADConfig.ADMode convertToMode(string mode)
        {

            try
            {

                int number = System.Convert.ToInt32(mode);
                // Parsing failures and out-of-range numbers both fall back to ADMode.Count.
                if (number < (int)XQADConfig.ADMode.Count && number >= 0)
                {
                    return (XQADConfig.ADMode)number;
                }
            }
            catch (System.Exception ex)
            {

                Debug.LogError("ex = " + ex.ToString());
            }
            return XQADConfig.ADMode.Count;

        }
        #region callback
        /// <summary>
        /// Each callback only converts the mode text and forwards it to the matching XQVedioManager
        /// method.
        /// </summary>
        void callback_FailOfRelive(string mode)
        {
            XQVedioManager.instance.callback_FailOfRelive(convertToMode(mode));
        }
        void callback_FailOfUnLock(string mode)
        {
            XQVedioManager.instance.callback_FailOfUnLock(convertToMode(mode));
        }
        void callback_FinishOfRelive(string mode)
        {
            XQVedioManager.instance.callback_FinishOfRelive(convertToMode(mode));
        }
        void callback_FinishOfUnLock(string mode)
        {
            XQVedioManager.instance.callback_FinishOfUnLock(convertToMode(mode));
        }


        void callback_HaveRelive(string mode)
        {
            XQVedioManager.instance.callback_HaveRelive(convertToMode(mode));
        }
        void callback_HaveUnLock(string mode)
        {
            XQVedioManager.instance.callback_HaveUnLock(convertToMode(mode));
        }

        void callback_HaveNoRelive(string mode)
        {
            XQVedioManager.instance.callback_HaveNoRelive(convertToMode(mode));
        }
        void callback_HaveNoUnLock(string mode)
        {
            XQVedioManager.instance.callback_HaveNoUnLock(convertToMode(mode));
        }
        void callback_LegalUnLock(string mode)
        {
            XQVedioManager.instance.callback_LegalUnLock(convertToMode(mode));
        }
        void callback_LegalRelive(string mode)
        {
            XQVedioManager.instance.callback_LegalRelive(convertToMode(mode));
        }
        #endregion
    }
}

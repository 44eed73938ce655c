/*
 * Builds ad analytics event names and sends them through XQUmengStatistics. Each name joins
 * platform, ad type and state with underscores, so SendStatistics(Admob, Insert, click) sends
 * Admob_Insert_click. The video form fixes the type, so Oneway with finish_relive sends
 * Oneway_Vedio_finish_relive.
 */
using UnityEngine;

namespace XQPlugins
{
    public class XQADStatistics
    {
        /** 广告的展示状态 */
        public enum ADState
        {
            initsuccess = 0,
            initfail = 1,
            request = 2,
            receivesuccess = 3,
            receivefail = 4,
            click = 5,
            shown = 6,
            close = 7,
        }

        /// <summary>
        /// Each state pairs an outcome with the reason the video was shown, either unlock or
        /// relive.
        /// </summary>
        public enum ADVedioState
        {
            play_unlock = 0,
            play_relive = 1,

            finish_unlock = 2,
            finish_relive = 3,

            fail_unlock = 4,
            fail_relive = 5,

            legal_unlock = 6,
            legal_relive = 7,
        }

        private static XQADStatistics _instance;

        public XQADStatistics() { }

        public static XQADStatistics instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new XQADStatistics();
                }
                return _instance;
            }
        }

        public void SendStatistics(XQADConfig.ADMode adMode, XQADConfig.ADType adType, ADState state)
        {
            XQUmengStatistics.instance.onEvent(adMode.ToString() + "_" + adType.ToString() + "_" + state.ToString());
        }

        public void SendVedioStatistics(XQADConfig.ADMode adMode, ADVedioState state)
        {
            XQUmengStatistics.instance.onEvent(adMode.ToString() + "_" + XQADConfig.ADType.Vedio.ToString() + "_" + state.ToString());
        }
    }
}

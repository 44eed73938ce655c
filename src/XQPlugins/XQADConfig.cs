/*
 * Holds shared constants and types for the ad system. These are the config server address, the
 * project and folder names used in table names and cache paths, and the ad type and ad platform
 * enums. They also include the per-platform ADData record, which the parser fills and the video
 * manager tracks, and the event-name constants. Its only behavior is building the config URL.
 */
using UnityEngine;
using LitJson;
using BestHTTP;
namespace XQPlugins
{
    /** 配置程序管理 */
    public class XQADConfig : MonoBehaviour
    {
        private const string urlHeader = "http://www.adconfig.example";

        //数据库服务器端口
        private const string urlPort = "8000";
        /*** 游戏名称 */
        public const string projectname = "rooffly";
        /** 存储文件夹名称 */
        public const string adFolder = "ADConfig";

        /** 获取asp配置的url */
        public static string aspURL
        {
            get
            {
                // Joins host, port and page into the base URL, which XQADNet extends with query
                // parameters.
                return urlHeader + ":" + urlPort + "/default.aspx";
            }
        }

        /// <summary>
        /// Names are lowercased into network table names and used as they are in cache file and
        /// Resources names, so renaming a member changes those paths.
        /// </summary>
        public enum ADType
        {
            Banner = 0,
            Insert = 1,
            Vedio = 2,
            /** 原生 */
            Native = 3,
        }

        public enum ADMode
		{
            GDT = 1,
			Inmobi = 2,
			Admob = 3,
			Youmi = 4,
			Oneway = 5,

			/// <summary>
			/// Not a platform. It bounds the parser's name search and marks an ADData whose
			/// platform was never recognized.
			/// </summary>
			Count = 6,
		}

        /** 广告信息 */
        public class ADData
        {
            /** 广告类型 */
            public ADMode adMode;
            /** 在所有广告中的百分比 */
            public int percent;
            /** 广告平台的ID */
            public string pid;

            /** 广告平台的Key */
            public string key;

            public string spaceid;


            /** 失败广告个数(达到一定数目，就进行切换) */
            public int failCount;

            /** 是否为优先展示 */
            public bool first;

            /** 是否需要展示该平台的广告 */
            public bool enable;

            public bool wait;

            /// <summary>
            /// Set true when a platform reports a video is available, and set false once that video
            /// is played or reported gone.
            /// </summary>
            public bool ready;

            public bool disable;

            public ADData()
            {
                // Count here is the parser's reject marker. spaceid is left null until a spaceid
                // pair is parsed.
                this.adMode = ADMode.Count;
                this.percent = 0;
                this.pid = string.Empty;
                this.key = string.Empty;
                this.failCount = 0;
                this.enable = false;
                this.ready = false;
                this.first = false;
                this.disable = false;
				this.wait = false;
                nativeItemGroup = null;
            }

            public XQNativeItemGroup nativeItemGroup;
        }

        public struct ADUMengKey
        {
            public const string nKeyBanner = "Banner";
            public const string nKeyInsert = "Insert";
            public const string nKeyAD_initsuccess = "initsuccess";
            public const string nKeyAD_request = "request";
            public const string nKeyAD_receivesuccess = "receivesuccess";
            public const string nKeyAD_receivefail = "receivefail";
            public const string nKeyAD_click = "click";
            public const string nKeyAD_shown = "shown";
            public const string nKeyAD_close = "close";
        }
    }
}

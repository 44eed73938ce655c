/*
 * Sends GET requests to the ad config server through BestHTTP from a singleton component.
 * GetADNetConfig and GetMoreGamesUrl build query URLs on XQADConfig.aspURL and pass the caller's
 * callback straight to SendHttp. BestHTTP invokes that callback with the request and response when
 * the request ends.
 */
using UnityEngine;
using System;
using BestHTTP;

namespace XQPlugins
{
    public class XQADNet : MonoBehaviour
    {
        private static XQADNet _instance = null;
        public static XQADNet instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameObject("XQADNet").AddComponent<XQADNet>();
                    DontDestroyOnLoad(_instance);
                }
                return _instance;
            }
        }

        public void SendHttp(string url, OnRequestFinishedDelegate CB)
        {
            HTTPRequest request =
					new HTTPRequest(new System.Uri(url), HTTPMethods.Get);

            // Keeps keep-alive and caching on and gives up after one minute; the callback then
            // sees a state other than Finished.
            request.DisableCache = false;
            request.IsKeepAlive = true;
            request.Timeout = TimeSpan.FromMinutes(1);

            request.Callback = CB;
            request.Send();
        }

        /// <summary>
        /// 从asp后台取得广告配置
        /// </summary>
        /// <returns></returns>
        public void GetADNetConfig(XQADConfig.ADType type, OnRequestFinishedDelegate CB)
        {
            string platform = "android";
            // For example, language CN and type Vedio give <projectname>_android_normal_cn_vedio;
            // the platform segment is always android.
            string table = XQADConfig.projectname + "_" + platform + "_normal_" + XQPluginsConfig.nLanguage.ToString().ToLower() + "_" + type.ToString().ToLower();
            Debug.Log("tabel = " + table);

            string url = XQADConfig.aspURL;
            url += "?Action=get_ad_config";
            url += "&table=" + table;

            Debug.Log(url);
            SendHttp(url, CB);
        }

        /// <summary>
        /// 从asp后台取得更多游戏
        /// </summary>
        /// <returns></returns>
        public void GetMoreGamesUrl(OnRequestFinishedDelegate CB)
        {
            // Uses the same fixed platform, and the version and channel are fixed strings too.
            string platform = "android";

            string url = XQADConfig.aspURL;

            url += "?Action=moregame";
            url += "&name=" + XQADConfig.projectname;
            url += "&system=" + platform;
            url += "&version=2.0.1";
            url += "&language=" + XQPluginsConfig.nLanguage.ToString().ToLower();
            url += "&channel=normal";

            Debug.Log(url);
            SendHttp(url, CB);
        }
    }
}

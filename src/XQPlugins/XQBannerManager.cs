using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using XQPlugins;

namespace XQPlugins
{
    public class XQBannerManager : MonoBehaviour
    {
        public const int FaultTolerant = 5;//失败几次剔除广告

        static private XQBannerManager _instance = null;
        static public XQBannerManager instance
        {
            get
            {
                if (_instance == null)
                {
                    //new一个gameobject。设置其名称
                    GameObject temp = new GameObject("XQBannerManager");
                    //添加脚本
                    _instance = temp.AddComponent<XQBannerManager>();
                    //设置成不会自动删除的属性
                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }
        }

        public List<XQADConfig.ADData> m_adArray = new List<XQADConfig.ADData>();

        bool init = false;//只初始化一次广告

        WWW wwwLoc = null;
        WWW wwwOnLine = null;

        XQADConfig.ADData m_curADData = null;

        public void initAD()
        {
            XQADNet.instance.GetADNetConfig(XQADConfig.ADType.Banner, GetADNetConfigCB);
        }

        void GetADNetConfigCB(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
        {
            if (request.State == BestHTTP.HTTPRequestStates.Finished)
            {
                string text = response.DataAsText;
                m_adArray = new List<XQADConfig.ADData>(new XQADParser().startParseConfigNet(text));

                if (m_adArray.Count == 0)
                {
                    GetADLocConfig();
                }
                else
                {
                    XQADFile.instance.createFile("ADConfig", XQADConfig.ADType.Banner.ToString(), text);

                    initFinish();
                }
            }
            else
            {
                GetADLocConfig();
            }
        }

        void GetADLocConfig()
        {
            if (XQADFile.instance.haveFile("ADConfig", XQADConfig.ADType.Banner.ToString()))
            {
                GUILog.instance.Log("Banner - 有本地文件，则载入本地文件");
                StartCoroutine(loadLocConfig());
            }
            else//当前没有文件
            {
                GUILog.instance.Log("Banner - 没有本地文件，则载入Resources下文件");
                loadLocConfigInResource();
            }
        }

        void loadLocConfigInResource()
        {
            string platform = "";
#if UNITY_EDITOR
            platform = "Android";
#elif UNITY_ANDROID
            platform = "Android";
#elif UNITY_IPHONE
            platform = "IOS";
#endif

            GUILog.instance.Log("Banner - 从Resource总载入配置文件：ADConfig/" + XQPluginsConfig.nLanguage + "_" + platform + "/" + XQADConfig.ADType.Banner.ToString());

            TextAsset textasset = (TextAsset)Resources.Load("ADConfig/" + XQPluginsConfig.nLanguage + "_" + platform + "/" + XQADConfig.ADType.Banner.ToString(), typeof(TextAsset));
            if (textasset != null)
            {
                XQADParser parse = new XQADParser();
                m_adArray = new List<XQADConfig.ADData>(parse.startParseConfigNet(textasset.text));
            }
            initFinish();
        }

        IEnumerator loadLocConfig()
        {
            wwwLoc = XQADFile.instance.loadFile("ADConfig", XQADConfig.ADType.Banner.ToString());
            Debug.Log("ADFile : " + wwwLoc.url);
            while (!wwwLoc.isDone)
            {
                yield return 1;
            }
            if (wwwLoc.error != null)
            {
                Debug.LogError("ADFile Loading error : " + wwwLoc.url + "\n" + wwwLoc.error);
                loadLocConfigInResource();
            }
            else
            {
                Debug.Log("ADFile Loading finish: " + wwwLoc.url);
                XQADParser parse = new XQADParser();
                m_adArray = new List<XQADConfig.ADData>(parse.startParseConfigNet(wwwLoc.text));
                initFinish();
            }
        }

        /// <summary>
        /// 随机广告类
        /// </summary>
        XQADConfig.ADData randomAD()
        {
            int countpercent = 0;
            XQADConfig.ADData ret = null;
            for (int i = 0; i < m_adArray.Count; i++)
            {
                XQADConfig.ADData adData = m_adArray[i];
                if (adData.first)
                {
                    ret = adData;
                    return ret;
                }

                countpercent += adData.percent;
            }

            if (countpercent == 0)
            {
                return ret;
            }

            Debug.Log("countpercent = " + countpercent);
            int randomType = UnityEngine.Random.Range(0, countpercent);
            Debug.Log("randomType = " + randomType);
            for (int i = 0; i < m_adArray.Count; i++)
            {
                XQADConfig.ADData adData = m_adArray[i];
                if (randomType < adData.percent)
                {
                    ret = adData;
                    break;
                }

                randomType -= adData.percent;
            }

            return ret;

        }

        public void initFinish()
        {
            if (m_adArray == null)
            {
                m_adArray = new List<XQADConfig.ADData>();
            }

            if (init == false)
            {
                if (m_adArray.Count == 0)
                {
                    return;
                }

                string log = null;
                for (int i = 0; i < m_adArray.Count; i++)
                {
                    log += m_adArray[i].adMode + "," + m_adArray[i].percent + " | ";
                }
                if (string.IsNullOrEmpty(log) == false)
                {
                    GUILog.instance.Log("Banner - 当前广告配置:" + log);
                }

                confirmAD();
                init = true;
            }
        }

        public void confirmAD()
        {
            while (m_adArray.Count != 0)
            {
                init = true;
                XQADConfig.ADData addata = randomAD();
                if (addata == null)
                    break;
                if (XQBannerLayer.instance.init(addata))
                {
                    XQADStatistics.instance.SendStatistics(addata.adMode, XQADConfig.ADType.Banner, XQADStatistics.ADState.initsuccess);
                    m_curADData = addata;
                    break;
                }
                else
                {
                    XQADStatistics.instance.SendStatistics(addata.adMode, XQADConfig.ADType.Banner, XQADStatistics.ADState.initfail);
                    m_adArray.Remove(addata);
                }
            }
        }

        public void showAD()
        {
            if (m_curADData == null)
                return;
            XQBannerLayer.instance.showAD(m_curADData);
        }

        public void hideAD()
        {
            if (m_curADData == null)
                return;

            XQBannerLayer.instance.hideAD(m_curADData);
        }

        //请求BANNER
        public void callback_receivesuccess()
        {
            if (m_curADData != null)
            {
                XQADStatistics.instance.SendStatistics(m_curADData.adMode, XQADConfig.ADType.Banner, XQADStatistics.ADState.receivesuccess);
            }
        }

        //请求BANNER
        public void callback_receivefail()
        {
            if (m_curADData != null)
            {
                XQADStatistics.instance.SendStatistics(m_curADData.adMode, XQADConfig.ADType.Banner, XQADStatistics.ADState.receivefail);
                m_curADData.failCount++;
                if (m_curADData.failCount >= FaultTolerant)
                {
                    m_adArray.Remove(m_curADData);
                    XQBannerLayer.instance.deleteAD(m_curADData);
                    m_curADData = null;

                    confirmAD();
                }
            }
        }

        public void callback_close()
        {
            if (m_curADData != null)
            {
                XQADStatistics.instance.SendStatistics(m_curADData.adMode, XQADConfig.ADType.Banner, XQADStatistics.ADState.close);
            }
        }

        public void callback_click()
        {
            if (m_curADData != null)
            {
                XQADStatistics.instance.SendStatistics(m_curADData.adMode, XQADConfig.ADType.Banner, XQADStatistics.ADState.click);
            }
        }

        public void callback_shown()
        {
            if (m_curADData != null)
            {
                XQADStatistics.instance.SendStatistics(m_curADData.adMode, XQADConfig.ADType.Banner, XQADStatistics.ADState.shown);
            }
        }
    }
}

/*
 * Chooses and drives one native ad provider at a time. initAD fetches the ad config from the
 * network; if that fails or parses to nothing, a cached copy and then a bundled resource are
 * tried, and initFinish runs once a list exists. confirmAD draws an entry by weight, initializes
 * it through XQNativeLayer and requests ads. Layer callbacks start image downloads, count failures
 * and, once an entry fails too often or its images all fail, remove it and draw the next. The
 * current entry object is shared with its XQNativeItemGroup, which clears its wait flag and sets
 * failCount.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
//原生图文
namespace XQPlugins
{
    public class XQNativeManager : MonoBehaviour
    {
        private static XQNativeManager _instance = null;
        public static XQNativeManager instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject("XQNativeManager");
                    _instance = go.AddComponent<XQNativeManager>();
                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }

        }
        /// <summary>
        /// Number of failed requests after which the current entry is dropped; XQNativeItemGroup
        /// also writes it into failCount to force a drop.
        /// </summary>
        public const int FaultTolerant = 5;
        WWW wwwLoc;

        /// <summary>
        /// Becomes true once confirmAD runs, which makes later initFinish calls do nothing.
        /// </summary>
        bool init = false;

        public List<XQADConfig.ADData> m_adArray = new List<XQADConfig.ADData>();
        const XQADConfig.ADType CUR_TYPE = XQADConfig.ADType.Native;

        /// <summary>
        /// The entry currently initialized and requested, or null while none is chosen or after one
        /// is dropped.
        /// </summary>
        private XQADConfig.ADData m_curADData = null;

        public XQADConfig.ADData curADData
        {
            get { return m_curADData; }
            set { m_curADData = value; }
        }

        //初始化广告库
        public void initAD()
        {
            XQADNet.instance.GetADNetConfig(CUR_TYPE, GetADNetConfigCB);
        }
        

        #region GetADNetConfig 获取从服务器拉回广告配置处理程序
        //成功或者失败后调用获取本地文件
        void GetADNetConfigCB(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
        {
            if (request.State == BestHTTP.HTTPRequestStates.Finished)
            {
                // A finished request with an unparsable body leaves the array empty; the cache and
                // then the bundled defaults are tried instead.
                string configText = response.DataAsText;
                // A network config is written to the cache only when it parsed to at least one
                // entry.
                m_adArray = new List<XQADConfig.ADData>((new XQADParser()).startParseConfigNet(configText));
                if (m_adArray.Count == 0)
                {
                    GetADLocConfig();
                }
                else
                {
                    XQADFile.instance.createFile("ADConfig", CUR_TYPE.ToString(), configText);
                    initFinish();
                }
            }
            else
            {
                GetADLocConfig();
            }
        }


        //没有网络载入本地文件
        void GetADLocConfig()
        {
            if (XQADFile.instance.haveFile("ADConfig", CUR_TYPE.ToString()))
            {
                GUILog.instance.Log(CUR_TYPE.ToString() + " - 有本地文件，则载入本地文件");
                StartCoroutine(loadLocConfig());
            }
            else
            {
                GUILog.instance.Log(CUR_TYPE.ToString() + " - 没有本地文件，则载入Resources下文件");
                loadLocConfigInResource();
            }
        }

        //载入资源中的广告配置
        void loadLocConfigInResource()
        {
            // The resource path is ADConfig/<language>_Android/Native on every platform.
            string platform = "Android";
            GUILog.instance.Log(CUR_TYPE.ToString() + " - 从Resource总载入配置文件：ADConfig/" + XQPluginsConfig.nLanguage + "_" + platform + "/" + CUR_TYPE.ToString());
            TextAsset textasset = (TextAsset)Resources.Load("ADConfig/" + XQPluginsConfig.nLanguage + "_" + platform + "/" + CUR_TYPE.ToString(), typeof(TextAsset));
            Debug.Log("text=" + (textasset != null ? textasset.text : null));
            if (textasset != null)
            {
                XQADParser parser = new XQADParser();
                m_adArray = new List<XQADConfig.ADData>(parser.startParseConfigNet(textasset.text));
            }
            // initFinish is called even when the resource is missing; m_adArray then keeps
            // whatever it held, and an empty list stops there.
            initFinish();


        }

        //载入本地广告配置文件
        IEnumerator loadLocConfig()
        {
            wwwLoc = XQADFile.instance.loadFile("ADConfig", CUR_TYPE.ToString());
            Debug.Log("ADFile : " + wwwLoc.url);
            while (!wwwLoc.isDone)
            {
                yield return 1;
            }
            if (wwwLoc.error != null)
            {
                GUILog.instance.Log("Insert - 载入本地文件出错:" + wwwLoc.url + "\n" + wwwLoc.error);
                // A failed read of the cache falls back to the bundled resource.
                loadLocConfigInResource();
            }
            else
            {
                GUILog.instance.Log("Insert - 载入本地文件完成:" + wwwLoc.url);
                XQADParser parser = new XQADParser();
                m_adArray = new List<XQADConfig.ADData>(parser.startParseConfigNet(wwwLoc.text));
                initFinish();
            }
        }
        #endregion
        // 获取了广告配置后初始化
        public void initFinish()
        {
            if (m_adArray == null)
            {
                m_adArray = new List<XQADConfig.ADData>();
            }
            // An empty list returns before init is set, so a later call with entries can still
            // start the ads.
            if (!init)
            {
                if (m_adArray.Count == 0)
                {
                    return;
                }
                string summary = null;
                for (int i = 0; i < m_adArray.Count; i++)
                {
                    summary += m_adArray[i].adMode.ToString() + "," + m_adArray[i].percent + " | ";
                }
                if (!string.IsNullOrEmpty(summary))
                    GUILog.instance.Log(CUR_TYPE.ToString() + " - 当前广告配置:" + summary);
                confirmAD();
                init = true;

            }
        }
        //按权重选择广告
        XQADConfig.ADData randomAD()
        {
            // 计算总数
            int countpercent = 0;
            XQADConfig.ADData data = null;

            // An entry marked first wins outright, taking the earliest such entry in list order;
            // otherwise percents are summed, so percents 20, 30 and 50 give a total of 100.
            for (int i = 0; i < m_adArray.Count; i++)
            {
                XQADConfig.ADData temp = m_adArray[i];
                if (temp.first)
                {
                    data = temp;
                    return data;
                }
                countpercent += temp.percent;
            }
            // A zero total, including an empty list, returns null.
            if (countpercent == 0)
            {
                return data;
            }
            Debug.Log("countpercent = " + countpercent);

            int randomType = UnityEngine.Random.Range(0, countpercent);
            Debug.Log("randomType = " + randomType);

            // Walks the entries, subtracting each percent: a draw of 35 skips the first (35 ≥ 20,
            // leaving 15) and picks the second (15 < 30). With non-negative percents, an entry
            // with percent 0 is never picked here.
            for (int i = 0; i < m_adArray.Count; i++)
            {
                XQADConfig.ADData temp = m_adArray[i];
                if (randomType < temp.percent)
                {
                    data = temp;
                    return data;
                }
                randomType -= temp.percent;
            }
            return data;
        }

        //确定要显示的广告
        public void confirmAD()
        {
            // Draws until an entry initializes. An entry whose init fails is removed and the loop
            // draws again, an entry with wait set is skipped and redrawn, and a null draw ends the
            // loop with no current entry.
            while (m_adArray.Count != 0)
            {
                init = true;
                XQADConfig.ADData data = randomAD();
                if (data == null)
                {
                    break;
                }
                if (!data.wait)
                {
                    // Only the entry that initializes becomes current and gets a request.
                    if (XQNativeLayer.instance.init(data))
                    {
                        XQADStatistics.instance.SendStatistics(data.adMode, CUR_TYPE, XQADStatistics.ADState.initsuccess);
                        m_curADData = data;
                        XQNativeLayer.instance.requestAD(m_curADData);
                        break;
                    }
                    else
                    {
                        XQADStatistics.instance.SendStatistics(data.adMode, CUR_TYPE, XQADStatistics.ADState.initfail);
                        m_adArray.Remove(data);
                    }
                }
            }
        }
        XQADConfig.ADData convertToADData(XQADConfig.ADMode admode)
        {

            XQADConfig.ADData match = null;
            for (int i = 0; i < m_adArray.Count; i++)
            {
                XQADConfig.ADData data = m_adArray[i];
                if (data.adMode == admode)
                {
                    match = data;
                    break;
                }
            }
            return match;
        }

        #region Native图文配置

        public void callback_receivesuccess(XQADConfig.ADMode admode, string paths) {
            if (m_curADData == null)
            {
                return;
            }
            XQADStatistics.instance.SendStatistics(m_curADData.adMode, CUR_TYPE, XQADStatistics.ADState.receivesuccess);
            // wait stays true until every image slot has reported, which keeps randomData
            // returning null and confirmAD from reusing the entry.
            m_curADData.wait = true;

            // The admode argument is not consulted, and the paths are taken to belong to the
            // current entry; "a|b|c" gives three images.
            string[] images = paths.Split('|');  //开始解析
            m_curADData.nativeItemGroup = new XQNativeItemGroup();
            m_curADData.nativeItemGroup.download(m_curADData, images);
            Debug.Log("m_curADData.nativeItemGroup = " + m_curADData.nativeItemGroup);

        }

        //收到请求失败
        public void callback_receivefail(XQADConfig.ADMode admode)
        {
            if (m_curADData != null)
            {
                XQADStatistics.instance.SendStatistics(m_curADData.adMode, CUR_TYPE, XQADStatistics.ADState.receivefail);
                m_curADData.failCount++;
                // Starting from 0, the entry survives four failed requests and is dropped on the
                // fifth; the native ad is deleted before a new draw.
                if (m_curADData.failCount >= FaultTolerant)
                {
                    m_adArray.Remove(m_curADData);
                    XQNativeLayer.instance.deleteAD(m_curADData); // 释放空间
                    m_curADData = null;
                    confirmAD();
                }
            }
        }
        // 下载失败了
        public void callback_downloadfail(XQADConfig.ADMode admode)
        {
            if (m_curADData == null)
            {
                return;
            }
            // Unlike callback_receivefail there is no counter: one all-failed download batch drops
            // the current entry.
            m_adArray.Remove(m_curADData);
            XQNativeLayer.instance.deleteAD(m_curADData);
            m_curADData = null;
            confirmAD();
        }

        public void callback_click(XQADConfig.ADMode admode)
        {
            // Click and shown statistics are looked up by mode, so they are recorded for any entry
            // still in m_adArray, even one that is not current.
            XQADConfig.ADData data = convertToADData(admode);
            if (data != null)
                XQADStatistics.instance.SendStatistics(data.adMode, CUR_TYPE, XQADStatistics.ADState.click);
        }

        public void callback_shown(XQADConfig.ADMode admode)
        {
            XQADConfig.ADData data = convertToADData(admode);
            if (data != null)
                XQADStatistics.instance.SendStatistics(data.adMode, CUR_TYPE, XQADStatistics.ADState.shown);
        }

        #endregion
    }


}

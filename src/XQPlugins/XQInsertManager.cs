using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using XQPlugins;

namespace XQPlugins
{
    public class XQInsertManager : MonoBehaviour
    {
        public const int FaultTolerant = 5;//失败几次剔除广告

        static private XQInsertManager _instance = null;
        static public XQInsertManager instance
        {
            get
            {
                if (_instance == null)
                {
                    //new一个gameobject。设置其名称
                    GameObject temp = new GameObject("XQInsertManager");
                    //添加脚本
                    _instance = temp.AddComponent<XQInsertManager>();
                    //设置成不会自动删除的属性
                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }
        }

        public List<XQADConfig.ADData> m_adArray = new List<XQADConfig.ADData>();

        WWW wwwLoc = null;

        bool init = false;//只初始化一次广告

        public XQADConfig.ADData m_curADData = null;

        public enum InsertState
        {
            UnLockLevel,
            OnCrash,
        }
        InsertState m_insertState = InsertState.OnCrash;

        //解锁时植入的关卡
        public int m_unlockLevel = 0;

        public void initAD()
        {
            XQADNet.instance.GetADNetConfig(XQADConfig.ADType.Insert, GetADNetConfigCB);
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
                    XQADFile.instance.createFile("ADConfig", XQADConfig.ADType.Insert.ToString(), text);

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
            if (XQADFile.instance.haveFile("ADConfig", XQADConfig.ADType.Insert.ToString()))
            {
                GUILog.instance.Log("Insert - 有本地文件，则载入本地文件");
                StartCoroutine(loadLocConfig());
            }
            else//当前没有文件
            {
                GUILog.instance.Log("Insert - 没有本地文件，则载入Resources下文件");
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

            GUILog.instance.Log("Insert - 从Resource总载入配置文件：ADConfig/" + XQPluginsConfig.nLanguage + "_" + platform + "/" + XQADConfig.ADType.Insert.ToString());

            TextAsset textasset = (TextAsset)Resources.Load("ADConfig/" + XQPluginsConfig.nLanguage + "_" + platform + "/" + XQADConfig.ADType.Insert.ToString(), typeof(TextAsset));
            if (textasset != null)
            {
                XQADParser parse = new XQADParser();
                m_adArray = new List<XQADConfig.ADData>(parse.startParseConfigNet(textasset.text));
            }
            initFinish();
        }

        IEnumerator loadLocConfig()
        {
            wwwLoc = XQADFile.instance.loadFile("ADConfig", XQADConfig.ADType.Insert.ToString());
            Debug.Log("ADFile : " + wwwLoc.url);
            while (!wwwLoc.isDone)
            {
                yield return 1;
            }
            if (wwwLoc.error != null)
            {
                GUILog.instance.Log("Insert - 载入本地文件出错:" + wwwLoc.url + "\n" + wwwLoc.error);

                loadLocConfigInResource();
            }
            else
            {
                GUILog.instance.Log("Insert - 载入本地文件完成:" + wwwLoc.url);

                XQADParser parse = new XQADParser();
                m_adArray = new List<XQADConfig.ADData>(parse.startParseConfigNet(wwwLoc.text));
                initFinish();
            }
        }

        void initFinish()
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
                    if (XQInsertLayer.instance.init(m_adArray[i]))
                    {
                        m_adArray[i].enable = true;
                        XQADStatistics.instance.SendStatistics(m_adArray[i].adMode, XQADConfig.ADType.Insert, XQADStatistics.ADState.initsuccess);
                    }
                    else
                    {
                        XQADStatistics.instance.SendStatistics(m_adArray[i].adMode, XQADConfig.ADType.Insert, XQADStatistics.ADState.initfail);
                    }

                    log += m_adArray[i].adMode + "," + m_adArray[i].percent + " | ";
                }
                if (string.IsNullOrEmpty(log) == false)
                {
                    GUILog.instance.Log("Insert - 当前广告配置:" + log);
                }

                init = true;
            }

            requestAD();
        }

        public void requestAD()
        {
            if (m_curADData != null && m_curADData.ready == true)
            {
                GUILog.instance.Log("Insert - 请求广告(当前有广告成功接收，不用掉用请求)" + m_curADData.adMode);
                return;
            }

            XQADConfig.ADData addata = randomAD();
            refreshAD(addata);
        }

        XQADConfig.ADData randomAD()
        {
            int countpercent = 0;
            XQADConfig.ADData ret = null;
            for (int i = 0; i < m_adArray.Count; i++)
            {
                XQADConfig.ADData adData = m_adArray[i];

                if (adData.enable == false)
                {
                    continue;
                }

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

            int randomType = UnityEngine.Random.Range(0, countpercent);
            for (int i = 0; i < m_adArray.Count; i++)
            {
                XQADConfig.ADData adData = m_adArray[i];

                if (adData.enable == false)
                {
                    continue;
                }

                if (randomType < adData.percent)
                {
                    ret = adData;
                    break;
                }

                randomType -= adData.percent;
            }

            return ret;
        }

        void refreshAD(XQADConfig.ADData addata)
        {
            if (addata == null)
                return;
            if (addata.ready == true)
            {
                m_curADData = addata;
                GUILog.instance.Log("Insert - 请求广告(当前有广告成功接收，不用掉用请求)" + addata.adMode);
            }
            else
            {
                XQInsertLayer.instance.requestAD(addata);
                GUILog.instance.Log("Insert - 请求广告" + addata.adMode);
            }
        }



        public void showAD()
        {
            m_unlockLevel = 0;

            m_insertState = InsertState.OnCrash;

            if (m_curADData == null)
            {
                GUILog.instance.Log("Insert - 请求展示广告：没有广告");
                onCloseAD();
                return;
            }

            if (m_curADData.ready == false || m_curADData.enable == false)
            {
                GUILog.instance.Log("Insert - 请求展示广告：" + m_curADData.adMode + " 还没有请求成功");
                requestAD();
                onCloseAD();
                return;
            }

            GUILog.instance.Log("Insert - 请求展示广告：" + m_curADData.adMode);
            XQInsertLayer.instance.showAD(m_curADData);

            m_curADData = null;
        }

        public void showAD(int level)
        {
            m_unlockLevel = level;
            m_insertState = InsertState.UnLockLevel;

            if (m_curADData == null)
            {
                GUILog.instance.Log("Insert - 请求展示广告：没有广告");
                onCloseAD();
                return;
            }

            if (m_curADData.ready == false || m_curADData.enable == false)
            {
                GUILog.instance.Log("Insert - 请求展示广告：" + m_curADData.adMode + " 还没有请求成功");
                requestAD();
                onCloseAD();
                return;
            }

            GUILog.instance.Log("Insert - 请求展示广告：" + m_curADData.adMode);
            XQInsertLayer.instance.showAD(m_curADData);

            m_curADData = null;
        }

        public void onCloseAD()
        {
            Invoke("resumeGame", 0.5f);
        }

        void resumeGame()
        {
            Debug.Log("resumeGame");
        }

        XQADConfig.ADData convertToADData(XQADConfig.ADMode admode)
        {
            XQADConfig.ADData ret = null;
            for (int i = 0; i < m_adArray.Count; i++)
            {
                XQADConfig.ADData adData = m_adArray[i];
                if (adData.adMode == admode)
                {
                    ret = adData;
                    break;
                }
            }

            return ret;
        }

        public void callback_request(XQADConfig.ADMode admode)
        {
            XQADConfig.ADData data = convertToADData(admode);

            if (data == null)
            {
                return;
            }

            GUILog.instance.Log("Insert - 回调 请求广告" + data.adMode);
            XQADStatistics.instance.SendStatistics(data.adMode, XQADConfig.ADType.Insert, XQADStatistics.ADState.request);
        }

        public void callback_receivesuccess(XQADConfig.ADMode admode)
        {
            XQADConfig.ADData data = convertToADData(admode);

            if (data == null)
            {
                return;
            }

            GUILog.instance.Log("Insert - 回调 请求成功广告" + data.adMode);

            //确定当前广告
            m_curADData = data;
            GUILog.instance.Log("Insert - 当前使用广告" + m_curADData.adMode + " 失败统计 = 0");
            data.failCount = 0;

            XQADStatistics.instance.SendStatistics(data.adMode, XQADConfig.ADType.Insert, XQADStatistics.ADState.receivesuccess);
            data.ready = true;
        }

        public void callback_receivefail(XQADConfig.ADMode admode)
        {
            XQADConfig.ADData data = convertToADData(admode);

            if (data == null)
            {
                return;
            }

            XQADStatistics.instance.SendStatistics(data.adMode, XQADConfig.ADType.Insert, XQADStatistics.ADState.receivefail);
            data.ready = false;

            data.failCount++;
            GUILog.instance.Log("Insert - 回调 请求失败广告" + data.adMode + " 失败统计=" + data.failCount);
            if (data.failCount >= FaultTolerant)
            {
                //去除广告
                GUILog.instance.Log("Insert - 从广告列表中去除" + data.adMode);
                data.enable = false;
                m_adArray.Remove(data);
            }
            requestAD();
        }

        public void callback_close(XQADConfig.ADMode admode)
        {
            XQADConfig.ADData data = convertToADData(admode);

            if (data == null)
            {
                return;
            }

            XQADStatistics.instance.SendStatistics(data.adMode, XQADConfig.ADType.Insert, XQADStatistics.ADState.close);

            Time.timeScale = 1;

            data.ready = false;

            GUILog.instance.Log("Insert - 回调 关闭广告" + data.adMode);

            requestAD();

            onCloseAD();
        }

        public void callback_click(XQADConfig.ADMode admode)
        {
            XQADConfig.ADData data = convertToADData(admode);

            if (data == null)
            {
                return;
            }

            GUILog.instance.Log("Insert - 回调 点击广告" + data.adMode);
            XQADStatistics.instance.SendStatistics(data.adMode, XQADConfig.ADType.Insert, XQADStatistics.ADState.click);
        }

        public void callback_shown(XQADConfig.ADMode admode)
        {
            XQADConfig.ADData data = convertToADData(admode);

            if (data == null)
            {
                return;
            }

            GUILog.instance.Log("Insert - 回调 展示成果" + data.adMode);
            XQADStatistics.instance.SendStatistics(data.adMode, XQADConfig.ADType.Insert, XQADStatistics.ADState.shown);
        }
    }
}

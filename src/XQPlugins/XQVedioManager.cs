/*
 * Chooses and plays rewarded video ads for two purposes: reviving after a crash and unlocking a
 * level. initAD loads the config, then initFinish registers every entry with XQVedioLayer once.
 * The layer later reports per platform through the callback_ methods, which mark entries ready and
 * move them into or out of the relive and unlock lists. The play methods pick a weighted random
 * ready entry, play it, drop it from its list and ask the layer to check again; finish callbacks
 * grant the reward. The ready lists share the same ADData objects as m_adArray.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using BestHTTP;

namespace XQPlugins
{
    public class XQVedioManager : MonoBehaviour
    {
        public const int FaultTolerant = 5;
        private static XQVedioManager _instance = null;

        private WWW wwwLoc;
        /// <summary>
        /// Entries are shared by reference with both ready lists, so setting ready or enable on an
        /// entry shows in every list that holds it.
        /// </summary>
        public List<XQADConfig.ADData> m_adArray = new List<XQADConfig.ADData>();

        /// <summary>
        /// Filled only by callback_HaveRelive and emptied by playADOfRelive and
        /// callback_HaveNoRelive. The unlock list works the same way with its own callbacks.
        /// </summary>
        private List<XQADConfig.ADData> m_adListRelive = new List<XQADConfig.ADData>();
        private List<XQADConfig.ADData> m_adListUnLock = new List<XQADConfig.ADData>();

        public static XQVedioManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameObject("XQVedioManager").AddComponent<XQVedioManager>();
                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }
        }

        /// <summary>
        /// Set only after a non-empty list is processed, so initFinish can be retried after a run
        /// with no entries. Once set, further calls do nothing.
        /// </summary>
        private bool init = false;

        private XQADConfig.ADData m_curADDataRelive = null;
        private XQADConfig.ADData m_curADDataUnlock = null;
        /// <summary>
        /// Remembered at play time, because the finish callback does not carry the level.
        /// </summary>
        private int m_unLockLevel;

        public void initAD()
        {
            // The network config is tried first. A failed request, or one with no usable entries,
            // falls through to the cached file and then to Resources.
            XQADNet.instance.GetADNetConfig(XQADConfig.ADType.Vedio, GetADNetConfigCB);
        }

        #region NetManager部分

        /// <summary>
        /// A finished request with no usable entries falls back to the cached file and then to
        /// Resources, as a failed request does.
        /// </summary>
        private void GetADNetConfigCB(HTTPRequest request, HTTPResponse response)
        {
            if (request.State == HTTPRequestStates.Finished)
            {
                var responseStr = response.DataAsText;
                // The parser's list is copied into a fresh one.
                m_adArray = new List<XQADConfig.ADData>(new XQADParser().startParseConfigNet(responseStr));
                if (m_adArray.Count == 0)
                {
                    GetADLocConfig();
                    return;
                }
                // Only responses with usable entries are cached, overwriting the previous file, so
                // an empty or unusable response never replaces a good cache.
                XQADFile.instance.createFile(XQADConfig.adFolder, XQADConfig.ADType.Vedio.ToString(), responseStr);
                initFinish();
            }
            else
            {
                GetADLocConfig();
            }
        }

        #endregion


        #region LocManager部分

        /** 判断文件是否存在 */
        private void GetADLocConfig()
        {
            // haveFile only proves the file opens; its content can still parse to no entries.
            if (XQADFile.instance.haveFile(XQADConfig.adFolder, XQADConfig.ADType.Vedio.ToString()))
            {
                GUILog.instance.Log("Vedio - 有本地文件，则载入本地文件");
                StartCoroutine(loadLocConfig());
                return;
            }
            else
            {
                GUILog.instance.Log("Vedio - 没有本地文件，则载入Resources下文件");
                loadLocConfigInResource();
            }
        }


        private void loadLocConfigInResource()
        {
            // For example, language CN loads ADConfig/CN_Android/Vedio from Resources.
            string platform = "Android";

            GUILog.instance.Log("Vedio - 从Resource总载入配置文件：ADConfig/" + XQPluginsConfig.nLanguage + "_" + platform + "/" + XQADConfig.ADType.Vedio.ToString());
            TextAsset text = (TextAsset)Resources.Load("ADConfig/" + XQPluginsConfig.nLanguage + "_" + platform + "/" + XQADConfig.ADType.Vedio.ToString(), typeof(TextAsset));
            Debug.Log("text=" + (text != null ? text.text : null));
            // If the asset is missing, m_adArray keeps its prior contents, which are empty after a
            // failed network parse. initFinish then returns without initializing.
            if (text != null)
            {
                XQADParser parser = new XQADParser();
                m_adArray = new List<XQADConfig.ADData>(parser.startParseConfigNet(text.text));
            }
            initFinish();
        }

        IEnumerator loadLocConfig()
        {
            wwwLoc = XQADFile.instance.loadFile(XQADConfig.adFolder, XQADConfig.ADType.Vedio.ToString());
            Debug.Log("ADFile : " + wwwLoc.url);

            // Waits for the local read to finish before error or text is read.
            yield return wwwLoc;

            // Only a read error falls back to Resources. A file that reads but parses to no
            // entries goes to initFinish and stops there.
            if (wwwLoc.error != null)
            {
                GUILog.instance.Log("Insert - 载入本地文件出错:" + wwwLoc.url + "\n" + wwwLoc.error);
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


        #region ADManager部分

        public void initFinish()
        {
            if (m_adArray == null)
            {
                m_adArray = new List<XQADConfig.ADData>();
            }

            if (!init)
            {
                if (m_adArray.Count == 0)
                {
                    return;
                }

                string adStr = null;

                for (int i = 0; i < m_adArray.Count; i++)
                {
                    // Only entries that XQVedioLayer.init accepts become enabled and get both
                    // check calls. The rest stay in m_adArray, but randomAD skips them.
                    if (XQVedioLayer.instance.init(m_adArray[i]))
                    {
                        m_adArray[i].enable = true;
                        XQVedioLayer.instance.check_VedioRelive(m_adArray[i]);
                        XQVedioLayer.instance.check_VedioUnLock(m_adArray[i]);
                    }

                    // adStr starts null, and C# treats null as empty in +=, giving text such as
                    // "Admob,30 | Oneway,70 | ". Rejected entries are listed too.
                    adStr += m_adArray[i].adMode + "," + m_adArray[i].percent + " | ";
                }

                if (!string.IsNullOrEmpty(adStr))
                {
                    GUILog.instance.Log("Vedio - 当前广告配置:" + adStr);
                }

                init = true;
            }
        }

        /// <summary>
        /// 判断应该显示什么广告
        /// </summary>
        /// <returns></returns>
        public XQADConfig.ADData randomAD(List<XQADConfig.ADData> datalist)
        {
            // An enabled entry marked first wins at once, the earliest such entry in list order.
            // Otherwise the weights are summed and a random draw walks the list. For example,
            // weights 30 and 70 give a draw in 0..99: 0..29 picks the first entry, and 30..99
            // picks the second after 30 is subtracted.
            int countPercent = 0;
            XQADConfig.ADData adData = null;

            for (int i = 0; i < datalist.Count; i++)
            {
                XQADConfig.ADData temp = datalist[i];
                if (!temp.enable)
                {
                    continue;
                }
                if (temp.first)
                {
                    adData = temp;
                    return adData;
                }
                countPercent += temp.percent;
            }

            // No enabled entry, or all weights 0, returns null, which the play methods treat as no
            // video.
            if (countPercent == 0)
            {
                return adData;
            }

            Debug.Log("countPercent = " + countPercent);

            // The integer overload excludes the upper bound, so every draw lands inside exactly
            // one entry's weight range.
            int randomType = UnityEngine.Random.Range(0, countPercent);
            Debug.Log("randomType = " + randomType);

            for (int i = 0; i < datalist.Count; i++)
            {
                XQADConfig.ADData temp = datalist[i];
                if (!temp.enable)
                {
                    continue;
                }
                if (randomType < temp.percent)
                {
                    adData = temp;
                    break;
                }
                randomType -= temp.percent;
            }

            return adData;
        }

        public void playADOfRelive()
        {
            Debug.Log("m_adListRelive.Count = " + m_adListRelive.Count);
            // The list holds entries only after callback_HaveRelive, which takes them from
            // m_adArray. An empty ready-list, or ready entries that all weigh zero, give nothing to
            // play: a toast and a failure report instead.
            XQADConfig.ADData adData = randomAD(m_adListRelive);
            if (adData == null)
            {
                XQPopUpRate.instance.showToast("视频还没有准备好,请稍后再试");
                callback_FailOfRelive();
                return;
            }

            XQVedioLayer.instance.playADOfRelive(adData);
            XQADStatistics.instance.SendVedioStatistics(adData.adMode, XQADStatistics.ADVedioState.play_relive);

            // Marked not ready and removed so the played video isn't picked again. It returns only
            // when the layer reports it available again through callback_HaveRelive.
            adData.ready = false;

            if (m_adListRelive.Contains(adData))
            {
                m_adListRelive.Remove(adData);
            }

            // Asks the layer to check this platform again for the next relive video.
            XQVedioLayer.instance.check_VedioRelive(adData);

        }

        /// <summary>
        /// road and exam are ignored; only the level is used.
        /// </summary>
        public void playADOfUnLock(bool road, int level, bool exam)
        {
            playADOfUnLock(level);
        }

        public void playADOfUnLock(int level)
        {
            Debug.Log("m_adListUnLock.Count = " + m_adListUnLock.Count);
            XQADConfig.ADData adData = randomAD(m_adListUnLock);
            if (adData == null)
            {
                XQPopUpRate.instance.showToast("视频还没有准备好,请稍后再试");
                callback_FailOfUnLock();
                return;
            }

            // Stored before playing so that callback_FinishOfUnLock unlocks this level.
            this.m_unLockLevel = level;

            XQVedioLayer.instance.playADOfUnLock(adData);
            XQADStatistics.instance.SendVedioStatistics(adData.adMode, XQADStatistics.ADVedioState.play_unlock);

            adData.ready = false;

            if (m_adListUnLock.Contains(adData))
            {
                m_adListUnLock.Remove(adData);
            }

            XQVedioLayer.instance.check_VedioUnLock(adData);
        }

        #endregion


        #region 外部方法


        /** 是否有视频复活的 */
        public bool haveMediaOfRelive
        {
            // True does not promise a video plays, because randomAD still skips entries that are
            // not enabled or weigh zero.
            get
            {
                return !(m_adListRelive.Count == 0);
            }
        }

        /** 是否有视频解锁的 */
        public bool haveMediaOfUnLock
        {
            get
            {
                return !(m_adListUnLock.Count == 0);
            }
        }

        /** 视频非正常结束 */
        public void callback_FailOfRelive()
        {
        }

        /** 视频非正常结束 */
        public void callback_FailOfUnLock()
        {
        }

        /// <summary>
        /// Only records the failure statistic; the player gets no reward.
        /// </summary>
        public void callback_FailOfRelive(XQADConfig.ADMode admode)
        {
            Debug.Log("relive 非正常结束");
            XQADStatistics.instance.SendVedioStatistics(admode, XQADStatistics.ADVedioState.fail_relive);
        }

        public void callback_FailOfUnLock(XQADConfig.ADMode admode)
        {
            XQADStatistics.instance.SendVedioStatistics(admode, XQADStatistics.ADVedioState.fail_unlock);
            Debug.Log("unlock 非正常结束");
        }

        /** 视频正常结束 */
        public void callback_FinishOfRelive(XQADConfig.ADMode admode)
        {
            Debug.Log("relive 正常结束");
            XQADStatistics.instance.SendVedioStatistics(admode, XQADStatistics.ADVedioState.finish_relive);
            // The crash layer may be absent, so both it and GameUIManager are checked before use.
            if (GameUIManager.instance != null && GameUIManager.instance.m_GameCrashLayer != null)
            {
                GameUIManager.instance.m_GameCrashLayer.callback_FinishMedia();
            }

            // Also records the level at which the relive video was watched.
            XQUmengStatistics.instance.onEvent("MediaRelive", GameConfig.Level);
        }

        /** 视频正常结束 */
        public void callback_FinishOfUnLock(XQADConfig.ADMode admode)
        {
            XQADStatistics.instance.SendVedioStatistics(admode, XQADStatistics.ADVedioState.finish_unlock);
            Debug.Log("unlock 正常结束");

            // Uses the level from the last playADOfUnLock; before any play, the field holds 0.
            GameSave.instance.SetLevelUnlock(m_unLockLevel);

            if (GameUIManager.instance != null)
            {
                if (GameUIManager.instance.m_GameUnLockLayer != null)
                {
                    GameUIManager.instance.m_GameUnLockLayer.callback_FinishMedia();
                }
            }

            // The menu's dialog lives in MainScene, where no GameUIManager exists.
            if (UnLockLayer.m_instance != null)
            {
                Singleton<UnLockLayer>.instance.callback_FinishMedia();
            }

            XQUmengStatistics.instance.onEvent("MediaUnLock", GameConfig.Level);
        }

        /** 有视频 - Relive */
        public void callback_HaveRelive(XQADConfig.ADMode admode)
        {
            // Maps the platform back to its config entry; platforms not in m_adArray are ignored.
            XQADConfig.ADData adData = convertToADData(admode);

            if (adData == null)
            {
                return;
            }

            adData.ready = true;

            // The Contains check keeps one entry per platform, even if the layer reports
            // availability twice.
            if (!m_adListRelive.Contains(adData))
            {
                m_adListRelive.Add(adData);
            }
        }

        /** 有视频 - UnLock */
        public void callback_HaveUnLock(XQADConfig.ADMode admode)
        {
            XQADConfig.ADData adData = convertToADData(admode);

            if (adData == null)
            {
                return;
            }

            adData.ready = true;

            if (!m_adListUnLock.Contains(adData))
            {
                m_adListUnLock.Add(adData);
            }
        }

        /** 没有视频 - Relive */
        public void callback_HaveNoRelive(XQADConfig.ADMode admode)
        {
            XQADConfig.ADData adData = convertToADData(admode);

            if (adData == null)
            {
                return;
            }

            // The reverse of callback_HaveRelive: the entry leaves the list so randomAD can't pick
            // it.
            adData.ready = false;

            if (m_adListRelive.Contains(adData))
            {
                m_adListRelive.Remove(adData);
            }
        }

        /** 没有视频 - UnLock */
        public void callback_HaveNoUnLock(XQADConfig.ADMode admode)
        {
            XQADConfig.ADData adData = convertToADData(admode);

            if (adData == null)
            {
                return;
            }

            adData.ready = false;

            if (m_adListUnLock.Contains(adData))
            {
                m_adListUnLock.Remove(adData);
            }
        }

        /** 视频合法性 */
        public void callback_LegalUnLock(XQADConfig.ADMode admode)
        {
            // Records the legality statistic only; no list or reward changes.
            XQADStatistics.instance.SendVedioStatistics(admode, XQADStatistics.ADVedioState.legal_unlock);
        }

        /** 视频合法性 */
        public void callback_LegalRelive(XQADConfig.ADMode admode)
        {
            XQADStatistics.instance.SendVedioStatistics(admode, XQADStatistics.ADVedioState.legal_relive);
        }

        #endregion



        #region 工具方法

        /// <summary>
        /// 从m_adArray通过类型找向应的广告数据
        /// </summary>
        /// <param name="admode"></param>
        /// <returns></returns>
        private XQADConfig.ADData convertToADData(XQADConfig.ADMode admode)
        {
            // A linear search that returns the first entry with that mode, or null. If a platform
            // appears twice in the config, only its first entry is ever marked ready.
            XQADConfig.ADData adData = null;
            for (int i = 0; i < m_adArray.Count; i++)
            {
                XQADConfig.ADData temp = m_adArray[i];

                if (temp.adMode == admode)
                {
                    adData = temp;
                    break;
                }
            }
            return adData;
        }

        #endregion
    }
}

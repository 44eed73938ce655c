/*
 * Holds one batch of native ad images for a single ad data entry. download creates one NativeInfo
 * slot per image path and starts one XQNativeItem per slot, and each item calls back
 * fail_DownTexture2D or done_DownTexture2D with its slot index. When the last slot is marked done,
 * the ad data's wait flag is cleared. A batch with no texture is reported to XQNativeManager as
 * failed; otherwise slots without a texture are dropped and the ad views are told to reload.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace XQPlugins
{
    //原生广告的包装类
    public class XQNativeItemGroup
    {
        public XQADConfig.ADData m_ADData = null;
        public List<NativeInfo> m_nativeInfos = new List<NativeInfo>();
        /// <summary>
        /// One downloaded image slot. index is the slot's position in the original path list and
        /// keeps that value after failed slots are dropped; it is the number XQNativeLayer.onClick
        /// passes to the native side.
        /// </summary>
        public class NativeInfo
        {
            public XQADConfig.ADMode admode = XQADConfig.ADMode.Count;
            public Texture2D tex = null;
            public int index = 0;
            public bool done = false;
            
            public NativeInfo()
            {
                admode = XQADConfig.ADMode.Count;
                tex = null;
                index = 0;
                done = false;
            }
        }
        public void download(XQADConfig.ADData addata, string[] imagesPath)
        {
            m_ADData = addata;
            // Off Android the given paths are replaced by three fixed image addresses, so any
            // input produces a three-image batch there.
            if (Application.platform != RuntimePlatform.Android)
            {
                // 只是测试
                imagesPath = new string[3];
                imagesPath[0] = "http://pic.wenwen.soso.com/p/20110124/20110124163545-1783479033.jpg";
                imagesPath[1] = "http://pic.wenwen.soso.com/p/20110124/20110124163437-527235293.jpg";
                imagesPath[2] = "http://pic.wenwen.soso.com/p/20110124/20110124163415-1620942391.jpg";
            }

            // With an empty list nothing is added, so wait stays true and randomData keeps
            // returning null.
            if (imagesPath.Length == 0)
            {
                return;
            }
            // Every slot exists before any download starts, so the completion scan below counts
            // the whole batch.
            for (int i = 0; i < imagesPath.Length;i++ )
            {
                m_nativeInfos.Add(new NativeInfo());
            }

            for (int i = 0; i < imagesPath.Length;i++ )
            {
                XQNativeItem.startNewDownLoad(this, imagesPath[i], i);
            }
        }
        public void fail_DownTexture2D(int index)
        {
            if (index  >= m_nativeInfos.Count)
            {
                return;
            }
            NativeInfo info = m_nativeInfos[index];
            info.tex = null;
            info.done = true;
            info.index = index;
            info.admode = m_ADData.adMode;

            // The scan stops at the first slot still loading, so loadcount only matters once
            // finish stays true. Example: three slots, two done with textures and one done
            // without, gives finish true and loadcount 2.
            int loadcount = 0;
            bool finish = true;
            for (int i = 0; i < m_nativeInfos.Count; i++)
            {
                if (!m_nativeInfos[i].done)
                {
                    finish = false;
                    break;
                }
                if (m_nativeInfos[i].tex != null)
                {
                    loadcount++;
                }

            }
            if (finish)
            {
                Debug.Log("download all  - finish");
                m_ADData.wait = false;
                if (loadcount == 0)
                {
                    // Setting failCount to FaultTolerant before the callback makes its increment
                    // reach FaultTolerant + 1, so the manager drops this ad data right away while
                    // it is still the current entry.
                    m_ADData.failCount = XQNativeManager.FaultTolerant;
                    XQNativeManager.instance.callback_receivefail(m_ADData.adMode);

                }
                else
                {
                    // 删除不需要的
                    // 先赋值到一个新的列表，再重新赋值
                    List<NativeInfo> loaded = new List<NativeInfo>();
                    foreach (NativeInfo nativeinfo in m_nativeInfos)
                    {
                        if (nativeinfo.tex != null)
                        {
                            loaded.Add(nativeinfo);
                        }
                    }
                    // After filtering, list positions no longer match NativeInfo.index: with slots
                    // 0 and 2 loaded, the list holds two entries whose index values are 0 and 2.
                    m_nativeInfos = new List<NativeInfo>(loaded);
                    AD3DViewGroup.startResetTexture();
                }
            }

        }
        /// <summary>
        /// This mirrors fail_DownTexture2D, except that an all-failed batch calls
        /// callback_downloadfail, which drops the provider right away.
        /// </summary>
        public void done_DownTexture2D(Texture2D tex, int index)
        {
            if (index >= m_nativeInfos.Count)
            {
                return;
            }
            NativeInfo info = m_nativeInfos[index];
            info.tex = tex;
            info.done = true;
            info.index = index;
            info.admode = m_ADData.adMode;

            int loadcount = 0;
            bool finish = true;
            for (int i = 0; i < m_nativeInfos.Count; i++)
            {
                if (!m_nativeInfos[i].done)
                {
                    finish = false;
                    break;
                }
                if (m_nativeInfos[i].tex != null)
                {
                    loadcount++;
                }

            }
            if (finish)
            {
                Debug.Log("download all  - finish");
                m_ADData.wait = false;
                if (loadcount == 0)
                {
                    m_ADData.failCount = XQNativeManager.FaultTolerant;
                    // callback_downloadfail drops the current entry without sending a receivefail
                    // statistic.
                    XQNativeManager.instance.callback_downloadfail(m_ADData.adMode);
                }
                else
                {
                    // 删除不需要的
                    // 先赋值到一个新的列表，再重新赋值
                    List<NativeInfo> loaded = new List<NativeInfo>();
                    foreach (NativeInfo nativeinfo in m_nativeInfos)
                    {
                        if (nativeinfo.tex != null)
                        {
                            loaded.Add(nativeinfo);
                        }
                    }
                    m_nativeInfos = new List<NativeInfo>(loaded);
                    AD3DViewGroup.startResetTexture();

                }
            }
        }
    }




}

/*
 * Gives game code one entry point to native image ads. It is a lazily created singleton whose
 * constructor reads XQNativeManager.instance, which creates the manager object. initAD starts the
 * manager's config loading once, and randomData hands out a random downloaded image from the
 * manager's current ad data. Clicks go to XQNativeLayer with the chosen NativeInfo, so callers
 * should pass back an object they got from randomData.
 */
using UnityEngine;
using System;

namespace XQPlugins
{
    // 原生图文广告
    public class XQNative
    {
        private static XQNative _instance = null;
        public static XQNative instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new XQNative();
                }
                return _instance;
            }
        }
        /// <summary>
        /// Set on the first initAD call and never cleared, so later calls do nothing.
        /// </summary>
        private bool init = false;

        public XQNative()
        {
            XQNativeManager temp = XQNativeManager.instance;
        }
        public void initAD()
        {
            if (!init)
            {
                if (XQNativeManager.instance != null)
                {
                    XQNativeManager.instance.initAD();
                }
                init = true;
            }

        }

        // 调用随机的资源并显示
        public XQNativeItemGroup.NativeInfo randomData
        {
            get
            {
                if (XQNativeManager.instance == null)
                {
                    return null;
                }
                if (XQNativeManager.instance.curADData == null)
                {
                    return null;
                }
                if (XQNativeManager.instance.curADData.wait)
                {
                    return null;
                }
                if (XQNativeManager.instance.curADData.nativeItemGroup == null)
                {
                    return null;
                }
                var infos = XQNativeManager.instance.curADData.nativeItemGroup.m_nativeInfos;
                if (infos.Count == 0)
                {
                    return null;
                }
                // Random.Range with int bounds excludes the upper one: with three infos the index
                // is 0, 1 or 2.
                int index = UnityEngine.Random.Range(0, infos.Count);
                if (infos.Count > index)
                {
                    return infos[index];
                }

                return null;
            }

        }
        public void onClick(XQNativeItemGroup.NativeInfo nativeinfo)
        {
            XQNativeLayer.instance.onClick(nativeinfo);

        }




    }
}

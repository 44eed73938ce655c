/*
 * Awake forces CN language, then touches the statistics and system singletons so they are created,
 * reading that language, in that order.
 */
using UnityEngine;

namespace XQPlugins
{
    public class XQPluginsInit : MonoBehaviour
    {
        public Material[] fontMaterial;
        public void initPlugins()
        {
			XQPluginsConfig.nLanguage = XQPluginsConfig.ConfigLanguage.CN;

            XQUmengStatistics statistics = XQUmengStatistics.instance;
            XQSystem system = XQSystem.instance;

        }


        void Awake()
        {
            initPlugins();
        }
		private static bool gotLanguage = false;

    }
}

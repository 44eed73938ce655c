/*
 * Holds build-time app settings: a static language switch, which nAppleID reads to pick the CN or
 * EN store id, plus const app names, bundle ids, version strings and per-language release and
 * debug configuration names.
 */
using UnityEngine;

namespace XQPlugins
{
    public class XQPluginsConfig
    {
        public enum ConfigLanguage
        {
            EN,//English
            CN,//简体中文
        }
        /// <summary>
        /// Static and writable, so XQPluginsInit or any other caller must set it before the plugin
        /// singletons read it in their Awake.
        /// </summary>
        public static ConfigLanguage nLanguage = ConfigLanguage.CN;
        public static string nAppleID
        {
            get
            {
                if (nLanguage == ConfigLanguage.CN)
                {
                    return nAppleID_CN;
                }
                else
                {
                    return nAppleID_EN;
                }
            }
        }

        /// <summary>
        /// Being const, these values are copied into each call site at compile time, so changing
        /// one needs a rebuild of the code that uses it.
        /// </summary>
        public const string nChannel = "normal";
        public const bool useMic = false;
        public const bool splashAD = false;
        //名字，shou机端的名字
        public const string nAPPName_CN = "屋顶飞跃3D";
        public const string nAPPName_EN = "Roof Fly 3D";
        //app的appleID
        public const string nAppleID_CN = "YOUR_APPLE_ID_CN";
        public const string nAppleID_EN = "YOUR_APPLE_ID_EN";
        //BundleID
        public const string nBundleID_CN = "com.AlraTo.Parking3DRoofFlyCN";
        public const string nBundleID_EN = "com.AlraTo.Parking3DRoofFlyEN";

        //version
        public const string nVersion = "2.0.1";
        /// <summary>
        /// nVersion is what XQPopUpRate compares with the saved version, so raising it lets the
        /// rating prompt appear again.
        /// </summary>
        public const string nVersionBuild = "2.0.1.0";
		
		// CN release info
        public const string releaseConfig_id_CN = "YOUR_RELEASE_CONFIG_ID";
        public const string releaseConfig_name_CN = "Driving School 3D CN Distribution";
        // CN debug info
        public const string debugConfig_id_CN = "YOUR_DEBUG_CONFIG_ID";
        public const string debugConfig_name_CN = "Driving School 3D CN Development";
		// EN release info
        public const string releaseConfig_id_EN = "YOUR_RELEASE_CONFIG_ID";
        public const string releaseConfig_name_EN = "Driving School 3D CN Distribution";
		// EN debug info
        public const string debugConfig_id_EN = "YOUR_DEBUG_CONFIG_ID";
        public const string debugConfig_name_EN = "Driving School 3D CN Development";
    }
}

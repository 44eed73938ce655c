/*
 * Keeps the player's ad-enable flag in ObscuredPrefs through a lazily created singleton. The
 * constructor loads the flag with a default of true, and the setter writes and saves it at once.
 * The getter also returns false whenever GameSave reports that ads were removed.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
namespace XQPlugins
{
    public class XQADSave
    {
        private struct XQADSaveKey
        {
            public const string nKeyADEnable = "ADEnable";
        }

        public struct XQADSaveData
        {
            public bool nEnableAD;
        }

        private XQADSaveData m_PluginsSaveData;

        public XQADSave()
        {
            m_PluginsSaveData = new XQADSaveData();
            loadData();
        }

        private static XQADSave _instance = null;
        public static XQADSave instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new XQADSave();
                }
                return _instance;
            }
        }

        public void loadData()
        {
            this.m_PluginsSaveData.nEnableAD = ObscuredPrefs.GetBool(XQADSaveKey.nKeyADEnable, true);
        }

        public bool enableAD
        {
            get
            {
                // Both must allow ads, so a removed-ads state overrides the stored flag.
                return m_PluginsSaveData.nEnableAD && !GameSave.instance.removeAds;
            }
            set
            {
                m_PluginsSaveData.nEnableAD = value;
                // Saved immediately so the choice survives an abrupt exit.
                ObscuredPrefs.SetBool(XQADSaveKey.nKeyADEnable, m_PluginsSaveData.nEnableAD);
                ObscuredPrefs.Save();
            }
        }
    }
}

/*
 * Keeps the saved version string and rated flag in memory. They are loaded from ObscuredPrefs when
 * the lazily created singleton is constructed. Each property setter updates the cached value and
 * at once writes and saves it.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace XQPlugins
{
	public class XQOtherSave
	{
		public struct XQOtherSaveData
		{
			public string  nVersion;
			public bool nRated;
		}

		private struct XQOtherSaveKey{
			public const string nKeyVersion = "Version";
			public const string nKeyRated = "Rated";
		}

		private XQOtherSaveData m_Data;
		private static XQOtherSave _instance = null;

		public XQOtherSave(){
			m_Data = new XQOtherSaveData();
			loadData ();
		}

		public static XQOtherSave instance {  
			get {
				if (_instance == null) {  
					_instance = new XQOtherSave();
				}  
				return _instance;  
			}  
		}

		public void loadData(){
            // When a key has never been saved, the defaults apply: version "2.0.1" and rated
            // false.
            m_Data.nVersion    = ObscuredPrefs.GetString(XQOtherSaveKey.nKeyVersion, "2.0.1");
			m_Data.nRated      = ObscuredPrefs.GetBool(XQOtherSaveKey.nKeyRated, false);
		}

		public bool rated{
			get{ return m_Data.nRated; }
			set{
				m_Data.nRated = value;
				ObscuredPrefs.SetBool (XQOtherSaveKey.nKeyRated, m_Data.nRated);
				ObscuredPrefs.Save ();
			}
		}

		public string version {
			get{ return m_Data.nVersion; }
			set{
				m_Data.nVersion = value;
				ObscuredPrefs.SetString (XQOtherSaveKey.nKeyVersion, m_Data.nVersion);
				ObscuredPrefs.Save ();
			}
		}
	}
}

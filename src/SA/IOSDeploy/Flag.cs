/*
 * Serializable flag record holding a name, its FlagType and an IsOpen flag.
 */
#region

using UnityEngine;
using UnityEditor;

#endregion

namespace SA.IOSDeploy {
	[System.Serializable]
	public class Flag  {
		public string Name;
		public FlagType Type;
		public bool IsOpen = true;
	}

}

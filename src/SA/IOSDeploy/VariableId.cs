/*
 * Serializable pairing of a Variable value with the string stored in uniqueIdKey.
 */
#region
#pragma warning disable 0414

#endregion

using UnityEngine;
using UnityEditor;

namespace SA.IOSDeploy {
	[System.Serializable]
	public class VariableId {


		public Variable VariableValue;
		public string uniqueIdKey;
		

	}
}

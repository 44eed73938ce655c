/*
 * Serializable wrapper around an iOSLibrary value with IsOpen and IsOptional flags, whose Name is
 * looked up through ISD_LibHandler.stringValueOf.
 */
#region

using UnityEngine;
using UnityEditor;

#endregion

namespace SA.IOSDeploy {
	[System.Serializable]
	public class Lib {
		public iOSLibrary Type;
		public bool IsOpen;
		public bool IsOptional;

		public Lib(iOSLibrary lib) {
			Type = lib;
		}

		public string Name {
			get {
				return ISD_LibHandler.stringValueOf(Type);
			}
		}
	}
}

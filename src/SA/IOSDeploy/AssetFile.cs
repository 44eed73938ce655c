/*
 * Serializable entry pairing a Unity asset with a folder path inside the Xcode project and an
 * IsOpen flag; XCodeRelativePath joins that folder with FileName, and IsDirectory asks the file
 * system about FilePath.
 */
#region
#pragma warning disable 0168

#endregion

using System;
using System.IO;

using UnityEngine;
using UnityEditor;
using UnityEditor.SceneManagement;



namespace SA.IOSDeploy {
	[Serializable]
	public class AssetFile {
		public UnityEngine.Object Asset;
		public string XCodePath = string.Empty;
		public bool IsOpen = false;

		public AssetFile () {}

		public string FileName {
			get {
				return string.Empty;
			}
		}

		public string FilePath {
			get {
				return string.Empty;

			}
		}

		public string XCodeRelativePath {
			get {
				// Plain concatenation with no separator, so XCodePath must already end with a
				// slash, e.g. "Libs/" + "a.txt" gives "Libs/a.txt".
				return XCodePath + FileName;
			}
		}

		public bool IsDirectory {
			
			get {
				// File.GetAttributes throws for a path that does not exist, so a missing file
				// fails here instead of giving false.
				FileAttributes attr = File.GetAttributes(FilePath);
				if((attr & FileAttributes.Directory) == FileAttributes.Directory) {
					return true;
				} else {
					return false;
				}
			}
			
		}
	}
}

/*
 * Reads and writes ad config files under Application.persistentDataPath, each stored at
 * <folder>/<name>.bytes. A singleton holds the base path, and the write methods create the folder
 * on demand and log errors instead of throwing. haveFile tests whether a file exists by opening
 * it. loadFile hands back a WWW request that the caller must yield on before reading its text.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
namespace XQPlugins
{
    /* 文件管理类 */
    public class XQADFile
    {
        private string dataPath;

        public XQADFile()
        {
            dataPath = Application.persistentDataPath;
        }

        private static XQADFile _instance;
        public static XQADFile instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new XQADFile();
                }
                return _instance;
            }
        }

        /** 检查文件夹是否存在 */
        private void createPath(string name)
        {
            // For example, the name ADConfig becomes <persistentDataPath>/ADConfig.
            string sPath = this.dataPath + "/" + name;
            Debug.Log("sPath = " + sPath);
            if (!Directory.Exists(sPath))
            {
                Debug.LogError("Don't have sPath = " + sPath);
                Directory.CreateDirectory(sPath);
            }
        }

        /** 删除文件夹 */
        private void deletePath(string name)
        {
            string sPath = this.dataPath + "/" + name;
            if (Directory.Exists(sPath))
            {
                Directory.Delete(sPath, true);
            }
        }

        /** 创建文件 */
        public void createFile(string foldad, string adtype, byte[] byteArray)
        {
            try
            {
                // The folder must exist first, because WriteAllBytes creates the file but not
                // missing directories.
                this.createPath(foldad);
                string sPath = this.dataPath + "/" + foldad + "/";
                Debug.Log("XML path = " + sPath + adtype + ".bytes");
                // Overwrites any earlier file of the same name.
                File.WriteAllBytes(sPath + adtype + ".bytes", byteArray);
            }
            catch (Exception ex)
            {
                Debug.LogError("ex = " + ex);
            }
        }

        public void createFile(string foldad, string adtype, string text)
        {
            try
            {
                // Encoding.Default is the platform's default encoding, so the stored bytes follow
                // that encoding.
                byte[] byteArray = System.Text.Encoding.Default.GetBytes(text);
                this.createPath(foldad);
                string sPath = this.dataPath + "/" + foldad + "/";
                Debug.Log("XML path = " + sPath + adtype + ".bytes");
                File.WriteAllBytes(sPath + adtype + ".bytes", byteArray);
            }
            catch (Exception ex)
            {
                Debug.LogError("ex = " + ex);
            }
        }

        /** 判断文件是否存在 */
        public bool haveFile(string foldad, string adtype)
        {
            StreamReader sr = null;
            try
            {
                // Any failure to open, not just a missing file, makes the method return false.
                sr = File.OpenText(dataPath + "/" + foldad + "/" + adtype + ".bytes");
            }
            catch (Exception e)
            {
                Debug.Log("haveXML Exception = " + e.Message);
                if (sr != null)
                {
                    sr.Close();
                }
                return false;
            }
            // Closes the file at once, since only the success of the open matters.
            sr.Close();
            return true;
        }

        public WWW loadFile(string foldad, string adtype)
        {
            // Ensures the folder exists; the file itself may still be missing, which shows up in
            // the WWW error.
            this.createPath(foldad);
            string sPath = this.dataPath + "/" + foldad + "/";
            Debug.Log("bytes path = " + sPath + adtype + ".bytes");
            return new WWW("file:///" + sPath + adtype + ".bytes");
        }
    }
}

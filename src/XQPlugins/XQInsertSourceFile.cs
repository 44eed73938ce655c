using UnityEngine;
using System.IO;
using System;

namespace XQPlugins
{
    public class XQInsertSourceFile
    {
        /// <summary>
        /// Base directory, captured once in the constructor. Every path joins parts with "//"; for
        /// example, foldad "ad", foldtype "img" and name "banner" give
        /// &lt;base&gt;//ad//img//banner.bytes.
        /// </summary>
        string dataPath;

        static private XQInsertSourceFile _instance;

        static public XQInsertSourceFile instance
        {
            get
            {
                // A plain class, not a MonoBehaviour: the first access constructs it and later
                // accesses reuse it.
                if (_instance == null)
                {
                    _instance = new XQInsertSourceFile();
                }

                return _instance;
            }
        }

        public XQInsertSourceFile()
        {
            dataPath = Application.persistentDataPath;
        }

        public void createPath(string name)
        {
            string sPath = dataPath + "//" + name;

            Debug.LogError("sPath = " + sPath);
            // Creates the folder only when it is absent, so repeated calls on an existing folder
            // do nothing.
            if (Directory.Exists(sPath) == false)
            {
                Debug.LogError("Don't have sPath = " + sPath);
                Directory.CreateDirectory(sPath);
            }
        }

        public void deletePath(string name)
        {
            string sPath = dataPath + "//" + name;

            if (Directory.Exists(sPath) == true)
            {
                // Recursive: removes the folder together with all its files and subfolders. A
                // missing folder is skipped.
                Directory.Delete(sPath, true);
            }
        }

        //创建文件保存图片
        public void createImage(string foldad, string foldtype, string imagename, byte[] bytes)
        {
            // Both folder levels are made before writing, and WriteAllBytes replaces any existing
            // file with the same name.
            createPath(foldad);
            createPath(foldad + "//" + foldtype);

            string path = dataPath + "//" + foldad + "//" + foldtype + "//";
            Debug.Log("path = " + path + imagename + ".bytes");

            File.WriteAllBytes(path + imagename + ".bytes", bytes);
        }

        //图片文件是否存在
        public bool haveImage(string foldad, string foldtype, string imagename)
        {
            StreamReader sr = null;
            try
            {
                // Existence is tested by opening the file as text. A missing or unopenable file
                // throws, and the catch returns false; otherwise the reader is closed and true is
                // returned.
                sr = File.OpenText(dataPath + "//" + foldad + "//" + foldtype + "//" + imagename + ".bytes");
            }
            catch (System.Exception e)
            {
                Debug.Log("haveImage Exception = " + e.Message);
                if (sr != null)
                {
                    sr.Close();
                }
                return false;
            }
            sr.Close();
            return true;
        }

        public WWW loadImage(string foldad, string foldtype, string imagename)
        {
            createPath(foldad);
            createPath(foldad + "//" + foldtype);
            // The result is only logged; the WWW is built and returned whether or not the file
            // exists.
            bool haveimage = haveImage(foldad, foldtype, imagename);

            Debug.LogError("haveimage = " + haveimage);

            string path = dataPath + "//" + foldad + "//" + foldtype + "//";
            Debug.Log("path = " + path + imagename + ".bytes");
            return new WWW("file:///" + path + imagename + ".bytes");
        }

        //创建文件保存XML
        public void createXML(string foldad, string foldtype, string xmlname, byte[] bytes)
        {
            createPath(foldad);
            createPath(foldad + "//" + foldtype);
            string path = dataPath + "//" + foldad + "//" + foldtype + "//";
            Debug.Log("XML path = " + path + xmlname + ".bytes");

            File.WriteAllBytes(path + xmlname + ".bytes", bytes);
        }

        //XML文件是否存在
        public bool haveXML(string foldad, string foldtype, string xmlname)
        {
            StreamReader sr = null;
            try
            {
                sr = File.OpenText(dataPath + "//" + foldad + "//" + foldtype + "//" + xmlname + ".bytes");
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
            sr.Close();
            return true;
        }

        public WWW loadXML(string foldad, string foldtype, string xmlname)
        {
            createPath(foldad);
            createPath(foldad + "//" + foldtype);

            string path = dataPath + "//" + foldad + "//" + foldtype + "//";
            Debug.Log("XML path = " + path + xmlname + ".bytes");
            // The WWW starts loading at once and must be polled until isDone before its text or
            // error is read.
            return new WWW("file:///" + path + xmlname + ".bytes");
        }
    }
}

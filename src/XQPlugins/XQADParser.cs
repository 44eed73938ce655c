/*
 * Turns ad config text into ADData records. The text holds entries separated by <br/>, and each
 * entry is a set of key=value pairs separated by "|". startParseConfigNet splits the entries and
 * parseConfigNet fills one record per entry. Records without a known platform, without a pid, or
 * marked disable are dropped. The network, the cached file and Resources all supply text in this
 * format.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace XQPlugins
{
    public class XQADParser
    {
        static Dictionary<string, int> nr = new Dictionary<string, int>();

        public XQADParser() { }

        public List<XQADConfig.ADData> startParseConfigNet(string configStr)
        {
            Debug.Log("configStr = " + configStr);
            List<XQADConfig.ADData> list = new List<XQADConfig.ADData>();

            // Trim affects only the whole text, so spaces inside entries remain, and a key such as
            // " pid" matches no case.
            string[] dataStrs = configStr.Trim().Split(new string[] { "<br/>" }, StringSplitOptions.RemoveEmptyEntries);
            Debug.Log("dataStrs.Length = " + dataStrs.Length);
            if (dataStrs.Length == 0)
            {
                return list;
            }

            for (int i = 0; i < dataStrs.Length; i++)
            {
                string str = dataStrs[i];
                XQADConfig.ADData adData = parseConfigNet(str);

                // Count means no adplatform pair matched a known name.
                if (adData.adMode == XQADConfig.ADMode.Count)
                {
                    continue;
                }
                if (string.IsNullOrEmpty(adData.pid))
                {
                    continue;
                }
                if (adData.disable)
                {
                    continue;
                }
                list.Add(adData);
            }

            for (int i = 0; i < list.Count; i++)
            {
                XQADConfig.ADData adData = list[i];
                Debug.Log(i + "- mode:" + adData.adMode + " percent:" + adData.percent + " pid:" + adData.pid + " key:" + adData.key + " spaceid:" + adData.spaceid + " first:" + adData.first + " enable:" + adData.enable + " failCount:" + adData.failCount + " disable:" + adData.disable);
            }
            return list;
        }

        private XQADConfig.ADData parseConfigNet(string adStr)
        {
            XQADConfig.ADData adData = new XQADConfig.ADData();
            adData.adMode = XQADConfig.ADMode.Count;

            // For example, adplatform=Admob|weight=30|pid=abc gives mode Admob, percent 30 and pid
            // abc.
            string[] kvStrs = adStr.Split('|');
            // A single pair can't form a usable entry, so the Count marker is returned and the
            // caller drops it.
            if (kvStrs.Length < 2)
            {
                return adData;
            }
            for (int i = 0; i < kvStrs.Length; i++)
            {
                string[] kv = kvStrs[i].Split('=');
                // A value that itself contains '=' splits into more parts, so the pair is skipped.
                if (kv.Length != 2)
                {
                    continue;
                }

                switch (kv[0].ToLower())
                {
                    case "adplatform":
                        // Compares lowercased names, so ADMOB and admob both match Admob.
                        for (int j = 0; j < (int)XQADConfig.ADMode.Count; j++)
                        {
                            XQADConfig.ADMode mode = (XQADConfig.ADMode)j;
                            if (kv[1].ToLower().Equals(mode.ToString().ToLower()))
                            {
                                adData.adMode = mode;
                                break;
                            }
                        }
                        break;
                    case "weight":
                        try
                        {
                            adData.percent = Convert.ToInt32(kv[1]);
                        }
                        catch (Exception ex)
                        {
                            Debug.LogError("解析百分比失败 ex = " + ex);
                            // Stops parsing this entry, leaving fields after the bad weight unset.
                            // The entry is still kept if its platform and pid were already read.
                            return adData;
                        }
                        break;
                    case "pid":
                        adData.pid = kv[1];
                        break;
                    case "adkey":
                        adData.key = kv[1];
                        break;
                    case "spaceid":
                        adData.spaceid = kv[1];
                        break;
                    case "first":
                        // Any value other than empty or 0 turns the flag on, for example 1 or yes.
                        if (!(string.IsNullOrEmpty(kv[1]) || kv[1].Equals("0")))
                        {
                            adData.first = true;
                        }
                        break;
                    case "disable":
                        if (!(string.IsNullOrEmpty(kv[1]) || kv[1].Equals("0")))
                        {
                            adData.disable = true;
                        }
                        break;
                }
            }

            return adData;
        }

        private string removeSpace(string strbase)
        {
            strbase = strbase.Replace(" ", string.Empty);
            return strbase;
        }
    }
}

/*
 * Downloads one image on its own throwaway GameObject. startNewDownLoad creates the object and
 * keeps it across scene loads so the coroutine is not cut off. DownLoad then stores the batch, URL
 * and slot index before starting the coroutine, which reports back to the owning XQNativeItemGroup
 * with that slot index and then destroys its own object.
 */
using UnityEngine;
using System.Collections;

namespace XQPlugins
{
    public class XQNativeItem : MonoBehaviour
    {
        private int _Index = 0;
        private string _Url = string.Empty;
        private XQNativeItemGroup m_NativeGroup;
        WWW www;

        public static void startNewDownLoad(XQNativeItemGroup nativeGroup, string url, int index)
        {
            XQNativeItem startObj = new GameObject("XQNativeItem").AddComponent<XQNativeItem>();
            GameObject.DontDestroyOnLoad(startObj.gameObject);
            startObj.DownLoad(nativeGroup, url, index);

        }
        public void DownLoad(XQNativeItemGroup nativeGroup, string url, int index)
        {
            _Index = index;
            _Url = url;
            m_NativeGroup = nativeGroup;

            Debug.Log("开始下载:" + _Url);
            StartCoroutine(download());
        }

        IEnumerator download()
        {

            www = new WWW(_Url);
            // Checks completion once per frame rather than yielding the request itself.
            while (!www.isDone)
            {
                yield return 1;
            }


            if (www.error != null)
            {
                Debug.LogError("Loading error : " + www.url + "\n" + www.error);
                m_NativeGroup.fail_DownTexture2D(_Index);
                GameObject.DestroyObject(this.gameObject);
            }
            else {
                Debug.Log("www.bytes.Length:" + www.bytes.Length);
                // A response under 100 bytes counts as a failed download, the same as a request
                // error.
                if (www.bytes.Length < 100)
                {
                    m_NativeGroup.fail_DownTexture2D(_Index);
                    GameObject.DestroyObject(this.gameObject);
                }
                else
                {
                    m_NativeGroup.done_DownTexture2D(www.texture, _Index);
                    GameObject.DestroyObject(this.gameObject);
                }
            }

        }
    }
}

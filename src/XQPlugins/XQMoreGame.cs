/*
 * Shows or hides a "more games" button based on a URL cached in a static field that every instance
 * shares. When Awake finds no cached URL, it hides the button and requests one. The response
 * callback stores an acceptable URL and calls show, which reveals the button and the image for the
 * configured language. onClick hands the cached URL on to open the more-games page.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using BestHTTP;

namespace XQPlugins
{
	public class XQMoreGame : MonoBehaviour
	{
		/// <summary>
		/// Static, so a URL fetched once lets later instances skip the request in Awake and show
		/// the button at once.
		/// </summary>
		public static string url = null;
        public Button m_ButtonMoreGame;
        public Image m_ImageCN;
        public Image m_ImageEN;

        public static XQMoreGame _instance = null;
		public static XQMoreGame instance
		{
			get{
                return _instance;
			}
		}

		void Awake() {
			_instance = this;

			if (string.IsNullOrEmpty (url)) {
                m_ButtonMoreGame.gameObject.SetActive(false);
                // The button stays hidden unless GetMoreGamesUrlCB accepts a URL.
                XQADNet.instance.GetMoreGamesUrl(GetMoreGamesUrlCB);
			} else {
                if (!m_ButtonMoreGame.gameObject.activeSelf)
                {
                    m_ButtonMoreGame.gameObject.SetActive(true);
                }
                m_ImageCN.gameObject.SetActive(XQPluginsConfig.ConfigLanguage.CN == XQPluginsConfig.nLanguage);
                m_ImageEN.gameObject.SetActive(XQPluginsConfig.ConfigLanguage.EN == XQPluginsConfig.nLanguage);
            }
		}

        private void GetMoreGamesUrlCB(HTTPRequest request, HTTPResponse response)
        {
            // Any state other than Finished is ignored, so the button stays hidden.
            if (request.State == HTTPRequestStates.Finished)
            {
                string str = response.DataAsText;
                GUILog.instance.Log("str = " + str);
                if (string.IsNullOrEmpty(str))
                {
                    return;
                }
                // Responses shorter than five characters, or containing "no_show", leave url
                // unset, so the button stays hidden.
                if (str.Length < 5)
                {
                    return;
                }
                if (str.Contains("no_show"))
                {
                    return;
                }
                url = str;
                show();
            }
            else
            {
            }
        }

        public void onClick() {
			XQPopUpRate.instance.openMoreGame(url);
		}

        public void show()
        {
            // Hides the button if no URL has been accepted yet, so show is safe to call at any
            // time.
            if(string.IsNullOrEmpty(url))
            {
                if (m_ButtonMoreGame.gameObject.activeSelf)
                {
                    m_ButtonMoreGame.gameObject.SetActive(false);
                }
            }
            else {
                if (!m_ButtonMoreGame.gameObject.activeSelf)
                {
                    m_ButtonMoreGame.gameObject.SetActive(true);
                }
                m_ImageCN.gameObject.SetActive(XQPluginsConfig.ConfigLanguage.CN == XQPluginsConfig.nLanguage);
                m_ImageEN.gameObject.SetActive(XQPluginsConfig.ConfigLanguage.EN == XQPluginsConfig.nLanguage);
            }
        }

        public void hide()
        {
            if (m_ButtonMoreGame.gameObject.activeSelf)
            {
                m_ButtonMoreGame.gameObject.SetActive(false);
            }
        }

    }

}

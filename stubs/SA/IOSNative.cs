// Stand-in for Stan's Assets iOS Native runtime parts the game calls (singleton, billing, loaders, screenshot), written from the callers.
using System;
using System.Collections;
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;
        public static T Instance
        {
            get
            {
                if (instance == null) { instance = new GameObject(typeof(T).Name).AddComponent<T>(); DontDestroyOnLoad(instance.gameObject); }
                return instance;
            }
        }
    }
}

namespace SA.IOSNative.StoreKit
{
    public class PaymentManager : SA.Common.Pattern.Singleton<PaymentManager>
    {
        /// <summary>
        /// Only logs here; the plug-in asks StoreKit to restore the user's completed purchases.
        /// </summary>
        public void RestorePurchases() { Debug.Log("PaymentManager.RestorePurchases: nothing to restore"); }
    }
}

namespace SA.Common.Models
{
    public class ScreenshotMaker : MonoBehaviour
    {
        public event Action<Texture2D> OnScreenshotReady;
        public static ScreenshotMaker Create() { return new GameObject("ScreenshotMaker").AddComponent<ScreenshotMaker>(); }
        public void GetScreenshot() { StartCoroutine(Take()); }
        IEnumerator Take()
        {
            yield return new WaitForEndOfFrame();
            // The texture handed on is a new blank one of screen size, not the captured screen
            // pixels the plug-in gives.
            OnScreenshotReady?.Invoke(new Texture2D(Screen.width, Screen.height));
            Destroy(gameObject);
        }
    }

    public class WWWTextureLoader : MonoBehaviour
    {
        public event Action<Texture2D> OnLoad;
        public static WWWTextureLoader Create() { return new GameObject("WWWTextureLoader").AddComponent<WWWTextureLoader>(); }
        public void LoadTexture(string url) { StartCoroutine(Load(url)); }
        IEnumerator Load(string url)
        {
            var www = new WWW(url);
            yield return www;
            if (!string.IsNullOrEmpty(www.error)) Debug.LogWarning("WWWTextureLoader " + url + ": " + www.error);
            OnLoad?.Invoke(string.IsNullOrEmpty(www.error) ? www.texture : null);
            Destroy(gameObject);
        }
    }

    public class PrefabAsyncLoader : MonoBehaviour
    {
        public event Action<GameObject> ObjectLoadedAction;
        public static PrefabAsyncLoader Create() { return new GameObject("PrefabAsyncLoader").AddComponent<PrefabAsyncLoader>(); }
        public void LoadAsync(string path) { StartCoroutine(Load(path)); }
        IEnumerator Load(string path)
        {
            yield return null;
            var prefab = Resources.Load<GameObject>(path);
            if (prefab == null) Debug.LogWarning("PrefabAsyncLoader: no prefab at " + path);
            ObjectLoadedAction?.Invoke(prefab == null ? null : Instantiate(prefab));
            Destroy(gameObject);
        }
    }
}

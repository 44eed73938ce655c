/*
 * Static helpers that each create a loader object, attach the caller's callback to its completion
 * event, and only then start the load, so the callback is in place to receive the result.
 */
using UnityEngine;
using SA.Common.Models;
using System;

namespace SA.Common.Util {

    public static class Loader  {


        public static void LoadWebTexture(string url, Action<Texture2D> callback) {
            var loader = WWWTextureLoader.Create();
            loader.OnLoad += callback;

            loader.LoadTexture(url);
        }

        public static void LoadPrefab(string localPath, Action<GameObject> callback) {
            var loader = PrefabAsyncLoader.Create();
            loader.ObjectLoadedAction += callback;

            loader.LoadAsync(localPath);
        }

    }
}

// Stand-in for Unity's WWW: file:// URLs are read at once, others are a real HTTP GET (HttpClient) that the next frame's start waits for; a coroutine yields on it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AssetBundle : Object { }

    public class WWW : IPending
    {
        static HttpClient client { get { return new HttpClient(); } } // per request: the proxy in force at the time
        static readonly List<Task> inFlight = new List<Task>();
        readonly Task<(byte[] data, string error)> task;
        static WWW() { Engine.StartFrame += () => { Task[] t; lock (inFlight) { t = inFlight.ToArray(); inFlight.Clear(); } Task.WaitAll(t); }; }
        public WWW(string url)
        {
            this.url = url;
            task = url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? Task.FromResult(ReadFile(url)) : Get(url);
            lock (inFlight) inFlight.Add(task);
        }
        /// <summary>
        /// Version ignored, nothing cached: unlike Unity, which keeps bundles in a local cache by
        /// version, each call here makes a new request.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        static (byte[], string) ReadFile(string url)
        {
            var path = url.Substring(5);
            while (path.StartsWith("//")) path = path.Substring(1);
            if (path.Length > 2 && path[2] == ':') path = path.Substring(1);
            try { return (File.ReadAllBytes(Uri.UnescapeDataString(path)), null); }
            catch (Exception e) { return (new byte[0], "Couldn't open file " + path + ": " + e.Message); }
        }
        static async Task<(byte[], string)> Get(string url)
        {
            try
            {
                using (var r = await client.GetAsync(url).ConfigureAwait(false))
                {
                    var data = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    return r.IsSuccessStatusCode ? (data, null) : (data, (int)r.StatusCode + " " + r.ReasonPhrase);
                }
            }
            catch (Exception e) { return (new byte[0], e.GetBaseException().Message); }
        }

        bool IPending.Pending { get { return !isDone; } }
        public string url { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }
        public string error { get { return isDone ? task.Result.error : null; } }
        public byte[] bytes { get { return isDone ? task.Result.data : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        /// <summary>
        /// Unlike Unity, which builds the bundle from the downloaded data, any finished error-free
        /// request gives an empty bundle named by the URL.
        /// </summary>
        public AssetBundle assetBundle { get { return isDone && error == null ? new AssetBundle { name = url } : null; } }
    }
}

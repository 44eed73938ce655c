// Stand-in for BestHTTP (a web client, not rebuilt): requests go to HttpClient (which honours http_proxy), callbacks come back on the main thread at the start of the next frame, which waits for them.
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public enum HTTPMethods { Get }
    public enum HTTPRequestStates { Initial, Processing, Finished, Error, TimedOut }
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPResponse
    {
        public string DataAsText { get; internal set; }
    }

    public class HTTPRequest
    {
        // A client per request, so the proxy in force at the time (HttpClient.DefaultProxy) is used.
        static HttpClient client { get { return new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan }; } }
        static readonly ConcurrentQueue<(int, Action)> done = new ConcurrentQueue<(int, Action)>();
        static readonly List<Task> inFlight = new List<Task>();
        static int generation;
        readonly Uri uri;

        static HTTPRequest()
        {
            // Blocks the frame until every request sent so far has finished, then runs their
            // callbacks; BestHTTP never waits and delivers each callback in a later update, once
            // its response arrives.
            Engine.StartFrame += () => { Task[] t; lock (inFlight) { t = inFlight.ToArray(); inFlight.Clear(); } Task.WaitAll(t); while (done.TryDequeue(out var d)) if (d.Item1 == generation) d.Item2(); };
            Engine.OnReset += () => { generation++; done.Clear(); };
        }

        public HTTPRequest(Uri uri, HTTPMethods method) { this.uri = uri; }
        /// <summary>
        /// Stored but ignored here, since this stub has no response cache for it to bypass, unlike
        /// BestHTTP.
        /// </summary>
        public bool DisableCache { get; set; }
        public bool IsKeepAlive { get; set; } = true;
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);
        public OnRequestFinishedDelegate Callback { get; set; }
        public HTTPRequestStates State { get; private set; }

        public void Send() { lock (inFlight) inFlight.Add(Run()); }

        async Task Run()
        {
            int g = generation;
            State = HTTPRequestStates.Processing;
            HTTPResponse response = null;
            var state = HTTPRequestStates.Finished;
            string error = null;
            try
            {
                var msg = new HttpRequestMessage(HttpMethod.Get, uri);
                msg.Headers.ConnectionClose = !IsKeepAlive;
                using (var cts = new CancellationTokenSource(Timeout))
                using (var r = await client.SendAsync(msg, cts.Token).ConfigureAwait(false))
                    response = new HTTPResponse { DataAsText = await r.Content.ReadAsStringAsync(cts.Token).ConfigureAwait(false) };
            }
            catch (OperationCanceledException) { state = HTTPRequestStates.TimedOut; }
            catch (Exception e) { state = HTTPRequestStates.Error; error = e.Message; }
            done.Enqueue((g, () =>
            {
                if (error != null) Debug.Log("HTTPRequest " + uri + ": " + error);
                State = state;
                Callback?.Invoke(this, response);
            }));
        }
    }
}

/*
 * Checks the ad configuration chain end to end. A separate config server process is started and
 * HttpClient traffic is routed to it through a proxy. The game is then started and stepped a few
 * frames, and the assertions read the cache files and the calls recorded on Android.Activity. A
 * Server built with run false points the proxy at a port nothing listens on, so every HTTP fetch
 * fails. The parser and weighting tests feed config text straight to XQADParser, without any
 * server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using XQPlugins;
using Xunit;

public class AdConfigTests
{
    /// <summary>The AdConfigServer program on a free port (data: its own folder, or the one given), with HttpClient's proxy pointed at it; stopped on Dispose.</summary>
    sealed class Server : IDisposable
    {
        /// <summary>
        /// Null when run is false, which Dispose checks before killing.
        /// </summary>
        readonly Process process;
        /// <summary>
        /// The field initialiser runs before the constructor body replaces the default proxy, so
        /// this holds the previous one for Dispose to put back.
        /// </summary>
        readonly IWebProxy saved = HttpClient.DefaultProxy;
        public Server(string data = null, bool run = true)
        {
            // Binding to port 0 makes the OS choose a free port; the listener is stopped at once
            // so the server process can bind that port itself.
            var l = new TcpListener(IPAddress.Loopback, 0); l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            // The WWW stub makes a new HttpClient for each request, so every game download made
            // from here on uses this proxy.
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
            // With run false nothing listens on the port, so each proxied request fails as if
            // there were no server at all.
            if (!run) return;
            // The port is passed to the server on its command line.
            var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "AdConfigServer.dll") + "\" " + port) { RedirectStandardOutput = true };
            if (data != null) info.Environment["ADCONFIG_DATA"] = data;
            process = Process.Start(info);
            // Blocks until the server writes its first line of output, taken as the sign that it
            // is ready before any request is made.
            process.StandardOutput.ReadLine();
        }
        /// <summary>
        /// WaitForExit after Kill makes sure the process is gone before the next test starts; the
        /// proxy is restored whether or not a process ran.
        /// </summary>
        public void Dispose() { if (process != null) { process.Kill(); process.WaitForExit(); } HttpClient.DefaultProxy = saved; }
    }

    /// <summary>
    /// Matches a recorded call by method name and by each argument in order with Equals, so the int
    /// 1 and the string "1" differ and the argument counts must match; no args means a call with
    /// none.
    /// </summary>
    static bool Called(string method, params object[] args) { return Android.Activity.Calls.Any(c => c.Method == method && c.Args.SequenceEqual(args)); }
    /// <summary>
    /// One cached config per ad type, e.g. ADConfig/Insert.bytes under the persistent data path.
    /// </summary>
    static string Cache(string type) { return Path.Combine(Application.persistentDataPath, "ADConfig", type + ".bytes"); }

    [Fact]
    public void ConfigsAreFetchedParsedCachedAndManagersDriveTheDevice()
    {
        using (new Server())
        {
            Play.Start(); // the ad policy starts the insert and video managers
            XQBannerManager.instance.initAD();
            XQNative.instance.initAD();
            // Three frames are enough for the fetches, because the WWW stub makes each frame's
            // start wait for every request begun before it.
            Play.Do("frames 3");
            // The cache holds the server's reply unchanged, so the Insert file must match the
            // served insert.txt.
            Assert.Equal(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "insert.txt")), File.ReadAllText(Cache("Insert")));
            Assert.True(new[] { "Banner", "Vedio", "Native" }.All(t => File.Exists(Cache(t))));
            // The first argument is the platform code; the weighting test below shows GDT as 1,
            // Inmobi as 2 and Admob as 3.
            Assert.True(Called("AD_initBanner", 1, "1000000000", "0", "1000000000") && Called("AD_requestInsert", 1) && Called("AD_haveVedioUnLock", 1) && Called("AD_requestNative", 1));
            XQBannerManager.instance.showAD();
            XQInsertManager.instance.showAD();
            XQVedioManager.instance.playADOfUnLock(3);
            Play.Do("frames 2");
            Assert.True(Called("AD_showBanner", 1) && Called("AD_showInsert", 1) && Called("UM_OnEvent", "GDT_Insert_close"));
            Assert.Equal(GameSave.LevelState.UnLock, GameSave.instance.GetLevelData(CarType.CAR_C, 3).nLevelState);
        }
    }

    [Fact]
    public void NativeImagesAreDownloadedShownOnTheBillboardsAndATapIsReported()
    {
        using (new Server())
        {
            Play.Start();
            Play.Do("scene Example", "frames 5");
            var view = Play.At("AD3DViewGroup/AD3DView0").GetComponent<MeshRenderer>();
            Assert.True(view.enabled);
            // The billboard's texture carries the served image's width of 16 pixels.
            Assert.Equal(16, view.material.mainTexture.width);
            // A touch at 960,540 and its lift make a tap in the middle of the screen, reported as
            // a click on native ad 0.
            Play.Do("touch 0 960 540", "lift 0", "frames 1");
            Assert.True(Called("AD_clickNative", 1, 0) && Called("UM_OnEvent", "GDT_Native_click"));
        }
    }

    [Fact]
    public void MoreGamesButtonShowsTheServerLinkAndOpensIt()
    {
        using (new Server())
        {
            Play.Start();
            Play.Do("scene Example", "frames 2");
            // Only the Chinese-labelled child of the button is there; the English one is absent.
            Assert.Null(Host.Find("XQMoreGame/MoreGame/EN"));
            Play.At("XQMoreGame/MoreGame/CN");
            Play.Do("tap XQMoreGame/MoreGame");
            Assert.True(Called("Other_openMoreGame", "http://moregames.example/"));
        }
    }

    [Fact]
    public void TestScreensDriveThePluginsAndWarningsFadeOldestFirst()
    {
        // No server runs, so these screens are driven with no fetched config at all.
        using (new Server(run: false))
        {
            Play.Start();
            Play.Do("scene Example", "frames 2", "gui Banner 初始化", "frames 1", "gui Banner 展示", "gui 隐藏", "gui Insert 初始化", "gui Vedio 初始化", "gui MoreGames");
            Assert.True(Called("AD_initBanner", 1, "1000000000", "0", "1000000000") && Called("AD_showBanner", 1) && Called("AD_hideBanner", 1));
            // Without a config, the insert and video are initialised with no arguments and the
            // more-games link is the built-in one.
            Assert.True(Called("AD_initInsert") && Called("AD_initVedio") && Called("Other_openMoreGame", "www.baidu.com"));
            Play.Do("gui Insert 请求", "gui Insert 展示", "gui Vedio 展示Reilve", "gui Vedio 展示Unlock", "gui 打开分享面板", "frames 1");
            Assert.True(Called("AD_requestInsert", 1) && Called("AD_showInsert", 1) && Called("AD_playVedioRelive", 1) && Called("AD_playVedioUnLock", 1) && Called("UM_share", 1, "屋顶飞跃 - 飞跃最难以逾越的极限距离"));
            // With no config fetched, the more-games button is not present.
            Assert.Null(Host.Find("XQMoreGame/MoreGame"));
            XQWarnning.instance.Warn("a");
            XQWarnning.instance.Warn("b");
            // Two warnings given together stack into one label, oldest first.
            Play.Do("frames 1");
            Assert.Contains("a\nb\n", GUI.Labels);
            // After two seconds the oldest warning is gone and only b is left; after two more the
            // label is empty.
            Play.Do("wait 2");
            Assert.Contains("b\n", GUI.Labels);
            Play.Do("wait 2");
            Assert.Contains("", GUI.Labels);
        }
    }

    [Fact]
    public void ParserReadsRecordsAndDropsUnusableOnes()
    {
        // Records are split on <br/>, and keys match whatever their case, with a leading space
        // tolerated. Of the eight pieces only admob, the first GDT and Inmobi survive. The empty
        // piece, Baidu, Youmi with an empty pid, Oneway with disable=1 and the trailing GDT with
        // no pid are all dropped.
        var list = new XQADParser().startParseConfigNet(" ADPLATFORM=admob|Weight=30|PID=p|adkey=k=x|spaceid=s|first=1<br/><br/>adplatform=GDT|pid=g|weight=x|spaceid=lost<br/>"
            + "adplatform=Baidu|pid=b<br/>adplatform=Youmi|pid=<br/>adplatform=Oneway|pid=o|disable=1<br/>adplatform=Inmobi|pid=i|disable=0|first=0<br/>adplatform=GDT ");
        Assert.Equal(new[] { XQADConfig.ADMode.Admob, XQADConfig.ADMode.GDT, XQADConfig.ADMode.Inmobi }, list.Select(d => d.adMode));
        // weight=30 becomes percent 30; adkey=k=x holds a second '=' and gives an empty key;
        // first=1 sets first.
        Assert.True(list[0].percent == 30 && list[0].pid == "p" && list[0].key == "" && list[0].spaceid == "s" && list[0].first);
        // A weight that is not a number gives percent 0, and this record's spaceid comes out null.
        Assert.True(list[1].pid == "g" && list[1].percent == 0 && list[1].spaceid == null);
        Assert.False(list[2].first);
    }

    [Fact]
    public void EmptyReplyOrNoServerFallsBackToTheCacheThenToResources()
    {
        Play.Start(); // the ad policy starts the insert and video managers
        // The server serves from an empty folder, so it has no config to reply with.
        using (new Server(Directory.CreateTempSubdirectory().FullName))
        {
            XQBannerManager.instance.initAD();
            XQNative.instance.initAD();
            Play.Do("frames 3");
            // With an empty reply the managers fall back to the built-in defaults, GDT with id
            // 1000000000, and nothing is written to the cache.
            Assert.True(Called("AD_initInsert", 1, "1000000000", "0", "1000000000") && Called("AD_initBanner", 1, "1000000000", "0", "1000000000"));
            Assert.True(Called("AD_haveVedioUnLock", 1) && Called("AD_requestNative", 1));
            Assert.False(File.Exists(Cache("Insert")));
        }
        Directory.CreateDirectory(Path.GetDirectoryName(Cache("Insert")));
        // A cached Admob record; with no server the next fetch fails and this file is used
        // instead.
        File.WriteAllText(Cache("Insert"), "adplatform=Admob|weight=1|pid=cached");
        using (new Server(run: false))
        {
            Play.Restart();
            XQInsertManager.instance.initAD();
            Play.Do("frames 2");
            // Admob is platform 3 and the cached pid is passed; the record sets no key or space
            // id, so those arrive as "" and null.
            Assert.True(Called("AD_initInsert", 3, "cached", "", null));
            File.Delete(Cache("Insert"));
            Play.Restart();
            XQInsertManager.instance.initAD();
            Play.Do("frames 2");
            // With neither a server nor a cache the defaults apply again, and the failed fetch
            // writes no cache file.
            Assert.True(Called("AD_initInsert", 1, "1000000000", "0", "1000000000") && !File.Exists(Cache("Insert")));
        }
    }

    [Fact]
    public void NetworkIsPickedFirstThenByWeightAndDroppedAfterFiveFailures()
    {
        Play.Start();
        var banner = XQBannerManager.instance;
        // Admob has weight 0 but first=1, so it is chosen ahead of the GDT record that holds all
        // the weight.
        banner.m_adArray = new XQADParser().startParseConfigNet("adplatform=GDT|weight=100|pid=1<br/>adplatform=Admob|weight=0|pid=3|first=1<br/>adplatform=Inmobi|weight=0|pid=2");
        banner.confirmAD();
        // Four failed receives keep the same network.
        for (int i = 0; i < 4; i++) banner.callback_receivefail();
        Assert.True(Called("AD_initBanner", 3, "3", "", null) && !Called("AD_deleteBanner", 3));
        // The fifth failure drops Admob and picks again by weight: GDT with 100 wins, and Inmobi
        // with 0 is not tried.
        banner.callback_receivefail();
        Assert.True(Called("AD_deleteBanner", 3) && Called("AD_initBanner", 1, "1", "", null) && !Called("AD_initBanner", 2, "2", "", null));

        var data = Directory.CreateTempSubdirectory().FullName;
        // A single GDT video record with weight 0, served as the video config.
        File.WriteAllText(Path.Combine(data, "vedio.txt"), "adplatform=GDT|weight=0|pid=1");
        using (new Server(data))
        {
            Play.Restart();
            Play.Do("frames 3");
            Assert.True(Called("AD_haveVedioUnLock", 1));
            XQVedioManager.instance.playADOfUnLock(3); // a ready video that weighs zero is not played
            Play.Do("frames 2");
            Assert.False(Called("AD_playVedioUnLock", 1));
            // No video played, so level 3 of CAR_C stays locked.
            Assert.Equal(GameSave.LevelState.Lock, GameSave.instance.GetLevelData(CarType.CAR_C, 3).nLevelState);
        }
    }
}

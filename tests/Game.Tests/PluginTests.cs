/*
 * Checks the game's plugin layer against a recorded Android activity, which logs each call the
 * game makes to the device with its method name and arguments. Android.Activity.Paid decides
 * whether billing succeeds. Each test starts a fresh install with Play.Start, drives time and
 * input through Play.Do, then counts recorded calls or reads GameSave, XQSystem and other
 * singletons. Some tests call Play.Restart to show that purchases and the rated state are kept in
 * the data folder.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using XQPlugins;
using static XQPlugins.PayManager;
using State = GameStateManager.GameState;

public class PluginTests
{
    /// <summary>
    /// Args returns the argument array of each recorded activity call whose method name matches
    /// exactly, in call order; N counts them, so a method never called gives 0.
    /// </summary>
    static object[][] Args(string method) { return Android.Activity.Calls.Where(c => c.Method == method).Select(c => c.Args).ToArray(); }
    static int N(string method) { return Args(method).Length; }

    [Fact]
    public void PolicyStartsAdsAndTimerShowsInterstitialInMenuEveryMinuteAndBeforeQuit()
    {
        Play.Start();
        Assert.Equal(1, N("UM_Init"));
        XQHandle.startAD = true;
        // The 1.6 second wait passes boot to the splash, so the tap reaches MainScene; with
        // startAD already true, the menu shows its first interstitial within the next second.
        Play.Do("wait 1.6", "tap UI Root/Splash", "wait 1");
        Assert.Equal("MainScene", Application.loadedLevelName);
        Assert.Equal(XQSystem.ADPolicy.GG1, XQSystem.instance.Policy);
        Assert.Equal(1, N("AD_showInsert"));
        Assert.False(XQHandle.isPlayAD);
        // 58 more seconds bring no second ad and 2 more bring it, so in the menu the interstitial
        // repeats about every 60 seconds.
        Play.Do("wait 58");
        Assert.Equal(1, N("AD_showInsert"));
        Play.Do("wait 2");
        Assert.Equal(2, N("AD_showInsert"));
        // Back in the NGUIMain state shows one more interstitial, then asks both the device and
        // the engine to quit.
        Singleton<GameStateManager>.instance.gameState = State.NGUIMain;
        Play.Do("back");
        Assert.Equal(3, N("AD_showInsert"));
        Assert.Equal(1, N("Sys_QuitAPP"));
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void AdTimerWaitsForStartShowsOnlyOnAllowedStatesAndNotAfterRemoveAds()
    {
        Play.Start();
        // Before startAD, the pause state gets no ad; after startAD the GamePlaying state gets
        // none, and removeAds also blocks the pause state.
        Play.Do("wait 1.6");
        var state = Singleton<GameStateManager>.instance;
        state.gameState = State.GamePause;
        Play.Do("wait 2");
        Assert.Equal(0, N("AD_showInsert"));
        XQHandle.startAD = true;
        state.gameState = State.GamePlaying;
        Play.Do("wait 2");
        Assert.Equal(0, N("AD_showInsert"));
        GameSave.instance.removeAds = true;
        state.gameState = State.GamePause;
        Play.Do("wait 2");
        Assert.Equal(0, N("AD_showInsert"));
        // Clearing removeAds while paused shows an ad within two frames, with no further wait.
        GameSave.instance.removeAds = false;
        Play.Do("frames 2");
        Assert.Equal(1, N("AD_showInsert"));
        GameSave.instance.removeAds = true;
        XQSystem.instance.sysQuit(); // no ad to close before quitting
        Assert.Equal(1, N("AD_showInsert"));
        Assert.False(XQHandle.isPlayAD);
    }

    [Fact]
    public void PolicyParsingAndVideoFailsBeforeAdsAreStarted()
    {
        Play.Start();
        // setPolicy reads "0" as GG0, but "GG1" gives NUM rather than GG1.
        XQSystem.instance.setPolicy("0");
        Assert.Equal(XQSystem.ADPolicy.GG0, XQSystem.instance.Policy);
        XQSystem.instance.setPolicy("GG1");
        Assert.Equal(XQSystem.ADPolicy.NUM, XQSystem.instance.Policy);
        // Before the first frame neither ad kind is initialised, so haveAD is false and playAD
        // calls the failure callback at once without asking the device.
        Assert.Equal(0, N("AD_initInsert") + N("AD_initVedio"));
        Assert.False(XQVedio.instance.haveAD());
        bool failed = false;
        XQVedio.instance.playAD(null, () => failed = true, XQVedio.videoType.unlockLevel);
        Assert.True(failed);
        Assert.False(XQHandle.isPlayAD);
        Assert.Equal(0, N("AD_playVedio"));
        // One frame sets policy GG1, initialises both ad kinds with no arguments and creates the
        // XQPlayAD object.
        Play.Do("frames 1");
        Assert.Equal(XQSystem.ADPolicy.GG1, XQSystem.instance.Policy);
        Assert.Single(Args("AD_initInsert"), a => a.Length == 0);
        Assert.Single(Args("AD_initVedio"), a => a.Length == 0);
        Assert.NotNull(GameObject.Find("XQPlayAD"));
    }

    [Fact]
    public void RewardedVideoIsAvailablePlaysAndCallsSuccess()
    {
        Play.Start();
        Play.Do("wait 1.6");
        var music = MusicControl.instance.GetComponent<AudioSource>();
        Assert.True(XQVedio.instance.haveAD());
        bool done = false;
        // After the splash wait a video is available; playAD for Relive sends 1 to the device,
        // sets isPlayAD and stops the music, and on the next frame success is called and the music
        // resumes.
        XQVedio.instance.playAD(() => done = true, null, XQVedio.videoType.Relive);
        Assert.Equal(1, Args("AD_playVedio").Single()[0]);
        Assert.True(XQHandle.isPlayAD);
        Assert.False(music.isPlaying);
        Play.Do("frames 1");
        Assert.True(done);
        Assert.False(XQHandle.isPlayAD);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void BuyAsksBillingUnpaidGrantsNothingPaidGrantsItsItem()
    {
        Play.Start();
        // RewindTime asks billing with store index 2; while Paid is false, the next frame grants
        // nothing.
        PayManager.instance.OnPay(PayType.RewindTime);
        Play.Do("frames 1");
        Assert.Equal(2, Args("Pay_payGold").Single()[0]);
        Assert.False(GameSave.instance.rewindTime);
        // With Paid set, the same purchase sets rewindTime, and a restart reads it back from the
        // save.
        Android.Activity.Paid = true;
        PayManager.instance.OnPay(PayType.RewindTime);
        Play.Do("frames 1");
        Assert.True(GameSave.instance.rewindTime);
        Play.Restart();
        Assert.True(GameSave.instance.rewindTime);
    }

    [Fact]
    public void EveryPayTypeMapsToItsStoreIndexAndEachPaidIndexGrantsThatItem()
    {
        Play.Start();
        Android.Activity.Paid = true;
        // Enum.GetValues yields PayType in value order, so the expected list pairs the nth value
        // with the nth store index.
        foreach (PayType type in Enum.GetValues(typeof(PayType))) PayManager.instance.OnPay(type);
        Assert.Equal(new object[] { 2, 3, 1, 0 }, Args("Pay_payGold").Select(a => a[0]));
        Play.Do("frames 1");
        // All four grants arrive on the next frame; buying removeAds also turns enableAD off, and
        // none of them sets SkinOwned.
        Assert.True(GameSave.instance.rewindTime && GameSave.instance.IsUnlockAllLevels() && GameSave.instance.removeAds && GameSave.instance.ScoreDouble);
        Assert.False(XQADSave.instance.enableAD);
        Assert.False(GameSave.instance.SkinOwned);
    }

    [Fact]
    public void AnalyticsLogsPurchases()
    {
        Play.Start();
        Android.Activity.Paid = true;
        // A paid doubled purchase logs exactly one UM_gamePay call and one UM_gameBuy call, the
        // latter carrying the enum name.
        PayManager.instance.OnPay(PayType.doubled);
        Play.Do("frames 1");
        Assert.Equal(new object[] { 1.99f, 1, 1 }, Args("UM_gamePay").Single());
        Assert.Equal(new object[] { "doubled", 1, 1 }, Args("UM_gameBuy").Single());
    }

    [Fact]
    public void ShareRatePopUpToastAddressEmailAndMoreGamesGoThroughTheDevice()
    {
        Play.Start();
        // Output captures standard output so that the line printed by the address callback can be
        // checked.
        string log = Play.Output(() =>
        {
            // openShare with 3 leads to three UM_initSocial calls; by the end, level 3 of CAR_C is
            // UnLock and the app counts as rated.
            XQUMengSocial.instance.openShare("", 3);
            Android.Activity.UnitySendMessage("XQPopUpRate", "Rated", "5");
            XQPopUpRate.instance.showToast("hi");
            XQPopUpRate.instance.openMoreGame("http://more.example");
            XQDeviceInfo.instance.getAddress();
            XQDeviceInfo.instance.openEmail("a@b.example");
            Play.Do("frames 1");
        });
        Assert.Equal(3, N("UM_initSocial"));
        Assert.Equal(GameSave.LevelState.UnLock, GameSave.instance.GetLevelData(CarType.CAR_C, 3).nLevelState);
        Assert.True(XQPopUpRate.instance.isRated());
        Assert.Equal("hi", Args("Other_showToast").Single()[0]);
        Assert.Equal("http://more.example", Args("Other_openMoreGame").Single()[0]);
        Assert.Equal("a@b.example", Args("Info_openEmail").Single()[0]);
        Assert.Contains("callback_AddressInfo = CN|Beijing|Beijing - end", log);
    }

    [Fact]
    public void RatingCountsOnlyForTheSavedVersion()
    {
        Play.Start();
        // A rated flag saved under another version counts as not rated, so openRate sends nAppleID
        // to the device.
        XQOtherSave.instance.rated = true;
        XQOtherSave.instance.version = "1.0";
        Assert.False(XQPopUpRate.instance.isRated());
        XQPopUpRate.instance.openRate();
        Assert.Equal(XQPluginsConfig.nAppleID, Args("Other_openRate").Single()[0]);
        // Rated saves the current nVersion, which survives a restart; after the restart the call
        // log starts empty and openRate adds nothing to it.
        XQPopUpRate.instance.Rated("5");
        Play.Restart();
        Assert.True(XQPopUpRate.instance.isRated());
        Assert.Equal(XQPluginsConfig.nVersion, XQOtherSave.instance.version);
        XQPopUpRate.instance.openRate();
        Assert.Equal(0, N("Other_openRate"));
    }
}

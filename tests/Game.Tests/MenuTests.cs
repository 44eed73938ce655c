/*
 * Drives the main menu scene: the splash, the car preview camera and arrows, the paged level grid
 * and its lock states, settings that persist, paint skins, the shop, the unlock dialog, share,
 * rank, mode and quit, and the back key. Each test calls Play.Start and then Menu. Saved data a
 * test needs is set before Menu, and Play.Restart followed by Menu checks that it persisted.
 * Android.Activity records native calls: Called gives a call's position in that list, which lets
 * tests assert both whether a call happened and in what order.
 */
using System.Linq;
using UnityEngine;
using XQPlugins;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Path prefixes for the main, level, setting and paint layers under UI Root.
    /// </summary>
    const string M = "UI Root/MainLayer/", L = "UI Root/LevelLayer/", S = "UI Root/SettingLayer/", P = "UI Root/PaintLayer/";
    /// <summary>
    /// Cell is the first page of the level grid. Shop is the shop grid, whose pages hold the items.
    /// </summary>
    const string Cell = L + "ScrollView/Grid/0-page/", Shop = "UI Root/ShopLayer/ScrollView/Grid/";

    /// <summary>From boot (plug-ins up, as the boot scene's XQPluginsInit does) through the splash to the menu.</summary>
    static void Menu()
    {
        var system = XQSystem.instance;
        // The splash is tapped after 1.6 s, and two frames later the menu scene is loaded.
        Play.Do("wait 1.6", "tap UI Root/Splash", "frames 2");
        Assert.Equal("MainScene", Application.loadedLevelName);
    }

    static string Sprite(string path) { return Play.At(path).GetComponent<UISprite>().spriteName; }
    static bool Clickable(string path) { return Play.At(path).GetComponent<BoxCollider>().enabled; }
    static GameStateManager.GameState State { get { return GameStateManager.instance.gameState; } }
    /// <summary>
    /// FindIndex returns -1 when the method was never called. Otherwise it returns the position of
    /// the first call, so comparing two results checks their order.
    /// </summary>
    static int Called(string method) { return Android.Activity.Calls.FindIndex(c => c.Method == method); }

    [Fact]
    public void ArrowsStepTheCarAndThePreviewCameraTurnsByItselfBySwipeAndZoomsByPinch()
    {
        Play.Start();
        Menu();
        var cam = ChooseCarCamera.instance;
        float x = cam.x;
        Play.Do("wait 1");
        // Left alone, the preview camera turns -30 degrees in one second. DeltaAngle keeps the
        // check correct when the angle wraps past 0 or 360.
        Assert.Equal(-30f, Mathf.DeltaAngle(x, cam.x), 1);
        Play.Do("touch 0 500 500", "move 0 600 500", "lift 0", "frames 1");
        // A swipe switches the camera to HADE mode, where it stops turning by itself. After that a
        // pinch changes only the distance, to 10, and not the angle.
        Assert.Equal(ChooseCarCamera.ChoiseCarCameraMode.HADE, cam._ChoiseCarCameraMode);
        x = cam.x;
        Play.Do("wait 1", "touch 0 400 500", "touch 1 600 500", "move 1 900 500", "lift 0", "lift 1");
        Assert.Equal(x, cam.x);
        Assert.Equal(10f, cam.distance, 1);
        // The Right arrow selects car1, puts the camera back into AUTO and shows car1's title. Buy
        // does not appear, so the car is owned.
        Play.Do("tap " + M + "Right");
        Assert.Equal(CarType.car1, GameSave.instance.currentCar);
        Assert.Equal(ChooseCarCamera.ChoiseCarCameraMode.AUTO, cam._ChoiseCarCameraMode);
        Assert.Equal("maincar1title", Sprite(M + "CarName"));
        Assert.Null(Host.Find(M + "Buy"));
    }

    [Fact]
    public void MissionShowsTwoPagesOfLevelCellsAndAnUnlockedCellLoadsItsLevel()
    {
        Play.Start();
        // Level 0 is marked passed in 40 s. With the 30 s and 45 s star limits that earns two
        // stars, so Star2 is on and Star3 is off.
        GameSave.instance.SetLevelPass(0, 40);
        Menu();
        Play.Do("tap " + M + "Mission");
        Assert.Equal(GameStateManager.GameState.NGUILevel, State);
        // While the level layer is open, the main buttons and EasyTouch are disabled.
        Assert.False(Clickable(M + "Paint"));
        Assert.False(Play.At("UI Root").GetComponent<EasyTouch>().enable);
        Assert.Equal("00:00:40", Play.At(Cell + "00-AButton/Time").GetComponent<UILabel>().text);
        Assert.True(Play.At(Cell + "00-AButton/Score").GetComponent<UILabel>().enabled);
        Assert.Equal(new[] { "StarOn", "StarOff" }, new[] { Sprite(Cell + "00-AButton/Star2"), Sprite(Cell + "00-AButton/Star3") });
        // Cell 1 is unlocked and cell 2 is locked behind a video.
        Assert.Equal("unlockbg", Sprite(Cell + "01-AButton"));
        Assert.Equal("videoLock", Sprite(Cell + "02-AButton"));
        // Cell names use zero-based indices, so cell 19 on the second page shows 20.
        Assert.Equal("20", Play.At(L + "ScrollView/Grid/1-page/19-AButton/Num").GetComponent<UILabel>().text);
        Play.Do("tap " + L + "Next", "wait 1");
        // Next scrolls the grid by one 1920-wide page. On the last page only Pre remains.
        Assert.Equal(-1920f, Play.At(L + "ScrollView").transform.localPosition.x, 0);
        Assert.NotNull(Host.Find(L + "Pre"));
        Assert.Null(Host.Find(L + "Next"));
        Play.Do("tap " + L + "Pre", "wait 1", "tap " + L + "Return");
        Assert.Null(Host.Find("UI Root/LevelLayer"));
        Assert.True(Clickable(M + "Paint"));
        Assert.Equal(GameStateManager.GameState.NGUIMain, State);
        // An unlocked cell goes through LoadingScene with Level set to 1, and Level02 is loaded
        // five frames later.
        Play.Do("tap " + M + "Mission", "tap " + Cell + "01-AButton");
        Assert.Equal("LoadingScene", Application.loadedLevelName);
        Assert.Equal(1, GameConfig.Level);
        Play.Do("frames 5");
        Assert.Equal("Level02", Application.loadedLevelName);
    }

    [Fact]
    public void SettingsAreSavedAndShownAgainNextRun()
    {
        Play.Start();
        Menu();
        Play.Do("tap " + M + "Setting");
        Assert.Equal(GameStateManager.GameState.NGUISetting, State);
        // Each tap flips one saved preference: sound to 0, and Quality, controlMode and
        // controlDirection to 1.
        Play.Do("tap " + S + "Sound", "tap " + S + "Quality", "tap " + S + "Tilt", "tap " + S + "Right");
        Assert.False(MusicControl.instance.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(new[] { 0, 1, 1, 1 }, new[] { "sound", "Quality", "controlMode", "controlDirection" }.Select(k => PlayerPrefs.GetInt(k)));
        Play.Do("tap " + S + "Sound");
        Assert.True(MusicControl.instance.GetComponent<AudioSource>().isPlaying);
        // Sound is tapped a third time, so it ends off, which is the value the next run must show.
        Play.Do("tap " + S + "Sound", "tap " + S + "Close");
        Assert.Null(Host.Find("UI Root/SettingLayer"));
        Assert.True(Clickable(M + "Mission"));
        // Restart keeps PlayerPrefs, so the setting layer's sprites and toggles must show the
        // saved choices.
        Play.Restart();
        Menu();
        Play.Do("tap " + M + "Setting");
        Assert.False(MusicControl.instance.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(new[] { "SoundOff", "Quality_Min-cn" }, new[] { Sprite(S + "Sound"), Sprite(S + "Quality") });
        Assert.True(Play.At(S + "Tilt").GetComponent<ButtonControlMode>().isOn);
        Assert.False(Play.At(S + "Wheel").GetComponent<ButtonControlMode>().isOn);
        Assert.True(Play.At(S + "Right/on").GetComponent<UISprite>().enabled);
        Assert.False(Play.At(S + "Left/on").GetComponent<UISprite>().enabled);
    }

    [Fact]
    public void PaintPutsAnOwnedSkinOnThePreviewCarAndKeepsIt()
    {
        Play.Start();
        // The skin is owned before the menu loads, so Skin2 has no lock.
        GameSave.instance.SkinOwned = true;
        Menu();
        Play.Do("tap " + M + "Paint");
        Assert.Equal(GameStateManager.GameState.NGUIPaint, State);
        Assert.Null(Host.Find("UI Root/MainLayer"));
        Assert.Null(Host.Find(P + "Skin2/Lock"));
        Assert.Equal("car1skin2", Sprite(P + "Skin2"));
        Play.Do("tap " + P + "Skin2");
        // Tapping an owned skin puts its material on the preview mesh immediately. After a Restart
        // the preview still uses it.
        Assert.Equal("car1skin2", ChooseCar3D.instance.GetCurMesh().sharedMaterial.name);
        Play.Do("tap " + P + "Return");
        Assert.NotNull(Host.Find("UI Root/MainLayer"));
        // A skin index is saved for car3 and then read back after Restart.
        GameSave.instance.SetCarSkin(CarType.car3, 1); // every car value has its slot
        Play.Restart();
        Menu();
        Assert.Equal("car1skin2", ChooseCar3D.instance.GetCurMesh().sharedMaterial.name);
        Assert.Equal(1, GameSave.instance.GetCarSkin(CarType.car3));
    }

    [Fact]
    public void MenuExtrasShareRankModeUserIdAndQuitAfterAnAd()
    {
        Play.Start();
        // A stored UserID is shown on the menu. Without one the label is absent, as another test
        // shows.
        PlayerPrefs.SetString("UserID", "10086");
        Menu();
        Assert.Equal("10086", Play.At("UI Root/UserID/Label").GetComponent<UILabel>().text);
        string log = Play.Output(() => Play.Do("tap " + M + "Share", "frames 1", "tap " + M + "Rank"));
        Assert.True(Called("UM_share") > 0);
        Assert.Contains("GameCenterManager.ShowLeaderboards", log);
        // The Mode button toggles between Fly and Car starting from whatever value is currently
        // set.
        GameConfig.PlayerControlMode = ControlMode.Fly; // as back from a level in fly mode
        Play.Do("tap " + M + "Mode");
        Assert.Equal(ControlMode.Car, GameConfig.PlayerControlMode);
        Play.Do("tap " + M + "Mode");
        Assert.Equal(ControlMode.Fly, GameConfig.PlayerControlMode);
        Play.Do("tap " + M + "Close");
        Assert.True(Application.quitRequested);
        // The insert ad is requested, and its call index lies between 0 and that of the quit call,
        // so it comes before the app quits.
        Assert.InRange(Called("AD_showInsert"), 0, Called("Sys_QuitAPP"));
    }

    [Fact]
    public void LockedCellUnlocksByVideoOrFromTheUnlockDialogByShareOrVideo()
    {
        Play.Start();
        Menu();
        Play.Do("tap " + M + "Mission", "tap " + Cell + "01-AButton", "frames 2");
        Assert.Equal("unlockbg", Sprite(Cell + "01-AButton"));
        Assert.Equal(GameSave.LevelState.UnLock, GameSave.instance.GetLevelData(CarType.CAR_C, 1).nLevelState);
        // With no video ready, tapping the video-locked cell 2 opens the unlock dialog for level 2
        // with no Buy option.
        Android.Activity.VideoReady = false;
        Play.Do("tap " + Cell + "02-AButton");
        Assert.Equal(2, UnLockLayer.instance.unLockLevel);
        Assert.Null(Host.Find("UI Root/UnLockLayer/Buy"));
        // While the dialog is open, the grid cells cannot be clicked.
        Assert.False(Clickable(Cell + "03-AButton"));
        // Share closes the dialog and unlocks level 2. Cell 3 then changes from the video lock to
        // lockbg and becomes clickable.
        Play.Do("tap UI Root/UnLockLayer/Share", "frames 1");
        Assert.Null(Host.Find("UI Root/UnLockLayer"));
        Assert.Equal("unlockbg", Sprite(Cell + "02-AButton"));
        Assert.Equal("lockbg", Sprite(Cell + "03-AButton"));
        Assert.True(Clickable(Cell + "03-AButton"));
        // Cell 3 is unlocked from the dialog's Video button.
        Play.Do("tap " + Cell + "03-AButton", "tap UI Root/UnLockLayer/Video", "frames 2");
        Assert.Null(Host.Find("UI Root/UnLockLayer"));
        Assert.Equal("unlockbg", Sprite(Cell + "03-AButton"));
    }

    [Fact]
    public void MenuShopLaysOutItemsAsksBillingAndMarksBoughtItems()
    {
        Play.Start();
        Menu();
        Assert.Null(Host.Find(M + "Shop"));
        // The click handler is called directly, and one frame later the shop is laid out.
        MainLayer.instance.ShoppingClick(null); // its entry button is hidden in this build
        Play.Do("frames 1");
        // Items sit at ±417.5 by ±270 within each page.
        Assert.Equal(new Vector3(-417.5f, 270f, 0f), Play.At(Shop + "Page1/Car1").transform.localPosition);
        Assert.Equal(new Vector3(417.5f, -270f, 0f), Play.At(Shop + "Page2/Skin").transform.localPosition);
        Play.Do("tap " + Shop + "Page2/UnlockAll", "frames 1");
        // The first tap asks billing with 3 as its first argument. Paid is false, so the buy
        // marker stays.
        Assert.Equal(3, Android.Activity.Calls.Single(c => c.Method == "Pay_payGold").Args[0]);
        Assert.NotNull(Host.Find(Shop + "Page2/UnlockAll/buy"));
        Android.Activity.Paid = true;
        // With payment answered, a second tap marks the item bought and unlocks all levels.
        Play.Do("tap " + Shop + "Page2/UnlockAll", "frames 1");
        Assert.Equal("shopbuy", Sprite(Shop + "Page2/UnlockAll/lock"));
        Assert.Null(Host.Find(Shop + "Page2/UnlockAll/buy"));
        Assert.True(GameSave.instance.IsUnlockAllLevels());
        Play.Do("tap UI Root/ShopLayer/Return");
        Assert.True(Clickable(M + "Mission"));
    }

    [Fact]
    public void CarOrSkinNotOwnedShowsBuyOrLocksAndUnsoldItemsGrantNothing()
    {
        Play.Start();
        Menu();
        Assert.Null(Host.Find("UI Root/UserID"));
        // When car 0 is not owned, Buy is shown and Mission does not open the level layer.
        GameSave.instance.m_gameData.bOwned[0] = false;
        Play.Do("tap " + M + "Left", "tap " + M + "Mission", "tap " + M + "Buy");
        Assert.NotNull(Host.Find(M + "Buy"));
        Assert.Null(Host.Find("UI Root/LevelLayer"));
        // A skin that is not owned keeps its lock, the preview mesh keeps skin1 and no billing
        // call is made.
        Play.Do("tap " + M + "Paint", "tap " + P + "Skin3", "frames 1");
        Assert.NotNull(Host.Find(P + "Skin3/Lock"));
        Assert.Equal("car1skin1", ChooseCar3D.instance.GetCurMesh().sharedMaterial.name);
        Assert.Equal(-1, Called("Pay_payGold"));
        Assert.False(GameSave.instance.SkinOwned);
    }

    [Fact]
    public void BackKeyClosesTheOpenLayerAndQuitsFromTheMenu()
    {
        Play.Start();
        Menu();
        // Back closes whichever layer is open and re-enables the main buttons. On the bare menu it
        // requests quit.
        Play.Do("tap " + M + "Setting", "back");
        Assert.Null(Host.Find("UI Root/SettingLayer"));
        Play.Do("tap " + M + "Mission", "back");
        Assert.Null(Host.Find("UI Root/LevelLayer"));
        Assert.True(Clickable(M + "Mission"));
        Play.Do("back");
        Assert.True(Application.quitRequested);
    }
}

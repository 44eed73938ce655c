/*
 * Plays through the parts of a level other than driving: the gate arm, the pause menu and its
 * settings, and the help pages. It also covers a crash with its video-paid rewind, the fail, pass
 * and unlock screens, the in-game level list and the shop. The LevelTests helpers are imported
 * statically, so Begin, Car, Park, State, Ui and Played come from there. Each test starts a level,
 * brings about a state such as a crash by scripted keys or sent trigger messages, then checks
 * screen objects by path, the save and the calls recorded on Android.Activity.
 */
using UnityEngine;
using Xunit;
using static LevelTests;

/// <summary>A level's other screens: gates, pause, crash and rewind, fail, unlock, shop (J15-J19, in-game J20/J21).</summary>
public class LevelScreenTests
{
    /// <summary>Reverses into the wall behind the start.</summary>
    static void Crash() { Play.Do("key S down", "wait 2.4", "key S up"); }

    /// <summary>
    /// The rotating arm of the level's gate, whose state and angle the gate tests read.
    /// </summary>
    static BalusterRotate Arm { get { return Play.At("Gates/Gate/GameObject").GetComponent<BalusterRotate>(); } }
    /// <summary>
    /// The car model moved by the replay; after a crash Car is null and this is what shows the car.
    /// </summary>
    static Transform Model { get { return Play.At("CarMode(Clone)").transform; } }

    /// <summary>Through the rings and into the bay at once: a pass under 4 s, which is not saved.</summary>
    static void QuickPass()
    {
        // Each ring gets the trigger message its collider would get as the car passes, one frame
        // apart; then the car is put straight into the parking bay.
        foreach (var ring in PathCircleManager.Instance().GetComponentsInChildren<PathCirclePoint>()) { ring.SendMessage("OnTriggerEnter", Car.GetComponent<Collider>()); Play.Do("frames 1"); }
        Car.GetComponent<Rigidbody>().position = Play.At("Parking").transform.position;
        // Two and a half seconds let the parking count and the pass screen come up.
        Play.Do("wait 2.5");
    }

    [Fact]
    public void GateOpensWhileTheCarIsInItsZoneAndClosesAfter()
    {
        Begin();
        // Reversing for 1.5 s reaches the gate's zone, where holding Space opens the arm.
        Play.Do("key S down", "wait 1.5", "key S up", "key Space down", "wait 1");
        Assert.Equal(BalusterState.Open, Arm.balusterState);
        Play.Do("key Space up", "wait 4");
        // Four seconds later the arm has swung to -45 and waits there, held open.
        Assert.Equal(-45f, Arm.currentRotation);
        Assert.Equal(BalusterState.Wait, Arm.balusterState);
        // Driving forward for 1.6 s leaves the zone, and Space then closes the arm, which is back
        // at 0 after five seconds.
        Play.Do("key W down", "wait 1.6", "key W up", "key Space down", "wait 0.5");
        Assert.Equal(BalusterState.Close, Arm.balusterState);
        Play.Do("wait 5");
        Assert.Equal(0f, Arm.currentRotation);
    }

    [Fact]
    public void OnlyTheGatesFirstEntrantClosesItByLeaving()
    {
        Begin();
        var zone = Play.At("Gates/Gate/Zone");
        // The wall enters the zone before the car arrives, so it is the first entrant.
        zone.SendMessage("OnTriggerEnter", Play.At("Wall").GetComponent<Collider>());
        Play.Do("key S down", "wait 1.5", "key S up", "key Space down", "wait 0.3");
        // The car leaving does not close the gate, since it was not first in.
        zone.SendMessage("OnTriggerExit", Car.GetComponent<Collider>());
        Assert.Equal(BalusterState.Open, Arm.balusterState);
        zone.SendMessage("OnTriggerExit", Play.At("Wall").GetComponent<Collider>());
        Assert.Equal(BalusterState.Close, Arm.balusterState);
    }

    [Fact]
    public void PauseStopsTimeAndEveryMenuOptionWorks()
    {
        Begin();
        Play.Do("tap GameGUI/UI/Game/btnPause");
        Play.At("GameGUI/UI/Pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(GameStateManager.GameState.GamePause, State);
        Assert.False(TouchUIManager.Instance().GetComponentInChildren<MyCarPadel>().isActivated);
        Play.Do("tap GameGUI/UI/Pause/close");
        Play.At("GameGUI/UI/Game");
        Assert.Equal(1f, Time.timeScale);
        // The back key opens the pause menu again.
        Play.Do("back");
        Play.At("GameGUI/UI/Pause");
        // Each setting is tapped once: sound off, quality down to Low, control to buttons and
        // steering to the right.
        Play.Do("tap GameGUI/UI/Pause/sound", "tap GameGUI/UI/Pause/quality", "tap GameGUI/UI/Pause/btns", "tap GameGUI/UI/Pause/right");
        Assert.False(GameSave.instance.sound);
        Assert.Equal("SoundOff", Ui<UISprite>("Pause/sound").spriteName);
        Assert.Equal(GameSave.Quality.Low, GameSave.instance.quality);
        Assert.Equal("Quality_Max-cn", Ui<UISprite>("Pause/quality").spriteName);
        Assert.Equal(PlayerControlMode.BUTTONS, GameSave.instance.controlMode);
        Assert.True(Ui<UISprite>("Pause/btns/on").enabled);
        Assert.False(Ui<UISprite>("Pause/wheel/on").enabled);
        Assert.True(TouchUIManager.Instance().GetComponentInChildren<HandDragTurn>().IsEnable);
        Assert.Equal(PlayerControlDirection.RIGHT, PlayerControlConfig.playerControlDirection);
        Assert.True(Ui<UISprite>("Pause/right/on").enabled);
        // Help replaces the pause menu; closing help brings the pause menu back, and its levels
        // button opens the level list.
        Play.Do("tap GameGUI/UI/Pause/help");
        Assert.Null(Host.Find("GameGUI/UI/Pause"));
        Play.Do("tap GameGUI/UI/Help/m_ButtonClose", "tap GameGUI/UI/Pause/levels", "frames 2");
        Assert.Equal("1", Ui<UILabel>("Levels/m_GridObj/0-page/00-AButton/levelNum").text);
        // Retry reloads Level01 with time running again.
        Play.Do("tap GameGUI/UI/Levels/m_ButtonClose", "tap GameGUI/UI/Pause/retry", "frames 5");
        Assert.Equal("Level01", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void HelpPagesStepAndMarkThePageShown()
    {
        Play.Start();
        // Loaded directly rather than through Begin, the level opens on its help pages.
        GameTools.LoadLevel("Level01");
        Play.Do("frames 5", "wait 5.5", "tap GameGUI/UI/Help/m_ButtonNext", "wait 1");
        Assert.Equal("hint-white", Ui<UISprite>("Help/hints1").spriteName);
        Play.Do("tap GameGUI/UI/Help/m_ButtonNext", "wait 1");
        Assert.Equal("hint-white", Ui<UISprite>("Help/hints2").spriteName);
        Assert.Null(Host.Find("GameGUI/UI/Help/m_ButtonNext"));
        Play.Do("tap GameGUI/UI/Help/m_ButtonPre", "wait 1");
        Assert.Equal("hint-white", Ui<UISprite>("Help/hints1").spriteName);
        Play.Do("tap GameGUI/UI/Help/m_ButtonClose");
        // Closing help clears the first-login flag and play starts.
        Assert.False(GameSave.instance.m_gameData.BFirstLogin);
        Assert.Equal(GameStateManager.GameState.GamePlaying, State);
    }

    [Fact]
    public void CrashOffersVideoThatOpensRewindAndResumeDrivesOnFromTheChosenFrame()
    {
        Begin();
        Crash();
        Play.At("GameGUI/UI/Crash");
        Assert.Equal(GameStateManager.GameState.GameCrash, State);
        // The driven car is gone after the crash; the replay model takes its place.
        Assert.Null(Car);
        Assert.Equal(PlayerState.Replay, GameConfig.PlayerState);
        float crashZ = Model.position.z;
        Play.Do("tap GameGUI/UI/Crash/m_ButtonVideo", "frames 2");
        Play.At("GameGUI/UI/Replay");
        Assert.Null(Host.Find("GameGUI/UI/Crash"));
        // Holding the back button for 40 frames steps the replay back; as the crash was made in
        // reverse, earlier frames lie further along z.
        Play.Do("press GameGUI/UI/Replay/m_ButtonPre", "frames 40", "release GameGUI/UI/Replay/m_ButtonPre");
        float z = Model.position.z;
        Assert.True(z > crashZ + 1);
        Assert.True(Ui<UISlider>("Replay/m_Slider").value < 1f);
        // Resume cuts the recording at the frame shown. With, say, 500 frames and the view stepped
        // 40 back, kept is 459 and the count after resume is 460.
        int kept = Player.Instance().Replay.CurrentTotalFrame() - 41;
        Play.Do("tap GameGUI/UI/Replay/m_ButtonResume");
        Assert.Equal(kept + 1, Player.Instance().Replay.CurrentTotalFrame());
        // The car is put where the model stood and drives on from there.
        Assert.Equal(z, Car.position.z, 3);
        Assert.Equal(GameStateManager.GameState.GamePlaying, State);
        Assert.DoesNotContain(Android.Activity.Calls, c => c.Method == "UM_gameFailLevel"); // rewound, not failed
        Play.At("GameGUI/UI/Game");
        Play.Do("key W down", "wait 0.3", "key W up");
        Assert.True(Car.position.z > z);
    }

    [Fact]
    public void RewindClampsAtTheFirstFrameFollowsTheSliderAndParkingStillCounts()
    {
        Begin();
        Crash();
        // Stepping back for 400 frames runs past the start, so the replay stops at the first
        // frame, where the model is at z 0.
        Play.Do("tap GameGUI/UI/Crash/m_ButtonVideo", "frames 2", "press GameGUI/UI/Replay/m_ButtonPre", "frames 400", "release GameGUI/UI/Replay/m_ButtonPre");
        var replay = GameUIManager.instance.m_GameRePlayLayer;
        int total = Player.Instance().Replay.CurrentTotalFrame();
        // The filled bar is 700 wide when full; at the first frame it shows one frame's share in
        // integer division, e.g. 700 / 350 = 2.
        Assert.Equal(700 / total, replay.m_SliderFull.width);
        Assert.Equal(0f, Model.position.z, 2);
        Play.Do("press GameGUI/UI/Replay/m_SliderThumb");
        // Dragging the thumb to the middle shows the middle frame, so the bar fills to about half
        // of 700.
        replay.m_Slider.value = 0.5f;
        Play.Do("frames 60", "release GameGUI/UI/Replay/m_SliderThumb");
        Assert.InRange(replay.m_SliderFull.width, 340, 360);
        // Back to the start, resume, then park: the level still passes with progress 15.
        Play.Do("press GameGUI/UI/Replay/m_ButtonPre", "frames 400", "release GameGUI/UI/Replay/m_ButtonPre", "tap GameGUI/UI/Replay/m_ButtonResume");
        Play.Do("wait 1");
        Park();
        Play.Do("wait 3");
        Assert.Equal(15, PlayerCarTriggers.ProgressNum);
        Assert.Equal(GameStateManager.GameState.GamePass, State);
    }

    [Fact]
    public void WithoutVideoACrashFailsAndTheFailScreenShowsTimesAndButtons()
    {
        Begin();
        // With no video ready, the crash goes straight to failing the level.
        Android.Activity.VideoReady = false;
        Crash();
        Assert.Null(Host.Find("GameGUI/UI/Crash"));
        Assert.True(Played("GameOver"));
        Assert.Single(Android.Activity.Calls, c => c.Method == "UM_gameFailLevel");
        // The fail screen shows a target time of 30 s for mission 01 and no best time yet.
        Assert.Equal("00:00:30", Ui<UILabel>("Fail/labeltargettime").text);
        Assert.Equal("01", Ui<UILabel>("Fail/labelmission").text);
        Assert.Equal("---", Ui<UILabel>("Fail/labelbesttime").text);
        // Level 2 is still locked, so there is no Next button and Retry sits at x 350; with Next
        // present it sits at -350.
        Assert.Null(Host.Find("GameGUI/UI/Fail/btnnext"));
        Assert.Equal(350f, Ui<Transform>("Fail/btnretry").localPosition.x);
        // Opening and closing the level list comes back to the fail screen.
        Play.Do("tap GameGUI/UI/Fail/btnlevels", "frames 2", "tap GameGUI/UI/Levels/m_ButtonClose");
        Play.At("GameGUI/UI/Fail");
        Play.Do("tap GameGUI/UI/Fail/btnhome", "frames 5");
        Assert.Equal("MainScene", Application.loadedLevelName);
    }

    [Fact]
    public void FailScreenOffersNextWhenTheNextLevelIsOpenAndClosingTheCrashLeadsThere()
    {
        Play.Start();
        // Passing level 0 in 20 s saves a best time and lets the fail screen offer Level02 as
        // Next.
        GameSave.instance.SetLevelPass(0, 20);
        Begin(1, again: true);
        Crash();
        // Closing the crash screen without the video fails the level and shows the fail screen.
        Play.Do("tap GameGUI/UI/Crash/m_ButtonClose");
        Assert.Equal("00:00:20", Ui<UILabel>("Fail/labelbesttime").text);
        Assert.Equal(-350f, Ui<Transform>("Fail/btnretry").localPosition.x);
        Play.Do("tap GameGUI/UI/Fail/btnnext", "frames 5");
        Assert.Equal("Level02", Application.loadedLevelName);
    }

    [Fact]
    public void LockedNextOpensTheUnlockDialogAndSharingOpensTheLevel()
    {
        Begin();
        QuickPass();
        // The quick pass is not saved, so there is no best time.
        Assert.Equal("---", Ui<UILabel>("Pass/labelbesttime").text);
        Play.Do("tap GameGUI/UI/Pass/btnnext");
        Play.At("GameGUI/UI/UnLock");
        // This unlock dialog has no buy button, and the share button sits at x 206.
        Assert.Null(Host.Find("GameGUI/UI/UnLock/m_ButtonBuy"));
        Assert.Equal(206f, Ui<Transform>("UnLock/m_ButtonShare").localPosition.x);
        // Sharing unlocks level index 1, which is Level02, and closes the dialog.
        Play.Do("tap GameGUI/UI/UnLock/m_ButtonShare", "frames 2");
        Assert.Null(Host.Find("GameGUI/UI/UnLock"));
        Assert.Equal(GameSave.LevelState.UnLock, GameSave.instance.GetLevelData(CarType.CAR_C, 1).nLevelState);
        Play.Do("tap GameGUI/UI/Pass/btnnext", "frames 5");
        Assert.Equal("Level02", Application.loadedLevelName);
    }

    [Fact]
    public void ClosingTheUnlockDialogGivesBackThePassScreenAndItsVideoOpensTheLevel()
    {
        Begin();
        QuickPass();
        Play.Do("tap GameGUI/UI/Pass/btnnext", "tap GameGUI/UI/UnLock/m_ButtonClose");
        Assert.Equal(GameStateManager.GameState.GamePass, State); // the ad timer shows here again
        // The dialog's video unlocks the level, and the game stays in the pass state.
        Play.Do("tap GameGUI/UI/Pass/btnnext", "tap GameGUI/UI/UnLock/m_ButtonVideo", "frames 2");
        Assert.Null(Host.Find("GameGUI/UI/UnLock"));
        Assert.Equal(GameSave.LevelState.UnLock, GameSave.instance.GetLevelData(CarType.CAR_C, 1).nLevelState);
        Assert.Equal(GameStateManager.GameState.GamePass, State);
    }

    [Fact]
    public void AnAdClosingOnThePauseScreenKeepsTheGamePaused()
    {
        Begin();
        // With startAD set, pausing shows an interstitial ad, and the ad's close must not resume
        // the game.
        XQHandle.startAD = true;
        Play.Do("tap GameGUI/UI/Game/btnPause", "wait 1");
        Assert.Contains(Android.Activity.Calls, c => c.Method == "AD_showInsert");
        // Holding W for two seconds does not move the car, since time is still stopped.
        Play.Do("key W down", "wait 2", "key W up");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, Car.position.z, 2);
    }

    [Fact]
    public void VideoOnALockedCellUnlocksItInGame()
    {
        Begin();
        Play.Do("tap GameGUI/UI/Game/btnPause", "tap GameGUI/UI/Pause/levels", "frames 2");
        // The third cell, Level03, is locked behind a video.
        var cell = Ui<UIButton>("Levels/m_GridObj/0-page/02-AButton/m_Button");
        Assert.Equal("videoLock", cell.normalSprite);
        // The first tap plays the video and unlocks the cell in place; the second tap loads the
        // level.
        Play.Do("tap GameGUI/UI/Levels/m_GridObj/0-page/02-AButton", "frames 2");
        Assert.Equal("unlockbg", cell.normalSprite);
        Assert.Equal(GameSave.LevelState.UnLock, GameSave.instance.GetLevelData(CarType.CAR_C, 2).nLevelState);
        Play.Do("tap GameGUI/UI/Levels/m_GridObj/0-page/02-AButton", "frames 5");
        Assert.Equal("Level03", Application.loadedLevelName);
    }

    [Fact]
    public void NextAfterTheLastLevelStaysWithTheOnlyCar()
    {
        // Level 20 is the last level.
        Begin(20);
        Park();
        // Next after the last level reloads Level20 instead of offering an unlock, and the car
        // stays car1.
        Play.Do("wait 3", "tap GameGUI/UI/Pass/btnnext", "frames 5");
        Assert.Equal("Level20", Application.loadedLevelName);
        Assert.Null(Host.Find("GameGUI/UI/UnLock"));
        Assert.Equal(CarType.car1, GameSave.instance.currentCar);
    }

    [Fact]
    public void InGameShopLaysOutItemsAndBuyAllAsksBilling()
    {
        Begin();
        Crash();
        // The fail screen has no upgrade button, so the shop is opened by hand as if it came from
        // the fail screen.
        Assert.Null(Host.Find("GameGUI/UI/Fail/btnupgrade"));
        var shop = GameUIManager.instance.m_GameShopLayer;
        shop.eCome = GameShopLayer.Come.Fail;
        shop.showLayer();
        Play.Do("frames 2");
        // Items sit in the corners: unlimited repair at the top left, remove-ads at the bottom
        // right.
        Assert.Equal(new Vector3(-417.5f, 270f, 0), shop.btnUnlimitedRepaired.transform.localPosition);
        Assert.Equal(new Vector3(417.5f, -270f, 0), shop.btnRemoveAds.transform.localPosition);
        // Before Paid is set, unlock-all asks for payment but grants nothing.
        Play.Do("tap GameGUI/UI/Shop/btnUnlockAll", "frames 2");
        Assert.Contains(Android.Activity.Calls, c => c.Method == "Pay_payGold");
        Assert.False(GameSave.instance.IsUnlockAllLevels());
        // Once payment succeeds the same tap unlocks all levels, marks the item bought and removes
        // its mask.
        Android.Activity.Paid = true;
        Play.Do("tap GameGUI/UI/Shop/btnUnlockAll", "frames 2");
        Assert.True(GameSave.instance.IsUnlockAllLevels());
        Assert.Equal("shopbuy", Ui<UISprite>("Shop/btnUnlockAll/spritelock").spriteName);
        Assert.Null(Host.Find("GameGUI/UI/Shop/btnUnlockAll/mask"));
        // Return goes back to the screen the shop came from, here the fail screen.
        Play.Do("tap GameGUI/UI/Shop/btnReturn");
        Play.At("GameGUI/UI/Fail");
    }
}

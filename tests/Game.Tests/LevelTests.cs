/*
 * Runs one driving level end to end through the Play driver: loading and the intro flight, touch,
 * key and tilt controls, the follow camera, the HUD, ring checkpoints, parking to pass, and the
 * replay buffer. Play.Do takes commands as strings ("touch id x y", "move", "lift", "key K
 * down/up", "tap path", "back", "wait seconds", "frames n") and then the test asserts on scene
 * objects found by hierarchy path. Begin must run before the Car, Ui and State helpers, because
 * the GUI and the car exist only once the level is loaded and the intro has finished. Game state
 * is held in statics and singletons such as GameConfig, PlayerControlConfig and GameSave, and the
 * tests read and set these directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A level: start, driving, camera, HUD, checkpoints, park and pass (J9-J14).</summary>
public class LevelTests
{
    /// <summary>Loads level n (fresh install unless again), waits out the intro and closes the first-run help.</summary>
    internal static void Begin(int n = 1, bool again = false)
    {
        // Restart keeps what the previous run saved, so the help popup does not appear a second
        // time (see the end of the first test). Start begins from nothing saved.
        if (again) Play.Restart(); else Play.Start();
        // GameConfig.Level is zero-based while n is one-based. For example, Begin(3) sets Level to
        // 2 and loads the scene for index 2, whose HUD label then shows level 03.
        GameConfig.Level = n - 1;
        GameTools.LoadLevel(SceneName.LevelName(CarType.CAR_C, n - 1));
        // The 5.5 s wait covers the intro camera flight. The first test shows the follow camera is
        // still off at 2.5 s and has taken over by 5.5 s.
        Play.Do("frames 5", "wait 5.5");
        // Help appears only on a first run, and state stays GameHelp until it is closed. Closing
        // it moves the state to GamePlaying.
        if (Host.Find("GameGUI/UI/Help") != null) Play.Do("tap GameGUI/UI/Help/m_ButtonClose");
    }

    /// <summary>Drives through the three rings and brakes in the bay.</summary>
    internal static void Park() { Play.Do("key W down", "wait 2.5", "key W up", "key Space down", "wait 1", "key Space up"); }

    /// <summary>
    /// The null-conditional gives null instead of throwing once the car has been removed, which the
    /// pass test asserts on.
    /// </summary>
    internal static Transform Car { get { return Host.Find("Car(Clone)")?.transform; } }
    /// <summary>
    /// Paths are relative to GameGUI/UI. Play.At is used where the object must resolve; Host.Find
    /// is used wherever absence is being asserted.
    /// </summary>
    internal static T Ui<T>(string path) { return Play.At("GameGUI/UI/" + path).GetComponent<T>(); }
    internal static GameStateManager.GameState State { get { return Singleton<GameStateManager>.instance.gameState; } }
    /// <summary>
    /// Matches any clip played so far in the run by name, not only the most recent one.
    /// </summary>
    internal static bool Played(string clip) { return NGUITools.Played.Any(c => c.name == clip); }

    [Fact]
    public void LevelStartFliesTheIntroThenShowsHelpOnlyOnTheFirstRun()
    {
        Play.Start();
        // Takes the menu route to the level: the splash, Mission, then the first level cell. Five
        // frames are enough for Level01 to be loaded.
        Play.Do("wait 1.6", "tap UI Root/Splash", "frames 1", "tap UI Root/MainLayer/Mission", "tap UI Root/LevelLayer/ScrollView/Grid/0-page/00-AButton", "frames 5");
        Assert.Equal("Level01", Application.loadedLevelName);
        var cam = Play.At("FollowCamera(Clone)");
        Assert.NotNull(Car);
        // While the intro plays there is no controller and no GUI, the follow camera is disabled,
        // the state is GameCruise and the screen fade is almost opaque.
        Assert.False(cam.GetComponent<FollowCamera>().enabled);
        Assert.Null(Host.Find("CarController(Clone)"));
        Assert.Null(Host.Find("GameGUI/UI"));
        Assert.Equal(GameStateManager.GameState.GameCruise, State);
        Assert.True(Play.At("iTween Camera Fade").GetComponent<iTween.Fade>().alpha > 0.9f);
        var from = cam.transform.position;
        Play.Do("wait 2.5");
        // The camera position changing during the intro shows that the intro flies the camera
        // rather than holding it still.
        Assert.NotEqual(from, cam.transform.position);
        Play.Do("wait 3");
        Assert.True(cam.GetComponent<FollowCamera>().enabled);
        Play.At("CarController(Clone)");
        Assert.Equal(GameStateManager.GameState.GameHelp, State);
        Assert.Equal(PlayerState.Play, GameConfig.PlayerState);
        Play.Do("tap GameGUI/UI/Help/m_ButtonClose");
        Play.At("GameGUI/UI/Game");
        Play.At("SpeedoMeter(Clone)");
        Assert.Equal(GameStateManager.GameState.GamePlaying, State);

        // The second run uses Restart so that the first run's saved data is kept. Help must
        // therefore be absent once the level is playing.
        Play.Restart();
        GameTools.LoadLevel("Level01");
        Play.Do("frames 5", "wait 5.5");
        Play.At("GameGUI/UI/Game");
        Assert.Null(Host.Find("GameGUI/UI/Help"));
    }

    [Fact]
    public void TouchesAndKeysDriveTheCarWithLightsWheelAndGroundSound()
    {
        Begin();
        var car = Car;
        // Pointer 0 at (1680, 320) lies in the right half of the 1920-wide layout and acts as
        // throttle, so the car moves forward along +z.
        Play.Do("touch 0 1680 320", "wait 0.5", "lift 0");
        Assert.True(car.position.z > 0.3f);
        Play.Do("key Space down", "frames 2");
        Assert.True(Play.At("Car(Clone)/BrakeLights").activeSelf);
        Play.Do("wait 1", "key Space up");
        float z = car.position.z;
        Play.Do("key S down", "wait 1");
        // Holding S selects reverse gear and turns on the rear lights. The car then moves back
        // more than one unit past where braking left it.
        Assert.Equal(AutoMaticState.Back, TouchUIManager.Instance().getGearInput());
        Assert.True(Play.At("Car(Clone)/RearLights").activeSelf);
        Assert.True(car.position.z < z - 1);
        Play.Do("key S up", "key D down", "frames 2");
        // With D held for two frames the wheel model reads 180 degrees about z, to one decimal
        // place.
        Assert.Equal(180f, Play.At("Car(Clone)/SteeringWheel").transform.localEulerAngles.z, 1);
        Assert.True(car.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void ControlLayoutFollowsModeAndHand()
    {
        Begin();
        var controls = TouchUIManager.Instance();
        // The default layout is wheel steering on, drag steering off, and the brake in the right
        // half (x > 960).
        Assert.True(controls.GetComponentInChildren<MyCarWheel>().IsEnable);
        Assert.False(controls.GetComponentInChildren<HandDragTurn>().IsEnable);
        Assert.True(controls.GetComponentInChildren<MyCarBrake>().texRect.x > 960);
        // Setting the direction to RIGHT mirrors the layout: the brake moves to the left half and
        // a touch at x = 240 becomes throttle.
        PlayerControlConfig.playerControlDirection = PlayerControlDirection.RIGHT;
        Play.Do("frames 1", "touch 0 240 320", "frames 3");
        Assert.True(controls.GetComponentInChildren<MyCarBrake>().texRect.x < 960);
        Assert.True(controls.GetThrottleInput() > 0.2f);
        Play.Do("lift 0");
        PlayerControlConfig.playerControlMode = PlayerControlMode.TILT;
        // In TILT mode the wheel is disabled and the brake moves further right. A tilt of 0.3
        // gives steer 0.6, and -0.8 gives -1, which fits steer = 2 × tilt clamped to [-1, 1] (-1.6
        // clamps to -1).
        Play.Do("tilt 0.3 0 0", "frames 2");
        Assert.True(controls.GetComponentInChildren<MyCarBrake>().texRect.x > 1500);
        Assert.False(controls.GetComponentInChildren<MyCarWheel>().IsEnable);
        Assert.Equal(0.6f, controls.GetSteerInput(), 3);
        Play.Do("tilt -0.8 0 0", "frames 2");
        Assert.Equal(-1f, controls.GetSteerInput(), 3);
        PlayerControlConfig.playerControlMode = PlayerControlMode.BUTTONS;
        // In BUTTONS mode a tilt on the z axis has no effect on steering, which stays 0, and drag
        // steering is enabled.
        Play.Do("tilt 0 0 -1", "frames 2");
        Assert.True(controls.GetComponentInChildren<HandDragTurn>().IsEnable);
        Assert.Equal(0f, controls.GetSteerInput(), 3);
    }

    [Fact]
    public void ControlsLetGoWhenPausedOrTurnedOffAndFreeTheTouchAreasTheyLeave()
    {
        Begin();
        var controls = TouchUIManager.Instance();
        // The throttle is held and back pauses the game; the finger is lifted during the pause and
        // then the pause is closed. The throttle must read 0 afterwards, not stay stuck on.
        Play.Do("touch 0 1680 320", "frames 2", "back", "lift 0", "tap GameGUI/UI/Pause/close", "wait 1");
        Assert.Equal(0f, controls.GetThrottleInput()); // lifted while paused

        var wheel = controls.GetComponentInChildren<MyCarWheel>();
        // A steering wheel model is attached so that the wheel's rotation can be measured.
        wheel.SteerWheel = Scenes.Make(null, "SteerWheelModel").transform;
        Play.Do("touch 0 470 420", "move 0 420 470", "frames 1");
        Assert.NotEqual(0f, wheel.SteerWheel.localEulerAngles.z, 1);
        // Switching mode in the middle of a drag and then lifting must return the wheel to 0
        // rather than leave it turned.
        PlayerControlConfig.playerControlMode = PlayerControlMode.BUTTONS;
        Play.Do("frames 1", "lift 0");
        Assert.Equal(0f, wheel.SteerWheel.localEulerAngles.z, 1);

        var steer = controls.GetComponentInChildren<HandDragTurn>();
        Play.Do("touch 0 400 240", "move 0 600 240", "frames 1");
        Assert.Equal(1f, controls.GetSteerInput(), 3);
        // Drag steering is disabled while the finger is down, and the lift happens while it is
        // off. After it is re-enabled, steering must return to 0 within 0.5 s.
        steer.enabled = false;
        Play.Do("lift 0");
        steer.enabled = true;
        Play.Do("wait 0.5");
        Assert.Equal(0f, controls.GetSteerInput(), 3);

        // The fly knob at the top centre, dragged down and let go: only its resting areas stay reserved.
        var cam = Play.At("FollowCamera(Clone)").GetComponent<FollowCamera>();
        var hand = controls.transform.Find("FlyHand").GetComponent<HandDrag>();
        controls.SetFlyHandVisible(true);
        hand.SetRect(2.4f, 2f, 0.5f);
        // The knob is dragged down from y 800 to 700 and released, then given 0.5 s to settle.
        Play.Do("frames 1", "touch 0 960 800", "move 0 960 700", "lift 0", "wait 0.5");
        float turned = cam.rotationX;
        // A sideways swipe at y 550, below the knob's resting area, must still turn the camera, so
        // the drag path does not keep that area reserved.
        Play.Do("touch 0 960 550", "move 0 1060 550", "move 0 1160 550", "lift 0");
        Assert.NotEqual(turned, cam.rotationX);
        // With the knob component disabled, its own resting area at y 800 also stops blocking
        // camera swipes.
        hand.enabled = false;
        turned = cam.rotationX;
        Play.Do("touch 0 960 800", "move 0 1060 800", "move 0 1160 800", "lift 0");
        Assert.NotEqual(turned, cam.rotationX);
    }

    [Fact]
    public void GearTapReversesAndBrakePedalSlowsTheCar()
    {
        Begin();
        var controls = TouchUIManager.Instance();
        // Pointer 1 taps the gear: (1120, 200) selects Back and (1120, 330) selects Forword. Using
        // id 1 keeps these taps apart from the throttle on pointer 0.
        Play.Do("touch 1 1120 200", "lift 1");
        Assert.Equal(AutoMaticState.Back, controls.getGearInput());
        Play.Do("touch 0 1680 320", "wait 0.8", "lift 0");
        // In reverse, the throttle drives the car to z below -0.5.
        Assert.True(Car.position.z < -0.5f);
        Play.Do("touch 1 1440 240", "wait 0.3");
        // The brake reads 1 while held at (1440, 240) and 0 as soon as the finger is lifted, both
        // to two decimals.
        Assert.Equal(1f, controls.getBrakeInput(), 2);
        Play.Do("lift 1");
        Assert.Equal(0f, controls.getBrakeInput(), 2);
        Play.Do("touch 1 1120 330", "lift 1");
        Assert.Equal(AutoMaticState.Forword, controls.getGearInput());
    }

    [Fact]
    public void CameraSwipesPinchesTogglesInCarViewAndSlowsForTheJump()
    {
        Begin();
        var cam = Play.At("FollowCamera(Clone)").GetComponent<FollowCamera>();
        // A swipe of 200 px in two moves sets rotationX to 60.
        Play.Do("touch 0 900 700", "move 0 1000 700", "move 0 1100 700", "lift 0");
        Assert.Equal(60f, cam.rotationX, 1);
        float distance = cam.distance;
        // The two fingers move toward each other, from 400 px apart to 200 px, and the camera
        // distance grows.
        Play.Do("touch 0 800 700", "touch 1 1200 700", "move 0 900 700", "move 1 1100 700", "lift 0", "lift 1");
        Assert.True(cam.distance > distance);
        // cameraSwitch toggles between two views. CARIN parents the camera to CarInPoint with a
        // 0.1 near clip; FREE unparents it.
        Play.Do("tap GameGUI/UI/Game/cameraSwitch", "frames 2");
        Assert.Equal(ViewState.CARIN, cam.ViewState);
        Assert.Equal("CarInPoint", cam.transform.parent.name);
        Assert.Equal(0.1f, cam.GetComponent<Camera>().nearClipPlane);
        Play.Do("tap GameGUI/UI/Game/cameraSwitch", "frames 2");
        Assert.Equal(ViewState.FREE, cam.ViewState);
        Assert.Null(cam.transform.parent);
        // Holding W for 3.3 s reaches the jump: the state is GameJump, time runs at 0.2 and the
        // view is Ground. Three seconds later the state is playing again at normal time.
        Play.Do("key W down", "wait 3.3");
        Assert.Equal(GameStateManager.GameState.GameJump, State);
        Assert.Equal(0.2f, Time.timeScale);
        Assert.Equal(ViewState.Ground, cam.ViewState);
        Play.Do("wait 3");
        Assert.Equal(GameStateManager.GameState.GamePlaying, State);
        Assert.Equal(1f, Time.timeScale);
        // The landing plays the tire impact clip, and the camera reports the car back on the road.
        Assert.True(Played("tire impact mid 2"));
        Assert.True(cam.bOnRoad);
    }

    [Fact]
    public void HudShowsLevelTimerSpeedAndCheckpoints()
    {
        Begin(3);
        // The level number is shown as two digits after the label text.
        Assert.Equal("关卡 03", Ui<UILabel>("Game/levelLabel").text);
        Assert.Equal("0/3", Ui<UILabel>("Game/m_LabelProgross").text);
        Play.Do("wait 2");
        // The timer reads hh:mm:ss, so 2 s shows as 00:00:02.
        Assert.Equal("00:00:02", Ui<UILabel>("Game/coutdown/m_LabelCountDown").text);
        Play.Do("key W down", "wait 1.5");
        // Once the car moves, the speedometer needle rises above -110. By then one of the three
        // rings has been passed.
        Assert.True(Play.At("SpeedoMeter(Clone)").GetComponent<SpeedoMeterScript>().angle > -110);
        Assert.Equal("1/3", Ui<UILabel>("Game/m_LabelProgross").text);
        Play.Do("key W up", "tap GameGUI/UI/Game/btnPause");
        // Pausing removes the speedometer from the scene.
        Assert.Null(Host.Find("SpeedoMeter(Clone)"));
    }

    [Fact]
    public void StarsFadeAtTheTargetTimes()
    {
        Begin(1);
        var countdown = GameUIManager.instance.m_GameLayer.coutdown;
        // The countdown time is set directly and the stars update within 0.6 s: 31 s shows two
        // stars, 46 s shows one and 10 s shows three.
        countdown.Time = 31;
        Play.Do("wait 0.6");
        Assert.Equal(new[] { 1f, 1f, 0f }, countdown.m_SpriteStars.Select(s => s.alpha));
        countdown.Time = 46;
        Play.Do("wait 0.6");
        Assert.Equal(new[] { 1f, 0f, 0f }, countdown.m_SpriteStars.Select(s => s.alpha));
        countdown.Time = 10;
        Play.Do("wait 0.6");
        Assert.Equal(new[] { 1f, 1f, 1f }, countdown.m_SpriteStars.Select(s => s.alpha));
        // For level index 0, getStarNumber gives 3 up to 30 s, 2 up to 45 s and 1 at 46 s, which
        // matches the star fades above.
        Assert.Equal(3, GameTools.getStarNumber(0, 30));
        Assert.Equal(2, GameTools.getStarNumber(0, 45));
        Assert.Equal(1, GameTools.getStarNumber(0, 46));
    }

    [Fact]
    public void RingsTurnGreenInOrderAndTheLastEndsTheRoute()
    {
        Begin();
        // The rings come back in child order, and only the first starts green.
        var rings = PathCircleManager.Instance().GetComponentsInChildren<PathCirclePoint>();
        Assert.Equal(new[] { "green", "red", "red" }, rings.Select(r => r.circle1.GetComponent<Renderer>().sharedMaterial.name));
        Assert.Equal("route on", Play.At("Parking/move").GetComponent<Renderer>().sharedMaterial.name);
        // Triggering the third ring out of order only marks it ShowAndDisabled. It does not count,
        // as the 1/3 progress after driving shows.
        rings[2].SendMessage("OnTriggerEnter", Car.GetComponent<Collider>());
        Assert.Equal(PathPointState.ShowAndDisabled, rings[2].PathPointState);
        Play.Do("key W down", "wait 1.5");
        // Passing ring 1 hides its first circle and turns ring 2's second circle green.
        Assert.False(rings[0].circle1.GetComponent<Renderer>().enabled);
        Assert.Equal("green", rings[1].circle2.GetComponent<Renderer>().sharedMaterial.name);
        Assert.Equal("1/3", Ui<UILabel>("Game/m_LabelProgross").text);
        Assert.False(GameConfig.IsPathOver);
        Play.Do("wait 0.5");
        // After the last ring, every ring is Hidden, IsPathOver is set, the route material becomes
        // "route over" and TeachOut plays.
        Assert.All(rings, r => Assert.Equal(PathPointState.Hidden, r.PathPointState));
        Assert.True(GameConfig.IsPathOver);
        Assert.Equal("route over", Play.At("Parking/move").GetComponent<Renderer>().sharedMaterial.name);
        Assert.True(Played("TeachOut"));
    }

    [Fact]
    public void ParkingSeventyPercentForTwoSecondsPassesSavesAndOpensTheNextLevel()
    {
        Begin();
        Park();
        // After 15 frames in the bay the parking slider is present and above 0.7.
        Play.Do("frames 15");
        Play.At("GameGUI/UI/Game/parking/m_SliderParking");
        Assert.True(Ui<UISlider>("Game/parking/m_SliderParking").value > 0.7f);
        // Staying above 70% for about two more seconds passes the level and removes the car.
        Play.Do("wait 2.2");
        Assert.Equal(GameStateManager.GameState.GamePass, State);
        Assert.Null(Car);
        // The park took 5 s of level time, which is shown as both your time and best time against
        // a 30 s target.
        Assert.Equal("00:00:05", Ui<UILabel>("Pass/labelyourtime").text);
        Assert.Equal("00:00:30", Ui<UILabel>("Pass/labeltargetitme").text);
        Assert.Equal("00:00:05", Ui<UILabel>("Pass/labelbesttime").text);
        // The score label counts up, so partway through it shows a value strictly between 0 and
        // the final score. The final score appears after another 2.5 s.
        int score = GameTools.getScoreByTime(0, 5), shown = int.Parse(Ui<UILabel>("Pass/labelscore").text);
        Assert.InRange(shown, 1, score - 1);
        Play.Do("wait 2.5");
        Assert.Equal(score.ToString(), Ui<UILabel>("Pass/labelscore").text);
        Assert.All(GameUIManager.instance.m_GamePassLayer.m_SpriteStars, s => Assert.Equal("star-on", s.spriteName));
        // The save records level 0 as Pass with 5 s used and unlocks level 1.
        Assert.Equal(GameSave.LevelState.Pass, GameSave.instance.GetLevelData(CarType.CAR_C, 0).nLevelState);
        Assert.Equal(5, GameSave.instance.GetLevelData(CarType.CAR_C, 0).nUsedTime);
        Assert.Equal(GameSave.LevelState.UnLock, GameSave.instance.GetLevelData(CarType.CAR_C, 1).nLevelState);
        // Each analytics call for starting and finishing the level is made exactly once.
        Assert.Single(Android.Activity.Calls, c => c.Method == "UM_gameStartLevel");
        Assert.Single(Android.Activity.Calls, c => c.Method == "UM_gameFinishLevel");
        Play.Do("tap GameGUI/UI/Pass/btnnext", "frames 5");
        Assert.Equal("Level02", Application.loadedLevelName);
        // The next button loads Level02 and advances GameConfig.Level to 1.
        Assert.Equal(1, GameConfig.Level);
    }

    [Fact]
    public void LeavingTheBayBeforeTwoSecondsCancelsThePass()
    {
        Begin();
        Park();
        // The car leaves the bay 0.3 s after parking and is then braked outside it. After 2.5 s
        // the state is still playing and progress is below 70% of 15, that is 10.5.
        Play.Do("wait 0.3", "key W down", "wait 0.7", "key W up", "key Space down", "wait 2.5");
        Assert.Equal(GameStateManager.GameState.GamePlaying, State);
        Assert.True(PlayerCarTriggers.CurrentProgress < PlayerCarTriggers.ProgressNum * 0.7f);
        Assert.Equal(15, PlayerCarTriggers.ProgressNum);
    }

    [Fact]
    public void PassScreenButtonsShareListLevelsAndRetry()
    {
        Begin();
        Park();
        // Output captures the log text written during the taps, and the leaderboard call is
        // checked for in that text.
        string log = Play.Output(() => Play.Do("wait 3", "tap GameGUI/UI/Pass/btnShare", "tap GameGUI/UI/Pass/btnRate", "tap GameGUI/UI/Pass/btnrank"));
        Assert.Contains(Android.Activity.Calls, c => c.Method == "UM_share");
        Assert.True(XQPlugins.XQPopUpRate.instance.isRated()); // the device answered the rate link
        Assert.Contains("GameCenterManager.ShowLeaderboards", log);
        // The pass screen has no upgrade button.
        Assert.Null(Host.Find("GameGUI/UI/Pass/btnupgrade"));
        Play.Do("tap GameGUI/UI/Pass/btnlevels", "frames 2");
        // The level list opened from the pass screen shows the 5 s best time on cell 0 and shows
        // cell 1 unlocked.
        Assert.Equal("00:00:05", Ui<UILabel>("Levels/m_GridObj/0-page/00-AButton/m_LabelTime").text);
        Assert.Equal("unlockbg", Ui<UIButton>("Levels/m_GridObj/0-page/01-AButton/m_Button").normalSprite);
        Play.Do("tap GameGUI/UI/Levels/m_ButtonClose", "tap GameGUI/UI/Pass/btnretry", "frames 5");
        Assert.Equal("Level01", Application.loadedLevelName);
    }

    [Fact]
    public void ReplayKeepsTheLast900PhysicsSteps()
    {
        Begin();
        Play.Do("wait 20");
        // After 20 s the replay holds exactly 900 frames, so it has stopped growing at that count.
        Assert.Equal(900, Player.Instance().Replay.CurrentTotalFrame());
    }
}

/*
 * Checks how the game starts and keeps its save. The boot scene turns into the splash between 1.4
 * and 1.6 seconds, and a tap on the splash opens the menu. Level loads pass through LoadingScene.
 * Progress and settings survive a restart, but not after the save's device id changes.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootShowsSplashWithMusicAndTapOpensMenu()
    {
        Play.Start();
        // At 1.4 seconds the game is still in Boot, and 0.2 more reach SplashScene; one frame
        // later the splash shows the ping-pong tips label, the LOGO_CN sprite and playing music.
        Play.Do("wait 1.4");
        Assert.Equal("Boot", Application.loadedLevelName);
        Play.Do("wait 0.2");
        Assert.Equal("SplashScene", Application.loadedLevelName);
        Play.Do("frames 1");
        var tips = Play.At("UI Root/Splash/tips").GetComponent<UILabel>();
        Assert.True(tips.enabled);
        Assert.Equal(UITweener.Style.PingPong, tips.GetComponent<TweenAlpha>().style);
        Assert.Equal("LOGO_CN", Play.At("UI Root/Splash/logo").GetComponent<UISprite>().spriteName);
        Assert.True(MusicControl.instance.GetComponent<AudioSource>().isPlaying);
        Play.Do("tap UI Root/Splash", "frames 1");
        Assert.Equal("MainScene", Application.loadedLevelName);
    }

    [Fact]
    public void LoadLevelGoesThroughLoadingSceneWithMusicStopped()
    {
        Play.Start();
        Play.Do("wait 1.6", "frames 1");
        // LoadLevel reaches LoadingScene within two frames, with its label shown and the music
        // stopped, and reaches the named level five frames later.
        GameTools.LoadLevel("Level03");
        Play.Do("frames 2");
        Assert.Equal("LoadingScene", Application.loadedLevelName);
        Assert.Equal("载入中...", Play.At("UI Root/loading").GetComponent<UILabel>().text);
        Assert.False(MusicControl.instance.GetComponent<AudioSource>().isPlaying);
        Play.Do("frames 5");
        Assert.Equal("Level03", Application.loadedLevelName);
    }

    [Fact]
    public void ProgressAndSettingsSurviveRestart()
    {
        Play.Start();
        GameSave.instance.sound = false;
        // Passing level 0 in 40 records the pass and unlocks level 1; both stay after Restart, as
        // does the sound setting.
        GameSave.instance.SetLevelPass(0, 40);
        Play.Restart();
        Assert.False(GameSave.instance.sound);
        Assert.Equal(GameSave.LevelState.Pass, GameSave.instance.GetLevelData(CarType.CAR_C, 0).nLevelState);
        Assert.Equal(40, GameSave.instance.GetLevelData(CarType.CAR_C, 0).nUsedTime);
        Assert.Equal(GameSave.LevelState.UnLock, GameSave.instance.GetLevelData(CarType.CAR_C, 1).nLevelState);
    }

    [Fact]
    public void SavesFromAnotherDeviceAreWiped()
    {
        Play.Start();
        GameSave.instance.SetLevelPass(0, 40);
        GameSave.instance.removeAds = true;
        Play.Restart();
        // The device id is changed after the restart and before any read, and the reads then show
        // a fresh save: ads not removed, level 0 open, level 1 locked, and car 0 owned.
        ObscuredPrefs.DeviceId = "another-device";
        Assert.False(GameSave.instance.removeAds);
        Assert.Equal(GameSave.LevelState.UnLock, GameSave.instance.GetLevelData(CarType.CAR_C, 0).nLevelState);
        Assert.Equal(GameSave.LevelState.Lock, GameSave.instance.GetLevelData(CarType.CAR_C, 1).nLevelState);
        Assert.True(GameSave.instance.m_gameData.bOwned[0]);
    }
}

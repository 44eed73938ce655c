/*
 * Checks GameSave's level table and settings on a fresh install. It covers the starting state and
 * how a pass records time, score and stars and unlocks the next level. It also checks the totals
 * reported to GameCenterManager and that turning sound off silences both sounds and music.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveRulesTests
{
    /// <summary>
    /// Level reads CAR_C rows, the car every test in this class uses.
    /// </summary>
    static GameSave.LevelData Level(int level) { return GameSave.instance.GetLevelData(CarType.CAR_C, level); }

    [Fact]
    public void FreshSaveOpensLevelOneAndOwnsCarOne()
    {
        Play.Start();
        Assert.Equal(GameSave.LevelState.UnLock, Level(0).nLevelState);
        Assert.Equal(GameSave.LevelState.Lock, Level(1).nLevelState);
        Assert.True(GameSave.instance.m_gameData.bOwned[0]);
        Assert.True(GameSave.instance.sound);
        Assert.Equal(PlayerControlMode.WHEEL, GameSave.instance.controlMode);
        // An out-of-range car or level number returns default(LevelData) instead of throwing.
        Assert.Equal(default(GameSave.LevelData), GameSave.instance.GetLevelData(CarType.CAR_MAXNUM, 0));
        Assert.Equal(default(GameSave.LevelData), GameSave.instance.GetLevelData(CarType.CAR_C, 20));
    }

    [Fact]
    public void PassKeepsBestTimeRecomputesScoreAndStarsAndReportsTotals()
    {
        Play.Start();
        // A time of 3 leaves level 0 UnLock, so it does not count as a pass, while 50 passes with
        // 1 star.
        GameSave.instance.SetLevelPass(0, 3);
        Assert.Equal(GameSave.LevelState.UnLock, Level(0).nLevelState);
        GameSave.instance.SetLevelPass(0, 50);
        Assert.Equal(1, Level(0).nStar);
        // A slower 62 keeps the best time of 50; a faster 30 replaces it and recomputes score and
        // stars, giving 3 stars, where 45 would give 2.
        GameSave.instance.SetLevelPass(0, 62);
        Assert.Equal(50, Level(0).nUsedTime);
        GameSave.instance.SetLevelPass(0, 30);
        Assert.Equal(30, Level(0).nUsedTime);
        Assert.Equal(3, Level(0).nStar);
        Assert.Equal(GameTools.getScoreByTime(0, 30), Level(0).nScore);
        Assert.Equal(2, GameTools.getStarNumber(0, 45));
        // The totals report 1 passed level, that level's score and its 3 stars under the keys
        // exactly as written.
        Assert.Equal(1, GameCenterManager.Scores["grp.RoofFLy.Levels"]);
        Assert.Equal(Level(0).nScore, GameCenterManager.Scores["grp.RoofFly.Score"]);
        Assert.Equal(3, GameCenterManager.Scores["grp.RoofFly.Stars"]);
        // SetLevelData(1, 4) leaves level 1 UnLock, and passing level 19 in 100 marks it Pass.
        GameSave.instance.SetLevelData(1, 4);
        Assert.Equal(GameSave.LevelState.UnLock, Level(1).nLevelState);
        GameSave.instance.SetLevelPass(19, 100);
        Assert.Equal(GameSave.LevelState.Pass, Level(19).nLevelState);
    }

    [Fact]
    public void MusicAndSoundsFollowTheSoundSetting()
    {
        Play.Start();
        // Sounds play through NGUITools, whose Played log records the clip name; with sound off,
        // neither a sound nor the menu music plays.
        SoundControl.instance.PlaySound(SoundEnum.Button);
        Assert.Equal("Button", NGUITools.Played.Last().name);
        GameSave.instance.sound = false;
        int played = NGUITools.Played.Count;
        SoundControl.instance.PlaySound(SoundEnum.Star);
        MusicControl.instance.PlayMusic(MusicEnum.Menu);
        Assert.Equal(played, NGUITools.Played.Count);
        Assert.False(MusicControl.instance.GetComponent<AudioSource>().isPlaying);
    }
}

// Stand-in for iOS Native's Game Center manager (a sign-in service, not rebuilt), written for this project
// from the game's calls; not the plug-in's source. It logs what it is given and keeps the last scores.
using System.Collections.Generic;
using UnityEngine;

public static class GameCenterManager
{
    /// <summary>The last score reported for each leaderboard id.</summary>
    public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

    public static void Init() { Debug.Log("GameCenterManager.Init"); }
    public static void ReportScore(long score, string leaderboardId, long context)
    {
        Scores[leaderboardId] = score;
        Debug.Log("GameCenterManager.ReportScore " + leaderboardId + " " + score);
    }
    public static void ShowLeaderboards() { Debug.Log("GameCenterManager.ShowLeaderboards"); }
    public static void ShowAchievements() { Debug.Log("GameCenterManager.ShowAchievements"); }
    public static void SubmitAchievement(float percent, string achievementId, bool notify) { Debug.Log("GameCenterManager.SubmitAchievement " + achievementId + " " + percent); }
    public static void ResetAchievements() { Debug.Log("GameCenterManager.ResetAchievements"); }
}

namespace SA.Common.Models
{
    public class Result
    {
        public bool IsSucceeded { get; protected set; } = true;
        public bool IsFailed { get { return !IsSucceeded; } }
    }
}

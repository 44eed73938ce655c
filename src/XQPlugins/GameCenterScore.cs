namespace XQPlugins
{
    /// <summary>
    /// Indexes IOS_GameCenter's leaderboard ids, in their order.
    /// </summary>
    public enum GameCenterScore
    {
        Level,
        Score,
        Stars,
    }

    /// <summary>
    /// Indexes IOS_GameCenter's achievement ids; this build configures none.
    /// </summary>
    public enum GameCenterAchievement
    {
    }
}

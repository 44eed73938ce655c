using System;

/// Type of leaderboard scores collection
public enum GK_CollectionType {
    /// <summary>
    /// The values are fixed and match the native side.
    /// </summary>
    FRIENDS    = 1,
    GLOBAL    = 0
};

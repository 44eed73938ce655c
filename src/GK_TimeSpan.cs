/// Time span for which to present scores
public enum GK_TimeSpan {
    /// <summary>
    /// The values are fixed; keep them matching the native side.
    /// </summary>
    TODAY        = 0,
    WEEK        = 1,
    ALL_TIME    = 2
};

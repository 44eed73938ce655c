/// Pending Soomla event information.
public enum ISN_SoomlaEvent {
    /// <summary>
    /// These values start at 1, not zero.
    /// </summary>
    STARTED    = 1,
    FINISHED    = 2,
    CANCELLED    = 3,
    FAILED        = 4
};

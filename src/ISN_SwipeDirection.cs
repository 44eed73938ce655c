/// Represents the swipe direction of user input.
public enum ISN_SwipeDirection {
    /// <summary>
    /// The values are set explicitly, from 0 to 3.
    /// </summary>
    Up      = 0,
    Down    = 1,
    Left    = 2,
    Right    = 3
}

/// Pending Soomla action information.
public enum ISN_SoomlaAction {
    /// <summary>
    /// These values are implicit and start at zero, so order matters.
    /// </summary>
    UPDATE_STATUS,
    UPDATE_STORY,
    UPLOAD_IMAGE,
    GET_CONTACTS,
    GET_FEED
};

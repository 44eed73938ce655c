/// Image file source (Native Web Gallery ONLY)
/// Current source support LIBRARY and ALBUM ONLY
/// Taking image from CAMERA is not supported in this version yet
public enum ISN_ImageSource  {
    /// Combined Albulm with all images, usually is same as Saved Image
    Library    = 0,
    /// Album with all saved from camera pohotos
    Album    = 1,
    /// Source that will launch the camera dialog
    Camera    = 2
};

/// Represents native gallery image load format type
public enum IOSGalleryLoadImageFormat
{
    /// <summary>
    /// The values are implicit: PNG is 0 and JPEG is 1.
    /// </summary>
    PNG,
    JPEG
}

/// Photo size enumeration
public enum GK_PhotoSize
{
	/// Small player photo
	GKPhotoSizeSmall    = 0,
	
	/// Normal player photo
	GKPhotoSizeNormal = 1
	
}

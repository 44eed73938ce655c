using UnityEngine;

/// <summary>
/// Menu is MusicControl's only clip slot; Length means nothing is playing.
/// </summary>
public enum MusicEnum
{
	Menu,
	Length,
}

using UnityEngine;

/// <summary>
/// Play records the replay and runs the physics; Replay freezes the scrolling textures; Pause freezes everything.
/// </summary>
public enum PlayerState
{
	Play,
	Pause,
	Replay,
}

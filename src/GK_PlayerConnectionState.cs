/// States that can describe the connection state of a player in a match.
public enum GK_PlayerConnectionState
{
	/// Connection state is unknown.
	Unknown      = 0,
	/// Player is connected.
	Connected    = 1,
	/// Player is disconnected.
	Disconnected = 2
}

/// The send mode for sending data to other players in the match.
public enum GK_MatchSendDataMode
{
	/// Send using a reliable mechanism, guaranteeing delivery of data.
	RELIABLE   = 0,
	/// Send using an unrelibale mechanism, providing faster delivery, but possibly not delivering the data.
	UNRELIABLE = 1
}

/// Status of a match.
public enum GK_TurnBasedMatchStatus
{
	/// The match status is unknown.
	Unknown  = 0,
	/// The match is open and available to participants.
	Open     = 1,
	/// The match has ended and is not available to participants.
	Ended    = 2,
	/// The match is not available because it is waiting for one or more players to join.
	Matching = 3
}

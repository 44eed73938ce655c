/// The participant’s status in a match.
public enum GK_TurnBasedParticipantStatus
{
	/// The participant status is unknown.
	Unknown   = 0,
	/// The participant has been invited, but has not responded.
	Invited   = 1,
	/// The participant has declined the invitation.
	Declined  = 2,
	/// The participant has accepted an automatch request and is waiting for the server to find matching players.
	Matching  = 3,
	/// The participant has accepted the invitation or automatch request.
	Active    = 4,
	/// The participant is no longer active.
	Done      = 5
}

/// The recipient’s response to an invite sent by invitePlayer:toGame: or playersForInvite:.
public enum GK_InviteRecipientResponse
{
	/// Invite accepted
	Accepted        = 0,
	/// Invite Declined
	Declined         = 1,
	/// Invite Failed
	Failed          = 2,
	/// The recipient is using a different version of the game that is not compatible with the invite.
	Incompatible    = 3,
	/// Unable to connect to the recipient device (busy).
	UnableToConnect = 4,
	/// In NOn Interactive mode, player has no answer.
	NoAnswer        = 5
}

/// The local participant’s outcome for the game.
public enum GK_TurnBasedMatchOutcome {
	/// The player has not specified the result. The result can change at any time.
    None    = 0,
	/// The player quit the game. This should be set before calling
	/// participantQuitInTurnWithOutcome:nextParticipants:turnTimeout:matchData:completionHandler: or
	/// participantQuitOutOfTurnWithOutcome:withCompletionHandler:.
    Quit    = 1,
	/// The player won the game. This must be set for at least one player if there is a winner.
    Won        = 2,
	/// The player lost the game.
    Lost    = 3,
	/// The game has ended in a tie. All players who are not "matching" must use this outcome when
	/// calling endMatchInTurnWithMatchData:completionHandler:.
    Tied    = 4,
	/// Time expired in match.
    TimeExpired     = 5,
	/// Player won in match with non binary outcome.
    First           = 6,
	/// Player won in match with non binary outcome.
    Second          = 7,
	/// Player won in match with non binary outcome.
    Third           = 8,
	/// Player won in match with non binary outcome.
    Fourth          = 9
};

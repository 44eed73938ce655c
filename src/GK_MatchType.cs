using System;
/// Type of GK Match
public enum GK_MatchType {
    /// Turn Based Match
    TurnBased    = 0,
    /// Real time Multyplayer Match
    RealTime    = 1
};

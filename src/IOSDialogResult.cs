/// IOS default only dialog event
///
/// YES - player presses YES button in dialog, or YES event is just happen
/// NO - player presses NO button in dialog, or NO event is just happen
/// RATTED - player presses RATE button in RATE dialog. rade game (set ever rated state)
/// REMIND - player presses REMINDE button in RATE dialog.  (dialog doesn't set ever rated state)
/// DECLINED - player declined RATE suggestion
public enum IOSDialogResult {
    /// <summary>
    /// The numbers are fixed. RATED marks the game as rated and REMIND does not; see the note
    /// above.
    /// </summary>
    YES    =0,
    NO     =1,
    RATED  =2,
    REMIND = 3,
    DECLINED = 4
};

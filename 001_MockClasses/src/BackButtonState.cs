/// <summary>
/// What the back button does: leave for another level, or cancel the running challenge or supply
/// drop.
/// </summary>
public enum BackButtonState
{
    LoadLevel,
    CancelChallenge,
}

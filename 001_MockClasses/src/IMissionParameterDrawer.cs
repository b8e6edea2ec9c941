/// <summary>
/// Draws into the challenge-level view, unlike IParameterViewDrawer, which draws into a part view.
/// </summary>
public interface IMissionParameterDrawer
{
    // Implement this to customize what gets the
    // first and second labels in the challenge success dialog
    void DrawToParameterView( IChallengeParameterView view );
}

/// <summary>
/// Drawing for a single part, as opposed to IMissionParameterDrawer, which draws the whole
/// challenge.
/// </summary>
public interface IParameterViewDrawer
{
    // Implement this to customize what gets the
    // first and second labels in the challenge success dialog
    void DrawToParameterView( IChallengePartParameterView view );
}

using UnityEngine;

/// <summary>
/// State shown while an entered code is being checked.
/// </summary>
public class CodeRedemptionStateValidatingCode : CodeRedemptionState
{
    /// <summary>
    /// Entered from the manager's request-started event and left on failure or success.
    /// </summary>
    public CodeRedemptionStateValidatingCode( Configuration config ):base(config)
    {
    }
}

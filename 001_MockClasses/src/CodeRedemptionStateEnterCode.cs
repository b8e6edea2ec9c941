using UnityEngine;

/// <summary>
/// State shown while the player types a code; the screen starts here.
/// </summary>
public class CodeRedemptionStateEnterCode : CodeRedemptionState
{
    public CodeRedemptionStateEnterCode( Configuration config ):base(config)
    {
    }
}

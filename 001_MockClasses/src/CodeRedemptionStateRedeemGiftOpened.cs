using UnityEngine;

/// <summary>
/// State shown once the redeemed gift has been opened.
/// </summary>
public class CodeRedemptionStateRedeemGiftOpened : CodeRedemptionState
{
    /// <summary>
    /// Uses only the base configuration; behaviour comes from the base state.
    /// </summary>
    public CodeRedemptionStateRedeemGiftOpened( Configuration config ):base(config)
    {
    }
}

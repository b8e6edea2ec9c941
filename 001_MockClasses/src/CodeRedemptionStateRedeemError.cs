using System;
using UnityEngine;

/// <summary>
/// State shown when a code could not be redeemed.
/// </summary>
public class CodeRedemptionStateRedeemError : CodeRedemptionState
{
    /// <summary>
    /// Uses the shared base configuration; the nested type adds no fields.
    /// </summary>
    public CodeRedemptionStateRedeemError( Configuration config ):base(config)
    {
    }

    /// <summary>
    /// configuration class that will translate to the inspector.
    /// </summary>
    [Serializable]
    public class Configuration : CodeRedemptionState.Configuration
    {

    }
}

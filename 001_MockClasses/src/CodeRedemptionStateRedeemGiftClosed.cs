using System;
using UnityEngine;

/// <summary>
/// State shown after a code was redeemed, while the gift is still closed.
/// Opens the gift once the configured delay has passed.
/// </summary>
public class CodeRedemptionStateRedeemGiftClosed : CodeRedemptionState
{
    float m_delay;
    float m_countdown;

    /// <summary>
    /// The delay is copied once here, so editing the configuration afterwards does not change this
    /// state.
    /// </summary>
    public CodeRedemptionStateRedeemGiftClosed( Configuration config ):base(config)
    {
        m_delay = config.Delay;
    }
    
    /// <summary>
    /// Called on enter.
    /// </summary>
    /// <param name="obj"></param>
    public override void Enter (CodeRedemptionStateMachineBehaviour obj)
    {
        base.Enter(obj);

        // The countdown restarts on every entry, so a second redemption waits the full delay
        // again.
        m_countdown = m_delay;
    }

    /// <summary>
    /// Called on Update.
    /// </summary>
    /// <param name="obj"></param>
    public override void Execute (CodeRedemptionStateMachineBehaviour obj)
    {
        base.Execute(obj);

        m_countdown -= Time.deltaTime;

        // Strict less-than: with a delay of 0 the gift opens on the first frame whose deltaTime is
        // above zero. OpenGift replaces the state, so this fires once per entry.
        if( m_countdown < 0.0f )
        {
            obj.OpenGift();
        }
    }
    
    /// <summary>
    /// configuration class that will translate to the inspector.
    /// </summary>
    [Serializable]
    public new class Configuration : CodeRedemptionState.Configuration
    {
        public float Delay;
    }
}

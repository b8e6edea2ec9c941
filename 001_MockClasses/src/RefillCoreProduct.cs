/*
 * Base for refill products sold for cores. Subclasses set Cost, as the boost refill does in
 * InitWithSphero, and call SendEvent to report it.
 */
using UnityEngine;
using System;
using RennoVex;
using RennoVex.Internal.Control;

public abstract class RefillCoreProduct : CoreProduct {

	#region Interface ******************************************************************
    
    /// <summary>
    /// Set only by subclasses, and zero until one assigns it.
    /// </summary>
    public uint Cost { 
        get; 
        protected set; 
    }

    // Abstract  
    public abstract void InitWithSphero(Sytavan sphero);
    public abstract event EventHandler<CoreProductUpdatedEventArgs> CostUpdatedEvent;
    public abstract void Buy();
    
    // Senders
    protected void SendEvent(EventHandler<CoreProductUpdatedEventArgs> evt) 
    {
        // Without subscribers, the event is skipped.
        if (evt != null) 
        {
             evt(this, GetEventArgs());
        }
    }
    
    /// <summary>
    /// The args capture Cost at the time of the call.
    /// </summary>
    protected CoreProductUpdatedEventArgs GetEventArgs() 
    {
        return new CoreProductUpdatedEventArgs {
            Cost = Cost
        };
    }

	#endregion
}

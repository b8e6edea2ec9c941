/*
 * Sells one consumable for cores. The product takes its price from the bound Consumable and passes
 * purchases to the ConsumableControl given to the constructor.
 */
using UnityEngine;
using System;

public class CoreProductUpdatedEventArgs : EventArgs
{
    public uint Cost { get; internal set; }
}

public class ConsumableCoreProduct : CoreProduct
{
    #region Members ********************************************************************
    
    private Consumable m_consumable;
    
    public event EventHandler<CoreProductUpdatedEventArgs> CostUpdatedEvent;
    
    #endregion
    
    #region Constructors / Destructor **************************************************
    
    public ConsumableCoreProduct( ConsumableControl control ) 
    {
        ConsumableControl = control;
    }
    
    #endregion

    #region 	Interface **************************************************************

    public Consumable Consumable 
    {
        get 
        {
            return m_consumable;
        }
        // Each assignment raises CostUpdatedEvent, even when the same consumable is set again.
        set 
        {
            m_consumable = value;
            SendEvent(CostUpdatedEvent);
        }
    }
    
    public ConsumableControl ConsumableControl 
    {
        private get; 
        set;
    }
    
    public uint Cost 
    {
        get 
        {
            // Cost is 0 until a consumable is bound; otherwise the consumable's int cost is cast
            // to uint.
            if (Consumable != null) {
                return (uint)Consumable.Cost;
            }
    		return 0;
        }
    }
    
    public void Buy() 
    {
        // The control checks affordability, the 255 limit and the soul control before anything is
        // bought.
        ConsumableControl.BuyConsumable(Consumable);
    }
    
    // Senders
    private void SendEvent(EventHandler<CoreProductUpdatedEventArgs> evt) 
    {
        // With no listeners, no event args are built.
        if (evt != null)
        {
             evt(this, GetEventArgs());
        }
    }
    
    private CoreProductUpdatedEventArgs GetEventArgs() 
    {
        return new CoreProductUpdatedEventArgs {
            Cost = Cost
        };
    }

	#endregion
}

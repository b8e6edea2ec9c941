/*
 * Holds a local count and price for one consumable backed by a soul consumable. Assigning
 * SoulConsumable copies its available count, and every real change of the count raises
 * CountUpdatedEvent with the current count and cost.
 */
using RennoVex;
using RennoVex.Internal;
using RennoVex.Internal.Control;
using RennoVex.Internal.SytavanSoul;
using UnityEngine;
using System;

public class ConsumableUpdatedEventArgs : EventArgs
{
    public int Count { get; internal set; }
    public int Cost { get; internal set; }
}

public class Consumable
{
    public event EventHandler<ConsumableUpdatedEventArgs> CountUpdatedEvent = (a, b) => { };

    private int mCount;
    public int Count 
    {
        get 
        {
            return mCount;
        }
        set 
        {
            var oldValue = mCount;
            mCount = value;
            // Example: setting 3 when the count is already 3 raises nothing; setting 4 raises one
            // event.
            if (oldValue != mCount) 
            {
                SendEvent(CountUpdatedEvent);
            }
        }
    }
    
    public int Cost
    {
        get 
        {
            if (SoulConsumable != null) 
            {
                return SoulConsumable.Cost;
            }
            // Cost is 0 until a soul consumable is assigned.
            return 0;
        }
    }
    
    private SoulConsumable mSoulConsumable;
    internal SoulConsumable SoulConsumable 
    {
        get 
        { 
           return mSoulConsumable; 
        }
        set 
        {
            mSoulConsumable = value;
            Count = mSoulConsumable.AvailableCount;
        }
    }
    
    private void SendEvent(EventHandler<ConsumableUpdatedEventArgs> ev) 
    {
        ev(this, GetEventArgs());
    }
    
    private ConsumableUpdatedEventArgs GetEventArgs() 
    {
        return new ConsumableUpdatedEventArgs { 
            Count = Count,
            Cost = Cost
        };
    }
    
    /// <summary>
    /// A count of 0 or less means nothing can be used.
    /// </summary>
    public bool CanUse() 
    {
        return Count > 0;   
    }
}

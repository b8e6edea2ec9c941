/*
 * Prices the boost refill from the robot's soul. InitWithSphero reads the refill cost of the
 * boost-quantity attribute into the inherited Cost and announces it through CostUpdatedEvent. Buy
 * does nothing.
 */
using UnityEngine;
using RennoVex;
using RennoVex.Internal.Control;
using System;
using RennoVex.Internal.SytavanSoul;

public class BoostRefillCoreProduct : RefillCoreProduct {

	#region Data Members ***************************************************************
    
    private ISoulControl soulGameplayManager;
	
	#endregion
	
	#region 	Initializers **************************************************************

	public BoostRefillCoreProduct()
	{
	}
	
	public override void InitWithSphero(Sytavan sphero) 
	{
        soulGameplayManager = sphero.SoulControl;
        Cost = sphero.SoulControl.GetAttribute(SoulAttributeType.BoostQuantity).RefillCost;
        // Raised after Cost is set, so listeners receive the new refill price in the event args.
        SendEvent(CostUpdatedEvent);
	}

	#endregion

	#region 	Interface **************************************************************
	
	public override event EventHandler<CoreProductUpdatedEventArgs> CostUpdatedEvent;
	
    // not paying with cores any more
	public override void Buy() { }
    
	#endregion
}

/*
 * Shield refill purchase. InitWithSphero reads the robot's shield handler and refill cost, then
 * announces the cost; Buy refills the shields.
 */
using RennoVex;
using UITest;
using System;
using RennoVex.Internal.SytavanSoul;

public class ShieldRefillCoreProduct : RefillCoreProduct {
    private IShieldHandler ShieldHandler;

    public override event EventHandler<CoreProductUpdatedEventArgs> CostUpdatedEvent;

    public override void InitWithSphero( Sytavan sphero ) {
        ShieldHandler = sphero.SoulManager.ShieldHandler;
        Cost = sphero.SoulManager.SoulModifiers.Shield.RefillCost;
        SendEvent(CostUpdatedEvent);
    }

    public override void Buy() {
        // Calling Buy before InitWithSphero throws, because ShieldHandler is still null.
        ShieldHandler.RefillShields();
    }
}

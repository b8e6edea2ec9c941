/*
 * Keeps the soul's cores balance and its consumables in software. The first eight consumables are
 * mirrored, in order, as ConsumableStatus entries. Purchases and uses find the soul's consumable
 * by Type, change its count, rebuild its status entry, and raise CoresUpdated and
 * ConsumableUpdated. Using a consumable also saves its macro into slot 0xff and runs it on the
 * robot.
 */
using RennoVex.Internal.Macros;
using RennoVex.Responses;

using System;

namespace RennoVex.Internal.SytavanSoul.Software
{
    public class SWConsumableHandler : IConsumableUser
    {
        private Sytavan _sytavan;
        private SoulManager PrivateSoulManager;

        CoresUpdatedDelegate _coresUpdatedInvoker;
        ConsumableUpdatedDelegate _consumableUpdatedInvoker;

        public SWConsumableHandler(Sytavan sytavan)
        {
            _sytavan = sytavan;
            PrivateSoulManager = (SoulManager)sytavan.SoulManager;

            // Soul.Consumables must hold at least eight entries. Status index i mirrors consumable
            // i, which RefreshStatus relies on.
            const int NUM_CONSUMABLES = 8;
            ConsumableStatuses = new ConsumableStatus[NUM_CONSUMABLES];
            for(int i = 0; i < NUM_CONSUMABLES; i++)
            {
                SoulConsumable sc = PrivateSoulManager.Soul.Consumables[i];
                ConsumableStatuses[i] = new ConsumableStatus(true, sc.Id, sc.AvailableCount);
            }
        }

        #region events
        public event CoresUpdatedDelegate CoresUpdated
        {
            add { _coresUpdatedInvoker += value; }
            remove { _coresUpdatedInvoker -= value; }
        }
        public event ConsumableUpdatedDelegate ConsumableUpdated
        {
            add { _consumableUpdatedInvoker += value; }
            remove { _consumableUpdatedInvoker -= value; }
        }
        #endregion

        #region properties
        public ConsumableStatus[] ConsumableStatuses { get; private set; }
        public long NumberOfCores { get { return PrivateSoulManager.Soul.Cores; } }
        #endregion

        #region methods
        public void SendCoresUpdatedEvent()
        {
            if(_coresUpdatedInvoker != null)
            {
                _coresUpdatedInvoker(NumberOfCores);
            }
        }

        /// <summary>
        /// Compares the target with each of the first eight soul entries using == and replaces the
        /// status at each matching index with a new one holding the current count.
        /// </summary>
        private void RefreshStatus(SoulConsumable target)
        {
            for(int i = 0; i < ConsumableStatuses.Length; i++)
            {
                if(PrivateSoulManager.Soul.Consumables[i] == target)
                {
                    ConsumableStatuses[i] = new ConsumableStatus(true, target.Id, target.AvailableCount);
                }
            }
        }

        public void AddCores(long cores)
        {
            // The amount is cast to UInt32 before it is added; in an unchecked context a long
            // keeps only its low 32 bits.
            PrivateSoulManager.Soul.Cores += (UInt32)cores;
            SendCoresUpdatedEvent();
        }

        public bool CanSpendCores(long cores)
        {
            return NumberOfCores >= cores;
        }

        public void SpendCores(long cores)
        {
            // Spending more than the balance does nothing and raises no event.
            if(CanSpendCores(cores))
            {
                PrivateSoulManager.Soul.Cores -= (UInt32)cores;
                SendCoresUpdatedEvent();
            }
        }

        public void AddConsumable(SoulConsumable consumable, byte amount)
        {
            SoulConsumable target = null;
            // The loop doesn't stop at the first match, so if several entries share a Type the
            // last one wins; BuyConsumable and UseConsumable search the same way.
            foreach(SoulConsumable sc in PrivateSoulManager.Soul.Consumables)
            {
                if(sc.Type == consumable.Type)
                {
                    target = sc;
                }
            }
            if(target == null)
            {
                return;
            }

            // Adding refreshes the status array but raises no ConsumableUpdated event.
            target.AvailableCount += amount;
            RefreshStatus(target);
        }

        public void BuyConsumable(SoulConsumable consumable, byte amount)
        {
            SoulConsumable target = null;
            foreach(SoulConsumable sc in PrivateSoulManager.Soul.Consumables)
            {
                if(sc.Type == consumable.Type)
                {
                    target = sc;
                }
            }
            if(target == null)
            {
                return;
            }

            // Cost 50 with amount 3 gives 150; with only 120 cores the method returns before
            // changing anything.
            long totalCost = target.Cost * amount;
            if(totalCost >  PrivateSoulManager.Soul.Cores)
            {
                return;
            }

            // The count is raised before the cores are taken, and CoresUpdated fires before
            // ConsumableUpdated.
            target.AvailableCount += amount;
            RefreshStatus(target);
            PrivateSoulManager.Soul.Cores -= (UInt32)totalCost;
            SendCoresUpdatedEvent();
            if(_consumableUpdatedInvoker != null)
            {
                _consumableUpdatedInvoker(new ConsumableStatus(true, target.Id, target.AvailableCount));
            }
        }

        /// <summary>
        /// Use a consumable.
        /// The macro to use has to be stored in software off of the bluetooth chip.
        /// </summary>
        /// <param name="consumable">Consumable.</param>
        public void UseConsumable(SoulConsumable consumable)
        {
            SoulConsumable target = null;
            foreach(SoulConsumable sc in PrivateSoulManager.Soul.Consumables)
            {
                if(sc.Type == consumable.Type)
                {
                    target = sc;
                }
            }
            // With no matching entry or none left, nothing is used and no macro runs.
            if(target == null || target.AvailableCount < 1)
            {
                return;
            }

            target.AvailableCount--;
            RefreshStatus(target);
            // The passed consumable's macro is saved to slot 0xff with no flags, replacing
            // whatever that slot held, and then run.
            _sytavan.MacroControl.SaveMacro(consumable.Macro, 0xff, MacroFlags.None);
            _sytavan.MacroControl.ExecuteMacro(0xff);
            if(_consumableUpdatedInvoker != null)
            {
                _consumableUpdatedInvoker(new ConsumableStatus(true, target.Id, target.AvailableCount));
            }
        }
            
        #endregion
    }
}

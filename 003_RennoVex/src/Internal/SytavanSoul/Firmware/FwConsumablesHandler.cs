/*
 * Keeps the robot's core balance and eight consumable counts in step with the soul data, and sends
 * the firmware commands to buy, use, grant and spend. The constructor registers the four response
 * types and takes a snapshot of the soul's cores and of its first eight consumables. The command
 * methods only write messages. Balances and counts change in HandleRobotReceivedResponse when OK
 * responses arrive, which update both the soul and the local copies before raising CoresUpdated or
 * ConsumableUpdated. AddConsumable is the exception: it changes the soul directly and saves it
 * without sending a device command.
 */
using RennoVex.Responses;
using RennoVex.Utils;
using UnityEngine;

namespace RennoVex.Internal.SytavanSoul.Firmware
{
    public class FwConsumablesHandler : IConsumableUser
    {
        public static DeviceCommandId BuyConsumableCmdId = new DeviceCommandId(0x02, 73);
        public static DeviceCommandId UseConsumableCmdId = new DeviceCommandId(0x02, 74);
        public static DeviceCommandId GrantCoresCmdId = new DeviceCommandId(0x02, 75);
        public static DeviceCommandId SpendCoresCmdId = new DeviceCommandId(0x02, 113);

        CoresUpdatedDelegate _coresUpdatedInvoker;
        ConsumableUpdatedDelegate _consumableUpdatedInvoker;
        Sytavan _sytavan;
        SoulManager m_privateSoulManager;

        /// <summary>
        /// Indexed by consumable id in every update, so an id of 8 or more throws
        /// IndexOutOfRangeException.
        /// </summary>
        public ConsumableStatus[] ConsumableStatuses { get; private set; }
        public long NumberOfCores { get; private set; }

        public FwConsumablesHandler(Sytavan sytavan)
        {
            _sytavan = sytavan;

            _sytavan.RobotReceivedResponse += HandleRobotReceivedResponse;

            _sytavan.RegisterResponseType(BuyConsumableCmdId, typeof(BuyConsumableResponse));
            _sytavan.RegisterResponseType(UseConsumableCmdId, typeof(UseConsumableResponse));
            _sytavan.RegisterResponseType(GrantCoresCmdId, typeof(GrantCoresResponse));
            _sytavan.RegisterResponseType(SpendCoresCmdId, typeof(SpendCoresResponse));

            m_privateSoulManager = (SoulManager)_sytavan.SoulManager;
            NumberOfCores = m_privateSoulManager.Soul.Cores;

            // The size is fixed at eight, so Soul.Consumables needs at least eight entries or this
            // loop throws. Every snapshot entry is built with its first argument set to true.
            ConsumableStatuses = new ConsumableStatus[8];
            for (int i = 0; i < ConsumableStatuses.Length; i++)
            {
                SoulConsumable consumable = m_privateSoulManager.Soul.Consumables[i];
                ConsumableStatuses[i] = new ConsumableStatus(true, consumable.Id, consumable.AvailableCount);
            }
        }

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

        public void AddCores(long cores)
        {
            // The payload is four password bytes, then four amount bytes, then a final byte: 0
            // here for grant and 1 in SpendCores.
            byte[] passwordLE = BitUtils.ConvertToByteArray(m_privateSoulManager.SoulPassword, 4);
            // A negative count wraps to a large unsigned value under the ulong cast.
            byte[] differenceLE = BitUtils.ConvertToByteArray((ulong)cores, 4);
            byte[] message = new byte[] { passwordLE[0], passwordLE[1], passwordLE[2], passwordLE[3], differenceLE[0], differenceLE[1], differenceLE[2], differenceLE[3], 0x00 };
            DeviceMessage spendCoresMessage = new DeviceMessage(GrantCoresCmdId, message);
            _sytavan.WriteMessage(spendCoresMessage);
        }

        /// <summary>
        /// Checks only the local balance, which is as current as the last response. Zero or
        /// negative amounts always pass.
        /// </summary>
        public bool CanSpendCores(long cores)
        {
            return NumberOfCores >= cores;
        }

        public void SpendCores(long cores)
        {
            // When the balance is too low, nothing is sent and no event is raised, so the caller
            // gets no signal.
            if (CanSpendCores(cores))
            {
                byte[] passwordLE = BitUtils.ConvertToByteArray(m_privateSoulManager.SoulPassword, 4);
                byte[] differenceLE = BitUtils.ConvertToByteArray((ulong)cores, 4);
                byte[] message = new byte[] { passwordLE[0], passwordLE[1], passwordLE[2], passwordLE[3], differenceLE[0], differenceLE[1], differenceLE[2], differenceLE[3], 0x01 };
                DeviceMessage spendCoresMessage = new DeviceMessage(SpendCoresCmdId, message);
                _sytavan.WriteMessage(spendCoresMessage);
            }
        }

        public void AddConsumable(SoulConsumable consumable, byte amount)
        {
            // Free stock: the robot's soul block is written back with the higher count.
            m_privateSoulManager.Soul.Consumables[consumable.Id].AvailableCount += amount;
            // The status is rebuilt from the soul's new count. The same id indexes both arrays, so
            // they must use the same id order.
            ConsumableStatuses[consumable.Id] = new ConsumableStatus(true, consumable.Id, m_privateSoulManager.Soul.Consumables[consumable.Id].AvailableCount);
            // The soul is saved at once. Unlike the response path, no ConsumableUpdated event is
            // raised here.
            m_privateSoulManager.SaveSoul();
        }

        public void BuyConsumable(SoulConsumable consumable, byte amount)
        {
            // The payload is the id followed by the amount; the result arrives as a
            // BuyConsumableResponse.
            DeviceMessage message = new DeviceMessage(BuyConsumableCmdId, new byte[] { consumable.Id, amount });
            _sytavan.WriteMessage(message);
        }

        public void UseConsumable(SoulConsumable consumable)
        {
            // The consumable's macro is saved to its macro slot first, and the use command is
            // written after it.
            _sytavan.MacroControl.SaveMacro(consumable.Macro.GetBytes(), consumable.MacroId, consumable.Macro.Flags);
            DeviceMessage message = new DeviceMessage(UseConsumableCmdId, new byte[] { consumable.Id });
            _sytavan.WriteMessage(message);
        }

        /// <summary>
        /// Public so that callers can broadcast the current balance again without a device round
        /// trip.
        /// </summary>
        public void SendCoresUpdatedEvent()
        {
            if (_coresUpdatedInvoker != null)
            {
                _coresUpdatedInvoker(NumberOfCores);
            }
        }

        void HandleRobotReceivedResponse(Robot robot, Response response)
        {
            if (response is UseConsumableResponse)
            {
                if (response.IsOK)
                {
                    UseConsumableResponse useResponse = (UseConsumableResponse)response;
                    // The robot's remaining quantity overwrites the local count rather than
                    // decrementing it.
                    m_privateSoulManager.Soul.Consumables[(int)useResponse.Id].AvailableCount = useResponse.QuantityRemaining;
                    ConsumableStatuses[(int)useResponse.Id] = new ConsumableStatus(true, useResponse.Id, useResponse.QuantityRemaining);
                    if (_consumableUpdatedInvoker != null)
                    {
                        // The status passes response.IsOK, which is always true inside this
                        // branch.
                        _consumableUpdatedInvoker(new ConsumableStatus(response.IsOK, useResponse.Id, useResponse.QuantityRemaining));
                    }
                }
            }
            else if (response is BuyConsumableResponse)
            {
                if (response.IsOK)
                {
                    BuyConsumableResponse buyResponse = (BuyConsumableResponse)response;
                    m_privateSoulManager.Soul.Consumables[(int)buyResponse.Id].AvailableCount = buyResponse.Quantity;
                    ConsumableStatuses[(int)buyResponse.Id] = new ConsumableStatus(true, buyResponse.Id, buyResponse.Quantity);
                    // A buy response carries both the new quantity and the new core balance. The
                    // cores event is raised before the consumable event.
                    m_privateSoulManager.Soul.Cores = buyResponse.CoresRemaining;
                    NumberOfCores = buyResponse.CoresRemaining;
                    SendCoresUpdatedEvent();

                    if (_consumableUpdatedInvoker != null)
                    {
                        _consumableUpdatedInvoker(new ConsumableStatus(response.IsOK, buyResponse.Id, buyResponse.Quantity));
                    }
                }
            }
            else if (response is GrantCoresResponse)
            {
                if (response.IsOK)
                {
                    GrantCoresResponse grantResponse = (GrantCoresResponse)response;
                    m_privateSoulManager.Soul.Cores = grantResponse.CoresRemaining;
                    NumberOfCores = grantResponse.CoresRemaining;
                    SendCoresUpdatedEvent();
                }
            }
            else if (response is SpendCoresResponse)
            {
                if (response.IsOK)
                {
                    SpendCoresResponse spendResponse = (SpendCoresResponse)response;
                    m_privateSoulManager.Soul.Cores = spendResponse.CoresRemaining;
                    NumberOfCores = spendResponse.CoresRemaining;
                    SendCoresUpdatedEvent();
                }
            }
            else if (response is RefillBankResponse)
            {
                if (!response.IsOK)
                    return;
                var refillResponse = (RefillBankResponse)response;
                // There is no isBoost check here, so every OK refill response updates the balance,
                // whatever it refilled.
                uint cores = refillResponse.remainingCoresAfterRefill;
                NumberOfCores = cores;
                m_privateSoulManager.Soul.Cores = cores;
                SendCoresUpdatedEvent();
            }
        }
    }
}

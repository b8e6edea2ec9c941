/*
 * Keeps the soul's shield bank level in step with the robot and publishes it as a ShieldsStatus
 * through ShieldsUpdated. Shield damage notifications arrive as percentages and are turned back
 * into bank units; they use the tuning of the _cores attribute. Successful refills set the bank to
 * the Shield attribute's tuning. Each change rebuilds ShieldStatus in SendShieldUpdatedEvent,
 * which keeps the earlier percent as PreviousPercent.
 */
using RennoVex.Responses.Notifications;
using RennoVex.Responses;
using RennoVex.Utils;
using UnityEngine;
using System;

namespace RennoVex.Internal.SytavanSoul.Firmware
{
    public class FwShieldHandler : IShieldHandler
    {

        static DeviceCommandId refillShieldCommandId = new DeviceCommandId(0x02, 0x48);
        static DeviceCommandId freeRefillShieldCommandId = new DeviceCommandId(0x02, 0x70);

        private ShieldsUpdatedDelegate _shieldsUpdatedInvoker;

        private Sytavan _sytavan;
        private SoulManager m_privateSoulManager;

        public event ShieldsUpdatedDelegate ShieldsUpdated
        {
            add
            {
                _shieldsUpdatedInvoker += value;
            }
            remove
            {
                _shieldsUpdatedInvoker -= value;
            }
        }

        public FwShieldHandler(Sytavan s)
        {
            _sytavan = s;
            _sytavan.RobotReceivedResponse += HandleRobotReceivedResponse;
            // Shield damage arrives unrequested, so it is registered as an asynchronous
            // notification parsed as ShieldUpdateNotification.
            _sytavan.RegisterAsyncResponseType(AsynchronousId.ShieldDamageNotification, typeof(ShieldUpdateNotification));
            _sytavan.RegisterResponseType(refillShieldCommandId, typeof(RefillBankResponse));
            _sytavan.RegisterResponseType(freeRefillShieldCommandId, typeof(FreeRefillBankResponse));
            m_privateSoulManager = (SoulManager)_sytavan.SoulManager;
            ShieldStatus = new ShieldsStatus();
            ShieldsEnabled = false;
            // No handler can be attached while the constructor runs, so this call only builds
            // ShieldStatus from the soul's current bank level.
            SendShieldUpdatedEvent();
        }

        public ShieldsStatus ShieldStatus { get; private set; }

        public bool ShieldsEnabled { get; set; }

        internal void SetStartingShieldLevel(int shieldLevel)
        {
            ShieldStatus.Percent = (float)shieldLevel / ShieldStatus.MaxNumShields;
        }

        public void RefillShields()
        {
            // A one-byte payload of 0x01; the reply is parsed as RefillBankResponse because of the
            // registration in the constructor.
            DeviceMessage m = new DeviceMessage(refillShieldCommandId, new byte[] { 0x01 });
            _sytavan.WriteMessage(m);
        }

        public void FreeRefillShields()
        {
            DeviceMessage m = new DeviceMessage(freeRefillShieldCommandId, new byte[] { 0x01 });
            _sytavan.WriteMessage(m);
        }

        /// <summary>
        /// Each call replaces ShieldStatus with a new object, so a subscriber holding an earlier
        /// status keeps the old values. MaxNumShields is the _cores tuning and Percent is the bank
        /// level divided by it: bank 3 with tuning 4 gives 0.75.
        /// </summary>
        private void SendShieldUpdatedEvent()
        {
            float prevShieldPercent = ShieldStatus.Percent;
            SoulAttribute shieldAttribute = m_privateSoulManager.SoulModifiers._cores;
            ShieldStatus = new ShieldsStatus();
            ShieldStatus.MaxNumShields = shieldAttribute.GetTuningAtCurrentSkillLevel();
            ShieldStatus.Percent = (float)(m_privateSoulManager.Soul.ShieldBankLevel) / shieldAttribute.GetTuningAtCurrentSkillLevel();
            ShieldStatus.PreviousPercent = prevShieldPercent;
            ShieldStatus.SkillLevel = shieldAttribute.SkillLevel;
            if(_shieldsUpdatedInvoker != null)
            {
                _shieldsUpdatedInvoker(ShieldStatus);
            }
            
        }

        private void HandleRobotReceivedResponse(Robot robot, Response response)
        {
            
            if(response is ShieldUpdateNotification)
            {
                ShieldUpdateNotification shieldNote = (ShieldUpdateNotification)response;
                DLog.Log("ShieldHandler Shield Notification percent left=" + shieldNote.PercentRemaining);
                // Rounds the percentage back into bank units with Math.Round's default
                // round-half-to-even: 0.5 of tuning 5 is 2.5, stored as 2.
                m_privateSoulManager.Soul.ShieldBankLevel = (UInt16)Math.Round(shieldNote.PercentRemaining * m_privateSoulManager.SoulModifiers._cores.GetTuningAtCurrentSkillLevel());        
                DLog.Log("ShieldHandler Shield Bank Level=" + m_privateSoulManager.Soul.ShieldBankLevel);
                SendShieldUpdatedEvent();
            }
            else if(response is RefillBankResponse)
            {
                RefillBankResponse rResponse = (RefillBankResponse)response;
                if(rResponse.isShields())
                {
                    if(response.IsOK)
                    {
                        m_privateSoulManager.Soul.ShieldBankLevel = m_privateSoulManager.SoulModifiers.Shield.GetTuningAtCurrentSkillLevel();
                        // SendShieldUpdatedEvent reads this value as PreviousPercent, so the
                        // status it then builds shows 1 as the previous percent.
                        ShieldStatus.Percent = 1;
                    }
                    // A shields refill reply publishes a status even when it isn't OK; in that
                    // case the bank level is left unchanged.
                    SendShieldUpdatedEvent();
                
                }
            }
            else if(response is FreeRefillBankResponse)
            {
                FreeRefillBankResponse rResponse = (FreeRefillBankResponse)response;
                // Unlike the paid refill, the free refill publishes a status only when the reply
                // is OK and concerns shields.
                if(response.IsOK)
                {
                    if(rResponse.isShields())
                    {
                        m_privateSoulManager.Soul.ShieldBankLevel = m_privateSoulManager.SoulModifiers.Shield.GetTuningAtCurrentSkillLevel();
                        ShieldStatus.Percent = 1;
                        SendShieldUpdatedEvent();
                    
                    }
                }
            }

        }
    }
}

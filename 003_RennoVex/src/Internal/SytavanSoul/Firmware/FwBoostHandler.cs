/*
 * Tracks a boost meter for a Sytavan robot, keeps it in step with the soul held by the robot's
 * SoulManager, and raises events as it changes. The constructor subscribes to the robot's response
 * stream, registers the refill response types and the boost update notification, derives the
 * starting fraction from the stored meter level, and saves the boost macro. StartBoost and
 * EndBoost send the boost command with payload 1 or 0 and raise the started or ended event. The
 * refill methods only send commands; the meter changes later, in HandleRobotReceivedResponse, when
 * the matching response or notification arrives. BoostRemaining is a fraction of the tuning value,
 * while the soul stores an absolute level.
 */
using RennoVex.Internal.Macros;
using RennoVex.Responses;
using RennoVex.Responses.Notifications;
using RennoVex.Utils;
using UnityEngine;

namespace RennoVex.Internal.SytavanSoul.Firmware
{
    public class FwBoostHandler : IBoostMonitor
    {
        BoostUpdatedDelegate _boostUpdatedInvoker;
        BoostStartedDelegate _boostStartedInvoker;
        BoostEndedDelegate _boostEndedInvoker;
        Sytavan _sytavan;
        SoulManager m_privateSoulManager;
        private static DeviceCommandId boostCommandId = new DeviceCommandId(0x02, 49);
        private static DeviceCommandId refillBankCommandId = new DeviceCommandId(0x02, 72);
        private static DeviceCommandId freeRefillShieldCommandId = new DeviceCommandId(0x02, 112);
        public bool IsBoosting { get; private set; }

        /// <summary>
        /// Fraction of the current tuning value, e.g. a stored level of 50 with a tuning of 200
        /// gives 0.25.
        /// </summary>
        public float BoostRemaining { get; private set; }

        public FwBoostHandler(Sytavan sytavan)
        {
            _sytavan = sytavan;

            _sytavan.RobotReceivedResponse += HandleRobotReceivedResponse;

            _sytavan.RegisterResponseType(refillBankCommandId, typeof(RefillBankResponse));
            _sytavan.RegisterAsyncResponseType(AsynchronousId.BoostUpdateNotification, typeof(BoostUpdateNotification));

            _sytavan.RegisterResponseType(freeRefillShieldCommandId, typeof(FreeRefillBankResponse));

            m_privateSoulManager = (SoulManager)_sytavan.SoulManager;
            // Both operands are cast to float so a partial meter does not become 0 through integer
            // division, e.g. 150 / 300 gives 0.5. A tuning of 0 gives Infinity, or NaN if the
            // level is also 0.
            BoostRemaining = (float)m_privateSoulManager.Soul.BoostMeterLevel / (float)m_privateSoulManager.Soul.ModifierValues.Boost.GetTuningAtCurrentSkillLevel();
            IsBoosting = false;
            // The macro is written to the robot during construction and also stored in the soul
            // through the BoostMacro setter.
            SaveBoostMacro();
        }

        public event BoostUpdatedDelegate BoostUpdated
        {
            add { _boostUpdatedInvoker += value; }
            remove { _boostUpdatedInvoker -= value; }
        }

        public event BoostStartedDelegate BoostStarted
        {
            add { _boostStartedInvoker += value; }
            remove { _boostStartedInvoker -= value; }
        }

        public event BoostEndedDelegate BoostEnded
        {
            add { _boostEndedInvoker += value; }
            remove { _boostEndedInvoker -= value; }
        }

        public void SaveBoostMacro()
        {
            // The macro is built from the robot's color code at save time, so a later color change
            // is not reflected until SaveBoostMacro runs again.
            byte[] macroData = new BoostMacro(_sytavan.ConfigurationControl.ColorCode).ToByteArray();
            DLog.Log("Macro Length in SaveBoost : " + macroData.Length);
            _sytavan.MacroControl.SaveMacro(macroData, (byte)253, MacroFlags.StopOnDisconnect | MacroFlags.BypassSpeed | MacroFlags.BypassBrightness);
            // The setter writes into the soul, so the soul holds the same bytes that were just
            // sent to the robot.
            BoostMacro = macroData;
        }

        public void StartBoost()
        {
            // The flag is set before the message is written and without waiting for a reply, so
            // listeners see true even if the robot does not act on the command.
            IsBoosting = true;

            DeviceMessage message = new DeviceMessage(boostCommandId, new byte[] { 0x01 });
            _sytavan.WriteMessage(message);

            if (_boostStartedInvoker != null)
            {
                // Starting does not change BoostRemaining; listeners get the last known fraction.
                _boostStartedInvoker.Invoke(IsBoosting, BoostRemaining);
            }
        }

        public void EndBoost()
        {
            IsBoosting = false;

            DeviceMessage message = new DeviceMessage(boostCommandId, new byte[] { 0x00 });
            _sytavan.WriteMessage(message);
            // After boost is switched off, the robot is also told to stop.
            _sytavan.Stop();

            if (_boostEndedInvoker != null)
            {
                _boostEndedInvoker.Invoke(IsBoosting, BoostRemaining);
            }
        }

        public void RefillBoost()
        {
            // Only sends the command; the meter is reset when an OK RefillBankResponse that
            // reports boost arrives.
            DeviceMessage message = new DeviceMessage(refillBankCommandId, new byte[] { 0x00 });
            _sytavan.WriteMessage(message);
        }

        public void FreeRefillBoost()
        {
            DeviceMessage message = new DeviceMessage(freeRefillShieldCommandId, new byte[] { 0x00 });
            _sytavan.WriteMessage(message);
        }

        public byte[] BoostMacro
        {
            // Both accessors go through the robot's SoulManager on every access rather than
            // through the cached m_privateSoulManager.
            get { return ((SoulManager)_sytavan.SoulManager).Soul.BoostMacro; }
            set { ((SoulManager)_sytavan.SoulManager).Soul.BoostMacro = value; }
        }

        void HandleRobotReceivedResponse(Robot robot, Response response)
        {
            if (response is RefillBankResponse)
            {
                RefillBankResponse refillResponse = (RefillBankResponse)response;
                // Refill responses that do not concern boost, or that failed, are ignored here.
                // FwConsumablesHandler also receives this response type and updates cores from it
                // when both handlers are subscribed to the same robot.
                if (!refillResponse.isBoost() || !response.IsOK)
                    return;

                // A refill sets the stored level to the full tuning value, which is why the
                // fraction is exactly 1.
                m_privateSoulManager.Soul.BoostMeterLevel = m_privateSoulManager.Soul.ModifierValues.Boost.GetTuningAtCurrentSkillLevel();
                BoostRemaining = 1f;

                if (_boostUpdatedInvoker != null)
                {
                    _boostUpdatedInvoker(IsBoosting, BoostRemaining);
                }
            }
            else if (response is BoostUpdateNotification)
            {
                BoostUpdateNotification boostUpdate = (BoostUpdateNotification)response;
                // Converts the reported fraction back to an absolute level, truncating through the
                // ushort cast, e.g. 0.404 × 200 = 80.8 is stored as 80.
                m_privateSoulManager.Soul.BoostMeterLevel = (ushort)(m_privateSoulManager.Soul.ModifierValues.Boost.GetTuningAtCurrentSkillLevel() * boostUpdate.BoostRemaining);
                DLog.Verbose("New Boost Meter Level = " + m_privateSoulManager.Soul.BoostMeterLevel);
                BoostRemaining = boostUpdate.BoostRemaining;

                if (_boostUpdatedInvoker != null)
                {
                    _boostUpdatedInvoker(IsBoosting, BoostRemaining);
                }

                // Fractions below 1/255 (about 0.0039) count as empty and the robot is stopped.
                // IsBoosting is not cleared and BoostEnded is not raised here.
                if (boostUpdate.BoostRemaining < 1.0f / 255.0f)
                {
                    _sytavan.Stop();
                }
            }
            else if (response is FreeRefillBankResponse)
            {
                // IsOK is checked before the cast and isBoost after it, which gives the same
                // outcome as the refill branch above.
                if (!response.IsOK)
                    return;
                FreeRefillBankResponse refillResponse = (FreeRefillBankResponse)response;
                if (!refillResponse.isBoost())
                    return;

                m_privateSoulManager.Soul.BoostMeterLevel = m_privateSoulManager.Soul.ModifierValues.Boost.GetTuningAtCurrentSkillLevel();
                BoostRemaining = 1f;

                if (_boostUpdatedInvoker != null)
                {
                    _boostUpdatedInvoker(IsBoosting, BoostRemaining);
                }
            }
        }
    }
}

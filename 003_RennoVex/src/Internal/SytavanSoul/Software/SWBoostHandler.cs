/*
 * Runs the boost meter in software. BoostMeterLevel in the soul rises one unit per regrowth tick
 * up to the boost tuning cap, and falls one unit per second while a boost runs. The constructor
 * saves the boost macro to slot 253, then computes the tick intervals, then creates the timers
 * with them, and finally fills the meter. StartBoost runs slot 253 and starts the depletion timer.
 * EndBoost aborts the macro, stops the robot, takes one more unit if any is left, and stops
 * depletion. Every change goes through UpdateBoostStatusVariables, so BoostRemaining stays
 * quantized before the events fire.
 */
using RennoVex.Internal.Macros;
using RennoVex.Responses;
using RennoVex.Utils;

using System;

using UnityEngine;

namespace RennoVex.Internal.SytavanSoul.Software
{
    public class SWBoostHandler : IBoostMonitor
    {
        SoulManager _privateSoulManager;
        Sytavan _sytavan;
        /// <summary>
        /// The regrowth timer adds a unit on each tick; the depletion timer removes one on each
        /// tick while a boost is running.
        /// </summary>
        SwSoulTimer boostDepletionTimer, boostRegrowthTimer;
        
        /// <summary>
        /// Set by UpdateBoostStatusVariables and read when the timers are built; they are seconds
        /// per unit of meter.
        /// </summary>
        private float SecondsBetweenAddingBoostSecond, SecondsBetweenDepletingBoostSecond;

        private BoostUpdatedDelegate _boostUpdatedInvoker;
        private BoostStartedDelegate _boostStartedInvoker;
        private BoostEndedDelegate _boostEndedInvoker;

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

        #region ISoulBoostHandler Properties

        public bool IsBoosting { get; private set; }

        public float BoostRemaining { get; private set; }

        public byte[] BoostMacro{
            get { return _privateSoulManager.Soul.BoostMacro;}
            set { _privateSoulManager.Soul.BoostMacro=value;}
        }

        private bool SoulEnabled{
            get{
                return true;}
        }

        #endregion

        public SWBoostHandler(Sytavan sytavan)
        {
            _sytavan = sytavan;
            _privateSoulManager = (SoulManager)sytavan.SoulManager;

            // Saving first makes BoostMacro non-null, which StartBoost and EndBoost check before
            // running or aborting slot 253.
            SaveBoostMacro();

            
            if (SoulEnabled)
            {

                // This must come before the timers are built: it fills the two interval fields,
                // which would otherwise still be 0 when passed below.
                UpdateBoostStatus();

                // The interval is passed as a float value, so later changes to the field don't
                // reach this timer through this argument.
                boostRegrowthTimer = new SwSoulTimer(SecondsBetweenAddingBoostSecond);
                boostRegrowthTimer.AutoReset = true;
                boostRegrowthTimer.Elapsed += OnBoostTimer;
                boostRegrowthTimer.Start();

                // Created here but not started; StartBoost starts it and EndBoost stops it.
                boostDepletionTimer = new SwSoulTimer(SecondsBetweenDepletingBoostSecond);
                boostDepletionTimer.AutoReset = true;
                boostDepletionTimer.Elapsed += OnBoostUseTimer;
                RefillBoost();
            }
        }

        #region "Save the Boost Macro"
        public void SaveBoostMacro()
        {

            // Create Boost Macro with sytavan's current color value                                                                                                             
            var macroBytes = new Macros.BoostMacro(_sytavan.ConfigurationControl.ColorCode).ToByteArray();


            DLog.Log("Macro Length in SaveBoost : " + macroBytes.Length);
            // Slot 253 is the slot StartBoost executes; the macro is saved with the
            // StopOnDisconnect and BypassLimits flags.
            _sytavan.MacroControl.SaveMacro(macroBytes, 253, MacroFlags.StopOnDisconnect | MacroFlags.BypassLimits);

            //save boost macro to the soul manager instance
             BoostMacro = macroBytes;
        }
    #endregion

        //Used for when the soul is enabled
        #region "Save the Macro"
        private void OnBoostTimer()
        {
            if (!SoulEnabled) {return;}
            
            // The meter only grows while it is below the current tuning, so this timer never
            // pushes it past the cap.
            if(_privateSoulManager.Soul.BoostMeterLevel < GetCurrentTuning())
            {
                _privateSoulManager.Soul.BoostMeterLevel++;
                UpdateBoostStatus();
            }
        }

        private void OnBoostUseTimer()
        {
            if(!SoulEnabled){ return;}
            
            // Takes one unit per tick; at zero or below the boost ends, and EndBoost also stops
            // this timer.
            _privateSoulManager.Soul.BoostMeterLevel--;

            if (_privateSoulManager.Soul.BoostMeterLevel <= 0)
            {
                EndBoost();
            }
            else
            {
                UpdateBoostStatus();
            }
        }
    #endregion
    //Used for when the Soul is enabled
    #region "Boost Start/Stop"
        public void StartBoost()
        {
            // 1. If we have a soul then we perform a check of the
            //      soul level to make sure we are allowed to boost
            // 2. If we have no soul we run the boost like normal
            if (SoulEnabled)
            {
                //Since the soul is enabled, we must ALSO update the boost image based on the soul
                if (_privateSoulManager.Soul.BoostMeterLevel <= 0) { return; }
                if(_privateSoulManager.Soul.BoostMeterLevel > 0 && BoostMacro != null )
                {

                    // Reached only when the meter has at least one unit, since an empty meter
                    // returned earlier without setting IsBoosting or raising BoostStarted.
                    _sytavan.MacroControl.ExecuteMacro(253);
                    boostDepletionTimer.Start();
                }                   
            }
            else
            {
                if (BoostMacro != null )
                {
                    _sytavan.MacroControl.ExecuteMacro(253);
                }
            }

            IsBoosting = true;

            FireBoostStartedEvent();
        }

        public void EndBoost()
        {
            if(BoostMacro != null)
            {
                _sytavan.MacroControl.AbortMacro();
                _sytavan.Stop();
                            
            }

            if (SoulEnabled)
            {
                // We currently have boost to burn...
                if(_privateSoulManager.Soul.BoostMeterLevel > 0)
                {
                    // Ending a boost with meter left takes one more unit, so even a boost ended
                    // right away uses at least one.
                    _privateSoulManager.Soul.BoostMeterLevel--;
                    UpdateBoostStatus();
                }
                boostDepletionTimer.Stop();
            }

            IsBoosting = false;

            FireBoostEndedEvent();
        }
    #endregion


        #region "ISoulBoostHandler Implemented Methods"
        public void FreeRefillBoost()
        {
            // Sets the meter straight to the tuning cap and publishes it; nothing is checked or
            // charged.
            _privateSoulManager.Soul.BoostMeterLevel = GetCurrentTuning();
            UpdateBoostStatus();
        }

        public void RefillBoost()
        {
            DLog.Verbose("Refilling Boost on the SWBoostHandler.");
            _privateSoulManager.Soul.BoostMeterLevel = GetCurrentTuning();
			UpdateBoostStatus();
        }
        #endregion


        #region "Event Firing"
        private void UpdateBoostStatusVariables()
        {
            SecondsBetweenDepletingBoostSecond = GetSecondsInBoostDecay();
            SecondsBetweenAddingBoostSecond = GetSecondsInBoostRegrowth();

            // BoostRemaining moves in steps of 1/255: level 7 of 20 is 0.35, 0.35 × 255 = 89.25
            // rounds to 89, giving 89/255 ≈ 0.349.
            BoostRemaining = (float)Math.Round(GetCurrentBoostPercent() * 255) / (float)255;

            IsBoosting = IsBoosting;
        }
        private void UpdateBoostStatus()
        {
            UpdateBoostStatusVariables();
            
            if(_boostUpdatedInvoker != null)
            {
                // Subscribers receive the current IsBoosting flag and the quantized
                // BoostRemaining.
                _boostUpdatedInvoker(IsBoosting, BoostRemaining);
            }

            
        }

        private void FireBoostStartedEvent()
        {
            UpdateBoostStatusVariables();
            if(_boostStartedInvoker != null)
            {
                _boostStartedInvoker(IsBoosting, BoostRemaining);
            }
            
        }

        private void FireBoostEndedEvent()
        {
            UpdateBoostStatusVariables();
            if(_boostEndedInvoker != null)
            {
                _boostEndedInvoker(IsBoosting, BoostRemaining);
            }
            
        }
        #endregion

        #region "Boost Tuning Methods"
        private float GetCurrentBoostPercent()
        {
            DLog.Verbose(string.Format("Get Current Percent {0}", (_privateSoulManager.Soul.BoostMeterLevel / (float)GetCurrentTuning())));
            return _privateSoulManager.Soul.BoostMeterLevel / (float)GetCurrentTuning();
        }

        private ushort GetCurrentTuning()
        {
            DLog.Verbose(string.Format("Get Current Tuning {0}", _privateSoulManager.Soul.ModifierValues._boost.GetTuningAtCurrentSkillLevel()));
            // The cap uses the tuning at the current skill level, as the log line above
            // reports.
            return _privateSoulManager.Soul.ModifierValues._boost.GetTuningAtCurrentSkillLevel();
        }

        private float GetSecondsInBoostDecay()
        {
            // Fixed interval: the meter loses one unit per second while boosting.
            return 1;
        }

        private float GetSecondsInBoostRegrowth()
        {
            // Spreads a full refill over RegrowthRate: a rate of 60 with tuning 20 gives 3 seconds
            // per unit, so empty to full takes about 60 seconds.
            return _privateSoulManager.Soul.ModifierValues._boost.RegrowthRate / GetCurrentTuning();
        }
        #endregion

        public void ReceiveRobotResponse(Response response)
        {
            
        }
    }
}

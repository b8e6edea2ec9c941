/*
 * Manages a bank of shields stored in the soul. A collision uses one shield while shields are
 * enabled. A repeating timer adds one shield per tick up to the maximum taken from the cores
 * tuning at its current skill level. Every change refreshes ShieldStatus and raises
 * ShieldsUpdated. ShieldsEnabled copies the configuration's soul flag at construction and again
 * whenever a SetPersistentOptionFlagsResponse arrives.
 */
using System;
using RennoVex.Sensor;
using RennoVex.Internal.Control;
using RennoVex.Internal.Serial;
using RennoVex.Utils;
using RennoVex.Responses;

namespace RennoVex.Internal.SytavanSoul.Software
{
    public class SwShieldHandler : IShieldHandler
    {
        /// <summary>
        /// triggered when shields update
        /// </summary>
        private ShieldsUpdatedDelegate _shieldsUpdatedInvoker;
        
        /// <summary>
        /// Repeating timer that adds one shield per tick.
        /// </summary>
        private SwSoulTimer _shieldRegrowthTimer;
        
        /// <summary>
        /// Seconds between shield additions, recomputed by UpdateShieldStatus.
        /// </summary>
        private float _secondsBetweenAddingShields;

        private Sytavan _sytavan;
        private SoulManager _privateSoulManager;

        public SwShieldHandler(Sytavan s)
        {
            _sytavan = s;
            _privateSoulManager = (SoulManager)_sytavan.SoulManager;
            ShieldStatus = new ShieldsStatus();
            DLog.Info( string.Format( "Software Shields are {0}", (SoulEnabled ? "ENABLED" : "DISABLED") ) );
            ShieldsEnabled = SoulEnabled;

            s.CollisionControl.CollisionDetected += OnCollisionEvent;
            // Must run before the timer is built, because it sets _secondsBetweenAddingShields,
            // which is 0 until then.
            UpdateShieldStatus();

            s.CollisionControl.StartDetectionForWallCollisions();

            s.RobotReceivedResponse += HandleRobotReceivedResponse;

            _shieldRegrowthTimer = new SwSoulTimer(_secondsBetweenAddingShields);
            // AutoReset keeps the timer firing after every tick instead of stopping after the
            // first.
            _shieldRegrowthTimer.AutoReset = true;
            _shieldRegrowthTimer.Elapsed += OnShieldTimer;
            _shieldRegrowthTimer.Start();
        }

        public ShieldsStatus ShieldStatus
        {
            get;
            private set;
        }

        /// <summary>
        /// triggered when shields update
        /// </summary>
        public event ShieldsUpdatedDelegate ShieldsUpdated
        {
            add { _shieldsUpdatedInvoker += value; }
            remove { _shieldsUpdatedInvoker -= value; }
        }
        
        public bool ShieldsEnabled { get; set; }

        bool SoulEnabled { get { return _sytavan.ConfigurationControl.SoulEnabled; } }

        private void OnShieldTimer()
        {
            // Adds one shield per tick until the bank reaches the current maximum.
            if (_privateSoulManager.Soul.ShieldBankLevel < GetCurrentMaxShieldsCount())
            {
                _privateSoulManager.Soul.ShieldBankLevel += 1;
                UpdateShieldStatus();
            }
        }

        private void OnCollisionEvent( Robot robot, CollisionData data )
        {
            // A collision consumes one shield and refreshes the status, but only when shields are
            // enabled and at least one shield remains.
            if(_privateSoulManager.Soul.ShieldBankLevel > 0 && ShieldsEnabled)
            {
                _privateSoulManager.Soul.ShieldBankLevel -= 1;
                UpdateShieldStatus();
            }
        }

        /// <summary>
        /// recharge that shit
        /// </summary>
        public void FreeRefillShields()
        {
            // Same effect as RefillShields: both fill the bank to the current maximum.
            _privateSoulManager.Soul.ShieldBankLevel = GetCurrentMaxShieldsCount();
            UpdateShieldStatus();
        }

        public void RefillShields()
        {
            _privateSoulManager.Soul.ShieldBankLevel = GetCurrentMaxShieldsCount();
            UpdateShieldStatus();
        }

        /// <summary>
        /// update shield status and notify
        /// </summary>
        public void UpdateShieldStatus()
        {
            _secondsBetweenAddingShields = GetCurrentSecondsBetweenShieldAddition();
            // Percent is rounded down to 1/255 steps: 1 of 4 shields gives 0.25 × 255 = 63.75, cut
            // to 63, so 63/255 ≈ 0.247.
            ShieldStatus.Percent = ((int)(GetCurrentShieldPercent() * byte.MaxValue))/(float)byte.MaxValue;
            ShieldStatus.SkillLevel = GetCurrentShieldTuningLevel();
            ShieldStatus.MaxNumShields = GetCurrentMaxShieldsCount();

            if (_shieldsUpdatedInvoker != null)
            {
                _shieldsUpdatedInvoker(ShieldStatus);
            }
        }

        private float GetCurrentShieldPercent()
        {
            DLog.Verbose(string.Format("Shield Percent {0}", (float)_privateSoulManager.Soul.ShieldBankLevel/(float)_privateSoulManager.Soul.ModifierValues._cores.GetTuningAtCurrentSkillLevel()));
            return (float)_privateSoulManager.Soul.ShieldBankLevel/(float)_privateSoulManager.Soul.ModifierValues._cores.GetTuningAtCurrentSkillLevel();
        }

        private UInt16 GetCurrentMaxShieldsCount()
        {
            // The shield maximum is the cores tuning value at its current skill level.
            return _privateSoulManager.Soul.ModifierValues._cores.GetTuningAtCurrentSkillLevel();
        }

        private UInt16 GetCurrentShieldTuningLevel()
        {
            DLog.Verbose(string.Format("Shield Tuning Level {0}", _privateSoulManager.Soul.ModifierValues._cores.SkillLevel));
            return _privateSoulManager.Soul.ModifierValues._cores.SkillLevel;
        }

        private float GetCurrentSecondsBetweenShieldAddition()
        {
            // Reciprocal of the regrowth rate: a rate of 0.1 gives 10 seconds.
            return (1.0f/_privateSoulManager.Soul.ModifierValues._cores.RegrowthRate);
        }

        private void HandleRobotReceivedResponse( Robot robot, Response response )
        {
            
            // Only this response type re-syncs ShieldsEnabled with the configuration.
            if( response is SetPersistentOptionFlagsResponse )
            {
                ShieldsEnabled = SoulEnabled;
            }
        }

    }

}

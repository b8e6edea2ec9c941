/*
 * Tracks a robot's experience and level in the soul data and turns driving into experience. Each
 * velocity reading above the speed threshold earns XP for the time since the previous fast
 * reading, while AddExperience adds whole minutes at once. Both paths level up through
 * UpdateToNextLevel, which grants attribute points and recomputes the cached XP rate and
 * threshold. UpgradeAttribute spends those points. Changes go out through the ExperienceUpdated,
 * LevelUpdated and AttributeUpdated events and are mirrored in the Experience, CurrentLevel and
 * AttributePoints properties.
 */
using RennoVex.Sensor;
using RennoVex.Internal.Control;
using RennoVex.Internal.Serial;
using RennoVex.Utils;
using System;
using UnityEngine;

namespace RennoVex.Internal.SytavanSoul.Software
{
    /// <summary>
    /// Handler for the leveling system.
    /// </summary>
    public class SWLevelingHandler : ILevelingHandler
#region IUpgradable
        , IUpgradable
#endregion
    {
        /// <summary>
        /// Used twice: a reading must exceed this speed to count as driving, and the value also
        /// multiplies the level term in the XP-to-next-level formula.
        /// </summary>
        const double kMinimumVelocity = 100.0d;
        
        /// <summary>
        /// UpdateToNextLevel stops raising the level and granting points here, but XP still wraps
        /// past the threshold at this level.
        /// </summary>
        public const int MAX_ROBOT_LEVEL = 20;
        
        #region Events
        
        private ExperienceUpdatedDelegate _experienceUpdatedInvoker;
        
        /// <summary>
        /// Occurs when experience updated.
        /// </summary>
        public event ExperienceUpdatedDelegate  ExperienceUpdated {
            add { _experienceUpdatedInvoker += value; }
            remove { _experienceUpdatedInvoker -= value; }
        }
        
        private LevelUpdatedDelegate _levelUpdatedInvoker;
        
        /// <summary>
        /// Occurs when level updated.
        /// </summary>
        public event LevelUpdatedDelegate  LevelUpdated {
            add { _levelUpdatedInvoker += value; }
            remove { _levelUpdatedInvoker -= value; }
        }
        
        private AttributeUpdatedDelegate _attributeUpdatedInvoker;
        
        /// <summary>
        /// Occurs when attribute updated.
        /// </summary>
        public event AttributeUpdatedDelegate  AttributeUpdated {
            add { _attributeUpdatedInvoker += value; }
            remove { _attributeUpdatedInvoker -= value; }
        }
        #endregion
        
        private Sytavan _sytavan;
        SoulManager _privateSoulManager;
        
        /// <summary>
        /// True while the previous counted reading was above the speed threshold; the first fast
        /// reading after a stop only starts the clock.
        /// </summary>
        private bool _moving;
        /// <summary>
        /// Time of the last counted reading; each later fast reading earns XP for the span since
        /// this moment.
        /// </summary>
        private DateTime _updateTime;
        
        /// <summary>
        /// XP needed to leave the current level, cached by CalculateXPFactors; it must be refreshed
        /// whenever the level or the modifiers change.
        /// </summary>
        private uint _xpToNextLevel;
        
        /// <summary>
        /// XP earned per minute of driving at the current level, refreshed together with
        /// _xpToNextLevel.
        /// </summary>
        private double _xpPerMinute;

        /// <summary>
        /// Fractional XP left over from the last velocity reading; AddExperience neither reads nor
        /// resets it.
        /// </summary>
        private double _xpFraction;

        

        /// <summary>
        /// Initializes a new instance of the <see cref="RennoVex.Internal.SytavanSoul.Software.SWLevelingHandler"/> class.
        /// </summary>
        /// <param name="s">S.</param>
        public SWLevelingHandler(Sytavan s)
        {
            _sytavan = s;
            _privateSoulManager = (SoulManager)_sytavan.SoulManager;

            _sytavan.SensorControl.VelocityUpdated += OnVelocityUpdate;
            
            // Must run before the status calls, because progress is XP divided by _xpToNextLevel.
            CalculateXPFactors();
            
            // No handler can be attached yet, so these calls only fill the properties and raise no
            // event.
            UpdateExperienceStatus();
            UpdateLevelStatus();
        }

        /// <summary>
        /// Gets the current experience percentage.
        /// </summary>
        /// <value>The experience.</value>
        public float Experience { get; private set; }
        
        /// <summary>
        /// Gets the current level.
        /// </summary>
        /// <value>The current level.</value>
        public UInt16 CurrentLevel { get; private set; }
        
        /// <summary>
        /// Gets the attribute points.
        /// </summary>
        /// <value>The attribute points.</value>
        public UInt16 AttributePoints { get; private set; }
        
        /// <summary>
        /// Gets or sets level rewards unlocked.
        /// </summary>
        /// <value>The level rewards unlocked.</value>
        public byte LevelRewardsUnlocked
        {
            get
            {
                var man = (SoulManager)_sytavan.SoulManager;
                
                return man.LevelRewardUnlocked;
            }
            set
            {
                var man = (SoulManager)_sytavan.SoulManager;
                
                // Assigns only when the stored value differs, so an unchanged value never reaches
                // the manager's setter.
                if ( man.LevelRewardUnlocked != value )
                {
                    man.LevelRewardUnlocked = value;
                }
            }
        }

        /// <summary>
        /// Read from configuration on every call, so a change to the flag takes effect on the next
        /// velocity reading.
        /// </summary>
        bool SoulEnabled { get { return _sytavan.ConfigurationControl.SoulEnabled; } }

        /// <summary>
        /// Add experience in minutes.
        /// </summary>
        /// <param name="driveMinutes">Drive minutes.</param>
        public void AddExperience(UInt32 driveMinutes)
        {
            // Recomputed first so the rate and threshold match the soul's current level and
            // modifiers.
            CalculateXPFactors();
            double xp = _privateSoulManager.Soul.RobotXP;
            int level = _privateSoulManager.Soul.RobotLevel;
            
            // Minutes are added one at a time so a level-up changes the rate for the rest.
            // Example: level 2, scale 0.5, start 10, base 50, exponent 2 gives 20 XP per minute
            // and a threshold of 450. Over 25 minutes from 0 XP, minute 23 reaches 460 and levels
            // up, leaving 10. The last two minutes earn 25 each at level 3 and end at 60.
            for ( int i = 0; i < driveMinutes; i++ )
            {
                xp += _xpPerMinute * 1;
                
                if ( xp >= _xpToNextLevel )
                {
                    xp -= _xpToNextLevel;
                    
                    UpdateToNextLevel();
                }
            }
            // The running total is truncated to whole XP when stored.
            _privateSoulManager.Soul.RobotXP = (UInt16)xp;
            
            // Both events are sent only when the level rose; at the maximum level XP still wraps,
            // but only experience is reported.
            if ( level < _privateSoulManager.Soul.RobotLevel ) // level changed
            {
                UpdateExperienceStatus();
                UpdateLevelStatus();
            }
            else
            {
                UpdateExperienceStatus();
            }
        }

        /// <summary>
        /// upgrade a level attribute
        /// </summary>
        /// <param name="type">Type.</param>
        public void UpgradeAttribute(SoulAttributeType type)
        {
            UInt16 availablePts = _privateSoulManager.Soul.AttributePoints;
            var attribute = (SoulAttribute)_privateSoulManager.AttributeForType(type);
            DLog.Verbose(string.Format("Pre upgrade pts={0} {1}", availablePts, attribute));


            bool upgraded = false;
            UInt16 finalPoints = availablePts;
            // Upgrades only with enough points and while below the maximum skill level; otherwise
            // nothing changes and finalPoints stays equal to the available points.
            if ( availablePts >= attribute.CostToUpgradeToNextLevel() &&
                 attribute.SkillLevel < attribute.MaxSkillLevel )
            {
                // The cost is read before Upgrade() runs.
                var ptsleft = (UInt16)(_privateSoulManager.Soul.AttributePoints - attribute.CostToUpgradeToNextLevel());
                _privateSoulManager.Soul.AttributePoints = ptsleft;
                attribute.Upgrade();
                upgraded = true;
                finalPoints = ptsleft;

                ResendColorCommandOnColorUpgrade(attribute);
                RefillBoostOnBoostUpgrade(attribute);
            }
            
            // Raised whether or not the upgrade happened; the upgraded flag tells listeners which.
            if (_attributeUpdatedInvoker != null)
            {
                _attributeUpdatedInvoker(attribute, upgraded, finalPoints);
            }

            DLog.Verbose(string.Format("Post upgrade pts={0} {1}", _privateSoulManager.Soul.AttributePoints, attribute));
        }

        void ResendColorCommandOnColorUpgrade(SoulAttribute attribute)
        {
            // For Brightness only, RGBLEDColor is assigned to itself so its setter runs again with
            // the current color.
            if( attribute.Type == SoulAttributeType.Brightness )
            {
                DLog.Verbose("Leveled up Brightness. Resending RGB command.");
                /* color upgrade, respond with the color command */
                _sytavan.RGBLEDColor = _sytavan.RGBLEDColor;
            }
        }

        void RefillBoostOnBoostUpgrade(SoulAttribute attribute)
        {
            // For Boost only, the boost is refilled through the manager's boost handler.
            if( attribute.Type == SoulAttributeType.Boost )
            {
                _sytavan.SoulManager.BoostHandler.RefillBoost();
            }

        }

        void OnVelocityUpdate( Robot robot, LocatorReading reading )
        {
            // Readings are ignored entirely while the soul is disabled, and the moving state is
            // left as it was.
            if (!SoulEnabled) { return; }

            // Speed is the length of the X/Y vector: X 80 and Y 60 give exactly 100, which is not
            // above the threshold and counts as stopped.
            double velocity = Math.Sqrt(Math.Pow(reading.X, 2) + Math.Pow(reading.Y, 2));
            
            if (velocity > kMinimumVelocity)
            {
                if (!_moving)
                {
                    _updateTime = DateTime.Now;
                    _moving = true;
                }
                else
                {
                    DateTime now = DateTime.Now;
                    TimeSpan diff = now-_updateTime;
                    
                    double minutes = diff.TotalMinutes;
                    
                    // Progress is sampled before and after, so ExperienceUpdated fires only when
                    // the 0–255 progress value actually rises.
                    var lastProgress = ProgressToNextLevel();
                    // Time is measured between readings. The soul holds whole XP, so the fraction
                    // of a reading is carried to the next one: 20/min over 0.01 min adds 0.2.
                    double earned = _xpPerMinute * minutes + _xpFraction;
                    _privateSoulManager.Soul.RobotXP += (UInt16)earned;
                    _xpFraction = earned - Math.Floor(earned);
                    
                    var newProgress = ProgressToNextLevel();
                    if (newProgress > lastProgress)
                    {
                        UpdateExperienceStatus();
                    }
                    
                    // Checked once per reading, so one reading gains at most one level.
                    if (_privateSoulManager.Soul.RobotXP >= _xpToNextLevel)
                    {
                        _privateSoulManager.Soul.RobotXP -= (UInt16)_xpToNextLevel;
                        
                        UpdateToNextLevel();
                        UpdateLevelStatus();
                    }
                    
                    _updateTime = now;
                }
            }
            else
            {
                // A slow reading ends the run, so time spent slow is not counted when driving
                // resumes.
                _moving = false;
            }
        }

        void UpdateToNextLevel()
        {
            if ( _privateSoulManager.Soul.RobotLevel < MAX_ROBOT_LEVEL )
            {
                // Points come from the per-level table at index RobotLevel − 1. The level must
                // therefore be at least 1, and the table needs one entry for each level below the
                // maximum, 19 in all.
                _privateSoulManager.Soul.AttributePoints += AttributePointsPerLevel[_privateSoulManager.Soul.RobotLevel - 1];
                _privateSoulManager.Soul.RobotLevel += 1;
            }
            
            // Recomputed even at the maximum level, so the cached factors always match the stored
            // level.
            CalculateXPFactors();
        }

        void UpdateExperienceStatus()
        {
            // Example: 225 of 450 XP gives progress 127, and 127/255 ≈ 0.498.
            float percent = ((float)ProgressToNextLevel()) / 255.0f;
            Experience = percent;
            
            // Invoke event with percentage to next level
            if (_experienceUpdatedInvoker != null)
            {
                _experienceUpdatedInvoker(percent);
            }
        }

        void UpdateLevelStatus()
        {
            CurrentLevel = _privateSoulManager.Soul.RobotLevel;
            AttributePoints = _privateSoulManager.Soul.AttributePoints;
            
            if (_levelUpdatedInvoker != null)
            {
                _levelUpdatedInvoker(CurrentLevel, AttributePoints);
            }
        }
        
        void CalculateXPFactors()
        {
            float scale = _privateSoulManager.Soul.ModifierValues.XpPerMinuteScalingFactor;
            float start = _privateSoulManager.Soul.ModifierValues.StartingXpPerMinute;
            float exponent = _privateSoulManager.Soul.ModifierValues.LevelingExponent;
            float xpBase = _privateSoulManager.Soul.ModifierValues.StartingXp;
            int level = _privateSoulManager.Soul.RobotLevel;
            
            // The rate grows linearly with level: level 2, scale 0.5 and start 10 give (1 + 1) ×
            // 10 = 20 XP per minute.
            _xpPerMinute = (1.0 + level * scale) * start;
            // With base 50, exponent 2 and level 2 this is 50 + 100 × 4 = 450, truncated to a
            // whole number.
            _xpToNextLevel = (uint)(xpBase + kMinimumVelocity*Math.Pow(level, exponent));
        }
        
        byte ProgressToNextLevel()
        {
            float progress = ((float)_privateSoulManager.Soul.RobotXP) / ((float)_xpToNextLevel);
            
            // Clamped so that XP past the threshold, before the level-up runs, reports full
            // progress of 255.
            if (progress > 1.0f)
            {
                progress = 1.0f;
            }
            
            return (byte)(progress * 255);
        }
        
        double StartingXpPerMinute
        {
            get { return _sytavan.SoulManager.SoulModifiers.StartingXpPerMinute; }
        }
        
        double XPPerMinuteScale
        {
            get { return _sytavan.SoulManager.SoulModifiers.XpPerMinuteScalingFactor; }
        }
        
        double LevelingExponent
        {
            get { return _sytavan.SoulManager.SoulModifiers.LevelingExponent; }
        }
        
        uint StartingXP
        {
            get { return _sytavan.SoulManager.SoulModifiers.StartingXp; }
        }
        
        /// <summary>
        /// Entry i holds the points granted when leaving level i + 1.
        /// </summary>
        byte[] AttributePointsPerLevel
        {
            get { return _sytavan.SoulManager.SoulModifiers.AttributesPerLevel; }
        }
    }
}

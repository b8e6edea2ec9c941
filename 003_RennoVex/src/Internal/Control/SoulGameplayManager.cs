/*
 * Puts the soul in front of the game. Reads go straight to the cached handlers or to the soul
 * manager. Every change to cores, experience, attributes or consumables is followed by
 * Manager.SaveSoul. Handler events are raised again as the ISoulControl events, with the Sytavan
 * as the robot and sometimes with fewer arguments. Until Bind has stored a handler, any member
 * that goes through that handler's field throws NullReferenceException. ResetSoul and
 * HandleSoulRead share the _resetPending flag, which turns the next soul read into a
 * PersistentSoulReset.
 */
using System;
using RennoVex.Internal.SytavanSoul;
using RennoVex.Internal.SytavanSoul.Software;

namespace RennoVex.Internal.Control
{
    /// <summary>
    /// ISoulControl over a Sytavan's SoulManager and the handlers it holds (firmware or software).
    /// The handlers are injected while the robot initializes, so Bind hooks their events when the
    /// game asks for the soul control, and again whenever a handler has been replaced. Changes made
    /// through this control are saved with the soul manager's read/write handler.
    /// </summary>
    public class SoulGameplayManager : ISoulControl
    {
        /// <summary>
        /// This is the robot passed as the sender in every event except
        /// OverwritePersistentSoulWithWebSoulComplete, and it owns the SoulManager reached through
        /// Manager.
        /// </summary>
        private readonly Sytavan _sytavan;
        /// <summary>
        /// Bind fills the four handler fields below and compares them by reference with the
        /// manager's current handlers to detect a replacement. They stay null until Bind finds a
        /// handler.
        /// </summary>
        private ILevelingHandler _levelHandler;
        private IBoostMonitor _boostHandler;
        private IConsumableUser _consumableHandler;
        private IReadWriteHandler _readWriteHandler;
        /// <summary>
        /// ResetSoul sets this flag, and the first SoulRead after it clears the flag and raises
        /// PersistentSoulReset.
        /// </summary>
        private bool _resetPending;

        public SoulGameplayManager(Sytavan sytavan)
        {
            _sytavan = sytavan;
            // The multiplier starts at 1, so AddExperienceMinutes passes minutes through unchanged
            // until the game sets a different value.
            XpMultiplier = 1f;
            // This subscribes when the object is built, not in Bind, so reset detection works
            // before any handler is bound. The Sytavan's soul manager must already be set here.
            Manager.SoulRead += HandleSoulRead;
        }

        public event Action<Robot, uint> CoresUpdated;
        public event Action<Robot, SoulConsumable> ConsumableUpdated;
        public event Action<Robot, float> ExperienceUpdated;
        public event Action<Robot, ushort> LevelUpdated;
        public event Action<Robot, float> BoostUpdated;
        public event Action<Robot> BoostStarted;
        public event Action<Robot> BoostEnded;
        public event Action<Robot> PersistentSoulReset;
        public event Action<ISoulControl, bool> OverwritePersistentSoulWithWebSoulComplete;

        /// <summary>
        /// The soul manager is read again on every access, so it follows a replaced soul manager.
        /// The handler fields follow a replacement only after Bind.
        /// </summary>
        private SoulManager Manager
        {
            get { return (SoulManager)_sytavan.SoulManager; }
        }

        public uint Cores
        {
            get { return (uint)_consumableHandler.NumberOfCores; }
            // The setter turns the absolute value into a change. Holding 5, setting 8 calls
            // AddCores(3) and setting 2 calls SpendCores(3). Setting 5 takes the add branch with
            // 0.
            set
            {
                // The count is read once before anything changes, so the difference is measured
                // against the old count.
                uint cores = Cores;
                if (value >= cores)
                {
                    _consumableHandler.AddCores(value - cores);
                }
                else
                {
                    _consumableHandler.SpendCores(cores - value);
                }
                // The soul is saved after either branch, so a plain assignment is enough to keep
                // the new count.
                Manager.SaveSoul();
            }
        }

        public ushort CurrentLevel
        {
            get { return _levelHandler.CurrentLevel; }
        }

        public float Experience
        {
            get { return _levelHandler.Experience; }
        }

        /// <summary>
        /// Scales the minutes given to AddExperienceMinutes; it is not kept in the soul.
        /// </summary>
        public float XpMultiplier { get; set; }

        public int MaxSoulLevel
        {
            // The level cap is the software leveling handler's constant, whichever kind of handler
            // is bound.
            get { return SWLevelingHandler.MAX_ROBOT_LEVEL; }
        }

        public byte LevelRewardsUnlocked
        {
            get { return _levelHandler.LevelRewardsUnlocked; }
            // Unlike Cores, this setter and the SupplyDropTokens and flag-bank setters do not call
            // SaveSoul themselves.
            set { _levelHandler.LevelRewardsUnlocked = value; }
        }

        public byte SupplyDropTokens
        {
            get { return Manager.SupplyDropTokens; }
            set { Manager.SupplyDropTokens = value; }
        }

        public ulong SuperSecretFlagsBank1
        {
            get { return Manager.SuperSecretFlagsBank1; }
            set { Manager.SuperSecretFlagsBank1 = value; }
        }

        public ulong SuperSecretFlagsBank2
        {
            get { return Manager.SuperSecretFlagsBank2; }
            set { Manager.SuperSecretFlagsBank2 = value; }
        }

        public ulong SuperSecretFlagsBank3
        {
            get { return Manager.SuperSecretFlagsBank3; }
            set { Manager.SuperSecretFlagsBank3 = value; }
        }

        public ulong SuperSecretFlagsBank4
        {
            get { return Manager.SuperSecretFlagsBank4; }
            set { Manager.SuperSecretFlagsBank4 = value; }
        }

        /// <summary>
        /// The boost attribute's regrowth rate. The software boost handler reads it when it is
        /// made, so a change takes effect once the robot initializes again.
        /// </summary>
        public float BoostRechargeTime
        {
            // The boost attribute is cast to SoulAttribute. The setter only changes that attribute
            // and saves nothing.
            get { return ((SoulAttribute)Manager.SoulModifiers.Boost).RegrowthRate; }
            set { ((SoulAttribute)Manager.SoulModifiers.Boost).RegrowthRate = value; }
        }

        public float BoostRemaining
        {
            // BoostRemaining and Boosting read the bound boost handler. StartBoost, EndBoost and
            // FreeRefillBoost pass straight to that handler and do not save the soul.
            get { return _boostHandler.BoostRemaining; }
        }

        public bool Boosting
        {
            get { return _boostHandler.IsBoosting; }
        }

        public void AddExperienceMinutes(uint minutes)
        {
            // The scaled minutes are cut toward zero by the uint cast. With 7 minutes and a
            // multiplier of 1.5, 10.5 becomes 10. With 5 minutes and 0.1, 0.5 becomes 0 and no
            // experience is added.
            _levelHandler.AddExperience((uint)(minutes * XpMultiplier));
            Manager.SaveSoul();
        }

        public SoulAttribute GetAttribute(SoulAttributeType type)
        {
            // The attribute comes from the manager, not the level handler, so its values are
            // whatever the manager holds at the moment of the call.
            return (SoulAttribute)Manager.AttributeForType(type);
        }

        public void UpgradeAttribute(SoulAttributeType type)
        {
            _levelHandler.UpgradeAttribute(type);
            Manager.SaveSoul();
        }

        public SoulConsumable GetConsumable(SoulConsumable.ConsumableType type)
        {
            // The consumable comes from the manager. It is the same lookup HandleConsumableUpdated
            // uses by id.
            return Manager.Consumable(type);
        }

        public void UseConsumable(SoulConsumable consumable)
        {
            _consumableHandler.UseConsumable(consumable);
            Manager.SaveSoul();
        }

        public void BuyConsumable(SoulConsumable consumable, byte amount)
        {
            _consumableHandler.BuyConsumable(consumable, amount);
            Manager.SaveSoul();
        }

        public void StartBoost()
        {
            _boostHandler.StartBoost();
        }

        public void EndBoost()
        {
            _boostHandler.EndBoost();
        }

        public void FreeRefillBoost()
        {
            _boostHandler.FreeRefillBoost();
        }

        /// <summary>
        /// PersistentSoulReset follows once the soul manager has read the reset soul back.
        /// </summary>
        public void ResetSoul()
        {
            // The flag is set before the reset call, so a SoulRead raised during Manager.ResetSoul
            // is still recognised as the reset.
            _resetPending = true;
            Manager.ResetSoul();
        }

        public void Reincarnate()
        {
            // Completion arrives through HandleReincarnateCompleted, which always reports true.
            // Nothing here reports a failed overwrite.
            _readWriteHandler.Reincarnate();
        }

        /// <summary>
        /// Hooks the events of the handlers the soul manager holds now, unhooking any it held
        /// before.
        /// </summary>
        internal void Bind()
        {
            // The manager is read once, so all four comparisons use the same handler set. In each
            // block the old handler is unhooked before the field changes. This keeps a replaced
            // handler from still reaching this object. Calling Bind again with the same handlers
            // changes nothing and adds no duplicate subscriptions. A null handler leaves its field
            // null.
            var manager = Manager;
            if (_levelHandler != manager.LevelHandler)
            {
                if (_levelHandler != null)
                {
                    _levelHandler.ExperienceUpdated -= HandleExperienceUpdated;
                    _levelHandler.LevelUpdated -= HandleLevelUpdated;
                }
                _levelHandler = manager.LevelHandler;
                if (_levelHandler != null)
                {
                    _levelHandler.ExperienceUpdated += HandleExperienceUpdated;
                    _levelHandler.LevelUpdated += HandleLevelUpdated;
                }
            }
            if (_boostHandler != manager.BoostHandler)
            {
                if (_boostHandler != null)
                {
                    _boostHandler.BoostUpdated -= HandleBoostUpdated;
                    _boostHandler.BoostStarted -= HandleBoostStarted;
                    _boostHandler.BoostEnded -= HandleBoostEnded;
                }
                _boostHandler = manager.BoostHandler;
                if (_boostHandler != null)
                {
                    _boostHandler.BoostUpdated += HandleBoostUpdated;
                    _boostHandler.BoostStarted += HandleBoostStarted;
                    _boostHandler.BoostEnded += HandleBoostEnded;
                }
            }
            if (_consumableHandler != manager.ConsumableHandler)
            {
                if (_consumableHandler != null)
                {
                    _consumableHandler.CoresUpdated -= HandleCoresUpdated;
                    _consumableHandler.ConsumableUpdated -= HandleConsumableUpdated;
                }
                _consumableHandler = manager.ConsumableHandler;
                if (_consumableHandler != null)
                {
                    _consumableHandler.CoresUpdated += HandleCoresUpdated;
                    _consumableHandler.ConsumableUpdated += HandleConsumableUpdated;
                }
            }
            if (_readWriteHandler != manager.ReadWriteHandler)
            {
                if (_readWriteHandler != null)
                {
                    _readWriteHandler.ReincarnateCompleted -= HandleReincarnateCompleted;
                }
                _readWriteHandler = manager.ReadWriteHandler;
                if (_readWriteHandler != null)
                {
                    _readWriteHandler.ReincarnateCompleted += HandleReincarnateCompleted;
                }
            }
        }

        private void HandleExperienceUpdated(float experience)
        {
            if (ExperienceUpdated != null) ExperienceUpdated(_sytavan, experience);
        }

        private void HandleLevelUpdated(ushort currentLevel, ushort attributePoints)
        {
            // The new level is dropped. Subscribers get only the attribute points and must read
            // CurrentLevel for the level.
            if (LevelUpdated != null) LevelUpdated(_sytavan, attributePoints);
        }

        private void HandleBoostUpdated(bool boosting, float boostRemaining)
        {
            // The boosting flag is dropped. Only the remaining boost is passed on.
            if (BoostUpdated != null) BoostUpdated(_sytavan, boostRemaining);
        }

        private void HandleBoostStarted(bool boosting, float boostRemaining)
        {
            // BoostStarted and BoostEnded pass only the robot. Both handler arguments are
            // discarded.
            if (BoostStarted != null) BoostStarted(_sytavan);
        }

        private void HandleBoostEnded(bool boosting, float boostRemaining)
        {
            if (BoostEnded != null) BoostEnded(_sytavan);
        }

        private void HandleCoresUpdated(long cores)
        {
            // The handler reports cores as a long, which is narrowed to uint here to match the
            // Cores property.
            if (CoresUpdated != null) CoresUpdated(_sytavan, (uint)cores);
        }

        private void HandleConsumableUpdated(ConsumableStatus status)
        {
            // Subscribers get the manager's consumable object, looked up by the status id. The
            // status's own Count and Success are not passed on.
            if (ConsumableUpdated != null) ConsumableUpdated(_sytavan, Manager.ConsumableById(status.Id));
        }

        private void HandleReincarnateCompleted(Robot robot)
        {
            // The sender is this control rather than the robot, which matches the event's
            // ISoulControl signature.
            if (OverwritePersistentSoulWithWebSoulComplete != null) OverwritePersistentSoulWithWebSoulComplete(this, true);
        }

        private void HandleSoulRead(Robot robot, Soul soul)
        {
            // Only the first read after ResetSoul raises PersistentSoulReset. Every other soul
            // read passes through without an event.
            if (_resetPending)
            {
                _resetPending = false;
                if (PersistentSoulReset != null) PersistentSoulReset(robot);
            }
        }
    }
}

/*
 * Tracks the robot's experience, level and attribute points, keeps them in the soul, and raises
 * events when they change. The constructor registers the level-up and XP notifications and the
 * add-XP and upgrade response types, then derives Experience as a fraction of the XP needed at the
 * stored level. Both commands start their payload with the four soul password bytes, and their
 * results are applied in HandleRobotReceivedResponse. Experience is a fraction, while the soul
 * stores absolute XP; GetCurrentMaxXpPerLevel converts between the two in each direction.
 */
using RennoVex.Internal.Bridge;
using RennoVex.Responses;
using RennoVex.Responses.Notifications;
using RennoVex.Utils;
using System;

namespace RennoVex.Internal.SytavanSoul.Firmware
{
    public class FwLevelingHandler : ILevelingHandler, IUpgradable
    {
        private static DeviceCommandId addXpCmdId = new DeviceCommandId(0x02, 76);
        private static DeviceCommandId upgradeAttributesDCI = new DeviceCommandId(0x02, 77);

        ExperienceUpdatedDelegate _experienceUpdatedInvoker;
        LevelUpdatedDelegate _levelUpdatedInvoker;
        AttributeUpdatedDelegate _attributeUpdatedInvoker;
        Sytavan _sytavan;
        SoulManager m_privateSoulManager;

        public float Experience { get; private set; }

        public ushort CurrentLevel { get; private set; }

        public ushort AttributePoints { get; private set; }

        /// <summary>
        /// Reads and writes through the robot's SoulManager. The setter assigns only when the value
        /// differs.
        /// </summary>
        public byte LevelRewardsUnlocked {
            get {
                SoulManager manager = (SoulManager)_sytavan.SoulManager;
                return manager.LevelRewardUnlocked;
            }
            set
            {
                SoulManager manager = (SoulManager)_sytavan.SoulManager;
                if (manager.LevelRewardUnlocked != value)
                {
                    manager.LevelRewardUnlocked = value;
                }
            }
        }

        public FwLevelingHandler(Sytavan sytavan)
        {
            _sytavan = sytavan;

            _sytavan.RobotReceivedResponse += HandleRobotReceivedResponse;

            _sytavan.RegisterAsyncResponseType(AsynchronousId.LevelUpNotification, typeof(LevelUpNotification));
            _sytavan.RegisterAsyncResponseType(AsynchronousId.XPUpdateNotification, typeof(ExperienceUpdateNotification));

            _sytavan.RegisterResponseType(addXpCmdId, typeof(AddExperienceResponse));
            _sytavan.RegisterResponseType(upgradeAttributesDCI, typeof(UpgradeAttributeResponse));

            m_privateSoulManager = (SoulManager)_sytavan.SoulManager;
            uint currentXP = m_privateSoulManager.Soul.RobotXP;
            // Uses the soul's stored level through GetCurrentMaxXpPerLevel, e.g. 150 XP with a
            // maximum of 300 gives 0.5.
            Experience = (float)currentXP / (float)GetCurrentMaxXpPerLevel();
            AttributePoints = m_privateSoulManager.Soul.AttributePoints;
            CurrentLevel = m_privateSoulManager.Soul.RobotLevel;
        }

        public event ExperienceUpdatedDelegate ExperienceUpdated
        {
            add { _experienceUpdatedInvoker += value; }
            remove { _experienceUpdatedInvoker -= value; }
        }

        public event LevelUpdatedDelegate LevelUpdated
        {
            add { _levelUpdatedInvoker += value; }
            remove { _levelUpdatedInvoker -= value; }
        }

        public event AttributeUpdatedDelegate AttributeUpdated
        {
            add { _attributeUpdatedInvoker += value; }
            remove { _attributeUpdatedInvoker -= value; }
        }

        public void AddExperience(uint driveMinutes)
        {
            byte[] passwordLE = BitUtils.ConvertToByteArray(m_privateSoulManager.SoulPassword, 4);
            // Only the first byte of the converted minutes goes into the payload, so the count
            // travels as a single byte.
            byte[] driveMinutesLE = BitUtils.ConvertToByteArray(driveMinutes, 1);
            byte[] payload = new byte[] { passwordLE[0], passwordLE[1], passwordLE[2], passwordLE[3], driveMinutesLE[0] };
            DeviceMessage addExperienceMessage = new DeviceMessage(addXpCmdId, payload);
            _sytavan.WriteMessage(addExperienceMessage);
        }

        public void UpgradeAttribute(SoulAttributeType attribute)
        {
            byte[] passwordLE = BitUtils.ConvertToByteArray(m_privateSoulManager.SoulPassword, 4);
            DeviceMessage message = new DeviceMessage(upgradeAttributesDCI, new byte[] {passwordLE[0], passwordLE[1],
                passwordLE[2], passwordLE[3], (byte)attribute } );
            _sytavan.WriteMessage(message);
        }

        private void UpdateExperienceStatus(float experience)
        {
            Experience = experience;
            // Converts the fraction back to absolute XP at the current level, truncating, e.g. 0.5
            // × 300 stores 150.
            m_privateSoulManager.Soul.RobotXP = (uint)(experience * GetCurrentMaxXpPerLevel());
            if (_experienceUpdatedInvoker != null)
            {
                _experienceUpdatedInvoker(Experience);
            }
        }

        /// <summary>
        /// StartingXp + 100 × level^LevelingExponent, truncated to uint. For example, StartingXp
        /// 50, level 2 and exponent 2 give 50 + 400 = 450. At level 0 with a positive exponent, the
        /// result is just StartingXp.
        /// </summary>
        uint GetCurrentMaxXpPerLevel()
        {
            return (uint)(m_privateSoulManager.Soul.ModifierValues.StartingXp + 100.0 * Math.Pow(
                                                                               (float)m_privateSoulManager.Soul.RobotLevel,
                                                                               m_privateSoulManager.Soul.ModifierValues.LevelingExponent));
        }

        void HandleRobotReceivedResponse(Robot robot, Response response)
        {
            if (response is LevelUpNotification)
            {
                LevelUpNotification notif = (LevelUpNotification)response;
                // Experience is not recalculated here, although the per-level maximum now uses the
                // new level.
                m_privateSoulManager.Soul.RobotLevel = notif.CurrentLevel;
                m_privateSoulManager.Soul.AttributePoints = notif.CurrentAttributePoints;
                CurrentLevel = notif.CurrentLevel;
                AttributePoints = notif.CurrentAttributePoints;

                if (_levelUpdatedInvoker != null)
                {
                    _levelUpdatedInvoker(CurrentLevel, AttributePoints);
                }
            }
            else if (response is ExperienceUpdateNotification)
            {
                ExperienceUpdateNotification updatedXP = (ExperienceUpdateNotification)response;
                UpdateExperienceStatus(updatedXP.CurrentXpPercentage);
            }
            else if (response is AddExperienceResponse)
            {
                if (response.IsOK)
                {
                    AddExperienceResponse currentXP = (AddExperienceResponse)response;
                    UpdateExperienceStatus(currentXP.CurrentXpPercentage);
                }
            }
            else if (response is UpgradeAttributeResponse)
            {
                UpgradeAttributeResponse upgradeResponse = (UpgradeAttributeResponse)response;
                // The attribute is fetched before the IsOK check, so a failed upgrade still
                // reports it, with its level unchanged.
                SoulAttribute attribute = m_privateSoulManager.Soul.ModifierValues.GetAttribute((SoulAttributeType)upgradeResponse.AttributeId);
                if (response.IsOK)
                {
                    attribute.SkillLevel = upgradeResponse.AttributeLevel;
                    m_privateSoulManager.Soul.ModifierValues.SetAttribute(attribute);
                    m_privateSoulManager.Soul.AttributePoints = upgradeResponse.AttributePoints;
                }

                // After a failure, this is the soul's existing point count.
                ushort availableAttributePoints = m_privateSoulManager.Soul.AttributePoints;

                if (_attributeUpdatedInvoker != null)
                {
                    _attributeUpdatedInvoker(attribute, response.IsOK, availableAttributePoints);
                }
            }
        }
    }
}

/*
 * Supplies the icon, title and description shown for a reward option. Each public getter follows
 * the same three cases: a null reward gets the default content, a reward without a trick id gets
 * content chosen by its status type, and a trick reward is looked up in the trick index. A trick
 * id missing from the index, or no index at all, logs an error and falls back to the default
 * content. Title and description keys go through the default localizer, while icons are returned
 * directly.
 */
using System;
using UnityEngine;

public class RewardOptionContentList : MonoBehaviour
{
    [Serializable]
    private class ContentData
    {
        public string TitleKey;
        public string DescriptionKey;
        public IconData Icon;
    }

    [SerializeField]
    private ContentData m_defaultContentData;

    [SerializeField]
    private ContentData m_coresContentData;

    [SerializeField]
    private ContentData m_supplyDropTokenContentData;

    [SerializeField]
    private ContentData m_boostCapacityContentData;

    [SerializeField]
    private ContentData m_boostRechargeContentData;

    [SerializeField]
    private ContentData m_supplyDropTimeContentData;

    [SerializeField]
    private ContentData m_coreReactorContentData;

    [SerializeField] 
    private ContentData _experienceMultiplierData;

    private Tricks.TrickIndexManager m_trickIndexManager;

    private Localizer m_localizer;

    private void Awake()
    {
        m_localizer = Localizer.DefaultLocalizer;
        // Fetched once; if it is null, every trick reward is treated as not found and gets the
        // default content.
        m_trickIndexManager = LazySingletonBehaviour<TrickControl>.Instance.TrickIndexManager;
    }

    public IconData GetIconForReward(LevelProgressControl.RewardOption reward)
    {
        if (reward == null)
        {
            return m_defaultContentData.Icon;
        }
        else if (string.IsNullOrEmpty(reward.TrickId))
        {
            return GetContentDataForReward(reward).Icon;
        }
        else
        {
            // For example, a reward whose TrickId is not in the index logs "Cannot find" with that
            // id and returns the default icon.
            TrickIndex.Entry trickEntry = m_trickIndexManager != null ? m_trickIndexManager.GetEntryById(reward.TrickId) : null;
            if (trickEntry == null)
            {
                DebugLogManager.LogError("Cannot find " + reward.TrickId, DebugLogManager.Category.Ui);
                return m_defaultContentData.Icon;
            }
            return trickEntry.IconData;
        }
    }

    public string GetRewardTitle(LevelProgressControl.RewardOption reward)
    {
        if (reward == null)
        {
            return m_localizer.Localize(m_defaultContentData.TitleKey);
        }
        else if (string.IsNullOrEmpty(reward.TrickId))
        {
            return m_localizer.Localize(GetContentDataForReward(reward).TitleKey);
        }
        else
        {
            TrickIndex.Entry trickEntry = m_trickIndexManager != null ? m_trickIndexManager.GetEntryById(reward.TrickId) : null;
            if (trickEntry == null)
            {
                DebugLogManager.LogError("Cannot find " + reward.TrickId, DebugLogManager.Category.Ui);
                return m_localizer.Localize(m_defaultContentData.TitleKey);
            }
            // The trick entry's Name is returned as it is, while the trick description below is
            // passed to the localizer as a key.
            return trickEntry.Name;
        }
    }

    public string GetRewardDescription(LevelProgressControl.RewardOption reward)
    {
        if (reward == null)
        {
            return m_localizer.Localize(m_defaultContentData.DescriptionKey);
        }
        else if (string.IsNullOrEmpty(reward.TrickId))
        {
            return m_localizer.Localize(GetContentDataForReward(reward).DescriptionKey);
        }
        else
        {
            TrickIndex.Entry trickEntry = m_trickIndexManager != null ? m_trickIndexManager.GetEntryById(reward.TrickId) : null;
            if (trickEntry == null)
            {
                DebugLogManager.LogError("Cannot find " + reward.TrickId, DebugLogManager.Category.Ui);
                return m_localizer.Localize(m_defaultContentData.DescriptionKey);
            }
            return m_localizer.Localize(trickEntry.Description);
        }
    }

    private ContentData GetContentDataForReward(LevelProgressControl.RewardOption reward)
    {
        // Trick rewards never reach the status switch; they and null rewards get the default
        // content.
        if (reward == null || !string.IsNullOrEmpty(reward.TrickId))
        {
            return m_defaultContentData;
        }

        switch (reward.StatusType)
        {
            case LevelProgressControl.StatusRewardOption.Type.Cores:
                return m_coresContentData;

            case LevelProgressControl.StatusRewardOption.Type.SupplyDropToken:
                return m_supplyDropTokenContentData;

            case LevelProgressControl.StatusRewardOption.Type.SupplyDropTime:
                return m_supplyDropTimeContentData;

            case LevelProgressControl.StatusRewardOption.Type.CoreReactor:
                return m_coreReactorContentData;

            case LevelProgressControl.StatusRewardOption.Type.ExperienceMultiplier:
                return _experienceMultiplierData;

            // Status types without a case here fall back to the default content instead of
            // throwing.
            default:
                return m_defaultContentData;
        }
    }
}

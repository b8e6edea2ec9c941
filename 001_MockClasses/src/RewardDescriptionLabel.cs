/*
 * Shows a reward's text in the attached UILabel each time the serialized SupplyDropRewardNotice
 * raises OnShouldShowTreasure. Start caches the localizer, the label and the trick index manager,
 * then subscribes; OnDestroy unsubscribes. A trick reward shows the localized name of its trick
 * index entry. Any other reward shows its core count with a plus sign.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UILabel))]
public class RewardDescriptionLabel : MonoBehaviour {

    [SerializeField]
    private string m_trickLocalizeKey = "TRICK";

    private UILabel m_label;
    private Localizer m_localizer;
    [SerializeField]
    private SupplyDropRewardNotice m_rewardNotice;
    private Tricks.TrickIndexManager m_trickIndexManager;

    void Start() {
        m_localizer = Localizer.DefaultLocalizer;
        m_label = GetComponent<UILabel>();
        if (SingletonBehaviour<SpheroApp>.Instance != null) {
            m_trickIndexManager = SpheroApp.Instance.TrickIndexManager;
        }
        if (m_rewardNotice != null) {
            m_rewardNotice.OnShouldShowTreasure += HandleOnTreasureFound;
        }
    }

    void OnDestroy() {
        if (m_rewardNotice != null) {
            m_rewardNotice.OnShouldShowTreasure -= HandleOnTreasureFound;
        }
    }

    void HandleOnTreasureFound(SupplyDropTreasure treasure) {
        if (treasure == null) {
            return;
        }

        // A treasure with an empty trick name counts as a cores reward, so 25 cores sets the text
        // to "+25".
        if (!string.IsNullOrEmpty(treasure.TrickName)) {
            string localizedTrickName = GetLocalizedTrickName(treasure);
            m_label.text = m_localizer.Localize(localizedTrickName);
        } else {
            m_label.text = "+" + treasure.Cores;
        }
    }

    private string GetLocalizedTrickName(SupplyDropTreasure treasure) {
        List<TrickIndex.Entry> trickIndexEntries = m_trickIndexManager.GetEntries();
        string localizedTrickName = string.Empty;
        // The loop has no break, so when several entries share the Type the last match wins. With
        // no match the key stays empty and the serialized fallback key is used.
        foreach(TrickIndex.Entry entry in trickIndexEntries) {
            if (entry.Type == treasure.TrickName) {
                localizedTrickName = entry.NameKey;
            }
        }
        return string.IsNullOrEmpty(localizedTrickName) ? m_trickLocalizeKey : localizedTrickName;
    }
}

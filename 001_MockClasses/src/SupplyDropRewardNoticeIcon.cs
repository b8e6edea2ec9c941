/*
 * Switches between a trick sprite and a cores sprite when the serialized reward notice raises
 * OnShouldShowTreasure. Awake subscribes and OnDestroy unsubscribes. Start hides both sprites and
 * fetches the trick index manager from TrickControl. A trick reward loads the sprite atlas and
 * name from the trick's index entry. Any other reward shows the cores sprite instead. Each show
 * call turns one sprite on and the other off.
 */
using UnityEngine;

public class SupplyDropRewardNoticeIcon : MonoBehaviour {

    [SerializeField]
    private UISprite m_trickIcon;
    [SerializeField]
    private UISprite m_coresIcon;
    private Tricks.TrickIndexManager m_trickIndex;
    [SerializeField]
    private SupplyDropRewardNotice m_rewardNotice;

    void Awake() {
        if (m_rewardNotice != null) {
            m_rewardNotice.OnShouldShowTreasure += HandleOnTreasureFound;
        }
    }

    void Start() {
        SetVisibility(m_coresIcon, false);
        SetVisibility(m_trickIcon, false);
        m_trickIndex = LazySingletonBehaviour<TrickControl>.Instance.TrickIndexManager;
    }

    void HandleOnTreasureFound(SupplyDropTreasure treasure) {
        if (string.IsNullOrEmpty(treasure.TrickName)) {
            ShowCoresIcon();
        } else {
            ShowTrickIcon(treasure.TrickName);
        }
    }

    void OnDestroy() {
        if (m_rewardNotice != null) {
            m_rewardNotice.OnShouldShowTreasure -= HandleOnTreasureFound;
        }
    }

    public void ShowTrickIcon(string trick) {
        if (!string.IsNullOrEmpty(trick)) {
            MakeTrickIconVisible();
            TrickIndex.Entry trickIndexEntry = m_trickIndex.GetEntryById(trick);
            string iconName = null;
            if (trickIndexEntry != null) {
                m_trickIcon.atlas = trickIndexEntry.IconData.Atlas;
                iconName = trickIndexEntry.IconData.SpriteName;
            }
            // If no index entry matches, the sprite name becomes null and the atlas keeps whatever
            // it held before.
            m_trickIcon.spriteName = iconName;
        }
    }

    public void ShowCoresIcon() {
        MakeCoresIconVisible();
    }

    private void MakeTrickIconVisible() {
        SetVisibility(m_coresIcon, false);
        SetVisibility(m_trickIcon, true);
    }

    private void MakeCoresIconVisible() {
        SetVisibility(m_coresIcon, true);
        SetVisibility(m_trickIcon, false);
    }

    /// <summary>
    /// Toggles the whole GameObject, not just the sprite component, so any children of that object
    /// are shown or hidden with it.
    /// </summary>
    private void SetVisibility(UISprite sprite, bool visible) {
        sprite.gameObject.SetActive(visible);
    }
}

using System;
using UnityEngine;

/// <summary>
/// Side panel of the trick select screen. Shows the chosen trick's name and cost; a
/// locked trick offers its buy button (unlock with cores), an unlocked one its equip button, which
/// makes it the selected trick.
/// </summary>
public class TrickInfoPanel : MonoBehaviour
{
    public event EventHandler<TrickEquippedEventArgs> TrickEquipped;

    [SerializeField] UILabel m_nameLabel;
    [SerializeField] UILabel m_costLabel;
    [SerializeField] GameObject m_buyButton;
    [SerializeField] GameObject m_equipButton;

    TrickSelectButton m_button;

    void Awake() {
        UIEventListener.Get(m_buyButton).onClick += HandleBuyClicked;
        UIEventListener.Get(m_equipButton).onClick += HandleEquipClicked;
    }

    /// <summary>
    /// A null button (nothing selected) clears the panel and hides both buttons.
    /// </summary>
    public void RefreshInfoPanelFromButton(TrickSelectButton button) {
        m_button = button;
        TrickIndex.Entry entry = button != null ? button.Trick : null;
        Tricks.Trick trick = entry != null ? entry.GetTrick(LazySingletonBehaviour<TrickControl>.Instance) : null;
        bool locked = trick != null && !trick.IsUnlocked;

        m_nameLabel.text = entry != null ? entry.Name : string.Empty;
        m_costLabel.text = locked ? trick.Cost.ToString() : string.Empty;
        m_buyButton.SetActive(locked);
        m_equipButton.SetActive(trick != null && !locked);
    }

    /// <summary>
    /// Buying with too few cores changes nothing; after a purchase the button drops its lock.
    /// </summary>
    void HandleBuyClicked(GameObject sender) {
        if (m_button == null) {
            return;
        }

        m_button.BuyTrick();
        m_button.ShowLock = !m_button.Trick.GetTrick(LazySingletonBehaviour<TrickControl>.Instance).IsUnlocked;
        RefreshInfoPanelFromButton(m_button);
    }

    void HandleEquipClicked(GameObject sender) {
        if (m_button == null) {
            return;
        }

        SpheroApp.Instance.SettingsControl.SelectedTrickId = m_button.Trick.Type;

        if (TrickEquipped != null) {
            TrickEquipped(this, new TrickEquippedEventArgs());
        }
    }
}

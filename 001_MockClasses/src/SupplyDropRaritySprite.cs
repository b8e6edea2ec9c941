/*
 * Shows one of three rarity sprites for the treasure the reward notice is about to reveal and
 * hides the other two.
 */
using UnityEngine;

public class SupplyDropRaritySprite : MonoBehaviour
{
    [SerializeField]
    private UISprite m_uncommonSprite;
    [SerializeField]
    private UISprite m_rareSprite;
    [SerializeField]
    private UISprite m_epicSprite;
    [SerializeField]
    private SupplyDropRewardNotice m_rewardNotice;

    /// <summary>
    /// Subscribes in Awake so the handler is attached before any Start runs.
    /// </summary>
    private void Awake ()
    {
        if (m_rewardNotice != null)
        {
            m_rewardNotice.OnShouldShowTreasure += HandleOnTreasureFound;
        }
    }

    private void OnDestroy ()
    {
        if (m_rewardNotice != null)
        {
            m_rewardNotice.OnShouldShowTreasure -= HandleOnTreasureFound;
        }
    }

    private void Start ()
    {
        ShowRarity (TreasureGroupType.Common);
    }

    private void HandleOnTreasureFound (SupplyDropTreasure treasure)
    {
        ShowRarity (treasure.Rarity);
    }

    /// <summary>
    /// At most one sprite is active; Uncommon, Rare and Epic each show their own, and any other
    /// value, such as Common at Start, hides all three.
    /// </summary>
    public void ShowRarity (TreasureGroupType rarity)
    {
        SetVisibility (m_uncommonSprite, rarity == TreasureGroupType.Uncommon);
        SetVisibility (m_rareSprite, rarity == TreasureGroupType.Rare);
        SetVisibility (m_epicSprite, rarity == TreasureGroupType.Epic);
    }

    private void SetVisibility (UISprite sprite, bool visible)
    {
        sprite.gameObject.SetActive (visible);
    }
}

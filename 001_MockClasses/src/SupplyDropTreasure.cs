/*
 * A serializable reward record holding a name, a core count and an optional trick name, all set in
 * the inspector. Rarity is not serialized and is assigned at runtime by the treasure table.
 */
using System;
using UnityEngine;

[Serializable]
public class SupplyDropTreasure {

    [SerializeField]
    private string m_name;

    public string Name {
        get { return m_name; }
    }

    [SerializeField]
    private int m_cores;

    [SerializeField]
    private string m_trickName;

    private TreasureGroupType m_rarity;

    public int Cores {
        get { return m_cores; }
    }

    public string TrickName {
        get { return m_trickName; }
    }

    public TreasureGroupType Rarity {
        get { return m_rarity; }
        set { m_rarity = value; }
    }

    /// <summary>
    /// Gifting applies only to trick rewards. Cores are not handled here, and a trick id that
    /// TrickControl cannot resolve is ignored.
    /// </summary>
    public void ClaimTreasure(TrickControl trickControl) {
        if (!string.IsNullOrEmpty(TrickName)) {
            Tricks.Trick trick = trickControl.GetTrickById(TrickName);
            if (trick != null) {
                trick.Gift();
            }
        }
    }
}

/*
 * Starts a challenge through the preparation UI, passing a delegate that starts the SupplyDrop
 * tutorial configuration when the UI invokes it.
 */
using UnityEngine;

/// <summary>
/// Starts a supply drop with an override for the tutorial
/// </summary>
public class SupplyDropTutorialOverrideButton : MonoBehaviour
{
    [SerializeField]
    private ChallengePreparationUI m_challengeUi;

    private SupplyDrop m_supplyDrop;

    private void Start ()
    {
        m_supplyDrop = SupplyDrop.Instance;
    }

    void OnClick ()
    {
        m_challengeUi.StartChallengeWithOverrideDelegate (StartSupplyDropWithTutorialOverride);
    }

    private void StartSupplyDropWithTutorialOverride (Mission challenge)
    {
        // The challenge argument does not change which configuration starts; nothing starts if
        // SupplyDrop was missing at Start.
        if (m_supplyDrop == null) return;

        m_supplyDrop.StartGameWithKnownConfiguration (SupplyDrop.KnownConfigurations.Tutorial);
    }
}

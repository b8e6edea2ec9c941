using UnityEngine;

/// <summary>
/// The drop-specific part of the preparation screen: its panel shows only while the preparation
/// screen holds the supply drop's mission.
/// </summary>
public class SupplyDropPreparationUI : MonoBehaviour
{
    [SerializeField]
    private ChallengePreparationUI m_challengePreparationUi;

    [SerializeField]
    private GameObject m_panel;

    private void Start()
    {
        ShowForMission(m_challengePreparationUi.Mission);
        m_challengePreparationUi.OnChallengeChanged += HandleChallengeChanged;
    }

    private void OnDestroy()
    {
        m_challengePreparationUi.OnChallengeChanged -= HandleChallengeChanged;
    }

    private void HandleChallengeChanged(object sender, ChallengePreparationUI.MissionChangedEventArgs args)
    {
        ShowForMission(args.Mission);
    }

    private void ShowForMission(Mission mission)
    {
        SupplyDrop supplyDrop = SupplyDrop.Instance;
        m_panel.SetActive(mission != null && supplyDrop != null && mission == supplyDrop.Mission);
    }
}

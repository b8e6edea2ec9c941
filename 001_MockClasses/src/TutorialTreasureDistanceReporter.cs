using UnityEngine;

/// <summary>
/// The reporter of the tutorial supply drop: it starts the supply-drop tutorial when its drop
/// begins, and names that tutorial as the one allowed to run during the drop.
/// </summary>
public class TutorialTreasureDistanceReporter : TreasureDistanceReporter
{
    [SerializeField]
    private Tutorial m_tutorial;

    private SupplyDrop m_supplyDrop;

    private void Start()
    {
        m_supplyDrop = SupplyDrop.Instance;
        if (m_supplyDrop != null)
        {
            m_supplyDrop.OnGameStarted += HandleGameStarted;
        }
    }

    private void OnDestroy()
    {
        if (m_supplyDrop != null)
        {
            m_supplyDrop.OnGameStarted -= HandleGameStarted;
        }
    }

    public bool IsTutorialSupplyDropTutorial(string tutorialId)
    {
        return m_tutorial != null && m_tutorial.Id == tutorialId;
    }

    private void HandleGameStarted()
    {
        TutorialController controller = TutorialController.Instance;
        if (m_supplyDrop.TreasureDistanceReporter == this && m_tutorial != null && controller != null)
        {
            controller.StartTutorial(m_tutorial);
        }
    }
}

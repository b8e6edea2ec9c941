/*
 * Starts a tutorial when the reported core count reaches m_amountOfCores. It only does so while no
 * challenge preparation UI, mission or supply drop is active and the robot is driving. Awake
 * caches the singletons, and Start validates the configuration and resolves the runtime tutorial
 * by Id before subscribing to core changes. An invalid setup therefore never listens.
 */
using UnityEngine;

public class StartTutorialAfterCoresAmount : MonoBehaviour
{
    [SerializeField]
    private Tutorial m_tutorialToShow;

    [SerializeField]
    private int m_amountOfCores;

    private TutorialController m_tutorialController;
    private ICoresMonitor m_coresMonitor;
    private SupplyDrop m_supplyDrop;
    private DriveControl m_driveControl;
    private MissionControl m_challengeControl;

    private Tutorial m_runtimeTutorial;

    private void Awake()
    {
        m_tutorialController = TutorialController.Instance;
        m_challengeControl = LazySingletonBehaviour<MissionControl>.Instance;
        m_supplyDrop = SupplyDrop.Instance;

        SpheroApp sApp = SpheroApp.Instance;
        if (sApp != null)
        {
            m_coresMonitor = sApp.ConsumableControl;
            m_driveControl = sApp.DriveControl;
        }
    }

    private void Start()
    {
        if (m_tutorialController == null)
        {
            DebugLogManager.LogError("tutorial controller null!", DebugLogManager.Category.Tutorial);
            return;
        }
        if (m_tutorialToShow == null)
        {
            DebugLogManager.LogError("tutorial to show null!", DebugLogManager.Category.Tutorial);
            return;
        }

        m_runtimeTutorial = m_tutorialController.GetTutorial(m_tutorialToShow.Id);

        RegisterHandlers();
    }

    private void RegisterHandlers()
    {
        if (m_coresMonitor != null)
        {
            m_coresMonitor.CoresChangedEvent += HandleCoresChangedEvent;
        }
    }

    private void OnDestroy()
    {
        UnregisterHandlers();
    }

    private void UnregisterHandlers()
    {
        if (m_coresMonitor != null)
        {
            m_coresMonitor.CoresChangedEvent -= HandleCoresChangedEvent;
        }
    }

    private void HandleCoresChangedEvent(object sender, CoresNotificationEventArgs e)
    {
        // With m_amountOfCores 5, a change to 4 is ignored, while changes to 5 or 7 each attempt a
        // start.
        if (e.Cores < m_amountOfCores) return;

        if (CanStartTutorial())
        {
            m_tutorialController.StartTutorial(m_runtimeTutorial);
        }
    }

    private bool CanStartTutorial()
    {
        // The component checks use UnityEngine.Object's bool conversion, which is false for null
        // or destroyed objects. The last clause blocks a start when drive control exists and the
        // robot is not driving; a missing drive control does not block it.
        return m_tutorialController != null
            && m_runtimeTutorial != null
            && ChallengePreparationUI.UIActive == false
            && !(m_challengeControl && m_challengeControl.CurrentMission != null)
            && !(m_supplyDrop && m_supplyDrop.IsRunning)
            && !(m_driveControl && m_driveControl.IsDriving == false);
    }
}

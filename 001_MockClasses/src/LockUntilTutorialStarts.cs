/*
 * Keeps the palette elements and joysticks under this object locked until one tutorial starts.
 * Awake resolves the tutorial through the controller by Id. In Start, a tutorial that is already
 * active or already viewed unlocks at once and no subscription is made. Otherwise the start event
 * unlocks and unsubscribes, and OnDestroy removes the handler only if it is still attached.
 */
using UnityEngine;

public class LockUntilTutorialStarts : ElementLockingBase
{
    [SerializeField]
    private Tutorial m_editorTutorial;
    public Tutorial Tutorial { get; private set; }

    private TutorialController m_controller;
    private bool m_listeningForTutorialToStart = false;

    private void Awake()
    {
        m_controller = TutorialController.Instance;
        Tutorial = m_controller.GetTutorial(m_editorTutorial.Id);
    }

    protected override void Start()
    {
        base.Start();
        if (TutorialEnded() || TutorialStarted())
        {
            UnlockElements();
        }
        else
        {
            LockElements();
            ListenForTutorialStart();
        }
    }

    private void OnDestroy()
    {
        if (m_listeningForTutorialToStart)
        {
            StopListeningForTutorialStart();
        }
    }

    private bool TutorialStarted()
    {
        return Tutorial.IsActive;
    }

    private bool TutorialEnded()
    {
        return m_controller.TutorialHasBeenViewed(Tutorial);
    }

    private void ListenForTutorialStart()
    {
        Tutorial.OnTutorialStarted += OnTutorialStarted;
        m_listeningForTutorialToStart = true;
    }

    private void StopListeningForTutorialStart()
    {
        Tutorial.OnTutorialStarted -= OnTutorialStarted;
        m_listeningForTutorialToStart = false;
    }

    private void OnTutorialStarted(Tutorial tutorial)
    {
        // Compares by reference, so it relies on Awake having stored the controller's instance and
        // not the serialized asset.
        if (tutorial != Tutorial)
        {
            return;
        }

        UnlockElements();
        StopListeningForTutorialStart();
    }
}

/*
 * Keeps the palette elements and joysticks under this object locked until one tutorial has been
 * viewed. Awake swaps the serialized tutorial for the controller's instance with the same Id.
 * Start unlocks at once if that tutorial was already viewed; otherwise it locks and subscribes to
 * the tutorial's end event. The handler unlocks and unsubscribes, and OnDestroy drops the
 * subscription if it is still held.
 */
using UnityEngine;

public class LockUntilTutorialFinishes : ElementLockingBase
{
    [SerializeField]
    private Tutorial m_editorTutorial;
    public Tutorial Tutorial { get; private set; }

    private TutorialController m_controller;
    private bool m_listeningForTutorialToEnd = false;

    private void Awake()
    {
        m_controller = TutorialController.Instance;
        Tutorial = m_controller.GetTutorial(m_editorTutorial.Id);
    }

    protected override void Start()
    {
        base.Start();
        if (TutorialEnded())
        {
            UnlockElements();
        }
        else
        {
            LockElements();
            ListenForTutorialEnd();
        }
    }

    private void OnDestroy()
    {
        if (m_listeningForTutorialToEnd)
        {
            StopListeningForTutorialEnd();
        }
    }

    private bool TutorialEnded()
    {
        return m_controller.TutorialHasBeenViewed(Tutorial);
    }

    private void ListenForTutorialEnd()
    {
        Tutorial.OnTutorialEnded += OnTutorialEnded;
        m_listeningForTutorialToEnd = true;
    }

    private void StopListeningForTutorialEnd()
    {
        Tutorial.OnTutorialEnded -= OnTutorialEnded;
        m_listeningForTutorialToEnd = false;
    }

    private void OnTutorialEnded(Tutorial tutorial, bool completed)
    {
        // Events for other tutorials, or an ending that was not completed, leave the elements
        // locked and keep the subscription.
        if (tutorial == null || Tutorial == null || tutorial.Id != Tutorial.Id || !completed)
        {
            return;
        }

        UnlockElements();
        StopListeningForTutorialEnd();
    }
}

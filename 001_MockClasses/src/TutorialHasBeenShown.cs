/*
 * Prerequisite that is met once the tracked tutorial has been viewed. It starts from the
 * controller's viewed state and becomes met on a completed end of a tutorial with the same Id.
 * Nothing here sets it back to unmet.
 */
using UnityEngine;

public class TutorialHasBeenShown : TutorialPrerequisite
{
    private readonly Tutorial m_trackedTutorial;

    public TutorialHasBeenShown(Tutorial trackedTutorial, TutorialController controller)
    {
        m_trackedTutorial = trackedTutorial;
        SetHasBeenMet(controller.TutorialHasBeenViewed(trackedTutorial));
        trackedTutorial.OnTutorialEnded += OnTutorialEnded;
    }

    private void OnTutorialEnded(Tutorial tutorial, bool completed)
    {
        if (tutorial == null || m_trackedTutorial == null || tutorial.Id != m_trackedTutorial.Id)
        {
            return;
        }

        if (completed)
        {
            SetHasBeenMet(true);
        }
    }
}

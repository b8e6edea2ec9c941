/*
 * Inverse prerequisite, met while the tracked tutorial has not been viewed. It starts from the
 * controller's viewed state and becomes unmet on a completed end, unless the tutorial is flagged
 * DontMarkAsComplete. It also follows the shown flag directly whenever that changes, so it can
 * become met again.
 */
using UnityEngine;

public class TutorialHasNotBeenShown : TutorialPrerequisite
{
    private readonly Tutorial m_trackedTutorial;

    public TutorialHasNotBeenShown(Tutorial trackedTutorial, TutorialController controller)
    {
        m_trackedTutorial = trackedTutorial;
        SetHasBeenMet(controller.TutorialHasBeenViewed(trackedTutorial) == false);

        trackedTutorial.OnTutorialEnded += OnTutorialEnded;
        trackedTutorial.OnTutorialShownChanged += OnTutorialShownChanged;
    }

    private void OnTutorialEnded(Tutorial tutorial, bool completed)
    {
        if (tutorial == null
            || m_trackedTutorial == null
            || tutorial.Id != m_trackedTutorial.Id
            || tutorial.DontMarkAsComplete)
        {
            return;
        }

        if (completed)
        {
            SetHasBeenMet(false);
        }
    }

    private void OnTutorialShownChanged(Tutorial tutorial, bool shown)
    {
        SetHasBeenMet(shown == false);
    }
}

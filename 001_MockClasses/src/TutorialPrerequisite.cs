/*
 * Holds a met or unmet flag that subclasses set through SetHasBeenMet. The flag starts unmet, and
 * listeners are notified only when the value actually changes, so repeated calls with the same
 * value are silent.
 */
using UnityEngine;

public class TutorialPrerequisite
{
    public delegate void OnPrerequesiteStatusChangedDelegate(TutorialPrerequisite prerequisite, bool met);
    public OnPrerequesiteStatusChangedDelegate OnPrerequesiteStatusChanged = null;

    private bool m_hasBeenMet = false;
    public bool HasBeenMet()
    {
        return m_hasBeenMet;
    }

    protected void SetHasBeenMet(bool met)
    {
        if (met == m_hasBeenMet)
        {
            return;
        }

        m_hasBeenMet = met;

        if (OnPrerequesiteStatusChanged != null)
        {
            OnPrerequesiteStatusChanged(this, met);
        }
    }
}

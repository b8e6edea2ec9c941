using UnityEngine;

/// <summary>
/// The sole purpose of this class is to subscribe to the animation events
/// coming from the UI Controller and repackage them as a proper cross-class
/// event.
/// </summary>
public class StatsUIAnimationEventRepeater : MonoBehaviour 
{
    // Events
    public event StatsSoundController.IntroBeganDelegate OnIntroBegan;
    public event StatsSoundController.IdleBeganDelegate OnIdleBegan;
    public event StatsSoundController.BoingDelegate OnBoing;
    public event StatsSoundController.ExitBeganDelegate OnExitBegan;

    // Animation Event Receivers
    private void IntroBegan()
    {
        if (OnIntroBegan != null)
        {
            OnIntroBegan();
        }
    }

    private void IdleBegan()
    {
        if (OnIdleBegan != null)
        {
            OnIdleBegan();
        }
    }

    private void BoingShouldPlay()
    {
        if (OnBoing != null)
        {
            OnBoing();
        }
    }

    private void ExitBegan()
    {
        if (OnExitBegan != null)
        {
            OnExitBegan();
        }
    }
}

/*
 * Sits on the generated mesh and turns calls to IdleBegan or FinishedAnimatingOut, made by name as
 * Unity animation events do, into C# events that RewardOptionUIAnimationEventListener forwards.
 */
using UnityEngine;

public class RewardOptionUIAnimationEventRepeater : MonoBehaviour
{
    public event RewardOptionUIAnimationEventListener.IdleAnimationBeganDelegate OnIdleBegan;

    public event RewardOptionUIAnimationEventListener.FinishedAnimatingOutDelegate OnFinishedAnimatingOut;

    private void IdleBegan()
    {
        if (OnIdleBegan != null)
        {
            OnIdleBegan();
        }
    }

    private void FinishedAnimatingOut()
    {
        if (OnFinishedAnimatingOut != null)
        {
            OnFinishedAnimatingOut();
        }
    }
}

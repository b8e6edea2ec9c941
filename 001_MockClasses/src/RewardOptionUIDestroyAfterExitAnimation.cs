/*
 * Destroys this GameObject once the linked animation event listener reports that animating out has
 * finished; the subscription is removed in OnDestroy.
 */
using UnityEngine;

public class RewardOptionUIDestroyAfterExitAnimation : MonoBehaviour
{
    [SerializeField]
    private RewardOptionUIAnimationEventListener m_eventListener;

    private void Start()
    {
        if (m_eventListener != null)
        {
            m_eventListener.OnFinishedAnimatingOut += HandleFinishedAnimatingOut;
        }
    }

    private void OnDestroy()
    {
        if (m_eventListener != null)
        {
            m_eventListener.OnFinishedAnimatingOut -= HandleFinishedAnimatingOut;
        }
    }

    private void HandleFinishedAnimatingOut()
    {
        Destroy(gameObject);
    }
}

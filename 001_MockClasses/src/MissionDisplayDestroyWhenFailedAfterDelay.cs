/*
 * Destroys this game object m_delay seconds after MissionControl reports a failed challenge. It
 * subscribes in Start and unsubscribes in OnDestroy so the destroyed object is not left as a
 * listener.
 */
using UnityEngine;

public class MissionDisplayDestroyWhenFailedAfterDelay : MonoBehaviour
{
    [SerializeField]
    private float m_delay;

    private MissionControl m_missionControl;

    private void Start()
    {
        m_missionControl = LazySingletonBehaviour<MissionControl>.Instance;
        if (m_missionControl != null)
        {
            m_missionControl.ChallengeHasFailed += HandleChallengeFailed;
        }
    }

    private void OnDestroy()
    {
        if (m_missionControl != null)
        {
            m_missionControl.ChallengeHasFailed -= HandleChallengeFailed;
        }
    }

    private void HandleChallengeFailed(object sender, MissionFailedEventArgs e)
    {
        // The delay is in seconds; a delay of zero removes the object at the end of the current
        // frame.
        Destroy(gameObject, m_delay);
    }
}

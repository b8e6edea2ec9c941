/*
 * Destroys this game object m_delay seconds after MissionControl reports a completed challenge. It
 * subscribes in Start and unsubscribes in OnDestroy so the destroyed object is not left as a
 * listener.
 */
using UnityEngine;

public class MissionDisplayDestroyWhenCompleteAfterDelay : MonoBehaviour
{
    [SerializeField]
    private float m_delay;

    private MissionControl m_missionControl;

    private void Start()
    {
        m_missionControl = LazySingletonBehaviour<MissionControl>.Instance;
        if (m_missionControl != null)
        {
            m_missionControl.ChallengeHasCompleted += HandleMissionComplete;
        }
    }

    private void OnDestroy()
    {
        if (m_missionControl != null)
        {
            m_missionControl.ChallengeHasCompleted -= HandleMissionComplete;
        }
    }

    private void HandleMissionComplete(object sender, MissionCompletedEventArgs e)
    {
        // A later completion before the delay runs out schedules the destruction again.
        Destroy(gameObject, m_delay);
    }
}

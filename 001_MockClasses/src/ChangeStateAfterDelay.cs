/*
 * Waits m_delay seconds after Start and then asks the UI state manager to move to m_targetState.
 */
using UnityEngine;
using System.Collections;

public class ChangeStateAfterDelay : MonoBehaviour
{
    [SerializeField] private UIStateManager.States m_targetState;
    [SerializeField] private float m_delay;

    // Use this for initialization
    private void Start()
    {
        StartCoroutine(DelayedStateChange(m_delay, m_targetState));
    }

    private IEnumerator DelayedStateChange(float delay, UIStateManager.States targetState)
    {
        yield return new WaitForSeconds(delay);

        // This overload applies the manager's default transition delay, so the total wait is
        // m_delay plus that delay.
        SingletonBehaviour<UIStateManager>.Instance.ChangeState(targetState);
    }
}

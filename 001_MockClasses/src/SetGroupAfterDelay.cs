/*
 * Waits m_delay seconds of scaled game time after Start, then sets the ElementGroupManager
 * singleton to the state m_state.
 */
using System.Collections;
using UnityEngine;

public class SetGroupAfterDelay : MonoBehaviour
{
    [SerializeField] private ElementGroupManager.GroupStates m_state;
    [SerializeField] private float m_delay;

    void Start()
    {
        StartCoroutine(DelayedGroupChange(m_delay));
    }

    private IEnumerator DelayedGroupChange(float delay)
    {
        yield return new WaitForSeconds(delay);
        ElementGroupManager.Instance.SetState(m_state);
    }
}

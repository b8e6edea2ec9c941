/*
 * Switches the ElementGroupManager singleton to m_state once m_delay seconds of scaled game time
 * have passed after Start.
 */
using System.Collections;
using UnityEngine;

public class EnableElementGroupAfterDelay : MonoBehaviour
{
    [SerializeField] private ElementGroupManager.GroupStates m_state;
    [SerializeField] private float m_delay;

    void Start()
    {
        StartCoroutine(StartDelay());
    }

    IEnumerator StartDelay()
    {
        yield return new WaitForSeconds(m_delay);
        ElementGroupManager.Instance.SetState(m_state);
    }
}

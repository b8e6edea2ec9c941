/*
 * Sets the ElementGroupManager singleton's state to m_startState when this object is destroyed.
 */
using UnityEngine;

public class SetGroupOnDestroy : MonoBehaviour
{
    [SerializeField] private ElementGroupManager.GroupStates m_startState;

    void OnDestroy()
    {
        ElementGroupManager.Instance.SetState(m_startState);
    }
}

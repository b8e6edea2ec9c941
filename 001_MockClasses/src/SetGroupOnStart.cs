/*
 * Sets the ElementGroupManager singleton to m_startState in this object's Start.
 */
using UnityEngine;

public class SetGroupOnStart : MonoBehaviour
{
    [SerializeField] private ElementGroupManager.GroupStates m_startState;

    void Start()
    {
        ElementGroupManager.Instance.SetState(m_startState);
    }
}

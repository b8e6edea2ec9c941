/*
 * On click, asks the UI state manager cached in Start to move to m_targetState, using its default
 * delay.
 */
using UnityEngine;

public class ChangeUIStateButton : MonoBehaviour
{
    private UIStateManager m_manager;
    [SerializeField] private UIStateManager.States m_targetState;

    private void Start()
    {
        m_manager = SingletonBehaviour<UIStateManager>.Instance;
    }

    private void OnClick()
    {
        m_manager.ChangeState(m_targetState);
    }
}

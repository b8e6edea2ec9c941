/*
 * Loads m_scene additively whenever the UI state is m_state. It does this once in Start if the
 * manager is already in that state, and again on every state-change event that lands there.
 */
using UnityEngine;

public class LoadSceneForState : MonoBehaviour
{
    [SerializeField] private string m_scene;
    [SerializeField] private UIStateManager.States m_state;

    private UIStateManager m_manager;

    // Use this for initialization
    void Start()
    {
        m_manager = SingletonBehaviour<UIStateManager>.Instance;
        GameUtils.EditorAssert(m_manager != null, "Cannot find UIStateManager");

        TryToShowForState(m_manager.CurrentState);

        RegisterEventHandlers();
    }

    private void OnDestroy()
    {
        UnregisterEventHandlers();
    }

    private void TryToShowForState(UIStateManager.States state)
    {
        if (state == m_state)
        {
            GameUtils.LoadLevelAdditive(m_scene);
        }
    }

    private void RegisterEventHandlers()
    {
        if (m_manager != null)
        {
            m_manager.OnStateChanged += OnStateChanged;
        }
    }

    private void UnregisterEventHandlers()
    {
        if (m_manager != null)
        {
            m_manager.OnStateChanged -= OnStateChanged;
        }
    }

    #region Event Handlers

    private void OnStateChanged(UIStateManager.States state, UIStateManager.States oldState)
    {
        // The new-state argument equals the manager's CurrentState, because the setter assigns the
        // state before it raises the event.
        TryToShowForState(state);
    }

    #endregion
}

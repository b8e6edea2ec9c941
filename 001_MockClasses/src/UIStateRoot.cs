/*
 * Keeps its GameObject only while the UI state equals m_validState. Start subscribes to the
 * manager and then destroys the object if the current state already differs, and every later state
 * change repeats that check. Before a change away from that state, it passes on the manager's
 * will-change notice as OnRootWillSelfDestruct along with the transition delay, which gives
 * listeners that long before the destroy happens.
 */
using UnityEngine;

public class UIStateRoot : MonoBehaviour
{
    private UIStateManager m_manager;
    [SerializeField] private UIStateManager.States m_validState;

    #region Events

    public delegate void OnRootWillSelfDestructListener(UIStateManager.States newState,
                                                        UIStateManager.States oldState,
                                                        float delay);

    public event OnRootWillSelfDestructListener OnRootWillSelfDestruct;

    #endregion

    #region MonoBehaviour

    private void Start()
    {
        m_manager = SingletonBehaviour<UIStateManager>.Instance;
        GameUtils.EditorAssert(m_manager != null, "Cannot find UIStateManager");

        RegisterEventHandlers();

        if (m_manager != null)
        {
            DestroyIfStateInvalid(m_manager.CurrentState);
        }
    }

    private void OnDestroy()
    {
        UnregisterEventHandlers();
    }

    #endregion
    #region Internal Methods

    private void RegisterEventHandlers()
    {
        if (m_manager == null)
        {
            return;
        }

        m_manager.OnStateChanged += OnStateChanged;
        m_manager.OnStateWillChange += OnStateWillChange;
    }

    private void UnregisterEventHandlers()
    {
        if (m_manager == null)
        {
            return;
        }

        m_manager.OnStateChanged -= OnStateChanged;
        m_manager.OnStateWillChange -= OnStateWillChange;
    }

    private void DestroyIfStateInvalid(UIStateManager.States state)
    {
        if (state != m_validState)
        {
            // Unity destroys the object at the end of the frame, which runs OnDestroy and removes
            // the subscriptions.
            Destroy(gameObject);
        }
    }

    #endregion
    #region Event Handlers

    private void OnStateWillChange(UIStateManager.States newState,
                                   UIStateManager.States oldState,
                                   float delay)
    {
        // Not raised for a change into m_validState, because the root then stays.
        if (newState != m_validState && OnRootWillSelfDestruct != null)
        {
            OnRootWillSelfDestruct(newState, oldState, delay);
        }
    }
    private void OnStateChanged(UIStateManager.States state, UIStateManager.States oldState)
    {
        DestroyIfStateInvalid(state);
    }
    #endregion
}

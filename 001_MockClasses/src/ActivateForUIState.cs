/*
 * Shows or hides its own GameObject according to the current UI state. Start packs the inspector
 * list of states into a bit mask, sets the object's active flag from the manager's current state,
 * and then subscribes to the manager's state-change event to keep it in sync. The subscription
 * lives on the manager's event, so the handler still runs while this object is inactive, and that
 * is what lets a hidden object show again.
 */
using UnityEngine;

public class ActivateForUIState : MonoBehaviour
{
    private UIStateManager m_manager;
    [SerializeField] private UIStateManager.States[] m_aStates;
    private uint m_stateFlags;

    // Use this for initialization
    private void Start()
    {
        m_stateFlags = InitializeStateFlags(m_aStates);
        m_manager = SingletonBehaviour<UIStateManager>.Instance;
        GameUtils.EditorAssert(m_manager != null, "Cannot find UIStateManager!");

        var startActive = ShouldShowForState(m_manager.CurrentState);
        gameObject.SetActive(startActive);

        RegisterEventHandlers();
    }

    private void OnDestroy()
    {
        UnregisterEventHandlers();
    }

    private uint InitializeStateFlags(UIStateManager.States[] states)
    {
        uint stateFlags = 0u;
        foreach (var state in states)
        {
            // Each state sets the bit at its enum position, e.g. Driving (0) and ChallengeSelect
            // (2) give 1 | 4 = 5. Duplicates leave the mask unchanged, and an empty list gives 0,
            // which hides the object in every state.
            stateFlags |= (1u << (int)state);
        }
        return stateFlags;
    }

    private bool ShouldShowForState(UIStateManager.States state)
    {
        return ((1 << (int)state) & m_stateFlags) != 0;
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
        var isActive = ShouldShowForState(m_manager.CurrentState);
        gameObject.SetActive(isActive);
    }

    #endregion
}

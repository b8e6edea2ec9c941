/*
 * Holds the single current UI state and moves between states through a coroutine. ChangeState
 * raises OnStateWillChange with the pending delay, waits, and then assigns CurrentState, whose
 * setter raises OnStateChanged with the new and old state. Only one change runs at a time;
 * requests made while one is in progress are dropped, not queued.
 */
using UnityEngine;
using System.Collections;

public class UIStateManager : SingletonBehaviour<UIStateManager>
{
    #region States

    /// <summary>
    /// Enum values 0 to 6 double as bit positions in ActivateForUIState's mask.
    /// </summary>
    public enum States
    {
        Driving,
        Unused,
        ChallengeSelect,
        ChallengeComplete,
        ChallengeFail,
        None,
        SupplyDropComplete,
    }

    #endregion

    [SerializeField]
    private States m_state;
    private bool m_isStateChanging = false;

    #region Properties

    public States CurrentState
    {
        get
        {
            return m_state;
        }
        private set
        {
            // The setter does not compare values, so assigning the same state still raises the
            // event; OnDestroy relies on this to announce None.
            var oldState = m_state;
            m_state = value;
            if (OnStateChanged != null)
            {
                OnStateChanged(m_state, oldState);
            }
        }
    }

    #endregion

    #region Events

    public delegate void OnStateChangedListener(States newState, States oldState);

    public event OnStateChangedListener OnStateChanged;

    public delegate void OnStateWillChangeListener(States newState, States oldState, float delay);

    public event OnStateWillChangeListener OnStateWillChange;

    #endregion

    #region MonoBehaviour

    public override void OnDestroy()
    {
        base.OnDestroy();
        CurrentState = States.None;
    }

    #endregion

    #region Public Methods

    public void ChangeState(States state, bool immediate = false)
    {
        // This is read even when immediate is true, so AnimationController must exist for either
        // form of the call.
        var delay = AnimationController.Instance.DelayBeforeLevelLoad;
        if (!m_isStateChanging)
        {
            StartCoroutine(ChangeStateCoroutine(state, immediate ? 0f : delay));
        }
    }

    public void ChangeState(States state, float delay)
    {
        if (!m_isStateChanging)
        {
            StartCoroutine(ChangeStateCoroutine(state, delay));
        }
    }

    #endregion
    #region Private Methods

    private IEnumerator ChangeStateCoroutine(States state, float delay)
    {
        // Asking for the state that is already current ends at once, without setting the busy flag
        // or raising either event.
        if (CurrentState != state)
        {
            m_isStateChanging = true;

            if (OnStateWillChange != null)
            {
                OnStateWillChange(state, CurrentState, delay);
            }

            // With a delay of zero there is no yield, so the state is assigned before
            // StartCoroutine returns.
            if (delay > 0f)
            {
                yield return new WaitForSeconds(delay);
            }

            CurrentState = state;

            m_isStateChanging = false;
        }
    }

    #endregion
}

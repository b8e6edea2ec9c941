/// <summary>
/// Runs one current State against a fixed target. Setting State calls Exit on the old state,
/// records it as Previous, then calls Enter on the new one, and the constructor takes the same
/// path. Update counts down any delayed switch by frame time, then calls Execute on whichever state
/// is now current. Requesting the current state cancels a pending switch. Requesting the already
/// pending state keeps its running timer. A delay of zero or less never fires.
/// </summary>
public class StateMachine<T> {
  private State<T> m_currentState;
  private State<T> m_previousState;

  private State<T> m_stateToEnter;

  private float m_stateSwitchTimer;

  private T m_target = default(T);

  public State<T> State {
    get { return m_currentState; }
    set {
      if( m_currentState != null ) {
        m_currentState.Exit( m_target );
      }

      m_previousState = m_currentState;
      m_currentState = value;
      // Any switch, including the one fired by the timer, drops a pending delayed switch; one that
      // the new state's Enter schedules stands.
      CancelDelayedStateSwitch();

      if( m_currentState != null ) {
        m_currentState.Enter( m_target );
      }
    }
  }

  public State<T> Previous {
    get { return m_previousState; }
  }

  public StateMachine( T target, State<T> initialState ) {
    m_target = target;
    State = initialState;
  }

  public void Update() {
    UpdateDelayedStateSwitch();

    if( m_currentState != null ) {
      m_currentState.Execute( m_target );
    }
  }

  public void DelayedStateSwitch( State<T> state, float delay ) {
    if( state == m_currentState ) {
      CancelDelayedStateSwitch();
    }
    else if( state != m_stateToEnter ) {
      m_stateToEnter = state;
      m_stateSwitchTimer = delay;
    }
  }

  private void UpdateDelayedStateSwitch() {
    if( m_stateSwitchTimer > 0.0f ) {
      m_stateSwitchTimer -= UnityEngine.Time.deltaTime;
      if( m_stateSwitchTimer <= 0.0f ) {
        State = m_stateToEnter;
      }
    }
  }

  public void CancelDelayedStateSwitch() {
    m_stateToEnter = null;
    m_stateSwitchTimer = 0.0f;
  }
}

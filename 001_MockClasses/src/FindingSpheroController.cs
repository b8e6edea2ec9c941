using UnityEngine;

public class FindingSpheroController : MonoBehaviour {
	
	ConnectionControl m_connectionControl;

	StateMachine<FindingSpheroController> m_stateMachine;

    private FindingSpheroSearchingState m_searchingState;
    private FindingSpheroNoSpheroState m_noSpheroState;

    [SerializeField]
    private GameObject m_searchingRoot;

    [SerializeField]
    private GameObject m_noSpheroRoot;

    [SerializeField]
    private TransitionDirection m_searchingDirection;

    [SerializeField]
    private TransitionDirection m_noSpheroDirection;

    /**
     * Time in secs that robot connect takes (experimentally) 
     */
    [SerializeField]
    private float m_connectionDelay = 1.0f;

    /**
     * Default state is searching
     */
    private FindingSpheroState DefaultState
    {
        get
        {
            return m_searchingState;
        }
    }

    /**
     * Default direction is searching
     */
    private TransitionDirection DefaultDirection
    {
        get
        {
            return m_searchingDirection;
        }
    }

	/// <summary>
	/// If the app is missing, the error is logged and no Bluetooth state is requested.
	/// </summary>
	void Start () {

        SpheroApp app = SpheroApp.Instance;
        if (app != null)
        {
            m_connectionControl = SpheroApp.Instance.ConnectionControl;
        }
        else
        {
            DebugLogManager.LogError("SpheroApp has no ConnectionControl", DebugLogManager.Features.Startup);
        }

        InitializeStateMachine();

        // The state machine already starts in searching, so this call returns without effect
        // through the same-state check.
        ShowSearching();

        if (m_connectionControl != null)
        {
            m_connectionControl.BluetoothStateChanged += ConnectionControl_BluetoothStateChanged;
            m_connectionControl.RequestBluetoothState();
        }
    }

    private bool _bluetoothEnabled;

    bool BluetoothDisabled()
    {
        return !_bluetoothEnabled;
    }

    /// <summary>
    /// Until the first event arrives Bluetooth reads as disabled, so the searching state moves to
    /// NoSphero on its first update.
    /// </summary>
    void ConnectionControl_BluetoothStateChanged(object sender, BluetoothStateEventArgs e)
    {
        _bluetoothEnabled = e.State == RennoVex.BluetoothState.POWERED_ON;
    }

    void Update()
    {
        m_stateMachine.Update();
    }

    void InitializeStateMachine()
    {
        m_searchingState = new FindingSpheroSearchingState(m_searchingRoot);
        m_noSpheroState = new FindingSpheroNoSpheroState(m_noSpheroRoot);

        m_stateMachine = new StateMachine<FindingSpheroController>(this, DefaultState);

        //kick off our state machine to its starting point
        DefaultState.Show(DefaultDirection);
    }

    #region State helpers
    public void ShowSearching()
    {
        ChangeState(m_searchingState, m_searchingDirection);
    }

    public void ShowNoSphero()
    {
        ChangeState(m_noSpheroState, m_noSpheroDirection);
    }

    /// <summary>
    /// The old state hides and the new one shows using the same direction, which belongs to the
    /// state being entered.
    /// </summary>
    void ChangeState(FindingSpheroState newState, TransitionDirection direction)
    {

        FindingSpheroState currentState = m_stateMachine.State as FindingSpheroState;

        //bail out if we are hitting a button to go to our current state
        if (currentState == newState)
            return;

        //exit the current state
        if (currentState != null)
            currentState.Hide(direction);

        //change the state
        m_stateMachine.State = newState;

        //Enter the new state
        if(newState != null) {
            newState.Show (direction);
        }
    }
    #endregion

    /**
    * Default searching state simply pauses for a configured time
    */
    protected class FindingSpheroSearchingState : FindingSpheroState
    {

        private float m_countdown;


        public FindingSpheroSearchingState(GameObject baseUIObject) : base(baseUIObject) { }


        public override void Enter(FindingSpheroController target)
        {
            base.Enter(target);

            // Get the configured countdown time
            m_countdown = target.m_connectionDelay;
        }

        /// <summary>
        /// Once NoSphero is shown, nothing here returns to searching, because only ShowSearching
        /// does that.
        /// </summary>
        public override void Execute(FindingSpheroController target)
        {
            base.Execute(target);

            if (target.BluetoothDisabled())
            {
                target.ShowNoSphero(); 
            }
            else
            {
                // Execute the countdown
                m_countdown -= Time.deltaTime;

                // When countdown has expired, move to NoSphero State
                if (m_countdown <= 0)
                {
                    target.ShowNoSphero();
                }
            }
        }

    } // end FindingSpheroSearchingState

    protected class FindingSpheroNoSpheroState : FindingSpheroState
    {
        public FindingSpheroNoSpheroState(GameObject baseUIObject) : base(baseUIObject) { }
    }

    /**
     * Root state for the State UI Objects
     */
    protected class FindingSpheroState : TweenState<FindingSpheroController>
    {
        public FindingSpheroState(GameObject baseUIObject) : base(baseUIObject) { }
    }

}

/*
 * Drives a code redemption screen with a generic state machine that holds five states, each built
 * from its own inspector configuration. Start builds the states with enter-code as the initial
 * one, then subscribes to the redemption manager's request events, and Update ticks the machine
 * every frame. The request started, failed and succeeded events switch to the validating, error
 * and closed-gift states, while GoToEnterCode and OpenGift let other code move on.
 * SetActiveObjects shows the objects a state asks for and hides the ones it no longer wants,
 * remembering the set it last applied.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drives the code redemption screen through its states.
/// </summary>
public class CodeRedemptionStateMachineBehaviour : MonoBehaviour
{
    #region Types
    
    /// <summary>
    /// Binds the generic state machine to this behaviour, which the states receive as their target,
    /// for example to call OpenGift.
    /// </summary>
    public class CodeRedemptionStateMachine : StateMachine<CodeRedemptionStateMachineBehaviour>
    {
        public CodeRedemptionStateMachine(CodeRedemptionStateMachineBehaviour target, State<CodeRedemptionStateMachineBehaviour> initialState)
            : base(target, initialState)
        {
        }
    }
    
    #endregion
    
    #region Inspector members
    
    [SerializeField]
    private CodeRedemptionState.Configuration m_enterCodeConfiguration;
    
    [SerializeField]
    private CodeRedemptionState.Configuration m_validatingConfiguration;
    
    [SerializeField]
    private CodeRedemptionStateRedeemGiftClosed.Configuration m_giftClosedConfiguration;
        
    [SerializeField]
    private CodeRedemptionState.Configuration m_giftOpenedConfiguration;
    
    [SerializeField]
    private CodeRedemptionStateRedeemError.Configuration m_errorConfiguration;
    
    #endregion
    
    #region Private members
    
    CodeRedemptionStateEnterCode m_stateEnterCode;
    CodeRedemptionStateValidatingCode m_stateValidatingCode;
    CodeRedemptionStateRedeemGiftClosed m_stateRedeemGiftClosed;
    CodeRedemptionStateRedeemGiftOpened m_stateRedeemGiftOpened;
    CodeRedemptionStateRedeemError m_stateRedeemError;
    
    CodeRedemptionStateMachine m_stateMachine;
    
    [SerializeField]
    CodeRedemptionManager m_redemptionManager;
    
    /// <summary>
    /// Objects most recently shown through SetActiveObjects, compared against the next list to
    /// decide what to hide and what to show.
    /// </summary>
    private List<GameObject> m_activatedObjects = new List<GameObject>();
    
    #endregion
    
    #region unity methods
    
    private void Start()
    {
        // The machine must exist before the handlers are attached, since each handler assigns its
        // State.
        ConfigureStateMachine();
        RegisterEventHandlers();
    }
    
    private void OnDestroy()
    {
        UnregisterEventHandlers();
    }
    
    private void Update()
    {
        m_stateMachine.Update();
    }
    
    #endregion
    
    private void ConfigureStateMachine()
    {
        m_stateEnterCode = new CodeRedemptionStateEnterCode(m_enterCodeConfiguration);
        m_stateValidatingCode = new CodeRedemptionStateValidatingCode(m_validatingConfiguration);
        m_stateRedeemGiftClosed = new CodeRedemptionStateRedeemGiftClosed(m_giftClosedConfiguration);
        m_stateRedeemGiftOpened = new CodeRedemptionStateRedeemGiftOpened(m_giftOpenedConfiguration);
        m_stateRedeemError = new CodeRedemptionStateRedeemError(m_errorConfiguration);
        
        m_stateMachine = new CodeRedemptionStateMachine(this, m_stateEnterCode);
    }
    
    public void SetActiveObjects(List<GameObject> objects)
    {
        // Example: with A and B active and a new list of B and C, A is hidden, C is shown and B is
        // left as it is.
        var toDeactivate = m_activatedObjects.FindAll(x => !objects.Contains(x) );
        
        foreach( var go in toDeactivate)
        {
            // Destroyed objects compare equal to null in Unity, so they are skipped as well as
            // real nulls.
            if( go == null )
            {
                continue;
            }
            
            RestartParticlesOnActivation.SetActive( go, false );
        }
        
        var toActivate = objects.FindAll(x => !m_activatedObjects.Contains(x) );
        
        foreach( var go in toActivate)
        {
            if( go == null )
            {
                continue;
            }
            
            RestartParticlesOnActivation.SetActive( go, true );
        }

        
        // Stores the caller's list itself rather than a copy.
        m_activatedObjects = objects;
    }
    
    private void RegisterEventHandlers()
    {
        // Without a manager no handlers are attached, and the machine leaves enter-code only
        // through GoToEnterCode or OpenGift.
        if( m_redemptionManager == null )
        {
            return;
        }
        
        m_redemptionManager.OnRequestStarted += HandleRequestStarted;
        m_redemptionManager.OnRequestFailed += HandleRequestFailed;
        m_redemptionManager.OnRequestSucceeded += HandleRequestSucceeded;
    }
    
    private void UnregisterEventHandlers()
    {
        if( m_redemptionManager == null )
        {
            return;
        }
        
        m_redemptionManager.OnRequestStarted -= HandleRequestStarted;
        m_redemptionManager.OnRequestFailed -= HandleRequestFailed;
        m_redemptionManager.OnRequestSucceeded -= HandleRequestSucceeded;
    }
    
    private void HandleRequestStarted()
    {
        m_stateMachine.State = m_stateValidatingCode; 
    }
    
    /// <summary>
    /// The message is not passed on, so every failure lands in the same error state.
    /// </summary>
    private void HandleRequestFailed(string message)
    {
        m_stateMachine.State = m_stateRedeemError; 
    }
    
    /// <summary>
    /// The reward is not used here; the closed-gift state calls OpenGift once its delay has run
    /// out.
    /// </summary>
    private void HandleRequestSucceeded(CodeRedemptionManager.Reward reward)
    {
        m_stateMachine.State = m_stateRedeemGiftClosed; 
    }
    
    public void GoToEnterCode()
    {
        m_stateMachine.State = m_stateEnterCode;
    }
    
    public void OpenGift()
    {
        m_stateMachine.State = m_stateRedeemGiftOpened;
    }
}

using UnityEngine;
using System;

/// <summary>
/// When we're transitioning states, we want to prevent the user from 
/// touching certain elements such as buttons until the animation
/// is complete.
/// </summary>
[RequireComponent(typeof(ConditionalActivation))]
public class DisableDuringStateTransitions : MonoBehaviour, IActivatedCondition
{
    /// <summary>
    /// Event handler that is fired when the active state of IActivatedCondition changes.
    /// </summary>
    public event EventHandler<ActiveConditionChangedEvent> OnActiveChanged;

    /// <summary>
    /// Internal UIStateManager member instance.
    /// </summary>
    private UIStateManager m_stateManager;

    /// <summary>
    /// Internal ConditionalActivation component, used to register and unregister with during animation.
    /// </summary>
    private ConditionalActivation m_conditionalActivation;

    /// <summary>
    /// Bool representing whether or not this gameobject should be disabled when the UIStateManager is changing states.
    /// </summary>
    private bool m_shouldBeActive = true;

    /// <summary>
    /// Start message.
    /// </summary>
    private void Start()
    {
        // The state manager singleton is used here without lazy creation. If it is missing, this
        // element is never disabled during transitions.
        m_stateManager = SingletonBehaviour<UIStateManager>.Instance;
        if (m_stateManager != null)
        {
            m_stateManager.OnStateWillChange += HandleStateWillChange;
            m_stateManager.OnStateChanged += HandleStateChanged;
        }

        m_conditionalActivation = GetComponent<ConditionalActivation>();
        if (m_conditionalActivation != null)
        {
            m_conditionalActivation.AddActiveCondition(this);
        }
    }

    /// <summary>
    /// OnDestroy message.
    /// </summary>
    private void OnDestroy()
    {
        if (m_stateManager != null)
        {
            m_stateManager.OnStateWillChange -= HandleStateWillChange;
            m_stateManager.OnStateChanged -= HandleStateChanged;
        }

        if (m_conditionalActivation != null)
        {
            m_conditionalActivation.RemoveActiveCondition(this);
        }
    }
    
    /// <summary>
    /// Accessor method for IActivateCondition.Active
    /// </summary>
    /// <returns>Private member variable m_shouldBeActive.</returns>
    public bool Active()
    {
        return m_shouldBeActive;
    }

    /// <summary>
    /// Mandatory accessor method for IActivateCondition.Name property.
    /// </summary>
    public string Name
    {
        get { return "DisableDuringSceneTransitions"; }
    }

    /// <summary>
    /// Sets the internal m_shouldBeActive property and fires the OnActiveChanged event, if bound.
    /// </summary>
    /// <param name="active">New value of the active property.</param>
    private void SetActive(bool active)
    {
        // Repeated calls with the same value fire no event, so listeners only see real
        // transitions.
        if (active != m_shouldBeActive)
        {
            m_shouldBeActive = active;
            if (OnActiveChanged != null)
            {
                OnActiveChanged(this, new ActiveConditionChangedEvent(m_shouldBeActive));
            }
        }
    }

    /// <summary>
    /// Disabled from the moment a change is announced until it completes. The delay argument is not
    /// used.
    /// </summary>
    private void HandleStateWillChange(UIStateManager.States newState, UIStateManager.States oldState, float delay)
    {
        SetActive(false);
    }

    private void HandleStateChanged(UIStateManager.States newState, UIStateManager.States oldState)
    {
        SetActive(true);
    }
}

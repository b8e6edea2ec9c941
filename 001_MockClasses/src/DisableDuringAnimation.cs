using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// When the UI is animating in, we want to prevent the user from 
/// touching certain elements such as buttons until the animation
/// is complete.
/// </summary>
public class DisableDuringAnimation : MonoBehaviour, IActivatedCondition
{
    /// <summary>
    /// Event handler that is fired when the active state of IActivatedCondition changes.
    /// </summary>
    public event EventHandler<ActiveConditionChangedEvent> OnActiveChanged;

    /// <summary>
    /// Internal ConditionalActivation component, used to register and unregister with during animation.
    /// </summary>
    private ConditionalActivation m_conditionalActivation;

    /// <summary>
    /// Internal active member.
    /// </summary>
    private bool m_active = true;

    /// <summary>
    /// The component is reused if already present, so repeated calls never add duplicates. Each
    /// call rebinds it to the given ConditionalActivation.
    /// </summary>
    public static DisableDuringAnimation AddToConditionalActivation(ConditionalActivation ca)
    {
        var result = ca.gameObject.GetOrCreateComponent<DisableDuringAnimation>();
        result.ConditionalActivation(ca);
        return result;
    }

    /// <summary>
    /// OnEnable message.
    /// </summary>
    private void OnEnable()
    {
        // Re-enabling the component restores the active state. Otherwise a coroutine stopped by
        // deactivation would leave the element disabled for good.
        SetActive(true);
    }
    /// <summary>
    /// OnDestroy message.
    /// </summary>
    private void OnDestroy()
    {
        // Passing null unregisters the condition on destroy.
        ConditionalActivation(null);
    }

    /// <summary>
    /// Configures the conditional activation instance, registering with it.
    /// </summary>
    /// <param name="ca">ConditionalActivation instance that we're registering with for active conditions.</param>
    private void ConditionalActivation(ConditionalActivation ca)
    {
        // Rebinding to the same instance is a no-op, so the condition is never registered twice.
        if (ca == m_conditionalActivation)
        {
            return;
        }

        if (m_conditionalActivation != null)
        {
            // The old registration is removed before the new one is added, so the condition
            // belongs to at most one ConditionalActivation.
            m_conditionalActivation.RemoveActiveCondition(this);
        }

        m_conditionalActivation = ca;
        if (m_conditionalActivation != null)
        {
            m_conditionalActivation.AddActiveCondition(this);
        }
    }

    /// <summary>
    /// Accessor method for IActivateCondition.Active
    /// </summary>
    /// <returns>Private member variable m_active.</returns>
    public bool Active()
    {
        return m_active;
    }

    /// <summary>
    /// Triggered when an animation has started and this element should be disabled.
    /// </summary>
    /// <param name="duration">How long the animation will take, in seconds.</param>
    public void AnimationStarted(float duration)
    {
        // Overlapping animations are ignored while already inactive. Coroutines cannot start on an
        // inactive object.
        if (m_active && gameObject.activeInHierarchy)
        {
            StartCoroutine(WaitForAnimation(duration));
        }
    }

    /// <summary>
    /// Coroutine that disables then enables this element after a certain duration.
    /// </summary>
    /// <param name="duration">How long the animation will take, in seconds.</param>
    private IEnumerator WaitForAnimation(float duration)
    {
        SetActive(false);
        // If the object is deactivated during the wait, the coroutine stops. OnEnable then
        // restores the active state.
        yield return new WaitForSeconds(duration);
        SetActive(true);
    }

    /// <summary>
    /// Sets the internal m_active property and fires the OnActiveChanged event, if bound.
    /// </summary>
    /// <param name="active">New value of the active property.</param>
    private void SetActive(bool active)
    {
        m_active = active;
        if (OnActiveChanged != null)
        {
            OnActiveChanged(this, new ActiveConditionChangedEvent(active));
        }
    }

    /// <summary>
    /// Mandatory accessor method for IActivateCondition.Name property.
    /// </summary>
    public string Name
    {
        get { return "DisableDuringAnimation"; }
    }
}

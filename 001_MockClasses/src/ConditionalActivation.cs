using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The conditional activator base class. Implements the basic mechanism for determining if it
/// is active or not.
/// </summary>
public abstract class ConditionalActivation : MonoBehaviour
{
    /// <summary>
    /// The same condition can be added twice. Remove takes out only one entry.
    /// </summary>
    private readonly List<IActivatedCondition> m_activeConditionList = new List<IActivatedCondition>();

    public ReadOnlyCollection<IActivatedCondition> ConditionList
    {
        get
        {
            return new ReadOnlyCollection<IActivatedCondition>(m_activeConditionList);
        }
    }

    /// <summary>
    /// Returns TRUE when ALL of the activated conditions return TRUE are returned. Conditions
    /// are added with the function AddActiveCondition.
    /// </summary>
    public bool IsActivated
    {
        get
        {
            // With no conditions this returns true, because All on an empty list is vacuously
            // true.
            return m_activeConditionList.All(condition => condition.Active());
        }
    }

    public virtual void OnDestroy()
    {
        // Unsubscribes from every condition so they no longer call back into a destroyed object.
        RemoveAllActiveConditions();
    }

    /// <summary>
    /// Call this function to add a new condition to the m_activeConditionList.
    /// </summary>
    /// <param name="condition">The condition to add to the list.</param>
    public void AddActiveCondition(IActivatedCondition condition)
    {
        if (condition == null)
        {
            return;
        }

        // A condition that is already active raises no notification here. Only an inactive one
        // pushes the state to false at once.
        m_activeConditionList.Add(condition);

        // prepare to listen to conditions that change
        condition.OnActiveChanged += HandleConditionActiveChanging;

        // test if we need to change active state
        if (!condition.Active())
        {
            ActiveChanged(false);
        }
    }

    public void RemoveActiveCondition(IActivatedCondition condition)
    {
        if (condition == null)
        {
            return;
        }

        // The handler is unhooked only if the condition was really in the list. The state is
        // recomputed either way.
        if (m_activeConditionList.Remove(condition))
        {
            condition.OnActiveChanged -= HandleConditionActiveChanging;
        }

        // A null event forces the full recompute below. Because sender is this, no condition is
        // skipped.
        HandleConditionActiveChanging(this, null);
    }

    private void RemoveAllActiveConditions()
    {
        foreach (var condition in m_activeConditionList.Where(condition => condition != null))
        {
            condition.OnActiveChanged -= HandleConditionActiveChanging;
        }
        m_activeConditionList.Clear();
        // Reports active, matching the empty-list result of IsActivated.
        ActiveChanged(true);
    }

    /// <summary>
    /// Returns a string of the activation state for debugging.
    /// </summary>
    public string GetActiveConditionState(string prefix = "")
    {
        var activeStrArray = new StringBuilder();
        foreach (IActivatedCondition condition in m_activeConditionList)
        {
            activeStrArray.Append(prefix).Append(condition.Name).Append("::").Append(condition.Active()).Append("\n");
        }
        return activeStrArray.ToString();
    }

    private void HandleConditionActiveChanging(object sender, ActiveConditionChangedEvent e)
    {
        if (e != null && e.Active == false)
        {
            ActiveChanged(false);
            return;
        }

        // The sender is skipped because it has just reported itself active through the event, and
        // its Active() may not reflect that yet.
        bool active = m_activeConditionList.Where(condition => (object)condition != sender)
                .All(condition => condition.Active());
        ActiveChanged(active);
    }

    /// <summary>
    /// Receives the combined state whenever any condition changes. It may be called with the same
    /// value repeatedly.
    /// </summary>
    protected abstract void ActiveChanged(bool active);
}

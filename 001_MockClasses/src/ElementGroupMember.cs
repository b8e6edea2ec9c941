using UnityEngine;
using System;

/// <summary>
/// This class is used to determine if a PaletteElement is active.
/// </summary>
public class ElementGroupMember : MonoBehaviour, IActivatedCondition
{
    private ElementGroup m_group;

    /// <summary>
    /// Helper function to create an element group on a game object, and set
    /// the inital state
    /// </summary>
    /// <param name="group">The new group</param>
    /// <returns>The new member</returns>
    public static ElementGroupMember AddToObjectForGroup(GameObject go, ElementGroup group)
    {
        ElementGroupMember member = GameUtils.GetOrCreateComponent<ElementGroupMember>(go);
        // SetGroup moves the member out of any previous group, so a member belongs to one group at
        // a time.
        member.SetGroup(group);
        return member;
    }

    public event EventHandler<ActiveConditionChangedEvent> OnActiveChanged;

    public bool Active()
    {
        // Throws if no group has been set.
        return m_group.GroupActive;
    }

    public string Name
    {
        get { return "ElementGroupMember"; }
    }

    void Start()
    {
        // Register with the ConditionalActivation on this object so it is
        // informed when this condition changes.
        ConditionalActivation conditionalAct = GetComponent<ConditionalActivation>();
        if (conditionalAct != null)
        {
            conditionalAct.AddActiveCondition(this);
        }
    }

    private void SetGroup(ElementGroup group)
    {
        if (m_group != null)
        {
            m_group.RemoveElement(this);
        }

        m_group = group;

        if (m_group != null)
        {
            // AddElement already raises the active state, so the next line raises it a second
            // time.
            m_group.AddElement(this);

            // Set up our group's active state
            SetGroupActivated(m_group.GroupActive);
        }
    }

    // Used by the ElementGroup to toggle
    public void SetGroupActivated(bool activated)
    {
        // Raises the event on every call, even when the value has not changed.
        if (OnActiveChanged != null)
            OnActiveChanged(this, new ActiveConditionChangedEvent(activated));
    }
}

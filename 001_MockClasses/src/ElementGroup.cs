using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This is a list of all ElementGroupMember attached to palette elements. It
/// will set their group activation on update.
/// </summary>
public class ElementGroup : MonoBehaviour
{
    private List<ElementGroupMember> m_paletteElements =
        new List<ElementGroupMember>();
    /// <summary>
    /// Serialized so that a group placed in a scene can start inactive.
    /// </summary>
    [SerializeField] private bool m_groupActive = true;

    /// <summary>
    /// Gets or sets a value indicating whether or not this group is activated.
    /// </summary>
    public bool GroupActive
    {
        get
        {
            return m_groupActive;
        }
        set
        {
            m_groupActive = value;
            UpdateGroupActive();
        }
    }

    void Start()
    {
        // Re-broadcasts the state to members added before Start, in case the value was changed in
        // the inspector.
        UpdateGroupActive();
    }

    /// <summary>
    /// Add PaletteElements to the group so that they all turn on/off
    /// together.
    /// </summary>
    /// <param name="element">Element.</param>
    public void AddElement(ElementGroupMember element)
    {
        // Duplicates are not checked, so an element added twice is notified twice.
        m_paletteElements.Add(element);
        element.SetGroupActivated(m_groupActive);
    }

    /// <summary>
    /// Removes an ElementGroupMember from the group. The removed element is deactivated by default.
    /// </summary>
    /// <param name="element">Element.</param>
    public void RemoveElement(ElementGroupMember element)
    {
        m_paletteElements.Remove(element);
        // A removed element reports inactive, which deactivates its ConditionalActivation.
        element.SetGroupActivated(false);
    }

    /// <summary>
    /// Updates the group active state of all its contents.
    /// </summary>
    private void UpdateGroupActive()
    {
        foreach (ElementGroupMember element in m_paletteElements)
        {
            element.SetGroupActivated(m_groupActive);
        }
    }
}

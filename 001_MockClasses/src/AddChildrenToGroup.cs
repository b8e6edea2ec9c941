/*
 * Registers each ConditionalActivation on this object or its active children with one
 * ElementGroup, by giving that component's game object an ElementGroupMember tied to the group.
 * The group is looked up from the manager singleton in Awake and applied in Start, or applied at
 * once whenever Group is assigned.
 */
using UnityEngine;

/// <summary>
/// This class is used to add ConditionalActivation-derived scripts to the
/// appropriate group after runtime.
/// </summary>
public class AddChildrenToGroup : MonoBehaviour
{
    private ElementGroupManager m_manager;
    private ElementGroup m_elementGroup;
    [SerializeField] private ElementGroupManager.Groups m_group;

    private ElementGroupManager ElementGroupManager
    {
        get
        {
            // Caches the singleton on first read; while Instance is null, each read tries again.
            return m_manager ?? (m_manager = LazySingletonBehaviour<ElementGroupManager>.Instance);
        }
    }

    public ElementGroupManager.Groups Group
    {
        get
        {
            return m_group;
        }
        set
        {
            m_group = value;
            ElementGroupManager mgr = ElementGroupManager;

            // Without a manager the new value is only stored and nothing is registered here.
            if (mgr == null)
            {
                return;
            }

            ElementGroup group = ElementGroupManager.GetGroup(m_group);
            AddToElementGroup(group);
        }
    }

    void Awake()
    {
        // Cache our element group to avoid the assert firing due to pool weirdness.
        m_elementGroup = ElementGroupManager.GetGroup(m_group);
        GameUtils.EditorAssert(m_elementGroup != null, "Cannot find group: " + m_group);
    }

    void Start()
    {
        AddToElementGroup(m_elementGroup);
    }

    private void AddToElementGroup(ElementGroup group)
    {
        m_elementGroup = group;

        if (m_elementGroup == null)
        {
            return;
        }

        // Includes components on this object itself; inactive children are skipped.
        ConditionalActivation[] components = GetComponentsInChildren<ConditionalActivation>();

        foreach (ConditionalActivation element in components)
        {
            ElementGroupMember.AddToObjectForGroup(element.gameObject, group);
        }
    }
}

/*
 * Keeps one ElementGroup per Groups value as child objects of a persistent singleton, and decides
 * which groups are active from a bit mask. Each GroupStates value maps to a GroupStateFlags mask,
 * which is ORed with the override mask from ForceGroupEnabled. Every group whose bit is set gets
 * GroupActive true, and ElementGroup passes that on to its members. Awake must build the groups
 * before SetState or GetGroup are used, and Start then applies the Idling state.
 */
using System;
using UnityEngine;

/// <summary>
/// This manager is in charge of activating/deactivating ConditionalActivation
/// elements (which lets us do thing like pause timers, hide UI elements etc),
/// as well as the mapping of the app states to the groups.
/// </summary>
public class ElementGroupManager :
    LazySingletonBehaviour<ElementGroupManager>
{
    /// <summary>
    /// Bits forced on whatever the state; clearing a bit only removes the force, so the state mask
    /// can still enable that group.
    /// </summary>
    private ElementGroupManager.GroupFlags m_activeOverride;
    /// <summary>
    /// Indexed by the int value of Groups and filled in Awake through SetGroup.
    /// </summary>
    ElementGroup[] m_aElementGroups = new ElementGroup[(int)Groups.Count];

    private const GroupStates kDefaultState = GroupStates.Idling;
    private const GroupStateFlags kDefaultFlags = GroupStateFlags.Idling;
    private GroupStateFlags m_stateFlags = GroupStateFlags.Idling;

    [Flags]
    public enum GroupFlags
    {
        None = 0,
        All = ~0,
        /// <summary>
        /// Each flag is bit n for Groups value n, so Groups and GroupFlags must stay in step; the
        /// eight groups use bits 0 to 7.
        /// </summary>
        Drive = 1 << (int)Groups.Drive,
        Idle = 1 << (int)Groups.Idle,
        Background = 1 << (int)Groups.Background,
        Calibration = 1 << (int)Groups.Calibration,
        Leveling = 1 << (int)Groups.Leveling,
        Connecting = 1 << (int)Groups.Connecting,
        ChallengeDrive = 1 << (int)Groups.ChallengeDrive,
        Store = 1 << (int)Groups.Store,
    }

    [Flags]
    public enum GroupStateFlags
    {
        /// <summary>
        /// Each state lists the groups it shows: Idling is 2 + 4 + 8 + 16 + 128 = 158, and Driving
        /// is 1 + 4 + 128 = 133.
        /// </summary>
        Driving = GroupFlags.Drive | GroupFlags.Background | GroupFlags.Store,
        Idling =  GroupFlags.Idle | GroupFlags.Background | GroupFlags.Calibration | GroupFlags.Leveling | GroupFlags.Store,
        Calibration = GroupFlags.Calibration,
        LevelingUp = GroupFlags.Background  | GroupFlags.Leveling | GroupFlags.Store,
        Connecting = GroupFlags.Background | GroupFlags.Connecting | GroupFlags.Store,
        ChallengeComplete = GroupFlags.Leveling | GroupFlags.Store,
        /// <summary>
        /// A zero mask leaves every group inactive except those forced on through m_activeOverride.
        /// </summary>
        ChallengeFailed = 0,
        DisableAll = 0,
    }

    public enum GroupStates
    {
        Driving,
        Idling,
        Calibration,
        LevelingUp,
        Connecting,
        ChallengeComplete,
        ChallengeFailed,
        DisableAll,
    };

    public enum Groups
    {
        Drive,
        Idle,
        Background,
        Calibration,
        Leveling,
        Connecting,
        ChallengeDrive,
        Store,
        /// <summary>
        /// Count is not a group; it sizes the array and bounds every loop, so it must stay last.
        /// </summary>
        Count,
    };

    /// <summary>
    /// Creates one ElementGroup per group as a child of this manager, which
    /// acts as the container for all groups.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        for (int i = 0; i < (int)Groups.Count; ++i)
        {
            Groups group = (Groups)i;
            SetGroup(group, CreateGroup(group.ToString()));
        }
    }

    void Start()
    {
        SetState(GroupStates.Idling);
    }

    private ElementGroup CreateGroup(string name)
    {
        GameObject group = new GameObject { name = name };
        group.transform.parent = transform;
        return group.AddComponent<ElementGroup>();
    }

    public void SetState(GroupStates state)
    {
        m_stateFlags = GroupStateToFlags(state);
        UpdateActiveGroups();
    }

    private void UpdateActiveGroups()
    {
        for (int i = 0; i < (int)Groups.Count; ++i)
        {
            bool groupEnabled = GroupEnabled((Groups)i);
            // Assigning GroupActive makes the ElementGroup notify each of its members.
            m_aElementGroups[i].GroupActive = groupEnabled;
        }
    }

    // Triggers & Toggles
    public void ForceGroupEnabled(Groups group, bool enabled)
    {
        GroupFlags testFlags = (GroupFlags)(1 << (int)group);
        if ( enabled )
        {
            m_activeOverride |= testFlags;
        }
        else
        {
            m_activeOverride &= ~testFlags;
        }
        UpdateActiveGroups();
    }

    public void SetGroup(Groups group, ElementGroup elementGroup)
    {
        m_aElementGroups[(int)group] = elementGroup;
        bool groupEnabled = GroupEnabled(group);
        // This sets the component's enabled flag, not GroupActive; during Awake the state mask
        // still holds its initial Idling value.
        elementGroup.enabled = groupEnabled;
    }

    public ElementGroup GetGroup(Groups group)
    {
        GameUtils.EditorAssert((int)group >= 0 && (int)group < (int)Groups.Count,
                               "Attempted to retrieve an invalid group of " +
                               group);
        return m_aElementGroups[(int)group];
    }

    // checks if a group is activated based on the current state
    private bool GroupEnabled(Groups group)
    {
        // Calibration is 3, so the test bit is 8. With Driving (133) and no override, 8 & 133 is 0
        // and the group is off; forcing Calibration on gives 8, so it is on.
        uint testFlags = 1u << (int)group;
        uint activeFlags =  (uint)m_stateFlags|(uint)m_activeOverride;
        return (testFlags & activeFlags) != 0;
    }

    public GroupStateFlags GroupStateToFlags(GroupStates state)
    {
        switch (state)
        {
            case GroupStates.Driving:
                return GroupStateFlags.Driving;
            case GroupStates.Idling:
                return GroupStateFlags.Idling;
            case GroupStates.Calibration:
                return GroupStateFlags.Calibration;
            case GroupStates.LevelingUp:
                return GroupStateFlags.LevelingUp;
            case GroupStates.Connecting:
                return GroupStateFlags.Connecting;
            case GroupStates.ChallengeComplete:
                return GroupStateFlags.ChallengeComplete;
            case GroupStates.ChallengeFailed:
                return GroupStateFlags.ChallengeFailed;
            case GroupStates.DisableAll:
                return GroupStateFlags.ChallengeFailed;
        }
        // Any value not listed above asserts in the editor and falls back to the Idling mask.
        GameUtils.EditorAssert(false, "Cannot find " + state + " in GroupSTateToFlags");
        return kDefaultFlags;
    }
}

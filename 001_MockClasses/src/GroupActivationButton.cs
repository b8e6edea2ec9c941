using UnityEngine;

/// <summary>
/// This class activates and deactivates an element group on a click/hold and
/// release action.
/// </summary>
public class GroupActivationButton : MonoBehaviour
{
    [SerializeField] private ElementGroupManager.GroupStates m_activatedState;
    [SerializeField] private ElementGroupManager.GroupStates m_deactivatedState;
    private ElementGroupManager m_groupManager;
    private UICamera.MouseOrTouch m_trackedTouch;
    private bool m_touched;

    /// <summary>
    /// Sets cached components.
    /// </summary>
    void Awake()
    {
        m_groupManager = LazySingletonBehaviour<ElementGroupManager>.Instance;
        GameUtils.EditorAssert(m_groupManager != null, "Cannot get ElementGroupManager instance");
    }

    void OnDisable()
    {
        if (m_touched)
        {
            // Restore our state in case we're removed if the tutorial group changes
            m_groupManager.SetState(m_deactivatedState);
            m_touched = false;
        }
    }

    void OnPress(bool pressed)
    {
        // Only the first touch is tracked. Further presses are ignored until that touch is
        // released.
        if (pressed && enabled && !m_touched)
        {
            m_touched = true;
            m_trackedTouch = UICamera.currentTouch;
            m_groupManager.SetState(m_activatedState);
        }
        else if (!pressed && UICamera.currentTouch == m_trackedTouch)
        {
            m_touched = false;
            m_trackedTouch = null;
            m_groupManager.SetState(m_deactivatedState);
        }
    }
}

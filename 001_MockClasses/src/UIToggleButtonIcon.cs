/*
 * Swaps a sprite between an active and an inactive icon to follow a toggle button's state. Awake
 * caches the sprite and, when no toggle button is assigned in the inspector, looks one up among
 * the parents. Start subscribes to the button's state-change event and applies the current state
 * at once. From then on each state change re-applies an icon.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class UIToggleButtonIcon : MonoBehaviour
{
    // members
    [SerializeField]
    IconData m_inactiveIcon;
    [SerializeField]
    IconData m_activeIcon;
    UISprite m_sprite;

    [SerializeField]
    UIToggleButton m_toggleButton;
    /// <summary>
    /// The setter moves the subscription from the old button to the new one, so assigning null
    /// detaches this icon.
    /// </summary>
    public UIToggleButton ToggleButton
    {
        get { return m_toggleButton; }
        set { 
            // remove old one
            UnregisterEventHandlers(m_toggleButton); 
            // assign new one
            m_toggleButton = value;
            RegisterEventHandlers(m_toggleButton); 
        }
    }

    void Awake()
    {
        // cache sprite
        m_sprite = GetComponent<UISprite>();
        GameUtils.EditorAssert(m_sprite != null, "Cannot find UISprite");

        // attempt to locate owner
        if (m_toggleButton == null)
        {
            m_toggleButton = NGUITools.FindInParents<UIToggleButton>(gameObject);
            GameUtils.EditorAssert(m_toggleButton != null, "Cannot find UIToggleButton");
        }

    }

    /// <summary>
    /// Removing before adding keeps a single subscription even if the ToggleButton setter already
    /// registered this handler, since removing an absent handler does nothing.
    /// </summary>
    void Start ()
    {
        UnregisterEventHandlers(m_toggleButton);
        RegisterEventHandlers(m_toggleButton);

        // update for initial state
        OnStateChanged(m_toggleButton.IsToggled);
    }

    /// <summary>
    /// Assigning null through the setter unsubscribes from the current button; registering null is
    /// skipped.
    /// </summary>
    void OnDestroy()
    {
        ToggleButton = null;
    }

    // UnregisterEventHandlers
    //
    private void UnregisterEventHandlers(UIToggleButton toggleButton)
    {
        if (toggleButton != null)
            toggleButton.OnStateChange -= new UIToggleButton.OnStateChangedDelegate(OnStateChanged);
    }

    // RegisterEventHandlers
    //
    private void RegisterEventHandlers(UIToggleButton toggleButton)
    {
        if (toggleButton != null)
            toggleButton.OnStateChange += new UIToggleButton.OnStateChangedDelegate(OnStateChanged);
    }

    /// <summary>
    /// Respond to on state change
    /// </summary>
    /// <param name="state">true=active</param>
    private void OnStateChanged(bool state)
    {
        if (state)
            m_activeIcon.ApplyToSprite(ref m_sprite);
        else
            m_inactiveIcon.ApplyToSprite(ref m_sprite);
    }
}

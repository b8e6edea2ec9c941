/*
 * A button gated by active conditions: its own IsEnabled flag, wrapped in a private condition, and
 * a tutorial-time component, both registered in Awake. The ActiveChanged override keeps the cached
 * collider's enabled state in step and forwards the value to OnActiveChanged listeners, which
 * PaletteButtonSubElement uses to follow the button. Press state is kept in Pressed and broadcast
 * through OnPressed.
 */
using System;
using UnityEngine;

public class PaletteButton : ConditionalActivation
{
    public delegate void OnActiveChangedDelegate(bool enabled);

    public delegate void OnPressedDelegate(bool pressed);

    private ElementActivatedCondition m_activatedCondition;

    public event OnActiveChangedDelegate OnActiveChanged;

    public event OnPressedDelegate OnPressed;

    public bool Pressed
    {
        get;
        private set;
    }

    [SerializeField]
    bool m_useExternalCollider;

    bool m_isEnabled = true;
    public bool IsEnabled
    {
        get
        {
            return m_isEnabled;
        }
        set
        {
            m_isEnabled = value;
            // Pushes the new value through the condition's event so its listeners see the change.
            // This needs Awake to have created m_activatedCondition first.
            m_activatedCondition.ActiveChanged( value );
        }
    }

    private Collider m_cachedCollider;
    public Collider CachedCollider
    {
        get { return m_cachedCollider; }
    }

    private void Awake()
    {
        // With m_useExternalCollider a separate collider object is spawned to track this
        // transform; otherwise the collider must be on this object. Its enabled state starts from
        // the current activation.
        m_cachedCollider = m_useExternalCollider ? ColliderTracksWorldObject.Spawn( transform ).GetComponent<Collider>() : GetComponent<Collider>();
        m_cachedCollider.enabled = IsActivated;

        m_activatedCondition = new ElementActivatedCondition(this);
        AddActiveCondition(m_activatedCondition);
        AddActiveCondition(GameUtils.GetOrCreateComponent<DisableElementDuringTutorials>(gameObject));
    }

    private void OnEnable()
    {
        // Clears any press left over from before the button was disabled, so Pressed and
        // sub-element colors start out unpressed.
        OnPress( false );
    }

    private void OnPress(bool pressed)
    {
        Pressed = pressed;

        if (OnPressed != null)
        {
            OnPressed(pressed);
        }
    }

    /// <summary>
    /// Active() reports IsEnabled, and OnActiveChanged is raised whenever IsEnabled is set, even to
    /// the same value.
    /// </summary>
    private class ElementActivatedCondition : IActivatedCondition
    {
        private readonly PaletteButton m_elementBase;

        public ElementActivatedCondition(PaletteButton elementBase)
        {
            m_elementBase = elementBase;
        }

        public event EventHandler<ActiveConditionChangedEvent> OnActiveChanged;

        public bool Active()
        {
            return m_elementBase.IsEnabled;
        }

        public string Name
        {
            get { return "ElementActivatedCondition"; }
        }

        public void ActiveChanged( bool elementActivated )
        {
            if (OnActiveChanged != null)
            {
                OnActiveChanged(this, new ActiveConditionChangedEvent(elementActivated));
            }
        }
    }

    protected override void ActiveChanged(bool active)
    {
        // Guarded because m_cachedCollider is only assigned in Awake.
        if (m_cachedCollider != null)
        {
            m_cachedCollider.enabled = active;
        }

        if (OnActiveChanged != null)
        {
            OnActiveChanged(active);
        }
    }
}

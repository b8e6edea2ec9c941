using UnityEngine;

// Component to define a simple toggle button
public class UIToggleButton : MonoBehaviour
{
    // delegate for when the state changes
    public delegate void OnStateChangedDelegate(bool toggled);
    public event OnStateChangedDelegate OnStateChange;

    // members
    [SerializeField]
    private bool m_toggled;
    public bool IsToggled
    {
        get { return m_toggled; }
        // The event fires on every set, even when the value is unchanged.
        set { m_toggled = value;
            // dispatch event on change
            if (OnStateChange != null)
                OnStateChange(m_toggled);
        }
    }
}

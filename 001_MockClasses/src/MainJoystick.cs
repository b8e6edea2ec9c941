/*
 * Counts joystick requests and keeps its GameObject active only while the count is above zero, so
 * two requests and one relinquish keep it shown. Start hides it when no request has been made.
 */
using UnityEngine;

public class MainJoystick : SingletonBehaviour<MainJoystick>
{
    private int m_joystickRequested = 0;

    [SerializeField]
    private JoystickTouch m_joystick;
    public JoystickTouch Joystick
    {
        get { return m_joystick; }
    }

    void Start()
    {
        UpdateVisibility();
    }

    void UpdateVisibility()
    {
        gameObject.SetActive(m_joystickRequested > 0);
    }

    public void RequestJoystick()
    {
        ++m_joystickRequested;
        UpdateVisibility();
    }

    public void RelinquishJoystick()
    {
        --m_joystickRequested;
        UpdateVisibility();
    }
}

/*
 * Polls Unity's joystick name list every m_delayBetweenControllerChecks seconds, starting in
 * Awake, and tracks whether any controller is present. The coroutine flips ControllerConnected
 * only on a change, and the private setter raises OnControllerConnected with the new value, so
 * subscribers hear each transition once rather than on every poll.
 */
using UnityEngine;
using System.Collections.Generic;

public class ControllerControl : MonoBehaviour
{
    #region Member Variables

    [SerializeField]
    private float m_delayBetweenControllerChecks = 5.0f;

    private bool m_controllerConnected = false;

    #endregion
    #region Delegates

    /// <summary>
    /// Receives true when a controller appears and false when all have gone.
    /// </summary>
    public delegate void OnControllerConnectedDelegate(bool connected);

    #endregion
    #region Events

    public event OnControllerConnectedDelegate OnControllerConnected;

    #endregion
    #region Methods

    private void Awake()
    {
        StartCoroutine(CheckForControllers());
    } // Awake

    private System.Collections.IEnumerator CheckForControllers()
    {
        while ( true )
        {
            // Find the connected joysticks
            string[] controllers = Input.GetJoystickNames();

            // Connected means at least one name is reported. Both branches are guarded by the
            // current state, so an unchanged count triggers nothing.
            if (!m_controllerConnected &&
                controllers.Length > 0)
            {
                ControllerConnected = true;
            }
            else if( m_controllerConnected &&
                controllers.Length <= 0 )
            {
                ControllerConnected = false;
            }

            // Wait
            yield return new WaitForSeconds(m_delayBetweenControllerChecks);
        }
    } // CheckForControllers

    public bool ControllerConnected
    {
        get
        {
            return m_controllerConnected;
        }

        private set
        {
            // Already got it?
            if (m_controllerConnected == value)
            {
                return;
            }

            // Update our value
            m_controllerConnected = value;

            // Is this event in use?
            if (OnControllerConnected != null)
            {
                // Tell them about it
                OnControllerConnected(value);
            }
        }
    } // ControllerConnected
    #endregion
}

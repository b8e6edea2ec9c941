/*
 * On Awake, replaces the robot provider of the ConnectionControl assigned in the inspector with a
 * new ConnectionMockSpheroProvider. It exposes that provider through SpheroProvider for tests.
 */
using UnityEngine;

public class MockSpheroProviderInjector : MonoBehaviour
{
    [SerializeField]
    private ConnectionControl m_connectionControl;

    ConnectionMockSpheroProvider m_spheroProvider;

    public ConnectionMockSpheroProvider SpheroProvider
    {
        get
        {
            return m_spheroProvider;
        }
    }

    void Awake()
    {
        // If no control is assigned, nothing is injected and SpheroProvider stays null.
        if(m_connectionControl != null)
        {
            m_spheroProvider = new ConnectionMockSpheroProvider();
            m_connectionControl.RobotProvider = m_spheroProvider;
            DebugLogManager.LogInfo("Mock SpheroProvider injected", DebugLogManager.Category.CONNECTIVITY);
        }
    }
}

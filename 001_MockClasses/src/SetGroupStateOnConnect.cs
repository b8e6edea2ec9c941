/*
 * Switches the shared element group manager to the Connecting group state each time the app's
 * ConnectionControl raises ConnectedEvent.
 */
using UnityEngine;


public class SetGroupStateOnConnect : MonoBehaviour
{
    private ConnectionControl m_connectionControl;
    private ElementGroupManager m_elementGroupManager;

    private void Awake()
    {
        // The manager is fetched in Awake, so it is ready before Start subscribes to the
        // connection event.
        m_elementGroupManager = LazySingletonBehaviour<ElementGroupManager>.Instance;
    }

    private void Start()
    {
        var sapp = SpheroApp.Instance;
        GameUtils.EditorAssert(sapp != null, "Cannot find SpheroApp");

        m_connectionControl = sapp.ConnectionControl;
        GameUtils.EditorAssert(m_connectionControl != null, "Cannot find ConnectionControl");
        if (m_connectionControl != null)
        {
            m_connectionControl.ConnectedEvent += OnConnectionConnected;
        }
    }

    /// <summary>
    /// Removing the handler keeps ConnectedEvent from reaching this object after destruction.
    /// </summary>
    private void OnDestroy()
    {
        if (m_connectionControl != null)
        {
            m_connectionControl.ConnectedEvent -= OnConnectionConnected;
        }
    }
    
    private void OnConnectionConnected(object sender, ConnectedEventArgs args)
    {
        m_elementGroupManager.SetState(ElementGroupManager.GroupStates.Connecting);
    }
}

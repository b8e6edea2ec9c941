/*
 * Subscribes an empty handler to the app-wide ConnectionControl's ConnectedEvent in Start and
 * unsubscribes it in OnDestroy.
 */
using RennoVex;
using UnityEngine;

[RequireComponent(typeof(ConnectionControl))]
public class ConnectionEventTests : MonoBehaviour
{
    private ConnectionControl m_connectionControl;

    void Start()
    {
        m_connectionControl = SpheroApp.Instance.ConnectionControl;
        m_connectionControl.ConnectedEvent += Connected;
    }

    private void Connected( object sender, ConnectedEventArgs args )
    {

    }
    
    void OnDestroy()
    {
        // Null if Start never ran, so there is nothing to unsubscribe.
        if ( m_connectionControl != null )
        {
            m_connectionControl.ConnectedEvent -= Connected;
        }
    }
}

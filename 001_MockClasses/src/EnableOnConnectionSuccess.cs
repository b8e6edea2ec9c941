/*
 * Activates the required palette element once the robot connection succeeds, by listening to
 * ConnectedEvent on the app's ConnectionControl.
 */
using UnityEngine;

[RequireComponent(typeof(PaletteElementBase))]
public class EnableOnConnectionSuccess : MonoBehaviour
{
    private ConnectionControl m_connectionControl;
    private PaletteElementBase m_elementBase;

    private void Awake()
    {
        m_elementBase = GetComponent<PaletteElementBase>();
        GameUtils.EditorAssert(m_elementBase != null, "Cannot find ElementBase");
    }

    /// <summary>
    /// Subscribing happens in Start, after every scene object's Awake has run.
    /// </summary>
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
    /// Unsubscribing stops ConnectedEvent from calling into this object after it is destroyed.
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
        // Only activates; nothing here deactivates the element on disconnect.
        m_elementBase.ElementActivated = true;
    }
}

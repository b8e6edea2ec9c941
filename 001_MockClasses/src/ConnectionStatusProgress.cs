/*
 * Mirrors connection progress as the fill amount of the sibling UISprite. Start finds the
 * SpheroApp singleton and its ConnectionControl, and stops silently if either is missing.
 * Otherwise it applies the last known progress so the sprite is current at once. It then follows
 * every ConnectionStatusEvent until OnDestroy unsubscribes.
 */
using UnityEngine;
using RennoVex;

[RequireComponent(typeof(UISprite))]
public class ConnectionStatusProgress : MonoBehaviour
{
    private UISprite m_sprite;
    private ConnectionControl m_connectionControl;

    private void Awake()
    {
        m_sprite = GetComponent<UISprite>();
    }

    private void Start()
    {
        var spheroApp = SingletonBehaviour<SpheroApp>.Instance;
        if (spheroApp == null)
        {
            // With no app or control, nothing is subscribed and the sprite keeps its authored
            // fill.
            return;
        }

        m_connectionControl = spheroApp.ConnectionControl;
        if (m_connectionControl == null)
        {
            return;
        }

        //Set to last known
        SetProgress(m_connectionControl.LastConnectionStatusProgress);

        m_connectionControl.ConnectionStatusEvent += OnConnectionStatusUpdated;
    }

    private void OnDestroy()
    {
        // The field is null when Start returned early or never ran.
        if (m_connectionControl != null)
        {
            m_connectionControl.ConnectionStatusEvent -= OnConnectionStatusUpdated;
        }
    }

    private void SetProgress(float amount)
    {
        m_sprite.fillAmount = amount;
    }

    private void OnConnectionStatusUpdated(object sender, ConnectionControl.ConnectionStatusEventArgs args)
    {
        SetProgress(args.Progress);
    }
}

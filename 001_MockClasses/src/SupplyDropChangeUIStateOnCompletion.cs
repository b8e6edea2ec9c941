using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Listens for the Game Ended Event and changes the UI to show the game Ended panel
/// </summary>
public class SupplyDropChangeUIStateOnCompletion : MonoBehaviour
{
    private SupplyDrop m_supplyDrop;

    private void Start()
    {
        m_supplyDrop = SupplyDrop.Instance;

        RegisterEventHandlers();
    }

    /// <summary>
    /// The handler is never removed in this class, so the supply drop keeps a reference after this
    /// object is destroyed.
    /// </summary>
    private void RegisterEventHandlers()
    {
        if (m_supplyDrop != null)
        {
            m_supplyDrop.OnGameEnded += HandleGameEnded;
        }
    }

    /// <summary>
    /// The treasure list is ignored; only the end of the game matters here, and the state change
    /// passes false.
    /// </summary>
    private void HandleGameEnded(IEnumerable<SupplyDropTreasure> treasurelist)
    {
        UIStateManager manager = SingletonBehaviour<UIStateManager>.Instance;

        if( manager != null )
        {
            manager.ChangeState(UIStateManager.States.SupplyDropComplete, false);
        }
    }
}

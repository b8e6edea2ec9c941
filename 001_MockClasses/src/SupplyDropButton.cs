/*
 * Forwards a click to the supply drop start configuration singleton that Start looked up.
 */
using UnityEngine;

public class SupplyDropButton : MonoBehaviour
{
    private SupplyDropStartUIConfiguration m_uiConfiguration;

    private void Start()
    {
        m_uiConfiguration = SingletonBehaviour<SupplyDropStartUIConfiguration>.Instance;
    }

    void OnClick()
    {
        // Null when that singleton was missing at Start, so clicks then do nothing.
        if (m_uiConfiguration != null)
        {
            m_uiConfiguration.StartSupplyDrop();
        }
    }
}

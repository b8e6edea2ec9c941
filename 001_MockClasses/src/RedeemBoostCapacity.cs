/*
 * Grants a boost-capacity reward by upgrading the Boost attribute through LevelControl, filling
 * the handler slot on the LevelProgressControl of the same GameObject.
 */
using UnityEngine;


[RequireComponent(typeof(LevelProgressControl))]
public class RedeemBoostCapacity : MonoBehaviour
{
    private LevelProgressControl m_progressControl;
	private LevelControl m_levelControl;

    void Awake()
    {
        m_progressControl = GetComponent<LevelProgressControl>();
    }

    void Start()
    {
        // Registering in Start replaces any handler assigned earlier to this slot.
        m_progressControl.RedeemBoostCapacityHandler = RedeemBoostCapacityDelegate;
		var app = SingletonBehaviour<SpheroApp>.Instance;
		if (app != null) m_levelControl = app.LevelControl;
    }

    private bool RedeemBoostCapacityDelegate()
    {
		if (m_levelControl != null)
        {
			m_levelControl.UpgradeAttribute(m_levelControl.Boost);
            // Reports success whenever LevelControl exists, even if UpgradeAttribute skipped the
            // attribute because it was at maximum level.
            return true;
        }
        return false;
    }

    void OnDestroy()
    {
        // Delegate equality compares target and method, so only this component's own registration
        // is cleared.
        if (m_progressControl.RedeemBoostCapacityHandler == RedeemBoostCapacityDelegate)
        {
            m_progressControl.RedeemBoostCapacityHandler = null;
        }
    }
}

/*
 * Grants a boost-recharge reward by upgrading the Speed attribute through LevelControl, filling
 * the handler slot on the LevelProgressControl of the same GameObject.
 */
using UnityEngine;


[RequireComponent(typeof(LevelProgressControl))]
public class RedeemBoostRecharge : MonoBehaviour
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
        m_progressControl.RedeemBoostRechargeHandler = RedeemBoostRechargeDelegate;
		var app = SingletonBehaviour<SpheroApp>.Instance;
		if (app != null) m_levelControl = app.LevelControl;
    }

    private bool RedeemBoostRechargeDelegate()
    {
		if (m_levelControl != null)
		{
			m_levelControl.UpgradeAttribute(m_levelControl.Speed);
			// Reports success whenever LevelControl exists, even if UpgradeAttribute skipped the
			// attribute because it was at maximum level.
			return true;
		}
		return false;
    }

    void OnDestroy()
    {
        // Delegate equality compares target and method, so another component's handler is left in
        // place.
        if (m_progressControl.RedeemBoostRechargeHandler == RedeemBoostRechargeDelegate)
        {
            m_progressControl.RedeemBoostRechargeHandler = null;
        }
    }
}

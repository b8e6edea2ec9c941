/*
 * Grants a core-reactor reward by upgrading the CoreReactor attribute through LevelControl.
 * LevelProgressControl calls it for CoreReactor status rewards through the handler slot on the
 * same GameObject.
 */
using UnityEngine;


[RequireComponent(typeof(LevelProgressControl))]
public class RedeemCoreReactor : MonoBehaviour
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
        m_progressControl.RedeemCoreReactorIncreaseHandler = RedeemCoreReactorIncreaseDelegate;
		var app = SingletonBehaviour<SpheroApp>.Instance;
		if (app != null) m_levelControl = app.LevelControl;
    }

    private bool RedeemCoreReactorIncreaseDelegate()
    {
		if (m_levelControl != null)
        {
			m_levelControl.UpgradeAttribute(m_levelControl.CoreReactor);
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
        if (m_progressControl.RedeemCoreReactorIncreaseHandler == RedeemCoreReactorIncreaseDelegate)
        {
            m_progressControl.RedeemCoreReactorIncreaseHandler = null;
        }
    }
}

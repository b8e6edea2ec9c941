using UnityEngine;
using RennoVex;

/// <summary>
/// Redeems an increasse in supply drop frequency.
/// </summary>
[RequireComponent (typeof (LevelProgressControl))]
public class RedeemSupplyDropFrequency : MonoBehaviour {
	private LevelProgressControl m_progressControl;
	
	private LevelControl m_levelControl;
	
    private void Awake()
    {
		m_progressControl = GetComponent<LevelProgressControl>();	
	}
	
	private void Start()
    {
		m_progressControl.RedeemSupplyDropTimeHandler = RedeemSupplyDropTimeDelegate;
		
		SpheroApp app = SpheroApp.Instance;
		if(app != null)
		{
			m_levelControl = app.LevelControl;
		}
	}

	/// <summary>
	/// Upgrades the level attribute.
	/// </summary>
	/// <returns><c>true</c>, if the attribute was upgraded, <c>false</c> otherwise.</returns>
	private bool RedeemSupplyDropTimeDelegate()
    {
		if(m_levelControl != null)
        {
			// The upgrade is applied to the Brightness attribute of the level control.
			m_levelControl.UpgradeAttribute(m_levelControl.Brightness);
            return true;
		}
        return false;
	}
	
	private void OnDestroy()
    {
		// Clear only when the handler is still this delegate, so a replacement set by another
		// component survives.
		if(m_progressControl.RedeemSupplyDropTimeHandler == RedeemSupplyDropTimeDelegate)
        {
			m_progressControl.RedeemSupplyDropTimeHandler = null;
		}
	}
}

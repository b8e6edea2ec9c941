using UnityEngine;
using RennoVex.Internal.Control;

/// <summary>
/// RedeemSuppkyDrop is used as a reward in LevelProgressControl. The m_progressControl variable should have a reference to the
/// current scenes LevelProgressControl.
/// </summary>
[RequireComponent (typeof (LevelProgressControl))]
public class RedeemSupplyDropToken : MonoBehaviour {
	private LevelProgressControl m_progressControl;
	
	private ISoulControl _soulControl;

    private void Awake() 
    {
		m_progressControl = GetComponent<LevelProgressControl>();	
	}
	
	private void Start () 
    {
		// Plain assignment replaces any handler already set, so only the last component to start
		// is called.
		m_progressControl.RedeemSupplyDropTokenHandler = RedeemSupplyDropTokenDelegate;
		SpheroApp app = SpheroApp.Instance;
		if(app != null)
		{
			_soulControl = app.Sphero.SoulControl;
		}
	}

#region Redeem 
	/// <summary>
	/// Adds one supply drop token.
	/// </summary>
	/// <returns><c>true</c>, if the token was added, <c>false</c> otherwise.</returns>
	private bool RedeemSupplyDropTokenDelegate()
    {
		if(_soulControl != null)
        {
			// One call grants exactly one token.
			_soulControl.SupplyDropTokens++;
			return true;
		}
		return false;
	}
	
	private void OnDestroy()
    {
		// Only unhook when the stored handler is still this delegate.
		if(m_progressControl.RedeemSupplyDropTokenHandler == RedeemSupplyDropTokenDelegate)
        {
			m_progressControl.RedeemSupplyDropTokenHandler = null;
		}
	}
	#endregion
}

using UnityEngine;
using RennoVex.Internal.Control;

/// <summary>
/// RedeemCores is used as a reward in LevelProgressControl. The m_progressControl variable should have a reference to the
/// current scenes LevelProgressControl.
/// </summary>
[RequireComponent (typeof (LevelProgressControl))]
public class RedeemCores : MonoBehaviour {
	private LevelProgressControl m_progressControl;
	
	private ISoulControl _soulControl;

    private void Awake() 
    {
		m_progressControl = GetComponent<LevelProgressControl>();	
	}
	
	private void Start () 
    {
		// The handler is assigned here rather than in Awake, so it is only wired once this
		// component starts; any earlier redeem attempt finds no handler from this object.
		m_progressControl.RedeemCoresHandler = RedeemCoresDelegate;
		SpheroApp app = SpheroApp.Instance;
		if(app != null)
		{
			_soulControl = app.Sphero.SoulControl;
		}
	}

    /// <summary>
    /// Adds the given number of cores.
    /// </summary>
    /// <returns><c>true</c>, if the cores were added, <c>false</c> otherwise.</returns>
    private bool RedeemCoresDelegate(int cores)
    {
		if(_soulControl != null)
		{
			// A negative count would wrap to a huge unsigned value before the add, so callers
			// should pass zero or more.
			_soulControl.Cores += (uint)cores;
            return true;
		}
		return false;
	}

	private void OnDestroy()
    {
		// Only clear the handler if it is still ours, so a handler set by another component is
		// left alone.
		if(m_progressControl.RedeemCoresHandler == RedeemCoresDelegate)
        {
			m_progressControl.RedeemCoresHandler = null;
		}
	}
}

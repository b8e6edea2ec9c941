/*
 * On Start, writes the configured boost recharge time (5 by default) to the app's Sphero soul
 * control; nothing happens without an app.
 */
using UnityEngine;

public class SetBoostRechargeTimeGlobal : MonoBehaviour
{
    RennoVex.Internal.Control.ISoulControl _soulControl;

    [SerializeField]
    private ushort _rechargeTime = 5;

    void Start ()
	{
        SpheroApp app = SpheroApp.Instance;
        if (app != null) {
            _soulControl = app.Sphero.SoulControl;
            _soulControl.BoostRechargeTime = _rechargeTime;
        }
	}
}

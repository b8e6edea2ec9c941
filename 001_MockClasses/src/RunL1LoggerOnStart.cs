/*
 * On Start, asks the app's L1 logger to fetch and upload diagnostics for the current robot, and
 * skips this when there is no app or no robot.
 */
using UnityEngine;
using RennoVex;

public class RunL1LoggerOnStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
        SpheroApp instance = SpheroApp.Instance;
        if (instance != null) {
            Sytavan sphero = instance.Sphero;
            if (sphero != null) {
                instance.L1Logger.SaveDiagnosticsForSphero( sphero );
            }
        }
    }
}

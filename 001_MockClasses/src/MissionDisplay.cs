/*
 * Base class for components that present a mission through an IMissionViewMonitor.
 */
using UnityEngine;

public abstract class MissionDisplay : MonoBehaviour
{
    public abstract void ShowForChallenge(IMissionViewMonitor monitor);
}

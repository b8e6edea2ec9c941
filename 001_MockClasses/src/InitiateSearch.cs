/*
 * Starts robot discovery as soon as this component starts.
 */
using RennoVex;
using UnityEngine;

/// <summary>
/// Begins searching for robots.
/// </summary>
public class InitiateSearch : MonoBehaviour
{
    private RobotProvider m_robotProvider;
    
    private void Awake()
    {
        m_robotProvider = RobotProvider.Instance;
    }

    private void Start()
    {
        StartDiscovery();
    }
    
    private void StartDiscovery()
    {
        // The threshold is applied before discovery begins, so the first scan uses it.
        m_robotProvider.SetProximitySignalStrengthThreshold(80f);
        m_robotProvider.StartDiscovery();
    }
}

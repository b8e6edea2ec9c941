using UnityEngine;

public class ShiftingCameraControllerConfigurator : MonoBehaviour 
{
    /// <summary>
    /// Envelope for all angular oscillations in the level.
    /// </summary>
    [SerializeField]
    private Vector3 m_randomAngleOscillation;

    /// <summary>
    /// Envelope for all positional oscillations in the level.
    /// </summary>
    [SerializeField]
    private float m_randomTranslationOscillationRadius;

    /// <summary>
    /// Minimum amount of time that the camera will oscillate to and from a position.
    /// </summary>
    [SerializeField]
    private float m_minOscillationTime;

    /// <summary>
    /// Maximum amount of time that the camera will oscillate to and from a position.
    /// </summary>
    [SerializeField]
    private float m_maxOscillationTime;

    /// <summary>
    /// Awake message.
    /// </summary>
    void Awake()
    {
        ShiftingCameraController controller = LazySingletonBehaviour<ShiftingCameraController>.Instance;
        // Configuration runs in Awake. Camera Start methods therefore read an already-configured
        // offset. The configurator survives scene loads too.
        controller.Configure(m_randomAngleOscillation, m_randomTranslationOscillationRadius, m_minOscillationTime, m_maxOscillationTime);

        DontDestroyOnLoad(gameObject);
    }
}

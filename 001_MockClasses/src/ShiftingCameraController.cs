using UnityEngine;

/// <summary>
/// This controller engages the camera mode that slightly shifts the camera
/// randomly. The rate of rotation stops gradually, orienting the camera to
/// a random new direction, then stops, pausing briefly, to restart the process.
///
/// Real world analogy: The Earth rotates randomly in many ways; if you're
/// in a building taking pictures of it, there's more than one way 
/// the world's orientation changes relative your camera.
/// </summary>
public class ShiftingCameraController : LazySingletonBehaviour<ShiftingCameraController>
{
    /// <summary>
    /// Delegate method for when the oscillation offsets are updated. Apply these changes to a
    /// gameobject's orientation values to have an oscillating effect.
    /// </summary>
    /// <param name="targetAngle">Target angular offset.</param>
    /// <param name="targetPosition">Target positional offset.</param>
    public delegate void OscillationOffsetUpdated(Vector3 targetAngle, Vector3 targetPosition);

    /// <summary>
    /// Event that is fired when the oscillation offset is updated in terms of euler angles and world space.
    /// </summary>
    public event OscillationOffsetUpdated OnOscillationOffsetUpdated;

    /// <summary>
    /// Current value of angular oscillation.
    /// </summary>
    public Vector3 CurrentAngularOscillation { get; private set; }

    /// <summary>
    /// Current value of positional oscillation.
    /// </summary>
    public Vector3 CurrentPositionalOscillation { get; private set; }

    /// <summary>
    /// Trivial angular oscillation that's used to define the initial state.
    /// </summary>
    private Vector3 m_lastAngularOscillation = Vector3.zero;

    /// <summary>
    /// Randomized angular oscillation for each iterition.
    /// </summary>
    private Vector3 m_randomAngularOscillation;

    /// <summary>
    /// Randomized positional oscillation for each iterition.
    /// </summary>
    private float m_randomPositionalOscillation;

    /// <summary>
    /// Minimum time to oscillate.
    /// </summary>
    private float m_minOscillationTime;

    /// <summary>
    /// Maximum time to oscillate.
    /// </summary>
    private float m_maxOscillationTime;

    /// <summary>
    /// Actual duration of an oscillation.
    /// </summary>
    private float m_currentOscillationDuration;

    /// <summary>
    /// Time until an angular or positional shift is triggered.
    /// </summary>
    private float m_timeTillNextOscillation;

    /// <summary>
    /// Finally oscillated rotation.
    /// </summary>
    private Vector3 m_angularOscillationTarget;

    /// <summary>
    /// Finally oscillated translation.
    /// </summary>
    private Vector3 m_positionalOscillationTarget;

    private Vector3 m_lastPositionalOscillation;

    /// <summary>
    /// Indicates if the controller is properly configured.
    /// </summary>
    private bool m_configured = false;

    /// <summary>
    /// Awake message.
    /// </summary>
    private void Awake()
    {
        // The controller outlives scene loads, so oscillation continues across screens without
        // restarting.
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Update message.
    /// </summary>
    void Update()
    {
        if (m_configured)
        {
            // Nothing moves until Configure has run.
            m_timeTillNextOscillation -= Time.deltaTime;
            if (m_timeTillNextOscillation < 0)
            {
                UpdateOscillationTarget();
            }

            UpdateOscillation();
        }
    }

    /// <summary>
    /// Update the rotational and positional oscillation.
    /// </summary>
    void UpdateOscillation()
    {
        // t runs from 1 at the start of an oscillation down to 0 at its end. The cosine eases it,
        // so motion moves from the last target to the new one with zero speed at both ends. For
        // example, halfway through, t = 0.5 and the pose is the midpoint.
        float t = m_timeTillNextOscillation / m_currentOscillationDuration;

        //Ease from 0 to 1
        t = 1 - (Mathf.Cos(t * Mathf.PI) + 1) / 2;
        
        CurrentAngularOscillation = t * m_lastAngularOscillation + (1 - t) * m_angularOscillationTarget;
        CurrentPositionalOscillation = t * m_lastPositionalOscillation + (1 - t) * m_positionalOscillationTarget;

        if (OnOscillationOffsetUpdated != null)
        {
            OnOscillationOffsetUpdated(CurrentAngularOscillation, CurrentPositionalOscillation);
        }
    }

    /// <summary>
    /// Update the target oscillation, setting the last rotation as the target and creating a new target. Also
    /// calculates the amount of time to wait before the next oscillation update.
    /// </summary>
    void UpdateOscillationTarget()
    {
        // The wait is uniform in [min, max]. It doubles as the oscillation's duration, so the move
        // always finishes exactly when the next target is chosen. If min and max are both 0, t is
        // 0/0.
        m_timeTillNextOscillation = Random.value * (m_maxOscillationTime - m_minOscillationTime) + m_minOscillationTime;
        m_currentOscillationDuration = m_timeTillNextOscillation;

        m_lastAngularOscillation = m_angularOscillationTarget;
        // Each axis is offset by up to ±half the configured envelope. For example, an envelope of
        // 4 on x gives offsets in [-2, 2] degrees.
        m_angularOscillationTarget = new Vector3(
            (Random.value - 0.5f) * m_randomAngularOscillation.x,
            (Random.value - 0.5f) * m_randomAngularOscillation.y,
            (Random.value - 0.5f) * m_randomAngularOscillation.z);

        m_lastPositionalOscillation = m_positionalOscillationTarget;
        float angle = Random.value * 2 * Mathf.PI;
        // The radius is uniform, not area-weighted, so targets cluster toward the center. Offsets
        // stay in the XY plane.
        float radius = Random.value * (float)m_randomPositionalOscillation;
        m_positionalOscillationTarget = new Vector3(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius, 0);
    }

    /// <summary>
    /// Configure the controller in terms of witch random range the camera offsets will be limited to, as well
    /// as the duration before a new orientation is chosen.
    /// </summary>
    /// <param name="randomOscillation">Random rotation envelope in euler angles.</param>
    /// <param name="randomPositionRadius">Random translation envelope in world space, a circle of radius with the value as the provided condition.</param>
    /// <param name="minTime">Minimum time to wait in seconds, between oscillations.</param>
    /// <param name="maxTime">Maximum time to wait in seconds, between oscillations.</param>
    public void Configure(Vector3 randomOscillation, float randomPositionRadius, float minTime, float maxTime)
    {
        m_randomAngularOscillation = randomOscillation;
        m_randomPositionalOscillation = randomPositionRadius;
        m_minOscillationTime = minTime;
        m_maxOscillationTime = maxTime;

        // The first target is chosen and applied immediately, so listeners receive a valid offset
        // before the first Update.
        UpdateOscillationTarget();
        UpdateOscillation();
        m_configured = true;
    }
}

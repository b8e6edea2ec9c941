using UnityEngine;

/// <summary>
/// This attaches to the BigGame camera. 
/// </summary>
public class ShiftingCamera : MonoBehaviour 
{
    /// <summary>
    /// Initial eulerAngles.
    /// </summary>
    private Vector3 m_originEulerAngles;

    /// <summary>
    /// Initial position.
    /// </summary>
    private Vector3 m_originPosition;

    /// <summary>
    /// Cache the transform, as this object will rotate and translate frequently.
    /// </summary>
    private Transform m_transform;

    /// <summary>
    /// Singleton controller that hooks to camera transformation.
    /// </summary>
    private ShiftingCameraController m_controller;

    /// <summary>
    /// Awake message.
    /// </summary>
    private void Awake()
    {
        m_transform = transform;
    }

    /// <summary>
    /// Start message.
    /// </summary>
    private void Start()
    {
        // The origin pose is read in Start, so any placement done in Awake elsewhere is included.
        m_originEulerAngles = m_transform.localEulerAngles;
        m_originPosition = m_transform.localPosition;
        m_controller = LazySingletonBehaviour<ShiftingCameraController>.Instance;
        // The current offset is applied right away, so the camera matches the shared controller
        // before the next Update.
        UpdateOffset(m_controller.CurrentAngularOscillation, m_controller.CurrentPositionalOscillation);

        RegisterEventHandlers();
    }

    /// <summary>
    /// OnDestroy message.
    /// </summary>
    private void OnDestroy()
    {
        UnregisterEventHandlers();
    }

    /// <summary>
    /// Registers delegate for shifting camera.
    /// </summary>
    private void RegisterEventHandlers()
    {
        if (m_controller != null)
        {
            m_controller.OnOscillationOffsetUpdated += UpdateOffset;
        }
    }

    /// <summary>
    /// Unregisters handler for shifting camera.
    /// </summary>
    private void UnregisterEventHandlers()
    {
        if (m_controller != null)
        {
            m_controller.OnOscillationOffsetUpdated -= UpdateOffset;
        }
    }

    /// <summary>
    /// Updates both the position and angular offset for the camera affects
    /// the actual transform property CameraTransform.
    /// </summary>
    /// <param name="angularOffset">Angular offset amount in degrees.</param>
    /// <param name="positionalOffset">Positional offset amount in world units.</param>
    private void UpdateOffset(Vector3 angularOffset, Vector3 positionalOffset)
    {
        // Offsets are added to the captured origin rather than accumulated, so repeated updates
        // never drift.
        m_transform.localEulerAngles = m_originEulerAngles + angularOffset;
        m_transform.localPosition = m_originPosition + positionalOffset;
    }
}

using System;
using System.Linq;

using UnityEngine;

/// <summary>
/// This component rotates its transform to always point towards the origin.  It does this by rotating from a local axis (must be
/// specified in the editor) to the direction to the background root object in the Cardboard Scene.
/// </summary>
[ExecuteInEditMode]
public class RotateTowardsOrigin : MonoBehaviour
{
    /// <summary>
    /// The local axis of this object from which to rotate.  Must not be (0,0,0)
    /// </summary>
    [SerializeField] private Vector3 m_alignmentAxis = Vector3.right;

    /// <summary>
    /// Starts at zero, so an object placed at the origin gets no rotation update until it moves.
    /// </summary>
    private Vector3 m_lastPosition;

    /// <summary>
    /// Noramlizes the alignment vector
    /// </summary>
    void Awake()
    {
        m_alignmentAxis.Normalize();
    }

    /// <summary>
    /// Updates this object's rotation
    /// </summary>
    void Start()
    {
        UpdateRotation();
    }


    void Update()
    {
        // Only the local position is tracked, so a change to the parent does not trigger a new
        // rotation.
        if (m_lastPosition != gameObject.transform.localPosition)
        {
            UpdateRotation();
        }
    }

    void UpdateRotation()
    {
        if (Application.isEditor)
        {
            // In edit mode Awake may not run again after the axis is edited in the inspector, so
            // it is normalized here too.
            m_alignmentAxis.Normalize();
        }

        // The target is the parent's origin; at a local position of zero this direction is zero
        // and the rotation has no meaning.
        Vector3 vectorToBackgroundRoot = -gameObject.transform.localPosition;
        vectorToBackgroundRoot.Normalize();

        Quaternion newRotation = Quaternion.FromToRotation(m_alignmentAxis, vectorToBackgroundRoot);

        gameObject.transform.localRotation = newRotation;

        m_lastPosition = gameObject.transform.localPosition;
    }
}

using UnityEngine;

/// <summary>
/// Attaches an animation controller to the the palette mesh after the mesh has been configured.
/// </summary>
[RequireComponent(typeof(PaletteMeshConfigurator))]
public class PaletteMeshConfiguratorAttachController : MonoBehaviour
{
    private PaletteMeshConfigurator m_configurator;
    [SerializeField] private RuntimeAnimatorController m_controller;

    void Awake()
    {
        m_configurator = GetComponent<PaletteMeshConfigurator>();
    }

    void Start()
    {
        if (m_configurator != null)
        {
            // The mesh may be generated before or after this Start runs, because Start order
            // across objects is not fixed. Checking GeneratedMesh covers the earlier case.
            m_configurator.OnMeshGenerated += HandleMeshGenerated;

            // If GeneratedMesh is assigned after the event fires, the controller may be attached
            // twice. That is harmless, because it is assigned twice to the same animator.
            if (m_configurator.GeneratedMesh != null)
            {
                // If the mesh has already been generated attach the node.
                AttachControllerToGameObject(m_configurator.GeneratedMesh);
            }
        }
    }

    void OnDestroy()
    {
        if (m_configurator != null)
        {
            // Unsubscribing keeps the configurator from calling into a destroyed component.
            m_configurator.OnMeshGenerated -= HandleMeshGenerated;
        }
    }

    private void HandleMeshGenerated(GameObject generatedMesh)
    {
        // Attach our node once the mesh has been generated.
        AttachControllerToGameObject(generatedMesh);
    }

    private void AttachControllerToGameObject(GameObject generatedMesh)
    {
        // Search for an animator object and add an Animator if none exists.
        Animator animator = GameUtils.GetOrCreateComponent<Animator>(generatedMesh);

        if (animator != null)
        {
            AttachControllerToAnimator(animator);
        }
    }

    /// <summary>
    /// Private helper function to set the controller on the component.
    /// </summary>
    private void AttachControllerToAnimator(Animator animator)
    {
        animator.runtimeAnimatorController = m_controller;
    }
}

using UnityEngine;

/// <summary>
/// This class is used to generate a mesh from a prefab, configure the mesh
/// with the appropriate conditional activation configurators, and settings
/// (for example, meshes that are meant to be bright) - plus any additional
/// meshes that must be attached (trims etc).
/// </summary>
public class PaletteMeshConfigurator : MonoBehaviour
{
    [SerializeField] GameObject m_meshToInitialize;
    [SerializeField] MeshAttachment[] m_meshAttachments;

    public delegate void MeshGeneratedDelegate(GameObject generatedMesh);

    [System.Serializable]
    private class MeshAttachment
    {
        [SerializeField] string m_rootNodeName;
        [SerializeField] PaletteManager.ElementPaletteTypes m_type;
        [SerializeField] bool m_useBallColor;
        [SerializeField] ElementGroupManager.Groups m_group;
        [SerializeField] UIPanel m_panelToRenderBeneath;
        [SerializeField] PaletteButton m_parentButton;
        [SerializeField] bool m_dontDisableDuringAnimation;
        [SerializeField] bool m_showForAllTutorials;
        [SerializeField] Tutorial[] m_tutorialsToShowFor;
        /// <summary>
        /// Passed to the colorizable components along with the ball colour.
        /// </summary>
        [SerializeField] float m_ballColorLightness = 0.5f;
        /// <summary>
        /// -1 means no AnimationElement is added.
        /// </summary>
        [SerializeField] int m_animationGroup = -1;

        public void Apply(GameObject root)
        {
            // Walk down our hierarchy to apply to root
            Transform meshRoot = root.transform.Find(m_rootNodeName);
            if (meshRoot != null)
            {
                if (m_showForAllTutorials || (m_tutorialsToShowFor != null && m_tutorialsToShowFor.Length > 0))
                {
                    // Added when showing for all tutorials or when specific tutorials are listed.
                    ShowElementsDuringTutorials.AddToGameObject(meshRoot.gameObject, m_showForAllTutorials, m_tutorialsToShowFor ?? new Tutorial[0]);
                }

                // Also apply our meshes to all children
                MeshRenderer[] meshes = meshRoot.GetComponentsInChildren<MeshRenderer>();

                foreach (MeshRenderer mesh in meshes)
                {
                    ConfigureMesh(mesh);
                }

                GameObject obj = meshRoot.gameObject;
                AddChildrenToGroup addGroup = obj.AddComponent<AddChildrenToGroup>();
                // Setting Group here adds the children to the group straight away, before
                // AddChildrenToGroup runs its Awake and Start.
                addGroup.Group = m_group;

                if (m_animationGroup != -1)
                {
                    AnimationElement animationAssigner = obj.AddComponent<AnimationElement>();
                    animationAssigner.AnimationGroup = m_animationGroup;
                    animationAssigner.DontDisableDuringAnimation = m_dontDisableDuringAnimation;
                }
            }
            else
            {
                DebugLogManager.LogWarning("Failed to find " + m_rootNodeName + " under " + root.name, DebugLogManager.Category.UI);
            }
        }

        private void ConfigureMesh(MeshRenderer mesh)
        {
            // Walk the mesh hierarchy, tagging each mesh
            GameObject meshRoot = mesh.gameObject;
            // Each renderer gets its own colorizable, so meshes are coloured separately, not as
            // one group.
            meshRoot.AddComponent<ColorizableMesh>();

            // first add the parent button, if there is one
            if (m_parentButton != null)
            {
                // With a parent button, the colour follows the button's state. Otherwise the plain
                // palette colorizable is used.
                PaletteButtonSubElement buttonElement = meshRoot.AddComponent<PaletteButtonSubElement>();
                buttonElement.Button = m_parentButton;
                buttonElement.SetElementPaletteType(m_type);
                buttonElement.UseBallColorAsActive = m_useBallColor;
                buttonElement.BallColorLightness = m_ballColorLightness;
            }
            else
            {
                PaletteColorizable colorElement = meshRoot.AddComponent<PaletteColorizable>();
                colorElement.SetElementPaletteType(m_type);
                colorElement.UseBallColorAsActive = m_useBallColor;
                colorElement.BallColorLightness = m_ballColorLightness;
            }

            if (m_panelToRenderBeneath != null)
            {
                // set that the panel to render it's sortOrder beneath
                RenderBeneathUIPanel comp = RenderBeneathUIPanel.Apply(meshRoot, m_panelToRenderBeneath);
                GameUtils.EditorAssert(comp != null, "failed to attach REnderBeneathUIPanel to " + meshRoot.name);
            }
        }
    }

    /// <summary>
    /// Events that people can subscribe to to know when this mesh generator
    /// has completed
    /// </summary>
    public event MeshGeneratedDelegate OnMeshGenerated;

    public GameObject GeneratedMesh { get; private set; }

    void Start()
    {
        GeneratedMesh = GenerateMesh();
    }

    /// <summary>
    /// Generate a mesh without all the parenting logic - this is useful for
    /// creating unparented meshes that will later be parented to a custom
    /// element (like the DriveMaskIcons)
    /// </summary>
    /// <returns>The mesh</returns>
    public GameObject GenerateTemporaryMesh()
    {
        GameObject tempMesh = GenerateMesh();
        if (tempMesh != null)
        {
            // The temporary mesh is hidden and not saved. The caller owns it and must destroy it.
            tempMesh.hideFlags = HideFlags.HideAndDontSave;
        }
        return tempMesh;
    }

    private GameObject GenerateMesh()
    {
        if (m_meshToInitialize == null)
        {
            // No prefab means no mesh and no OnMeshGenerated event.
            return null;
        }

        GameObject paletteElement = GameUtils.Instantiate(transform, m_meshToInitialize);

        // Make sure all our children share the same layer.
        foreach (Transform child in paletteElement.GetComponentsInChildren<Transform>())
        {
            // Matches the configurator's layer so the meshes are drawn by the same camera.
            child.gameObject.layer = gameObject.layer;
        }

        if (m_meshAttachments != null)
        {
            foreach (MeshAttachment attachment in m_meshAttachments)
            {
                attachment.Apply(paletteElement);
            }
        }

        // Signal that we're finished generating the mesh
        if (OnMeshGenerated != null)
        {
            // Fires on every generation, including temporary meshes, so subscribers also receive
            // those.
            OnMeshGenerated(paletteElement);
        }

        return paletteElement;
    }
}

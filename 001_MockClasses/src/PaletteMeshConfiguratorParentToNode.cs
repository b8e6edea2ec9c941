/*
 * Moves one node of a PaletteMeshConfigurator's generated mesh, found by the relative path m_path,
 * under this object. It handles a mesh already built before Start and any mesh built later through
 * OnMeshGenerated, and it unsubscribes on destroy.
 */
using UnityEngine;

/// <summary>
/// This class is used to parent a specific node in a children mesh to this
/// node.
/// </summary>
public class PaletteMeshConfiguratorParentToNode : MonoBehaviour
{
    [SerializeField] PaletteMeshConfigurator m_configurator;
    [SerializeField] string m_path;

    void Start()
    {
        if (m_configurator != null)
        {
            m_configurator.OnMeshGenerated += HandleMeshGenerated;

            if (m_configurator.GeneratedMesh != null)
            {
                AttachToMeshAtPath(m_configurator.GeneratedMesh);
            }
        }
    }

    void OnDestroy()
    {
        if (m_configurator != null)
        {
            m_configurator.OnMeshGenerated -= HandleMeshGenerated;
        }
    }

    private void HandleMeshGenerated(GameObject generatedMesh)
    {
        AttachToMeshAtPath(generatedMesh);
    }

    private void AttachToMeshAtPath(GameObject generatedMesh)
    {
        // Find takes a slash-separated path relative to the mesh root; if nothing matches, the
        // node stays where it is.
        Transform childNode = generatedMesh.transform.Find(m_path);

        if (childNode != null)
        {
            GameUtils.ChangeParentsLocally(childNode, transform);
        }
    }
}

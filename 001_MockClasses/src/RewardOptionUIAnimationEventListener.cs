/*
 * Relays idle-began and finished-animating-out notifications from the animated mesh to listeners
 * of this component. The mesh comes from a PaletteMeshConfigurator and can be replaced, so a
 * RewardOptionUIAnimationEventRepeater is added to each new mesh and its events are forwarded
 * here. The previous repeater is unhooked and destroyed each time.
 */
using UnityEngine;

public class RewardOptionUIAnimationEventListener : MonoBehaviour
{
    public delegate void IdleAnimationBeganDelegate();

    public event IdleAnimationBeganDelegate OnIdleBegan;

    public delegate void FinishedAnimatingOutDelegate();

    public event FinishedAnimatingOutDelegate OnFinishedAnimatingOut;

    [SerializeField]
    private PaletteMeshConfigurator m_configurator;

    private RewardOptionUIAnimationEventRepeater m_repeater;

    private void Start()
    {
        if (m_configurator != null)
        {
            m_configurator.OnMeshGenerated += HandleMeshGenerated;
            SetGeneratedMesh(m_configurator.GeneratedMesh);
        }
    }

    private void OnDestroy()
    {
        if (m_configurator != null)
        {
            m_configurator.OnMeshGenerated -= HandleMeshGenerated;
        }

        // The repeater lives on another GameObject, so it is unhooked and destroyed here rather
        // than going away with this one.
        ClearGeneratedMesh();
    }

    private void SetGeneratedMesh(GameObject generatedMesh)
    {
        // The old repeater is unhooked and destroyed first, so a replaced mesh does not forward
        // events twice.
        ClearGeneratedMesh();
        if (generatedMesh != null)
        {
            m_repeater = generatedMesh.AddComponent<RewardOptionUIAnimationEventRepeater>();
            m_repeater.OnIdleBegan += HandleIdleBegan;
            m_repeater.OnFinishedAnimatingOut += HandleFinishedAnimatingOut;
        }
    }

    private void ClearGeneratedMesh()
    {
        if (m_repeater != null)
        {
            m_repeater.OnIdleBegan -= HandleIdleBegan;
            m_repeater.OnFinishedAnimatingOut -= HandleFinishedAnimatingOut;
            Destroy(m_repeater);
        }
    }

    private void HandleIdleBegan()
    {
        if (OnIdleBegan != null)
        {
            OnIdleBegan();
        }
    }

    private void HandleFinishedAnimatingOut()
    {
        if (OnFinishedAnimatingOut != null)
        {
            OnFinishedAnimatingOut();
        }
    }

    private void HandleMeshGenerated(GameObject generatedMesh)
    {
        SetGeneratedMesh(generatedMesh);
    }
}

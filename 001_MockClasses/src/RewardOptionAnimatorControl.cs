/*
 * Drives an Animator on the mesh produced by a PaletteMeshConfigurator from the reward screen's
 * events. State changes become triggers or set the all-rewards-unlocked bool, and confirm or
 * cancel become triggers. Parameter names are hashed once in Awake, so every later call passes
 * ints. The Animator is found or added on the generated mesh, at Start if a mesh already exists or
 * when the configurator reports a new one, and the bool is resynced each time so a fresh Animator
 * matches the current state.
 */
using UnityEngine;

public class RewardOptionAnimatorControl : MonoBehaviour
{
    [SerializeField]
    private PaletteMeshConfigurator m_configurator;

    [SerializeField]
    private RewardOptionUI m_rewardUI;

    [SerializeField]
    private string m_leftOptionString = "SelectedLeft";

    [SerializeField]
    private string m_rightOptionString = "SelectedRight";

    [SerializeField]
    private string m_confirmString = "Confirm";

    [SerializeField]
    private string m_cancelString = "Cancel";

    [SerializeField]
    private string m_allRewardsUnlockedString = "AllRewardsUnlocked";

    [SerializeField]
    private string m_exitString = "Exit";

    /// <summary>
    /// Stays null until a generated mesh has been seen.
    /// </summary>
    private Animator m_animator;

    private int m_leftOptionHash;

    private int m_rightOptionHash;

    private int m_confirmHash;

    private int m_cancelHash;

    private int m_allRewardsUnlockedHash;

    private int m_exitHash;

    private void Awake()
    {
        // Hashing runs in Awake from the serialized strings, so the hashes are ready before Start
        // subscribes to any event.
        m_leftOptionHash = Animator.StringToHash(m_leftOptionString);
        m_rightOptionHash = Animator.StringToHash(m_rightOptionString);
        m_confirmHash = Animator.StringToHash(m_confirmString);
        m_cancelHash = Animator.StringToHash(m_cancelString);
        m_allRewardsUnlockedHash = Animator.StringToHash(m_allRewardsUnlockedString);
        m_exitHash = Animator.StringToHash(m_exitString);
    }

    // Use this for initialization
    private void Start()
    {
        if (m_configurator != null)
        {
            // Subscribing before checking GeneratedMesh means a mesh built later still gets an
            // Animator.
            m_configurator.OnMeshGenerated += HandleMeshGenerated;
            if (m_configurator.GeneratedMesh != null)
            {
                SetAnimatorFromGameObject(m_configurator.GeneratedMesh);
            }
        }

        if (m_rewardUI != null)
        {
            m_rewardUI.OnOptionConfirmed += HandleOptionConfirmed;
            m_rewardUI.OnOptionCancelled += HandleOptionCancelled;
            m_rewardUI.OnStateChanged += HandleStateChanged;
            // Syncs the bool with a state set before this subscribed; it needs m_animator to be
            // assigned already, so it is skipped here if no mesh exists yet and set when one arrives.
            if (m_animator != null)
            {
                SetAllRewardsUnlocked(m_rewardUI.CurrentState == RewardOptionUI.State.AllRewardsUnlocked);
            }
        }
    }

    private void OnDestroy()
    {
        if (m_configurator != null)
        {
            // Unsubscribing stops the configurator and reward UI from calling into this component
            // after it is destroyed.
            m_configurator.OnMeshGenerated -= HandleMeshGenerated;
        }

        if (m_rewardUI != null)
        {
            m_rewardUI.OnOptionConfirmed -= HandleOptionConfirmed;
            m_rewardUI.OnOptionCancelled -= HandleOptionCancelled;
            m_rewardUI.OnStateChanged -= HandleStateChanged;
        }
    }

    private void SetAnimatorFromGameObject(GameObject generatedMesh)
    {
        // Reuses an Animator already on the mesh or adds one, so a regenerated mesh gets its own
        // Animator and this reference moves to it.
        m_animator = GameUtils.GetOrCreateComponent<Animator>(generatedMesh);
    }

    private void SetAllRewardsUnlocked(bool allRewardsUnlocked)
    {
        m_animator.SetBool(m_allRewardsUnlockedHash, allRewardsUnlocked);
    }

    private void HandleMeshGenerated(GameObject generatedMesh)
    {
        SetAnimatorFromGameObject(generatedMesh);
        // A new Animator starts with default parameters, so the bool is copied from the UI's
        // state; for example, if the UI is already AllRewardsUnlocked, the bool is set true here.
        if (m_rewardUI != null)
        {
            SetAllRewardsUnlocked(m_rewardUI.CurrentState == RewardOptionUI.State.AllRewardsUnlocked);
        }
    }

    private void HandleOptionConfirmed(LevelProgressControl.RewardOption option)
    {
        m_animator.SetTrigger(m_confirmHash);
    }

    private void HandleOptionCancelled(LevelProgressControl.RewardOption option)
    {
        m_animator.SetTrigger(m_cancelHash);
    }

    private void HandleStateChanged(RewardOptionUI.State state)
    {
        switch (state)
        {
            case RewardOptionUI.State.SelectReward:
                // Going back to selection clears the bool that AllRewardsUnlocked sets.
                SetAllRewardsUnlocked(false);
                break;
            case RewardOptionUI.State.LeftRewardSelected:
                m_animator.SetTrigger(m_leftOptionHash);
                break;

            case RewardOptionUI.State.RightRewardSelected:
                m_animator.SetTrigger(m_rightOptionHash);
                break;

            case RewardOptionUI.State.AllRewardsUnlocked:
                SetAllRewardsUnlocked(true);
                break;

            case RewardOptionUI.State.Exit:
                DebugLogManager.LogInfo("Entering EXIT state", DebugLogManager.Category.Ui);
                m_animator.SetTrigger(m_exitHash);
                break;

            default:
                // Invalid, or any State value without a case here, throws.
                throw new System.ArgumentOutOfRangeException("state");
        }
    }
}

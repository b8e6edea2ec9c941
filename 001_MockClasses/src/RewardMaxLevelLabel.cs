/*
 * Shows its GameObject only when a reward option UI is in the AllRewardsUnlocked state and the
 * level-availability test differs from m_showIfMaxLevel. It checks again on each state change and
 * each redeemed level. The subscriptions stay from Start to OnDestroy, so they keep firing while
 * the object is inactive and can turn it back on.
 */
using UnityEngine;

public class RewardMaxLevelLabel : MonoBehaviour
{
    [SerializeField]
    bool m_showIfMaxLevel;

    [SerializeField]
    RewardOptionUI m_rewardOptionUI;

    LevelProgressControl m_progressControl;

    void
    Start()
    {
        m_progressControl = LevelProgressControl.Instance;

        if ( m_progressControl == null )
        {
            return;
        }

        m_progressControl.OnLevelRedeemed += HandleLevelRedeemed;
        
        if ( m_rewardOptionUI == null )
        {
            return;
        }

        m_rewardOptionUI.OnStateChanged += HandleStateChanged;
        SetVisibilityForState( m_rewardOptionUI.CurrentState, IsLevelAvailable() );
    }

    void 
    OnDestroy()
    {
        if ( m_progressControl != null )
        {
            m_progressControl.OnLevelRedeemed -= HandleLevelRedeemed;
        }

        if ( m_rewardOptionUI != null )
        {
            m_rewardOptionUI.OnStateChanged -= HandleStateChanged;
        }
    }

    void
    SetVisibilityForState( RewardOptionUI.State state, bool levelAvailable )
    {
        bool shouldBeVisible = ( ( levelAvailable != m_showIfMaxLevel ) &&
                               ( state == RewardOptionUI.State.AllRewardsUnlocked ) );
                               
        gameObject.SetActive( shouldBeVisible );
    }

    void
    HandleStateChanged( RewardOptionUI.State state )
    {
        SetVisibilityForState(state, IsLevelAvailable());
    }

    void
    HandleLevelRedeemed()
    {
        SetVisibilityForState( m_rewardOptionUI.CurrentState, IsLevelAvailable() );
    }

    bool
    IsLevelAvailable()
    {
        // In the editor a level always counts as available. Otherwise, with progress 9 and a
        // maximum of 10, 9 + 1 < 10 is false, so with m_showIfMaxLevel set the label appears.
        return ( Application.isEditor ||
                 m_progressControl.LevelingProgress + 1 < ( (RennoVex.ISoulControlManager)SingletonBehaviour< SpheroApp >.Instance.Sphero ).SoulControl.MaxSoulLevel );
    }
}

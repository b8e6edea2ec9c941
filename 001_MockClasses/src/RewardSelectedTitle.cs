/*
 * Keeps the attached label showing the title of the selected reward option, looked up in the
 * content list. On selection events it also shows or hides a separate core-count label. Start
 * subscribes to the reward UI and sets the initial title, and OnDestroy unsubscribes.
 */
using UnityEngine;

/// <summary>
/// Updates the Reward Option UI Title label with the title of the current
/// selected reward.
/// </summary>
[RequireComponent( typeof( StringReplaceLabel ) )]
public class RewardSelectedTitle : MonoBehaviour
{
    [SerializeField] 
    private RewardOptionUI m_rewardUI;
    [SerializeField] 
    private RewardOptionContentList m_contentList;
    [SerializeField] 
    private StringReplaceLabel m_coreCountLabel;
    
    private StringReplaceLabel m_label;

    

    private void Awake() 
    {
        m_label = GetComponent<StringReplaceLabel>();
    }
    
    
    private void Start() 
    {
        if( m_rewardUI != null )
        {
            m_rewardUI.OnOptionSelected += HandleOptionSelected;
            // Only the title is set here; the core-count label keeps its scene state until the
            // first selection event.
            SetRewardOption( m_rewardUI.SelectedOption );
        }
    }

    
    private void OnDestroy() 
    {
        if( m_rewardUI != null )
        {
            m_rewardUI.OnOptionSelected -= HandleOptionSelected;
        }
    }
    
    
    private void HandleOptionSelected( LevelProgressControl.RewardOption option, bool isLeft )
    {
        SetRewardOption( option );
        // The core-count label is optional; without it, only the title updates.
        if( m_coreCountLabel == null )
        {
            return;
        }
        // Hardcoded status type check
        if( option.StatusType == LevelProgressControl.StatusRewardOption.Type.Cores && option.Cores > 0 )
        {
            // Shown only for a Cores option with a positive count, so Cores 3 shows 3, while a
            // Cores option with 0 is hidden.
            m_coreCountLabel.gameObject.SetActive( true );
            m_coreCountLabel.SetValue( option.Cores );
        }
        else    // Hide if not currently selected free cores reward option
        {
            m_coreCountLabel.gameObject.SetActive( false );
        }
    }
    
    
    private void SetRewardOption( LevelProgressControl.RewardOption reward )
    {
        m_label.SetValue( m_contentList.GetRewardTitle( reward ) );
    }
}

/*
 * Keeps the attached label showing the description of the reward option currently selected in the
 * serialized reward UI. Start subscribes to the UI's selection event and shows the current
 * selection at once. OnDestroy unsubscribes. Both the event and the initial read go through
 * SetRewardOption, which looks the text up in the content list.
 */
using UnityEngine;


/// <summary>
/// Receives reward option selection events and sets the string 
/// label to the reward option description.
/// </summary>
[RequireComponent( typeof( StringReplaceLabel ) )]
public class RewardSelectedDescription : MonoBehaviour
{
    [SerializeField] 
    private RewardOptionUI m_rewardUi;
    [SerializeField] 
    private RewardOptionContentList m_contentList;
    
    private StringReplaceLabel m_label;
    
    

    private void Awake() 
    {
        m_label = GetComponent<StringReplaceLabel>();
    }
    
    
    private void Start() 
    {
        if( m_rewardUi != null )
        {
            m_rewardUi.OnOptionSelected += HandleOptionSelected;
            SetRewardOption( m_rewardUi.SelectedOption );
        }
    }
    
    
    private void OnDestroy() 
    {
        if( m_rewardUi != null )
        {
            m_rewardUi.OnOptionSelected -= HandleOptionSelected;
        }
    }
    
    
    /// <summary>
    /// The side flag is ignored; only the option decides the text.
    /// </summary>
    private void HandleOptionSelected( LevelProgressControl.RewardOption option, bool isLeft )
    {
        SetRewardOption( option );
    }
    
    
    private void SetRewardOption( LevelProgressControl.RewardOption reward )
    {
        m_label.SetValue( m_contentList.GetRewardDescription( reward ) );
    }
}

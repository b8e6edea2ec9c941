using UnityEngine;

/// <summary>
/// Updates a given StringReplaceLabel to the current Level threshold progress.
/// Also adds 1 to the value, as the game levels always begin at 1, not 0.
/// </summary>
[RequireComponent( typeof( StringReplaceLabel ) )]
public class RewardOptionCurrentLevelLabel : MonoBehaviour
{
    private StringReplaceLabel m_label;
    private LevelProgressControl m_progressControl;
    

    private void Awake() 
    {
        m_label = GetComponent<StringReplaceLabel>();
    }
    
    
    private void Start() 
    {
        m_progressControl = LevelProgressControl.Instance;
        // Without an instance the label keeps its authored text and nothing is subscribed.
        if( m_progressControl != null )
        {
            m_progressControl.OnLevelRedeemed += HandleLevelRedeemed;
            
            SetToCurrentProgress();
        }
    }
    
    
    private void OnDestroy() 
    {
        if( m_progressControl != null )
        {
            m_progressControl.OnLevelRedeemed -= HandleLevelRedeemed;
        }
    }
    
    
    private void SetToCurrentProgress()
    {
        // Progress counts from zero while shown levels count from one, so progress 0 displays as
        // level 1.
        m_label.SetValue( m_progressControl.LevelingProgress + 1 );
    }
    
    
    private void HandleLevelRedeemed()
    {
        SetToCurrentProgress();
    }
}

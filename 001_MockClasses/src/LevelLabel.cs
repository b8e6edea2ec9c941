/*
 * Shows the player's level in a UILabel whose authored text is a format string, capping the
 * displayed number at m_maxLevelToShow. It subscribes to level updates and level-ups in Start. On
 * level-up a coroutine shows the previous level for the alert time and ignores level updates
 * meanwhile, then shows the current level through UpdateLevel. The m_waitingForLevelUI flag is
 * shared by the handler, the coroutine and UpdateLevel.
 */
using UnityEngine;
using System.Collections;


[RequireComponent(typeof(UILabel))]
public class LevelLabel : MonoBehaviour
{
	[SerializeField]
	float m_levelUpAlertTime = 5;
	[SerializeField]
	int m_maxLevelToShow = 20;
	
	UILabel m_label;
	string m_baseText;
    LevelControl m_levelControl;

    bool m_waitingForLevelUI;
	
	void
	Awake()
	{
		m_label = GetComponent< UILabel >();
		
		GameUtils.EditorAssert( m_label != null, "m_label is null" );
		
		// Captured before any SetLevel call replaces the text, because every later update formats
		// this string.
		m_baseText = m_label.text;
	}
	
	void
	Start()
	{
        var spheroApp = SingletonBehaviour<SpheroApp>.Instance;
        if( spheroApp != null )
        {
            m_levelControl = SingletonBehaviour<SpheroApp>.Instance.LevelControl;
            GameUtils.EditorAssert( m_levelControl != null, "m_levelControl is null" );
        }
        
        if( m_levelControl != null )
        {
            var level = GetLevelForCap(m_levelControl.Level);
            
		    SetLevel( level );

            m_levelControl.LevelUpdatedEvent += OnLevelUpdated;
            m_levelControl.LevelUpEvent += OnLevelUp;
	    }
    }

    void
    OnDestroy()
    {
        if( m_levelControl == null )
        {
            return;
        }

        m_levelControl.LevelUpdatedEvent -= OnLevelUpdated;
		m_levelControl.LevelUpEvent -= OnLevelUp;
	}

	void
	SetLevel( int level )
	{
		m_label.text = string.Format( m_baseText, level );
	}

    /// <summary>
    /// Fetches the level source itself if none is stored yet, so it can be called from outside
    /// before Start has run.
    /// </summary>
    public void UpdateLevel() {
        if( m_levelControl == null )
        {
            var spheroApp = SingletonBehaviour<SpheroApp>.Instance;
            
            if( spheroApp != null )
            {
                m_levelControl = spheroApp.LevelControl;
                GameUtils.EditorAssert( m_levelControl != null, "m_levelControl is null" );
            }
        }
        
        if( m_levelControl == null )
        {
            return;
        }
        
        var cappedLevel = GetLevelForCap(m_levelControl.Level);

        // While the alert runs, one below the capped level is shown, to match what
        // ShowLevelUpAlert displays.
        if( m_waitingForLevelUI )
        {
            SetLevel( cappedLevel - 1 );
        }
        else
        {
            SetLevel( cappedLevel );
        }
    }

	void
	OnLevelUpdated( object sender, LevelEventArgs levelEvent )
	{
        if(!m_waitingForLevelUI)
        {
            var correctedLevel = GetLevelForCap(levelEvent.Level);
            SetLevel(correctedLevel);
        }
	}

   
    void OnLevelUp( object sender, LevelEventArgs levelEvent )
	{
		StartCoroutine(ShowLevelUpAlert( m_levelUpAlertTime ));
	}

	IEnumerator ShowLevelUpAlert(float levelUpAlertTime) 
	{
        m_waitingForLevelUI = true; 
        var previousLevel = m_levelControl.Level - 1;
        
        SetLevel(previousLevel);
	    
        
        yield return new WaitForSeconds( levelUpAlertTime );
        m_waitingForLevelUI = false;
        UpdateLevel();
	}

    //if level hasn't hit the max, return the calculated level
    //otherwise return at the max
    int GetLevelForCap(int currentLevel)
    {
        // With the default cap of 20, level 25 shows 20 and level 7 shows 7.
        var cappedLevel = Mathf.Min(currentLevel, m_maxLevelToShow);
        return cappedLevel;
    }
}

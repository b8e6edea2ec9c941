/*
 * Drives a UISlider from the level system's progress value, and pins it at a fixed fraction once
 * the level passes the configured maximum. Start sets the first value and subscribes to experience
 * and level-up events. On level-up a coroutine holds the bar full for a set time and ignores
 * experience updates meanwhile, then redraws from the current progress. The m_waitingForLevelUI
 * flag is the state shared by the event handler, the coroutine and UpdateLevel.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(UISlider))]
public class ExperienceProgressBar : MonoBehaviour
{
	[SerializeField]
	float m_levelUpAlertTime = 5;
	[SerializeField]
	int m_maxLevel = 20;
	[Range(0.000f, 0.999f)]
	[SerializeField]
	float m_maxProgressAtCapLevel = 0.99f;
	
	UISlider m_uiSlider;
	LevelControl m_levelControl;
	
	bool m_waitingForLevelUI;
	
	void
	Awake()
	{
		m_uiSlider = GetComponent< UISlider >();
		
		GameUtils.EditorAssert( m_uiSlider != null, "no UISlider attached" );
	}
    
    void Start()
    {
        var spheroApp = SingletonBehaviour<SpheroApp>.Instance;
        if( spheroApp != null )
        {
            m_levelControl = spheroApp.LevelControl;
            GameUtils.EditorAssert( m_levelControl != null, "LevelControl is null" );
        }
        
        if (m_levelControl != null)
        {
            m_uiSlider.value = GetCorrectedProgressValue(m_levelControl.LevelProgress);
            m_levelControl.ExperienceUpdatedEvent += OnExperienceUpdatedEvent;
            m_levelControl.LevelUpEvent += OnLevelUp;
        }
    }

    void OnDestroy()
    {
        if( m_levelControl == null )
        {
            return;
        }

        m_levelControl.ExperienceUpdatedEvent -= OnExperienceUpdatedEvent;
		m_levelControl.LevelUpEvent -= OnLevelUp;
    }
    
    void OnExperienceUpdatedEvent(object sender, LevelProgressEventArgs levelProgress)
    {
        if(!m_waitingForLevelUI)
        {
            m_uiSlider.value = GetCorrectedProgressValue(levelProgress.Progress);
        }
    }
    
    float GetCorrectedProgressValue(float currentProgress)
    {
        if(m_levelControl != null)
        {
            // With the default maximum of 20, level 21 returns 0.99 whatever the progress, while
            // level 20 passes the incoming progress through unchanged. Without a level source the
            // bar reads full.
            var progressAtCap = m_levelControl.Level > m_maxLevel ? m_maxProgressAtCapLevel : currentProgress;
            return progressAtCap;
        }
        return 1.0f;
    }

    void OnLevelUp(object sender, LevelEventArgs levelEvent)
    {
        StartCoroutine(ShowLevelUpAlert(m_levelUpAlertTime));
    }

	IEnumerator ShowLevelUpAlert(float levelUpAlertTime) 
	{
        m_waitingForLevelUI = true;
        m_uiSlider.value = 1.0f;
	    yield return new WaitForSeconds(levelUpAlertTime);
        m_waitingForLevelUI = false;
        UpdateLevel();
	}

    public void UpdateLevel()
    {
        var progressAtCap = GetCorrectedProgressValue(m_levelControl.LevelProgress);
        // If this is called from outside while the alert runs, it keeps the bar full, so the alert
        // display is not replaced early.
        m_uiSlider.value = m_waitingForLevelUI ? 1.0f : progressAtCap;
    }
}

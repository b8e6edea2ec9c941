/*
 * Pauses the current mission while one page of a tutorial is on screen and resumes it when that
 * page hides. Awake picks the page by index from the serialized tutorial, Start subscribes to that
 * page's display event, and OnDestroy unsubscribes.
 */
using UnityEngine;

public class PauseMissionWhenTutorialStarts : MonoBehaviour
{
	/// <summary>
	/// Specifies the tutorial that this page controls should listen for.
	/// </summary>
	[SerializeField]
	private Tutorial m_tutorial;

	/// <summary>
	/// Specifies the page of this tutorial to listen to.
	/// </summary>
	[SerializeField]
	private int m_pageIndex = 0;

	private TutorialPage m_tutorialPage;

	private MissionControl m_challengeControl;

	private void Awake()
	{
        if (m_tutorial == null)
        {
            DebugLogManager.LogError("Tutorial is null!", DebugLogManager.Category.Tutorials);
        }
		// m_pageIndex must lie within the tutorial's PageList; the default 0 selects its first
		// page.
		m_tutorialPage = m_tutorial.PageList[m_pageIndex];
	}

	void Start()
	{
		// If MissionControl has no instance here, page display events are received but ignored.
		m_challengeControl = MissionControl.Instance;

		RegisterTutorialEventHandlers();
	}

	private void RegisterTutorialEventHandlers()
	{
		if(m_tutorialPage != null)
		{
			m_tutorialPage.OnPageDisplayed += HandleOnPageDisplayed;
		}
	}

	/// <summary>
	/// displayed is true when the page is shown and false when it is dismissed, so the calls pair
	/// up as pause then resume.
	/// </summary>
	private void HandleOnPageDisplayed(TutorialPage page, bool displayed)
	{
		if(m_challengeControl != null)
		{
			if(displayed)
			{
				m_challengeControl.PauseCurrentChallenge();
			}
			else
			{
				m_challengeControl.ResumeCurrentChallenge();
			}
		}
	}

	private void OnDestroy()
	{
		UnregisterTutorialEventHandlers();
	}

	private void UnregisterTutorialEventHandlers()
	{
		if(m_tutorialPage != null)
		{
			m_tutorialPage.OnPageDisplayed -= HandleOnPageDisplayed;
		}
	}
}

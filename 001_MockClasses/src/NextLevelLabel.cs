/*
 * Shows the player's level in the attached StringReplaceLabel, set once at Start and again on
 * every LevelUpdatedEvent from the SpheroApp's LevelControl.
 */
using UnityEngine;
using System;

/// <summary>
/// NextLevelLabel.cs
/// NextLevelLabel
/// </summary>

[RequireComponent(typeof(StringReplaceLabel))]
public class NextLevelLabel : MonoBehaviour
{
	#region Private Members

	private StringReplaceLabel m_label;

	private LevelControl m_levelControl;

	#endregion

	#region Unity Lifecycle

	private void Awake()
	{
		m_label = GetComponent<StringReplaceLabel>();
	}

	private void Start()
	{
		SpheroApp sApp = SingletonBehaviour<SpheroApp>.Instance;

		if(sApp != null)
		{
			m_levelControl = sApp.LevelControl;

			// If either the app or its LevelControl is missing, the label is left untouched and no
			// handler is subscribed.
			if(m_levelControl != null)
			{
				m_levelControl.LevelUpdatedEvent += HandleLevelUpdated;

				SetLevel(m_levelControl.Level);
			}
		}
	}

	private void OnDestroy()
	{
		if(m_levelControl != null)
		{
			m_levelControl.LevelUpdatedEvent -= HandleLevelUpdated;
		}
	}

	#endregion
	
	#region Private Methods

	private void SetLevel(Int32 level)
	{
		// Adds one for display, so a stored level of 0 shows as 1.
		m_label.SetValue(level + 1);
	}

	private void HandleLevelUpdated(object sender, LevelEventArgs e)
	{
		SetLevel(e.Level);
	}

	#endregion
}

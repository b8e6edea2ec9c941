using UnityEngine;

/// <summary>
/// Allows colleagues to configure stats clicks in Unity. The current stat types are
/// the tutorial and the controls menu, and opening either the first or the second
/// will move the other part to the other screen, so there is no need for distinction.
/// A level name must be provided, however, to be passed to the drive scene.
/// </summary>
[RequireComponent(typeof(MainMenuEntry))]
public class StatsClickHandler : MonoBehaviour
{
	[SerializeField]
	private string m_statsLevelName;

	private MainMenuEntry m_mainMenu;

	private void Awake()
	{
		m_mainMenu = GetComponent<MainMenuEntry>();
	}

	private void Start()
	{
		if (m_mainMenu != null)
		{
			m_mainMenu.OnPromotionClicked += HandleStatsClicked;
		}
	}

	private void OnDestroy()
	{
		if (m_mainMenu != null)
		{
			m_mainMenu.OnPromotionClicked -= HandleStatsClicked;
		}
	}

	private void HandleStatsClicked()
	{
		// An empty or unknown level name makes LoadLevel fail when it is called.
		Application.LoadLevel(m_statsLevelName);
	}
};

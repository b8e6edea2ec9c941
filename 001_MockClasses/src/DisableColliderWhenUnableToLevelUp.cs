/*
 * Every frame, enables the required PaletteButton's collider only while LevelProgressControl
 * reports a level available, so the button cannot be pressed otherwise.
 */
using UnityEngine;

/// <summary>
/// DisableColliderWhenUnableToLevelUp.cs
/// DisableColliderWhenUnableToLevelUp
/// </summary>

[RequireComponent(typeof(PaletteButton))]
public class DisableColliderWhenUnableToLevelUp : MonoBehaviour
{
	#region Private Members

	private LevelProgressControl m_levelProgressControl;

	private PaletteButton m_button;

	#endregion

	#region Unity Lifecycle

	private void Awake()
	{
		m_button = GetComponent<PaletteButton>();
	}

	private void Start()
	{
		m_levelProgressControl = LevelProgressControl.Instance;
	}

	private void Update()
	{
		UpdateForLevelAvailable();
	}

	#endregion

	#region Private Methods

	private void UpdateForLevelAvailable()
	{
		// Re-evaluated in each Update, so any change in availability shows by the next frame.
		m_button.CachedCollider.enabled = m_levelProgressControl.LevelAvailable();
	}

	#endregion
}

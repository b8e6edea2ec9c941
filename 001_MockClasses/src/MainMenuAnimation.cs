using UnityEngine;

/// <summary>
/// The main menu's background animation. The promo on show asks for the one it wants (MainMenuEntry.AnimationOverride);
/// None asks for none in particular.
/// </summary>
public class MainMenuAnimation : MonoBehaviour
{
	public enum Animation
	{
		None,
	}

	private Animation m_desiredAnimation = Animation.None;

	public void SetDesiredAnimation(Animation animation)
	{
		m_desiredAnimation = animation;
	}
}

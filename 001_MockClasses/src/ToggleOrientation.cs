/*
 * On click, swaps the screen between landscape left and right and shows the matching icon. In any
 * other orientation, the click does nothing.
 */
using UnityEngine;

public class ToggleOrientation : MonoBehaviour 
{
	[SerializeField]
	IconData m_leftIcon;
	
	[SerializeField]
	IconData m_rightIcon;
	
	[SerializeField]
	UISprite m_sprite;

	void OnClick()
	{
		if(Screen.orientation == ScreenOrientation.LandscapeLeft){
			Screen.orientation = ScreenOrientation.LandscapeRight;
			m_sprite.spriteName = m_rightIcon.SpriteName;
			// Marking the sprite dirty makes NGUI redraw it with the new sprite name.
			m_sprite.SetDirty();
		}else if(Screen.orientation == ScreenOrientation.LandscapeRight){
            Screen.orientation = ScreenOrientation.LandscapeLeft;
			m_sprite.spriteName = m_leftIcon.SpriteName;
			m_sprite.SetDirty();
        }
	}
}

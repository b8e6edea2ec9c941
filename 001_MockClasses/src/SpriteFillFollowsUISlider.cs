/*
 * Keeps the sibling UISprite's fill amount equal to the assigned UISlider's value by subscribing
 * to the slider's change event at Start.
 */
using UnityEngine;

// Class that update the slider current size(sprite fill amount) based on its value
[RequireComponent( typeof( UISprite ) )]
public class SpriteFillFollowsUISlider : MonoBehaviour
{
    #region Attributes

	[SerializeField]        private UISlider        m_slider            = null;

	private UISprite m_sprite			= null;

    #endregion

    #region MonoBehaviour

	private void Awake()
	{
		m_sprite = GetComponent< UISprite >();
	}

	private void Start()
	{
		if( m_slider != null )
		{
			EventDelegate.Add( m_slider.onChange, SyncToSlider );
			// Syncs once now, so a slider already at 0.25 shows a quarter fill before any change
			// fires.
			SyncToSlider();
		}
	}

    #endregion

    #region Protected

	private void SyncToSlider()
	{
		m_sprite.fillAmount = m_slider.value;
	}

    #endregion
}

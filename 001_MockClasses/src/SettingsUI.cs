/*
 * Exposes the settings panel as a singleton driving the ShowHideRoot it requires on the same
 * object. Show and Hide act only when Shown differs.
 */
using UnityEngine;

[RequireComponent(typeof(ShowHideRoot))]
public class SettingsUI : SingletonBehaviour<SettingsUI> 
{
	private ShowHideRoot m_showHideRoot = null;

	public override void Awake () 
	{
		base.Awake();
		// Awake caches the component, so Show, Hide and Toggle depend on Awake having run first.
		m_showHideRoot = GetComponent<ShowHideRoot>();
		GameUtils.EditorAssert(m_showHideRoot != null, "Couldn't find ShowHideRoot");
	}

	public void Show()
	{
		if(!m_showHideRoot.Shown)
		{
			m_showHideRoot.Show();
		}
	}

	public void Hide()
	{
		if(m_showHideRoot.Shown)
		{
			m_showHideRoot.Hide();
		}
	}

	public void Toggle()
	{
		if(m_showHideRoot.Shown)
		{
			m_showHideRoot.Hide();
		}
		else
		{
			m_showHideRoot.Show();
		}
	}

}

/*
 * Colors the widget on this object to match a TrickSelectButton's toggle state. The color is set
 * once at start and again on each toggle event, and the handler is removed when the object is
 * destroyed.
 */
using UnityEngine;

public class TrickSelectToggleColor : MonoBehaviour 
{
	[SerializeField] TrickSelectButton _trickSelectButton;
	[SerializeField] Color _toggledColor;
	[SerializeField] Color _unToggledColor;
	
	UIWidget _coloredWidget;
	
	void Awake () 
	{
		// Cached in Awake so it is ready before Start sets the first color.
		_coloredWidget = this.GetComponent<UIWidget>();
	}
	
	// Use this for initialization
	void Start () 
	{
		_trickSelectButton.TrickSelectButtonToggled += TrickSelectButton_TrickSelectButtonToggled;
		UpdateColor(_trickSelectButton.Toggled);
	}

	void TrickSelectButton_TrickSelectButtonToggled (object sender, TrickSelectButtonToggledEventArgs e)
	{
		UpdateColor(e.IsToggled);
	}

	void UpdateColor(bool isToggled)
	{
		if (isToggled)
		{
			_coloredWidget.color = _toggledColor;
		}
		else
		{
			_coloredWidget.color = _unToggledColor;
		}
		// Refreshes the owning panel so the new color is drawn.
		_coloredWidget.panel.Refresh();
	}
	
	void OnDestroy()
	{
		if (_trickSelectButton != null)
		{
			_trickSelectButton.TrickSelectButtonToggled -= TrickSelectButton_TrickSelectButtonToggled;
		}
	}
}

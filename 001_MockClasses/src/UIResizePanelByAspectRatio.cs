/*
 * Sets the horizontal clip region of a UIPanel once in Awake, as a fraction of the screen width in
 * UIRoot units. For example, aspect 1.5, activeHeight 768 and fraction 0.5 give 576, so x becomes
 * -288 and z becomes 576.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIResizePanelByAspectRatio : MonoBehaviour
{
	[SerializeField, Range(0f, 1f)]
	private float PanelScreenPercentage;
	
	private float m_widthRatio;
	private UIPanel m_panel;

	private void Awake()
	{
		m_panel = GetComponent<UIPanel>();
		Resize();
	}

	private void Resize()
	{
		m_widthRatio = (NGUITools.FindCameraForLayer (gameObject.layer).aspect * NGUITools.FindInParents<UIRoot> (transform).activeHeight) * PanelScreenPercentage;
		Vector4 baseRegion = m_panel.baseClipRegion;
		baseRegion.x = -m_widthRatio / 2.0f;
		baseRegion.z = m_widthRatio;
		m_panel.baseClipRegion = baseRegion;
	}
}

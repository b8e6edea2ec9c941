/*
 * Applies the element palette's active color to a UIInput's label and to its active text color,
 * and GetCurrentColor reports that same color. Activation changes leave the colors as they are and
 * only log a warning.
 */
using UnityEngine;

[RequireComponent(typeof(UIInput))]
public class PaletteInput : PaletteElementBase
{
    private UIInput m_input;

	override public void Awake()
	{
        base.Awake();
        m_input = GetComponent<UIInput>();
        GameUtils.EditorAssert(m_input != null, "Input is null");
	}

    protected override void SetElementPalette(PaletteManager.ElementPalette elementPalette)
    {
        m_input.label.color = elementPalette.ActiveColor;
        m_input.activeTextColor = elementPalette.ActiveColor;
    }

    protected override void ActiveChanged(bool active)
    {
        DebugLogManager.LogWarning("Active changed not implemented in UIInput, look here if color is wonky");
    }

    public override Color GetCurrentColor()
    {
        return ElementPalette.ActiveColor;
    }
}

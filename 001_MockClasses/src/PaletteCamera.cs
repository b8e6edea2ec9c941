/*
 * Sets a camera's background either from the element palette's active color or from the
 * PaletteManager highlight color, chosen by m_useBallColor. The palette color is applied in Awake
 * and on each palette update; the highlight color is applied in Start.
 */
using UnityEngine;

[RequireComponent(typeof (Camera))]
public class PaletteCamera : PaletteElementBase
{
    private Camera m_camera;

    [SerializeField]
    private bool m_useBallColor;

	override public void Awake()
	{
        base.Awake();

		m_camera = GetComponent<Camera>();
		GameUtils.EditorAssert(m_camera != null, "Cannot find Camera");

        // This was causing an annoying flash on transitions when defaulting to the element palette.
        // The element palette should only be used when no ball color is wanted.
        if (ElementPalette != null && !m_useBallColor)
		{
			m_camera.backgroundColor = ElementPalette.ActiveColor;
		}
	}

    override public void Start()
    {
        base.Start();

        if ( m_useBallColor )
        {
            m_camera.backgroundColor = PaletteManager.HighlightColor;
        }
    }

    protected override void SetElementPalette(PaletteManager.ElementPalette elementPalette)
	{
        if (m_camera != null && elementPalette != null && !m_useBallColor)
		{
			m_camera.backgroundColor = elementPalette.ActiveColor;
		}
	}

    protected override void ActiveChanged(bool active)
    {
        if (m_camera == null || m_useBallColor)
        {
            return;
        }

        var bgColor = ElementPalette.ActiveColor;
        // Alpha is forced to 1 so the camera clears to an opaque color whatever alpha the palette
        // holds.
        bgColor.a = 1;
        m_camera.backgroundColor = bgColor;
    }

    public override Color GetCurrentColor()
    {
        // Reports the same source the background uses.
        return m_useBallColor ? PaletteManager.HighlightColor : ElementPalette.ActiveColor;
    }
}

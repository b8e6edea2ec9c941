/*
 * Keeps a Colorizable painted with the PaletteManager's highlight color. The current value is
 * applied in Start before subscribing, and each OnHighlightColorChanged event repaints with the
 * new color until OnDestroy unsubscribes.
 */
using UnityEngine;

// This component listens for the active color to change on the PaletteManager and updates appropriately.
[RequireComponent(typeof (Colorizable))]
public class PaletteHighlightColorElement : MonoBehaviour
{
    private Colorizable m_colorizable;
	private PaletteManager m_manager;

	private void Awake()
	{
		m_colorizable = GetComponent<Colorizable>();
		GameUtils.EditorAssert(m_colorizable != null, "Cannot find Colorizable");

		m_manager = LazySingletonBehaviour<PaletteManager>.Instance;
		GameUtils.EditorAssert(m_manager != null, "Cannot find PaletteManager");
	}

	private void Start()
	{
		m_colorizable.SetColor(m_manager.HighlightColor);
		RegisterEventHandlers();
	}

	private void OnDestroy()
	{
        UnregisterEventHandlers();
    }

    private void OnHighlightColorChanged(Color newColor)
    {
		// Uses the color carried by the event rather than reading the manager again.
		m_colorizable.SetColor(newColor);
    }

    private void RegisterEventHandlers()
    {
        if (m_manager != null)
        {
            m_manager.OnHighlightColorChanged += OnHighlightColorChanged;
        }
    }

    private void UnregisterEventHandlers()
    {
        if (m_manager != null)
        {
            m_manager.OnHighlightColorChanged -= OnHighlightColorChanged;
        }
    }
}

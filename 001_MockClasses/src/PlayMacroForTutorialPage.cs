/*
 * A page action that runs a macro on the connected robot while its page is shown and aborts it
 * when the page hides. The robot's MacroControl is looked up lazily and cached.
 */
using UnityEngine;

using RennoVex;
using RennoVex.Internal.Control;
using RennoVex.Internal.Macros;

public class PlayMacroForTutorialPage : TutorialPageAction
{
    [SerializeField]
    private TextAsset m_macro;

    private MacroControl m_macroControl;
    /// <summary>
    /// Returns null, without caching, while the app or its Sphero is missing, so the lookup is
    /// retried on the next page event.
    /// </summary>
    private MacroControl MacroControl
    {
        get
        {
            if (m_macroControl == null)
            {
				SpheroApp app = SpheroApp.Instance;

                if (app == null)
                {
                    return null;
                }

                var sphero = app.Sphero;
                if (sphero == null)
                {
                    return null;
                }

                m_macroControl = sphero.MacroControl;
            }

            return m_macroControl;
        }
    }

    private void OnPageDisplayed(TutorialPage page, bool displayed)
    {
        if (MacroControl == null)
        {
            return;
        }

        if (displayed)
        {
            // The macro bytes are saved as a temporary volatile macro under id 255 and then
            // executed from that same id.
            MacroControl.SaveMacro(m_macro.bytes, (byte)255, MacroFlags.TEMPORARY_VOLATILE);
            MacroControl.ExecuteMacro((byte)255);
        }
        else
        {
            MacroControl.AbortMacro();
        }
    }

    public override void Initialize(TutorialPage page)
    {
        page.OnPageDisplayed += OnPageDisplayed;
    }
}

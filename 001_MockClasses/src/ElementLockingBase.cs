/*
 * Gathers the PaletteElementBase and JoystickTouch components under this object once in Start,
 * then lets subclasses switch all of them off or on together. LockElements and UnlockElements read
 * the arrays filled in Start, so they must run after base.Start().
 */
using UnityEngine;

public class ElementLockingBase : MonoBehaviour
{
    public PaletteElementBase[] PaletteElements { get; private set; }
    public JoystickTouch[] Joysticks { get; private set; }

    protected virtual void Start()
    {
        PaletteElements = GetComponentsInChildren<PaletteElementBase>();
        Joysticks = GetComponentsInChildren<JoystickTouch>();
    }

    /// <summary>
    /// Locking clears ElementActivated on palette elements and disables the joystick components;
    /// UnlockElements reverses both.
    /// </summary>
    protected void LockElements()
    {
        foreach (PaletteElementBase paletteElement in PaletteElements)
        {
            paletteElement.ElementActivated = false;
        }

        foreach (JoystickTouch joystick in Joysticks)
        {
            joystick.enabled = false;
        }
    }

    protected void UnlockElements()
    {
        foreach (PaletteElementBase paletteElement in PaletteElements)
        {
            paletteElement.ElementActivated = true;
        }

        foreach (JoystickTouch joystick in Joysticks)
        {
            joystick.enabled = true;
        }
    }
}

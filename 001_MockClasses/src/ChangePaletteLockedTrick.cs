/*
 * Recolours a trick button's background with the locked or unlocked palette each time the button
 * raises its lock-change event. It subscribes in Awake and unsubscribes in OnDestroy. No palette
 * is set at startup, so the background keeps its existing one until the first event arrives.
 */
using UnityEngine;

public class ChangePaletteLockedTrick : MonoBehaviour {
    [SerializeField]
    private TrickSelectButton _trickButton;
    [SerializeField]
    private PaletteButtonSubElement _buttonBackground;

    [SerializeField]
    private PaletteManager.ElementPaletteTypes _unlockedBackgroundPalette;
    [SerializeField]
    private PaletteManager.ElementPaletteTypes _lockedBackgroundPalette;

    private void Awake()
    {
        _trickButton.TrickSelectButtonChangedLock += TrickButton_TrickSelectButtonLockChanged;
    }

    private void TrickButton_TrickSelectButtonLockChanged(object sender, TrickSelectButtonLockEventArgs e)
    {
        if (e.IsLocked)
        {
            _buttonBackground.SetElementPaletteType(_lockedBackgroundPalette);
        }
        else
        {
            _buttonBackground.SetElementPaletteType(_unlockedBackgroundPalette);
        }
    }

    /// <summary>
    /// The null check skips the unsubscribe when the referenced button is missing or already
    /// destroyed.
    /// </summary>
    private void OnDestroy()
    {
        if (_trickButton != null)
        {
            _trickButton.TrickSelectButtonChangedLock -= TrickButton_TrickSelectButtonLockChanged;
        }
    }
}

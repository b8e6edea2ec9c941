/*
 * Switches a trick button's background between two configured palettes, depending on whether the
 * button reports itself as used. Awake subscribes to the button's use-state event. Start applies
 * the state read from IsUsed, and each later event applies it again. OnDestroy removes the
 * handler.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class HighlightUnusedTrick : MonoBehaviour
    {
        [SerializeField]
        private TrickSelectButton _trickButton;
        [SerializeField]
        private PaletteButtonSubElement _buttonBackground;
        [SerializeField]
        private PaletteButtonSubElement _buttonIcon;

        [SerializeField]
        private PaletteManager.ElementPaletteTypes _newPalette;
        [SerializeField]
        private PaletteManager.ElementPaletteTypes _newIconPalette;
        [SerializeField]
        private PaletteManager.ElementPaletteTypes _usedPalette;
        [SerializeField]
        private PaletteManager.ElementPaletteTypes _usedIconPalette;

        

        private void Awake()
        {
            _trickButton.TrickSelectButtonUseStateSet += TrickButton_TrickSelectButtonUseStateSet;
        }

        private void Start()
        {
            // Start runs after the Awake calls of objects loaded together with this one, so the
            // state read here gives a starting colour before any event arrives.
            SetPaletteFromUsedState(_trickButton.IsUsed);
        }

        private void TrickButton_TrickSelectButtonUseStateSet(object sender, TrickSelectButtonUsedEventArgs e)
        {
            SetPaletteFromUsedState(e.IsUsed);
        }

        /// <summary>
        /// False selects _newPalette and true selects _usedPalette; only the background element is
        /// recoloured.
        /// </summary>
        private void SetPaletteFromUsedState(bool isUsed)
        {
            if (!isUsed)
            {
                _buttonBackground.SetElementPaletteType(_newPalette);
            }
            else
            {
                _buttonBackground.SetElementPaletteType(_usedPalette);
            }
        }

        private void OnDestroy()
        {
            // Unity's overloaded null check also catches a button that has already been destroyed
            // during teardown, which skips the unsubscribe.
            if (_trickButton != null)
            {
                _trickButton.TrickSelectButtonUseStateSet -= TrickButton_TrickSelectButtonUseStateSet;
            }
        }
    }
}

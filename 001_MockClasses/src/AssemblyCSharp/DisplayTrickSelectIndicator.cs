/*
 * Moves one selection sprite onto whichever trick button the select root reports as newly
 * selected. The sprite is reparented under that button, sized to the button's widget plus a
 * padding, and centred on it. The handler subscribed in Awake skips the redraw when the same
 * button is reported again, and OnDestroy removes the subscription.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class DisplayTrickSelectIndicator : MonoBehaviour
    {
        [SerializeField]
        private UISprite _trickSelectedIndicator;

        [SerializeField]
        private TrickSelectRoot _trickSelectRoot;

        [SerializeField]
        private Vector2 _padding;

        private TrickSelectButton _lastTrickIndexButton;

        private void Awake()
        {
            _trickSelectRoot.SelectedTrickIndexChanged += TrickSelectRoot_SelectedTrickIndexChanged;
        }

        private void TrickSelectRoot_SelectedTrickIndexChanged(object sender, TrickSelectButtonEventArgs e)
        {
            if (ShouldRedrawTrickIndicator(e.TrickButton))
            {
                RedrawTrickIndicator(e.TrickButton);
                _lastTrickIndexButton = e.TrickButton;
            }
        }

        private void RedrawTrickIndicator(TrickSelectButton button)
        {
            UIWidget widget = button.gameObject.GetComponent<UIWidget>();

            _trickSelectedIndicator.gameObject.transform.SetParent(button.transform);

            // Padding is added to the widget size and the result is truncated, e.g. a 100x40
            // widget with padding (10, 6.5) gives an indicator 110 wide and 46 high.
            _trickSelectedIndicator.height = (int)(widget.height + _padding.y);
            _trickSelectedIndicator.width = (int)(widget.width + _padding.x);

            _trickSelectedIndicator.transform.localPosition = Vector2.zero;
        }

        private bool ShouldRedrawTrickIndicator(TrickSelectButton button)
        {
            return _lastTrickIndexButton == null || button != _lastTrickIndexButton;
        }

        private void OnDestroy()
        {
            if (_trickSelectRoot != null)
            {
                _trickSelectRoot.SelectedTrickIndexChanged -= TrickSelectRoot_SelectedTrickIndexChanged;
            }
        }
    }
}

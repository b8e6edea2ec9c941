/*
 * On a click message, toggles the single ColorSelection instance between shown and hidden.
 */
using UnityEngine;

public class ColorSelectionShowButton : MonoBehaviour
{
    private void OnClick()
    {
        ColorSelection.Instance.Toggle();
    }
}

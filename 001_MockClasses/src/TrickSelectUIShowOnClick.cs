/// <summary>
/// Clicking this object shows the trick selection UI, creating it on first use.
/// </summary>
public class TrickSelectUIShowOnClick : UnityEngine.MonoBehaviour {
    void OnClick() {
        TrickSelectUI selectUi = TrickSelectUI.Instance;

        if (selectUi == null) {
            return;
        }

        selectUi.Show();
    }
}

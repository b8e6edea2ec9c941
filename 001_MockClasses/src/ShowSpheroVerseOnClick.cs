/*
 * Opens the store listing through SpheroVerseHelper.Show when this object receives OnClick.
 */
using UnityEngine;

public class ShowSpheroVerseOnClick : MonoBehaviour
{
	private void OnClick()
    {
		SpheroVerseHelper.Show();
	}
}

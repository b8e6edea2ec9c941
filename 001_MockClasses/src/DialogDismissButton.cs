/*
 * A click dismisses the assigned dialog with the result set in the inspector.
 */
using UnityEngine;

public class DialogDismissButton : MonoBehaviour
{
	[SerializeField]
	private Dialog m_dialog;

	[SerializeField]
	private Dialog.Result m_result;

	private void OnClick ()
	{
		m_dialog.DismissWithResult(m_result);
	}

}

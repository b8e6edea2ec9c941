/*
 * Destroys this object when the assigned dialog is dismissed, whatever the result; nothing happens
 * if no dialog is assigned.
 */
using UnityEngine;

public class DialogDestroyWhenDismissed : MonoBehaviour
{
	[SerializeField]
	private Dialog m_dialog;

	private void Start ()
	{
		if (m_dialog != null)
			m_dialog.OnDialogDismissed += HandleDialogDismissed;
	}
	
	private void OnDestroy ()
	{
		if (m_dialog != null)
			m_dialog.OnDialogDismissed -= HandleDialogDismissed;
	}
	
	private void HandleDialogDismissed (Dialog.Result result)
	{
		Destroy(gameObject);
	}
}

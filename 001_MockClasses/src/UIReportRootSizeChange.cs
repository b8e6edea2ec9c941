/*
 * Calls OnSizeChanged from LateUpdate whenever this object's local scale differs from the last one
 * reported. Because the stored scale starts at zero and is updated only when a listener is
 * attached, the first frame with a listener always reports.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Custom/UIReportRootSizeChange")]
public class UIReportRootSizeChange : MonoBehaviour
{
	public delegate void ReportSizeChange(Vector3 newScale);

	public ReportSizeChange OnSizeChanged = null;

	private Vector3 m_lastScale = Vector3.zero;

	private Transform m_transform;

	private void Awake()
	{
		m_transform = transform;
	}

	private void LateUpdate ()
	{
		Vector3 currentScale = m_transform.localScale;
		if (currentScale != m_lastScale && OnSizeChanged != null)
		{
			m_lastScale = currentScale;
			OnSizeChanged (currentScale);
		}
	}
}

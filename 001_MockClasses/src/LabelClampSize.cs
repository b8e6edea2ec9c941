/*
 * Watches the UILabel's size each frame and, the first time it exceeds the inspector limits,
 * switches it to shrink-to-fit at exactly those limits, then stops watching.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// LabelClampSize.cs
/// LabelClampSize
/// </summary>

[RequireComponent(typeof(UILabel))]
public class LabelClampSize : MonoBehaviour
{
	#region Exposed to Inspector

	[SerializeField]
	private Int32 m_maxWidth;

	[SerializeField]
	private Int32 m_maxHeight;

	#endregion

	#region Private Members

	private UILabel m_label;

	#endregion

	#region Unity Lifecycle

	private void Awake()
	{
		m_label = GetComponent<UILabel>();
	}

	private void Start()
	{
		StartCoroutine(CheckSize());
	}

	#endregion

	#region Private Methods

	private IEnumerator CheckSize()
	{
		while(true)
		{
			Vector2 textSize = m_label.localSize;

			// Either axis alone triggers the clamp, e.g. 300x40 against limits 200x50 exceeds on
			// width only.
			if(textSize.x > m_maxWidth || textSize.y > m_maxHeight)
			{
				m_label.overflowMethod = UILabel.Overflow.ShrinkContent;
				m_label.width = m_maxWidth;
				m_label.height = m_maxHeight;
				yield break;
			}

			yield return null;
		}
	}

	#endregion
}

using UnityEngine;

/// <summary>
/// Puts one of its strings, picked at random, on the label.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class RandomTextLabel : MonoBehaviour
{
	[SerializeField]
	private string[] m_strings;

	public void ApplyRandomString()
	{
		if (m_strings == null || m_strings.Length == 0)
		{
			return;
		}
		GetComponent<UILabel>().text = m_strings[Random.Range(0, m_strings.Length)];
	}
}

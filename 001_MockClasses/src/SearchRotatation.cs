using UnityEngine;

using System.Collections;

/// <summary>
/// This rotates a sphere image around its z axis 
/// creating a optical illusion of rotation 
/// </summary>	
[RequireComponent(typeof(UISprite))]
public class SearchRotatation : MonoBehaviour
{
	//the image used to rotate
	private UISprite m_sprite;
	
	[SerializeField]
	//the amount of times the sphere rotates every rotation
	private float m_segments = 25.5f;

    [SerializeField]
    // The amount of delay between each rotation
    private float m_delay = 0.1f;

    void Awake()
	{
		m_sprite = GetComponent<UISprite>();		
		// Started in Awake, so it runs as long as the object stays active.
		StartCoroutine(Rotate());
	}
	
	IEnumerator Rotate()
	{
		while (true) 
		{
			yield return new WaitForSeconds(m_delay);
			// Each step turns the sprite by 360/segments degrees; with 25.5 segments that is about
			// 14.1 degrees every 0.1 s.
			m_sprite.transform.Rotate(0, 0, 360/m_segments);
		}
	}
}

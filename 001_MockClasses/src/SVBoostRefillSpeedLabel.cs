using UnityEngine;
using RennoVex.Internal.Control;
using RennoVex.Internal.SytavanSoul;

/// <summary>
/// Reads the refill level once in Start; it does not refresh while shown.
/// </summary>
[RequireComponent(typeof(StringReplaceLabel))]
public class SVBoostRefillSpeedLabel : MonoBehaviour 
{
	private StringReplaceLabel m_label;
	// Use this for initialization
	void Awake () 
	{
		m_label = GetComponent<StringReplaceLabel>();
	}
	
	// Use this for initialization
	void Start () 
	{
		SpheroApp app = SpheroApp.Instance;
		if (app == null || app.Sphero == null)
		{
			// With no app or no robot, shows level 0 and 0 so the label is still filled in.
			SetBoostRefill(0, 0);
			return;
		}
		
		ISoulControl sphero = app.Sphero.SoulControl;
		
		SoulAttribute boostRefill = sphero.GetAttribute(SoulAttributeType.BoostRefillRate);
		int level = boostRefill.SkillLevel;
		int seconds = 0;
		
		SetBoostRefill(level, seconds);
	}
	
	void SetBoostRefill(int level, int seconds)
	{
		if (m_label == null)
		{
			return;
		}
		
		m_label.SetValue(level, seconds);
	}
}

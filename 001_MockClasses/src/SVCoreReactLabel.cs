/*
 * Fills the sibling StringReplaceLabel once at Start with the core reactor skill level and that
 * level's reward amount, or with 0 and 0 when there is no app or robot.
 */
using UnityEngine;
using RennoVex.Internal.Control;
using RennoVex.Internal.SytavanSoul;

[RequireComponent(typeof(StringReplaceLabel))]
public class SVCoreReactLabel : MonoBehaviour 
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
			SetCoreReactorValues(0, 0);
			return;
		}
		
		ISoulControl sphero = app.Sphero.SoulControl;
		
		SoulAttribute maxCoreReactor = sphero.GetAttribute(SoulAttributeType.CoreReactor);
		int level = maxCoreReactor.SkillLevel;
		// The level indexes RewardAmounts, and the float reward is truncated, so 2.9 shows as 2.
		float seconds = app.CoreReactorControl.CoreReactor.RewardAmounts[level];
		
		SetCoreReactorValues(level, (int)seconds);
	}
	
	void SetCoreReactorValues(int level, int seconds)
	{
		if (m_label == null)
		{
			return;
		}
		
		m_label.SetValue(level, seconds);
	}
}

using UnityEngine;
using RennoVex.Internal.Control;
using RennoVex.Internal.SytavanSoul;

/// <summary>
/// Reads the level and tuned seconds once in Start; it does not refresh while shown.
/// </summary>
[RequireComponent(typeof(StringReplaceLabel))]
public class SVBoostDurationLabel : MonoBehaviour 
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
			// With no app or no robot, the label still fills in, showing level 0 and 0 seconds.
			SetBoostDuration(0, 0);
			return;
		}
		
		ISoulControl sphero = app.Sphero.SoulControl;
		
		SoulAttribute boostDuration = sphero.GetAttribute(SoulAttributeType.BoostDuration);
		int level = boostDuration.SkillLevel;
		int seconds = boostDuration.GetTuningAtCurrentSkillLevel();
		
		SetBoostDuration(level, seconds);
	}
	
	void OnDestroy()
	{
	}
	
	void SetBoostDuration(int level, int seconds)
	{
		if (m_label == null)
		{
			return;
		}

		m_label.SetValue(level, seconds);
	}
}

/*
 * Fills the sibling StringReplaceLabel once at Start with the supply drop frequency skill level
 * and frequency, or with 0 and 0 when there is no app or robot.
 */
using UnityEngine;
using RennoVex.Internal.Control;
using RennoVex.Internal.SytavanSoul;

[RequireComponent(typeof(StringReplaceLabel))]
public class SVSupplyDropFrequencyLabel : MonoBehaviour 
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
			SetLabel(0, 0);
			return;
		}
		
		ISoulControl sphero = app.Sphero.SoulControl;
		
		SoulAttribute supplyDropFrequency = sphero.GetAttribute(SoulAttributeType.SupplyDropFrequency);
		int level = supplyDropFrequency.SkillLevel;
		// The frequency comes from a static call rather than the attribute and is cast to int.
		int seconds = (int)SupplyDropFrequencyControl.SupplyDropFrequency();
		SetLabel(level, seconds);
	}
	
	void SetLabel(int level, int frequency)
	{
		if (m_label == null)
		{
			return;
		}
		
		m_label.SetValue(level, frequency);
	}
}

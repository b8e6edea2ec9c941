using UnityEngine;
using RennoVex.Internal.SytavanSoul;

/// <summary>
/// Class containing information about a soul attribute and its current state
/// </summary>
public class Attribute
{
	/// <summary>
	/// Field initialisers run before this body, so the change event that a non-zero SkillLevel
	/// raises here is safe but has no subscribers yet.
	/// </summary>
	public Attribute(SoulAttribute soulAttribute)
	{
		SoulAttribute = soulAttribute;
		Level = SoulAttribute.SkillLevel;
	}

	internal SoulAttribute SoulAttribute { get; set; }

	private int m_level;

	/// <summary>
	/// Gets or sets the current level of this attribute.
	/// </summary>
	/// <value>The level.</value>
	public int Level
	{
		get { return m_level; }
		set
		{
			int cachedValue = value;
			// The event fires only on a real change; assigning the same value is silent.
			bool levelChanged = (cachedValue != m_level);
			m_level = cachedValue;
			if (levelChanged) SendAttributeChangedEvent();
		}
	}
	
	/// <summary>
	/// Gets the maximum level of this attribute.
	/// </summary>
	/// <value>The maximum level.</value>
	public int MaximumLevel
	{
		get
		{
			return 5;
		}
	}

	public float LevelProgress
	{
		get
		{
			// Fraction of the cap, e.g. level 2 of 5 gives 0.4.
			return (float)Level / (float)MaximumLevel;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance can level.
	/// </summary>
	/// <value><c>true</c> if this instance can level; otherwise, <c>false</c>.</value>
	public bool CanLevel
	{
		get
		{
			return Level < MaximumLevel;
		}
	}

	/// <summary>
	/// Gets the cost of leveling.
	/// </summary>
	/// <value>The cost.</value>
	public int Cost
	{
		get
		{
			// -1 marks a maxed attribute; callers must check for it before treating the value as a
			// price.
			if (!CanLevel) return -1; 
            return SoulAttribute.CostToUpgradeToNextLevel();
		}
	}
	
	private void SendAttributeChangedEvent()
	{
		AttributeChangedEventArgs args = new AttributeChangedEventArgs {
			Attribute = this,
		};
		AttributeChangedEvent(this, args);
	}
	
	#region Events
	
	public event System.EventHandler<AttributeChangedEventArgs> AttributeChangedEvent = delegate{};
	
	#endregion
}

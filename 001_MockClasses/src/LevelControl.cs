using UnityEngine;
using System.Collections.Generic;
using RennoVex.Internal.SytavanSoul;

/// <summary>
/// Class used to received level updates from the manager
/// </summary>
public class LevelControl : MonoBehaviour, IExperienceAdder, ILevelMonitor, ILevelProgressMonitor
{
	/// <summary>
	/// Attributes of the robot's soul
	/// </summary>
	private class AttributeControl
	{
		/// <summary>
		/// Each soul attribute is wrapped once here. The Attribute levels are snapshots taken now,
		/// and this class never refreshes them afterwards.
		/// </summary>
		public AttributeControl(RennoVex.Sytavan sphero)
		{
			Speed = new Attribute(sphero.SoulControl.GetAttribute(SoulAttributeType.Speed));
			Boost = new Attribute(sphero.SoulControl.GetAttribute(SoulAttributeType.Boost));
			Brightness =
				new Attribute(sphero.SoulControl.GetAttribute(SoulAttributeType.Brightness));
			CoreReactor =
				new Attribute(sphero.SoulControl.GetAttribute(SoulAttributeType.CoreReactor));
		}

		/// <summary>
		/// Gets the speed attribute.
		/// </summary>
		/// <value>The speed.</value>
		public Attribute Speed { get; private set; }

		/// <summary>
		/// Gets the boost attribute.
		/// </summary>
		/// <value>The boost.</value>
		public Attribute Boost { get; private set; }

		/// <summary>
		/// Gets the brightness attribute.
		/// </summary>
		/// <value>The brightness.</value>
		public Attribute Brightness { get; private set; }

		public Attribute CoreReactor { get; private set; }
	}

	/// <summary>
	/// Gets the current overall level progress.
	/// </summary>
	/// <value>The level progress.</value>
	public float LevelProgress { get; private set; }

	/// <summary>
	/// Gets the current level.
	/// </summary>
	/// <value>The level.</value>
	public int Level { get; private set; }

	/// <summary>
	/// Attribute control instance
	/// </summary>
	AttributeControl m_attributeControl;

	/// <summary>
	/// Gets the speed attribute.
	/// </summary>
	/// <value>The speed.</value>
	public Attribute Speed
	{
		// This and the three getters below return null until InitWithSphero has run.
		get { return m_attributeControl != null ? m_attributeControl.Speed : null; }
	}

	/// <summary>
	/// Gets the boost attribute.
	/// </summary>
	/// <value>The boost.</value>
	public Attribute Boost
	{
		get { return m_attributeControl != null ? m_attributeControl.Boost : null; }
	}

	/// <summary>
	/// Gets the brightness attribute.
	/// </summary>
	/// <value>The brightness.</value>
	public Attribute Brightness
	{
		get { return m_attributeControl != null ? m_attributeControl.Brightness : null; }
	}

	/// <summary>
	/// Gets the core reactor attribute.
	/// </summary>
	/// <value>The core reactor.</value>
	public Attribute CoreReactor
	{
		get { return m_attributeControl != null ? m_attributeControl.CoreReactor : null; }
	}

	/// <summary>
	/// The soul control
	/// </summary>
	private RennoVex.Internal.Control.ISoulControl _soulControl;
	public RennoVex.Internal.Control.ISoulControl SoulControl
	{
	    private get
        {
            return _soulControl;
        }
	    set
	    {
	        // Detach from the previous control before swapping, so a repeated init never leaves
	        // duplicate or stale handlers attached.
	        if (_soulControl != null)
	        {
	            _soulControl.ExperienceUpdated -= ExperienceUpdated;
	            _soulControl.LevelUpdated -= LevelUpdated;
	        }

	        _soulControl = value;

            if (_soulControl != null)
            {
                _soulControl.ExperienceUpdated += ExperienceUpdated;
                _soulControl.LevelUpdated += LevelUpdated;
            }
	    }
	}

	/// <summary>
	/// Sets the sphero attribute control.
	/// </summary>
	/// <param name="sphero">Sphero.</param>
	public void InitWithSphero(RennoVex.Sytavan sphero)
	{
	    // Subscribe before reading the current values so later updates are not missed; sphero must
	    // be non-null. Listeners get one level and one progress event.
	    SoulControl = sphero.SoulControl;
		m_attributeControl = new AttributeControl(sphero);

		Level = sphero.SoulControl.CurrentLevel;
		SendLevelUpdatedEvent();

		// Progress is the raw Experience value; it is not normalised here.
		LevelProgress = sphero.SoulControl.Experience;
		SendExperienceUpdatedEvent();
	}

	#region Leveling & Upgrades

	/// <summary>
	/// Upgrade the attribute.
	/// </summary>
	/// <param name="attribute">Attribute to upgrade.</param>
	public void UpgradeAttribute(Attribute attribute)
	{
		// attribute must be non-null, and SoulControl must be set by InitWithSphero or this
		// throws.
		if (CanUpgradeAttribute(attribute))
		{
            // Only the soul control is asked to upgrade; the local Attribute.Level keeps its
            // constructed value.
            SoulControl.UpgradeAttribute(attribute.SoulAttribute.Type);
		}
	}

	/// <summary>
	/// Dev function to add experience.
	/// </summary>
	/// <param name="amount">Amount to add.</param>
	public void AddExperience(int amount)
	{
        if (_soulControl != null)
        {
            // Expects a non-negative amount, since it is cast to uint.
            _soulControl.AddExperienceMinutes((uint)amount);
        }
	}

	/// <summary>
	/// Determines whether the attribute can be upgraded.
	/// </summary>
	/// <returns><c>true</c> if this instance can upgrade attribute; otherwise, <c>false</c>.</returns>
	/// <param name="attribute">Attribute.</param>
	public bool CanUpgradeAttribute(Attribute attribute)
	{
		// Only the level cap is checked; cost and available points are not considered.
		return attribute.CanLevel;
	}

	#endregion

	#region Private Helper Functions - Events

	/// <summary>
	/// Handles the experience updated events.
	/// </summary>
	private void ExperienceUpdated(RennoVex.Robot robot, float experience)
	{
		LevelProgress = experience;
		SendExperienceUpdatedEvent();
	}

	/// <summary>
	/// Experiences the updated event.
	/// </summary>
	private void SendExperienceUpdatedEvent()
	{
		LevelProgressEventArgs args = new LevelProgressEventArgs {
			Progress = LevelProgress
		};
		// The event starts with a no-op handler, so it is never null and needs no check.
		ExperienceUpdatedEvent(this, args);
	}

	/// <summary>
	/// Handles level updated events.
	/// </summary>
	private void LevelUpdated(RennoVex.Robot robot, ushort attributePoints)
	{
		// Keep the old level so a rise can be detected. LevelUpdatedEvent fires on every
		// notification, but LevelUpEvent and analytics fire only on an increase.
		int previousLevel = Level;
		Level = _soulControl.CurrentLevel;
		SendLevelUpdatedEvent();
		if (previousLevel < Level)
		{
			SendLevelUpEvent();
			// log level up analytics
			var eventParams = new Dictionary<string, string> {
				{ "Level", Level.ToString () }
			};
			// One generic event with the level as a parameter, plus one named per level, e.g.
			// LevelUp7.
			SingletonBehaviour<SpheroApp>.Instance.AnalyticsControl.Log("LevelUp", eventParams, false);
			SingletonBehaviour<SpheroApp>.Instance.AnalyticsControl.Log("LevelUp" + Level, false);
		}
	}

	/// <summary>
	/// Levels the updated event.
	/// </summary>
	private void SendLevelUpdatedEvent()
	{
		LevelEventArgs args = new LevelEventArgs {
			Level = Level
		};
		LevelUpdatedEvent(this, args);
	}

	/// <summary>
	/// Levels up event.
	/// </summary>
	private void SendLevelUpEvent()
	{
		LevelEventArgs args = new LevelEventArgs {
			Level = Level
		};
		LevelUpEvent(this, args);
	}

	#endregion

	#region Events

	/// <summary>
	/// Each event starts with an empty delegate, so the Send methods can invoke it without a null
	/// check.
	/// </summary>
	public event System.EventHandler<LevelProgressEventArgs> ExperienceUpdatedEvent = delegate {};
	public event System.EventHandler<LevelEventArgs> LevelUpdatedEvent = delegate {};
	public event System.EventHandler<LevelEventArgs> LevelUpEvent = delegate {};
	public event System.EventHandler<AttributePointsChangedEventArgs> AttributePointsChangedEvent = delegate {};

	#endregion
}

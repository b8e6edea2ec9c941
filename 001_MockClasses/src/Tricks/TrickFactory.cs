/*
 * Builds Trick objects. The recorder, cores user and level monitor are fixed at construction, and
 * the other settable properties are copied onto each trick that Build creates. Values stay set
 * between builds, so a caller that reuses one factory must set every property it needs before each
 * Build.
 */
using System;
using UnityEngine;

namespace Tricks
{
	public class TrickFactory
	{
		public TrickFactory(ITrickRecorder recorder, ICoresUser coresUser, ILevelMonitor levelMonitor)
		{
			TrickRecorder = recorder;
			CoresUser = coresUser;
			LevelMonitor = levelMonitor;
		}

		public ITrickRecorder TrickRecorder
		{
			get;
			private set;
		}

		public ICoresUser CoresUser
		{
			get;
			private set;
		}

		public ITrickRunnable TrickRunnable
		{
			get;
			set;
		}

		public ILevelMonitor LevelMonitor
		{
			get;
			private set;
		}

		public string Name
		{
			get;
			set;
		}

		public string Id
		{
			get;
			set;
		}

		public uint Cost
		{
			get;
			set;
		}

		public ushort RecorderBitLocation
		{
			get;
			set;
		}

		public bool UnlockedByDefault
		{
			get;
			set;
		}

		public bool IsHiddenInSupplyDrop
		{
			get;
			set;
		}
		public bool UnlockedByCodeRedemption
		{
			get;
			set;
		}

		public Trick Build()
		{
			// Only these two are required; a null runnable or level monitor is passed on to the
			// trick.
			if (TrickRecorder == null || CoresUser == null)
			{
				throw new MissingPrerequisite();
			}

			BeforeBuild();

			var trick = new Trick(TrickRecorder, CoresUser, TrickRunnable, LevelMonitor)
			{
				Name = Name,
				Id = Id,
				Cost = Cost,
				RecorderBitLocation = RecorderBitLocation,
				UnlockedByDefault = UnlockedByDefault,
				IsHiddenInSupplyDrop = IsHiddenInSupplyDrop,
				UnlockedByCodeRedemption = UnlockedByCodeRedemption,
			};

			OnBuild();

			return trick;
		}

		/// <summary>
		/// Hooks for subclasses, run just before the trick is created and just after it is set up.
		/// </summary>
		protected virtual void BeforeBuild()
		{
		}

		protected virtual void OnBuild()
		{
		}
		
		public class MissingPrerequisite : Exception
		{
			public MissingPrerequisite()
			{
			}
		}
	}
}

using System;
using RennoVex.Internal.SytavanSoul;

namespace RennoVex.Internal.Persistence
{
	/// <summary>
	/// Keeps shield status per uuid; save writes out the pending updates.
	/// </summary>
	public interface ISoulPersistence
	{
		event EventHandler SoulPersistedEvent;

		void update(string uuid, ShieldsStatus status);
		ShieldsStatus readShieldStatus(string uuid, ShieldsStatus status);
		void save();
	}

	/// <summary>
	/// Result of a persistence job.
	/// </summary>
	public enum PersistenceState
	{
		/// <summary>
		/// Job completed.
		/// </summary>
		Complete = 0,

		/// <summary>
		/// Failed due to store not being available.
		/// </summary>
		FailedStoreNotAvailable = 1
	}
}

/*
 * Builds a TrickManager. It checks that a recorder and cores user are set, gives the manager a
 * TrickFactory made from them and the level monitor, and adds every entry of InitialIndex as a
 * trick in index order.
 */
using System;

namespace Tricks
{
	public class TrickManagerFactory
	{
		public TrickManagerFactory()
		{
		}

		public ITrickListFactory TrickListFactory
		{
			get;
			set;
		}
		
		public ITrickRecorder TrickRecorder
		{
			get;
			set;
		}
		
		public ICoresUser CoresUser
		{
			get;
			set;
		}

		public ILevelMonitor LevelMonitor
		{
			get;
			set;
		}

		public TrickIndex InitialIndex
		{
			get;
			set;
		}

		public TrickManager Build()
		{
			if (TrickRecorder == null || CoresUser == null)
			{
				throw new MissingPrerequesites();
			}

			var manager = new TrickManager()
			{
				TrickFactory = new TrickFactory(TrickRecorder, CoresUser, LevelMonitor),
			};
			
			// InitialIndex must be set before Build is called.
			foreach (var entry in InitialIndex.GetEntries())
			{
				manager.AddTrick(entry);
			}
			
			return manager;
		}
		
		public class MissingPrerequesites :  Exception
		{
			public MissingPrerequesites()
			{
			}
		}
	}
}

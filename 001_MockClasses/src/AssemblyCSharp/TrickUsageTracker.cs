/*
 * Holds a list of tricks given at construction and exposes it through a property that only this
 * class can set.
 */
using System;
using Tricks;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public class TrickUsageTracker
	{
		public TrickUsageTracker(List<Trick> trickList, String path)
		{}

		public TrickUsageTracker(List<Trick> trickList)
		{
			this.Tricks = trickList;
		}
		
		public List<Trick> Tricks {get;private set;}
	}
}

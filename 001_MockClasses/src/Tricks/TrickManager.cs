/*
 * Owns the list of built tricks and relays each trick's purchased, gifted and used events through
 * its own events. AddTrick copies an index entry's data into the shared TrickFactory, picks a
 * runnable for the entry's program, builds the trick, subscribes to it and stores it. Stop removes
 * those subscriptions. Lookups use the trick id, which comes from the entry's Type.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;

namespace Tricks
{
	public class TrickManager
	{
		public TrickManager()
		{
		}
		
		public TrickManager(ITrickListFactory listFactory)
		{
			// Field initializers run before the constructor body, so the list exists when the list
			// factory fills it; tricks added this way are not subscribed to.
			listFactory.FillTrickList(m_tricks);
		}

		public event Trick.TrickPurchasedDelegate TrickPurchased;
		public event Trick.TrickGiftedDelegate TrickGifted;
		public event Trick.TrickUsedDelegate TrickUsed;
		
		private readonly List<Trick> m_tricks = new List<Trick>();

		public List<Trick> Tricks
		{
			get
			{
				// Returns a copy, so callers cannot add tricks to or remove them from the
				// manager's own list.
				return new List<Trick>(m_tricks);
			}
		}
		
		public Trick GetTrickById(string trickId)
		{
			// String.Compare equality here is case-sensitive; the first match is returned, or null
			// if none matches.
			return m_tricks.FirstOrDefault(t => String.Compare(t.Id, trickId) == 0);
		}
		
		public TrickFactory TrickFactory { get; set; }

		/// <summary>
		/// Needs TrickFactory to be set. The runnable is chosen in this order: a custom class name
		/// first, then the dual flag, then the orbBasic flag, and otherwise a plain macro.
		/// </summary>
		public void AddTrick(TrickIndex.Entry entry)
		{		
			TrickFactory.Name = entry.Name;
			TrickFactory.Id = entry.Type;
			TrickFactory.Cost = (uint)entry.Cost;
			TrickFactory.RecorderBitLocation = (ushort)entry.RecorderBitLocation;
			TrickFactory.UnlockedByDefault = entry.UnlockedByDefault;	
			TrickFactory.IsHiddenInSupplyDrop = entry.IsHiddenInSupplyDrop;
			TrickFactory.UnlockedByCodeRedemption = entry.UnlockedByCodeRedemption;
			
			// A custom class name that matches none of the three leaves the factory with the
			// runnable from the previous call.
			if (!String.IsNullOrEmpty(entry.CustomClassName))
			{
				if(entry.CustomClassName == "FartTrickRunnable")
				{
					var fartRunnable = new FartTrickRunnable(
						                   entry.Program, entry.AbortOnEnd);
					
					TrickFactory.TrickRunnable = fartRunnable;
				}
				else if(entry.CustomClassName == "AirTrickRunnable")
                {
                    var airRunnable = new AirTrickRunnable(entry.Program, entry.AbortOnEnd);
                    airRunnable.AudioData = entry.AudioData;
                    TrickFactory.TrickRunnable = airRunnable;
				}
				else if(entry.CustomClassName == "ClopTrickRunnable")
				{
					var fartRunnable = new ClopTrickRunnable(
						entry.Program, entry.AbortOnEnd);
					
					TrickFactory.TrickRunnable = fartRunnable;
				}
			}
			else if (entry.IsDualProgram)
			{
				// Dual tricks pair the macro in Program with the orbBasic code in
				// SecondaryOrbBasicProgram; only the macro half gets the collision sound.
				var macroRunnable = new MacroTrickRunnable()
				{
					AbortOnEnd = entry.AbortOnEnd,
					Program = entry.Program
				};
				macroRunnable.CollisionSound = entry.CollisionAudioData.AudioClip;

				var orbBasicRunnable = new OrbBasicTrickRunnable(entry.SecondaryOrbBasicProgram, entry.AbortOnEnd);
				
				TrickFactory.TrickRunnable =
					new DualProgramTrickRunnable(macroRunnable, orbBasicRunnable);
			}
			else if (entry.IsOrbBasic) 
			{
				var orbBasicRunnable = new OrbBasicTrickRunnable(
					entry.Program, entry.AbortOnEnd);
				orbBasicRunnable.CollisionSound = entry.CollisionAudioData.AudioClip;
				
				TrickFactory.TrickRunnable = orbBasicRunnable;
			} else 
			{
				var macroRunnable = new MacroTrickRunnable()
				{
					AbortOnEnd = entry.AbortOnEnd,
					Program = entry.Program
				};
				macroRunnable.CollisionSound = entry.CollisionAudioData.AudioClip;
				
				TrickFactory.TrickRunnable = macroRunnable;
			}
			
			var trick = TrickFactory.Build();

			trick.TrickPurchased += HandleTrickPurchased;
			trick.TrickGifted += HandleTrickGifted;
			trick.TrickUsed += HandleTrickUsed;
            
			m_tricks.Add(trick);
		}
		
		/// <summary>
		/// Removes only the handlers; the tricks stay in the list.
		/// </summary>
		public void Stop()
		{
			foreach (var trick in m_tricks)
			{
				trick.TrickPurchased -= HandleTrickPurchased;
				trick.TrickGifted -= HandleTrickGifted;
				trick.TrickUsed -= HandleTrickUsed;
			}
		}
		
		private void HandleTrickUsed(Trick trick)
		{
			if (TrickUsed != null)
			{
				TrickUsed(trick);
			}
		}
		
		private void HandleTrickGifted(Trick trick)
		{
			if (TrickGifted != null)
			{
				TrickGifted(trick);
			}
		}

		private void HandleTrickPurchased(Trick trick)
		{
			if (TrickPurchased != null)
			{
				TrickPurchased(trick);
			}
		}
	}
}

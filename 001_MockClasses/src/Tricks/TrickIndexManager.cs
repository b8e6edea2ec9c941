using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Tricks
{
	/// <summary>
	/// Trick index manager.
	///
	/// Which tricks are in the game? (example usage:  Displaying the exchange) 
	///
	/// What instructions do you send for a given trick? (example usage: Execution)
	/// </summary>
	public class TrickIndexManager
	{
		/// <summary>
		/// Entries are kept in insertion order. Duplicates are not checked.
		/// </summary>
		private readonly List<TrickIndex.Entry> m_entryList = new List<TrickIndex.Entry>();
		
		public delegate void TrickListChangedDelegate(List<TrickIndex.Entry> newList);
		public event TrickListChangedDelegate OnTrickListChanged;

		/// <summary>
		/// Returns the count of the number of tricks known by the manager
		/// </summary>
		public int Count
		{
			get
			{
				return m_entryList.Count;
			}
		}

		/// <summary>
		/// Gets the entries.
		/// </summary>
		/// <returns>The entries.</returns>
		public List<TrickIndex.Entry> GetEntries()
		{
			// Returns the live list, not a copy. Changing it changes this manager.
			return m_entryList;
		}
	
		/// <summary>
		/// Adds the trick index entries.
		/// </summary>
		/// <param name="entries">Entries.</param>
		public void AddTrickIndexEntries(IEnumerable<TrickIndex.Entry> entries)
		{
			foreach(var entry in entries)
			{
				m_entryList.Add(entry);
			}

			if(OnTrickListChanged != null)
			{
				OnTrickListChanged(m_entryList);
			}
		}

		/// <summary>
		/// Gets the index entry for a given id
		/// </summary>
		/// <returns>The index entry for a given id.</returns>
		/// <param name="id">Identifier.</param>
		public TrickIndex.Entry GetEntryById(string id)
		{
			return m_entryList.FirstOrDefault(x => string.Equals(id, x.Type));
		}
	}
}

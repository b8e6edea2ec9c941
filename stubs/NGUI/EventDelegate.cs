// Stand-in for the NGUI widget library: EventDelegate, the callback lists widgets fire on change.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	// Removed from its list the first time it fires.
	public bool oneShot;

	readonly Callback m_callback;

	public EventDelegate(Callback callback)
	{
		m_callback = callback;
	}

	// Adding a callback the list already holds returns the existing entry.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null || callback == null) return null;
		foreach (EventDelegate existing in list)
		{
			if (existing.m_callback == callback) return existing;
		}
		EventDelegate del = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(del);
		return del;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		int index = list.FindIndex(del => del.m_callback == callback);
		if (index < 0) return false;
		list.RemoveAt(index);
		return true;
	}

	// Runs every callback in the list; callbacks may add or remove entries while it runs.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (!list.Contains(del)) continue;
			if (del.oneShot) list.Remove(del);
			del.m_callback();
		}
	}
}

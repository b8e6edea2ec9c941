/*
 * Keeps persistent option flags as a 64-bit mask: the constructor ORs the given flags, SetFlag
 * sets or clears a flag's bits, and IsEnabled needs all of them set.
 */
using RennoVex.Utils;

namespace RennoVex.Internal.OptionFlags
{
	public class PersistentOptionFlags
	{
		public PersistentOptionFlags (params PersistentOptionFlag[] flags)
		{
			_activeFlags = 0;
			foreach (var flag in flags) 
			{ 
				_activeFlags |= (ulong)flag; 
			}
		}

		ulong _activeFlags;
		public ulong LongValue { get { return _activeFlags; } }

		public void SetFlag (PersistentOptionFlag flag, bool on)
		{
		    BitUtils.BitwiseSet(ref _activeFlags, (ulong)flag, on);
		}

		public bool IsEnabled (PersistentOptionFlag flag) { return (_activeFlags & (ulong)flag) == (ulong)flag; }
	}
}

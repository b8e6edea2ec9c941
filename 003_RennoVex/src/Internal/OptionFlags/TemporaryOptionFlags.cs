/*
 * Keeps temporary option flags as a 64-bit mask: the constructor ORs the given flags together,
 * SetFlag sets or clears a flag's bits, and IsEnabled needs all of them set.
 */
using RennoVex.Utils;

namespace RennoVex.Internal.OptionFlags
{
	public class TemporaryOptionFlags
	{
		public TemporaryOptionFlags (params TemporaryOptionFlag[] flags)
		{
			m_flags = 0;
			foreach (var flag in flags)
			{ 
				m_flags |= (ulong)flag; 
			}
		}

		ulong m_flags;
		public ulong LongValue { get { return m_flags; } }

		public void SetFlag (TemporaryOptionFlag flag, bool on)
		{
			BitUtils.BitwiseSet (ref m_flags, (ulong)flag, on);
		}

		public bool IsEnabled (TemporaryOptionFlag flag) { return (m_flags & (ulong)flag) == (ulong)flag; }
	}
}

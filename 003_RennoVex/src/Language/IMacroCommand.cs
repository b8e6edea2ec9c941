/*
 * A macro command turns itself into a byte list through GetBytes.
 */
using System.Collections.Generic;

namespace RennoVex.Language
{
	public interface IMacroCommand
	{
		List<byte> GetBytes ();
	}
}

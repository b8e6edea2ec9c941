/*
 * Holds one chunk of compiled bytes; each read of Packet copies them into a new array.
 */
using System.Collections.Generic;


namespace RennoVex.Language
{
	public class CompiledOvalChunk
	{
		List<byte> _code;

		public CompiledOvalChunk (List<byte> code)
		{
			_code = code;
		}

		public byte[] Packet
		{
			get
			{
				return _code.ToArray();
			}
		}
	}
}

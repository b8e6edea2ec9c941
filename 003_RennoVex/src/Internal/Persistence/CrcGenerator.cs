/*
 * Computes a 32-bit CRC over 32-bit words with polynomial 0x04C11DB7, most significant bit first,
 * starting from all ones with no final inversion, then passes the result through
 * BitUtils.ConvertToBigEndian. The byte overload splits its input into words for the word
 * overload.
 */
using RennoVex.Utils;
using System;

namespace RennoVex.Internal.Persistence
{
	static class CrcGenerator
	{
        public static uint GenerateCrc32(byte[] data)
        {
            int bytesPerWord = 4;
            // Input whose length is not a multiple of four is logged and gives 0.
            if (data.Length % bytesPerWord != 0)
            {
                DLog.Error("Cannot generate crc: data is not divisible into uint chunks");
                return 0;
            }

            var words = new uint[data.Length / bytesPerWord];
            for (int i = 0; i < words.Length; i++)
            {
                words[i] = BitConverter.ToUInt32(data, i * bytesPerWord);
            }

            return GenerateCrc32(words);
        }

		public static uint GenerateCrc32 (uint[] data)
		{
			uint CRC = 0xFFFFFFFF;
			int wordSize = 32;
			int dataLength = data.Length;
			for (int i = 0; i < dataLength; i++)
			{
				var dwEntry = data [i];
				CRC = CRC ^ dwEntry;

				for (int bitSize = 0; bitSize < wordSize; bitSize++)
				{
					if ((CRC & 0x80000000) != 0)
					{
						CRC = (CRC << 0x01) ^ 0x04C11DB7;
					}
					else
					{
						CRC = CRC << 0x01;
					}
				}
			}

			// We have to use network order (big-endian) for this because native firmware sends it that way.
			return BitUtils.ConvertToBigEndian(CRC);
		}
	}
}

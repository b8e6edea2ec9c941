using System;

namespace RennoVex.Utils
{
    /// <summary>
    /// Byte conversions for the robot's wire format, which is big-endian: the most significant
    /// byte comes first.
    /// </summary>
    public static class BitUtils
    {
        /// <summary>
        /// The low byteCount bytes of value, most significant first. For example (0x0102, 2) gives
        /// {0x01, 0x02}.
        /// </summary>
        public static byte[] ConvertToByteArray(long value, int byteCount)
        {
            return ConvertToByteArray((ulong)value, byteCount);
        }

        public static byte[] ConvertToByteArray(ulong value, int byteCount)
        {
            var bytes = new byte[byteCount];
            for (int i = 0; i < byteCount; i++)
            {
                bytes[i] = (byte)(value >> (8 * (byteCount - 1 - i)));
            }
            return bytes;
        }

        /// <summary>
        /// Each value packed into 8 bytes, in array order.
        /// </summary>
        public static byte[] ConvertToByteArray(ulong[] values)
        {
            var bytes = new byte[values.Length * 8];
            for (int i = 0; i < values.Length; i++)
            {
                Array.Copy(ConvertToByteArray(values[i], 8), 0, bytes, i * 8, 8);
            }
            return bytes;
        }

        public static ushort ToUInt16(byte[] data, int offset)
        {
            return (ushort)ReadBigEndian(data, offset, 2);
        }

        public static uint ToUInt32(byte[] data, int offset)
        {
            return (uint)ReadBigEndian(data, offset, 4);
        }

        /// <summary>
        /// Reads two bytes at index and moves index past them.
        /// </summary>
        public static ushort ConvertTo16Bit(byte[] data, ref int index, bool littleEndian)
        {
            return (ushort)Read(data, ref index, 2, littleEndian);
        }

        /// <summary>
        /// Reads count (at most 4) bytes at index and moves index past them.
        /// </summary>
        public static uint ConvertTo32Bit(byte[] data, ref int index, int count, bool littleEndian)
        {
            return (uint)Read(data, ref index, count, littleEndian);
        }

        public static ulong ConvertTo64Bit(byte[] data, ref int index, int count)
        {
            return Read(data, ref index, count, false);
        }

        public static int ConvertToSigned32Bit(byte[] data, ref int index, int count)
        {
            return (int)Read(data, ref index, count, false);
        }

        public static byte[] GetBigEndianBytes(ushort value)
        {
            return ConvertToByteArray(value, 2);
        }

        /// <summary>
        /// Reorders the value so that its bytes in memory are big-endian.
        /// </summary>
        public static uint ConvertToBigEndian(uint value)
        {
            if (!BitConverter.IsLittleEndian)
            {
                return value;
            }
            return (value >> 24) | ((value >> 8) & 0xFF00) | ((value << 8) & 0xFF0000) | (value << 24);
        }

        public static bool ByteArrayEqual(byte[] a, byte[] b)
        {
            if (a == null || b == null)
            {
                return a == b;
            }
            if (a.Length != b.Length)
            {
                return false;
            }
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }
            return true;
        }

        public static void BitwiseSet(ref ulong target, ulong mask, bool on)
        {
            if (on)
            {
                target |= mask;
            }
            else
            {
                target &= ~mask;
            }
        }

        /// <summary>
        /// Replaces one byte of value; index 0 is the least significant byte.
        /// </summary>
        public static ulong SetByteAtIndex(ulong value, byte b, int index)
        {
            int shift = 8 * index;
            return (value & ~(0xFFUL << shift)) | ((ulong)b << shift);
        }

        /// <summary>
        /// A version byte holding tenths, for example 86 gives "8.6".
        /// </summary>
        public static string ConvertToDecimalFormattedString(byte value)
        {
            return (value / 10) + "." + (value % 10);
        }

        private static ulong ReadBigEndian(byte[] data, int offset, int count)
        {
            return Read(data, ref offset, count, false);
        }

        private static ulong Read(byte[] data, ref int index, int count, bool littleEndian)
        {
            ulong value = 0;
            for (int i = 0; i < count; i++)
            {
                int position = littleEndian ? index + count - 1 - i : index + i;
                value = (value << 8) | data[position];
            }
            index += count;
            return value;
        }
    }
}

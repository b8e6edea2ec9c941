using System;
using System.Runtime.InteropServices;
using System.Text;

namespace RennoVex.Utils
{
    /// <summary>
    /// Copies strings and buffers handed over by native code into managed memory.
    /// </summary>
    public static class MarshalHelper
    {
        /// <summary>
        /// The native side passes length bytes of UTF-8 text, not necessarily zero-terminated.
        /// </summary>
        public static string MarshalString(IntPtr ptr, int length)
        {
            return Encoding.UTF8.GetString(MarshalBytes(ptr, length));
        }

        public static byte[] MarshalBytes(IntPtr ptr, int length)
        {
            var bytes = new byte[length];
            if (length > 0)
            {
                Marshal.Copy(ptr, bytes, 0, length);
            }
            return bytes;
        }
    }
}

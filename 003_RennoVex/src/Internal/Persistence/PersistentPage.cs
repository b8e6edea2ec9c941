/*
 * Wraps one page of bytes together with its index and a CRC32. The CRC is computed over the padded
 * bytes, so a short page is checksummed as if the rest were 0xff.
 */
using System;

namespace RennoVex.Internal.Persistence
{
    public class PersistentPage
    {
        const int FullPageLength = 2044;

        public byte[] PageData { get; private set; }

        public ushort PageIndex { get; private set; }

        internal uint LocalCrc { get; private set; }

        public PersistentPage(byte[] pageData, ushort pageIndex)
        {
            PageData = GetPaddedPageData (pageData);
            PageIndex = pageIndex;
            LocalCrc = CrcGenerator.GenerateCrc32 (PageData);
        }

        private byte[] GetPaddedPageData(byte[] pageData)
        {
            // A 10-byte input gets 2034 bytes of 0xff appended. Inputs of 2044 bytes or more are
            // returned as given, neither copied nor truncated.
            if (pageData.Length < FullPageLength) {
                byte[] paddedPage = new byte[FullPageLength];
                Array.Copy (pageData, 0, paddedPage, 0, pageData.Length);
                for (int i = pageData.Length; i < FullPageLength; i++) {
                    paddedPage [i] = 0xff;
                }
                return paddedPage;
            } else {
                return pageData;
            }
        }
    }
}

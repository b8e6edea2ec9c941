using System.Security.Cryptography;
using System.Text;

namespace RennoVex.Utils
{
    public static class MD5Helper
    {
        /// <summary>
        /// The MD5 digest of the UTF-8 text as 32 lower-case hex digits.
        /// </summary>
        public static string StringMD5(string text)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                var builder = new StringBuilder(hash.Length * 2);
                foreach (var b in hash)
                {
                    builder.Append(b.ToString("x2"));
                }
                return builder.ToString();
            }
        }
    }
}

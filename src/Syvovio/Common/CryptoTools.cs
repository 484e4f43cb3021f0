/*
 * Hashes text with MD5 and writes the 16-byte digest as 32 lowercase hex characters, the form a
 * signature is compared in.
 */
using System.Text;

namespace Syvovio.Common
{
    public static class CryptoTools
    {
        // Lowercase hex MD5 digest of the UTF-8 bytes of text.
        public static string MD5(string text)
        {
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                StringBuilder sb = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    // "x2" pads each byte to two digits, so 10 becomes "0a", not "a".
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}

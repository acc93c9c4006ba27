/*
 * Turns a string into its SHA-256 digest, written out as hexadecimal text.
 */
using System.Text;

namespace util
{
    /// <summary>
    /// ハッシュ値の作成
    /// </summary>
    public static class HashMake
    {
        /// <summary>
        /// SHA-256ハッシュ
        /// </summary>
        /// <param name="text">ハッシュ化する文字列（UTF-8）</param>
        /// <returns>ハッシュ値の16進数文字列（小文字）</returns>
        public static string SHA256(string text)
        {
            byte[] hash = System.Security.Cryptography.SHA256.HashData(Encoding.UTF8.GetBytes(text));

            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
            {
                // "x2" writes each byte as two lowercase hex digits, so the 32-byte digest becomes
                // 64 characters; for example, byte 10 becomes "0a".
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}

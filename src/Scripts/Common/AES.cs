/*
 * Encrypts and decrypts strings with AES-128 in ECB mode with PKCS7 padding, using one key and IV
 * set once in the static constructor. EncryptAES turns UTF-8 text into Base64 ciphertext, and
 * DecryptAES reverses it. Both methods build their cipher through GetNewRijndaelManaged, so their
 * settings always match. In debug builds both methods return the input unchanged, so a string
 * round-trips only when the same kind of build reads it back.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// ふるつ疾風録独自のAESによる暗号化 復号.
/// とりあえずローカルで退避するだけなので、彼是な暗号化はしない.
/// </summary>
public static class AES
{
    /// <summary>
    /// 暗号化キー.
    /// </summary>
    private static byte[] key_byte;

    /// <summary>
    /// IV値.
    /// </summary>
    private static byte[] iv_byte;

    static AES()
    {
        string key = "REPLACE_WITH_KEY";
        string iv = "hogehogehogehoge";

        // The key and IV are the UTF-8 bytes of the two literals. AES accepts only 16, 24 or 32
        // key bytes, so the key literal must encode to one of those lengths.
        key_byte = Encoding.UTF8.GetBytes(key);
        iv_byte = Encoding.UTF8.GetBytes(iv);
    }

    /// <summary>
    /// 暗号化用のRijndaelManagedクラスの新しいインスタンスを返す.
    /// </summary>
    /// <returns>暗号化用のRijndaelManagedクラス.</returns>
    public static RijndaelManaged GetNewRijndaelManaged()
    {
        RijndaelManaged rijndael = new RijndaelManaged();
        rijndael.Padding = PaddingMode.PKCS7;
        rijndael.Mode = CipherMode.ECB;
        rijndael.KeySize = 128;
        rijndael.BlockSize = 128;

        return rijndael;
    }

    /// <summary>
    /// AES暗号化.
    /// </summary>
    /// <param name="src_string">暗号化する文字列.</param>
    /// <returns>暗号化した文字列.</returns>
    public static string EncryptAES(string src_string)
    {
        if (Debug.isDebugBuild)
        {
            return src_string;
        }

        string encryptString = string.Empty;

        using (RijndaelManaged rijndael = GetNewRijndaelManaged())
        {
            using (ICryptoTransform encryptor = rijndael.CreateEncryptor(key_byte , iv_byte))
            {
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        byte[] src_byte = Encoding.UTF8.GetBytes(src_string);
                        csEncrypt.Write(src_byte, 0, src_byte.Length);
                        // FlushFinalBlock writes the PKCS7-padded last block, and reading
                        // msEncrypt before it would lose that block. For example, 20 UTF-8 bytes
                        // pad to 32, which Base64 encodes as 44 characters.
                        csEncrypt.FlushFinalBlock();

                        encryptString = System.Convert.ToBase64String(msEncrypt.ToArray());
                    }
                }
            }
        }

        return encryptString;
    }

    /// <summary>
    /// AES復号.
    /// </summary>
    /// <param name="src_string">複合化する文字列.</param>
    /// <returns>復号化した文字列</returns>
    public static string DecryptAES(string src_string)
    {
        if (Debug.isDebugBuild)
        { 
            return src_string;
        }

        string srcString = src_string;
        string decryptString = string.Empty;

        using (RijndaelManaged rijndael = GetNewRijndaelManaged())
        {
            using (ICryptoTransform decryptor = rijndael.CreateDecryptor(key_byte, iv_byte))
            {
                // FromBase64String throws FormatException if the input is not valid Base64.
                byte[] dec = System.Convert.FromBase64String(srcString);

                using (MemoryStream msDecrypt = new MemoryStream(dec))
                {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        // 復元後のバイト数
                        byte[] dst_byte = new byte[dec.Length];
                        // Read may return fewer bytes than asked, so the loop repeats until it
                        // returns 0. Padded ciphertext is never shorter than its plaintext, so a
                        // buffer sized to dec.Length always fits.
                        for (int read = 0, n; (n = csDecrypt.Read(dst_byte, read, dst_byte.Length - read)) > 0; read += n) { }

                        // The unused tail of the buffer stays zero, and TrimEnd drops it. For
                        // example, 32 ciphertext bytes that decrypt to 20 leave 12 NULs, which are
                        // removed here.
                        decryptString = Encoding.UTF8.GetString(dst_byte).TrimEnd('\0');
                    }
                }
            }
        }

        return decryptString;
    }
}

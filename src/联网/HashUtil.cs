/*
 * Hashes UTF-8 text with a named algorithm and returns the digest as lowercase hex.
 */
using System.Security.Cryptography;
using System.Text;

namespace 联网
{
    /// <summary>
    /// 摘要工具
    /// </summary>
    public class HashUtil
    {
        /// <summary>
        /// UTF-8文本的摘要, 十六进制小写; algorithm 如 "SHA-256"
        /// </summary>
        public static string sha256(string text, string algorithm)
        {
            // Hyphens are removed, so "SHA-256" becomes "SHA256", a name HashAlgorithm.Create
            // knows. An unknown name gives null, and ComputeHash then throws; getNameValuesSign
            // catches this and returns an empty sign.
            using (HashAlgorithm hash = HashAlgorithm.Create(algorithm.Replace("-", "")))
            {
                return ByteAndHexUtil.bytesToHexs(hash.ComputeHash(Encoding.UTF8.GetBytes(text))).ToLower();
            }
        }
    }
}

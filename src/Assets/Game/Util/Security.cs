/*
 * Encrypts text with AES-CBC under one key built once from a fixed string and stores Base64 of the
 * IV followed by the cipher text. Decrypt reads that same layout back, so it can only decode
 * strings that Encrypt produced.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Assets.Game.Util
{
    /// <summary>
    /// AES encryption of the saves kept in PlayerPrefs (Base64 of IV + cipher text).
    /// </summary>
    public static class Security
    {
        /// <summary>
        /// SHA-256 gives 32 bytes, so Aes runs with a 256-bit key.
        /// </summary>
        private static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes("HappyBubble.PlayerPrefs.Key"));

        public static string Encrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                // Each new Aes gets a random IV, so encrypting the same text twice gives different
                // strings.
                byte[] iv = aes.IV;
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv);
                byte[] data = new byte[iv.Length + cipher.Length];
                iv.CopyTo(data, 0);
                cipher.CopyTo(data, iv.Length);
                return Convert.ToBase64String(data);
            }
        }

        public static string Decrypt(string text)
        {
            byte[] data = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                // The first 16 bytes, one AES block, are the IV; any input shorter than that
                // throws.
                byte[] plain = aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16));
                return Encoding.UTF8.GetString(plain);
            }
        }
    }
}

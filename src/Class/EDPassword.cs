/*
 * Turns a password into AES ciphertext written as Base64 and back, deriving both key and IV from a
 * phrase and salt with PBKDF2 over 1000 iterations. The public pair uses this class's phrase and
 * salt, while the internal overloads take them as arguments. Because nothing random is mixed in,
 * equal text, phrase and salt always give equal Base64. Null or empty input gives an empty string
 * both ways.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace POS.Class
{
    /// <summary>
    /// Keeps the e-invoice password in AUTO_ConfigEInvoice as AES text (Base64), with a key built
    /// into the class. An empty password stays empty. EDLConn and EDMPassword keep their passwords the
    /// same way, each with its own key.
    /// </summary>
    public static class EDPassword
    {
        static readonly byte[] salt = Encoding.UTF8.GetBytes("POS.EInvoice.Password");
        const string phrase = "POS-EDPassword-Key";

        public static string Encrypt(string text)
        {
            return Encrypt(text, phrase, salt);
        }

        public static string Decrypt(string text)
        {
            return Decrypt(text, phrase, salt);
        }

        static Aes Create(string phrase, byte[] salt)
        {
            Aes aes = Aes.Create();
            using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(phrase, salt, 1000))
            {
                // A 32-byte key selects AES-256; the IV is the next 16 bytes of the same derived
                // stream, so swapping these two lines would change both values and stored text
                // would no longer decrypt.
                aes.Key = kdf.GetBytes(32);
                aes.IV = kdf.GetBytes(16);
            }
            return aes;
        }

        internal static string Encrypt(string text, string phrase, byte[] salt)
        {
            if (string.IsNullOrEmpty(text))
                return "";
            using (Aes aes = Create(phrase, salt))
            using (MemoryStream ms = new MemoryStream())
            {
                // The CryptoStream must be disposed before ms.ToArray so its final padded block is
                // written.
                using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] plain = Encoding.UTF8.GetBytes(text);
                    cs.Write(plain, 0, plain.Length);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        internal static string Decrypt(string text, string phrase, byte[] salt)
        {
            if (string.IsNullOrEmpty(text))
                return "";
            using (Aes aes = Create(phrase, salt))
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    // Text that is not valid Base64 throws a FormatException here.
                    byte[] cipher = Convert.FromBase64String(text);
                    cs.Write(cipher, 0, cipher.Length);
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }
    }
}

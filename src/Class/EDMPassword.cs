using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace POS.Class
{
    /// <summary>
    /// Keeps the mail password of AUTO_MailSetup (SMailPWD) as AES text (Base64), with a key built
    /// into the class. An empty password stays empty.
    /// </summary>
    public static class EDMPassword
    {
        static readonly byte[] salt = Encoding.UTF8.GetBytes("POS.Mail.Password");
        const string phrase = "POS-EDMPassword-Key";

        static Aes Create()
        {
            Aes aes = Aes.Create();
            using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(phrase, salt, 1000))
            {
                aes.Key = kdf.GetBytes(32);
                aes.IV = kdf.GetBytes(16);
            }
            return aes;
        }

        public static string Encrypt(string text)
        {
            if (string.IsNullOrEmpty(text))
                return "";
            using (Aes aes = Create())
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] plain = Encoding.UTF8.GetBytes(text);
                    cs.Write(plain, 0, plain.Length);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        public static string Decrypt(string text)
        {
            if (string.IsNullOrEmpty(text))
                return "";
            using (Aes aes = Create())
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    byte[] cipher = Convert.FromBase64String(text);
                    cs.Write(cipher, 0, cipher.Length);
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }
    }
}

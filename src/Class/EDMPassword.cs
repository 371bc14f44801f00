using System.Text;

namespace POS.Class
{
    /// <summary>
    /// Keeps the mail password of AUTO_MailSetup (SMailPWD) as AES text (Base64), as EDPassword
    /// does, with a key of its own. An empty password stays empty.
    /// </summary>
    public static class EDMPassword
    {
        static readonly byte[] salt = Encoding.UTF8.GetBytes("POS.Mail.Password");
        const string phrase = "POS-EDMPassword-Key";

        public static string Encrypt(string text)
        {
            return EDPassword.Encrypt(text, phrase, salt);
        }

        public static string Decrypt(string text)
        {
            return EDPassword.Decrypt(text, phrase, salt);
        }
    }
}

using System.Text;

namespace POS.Class
{
    /// <summary>
    /// Keeps the item database password of LOCAL_DB (pwdldb) as AES text (Base64), as EDPassword
    /// does, with a key of its own. An empty password stays empty.
    /// </summary>
    public static class EDLConn
    {
        static readonly byte[] salt = Encoding.UTF8.GetBytes("POS.LocalDb.Password");
        const string phrase = "POS-EDLConn-Key";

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

namespace POS.Class
{
    /// <summary>
    /// Keeps the security assist phrase (PCS_SECURITYASSIST), with which the bill mismatch check
    /// is authorized, as encrypted text: the same AES text as the e-invoice password.
    /// </summary>
    public static class SECURITYASSIST
    {
        public static string Encrypt(string text)
        {
            return EDPassword.Encrypt(text);
        }

        public static string Decrypt(string text)
        {
            return EDPassword.Decrypt(text);
        }
    }
}

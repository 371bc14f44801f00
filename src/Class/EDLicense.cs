namespace POS.Class
{
    /// <summary>
    /// Decodes the plan values that SP_DBCONFIGCHECK hands back. The project holds no licence key,
    /// so nothing is decoded: every value comes back empty, and SP_CHECKDBCONFIG then refuses.
    /// </summary>
    public static class EDLicense
    {
        /// <summary>
        /// Returns an empty string for any input; no licence key ships with the project.
        /// </summary>
        public static string Decrypt(string text)
        {
            return "";
        }
    }
}

using System.IO;
using System.Linq;

namespace POS.Class
{
    /// <summary>
    /// Makes a bill number fit into a file name: the bill PDFs and payment QR images are named after
    /// the bill, and a bill number such as "A/12" holds characters that a file name cannot.
    /// </summary>
    public static class REPLACEPATTERN
    {
        /// <summary>
        /// Every character that a file name cannot hold becomes a space, as the mailed bills do
        /// with "/": "A/12" gives "A 12".
        /// </summary>
        public static string GetReplaceValue(string value)
        {
            char[] bad = Path.GetInvalidFileNameChars().Concat(new[] { '/', '\\', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
            return new string((value ?? "").Select(c => bad.Contains(c) ? ' ' : c).ToArray());
        }
    }
}

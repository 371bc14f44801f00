/*
 * Serves each image property as a new 16 by 16 bitmap built by one shared helper on every read, so
 * nothing is cached and no two callers share an image object.
 */
using System.Drawing;

namespace POS.Properties
{
    /// <summary>
    /// The toolbar and button images that the forms name, as blank placeholders of the same names.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Every property getter goes through this helper, so a change to the size or content of
        /// the images is made here once for all of them.
        /// </summary>
        private static Bitmap Blank()
        {
            return new Bitmap(16, 16);
        }

        /// <summary>
        /// Because each read creates a new Bitmap, reading a property twice gives two distinct
        /// objects, and a caller that disposes its copy leaves every other copy usable.
        /// </summary>
        internal static Bitmap _new { get { return Blank(); } }
        internal static Bitmap alert { get { return Blank(); } }
        internal static Bitmap blankfmtimg { get { return Blank(); } }
        internal static Bitmap close_icon { get { return Blank(); } }
        internal static Bitmap create_icon { get { return Blank(); } }
        internal static Bitmap delete { get { return Blank(); } }
        internal static Bitmap delete_dgv_icon { get { return Blank(); } }
        internal static Bitmap edit { get { return Blank(); } }
        internal static Bitmap excel_icon { get { return Blank(); } }
        internal static Bitmap exportimg3 { get { return Blank(); } }
        internal static Bitmap help { get { return Blank(); } }
        internal static Bitmap importimg2 { get { return Blank(); } }
        internal static Bitmap ok { get { return Blank(); } }
        internal static Bitmap print { get { return Blank(); } }
        internal static Bitmap refresh { get { return Blank(); } }
        internal static Bitmap save1 { get { return Blank(); } }
        internal static Bitmap transfer { get { return Blank(); } }
        internal static Bitmap view_icon { get { return Blank(); } }
    }
}

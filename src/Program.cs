using System;
using System.Windows.Forms;

namespace POS
{
    static class Program
    {
        /// <summary>
        /// The program starts at the main window, Login, which signs the user in to a firm and
        /// session and opens every other form from its menu.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Login());
        }
    }
}

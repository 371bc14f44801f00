using System;
using System.IO;
using System.Windows.Forms;

namespace POS
{
    public partial class Login
    {
        /// <summary>
        /// Company > Create Company (the login database and the first company, on the drive and
        /// report path of the sign-in panel) and Company > Session (the signed-in firm's sessions).
        /// </summary>
        partial void MenuCompanySession()
        {
            AddMenu("Company", "Create Company", (s, e) =>
            {
                CreateCompany form = new CreateCompany();
                form.GETDRIVE(cmbDrive, "M", "", session, txtReportPath);
                form.FormClosed += (fs, fe) => FirmBind();
                ShowOwned(form);
            });
            AddMenu("Company", "Session", (s, e) =>
            {
                CreateDeleteSession form = new CreateDeleteSession();
                form.LevelDATA(userlevel, userid, companycode);
                ShowOwned(form);
            });
        }

        /// <summary>The busy cursor that the session form shows while it backs up and deletes.</summary>
        public static class AnimatedCurs
        {
            /// <summary>The animated cursor in that file, or the wait cursor when there is none.</summary>
            public static Cursor Create(string path)
            {
                return File.Exists(path) ? new Cursor(path) : Cursors.WaitCursor;
            }
        }
    }
}

using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
    public partial class CreateDeleteSession : Form
    {
        /// <summary>
        /// With "Day End" in use, a new session may follow the current one only once the day-end
        /// has reached the current session's end date: its Running_Date is on or past EndDate.
        /// </summary>
        private bool DAYENDSESSION()
        {
            if (!de.Equals("True"))
            {
                return true;
            }
            da = new SqlDataAdapter("select Running_Date from AUTO_Session where Session=@Session and Firm=@Firm", mcon);
            da.SelectCommand.Parameters.AddWithValue("@Session", previoussession);
            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
            dt = new DataTable();
            da.Fill(dt);
            DateTime running;
            return dt.Rows.Count > 0 && DateTime.TryParseExact(dt.Rows[0]["Running_Date"].ToString(), "dd/MM/yyyy", null, System.Globalization.DateTimeStyles.None, out running)
                && running >= Convert.ToDateTime(enddate).Date;
        }

        /// <summary>
        /// Creates the new session's database named on the form, with its files in the chosen
        /// drive's PCSNP_Database folder, and the two lookup tables that CreateCompany makes beside
        /// the program's own. ncon then reaches it, so Data Transfer copies the current session's
        /// data into it; Save (btntext "CSDT") does that copy at once.
        /// </summary>
        private void NEWDBCREATION()
        {
            newdb = txtDBName.Text.Trim();
            newdatasource = txtServernm.Text.Trim();
            newuid = uid;
            newpwd = pwd;
            string folder = cmbDrive.Text.Trim() + "PCSNP_Database";
            System.IO.Directory.CreateDirectory(folder);
            mdf = folder + "\\" + newdb + ".mdf";
            ldf = folder + "\\" + newdb + ".ldf";
            SqlConnection server = new SqlConnection(DataMAccess.ConnectionString(newdatasource, "", newuid, newpwd));
            cmd = new SqlCommand("CREATE DATABASE " + newdb + " ON PRIMARY (NAME = " + newdb + "_Data, FILENAME = '" + mdf + "', SIZE = 10MB, MAXSIZE = 700MB, FILEGROWTH = 10%) "
                + "LOG ON (NAME = " + newdb + "_Log, FILENAME = '" + ldf + "', SIZE = 10MB, MAXSIZE = 700MB, FILEGROWTH = 10%)", server);
            server.Open();
            cmd.ExecuteNonQuery();
            server.Close();
            ncon = new SqlConnection(DataMAccess.ConnectionString(newdatasource, newdb, newuid, newpwd));
            ncon.Open();
            new SqlCommand("create table AUTO_City(City nvarchar(50),State nvarchar(50),Country nvarchar(50),Firm nvarchar(120),Session nvarchar(20))", ncon).ExecuteNonQuery();
            new SqlCommand("create table AUTO_State(Country nvarchar(50),State nvarchar(50),StateCode varchar(7),Firm nvarchar(120),Session nvarchar(20))", ncon).ExecuteNonQuery();
            ncon.Close();
            if (btntext.Equals("CSDT"))
            {
                btnDATATRANSFER_Click(btnSave, EventArgs.Empty);
            }
        }

        /// <summary>Records who added, modified or deleted which session, from which machine.</summary>
        private void CAPTUREOPERATIONALLOG(string operation)
        {
            ItemLine.Log(mcon, "SSN-Session", operation, cmbSession.Text.Trim(), operationaluid, mname, firm, previoussession);
        }

        /// <summary>Checks or clears every data-transfer choice at once.</summary>
        private void chkCHECKUNCHECK_CheckedChanged(object sender, EventArgs e)
        {
            foreach (Control c in grpDataTransfer.Controls)
            {
                if (c is CheckBox)
                {
                    ((CheckBox)c).Checked = chkCHECKUNCHECK.Checked;
                }
            }
        }
    }
}

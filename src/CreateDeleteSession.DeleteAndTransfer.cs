/*
 * Deletes a session, loads a chosen session's details into the form, handles key shortcuts and
 * runs the selected data transfers. A delete must name the current session (previoussession) and
 * be confirmed. It then backs the database up through SMO in BACKUPDB, and for one firm or for
 * every firm in AUTO_FIRM removes that session's rows through ncon and finally its AUTO_Session
 * row through mcon. After that the user is marked logged out and the application exits.
 * cmbSession_TextChanged fills the date pickers that the delete's existence query reads back, so
 * the two must agree. The handlers share form fields such as cmd, da, mcon, ncon and the data
 * tables, each overwritten by the step that needs it.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace POS
{
    public partial class CreateDeleteSession : Form
    {        
        /// <summary>
        /// Deletes the selected session after three gates: the box is not blank, it equals
        /// previoussession, and the user confirms. Single-firm mode works on firm alone; all-firm
        /// mode repeats the same steps for each Company_Name in AUTO_FIRM. Both modes need
        /// checkdirectoryexist to pass before any backup or delete runs, and a completed delete
        /// ends by resetting the login row and calling Application.Exit rather than returning to
        /// normal use of the form.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
           
            try
            {
                // Trim makes a box holding only spaces count as empty; focus goes back to the
                // combo so the user can pick again.
                if (String.IsNullOrEmpty(cmbSession.Text.Trim()))
                {
                    MessageBox.Show("Session Shouldn't Empty");                    
                    cmbSession.Focus();
                }
                else
                {
                    // Only the current session can be deleted. The match is an exact,
                    // case-sensitive comparison of the trimmed text, so a name that differs only
                    // in letter case is refused with the message in the else branch.
                    if (cmbSession.Text.Trim().Equals(previoussession))
                    {
                        var confirmResult = MessageBox.Show("Are you really sure about to delete session...all session data will be lost",
                                 "Delete Session",
                                 MessageBoxButtons.OKCancel,
                                 MessageBoxIcon.Question);
                        // Cancel, or closing the dialog, skips everything below and leaves all
                        // data untouched.
                        if (confirmResult == DialogResult.OK)
                        {
                            if (rbtnSINGLEFIRM.Checked== true)
                            {
                                // Confirms that AUTO_Session has a row for this firm whose name
                                // and both dates match the form. The dates come from the pickers
                                // that cmbSession_TextChanged filled, so if the user changes a
                                // picker after choosing the session, no row is found and the
                                // "Doesn't Exist" branch runs instead.
                                mcon.Open();
                                string rdsession = "select Session from AUTO_Session where StartDate=@StartDate and EndDate=@EndDate and Session=@Session and Firm=@Firm";
                                cmd = new SqlCommand(rdsession, mcon);                              
                                // The picker's Text is parsed back with the current culture; text
                                // that fails to parse throws into the general catch before
                                // anything is backed up or deleted.
                                cmd.Parameters.AddWithValue("@StartDate", Convert.ToDateTime(dateStart.Text));
                                cmd.Parameters.AddWithValue("@EndDate", Convert.ToDateTime(dateEnd.Text));
                                cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                readSession = cmd.ExecuteReader();
                                // HasRows is taken while the reader is still open, because closing
                                // mcon on the next line also closes the reader.
                                bool hasfirms = readSession != null && readSession.HasRows;
                                mcon.Close();                                
                                if (hasfirms == true)
                                {
                                    // When checkdirectoryexist returns false, nothing is backed up
                                    // or deleted and no message is shown from here.
                                    if (checkdirectoryexist() == true)
                                    {
                                        // Shows a busy cursor loaded from reportpath; BACKUPDB
                                        // puts the default cursor back only after a successful
                                        // backup, so the deletes that follow run under the normal
                                        // cursor.
                                        this.Cursor = Login.AnimatedCurs.Create(Path.Combine(reportpath, "VSBusy.ani"));
                                        // The backup runs before any delete. If it fails with
                                        // SqlException, BACKUPDB shows the message and returns,
                                        // and the deletes below still run; any other exception
                                        // reaches this method's catch and stops the delete with
                                        // nothing removed.
                                        BACKUPDB();
                                        // ncon is built from the connection string dnac.SqlCon
                                        // holds after CreateConnection gets the firm and the
                                        // current session. All the row deletes below go through
                                        // ncon, while the AUTO_Session row is removed through
                                        // mcon.
                                        dnac.CreateConnection(firm, previoussession);
                                        ncon = new SqlConnection(dnac.SqlCon.ConnectionString);
                                        // Each delete opens and closes ncon on its own and no
                                        // transaction spans them, so if a later statement throws,
                                        // the earlier deletes stay applied. Only Transaction_Type
                                        // rows with LTrnType 'Ssn' are removed here.
                                        string delttype = "delete from APOS_Transaction_Type where LTrnType='Ssn' and Session=@Session and Firm=@Firm";
                                        cmd = new SqlCommand(delttype, ncon);
                                        cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Firm", firm);
                                        ncon.Open();
                                        cmd.ExecuteNonQuery();
                                        ncon.Close();
                                        string delsm = "delete from APOS_Series_Master where Session=@Session and Firm=@Firm";
                                        cmd = new SqlCommand(delsm, ncon);
                                        cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Firm", firm);
                                        ncon.Open();
                                        cmd.ExecuteNonQuery();
                                        ncon.Close();
                                        string deldbconfig = "delete from AUTO_DBCONFIG where Session=@Session and Firm=@Firm";
                                        cmd = new SqlCommand(deldbconfig, ncon);
                                        cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Firm", firm);
                                        ncon.Open();
                                        cmd.ExecuteNonQuery();
                                        ncon.Close();
                                        // Every id in AUTO_TransactionData is listed first, and
                                        // each is then queried again for its settings. The list
                                        // itself is not filtered by firm or session; only the
                                        // deletes it drives are.
                                        string tidataids = "select Transaction_Data from AUTO_TransactionData";
                                        da = new SqlDataAdapter(tidataids, ncon);
                                        dtTIDATA = new DataTable();
                                        da.Fill(dtTIDATA);
                                        // With an empty AUTO_TransactionData, no per-table data is
                                        // cleared and only the fixed tables above and the session
                                        // row are removed.
                                        if (dtTIDATA.Rows.Count > 0)
                                        {
                                            foreach (DataRow rtidataids in dtTIDATA.AsEnumerable())
                                            {
                                                // For each id, Table_Name names the table to clear,
                                                // and TCName, if set, the column that must equal
                                                // Type.
                                                string tdata = "select Table_Name,FTCName,TCName,Type,DPFM,DLFM,DPLFM,LCName from AUTO_TransactionData where Transaction_Data=@Transaction_Data";
                                                da = new SqlDataAdapter(tdata, ncon);
                                                da.SelectCommand.Parameters.AddWithValue("@Transaction_Data", rtidataids["Transaction_Data"].ToString());
                                                dsTDATA = new DataSet();
                                                da.Fill(dsTDATA, "AUTO_TransactionData");
                                                // An id that returns no row here is skipped without
                                                // a delete; if several rows match, only Rows[0] is
                                                // used.
                                                if (dsTDATA.Tables["AUTO_TransactionData"].Rows.Count > 0)
                                                {
                                                    // The flags are compared as strings: a bit column
                                                    // converts to "True" or "False" and DBNull to an
                                                    // empty string, so a null flag falls to the last
                                                    // branch. All three branches build the same two
                                                    // statement forms, so the result depends only on
                                                    // whether TCName is empty.
                                                    string deltdata="";
                                                    if (dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["DPFM"].ToString().Equals("True"))
                                                    {
                                                        if(String.IsNullOrEmpty(dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["TCName"].ToString()))
                                                        {
                                                            // Example: Table_Name T with an empty TCName gives
                                                            // "delete from T where Session=@Session and
                                                            // Firm=@Firm", clearing all of the firm's rows in T
                                                            // for the session. The table name is joined into the
                                                            // text as stored, so it must be a valid name in the
                                                            // ncon database.
                                                            deltdata = "delete from " + dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["Table_Name"].ToString() + " where Session=@Session and Firm=@Firm";
                                                        }
                                                        else
                                                        {
                                                            // Like the whole-table form above, every POS's rows of
                                                            // the type go, as the form holds no POS code to keep.
                                                            deltdata = "delete from " + dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["Table_Name"].ToString() + " where " + dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["TCName"].ToString() + " = @TYPE and Session=@Session and Firm=@Firm";
                                                        }
                                                    }
                                                    else if (dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["DLFM"].ToString().Equals("True"))
                                                    {
                                                        // Example: Table_Name T, TCName C and Type X give
                                                        // "delete from T where C = @TYPE and
                                                        // Session=@Session and Firm=@Firm" with @TYPE set to
                                                        // X, so only rows of that type go.
                                                        if (String.IsNullOrEmpty(dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["TCName"].ToString()))
                                                        {
                                                            deltdata = "delete from " + dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["Table_Name"].ToString() + " where Session=@Session and Firm=@Firm";
                                                        }
                                                        else
                                                        {
                                                            deltdata = "delete from " + dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["Table_Name"].ToString() + " where " + dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["TCName"].ToString() + " = @TYPE and Session=@Session and Firm=@Firm";
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (String.IsNullOrEmpty(dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["TCName"].ToString()))
                                                        {
                                                            deltdata = "delete from " + dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["Table_Name"].ToString() + " where Session=@Session and Firm=@Firm";
                                                        }
                                                        else
                                                        {
                                                            deltdata = "delete from " + dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["Table_Name"].ToString() + " where " + dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["TCName"].ToString() + " = @TYPE and Session=@Session and Firm=@Firm";
                                                        }
                                                    }
                                                    // One statement runs per id, so a table named by
                                                    // several ids can be cleared more than once, each
                                                    // time with its own TCName and Type.
                                                    cmd = new SqlCommand(deltdata, ncon);
                                                    // @TYPE is added in every case; the form without
                                                    // TCName has no @TYPE in its text, so the value only
                                                    // matters when TCName is set.
                                                    cmd.Parameters.AddWithValue("@TYPE", dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["Type"].ToString());                                                    
                                                    cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                                    cmd.Parameters.AddWithValue("@Firm", firm);
                                                    ncon.Open();
                                                    cmd.ExecuteNonQuery();
                                                    ncon.Close();
                                                }
                                            }                             
                                        }                                      
                                        // The AUTO_Session row goes last, through mcon. If an
                                        // earlier step throws, this row survives, and the
                                        // existence check still finds the session on a retry.
                                        string session = "delete from AUTO_Session where Session=@Session and Firm=@Firm";
                                        cmd = new SqlCommand(session, mcon);
                                        cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());                                        
                                        cmd.Parameters.AddWithValue("@Firm", firm);
                                        mcon.Open();
                                        cmd.ExecuteNonQuery();
                                        mcon.Close();
                                        // The operation log entry is written only after every
                                        // delete above has succeeded.
                                        CAPTUREOPERATIONALLOG("DELETE");
                                        MessageBox.Show("Session Deleted Successfully for " + firm);
                                    // Clearing the text fires cmbSession_TextChanged, which
                                    // reloads the fields, before sessionBind runs.
                                    cmbSession.Text = "";
                                    sessionBind();
                                    // Sets Logged to "0" on the login row for operationaluid under
                                    // comcode, and this finishes before Application.Exit is
                                    // called.
                                    string login = "update AUTO_Login set Logged=@Logged where User_Id=@UID and Company_Code=@Company_Code";
                                    cmd = new SqlCommand(login, mcon);
                                    cmd.Parameters.AddWithValue("@Logged", "0");
                                    cmd.Parameters.AddWithValue("@UID", operationaluid);
                                    cmd.Parameters.AddWithValue("@Company_Code", comcode);
                                    mcon.Open();
                                    cmd.ExecuteNonQuery();
                                    mcon.Close();
                                    // Application.Exit returns normally, so the finally block
                                    // below still runs; the program then ends.
                                    Application.Exit();


                                }
                                }
                                else
                                {
                                    // Reached when no AUTO_Session row matches firm, name and both
                                    // dates; clearing the text reloads the fields through
                                    // cmbSession_TextChanged.
                                    MessageBox.Show("Session Doesn't Exist for "+firm);                                    
                                cmbSession.Text = "";
                                }
                        }
                            // This is a separate if statement, not an else of the single-firm
                            // check. All-firm mode takes one backup up front, then walks every
                            // firm.
                            if (rbtnALLFIRM.Checked == true)
                            {
                                if (checkdirectoryexist() == true)
                                {
                                    this.Cursor = Login.AnimatedCurs.Create(Path.Combine(reportpath, "VSBusy.ani"));
                                    BACKUPDB();
                                    // Company_Name from AUTO_FIRM is the Firm value in every query
                                    // of the loop. An empty result skips the loop but still
                                    // reaches the log, logout and exit below.
                                    string manfirm = "select Company_Name from AUTO_FIRM";
                                    da = new SqlDataAdapter(manfirm, mcon);
                                    dt = new DataTable();
                                    da.Fill(dt);
                                    if (dt.Rows.Count > 0)
                                    {
                                        for (int v = 0; v < dt.Rows.Count; v++)
                                        { 
                                                // mcon is opened and closed once per firm for the
                                                // existence check, which matches the same name and
                                                // picker dates against that firm.
                                                mcon.Open();
                                            string rdsession = "select Session from AUTO_Session where StartDate=@StartDate and EndDate=@EndDate and Session=@Session and Firm=@Firm";
                                            cmd = new SqlCommand(rdsession, mcon);
                                            cmd.Parameters.AddWithValue("@StartDate", Convert.ToDateTime(dateStart.Text));
                                            cmd.Parameters.AddWithValue("@EndDate", Convert.ToDateTime(dateEnd.Text));
                                            cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                            cmd.Parameters.AddWithValue("@Firm", dt.Rows[v]["Company_Name"].ToString());
                                            readSession = cmd.ExecuteReader();
                                            bool hasfirms = readSession != null && readSession.HasRows;
                                            mcon.Close();
                                            if (hasfirms == true)
                                        {
                                            // For each firm that has the session, ncon is rebuilt
                                            // from dnac for that firm, and the same steps as
                                            // single-firm mode run with the firm's Company_Name in
                                            // place of firm.
                                            dnac.CreateConnection(dt.Rows[v]["Company_Name"].ToString(), previoussession);
                                            ncon = new SqlConnection(dnac.SqlCon.ConnectionString);
                                            string delttype = "delete from APOS_Transaction_Type where LTrnType='Ssn' and Session=@Session and Firm=@Firm";
                                            cmd = new SqlCommand(delttype, ncon);
                                            cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                            cmd.Parameters.AddWithValue("@Firm", dt.Rows[v]["Company_Name"].ToString());
                                            ncon.Open();
                                            cmd.ExecuteNonQuery();
                                            ncon.Close();
                                            string delsm = "delete from APOS_Series_Master where Session=@Session and Firm=@Firm";
                                            cmd = new SqlCommand(delsm, ncon);
                                            cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                            cmd.Parameters.AddWithValue("@Firm", dt.Rows[v]["Company_Name"].ToString());
                                            ncon.Open();
                                            cmd.ExecuteNonQuery();
                                            ncon.Close();
                                            string deldbconfig = "delete from AUTO_DBCONFIG where Session=@Session and Firm=@Firm";
                                            cmd = new SqlCommand(deldbconfig, ncon);
                                            cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                            cmd.Parameters.AddWithValue("@Firm", dt.Rows[v]["Company_Name"].ToString());
                                            ncon.Open();
                                            cmd.ExecuteNonQuery();
                                            ncon.Close();
                                            // This is the same per-id loop as single-firm mode;
                                            // every delete it builds is bound to the current firm
                                            // of the outer loop.
                                            string tidataids = "select Transaction_Data from AUTO_TransactionData";
                                            da = new SqlDataAdapter(tidataids, ncon);
                                            dtTIDATA = new DataTable();
                                            da.Fill(dtTIDATA);
                                            if (dtTIDATA.Rows.Count > 0)
                                            {
                                                foreach (DataRow rtidataids in dtTIDATA.AsEnumerable())
                                                {
                                                    string tdata = "select Table_Name,FTCName,TCName,Type,DPFM,DLFM,DPLFM,LCName from AUTO_TransactionData where Transaction_Data=@Transaction_Data";
                                                    da = new SqlDataAdapter(tdata, ncon);
                                                    da.SelectCommand.Parameters.AddWithValue("@Transaction_Data", rtidataids["Transaction_Data"].ToString());
                                                    dsTDATA = new DataSet();
                                                    da.Fill(dsTDATA, "AUTO_TransactionData");
                                                    if (dsTDATA.Tables["AUTO_TransactionData"].Rows.Count > 0)
                                                    {
                                                        string deltdata="";
                                                        // The same string comparison of flags as in
                                                        // single-firm mode applies: null and "False" both
                                                        // fall through, and only an empty TCName decides the
                                                        // whole-table form.
                                                        if (dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["DPFM"].ToString().Equals("True"))
                                                        {
                                                            if(String.IsNullOrEmpty(dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["TCName"].ToString()))
                                                            {
                                                                deltdata = "delete from " + dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["Table_Name"].ToString() + " where Session=@Session and Firm=@Firm";
                                                            }
                                                            else
                                                            {
                                                                // Like the single-firm DPFM case, every POS's rows
                                                                // of the type go.
                                                                deltdata = "delete from " + dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["Table_Name"].ToString() + " where " + dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["TCName"].ToString() + " = @TYPE and Session=@Session and Firm=@Firm";
                                                            }
                                                        }
                                                        else if (dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["DLFM"].ToString().Equals("True"))
                                                        {
                                                            if (String.IsNullOrEmpty(dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["TCName"].ToString()))
                                                            {
                                                                deltdata = "delete from " + dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["Table_Name"].ToString() + " where Session=@Session and Firm=@Firm";
                                                            }
                                                            else
                                                            {
                                                                deltdata = "delete from " + dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["Table_Name"].ToString() + " where " + dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["TCName"].ToString() + " = @TYPE and Session=@Session and Firm=@Firm";
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (String.IsNullOrEmpty(dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["TCName"].ToString()))
                                                            {
                                                                deltdata = "delete from " + dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["Table_Name"].ToString() + " where Session=@Session and Firm=@Firm";
                                                            }
                                                            else
                                                            {
                                                                deltdata = "delete from " + dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["Table_Name"].ToString() + " where " + dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["TCName"].ToString() + " = @TYPE and Session=@Session and Firm=@Firm";
                                                            }
                                                        }
                                                        cmd = new SqlCommand(deltdata, ncon);
                                                        cmd.Parameters.AddWithValue("@TYPE", dsTDATA.Tables["AUTO_TransactionData"].Rows[0]["Type"].ToString());                                                        
                                                        cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                                        // @Firm comes from the outer loop's row v, so each
                                                        // firm's deletes touch only rows carrying its
                                                        // Company_Name.
                                                        cmd.Parameters.AddWithValue("@Firm", dt.Rows[v]["Company_Name"].ToString());
                                                        ncon.Open();
                                                        cmd.ExecuteNonQuery();
                                                        ncon.Close();
                                                    }
                                                }
                                            }                                            
                                            // Firms are processed one after another. With three
                                            // firms and a failure during the second, the first is
                                            // fully deleted, the second possibly in part, and the
                                            // third not at all.
                                            string session = "delete from AUTO_Session where Session=@Session and Firm=@Firm";
                                            cmd = new SqlCommand(session, mcon);
                                            cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                            cmd.Parameters.AddWithValue("@Firm", dt.Rows[v]["Company_Name"].ToString());
                                            mcon.Open();
                                            cmd.ExecuteNonQuery();
                                            mcon.Close();
                                        MessageBox.Show("Session Deleted Successfully for " + dt.Rows[v]["Company_Name"].ToString());
                                      }
                                            else
                                            {
                                                // A firm without the session only gets a message,
                                                // and the loop moves on to the next firm.
                                                MessageBox.Show("Session Doesn't Exist for"+dt.Rows[v]["Company_Name"].ToString());
                                            }
                                        }
                                    }                                 
                                    // These steps run after the loop whether or not any firm had
                                    // the session, so once the directory check has passed,
                                    // all-firm mode logs, resets the login row and exits unless an
                                    // exception was thrown.
                                    CAPTUREOPERATIONALLOG("DELETE");
                                    cmbSession.Text = "";
                                    sessionBind();
                                    string login = "update AUTO_Login set Logged=@Logged where User_Id=@UID and Company_Code=@Company_Code";
                                    cmd = new SqlCommand(login, mcon);
                                    cmd.Parameters.AddWithValue("@Logged", "0");
                                    cmd.Parameters.AddWithValue("@UID", operationaluid);
                                    cmd.Parameters.AddWithValue("@Company_Code", comcode);
                                    mcon.Open();
                                    cmd.ExecuteNonQuery();
                                    mcon.Close();
                                    Application.Exit();
                                    }
                            }
                     }
                    }
                    else
                    {
                        MessageBox.Show("SESSION..WHICH YOU WANT TO DELETE MUST BE EQUAL TO CURRENT SESSION");
                        cmbSession.Focus();
                    }
                }
            }
            catch (SqlException sqe)
            {
                // SQL errors show the full ToString text, stack included, and the method stops
                // where it failed; deletes already run are kept.
                MessageBox.Show(sqe.ToString(), "Error 5257", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception et)
            {
                MessageBox.Show(et.ToString(), "Error 5261", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {                
                con.Close();
            }           
        }
        /// <summary>
        /// Takes a database backup of databaseName through SQL Server Management Objects. It signs
        /// in to servername with dbuid and dbpwd and writes a timestamped .bak file.
        /// </summary>
        public void BACKUPDB()
        {
            try
            {
                conn = new Microsoft.SqlServer.Management.Common.ServerConnection(servername, dbuid, dbpwd);
                srv = new Microsoft.SqlServer.Management.Smo.Server(conn);
                bkp = new Microsoft.SqlServer.Management.Smo.Backup();

                // The file name joins directory, databaseName and the current time as day, month,
                // four-digit year, then 12-hour hour, minutes and seconds, so 3 AM and 3 PM both
                // give 03 for the hour. directory is joined without Path.Combine and must already
                // end with a path separator.
                filedbbackupName = directory + this.databaseName + System.DateTime.Now.ToString("ddMMyyyyhhmmss") + ".bak";
                // BackupActionType.Database backs up the whole database rather than its log; the
                // path is opened by the SQL Server instance, so it must be valid on the server's
                // machine.
                bkp.Action = Microsoft.SqlServer.Management.Smo.BackupActionType.Database;
                bkp.Database = databaseName;

                bkp.Devices.AddDevice(filedbbackupName, Microsoft.SqlServer.Management.Smo.DeviceType.File);
                // SqlBackup blocks until the backup completes; if it throws, the next line is
                // skipped and the busy cursor stays in place.
                bkp.SqlBackup(srv);
                this.Cursor = Cursors.Default;
            }
            catch (SqlException ex)
            {
                // Only SqlException is caught; its message is shown and the caller carries on.
                // Other exception types reach the caller.
                MessageBox.Show(ex.Message);
            }
        }
        private void toolStripClose_Click(object sender, EventArgs e)
        {
            // Cancel leaves the form open; OK calls Close, which raises the form's closing events.
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                this.Close();
            }
        }
        /// <summary>
        /// KeyCode holds one key per press, so of these independent checks at most one acts.
        /// </summary>
        private void Session_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // SuppressKeyPress keeps Enter from also reaching the focused control.
                // SelectNextControl moves forward through tab stops only, into nested containers,
                // wrapping after the last.
                e.SuppressKeyPress = true;
                SelectNextControl((Control)this.ActiveControl, true, true, true, true);
            }
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult closeResult = MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                if (closeResult == DialogResult.OK)
                {
                    this.Close();
                }
                // Cancel returns at once and leaves the form open.
                if (closeResult == DialogResult.Cancel)
                {
                    return;
                }
            }
            if (e.KeyCode == Keys.F1)
            {
                // F1 and F2 pick the session type; setting Checked fires the matching
                // CheckedChanged handler, which sets up the drive, server and database inputs.
                rbtnAttachSame.Checked = true;
            }
            if (e.KeyCode == Keys.F2)
            {
                rbtnCreateNew.Checked = true;
            }
        }
        /// <summary>
        /// Runs on every text change, including each keystroke and the clears done by
        /// btnDelete_Click. It fills the pickers, type radios and status box from this firm's row
        /// for the text, falls back to the current session's row, then to defaults.
        /// </summary>
        private void cmbSession_TextChanged(object sender, EventArgs e)
        {
            try
            {
                string gdetails = "select StartDate,EndDate,SsnType,Status from AUTO_Session where Session=@Session and Firm=@Firm";
                // Fill opens mcon itself when it is closed and closes it again afterwards; the
                // finally block closes it in any case.
                da = new SqlDataAdapter(gdetails, mcon);
                da.SelectCommand.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dsSSN = new DataSet();
                da.Fill(dsSSN, "AUTO_Session");
                if (dsSSN.Tables["AUTO_Session"].Rows.Count > 0)
                {
                    // If several rows match, only the first one's dates and type are shown.
                    dateStart.Value = Convert.ToDateTime(dsSSN.Tables["AUTO_Session"].Rows[0]["StartDate"]);
                    dateEnd.Value = Convert.ToDateTime(dsSSN.Tables["AUTO_Session"].Rows[0]["EndDate"]);
                    if (dsSSN.Tables["AUTO_Session"].Rows[0]["SsnType"].ToString().Equals("AS"))
                    {
                        rbtnAttachSame.Checked = true;
                    }
                    else
                    {
                        // A session type other than "AS" selects create-new here.
                        rbtnCreateNew.Checked = true;
                    }
                    // chkSession is only set to true in this branch; any other status leaves the
                    // box as it was from the previous text.
                    if (dsSSN.Tables["AUTO_Session"].Rows[0]["Status"].ToString().Equals("True"))
                    {
                        chkSession.Checked = true;
                    }                    
                }
                else
                {
                    // When this firm has no row for the text, the current session's row is loaded
                    // instead, from any firm since Firm is not filtered here. For example, typing
                    // a name not yet used shows previoussession's dates and type with the status
                    // box cleared.
                    string sdetails = "select StartDate,EndDate,SsnType,FileName,Status from AUTO_Session where Session=@Session";
                    da = new SqlDataAdapter(sdetails, mcon);
                    da.SelectCommand.Parameters.AddWithValue("@Session", previoussession);
                    dsSSN = new DataSet();
                    da.Fill(dsSSN, "AUTO_Session");
                    if (dsSSN.Tables["AUTO_Session"].Rows.Count > 0)
                    {
                        dateStart.Value = Convert.ToDateTime(dsSSN.Tables["AUTO_Session"].Rows[0]["StartDate"]);
                        dateEnd.Value = Convert.ToDateTime(dsSSN.Tables["AUTO_Session"].Rows[0]["EndDate"]);
                        if (dsSSN.Tables["AUTO_Session"].Rows[0]["SsnType"].ToString().Equals("AS"))
                        {
                            rbtnAttachSame.Checked = true;
                        }
                        else
                        {
                            rbtnCreateNew.Checked = true;
                        }
                        chkSession.Checked = false;
                        // filetext is set only in these fallback branches; a match on the first
                        // query leaves it unchanged.
                        filetext = dsSSN.Tables["AUTO_Session"].Rows[0]["FileName"].ToString();
                    }
                    else
                    {
                        // With neither row found, both dates fall back to now, attach-same is
                        // selected, the status box is cleared and filetext is emptied.
                        dateStart.Value = System.DateTime.Now;
                        dateEnd.Value = System.DateTime.Now;
                        rbtnAttachSame.Checked = true;
                        chkSession.Checked = false;
                        filetext = "";
                    }
                }
            }
            catch (SqlException sqe)
            {
                MessageBox.Show(sqe.Message, "Error 5396", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception et)
            {
                MessageBox.Show(et.Message, "Error 5400", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {                
                mcon.Close();
            }
           
        }
        private void Session_FormClosed(object sender, FormClosedEventArgs e)
        {
          
        }
        /// <summary>
        /// CheckedChanged fires on both checking and unchecking, so the body acts only when this
        /// button became checked. Drive and server are refilled from drive and datasource, and all
        /// three inputs are enabled; txtDBName keeps whatever it held.
        /// </summary>
        private void rbtnCreateNew_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtnCreateNew.Checked)
            {
                cmbDrive.Text = drive;
                txtServernm.Text = datasource;
                cmbDrive.Enabled = true;
                txtServernm.Enabled = true;
                txtDBName.Enabled = true;
            }
        }
        private void rbtnAttachSame_CheckedChanged(object sender, EventArgs e)
        {
            // Clears and disables the drive, server and database inputs, so values entered for
            // create-new do not stay on screen.
            if (rbtnAttachSame.Checked)
            {
                cmbDrive.Text = "";
                txtServernm.Text = "";
                txtDBName.Text = "";
                cmbDrive.Enabled = false;
                txtServernm.Enabled = false;
                txtDBName.Enabled = false;
            }
        }              
        /// <summary>
        /// Runs one transfer routine for each ticked box, in the fixed order written below. All
        /// calls share one try, so the first one that throws stops the rest and only its message is
        /// shown. This handler does nothing to undo routines that already finished.
        /// </summary>
        private void btnDATATRANSFER_Click(object sender, EventArgs e)
        {
            try
            {
                if (chkAllHeader.Checked == true)
                {
                    ALLHEADER();
                }
                if (chkARAttributes.Checked == true)
                {
                    ARATTRIBUTES();
                }
                if (chkAttributes.Checked == true)
                {
                    ATTRIBUTES();
                }
                if (chkAutoSaveTime.Checked == true)
                {
                    AUTOSAVETIME();
                }
                if (chkBrand.Checked == true)
                {
                    BRAND();
                }
                if (chkChooseState.Checked == true)
                {
                    CHOOSESTATE();
                }
                if (chkComboMaster.Checked == true)
                {
                    COMBOMASTER();
                }
                if (chkCTActive.Checked == true)
                {
                    CTACTIVE();
                }
                if (chkCustomer.Checked == true)
                {
                    CUSTOMER();
                }
                if (chkCustomerCredit.Checked == true)
                {
                    CUSTOMERCREDIT();
                }
                if (chkCustomerDisc.Checked == true)
                {
                    CUSTOMERDISC();
                }
                if (chkCustomerLevel.Checked == true)
                {
                    CUSTOMERLEVEL();
                }
                if (chkDefaultLocation.Checked == true)
                {
                    DEFAULTLOCATION();
                }
                if (chkDefaultPOS.Checked == true)
                {
                    DEFAULTPOS();
                }
                if (chkDefaultTitle.Checked == true)
                {
                    DEFAULTTITLE();
                }
                if (chkDiscountMaster.Checked == true)
                {
                    DISCOUNTMASTER();
                }                
                if (chkGiftMaster.Checked == true)
                {
                    GIFTMASTER();
                }
                if (chkGroupMaster.Checked == true)
                {
                    GROUPMASTER();
                }
                if (chkItemCategoryMaster.Checked == true)
                {
                    ITEMCATEGORYMASTER();
                }
                if (chkItemMaster.Checked == true)
                {
                    ITEMMASTER();
                }
                if (chkPurchaseMaster.Checked == true)
                {
                    PURCHASEMASTER();
                }
                if (chkOTRateMaster.Checked == true)
                {
                    OTRATEMASTER();
                }                     
                if (chkLocationAssign.Checked == true)
                {
                    LOCATIONASSIGN();
                }
                if (chkMemberShip.Checked == true)
                {
                    MEMBERSHIP();
                }
                if (chkMessage.Checked == true)
                {
                    MESSAGE();
                }
                if (chkPointCalculation.Checked == true)
                {
                    POINTCALCULATION();
                }
                if (chkSaleInfo.Checked == true)
                {
                    SALEINFO();
                }
                if (chkSettlementMaster.Checked == true)
                {
                    SETTLEMENTMASTER();
                }
                if (chkSupplierMaster.Checked == true)
                {
                    SUPPLIERMASTER();
                }
                if (chkTaxActive.Checked == true)
                {
                    TAXACTIVE();
                }
                if (chkTaxCodeSetup.Checked == true)
                {
                    TAXCODESETUP();
                }
                if (chkTaxStructure.Checked == true)
                {
                    TAXSTRUCTURE();
                }
                if (chkTempRate.Checked == true)
                {
                    TEMPRATE();
                }
                if (chkTitle.Checked == true)
                {
                    TITLE();
                }
                if (chkUserHelp.Checked == true)
                {
                    USERHELP();
                }
                if (chkAccGroup.Checked == true)
                {
                    ACCGROUP();
                }
                if (chkDayBookMaster.Checked == true)
                {
                    DAYBOOKMASTER();
                }
                if (chkArea.Checked == true)
                {
                    AREA();
                }
                if (chkBank.Checked == true)
                {
                    BANK();
                }
                if (chkBankMaster.Checked == true)
                {
                    BANKMASTER();
                }
                if (chkBillType.Checked == true)
                {
                    BILLTYPE();
                }
                if (chkCDPos.Checked == true)
                {
                    CDPOS();
                }
                if (chkCheckDisc.Checked == true)
                {
                    CHECKDISC();
                }
                if (chkCity.Checked == true)
                {
                    CITY();
                }
                if (chkColor.Checked == true)
                {
                    COLOR();
                }                
                if (chkConfigAPI.Checked == true)
                {
                    CONFIGAPI();
                }
                if (chkConsultRefer.Checked == true)
                {
                    CONSULTREFER();
                }
                if (chkConversion.Checked == true)
                {
                    CONVERSION();
                }
                if (chkCountry.Checked == true)
                {
                    COUNTRY();
                }
                if (chkCouponRange.Checked == true)
                {
                    COUPONRANGE();
                }
                if (chkCurrency.Checked == true)
                {
                    CURRENCY();
                }
                if (chkDepartment.Checked == true)
                {
                    DEPARTMENT();
                }
                if (chkDesignation.Checked == true)
                {
                    DESIGNATION();
                }
                if (chkEmployee.Checked == true)
                {
                    EMPLOYEE();
                }
                if (chkLabel.Checked == true)
                {
                    LABEL();
                }
                if (chkLanguage.Checked == true)
                {
                    LANGUAGE();
                }
                if (chkLocation.Checked == true)
                {
                    LOCATION();
                }
                if (chkMailSetup.Checked == true)
                {
                    MAILSETUP();
                }
                if (chkMemberCategory.Checked == true)
                {
                    MEMCATEGORY();
                }
                if (chkNationality.Checked == true)
                {
                    NATIONALITY();
                }
                if (chkPIN.Checked == true)
                {
                    PIN();
                }
                if (chkPrinterSetup.Checked == true)
                {
                    PRINTERSETUP();
                }
                if (chkReconStatus.Checked == true)
                {
                    RECONSTATUS();
                }
                if (chkSize.Checked == true)
                {
                    SIZE();
                }
                if (chkUOM.Checked == true)
                {
                    UOM();
                }
                if (chkVehicle.Checked == true)
                {
                    VEHICLE();
                }
                if (chkRoundOff.Checked == true)
                {
                    ROUNDOFF();
                }                
                if (chkDefReference.Checked == true)
                {
                    DEFAULTREFERENCE();
                }
                if (chkTransactionType.Checked == true)
                {
                    TRANSACTIONTYPE();
                }
                // When ticked, MASTERDATA and TRANSACTIONDATA run after TRANSACTIONTYPE and the
                // earlier master routines, as set by the order of these checks.
                if (chkMasterData.Checked == true)
                {
                    MASTERDATA();
                }
                if (chkTransactionData.Checked == true)
                {
                    TRANSACTIONDATA();
                }
                if (chkConfigSmsTextData.Checked == true)
                {
                    CONFIGURESMSTEXTDATA();
                }

                if (chkItemDiscOrder.Checked == true)
                {
                    ITEMDISCORDER();
                }
                if (chkDefDiscMargin.Checked == true)
                {
                    DEFDISCMARGIN();
                }
                if (chkInvoiceType.Checked == true)
                {
                    INVOICETYPE();
                }
                if (chkConfigEInvoice.Checked == true)
                {
                    CONFIGEINVOICE();
                }
                if (chkUpdateSession.Checked == true)
                {
                    // UPDATESESSION and FTPINFO are the last routines in the sequence, so they run
                    // after every other ticked transfer has finished.
                    UPDATESESSION();
                }
                if (chkFTPInfo.Checked == true)
                {
                    FTPINFO();
                }
   
            }
            catch (SqlException sqe)
            {
                MessageBox.Show(sqe.Message);
            }
            catch (Exception et)
            {
                MessageBox.Show(et.Message);
            }
            finally
            {
                con.Close();
            }          
        }
    }
}

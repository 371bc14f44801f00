/*
 * Handles the save action for financial-year sessions. It first validates the form's fields and
 * checks AUTO_Session for a row with the same session and firm. If that row exists, it can only
 * change which session is active and its dates. If not, it inserts a new session row for the
 * current firm or for every firm. For a "CN" session it writes an encrypted terminal file and
 * calls NEWDBCREATION; for an "AS" session it copies transaction types, series numbers and
 * configuration rows from previoussession into the new session. Every command opens and closes the
 * shared mcon or ncon around itself and reuses the form fields cmd, da and dt. No transaction is
 * used, so if a step throws, the rows already written stay in place.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.IO;

namespace POS
{
    public partial class CreateDeleteSession : Form
    {
        #region Save New Session
        /// <summary>
        /// Runs the whole save in one pass and reports every outcome through message boxes. The
        /// finally block closes mcon whichever branch ran or threw. The result depends on the order
        /// of the radio buttons and checkbox tests: whether the session exists, the validator, the
        /// day-end check, "AS" or "CN", single or all firms, and then the active-status toggle.
        /// </summary>
        void SAVESESSION()
        {
            try
            {
                // The session text is the only field required in every mode. The checks run in
                // order and stop at the first empty field: they show its message, move focus there
                // and save nothing.
                if (string.IsNullOrEmpty(cmbSession.Text.Trim()))
                {
                    MessageBox.Show("Session Shouldn't Empty");
                    cmbSession.Focus();
                }
                else if (string.IsNullOrEmpty(cmbDrive.Text.Trim()) && rbtnCreateNew.Checked == true)
                {
                    MessageBox.Show("Drive Shouldn't Empty");
                    cmbDrive.Focus();
                }
                else if (string.IsNullOrEmpty(txtServernm.Text.Trim()) && rbtnCreateNew.Checked == true)
                {
                    MessageBox.Show("Server Name Shouldn't Empty");
                    txtServernm.Focus();
                }
                else if (string.IsNullOrEmpty(txtDBName.Text.Trim()) && rbtnCreateNew.Checked == true)
                {
                    MessageBox.Show("Database Name Shouldn't Empty");
                    txtDBName.Focus();
                }
                else
                {
                    #region Session AlreadyExist
                    // Looks up the typed session for the current firm only. The same session text
                    // under another firm does not count as existing.
                    mcon.Open();
                    string str = "select Session from AUTO_Session where Session=@Session and Firm=@Firm";
                    cmd = new SqlCommand(str, mcon);
                    cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    readSession = cmd.ExecuteReader();
                    // HasRows is read while mcon is still open, so the result is kept in a local
                    // before the connection closes. Everything after this depends on that stored
                    // flag, not on the reader.
                    bool check = (readSession != null) && (readSession.HasRows);
                    mcon.Close();
                    // Existing session: no new row is inserted. The only change possible is to its
                    // Status and dates, and only if ValidateFinancialYearUpdate agrees.
                    if (check)
                    {
                        if (ValidateFinancialYearUpdate(cmbSession.Text.Trim()))
                        {
                            // Making this session active takes two steps in order. First every
                            // session of the firm is set to 'False', then this one is set to
                            // 'True'. That order leaves exactly one active row for the firm; in
                            // the reverse order the second update would clear this row as well.
                            if (chkSession.Checked == true)
                            {
                                String oldStatus = "update AUTO_Session set Status='False' where Firm=@Firm";
                                cmd = new SqlCommand(oldStatus, mcon);
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                mcon.Open();
                                cmd.ExecuteNonQuery();
                                mcon.Close();

                                // Only this branch rewrites StartDate and EndDate for an existing
                                // session. Both come from the date pickers' text through
                                // Convert.ToDateTime, which parses with the current culture.
                                String NewStatus = "update AUTO_Session set Status='True',StartDate=@StartDate,EndDate=@EndDate where Session=@Session and Firm=@Firm";
                                cmd = new SqlCommand(NewStatus, mcon);
                                cmd.Parameters.AddWithValue("@StartDate", Convert.ToDateTime(dateStart.Text));
                                cmd.Parameters.AddWithValue("@EndDate", Convert.ToDateTime(dateEnd.Text));
                                cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                mcon.Open();
                                cmd.ExecuteNonQuery();
                                mcon.Close();
                            }
                            // With the checkbox cleared, only this session is deactivated. Any
                            // other active session of the firm stays as it is.
                            if (chkSession.Checked == false)
                            {
                                String oldStatus = "update AUTO_Session set Status='False' where Session=@Session and Firm=@Firm";
                                cmd = new SqlCommand(oldStatus, mcon);
                                cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                mcon.Open();
                                cmd.ExecuteNonQuery();
                                mcon.Close();
                            }
                        }
                        // The "MODIFY" log entry and the "already exists" message appear whether
                        // or not ValidateFinancialYearUpdate allowed the update. After them the
                        // session box is cleared for new input.
                        CAPTUREOPERATIONALLOG("MODIFY");
                        MessageBox.Show("Session Already Exist");
                        cmbSession.Text = "";
                        cmbSession.Focus();
                    }
                    #endregion
                    else
                    {
                        #region Else
                        // New session: nothing is written unless ValidateFinancialYear accepts the
                        // typed session. If it rejects it, this method takes no further action.
                        if (ValidateFinancialYear(cmbSession.Text.Trim()))
                        {
                            // DAYENDSESSION must return true before a new session can be created.
                            // Otherwise the day-end message below is shown and focus returns to
                            // the session box.
                            if (DAYENDSESSION())
                            {
                                // ssntype is a form field set here from the radio buttons. "AS" is
                                // used when rbtnAttachSame is checked; any other state gives "CN".
                                // The value is then stored in every inserted AUTO_Session row.
                                if (rbtnAttachSame.Checked == true)
                                {
                                    ssntype = "AS";
                                }
                                else
                                {
                                    ssntype = "CN";
                                }

                                if (ssntype == "CN")
                                {
                                    // Creating a new database needs the user's explicit OK. If
                                    // they choose Cancel, no file, row or database is created in
                                    // this branch.
                                    DialogResult drDailog = MessageBox.Show("Are you sure want to create new db ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                                    if (drDailog == System.Windows.Forms.DialogResult.OK)
                                    {
                                        // The database name is checked again here. The earlier
                                        // test only applied when rbtnCreateNew is checked, but
                                        // this path runs whenever rbtnAttachSame is not.
                                        if (string.IsNullOrEmpty(txtDBName.Text.Trim()))
                                        {
                                            MessageBox.Show("Database Name Shouldn't Empty");
                                        }
                                        else
                                        {
                                            string dbname = txtDBName.Text.Trim();
                                            string servername = txtServernm.Text.Trim();
                                            string uid = this.uid;
                                            string pwd = this.pwd;
                                            // Builds one comma-separated line: database, server,
                                            // the form's uid and pwd fields, then six fixed "1"
                                            // fields. For example, names D, S, U and P give
                                            // "D,S,U,P,1,1,1,1,1,1". A comma inside any of the
                                            // values would shift the fields that follow.
                                            dbname = dbname + "," + servername;
                                            dbname = dbname + "," + uid;
                                            dbname = dbname + "," + pwd + ",1,1,1,1,1,1";
                                            // newfileName is the full path, made by appending
                                            // straight to reportpath, so reportpath must already
                                            // end with a separator. filetext is just the file
                                            // name, and that is what goes into the FileName
                                            // column.
                                            newfileName = reportpath + "TerminalInfo" + cmbSession.Text.Trim() + ".txt";
                                            filetext = "TerminalInfo" + cmbSession.Text.Trim() + ".txt";

                                            // Any earlier file for the same session is removed
                                            // first, so the new file holds only the line written
                                            // below.
                                            if (File.Exists(newfileName))
                                            {                                              
                                                File.Delete(newfileName);                                               
                                            }   
                                            // The using block flushes and closes the writer before
                                            // the inserts run. The file holds exactly one line:
                                            // the encrypted connection text from
                                            // DataLAccess.Encrypt.
                                            using (StreamWriter fileopen = File.CreateText(newfileName))
                                            {
                                                fileopen.WriteLine(DataLAccess.Encrypt(dbname));
                                            }
                                            // The single-firm and all-firm tests are separate ifs,
                                            // not an else pair. If neither radio button is
                                            // checked, no AUTO_Session row is inserted here, but
                                            // NEWDBCREATION still runs.
                                            if (rbtnSINGLEFIRM.Checked == true)
                                            {
                                                String InsertSession = "insert into AUTO_Session(Session,Running_Date,StartDate,EndDate,SsnType,FileName,Status,Firm)values(@Session,@Running_Date,@StartDate,@EndDate,@SsnType,@FileName,@Status,@Firm)";
                                                cmd = new SqlCommand(InsertSession, mcon);
                                                cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                                // Running_Date is stored as a "dd/MM/yyyy" string
                                                // made from the start date. StartDate and EndDate
                                                // are passed as DateTime values.
                                                cmd.Parameters.AddWithValue("@Running_Date", Convert.ToDateTime(dateStart.Text).ToString("dd/MM/yyyy"));
                                                cmd.Parameters.AddWithValue("@StartDate", Convert.ToDateTime(dateStart.Text));
                                                cmd.Parameters.AddWithValue("@EndDate", Convert.ToDateTime(dateEnd.Text));
                                                cmd.Parameters.AddWithValue("@SsnType", ssntype);
                                                cmd.Parameters.AddWithValue("@FileName", filetext);
                                                // Every new row starts with Status 'False'. The
                                                // checkbox block that follows decides whether it
                                                // becomes the firm's active session.
                                                cmd.Parameters.AddWithValue("@Status", "False");
                                                cmd.Parameters.AddWithValue("@Firm", firm);
                                                mcon.Open();
                                                cmd.ExecuteNonQuery();
                                                mcon.Close();

                                                // Same deactivate-all-then-activate order as for an
                                                // existing session. The firm's other sessions must
                                                // be cleared first, or the new row would be cleared
                                                // too.
                                                if (chkSession.Checked == true)
                                                {
                                                    String oldStatus = "update AUTO_Session set Status='False' where Firm=@Firm";
                                                    cmd = new SqlCommand(oldStatus, mcon);
                                                    cmd.Parameters.AddWithValue("@Firm", firm);
                                                    mcon.Open();
                                                    cmd.ExecuteNonQuery();
                                                    mcon.Close();

                                                    String InsertStat = "update AUTO_Session set Status='True' where Session=@Session and Firm=@Firm";
                                                    cmd = new SqlCommand(InsertStat, mcon);
                                                    cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                                    cmd.Parameters.AddWithValue("@Firm", firm);
                                                    mcon.Open();
                                                    cmd.ExecuteNonQuery();
                                                    mcon.Close();
                                                }
                                                if (chkSession.Checked == false)
                                                {
                                                    String oldStatus = "update AUTO_Session set Status='False' where Session=@Session and Firm=@Firm";
                                                    cmd = new SqlCommand(oldStatus, mcon);
                                                    cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                                    cmd.Parameters.AddWithValue("@Firm", firm);
                                                    mcon.Open();
                                                    cmd.ExecuteNonQuery();
                                                    mcon.Close();
                                                }
                                            }
                                            if (rbtnALLFIRM.Checked == true)
                                            {
                                                // Reads every firm name from AUTO_FIRM with no
                                                // filter. If the table is empty, no row is inserted.
                                                // Each name goes into the Firm column as it stands.
                                                String Firm = "select Company_Name from AUTO_FIRM";
                                                da = new SqlDataAdapter(Firm, mcon);
                                                dt = new DataTable();
                                                da.Fill(dt);
                                                if (dt.Rows.Count > 0)
                                                {
                                                    foreach (DataRow dw in dt.AsEnumerable())
                                                    {
                                                        // One AUTO_Session row is inserted per firm. All of
                                                        // them share the session, dates, ssntype and
                                                        // terminal file name, so every firm points at the
                                                        // same TerminalInfo file.
                                                        String InsertSession = "insert into AUTO_Session(Session,Running_Date,StartDate,EndDate,SsnType,FileName,Status,Firm)values(@Session,@Running_Date,@StartDate,@EndDate,@SsnType,@FileName,@Status,@Firm)";
                                                        cmd = new SqlCommand(InsertSession, mcon);
                                                        cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                                        cmd.Parameters.AddWithValue("@Running_Date", Convert.ToDateTime(dateStart.Text).ToString("dd/MM/yyyy"));
                                                        cmd.Parameters.AddWithValue("@StartDate", Convert.ToDateTime(dateStart.Text));
                                                        cmd.Parameters.AddWithValue("@EndDate", Convert.ToDateTime(dateEnd.Text));
                                                        cmd.Parameters.AddWithValue("@SsnType", ssntype);
                                                        cmd.Parameters.AddWithValue("@FileName", filetext);
                                                        cmd.Parameters.AddWithValue("@Status", "False");
                                                        cmd.Parameters.AddWithValue("@Firm", dw["Company_Name"].ToString());
                                                        mcon.Open();
                                                        cmd.ExecuteNonQuery();
                                                        mcon.Close();

                                                        // The active-status toggle runs per firm inside the
                                                        // loop. Each firm ends with its own single active
                                                        // session, or with the new row inactive if the
                                                        // checkbox is cleared.
                                                        if (chkSession.Checked == true)
                                                        {
                                                            String oldStatus = "update AUTO_Session set Status='False' where Firm=@Firm";
                                                            cmd = new SqlCommand(oldStatus, mcon);
                                                            cmd.Parameters.AddWithValue("@Firm", dw["Company_Name"].ToString());
                                                            mcon.Open();
                                                            cmd.ExecuteNonQuery();
                                                            mcon.Close();

                                                            String InsertStat = "update AUTO_Session set Status='True' where Session=@Session and Firm=@Firm";
                                                            cmd = new SqlCommand(InsertStat, mcon);
                                                            cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                                            cmd.Parameters.AddWithValue("@Firm", dw["Company_Name"].ToString());
                                                            mcon.Open();
                                                            cmd.ExecuteNonQuery();
                                                            mcon.Close();
                                                        }
                                                        if (chkSession.Checked == false)
                                                        {
                                                            String oldStatus = "update AUTO_Session set Status='False' where Session=@Session and Firm=@Firm";
                                                            cmd = new SqlCommand(oldStatus, mcon);
                                                            cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                                            cmd.Parameters.AddWithValue("@Firm", dw["Company_Name"].ToString());
                                                            mcon.Open();
                                                            cmd.ExecuteNonQuery();
                                                            mcon.Close();
                                                        }
                                                    }
                                                }
                                            }
                                            // NEWDBCREATION is called only after the terminal file
                                            // is written and the session rows are inserted, so it
                                            // runs with those already in place.
                                            NEWDBCREATION();
                                        }
                                    }
                                }
                                else
                                {
                                    // Attach mode ("AS"): no new database is created. The new
                                    // session takes copies of the previous session's setup rows.
                                    if (rbtnSINGLEFIRM.Checked == true)
                                    {
                                        String InsertSession = "insert into AUTO_Session(Session,Running_Date,StartDate,EndDate,SsnType,FileName,Status,Firm)values(@Session,@Running_Date,@StartDate,@EndDate,@SsnType,@FileName,@Status,@Firm)";
                                        cmd = new SqlCommand(InsertSession, mcon);
                                        cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Running_Date", Convert.ToDateTime(dateStart.Text).ToString("dd/MM/yyyy"));
                                        cmd.Parameters.AddWithValue("@StartDate", Convert.ToDateTime(dateStart.Text));
                                        cmd.Parameters.AddWithValue("@EndDate", Convert.ToDateTime(dateEnd.Text));
                                        cmd.Parameters.AddWithValue("@SsnType", ssntype);
                                        cmd.Parameters.AddWithValue("@FileName", filetext);
                                        cmd.Parameters.AddWithValue("@Status", "False");
                                        cmd.Parameters.AddWithValue("@Firm", firm);
                                        mcon.Open();
                                        cmd.ExecuteNonQuery();
                                        mcon.Close();

                                        // dnac.CreateConnection is given the firm and
                                        // previoussession. ncon is then built from its connection
                                        // string, and every read and insert in the three copy
                                        // regions below uses ncon. The copies therefore land in
                                        // the same database they are read from, tagged with the
                                        // new session.
                                        dnac.CreateConnection(firm, previoussession);
                                        ncon = new SqlConnection(dnac.SqlCon.ConnectionString);

                                        #region Bind Transaction Type
                                        // Only transaction types with LTrnType 'Ssn' under the
                                        // previous session and this firm are copied. Other types
                                        // are not carried forward.
                                        String TranBind = "select Transaction_Type,Transaction_Description,Transaction_Location,Prefix,Ref_Auto from APOS_Transaction_Type where LTrnType='Ssn' and Session=@Session and Firm=@Firm";
                                        da = new SqlDataAdapter(TranBind, ncon);
                                        da.SelectCommand.Parameters.AddWithValue("@Session", previoussession);
                                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                        dt = new DataTable();
                                        da.Fill(dt);

                                        if (dt.Rows.Count > 0)
                                        {
                                            foreach (DataRow dr in dt.AsEnumerable())
                                            {
                                                String InsertTran = "insert into APOS_Transaction_Type(Transaction_Type,Transaction_Description,LTrnType,Transaction_Location,Ref_Auto,Prefix,Reference_No,Session,Firm)values(@Transaction_Type,@Transaction_Description,@LTrnType,@Transaction_Location,@Ref_Auto,@Prefix,@Reference_No,@Session,@Firm)";
                                                cmd = new SqlCommand(InsertTran, ncon);
                                                cmd.Parameters.AddWithValue("@Transaction_Type", dr["Transaction_Type"].ToString());
                                                cmd.Parameters.AddWithValue("@Transaction_Description", dr["Transaction_Description"].ToString());
                                                cmd.Parameters.AddWithValue("@LTrnType", "Ssn");
                                                cmd.Parameters.AddWithValue("@Transaction_Location", dr["Transaction_Location"].ToString());
                                                cmd.Parameters.AddWithValue("@Ref_Auto", dr["Ref_Auto"].ToString());
                                                cmd.Parameters.AddWithValue("@Prefix", dr["Prefix"].ToString());
                                                // Each copied transaction type starts its reference
                                                // number over at "000001" instead of taking the
                                                // previous session's number.
                                                cmd.Parameters.AddWithValue("@Reference_No", "000001");
                                                cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                                cmd.Parameters.AddWithValue("@Firm", firm);
                                                ncon.Open();
                                                cmd.ExecuteNonQuery();
                                                ncon.Close();
                                            }
                                        }
                                        #endregion

                                        #region Bind Series No
                                        // Both session strings must have the form "part-part", and
                                        // each part must be at least four characters long. If
                                        // there is no '-', the [1] index throws. If a part is
                                        // shorter, Substring(2, 2) throws. Either way the generic
                                        // catch shows the error, after the session row and
                                        // transaction types are already written.
                                        String year1 = previoussession.Split(new[] { '-' })[0];
                                        String year2 = previoussession.Split(new[] { '-' })[1];
                                        String session1 = cmbSession.Text.Trim().Split(new[] { '-' })[0];
                                        String session2 = cmbSession.Text.Trim().Split(new[] { '-' })[1];
                                        // Takes the third and fourth characters of each part. For
                                        // example, previoussession "1122-3344" gives "22" and
                                        // "44", and a new session "5566-7788" gives "66" and "88".
                                        String S1year1 = year1.Substring(2, 2);
                                        String S1year2 = year2.Substring(2, 2);
                                        String S2session1 = session1.Substring(2, 2);
                                        String S2session2 = session2.Substring(2, 2);

                                        String PoramPre = "";
                                        PoramPre = "select OrderBill,Series_No,Skip_Digit,Reset_Daily,Reset_Weekly,Reset_Monthly,POS_Code,Manual,SBS,Type from APOS_Series_Master where Session=@Session and Firm=@Firm";
                                        da = new SqlDataAdapter(PoramPre, ncon);
                                        da.SelectCommand.Parameters.AddWithValue("@Session", previoussession);
                                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                        dt = new DataTable();
                                        da.Fill(dt);

                                        if (dt.Rows.Count > 0)
                                        {
                                            foreach (DataRow dr1 in dt.AsEnumerable())
                                            {
                                                String InsertSeries = "insert into APOS_Series_Master(OrderBill,Series_No,Current_No,Skip_Digit,Reset_Daily,Reset_Weekly,Reset_Monthly,Remark,POS_Code,Manual,SBS,Type,Create_Date,Firm,Session)values(@OrderBill,@Series_No,@Current_No,@Skip_Digit,@Reset_Daily,@Reset_Weekly,@Reset_Monthly,@Remark,@POS_Code,@Manual,@SBS,@Type,@Create_Date,@Firm,@Session)";
                                                cmd = new SqlCommand(InsertSeries, ncon);
                                                cmd.Parameters.AddWithValue("@OrderBill", dr1["OrderBill"].ToString());
                                                // If a series number contains the old short pair,
                                                // every occurrence is replaced by the new pair.
                                                // Continuing the example, "INV/22-44/" becomes
                                                // "INV/66-88/". A series without the pair is copied
                                                // unchanged.
                                                if (dr1["Series_No"].ToString().Contains(S1year1 + "-" + S1year2))
                                                    cmd.Parameters.AddWithValue("@Series_No", dr1["Series_No"].ToString().Replace(S1year1 + "-" + S1year2, S2session1 + "-" + S2session2));
                                                else
                                                    cmd.Parameters.AddWithValue("@Series_No", dr1["Series_No"].ToString());
                                                // Current_No is the (possibly rewritten) series with
                                                // "1" appended. In the example "INV/22-44/" gives
                                                // "INV/66-88/1", and a series without the pair, such
                                                // as "X", gives "X1".
                                                if (dr1["Series_No"].ToString().Contains(S1year1 + "-" + S1year2))
                                                    cmd.Parameters.AddWithValue("@Current_No", dr1["Series_No"].ToString().Replace(S1year1 + "-" + S1year2, S2session1 + "-" + S2session2) + "1");
                                                else
                                                    cmd.Parameters.AddWithValue("@Current_No", dr1["Series_No"].ToString() + "1");
                                                cmd.Parameters.AddWithValue("@Skip_Digit", dr1["Skip_Digit"].ToString());
                                                cmd.Parameters.AddWithValue("@Reset_Daily", dr1["Reset_Daily"].ToString());
                                                cmd.Parameters.AddWithValue("@Reset_Weekly", dr1["Reset_Weekly"].ToString());
                                                cmd.Parameters.AddWithValue("@Reset_Monthly", dr1["Reset_Monthly"].ToString());
                                                cmd.Parameters.AddWithValue("@Remark", "");
                                                cmd.Parameters.AddWithValue("@POS_Code", dr1["POS_Code"].ToString());
                                                cmd.Parameters.AddWithValue("@Manual", dr1["Manual"].ToString());
                                                cmd.Parameters.AddWithValue("@SBS", dr1["SBS"].ToString());
                                                cmd.Parameters.AddWithValue("@Type", dr1["Type"].ToString());
                                                // Create_Date is today's date as a "dd/MM/yyyy"
                                                // string, taken when each row is inserted, not the
                                                // session start date.
                                                cmd.Parameters.AddWithValue("@Create_Date", System.DateTime.Now.ToString("dd/MM/yyyy"));
                                                cmd.Parameters.AddWithValue("@Firm", firm);
                                                cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                                ncon.Open();
                                                cmd.ExecuteNonQuery();
                                                ncon.Close();
                                            }
                                        }
                                        #endregion

                                        #region Configuration
                                        // Copies every AUTO_DBConfig row of the previous session
                                        // and firm. All 22 columns go through ToString, so each
                                        // value is sent as text no matter what type the column
                                        // has.
                                        String newconfig = "select TOTITEM, TOTEMP, TOTSUPP, TOTCUST, TOTBILL, TOTSR, TOTPUR, TOTWAST, TOTRETURN, TOTTISSUE, TOTTRECEIPT, TOTTINTERNAL, TOTAR, TOTAS, TOTDB, TOTORDER, TOTJOB, TOTPACKAGE, TOTPOS, TOTFIRM, PLANTYPE, DF from AUTO_DBConfig where SESSION=@SESSION and FIRM=@FIRM";
                                        da = new SqlDataAdapter(newconfig, ncon);
                                        da.SelectCommand.Parameters.AddWithValue("@SESSION", previoussession);
                                        da.SelectCommand.Parameters.AddWithValue("@FIRM", firm);
                                        dt = new DataTable();
                                        da.Fill(dt);

                                        if (dt.Rows.Count > 0)
                                        {
                                            foreach (DataRow dr in dt.AsEnumerable())
                                            {
                                                // cmd1 is a local command, so the configuration copy
                                                // leaves the shared cmd field alone. ncon is opened
                                                // and closed around each insert.
                                                SqlCommand cmd1 = new SqlCommand("INSERT [dbo].[AUTO_DBConfig] ([TOTITEM], [TOTEMP], [TOTSUPP], [TOTCUST], [TOTBILL], [TOTSR], [TOTPUR], [TOTWAST], [TOTRETURN], [TOTTISSUE], [TOTTRECEIPT], [TOTTINTERNAL], [TOTAR], [TOTAS], [TOTDB], [TOTORDER], [TOTJOB], [TOTPACKAGE], [TOTPOS], [TOTFIRM], [PLANTYPE], [DF], [SESSION], [FIRM]) VALUES (@TOTITEM, @TOTEMP, @TOTSUPP, @TOTCUST, @TOTBILL, @TOTSR, @TOTPUR, @TOTWAST, @TOTRETURN, @TOTTISSUE, @TOTTRECEIPT, @TOTTINTERNAL, @TOTAR, @TOTAS, @TOTDB, @TOTORDER, @TOTJOB, @TOTPACKAGE, @TOTPOS, @TOTFIRM, @PLANTYPE, @DF, @SESSION, @FIRM)", ncon);
                                                cmd1.Parameters.AddWithValue("@TOTITEM", dr["TOTITEM"].ToString());
                                                cmd1.Parameters.AddWithValue("@TOTEMP", dr["TOTEMP"].ToString());
                                                cmd1.Parameters.AddWithValue("@TOTSUPP", dr["TOTSUPP"].ToString());
                                                cmd1.Parameters.AddWithValue("@TOTCUST", dr["TOTCUST"].ToString());
                                                cmd1.Parameters.AddWithValue("@TOTBILL", dr["TOTBILL"].ToString());
                                                cmd1.Parameters.AddWithValue("@TOTSR", dr["TOTSR"].ToString());
                                                cmd1.Parameters.AddWithValue("@TOTPUR", dr["TOTPUR"].ToString());
                                                cmd1.Parameters.AddWithValue("@TOTWAST", dr["TOTWAST"].ToString());
                                                cmd1.Parameters.AddWithValue("@TOTRETURN", dr["TOTRETURN"].ToString());
                                                cmd1.Parameters.AddWithValue("@TOTTISSUE", dr["TOTTISSUE"].ToString());
                                                cmd1.Parameters.AddWithValue("@TOTTRECEIPT", dr["TOTTRECEIPT"].ToString());
                                                cmd1.Parameters.AddWithValue("@TOTTINTERNAL", dr["TOTTINTERNAL"].ToString());
                                                cmd1.Parameters.AddWithValue("@TOTAR", dr["TOTAR"].ToString());
                                                cmd1.Parameters.AddWithValue("@TOTAS", dr["TOTAS"].ToString());
                                                cmd1.Parameters.AddWithValue("@TOTDB", dr["TOTDB"].ToString());
                                                cmd1.Parameters.AddWithValue("@TOTORDER", dr["TOTORDER"].ToString());
                                                cmd1.Parameters.AddWithValue("@TOTJOB", dr["TOTJOB"].ToString());
                                                cmd1.Parameters.AddWithValue("@TOTPACKAGE", dr["TOTPACKAGE"].ToString());
                                                cmd1.Parameters.AddWithValue("@TOTPOS", dr["TOTPOS"].ToString());
                                                cmd1.Parameters.AddWithValue("@TOTFIRM", dr["TOTFIRM"].ToString());
                                                cmd1.Parameters.AddWithValue("@PLANTYPE", dr["PLANTYPE"].ToString());
                                                cmd1.Parameters.AddWithValue("@DF", dr["DF"].ToString());
                                                cmd1.Parameters.AddWithValue("@SESSION", cmbSession.Text.Trim());
                                                cmd1.Parameters.AddWithValue("@FIRM", firm);
                                                ncon.Open();
                                                cmd1.ExecuteNonQuery();
                                                ncon.Close();
                                            }
                                        }
                                        #endregion

                                        // Runs after all three copy regions. The new session
                                        // becomes active, or stays inactive, only once its setup
                                        // rows exist.
                                        if (chkSession.Checked == true)
                                        {
                                            String oldStatus = "update AUTO_Session set Status='False' where Firm=@Firm";
                                            cmd = new SqlCommand(oldStatus, mcon);
                                            cmd.Parameters.AddWithValue("@Firm", firm);
                                            mcon.Open();
                                            cmd.ExecuteNonQuery();
                                            mcon.Close();

                                            String InsertStat = "update AUTO_Session set Status='True' where Session=@Session and Firm=@Firm";
                                            cmd = new SqlCommand(InsertStat, mcon);
                                            cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                            cmd.Parameters.AddWithValue("@Firm", firm);
                                            mcon.Open();
                                            cmd.ExecuteNonQuery();
                                            mcon.Close();
                                        }
                                        if (chkSession.Checked == false)
                                        {
                                            String oldStatus = "update AUTO_Session set Status='False' where Session=@Session and Firm=@Firm";
                                            cmd = new SqlCommand(oldStatus, mcon);
                                            cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                            cmd.Parameters.AddWithValue("@Firm", firm);
                                            mcon.Open();
                                            cmd.ExecuteNonQuery();
                                            mcon.Close();
                                        }
                                    }

                                    // All-firm attach: for each firm in AUTO_FIRM, this inserts
                                    // that firm's session row, copies its three kinds of setup
                                    // rows, and sets its status, before moving to the next firm.
                                    if (rbtnALLFIRM.Checked == true)
                                    {
                                        String Firm = "select Company_Name from AUTO_FIRM";
                                        da = new SqlDataAdapter(Firm, mcon);
                                        dt = new DataTable();
                                        da.Fill(dt);
                                        if (dt.Rows.Count > 0)
                                        {
                                            foreach (DataRow dw in dt.AsEnumerable())
                                            {
                                                String InsertSession = "insert into AUTO_Session(Session,Running_Date,StartDate,EndDate,SsnType,FileName,Status,Firm)values(@Session,@Running_Date,@StartDate,@EndDate,@SsnType,@FileName,@Status,@Firm)";
                                                cmd = new SqlCommand(InsertSession, mcon);
                                                cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                                cmd.Parameters.AddWithValue("@Running_Date", Convert.ToDateTime(dateStart.Text).ToString("dd/MM/yyyy"));
                                                cmd.Parameters.AddWithValue("@StartDate", Convert.ToDateTime(dateStart.Text));
                                                cmd.Parameters.AddWithValue("@EndDate", Convert.ToDateTime(dateEnd.Text));
                                                cmd.Parameters.AddWithValue("@SsnType", ssntype);
                                                cmd.Parameters.AddWithValue("@FileName", filetext);
                                                cmd.Parameters.AddWithValue("@Status", "False");
                                                cmd.Parameters.AddWithValue("@Firm", dw["Company_Name"].ToString());
                                                mcon.Open();
                                                cmd.ExecuteNonQuery();
                                                mcon.Close();

                                                // Inside this loop the connection is made with the
                                                // form's firm and the new session, the same
                                                // arguments on every pass. The company name from the
                                                // row only filters and tags the rows below.
                                                dnac.CreateConnection(firm, cmbSession.Text.Trim());
                                                ncon = new SqlConnection(dnac.SqlCon.ConnectionString);

                                                #region Bind Transaction Type
                                                String TranBind = "select Transaction_Type,Transaction_Description,Transaction_Location,Prefix,Ref_Auto from APOS_Transaction_Type where LTrnType='Ssn' and Session=@Session and Firm=@Firm";
                                                da = new SqlDataAdapter(TranBind, ncon);
                                                // Reads the transaction types that the previous
                                                // session stored under the firm of the current loop
                                                // row, then copies them under the new session for
                                                // that same firm.
                                                da.SelectCommand.Parameters.AddWithValue("@Session", previoussession);
                                                da.SelectCommand.Parameters.AddWithValue("@Firm", dw["Company_Name"].ToString());
                                                dt = new DataTable();
                                                da.Fill(dt);

                                                if (dt.Rows.Count > 0)
                                                {
                                                    foreach (DataRow dr in dt.AsEnumerable())
                                                    {
                                                        String InsertTran = "insert into APOS_Transaction_Type(Transaction_Type,Transaction_Description,LTrnType,Transaction_Location,Ref_Auto,Prefix,Reference_No,Session,Firm)values(@Transaction_Type,@Transaction_Description,@LTrnType,@Transaction_Location,@Ref_Auto,@Prefix,@Reference_No,@Session,@Firm)";
                                                        cmd = new SqlCommand(InsertTran, ncon);
                                                        cmd.Parameters.AddWithValue("@Transaction_Type", dr["Transaction_Type"].ToString());
                                                        cmd.Parameters.AddWithValue("@Transaction_Description", dr["Transaction_Description"].ToString());
                                                        cmd.Parameters.AddWithValue("@LTrnType", "Ssn");
                                                        cmd.Parameters.AddWithValue("@Transaction_Location", dr["Transaction_Location"].ToString());
                                                        cmd.Parameters.AddWithValue("@Ref_Auto", dr["Ref_Auto"].ToString());
                                                        cmd.Parameters.AddWithValue("@Prefix", dr["Prefix"].ToString());
                                                        cmd.Parameters.AddWithValue("@Reference_No", "000001");
                                                        cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                                        cmd.Parameters.AddWithValue("@Firm", dw["Company_Name"].ToString());
                                                        ncon.Open();
                                                        cmd.ExecuteNonQuery();
                                                        ncon.Close();
                                                    }
                                                }
                                                #endregion

                                                #region Bind Series No
                                                String PoramPre = "";
                                                PoramPre = "select OrderBill,Series_No,Skip_Digit,Reset_Daily,Reset_Weekly,Reset_Monthly,POS_Code,Manual,SBS,Type from APOS_Series_Master where Session=@Session and Firm=@Firm";
                                                da = new SqlDataAdapter(PoramPre, ncon);
                                                // Series rows are read from the previous session for
                                                // the firm of the current loop row.
                                                da.SelectCommand.Parameters.AddWithValue("@Session", previoussession);
                                                da.SelectCommand.Parameters.AddWithValue("@Firm", dw["Company_Name"].ToString());
                                                dt = new DataTable();
                                                da.Fill(dt);

                                                if (dt.Rows.Count > 0)
                                                {
                                                    foreach (DataRow dr1 in dt.AsEnumerable())
                                                    {
                                                        String InsertSeries = "insert into APOS_Series_Master(OrderBill,Series_No,Current_No,Skip_Digit,Reset_Daily,Reset_Weekly,Reset_Monthly,Remark,POS_Code,Manual,SBS,Type,Create_Date,Firm,Session)values(@OrderBill,@Series_No,@Current_No,@Skip_Digit,@Reset_Daily,@Reset_Weekly,@Reset_Monthly,@Remark,@POS_Code,@Manual,@SBS,@Type,@Create_Date,@Firm,@Session)";
                                                        cmd = new SqlCommand(InsertSeries, ncon);
                                                        cmd.Parameters.AddWithValue("@OrderBill", dr1["OrderBill"].ToString());
                                                        // In this all-firm path the series number is copied
                                                        // exactly as it was, with no year-pair rewrite.
                                                        // Current_No is still the series with "1" appended.
                                                        cmd.Parameters.AddWithValue("@Series_No", dr1["Series_No"].ToString());
                                                        cmd.Parameters.AddWithValue("@Current_No", dr1["Series_No"].ToString() + "1");
                                                        cmd.Parameters.AddWithValue("@Skip_Digit", dr1["Skip_Digit"].ToString());
                                                        cmd.Parameters.AddWithValue("@Reset_Daily", dr1["Reset_Daily"].ToString());
                                                        cmd.Parameters.AddWithValue("@Reset_Weekly", dr1["Reset_Weekly"].ToString());
                                                        cmd.Parameters.AddWithValue("@Reset_Monthly", dr1["Reset_Monthly"].ToString());
                                                        cmd.Parameters.AddWithValue("@Remark", "");
                                                        cmd.Parameters.AddWithValue("@POS_Code", dr1["POS_Code"].ToString());
                                                        cmd.Parameters.AddWithValue("@Manual", dr1["Manual"].ToString());
                                                        cmd.Parameters.AddWithValue("@SBS", dr1["SBS"].ToString());
                                                        cmd.Parameters.AddWithValue("@Type", dr1["Type"].ToString());
                                                        cmd.Parameters.AddWithValue("@Create_Date", System.DateTime.Now.ToString("dd/MM/yyyy"));
                                                        cmd.Parameters.AddWithValue("@Firm", dw["Company_Name"].ToString());
                                                        cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                                        ncon.Open();
                                                        cmd.ExecuteNonQuery();
                                                        ncon.Close();
                                                    }
                                                }
                                                #endregion

                                                #region Configuration
                                                String newconfig = "select TOTITEM, TOTEMP, TOTSUPP, TOTCUST, TOTBILL, TOTSR, TOTPUR, TOTWAST, TOTRETURN, TOTTISSUE, TOTTRECEIPT, TOTTINTERNAL, TOTAR, TOTAS, TOTDB, TOTORDER, TOTJOB, TOTPACKAGE, TOTPOS, TOTFIRM, PLANTYPE, DF from AUTO_DBConfig where SESSION=@SESSION and FIRM=@FIRM";
                                                da = new SqlDataAdapter(newconfig, ncon);
                                                // Configuration rows are read from the previous
                                                // session for the current loop firm and written back
                                                // under the new session with the same firm.
                                                da.SelectCommand.Parameters.AddWithValue("@SESSION", previoussession);
                                                da.SelectCommand.Parameters.AddWithValue("@FIRM", dw["Company_Name"].ToString());
                                                dt = new DataTable();
                                                da.Fill(dt);

                                                if (dt.Rows.Count > 0)
                                                {
                                                    foreach (DataRow dr in dt.AsEnumerable())
                                                    {
                                                        SqlCommand cmd1 = new SqlCommand("INSERT [dbo].[AUTO_DBConfig] ([TOTITEM], [TOTEMP], [TOTSUPP], [TOTCUST], [TOTBILL], [TOTSR], [TOTPUR], [TOTWAST], [TOTRETURN], [TOTTISSUE], [TOTTRECEIPT], [TOTTINTERNAL], [TOTAR], [TOTAS], [TOTDB], [TOTORDER], [TOTJOB], [TOTPACKAGE], [TOTPOS], [TOTFIRM], [PLANTYPE], [DF], [SESSION], [FIRM]) VALUES (@TOTITEM, @TOTEMP, @TOTSUPP, @TOTCUST, @TOTBILL, @TOTSR, @TOTPUR, @TOTWAST, @TOTRETURN, @TOTTISSUE, @TOTTRECEIPT, @TOTTINTERNAL, @TOTAR, @TOTAS, @TOTDB, @TOTORDER, @TOTJOB, @TOTPACKAGE, @TOTPOS, @TOTFIRM, @PLANTYPE, @DF, @SESSION, @FIRM)", ncon);
                                                        cmd1.Parameters.AddWithValue("@TOTITEM", dr["TOTITEM"].ToString());
                                                        cmd1.Parameters.AddWithValue("@TOTEMP", dr["TOTEMP"].ToString());
                                                        cmd1.Parameters.AddWithValue("@TOTSUPP", dr["TOTSUPP"].ToString());
                                                        cmd1.Parameters.AddWithValue("@TOTCUST", dr["TOTCUST"].ToString());
                                                        cmd1.Parameters.AddWithValue("@TOTBILL", dr["TOTBILL"].ToString());
                                                        cmd1.Parameters.AddWithValue("@TOTSR", dr["TOTSR"].ToString());
                                                        cmd1.Parameters.AddWithValue("@TOTPUR", dr["TOTPUR"].ToString());
                                                        cmd1.Parameters.AddWithValue("@TOTWAST", dr["TOTWAST"].ToString());
                                                        cmd1.Parameters.AddWithValue("@TOTRETURN", dr["TOTRETURN"].ToString());
                                                        cmd1.Parameters.AddWithValue("@TOTTISSUE", dr["TOTTISSUE"].ToString());
                                                        cmd1.Parameters.AddWithValue("@TOTTRECEIPT", dr["TOTTRECEIPT"].ToString());
                                                        cmd1.Parameters.AddWithValue("@TOTTINTERNAL", dr["TOTTINTERNAL"].ToString());
                                                        cmd1.Parameters.AddWithValue("@TOTAR", dr["TOTAR"].ToString());
                                                        cmd1.Parameters.AddWithValue("@TOTAS", dr["TOTAS"].ToString());
                                                        cmd1.Parameters.AddWithValue("@TOTDB", dr["TOTDB"].ToString());
                                                        cmd1.Parameters.AddWithValue("@TOTORDER", dr["TOTORDER"].ToString());
                                                        cmd1.Parameters.AddWithValue("@TOTJOB", dr["TOTJOB"].ToString());
                                                        cmd1.Parameters.AddWithValue("@TOTPACKAGE", dr["TOTPACKAGE"].ToString());
                                                        cmd1.Parameters.AddWithValue("@TOTPOS", dr["TOTPOS"].ToString());
                                                        cmd1.Parameters.AddWithValue("@TOTFIRM", dr["TOTFIRM"].ToString());
                                                        cmd1.Parameters.AddWithValue("@PLANTYPE", dr["PLANTYPE"].ToString());
                                                        cmd1.Parameters.AddWithValue("@DF", dr["DF"].ToString());
                                                        cmd1.Parameters.AddWithValue("@SESSION", cmbSession.Text.Trim());
                                                        cmd1.Parameters.AddWithValue("@FIRM", dw["Company_Name"].ToString());
                                                        ncon.Open();
                                                        cmd1.ExecuteNonQuery();
                                                        ncon.Close();
                                                    }
                                                }
                                                #endregion

                                                // The status toggle is applied to the current loop
                                                // firm alone, so each firm's other sessions are
                                                // cleared only within that firm.
                                                if (chkSession.Checked == true)
                                                {
                                                    String oldStatus = "update AUTO_Session set Status='False' where Firm=@Firm";
                                                    cmd = new SqlCommand(oldStatus, mcon);
                                                    cmd.Parameters.AddWithValue("@Firm", dw["Company_Name"].ToString());
                                                    mcon.Open();
                                                    cmd.ExecuteNonQuery();
                                                    mcon.Close();

                                                    String InsertStat = "update AUTO_Session set Status='True' where Session=@Session and Firm=@Firm";
                                                    cmd = new SqlCommand(InsertStat, mcon);
                                                    cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                                    cmd.Parameters.AddWithValue("@Firm", dw["Company_Name"].ToString());
                                                    mcon.Open();
                                                    cmd.ExecuteNonQuery();
                                                    mcon.Close();
                                                }
                                                if (chkSession.Checked == false)
                                                {
                                                    String oldStatus = "update AUTO_Session set Status='False' where Session=@Session and Firm=@Firm";
                                                    cmd = new SqlCommand(oldStatus, mcon);
                                                    cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                                                    cmd.Parameters.AddWithValue("@Firm", dw["Company_Name"].ToString());
                                                    mcon.Open();
                                                    cmd.ExecuteNonQuery();
                                                    mcon.Close();
                                                }
                                            }
                                        }
                                    }
                                }
                                // The "ADD" log entry and the success message come after both the
                                // "CN" and "AS" branches. They are reached whenever the
                                // financial-year and day-end checks pass.
                                CAPTUREOPERATIONALLOG("ADD");
                                MessageBox.Show("Session Saved Successfully");
                                // In attach mode, or when btntext is "CSDT", the user's login flag
                                // is reset and the application closes. In every other case the
                                // form stays open and the session list is reloaded.
                                if (rbtnAttachSame.Checked || btntext.Equals("CSDT"))
                                {
                                    cmbSession.Text = "";
                                    // Sets Logged to "0" using operationaluid for both @UID and
                                    // @EUID, along with comcode as the company code. This update
                                    // must finish before Application.Exit, or the login would stay
                                    // marked as in use.
                                    String oldStatus = "update AUTO_Login set Logged=@Logged where User_Id=@UID or User_Id=@EUID and Company_Code=@Company_Code";
                                    cmd = new SqlCommand(oldStatus, mcon);
                                    cmd.Parameters.AddWithValue("@Logged", "0");
                                    cmd.Parameters.AddWithValue("@UID", operationaluid);
                                    cmd.Parameters.AddWithValue("@EUID", operationaluid);
                                    cmd.Parameters.AddWithValue("@Company_Code", comcode);
                                    mcon.Open();
                                    cmd.ExecuteNonQuery();
                                    mcon.Close();
                                    Application.Exit();
                                }
                                // Reloads the session choices so the new session appears. This is
                                // not reached in a useful way after Application.Exit has been
                                // requested above.
                                sessionBind();
                            }
                            else
                            {
                                MessageBox.Show("First you need to get the day-end of the current session end date...");
                                cmbSession.Focus();
                            }
                        }
                        #endregion
                    }
                }

            }
            catch (SqlException sqlEX)
            {
                // SQL errors come first because SqlException derives from Exception. Any other
                // failure, such as a date parse or a session-split error, falls through to the
                // second handler. Both only show the message.
                MessageBox.Show(sqlEX.Message, "Error 900", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 904", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Closing an already closed SqlConnection does not throw, so this is harmless when
                // each step has already closed mcon. It matters when an exception leaves mcon open
                // mid-command.
                mcon.Close();
            }
        }
        #endregion
    }
}

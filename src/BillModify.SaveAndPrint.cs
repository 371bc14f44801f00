/*
 * Checks the fields of an edited bill, saves it through BILLUPDATE, records a MODIFY log entry and
 * a QR code, may send an amount-change alert, and then reprints the bill through Crystal Reports.
 * The layout comes from btype, or from billformat when sformat is "Y", and a chain of btype tests
 * picks the queries and the subreport bindings. Most layouts first build a one-row consignee
 * DataTable from the bill's ConsCustCode; GT3-B16 instead binds the linked refund bill's lines.
 * Every branch prints `copies` separate single-copy jobs and, when wasalembill is "Y", exports
 * each one to PDF, hands it to the WhatsApp sender and deletes it. Form fields such as dtConsignee
 * and consigneeoutput are overwritten as the method runs, and the finally block closes con on
 * every exit.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using POS.Class;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace POS
{
    public partial class BillModify : Form
    {
		 /// <summary>
		 /// Validates the edited bill, saves it, logs it, optionally alerts on the amount change,
		 /// then reprints it in the layout chosen by btype. The first failing check shows a tooltip
		 /// on its field and stops; nothing is saved in that case.
		 /// </summary>
		 private void SAVEBMPRINT()
        {
            // The settlement lookup, the checks, the save, the alert and every printed copy all
            // sit inside this one try. An exception raised after BILLUPDATE has returned true
            // therefore leaves the bill saved and logged, and the handlers below only report it.
            // The finally block closes con however the method ends: a failed check, the early
            // return, success or an exception.
            try
            {
                // The wait cursor is set before the first database call. It is set back to Default
                // only on the success path after printing and in the two catch blocks.
                Cursor.Current = Cursors.WaitCursor;

                // The working date is taken from the MDI parent's title bar text, so the title
                // must hold a d/m/y style date. If it holds none, cldate is empty and
                // Convert.ToDateTime(cldate) throws later, but only when the PDF-by-WhatsApp step
                // runs.
                string firstwin = MdiParent.Text;
                // Matches the first run of three slash-separated digit groups, for example
                // "12/03/2024" inside a longer title string.
                Regex date = new Regex(@"(\d+)[/](\d+)[/](\d+)");
                // Match returns only the first hit, and nothing here checks that the hit is a real
                // date. A digit run such as "99/99/99" still gives a non-empty cldate, which fails
                // only when Convert.ToDateTime parses it in the PDF step. That parse follows the
                // current culture, so on a month-first culture a day-first title is read with day
                // and month swapped whenever both are 12 or below.
                string cldate = date.Match(firstwin).Value;

                // The local part must be 4 to 30 characters long: a letter, then 2 to 28 word
                // characters, dots or hyphens, then a letter or digit. A three-character local
                // part always fails. The domain must start and end with a letter or digit before a
                // dot. The ending must start and end with a letter and may contain dots, so a
                // two-level ending such as "co.in" is accepted.
                remail = new Regex(@"^[a-zA-Z][\w\.-]{2,28}[a-zA-Z0-9]@[a-zA-Z0-9][\w\.-]*[a-zA-Z0-9]\.[a-zA-Z][a-zA-Z\.]*[a-zA-Z]$");
                // The GSTIN pattern starts with a two-digit state code from 01 to 37. That is
                // followed by 5 letters, 4 digits, a letter, a character from 1-9 or A-Z, a
                // literal Z, and a final alphanumeric character. The trailing "+" lets that
                // 13-character body repeat, so the pattern also accepts a string of 15, 28, 41 or
                // more characters.
                rgstin = new Regex(@"^([0]{1}[1-9]{1}|[1-2]{1}[0-9]{1}|[3]{1}[0-7]{1})([a-zA-Z]{5}[0-9]{4}[a-zA-Z]{1}[1-9a-zA-Z]{1}[zZ]{1}[0-9a-zA-Z]{1})+$");
                // The contact number must be exactly mobnolength digits. For example, with
                // mobnolength = 10, "9876543210" passes, while "+919876543210" and "98765 43210"
                // fail.
                rnumber = new Regex(@"^\d{" + mobnolength + "}$");

                // The settlement mode text is looked up here so that the credit-type modes checked
                // below can require a customer name.
                string sqlsettmode = "select Settlement_Mode from APOS_Settlement_Master where Settlement_Code=@Settlement_Code";
                // The adapter and DataSet made here are stored in form fields, and each later
                // query replaces them again. After the method ends they hold whichever query ran
                // last.
                da = new SqlDataAdapter(sqlsettmode, con);
                // The settlement code is the combo's trimmed text, so a typed code is looked up
                // the same way as a selected one.
                da.SelectCommand.Parameters.AddWithValue("@Settlement_Code", cmbSMode.Text.Trim());
                ds = new DataSet();
                // Fill opens con if it is closed and closes it again afterwards, so this lookup
                // needs no explicit Open. The result is stored in a DataTable named
                // "APOS_Settlement_Master", and the next lines find it by that name.
                da.Fill(ds, "APOS_Settlement_Master");
                // The query has no ORDER BY. If several rows share the code, the first row
                // returned is the one used.
                if (ds.Tables["APOS_Settlement_Master"].Rows.Count > 0)
                {
                    // getsettmode is a form field. It holds the mode text that the customer-name
                    // check compares against.
                    getsettmode = ds.Tables["APOS_Settlement_Master"].Rows[0]["Settlement_Mode"].ToString();
                }
                else
                {
                    // An unknown settlement code leaves the mode empty, so the customer-name rule
                    // for credit modes does not apply.
                    getsettmode = "";
                }

                #region Validation
                // The order of these checks sets which field gets focus first. Required fields are
                // checked before format checks, and consignee checks come last.
                if (string.IsNullOrEmpty(getposcode))
                {
                    // This check tests getposcode, not cmbPOS.Text. getposcode is not set in this
                    // method, so it must already hold the chosen POS code when saving starts.
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Please Select POS Code", cmbPOS);
                    cmbPOS.Focus();
                }
                else if (string.IsNullOrEmpty(txtBillNo.Text.Trim()))
                {
                    // The text is trimmed before the empty test, so a bill number made only of
                    // spaces counts as empty and stops the save here.
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Bill No. Should not Empty", txtBillNo);
                    txtBillNo.Focus();
                }
                else if (string.IsNullOrEmpty(txtCCode.Text.Trim()))
                {
                    // Only the customer code is required at this point. The customer name is
                    // required further down, and only for the two credit settlement modes.
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Customer Should not Empty", txtCCode);
                    txtCCode.Focus();
                }
                else if (string.IsNullOrEmpty(cmbReason.Text.Trim()))
                {
                    // The reason is read from the combo's text, so a typed reason that is not one
                    // of the list items is accepted.
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Please Enter Reason for Bill Modify", cmbReason);
                    cmbReason.Focus();
                }
                else if (!string.IsNullOrEmpty(txtContactNo.Text.Trim()) && !rnumber.IsMatch(txtContactNo.Text.Trim()))
                {
                    // A blank contact number is allowed. A filled one must be digits only and
                    // exactly mobnolength long, so with mobnolength = 10 an 11-digit number fails
                    // here, and so does a 10-digit number containing a space.
                    tooltip.ToolTipTitle = "Wrong Input";
                    tooltip.Show("Enter " + mobnolength + " digit contact no ", txtContactNo);
                    txtContactNo.Focus();
                }
                else if (string.IsNullOrEmpty(txtCName.Text.Trim()) && (getsettmode.Equals("A - A/C RECEIVABLE", StringComparison.InvariantCultureIgnoreCase) || getsettmode.Equals("G - CUSTOMER CREDIT", StringComparison.InvariantCultureIgnoreCase)))
                {
                    // The mode names are compared with InvariantCultureIgnoreCase, so a lower-case
                    // mode text also requires a name, while an unknown settlement code (empty
                    // mode) never does. The contact check comes earlier in the chain, so a bad
                    // contact number is reported before a missing name.
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Please Enter Customer Name", txtCName);
                    txtCName.Focus();
                }
                else if (cmbInvType.Text.Trim().Equals("B2B") && string.IsNullOrEmpty(txtGSTINNO.Text.Trim()))
                {
                    // "B2B" is compared with the default ordinal, case-sensitive Equals. Only the
                    // exact text "B2B" makes the GSTIN mandatory; "b2b" does not.
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Please Enter GSTIN No.", txtGSTINNO);
                    txtGSTINNO.Focus();
                }
                else if (!string.IsNullOrEmpty(txtGSTINNO.Text.Trim()) && !rgstin.IsMatch(txtGSTINNO.Text.Trim()))
                {
                    // The format check runs for every invoice type, so a GSTIN typed on a non-B2B
                    // bill must still match rgstin. The pattern accepts lower-case letters, for
                    // example "27abcde1234f1z5".
                    tooltip.ToolTipTitle = "Wrong Input";
                    tooltip.Show("Please Enter Correct GSTIN No.", txtGSTINNO);
                    txtGSTINNO.Focus();
                }
                else if (!string.IsNullOrEmpty(txtEMAILID.Text.Trim()) && !remail.IsMatch(txtEMAILID.Text.Trim()))
                {
                    // Email is optional for the customer. Only a non-blank value is tested against
                    // remail.
                    tooltip.ToolTipTitle = "Wrong Input";
                    tooltip.Show("Please Enter Correct Email Id", txtEMAILID);
                    txtEMAILID.Focus();
                }
                else if (chkActConsignee.Checked && string.IsNullOrEmpty(txtConsCustCode.Text.Trim()))
                {
                    // The consignee checks run only when chkActConsignee is ticked. With it
                    // ticked, the consignee code is the only required field; mobile, GSTIN and
                    // email are optional but must be valid when filled.
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Consigneer Should not Empty", txtConsCustCode);
                    txtConsCustCode.Focus();
                }
                else if (chkActConsignee.Checked && !string.IsNullOrEmpty(txtConsMobNo.Text.Trim()) && !rnumber.IsMatch(txtConsMobNo.Text.Trim()))
                {
                    // The consignee mobile uses the same rnumber pattern as the customer's contact
                    // number, and therefore the same mobnolength.
                    tooltip.ToolTipTitle = "Wrong Input";
                    tooltip.Show("Enter " + mobnolength + " digit contact no ", txtConsMobNo);
                    txtConsMobNo.Focus();
                }
                else if (chkActConsignee.Checked && !string.IsNullOrEmpty(txtConsGstIn.Text.Trim()) && !rgstin.IsMatch(txtConsGstIn.Text.Trim()))
                {
                    // The consignee GSTIN is checked only for format. Unlike the customer GSTIN,
                    // it is never required by invoice type.
                    tooltip.ToolTipTitle = "Wrong Input";
                    tooltip.Show("Please Enter Correct GSTIN No.", txtConsGstIn);
                    txtConsGstIn.Focus();
                }
                else if (chkActConsignee.Checked && !string.IsNullOrEmpty(txtConsEmailId.Text.Trim()) && !remail.IsMatch(txtConsEmailId.Text.Trim()))
                {
                    // This is the last check. Reaching the else below means every condition above
                    // was false and nothing has been written yet.
                    tooltip.ToolTipTitle = "Wrong Input";
                    tooltip.Show("Please Enter Correct Email Id", txtConsEmailId);
                    txtConsEmailId.Focus();
                }
                else
                {
                    // The order matters. The bill is saved first, then the log entry is written,
                    // then the QR code is generated, and only after that is the reprint query run.
                    // This way the printout and the QR image reflect the saved change.
                    if (!BILLUPDATE()) return;
                    // The literal "MODIFY" is passed on each successful save. The log call runs
                    // before the amount parsing and the printing, so a later failure still leaves
                    // the log entry in place.
                    CAPTUREOPERATIONALLOG("MODIFY");
                    // Nothing here inspects what this call produces. If it throws, the catch
                    // blocks report the error and the alert and reprint are skipped, but the saved
                    // bill and the log entry remain.
                    GENERATEQRCODE();

                    // admbillno is a form field set from the trimmed bill number. The alert calls
                    // below receive it rather than the text box.
                    admbillno = txtBillNo.Text.Trim();
                    // The amount reported as the new total is gross amount plus advance, formatted
                    // to two decimals. For example, 1180.5 + 200 gives "1380.50". Either text box
                    // holding a non-numeric value throws a FormatException, and that happens after
                    // the bill has already been saved.
                    billnewamt = (Convert.ToDouble(txtGAMT.Text.Trim()) + Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                    // The owner alert about the amount change is sent only when smsbmamt is "Y".
                    // The method is chosen by defmsgtype: WhatsApp automation or the SMS route.
                    if (smsbmamt == "Y")
                    {
                        // The type name is matched with an exact, case-sensitive comparison. Any
                        // other value of defmsgtype, including an empty setting, goes to the SMS
                        // route.
                        if (defmsgtype.Equals("Whats App Automation"))
                        {
                            // billoldamt is not assigned in this method, so the alert carries
                            // whatever old amount the form held when saving began. billnewamt was
                            // parsed and formatted with the current culture, so on a comma-decimal
                            // culture it is sent as, for example, "1380,50".
                            WHATSAPPAUTOMATION.SendBMAmtAdminSms(txtCName, OPHNO, admbillno, billoldamt, billnewamt, defmsgtype, firm,session);
                        }
                        else
                        {
                            // The SMS route takes the same eight arguments in the same order as
                            // the WhatsApp call. That includes the name text box itself rather
                            // than its text.
                            SENDSMSBMAMTADMIN.SendSms(txtCName, OPHNO, admbillno, billoldamt, billnewamt, defmsgtype, firm,session);
                        }
                    }
                    

                    //Printing

                    if (sformat == "Y")
                    {
                        // When sformat is "Y", the configured billformat overrides btype.
                        // BillTypeConfigure then runs with that value before the branch below
                        // picks a layout.
                        btype = billformat;
                    }
                    
                    // This call runs on every successful save, after any sformat override. The
                    // if-chain below reads btype as it stands once this call returns.
                    BillTypeConfigure();
                                                // Each branch below loads the .rpt named after btype
                                                // (GT3-B7 always loads GT7.rpt instead). Each branch
                                                // binds the subreport data sources by index, so the
                                                // subreport order in the .rpt file must match these
                                                // indexes.
                                                if (btype == "GA4-B1" || btype == "GA4-B11")
                    {
                        // This consignee code lookup passes @Date as a DateTime. The main bill
                        // query below passes the date as text and converts it with SQL style 103
                        // (dd/mm/yyyy). Both must refer to the same bill date.
                        string sqlcons = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and Date=@Date and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                        // A new adapter is built for each query in this branch. Its SelectCommand
                        // starts with no parameters, so the five added below are all it sends.
                        da = new SqlDataAdapter(sqlcons, con);
                        // The bill number is trimmed here and in every later query, so every
                        // lookup for this bill uses the same key text.
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        // Convert.ToDateTime parses dateBill.Text with the current culture and
                        // throws FormatException on text it cannot read. That exception comes
                        // after the bill was saved and is reported by the general catch.
                        da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(dateBill.Text));
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dsCONS = new DataSet();
                        // The result table is named "APOS_BillPrint" so the next line can find it
                        // by name. Only the ConsCustCode of its first row is used.
                        da.Fill(dsCONS, "APOS_BillPrint");
                        // dtConsignee is rebuilt only when the bill row exists. If no row is
                        // found, the field keeps whatever value it held before, and that value is
                        // then bound to the subreport.
                        if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            // dtConsignee is a form field that is replaced, not cleared. A fresh
                            // table with no rows is therefore bound even when the customer lookup
                            // below finds nothing.
                            dtConsignee = new DataTable();
                            // drow stays null unless the customer row exists, and it is used only
                            // inside that check.
                            DataRow drow = null;

                            // All 15 columns are strings because every value copied in below is a
                            // ToString result. Their names must match the fields the consignee
                            // subreport reads.
                            dtConsignee.Columns.Add("Cust_Code", typeof(string));
                            dtConsignee.Columns.Add("Title", typeof(string));
                            dtConsignee.Columns.Add("Cust_Name", typeof(string));
                            dtConsignee.Columns.Add("Cust_Address", typeof(string));
                            dtConsignee.Columns.Add("Cust_Locality", typeof(string));
                            dtConsignee.Columns.Add("Cust_City", typeof(string));
                            dtConsignee.Columns.Add("Cust_State", typeof(string));
                            dtConsignee.Columns.Add("Cust_StateCode", typeof(string));
                            dtConsignee.Columns.Add("Cust_Country", typeof(string));
                            dtConsignee.Columns.Add("Cust_Pincode", typeof(string));
                            dtConsignee.Columns.Add("Cust_MobileNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_EmailId", typeof(string));
                            dtConsignee.Columns.Add("Cust_PANNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_AADHAR", typeof(string));
                            dtConsignee.Columns.Add("Cust_TINNO", typeof(string));
                            // consigneeoutput is reset here because it is a field and is appended
                            // to. Without the reset, a second print would repeat the previous
                            // address.
                            consigneeoutput = "";
                            // The customer is fetched by code alone, with no firm or POS filter.
                            // If the code matches several rows, only the first is read.
                            string sqlc = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                            da = new SqlDataAdapter(sqlc, con);
                            // Rows.Count > 0 only shows that the bill row exists, not that a
                            // consignee was recorded on it. A NULL ConsCustCode becomes an empty
                            // string through ToString, and this query still runs with that empty
                            // code.
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                            dsConsignee = new DataSet();
                            // Inside its own DataSet the customer result is stored under the name
                            // "APOS_BillPrint". The name is only a label, which the following
                            // lines use to reach the row.
                            da.Fill(dsConsignee, "APOS_BillPrint");

                            // With no matching customer, dtConsignee keeps its columns and has no
                            // row, and consigneeoutput stays empty.
                            if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                // The address is built as "Address, Locality, City, State-
                                // StateCode" followed by a newline, then ", Country - Pincode".
                                // For example: "12 Main Rd, Ward 5, Pune, Maharashtra- 27\n, India
                                // - 411001". When the state is empty, a newline is added in its
                                // place. Combined with the newline from an empty state code, that
                                // gives a blank line.
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim();
                                // Each emptiness test looks at the untrimmed value, while the
                                // appended text is trimmed. A Locality of only spaces therefore
                                // still adds a bare ", ": Address "X" and Locality "  " give "X,
                                // ".
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim();
                                // An empty State adds "\n" in place of ", State". With State
                                // empty, City "C" and StateCode "SC", the first line ends "X, C\n-
                                // SC\n".
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim();
                                // Both outcomes of this test end in "\n", so country and pincode
                                // always start a new line. If every field except Pincode "P" is
                                // empty, the result is "\n\n - P".
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n";
                                // With Country empty and Pincode "P", the second line is " - P",
                                // starting with a space and a dash.
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim();
                                // Pincode is the last piece and adds no trailing newline.
                                // consigneeoutput therefore ends with the pincode, or with the
                                // second newline when both country and pincode are empty.
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim();

                                // NewRow gives a row shaped by the 15 columns above. The row
                                // becomes part of the table only at Rows.Add.
                                drow = dtConsignee.NewRow();
                                // Cust_Code comes from the bill's ConsCustCode, because the
                                // customer query does not select the code.
                                drow["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                                drow["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                                drow["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                                // The Cust_Address column carries the combined address text, not
                                // the raw address field. Cust_Locality is never filled.
                                drow["Cust_Address"] = consigneeoutput;
                                // City, State and the other parts are also copied one by one, so
                                // the subreport can show them apart from the combined text in
                                // Cust_Address.
                                drow["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                                drow["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                                drow["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                                drow["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                                // The row reads "Cust_Pincode" while the query returns
                                // "Cust_PinCode". DataRow name lookups fall back to a
                                // case-insensitive match, so the selected column is found;
                                // "Cust_TINNo" below works the same way.
                                drow["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                                drow["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                                drow["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                                drow["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                                drow["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                                drow["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();

                                // At most one row is added, so the subreport receives either one
                                // consignee or none.
                                dtConsignee.Rows.Add(drow);
                            }
                        }
                        // Bill lines are sorted by the letter prefix of S_No and then by its
                        // numeric part, so that "A2" sorts before "A10". Any S_No with no digit
                        // makes PATINDEX return 0, and then LEFT receives -1 and the query fails.
                        // Any non-digit after the first digit makes the CONVERT to INT fail.
                        string sql = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.BarCode, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Company_Code,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_Locality,APOS_Customer.Cust_PinCode,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_EmailId,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_PMBNo,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code " +
                                     " where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@Date,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                        // The query inner-joins APOS_Billing to five other tables. A bill line
                        // with no matching purchase, bill-print, sale-info, item-master or
                        // customer row drops out of the printout rather than printing blank
                        // fields.
                        da = new SqlDataAdapter(sql, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        // Here @Date is the raw dateBill text, which SQL reads with style 103 as
                        // day/month/year. Text in any other layout makes the CONVERT fail, and
                        // that failure surfaces as a SqlException.
                        da.SelectCommand.Parameters.AddWithValue("@Date", dateBill.Text);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        dt = new DataTable();
                        // Filling a bare DataTable takes the first result set. dt is not checked
                        // for rows before it is bound, so a bill whose lines all drop out of the
                        // joins is still printed with no line rows.
                        da.Fill(dt);
                        // Each copy gets its own ReportDocument and its own print job of one copy.
                        // When wasalembill is "Y", the PDF is also exported and sent once for
                        // every copy.
                        for (int k = 0; k < copies; k++)
                        {
                            // A new ReportDocument is loaded for each copy. With copies = 3 that
                            // means three Loads, three single-copy jobs and, with wasalembill set,
                            // three PDF sends. With copies at 0 or below nothing prints, and the
                            // form is still cleared afterwards.
                            ReportDocument crystalReport = new ReportDocument();
                            // The path is built by plain concatenation, so reportpath must end
                            // with a directory separator. For btype "GA4-B1" the file read is
                            // reportpath followed by "GA4-B1.rpt".
                            crystalReport.Load(reportpath + btype + ".rpt");
                            // In this layout subreport 0 takes the consignee data, and no other
                            // subreport is bound.
                            crystalReport.Subreports[0].SetDataSource(dtConsignee);
                            // The main report gets the bill-line rows. The same dt is reused for
                            // every copy.
                            crystalReport.SetDataSource(dt);
                            // PQRPATH uses the per-bill QR image only when the file exists and
                            // showdefqr is "N". Otherwise it falls back to DEFBANKPQR.jpg in the
                            // report folder. The folder is path when qronnetworkpath is "N", and
                            // networkpath in every other case. The file name is POS code, the
                            // cleaned bill number and the session, for example
                            // "P01-B123-2024PQR.jpg".
                            crystalReport.SetParameterValue("PQRPATH", (File.Exists(((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg")) && showdefqr.Equals("N") ? ((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg") : (reportpath + "DEFBANKPQR.jpg")));
                            // This layout passes firm as CMPNAME and sets no Header parameter,
                            // unlike most later branches, which pass cmpname as Header. Each
                            // parameter name must exist in the loaded .rpt.
                            crystalReport.SetParameterValue("CMPNAME", firm);
                            crystalReport.SetParameterValue("CSNAME", comsname);
                            // Every copy is labelled "ORIGINAL"; no copy is marked as a duplicate.
                            crystalReport.SetParameterValue("BILLCOPY", "ORIGINAL");
                            // sno and comsname are not set in this method, so they carry whatever
                            // values the form already holds.
                            crystalReport.SetParameterValue("SNO", sno);
                            // The printer name is set on each new document before printing,
                            // because each copy starts from a freshly loaded report.
                            crystalReport.PrintOptions.PrinterName = printernm;
                            // Prints one copy, collated, with the page range 0 to 0, which prints
                            // all pages.
                            crystalReport.PrintToPrinter(1, true, 0, 0);

                            // The PDF is written to path and passed to the WhatsApp sender, then
                            // deleted right away. The sender must therefore have finished reading
                            // the file before it returns.
                            if (wasalembill == "Y")
                            {
                                // The PDF name is the cleaned bill number, "-MBill-", and the
                                // working date in "dd MMMM yyyy" form. For example: "B123-MBill-12
                                // March 2024.pdf". Month names follow the current culture.
                                crystalReport.ExportToDisk(ExportFormatType.PortableDocFormat, path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-MBill-" + Convert.ToDateTime(cldate).ToString("dd MMMM yyyy") + ".pdf");
                                // The sender gets the path that was just exported and the
                                // contact-number text box. Validation allows a blank contact
                                // number, so this call can receive an empty number.
                                WHATSAPPAUTOMATION.SendSaleMBillSms(path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-MBill-" + Convert.ToDateTime(cldate).ToString("dd MMMM yyyy") + ".pdf", txtContactNo, defmsgtype, firm,session);
                                // Every copy writes, sends and removes a file with the same name,
                                // so at most one such PDF exists at any time.
                                System.IO.File.Delete(Path.Combine(path, REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-MBill-" + Convert.ToDateTime(cldate).ToString("dd MMMM yyyy") + ".pdf"));
                            }

                            // The report is closed and disposed on every copy so that its engine
                            // resources do not pile up across the copies loop.
                            crystalReport.Close();
                            crystalReport.Dispose();
                        }

                    }
                    else if (btype == "GA5-B1" || btype == "GA5-B4")
                    {
                        // This branch repeats the consignee build of the GA4-B1 branch line for
                        // line. Only the bill query and the report parameters differ.
                        string sqlcons = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and Date=@Date and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                        da = new SqlDataAdapter(sqlcons, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        // As before, the consignee lookup takes a parsed DateTime, while the bill
                        // query below takes the raw text.
                        da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(dateBill.Text));
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dsCONS = new DataSet();
                        da.Fill(dsCONS, "APOS_BillPrint");
                        // Rows.Count is tested before Rows[0] is read, so a missing bill row skips
                        // the consignee step instead of throwing.
                        if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            dtConsignee = new DataTable();
                            DataRow drow = null;

                            dtConsignee.Columns.Add("Cust_Code", typeof(string));
                            dtConsignee.Columns.Add("Title", typeof(string));
                            dtConsignee.Columns.Add("Cust_Name", typeof(string));
                            dtConsignee.Columns.Add("Cust_Address", typeof(string));
                            dtConsignee.Columns.Add("Cust_Locality", typeof(string));
                            dtConsignee.Columns.Add("Cust_City", typeof(string));
                            dtConsignee.Columns.Add("Cust_State", typeof(string));
                            dtConsignee.Columns.Add("Cust_StateCode", typeof(string));
                            dtConsignee.Columns.Add("Cust_Country", typeof(string));
                            dtConsignee.Columns.Add("Cust_Pincode", typeof(string));
                            dtConsignee.Columns.Add("Cust_MobileNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_EmailId", typeof(string));
                            dtConsignee.Columns.Add("Cust_PANNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_AADHAR", typeof(string));
                            dtConsignee.Columns.Add("Cust_TINNO", typeof(string));
                            consigneeoutput = "";
                            string sqlc = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                            da = new SqlDataAdapter(sqlc, con);
                            // The customer code is read from row 0 of the bill lookup, and a NULL
                            // code becomes an empty string.
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                            dsConsignee = new DataSet();
                            da.Fill(dsConsignee, "APOS_BillPrint");

                            // The address pieces below use the same order and separators as the
                            // GA4-B1 branch, so both layouts print the same consignee text.
                            if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n";
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim();

                                drow = dtConsignee.NewRow();
                                // Cust_Code again comes from the bill, not from the customer row.
                                drow["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                                drow["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                                drow["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                                drow["Cust_Address"] = consigneeoutput;
                                drow["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                                drow["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                                drow["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                                drow["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                                drow["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                                drow["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                                drow["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                                drow["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                                drow["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                                drow["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();

                                dtConsignee.Rows.Add(drow);
                            }
                        }
                        // The column list must match the fields the GA5 .rpt files expect; a
                        // missing column makes the report fail when it loads or prints.
                        string sql = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_Locality,APOS_Customer.Cust_PinCode,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Point as RPoint,APOS_Customer.Cust_PMBNo,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon," +
                                     "APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code " +
                                     " where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@Date,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                        // Compared with the GA4-B1 query, this one adds IType, Cashier, the refund
                        // and credit-note columns, the payment-split amounts (cash, card, credit,
                        // cheque, transfer, wallets, UPI), points and coupon fields, and the
                        // customer's Point as RPoint. It drops BarCode, Company_Code and
                        // Cust_EmailId.
                        da = new SqlDataAdapter(sql, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        // @Date here is the raw text handed to CONVERT with style 103.
                        da.SelectCommand.Parameters.AddWithValue("@Date", dateBill.Text);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        dt = new DataTable();
                        // dt is filled once, because this branch binds no line-level subreport.
                        da.Fill(dt);
                        // k only counts copies; nothing inside the loop reads it.
                        for (int k = 0; k < copies; k++)
                        {
                            // Each copy goes through the same steps as in the first branch: load,
                            // bind, set parameters, print, optional PDF, close.
                            ReportDocument crystalReport = new ReportDocument();
                            crystalReport.Load(reportpath + btype + ".rpt");
                            // Subreport 0 receives the consignee table, the same binding as in the
                            // GA4-B1 layouts.
                            crystalReport.Subreports[0].SetDataSource(dtConsignee);
                            crystalReport.SetDataSource(dt);
                            // PQRPATH is computed the same way in every branch. The expression
                            // that tests the file and the one that supplies the value are
                            // identical, so the parameter always names the file that was tested.
                            crystalReport.SetParameterValue("PQRPATH", (File.Exists(((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg")) && showdefqr.Equals("N") ? ((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg") : (reportpath + "DEFBANKPQR.jpg")));
                            // GA5 layouts get firm twice, as "Firm" and as "CMPNAME", and no
                            // "Header" value.
                            crystalReport.SetParameterValue("Firm", firm);
                            crystalReport.SetParameterValue("CSNAME", comsname);
                            crystalReport.SetParameterValue("CMPNAME", firm);
                            crystalReport.SetParameterValue("SNO", sno);
                            crystalReport.SetParameterValue("BILLCOPY", "ORIGINAL");
                            crystalReport.PrintOptions.PrinterName = printernm;
                            // Printing comes before the PDF export, so a print failure stops this
                            // copy's PDF and every later copy.
                            crystalReport.PrintToPrinter(1, true, 0, 0);

                            if (wasalembill == "Y")
                            {
                                // The export runs on the same loaded document after printing, so
                                // the PDF carries the same data and parameters as the paper copy.
                                crystalReport.ExportToDisk(ExportFormatType.PortableDocFormat, path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-MBill-" + Convert.ToDateTime(cldate).ToString("dd MMMM yyyy") + ".pdf");
                                WHATSAPPAUTOMATION.SendSaleMBillSms(path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-MBill-" + Convert.ToDateTime(cldate).ToString("dd MMMM yyyy") + ".pdf", txtContactNo, defmsgtype, firm,session);
                                // The file is deleted right after the send, before the next copy
                                // exports a file with the same name.
                                System.IO.File.Delete(Path.Combine(path, REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-MBill-" + Convert.ToDateTime(cldate).ToString("dd MMMM yyyy") + ".pdf"));
                            }

                            crystalReport.Close();
                            crystalReport.Dispose();
                        }
                    }
                    else if (btype == "GT3-B7")
                    {
                        // This branch still builds dtConsignee like the others, even though its
                        // bill query takes customer details from APOS_CustBill instead of
                        // APOS_Customer.
                        string sqlcons = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and Date=@Date and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                        da = new SqlDataAdapter(sqlcons, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(dateBill.Text));
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dsCONS = new DataSet();
                        da.Fill(dsCONS, "APOS_BillPrint");
                        if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            dtConsignee = new DataTable();
                            DataRow drow = null;

                            dtConsignee.Columns.Add("Cust_Code", typeof(string));
                            dtConsignee.Columns.Add("Title", typeof(string));
                            dtConsignee.Columns.Add("Cust_Name", typeof(string));
                            dtConsignee.Columns.Add("Cust_Address", typeof(string));
                            dtConsignee.Columns.Add("Cust_Locality", typeof(string));
                            dtConsignee.Columns.Add("Cust_City", typeof(string));
                            dtConsignee.Columns.Add("Cust_State", typeof(string));
                            dtConsignee.Columns.Add("Cust_StateCode", typeof(string));
                            dtConsignee.Columns.Add("Cust_Country", typeof(string));
                            dtConsignee.Columns.Add("Cust_Pincode", typeof(string));
                            dtConsignee.Columns.Add("Cust_MobileNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_EmailId", typeof(string));
                            dtConsignee.Columns.Add("Cust_PANNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_AADHAR", typeof(string));
                            dtConsignee.Columns.Add("Cust_TINNO", typeof(string));
                            consigneeoutput = "";
                            string sqlc = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                            da = new SqlDataAdapter(sqlc, con);
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                            dsConsignee = new DataSet();
                            da.Fill(dsConsignee, "APOS_BillPrint");

                            // The consignee row is built only when the customer code matches;
                            // otherwise the subreport gets a table with no rows.
                            if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n";
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim();

                                drow = dtConsignee.NewRow();
                                drow["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                                drow["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                                drow["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                                drow["Cust_Address"] = consigneeoutput;
                                drow["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                                drow["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                                drow["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                                drow["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                                drow["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                                drow["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                                drow["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                                drow["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                                drow["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                                drow["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();

                                dtConsignee.Rows.Add(drow);
                            }
                        }
                        // The APOS_CustBill join does not include Firm, unlike the other joins, so
                        // rows are matched on bill number, POS code and session only.
                        string sql = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_PurchaseMaster.Item_PrintName, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value,APOS_Billing.VT,APOS_Billing.VT_Value,APOS_Billing.ST,APOS_Billing.ST_Value, APOS_BillPrint.Taxable_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_SaleInfo.Company_Code,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_CustBill.Cust_Name,APOS_CustBill.Address,APOS_CustBill.Mobile_No,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_CustBill on APOS_Billing.Bill_No=APOS_CustBill.Bill_No and APOS_Billing.POS_Code=APOS_CustBill.POS_Code and APOS_Billing.Session=APOS_CustBill.Session " +
                                     " where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@Date,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                        // Customer name, address and mobile come from APOS_CustBill. A bill line
                        // with no APOS_CustBill row is left out of the printout. This query
                        // selects no HSN, Remark, RCM, ConsActive or Other_Info columns.
                        da = new SqlDataAdapter(sql, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        // The date is sent as text and read day-first by the query's CONVERT style
                        // 103.
                        da.SelectCommand.Parameters.AddWithValue("@Date", dateBill.Text);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        dt = new DataTable();
                        da.Fill(dt);
                        // With copies = 2, GT7.rpt is loaded twice and two single-copy jobs go to
                        // printernm.
                        for (int k = 0; k < copies; k++)
                        {
                            ReportDocument crystalReport = new ReportDocument();
                            crystalReport.Load(reportpath + "GT7.rpt");
                            // The consignee data still goes to subreport 0, so GT7.rpt needs a
                            // subreport at that index.
                            crystalReport.Subreports[0].SetDataSource(dtConsignee);
                            crystalReport.SetDataSource(dt);
                            crystalReport.SetParameterValue("PQRPATH", (File.Exists(((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg")) && showdefqr.Equals("N") ? ((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg") : (reportpath + "DEFBANKPQR.jpg")));
                            // Header gets cmpname here, while the first two branches pass firm
                            // under CMPNAME.
                            crystalReport.SetParameterValue("Header", cmpname);
                            crystalReport.SetParameterValue("CSNAME", comsname);
                            crystalReport.SetParameterValue("SNO", sno);
                            crystalReport.SetParameterValue("BILLCOPY", "ORIGINAL");
                            crystalReport.PrintOptions.PrinterName = printernm;
                            crystalReport.PrintToPrinter(1, true, 0, 0);

                            if (wasalembill == "Y")
                            {
                                // The PDF name comes from the bill number and cldate, not from
                                // btype. Every layout therefore writes the same file name for a
                                // given bill and working date.
                                crystalReport.ExportToDisk(ExportFormatType.PortableDocFormat, path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-MBill-" + Convert.ToDateTime(cldate).ToString("dd MMMM yyyy") + ".pdf");
                                WHATSAPPAUTOMATION.SendSaleMBillSms(path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-MBill-" + Convert.ToDateTime(cldate).ToString("dd MMMM yyyy") + ".pdf", txtContactNo, defmsgtype, firm,session);
                                System.IO.File.Delete(Path.Combine(path, REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-MBill-" + Convert.ToDateTime(cldate).ToString("dd MMMM yyyy") + ".pdf"));
                            }

                            crystalReport.Close();
                            crystalReport.Dispose();
                        }
                    }
                    else if (btype == "GA4-B2" || btype == "GA4-B9" || btype == "GA4-B10")
                    {
                        // GA4-B2, GA4-B9 and GA4-B10 share this branch, which binds two
                        // subreports.
                        string sqlcons = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and Date=@Date and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                        da = new SqlDataAdapter(sqlcons, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(dateBill.Text));
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dsCONS = new DataSet();
                        da.Fill(dsCONS, "APOS_BillPrint");
                        if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            dtConsignee = new DataTable();
                            DataRow drow = null;

                            dtConsignee.Columns.Add("Cust_Code", typeof(string));
                            dtConsignee.Columns.Add("Title", typeof(string));
                            dtConsignee.Columns.Add("Cust_Name", typeof(string));
                            dtConsignee.Columns.Add("Cust_Address", typeof(string));
                            dtConsignee.Columns.Add("Cust_Locality", typeof(string));
                            dtConsignee.Columns.Add("Cust_City", typeof(string));
                            dtConsignee.Columns.Add("Cust_State", typeof(string));
                            dtConsignee.Columns.Add("Cust_StateCode", typeof(string));
                            dtConsignee.Columns.Add("Cust_Country", typeof(string));
                            dtConsignee.Columns.Add("Cust_Pincode", typeof(string));
                            dtConsignee.Columns.Add("Cust_MobileNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_EmailId", typeof(string));
                            dtConsignee.Columns.Add("Cust_PANNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_AADHAR", typeof(string));
                            dtConsignee.Columns.Add("Cust_TINNO", typeof(string));
                            consigneeoutput = "";
                            string sqlc = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                            da = new SqlDataAdapter(sqlc, con);
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                            dsConsignee = new DataSet();
                            da.Fill(dsConsignee, "APOS_BillPrint");

                            if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n";
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim();

                                drow = dtConsignee.NewRow();
                                drow["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                                drow["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                                drow["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                                drow["Cust_Address"] = consigneeoutput;
                                drow["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                                drow["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                                drow["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                                drow["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                                drow["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                                drow["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                                drow["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                                drow["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                                drow["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                                drow["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();

                                dtConsignee.Rows.Add(drow);
                            }
                        }
                        // This query selects the same columns as the GA5 branch. What differs is
                        // the binding: a second copy of the result feeds subreport 0.
                        string sql = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_Locality,APOS_Customer.Cust_PinCode,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Point as RPoint,APOS_Customer.Cust_PMBNo,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code " +
                                     " where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@Date,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                        da = new SqlDataAdapter(sql, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Date", dateBill.Text);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        dt = new DataTable();
                        // dspoint is local to this branch and is filled by the same adapter, with
                        // the same parameters, as dt.
                        DataSet dspoint = new DataSet();
                        // The same query is filled twice: once into dt for the main report, and
                        // once into a separate DataSet for subreport 0. That is one extra database
                        // round trip per print.
                        da.Fill(dt);
                        // The second Fill creates a table named "Table" at index 0 of dspoint, and
                        // that is what Subreports[0] receives below.
                        da.Fill(dspoint);
                        // p only counts copies, as k does in the other branches; nothing inside
                        // the loop reads it.
                        for (int p = 0; p < copies; p++)
                        {
                            ReportDocument crystalReport = new ReportDocument();
                            crystalReport.Load(reportpath + btype + ".rpt");
                            // Subreport 0 gets the line data and subreport 1 the consignee table.
                            // The consignee table sits at index 1 here, not 0, so these .rpt files
                            // must hold their subreports in that order.
                            crystalReport.Subreports[0].SetDataSource(dspoint.Tables[0]);
                            crystalReport.Subreports[1].SetDataSource(dtConsignee);
                            crystalReport.SetDataSource(dt);
                            crystalReport.SetParameterValue("PQRPATH", (File.Exists(((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg")) && showdefqr.Equals("N") ? ((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg") : (reportpath + "DEFBANKPQR.jpg")));
                            // Header gets cmpname; this branch sets no CMPNAME or Firm parameter.
                            crystalReport.SetParameterValue("Header", cmpname);
                            crystalReport.SetParameterValue("CSNAME", comsname);
                            crystalReport.SetParameterValue("SNO", sno);
                            crystalReport.SetParameterValue("BILLCOPY", "ORIGINAL");
                            crystalReport.PrintOptions.PrinterName = printernm;
                            crystalReport.PrintToPrinter(1, true, 0, 0);

                            if (wasalembill == "Y")
                            {
                                // The exported name does not depend on which of the three layouts
                                // printed it.
                                crystalReport.ExportToDisk(ExportFormatType.PortableDocFormat, path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-MBill-" + Convert.ToDateTime(cldate).ToString("dd MMMM yyyy") + ".pdf");
                                WHATSAPPAUTOMATION.SendSaleMBillSms(path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-MBill-" + Convert.ToDateTime(cldate).ToString("dd MMMM yyyy") + ".pdf", txtContactNo, defmsgtype, firm,session);
                                System.IO.File.Delete(Path.Combine(path, REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-MBill-" + Convert.ToDateTime(cldate).ToString("dd MMMM yyyy") + ".pdf"));
                            }

                            crystalReport.Close();
                            crystalReport.Dispose();
                        }
                    }
                    else if (btype == "GT3-B10" || btype == "GT3-B13" || btype == "GT3-B14" || btype == "GT3-B18" || btype == "GT3-B19" || btype == "GT3-B20" || btype == "GT3-B21" || btype == "GT3-B22" || btype == "GT3-B23" || btype == "TKHG")
                    {
                        // Ten layouts share this branch, the nine GT3 codes listed and TKHG. It
                        // matches the GA4-B2 branch step for step.
                        string sqlcons = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and Date=@Date and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                        da = new SqlDataAdapter(sqlcons, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(dateBill.Text));
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dsCONS = new DataSet();
                        da.Fill(dsCONS, "APOS_BillPrint");
                        if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            dtConsignee = new DataTable();
                            DataRow drow = null;

                            dtConsignee.Columns.Add("Cust_Code", typeof(string));
                            dtConsignee.Columns.Add("Title", typeof(string));
                            dtConsignee.Columns.Add("Cust_Name", typeof(string));
                            dtConsignee.Columns.Add("Cust_Address", typeof(string));
                            dtConsignee.Columns.Add("Cust_Locality", typeof(string));
                            dtConsignee.Columns.Add("Cust_City", typeof(string));
                            dtConsignee.Columns.Add("Cust_State", typeof(string));
                            dtConsignee.Columns.Add("Cust_StateCode", typeof(string));
                            dtConsignee.Columns.Add("Cust_Country", typeof(string));
                            dtConsignee.Columns.Add("Cust_Pincode", typeof(string));
                            dtConsignee.Columns.Add("Cust_MobileNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_EmailId", typeof(string));
                            dtConsignee.Columns.Add("Cust_PANNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_AADHAR", typeof(string));
                            dtConsignee.Columns.Add("Cust_TINNO", typeof(string));
                            consigneeoutput = "";
                            string sqlc = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                            da = new SqlDataAdapter(sqlc, con);
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                            dsConsignee = new DataSet();
                            da.Fill(dsConsignee, "APOS_BillPrint");

                            if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n";
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim();

                                drow = dtConsignee.NewRow();
                                drow["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                                drow["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                                drow["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                                drow["Cust_Address"] = consigneeoutput;
                                drow["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                                drow["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                                drow["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                                drow["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                                drow["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                                drow["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                                drow["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                                drow["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                                drow["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                                drow["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();

                                dtConsignee.Rows.Add(drow);
                            }
                        }
                        // The column list matches the GA4-B2 branch's, and the result is again
                        // filled twice: once for the main report and once for subreport 0.
                        string sql = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_Locality,APOS_Customer.Cust_PinCode,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Point as RPoint,APOS_Customer.Cust_PMBNo,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code " +
                                     " where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@Date,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                        da = new SqlDataAdapter(sql, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Date", dateBill.Text);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        dt = new DataTable();
                        DataSet dspoint = new DataSet();
                        da.Fill(dt);
                        // This dspoint is a separate local from the one in the GA4-B2 branch; only
                        // one branch runs per save.
                        da.Fill(dspoint);
                        for (int p = 0; p < copies; p++)
                        {
                            ReportDocument crystalReport = new ReportDocument();
                            crystalReport.Load(reportpath + btype + ".rpt");
                            // Subreports are bound by index, line data at 0 and consignee at 1.
                            // Any of the ten .rpt files with its subreports in the other order
                            // would receive the two tables swapped.
                            crystalReport.Subreports[0].SetDataSource(dspoint.Tables[0]);
                            crystalReport.Subreports[1].SetDataSource(dtConsignee);
                            crystalReport.SetDataSource(dt);
                            crystalReport.SetParameterValue("PQRPATH", (File.Exists(((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg")) && showdefqr.Equals("N") ? ((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg") : (reportpath + "DEFBANKPQR.jpg")));
                            // Header receives cmpname, as in the GA4-B2 and GT3-B7 branches.
                            crystalReport.SetParameterValue("Header", cmpname);
                            crystalReport.SetParameterValue("CSNAME", comsname);
                            crystalReport.SetParameterValue("SNO", sno);
                            crystalReport.SetParameterValue("BILLCOPY", "ORIGINAL");
                            crystalReport.PrintOptions.PrinterName = printernm;
                            crystalReport.PrintToPrinter(1, true, 0, 0);

                            if (wasalembill == "Y")
                            {
                                // As in the other branches, the PDF step runs only after the paper
                                // copy has printed.
                                crystalReport.ExportToDisk(ExportFormatType.PortableDocFormat, path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-MBill-" + Convert.ToDateTime(cldate).ToString("dd MMMM yyyy") + ".pdf");
                                WHATSAPPAUTOMATION.SendSaleMBillSms(path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-MBill-" + Convert.ToDateTime(cldate).ToString("dd MMMM yyyy") + ".pdf", txtContactNo, defmsgtype, firm,session);
                                System.IO.File.Delete(Path.Combine(path, REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-MBill-" + Convert.ToDateTime(cldate).ToString("dd MMMM yyyy") + ".pdf"));
                            }

                            crystalReport.Close();
                            crystalReport.Dispose();
                        }
                    }
                    else if (btype == "GT3-B16")
                    {
                        // Despite its name, sale_person holds the RBillNo of the sale, not a
                        // salesperson.
                        string sale_person = ""; string sql3 = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_Locality,APOS_Customer.Cust_PinCode,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_Identifier,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Point as RPoint,APOS_Customer.Cust_PMBNo,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code "+
                                     " where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@Date,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                        // This layout skips the consignee lookup entirely. Its two subreports take
                        // the sale's lines and the linked refund lines.
                        da = new SqlDataAdapter(sql3, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        // @Date is raw text again, which the query reads day-first with style 103.
                        da.SelectCommand.Parameters.AddWithValue("@Date", dateBill.Text);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        dt = new DataTable();
                        // ds3 holds a second copy of the lines. It is used both for the RBillNo
                        // read and for subreport 0.
                        DataSet ds3 = new DataSet();
                        da.Fill(dt);
                        // The table filled here is ds3.Tables[0], which both the next read and
                        // subreport 0 use.
                        da.Fill(ds3);
                        // Row 0 is read without checking the row count. If the bill query returns
                        // no lines, this throws, and the outer catch reports it after the bill has
                        // already been saved.
                        sale_person = ds3.Tables[0].Rows[0]["RBillNo"].ToString();
                        // The refund lookup matches on bill number, Sett_Type 'Refund', POS code,
                        // firm and session, and not on date. A refund bill number reused on
                        // another day within the same session would add its lines too.
                        string sql2 = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_BillPrint.RBillNo,APOS_BillPrint.RBillNo,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.Remark FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.Sett_Type=APOS_BillPrint.Sett_Type and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code " +
                                     " where APOS_BillPrint.Bill_No=@RBillNo and APOS_BillPrint.Sett_Type='Refund' and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                        // The refund query joins the lines to the bill header on Sett_Type as
                        // well, and it selects no APOS_SaleInfo columns.
                        da = new SqlDataAdapter(sql2, con);
                        // A NULL RBillNo becomes an empty string, and the refund query then runs
                        // with that empty bill number. With no match, dsret still gets a result
                        // table with no rows.
                        da.SelectCommand.Parameters.AddWithValue("@RBillNo", sale_person);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        // The refund must share the sale's POS code, firm and session.
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        // dsret is local to this branch; its first table feeds subreport 1.
                        DataSet dsret = new DataSet();
                        // The connection is opened explicitly for this fill. The adapter then
                        // leaves it open until the Close call that follows.
                        con.Open();
                        // This is the only Fill in the method that runs on an explicitly opened
                        // connection. Open expects con to be closed at this point; the earlier
                        // fills each leave it as they found it.
                        da.Fill(dsret);
                        // Closing con here, before any printing, keeps it closed while the report
                        // copies run.
                        con.Close();
                        {
                        
                            // crystalReport is declared once outside the loop and gets a new
                            // document on each pass.
                            ReportDocument crystalReport;
                            for (int p = 0; p < copies; p++)
                            {
                                crystalReport = new ReportDocument();
                                crystalReport.Load(reportpath + btype + ".rpt");
                                // Subreport 0 gets the sale's lines from ds3 and subreport 1 the
                                // refund lines, so GT3-B16.rpt must hold its subreports in that
                                // order.
                                crystalReport.Subreports[0].SetDataSource(ds3.Tables[0]);
                                crystalReport.Subreports[1].SetDataSource(dsret.Tables[0]);
                                // The main report gets dt, which holds the same lines as subreport
                                // 0 but in a separate table object.
                                crystalReport.SetDataSource(dt);
                                crystalReport.SetParameterValue("PQRPATH", (File.Exists(((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg")) && showdefqr.Equals("N") ? ((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg") : (reportpath + "DEFBANKPQR.jpg")));
                                crystalReport.SetParameterValue("Header", cmpname);
                                crystalReport.SetParameterValue("CSNAME", comsname);
                                crystalReport.SetParameterValue("SNO", sno);
                                // RBILLNO passes the linked refund bill number to the report, so
                                // the report can print it next to the refund lines.
                                crystalReport.SetParameterValue("RBILLNO", sale_person);
                                crystalReport.SetParameterValue("BILLCOPY", "ORIGINAL");
                                crystalReport.PrintOptions.PrinterName = printernm;
                                crystalReport.PrintToPrinter(1, true, 0, 0);

                                if (wasalembill == "Y")
                                {
                                    // The exported file is named from the sale's bill number only.
                                    // The refund number reaches the report only through the
                                    // RBILLNO parameter.
                                    crystalReport.ExportToDisk(ExportFormatType.PortableDocFormat, path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-MBill-" + Convert.ToDateTime(cldate).ToString("dd MMMM yyyy") + ".pdf");
                                    WHATSAPPAUTOMATION.SendSaleMBillSms(path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-MBill-" + Convert.ToDateTime(cldate).ToString("dd MMMM yyyy") + ".pdf", txtContactNo, defmsgtype, firm,session);
                                    System.IO.File.Delete(Path.Combine(path, REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-MBill-" + Convert.ToDateTime(cldate).ToString("dd MMMM yyyy") + ".pdf"));
                                }

                                crystalReport.Close();
                                crystalReport.Dispose();
                            }
                        }
                    }
                    else if (btype == "GA4-B3" || btype == "GA5-B5")
                    {
                        // GA4-B3 and GA5-B5 share this branch. It builds the consignee table like
                        // the others and binds it at subreport index 1.
                        string sqlcons = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and Date=@Date and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                        da = new SqlDataAdapter(sqlcons, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(dateBill.Text));
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dsCONS = new DataSet();
                        da.Fill(dsCONS, "APOS_BillPrint");
                        if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            dtConsignee = new DataTable();
                            DataRow drow = null;

                            dtConsignee.Columns.Add("Cust_Code", typeof(string));
                            dtConsignee.Columns.Add("Title", typeof(string));
                            dtConsignee.Columns.Add("Cust_Name", typeof(string));
                            dtConsignee.Columns.Add("Cust_Address", typeof(string));
                            dtConsignee.Columns.Add("Cust_Locality", typeof(string));
                            dtConsignee.Columns.Add("Cust_City", typeof(string));
                            dtConsignee.Columns.Add("Cust_State", typeof(string));
                            dtConsignee.Columns.Add("Cust_StateCode", typeof(string));
                            dtConsignee.Columns.Add("Cust_Country", typeof(string));
                            dtConsignee.Columns.Add("Cust_Pincode", typeof(string));
                            dtConsignee.Columns.Add("Cust_MobileNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_EmailId", typeof(string));
                            dtConsignee.Columns.Add("Cust_PANNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_AADHAR", typeof(string));
                            dtConsignee.Columns.Add("Cust_TINNO", typeof(string));
                            consigneeoutput = "";
                            string sqlc = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                            da = new SqlDataAdapter(sqlc, con);
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                            dsConsignee = new DataSet();
                            da.Fill(dsConsignee, "APOS_BillPrint");

                            if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n";
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim();

                                drow = dtConsignee.NewRow();
                                drow["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                                drow["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                                drow["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                                drow["Cust_Address"] = consigneeoutput;
                                drow["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                                drow["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                                drow["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                                drow["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                                drow["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                                drow["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                                drow["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                                drow["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                                drow["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                                drow["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();

                                dtConsignee.Rows.Add(drow);
                            }
                        }
                        // Compared with the other bill queries, this one adds customer membership
                        // columns (TCode, TName, Category, Programme, MemJoinDate, MemValidity,
                        // and the customer Remark as CustRemark), their bill-level counterparts
                        // BTCode through BRemark, and the item's Pair and Carton. It has no
                        // payment-split columns such as Cash or UPI.
                        string sql = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Company_Code,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_Locality,APOS_Customer.Cust_PinCode,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.TCode,APOS_Customer.TName,APOS_Customer.Remark as CustRemark,APOS_Customer.MemJoinDate,APOS_Customer.MemValidity,APOS_Customer.Category,APOS_Customer.Programme,APOS_Customer.Cust_PMBNo,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.BTCode,APOS_BillPrint.BTName,APOS_BillPrint.BCategory,APOS_BillPrint.BProgramme,APOS_BillPrint.BMemJoinDate,APOS_BillPrint.BMemValidity,APOS_BillPrint.BRemark,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_PurchaseMaster.Pair,APOS_PurchaseMaster.Carton,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code " +
                                     " where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@Date,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                        da = new SqlDataAdapter(sql, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Date", dateBill.Text);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        dt = new DataTable();
                        // dsrclm is filled by the same adapter right after dt and feeds subreport
                        // 0.
                        DataSet dsrclm = new DataSet();
                        da.Fill(dt);
                        da.Fill(dsrclm);
                        for (int k = 0; k < copies; k++)
                        {
                            ReportDocument crystalReport = new ReportDocument();
                            crystalReport.Load(reportpath + btype + ".rpt");
                            // Line data goes to subreport 0 and the consignee table to subreport
                            // 1, the same order as in the GA4-B2 branch.
                            crystalReport.Subreports[0].SetDataSource(dsrclm.Tables[0]);
                            crystalReport.Subreports[1].SetDataSource(dtConsignee);
                            crystalReport.SetDataSource(dt);
                            crystalReport.SetParameterValue("PQRPATH", (File.Exists(((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg")) && showdefqr.Equals("N") ? ((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg") : (reportpath + "DEFBANKPQR.jpg")));
                            // Header gets cmpname, and no CMPNAME parameter is set.
                            crystalReport.SetParameterValue("Header", cmpname);
                            crystalReport.SetParameterValue("CSNAME", comsname);
                            crystalReport.SetParameterValue("SNO", sno);
                            crystalReport.SetParameterValue("BILLCOPY", "ORIGINAL");
                            crystalReport.PrintOptions.PrinterName = printernm;
                            crystalReport.PrintToPrinter(1, true, 0, 0);

                            if (wasalembill == "Y")
                            {
                                crystalReport.ExportToDisk(ExportFormatType.PortableDocFormat, path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-MBill-" + Convert.ToDateTime(cldate).ToString("dd MMMM yyyy") + ".pdf");
                                WHATSAPPAUTOMATION.SendSaleMBillSms(path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-MBill-" + Convert.ToDateTime(cldate).ToString("dd MMMM yyyy") + ".pdf", txtContactNo, defmsgtype, firm,session);
                                System.IO.File.Delete(Path.Combine(path, REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-MBill-" + Convert.ToDateTime(cldate).ToString("dd MMMM yyyy") + ".pdf"));
                            }

                            crystalReport.Close();
                            crystalReport.Dispose();
                        }
                    }
                    else
                    {
                        // Any btype not matched above lands here, and its name is still used as
                        // the .rpt file name. A layout file named after btype is therefore loaded
                        // even though no branch lists it.
                        string sqlcons = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and Date=@Date and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                        da = new SqlDataAdapter(sqlcons, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(dateBill.Text));
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dsCONS = new DataSet();
                        da.Fill(dsCONS, "APOS_BillPrint");
                        if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            dtConsignee = new DataTable();
                            DataRow drow = null;

                            dtConsignee.Columns.Add("Cust_Code", typeof(string));
                            dtConsignee.Columns.Add("Title", typeof(string));
                            dtConsignee.Columns.Add("Cust_Name", typeof(string));
                            dtConsignee.Columns.Add("Cust_Address", typeof(string));
                            dtConsignee.Columns.Add("Cust_Locality", typeof(string));
                            dtConsignee.Columns.Add("Cust_City", typeof(string));
                            dtConsignee.Columns.Add("Cust_State", typeof(string));
                            dtConsignee.Columns.Add("Cust_StateCode", typeof(string));
                            dtConsignee.Columns.Add("Cust_Country", typeof(string));
                            dtConsignee.Columns.Add("Cust_Pincode", typeof(string));
                            dtConsignee.Columns.Add("Cust_MobileNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_EmailId", typeof(string));
                            dtConsignee.Columns.Add("Cust_PANNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_AADHAR", typeof(string));
                            dtConsignee.Columns.Add("Cust_TINNO", typeof(string));
                            consigneeoutput = "";
                            string sqlc = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                            da = new SqlDataAdapter(sqlc, con);
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                            dsConsignee = new DataSet();
                            da.Fill(dsConsignee, "APOS_BillPrint");

                            if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n";
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim();

                                drow = dtConsignee.NewRow();
                                drow["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                                drow["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                                drow["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                                drow["Cust_Address"] = consigneeoutput;
                                drow["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                                drow["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                                drow["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                                drow["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                                drow["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                                drow["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                                drow["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                                drow["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                                drow["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                                drow["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();

                                dtConsignee.Rows.Add(drow);
                            }
                        }
                        // The default query selects the same columns as the GA5 branch, so a
                        // layout printed here can rely on that field list.
                        string sql = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_Locality,APOS_Customer.Cust_PinCode,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Point as RPoint,APOS_Customer.Cust_PMBNo,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code " +
                                     " where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@Date,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                        da = new SqlDataAdapter(sql, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Date", dateBill.Text);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        dt = new DataTable();
                        // dt is filled once; no second copy is made, because this branch binds no
                        // line-level subreport.
                        da.Fill(dt);
                        for (int k = 0; k < copies; k++)
                        {
                            ReportDocument crystalReport = new ReportDocument();
                            // If no .rpt file exists for btype, Load throws and the general catch
                            // reports it. The bill is already saved by then.
                            crystalReport.Load(reportpath + btype + ".rpt");
                            // The default layout binds only one subreport, the consignee table at
                            // index 0.
                            crystalReport.Subreports[0].SetDataSource(dtConsignee);
                            crystalReport.SetDataSource(dt);
                            crystalReport.SetParameterValue("PQRPATH", (File.Exists(((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg")) && showdefqr.Equals("N") ? ((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg") : (reportpath + "DEFBANKPQR.jpg")));
                            // Header gets cmpname; this branch passes no CMPNAME or Firm
                            // parameter.
                            crystalReport.SetParameterValue("Header", cmpname);
                            crystalReport.SetParameterValue("CSNAME", comsname);
                            crystalReport.SetParameterValue("SNO", sno);
                            crystalReport.SetParameterValue("BILLCOPY", "ORIGINAL");
                            crystalReport.PrintOptions.PrinterName = printernm;
                            crystalReport.PrintToPrinter(1, true, 0, 0);

                            if (wasalembill == "Y")
                            {
                                // The PDF step matches every other branch: export, send, then
                                // delete by the same name.
                                crystalReport.ExportToDisk(ExportFormatType.PortableDocFormat, path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-MBill-" + Convert.ToDateTime(cldate).ToString("dd MMMM yyyy") + ".pdf");
                                WHATSAPPAUTOMATION.SendSaleMBillSms(path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-MBill-" + Convert.ToDateTime(cldate).ToString("dd MMMM yyyy") + ".pdf", txtContactNo, defmsgtype, firm,session);
                                System.IO.File.Delete(Path.Combine(path, REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-MBill-" + Convert.ToDateTime(cldate).ToString("dd MMMM yyyy") + ".pdf"));
                            }

                            crystalReport.Close();
                            crystalReport.Dispose();
                        }
                    }

                    // The cursor is reset and the form is cleared only after every copy has
                    // printed. An exception during printing leaves the form filled, and the bill
                    // is already saved by then.
                    Cursor.Current = Cursors.Default;
                    // getClear runs only on the success path, so a failed print leaves the entries
                    // on screen for another try.
                    getClear();
                }
                #endregion
            }
            catch (SqlException se)
            {
                // SqlException is caught before the general handler, as C# requires for a derived
                // type. It covers any SqlException raised in the try, including the failed fills
                // and a failed style-103 CONVERT.
                Cursor.Current = Cursors.Default;
                // The message box shows the exception's own Message under a fixed caption that
                // differs from the general handler's.
                MessageBox.Show(se.Message, "Error 7488", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                // Everything else lands here: Convert parse errors, report Load and print
                // failures, file errors in the PDF step, and non-SQL exceptions from the called
                // methods.
                Cursor.Current = Cursors.Default;
                // Neither handler undoes the save; each only resets the cursor and shows the
                // message, and the finally block then closes con.
                MessageBox.Show(ex.Message, "Error 7493", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            finally
            {
                // The finally block always closes the shared connection, so a connection left open
                // by the refund fill or by the called methods does not remain open after an error.
                con.Close();
            }
        }
    }
}

/*
 * Loads a customer into the bill-modify form when a code is typed, picks the per-item discount for
 * the current line, and checks a credit note entered against the bill. All of it shares the form's
 * adapter da, the DataSets ds and dsCUSTINFO, and the connection con, so each query replaces the
 * previous adapter and result set. The customer handler fills the text boxes, the grids and the
 * loyalty fields (upoint, damt, cardad, statetype, bduedays), which code elsewhere on the form
 * reads. GETQUANTDISC reads the loaded customer code, item group, scheme code and unit type and
 * writes only txtDisc, custig and taxcode. The credit-note handlers show the note's amount, then
 * validate it on leave and recompute the payable amount.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Timers;
using Microsoft.VisualBasic;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;

using System.Media;

namespace POS
{
    public partial class BillModify : Form
    {
        /// <summary>
        /// Runs on every change to the customer code, so each keystroke queries the database. A
        /// partial code that matches nothing takes the else branch and resets every customer field
        /// to its default. Only the first matching row is used.
        /// </summary>
        private void txtCCode_TextChanged(object sender, EventArgs e)
        {
            try
            {
                string selectsql = "select Cust_Name,Cust_Identifier,Cust_TINNO,Cust_MobileNo,Cust_EmailId,Value,Point,Member_Type,AD,Cust_StateType,DueDays " +
                                   "from APOS_Customer where Cust_Code=@Cust_Code";
                // da is a shared form field, so this replaces whatever adapter the last query left
                // there. Fill opens the connection itself when it is closed.
                da = new SqlDataAdapter(selectsql, con);
                // The code is trimmed before matching, so leading or trailing spaces typed in the
                // box do not stop a match.
                da.SelectCommand.Parameters.AddWithValue("@Cust_Code", txtCCode.Text.Trim());
                dsCUSTINFO = new DataSet();
                da.Fill(dsCUSTINFO, "APOS_Customer");
                // Every value below comes from row 0. A NULL column converts to an empty string
                // through ToString, so missing values appear as blank text rather than throwing.
                if (dsCUSTINFO.Tables["APOS_Customer"].Rows.Count > 0)
                {
                    txtCName.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_Name"].ToString();
                    txtContactNo.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_MobileNo"].ToString();
                    txtGSTINNO.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_TINNO"].ToString();
                    txtEMAILID.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_EmailId"].ToString();
                    txtCard.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_Identifier"].ToString();
                    // A blank or NULL Member_Type is shown as SILVER, the same level used when no
                    // customer is found. The level text is later used as the key for the default
                    // point rates, so this default also decides which APOS_CustomerLevel row
                    // applies.
                    if (String.IsNullOrEmpty(dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Member_Type"].ToString()))
                    {
                        lblMemType.Text = "SILVER";
                    }
                    else
                    {
                        lblMemType.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Member_Type"].ToString();
                    }
                    // cardad holds the raw AD column text. When no customer matches, it is set to
                    // "1" instead.
                    cardad = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["AD"].ToString();
                    // A blank state type falls back to INTRA, the same value the no-match branch
                    // sets.
                    statetype = String.IsNullOrEmpty(dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_StateType"].ToString()) ? "INTRA" : dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_StateType"].ToString();
                    // A NULL or empty DueDays is treated as 0, the same default used when no
                    // customer is found.
                    bduedays = String.IsNullOrEmpty(dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["DueDays"].ToString()) ? 0 : Convert.ToInt32(dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["DueDays"].ToString());
                    // The card value and points are shown exactly as stored, with no number
                    // formatting. The no-match branch writes "0.00" instead.
                    lblCardValue.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Value"].ToString();
                    lblCardPoint.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Point"].ToString();
                    // gbmem switches the form between two layouts. "Y" fills the membership grid
                    // and marks the bill's active membership; any other value fills the customer's
                    // bill history grid instead.
                    if (gbmem == "Y")
                    {
                        // Clearing the source first means the previous customer's rows disappear
                        // even when this customer has no membership rows, because the grid is only
                        // rebound when the query returns something.
                        dgvCUSTMEMBERSHIP.DataSource = null;
                        string selqry = "select GCategory,GMemJoinDate,GMemValidity,GTCode,GTName,GProgramme,GMemStatus,GRemark from APOS_CTActive where GCust_Code=@GCust_Code";
                        da = new SqlDataAdapter(selqry, con);
                        da.SelectCommand.Parameters.AddWithValue("@GCust_Code", txtCCode.Text.Trim());
                        dtdgvMEMSHIP = new DataTable();
                        da.Fill(dtdgvMEMSHIP);
                        if (dtdgvMEMSHIP.Rows.Count > 0)
                        {
                            dgvCUSTMEMBERSHIP.AutoGenerateColumns = false;
                            // Columns are bound by position, starting at index 1. Column 0 is left
                            // unbound, so it keeps whatever the designer gave it. Reordering the
                            // grid's columns in the designer would shift these bindings.
                            dgvCUSTMEMBERSHIP.Columns[1].DataPropertyName = "GCategory";
                            dgvCUSTMEMBERSHIP.Columns[2].DataPropertyName = "GMemJoinDate";
                            dgvCUSTMEMBERSHIP.Columns[3].DataPropertyName = "GMemValidity";
                            dgvCUSTMEMBERSHIP.Columns[4].DataPropertyName = "GTCode";
                            dgvCUSTMEMBERSHIP.Columns[5].DataPropertyName = "GTName";
                            dgvCUSTMEMBERSHIP.Columns[6].DataPropertyName = "GProgramme";
                            dgvCUSTMEMBERSHIP.Columns[7].DataPropertyName = "GMemStatus";
                            dgvCUSTMEMBERSHIP.Columns[8].DataPropertyName = "GRemark";
                            dgvCUSTMEMBERSHIP.DataSource = dtdgvMEMSHIP;
                            dgvCUSTMEMBERSHIP.ClearSelection();
                        }
                        // Marks as active each grid row whose displayed values all equal the
                        // bill's stored membership fields (bcategory, bmemjoindate, bmemvalidity,
                        // btcode, btname, bprogramme, bremark). The comparison uses FormattedValue
                        // text, so the match depends on how the grid renders each cell.
                        for (int i = 0; i < dgvCUSTMEMBERSHIP.Rows.Count; i++)
                        {
                            if (dgvCUSTMEMBERSHIP.Rows[i].Cells["Mem_Category"].FormattedValue.ToString().Equals(bcategory))
                            {
                                // The dates are compared as dd/MM/yyyy text. A grid cell showing
                                // 05/03/2024 matches only if bmemjoindate converts to that same
                                // day. Convert.ToDateTime runs only once the category has matched,
                                // and an unparsable stored date throws into the general catch.
                                if (dgvCUSTMEMBERSHIP.Rows[i].Cells["Mem_JoinDate"].FormattedValue.ToString().Equals(Convert.ToDateTime(bmemjoindate).ToString("dd/MM/yyyy")))
                                {
                                    if (dgvCUSTMEMBERSHIP.Rows[i].Cells["Mem_Validity"].FormattedValue.ToString().Equals(Convert.ToDateTime(bmemvalidity).ToString("dd/MM/yyyy")) &&
                                        dgvCUSTMEMBERSHIP.Rows[i].Cells["Trainer_Code"].FormattedValue.ToString().Equals(btcode) && dgvCUSTMEMBERSHIP.Rows[i].Cells["Trainer_Name"].FormattedValue.ToString().Equals(btname) &&
                                        dgvCUSTMEMBERSHIP.Rows[i].Cells["Mem_Program"].FormattedValue.ToString().Equals(bprogramme) && dgvCUSTMEMBERSHIP.Rows[i].Cells["Mem_Remark"].FormattedValue.ToString().Equals(bremark))
                                    {
                                        // Several rows can be ticked if more than one matches
                                        // every field. The loop never clears ticks that are
                                        // already set.
                                        dgvCUSTMEMBERSHIP.Rows[i].Cells["chkActive"].Value = true;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Bill history is limited to this customer's non-cancelled bills for the
                        // current POS, location, session and firm.
                        dgvCUSTBILLDETAIL.DataSource = null;
                        // Ordering by length first and then by text sorts numeric bill numbers in
                        // numeric order. For example, 9, 10 and 100 come out in that order,
                        // whereas a plain text sort would give 10, 100, 9.
                        string selqry = "select Bill_No,Date,Amount from APOS_BillPrint where Cust_Code=@Cust_Code and Bill_Status<>'Cancelled' and POS_Code=@POS_Code " +
                                        "and Location=@Location and Session=@Session and Firm=@Firm order by len(Bill_No),Bill_No";
                        da = new SqlDataAdapter(selqry, con);
                        da.SelectCommand.Parameters.AddWithValue("@Cust_Code", txtCCode.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        // The membership table field is reused to hold the bill rows. Only the
                        // bill grid's three columns are bound in this branch.
                        dtdgvMEMSHIP = new DataTable();
                        da.Fill(dtdgvMEMSHIP);
                        if (dtdgvMEMSHIP.Rows.Count > 0)
                        {
                            dgvCUSTBILLDETAIL.AutoGenerateColumns = false;
                            dgvCUSTBILLDETAIL.Columns[0].DataPropertyName = "Bill_No";
                            dgvCUSTBILLDETAIL.Columns[1].DataPropertyName = "Date";
                            dgvCUSTBILLDETAIL.Columns[2].DataPropertyName = "Amount";
                            dgvCUSTBILLDETAIL.DataSource = dtdgvMEMSHIP;
                            dgvCUSTBILLDETAIL.ClearSelection();
                        }
                    }

                    // The point rates come from the first source that has a row. A per-card row in
                    // APOS_USEDPoint keyed by the card number just placed in txtCard comes first,
                    // then the level defaults for lblMemType, and finally "0.00". txtCard and
                    // lblMemType must therefore be filled before this point.
                    string updateqry = "select UPoint,DAmt from APOS_USEDPoint where Card_No=@Card_No";
                    da = new SqlDataAdapter(updateqry, con);
                    da.SelectCommand.Parameters.AddWithValue("@Card_No", txtCard.Text.Trim());
                    ds = new DataSet();
                    da.Fill(ds);
                    // Fill without a table name creates a table at index 0, which is why the
                    // result is read by position here.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        upoint = ds.Tables[0].Rows[0]["UPoint"].ToString();
                        damt = ds.Tables[0].Rows[0]["DAmt"].ToString();
                    }
                    else
                    {
                        // Used only when the card has no entry of its own. The level key is the
                        // label text, including the SILVER default applied above.
                        string dupqry = "select MUPOINT,MDAMT from APOS_CustomerLevel where Member_Type=@Member_Type";
                        da = new SqlDataAdapter(dupqry, con);
                        da.SelectCommand.Parameters.AddWithValue("@Member_Type", lblMemType.Text);
                        ds = new DataSet();
                        da.Fill(ds);
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            upoint = ds.Tables[0].Rows[0]["MUPOINT"].ToString();
                            damt = ds.Tables[0].Rows[0]["MDAMT"].ToString();
                        }
                        else
                        {
                            upoint = "0.00";
                            damt = "0.00";
                        }
                    }
                    // fdamt and perpoint are reset to "0.00" on every successful lookup, whatever
                    // the point rates turned out to be.
                    fdamt = "0.00";
                    perpoint = "0.00";

                }
                else
                {
                    // No customer matches the code, which includes an empty box. Every
                    // customer-derived field goes back to its default so nothing from the previous
                    // customer carries over into the bill.
                    txtCName.Text = "";
                    txtContactNo.Text = "";
                    txtGSTINNO.Text = "";
                    txtEMAILID.Text = "";
                    txtCard.Text = "";
                    lblCardValue.Text = "0.00";
                    lblCardPoint.Text = "0.00";
                    lblMemType.Text = "SILVER";
                    cardad = "1";
                    statetype = "INTRA";
                    fdamt = "0.00";
                    perpoint = "0.00";
                    upoint = "0.00";
                    damt = "0.00";
                    bduedays = 0;
                    // The stored membership fields are cleared only in membership mode. In
                    // bill-history mode only the history grid is emptied.
                    if (gbmem == "Y")
                    {
                        dgvCUSTMEMBERSHIP.DataSource = null;
                        btcode = "";
                        btname = "";
                        bcategory = "";
                        bprogramme = "";
                        bmemjoindate = "";
                        bmemvalidity = "";
                        bremark = "";
                    }
                    else
                    {
                        dgvCUSTBILLDETAIL.DataSource = null;
                    }
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Leaves the shared connection closed after each lookup, whether or not it
                // succeeded.
                con.Close();
            }
        }

        /// <summary>
        /// Works out the discount for the current item and writes it into txtDisc. The Sodexo mode
        /// always gives 0. Otherwise a customer-specific discount for item group ig wins when the
        /// bill date falls within its validity. When that discount exists but has expired, or does
        /// not exist, the scheme cdisccode is checked for status, weekday, date range and time
        /// window, and then tiered by quantity. offquan is the quantity tested against the tier
        /// thresholds. If every check fails, txtDisc is left as it was.
        /// </summary>
        private void GETQUANTDISC(double offquan)
        {
            try
            {
                // The exact, case-sensitive mode text "Sodexo" forces a zero discount and skips
                // every database lookup.
                if (cmbSMode.Text.Trim().Equals("Sodexo"))
                {
                    txtDisc.Text = "0";
                }
                else
                {
                    // Only an active row for this customer, item group and firm counts. If several
                    // exist, the first returned is used.
                    string seldisc = "select Group_Code,Discount,Discount_Valid,Valid_To,TaxCode,TaxActive from APOS_Customer_Disc where Customer_Code=@Customer_Code and Group_Code=@Group_Code and Active='Y' and Firm=@Firm";
                    da = new SqlDataAdapter(seldisc, con);
                    da.SelectCommand.Parameters.AddWithValue("@Customer_Code", txtCCode.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@Group_Code", ig);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_Customer_Disc");
                    if (ds.Tables["APOS_Customer_Disc"].Rows.Count > 0)
                    {
                        // custig and, when TaxActive is Y, taxcode are set from the row even when
                        // the discount turns out to be outside its dates and is not applied.
                        custig = ds.Tables["APOS_Customer_Disc"].Rows[0]["Group_Code"].ToString();
                        string custdisc = ds.Tables["APOS_Customer_Disc"].Rows[0]["Discount"].ToString();
                        custdiscdate = ds.Tables["APOS_Customer_Disc"].Rows[0]["Discount_Valid"].ToString();
                        custdiscto = ds.Tables["APOS_Customer_Disc"].Rows[0]["Valid_To"].ToString();
                        if (ds.Tables["APOS_Customer_Disc"].Rows[0]["TaxActive"].ToString().Equals("Y"))
                        {
                            taxcode = ds.Tables["APOS_Customer_Disc"].Rows[0]["TaxCode"].ToString();
                        }
                        // Both ends of the range are inclusive. The bill field date and the stored
                        // strings are parsed with the current culture, so a value in a different
                        // date format can throw a FormatException or be misread.
                        if (Convert.ToDateTime(date) >= DateTime.Parse(custdiscdate) && Convert.ToDateTime(date) <= DateTime.Parse(custdiscto))
                        {
                            // The customer discount text is copied as stored. Quantity tiers are
                            // not consulted on this path.
                            txtDisc.Text = custdisc;
                        }
                        else
                        {
                            // Reached when the customer discount row exists but the bill date is
                            // outside its validity. The same scheme checks repeat in the else
                            // branch further down, so any change here must be made in both places.
                            string seldisc1 = "select Distinct Discount_Code,Discount_Status,From_Date,To_Date,Days,From_Time,To_Time,Applicable_On from APOS_Discount_Master where Discount_Code=@Discount_Code and POS_Code=@POS_Code and Firm=@Firm";
                            da = new SqlDataAdapter(seldisc1, con);
                            da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            ds = new DataSet();
                            da.Fill(ds, "APOS_Discount_Master");
                            if (ds.Tables["APOS_Discount_Master"].Rows.Count > 0)
                            {
                                // The scheme fields are copied into locals before ds is replaced
                                // by the per-item query below. Without that, the later reads would
                                // see the new result set.
                                string from_dt = ds.Tables["APOS_Discount_Master"].Rows[0]["From_Date"].ToString();
                                string to_dt = ds.Tables["APOS_Discount_Master"].Rows[0]["To_Date"].ToString();
                                string dstatus = ds.Tables["APOS_Discount_Master"].Rows[0]["Discount_Status"].ToString();
                                string from_tm = ds.Tables["APOS_Discount_Master"].Rows[0]["From_Time"].ToString();
                                string to_tm = ds.Tables["APOS_Discount_Master"].Rows[0]["To_Time"].ToString();
                                // Days is a comma-separated list matched exactly against English
                                // weekday names such as Monday. An entry with a space after the
                                // comma, such as " Tuesday", never matches. The weekday comes from
                                // the machine's current date, not from the bill date.
                                string[] full_day = ds.Tables["APOS_Discount_Master"].Rows[0]["Days"].ToString().Split(',');
                                DayOfWeek day = DateTime.Today.DayOfWeek;
                                string days = day.ToString();
                                bool result = full_day.Contains(days);
                                // The status must be exactly "Active"; any other text, or a
                                // missing value, skips the discount.
                                if (dstatus == "Active")
                                {
                                    if (result == true)
                                    {
                                        // The bill date must fall within the scheme's From_Date
                                        // and To_Date, both inclusive.
                                        if (Convert.ToDateTime(date) >= DateTime.Parse(from_dt) && Convert.ToDateTime(date) <= DateTime.Parse(to_dt))
                                        {
                                            // The current time is turned into HH:mm text and
                                            // parsed again, which drops the seconds and puts it on
                                            // today's date, the same way the stored times are
                                            // parsed. For example, 14:30:59 is compared as 14:30.
                                            // The start and end of the window are both inclusive.
                                            if (DateTime.Parse(System.DateTime.Now.ToString("HH:mm")) >= DateTime.Parse(from_tm))
                                            {
                                                // Both bounds must hold, so a window whose end is
                                                // earlier than its start, such as 22:00 to 02:00,
                                                // matches no time of day.
                                                if (DateTime.Parse(System.DateTime.Now.ToString("HH:mm")) <= DateTime.Parse(to_tm))
                                                {
                                                    // Only ItemFixed schemes give a per-item quantity
                                                    // discount; any other scheme type leaves txtDisc
                                                    // unchanged.
                                                    if (cdisctype == "ItemFixed")
                                                    {
                                                        // The per-item row is looked up by the item code in
                                                        // txtCode within the same scheme, POS and firm.
                                                        string seldisc2 = "select Off_Billed,Off_Discount,Off_DiscAmt,Off_BilledS,Off_DiscountS,Off_DiscAmtS from APOS_Discount_Master where Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code and Firm=@Firm";
                                                        da = new SqlDataAdapter(seldisc2, con);
                                                        da.SelectCommand.Parameters.AddWithValue("@Code", txtCode.Text.Trim());
                                                        da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode);
                                                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                                                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                                        ds = new DataSet();
                                                        da.Fill(ds, "APOS_Discount_Master");
                                                        if (ds.Tables["APOS_Discount_Master"].Rows.Count > 0)
                                                        {
                                                            // There are two quantity tiers. Off_Billed is the
                                                            // threshold for the first tier and Off_BilledS for
                                                            // the second. With Off_Billed 5 and Off_BilledS 10,
                                                            // a quantity of 3 gives nothing, 5 to just under 10
                                                            // gives the first tier, and 10 or more gives the
                                                            // second. A threshold of 0 switches that tier off.
                                                            if (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_BilledS"].ToString()) > 0)
                                                            {
                                                                if (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_Billed"].ToString()) > 0)
                                                                {
                                                                    // The first tier applies when the quantity is at
                                                                    // least the first threshold but below the second.
                                                                    // The upper bound is exclusive, so exactly 10 in the
                                                                    // example falls into the second tier.
                                                                    if (offquan >= Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_Billed"].ToString()) && offquan < Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_BilledS"].ToString()))
                                                                    {
                                                                        // "A - Amount" selects the amount columns
                                                                        // (Off_DiscAmt, Off_DiscAmtS). Any other idisctype
                                                                        // takes the Off_Discount columns, which are copied
                                                                        // unchanged.
                                                                        if (idisctype == "A - Amount")
                                                                        {
                                                                            // For the AU unit type the stored amount is divided
                                                                            // by conversionunit and shown with two decimals. For
                                                                            // example, Off_DiscAmt 120 with conversionunit 12
                                                                            // gives "10.00". Other units copy the stored text as
                                                                            // it is.
                                                                            if (lblUNITTYPE.Text.Equals("AU"))
                                                                            {
                                                                                txtDisc.Text = (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmt"].ToString()) / conversionunit).ToString("0.00");
                                                                            }
                                                                            else
                                                                            {
                                                                                txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmt"].ToString();
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_Discount"].ToString();
                                                                        }
                                                                    }
                                                                    else if (offquan >= Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_BilledS"].ToString()))
                                                                    {
                                                                        if (idisctype == "A - Amount")
                                                                        {
                                                                            if (lblUNITTYPE.Text.Equals("AU"))
                                                                            {
                                                                                txtDisc.Text = (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmtS"].ToString()) / conversionunit).ToString("0.00");
                                                                            }
                                                                            else
                                                                            {
                                                                                txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmtS"].ToString();
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscountS"].ToString();
                                                                        }
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    if (offquan >= Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_BilledS"].ToString()))
                                                                    {
                                                                        if (idisctype == "A - Amount")
                                                                        {
                                                                            if (lblUNITTYPE.Text.Equals("AU"))
                                                                            {
                                                                                txtDisc.Text = (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmtS"].ToString()) / conversionunit).ToString("0.00");
                                                                            }
                                                                            else
                                                                            {
                                                                                txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmtS"].ToString();
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscountS"].ToString();
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_Billed"].ToString()) > 0)
                                                                {
                                                                    if (offquan >= Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_Billed"].ToString()))
                                                                    {
                                                                        if (idisctype == "A - Amount")
                                                                        {
                                                                            if (lblUNITTYPE.Text.Equals("AU"))
                                                                            {
                                                                                txtDisc.Text = (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmt"].ToString()) / conversionunit).ToString("0.00");
                                                                            }
                                                                            else
                                                                            {
                                                                                txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmt"].ToString();
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_Discount"].ToString();
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Reached when the customer has no active discount row for this item
                        // group. The scheme checks mirror the block above; here the time bound and
                        // the ItemFixed test are combined into one condition, which gives the same
                        // result.
                        string seldisc1 = "select Distinct Discount_Code,Discount_Status,From_Date,To_Date,Days,From_Time,To_Time,Applicable_On from APOS_Discount_Master where Discount_Code=@Discount_Code and POS_Code=@POS_Code and Firm=@Firm";
                        da = new SqlDataAdapter(seldisc1, con);
                        da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        ds = new DataSet();
                        da.Fill(ds, "APOS_Discount_Master");
                        if (ds.Tables["APOS_Discount_Master"].Rows.Count > 0)
                        {
                            // As above, the scheme fields are captured before ds is overwritten by
                            // the per-item query.
                            string from_dt = ds.Tables["APOS_Discount_Master"].Rows[0]["From_Date"].ToString();
                            string to_dt = ds.Tables["APOS_Discount_Master"].Rows[0]["To_Date"].ToString();
                            string dstatus = ds.Tables["APOS_Discount_Master"].Rows[0]["Discount_Status"].ToString();
                            string from_tm = ds.Tables["APOS_Discount_Master"].Rows[0]["From_Time"].ToString();
                            string to_tm = ds.Tables["APOS_Discount_Master"].Rows[0]["To_Time"].ToString();
                            // Days must list the exact English weekday names separated by bare
                            // commas, and the current weekday is taken from the machine clock.
                            string[] full_day = ds.Tables["APOS_Discount_Master"].Rows[0]["Days"].ToString().Split(',');
                            DayOfWeek day = DateTime.Today.DayOfWeek;
                            string days = day.ToString();
                            bool result = full_day.Contains(days);
                            if (dstatus == "Active")
                            {
                                if (result == true)
                                {
                                    // Inclusive range on the bill date, parsed with the current
                                    // culture.
                                    if (Convert.ToDateTime(date) >= DateTime.Parse(from_dt) && Convert.ToDateTime(date) <= DateTime.Parse(to_dt))
                                    {
                                        if (DateTime.Parse(System.DateTime.Now.ToString("HH:mm")) >= DateTime.Parse(from_tm))
                                        {
                                            // Both time bounds are inclusive at minute precision,
                                            // and only the ItemFixed scheme type goes on to the
                                            // quantity tiers.
                                            if (DateTime.Parse(System.DateTime.Now.ToString("HH:mm")) <= DateTime.Parse(to_tm) && cdisctype == "ItemFixed")
                                            {
                                                string seldisc2 = "select Off_Billed,Off_Discount,Off_DiscAmt,Off_BilledS,Off_DiscountS,Off_DiscAmtS from APOS_Discount_Master where Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code and Firm=@Firm";
                                                da = new SqlDataAdapter(seldisc2, con);
                                                da.SelectCommand.Parameters.AddWithValue("@Code", txtCode.Text.Trim());
                                                da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode);
                                                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                                ds = new DataSet();
                                                da.Fill(ds, "APOS_Discount_Master");
                                                if (ds.Tables["APOS_Discount_Master"].Rows.Count > 0)
                                                {
                                                    // The tier rules are the same as above. With both
                                                    // thresholds set, the quantity falls in the first
                                                    // tier from Off_Billed up to just below Off_BilledS,
                                                    // and in the second tier from Off_BilledS upward. A
                                                    // zero threshold disables its tier.
                                                    if (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_BilledS"].ToString()) > 0)
                                                    {
                                                        if (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_Billed"].ToString()) > 0)
                                                        {
                                                            if (offquan >= Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_Billed"].ToString()) && offquan < Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_BilledS"].ToString()))
                                                            {
                                                                if (idisctype == "A - Amount")
                                                                {
                                                                    // Amounts for the AU unit type are divided by
                                                                    // conversionunit and formatted to two decimals.
                                                                    // Other units copy the stored text.
                                                                    if (lblUNITTYPE.Text.Equals("AU"))
                                                                    {
                                                                        txtDisc.Text = (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmt"].ToString()) / conversionunit).ToString("0.00");
                                                                    }
                                                                    else
                                                                    {
                                                                        txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmt"].ToString();
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_Discount"].ToString();
                                                                }
                                                            }
                                                            else if (offquan >= Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_BilledS"].ToString()))
                                                            {
                                                                if (idisctype == "A - Amount")
                                                                {
                                                                    if (lblUNITTYPE.Text.Equals("AU"))
                                                                    {
                                                                        txtDisc.Text = (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmtS"].ToString()) / conversionunit).ToString("0.00");
                                                                    }
                                                                    else
                                                                    {
                                                                        txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmtS"].ToString();
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscountS"].ToString();
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (offquan >= Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_BilledS"].ToString()))
                                                            {
                                                                if (idisctype == "A - Amount")
                                                                {
                                                                    if (lblUNITTYPE.Text.Equals("AU"))
                                                                    {
                                                                        txtDisc.Text = (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmtS"].ToString()) / conversionunit).ToString("0.00");
                                                                    }
                                                                    else
                                                                    {
                                                                        txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmtS"].ToString();
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscountS"].ToString();
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Only the first tier exists, with no upper bound on
                                                        // the quantity.
                                                        if (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_Billed"].ToString()) > 0)
                                                        {
                                                            if (offquan >= Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_Billed"].ToString()))
                                                            {
                                                                if (idisctype == "A - Amount")
                                                                {
                                                                    if (lblUNITTYPE.Text.Equals("AU"))
                                                                    {
                                                                        txtDisc.Text = (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmt"].ToString()) / conversionunit).ToString("0.00");
                                                                    }
                                                                    else
                                                                    {
                                                                        txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmt"].ToString();
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_Discount"].ToString();
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (SqlException ex)
            {
                // The two catches differ only in the dialog title. Neither resets txtDisc, so it
                // keeps any value written before the failure.
                MessageBox.Show(ex.Message, "ERROR 12494", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 12498", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The connection is closed after the lookups whichever path was taken.
                con.Close();
            }
        }

        private void cmbSMode_Leave(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Marking every typed character as handled stops keyboard text entry into the sale-mode
        /// box. The value can then only be picked from the list, which keeps the exact "Sodexo"
        /// text comparison in GETQUANTDISC reliable.
        /// </summary>
        private void cmbSMode_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Runs on each keystroke and shows the amount of a credit note that has not been adjusted
        /// against outstanding and is not cancelled, within the current POS, location, firm and
        /// session. This query does not exclude Finished notes; the Leave handler applies that
        /// stricter check.
        /// </summary>
        private void txtCNNO_TextChanged(object sender, EventArgs e)
        {
            try
            {
                string crqry = "select Amount from APOS_CreditPrint where Bill_No=@Bill_No and AdjOut=@AdjOut and POS_Code=@POS_Code " +
                               "and Location=@Location and Firm=@Firm and Session=@Session and Bill_Status<>'Cancelled'";
                da = new SqlDataAdapter(crqry, con);
                da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtCNNO.Text.Trim());
                // An AdjOut of 0 limits the match to notes not yet adjusted against outstanding.
                da.SelectCommand.Parameters.AddWithValue("@AdjOut", 0);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                dsCNNO = new DataSet();
                da.Fill(dsCNNO, "APOS_CreditPrint");
                if (dsCNNO.Tables["APOS_CreditPrint"].Rows.Count > 0)
                {
                    txtCNAMT.Text = dsCNNO.Tables["APOS_CreditPrint"].Rows[0]["Amount"].ToString();
                }
                else
                {
                    // An unknown or partial number shows "0.00", so the amount field never holds
                    // stale text from an earlier number.
                    txtCNAMT.Text = "0.00";
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Validates the credit note number when focus leaves the box, then recomputes the payable
        /// amount. The recalculation and CALBALAMOUNT run even when the number is empty, so this
        /// also refreshes the totals after a note is removed.
        /// </summary>
        private void txtCNNO_Leave(object sender, EventArgs e)
        {
            try
            {
                // A blank amount is normalised to "0.00" so the subtraction below can convert it.
                if (String.IsNullOrEmpty(txtCNAMT.Text.Trim()))
                {
                    txtCNAMT.Text = "0.00";
                }
                if (!String.IsNullOrEmpty(txtCNNO.Text.Trim()))
                {
                    // The note must exist, be unadjusted, and be neither Cancelled nor Finished.
                    string crqry = "select Bill_No from APOS_CreditPrint where Bill_No=@Bill_No and AdjOut=@AdjOut and Bill_Status<>'Cancelled' " +
                                   "and Bill_Status<>'Finished' and Firm=@Firm and POS_Code=@POS_Code and Location=@Location and Session=@Session";
                    da = new SqlDataAdapter(crqry, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtCNNO.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@AdjOut", 0);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_CreditPrint");
                    if (ds.Tables["APOS_CreditPrint"].Rows.Count > 0)
                    {
                        // Checks whether another open bill in the same scope has already settled
                        // with this note. The Bill_No<>@Bill_No test excludes the bill being
                        // modified, so saving a bill that already holds the note again is not
                        // flagged.
                        string cnbnoqry = "select Bill_No from APOS_BillPrint where CNBNo=@CNBNo and Sett_Type='Bill' and Bill_No<>@Bill_No and Bill_Status<>'Cancelled' and " +
                                          "Bill_Status<>'Finished' and Firm=@Firm and POS_Code=@POS_Code and Location=@Location and Session=@Session";
                        da = new SqlDataAdapter(cnbnoqry, con);
                        da.SelectCommand.Parameters.AddWithValue("@CNBNo", txtCNNO.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        ds = new DataSet();
                        da.Fill(ds);
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            // Clearing txtCNNO raises its TextChanged handler, which reruns the
                            // amount query with an empty number before the amount is reset here.
                            MessageBox.Show("CN No. HAS BEEN ALREADY USED");
                            txtCNNO.Text = "";
                            txtCNAMT.Text = "0.00";
                            txtCNNO.Focus();
                        }
                    }
                    else
                    {
                        // Either the note does not exist or it has been adjusted, cancelled or
                        // finished, so it is rejected and the box is cleared for a new entry.
                        MessageBox.Show("CN NO. DOES NOT EXIST OR ADJUSTMENT IN OUTSTANDING");
                        txtCNNO.Text = "";
                        txtCNAMT.Text = "0.00";
                        txtCNNO.Focus();
                    }
                }
                // Payable equals the net amount minus the credit note minus the advance. For
                // example, 1000 − 200 − 50 gives "750.00". Non-numeric text in any of the three
                // boxes throws a FormatException, which the general catch shows, and CALBALAMOUNT
                // is then skipped.
                txtGAMT.Text = (Convert.ToDouble(txtNAmount.Text.Trim()) - Convert.ToDouble(txtCNAMT.Text.Trim()) - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                // Runs after txtGAMT is updated, so the balance is worked out from the new payable
                // amount.
                CALBALAMOUNT();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Every typed character is discarded, so the coupon code box cannot be filled from the
        /// keyboard.
        /// </summary>
        private void txtCOUCODE_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }
    }
}

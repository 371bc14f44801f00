/*
 * Three POS-selection handlers fill bill-number lists, two bill-number handlers show the chosen
 * bill, and a close button asks for confirmation first. A POS pick runs in order: it reads the
 * working date from the MDI parent's title into date, resolves the POS code into getposcode,
 * resolves the location into defloc, and then lists bills of one status (Paid, Pending or
 * Cancelled) for that POS, location, session and firm. The bill-number handlers read getposcode,
 * defloc and session back from these shared fields, so a bill lookup only matches after a POS pick
 * has set them. Every database handler shows a SqlException or any other exception in a message
 * box and closes con in finally.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Net.Sockets;

namespace POS
{
    public partial class BillOperation : Form
    {
        /// <summary>
        /// Closes the form only when the user presses OK; Cancel or dismissing the box leaves the
        /// form open with nothing changed.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {        
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.OK)
            {
                Close();
            }
        }

        /// <summary>
        /// Lists paid bills for the chosen POS. The steps must keep their order because each result
        /// feeds the next: date, then getposcode, then defloc, then the bill query that uses both.
        /// </summary>
        private void cmbUPOS_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            { 
                // A null MdiParent throws here, and the general handler below reports it.
                string dates = this.MdiParent.Text;
                // The pattern takes the first digits/digits/digits run anywhere in the title. With
                // no such run m.Value is empty, and a later Convert.ToDateTime(date) on the empty
                // string throws a FormatException that the general handler reports.
                Regex check = new Regex(@"(\d+)[/](\d+)[/](\d+)");
                Match m = check.Match(dates);
                date = m.Value;
                // When spd holds "True", two AUTO_CDPOS lookups run. The row for this machine sets
                // the box text, and the firm's PDEFAULT='Y' row, if there is one, becomes
                // getposcode. So if the machine row gives P2 and the default row gives P1, the box
                // shows P2 but bills are listed for P1.
                if (spd == "True")
                {
                    string Q = "select POSNAME from AUTO_CDPOS where MACHINENAME=@MACHINENAME and Firm=@Firm";
                    da = new SqlDataAdapter(Q, con);
                    da.SelectCommand.Parameters.AddWithValue("@MACHINENAME", mname);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    // When several rows match, only the first counts. With none, the box keeps
                    // whatever text it already had.
                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        cmbUPOS.Text = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }
                    string x = "select POSNAME from AUTO_CDPOS where PDEFAULT='Y' and Firm=@Firm";
                    da = new SqlDataAdapter(x, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    // Without a default row, getposcode falls back to the box text, which the
                    // machine lookup may just have set.
                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        getposcode = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }
                    else
                    {
                        getposcode = cmbUPOS.Text.Trim();
                    }
                }
                else
                {
                    getposcode = cmbUPOS.Text.Trim();
                }
                // Both branches run the same APOS_LocationAssign query and differ only in the key.
                // With dlcpos "True" the key is the resolved getposcode; otherwise it is the
                // trimmed box text. The two keys differ only when the spd default-POS lookup
                // replaced getposcode.
                if (dlcpos == "True")
                {
                    string x1 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                    da = new SqlDataAdapter(x1, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_LocationAssign");
                    // Only the first assigned location is used when a POS has several.
                    if (ds.Tables["APOS_LocationAssign"].Rows.Count > 0)
                    {
                        defloc = ds.Tables["APOS_LocationAssign"].Rows[0]["Location"].ToString();
                    }
                    else
                    {
                        // The fallback is assignloc, which this handler never loads itself. It
                        // uses whatever the field holds at this moment, such as the default
                        // location cmbBPOS_TextChanged last read.
                        defloc = assignloc;
                    }
                }
                else
                {
                    string x1 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                    da = new SqlDataAdapter(x1, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", cmbUPOS.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_LocationAssign");
                    if (ds.Tables["APOS_LocationAssign"].Rows.Count > 0)
                    {
                        defloc = ds.Tables["APOS_LocationAssign"].Rows[0]["Location"].ToString();
                    }
                    else
                    {
                        defloc = assignloc;
                    }
                }
                // The compare is exact and case-sensitive. Only "T" or "Admin" may list paid bills
                // for the date chosen in dateTimePicker2; every other level is held to the date
                // from the title.
                if (userlevel == "T" || userlevel == "Admin")
                {
                    // The ORDER BY sorts numerically rather than as text. REPLACE swaps Prefix for
                    // the same number of spaces so that digits inside the prefix are skipped.
                    // PATINDEX then finds the first digit after it, LEFT keeps the text before
                    // that digit, and the rest is converted to INT. With Prefix 'B1' and bill
                    // 'B17': the text becomes '  7', the digit is at position 3, the group is 'B1'
                    // and the number is 7. This puts 'B12' after 'B17'. If the tail does not
                    // convert to INT, the query fails and the SqlException handler shows the
                    // error.
                    string q = "select Bill_No from APOS_BillPrint where POS_Code=@POS_Code and Sett_Type='Bill' and Bill_Status='Paid' and Date=@Date and Location=@Location and Session=@Session and Firm=@Firm order by LEFT(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix))))-1), CONVERT(INT,SUBSTRING(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix)))),LEN(Bill_No)))";
                    da = new SqlDataAdapter(q, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    // The picker text is parsed with the current culture. Text it cannot read
                    // raises a FormatException that goes to the general handler.
                    da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(dateTimePicker2.Text));
                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_BillPrint");
                    if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        // Binding a non-empty table selects its first row. Setting SelectedIndex
                        // to -1 afterwards leaves no bill picked, so the user must choose one.
                        cmbUBillNo.DataSource = ds.Tables["APOS_BillPrint"];
                        cmbUBillNo.DisplayMember = "Bill_No";
                        cmbUBillNo.SelectedIndex = -1;
                    }
                    else
                    {
                        // With no paid bills the list is unbound, so numbers from the previous POS
                        // do not remain selectable.
                        cmbUBillNo.DataSource = null;
                    }
                    // Clears the grid, bill text, total and customer fields so nothing from an
                    // earlier bill stays on screen beside the new list.
                    dataGridView2.DataSource = null;
                    cmbUBillNo.Text = "";
                    txtNTotal.Text = "";
                    txtCCode.Text = "";
                    txtUCName.Text = "";
                    cmbComment.Text = "";
                }
                else
                {
                    // This is the same query as the admin branch; only @Date differs, coming from
                    // the title instead of the picker.
                    string q = "select Bill_No from APOS_BillPrint where POS_Code=@POS_Code and Sett_Type='Bill' and Bill_Status='Paid' and Date=@Date and Location=@Location and Session=@Session and Firm=@Firm order by LEFT(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix))))-1), CONVERT(INT,SUBSTRING(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix)))),LEN(Bill_No)))";
                    da = new SqlDataAdapter(q, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    // If the title held no date pattern, date is empty and this conversion throws.
                    da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_BillPrint");
                    if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        cmbUBillNo.DataSource = ds.Tables["APOS_BillPrint"];
                        cmbUBillNo.DisplayMember = "Bill_No";
                        cmbUBillNo.SelectedIndex = -1;
                    }
                    else
                    {
                        cmbUBillNo.DataSource = null;
                    }
                    dataGridView2.DataSource = null;
                    cmbUBillNo.Text = "";
                    txtNTotal.Text = "";
                    txtCCode.Text = "";
                    txtUCName.Text = "";
                    cmbComment.Text = "";
                }
            }
            catch (SqlException sqlex)
            {
                MessageBox.Show(sqlex.Message, "Error 4030", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 4034", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Fill opens and closes con itself when it starts closed. This Close covers a
                // connection left open on any path, and closing an already closed connection does
                // nothing.
                con.Close();
            }
        }

        /// <summary>
        /// Shows one paid bill. Three queries share the bill number, getposcode, defloc, session
        /// and firm: the line items go to dataGridView2, the header total and payment mode go to
        /// txtNTotal and custsett, and the customer record fills the customer fields.
        /// </summary>
        private void cmbUBillNo_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The customer fields are cleared first. A bill with no APOS_CustBill row then
                // shows them empty, because the lookup below only writes them when a row exists.
                txtCCode.Text = "";
                txtUCName.Text = "";
                cmbComment.Text = "";
                // The join to APOS_BillPrint brings the voucher number, settlement type and times
                // onto each line. It matches on bill number, POS code and session. Only lines
                // whose own Bill_Status is 'Paid' are returned.
                string q = "select B.Item_Code,B.Item_Description,B.Quantity,B.MRP,B.Rate,B.NetAmount,BP.Voucher_No,BP.Sett_Type,BP.Sett_Date,BP.Billing_Time,B.Type from APOS_Billing as B Inner Join APOS_BillPrint as BP on B.Bill_No=BP.Bill_No and B.POS_Code=BP.POS_Code and B.Session=BP.Session where B.Bill_Status='Paid' and B.Bill_No=@Bill_No and B.POS_Code=@POS_Code and B.Location=@Location and B.Session=@Session and B.Firm=@Firm";
                da = new SqlDataAdapter(q, con);
                da.SelectCommand.Parameters.AddWithValue("@Bill_No", cmbUBillNo.Text.Trim());
                // A null shared field would pass a null parameter value, which SqlClient rejects
                // as not supplied. With "" the query runs and just matches nothing. firm has no
                // such guard, so it must already be set.
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Location", defloc ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Session", session ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dt = new DataTable();
                da.Fill(dt);
                // With AutoGenerateColumns off, only the designer's columns appear. The code
                // renames and maps the first nine by index, so the grid needs at least nine
                // columns. Sett_Date and Billing_Time are selected but have no column, so they
                // stay hidden.
                dataGridView2.AutoGenerateColumns = false;
                dataGridView2.Columns[0].Name = "Item_Code";
                dataGridView2.Columns[0].DataPropertyName = "Item_Code";
                dataGridView2.Columns[1].Name = "Item_Description";
                dataGridView2.Columns[1].DataPropertyName = "Item_Description";
                dataGridView2.Columns[2].Name = "Quantity";
                dataGridView2.Columns[2].DataPropertyName = "Quantity";
                dataGridView2.Columns[3].Name = "MRP";
                dataGridView2.Columns[3].DataPropertyName = "MRP";
                dataGridView2.Columns[4].Name = "Rate";
                dataGridView2.Columns[4].DataPropertyName = "Rate";
                dataGridView2.Columns[5].Name = "NetAmount";
                dataGridView2.Columns[5].DataPropertyName = "NetAmount";
                dataGridView2.Columns[6].Name = "Voucher_No";
                dataGridView2.Columns[6].DataPropertyName = "Voucher_No";
                dataGridView2.Columns[7].Name = "Sett_Type";
                dataGridView2.Columns[7].DataPropertyName = "Sett_Type";
                dataGridView2.Columns[8].Name = "Type";
                dataGridView2.Columns[8].DataPropertyName = "Type";
                // An empty result still binds, leaving the grid with headers and no rows.
                dataGridView2.DataSource = dt;
                dataGridView2.ClearSelection();

                // The header supplies the bill total and payment mode. If several rows match, only
                // the first is used. If none match, txtNTotal and custsett are cleared.
                string q1 = "select Amount,Sett_Mode from APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                da = new SqlDataAdapter(q1, con);
                da.SelectCommand.Parameters.AddWithValue("@Bill_No", cmbUBillNo.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Location", defloc ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Session", session ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_BillPrint");
                if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                {
                    txtNTotal.Text = ds.Tables["APOS_BillPrint"].Rows[0]["Amount"].ToString();
                    custsett = ds.Tables["APOS_BillPrint"].Rows[0]["Sett_Mode"].ToString();
                }
                else
                {
                    txtNTotal.Text = "";
                    custsett = "";
                }
                string q2 = "Select Cust_Code,Cust_Name,Comments from APOS_CustBill where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                da = new SqlDataAdapter(q2, con);
                da.SelectCommand.Parameters.AddWithValue("@Bill_No", cmbUBillNo.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Location", defloc ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Session", session ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_CustBill");
                // Only the first customer row is shown when several match.
                if (ds.Tables["APOS_CustBill"].Rows.Count > 0)
                {
                    txtCCode.Text = ds.Tables["APOS_CustBill"].Rows[0]["Cust_Code"].ToString();
                    txtUCName.Text = ds.Tables["APOS_CustBill"].Rows[0]["Cust_Name"].ToString();
                    cmbComment.Text = ds.Tables["APOS_CustBill"].Rows[0]["Comments"].ToString();
                }
            }
            catch (SqlException sqlex)
            {
                MessageBox.Show(sqlex.Message, "Error 4101", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 4105", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Lists pending bills for the chosen POS, following the same steps as
        /// cmbUPOS_SelectedIndexChanged. It also loads the firm's default location into assignloc
        /// before the location lookup, so its fallback uses a value it just read.
        /// </summary>
        private void cmbBPOS_TextChanged(object sender, EventArgs e)
        {
            try
            {
                string dates = this.MdiParent.Text;
                Regex check = new Regex(@"(\d+)[/](\d+)[/](\d+)");
                Match m = check.Match(dates);
                date = m.Value;
                // When spd holds "True", the machine's AUTO_CDPOS row sets the box text, and the
                // firm's PDEFAULT='Y' row, when present, overrides it as getposcode.
                if (spd == "True")
                {
                    string Q = "select POSNAME from AUTO_CDPOS where MACHINENAME=@MACHINENAME and Firm=@Firm";
                    da = new SqlDataAdapter(Q, con);
                    da.SelectCommand.Parameters.AddWithValue("@MACHINENAME", mname);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        cmbBPOS.Text = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }
                    string x = "select POSNAME from AUTO_CDPOS where PDEFAULT='Y' and Firm=@Firm";
                    da = new SqlDataAdapter(x, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        getposcode = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }
                    else
                    {
                        getposcode = cmbBPOS.Text.Trim();
                    }
                }
                else
                {
                    getposcode = cmbBPOS.Text.Trim();
                }
                // If the firm has no Default_Set='True' row, assignloc keeps its earlier value,
                // and the fallback below uses that. With several rows, the first wins.
                string x1 = "select Location from APOS_DefaultLocation where Default_Set='True' and Firm=@Firm";
                da = new SqlDataAdapter(x1, con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_DefaultLocation");
                if (ds.Tables["APOS_DefaultLocation"].Rows.Count > 0)
                {
                    assignloc = ds.Tables["APOS_DefaultLocation"].Rows[0]["Location"].ToString();
                }
                // The key is getposcode when dlcpos is "True" and the raw box text otherwise. A
                // POS with no assignment falls back to assignloc.
                if (dlcpos == "True")
                {
                    string q3 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                    da = new SqlDataAdapter(q3, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_LocationAssign");
                    if (ds.Tables["APOS_LocationAssign"].Rows.Count > 0)
                    {
                        defloc = ds.Tables["APOS_LocationAssign"].Rows[0]["Location"].ToString();
                    }
                    else
                    {
                        defloc = assignloc;
                    }
                }
                else
                {
                    string q3 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                    da = new SqlDataAdapter(q3, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", cmbBPOS.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_LocationAssign");
                    if (ds.Tables["APOS_LocationAssign"].Rows.Count > 0)
                    {
                        defloc = ds.Tables["APOS_LocationAssign"].Rows[0]["Location"].ToString();
                    }
                    else
                    {
                        defloc = assignloc;
                    }
                }
                // For "T" or "Admin" there is no Date filter, so every pending bill for this POS,
                // location, session and firm is listed across all dates. Other users see only the
                // title's date.
                if (userlevel == "T" || userlevel == "Admin")
                {
                    string q = "select Bill_No from APOS_BillPrint where POS_Code=@POS_Code and Sett_Type='Bill' and Bill_Status='Pending' and Location=@Location and Session=@Session and Firm=@Firm order by LEFT(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix))))-1), CONVERT(INT,SUBSTRING(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix)))),LEN(Bill_No)))";
                    da = new SqlDataAdapter(q, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_BillPrint");
                    // There is no else branch. When nothing is pending, the list stays bound to
                    // whatever table it held before.
                    if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        cmbBBillNo.DataSource = ds.Tables["APOS_BillPrint"];
                        cmbBBillNo.DisplayMember = "Bill_No";
                        cmbBBillNo.SelectedIndex = -1;
                    }
                    // The amount, bill text and customer fields are cleared whether or not bills
                    // were found.
                    txtNAmt.Text = "";
                    cmbBBillNo.Text = "";
                    txtBCId.Text = "";
                    txtBCustName.Text = "";
                    txtComment.Text = "";
                }
                else
                {
                    // The non-admin query adds Date=@Date, and date is taken from the MDI title at
                    // the top of this handler.
                    string q = "select Bill_No from APOS_BillPrint where POS_Code=@POS_Code and Sett_Type='Bill' and Bill_Status='Pending' and Date=@Date and Location=@Location and Session=@Session and Firm=@Firm order by LEFT(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix))))-1), CONVERT(INT,SUBSTRING(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix)))),LEN(Bill_No)))";                  
                    da = new SqlDataAdapter(q, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_BillPrint");
                    if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        cmbBBillNo.DataSource = ds.Tables["APOS_BillPrint"];
                        cmbBBillNo.DisplayMember = "Bill_No";
                        cmbBBillNo.SelectedIndex = -1;
                    }
                    txtNAmt.Text = "";
                    cmbBBillNo.Text = "";
                    txtBCId.Text = "";
                    txtBCustName.Text = "";
                    txtComment.Text = "";
                }
            }
            catch (SqlException sqlex)
            {
                MessageBox.Show(sqlex.Message, "Error 4238", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 4242", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Shows one pending bill: its items, including discount and VAT percentages, go to
        /// dataGridView3; the header gives the amount and payment mode; and the customer record
        /// fills the customer fields. All three queries use the bill number with the shared POS,
        /// location and session.
        /// </summary>
        private void cmbBBillNo_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The fields are cleared up front so a bill with no customer row shows empty
                // customer fields rather than the previous bill's values.
                txtBCId.Text = "";
                txtBCustName.Text = "";
                txtComment.Text = "";
                // This item query has no Bill_Status filter, so every APOS_Billing line under this
                // bill number, POS, location, session and firm is shown.
                string q = "select Item_Code,Item_Description,Quantity,MRP,Rate,Discount_Percentage,VAT_Percentage,NetAmount,Type from APOS_Billing where POS_Code=@POS_Code and Bill_No=@Bill_No and Location=@Location and Session=@Session and Firm=@Firm";
                da = new SqlDataAdapter(q, con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Bill_No", cmbBBillNo.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@Location", defloc ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Session", session ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dt = new DataTable();
                da.Fill(dt);
                // The columns are configured only when lines exist, and the same nine-column index
                // mapping as the paid grid applies.
                if (dt.Rows.Count > 0)
                {
                    dataGridView3.AutoGenerateColumns = false;
                    dataGridView3.Columns[0].Name = "Item_Code";
                    dataGridView3.Columns[0].DataPropertyName = "Item_Code";
                    dataGridView3.Columns[1].Name = "Item_Description";
                    dataGridView3.Columns[1].DataPropertyName = "Item_Description";
                    dataGridView3.Columns[2].Name = "Quantity";
                    dataGridView3.Columns[2].DataPropertyName = "Quantity";
                    dataGridView3.Columns[3].Name = "MRP";
                    dataGridView3.Columns[3].DataPropertyName = "MRP";
                    dataGridView3.Columns[4].Name = "Rate";
                    dataGridView3.Columns[4].DataPropertyName = "Rate";
                    dataGridView3.Columns[5].Name = "Discount_Percentage";
                    dataGridView3.Columns[5].DataPropertyName = "Discount_Percentage";
                    dataGridView3.Columns[6].Name = "VAT_Percentage";
                    dataGridView3.Columns[6].DataPropertyName = "VAT_Percentage";
                    dataGridView3.Columns[7].Name = "NetAmount";
                    dataGridView3.Columns[7].DataPropertyName = "NetAmount";
                    dataGridView3.Columns[8].Name = "Type";
                    dataGridView3.Columns[8].DataPropertyName = "Type";
                    dataGridView3.DataSource = dt;
                    dataGridView3.ClearSelection();
                }
                else
                {
                    // After unbinding, Rows.Clear removes any rows left in the grid, so an unknown
                    // bill number shows an empty grid.
                    dataGridView3.DataSource = null;
                    dataGridView3.Rows.Clear();
                }

                // The total and payment mode are cleared when no header row matches.
                string q2 = "select Amount,Sett_Mode from APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                da = new SqlDataAdapter(q2, con);
                da.SelectCommand.Parameters.AddWithValue("@Bill_No", cmbBBillNo.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Location", defloc ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Session", session ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_BillPrint");
                if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                {
                    txtNAmt.Text = ds.Tables["APOS_BillPrint"].Rows[0]["Amount"].ToString();
                    // custsett is shared with the paid-bill handler. It holds the settlement mode
                    // of whichever bill was shown last.
                    custsett = ds.Tables["APOS_BillPrint"].Rows[0]["Sett_Mode"].ToString();
                }
                else
                {
                    txtNAmt.Text = "";
                    custsett = "";
                }
                string q1 = "select Cust_Code,Cust_Name,Comments from APOS_CustBill where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                da = new SqlDataAdapter(q1, con);
                da.SelectCommand.Parameters.AddWithValue("@Bill_No", cmbBBillNo.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Location", defloc ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Session", session ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_CustBill");
                // When several customer rows match, only the first is shown; with none, the fields
                // stay as cleared above.
                if (ds.Tables["APOS_CustBill"].Rows.Count > 0)
                {
                    txtBCId.Text = ds.Tables["APOS_CustBill"].Rows[0]["Cust_Code"].ToString();
                    txtBCustName.Text = ds.Tables["APOS_CustBill"].Rows[0]["Cust_Name"].ToString();
                    txtComment.Text = ds.Tables["APOS_CustBill"].Rows[0]["Comments"].ToString();
                }
            }
            catch (SqlException sqlex)
            {
                MessageBox.Show(sqlex.Message.ToString(), "Error 4107", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "Error 4111", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Lists cancelled bills for the chosen POS. It follows the same date, POS and location
        /// steps as the paid-bill handler and does not refresh assignloc, so its fallback location
        /// is whatever that field holds.
        /// </summary>
        private void cmbUBPOS_TextChanged(object sender, EventArgs e)
        {
            try
            {
                string dates = this.MdiParent.Text;
                Regex check = new Regex(@"(\d+)[/](\d+)[/](\d+)");
                Match m = check.Match(dates);
                date = m.Value;
                // If a PDEFAULT='Y' row exists, it overrides the machine's POS as getposcode, even
                // though the box shows the machine's POS.
                if (spd == "True")
                {
                    string Q = "select POSNAME from AUTO_CDPOS where MACHINENAME=@MACHINENAME and Firm=@Firm";
                    da = new SqlDataAdapter(Q, con);
                    da.SelectCommand.Parameters.AddWithValue("@MACHINENAME", mname);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        cmbUBPOS.Text = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }
                    string x = "select POSNAME from AUTO_CDPOS where PDEFAULT='Y' and Firm=@Firm";
                    da = new SqlDataAdapter(x, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        getposcode = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }
                    else
                    {
                        getposcode = cmbUBPOS.Text.Trim();
                    }
                }
                else
                {
                    getposcode = cmbUBPOS.Text.Trim();
                }
                // Both branches query APOS_LocationAssign; only the POS key differs, being
                // getposcode under dlcpos "True" and the trimmed box text otherwise.
                if (dlcpos == "True")
                {
                    string x1 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                    da = new SqlDataAdapter(x1, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_LocationAssign");
                    if (ds.Tables["APOS_LocationAssign"].Rows.Count > 0)
                    {
                        defloc = ds.Tables["APOS_LocationAssign"].Rows[0]["Location"].ToString();
                    }
                    else
                    {
                        defloc = assignloc;
                    }
                }
                else
                {
                    string x1 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                    da = new SqlDataAdapter(x1, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", cmbUBPOS.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_LocationAssign");
                    if (ds.Tables["APOS_LocationAssign"].Rows.Count > 0)
                    {
                        defloc = ds.Tables["APOS_LocationAssign"].Rows[0]["Location"].ToString();
                    }
                    else
                    {
                        defloc = assignloc;
                    }
                }

                // Privileged levels see cancelled bills from every date, because this query has no
                // Date filter. Others are limited to the date parsed from the title.
                if (userlevel == "T" || userlevel == "Admin")
                {
                    string q = "select Bill_No from APOS_BillPrint where POS_Code=@POS_Code and Sett_Type='Bill' and Bill_Status='Cancelled' and Location=@Location and Session=@Session and Firm=@Firm order by LEFT(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix))))-1), CONVERT(INT,SUBSTRING(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix)))),LEN(Bill_No)))";
                    da = new SqlDataAdapter(q, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_BillPrint");
                    // With no cancelled bills the previous binding is left in place, because there
                    // is no else branch.
                    if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        cmbUBBillNo.DataSource = ds.Tables["APOS_BillPrint"];
                        cmbUBBillNo.DisplayMember = "Bill_No";
                        cmbUBBillNo.SelectedIndex = -1;
                    }
                    // The amount, bill text and customer fields are cleared after the list is
                    // rebuilt, so no earlier bill's details stay on screen.
                    txtUBNAmt.Text = "";
                    cmbUBBillNo.Text = "";
                    txtUBCustId.Text = "";
                    txtUBCustName.Text = "";
                    cmbUBComments.Text = "";
                }
                else
                {
                    string q = "select Bill_No from APOS_BillPrint where POS_Code=@POS_Code and Sett_Type='Bill' and Bill_Status='Cancelled' and Date=@Date and Location=@Location and Session=@Session and Firm=@Firm order by LEFT(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix))))-1), CONVERT(INT,SUBSTRING(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix)))),LEN(Bill_No)))";
                    da = new SqlDataAdapter(q, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    // An empty date from a title without a date pattern makes this conversion
                    // throw, and the error shows in the general handler.
                    da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_BillPrint");
                    if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        cmbUBBillNo.DataSource = ds.Tables["APOS_BillPrint"];
                        cmbUBBillNo.DisplayMember = "Bill_No";
                        cmbUBBillNo.SelectedIndex = -1;
                    }
                    txtUBNAmt.Text = "";
                    cmbUBBillNo.Text = "";
                    txtUBCustId.Text = "";
                    txtUBCustName.Text = "";
                    cmbUBComments.Text = "";
                }
            }
            catch (SqlException sqlex)
            {
                MessageBox.Show(sqlex.Message, "Error 4452", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 4456", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }
    }
}

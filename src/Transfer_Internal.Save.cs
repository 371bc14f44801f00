/*
 * Saves an internal stock transfer from the form's grid. It first checks the header fields, then
 * walks the grid rows and either inserts a new APOS_Transfer_Internal line or updates the line
 * already stored under the same reference, item, from location, session and firm. Alongside each
 * line it moves quantity on hand between the location rows of APOS_PurchaseMaster, and when the
 * destination has no row for the item it creates one by copying the source row. After the loop it
 * reconciles the reference counter in APOS_Transaction_Type, may build the next prefixed reference
 * number, and then resets the form. All SQL goes through the shared con, cmd, da and ds fields;
 * each statement opens and closes the connection itself, and no transaction wraps the statements.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Net.Sockets;

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Drawing.Imaging;

namespace POS
{
    public partial class Transfer_Internal : Form
    {
        /// <summary>
        /// Click handler for the save button. The steps run in a fixed order: validation, the
        /// per-row writes, reference reconciliation, and then the form reset. An exception in any
        /// row stops the loop. Rows handled before it stay written, because each statement is
        /// committed on its own.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // The required header fields are checked in screen order. The first empty one gets a
            // tooltip and focus, and the handler returns before any database work. Because of
            // Trim, a field holding only spaces counts as empty.
            if (string.IsNullOrEmpty(cmbFLocation.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Empty";
                tooltip.Show("Please Select Location", cmbFLocation);
                cmbFLocation.Focus();
                return;
            }
            if (string.IsNullOrEmpty(cmbToLocation.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Empty";
                tooltip.Show("Please Select Location", cmbToLocation);
                cmbToLocation.Focus();
                return;
            }
            // The comparison is invariant and ignores case, so "Store" and "STORE" count as the
            // same location and the save is refused with a message box.
            if (cmbFLocation.Text.Trim().Equals(cmbToLocation.Text.Trim(), StringComparison.InvariantCultureIgnoreCase))
            {
                MessageBox.Show("From location & To location should not be same");
                return;
            }
            // The reference number keys every transfer line, and after the loop its digits are
            // parsed to reconcile the counter, so it has to be present before anything is written.
            if (string.IsNullOrEmpty(txtRefNo.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Empty";
                tooltip.Show("Please Enter Reference No.", txtRefNo);
                txtRefNo.Focus();
                return;
            }
            // Only the receiver code is required. The receiver name in txtRecByName is written
            // as-is and may be empty.
            if (string.IsNullOrEmpty(txtReceived.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Empty";
                tooltip.Show("Please Enter Receiver Code", txtReceived);
                txtReceived.Focus();
                return;
            }
            // The grand total is only checked for presence. This handler never parses it or writes
            // it to the database; it only clears it at the end.
            if (string.IsNullOrEmpty(txtGTotal.Text.Trim()))
            {
                MessageBox.Show("Grand Total should not empty");
                return;
            }
            // SqlException and other exceptions are caught separately, so each is shown with its
            // own caption. The finally block closes the shared connection whichever path ends the
            // method.
            try
            {
                // One pass per grid row. With zero rows no stock or line is touched, but the
                // reference reconciliation, the success message and the reset still run.
                for (int i = 0; i < dgvTI.Rows.Count; i++)
                {
                    // The connection is opened before the command is built. HasRows is captured
                    // before Close, because the reader cannot be used once the connection is
                    // closed.
                    con.Open();
                    // Looks for an existing line under this reference number, item code, from
                    // location, session and firm. A hit means the transfer is being edited; a miss
                    // means the line is new.
                    string checkQuery = "select Reference_No from APOS_Transfer_Internal where Reference_No=@Reference_No and Item_Code=@Item_Code and From_Location=@From_Location and Session=@Session and Firm=@Firm";
                    cmd = new SqlCommand(checkQuery, con);
                    cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                    // Cell 0 holds the item code. Value.ToString() needs a non-null cell; a null
                    // cell throws NullReferenceException, which the general handler below reports.
                    cmd.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                    cmd.Parameters.AddWithValue("@From_Location", cmbFLocation.Text.Trim());
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    SqlDataReader dr1 = null;
                    dr1 = cmd.ExecuteReader();
                    bool hasrecord1 = (dr1 != null && dr1.HasRows);
                    con.Close();
                    // There are three paths. An existing line with an unchanged to location only
                    // corrects the From stock by the quantity difference. An existing line with a
                    // changed to location moves stock between the two to locations. A new line
                    // moves stock from the From location to the To location.
                    if (hasrecord1)
                    {
                        // getToLocation is compared with the selected To location, ignoring case.
                        // Only an exact match apart from case takes the quantity-correction path.
                        if (getToLocation.Equals(cmbToLocation.Text.Trim(), StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Reads the quantity saved earlier for this line, so it can be
                            // compared with the quantity now in the grid.
                            string query1 = "select Quantity from APOS_Transfer_Internal where Reference_No=@Reference_No and Item_Code=@Item_Code and From_Location=@From_Location and Session=@Session and Firm=@Firm";
                            da = new SqlDataAdapter(query1, con);
                            da.SelectCommand.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                            da.SelectCommand.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                            da.SelectCommand.Parameters.AddWithValue("@From_Location", cmbFLocation.Text.Trim());
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            ds = new DataSet();
                            con.Open();
                            // The DataSet table name is only a label for the filled result. The
                            // rows come from APOS_Transfer_Internal, not from the named table.
                            da.Fill(ds, "APOS_PurchaseEntry");
                            con.Close();
                            // A row is present here because the check above found one for the same
                            // key.
                            DataRow dr11 = ds.Tables["APOS_PurchaseEntry"].Rows[0];
                            // gqoh is the stored quantity and nqoh is the grid quantity in cell 4.
                            // For example, stored 10 and grid 7 give gqoh 10 and nqoh 7.
                            gqoh = Convert.ToDouble(dr11["Quantity"].ToString());
                            nqoh = Convert.ToDouble(dgvTI.Rows[i].Cells[4].Value);
                            // If the quantity went down, the difference goes back to the From
                            // location. Otherwise the extra is taken from it. Stored 10 and new 7
                            // give tqoh 3 returned to the From location; stored 10 and new 12 give
                            // tqoh 2 taken from it.
                            if (gqoh > nqoh)
                            {
                                tqoh = (gqoh - nqoh);

                                con.Open();
                                bool hasrecord11 = false;
                                // Stock is adjusted only when the item is in APOS_Item_Master for
                                // this firm. If it is missing, the From stock is untouched, but
                                // the line is still updated below.
                                string query11 = "select Item_Code from APOS_Item_Master where Item_Code=@Item_Code and Firm=@Firm";
                                cmd = new SqlCommand(query11, con);
                                cmd.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                SqlDataReader dr111 = null;
                                dr111 = cmd.ExecuteReader();
                                hasrecord11 = (dr111 != null && dr111.HasRows);
                                con.Close();
                                if (hasrecord11)
                                {
                                    // Reads the From location's stock row. Rows[0] below throws
                                    // IndexOutOfRangeException when the item has no row at that
                                    // location.
                                    string query12 = "select QOH,FQOH from APOS_PurchaseMaster where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                                    da = new SqlDataAdapter(query12, con);
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                                    da.SelectCommand.Parameters.AddWithValue("@Location", cmbFLocation.Text.Trim());
                                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                    ds = new DataSet();
                                    con.Open();
                                    da.Fill(ds, "APOS_Item_Master");
                                    con.Close();
                                    DataRow dr2 = ds.Tables["APOS_Item_Master"].Rows[0];
                                    // FQOH is converted directly, so it must hold a number here.
                                    // An empty QOH is handled just below and treated as zero.
                                    fqoh = Convert.ToDouble(dr2["FQOH"].ToString());

                                    if (string.IsNullOrEmpty(dr2["QOH"].ToString()))
                                    {
                                        qoh = 0;
                                        // "N" + diri formats with diri decimal places and culture
                                        // group separators. With diri 2, qoh 48 and tqoh 3, qoh1
                                        // becomes "51.00"; 1200 plus 34.5 would give "1,234.50"
                                        // under a comma-grouping culture.
                                        qoh1 = ((qoh + tqoh).ToString("N" + diri));
                                        fqoh1 = ((fqoh + tqoh).ToString("N" + diri));
                                    }
                                    else
                                    {
                                        qoh = Convert.ToDouble(dr2["QOH"].ToString());
                                        qoh1 = ((qoh + tqoh).ToString("N" + diri));
                                        fqoh1 = ((fqoh + tqoh).ToString("N" + diri));
                                    }
                                    // QOH and FQOH are written as the formatted strings, so the
                                    // server converts them to the column types.
                                    string updateFromQoh = "update APOS_PurchaseMaster set QOH=@QOH,FQOH=@FQOH where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                                    cmd = new SqlCommand(updateFromQoh, con);
                                    cmd.Parameters.AddWithValue("@QOH", qoh1);
                                    cmd.Parameters.AddWithValue("@FQOH", fqoh1);
                                    cmd.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                                    cmd.Parameters.AddWithValue("@Location", cmbFLocation.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Firm", firm);
                                    con.Open();
                                    cmd.ExecuteNonQuery();
                                    con.Close();
                                }
                            }
                            else
                            {
                                // This branch also covers equal quantities. Stored 10 and new 10
                                // give tqoh 0, and the From row is rewritten with unchanged
                                // values.
                                tqoh = (nqoh - gqoh);

                                con.Open();
                                bool hasrecord12 = false;
                                string query15 = "select Item_Code from APOS_Item_Master where Item_Code=@Item_Code and Firm=@Firm";
                                cmd = new SqlCommand(query15, con);
                                cmd.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                SqlDataReader dr115 = null;
                                dr115 = cmd.ExecuteReader();
                                hasrecord12 = (dr115 != null && dr115.HasRows);
                                con.Close();
                                if (hasrecord12)
                                {
                                    string query16 = "select QOH,FQOH from APOS_PurchaseMaster where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                                    da = new SqlDataAdapter(query16, con);
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                                    da.SelectCommand.Parameters.AddWithValue("@Location", cmbFLocation.Text.Trim());
                                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                    ds = new DataSet();
                                    con.Open();
                                    da.Fill(ds, "APOS_Item_Master");
                                    con.Close();
                                    DataRow dr2 = ds.Tables["APOS_Item_Master"].Rows[0];
                                    fqoh = Convert.ToDouble(dr2["FQOH"].ToString());

                                    if (string.IsNullOrEmpty(dr2["QOH"].ToString()))
                                    {
                                        qoh = 0;
                                        // Subtracts the extra quantity. With From QOH 50 and tqoh
                                        // 2, qoh1 becomes "48.00" when diri is 2, and FQOH drops
                                        // by the same 2.
                                        qoh1 = ((qoh - tqoh).ToString("N" + diri));
                                        fqoh1 = ((fqoh - tqoh).ToString("N" + diri));
                                    }
                                    else
                                    {
                                        qoh = Convert.ToDouble(dr2["QOH"].ToString());
                                        qoh1 = ((qoh - tqoh).ToString("N" + diri));
                                        fqoh1 = ((fqoh - tqoh).ToString("N" + diri));
                                    }
                                    // Writes the reduced From stock. No lower bound is applied, so
                                    // the result can go below zero.
                                    string updateFromQoh = "update APOS_PurchaseMaster set QOH=@QOH,FQOH=@FQOH where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                                    cmd = new SqlCommand(updateFromQoh, con);
                                    cmd.Parameters.AddWithValue("@QOH", qoh1);
                                    cmd.Parameters.AddWithValue("@FQOH", fqoh1);
                                    cmd.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                                    cmd.Parameters.AddWithValue("@Location", cmbFLocation.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Firm", firm);
                                    con.Open();
                                    cmd.ExecuteNonQuery();
                                    con.Close();
                                }
                            }
                            // Updates every line field except the description, and leaves CessPer,
                            // CessAmt and RoundValue as stored. The date is converted on the
                            // server with SQL Server style 103, which reads the text as
                            // day/month/year.
                            string updateLine = "update APOS_Transfer_Internal set Received_By=@Received_By,Received_Name=@Received_Name,UOM=@UOM,Date=Convert(DateTime,@Date,103),Rate=@Rate,Quantity=@Quantity,Amount=@Amount,Tax_Code=@Tax_Code,To_Location=@To_Location,Item_Remark=@Item_Remark,Cal_Vat=@Cal_Vat,Cal_Amt=@Cal_Amt,Pur_Cost=@Pur_Cost,Tax_Amt=@Tax_Amt,NonTax_Amt=@NonTax_Amt,DiscPer=@DiscPer,DiscAmt=@DiscAmt,VT=@VT,VT_Value=@VT_Value,ST=@ST,ST_Value=@ST_Value where Item_Code=@Item_Code and Reference_No=@Reference_No and From_Location=@From_Location and Session=@Session and Firm=@Firm";
                            cmd = new SqlCommand(updateLine, con);
                            cmd.Parameters.AddWithValue("@Received_By", txtReceived.Text.Trim());
                            cmd.Parameters.AddWithValue("@Received_Name", txtRecByName.Text.Trim());
                            // Grid cells are read by position: 2 UOM, 3 rate, 4 quantity, 5
                            // amount, 6 tax code, 7 remark, then 8 to 18 for the tax, cost,
                            // discount and VT/ST values. The grid's column order has to stay in
                            // step with these indexes.
                            cmd.Parameters.AddWithValue("@UOM", dgvTI.Rows[i].Cells[2].Value.ToString());
                            // The picker's display text is sent unparsed, so its format has to
                            // produce a day/month/year string for style 103 to accept.
                            cmd.Parameters.AddWithValue("@Date", dateTimePicker1.Text);
                            cmd.Parameters.AddWithValue("@Rate", dgvTI.Rows[i].Cells[3].Value.ToString());
                            cmd.Parameters.AddWithValue("@Quantity", dgvTI.Rows[i].Cells[4].Value.ToString());
                            cmd.Parameters.AddWithValue("@Amount", dgvTI.Rows[i].Cells[5].Value.ToString());
                            cmd.Parameters.AddWithValue("@Tax_Code", dgvTI.Rows[i].Cells[6].Value.ToString());
                            cmd.Parameters.AddWithValue("@To_Location", cmbToLocation.Text.Trim());
                            cmd.Parameters.AddWithValue("@Item_Remark", dgvTI.Rows[i].Cells[7].Value.ToString());
                            cmd.Parameters.AddWithValue("@Cal_Vat", dgvTI.Rows[i].Cells[8].Value.ToString());
                            cmd.Parameters.AddWithValue("@Cal_Amt", dgvTI.Rows[i].Cells[9].Value.ToString());
                            cmd.Parameters.AddWithValue("@Pur_Cost", dgvTI.Rows[i].Cells[10].Value.ToString());
                            cmd.Parameters.AddWithValue("@Tax_Amt", dgvTI.Rows[i].Cells[11].Value.ToString());
                            cmd.Parameters.AddWithValue("@NonTax_Amt", dgvTI.Rows[i].Cells[12].Value.ToString());
                            cmd.Parameters.AddWithValue("@DiscPer", dgvTI.Rows[i].Cells[13].Value.ToString());
                            cmd.Parameters.AddWithValue("@DiscAmt", dgvTI.Rows[i].Cells[14].Value.ToString());
                            cmd.Parameters.AddWithValue("@VT", dgvTI.Rows[i].Cells[15].Value.ToString());
                            cmd.Parameters.AddWithValue("@VT_Value", dgvTI.Rows[i].Cells[16].Value.ToString());
                            cmd.Parameters.AddWithValue("@ST", dgvTI.Rows[i].Cells[17].Value.ToString());
                            cmd.Parameters.AddWithValue("@ST_Value", dgvTI.Rows[i].Cells[18].Value.ToString());
                            cmd.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                            cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@From_Location", cmbFLocation.Text.Trim());
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            con.Open();
                            cmd.ExecuteNonQuery();
                            // In this path the To location's stock is not changed; only the From
                            // location absorbs the quantity difference.
                            con.Close();
                        }
                        else
                        {
                            // The line exists but its to location changed. The item's quantity is
                            // added to the newly selected To location and taken away from the
                            // location held in getToLocation.
                            con.Open();
                            bool itemExists = false;
                            string checkItem = "select Item_Code from APOS_Item_Master where Item_Code=@Item_Code and Firm=@Firm";
                            cmd = new SqlCommand(checkItem, con);
                            cmd.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            SqlDataReader dr = null;
                            dr = cmd.ExecuteReader();
                            itemExists = (dr != null && dr.HasRows);
                            con.Close();
                            if (itemExists)
                            {

                                con.Open();
                                bool hasrecord = false;
                                // Checks whether the new To location already has a stock row for
                                // the item. This decides between updating that row and creating
                                // it.
                                string query1 = "select Item_Code,Item_Description,Location from APOS_PurchaseMaster where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                                cmd = new SqlCommand(query1, con);
                                cmd.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                                cmd.Parameters.AddWithValue("@Location", cmbToLocation.Text.Trim());
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                SqlDataReader dr13 = cmd.ExecuteReader();
                                hasrecord = (dr13 != null && dr13.HasRows);
                                con.Close();
                                if (hasrecord)
                                {
                                    // Reads cost, expiry date, FQOH and expire flag from the
                                    // getToLocation row matched by code and description, and keeps
                                    // them in form fields. Rows[0] throws if no row matches.
                                    string query2 = "select Purchase_Cost,Expire,Expiry_Date,QOH,Free_Qty,FQOH,ReOrder_Qty,ReOrder_Level,Minimum_Level,Maximum_Level,Expire,Purchase_Cost,Expiry_Date,MRP,UOM,BarCode,BarCode_Print from APOS_PurchaseMaster where Item_Code=@Item_Code and Item_Description=@Item_Description and Location=@Location and Firm=@Firm";
                                    da = new SqlDataAdapter(query2, con);
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Description", dgvTI.Rows[i].Cells[1].Value.ToString());
                                    da.SelectCommand.Parameters.AddWithValue("@Location", getToLocation);
                                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                    ds = new DataSet();
                                    con.Open();
                                    da.Fill(ds, "APOS_PurchaseMaster");
                                    con.Close();
                                    DataRow dr22 = ds.Tables["APOS_PurchaseMaster"].Rows[0];
                                    opcost = dr22["Purchase_Cost"].ToString();
                                    edate = dr22["Expiry_Date"].ToString();
                                    qohpe = Convert.ToDouble(dr22["FQOH"].ToString());
                                    expire = dr22["Expire"].ToString();
                                    // Reads the current stock at the newly selected To location so
                                    // the line quantity can be added to it.
                                    string query3 = "select QOH,Free_Qty,FQOH from APOS_PurchaseMaster where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                                    da = new SqlDataAdapter(query3, con);
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                                    da.SelectCommand.Parameters.AddWithValue("@Location", cmbToLocation.Text.Trim());
                                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                    ds = new DataSet();
                                    con.Open();
                                    da.Fill(ds, "APOS_Item_Master");
                                    con.Close();
                                    DataRow dr4 = ds.Tables["APOS_Item_Master"].Rows[0];
                                    if (string.IsNullOrEmpty(dr4["QOH"].ToString()))
                                    {
                                        qoh = 0;
                                        // With QOH 20 and a grid quantity of 5, qoh1 becomes
                                        // "25.00" when diri is 2. An empty QOH starts from zero,
                                        // giving "5.00".
                                        qoh1 = (qoh + Convert.ToDouble(dgvTI.Rows[i].Cells[4].Value)).ToString("N" + diri);
                                        FQOH = Convert.ToDouble(qoh1).ToString();
                                    }
                                    else
                                    {
                                        qoh = Convert.ToDouble(dr4["QOH"].ToString());
                                        qoh1 = (qoh + Convert.ToDouble(dgvTI.Rows[i].Cells[4].Value)).ToString("N" + diri);
                                        FQOH = Convert.ToDouble(qoh1).ToString() ;
                                    }
                                    // Writes the increased stock to the new To location before the
                                    // old location is reduced.
                                    string updateToQoh = "update APOS_PurchaseMaster set QOH=@QOH,FQOH=@FQOH where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                                    cmd = new SqlCommand(updateToQoh, con);
                                    cmd.Parameters.AddWithValue("@QOH", qoh1);
                                    cmd.Parameters.AddWithValue("@FQOH", FQOH);
                                    cmd.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                                    cmd.Parameters.AddWithValue("@Location", cmbToLocation.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Firm", firm);
                                    con.Open();
                                    cmd.ExecuteNonQuery();
                                    con.Close();
                                    // Reads the stock row at getToLocation, the location the
                                    // quantity is being taken back from. Rows[0] throws when no
                                    // such row exists.
                                    string query311 = "select QOH,FQOH from APOS_PurchaseMaster where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                                    da = new SqlDataAdapter(query311, con);
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                                    da.SelectCommand.Parameters.AddWithValue("@Location", getToLocation);
                                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                    ds = new DataSet();
                                    con.Open();
                                    da.Fill(ds, "APOS_Item_Master");
                                    con.Close();
                                    DataRow dr31 = ds.Tables["APOS_Item_Master"].Rows[0];
                                    if (string.IsNullOrEmpty(dr31["QOH"].ToString()))
                                    {
                                        qoh = 0;
                                        // An empty QOH counts as zero, so the result is negative.
                                        // With a grid quantity of 5 and diri 2, qoh1 is "-5.00".
                                        qoh1 = (qoh - Convert.ToDouble(dgvTI.Rows[i].Cells[4].Value)).ToString("N" + diri);

                                    }
                                    else
                                    {
                                        qoh = Convert.ToDouble(dr31["QOH"].ToString());
                                        // With QOH 30 at getToLocation and a grid quantity of 5,
                                        // qoh1 becomes "25.00".
                                        qoh1 = (qoh - Convert.ToDouble(dgvTI.Rows[i].Cells[4].Value)).ToString("N" + diri);

                                    }
                                    // An empty FQOH is replaced by a zero base before the grid
                                    // quantity is applied.
                                    if (string.IsNullOrEmpty(dr31["FQOH"].ToString()))
                                    {
                                        fqoh1 = "0";
                                        fqoh = Convert.ToDouble(fqoh1) + Convert.ToDouble(dgvTI.Rows[i].Cells[4].Value);
                                    }
                                    else
                                    {
                                        fqoh1 = dr31["FQOH"].ToString();
                                        fqoh = Convert.ToDouble(fqoh1) - Convert.ToDouble(dgvTI.Rows[i].Cells[4].Value);
                                    }
                                    // Writes the reduced stock back to getToLocation. FQOH is
                                    // formatted with the same "N" + diri pattern as QOH.
                                    string updateOldToQoh = "update APOS_PurchaseMaster set QOH=@QOH,FQOH=@FQOH where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                                    cmd = new SqlCommand(updateOldToQoh, con);
                                    cmd.Parameters.AddWithValue("@QOH", qoh1);
                                    cmd.Parameters.AddWithValue("@FQOH", fqoh.ToString("N" + diri));
                                    cmd.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                                    cmd.Parameters.AddWithValue("@Location", getToLocation);
                                    cmd.Parameters.AddWithValue("@Firm", firm);
                                    con.Open();
                                    cmd.ExecuteNonQuery();
                                    con.Close();
                                }
                                // The new To location has no stock row for the item, so one is
                                // built from the From location's row matched by item code and
                                // description.
                                if (!hasrecord)
                                {
                                    string query2 = "select Category,Item_Group,Purchase_Cost,Expire,Expiry_Date,QOH,Free_Qty,FQOH,ReOrder_Qty,ReOrder_Level,Minimum_Level,Maximum_Level,Expire,Purchase_Cost,Expiry_Date,MRP,UOM,BarCode,BarCode_Print from APOS_PurchaseMaster where Item_Code=@Item_Code and Item_Description=@Item_Description and Location=@Location and Firm=@Firm";
                                    da = new SqlDataAdapter(query2, con);
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Description", dgvTI.Rows[i].Cells[1].Value.ToString());
                                    da.SelectCommand.Parameters.AddWithValue("@Location", cmbFLocation.Text.Trim());
                                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                    ds = new DataSet();
                                    con.Open();
                                    da.Fill(ds, "APOS_PurchaseMaster");
                                    con.Close();
                                    // If the From location has no row with this code and
                                    // description, no stock row is created and no stock moves. The
                                    // transfer line is still updated below.
                                    if (ds.Tables[0].Rows.Count > 0)
                                    {
                                        DataRow dr22 = ds.Tables["APOS_PurchaseMaster"].Rows[0];
                                        opcost = dr22["Purchase_Cost"].ToString();
                                        edate = dr22["Expiry_Date"].ToString();
                                        qohpe = Convert.ToDouble(dr22["FQOH"].ToString());
                                        expire = dr22["Expire"].ToString();
                                        // The new stock row copies category, group, barcodes,
                                        // cost, expiry and level settings from the source row.
                                        // Opening_Balance, QOH and FQOH all start at the grid
                                        // quantity, and Free_Qty starts at "0".
                                        string insertToStock = "insert into APOS_PurchaseMaster(Item_Code,Item_Description,Category,Item_Group,BarCode,BarCode_Print,Opening_Balance,Purchase_Cost,QOH,Free_Qty,FQOH,Expire,Expiry_Date,ReOrder_Qty,ReOrder_Level,Minimum_Level,Maximum_Level,MRP,Location,Firm)values(@Item_Code,@Item_Description,@Category,@Item_Group,@BarCode,@BarCode_Print,@Opening_Balance,@Purchase_Cost,@QOH,@Free_Qty,@FQOH,@Expire,@Expiry_Date,@ReOrder_Qty,@ReOrder_Level,@Minimum_Level,@Maximum_Level,@MRP,@Location,@Firm)";
                                        cmd = new SqlCommand(insertToStock, con);
                                        cmd.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                                        cmd.Parameters.AddWithValue("@Item_Description", dgvTI.Rows[i].Cells[1].Value.ToString());
                                        cmd.Parameters.AddWithValue("@Category", ds.Tables[0].Rows[0]["Category"].ToString());
                                        cmd.Parameters.AddWithValue("@Item_Group", ds.Tables[0].Rows[0]["Item_Group"].ToString());
                                        cmd.Parameters.AddWithValue("@BarCode", ds.Tables[0].Rows[0]["BarCode"].ToString());
                                        cmd.Parameters.AddWithValue("@BarCode_Print", ds.Tables[0].Rows[0]["BarCode_Print"].ToString());
                                        cmd.Parameters.AddWithValue("@Opening_Balance", dgvTI.Rows[i].Cells[4].Value.ToString());
                                        cmd.Parameters.AddWithValue("@Purchase_Cost", ds.Tables[0].Rows[0]["Purchase_Cost"].ToString());
                                        cmd.Parameters.AddWithValue("@QOH", dgvTI.Rows[i].Cells[4].Value.ToString());
                                        cmd.Parameters.AddWithValue("@Free_Qty", "0");
                                        cmd.Parameters.AddWithValue("@FQOH", dgvTI.Rows[i].Cells[4].Value.ToString());
                                        cmd.Parameters.AddWithValue("@Expire", ds.Tables[0].Rows[0]["Expire"].ToString());
                                        // The stored expiry date is parsed on the client with the
                                        // current culture. An empty or unparseable value throws
                                        // FormatException, which the general handler reports.
                                        cmd.Parameters.AddWithValue("@Expiry_Date", Convert.ToDateTime(ds.Tables[0].Rows[0]["Expiry_Date"].ToString()));
                                        cmd.Parameters.AddWithValue("@ReOrder_Qty", ds.Tables[0].Rows[0]["ReOrder_Qty"].ToString());
                                        cmd.Parameters.AddWithValue("@ReOrder_Level", ds.Tables[0].Rows[0]["ReOrder_Level"].ToString());
                                        cmd.Parameters.AddWithValue("@Minimum_Level", ds.Tables[0].Rows[0]["Minimum_Level"].ToString());
                                        cmd.Parameters.AddWithValue("@Maximum_Level", ds.Tables[0].Rows[0]["Maximum_Level"].ToString());
                                        cmd.Parameters.AddWithValue("@MRP", ds.Tables[0].Rows[0]["MRP"].ToString());
                                        cmd.Parameters.AddWithValue("@Location", cmbToLocation.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Firm", firm);
                                        con.Open();
                                        cmd.ExecuteNonQuery();
                                        con.Close();
                                        // After the insert, the quantity is taken away from
                                        // getToLocation, as in the branch where the destination
                                        // row already existed.
                                        string query311 = "select QOH,FQOH from APOS_PurchaseMaster where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                                        da = new SqlDataAdapter(query311, con);
                                        da.SelectCommand.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                                        da.SelectCommand.Parameters.AddWithValue("@Location", getToLocation);
                                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                        ds = new DataSet();
                                        con.Open();
                                        da.Fill(ds, "APOS_Item_Master");
                                        con.Close();
                                        DataRow dr31 = ds.Tables["APOS_Item_Master"].Rows[0];
                                        if (string.IsNullOrEmpty(dr31["QOH"].ToString()))
                                        {
                                            qoh = 0;
                                            // An empty QOH counts as zero, so with a grid quantity
                                            // of 5 and diri 2 the old location is written with
                                            // "-5.00".
                                            qoh1 = (qoh - Convert.ToDouble(dgvTI.Rows[i].Cells[4].Value)).ToString("N" + diri);

                                        }
                                        else
                                        {
                                            qoh = Convert.ToDouble(dr31["QOH"].ToString());
                                            qoh1 = (qoh - Convert.ToDouble(dgvTI.Rows[i].Cells[4].Value)).ToString("N" + diri);

                                        }
                                        if (string.IsNullOrEmpty(dr31["FQOH"].ToString()))
                                        {
                                            fqoh1 = "0";
                                            // With an empty FQOH the result is zero minus the grid
                                            // quantity, for example -5 for a quantity of 5.
                                            fqoh = Convert.ToDouble(fqoh1) - Convert.ToDouble(dgvTI.Rows[i].Cells[4].Value);
                                        }
                                        else
                                        {
                                            fqoh1 = dr31["FQOH"].ToString();
                                            fqoh = Convert.ToDouble(fqoh1) - Convert.ToDouble(dgvTI.Rows[i].Cells[4].Value);
                                        }
                                        string updateOldToQoh = "update APOS_PurchaseMaster set QOH=@QOH,FQOH=@FQOH where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                                        cmd = new SqlCommand(updateOldToQoh, con);
                                        cmd.Parameters.AddWithValue("@QOH", qoh1);
                                        cmd.Parameters.AddWithValue("@FQOH", fqoh.ToString("N" + diri));
                                        cmd.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                                        cmd.Parameters.AddWithValue("@Location", getToLocation);
                                        cmd.Parameters.AddWithValue("@Firm", firm);
                                        con.Open();
                                        cmd.ExecuteNonQuery();
                                        con.Close();
                                    }


                                }
                            }
                            // Same line update as the quantity-correction path, plus CessPer,
                            // CessAmt and RoundValue.
                            string updateLine = "update APOS_Transfer_Internal set Received_By=@Received_By,Received_Name=@Received_Name,UOM=@UOM,Date=Convert(DateTime,@Date,103),Rate=@Rate,Quantity=@Quantity,Amount=@Amount,Tax_Code=@Tax_Code,To_Location=@To_Location,Item_Remark=@Item_Remark,Cal_Vat=@Cal_Vat,Cal_Amt=@Cal_Amt,Pur_Cost=@Pur_Cost,Tax_Amt=@Tax_Amt,NonTax_Amt=@NonTax_Amt,DiscPer=@DiscPer,DiscAmt=@DiscAmt,VT=@VT,VT_Value=@VT_Value,ST=@ST,ST_Value=@ST_Value,CessPer=@CessPer,CessAmt=@CessAmt,RoundValue=@RoundValue where Item_Code=@Item_Code and Reference_No=@Reference_No and From_Location=@From_Location and Session=@Session and Firm=@Firm";
                            cmd = new SqlCommand(updateLine, con);
                            cmd.Parameters.AddWithValue("@Received_By", txtReceived.Text.Trim());
                            cmd.Parameters.AddWithValue("@Received_Name", txtRecByName.Text.Trim());
                            cmd.Parameters.AddWithValue("@UOM", dgvTI.Rows[i].Cells[2].Value.ToString());
                            cmd.Parameters.AddWithValue("@Date", dateTimePicker1.Text);
                            cmd.Parameters.AddWithValue("@Rate", dgvTI.Rows[i].Cells[3].Value.ToString());
                            cmd.Parameters.AddWithValue("@Quantity", dgvTI.Rows[i].Cells[4].Value.ToString());
                            cmd.Parameters.AddWithValue("@Amount", dgvTI.Rows[i].Cells[5].Value.ToString());
                            cmd.Parameters.AddWithValue("@Tax_Code", dgvTI.Rows[i].Cells[6].Value.ToString());
                            cmd.Parameters.AddWithValue("@To_Location", cmbToLocation.Text.Trim());
                            cmd.Parameters.AddWithValue("@Item_Remark", dgvTI.Rows[i].Cells[7].Value.ToString());
                            cmd.Parameters.AddWithValue("@Cal_Vat", dgvTI.Rows[i].Cells[8].Value.ToString());
                            cmd.Parameters.AddWithValue("@Cal_Amt", dgvTI.Rows[i].Cells[9].Value.ToString());
                            cmd.Parameters.AddWithValue("@Pur_Cost", dgvTI.Rows[i].Cells[10].Value.ToString());
                            cmd.Parameters.AddWithValue("@Tax_Amt", dgvTI.Rows[i].Cells[11].Value.ToString());
                            cmd.Parameters.AddWithValue("@NonTax_Amt", dgvTI.Rows[i].Cells[12].Value.ToString());
                            cmd.Parameters.AddWithValue("@DiscPer", dgvTI.Rows[i].Cells[13].Value.ToString());
                            cmd.Parameters.AddWithValue("@DiscAmt", dgvTI.Rows[i].Cells[14].Value.ToString());
                            cmd.Parameters.AddWithValue("@VT", dgvTI.Rows[i].Cells[15].Value.ToString());
                            cmd.Parameters.AddWithValue("@VT_Value", dgvTI.Rows[i].Cells[16].Value.ToString());
                            cmd.Parameters.AddWithValue("@ST", dgvTI.Rows[i].Cells[17].Value.ToString());
                            cmd.Parameters.AddWithValue("@ST_Value", dgvTI.Rows[i].Cells[18].Value.ToString());
                            // The cess cells pass their displayed text through FormattedValue
                            // rather than the raw cell value, which the insert path uses for the
                            // same cells.
                            cmd.Parameters.AddWithValue("@CessPer", dgvTI.Rows[i].Cells[19].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@CessAmt", dgvTI.Rows[i].Cells[20].FormattedValue.ToString());
                            // The round-off value comes from the header text box, so every line of
                            // this transfer gets the same RoundValue.
                            cmd.Parameters.AddWithValue("@RoundValue", txtRNDVALUE.Text.Trim());
                            cmd.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                            cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@From_Location", cmbFLocation.Text.Trim());
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                        }
                    }
                    else
                    {
                        // New line. The stored date, item description and Status are set only
                        // here; later saves update the other fields but keep these.
                        string insertLine = "insert into APOS_Transfer_Internal(From_Location,To_Location,Reference_No,Date,Received_By,Received_Name,Item_Code,Item_Description,UOM,Rate,Quantity,Amount,Tax_Code,Item_Remark,Cal_Vat,Cal_Amt,Pur_Cost,Tax_Amt,NonTax_Amt,DiscPer,DiscAmt,Status,Session,Firm,VT,VT_Value,ST,ST_Value,CessPer,CessAmt,RoundValue)values(@From_Location,@To_Location,@Reference_No,@Date,@Received_By,@Received_Name,@Item_Code,@Item_Description,@UOM,@Rate,@Quantity,@Amount,@Tax_Code,@Item_Remark,@Cal_Vat,@Cal_Amt,@Pur_Cost,@Tax_Amt,@NonTax_Amt,@DiscPer,@DiscAmt,@Status,@Session,@Firm,@VT,@VT_Value,@ST,@ST_Value,@CessPer,@CessAmt,@RoundValue)";
                        cmd = new SqlCommand(insertLine, con);
                        cmd.Parameters.AddWithValue("@From_Location", cmbFLocation.Text.Trim());
                        cmd.Parameters.AddWithValue("@To_Location", cmbToLocation.Text.Trim());
                        cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                        // Here the date is parsed on the client with Convert.ToDateTime under the
                        // current culture, whereas the update statements parse it on the server
                        // with style 103.
                        cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(dateTimePicker1.Text.Trim()));
                        cmd.Parameters.AddWithValue("@Received_By", txtReceived.Text.Trim());
                        cmd.Parameters.AddWithValue("@Received_Name", txtRecByName.Text.Trim());
                        cmd.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                        cmd.Parameters.AddWithValue("@Item_Description", dgvTI.Rows[i].Cells[1].Value.ToString());
                        cmd.Parameters.AddWithValue("@UOM", dgvTI.Rows[i].Cells[2].Value.ToString());
                        cmd.Parameters.AddWithValue("@Rate", dgvTI.Rows[i].Cells[3].Value.ToString());
                        cmd.Parameters.AddWithValue("@Quantity", dgvTI.Rows[i].Cells[4].Value.ToString());
                        cmd.Parameters.AddWithValue("@Amount", dgvTI.Rows[i].Cells[5].Value.ToString());
                        cmd.Parameters.AddWithValue("@Tax_Code", dgvTI.Rows[i].Cells[6].Value.ToString());
                        cmd.Parameters.AddWithValue("@Item_Remark", dgvTI.Rows[i].Cells[7].Value.ToString());
                        cmd.Parameters.AddWithValue("@Cal_Vat", dgvTI.Rows[i].Cells[8].Value.ToString());
                        cmd.Parameters.AddWithValue("@Cal_Amt", dgvTI.Rows[i].Cells[9].Value.ToString());
                        cmd.Parameters.AddWithValue("@Pur_Cost", dgvTI.Rows[i].Cells[10].Value.ToString());
                        cmd.Parameters.AddWithValue("@Tax_Amt", dgvTI.Rows[i].Cells[11].Value.ToString());
                        cmd.Parameters.AddWithValue("@NonTax_Amt", dgvTI.Rows[i].Cells[12].Value.ToString());
                        cmd.Parameters.AddWithValue("@DiscPer", dgvTI.Rows[i].Cells[13].Value.ToString());
                        cmd.Parameters.AddWithValue("@DiscAmt", dgvTI.Rows[i].Cells[14].Value.ToString());
                        // Every inserted line is marked "Success" as a fixed literal; nothing in
                        // this handler sets any other status.
                        cmd.Parameters.AddWithValue("@Status", "Success");
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        cmd.Parameters.AddWithValue("@VT", dgvTI.Rows[i].Cells[15].Value.ToString());
                        cmd.Parameters.AddWithValue("@VT_Value", dgvTI.Rows[i].Cells[16].Value.ToString());
                        cmd.Parameters.AddWithValue("@ST", dgvTI.Rows[i].Cells[17].Value.ToString());
                        cmd.Parameters.AddWithValue("@ST_Value", dgvTI.Rows[i].Cells[18].Value.ToString());
                        // Cells 19 and 20 are read with Value.ToString() here, so an empty cess
                        // cell throws NullReferenceException before the line is stored.
                        cmd.Parameters.AddWithValue("@CessPer", dgvTI.Rows[i].Cells[19].Value.ToString());
                        cmd.Parameters.AddWithValue("@CessAmt", dgvTI.Rows[i].Cells[20].Value.ToString());
                        cmd.Parameters.AddWithValue("@RoundValue", txtRNDVALUE.Text.Trim());
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();

                        // Stock moves only when the item is in APOS_Item_Master for this firm. If
                        // it is not, the transfer line above stays inserted and no stock changes.
                        con.Open();
                        bool hasrecord = false;
                        string query10 = "select Item_Code from APOS_Item_Master where Item_Code=@Item_Code and Firm=@Firm";
                        cmd = new SqlCommand(query10, con);
                        cmd.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        SqlDataReader dr10 = null;
                        dr10 = cmd.ExecuteReader();
                        hasrecord = (dr10 != null && dr10.HasRows);
                        con.Close();
                        if (hasrecord)
                        {
                            con.Open();
                            bool hasrecord15 = false;
                            // Checks whether the To location already has a stock row for the item.
                            // This decides between adding to it and creating it.
                            string query16 = "select Item_Code,Item_Description,Location from APOS_PurchaseMaster where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                            cmd = new SqlCommand(query16, con);
                            cmd.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                            cmd.Parameters.AddWithValue("@Location", cmbToLocation.Text.Trim());
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            SqlDataReader dr17 = cmd.ExecuteReader();
                            hasrecord15 = (dr17 != null && dr17.HasRows);
                            con.Close();
                            if (hasrecord15)
                            {
                                // Reads the From location's row by code alone, with no description
                                // filter, and keeps cost, expiry date, FQOH and expire flag in
                                // form fields.
                                string selectFromStock = "select Category,Item_Group,Purchase_Cost,Expire,Expiry_Date,QOH,Free_Qty,FQOH,ReOrder_Qty,ReOrder_Level,Minimum_Level,Maximum_Level,Expire,Purchase_Cost,Expiry_Date,MRP,UOM,BarCode,BarCode_Print from APOS_PurchaseMaster where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                                da = new SqlDataAdapter(selectFromStock, con);
                                da.SelectCommand.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                                da.SelectCommand.Parameters.AddWithValue("@Location", cmbFLocation.Text.Trim());
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                ds = new DataSet();
                                con.Open();
                                da.Fill(ds, "APOS_PurchaseMaster");
                                con.Close();
                                // Rows[0] throws IndexOutOfRangeException if the From location has
                                // no stock row for the item.
                                DataRow dr28 = ds.Tables["APOS_PurchaseMaster"].Rows[0];
                                opcost = dr28["Purchase_Cost"].ToString();
                                edate = dr28["Expiry_Date"].ToString();
                                qohpe = Convert.ToDouble(dr28["FQOH"].ToString());
                                expire = dr28["Expire"].ToString();
                                // Reads the To location's current stock so the transferred
                                // quantity can be added to it.
                                string selectToQoh = "select QOH,Free_Qty,FQOH from APOS_PurchaseMaster where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                                da = new SqlDataAdapter(selectToQoh, con);
                                da.SelectCommand.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                                da.SelectCommand.Parameters.AddWithValue("@Location", cmbToLocation.Text.Trim());
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                ds = new DataSet();
                                con.Open();
                                da.Fill(ds, "APOS_Item_Master");
                                con.Close();
                                DataRow dr8 = ds.Tables["APOS_Item_Master"].Rows[0];
                                if (string.IsNullOrEmpty(dr8["QOH"].ToString()))
                                {
                                    qoh = 0;
                                    // With To QOH 20, a quantity of 5 and diri 2, qoh1 is "25.00",
                                    // and FQOH below becomes "25".
                                    qoh1 = (qoh + Convert.ToDouble(dgvTI.Rows[i].Cells[4].Value)).ToString("N" + diri);
                                    FQOH = Convert.ToDouble(qoh1).ToString();
                                }
                                else
                                {
                                    qoh = Convert.ToDouble(dr8["QOH"].ToString());
                                    qoh1 = (qoh + Convert.ToDouble(dgvTI.Rows[i].Cells[4].Value)).ToString("N" + diri);
                                    FQOH = Convert.ToDouble(qoh1).ToString();
                                }
                                // The To location is increased before the From location is
                                // reduced. A failure between the two leaves the stock added at the
                                // destination without being taken from the source.
                                string updateToQoh = "update APOS_PurchaseMaster set QOH=@QOH,FQOH=@FQOH where Item_Code=@Item_Code  and Location=@Location and Firm=@Firm";
                                cmd = new SqlCommand(updateToQoh, con);
                                cmd.Parameters.AddWithValue("@QOH", qoh1);
                                cmd.Parameters.AddWithValue("@FQOH", FQOH);
                                cmd.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                                cmd.Parameters.AddWithValue("@Location", cmbToLocation.Text.Trim());
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                con.Open();
                                cmd.ExecuteNonQuery();
                                con.Close();

                                // Reads the From location's current stock after the To update so
                                // the transferred quantity can be subtracted.
                                string selectFromQoh = "select QOH,FQOH from APOS_PurchaseMaster where Item_Code=@Item_Code  and Location=@Location and Firm=@Firm";
                                da = new SqlDataAdapter(selectFromQoh, con);
                                da.SelectCommand.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                                da.SelectCommand.Parameters.AddWithValue("@Location", cmbFLocation.Text.Trim());
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                ds = new DataSet();
                                con.Open();
                                da.Fill(ds, "APOS_Item_Master");
                                con.Close();
                                DataRow dr9 = ds.Tables["APOS_Item_Master"].Rows[0];
                                if (string.IsNullOrEmpty(dr9["QOH"].ToString()))
                                {
                                    qoh = 0;
                                    qoh1 = (qoh - Convert.ToDouble(dgvTI.Rows[i].Cells[4].Value)).ToString("N" + diri);

                                }
                                else
                                {
                                    qoh = Convert.ToDouble(dr9["QOH"].ToString());
                                    // With From QOH 50 and a quantity of 5, qoh1 becomes "45.00"
                                    // when diri is 2. No check stops the result from going below
                                    // zero.
                                    qoh1 = (qoh - Convert.ToDouble(dgvTI.Rows[i].Cells[4].Value)).ToString("N" + diri);
                                }
                                // Comparing with "" works like the IsNullOrEmpty checks elsewhere,
                                // because a DBNull column gives an empty string from ToString().
                                if (dr9["FQOH"].ToString() == "")
                                {
                                    fqoh1 = "0";
                                    fqoh = Convert.ToDouble(fqoh1) + Convert.ToDouble(dgvTI.Rows[i].Cells[4].Value);
                                }
                                else
                                {
                                    fqoh1 = dr9["FQOH"].ToString();
                                    fqoh = Convert.ToDouble(fqoh1) - Convert.ToDouble(dgvTI.Rows[i].Cells[4].Value);
                                }
                                // Writes the reduced From stock; FQOH is formatted with the same
                                // "N" + diri pattern as QOH.
                                string updateFromQoh = "update APOS_PurchaseMaster set QOH=@QOH,FQOH=@FQOH where Item_Code=@Item_Code  and Location=@Location and Firm=@Firm";
                                cmd = new SqlCommand(updateFromQoh, con);
                                cmd.Parameters.AddWithValue("@QOH", qoh1);
                                cmd.Parameters.AddWithValue("@FQOH", fqoh.ToString("N" + diri));
                                cmd.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                                cmd.Parameters.AddWithValue("@Location", cmbFLocation.Text.Trim());
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                con.Open();
                                cmd.ExecuteNonQuery();
                                con.Close();
                            }
                            // No stock row exists at the To location, so one is created from the
                            // From location row matched by code and description.
                            if (!hasrecord15)
                            {
                                string selectFromStock = "select Category,Item_Group,Purchase_Cost,Expire,Expiry_Date,QOH,Free_Qty,FQOH,ReOrder_Qty,ReOrder_Level,Minimum_Level,Maximum_Level,Expire,Purchase_Cost,Expiry_Date,MRP,UOM,BarCode,BarCode_Print from APOS_PurchaseMaster where Item_Code=@Item_Code and Item_Description=@Item_Description and Location=@Location and Firm=@Firm";
                                da = new SqlDataAdapter(selectFromStock, con);
                                da.SelectCommand.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                                da.SelectCommand.Parameters.AddWithValue("@Item_Description", dgvTI.Rows[i].Cells[1].Value.ToString());
                                da.SelectCommand.Parameters.AddWithValue("@Location", cmbFLocation.Text.Trim());
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                ds = new DataSet();
                                con.Open();
                                da.Fill(ds, "APOS_PurchaseMaster");
                                con.Close();
                                // If nothing matches, the transfer line stays inserted but no
                                // stock row is created and no stock moves.
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    DataRow dr18 = ds.Tables["APOS_PurchaseMaster"].Rows[0];
                                    opcost = dr18["Purchase_Cost"].ToString();
                                    edate = dr18["Expiry_Date"].ToString();
                                    qohpe = Convert.ToDouble(dr18["FQOH"].ToString());
                                    expire = dr18["Expire"].ToString();
                                    // The created row starts with Opening_Balance, QOH and FQOH
                                    // equal to the transferred quantity and Free_Qty at "0"; the
                                    // other settings are copied from the source row.
                                    string insertToStock = "insert into APOS_PurchaseMaster(Item_Code,Item_Description,Category,Item_Group,BarCode,BarCode_Print,Opening_Balance,Purchase_Cost,QOH,Free_Qty,FQOH,Expire,Expiry_Date,ReOrder_Qty,ReOrder_Level,Minimum_Level,Maximum_Level,MRP,Location,Firm)values(@Item_Code,@Item_Description,@Category,@Item_Group,@BarCode,@BarCode_Print,@Opening_Balance,@Purchase_Cost,@QOH,@Free_Qty,@FQOH,@Expire,@Expiry_Date,@ReOrder_Qty,@ReOrder_Level,@Minimum_Level,@Maximum_Level,@MRP,@Location,@Firm)";
                                    cmd = new SqlCommand(insertToStock, con);
                                    cmd.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                                    cmd.Parameters.AddWithValue("@Item_Description", dgvTI.Rows[i].Cells[1].Value.ToString());
                                    cmd.Parameters.AddWithValue("@Category", ds.Tables[0].Rows[0]["Category"].ToString());
                                    cmd.Parameters.AddWithValue("@Item_Group", ds.Tables[0].Rows[0]["Item_Group"].ToString());
                                    cmd.Parameters.AddWithValue("@BarCode", ds.Tables[0].Rows[0]["BarCode"].ToString());
                                    cmd.Parameters.AddWithValue("@BarCode_Print", ds.Tables[0].Rows[0]["BarCode_Print"].ToString());
                                    cmd.Parameters.AddWithValue("@Opening_Balance", dgvTI.Rows[i].Cells[4].Value.ToString());
                                    cmd.Parameters.AddWithValue("@Purchase_Cost", ds.Tables[0].Rows[0]["Purchase_Cost"].ToString());
                                    cmd.Parameters.AddWithValue("@QOH", dgvTI.Rows[i].Cells[4].Value.ToString());
                                    cmd.Parameters.AddWithValue("@Free_Qty", "0");
                                    cmd.Parameters.AddWithValue("@FQOH", dgvTI.Rows[i].Cells[4].Value.ToString());
                                    cmd.Parameters.AddWithValue("@Expire", ds.Tables[0].Rows[0]["Expire"].ToString());
                                    // The source expiry date is parsed under the current culture;
                                    // an empty value throws FormatException after the transfer
                                    // line was already inserted.
                                    cmd.Parameters.AddWithValue("@Expiry_Date", Convert.ToDateTime(ds.Tables[0].Rows[0]["Expiry_Date"].ToString()));
                                    cmd.Parameters.AddWithValue("@ReOrder_Qty", ds.Tables[0].Rows[0]["ReOrder_Qty"].ToString());
                                    cmd.Parameters.AddWithValue("@ReOrder_Level", ds.Tables[0].Rows[0]["ReOrder_Level"].ToString());
                                    cmd.Parameters.AddWithValue("@Minimum_Level", ds.Tables[0].Rows[0]["Minimum_Level"].ToString());
                                    cmd.Parameters.AddWithValue("@Maximum_Level", ds.Tables[0].Rows[0]["Maximum_Level"].ToString());
                                    cmd.Parameters.AddWithValue("@MRP", ds.Tables[0].Rows[0]["MRP"].ToString());
                                    cmd.Parameters.AddWithValue("@Location", cmbToLocation.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Firm", firm);
                                    con.Open();
                                    cmd.ExecuteNonQuery();
                                    con.Close();
                                    // After the destination row is created, the same quantity is
                                    // subtracted from the From location.
                                    string selectFromQoh = "select QOH,FQOH from APOS_PurchaseMaster where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                                    da = new SqlDataAdapter(selectFromQoh, con);
                                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                                    da.SelectCommand.Parameters.AddWithValue("@Location", cmbFLocation.Text.Trim());
                                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                    ds = new DataSet();
                                    con.Open();
                                    da.Fill(ds, "APOS_Item_Master");
                                    con.Close();
                                    DataRow dr19 = ds.Tables["APOS_Item_Master"].Rows[0];
                                    if (string.IsNullOrEmpty(dr19["QOH"].ToString()))
                                    {
                                        qoh = 0;
                                        qoh1 = (qoh - Convert.ToDouble(dgvTI.Rows[i].Cells[4].Value)).ToString("N" + diri);

                                    }
                                    else
                                    {
                                        qoh = Convert.ToDouble(dr19["QOH"].ToString());
                                        qoh1 = (qoh - Convert.ToDouble(dgvTI.Rows[i].Cells[4].Value)).ToString("N" + diri);

                                    }
                                    if (string.IsNullOrEmpty(dr19["FQOH"].ToString()))
                                    {
                                        fqoh1 = "0";
                                        // With an empty FQOH the From location gets zero minus the
                                        // quantity, for example -5 for a quantity of 5.
                                        fqoh = Convert.ToDouble(fqoh1) - Convert.ToDouble(dgvTI.Rows[i].Cells[4].Value);
                                    }
                                    else
                                    {
                                        fqoh1 = dr19["FQOH"].ToString();
                                        fqoh = Convert.ToDouble(fqoh1) - Convert.ToDouble(dgvTI.Rows[i].Cells[4].Value);
                                    }
                                    string updateFromQoh = "update APOS_PurchaseMaster set QOH=@QOH,FQOH=@FQOH where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                                    cmd = new SqlCommand(updateFromQoh, con);
                                    cmd.Parameters.AddWithValue("@QOH", qoh1);
                                    cmd.Parameters.AddWithValue("@FQOH", fqoh.ToString("N" + diri));
                                    cmd.Parameters.AddWithValue("@Item_Code", dgvTI.Rows[i].Cells[0].Value.ToString());
                                    cmd.Parameters.AddWithValue("@Location", cmbFLocation.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Firm", firm);
                                    con.Open();
                                    cmd.ExecuteNonQuery();
                                    con.Close();
                                }
                            }

                        }
                    }
                }
                // Takes the first run of digits in the reference number. For example, "TI0015"
                // gives "0015"; a reference with no digits gives "".
                string sr = Regex.Match(txtRefNo.Text.Trim(), @"\d+").Value;
                string ra1 = (sr);
                // MAX always returns one row. When there are no matching records its value is
                // NULL, which ToString() turns into "".
                string poi = "select MAX(Reference_No)from APOS_Transaction_Type where Transaction_Description='Transfer Internal' and Transaction_Location=@Location and Session=@Session and Firm=@Firm";
                cmd = new SqlCommand(poi, con);
                cmd.Parameters.AddWithValue("@Location", cmbFLocation.Text.Trim());
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                con.Open();
                SqlDataReader refdr = cmd.ExecuteReader();
                if (refdr.Read())
                {

                    // ticode first holds the stored maximum. It is overwritten below when a new
                    // reference is generated.
                    ticode = refdr[0].ToString();
                    con.Close();
                    // Both sides go through Convert.ToInt32. A stored 20 against "0015" (15) takes
                    // the first branch; an empty value on either side throws FormatException,
                    // reported by the general handler after all lines were saved.
                    if (Convert.ToInt32(ticode) > Convert.ToInt32(ra1))
                    {
                        // Runs the same MAX query again and copies the bare number, without any
                        // prefix, into txtRefNo.
                        string poi1 = "select MAX(Reference_No)from APOS_Transaction_Type where Transaction_Description='Transfer Internal' and Transaction_Location=@Location and Session=@Session and Firm=@Firm";
                        cmd = new SqlCommand(poi1, con);
                        cmd.Parameters.AddWithValue("@Location", cmbFLocation.Text.Trim());
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        SqlDataReader refdr1 = cmd.ExecuteReader();
                        if (refdr1.Read())
                        {
                            string maxRef = refdr1[0].ToString();
                            txtRefNo.Text = maxRef;
                        }
                        con.Close();
                    }
                    else
                    {
                        // The typed reference is at or above the stored one, so the counter is set
                        // to the digit string, for example "0015".
                        SqlCommand refcmd = new SqlCommand("update APOS_Transaction_Type set Reference_No=@Reference_No where Transaction_Description='Transfer Internal' and Transaction_Location=@Location and Session=@Session and Firm=@Firm", con);
                        refcmd.Parameters.AddWithValue("@Reference_No", sr);
                        refcmd.Parameters.AddWithValue("@Location", cmbFLocation.Text.Trim());
                        refcmd.Parameters.AddWithValue("@Session", session);
                        refcmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        refcmd.ExecuteNonQuery();
                        con.Close();

                    }
                }
                // Ref_Auto decides whether the next reference is generated automatically, and
                // Prefix is put in front of its digits.
                string selectRefAuto = "select Ref_Auto,Prefix from APOS_Transaction_Type where Transaction_Description='Transfer Internal' and Transaction_Location=@Location and Session=@Session and Firm=@Firm";
                da = new SqlDataAdapter(selectRefAuto, con);
                da.SelectCommand.Parameters.AddWithValue("@Location", cmbFLocation.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                con.Open();
                da.Fill(ds, "APOS_Transaction_Type");
                con.Close();
                // Rows[0] throws IndexOutOfRangeException if no transaction type row exists for
                // this location, session and firm.
                DataRow drTransType = ds.Tables["APOS_Transaction_Type"].Rows[0];
                no = Convert.ToInt32(drTransType["Ref_Auto"].ToString());
                refno = drTransType["Prefix"].ToString();
                // Only a Ref_Auto of exactly 1 generates the next reference. Any other number
                // leaves the reference as it is, and a non-numeric value throws FormatException.
                if (no == 1)
                {

                    string selectMaxRef = "select MAX(Reference_No)from APOS_Transaction_Type where Transaction_Description='Transfer Internal' and Transaction_Location=@Location and Session=@Session and Firm=@Firm";
                    cmd = new SqlCommand(selectMaxRef, con);
                    cmd.Parameters.AddWithValue("@Location", cmbFLocation.Text.Trim());
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    con.Open();
                    SqlDataReader dr92 = cmd.ExecuteReader();
                    if (dr92.Read())

                    {
                        string tyadd1 = dr92[0].ToString();
                        // An empty maximum means no counter is defined. The user is told so, but
                        // the success message below is still shown.
                        if (tyadd1 == "")
                        {
                            MessageBox.Show("Please Define Reference No.");

                        }
                        else
                        {
                            
                            // The format pattern is a run of zeros as long as the stored number,
                            // so the incremented value keeps that width by zero padding.
                            string tyadd = tyadd1.Length.ToString();
                            char cash = '0';
                            StringBuilder add = new StringBuilder();
                            add.Append(cash, Convert.ToInt32(tyadd));

                            // For example, stored "0042" gives the pattern "0000", and 42 + 1 = 43
                            // is formatted as "0043". A stored "99" gives "100", because the
                            // pattern only sets a minimum width.
                            string ti1 = (Convert.ToInt32(tyadd1) + 1).ToString((add).ToString());
                            // The prefix is prepended. With prefix "TI" and "0043", the next
                            // reference shown is "TI0043".
                            ticode = refno + ti1;

                            txtRefNo.Text = ticode.ToString();

                        }
                    }

                    // Closes the connection here because the reader was left open while the
                    // reference was built.
                    con.Close();
                }
              
                else
                {
                    // With manual numbering the reference box is left as the user typed it.
                    txtRefNo.Text = txtRefNo.Text;
                }
                // Reached only when every statement above succeeded. The message appears even
                // after the "Please Define Reference No." prompt.
                MessageBox.Show("Record Saved Successfully");
                // The entry fields and totals are cleared for the next transfer. The From location
                // and the reference number are kept, so a new reference generated above is ready
                // to use.
                txtSTotal.Text = "";
                txtReceived.Text = "";
                txtRecByName.Text = "";
                txtICode.Text = "";
                txtICode.Focus();
                txtIDescription.Text = "";
                cmbUOM.Text = "";
                txtRate.Text = "";
                // The quantity spinner goes back to 1 rather than being blanked like the text
                // fields.
                numericUpDown1.Value = 1;
                txtAmount.Text = "";
                cmbTSCode.Text = "";
                txtIRemark.Text = "";
                txtDiscount.Text = "";
                txtTTax.Text = "";
                txtCESS.Text = "";
                txtOthers.Text = "";
                txtRNDVALUE.Text = "";
                txtGTotal.Text = "";
                cmbToLocation.Text = "";
                // Save stays disabled after a successful save.
                btnOk.Enabled = false;
               
                // DataSource is cleared first, because Rows.Clear throws InvalidOperationException
                // on a data-bound grid.
                dgvTI.DataSource = null;
                dgvTI.Rows.Clear();
               
            }
            catch (SqlException ex)
            {
                // Database errors show the server message with their own fixed caption, so they
                // can be told apart from other failures.
                MessageBox.Show(ex.Message, "Error 2586", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                // Format, null-cell and missing-row failures from the steps above land here with a
                // different caption.
                MessageBox.Show(ex.Message, "Error 2590", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Close can be called on a connection that is already closed, so this covers every
                // exit, including exceptions thrown between an Open and its matching Close.
                con.Close();
            }


        }
    }
}

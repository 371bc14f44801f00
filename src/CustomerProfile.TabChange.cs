/*
 * Loads each tab of the customer profile form when it is selected, and wires the form's keyboard,
 * button and validation handlers. Tab loading uses the connection, command, adapter and data-set
 * fields of the partial class. Its lookups are keyed by the trimmed customer code in cmbCustCode
 * together with firm, session or the POS in cmbPOS, and they fill the discount grid, the group or
 * category credit grid, the visit list or the bill history. Each existence check opens con, reads
 * HasRows and closes con before any adapter runs, so the later fills open and close the connection
 * themselves. The remaining handlers filter keystrokes, open related forms by passing firm and
 * session through delegates, map function keys to buttons, and check the sales person through a
 * stored procedure.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace POS
{
    public partial class CustomerProfile : Form
    {
        #region tab events
        /// <summary>
        /// Reloads the data for whichever tab is now selected; the four tab blocks are separate
        /// ifs, and only the one matching SelectedTab does any work. Any exception ends loading
        /// with no message, so the controls keep whatever was written before the failing step, and
        /// the finally block closes con whatever state it was left in.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Discount tab: shows the customer's validity dates and the two flags, and each
                // group's discount and tax code in dataGridView2; a customer with no stored rows
                // gets the blank defaults instead.
                if (tabControl1.SelectedTab == tbDiscount)
                {
                    // Opened by hand because ExecuteReader needs an open connection; closing it
                    // right after HasRows also closes the reader, so the next command or adapter
                    // on the same connection does not run into a reader that is still open.
                    con.Open();
                    String selqa = "select Customer_Code from APOS_Customer_Disc where Customer_Code=@Customer_Code";
                    cmd = new SqlCommand(selqa, con);
                    cmd.Parameters.AddWithValue("@Customer_Code", cmbCustCode.Text.Trim());
                    readerdisc = cmd.ExecuteReader();
                    bool RecordExists;
                    // HasRows is read before con.Close, since a closed reader can no longer report
                    // it.
                    RecordExists = (readerdisc != null && readerdisc.HasRows);
                    con.Close();
                    if (RecordExists == true)
                    {
                        // DISTINCT merges per-group rows that share the same dates and flags; when
                        // they differ, only the first combination returned is used below.
                        String quecheck = "select distinct Discount_Valid,Valid_To,Active,TaxActive from APOS_Customer_Disc where  Customer_Code=@Customer_Code";
                        // The adapter gets con while it is closed, so Fill opens and closes the
                        // connection itself.
                        da = new SqlDataAdapter(quecheck, con);
                        da.SelectCommand.Parameters.AddWithValue("@Customer_Code", cmbCustCode.Text.Trim());
                        dsCUSTACT = new DataSet();
                        da.Fill(dsCUSTACT, "APOS_Customer_Disc");
                        if (dsCUSTACT.Tables["APOS_Customer_Disc"].Rows.Count > 0)
                        {
                            // The raw column values, which may be DBNull, are handed to PickerDate
                            // rather than cast here.
                            dateTimePicker6.Value = PickerDate(dsCUSTACT.Tables["APOS_Customer_Disc"].Rows[0]["Discount_Valid"]);
                            dateTimePicker7.Value = PickerDate(dsCUSTACT.Tables["APOS_Customer_Disc"].Rows[0]["Valid_To"]);
                            // Only the exact string "Y" checks the box; "y", "N", an empty string
                            // or a DBNull value (whose ToString is empty) all leave it unchecked.
                            if (dsCUSTACT.Tables["APOS_Customer_Disc"].Rows[0]["Active"].ToString().Equals("Y"))
                            {
                                chkACTIVEDISC.Checked = true;
                            }
                            else
                            {
                                chkACTIVEDISC.Checked = false;
                            }
                            if (dsCUSTACT.Tables["APOS_Customer_Disc"].Rows[0]["TaxActive"].ToString().Equals("Y"))
                            {
                                chkTAXACTIVE.Checked = true;
                            }
                            else
                            {
                                chkTAXACTIVE.Checked = false;
                            }
                        }
                        // One query per grid row: column 2 holds the group code, and the stored
                        // discount and tax code for that group, customer and firm go into columns
                        // 0 and 1. Example: a row for group "G1" with a stored discount of 5 and
                        // tax code "T1" shows "5" and "T1", while a group with no stored row shows
                        // an empty discount and "NT".
                        for (int i = 0; i < dataGridView2.Rows.Count; i++)
                        {
                            string que = "select Discount,TaxCode from APOS_Customer_Disc where Group_Code=@Group_Code and Customer_Code=@Customer_Code and Firm=@Firm";
                            da = new SqlDataAdapter(que, con);
                            // Precondition: every row in the grid has a value in column 2, since
                            // it is converted with ToString; a null value throws and the outer
                            // catch ends the loop at that row.
                            da.SelectCommand.Parameters.AddWithValue("@Group_Code", dataGridView2.Rows[i].Cells[2].Value.ToString());
                            da.SelectCommand.Parameters.AddWithValue("@Customer_Code", cmbCustCode.Text.Trim());
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            dsDISC = new DataSet();
                            da.Fill(dsDISC, "APOS_Customer_Disc");
                            if (dsDISC.Tables["APOS_Customer_Disc"].Rows.Count > 0)
                            {
                                // discount is a form field, so after the loop it holds the value
                                // of the last group that had a stored row.
                                discount = dsDISC.Tables["APOS_Customer_Disc"].Rows[0]["Discount"].ToString();
                                dataGridView2.Rows[i].Cells[0].Value = discount;
                                dataGridView2.Rows[i].Cells[1].Value = dsDISC.Tables["APOS_Customer_Disc"].Rows[0]["TaxCode"].ToString();
                            }
                            else
                            {
                                dataGridView2.Rows[i].Cells[0].Value = "";
                                dataGridView2.Rows[i].Cells[1].Value = "NT";
                            }
                        }
                    }
                    else
                    {
                        // When the customer has no discount rows at all, the discount column is
                        // blanked and every tax code is set to "NT".
                        for (int i = 0; i < dataGridView2.Rows.Count; i++)
                        {
                            dataGridView2.Rows[i].Cells[0].Value = "";
                            dataGridView2.Rows[i].Cells[1].Value = "NT";
                        }
                        chkTAXACTIVE.Checked = false;
                        chkACTIVEDISC.Checked = false;
                    }
                }
                // Credit tab: refills the POS checklist, chooses group or category mode from the
                // customer's stored credit Type, binds the matching code list to dataGridView5 and
                // writes each code's credit limit into column 1.
                if (tabControl1.SelectedTab == tbGrpCatCredit)
                {
                    // Items are cleared first because this runs on every visit to the tab; without
                    // it the list would gain another full set of POS codes each time.
                    checkedListBox1.Items.Clear();
                    string querv = "select distinct POS_Code from APOS_SaleInfo where Firm=@Firm";
                    da = new SqlDataAdapter(querv, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            checkedListBox1.Items.Add(dt.Rows[i]["POS_Code"].ToString());
                        }
                    }
                    // Binds group codes before the stored type is known, so the grid is filled
                    // even for a customer without credit rows; the branches below may rebind it.
                    if (rbtnGrp.Checked)
                    {
                        string querygroup = "select distinct GroupCode from APOS_Group_Master where Firm=@Firm";
                        da = new SqlDataAdapter(querygroup, con);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dataGridView5.AutoGenerateColumns = false;
                        // With AutoGenerateColumns off, only the designer column 0 is bound,
                        // through DataPropertyName; column 1 stays unbound and is filled by hand.
                        dataGridView5.Columns[0].Name = "GroupCode";
                        dataGridView5.Columns[0].DataPropertyName = "GroupCode";
                        dataGridView5.DataSource = dt;
                        this.dataGridView5.ClearSelection();
                    }
                    con.Open();
                    bool RecordExists;
                    string selq = "select Customer_Code from APOS_Customer_Credit where Customer_Code=@Customer_Code and Firm=@Firm";
                    cmd = new SqlCommand(selq, con);
                    cmd.Parameters.AddWithValue("@Customer_Code", cmbCustCode.Text.Trim());
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    readerType = cmd.ExecuteReader();
                    // This result decides whether stored limits are loaded, and it is the starting
                    // value of the flag that the fallback near the end of this block reads.
                    RecordExists = (readerType != null && readerType.HasRows);
                    con.Close();
                    if (RecordExists == true)
                    {
                        String quecheck = "select Type from APOS_Customer_Credit where Customer_Code=@Customer_Code and Firm=@Firm";
                        da = new SqlDataAdapter(quecheck, con);
                        da.SelectCommand.Parameters.AddWithValue("@Customer_Code", cmbCustCode.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dsCUSTCR = new DataSet();
                        da.Fill(dsCUSTCR, "APOS_Customer_Credit");
                        if (dsCUSTCR.Tables["APOS_Customer_Credit"].Rows.Count > 0)
                        {
                            // Only Rows[0] counts; a Type other than "Group" or "Category",
                            // including an empty one, falls back to group mode.
                            credittype = dsCUSTCR.Tables["APOS_Customer_Credit"].Rows[0]["Type"].ToString();
                            if (credittype == "Group")
                            {
                                rbtnGrp.Checked = true;
                            }
                            else if (credittype == "Category")
                            {
                                rbtnCat.Checked = true;
                            }
                            else
                            {
                                rbtnGrp.Checked = true;
                            }

                            // The two mode checks are separate ifs that run after the Type has set
                            // the radio buttons, so the grid is bound for whichever mode ends up
                            // checked.
                            if (rbtnGrp.Checked)
                            {
                                string querygroup = "select distinct GroupCode from APOS_Group_Master where Firm=@Firm";
                                da = new SqlDataAdapter(querygroup, con);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                dt = new DataTable();
                                da.Fill(dt);
                                dataGridView5.AutoGenerateColumns = false;
                                // Here column 0 is renamed "Code" and given a header, while the
                                // earlier binding and the fallback name it "GroupCode" and leave
                                // its header text as it was.
                                dataGridView5.Columns[0].HeaderText = "Group";
                                dataGridView5.Columns[0].Name = "Code";
                                dataGridView5.Columns[0].DataPropertyName = "GroupCode";
                                dataGridView5.DataSource = dt;
                                this.dataGridView5.ClearSelection();
                                // Runs the same existence query again, and its result replaces
                                // RecordExists, which the fallback after this block reads.
                                con.Open();
                                String selqa = "select Customer_Code from APOS_Customer_Credit where Customer_Code=@Customer_Code and Firm=@Firm";
                                cmd = new SqlCommand(selqa, con);
                                cmd.Parameters.AddWithValue("@Customer_Code", cmbCustCode.Text.Trim());
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                readerCredit = cmd.ExecuteReader();
                                RecordExists = (readerCredit != null && readerCredit.HasRows);
                                con.Close();
                                if (RecordExists == true)
                                {
                                    // Each row's code in column 0 is matched against the
                                    // Description of a credit row of Type 'Group'. Example: code
                                    // "G1" stored with Credit_Limit 5000 shows "5000" in column 1,
                                    // and a code with no stored row shows an empty cell.
                                    for (int i = 0; i < dataGridView5.Rows.Count; i++)
                                    {
                                        string que = "select Credit_Limit from APOS_Customer_Credit where Description=@Description and Customer_Code=@Customer_Code and Type='Group' and Firm=@Firm";
                                        da = new SqlDataAdapter(que, con);
                                        da.SelectCommand.Parameters.AddWithValue("@Description", dataGridView5.Rows[i].Cells[0].Value.ToString());
                                        da.SelectCommand.Parameters.AddWithValue("@Customer_Code", cmbCustCode.Text.Trim());
                                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                        dsCUSTCR = new DataSet();
                                        da.Fill(dsCUSTCR, "APOS_Customer_Credit");
                                        if (dsCUSTCR.Tables["APOS_Customer_Credit"].Rows.Count > 0)
                                        {
                                            credit = dsCUSTCR.Tables["APOS_Customer_Credit"].Rows[0]["Credit_Limit"].ToString();
                                            dataGridView5.Rows[i].Cells[1].Value = credit;
                                        }
                                        else
                                        {
                                            dataGridView5.Rows[i].Cells[1].Value = "";
                                        }
                                    }
                                }
                                else
                                {
                                    for (int i = 0; i < dataGridView5.Rows.Count; i++)
                                    {
                                        dataGridView5.Rows[i].Cells[1].Value = "";
                                    }
                                }
                            }
                            // Mirrors the group branch, but lists category descriptions from the
                            // category master and matches credit rows of Type 'Category'.
                            if (rbtnCat.Checked)
                            {
                                string querry = "select distinct Item_Description from APOS_Item_Category_Master where Firm=@Firm";
                                da = new SqlDataAdapter(querry, con);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                dt = new DataTable();
                                da.Fill(dt);
                                dataGridView5.AutoGenerateColumns = false;
                                dataGridView5.Columns[0].HeaderText = "Category";
                                dataGridView5.Columns[0].Name = "Code";
                                dataGridView5.Columns[0].DataPropertyName = "Item_Description";
                                dataGridView5.DataSource = dt;
                                this.dataGridView5.ClearSelection();
                                con.Open();
                                String selqa = "select Customer_Code from APOS_Customer_Credit where Customer_Code=@Customer_Code and Firm=@Firm";
                                cmd = new SqlCommand(selqa, con);
                                cmd.Parameters.AddWithValue("@Customer_Code", cmbCustCode.Text.Trim());
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                readerCredit = cmd.ExecuteReader();
                                RecordExists = (readerCredit != null && readerCredit.HasRows);
                                con.Close();
                                if (RecordExists == true)
                                {
                                    for (int i = 0; i < dataGridView5.Rows.Count; i++)
                                    {
                                        string que = "select Credit_Limit from APOS_Customer_Credit where Description=@Description and Customer_Code=@Customer_Code and Type='Category' and Firm=@Firm";
                                        da = new SqlDataAdapter(que, con);
                                        da.SelectCommand.Parameters.AddWithValue("@Description", dataGridView5.Rows[i].Cells[0].Value.ToString());
                                        da.SelectCommand.Parameters.AddWithValue("@Customer_Code", cmbCustCode.Text.Trim());
                                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                        dsCUSTCR = new DataSet();
                                        da.Fill(dsCUSTCR, "APOS_Customer_Credit");
                                        if (dsCUSTCR.Tables["APOS_Customer_Credit"].Rows.Count > 0)
                                        {
                                            credit = dsCUSTCR.Tables["APOS_Customer_Credit"].Rows[0]["Credit_Limit"].ToString();
                                            dataGridView5.Rows[i].Cells[1].Value = credit;
                                        }
                                        else
                                        {
                                            dataGridView5.Rows[i].Cells[1].Value = "";
                                        }
                                    }
                                }
                                else
                                {
                                    for (int i = 0; i < dataGridView5.Rows.Count; i++)
                                    {
                                        dataGridView5.Rows[i].Cells[1].Value = "";
                                    }
                                }
                            }
                        }
                    }
                    // RecordExists holds whichever existence check ran last, so this also runs
                    // when an inner re-check finds no rows; it forces group mode and rebinds the
                    // plain group list, leaving column 1 unfilled.
                    if (RecordExists == false)
                    {
                        rbtnGrp.Checked = true;
                        string querygroup = "select distinct GroupCode from APOS_Group_Master where Firm=@Firm";
                        da = new SqlDataAdapter(querygroup, con);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dataGridView5.AutoGenerateColumns = false;
                        dataGridView5.Columns[0].Name = "GroupCode";
                        dataGridView5.Columns[0].DataPropertyName = "GroupCode";
                        dataGridView5.DataSource = dt;
                        this.dataGridView5.ClearSelection();
                    }
                }

                // Lists the customer's non-cancelled bills for the POS in cmbPOS and for the firm;
                // DataSource is reset first, so the column settings below are changed while the
                // grid is unbound.
                if (tabControl1.SelectedTab == tbVisitDetail)
                {
                    dataGridView4.DataSource = null;
                    string querv = "select Bill_No,Date,Amount,Point,Point_Discount,Bill_Status from APOS_BillPrint where Bill_Status<>'Cancelled' and Cust_Code=@Cust_Code and Firm=@Firm and POS_Code=@POS_Code";
                    da = new SqlDataAdapter(querv, con);
                    da.SelectCommand.Parameters.AddWithValue("@Cust_Code", cmbCustCode.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", cmbPOS.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    dataGridView4.AutoGenerateColumns = false;
                    // Binding goes by DataPropertyName, so the grid's column order, with the date
                    // first, need not follow the order of the SELECT list.
                    dataGridView4.Columns[0].Name = "Date";
                    dataGridView4.Columns[0].DataPropertyName = "Date";
                    dataGridView4.Columns[1].Name = "Bill_No";
                    dataGridView4.Columns[1].DataPropertyName = "Bill_No";
                    dataGridView4.Columns[2].Name = "Amount";
                    dataGridView4.Columns[2].DataPropertyName = "Amount";
                    dataGridView4.Columns[3].Name = "Point";
                    dataGridView4.Columns[3].DataPropertyName = "Point";
                    dataGridView4.Columns[4].Name = "Point_Discount";
                    dataGridView4.Columns[4].DataPropertyName = "Point_Discount";
                    dataGridView4.Columns[5].Name = "Bill_Status";
                    dataGridView4.Columns[5].DataPropertyName = "Bill_Status";
                    dataGridView4.DataSource = dt;
                    this.dataGridView4.ClearSelection();
                }

                // Bill history: shows the stored customer credit, this session's paid and credit
                // totals, and the bills for this customer, POS, session and firm.
                if (tabControl1.SelectedTab == tbBillHistory)
                {
                    string totalCash, totalCreditCard, totalCheque, totalTransfer, totalCustCredit;
                    // The totals are reset before any query, so an unknown customer, or a failure
                    // partway through, does not leave the previous customer's figures on screen.
                    label6.Text = "0.00";
                    label44.Text = "0.00";
                    label45.Text = "0.00";
                    label48.Text = "0.00";
                    con.Open();
                    bool RecordExists;
                    // Checks the customer code alone; the credit lookup below also filters by POS.
                    string selq = "select Cust_Code from APOS_Customer where Cust_Code=@Cust_Code";
                    cmd = new SqlCommand(selq, con);
                    cmd.Parameters.AddWithValue("@Cust_Code", cmbCustCode.Text.Trim());
                    reader = null;
                    reader = cmd.ExecuteReader();
                    RecordExists = (reader != null && reader.HasRows);
                    con.Close();
                    if (RecordExists == true)
                    {
                        // Reads Rows[0] only when the customer has a row for the selected POS, so
                        // the rest of this tab, including the bill list, still loads.
                        String querv = "select Cust_Credit from APOS_Customer where Cust_Code=@Cust_Code and POS_Code=@POS_Code";
                        da = new SqlDataAdapter(querv, con);
                        da.SelectCommand.Parameters.AddWithValue("@Cust_Code", cmbCustCode.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", cmbPOS.Text.Trim());
                        ds = new DataSet();
                        da.Fill(ds, "APOS_Customer");
                        if (ds.Tables["APOS_Customer"].Rows.Count > 0)
                        {
                            label40.Text = ds.Tables["APOS_Customer"].Rows[0]["Cust_Credit"].ToString();
                        }

                        // The inner ISNULL turns a null amount into 0 for that bill, and the outer
                        // ISNULL turns a SUM over no matching bills into 0, so the aggregate
                        // returns one row even with no bills, and Rows[0] below can be read. Each
                        // amount is converted to DECIMAL(18, 2) before it is summed.
                        string querybl = "select ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Cash),0)),0) as TotalCash,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Credit_Card),0)),0) as TotalCreditCard,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Cust_Credit),0)),0) as TotalCustCredit,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Cheque),0)),0) as TotalCheque,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Transfer_Amt),0)),0) as TotalTransferAmt  from APOS_BillPrint where Cust_Code=@Cust_Code and Bill_Status<>'Cancelled' and Session=@Session and Firm=@Firm";
                        da = new SqlDataAdapter(querybl, con);
                        da.SelectCommand.Parameters.AddWithValue("@Cust_Code", cmbCustCode.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dtBT = new DataTable();
                        da.Fill(dtBT);
                        totalCash = dtBT.Rows[0]["TotalCash"].ToString();
                        totalCreditCard = dtBT.Rows[0]["TotalCreditCard"].ToString();
                        totalCustCredit = dtBT.Rows[0]["TotalCustCredit"].ToString();
                        totalCheque = dtBT.Rows[0]["TotalCheque"].ToString();
                        totalTransfer = dtBT.Rows[0]["TotalTransferAmt"].ToString();
                        double calulationTotal = (Convert.ToDouble(totalCash) + Convert.ToDouble(totalCreditCard) + Convert.ToDouble(totalCheque) + Convert.ToDouble(totalTransfer));
                        // As when the customer is shown: paid (without credit) and on credit.
                        label6.Text = calulationTotal.ToString("0.00");
                        label44.Text = Convert.ToDouble(totalCustCredit).ToString("0.00");
                        // Unlike the sums, TOP(1) returns no row when the customer has no bills in
                        // this session. Rows[0] is then not read, and the bill list below still
                        // loads.
                        string selqu = "select top(1) Date from APOS_BillPrint where Cust_Code=@Cust_Code and Bill_Status<>'Cancelled' and Session=@Session and Firm=@Firm order by Date desc";
                        da = new SqlDataAdapter(selqu, con);
                        da.SelectCommand.Parameters.AddWithValue("@Cust_Code", cmbCustCode.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dslbdr = new DataSet();
                        da.Fill(dslbdr, "APOS_BillPrint");
                        if (dslbdr.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            selqu = dslbdr.Tables["APOS_BillPrint"].Rows[0]["Date"].ToString();
                        }
                    }
                    else
                    {
                        // An unknown customer also has the list text cleared and all four totals
                        // zeroed.
                        listBill.Text = "";
                        label6.Text = "0.00";
                        label44.Text = "0.00";
                        label45.Text = "0.00";
                        label48.Text = "0.00";
                    }

                    // Runs whether or not the customer was found, so the bill list always matches
                    // the current selection.
                    string queryb = "select Bill_No from APOS_BillPrint where Cust_Code=@Cust_Code and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(queryb, con);
                    da.SelectCommand.Parameters.AddWithValue("@Cust_Code", cmbCustCode.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", cmbPOS.Text.Trim());
                    // A null session is sent as DBNull, because a parameter whose value is null is
                    // not sent at all and the command fails; with DBNull, "Session=@Session"
                    // matches no row under standard SQL null comparison, so the list is emptied.
                    da.SelectCommand.Parameters.AddWithValue("@Session", (object)session ?? DBNull.Value);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_BillPrint");
                    if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        // DataSource is set before ValueMember and DisplayMember, which both name
                        // the single Bill_No column.
                        listBill.DataSource = ds.Tables["APOS_BillPrint"];
                        listBill.ValueMember = "Bill_No";
                        listBill.DisplayMember = "Bill_No";
                    }
                    else
                    {
                        // Clearing DataSource removes the previous customer's bills from the list.
                        listBill.DataSource = null;
                    }
                }
            }
            catch (SqlException x)
            {
                // The exception text is built and then discarded; no message is shown, and loading
                // for the tab stops at the step that failed.
                x.ToString();
            }
            catch (Exception x)
            {
                x.ToString();
            }
            finally
            {
                // Runs after success and after failure; calling Close on a connection that is
                // already closed does nothing.
                con.Close();
            }
        }
        /// <summary>
        /// The grid reuses its editing TextBox across cells, so the handler is first removed and
        /// then added back only for column 1; without the removal each edit would attach another
        /// copy, and cells in other columns would keep the digit filter.
        /// </summary>
        private void dataGridView2_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            e.Control.KeyPress -= new KeyPressEventHandler(Column1_KeyPress);
            if (dataGridView2.CurrentCell.ColumnIndex == 1)
            {
                TextBox tb = e.Control as TextBox;
                if (tb != null)
                {
                    tb.KeyPress += new KeyPressEventHandler(Column1_KeyPress);
                }
            }
        }
        /// <summary>
        /// Lets through digits, '.' and control keys such as Backspace, and drops any other
        /// character by setting Handled. Example: typing "1a.5" leaves "1.5". The number of dots is
        /// not limited.
        /// </summary>
        private void Column1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && (e.KeyChar != '.'))
            {
                e.Handled = true;
            }
        }
        #endregion
        #region button events
        /// <summary>
        /// Creates a new LocalityMaster on each click and passes it passformtext, firm and session
        /// through delPassCG before it is shown. When IsFormAlreadyOpen returns null, the form is
        /// shown with this form as owner; otherwise BringToFront and Focus are called on LM.
        /// </summary>
        private void pbLocality_Click(object sender, EventArgs e)
        {
            LocalityMaster LM = new LocalityMaster(this);
            new delPassCG(LM.LDATA).Invoke(passformtext, firm, session);
            if (IsFormAlreadyOpen(typeof(LocalityMaster)) == null)
            {
                LM.Owner = this;
                LM.Show();
            }
            else
            {
                LM.BringToFront();
                LM.Focus();
            }
        }
        /// <summary>
        /// Same pattern as the locality button, with GeographyMaster receiving its data through
        /// GDATA.
        /// </summary>
        private void pbCity_Click(object sender, EventArgs e)
        {
            GeographyMaster GM = new GeographyMaster(this);
            new delPassCG(GM.GDATA).Invoke(passformtext, firm, session);
            if (IsFormAlreadyOpen(typeof(GeographyMaster)) == null)
            {
                GM.Owner = this;
                GM.Show();
            }
            else
            {
                GM.BringToFront();
                GM.Focus();
            }
        }
        private void btnImage_KeyPress(object sender, KeyPressEventArgs e)
        {

        }
        /// <summary>
        /// Opens a new summary form on each click, passing firm and session through delPASSFS; it
        /// is shown without an owner.
        /// </summary>
        private void summaryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CustSummForm csf = new CustSummForm();
            new delPASSFS(csf.FSDATA).Invoke(firm, session);
            csf.Show();
        }
        /// <summary>
        /// Same as the summary item, for the CustDetail form.
        /// </summary>
        private void detailToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CustDetail cd = new CustDetail();
            new delPASSFS(cd.FSDATA).Invoke(firm, session);
            cd.Show();
        }
        #endregion

        #region Form Key down Events
        /// <summary>
        /// Form-level shortcut keys. Enter is suppressed so the focused control does not receive
        /// it, and focus moves to the next tab stop, going into nested containers and wrapping
        /// around after the last control.
        /// </summary>
        private void Customer_Profile_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
                this.SelectNextControl(this.ActiveControl, true, true, true, true);
            }
            // F1 hides the two validation tooltips, then opens FormList with the help text, firm
            // and session passed through delPASSPBSP.
            if (e.KeyCode == Keys.F1)
            {
                tooltip.Hide(cmbCustCode);
                tooltip.Hide(txtCName);
                helptext = "CI Customer Profile";
                FormList formlist = new FormList(this);
                new delPASSPBSP(formlist.TXTSPDATA).Invoke(helptext, firm, session);
                formlist.Owner = this;
                formlist.Show();
            }
            // F2 clears the mobile search box before focusing it. F6 keeps the text and selects
            // from the start for the length of the trimmed text.
            if (e.KeyCode == Keys.F2)
            {
                txtSMob.Text = "";
                txtSMob.Focus();
            }
            // F4, F5 and F10 go through PerformClick, so the same click handlers run as for a
            // mouse click.
            if (e.KeyCode == Keys.F4)
            {
                btnDelete.PerformClick();
            }
            if (e.KeyCode == Keys.F5)
            {
                btnNew.PerformClick();
            }
            if (e.KeyCode == Keys.F6)
            {
                this.txtSMob.Focus();
                txtSMob.Select(0, txtSMob.Text.Trim().Length);
            }
            if (e.KeyCode == Keys.F10)
            {
                btnSave.PerformClick();
            }
            if (e.KeyCode == Keys.Escape)
            {
                // Only OK closes the form; Cancel leaves it open.
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    this.Close();
                }
            }
        }
        #endregion

        # region KeyPress Event
        /// <summary>
        /// Any character is accepted only when ochar is the string "True"; otherwise only letters,
        /// whitespace and control keys pass, so "Ann 2" typed key by key becomes "Ann ".
        /// </summary>
        private void txtCName_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtCName);
            if (ochar == "True")
            {
                e.Handled = false;
            }
            else if (!char.IsLetter(e.KeyChar) && !char.IsControl(e.KeyChar) && !char.IsWhiteSpace(e.KeyChar))
            {
                e.Handled = true;
            }
        }


        private void englishToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens a fixed file path through Help.ShowHelp; nothing here checks that the file
            // exists.
            System.Windows.Forms.Help.ShowHelp(this, @"C:\Program Files\CONTOSO LTD\TELRONO - HYPER RETAIL\English Help\Create Customer English.docx");
        }

        private void hindiToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Help.ShowHelp(this, @"C:\Program Files\CONTOSO LTD\TELRONO - HYPER RETAIL\Hindi Help\Create Customer.docx");
        }

        /// <summary>
        /// Uses the same letter, whitespace and control-key filter as the customer name, but
        /// without the ochar override.
        /// </summary>
        private void cmbCity_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !char.IsLetter(e.KeyChar) && !char.IsWhiteSpace(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same filter as the city box.
        /// </summary>
        private void cmbState_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !char.IsLetter(e.KeyChar) && !char.IsWhiteSpace(e.KeyChar))
            {
                e.Handled = true;
            }
        }
        #endregion

        /// <summary>
        /// When focus leaves a non-empty sales person box, SP_EMPLOYEECHECK is asked about the name
        /// with the designation "Sales Person" and the status "Active". The output parameters are
        /// read only after ExecuteNonQuery returns; a non-empty TEXTRETURN clears the box, while an
        /// empty or DBNull value (whose ToString is empty) keeps the name. EmpId is not read here.
        /// </summary>
        private void cmbSalePerson_Leave(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(cmbSalePerson.Text.Trim()))
                {
                    cmd = new SqlCommand("SP_EMPLOYEECHECK", con);
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@EmpName", cmbSalePerson.Text.Trim());
                    cmd.Parameters.AddWithValue("@DesgName", "Sales Person");
                    cmd.Parameters.AddWithValue("@Active", "Active");
                    cmd.Parameters.Add("@EmpId", SqlDbType.VarChar, 20);
                    cmd.Parameters.Add("@TEXTRETURN", SqlDbType.VarChar, 35);
                    cmd.Parameters["@EmpId"].Direction = ParameterDirection.Output;
                    cmd.Parameters["@TEXTRETURN"].Direction = ParameterDirection.Output;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    if (!string.IsNullOrEmpty(cmd.Parameters["@TEXTRETURN"].Value.ToString()))
                    {
                        cmbSalePerson.Text = "";
                    }
                }
            }
            catch (SqlException se)
            {
                // Unlike the tab loader, failures here are shown to the user, and the finally
                // block closes con if ExecuteNonQuery threw while it was open.
                MessageBox.Show(se.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                con.Close();
            }
        }
        /// <summary>
        /// Marks every typed character as handled, so typing never changes the text; the value has
        /// to be chosen by other means, such as the drop-down list.
        /// </summary>
        private void cmbDEFCUST_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void cmbDEFCUST_KeyDown(object sender, KeyEventArgs e)
        {
            // Ignore backspace and delete keys.
            if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete)
                e.Handled = true;
        }
    }
}

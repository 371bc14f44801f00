/*
 * Loads the original invoice and a saved credit note into the sale return screen, and saves a
 * credit note with its stock movements. Leaving the invoice box fills the read-only invoice grid
 * and amount. Leaving the note number box, for Modify or Cancel, loads the note's header into the
 * total boxes and its lines into the credit grid, all as text in CreditColumns order. NEWBILL and
 * MODIFYBILL both write through SAVENOTE, which deletes and re-inserts the note's rows keyed on
 * the number box, till, location, session and firm. They call STOCK around it in a fixed order.
 * Every query shares the con field, opened and closed around each statement.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// What the sale return screen's own files use and none of them declares: its state, the
    /// constructor, the setters that the lists call, the loading of the original invoice and of a
    /// saved credit note, and the saving of a new or modified credit note with its stock.
    /// </summary>
    public partial class SALERETURN : Form
    {
        /// <summary>
        /// con serves every query in this file. mcon is the login database connection built in the
        /// constructor, and here it goes only to the operation log.
        /// </summary>
        SqlConnection con = new SqlConnection(), mcon;
        SqlCommand cmd;
        SqlDataAdapter da;
        DataSet ds, dsBILLCNAMT, dsETAX, dsFACTOR1, dsFACTOR2, dsGMRP, dsITEMTAX, dsPUROPN, dsRPTPATH, dsRTNQTY, dsTSN, dsTXN, dsUOM, dscust;
        DataTable dt;
        DataLAccess dlac = new DataLAccess();
        string firm, session, date, day, mon, month, year, mname, type, getbilltype, ratetext, reportpath, copies, bprint, btype, cnactadd, cmtmrp, dir, dirs;
        string soInfo, sioa, sdb, spd, dlcpos, creditlimit, samemrp, acl, ae, art, taxenbl, mscheck, bsbtime, ochar, reorder, cqoh, bcprice, activesalesbom;
        string showSChrg, showpcost, tn, plantype, df, taxtype, valuetype, cmpname, comsname, addr, addr1, TIN, OPHNO, sno, a4printernm, thermal3printernm;
        string getposcode, defloc, assignloc, sbs, serprefix, voucher1, prefno, manual, cdisccode, cdisctype, commper, commamt, mstval, cdactivate, srqrdisplay;
        string code, itemdesc, billtype, searchvalue, geticode, helptext, str2, uom, alteruom, taxcode, ic, ig, qsitem, act, active, expire, fexpiry, itemexpiry;
        string intype, rolevel, purcost, resultqoh, crate, idisctype, dmplace, sellqoh, sellrate, custlimit, custdiscdate, custdiscto, custig, disctype;
        string discrangefrm, discrangeto, freeitem, freewith, fdescription, frate, fqty, billed, ifqty, iqoh, getserilano, itemrateget, lpurcost, apurcost, purgst;
        string invmuom, invunittype, subvalue1, nontaxamt, tsn, taxon, taxon1, taxod, stax, stax1, cumtype, cumtype1, Structaxtype, Structaxtype1;
        int autotime, count, index = -1, rowIndex = -1, screenno;
        bool imactaltuom;
        byte[] photo_aray;
        double total, quantity, quan, rate, cquan, obquantity, invuc, conversionunit, muom, malteruom, mcuom, mcalteruom, qoh, fqoh, fqty1, round, round1;
        double discount1, discount3, discount4, caldiscount, caldiscount1, caldiscount2, gettt, value, subvalue, vat, vat1, vat2, cessper, cessamt, nontax;
        double calTaxAmt, calVAT, calVAT1, calVAT2, subtotal, subtotal1, subtotal2, values, getroundValue, roundtax, roundvalue, tbillamt, totalquan, totalTax;
        /// <summary>
        /// mstender at -1 means PassMS has not run, and SAVENOTE then tenders the net amount.
        /// PassMS starts it at 0, so a split whose boxes are all blank tenders 0.
        /// </summary>
        double totalNonTax, totalcess, sgst, cgst, igst, sframt, schrgper, schrgamt, mstender = -1;

        /// <summary>The grid columns that APOS_Credit keeps (all but the unnamed C7 …).</summary>
        private static string[] StoredColumns => CreditColumns.Where(c => !System.Text.RegularExpressions.Regex.IsMatch(c, @"^C\d+$")).ToArray();

        public SALERETURN()
        {
            // InitializeComponent must run first, because every handler and setter here works on
            // the controls it creates.
            InitializeComponent();
            DataMAccess dmac = new DataMAccess();
            // CreateConnection runs before SqlCon is read. mcon is a new connection object built
            // from that connection's string.
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
        }

        /// <summary>The customer list's pick ("SR CUST", and FormList's "CI Sale Return").</summary>
        public void PassValue(string custcode)
        {
            // Setting Text raises txtCustomer_TextChanged, which is wired in InitializeComponent,
            // whenever the code differs from the current one.
            txtCustomer.Text = custcode;
        }

        /// <summary>The item list's pick ("SR Code"); leaving the code box fills the item.</summary>
        public void PassValue1(string itemcode, string itemname)
        {
            // itemname is not used; only the code box is set, and its TextChanged handler runs.
            txtCode.Text = itemcode;
        }

        public void PassRate(string prate)
        {
            txtRate.Text = prate;
            // Focus moves to the quantity box, so the next keystroke sets the quantity of the rate
            // just picked.
            numericUpDown1.Focus();
        }

        /// <summary>The split settlement: the tendered amounts are summed into the note's tender.</summary>
        public void PassMS(params string[] amounts)
        {
            // The sum starts at 0, so each call replaces any earlier tender rather than adding to
            // it.
            mstender = 0;
            // Only these positions are summed, and 2, 3, 11, 14 and 15 are skipped. amounts needs
            // at least 22 entries, or indexing throws. For example, "100" at 0, "50.5" at 1 and
            // blanks elsewhere give 150.5.
            foreach (int i in new[] { 0, 1, 4, 5, 6, 7, 8, 9, 10, 12, 13, 16, 17, 18, 19, 20, 21 })
            {
                double d;
                // Blank or unparsable text counts as 0. Parsing follows the current culture.
                mstender += double.TryParse(amounts[i], out d) ? d : 0;
            }
        }

        /// <summary>
        /// The original invoice's lines (what GETIBDETAIL matches returned items against) and its
        /// customer and amount, when the invoice number box is left.
        /// </summary>
        private void txtOINVOICE_Leave(object sender, EventArgs e)
        {
            // A blank invoice box leaves the grid and the invoice amount as they were.
            if (string.IsNullOrEmpty(txtOINVOICE.Text.Trim()))
            {
                return;
            }
            try
            {
                da = new SqlDataAdapter("select Cust_Code,Amount from APOS_BillPrint where Bill_No=@Bill_No and Sett_Type='Bill' and POS_Code=@POS_Code and Session=@Session and Firm=@Firm", con);
                da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtOINVOICE.Text.Trim());
                // A null till or session is sent as an empty string, because AddWithValue with
                // null leaves the parameter without a value.
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Session", session ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                DataTable bill = new DataTable();
                da.Fill(bill);
                // An unknown invoice clears the invoice grid but leaves the customer and the
                // amount boxes unchanged.
                if (bill.Rows.Count == 0)
                {
                    tooltip.ToolTipTitle = "WRONG INPUT";
                    tooltip.Show("INVOICE NO. NOT FOUND", txtOINVOICE);
                    dgvBITEM.DataSource = null;
                    return;
                }
                // Only a new note takes its customer from the invoice. For Modify, txtBillNo_Leave
                // sets the customer from the saved note right after calling this handler.
                if (cmbOperation.Text.Trim().Equals("New") && bill.Rows[0]["Cust_Code"].ToString().Length > 0)
                {
                    txtCustomer.Text = bill.Rows[0]["Cust_Code"].ToString();
                }
                // A NULL amount shows as 0.00, and 1234.5 shows as 1234.50.
                txtINVAMT.Text = Convert.ToDouble(bill.Rows[0]["Amount"] == DBNull.Value ? 0 : bill.Rows[0]["Amount"]).ToString("0.00");
                // ISNULL fills the serial, cost, GST, UC (1) and UnitType ('MU') columns, so those
                // cells are never null. Ordering by len(S_No) first puts "2" before "10", where
                // plain text order would not.
                da = new SqlDataAdapter("select Item_Code,MRP,Item_Rate,Quantity,Discount_Percentage,Discount,Tax_Code,ISNULL(SerialNo,'') as SerialNo,ISNULL(Pur_Cost,0) as Pur_Cost,"
                    + "ISNULL(APur_Cost,0) as APur_Cost,ISNULL(Pur_GST,'') as Pur_GST,SUOM,MUOM,ISNULL(UC,1) as UC,ISNULL(UnitType,'MU') as UnitType from APOS_Billing "
                    + "where Bill_No=@Bill_No and Sett_Type='Bill' and POS_Code=@POS_Code and Session=@Session and Firm=@Firm order by len(S_No),S_No", con);
                da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtOINVOICE.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Session", session ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                DataTable lines = new DataTable();
                da.Fill(lines);
                dgvBITEM.DataSource = lines;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Fill opens and closes the connection itself. Close on a connection that is
                // already closed does nothing.
                con.Close();
            }
        }

        /// <summary>
        /// For Modify and Cancel: the saved credit note typed in the number box, its invoice and
        /// customer, its totals and its lines (bound to the grid, as the modify path expects).
        /// </summary>
        private void txtBillNo_Leave(object sender, EventArgs e)
        {
            // A new note has nothing saved to load, and a blank number is ignored.
            if (cmbOperation.Text.Trim().Equals("New") || string.IsNullOrEmpty(txtBillNo.Text.Trim()))
            {
                return;
            }
            try
            {
                // Cancelled notes are not found, so they cannot be reloaded for Modify or Cancel.
                DataTable note = Note("select Cust_Code,OInvoice,OInvDate,OInvAmt,RID,Sett_Mode,SubTotal,Discount,VAT,Taxable_Amt,NonTax_Amt,VT_Value,ST_Value,IGST,Cess,Amount "
                    + "from APOS_CreditPrint where Bill_No=@Bill_No and Bill_Status<>'Cancelled' and POS_Code=@POS_Code and Session=@Session and Firm=@Firm");
                if (note.Rows.Count == 0)
                {
                    tooltip.ToolTipTitle = "WRONG INPUT";
                    tooltip.Show("CREDIT NOTE NO. NOT FOUND", txtBillNo);
                    return;
                }
                DataRow h = note.Rows[0];
                if (h["OInvDate"] != DBNull.Value)
                {
                    dtINVDATE.Value = Convert.ToDateTime(h["OInvDate"]);
                }
                txtOINVOICE.Text = h["OInvoice"].ToString();
                // The invoice's lines are loaded by calling the Leave handler directly. That
                // handler also sets txtINVAMT, so the saved OInvAmt is written after it, at the
                // following lines, and wins.
                txtOINVOICE_Leave(sender, e);
                txtCustomer.Text = h["Cust_Code"].ToString();
                txtINVAMT.Text = h["OInvAmt"].ToString();
                cmbRID.Text = h["RID"].ToString();
                cmbSMode.Text = h["Sett_Mode"].ToString();
                txtSTotal.Text = h["SubTotal"].ToString();
                txtDiscount.Text = h["Discount"].ToString();
                txtVAT.Text = h["VAT"].ToString();
                txtTaxAmt.Text = h["Taxable_Amt"].ToString();
                // The non-taxable amount has no box. It is kept as text for SAVENOTE's NonTax_Amt.
                nontaxamt = h["NonTax_Amt"].ToString();
                txtSGST.Text = h["VT_Value"].ToString();
                txtCGST.Text = h["ST_Value"].ToString();
                txtIGST.Text = h["IGST"].ToString();
                txtCess.Text = h["Cess"].ToString();
                txtNAmount.Text = h["Amount"].ToString();
                // Only the stored columns are selected. Note leaves out Location, so a note saved
                // under any location of this till is found.
                DataTable saved = Note("select " + string.Join(",", StoredColumns) + " from APOS_Credit "
                    + "where Bill_No=@Bill_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm order by len(S_No),S_No");
                DataTable lines = new DataTable();
                // Each CreditColumns name becomes a text column, in the same order, with C7 and
                // the other unnamed columns left empty. That gives every position SAVENOTE reads a
                // column.
                foreach (string c in CreditColumns)
                {
                    lines.Columns.Add(c, typeof(string));
                }
                foreach (DataRow r in saved.Rows)
                {
                    DataRow l = lines.NewRow();
                    foreach (DataColumn c in saved.Columns)
                    {
                        // Decimals show two places, so 12.5 becomes "12.50". Other values use
                        // ToString, and a NULL becomes "".
                        l[c.ColumnName] = r[c] is decimal ? ((decimal)r[c]).ToString("0.00") : r[c].ToString();
                    }
                    // Quantity drops the two-place format: a stored 3.000 shows as "3", and a NULL
                    // shows as "0".
                    l["Quantity"] = r["Quantity"] == DBNull.Value ? "0" : Convert.ToDouble(r["Quantity"]).ToString();
                    lines.Rows.Add(l);
                }
                // This drops any rows already in the grid before the loaded table is bound.
                dgvCREDIT.Rows.Clear();
                dgvCREDIT.DataSource = lines;
                txtTQuantity.Text = saved.AsEnumerable().Sum(r => r["Quantity"] == DBNull.Value ? 0 : Convert.ToDouble(r["Quantity"])).ToString();
                // The next serial follows the loaded lines: 4 lines give 5.
                txtSNo.Text = (lines.Rows.Count + 1).ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>A query on the credit note in the number box, for this till, session and firm.</summary>
        private DataTable Note(string query)
        {
            // A query may use any of the four parameters; all four are always sent.
            da = new SqlDataAdapter(query, con);
            da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
            da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? "");
            da.SelectCommand.Parameters.AddWithValue("@Session", session ?? "");
            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
            DataTable table = new DataTable();
            da.Fill(table);
            return table;
        }

        /// <summary>
        /// Saves a new credit note under the credit series' number: its lines and totals, not yet
        /// adjusted against a bill, and the returned quantities back into stock. It is then printed
        /// when CNPRINT is "Y", or the screen is cleared.
        /// </summary>
        private void NEWBILL()
        {
            try
            {
                // GETCURRSERIES runs before checkBill. When checkBill returns true, the save stops
                // before anything is written.
                GETCURRSERIES();
                if (checkBill())
                {
                    MessageBox.Show("CREDIT NOTE NO. ALREADY EXISTS");
                    return;
                }
                SAVENOTE();
                // The stock actions are keyed on the number box and run after SAVENOTE, so the
                // note's rows exist when they run.
                STOCK("3");
                STOCK("4");
                CAPTUREOPERATIONALLOG("ADD");
                MessageBox.Show("SALE RETURN SAVED SUCCESSFULLY");
                // bprint "Y" prints the note instead of clearing the screen; with any other value
                // the screen is cleared.
                if (bprint == "Y")
                {
                    getPrint();
                }
                else
                {
                    getClear();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 7630", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Execute and STOCK leave con open when a statement throws, so this finally closes
                // it.
                con.Close();
            }
        }

        /// <summary>
        /// Saves the loaded credit note again from the grid: the quantities of its saved lines are
        /// taken out of stock, its lines and totals written again and the new quantities put back.
        /// </summary>
        private void MODIFYBILL()
        {
            try
            {
                // Actions 1 and 2 must run before SAVENOTE rewrites the lines, and 3 and 4 after.
                // There is no GETCURRSERIES or checkBill call here, so the loaded number is kept.
                STOCK("1");
                STOCK("2");
                SAVENOTE();
                STOCK("3");
                STOCK("4");
                CAPTUREOPERATIONALLOG("MODIFY");
                MessageBox.Show("SALE RETURN MODIFIED SUCCESSFULLY");
                // A modified note is never printed here; the screen is always cleared.
                getClear();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 7631", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>The credit note's lines (APOS_Credit) and totals (APOS_CreditPrint), written anew.</summary>
        private void SAVENOTE()
        {
            // The delete and insert use Location, unlike Note's lookup. Deleting first lets one
            // method serve both a new note and a modified one.
            string where = " where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
            Execute("delete from APOS_Credit" + where);
            Execute("delete from APOS_CreditPrint" + where);
            string[] columns = StoredColumns;
            // These five values are stored on every line, but none of them is a grid column.
            string[] extra = { "Prefix", "ORGInvoice", "Cust_Code", "Date", "Bill_Status" };
            // Every stored column and extra value becomes its own @-named parameter. For example,
            // "S_No" is bound as @S_No.
            string insert = "insert into APOS_Credit(" + string.Join(",", columns.Concat(extra)) + ",Bill_No,POS_Code,Location,Session,Firm)values(@"
                + string.Join(",@", columns.Concat(extra)) + ",@Bill_No,@POS_Code,@Location,@Session,@Firm)";
            foreach (DataGridViewRow row in dgvCREDIT.Rows)
            {
                object[] values = new object[] { "@Prefix", serprefix ?? "", "@ORGInvoice", txtOINVOICE.Text.Trim(), "@Cust_Code", txtCustomer.Text.Trim(),
                    "@Date", Convert.ToDateTime(dateBill.Text), "@Bill_Status", "Pending" };
                foreach (string c in columns)
                {
                    // Each cell is found by the position of its name in CreditColumns, so the
                    // grid's columns must stay in that order.
                    string v = Convert.ToString(row.Cells[Array.IndexOf(CreditColumns, c)].Value);
                    // An empty cell is stored as NULL, not as an empty string.
                    values = values.Concat(new object[] { "@" + c, v.Length == 0 ? (object)DBNull.Value : v }).ToArray();
                }
                Execute(insert, values);
            }
            double amount = Convert.ToDouble(txtNAmount.Text.Trim());
            // With no split tender, tender equals the amount. For 500 that gives a balance of 0; a
            // split tender of 600 gives a balance of 100.
            double tender = mstender >= 0 ? mstender : amount;
            // Bill_Status "Pending" and AdjOut 0 save the note as not yet adjusted. Billing_Time
            // is the current 24-hour hour and minute.
            Execute("insert into APOS_CreditPrint(SubTotal,Amount,Discount,VAT,Taxable_Amt,NonTax_Amt,VT_Value,ST_Value,IGST,Cess,Round_Value,Sett_Mode,Sett_BillAmt,"
                + "Tender_Amt,Bal_Amt,Cust_Code,Date,Billing_Time,OInvoice,OInvDate,OInvAmt,RID,DPOS,Bill_Status,AdjOut,Bill_No,POS_Code,Location,Session,Firm)values("
                + "@SubTotal,@Amount,@Discount,@VAT,@Taxable_Amt,@NonTax_Amt,@VT_Value,@ST_Value,@IGST,@Cess,@Round_Value,@Sett_Mode,@Sett_BillAmt,@Tender_Amt,"
                + "@Bal_Amt,@Cust_Code,@Date,@Billing_Time,@OInvoice,@OInvDate,@OInvAmt,@RID,@DPOS,@Bill_Status,@AdjOut,@Bill_No,@POS_Code,@Location,@Session,@Firm)",
                "@SubTotal", Number(txtSTotal), "@Amount", amount, "@Discount", Number(txtDiscount), "@VAT", Number(txtVAT), "@Taxable_Amt", Number(txtTaxAmt),
                "@NonTax_Amt", Convert.ToDouble(string.IsNullOrEmpty(nontaxamt) ? "0" : nontaxamt), "@VT_Value", Number(txtSGST), "@ST_Value", Number(txtCGST),
                "@IGST", Number(txtIGST), "@Cess", Number(txtCess), "@Round_Value", getroundValue, "@Sett_Mode", cmbSMode.Text.Trim(), "@Sett_BillAmt", amount,
                "@Tender_Amt", tender, "@Bal_Amt", tender - amount, "@Cust_Code", txtCustomer.Text.Trim(), "@Date", Convert.ToDateTime(dateBill.Text),
                "@Billing_Time", DateTime.Now.ToString("HH:mm"), "@OInvoice", txtOINVOICE.Text.Trim(), "@OInvDate", dtINVDATE.Value.Date, "@OInvAmt", Number(txtINVAMT),
                "@RID", cmbRID.Text.Trim(), "@DPOS", cmbPOS.Text.Trim(), "@Bill_Status", "Pending", "@AdjOut", 0);
        }

        private static double Number(TextBox box)
        {
            double d;
            // Blank or non-numeric text gives 0, and "12.5" gives 12.5.
            return double.TryParse(box.Text.Trim(), out d) ? d : 0;
        }

        /// <summary>A statement on the credit note in the number box, for this till, location, session and firm.</summary>
        private void Execute(string query, params object[] nameValues)
        {
            cmd = new SqlCommand(query, con);
            cmd.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
            cmd.Parameters.AddWithValue("@POS_Code", getposcode ?? "");
            cmd.Parameters.AddWithValue("@Location", defloc ?? "");
            cmd.Parameters.AddWithValue("@Session", session ?? "");
            cmd.Parameters.AddWithValue("@Firm", firm);
            // nameValues holds name and value pairs. An odd count throws at i + 1.
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                cmd.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1]);
            }
            // The connection is opened only for this statement. If the statement throws, Close is
            // skipped and the caller's finally closes it.
            con.Open();
            cmd.ExecuteNonQuery();
            con.Close();
        }

        /// <summary>
        /// The credit note's stock: actions 1 and 2 take its saved quantities out of the item and MRP
        /// stock (as a cancellation does), 3 and 4 put them back.
        /// </summary>
        private void STOCK(string action)
        {
            // The stored procedure receives the action as text ("1" to "4") along with the note's
            // number from the box. It opens and closes con the way Execute does.
            cmd = new SqlCommand("SP_MANAGEBSRMQOH", con);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@Action", action);
            cmd.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
            cmd.Parameters.AddWithValue("@SameMRP", samemrp);
            cmd.Parameters.AddWithValue("@MachName", mname);
            cmd.Parameters.AddWithValue("@POS_Code", getposcode);
            cmd.Parameters.AddWithValue("@Location", defloc);
            cmd.Parameters.AddWithValue("@Session", session);
            cmd.Parameters.AddWithValue("@Firm", firm);
            con.Open();
            cmd.ExecuteNonQuery();
            con.Close();
        }

        /// <summary>Records the operation on the credit note, with the signed-in user, in the login database.</summary>
        private void CAPTUREOPERATIONALLOG(string operation)
        {
            // The user id is sent only when the MDI parent is Login; otherwise an empty string is
            // logged.
            ItemLine.Log(mcon, "SR-Sale Return", operation, txtBillNo.Text.Trim(), MdiParent is Login ? ((Login)MdiParent).userid : "", mname, firm, session);
        }
    }
}

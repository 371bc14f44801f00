/*
 * Gathers the billing screen's helper steps: the save gate, pole display output, discount lookups,
 * printer choice, number series, loyalty points, and editing or deleting grid rows. Most steps
 * share the form's connection con and its fields, leaving their results in text boxes and fields
 * such as txtDisc, taxcode, printernm or totalpoint instead of returning them. The override path
 * sets the qr fields first, then runs QRGetVAT and QRGetCalculate. QRGetCalculate and ROWSELECTION
 * both load a grid row into the entry boxes and set index. Most methods close con in a finally
 * block, so each call begins with it closed, and most errors end in a message box rather than
 * being rethrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// The members of the billing screen that its files call and none of them holds: the delegates
    /// that hand data to the lists and dialogs it opens, the save button, the pole display, the
    /// series and point helpers, and the override, discount and row-selection steps.
    /// </summary>
    public partial class POSBilling : Form
    {
        /// <summary>
        /// Each delegate type fixes the exact parameter list that a bound method must have.
        /// Reordering or retyping a parameter here breaks every method and call site that uses that
        /// delegate.
        /// </summary>
        public delegate void delPassData1(string str, string pos, string fm, string ssn);
        public delegate void delCustBill(string pcode, TextBox gcode, string ssn, string fm);
        public delegate void delPassMRP(TextBox code, string pcode, string loc, string fm, string ssn, string text);
        public delegate void delPassHold(string pcode, string ssn, string fm);
        public delegate void delPassPOS(string pcode, string ssn, string fm, string loc, string type);
        public delegate void delPassEstimate(string pcode, string ssn, string fm, string loc, string type);
        public delegate void delPassDataSale(string fdate, string pcode, string tdate, string memc, string ssn, string fm, string pdef, string withtcs);
        public delegate void delPASSQTYOVER(int index, decimal passqty, string qty, string taxcode, string mrp, string rate, string disc, string cess, string suom, string muom, decimal uc, string utype, string samemrp, string cqoh, string icode, string pcode, string loc, string ssn, string fm, string type);
        public delegate void delPASSSB(string fm, string ssn);
        public delegate void delPassMS(string bfm, TextBox bno, string tamt, TextBox LCARD, TextBox contactno, Label value, string mst, string cdactive, string qrdisplay, int scrnno, string pcode, string dloc, string ssn, string fm, string cnamt);
        public delegate void delPASSPBSP(string help, string fm, string ssn);
        public delegate void delPASSMUOM(string frm, string muom, string suom, double uc, string serial);
        public delegate void delPASSSERIALNO(string frm, string serial);

        /// <summary>
        /// Saves the bill once the plan allows another one: SP_CHECKDBCONFIG counts the bills of
        /// the session (of the bill's month for a monthly plan) against the limit read at load.
        /// </summary>
        private void btnSaveBill_Click(object sender, EventArgs e)
        {
            // Only SqlException is caught here. A date that Convert.ToDateTime can't read, or a
            // non-SQL failure inside SAVEBILL, reaches the caller, though the finally block still
            // closes con.
            try
            {
                cmd = new SqlCommand("SP_CHECKDBCONFIG", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Action", "Bill");
                cmd.Parameters.AddWithValue("@TN", tn);
                cmd.Parameters.AddWithValue("@PLANTYPE", plantype);
                cmd.Parameters.AddWithValue("@DF", df);
                cmd.Parameters.AddWithValue("@TranDate", Convert.ToDateTime(date));
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Parameters.Add("@TEXTRETURN", SqlDbType.VarChar, 45);
                cmd.Parameters["@TEXTRETURN"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                // The output must be exactly "Allow", with case counting. A NULL output reads as
                // an empty string and is refused like any other answer, and the message quotes the
                // limit tn.
                if (cmd.Parameters["@TEXTRETURN"].Value.ToString().Equals("Allow"))
                {
                    SAVEBILL();
                }
                else
                {
                    MessageBox.Show("You can't create more than " + tn + " Bills...For further please contact to administrator...");
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 5156", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>Clears the pole display on the serial port that PDSELECT names.</summary>
        private void CLEAR()
        {
            // OPENPOLE reuses a port that is already open. The port is closed after the single
            // byte, so every display call opens it again. Any failure, such as a missing or busy
            // port, is swallowed and billing carries on.
            try
            {
                OPENPOLE();
                serialPort1.Write(new byte[] { 0x0C }, 0, 1);
                serialPort1.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>Writes two lines of up to twenty characters to the pole display.</summary>
        private void DISPLAY(string line1, string line2)
        {
            try
            {
                OPENPOLE();
                // Each line becomes exactly twenty characters: null becomes empty, short text is
                // padded with spaces and longer text is cut. For example, "TOTAL" gets fifteen
                // trailing spaces, and a 25-character name loses its last five. All forty
                // characters go out in one write, line1 first.
                string l1 = (line1 ?? "").PadRight(20).Substring(0, 20);
                string l2 = (line2 ?? "").PadRight(20).Substring(0, 20);
                serialPort1.Write(l1 + l2);
                serialPort1.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns at once when the port is already open, because SerialPort refuses a PortName
        /// change while open. Otherwise it takes the port from comport and, when codepage is set,
        /// the encoding from that number. A non-numeric codepage throws, and CLEAR and DISPLAY
        /// swallow the error.
        /// </summary>
        private void OPENPOLE()
        {
            if (serialPort1.IsOpen)
            {
                return;
            }
            serialPort1.PortName = comport;
            if (!string.IsNullOrEmpty(codepage))
            {
                serialPort1.Encoding = System.Text.Encoding.GetEncoding(Convert.ToInt32(codepage));
            }
            serialPort1.Open();
        }

        /// <summary>
        /// Tax rates of the structure that the override dialog passes back for its row.
        /// </summary>
        private void QRGetVAT()
        {
            // Overwrites the shared taxcode before GetVAT runs, so anything reading taxcode
            // afterwards sees the structure passed back for this row, not the one from the last
            // item picked.
            taxcode = qrcurrgst;
            GetVAT();
        }

        /// <summary>
        /// Prices the row at qrcurrindex again with the quantity, rate, discount and cess that the
        /// override dialog passed back, through Calculate's edit path, then totals the bill.
        /// </summary>
        private void QRGetCalculate()
        {
            try
            {
                // qrcurrindex must name an existing row. If it doesn't, the indexer throws, the
                // catch shows Error 3540, and the finally block still resets the entry boxes.
                DataGridViewRow row = dgvBILL.Rows[qrcurrindex];
                index = qrcurrindex;
                // Code, description, MRP, salesperson, units, serial number, supplier and purchase
                // costs come from the grid row, so the repriced line keeps them. Only quantity,
                // rate, discount, cess, conversion unit and unit type come from the dialog's
                // values.
                txtCode.Text = row.Cells["Item_Code"].FormattedValue.ToString();
                txtDescription.Text = row.Cells["Item_Description"].FormattedValue.ToString();
                txtMRP.Text = row.Cells["Item_MRP"].FormattedValue.ToString();
                txtSP.Text = row.Cells["Sale_Person"].FormattedValue.ToString();
                cmbUOM.Text = row.Cells["S_UOM"].FormattedValue.ToString();
                uom = row.Cells["M_UOM"].FormattedValue.ToString();
                passserialno = row.Cells["Serial_No"].FormattedValue.ToString();
                getserialno = passserialno;
                intype = row.Cells["ITYPE"].FormattedValue.ToString();
                lblLPurCost.Text = row.Cells["PurCost_L"].FormattedValue.ToString();
                lblPurCost.Text = row.Cells["PurCost_A"].FormattedValue.ToString();
                lblsuppcode.Text = row.Cells["Supplier_Code"].FormattedValue.ToString();
                lblPurGST.Text = row.Cells["Pur_Tax"].FormattedValue.ToString();
                spcomm = string.IsNullOrEmpty(row.Cells["COMM_Per"].FormattedValue.ToString()) ? 0.0 : Convert.ToDouble(row.Cells["COMM_Per"].FormattedValue);
                // NumericUpDown throws when the value lies outside its Minimum and Maximum, so an
                // out-of-range quantity lands in the catch and the row is not repriced.
                numericUpDown1.Value = Convert.ToDecimal(qrpassqty);
                txtRate.Text = qrcurrrate;
                txtDisc.Text = qrcurrdisc;
                cessper = string.IsNullOrEmpty(qrcurrcper) ? 0.0 : Convert.ToDouble(qrcurrcper);
                // Unlike cess, the conversion unit has no blank guard: an empty qrcurruc throws
                // here, before Calculate runs.
                conversionunit = Convert.ToDouble(qrcurruc);
                lblUNITTYPE.Text = qrcurrunittype;
                // Calculate prices the one line and RECALCULATE then totals the bill, so the bill
                // totals include the repriced line only in this order.
                Calculate();
                RECALCULATE();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 3540", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // These resets run even after a failure, leaving the screen ready for a new line:
                // no row selected, code cleared, discount 0 and quantity 1.
                index = -1;
                txtCode.Text = "";
                txtDisc.Text = "0";
                numericUpDown1.Value = 1;
                txtCode.Focus();
            }
        }

        /// <summary>
        /// Quantity discount of the day's "ItemFixed" scheme: from Off_Billed units the first
        /// discount applies, from Off_BilledS units the second. A customer's own group discount,
        /// while valid, wins over the scheme.
        /// </summary>
        private void GETQUANTDISC(double offquan)
        {
            try
            {
                // Sodexo sales take no discount, so the box is set to 0 before any lookup.
                if (cmbSMode.Text.Trim().Equals("Sodexo"))
                {
                    txtDisc.Text = "0";
                    return;
                }
                da = new SqlDataAdapter("select Discount,Discount_Valid,Valid_To from APOS_Customer_Disc where Customer_Code=@Customer_Code and Group_Code=@Group_Code and Active='Y' and Firm=@Firm", con);
                da.SelectCommand.Parameters.AddWithValue("@Customer_Code", txtCustomer.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@Group_Code", ig ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds);
                // Only the first customer-discount row counts. While the bill date lies within its
                // Discount_Valid to Valid_To range (both ends included), the method returns and
                // leaves txtDisc unchanged, so no quantity tier replaces the customer's own rate.
                if (ds.Tables[0].Rows.Count > 0
                    && Convert.ToDateTime(date) >= Convert.ToDateTime(ds.Tables[0].Rows[0]["Discount_Valid"])
                    && Convert.ToDateTime(date) <= Convert.ToDateTime(ds.Tables[0].Rows[0]["Valid_To"]))
                {
                    return;
                }
                // Quantity tiers belong only to "ItemFixed" schemes. Any other scheme type leaves
                // the discount as it is.
                if (cdisctype != "ItemFixed")
                {
                    return;
                }
                da = new SqlDataAdapter("select Discount_Status,From_Date,To_Date,Days,From_Time,To_Time,Off_Billed,Off_Discount,Off_DiscAmt,Off_BilledS,Off_DiscountS,Off_DiscAmtS from APOS_Discount_Master where Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code and Firm=@Firm", con);
                da.SelectCommand.Parameters.AddWithValue("@Code", txtCode.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode ?? "");
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count == 0)
                {
                    return;
                }
                DataRow r = ds.Tables[0].Rows[0];
                // The current time is cut to hours and minutes and parsed onto today's date, and
                // so are From_Time and To_Time below. The window therefore lies within one day,
                // and From_Time must come before To_Time for any moment to match.
                DateTime now = DateTime.Parse(DateTime.Now.ToString("HH:mm"));
                // Days is split on commas and each part is compared exactly with the English day
                // name, as in "Monday,Friday". A space after a comma stops that day from matching.
                // The From_Date and To_Date bounds are both inclusive.
                if (r["Discount_Status"].ToString() != "Active"
                    || !r["Days"].ToString().Split(',').Contains(DateTime.Today.DayOfWeek.ToString())
                    || Convert.ToDateTime(date) < Convert.ToDateTime(r["From_Date"]) || Convert.ToDateTime(date) > Convert.ToDateTime(r["To_Date"])
                    || now < DateTime.Parse(r["From_Time"].ToString()) || now > DateTime.Parse(r["To_Time"].ToString()))
                {
                    return;
                }
                double first = Convert.ToDouble(r["Off_Billed"]);
                double second = Convert.ToDouble(r["Off_BilledS"]);
                string suffix = null;
                // The higher tier is tested first. With Off_Billed 3 and Off_BilledS 6, a quantity
                // of 7 takes the S columns, 4 takes the plain ones, and 2 takes none, so the box
                // keeps its value. A threshold of 0 switches its tier off.
                if (second > 0.0 && offquan >= second)
                {
                    suffix = "S";
                }
                else if (first > 0.0 && offquan >= first)
                {
                    suffix = "";
                }
                if (suffix == null)
                {
                    return;
                }
                // An amount discount on a line sold in "AU" units is divided by conversionunit:
                // Off_DiscAmt 12 with conversionunit 6 gives "2.00". Other unit types copy the
                // stored amount as it stands, and percentage schemes copy the percentage column.
                if (idisctype == "A - Amount")
                {
                    double amount = Convert.ToDouble(r["Off_DiscAmt" + suffix]);
                    txtDisc.Text = lblUNITTYPE.Text.Equals("AU") ? (amount / conversionunit).ToString("0.00") : r["Off_DiscAmt" + suffix].ToString();
                }
                else
                {
                    txtDisc.Text = r["Off_Discount" + suffix].ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 8120", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// The item's discount when it is picked: the customer's own group discount while it is
        /// valid, otherwise the day's scheme (cdisctype) for the item, its category or its group;
        /// an "ItemFixed" scheme also names the free item and how many are billed per free set.
        /// </summary>
        private void GETDISCOUNT()
        {
            try
            {
                if (cmbSMode.Text.Trim().Equals("Sodexo"))
                {
                    txtDisc.Text = "0";
                    return;
                }
                da = new SqlDataAdapter("select Group_Code,Discount,Discount_Valid,Valid_To,TaxCode,TaxActive from APOS_Customer_Disc where Customer_Code=@Customer_Code and Group_Code=@Group_Code and Active='Y' and Firm=@Firm", con);
                da.SelectCommand.Parameters.AddWithValue("@Customer_Code", txtCustomer.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@Group_Code", ig ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds);
                // When TaxActive is "Y", taxcode is replaced with the customer's structure even if
                // the discount dates have lapsed. custig and both date strings are stored in
                // fields in either case.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow c = ds.Tables[0].Rows[0];
                    custig = c["Group_Code"].ToString();
                    custdiscdate = c["Discount_Valid"].ToString();
                    custdiscto = c["Valid_To"].ToString();
                    if (c["TaxActive"].ToString().Equals("Y"))
                    {
                        taxcode = c["TaxCode"].ToString();
                    }
                    // The dates are parsed back from their ToString text. The range includes both
                    // ends, and a valid row's Discount wins over any scheme.
                    if (Convert.ToDateTime(date) >= DateTime.Parse(custdiscdate) && Convert.ToDateTime(date) <= DateTime.Parse(custdiscto))
                    {
                        txtDisc.Text = c["Discount"].ToString();
                        return;
                    }
                }
                string code;
                // The scheme type chooses the key: the item code for "Item" and "ItemFixed", the
                // category ic, or the group ig. Any other type returns and leaves txtDisc as it
                // was.
                if (cdisctype == "ItemFixed" || cdisctype == "Item")
                {
                    code = txtCode.Text.Trim();
                }
                else if (cdisctype == "Category")
                {
                    code = ic;
                }
                else if (cdisctype == "Group")
                {
                    code = ig;
                }
                else
                {
                    return;
                }
                da = new SqlDataAdapter("select Discount,Discount_Type,DiscRange_From,DiscRange_To,Billed,Free_Qty,Free_Item from APOS_Discount_Master where Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code", con);
                da.SelectCommand.Parameters.AddWithValue("@Code", code ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode ?? "");
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? "");
                ds = new DataSet();
                da.Fill(ds);
                // No scheme row for this key means no discount, so the box is set to 0, unlike the
                // unknown-type return above.
                if (ds.Tables[0].Rows.Count == 0)
                {
                    txtDisc.Text = "0";
                    return;
                }
                DataRow d = ds.Tables[0].Rows[0];
                disctype = d["Discount_Type"].ToString();
                discrangefrm = d["DiscRange_From"].ToString();
                discrangeto = d["DiscRange_To"].ToString();
                txtDisc.Text = d["Discount"].ToString();
                // An "ItemFixed" scheme also records how many units must be billed (billed), how
                // many are free (fqty) and which item is given free. The free item's rate and
                // stock at defloc are then read for it.
                if (cdisctype == "ItemFixed")
                {
                    billed = d["Billed"].ToString();
                    fqty = d["Free_Qty"].ToString();
                    freeitem = d["Free_Item"].ToString();
                    da = new SqlDataAdapter("select Rate from APOS_Item_Master where Item_Code=@Item_Code and Firm=@Firm and POS_Code=@POS_Code", con);
                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? "");
                    ds = new DataSet();
                    da.Fill(ds);
                    // A free item missing from the item master gets the rate "0".
                    frate = ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0]["Rate"].ToString() : "0";
                    da = new SqlDataAdapter("select QOH,Free_Qty,Item_Description from APOS_PurchaseMaster where Item_Code=@Item_Code and Firm=@Firm and Location=@Location", con);
                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc ?? "");
                    ds = new DataSet();
                    da.Fill(ds);
                    // With no stock row for the free item at defloc, iqoh, ifqty and fdescription
                    // keep whatever values they held before this call.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        iqoh = ds.Tables[0].Rows[0]["QOH"].ToString();
                        ifqty = ds.Tables[0].Rows[0]["Free_Qty"].ToString();
                        fdescription = ds.Tables[0].Rows[0]["Item_Description"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 8240", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>The default printer of this machine for the POS's bill type (printernm).</summary>
        private void BillTypeConfigure()
        {
            printernm = PAPERPRINTER(btype, printernm);
        }

        /// <summary>The default printer of this machine for the POS's coupon type.</summary>
        private void CouponTypeConfigure()
        {
            couponprinternm = PAPERPRINTER(coupontype, couponprinternm);
        }

        /// <summary>
        /// Asks SP_BILLPAPERTYPE_MASTER for the paper type and print type of a bill type, then
        /// looks up this machine's default printer for that pair. The caller's current printer name
        /// is returned whenever no new one is found.
        /// </summary>
        private string PAPERPRINTER(string billtype, string current)
        {
            try
            {
                cmdBILLPAPER = new SqlCommand("SP_BILLPAPERTYPE_MASTER", con);
                cmdBILLPAPER.CommandType = CommandType.StoredProcedure;
                cmdBILLPAPER.Parameters.AddWithValue("@BillType", billtype ?? "");
                cmdBILLPAPER.Parameters.Add("@PaperType", SqlDbType.VarChar, 13);
                cmdBILLPAPER.Parameters.Add("@PrintType", SqlDbType.VarChar, 15);
                cmdBILLPAPER.Parameters.Add("@TEXTRETURN", SqlDbType.VarChar, 35);
                cmdBILLPAPER.Parameters["@PaperType"].Direction = ParameterDirection.Output;
                cmdBILLPAPER.Parameters["@PrintType"].Direction = ParameterDirection.Output;
                cmdBILLPAPER.Parameters["@TEXTRETURN"].Direction = ParameterDirection.Output;
                con.Open();
                cmdBILLPAPER.ExecuteNonQuery();
                con.Close();
                // An empty @TEXTRETURN, which a NULL also reads as, means the bill type is known.
                // Any text there skips the lookup.
                if (string.IsNullOrEmpty(cmdBILLPAPER.Parameters["@TEXTRETURN"].Value.ToString()))
                {
                    da = new SqlDataAdapter("Select PrinterName from AUTO_PrinterSetup where PrintType=@PrintType and PaperType=@PaperType and MachineName=@MachineName and IsDefault=@IsDefault and Firm=@Firm", con);
                    da.SelectCommand.Parameters.AddWithValue("@PrintType", cmdBILLPAPER.Parameters["@PrintType"].Value.ToString());
                    da.SelectCommand.Parameters.AddWithValue("@PaperType", cmdBILLPAPER.Parameters["@PaperType"].Value.ToString());
                    da.SelectCommand.Parameters.AddWithValue("@MachineName", mname);
                    da.SelectCommand.Parameters.AddWithValue("@IsDefault", 1);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsBILLPAPER = new DataSet();
                    da.Fill(dsBILLPAPER, "AUTO_PrinterSetup");
                    // Only a printer marked default on this machine (mname) for the exact print
                    // and paper type qualifies. If several rows match, the first one returned
                    // wins.
                    if (dsBILLPAPER.Tables["AUTO_PrinterSetup"].Rows.Count > 0)
                    {
                        return dsBILLPAPER.Tables["AUTO_PrinterSetup"].Rows[0]["PrinterName"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                con.Close();
            }
            // Reached on no match, on a message from the procedure, and after an error. In all
            // three cases the previous printer name survives, so BillTypeConfigure and
            // CouponTypeConfigure keep their old value.
            return current;
        }

        /// <summary>Records who added the bill, from which machine, in the login database.</summary>
        private void CAPTUREOPERATIONALLOG(string operation)
        {
            try
            {
                // Logs through mcon, not con. Only SqlException is caught here, so other failures
                // reach the caller.
                ItemLine.Log(mcon, "PB-POS Billing", operation, txtBillNo.Text.Trim(), operationaluid, mname, firm, session);
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void txtAllDiscount_Leave(object sender, EventArgs e)
        {
            addDISC();
        }

        private void txtDPoint_Leave(object sender, EventArgs e)
        {
            DPOINTLEAVE();
        }

        /// <summary>
        /// Turns the points redeemed in txtDPoint into a points discount on every billed line:
        /// their value (upoint x points x damt of the customer's level) as a share of the bill.
        /// More points than the card holds, or a value not below the bill, redeem none.
        /// </summary>
        private void DPOINTLEAVE()
        {
            try
            {
                // The bill is totalled again before tbillamt is read below.
                BILLCALCULATE();
                double dpoint = string.IsNullOrEmpty(txtDPoint.Text.Trim()) ? 0.0 : Convert.ToDouble(txtDPoint.Text.Trim());
                double cardpoint = string.IsNullOrEmpty(lblCardPoint.Text.Trim()) ? 0.0 : Convert.ToDouble(lblCardPoint.Text.Trim());
                // The points' value is upoint × points × damt: upoint 1, 50 points and damt 0.5
                // give 25. Redeeming more points than lblCardPoint shows, or a blank or zero damt,
                // makes the value 0.
                calpointamt = (dpoint > cardpoint || string.IsNullOrEmpty(damt) || Convert.ToDouble(damt) == 0.0) ? 0.0 : Convert.ToDouble(upoint) * dpoint * Convert.ToDouble(damt);
                if (calpointamt > 0.0 && tbillamt > calpointamt)
                {
                    // The value becomes a percentage of the bill, rounded to dir places. For
                    // example, 25 off a 500 bill leaves 475, which is 95%, so getpntdisc is 5. A
                    // value equal to or above the bill sets 0 and clears the redeemed points
                    // instead.
                    getpntdisc = Convert.ToDouble((100.0 - (tbillamt - calpointamt) / tbillamt * 100.0).ToString("N" + dir));
                }
                else
                {
                    getpntdisc = 0.0;
                    txtDPoint.Text = "0";
                }
                addPNTDISC();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Customer codes come from a series not tied to location, session or firm, while receipt
        /// and voucher numbers pass all three.
        /// </summary>
        private void GETCUSTCURRSERIES()
        {
            txtCustomer.Text = CURRNO("GETCUSTCURRSERIES", "Customer Code", false);
        }

        private void GETRECEIPTCURRSERIES()
        {
            prefno = CURRNO("GETRECEIPTCURRSERIES", "Receipt", true);
        }

        private void GETVOUCHERCURRSERIES()
        {
            voucher1 = CURRNO("GETVOUCHERCURRSERIES", "Voucher", true);
        }

        /// <summary>The next number of a series, from its procedure's @CurrNo.</summary>
        private string CURRNO(string procedure, string description, bool located)
        {
            try
            {
                // On any failure the error is shown and "" is returned, so the caller's field is
                // emptied. A NULL @CurrNo also reads as "".
                cmd = new SqlCommand(procedure, con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Transaction_Description", description);
                if (located)
                {
                    cmd.Parameters.AddWithValue("@Transaction_Location", getposcode);
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                }
                cmd.Parameters.Add("@CurrNo", SqlDbType.VarChar, 30);
                cmd.Parameters["@CurrNo"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                return cmd.Parameters["@CurrNo"].Value.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 5236", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// The customer's open credit (checkscrdt) and takings (tsamt), and the member level those
        /// takings reach (smemtype).
        /// </summary>
        private void MCCHECK()
        {
            try
            {
                // Sums credit and amount over this customer's bills that are still open: not
                // Cancelled, Refund or Finished. Grouping by customer yields at most one row, and
                // with none both values stay "0.00".
                da = new SqlDataAdapter("select SUM(CAST(Cust_Credit as Float)) as TotalCredit,SUM(CAST(AMOUNT as Float)) as TM from APOS_BillPrint where Cust_Code=@Cust_Code and Sett_Type='Bill' and Bill_Status<>'Cancelled' and Bill_Status<>'Refund' and Bill_Status<>'Finished' and Firm=@Firm Group By Cust_Code", con);
                da.SelectCommand.Parameters.AddWithValue("@Cust_Code", txtCustomer.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dscrdt = new DataSet();
                da.Fill(dscrdt, "APOS_BillPrint");
                checkscrdt = dscrdt.Tables["APOS_BillPrint"].Rows.Count > 0 ? dscrdt.Tables["APOS_BillPrint"].Rows[0]["TotalCredit"].ToString() : "0.00";
                tsamt = dscrdt.Tables["APOS_BillPrint"].Rows.Count > 0 ? dscrdt.Tables["APOS_BillPrint"].Rows[0]["TM"].ToString() : "0.00";
                // smemtype starts as the level already shown and keeps it when no band matches.
                smemtype = lblMemType.Text;
                da = new SqlDataAdapter("select Member_Type,CASE WHEN isNULL(Amount,'')='' then '0' else Amount END as Amount,CASE WHEN isNULL(MAmount,'')='' then '0' else MAmount END as MAmount from APOS_CustomerLevel", con);
                dt = new DataTable();
                da.Fill(dt);
                foreach (DataRow r in dt.Rows)
                {
                    // A band holds takings above Amount and up to MAmount, with the upper end
                    // included. With bands 0–5000 and 5000–20000, takings of 5000 fall in the
                    // first and 7200 in the second. When several bands match, the last one read
                    // wins.
                    if (Convert.ToDouble(r["Amount"].ToString()) < Convert.ToDouble(tsamt) && Convert.ToDouble(r["MAmount"].ToString()) >= Convert.ToDouble(tsamt))
                    {
                        smemtype = r["Member_Type"].ToString();
                    }
                }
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
        /// The card's points after this bill: those it holds, less the points redeemed
        /// (txtDPoint), plus those earned (txtPoint: a percentage of the bill, or a fixed number).
        /// </summary>
        private void POINTCALCULATE()
        {
            try
            {
                cmd = new SqlCommand("GETCUSTPOINT", con);
                cmd.CommandType = CommandType.StoredProcedure;
                // Current points are looked up by the card number in txtCard, not by the customer
                // code, and a NULL result counts as 0.
                cmd.Parameters.AddWithValue("@Cust_Identifier", txtCard.Text.Trim());
                cmd.Parameters.AddWithValue("@Cust_Status", "Active");
                cmd.Parameters.Add("@CurrPoint", SqlDbType.VarChar, 30);
                cmd.Parameters["@CurrPoint"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                currpoint = string.IsNullOrEmpty(cmd.Parameters["@CurrPoint"].Value.ToString()) ? 0.0 : Convert.ToDouble(cmd.Parameters["@CurrPoint"].Value.ToString());
                pdiscount = string.IsNullOrEmpty(txtDPoint.Text.Trim()) ? "0" : txtDPoint.Text.Trim();
                lesspoint = Convert.ToDouble(pdiscount).ToString("0.00");
                point = string.IsNullOrEmpty(txtPoint.Text.Trim()) ? "0.00" : txtPoint.Text.Trim();
                calpoint = EARNEDPOINT();
                // The new balance is held points plus earned points minus redeemed points: 120 +
                // 15 − 50 gives "85.00".
                totalpoint = (currpoint + calpoint - Convert.ToDouble(lesspoint)).ToString("0.00");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "ERROR - 3520", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// When the percentage option is off, the points box holds a fixed number of points earned
        /// per bill.
        /// </summary>
        private double EARNEDPOINT()
        {
            if (!rbtnpercent.Checked)
            {
                return Convert.ToDouble(point);
            }
            // With pntg "A", the basis is gross plus advance; otherwise it is the taxable amount.
            // For example, 900 + 100 at 2 percent earns 20. A blank amount box throws, and the
            // calling method's catch reports it.
            double basis = pntg == "A" ? Convert.ToDouble(txtGAMT.Text.Trim()) + Convert.ToDouble(txtAdvAmt.Text.Trim()) : Convert.ToDouble(txtTaxAmt.Text.Trim());
            return basis * Convert.ToDouble(point) / 100.0;
        }

        /// <summary>The referring customer (PassRefPointDetail) earns this bill's points.</summary>
        private void REFPOINTCALCULATE()
        {
            try
            {
                // A bill without a referring customer changes no one else's points.
                if (string.IsNullOrEmpty(refpccode))
                {
                    return;
                }
                cmd = new SqlCommand("GETCUSTCODEPOINT", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Cust_Code", refpccode);
                cmd.Parameters.Add("@CurrPoint", SqlDbType.VarChar, 30);
                cmd.Parameters["@CurrPoint"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                refcurrpoint = string.IsNullOrEmpty(cmd.Parameters["@CurrPoint"].Value.ToString()) ? 0.0 : Convert.ToDouble(cmd.Parameters["@CurrPoint"].Value.ToString());
                point = string.IsNullOrEmpty(txtPoint.Text.Trim()) ? "0.00" : txtPoint.Text.Trim();
                refcalpoint = EARNEDPOINT();
                // The referrer gains this bill's points but redeems none: 40 held plus 6 earned is
                // written as "46.00", with 40 passed as @PreviousPoint.
                reftotalpoint = (refcurrpoint + refcalpoint).ToString("0.00");
                cmd = new SqlCommand("CUSTOMERRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Action", "PBREFCUSTUPDATE");
                cmd.Parameters.AddWithValue("@Cust_Code", refpccode);
                cmd.Parameters.AddWithValue("@Point", reftotalpoint);
                cmd.Parameters.AddWithValue("@PreviousPoint", refcurrpoint);
                con.Open();
                // con is still open after this call, and the finally block closes it.
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "ERROR - 3620", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// F3 on a line: Yes loads it into the entry boxes for editing (index), No deletes it
        /// (free lines excepted), numbers the lines again and totals the bill.
        /// </summary>
        private void ROWSELECTION()
        {
            try
            {
                // Cancel leaves the grid, the entry boxes and index as they are.
                DialogResult answer = MessageBox.Show("What you want to do ?", "Modify/Delete Record", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (answer == DialogResult.Yes)
                {
                    // index is left pointing at this row on return, and the row stays in the grid.
                    // Unlike the No branch and QRGetCalculate, nothing here resets index to -1.
                    index = dgvBILL.CurrentCell.RowIndex;
                    DataGridViewRow row = dgvBILL.Rows[index];
                    txtCode.Text = row.Cells["Item_Code"].FormattedValue.ToString();
                    passserialno = row.Cells["Serial_No"].FormattedValue.ToString();
                    txtMRP.Text = row.Cells["Item_MRP"].FormattedValue.ToString();
                    numericUpDown1.Value = Convert.ToDecimal(row.Cells["Item_Qty"].FormattedValue.ToString());
                    txtRate.Text = row.Cells["Item_Rate"].FormattedValue.ToString();
                    // The discount box shows the amount column for "A - Amount" discounts and the
                    // percentage column otherwise, matching how txtDisc is read elsewhere in this
                    // file.
                    txtDisc.Text = idisctype == "A - Amount" ? row.Cells["Discount"].FormattedValue.ToString() : row.Cells["Discount_Percentage"].FormattedValue.ToString();
                    txtSP.Text = row.Cells["Sale_Person"].FormattedValue.ToString();
                    cmbUOM.Text = row.Cells["S_UOM"].FormattedValue.ToString();
                    numericUpDown1.Focus();
                }
                else if (answer == DialogResult.No)
                {
                    index = dgvBILL.CurrentCell.RowIndex;
                    // Only lines marked "Billed" can be deleted, so free lines added by a scheme
                    // stay.
                    if (dgvBILL.Rows[index].Cells["Item_Type"].FormattedValue.ToString().Equals("Billed"))
                    {
                        dgvBILL.Rows.RemoveAt(index);
                        for (int i = 0; i < dgvBILL.Rows.Count; i++)
                        {
                            dgvBILL.Rows[i].Cells["S_No"].Value = (i + 1).ToString();
                        }
                        txtSNo.Text = (dgvBILL.Rows.Count + 1).ToString();
                        RECALCULATE();
                    }
                    else
                    {
                        MessageBox.Show("You can't delete free Item");
                    }
                    // index goes back to -1 whether or not a row was removed.
                    index = -1;
                    txtCode.Focus();
                }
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
        /// An empty GSTIN passes; otherwise a state code (01-38), then a PAN-shaped part and three
        /// more characters, or the thirteen-character form of non-resident numbers.
        /// </summary>
        public bool ValidateGSTIN(string gst)
        {
            // Blank or whitespace-only input counts as valid, so the GSTIN field may be left
            // empty.
            if (string.IsNullOrWhiteSpace(gst)) return true;
            // State code 01 to 38, five letters, four digits, a letter, a character from 1–9 or
            // A–Z, then two more characters, 15 in all and case ignored. For example,
            // "27aaaaa0000a1z5" passes, while a number starting "00" or "39" fails.
            if (Regex.IsMatch(gst, @"^(0[1-9]|1[0-9]|2[0-9]|3[0-8])[A-Z]{5}[0-9]{4}[A-Z][1-9A-Z][A-Z0-9]{2}$", RegexOptions.IgnoreCase)) return true;
            // The second form accepts any thirteen letters or digits after a valid state code.
            return Regex.IsMatch(gst, @"^(0[1-9]|1[0-9]|2[0-9]|3[0-8])[A-Z0-9]{13}$", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// True when the bill number is already saved: in the whole session with a series shared
        /// by all POS (sbs "Y"), otherwise for this POS.
        /// </summary>
        public bool checkBill()
        {
            try
            {
                // With sbs "Y", the POS filter is dropped and a number counts as used if any POS
                // saved it this session. The extra @POS_Code parameter is then simply unused by
                // the query.
                string query = "select Bill_No from APOS_BillPrint where Bill_No=@Bill_No and Session=@Session and Firm=@Firm" + (sbs == "Y" ? "" : " and POS_Code=@POS_Code");
                cmd = new SqlCommand(query, con);
                cmd.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                cmd.Parameters.AddWithValue("@POS_Code", getposcode ?? "");
                cmd.Parameters.AddWithValue("@Session", session ?? "");
                cmd.Parameters.AddWithValue("@Firm", firm);
                con.Open();
                // ExecuteScalar returns null when no row matches. Any exception returns false, so
                // a failed check reads the same as an unsaved number.
                return cmd.ExecuteScalar() != null;
            }
            catch
            {
                return false;
            }
            finally
            {
                con.Close();
            }
        }
    }
}

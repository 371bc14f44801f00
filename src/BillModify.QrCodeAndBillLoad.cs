/*
 * Loads saved bills back into the modify screen and writes a payment QR image for the bill being
 * edited. Changing the POS selection resolves the working POS code, location and settlement mode
 * from the database. It then fills the bill-number list with open bills for the chosen date and
 * session. Choosing a bill number loads its item lines into dgvBILL and its header values into the
 * form, then recomputes the totals. GENERATEQRCODE reads the shared getposcode, session, txtBillNo
 * and txtNAmount state those handlers set, so it belongs after a bill has been loaded and
 * totalled.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Linq;
using System.Media;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.IO;
using POS.Class;
using System.Drawing;
using System.Windows.Forms;
using ZXing;
using ZXing.Common;

namespace POS
{
    public partial class BillModify : Form
    {
        /// <summary>
        /// Writes a 250×250 QR code holding a UPI pay link for the current net amount to an image
        /// file. defqr chooses between an account-and-IFSC payee and a UPI-id payee. The path is
        /// path when qronnetworkpath is "N" and networkpath otherwise, followed by the POS code,
        /// the bill number passed through REPLACEPATTERN.GetReplaceValue, and the session. For
        /// example, folder F, POS1 and session S give F + "POS1-" + bill + "-SPQR.jpg". No
        /// separator is added after the folder, so it must end with one.
        /// </summary>
        private void GENERATEQRCODE()
        {
            // Any failure, such as a missing folder or a file held open elsewhere, is shown in a
            // plain message box and swallowed. Callers carry on without knowing whether the image
            // was written.
            try
            {
                // Only the exact text "ACCOUNT QR" selects the bank-account payee; every other
                // defqr value falls through to the UPI-id branch.
                if (defqr.Equals("ACCOUNT QR"))
                {
                    // With no account number nothing is written, and any earlier image for this
                    // bill stays on disk.
                    if (!string.IsNullOrEmpty(accountno))
                    {
                        // optionqrcode is a shared field, so each call replaces the options
                        // object. UTF-8 with ECI disabled keeps the character-set marker out of
                        // the symbol.
                        optionqrcode = new ZXing.QrCode.QrCodeEncodingOptions
                        {
                            DisableECI = true,
                            CharacterSet = "UTF-8",
                            Width = 250,
                            Height = 250
                        };
                        BarcodeWriter QR1 = new BarcodeWriter
                        {
                            Format = ZXing.BarcodeFormat.QR_CODE,
                            Options = optionqrcode
                        };
                        BarcodeWriter QRCodes = new BarcodeWriter();
                        QRCodes.Options = optionqrcode;
                        QRCodes.Format = ZXing.BarcodeFormat.QR_CODE;
                        // The payee address is the account number + "@" + IFSC code +
                        // ".ifsc.npci". The amount is whatever txtNAmount holds at this moment,
                        // trimmed, and the currency is fixed to INR. The payee name and note come
                        // from accountname and tranremark.
                        var pqrr = QRCodes.Write("upi://pay?pa=" + accountno + "@" + ifsccode + ".ifsc.npci&pn=" + accountname + "&am=" + txtNAmount.Text.Trim() + "&tn=" + tranremark + "&cu=INR&mode=02");
                        // The writer's output is copied into a new Bitmap, which is disposed once
                        // it has been saved.
                        var pqrcd = new Bitmap(pqrr);
                        // An existing image with the same name is deleted first so the new code
                        // replaces it. The path expression is rebuilt identically in each place
                        // and all copies must stay in step.
                        if (File.Exists((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg"))
                        {
                            File.Delete((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg");
                        }
                        pqrcd.Save((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg");
                        pqrcd.Dispose();
                    }
                }
                else
                {
                    // With an empty accountupi nothing is written, and a previous image for this
                    // bill is left as it is.
                    if (!string.IsNullOrEmpty(accountupi))
                    {
                        optionqrcode = new ZXing.QrCode.QrCodeEncodingOptions
                        {
                            DisableECI = true,
                            CharacterSet = "UTF-8",
                            Width = 250,
                            Height = 250
                        };
                        BarcodeWriter QR1 = new BarcodeWriter
                        {
                            Format = ZXing.BarcodeFormat.QR_CODE,
                            Options = optionqrcode
                        };
                        // qrcodetext is a field, so after this branch it holds the last UPI link
                        // encoded; the account branch does not update it.
                        qrcodetext = "";
                        qrcodetext = "upi://pay?pa=" + accountupi + "&pn=" + accountname + "&am=" + txtNAmount.Text.Trim() + "&tn=" + tranremark + "&cu=INR&mode=02";
                        // orgid and then sign are appended only when they are configured, after
                        // the mode parameter.
                        if (!string.IsNullOrEmpty(upiorgid))
                        {
                            qrcodetext = qrcodetext + "&orgid=" + upiorgid + "";
                        }
                        if (!string.IsNullOrEmpty(upiencodedsign))
                        {
                            qrcodetext = qrcodetext + "&sign=" + upiencodedsign + "";
                        }
                        BarcodeWriter QRCodes = new BarcodeWriter();
                        QRCodes.Options = optionqrcode;
                        QRCodes.Format = ZXing.BarcodeFormat.QR_CODE;
                        var uQR = QRCodes.Write(qrcodetext);
                        var pqrr = new Bitmap(uQR);
                        // Same replace-then-save sequence as the account branch, using the same
                        // file name.
                        if (File.Exists((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg"))
                        {
                            File.Delete((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg");
                        }
                        pqrr.Save((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg");
                        pqrr.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Runs on every text change of cmbPOS and rebuilds the POS context the rest of the form
        /// depends on: date, getposcode, assignloc, defloc, cmbSMode and the list of open bills. It
        /// then clears the bill fields. It reuses the shared da, ds and con fields, so each query
        /// replaces the previous adapter and data set.
        /// </summary>
        private void cmbPOS_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The date is the first digits/digits/digits run in the parent window's caption;
                // if the caption has none, Match.Value is empty and date becomes an empty string.
                // MdiParent must be set, since the caption is read from it.
                string cmdate = MdiParent.Text;
                Regex numRegex = new Regex(@"(\d+)[/](\d+)[/](\d+)");
                Match cmmatch = numRegex.Match(cmdate);
                date = cmmatch.Value;
                // When spd is the text "True", the machine's own POS name is written into cmbPOS.
                // getposcode then prefers the firm's default POS (PDEFAULT='Y') over the box text,
                // so the two can differ. Writing cmbPOS.Text here raises this handler again when
                // the value actually changes.
                if (spd == "True")
                {
                    string sqldmname = "select POSNAME from AUTO_CDPOS where MACHINENAME=@MACHINENAME and Firm=@Firm";
                    da = new SqlDataAdapter(sqldmname, con);
                    da.SelectCommand.Parameters.AddWithValue("@MACHINENAME", mname);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    // If the machine name has no row, cmbPOS keeps whatever text it already had.
                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        cmbPOS.Text = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }
                    string sqldposcmb = "select POSNAME from AUTO_CDPOS where PDEFAULT='Y' and Firm=@Firm";
                    da = new SqlDataAdapter(sqldposcmb, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        getposcode = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }
                    else
                    {
                        getposcode = cmbPOS.Text.Trim();
                    }
                }
                else
                {
                    getposcode = cmbPOS.Text.Trim();
                }
                // assignloc is the firm's default location and the fallback for defloc; when no
                // default row exists it keeps its value from the previous run.
                string sqldfloc = "select Location from APOS_DefaultLocation where Default_Set='True' and Firm=@Firm";
                da = new SqlDataAdapter(sqldfloc, con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_DefaultLocation");
                if (ds.Tables["APOS_DefaultLocation"].Rows.Count > 0)
                {
                    assignloc = ds.Tables["APOS_DefaultLocation"].Rows[0]["Location"].ToString();
                }
                // Both branches run the same location lookup. With dlcpos "True" it is keyed on
                // getposcode, otherwise on the raw cmbPOS text; this matters only when spd has
                // made those differ.
                if (dlcpos == "True")
                {
                    string sqlassloc = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                    da = new SqlDataAdapter(sqlassloc, con);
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
                    string sqlassloc = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                    da = new SqlDataAdapter(sqlassloc, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", cmbPOS.Text.Trim());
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
                // The default settlement mode is keyed on getposcode; with no APOS_SaleInfo row,
                // cmbSMode keeps its current text.
                string sqlsetmode = "select Default_SettlementMode from APOS_SaleInfo where POS_Code=@POS_Code and Firm=@Firm";
                da = new SqlDataAdapter(sqlsetmode, con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_SaleInfo");
                if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                {
                    cmbSMode.Text = ds.Tables["APOS_SaleInfo"].Rows[0]["Default_SettlementMode"].ToString();
                }
                // Lists only bills still open for editing: settlement type Bill with matching
                // date, location, session and firm, excluding Cancelled, Refund and Finished.
                // Sorting by length then text orders numbers naturally when they share a prefix,
                // so B10, B2, B9 come back as B2, B9, B10.
                string sqllo = "select Bill_No from APOS_BillPrint where POS_Code=@POS_Code and Sett_Type='Bill' and Date=@Date and Location=@Location and Session=@Session and Firm=@Firm and Bill_Status<>'Cancelled' and Bill_Status<>'Refund' and Bill_Status<>'Finished' order by len(Bill_No),Bill_No";
                da = new SqlDataAdapter(sqllo, con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                // dateBill.Text is parsed with the current culture. Unparsable text throws
                // FormatException, which lands in the general catch as ERROR - 6770.
                da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(dateBill.Text));
                da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_BillPrint");
                if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                {
                    // SelectedIndex -1 clears the selection that binding makes, so no bill remains
                    // chosen until the user picks one.
                    cmbBillNo.DataSource = ds.Tables["APOS_BillPrint"];
                    cmbBillNo.DisplayMember = "Bill_No";
                    cmbBillNo.SelectedIndex = -1;
                }
                else
                {
                    // With no open bills the list is unbound and shows nothing.
                    cmbBillNo.DataSource = null;
                }
                // Clears the totals, bill number, customer fields and the two group grids so
                // values from the previous POS context are not left showing. The item grid dgvBILL
                // is not cleared here.
                dgvITEMGROUPDISC.DataSource = null;
                dgvITEMTAXGROUP.DataSource = null;
                txtBillNo.Text = "";
                txtSTotal.Text = "";
                txtDiscount.Text = "";
                txtNAmount.Text = "";
                txtVAT.Text = "";
                txtCess.Text = "";
                cmbBillNo.Text = "";
                txtTaxAmt.Text = "";
                txtCCode.Text = "";
                txtCName.Text = "";
            }
            catch (System.Data.SqlClient.SqlException sqlex)
            {
                MessageBox.Show(sqlex.Message, "ERROR - 6766", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR - 6770", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // con is closed on every exit path, success or error, so the next handler finds it
                // closed.
                con.Close();
            }
        }
        /// <summary>
        /// Loads the bill named in cmbBillNo into the form. It first resets every entry field, flag
        /// and running value, then reads the bill's item lines. Only when at least one line exists
        /// does it read the comments and header, select the last line and recompute totals. An
        /// unknown or empty bill number therefore leaves the form in its reset state.
        /// </summary>
        private void cmbBillNo_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The reset covers values a save would otherwise carry over from the previous
                // bill, including point fields, consignee settings and the rounding and total
                // accumulators. rbtnA is re-selected as the starting state.
                txtSNo.Text = "";
                txtCode.Text = "";
                txtDescription.Text = "";
                txtRate.Text = "";
                numericUpDown3.Value = 1m;
                txtDisc.Text = "0";
                txtCCode.Text = "";
                txtConsCustCode.Text = "";
                chkActConsignee.Checked = false;
                txtNAmt.Text = "";
                txtSTotal.Text = "";
                txtBillNo.Text = "";
                txtTaxAmt.Text = "";
                txtDiscount.Text = "";
                txtCess.Text = "";
                txtNAmount.Text = "";
                txtVAT.Text = "";
                txtDiscPer.Text = "";
                txtDiscAmt.Text = "";
                txtPF.Text = "";
                txtFreight.Text = "";
                txtInsurance.Text = "";
                cmbReason.Text = "";
                txtDPoint.Text = "";
                txtGAMT.Text = "";
                txtCNNO.Text = "";
                txtSGST.Text = "";
                txtCGST.Text = "";
                txtIGST.Text = "";
                txtCNAMT.Text = "0.00";
                txtCOUCODE.Text = "";
                txtCOUAMT.Text = "0.00";
                txtAdvAmt.Text = "0.00";
                txtBalAmount.Text = "0.00";
                txtRemark.Text = "";
                PRODUCTPIC.Image = null;
                chkRCM.Checked = false;
                chkCalPoint.Checked = false;
                chkRefPoint.Checked = false;
                nonTaxAmt = "0.00";
                totalpoint = "0.00";
                orefpccode = "";
                nrefpccode = "";
                refpccode = "";
                refpmemcard = "";
                orefppoint = "0";
                getroundvalue = 0;
                totamt = 0;
                rbtnA.Checked = true;
                // DataSource is removed before Rows.Clear because a data-bound grid does not allow
                // its rows to be cleared directly.
                dgvBILL.DataSource = null;
                dgvBILL.Rows.Clear();
                dgvProductList.DataSource = null;
                dgvProductList.Visible = false;
                dgvILEmployeeList.DataSource = null;
                dgvILEmployeeList.Visible = false;
                dgvEmployeeList.DataSource = null;
                dgvEmployeeList.Visible = false;
                // Item lines are matched on POS code, bill number, date, location, session and
                // firm, excluding cancelled lines. They are ordered by S_No length then text, so
                // 1, 2, 10 come back in numeric order.
                string sqlfsd = "select S_No,Item_Code,Item_Description,Rate,Quantity,SubTotal,SerialNo,Discount_Percentage,VAT_Percentage,Discount,VAT,Item_Rate,Taxable_Amt,NonTax_Amt,NetAmount,Tax_Code,Type,FreeWith,VT,VT_Value,ST,ST_Value,MRP,ITYPE,CessPer,CessAmt,TRDDISCPER,TRDDISCAMT,PDISCPER,PDISCAMT,COUDISCPER,COUDISCAMT,SalePerson,SPCommPer,SPCommAmt,Pur_Cost,APur_Cost,IBSuppCode,Pur_GST,SUOM,MUOM,UC,UnitType from APOS_Billing where POS_Code=@POS_Code and Bill_No=@Bill_No and Date=@Date and Location=@Location and Session=@Session and Firm=@Firm and Sett_Type='Bill' and Bill_Status<>'Cancelled' order by len(S_No),S_No";
                da = new SqlDataAdapter(sqlfsd, con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(dateBill.Text));
                da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dt = new DataTable();
                da.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    // Columns are designer-defined and mapped by hand, so AutoGenerateColumns is
                    // off and every mapping is set before DataSource. Several grid names differ
                    // from the query's: Sub_Rate reads Rate, CGST_Per reads VT and SGST_Per reads
                    // ST. A renamed grid column makes Columns[...] return null and throws here.
                    dgvBILL.AutoGenerateColumns = false;
                    dgvBILL.Columns["S_No"].DataPropertyName = "S_No";
                    dgvBILL.Columns["Item_Code"].DataPropertyName = "Item_Code";
                    dgvBILL.Columns["Item_Description"].DataPropertyName = "Item_Description";
                    dgvBILL.Columns["Sub_Rate"].DataPropertyName = "Rate";
                    dgvBILL.Columns["Item_Qty"].DataPropertyName = "Quantity";
                    dgvBILL.Columns["Sub_Total"].DataPropertyName = "SubTotal";
                    dgvBILL.Columns["Net_Amount"].DataPropertyName = "NetAmount";
                    dgvBILL.Columns["Serial_No"].DataPropertyName = "SerialNo";
                    dgvBILL.Columns["Discount_Percentage"].DataPropertyName = "Discount_Percentage";
                    dgvBILL.Columns["Tax_Percentage"].DataPropertyName = "VAT_Percentage";
                    dgvBILL.Columns["Discount_Value"].DataPropertyName = "Discount";
                    dgvBILL.Columns["Tax_Value"].DataPropertyName = "VAT";
                    dgvBILL.Columns["Taxable_Amt"].DataPropertyName = "Taxable_Amt";
                    dgvBILL.Columns["Tax_Code"].DataPropertyName = "Tax_Code";
                    dgvBILL.Columns["Item_Type"].DataPropertyName = "Type";
                    dgvBILL.Columns["Free_With"].DataPropertyName = "FreeWith";
                    dgvBILL.Columns["NonTax_Amt"].DataPropertyName = "NonTax_Amt";
                    dgvBILL.Columns["Item_Rate"].DataPropertyName = "Item_Rate";
                    dgvBILL.Columns["SGST_Per"].DataPropertyName = "ST";
                    dgvBILL.Columns["SGST_Value"].DataPropertyName = "ST_Value";
                    dgvBILL.Columns["CGST_Per"].DataPropertyName = "VT";
                    dgvBILL.Columns["CGST_Value"].DataPropertyName = "VT_Value";
                    dgvBILL.Columns["Item_MRP"].DataPropertyName = "MRP";
                    dgvBILL.Columns["ITYPE"].DataPropertyName = "ITYPE";
                    dgvBILL.Columns["CESS_Per"].DataPropertyName = "CessPer";
                    dgvBILL.Columns["CESS_Value"].DataPropertyName = "CessAmt";
                    dgvBILL.Columns["TRDDISC_Per"].DataPropertyName = "TRDDISCPER";
                    dgvBILL.Columns["TRDDISC_Value"].DataPropertyName = "TRDDISCAMT";
                    dgvBILL.Columns["PDISC_Per"].DataPropertyName = "PDISCPER";
                    dgvBILL.Columns["PDISC_Value"].DataPropertyName = "PDISCAMT";
                    dgvBILL.Columns["COUDISC_Per"].DataPropertyName = "COUDISCPER";
                    dgvBILL.Columns["COUDISC_Value"].DataPropertyName = "COUDISCAMT";
                    dgvBILL.Columns["Sale_Person"].DataPropertyName = "SalePerson";
                    dgvBILL.Columns["COMM_Per"].DataPropertyName = "SPCommPer";
                    dgvBILL.Columns["COMM_Value"].DataPropertyName = "SPCommAmt";
                    dgvBILL.Columns["PurCost_L"].DataPropertyName = "Pur_Cost";
                    dgvBILL.Columns["PurCost_A"].DataPropertyName = "APur_Cost";
                    dgvBILL.Columns["Supplier_Code"].DataPropertyName = "IBSuppCode";
                    dgvBILL.Columns["Pur_Tax"].DataPropertyName = "Pur_GST";
                    dgvBILL.Columns["S_UOM"].DataPropertyName = "SUOM";
                    dgvBILL.Columns["M_UOM"].DataPropertyName = "MUOM";
                    dgvBILL.Columns["U_C"].DataPropertyName = "UC";
                    dgvBILL.Columns["UNIT_TYPE"].DataPropertyName = "UnitType";
                    dgvBILL.DataSource = dt;
                    // Comments are matched on bill number, POS code, location, session and firm,
                    // without the date used for the item lines. The first row fills cmbReason.
                    string sqlCusbill = "select Comments from APOS_CustBill where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(sqlCusbill, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsCUSTBILL = new DataSet();
                    da.Fill(dsCUSTBILL, "APOS_CustBill");
                    if (dsCUSTBILL.Tables["APOS_CustBill"].Rows.Count > 0)
                    {
                        cmbReason.Text = dsCUSTBILL.Tables["APOS_CustBill"].Rows[0]["Comments"].ToString();
                    }
                    // The header is read with the same keys as the comments, and only its first
                    // row is used; if none exists, the fields keep their reset values.
                    string sqldgvBPD = "select Bill_No,OADType,Special_Discount,Special_DiscAmt,PF,Freight,Insurance,Sett_Mode,Mul_SettMode,Loyality_Card,Point_Discount,PointAmt_Discount,Point,Point_Type,Sale_Person,CNBNo,CouCode,CouAmt,DPOS,Remark,RCM,Cust_Code,ConsCustCode,ConsActive,BTCode,BTName,BCategory,BProgramme,BMemJoinDate,BMemValidity,BRemark,Cheque_No,CBank_Name,Transaction_No,TBank_Name,PaymentDue,PaymentDueDate,CalPointAct,RefPointAct,RefPoint,RefCust_Code,CBillType,BInvoiceType,Advance_Amt,Balance_Amt,OrderType from APOS_BillPrint where POS_Code=@POS_Code and Bill_No=@Bill_No and Location=@Location and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(sqldgvBPD, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsBPD = new DataSet();
                    da.Fill(dsBPD, "APOS_BillPrint");
                    if (dsBPD.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        dpos = dsBPD.Tables["APOS_BillPrint"].Rows[0]["DPOS"].ToString();
                        // rbtnP is selected first and rbtnA only when OADType is exactly "A", so
                        // any other stored value, including empty, ends with rbtnP chosen.
                        rbtnP.Checked = true;
                        if (dsBPD.Tables["APOS_BillPrint"].Rows[0]["OADType"].ToString().Equals("A"))
                        {
                            rbtnA.Checked = true;
                        }
                        txtDiscPer.Text = dsBPD.Tables["APOS_BillPrint"].Rows[0]["Special_Discount"].ToString();
                        txtDiscAmt.Text = dsBPD.Tables["APOS_BillPrint"].Rows[0]["Special_DiscAmt"].ToString();
                        txtFreight.Text = dsBPD.Tables["APOS_BillPrint"].Rows[0]["Freight"].ToString();
                        txtPF.Text = dsBPD.Tables["APOS_BillPrint"].Rows[0]["PF"].ToString();
                        txtInsurance.Text = dsBPD.Tables["APOS_BillPrint"].Rows[0]["Insurance"].ToString();
                        cmbSMode.Text = dsBPD.Tables["APOS_BillPrint"].Rows[0]["Sett_Mode"].ToString();
                        lblLoyaltyPayment.Text = dsBPD.Tables["APOS_BillPrint"].Rows[0]["Loyality_Card"].ToString();
                        lblPointDisc.Text = dsBPD.Tables["APOS_BillPrint"].Rows[0]["Point_Discount"].ToString();
                        // caloldpointdisc and caloldpoint hold the stored point values apart from
                        // the labels and txtDPoint, which later code and the user may change.
                        caloldpointdisc = dsBPD.Tables["APOS_BillPrint"].Rows[0]["Point_Discount"].ToString();
                        txtDPoint.Text = dsBPD.Tables["APOS_BillPrint"].Rows[0]["Point_Discount"].ToString();
                        lblPointDiscAmt.Text = dsBPD.Tables["APOS_BillPrint"].Rows[0]["PointAmt_Discount"].ToString();
                        lblPoint.Text = dsBPD.Tables["APOS_BillPrint"].Rows[0]["Point"].ToString();
                        caloldpoint = dsBPD.Tables["APOS_BillPrint"].Rows[0]["Point"].ToString();
                        lblPointType.Text = dsBPD.Tables["APOS_BillPrint"].Rows[0]["Point_Type"].ToString();
                        txtSalePerson.Text = dsBPD.Tables["APOS_BillPrint"].Rows[0]["Sale_Person"].ToString();
                        txtCOUCODE.Text = dsBPD.Tables["APOS_BillPrint"].Rows[0]["CouCode"].ToString();
                        txtCOUAMT.Text = dsBPD.Tables["APOS_BillPrint"].Rows[0]["CouAmt"].ToString();
                        txtCNNO.Text = dsBPD.Tables["APOS_BillPrint"].Rows[0]["CNBNo"].ToString();
                        txtRemark.Text = dsBPD.Tables["APOS_BillPrint"].Rows[0]["Remark"].ToString();
                        btcode = dsBPD.Tables["APOS_BillPrint"].Rows[0]["BTCode"].ToString();
                        btname = dsBPD.Tables["APOS_BillPrint"].Rows[0]["BTName"].ToString();
                        bcategory = dsBPD.Tables["APOS_BillPrint"].Rows[0]["BCategory"].ToString();
                        bprogramme = dsBPD.Tables["APOS_BillPrint"].Rows[0]["BProgramme"].ToString();
                        bmemjoindate = dsBPD.Tables["APOS_BillPrint"].Rows[0]["BMemJoinDate"].ToString();
                        bmemvalidity = dsBPD.Tables["APOS_BillPrint"].Rows[0]["BMemValidity"].ToString();
                        bremark = dsBPD.Tables["APOS_BillPrint"].Rows[0]["BRemark"].ToString();
                        txtBillNo.Text = dsBPD.Tables["APOS_BillPrint"].Rows[0]["Bill_No"].ToString();
                        chequeno = dsBPD.Tables["APOS_BillPrint"].Rows[0]["Cheque_No"].ToString();
                        chqbankname = dsBPD.Tables["APOS_BillPrint"].Rows[0]["CBank_Name"].ToString();
                        transactionno = dsBPD.Tables["APOS_BillPrint"].Rows[0]["Transaction_No"].ToString();
                        banknm = dsBPD.Tables["APOS_BillPrint"].Rows[0]["TBank_Name"].ToString();
                        paymentdue = dsBPD.Tables["APOS_BillPrint"].Rows[0]["PaymentDue"].ToString();
                        paymentduedate = dsBPD.Tables["APOS_BillPrint"].Rows[0]["PaymentDueDate"].ToString();
                        // Convert.ToBoolean accepts only "True" or "False" text, ignoring case and
                        // surrounding spaces. An empty or other value throws and jumps to the
                        // catch, leaving every header field assigned after this point at its reset
                        // value.
                        chkRCM.Checked = Convert.ToBoolean(dsBPD.Tables["APOS_BillPrint"].Rows[0]["RCM"].ToString());
                        chkCalPoint.Checked = Convert.ToBoolean(dsBPD.Tables["APOS_BillPrint"].Rows[0]["CalPointAct"].ToString());
                        chkRefPoint.Checked = Convert.ToBoolean(dsBPD.Tables["APOS_BillPrint"].Rows[0]["RefPointAct"].ToString());
                        // orefppoint, orefpccode and ocalpccode keep RefPoint, RefCust_Code and
                        // Cust_Code exactly as loaded; Cust_Code also fills txtCCode further down.
                        orefppoint = dsBPD.Tables["APOS_BillPrint"].Rows[0]["RefPoint"].ToString();
                        orefpccode = dsBPD.Tables["APOS_BillPrint"].Rows[0]["RefCust_Code"].ToString();
                        ocalpccode = dsBPD.Tables["APOS_BillPrint"].Rows[0]["Cust_Code"].ToString();
                        cmbOrderType.Text = dsBPD.Tables["APOS_BillPrint"].Rows[0]["CBillType"].ToString();
                        cmbInvType.Text = dsBPD.Tables["APOS_BillPrint"].Rows[0]["BInvoiceType"].ToString();
                        txtAdvAmt.Text = dsBPD.Tables["APOS_BillPrint"].Rows[0]["Advance_Amt"].ToString();
                        txtBalAmount.Text = dsBPD.Tables["APOS_BillPrint"].Rows[0]["Balance_Amt"].ToString();
                        ordertype = dsBPD.Tables["APOS_BillPrint"].Rows[0]["OrderType"].ToString();
                        chkActConsignee.Checked = Convert.ToBoolean(dsBPD.Tables["APOS_BillPrint"].Rows[0]["ConsActive"].ToString());
                        txtCCode.Text = dsBPD.Tables["APOS_BillPrint"].Rows[0]["Cust_Code"].ToString();
                        txtConsCustCode.Text = dsBPD.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                    }
                    // The last line is selected and made current so the grid shows the end of the
                    // bill. With more than one line, the view then scrolls down one row from its
                    // current top.
                    if (dgvBILL.Rows.Count > 0)
                    {
                        int totalrows = dgvBILL.Rows.Count - 1;
                        dgvBILL.Rows[totalrows].Selected = true;
                        dgvBILL.CurrentCell = this.dgvBILL.Rows[totalrows].Cells["S_No"];
                        if (dgvBILL.Rows.Count > 1)
                        {
                            int FirstDisplayedIndex = dgvBILL.FirstDisplayedScrollingRowIndex + 1;
                            dgvBILL.FirstDisplayedScrollingRowIndex = FirstDisplayedIndex;
                        }
                    }
                    if (dgvBILL.Rows.Count > 0)
                    {
                        int lastRowCount = dgvBILL.Rows.Cast<DataGridViewRow>().Max(r => Convert.ToInt32(r.Cells["S_No"].Value));
                        lastRowCount += 1;
                        txtSNo.Text = lastRowCount.ToString();
                    }
                    else
                    {
                        // Reached only if binding left the grid without rows; numbering then
                        // starts at 1.
                        txtSNo.Text = "1";
                    }
                    // BILLCALCULATE then RECALCULATE run after the grid and the header fields are
                    // filled, so they work from the loaded bill. Focus then returns to the bill
                    // list.
                    BILLCALCULATE();
                    RECALCULATE();
                    ActiveControl = cmbBillNo;
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "Error 6282", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 6286", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                con.Close();
            }
        }
        /// <summary>
        /// For the order types "O-Order" and "E-Estimate", the balance due is set to the text of
        /// txtGAMT unchanged. For any other ordertype the balance box keeps its value. ordertype is
        /// the OrderType read from the loaded bill header.
        /// </summary>
        private void CALBALAMOUNT()
        {
            if (ordertype.Equals("O-Order") || ordertype.Equals("E-Estimate"))
            {
                txtBalAmount.Text = txtGAMT.Text.Trim();
            }
        }
        /// <summary>
        /// Moves focus to Save and enables both Save and Save &amp; Print so the loaded or edited
        /// bill can be stored.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            btnSave.Focus();
            btnSave.Enabled = true;
            btnSavePrint.Enabled = true;
        }
    }
}

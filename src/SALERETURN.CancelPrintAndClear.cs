/*
 * Cancels a sale-return bill identified by the number in txtBillNo, prints that bill through a
 * Crystal Reports template, and resets the form for the next entry. The three methods share the
 * form's connection con, the reused cmd, da, ds and dt fields, and the context values getposcode,
 * defloc, session and firm that scope every query. CANCELBILL calls getClear after it succeeds,
 * and getPrint calls getClear whether or not printing succeeds. getClear empties the grids and
 * inputs, reloads the default settlement mode and calls GETCUSTSERIES. It also blanks txtBillNo,
 * so any step that needs the bill number must run before it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Imaging;
using System.Media;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using CrystalDecisions.CrystalReports.Engine;

namespace POS
{
	public partial class SALERETURN : Form
	{
		/// <summary>
		/// Runs a fixed sequence of stored procedures and updates keyed on the trimmed bill number.
		/// Each step opens con, runs one command and closes con again, so the steps do not share a
		/// transaction. An exception stops the sequence at that step and shows its message. The log
		/// entry, the success message and the reset then do not run.
		/// </summary>
		private void CANCELBILL()
		{
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
			// A blank or whitespace-only bill number shows a tooltip on the text box and touches
			// no table.
			if (string.IsNullOrEmpty(this.txtBillNo.Text.Trim()))
			{
				this.tooltip.ToolTipTitle = "EMPTY";
				this.tooltip.Show("Bill No. Shouldn't Empty", this.txtBillNo);
				this.txtBillNo.Focus();
			}
			else
			{
				try
				{
					// SP_MANAGEBSRMQOH is called twice with the same parameters, first with
					// @Action "1" and then with "2", and that order is kept.
					this.cmd = new SqlCommand("SP_MANAGEBSRMQOH", this.con);
					this.cmd.CommandType = CommandType.StoredProcedure;
					this.cmd.Parameters.AddWithValue("@Action", "1");
					this.cmd.Parameters.AddWithValue("@Bill_No", this.txtBillNo.Text.Trim());
					this.cmd.Parameters.AddWithValue("@SameMRP", this.samemrp);
					this.cmd.Parameters.AddWithValue("@MachName", this.mname);
					this.cmd.Parameters.AddWithValue("@POS_Code", this.getposcode);
					this.cmd.Parameters.AddWithValue("@Location", this.defloc);
					this.cmd.Parameters.AddWithValue("@Session", this.session);
					this.cmd.Parameters.AddWithValue("@Firm", this.firm);
					this.con.Open();
					this.cmd.ExecuteNonQuery();
					this.con.Close();
					// A new command starts with an empty parameter collection; the previous
					// command already holds these same parameter names.
					this.cmd = new SqlCommand("SP_MANAGEBSRMQOH", this.con);
					this.cmd.CommandType = CommandType.StoredProcedure;
					this.cmd.Parameters.AddWithValue("@Action", "2");
					this.cmd.Parameters.AddWithValue("@Bill_No", this.txtBillNo.Text.Trim());
					this.cmd.Parameters.AddWithValue("@SameMRP", this.samemrp);
					this.cmd.Parameters.AddWithValue("@MachName", this.mname);
					this.cmd.Parameters.AddWithValue("@POS_Code", this.getposcode);
					this.cmd.Parameters.AddWithValue("@Location", this.defloc);
					this.cmd.Parameters.AddWithValue("@Session", this.session);
					this.cmd.Parameters.AddWithValue("@Firm", this.firm);
					this.con.Open();
					this.cmd.ExecuteNonQuery();
					this.con.Close();
					// This procedure takes differently named parameters (@BillNo, @POSCode) plus
					// @ItemType "Billed", so the names must match this procedure rather than
					// SP_MANAGEBSRMQOH.
					this.cmd = new SqlCommand("SP_MANAGEBSRMBOM", this.con);
					this.cmd.CommandType = CommandType.StoredProcedure;
					this.cmd.Parameters.AddWithValue("@Action", "1");
					this.cmd.Parameters.AddWithValue("@ItemType", "Billed");
					this.cmd.Parameters.AddWithValue("@SameMRP", this.samemrp);
					this.cmd.Parameters.AddWithValue("@MachName", this.mname);
					this.cmd.Parameters.AddWithValue("@BillNo", this.txtBillNo.Text.Trim());
					this.cmd.Parameters.AddWithValue("@POSCode", this.getposcode);
					this.cmd.Parameters.AddWithValue("@Location", this.defloc);
					this.cmd.Parameters.AddWithValue("@Firm", this.firm);
					this.cmd.Parameters.AddWithValue("@Session", this.session);
					this.con.Open();
					this.cmd.ExecuteNonQuery();
					this.con.Close();
					// The connection is reopened for the reader, because the previous step closed
					// it.
					this.con.Open();
					string cmdText = "select AR_ReceiptNo from APOS_AR_CustSettlement where AR_ReceiptNo=@AR_ReceiptNo and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
					this.cmd = new SqlCommand(cmdText, this.con);
					this.cmd.Parameters.AddWithValue("@AR_ReceiptNo", this.txtBillNo.Text.Trim());
					this.cmd.Parameters.AddWithValue("@POS_Code", this.getposcode);
					this.cmd.Parameters.AddWithValue("@Session", this.session);
					this.cmd.Parameters.AddWithValue("@Firm", this.firm);
					SqlDataReader sqlDataReader = this.cmd.ExecuteReader();
					// The existence check is stored in a local before closing, because the reader
					// cannot be used once con is closed. HasRows only says whether at least one
					// settlement row matches.
					bool flag = sqlDataReader != null && sqlDataReader.HasRows;
					this.con.Close();
					// The settlement row is matched by comparing its receipt number with the bill
					// number, and it is marked Cancelled only when that row exists. Unlike the
					// later updates, this lookup and update do not filter on Location.
					if (flag)
					{
						string cmdText2 = "update APOS_AR_CustSettlement set Status=@Status where AR_ReceiptNo=@AR_ReceiptNo and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
						this.cmd = new SqlCommand(cmdText2, this.con);
						this.cmd.Parameters.AddWithValue("@Status", "Cancelled");
						this.cmd.Parameters.AddWithValue("@AR_ReceiptNo", this.txtBillNo.Text.Trim());
						this.cmd.Parameters.AddWithValue("@POS_Code", this.getposcode);
						this.cmd.Parameters.AddWithValue("@Session", this.session);
						this.cmd.Parameters.AddWithValue("@Firm", this.firm);
						this.con.Open();
						this.cmd.ExecuteNonQuery();
						this.con.Close();
					}
					// The credit lines are marked Cancelled without a prior check. If no row
					// matches, the update changes nothing and raises no error.
					string cmdText3 = "update APOS_Credit set Bill_Status=@Bill_Status where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
					this.cmd = new SqlCommand(cmdText3, this.con);
					this.cmd.Parameters.AddWithValue("@Bill_Status", "Cancelled");
					this.cmd.Parameters.AddWithValue("@Bill_No", this.txtBillNo.Text.Trim());
					this.cmd.Parameters.AddWithValue("@POS_Code", this.getposcode);
					this.cmd.Parameters.AddWithValue("@Location", this.defloc);
					this.cmd.Parameters.AddWithValue("@Session", this.session);
					this.cmd.Parameters.AddWithValue("@Firm", this.firm);
					this.con.Open();
					this.cmd.ExecuteNonQuery();
					this.con.Close();
					// The cancel date and the cancel time come from different sources. The date is
					// this.date converted with Convert.ToDateTime, which throws FormatException on
					// unparseable text; that lands in the general catch. The time is the local
					// clock in 24-hour form, so 2:05 pm is stored as "14:05".
					string cmdText4 = "update APOS_CreditPrint set Bill_Status=@Bill_Status,BillCancel_Date=@BCDATE,BillCancel_Time=@BCTIME where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
					this.cmd = new SqlCommand(cmdText4, this.con);
					this.cmd.Parameters.AddWithValue("@Bill_Status", "Cancelled");
					this.cmd.Parameters.AddWithValue("@BCDATE", Convert.ToDateTime(this.date));
					this.cmd.Parameters.AddWithValue("@BCTIME", DateTime.Now.ToString("HH:mm"));
					this.cmd.Parameters.AddWithValue("@Bill_No", this.txtBillNo.Text.Trim());
					this.cmd.Parameters.AddWithValue("@POS_Code", this.getposcode);
					this.cmd.Parameters.AddWithValue("@Location", this.defloc);
					this.cmd.Parameters.AddWithValue("@Session", this.session);
					this.cmd.Parameters.AddWithValue("@Firm", this.firm);
					this.con.Open();
					this.cmd.ExecuteNonQuery();
					this.con.Close();
					// SP_DELETECONSUMEBOM is run with the action code "CSRSTATUSBOMITEM" for this
					// bill.
					this.cmd = new SqlCommand("SP_DELETECONSUMEBOM", this.con);
					this.cmd.CommandType = CommandType.StoredProcedure;
					this.cmd.Parameters.AddWithValue("@Action", "CSRSTATUSBOMITEM");
					this.cmd.Parameters.AddWithValue("@Bill_No", this.txtBillNo.Text.Trim());
					this.cmd.Parameters.AddWithValue("@POS_Code", this.getposcode);
					this.cmd.Parameters.AddWithValue("@Location", this.defloc);
					this.cmd.Parameters.AddWithValue("@Session", this.session);
					this.cmd.Parameters.AddWithValue("@Firm", this.firm);
					this.con.Open();
					this.cmd.ExecuteNonQuery();
					this.con.Close();
					// Day book entries are matched on Narration equal to the bill number, not on a
					// bill column.
					string cmdText5 = "update APOS_DayBook_Management set Status=@Status where Narration=@Narration and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
					this.cmd = new SqlCommand(cmdText5, this.con);
					this.cmd.Parameters.AddWithValue("@Status", "Cancelled");
					this.cmd.Parameters.AddWithValue("@Narration", this.txtBillNo.Text.Trim());
					this.cmd.Parameters.AddWithValue("@POS_Code", this.getposcode);
					this.cmd.Parameters.AddWithValue("@Location", this.defloc);
					this.cmd.Parameters.AddWithValue("@Session", this.session);
					this.cmd.Parameters.AddWithValue("@Firm", this.firm);
					this.con.Open();
					this.cmd.ExecuteNonQuery();
					this.con.Close();
					// The log entry, the message and the reset are reached only after every
					// database step has completed.
					this.CAPTUREOPERATIONALLOG("CANCEL");
					MessageBox.Show("SALE RETURN CANCELLED SUCCESSFFULLY");
					// getClear blanks txtBillNo, so nothing after this call can rely on the bill
					// number.
					this.getClear();
				}
				catch (SqlException ex)
				{
					// The cursor is restored here, and it is restored again after the try block;
					// both are harmless.
					System.Windows.Forms.Cursor.Current = Cursors.Default;
					MessageBox.Show(ex.Message.ToString(), "Error 7632", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				catch (Exception ex2)
				{
					System.Windows.Forms.Cursor.Current = Cursors.Default;
					MessageBox.Show(ex2.Message.ToString(), "Error 7637", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				finally
				{
					// Closing con in finally covers a failure between Open and Close. Calling
					// Close on an already closed SqlConnection does not throw.
					this.con.Close();
				}
			}
			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Loads the firm's header name, short name and footer text, then fetches the bill's lines
		/// joined with the print, sale-info, item, purchase and customer tables, and prints them
		/// with the template named by btype. Firm details are read through mcon, while the bill
		/// rows are read through con.
		/// </summary>
		private void getPrint()
		{
			try
			{
				string selectCommandText = "select Company_Name,Address,Address1,TIN_No,Office_PhoneNo,City,State,Country ,PinCode,Email,CS_Name from AUTO_Firm where Company_Name=@Company_Name";
				this.da = new SqlDataAdapter(selectCommandText, this.mcon);
				this.da.SelectCommand.Parameters.AddWithValue("@Company_Name", this.firm);
				this.ds = new DataSet();
				// Fill opens a closed connection itself and closes it again afterwards, so no
				// explicit Open is needed around it.
				this.da.Fill(this.ds, "AUTO_Firm");
				// When the firm has no row, cmpname and comsname keep whatever values they held
				// before.
				if (this.ds.Tables["AUTO_Firm"].Rows.Count > 0)
				{
					this.cmpname = this.ds.Tables["AUTO_Firm"].Rows[0]["Company_Name"].ToString();
					this.comsname = this.ds.Tables["AUTO_Firm"].Rows[0]["CS_Name"].ToString();
				}
				string selectCommandText2 = "select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'";
				this.da = new SqlDataAdapter(selectCommandText2, this.mcon);
				this.ds = new DataSet();
				this.da.Fill(this.ds, "PCS_INFO");
				if (this.ds.Tables["PCS_INFO"].Rows.Count > 0)
				{
					this.sno = ((string.IsNullOrEmpty(this.ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString()) ? "" : this.ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString()) ?? "");
				}
				else
				{
					this.sno = "Developed by ExampleSoft-0000000000";
				}
				// The "GA4-C1" type sends every copy in one print call to the A4 printer. Any
				// other type prints copies one at a time to the thermal printer. The template path
				// is reportpath + btype + ".rpt", so "GA4-C1" loads a file ending in "GA4-C1.rpt".
				if (this.btype == "GA4-C1")
				{
					// Every join is an INNER JOIN, so a bill line with no matching purchase-master
					// row is left out of the printout. The same holds for a line with no matching
					// item-master, sale-info or customer row. Purchase-master rows must match on
					// item code, description, location and firm together.
					string selectCommandText3 = string.Concat(new string[]
					{
						"SELECT APOS_Credit.Bill_No,APOS_Credit.POS_Code,APOS_Credit.Date,APOS_Credit.Item_Code,",
						"APOS_Credit.Item_Rate,APOS_Credit.MRP,APOS_CreditPrint.VAT,APOS_Credit.SubTotal, ",
						"APOS_Credit.Item_Description,APOS_Credit.SerialNo, APOS_Credit.Quantity, APOS_Credit.Rate, ",
						"APOS_Credit.NetAmount, APOS_PurchaseMaster.UOM, APOS_PurchaseMaster.HSN,APOS_SaleInfo.Background_Image,",
						"APOS_SaleInfo.Company_Name,APOS_Credit.Discount_Percentage, APOS_Credit.Discount AS Expr1,",
						"APOS_Item_Master.Rate,APOS_Credit.VAT_Percentage, APOS_Credit.VAT ,APOS_Credit.Tax_Code,",
						"APOS_CreditPrint.SubTotal,APOS_Credit.Taxable_Amt, APOS_Credit.NonTax_Amt,APOS_Credit.VT,APOS_Credit.VT_Value,",
						"APOS_Credit.ST,APOS_Credit.ST_Value,APOS_CreditPrint.Round_Value, APOS_CreditPrint.Taxable_Amt,",
						"APOS_CreditPrint.Discount,APOS_CreditPrint.Sale_Person,APOS_CreditPrint.Tender_Amt,APOS_CreditPrint.Bal_Amt,",
						"APOS_CreditPrint.Amount,APOS_CreditPrint.Date As Expr3,APOS_CreditPrint.Billing_Time,",
						"APOS_CreditPrint.Sett_Mode,APOS_CreditPrint.Sett_BillAmt,APOS_CreditPrint.OInvoice,",
						"APOS_SaleInfo.Company_Code,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,",
						"APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,",
						"APOS_Customer.Cust_State,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,",
						"APOS_CreditPrint.Special_DiscAmt,APOS_CreditPrint.PointAmt_Discount",
						" FROM APOS_Credit INNER JOIN APOS_PurchaseMaster ",
						" ON APOS_Credit.Item_Code = APOS_PurchaseMaster.Item_Code ",
						" and APOS_Credit.Item_Description=APOS_PurchaseMaster.Item_Description ",
						" and APOS_Credit.Location=APOS_PurchaseMaster.Location",
						" and APOS_Credit.Firm=APOS_PurchaseMaster.Firm",
						" INNER JOIN APOS_CreditPrint",
						" ON APOS_Credit.Bill_No = APOS_CreditPrint.Bill_No",
						" and APOS_Credit.POS_Code=APOS_CreditPrint.POS_Code",
						" and APOS_Credit.Session=APOS_CreditPrint.Session",
						" and APOS_Credit.Firm=APOS_CreditPrint.Firm",
						" INNER JOIN APOS_SaleInfo",
						" ON APOS_Credit.POS_Code=APOS_SaleInfo.POS_Code",
						" and APOS_Credit.Firm=APOS_SaleInfo.Firm",
						" Inner Join APOS_Item_Master",
						" on APOS_Credit.Item_Code=APOS_Item_Master.Item_Code",
						" and APOS_Credit.POS_Code=APOS_Item_Master.POS_Code",
						" Inner Join APOS_Customer",
						" on APOS_Credit.Cust_Code=APOS_Customer.Cust_Code",
						" where APOS_CreditPrint.Bill_No=@Bill_No",
						" and  APOS_CreditPrint.POS_Code=@POS_Code",
						" and APOS_CreditPrint.Firm=@Firm",
						" and APOS_CreditPrint.Session=@Session"
					});
					this.da = new SqlDataAdapter(selectCommandText3, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@Bill_No", this.txtBillNo.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.getposcode);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
					this.dt = new DataTable();
					this.da.Fill(this.dt);
					ReportDocument reportDocument = new ReportDocument();
					reportDocument.Load(this.reportpath + this.btype + ".rpt");
					reportDocument.SetDataSource(this.dt);
					reportDocument.SetParameterValue("HEADER", this.cmpname);
					reportDocument.SetParameterValue("CSNAME", this.comsname);
					reportDocument.SetParameterValue("SNO", this.sno);
					reportDocument.PrintOptions.PrinterName = this.a4printernm;
					// Convert.ToInt32 throws on non-numeric copies, which the general catch
					// reports. Start and end page 0 print all pages, and true requests collated
					// copies.
					reportDocument.PrintToPrinter(Convert.ToInt32(this.copies), true, 0, 0);
					reportDocument.Close();
					reportDocument.Dispose();
				}
				else
				{
					// This query is identical to the one in the A4 branch; only the printing below
					// differs.
					string selectCommandText4 = string.Concat(new string[]
					{
						"SELECT APOS_Credit.Bill_No,APOS_Credit.POS_Code,APOS_Credit.Date,APOS_Credit.Item_Code,",
						"APOS_Credit.Item_Rate,APOS_Credit.MRP,APOS_CreditPrint.VAT,APOS_Credit.SubTotal, ",
						"APOS_Credit.Item_Description,APOS_Credit.SerialNo, APOS_Credit.Quantity, APOS_Credit.Rate, ",
						"APOS_Credit.NetAmount, APOS_PurchaseMaster.UOM, APOS_PurchaseMaster.HSN,APOS_SaleInfo.Background_Image,",
						"APOS_SaleInfo.Company_Name,APOS_Credit.Discount_Percentage, APOS_Credit.Discount AS Expr1,",
						"APOS_Item_Master.Rate,APOS_Credit.VAT_Percentage, APOS_Credit.VAT ,APOS_Credit.Tax_Code,",
						"APOS_CreditPrint.SubTotal,APOS_Credit.Taxable_Amt, APOS_Credit.NonTax_Amt,APOS_Credit.VT,APOS_Credit.VT_Value,",
						"APOS_Credit.ST,APOS_Credit.ST_Value,APOS_CreditPrint.Round_Value, APOS_CreditPrint.Taxable_Amt,",
						"APOS_CreditPrint.Discount,APOS_CreditPrint.Sale_Person,APOS_CreditPrint.Tender_Amt,APOS_CreditPrint.Bal_Amt,",
						"APOS_CreditPrint.Amount,APOS_CreditPrint.Date As Expr3,APOS_CreditPrint.Billing_Time,",
						"APOS_CreditPrint.Sett_Mode,APOS_CreditPrint.Sett_BillAmt,APOS_CreditPrint.OInvoice,",
						"APOS_SaleInfo.Company_Code,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,",
						"APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,",
						"APOS_Customer.Cust_State,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,",
						"APOS_CreditPrint.Special_DiscAmt,APOS_CreditPrint.PointAmt_Discount",
						" FROM APOS_Credit INNER JOIN APOS_PurchaseMaster ",
						" ON APOS_Credit.Item_Code = APOS_PurchaseMaster.Item_Code ",
						" and APOS_Credit.Item_Description=APOS_PurchaseMaster.Item_Description ",
						" and APOS_Credit.Location=APOS_PurchaseMaster.Location",
						" and APOS_Credit.Firm=APOS_PurchaseMaster.Firm",
						" INNER JOIN APOS_CreditPrint",
						" ON APOS_Credit.Bill_No = APOS_CreditPrint.Bill_No",
						" and APOS_Credit.POS_Code=APOS_CreditPrint.POS_Code",
						" and APOS_Credit.Session=APOS_CreditPrint.Session",
						" and APOS_Credit.Firm=APOS_CreditPrint.Firm",
						" INNER JOIN APOS_SaleInfo",
						" ON APOS_Credit.POS_Code=APOS_SaleInfo.POS_Code",
						" and APOS_Credit.Firm=APOS_SaleInfo.Firm",
						" Inner Join APOS_Item_Master",
						" on APOS_Credit.Item_Code=APOS_Item_Master.Item_Code",
						" and APOS_Credit.POS_Code=APOS_Item_Master.POS_Code",
						" Inner Join APOS_Customer",
						" on APOS_Credit.Cust_Code=APOS_Customer.Cust_Code",
						" where APOS_CreditPrint.Bill_No=@Bill_No",
						" and  APOS_CreditPrint.POS_Code=@POS_Code",
						" and APOS_CreditPrint.Firm=@Firm",
						" and APOS_CreditPrint.Session=@Session"
					});
					this.da = new SqlDataAdapter(selectCommandText4, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@Bill_No", this.txtBillNo.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.getposcode);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
					this.dt = new DataTable();
					this.da.Fill(this.dt);
					ReportDocument reportDocument2;
					int num = 0;
					// copies is converted on each pass. For copies "3", the template is loaded,
					// bound and printed three times, one copy each, on a fresh ReportDocument. A
					// value of 0 or less prints nothing.
					while (num < Convert.ToInt32(this.copies))
					{
						reportDocument2 = new ReportDocument();
						reportDocument2.Load(this.reportpath + this.btype + ".rpt");
						reportDocument2.SetDataSource(this.dt);
						reportDocument2.SetParameterValue("HEADER", this.cmpname);
						reportDocument2.SetParameterValue("CSNAME", this.comsname);
						reportDocument2.SetParameterValue("SNO", this.sno);
						reportDocument2.PrintOptions.PrinterName = this.thermal3printernm;
						reportDocument2.PrintToPrinter(1, true, 0, 0);
						reportDocument2.Close();
						reportDocument2.Dispose();
						num++;
					}
				}
				// getClear also runs in both catch blocks, so the form resets even after a print
				// failure.
				this.getClear();
			}
			catch (SqlException ex)
			{
				ex.ToString();
				MessageBox.Show(ex.Message.ToString(), "Print Error 40042", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				this.getClear();
			}
			catch (Exception ex2)
			{
				ex2.ToString();
				MessageBox.Show(ex2.Message.ToString(), "Print Error 40042", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				this.getClear();
			}
			finally
			{
				// Closes con even when Fill or printing threw with it open.
				this.con.Close();
			}
		}

		/// <summary>
		/// Returns the form to its empty-bill state, then reloads the POS's default settlement mode
		/// and calls GETCUSTSERIES. Any exception is shown in a message box, and the controls after
		/// the failing line keep their old values.
		/// </summary>
		private void getClear()
		{
			try
			{
				// Each grid's DataSource is set to null before Rows.Clear, because Rows.Clear
				// throws on a data-bound DataGridView.
				this.dgvCREDIT.DataSource = null;
				this.dgvCREDIT.Rows.Clear();
				this.dgvBITEM.DataSource = null;
				this.dgvBITEM.Rows.Clear();
				this.dgvSRBOM.DataSource = null;
				this.dgvSRBOM.Rows.Clear();
				this.txtBillNo.Text = "";
				this.txtDiscount.Text = "";
				this.txtSTotal.Text = "";
				this.txtVAT.Text = "";
				this.txtCess.Text = "";
				this.txtSGST.Text = "";
				this.txtCGST.Text = "";
				this.txtIGST.Text = "";
				this.txtNAmount.Text = "";
				this.txtSNo.Text = "";
				this.txtCode.Text = "";
				this.txtTaxAmt.Text = "";
				this.txtDescription.Text = "";
				this.txtRate.Text = "";
				this.txtDisc.Text = "";
				this.cmbCity.Text = "";
				this.txtPF.Text = "";
				this.txtInsurance.Text = "";
				// The quantity spinner returns to 1. txtSNo ends as "1", even though it was
				// blanked above, and txtCode is blanked twice.
				this.numericUpDown1.Value = decimal.One;
				this.txtCode.Text = "";
				this.txtSNo.Text = "1";
				this.txtTQuantity.Text = "";
				this.txtAllDiscount.Text = "0";
				this.txtAmountDisc.Text = "0";
				this.txtINVAMT.Text = "0.00";
				this.txtOINVOICE.Text = "";
				this.txtCode.Enabled = true;
				this.pbITEMHELP.Enabled = true;
				this.txtCustName.Text = "";
				this.txtGSTIN.Text = "";
				this.txtCard.Text = "";
				this.txtContactNo.Text = "";
				this.label40.Text = "";
				this.label39.Text = "";
				this.label36.Text = "";
				this.label38.Text = "";
				this.label43.Text = "";
				this.label22.Text = "";
				this.label47.Text = "0.00";
				this.label49.Text = "0";
				this.label66.Text = "0.00";
				this.label51.Text = "0";
				this.label55.Text = "";
				this.label60.Text = "";
				this.label62.Text = "";
				// These are string fields rather than controls. They are reset to "0", "0" and
				// "0.00", so later parsing of them does not meet empty text.
				this.mstval = "0";
				this.commper = "0";
				this.commamt = "0.00";
				this.ceLearningSBOM.IsOn = false;
				this.dgvSRBOM.Visible = false;
				this.ceLearningToggleTax.IsOn = false;
				this.grpTAX.Visible = false;
				this.chkADJUSTLEDGER.Checked = false;
				this.chkMSMode.Checked = false;
				// getbilltype is set back to "Unhold" for the next bill.
				this.getbilltype = "Unhold";
				// The default settlement mode is read per POS and firm. When no row exists,
				// cmbSMode keeps its current text.
				string selectCommandText = "select Default_SettlementMode from APOS_SaleInfo where POS_Code=@POS_Code and Firm=@Firm";
				this.da = new SqlDataAdapter(selectCommandText, this.con);
				this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.getposcode);
				this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
				this.ds = new DataSet();
				this.da.Fill(this.ds, "APOS_SaleInfo");
				if (this.ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
				{
					this.cmbSMode.Text = this.ds.Tables["APOS_SaleInfo"].Rows[0]["Default_SettlementMode"].ToString();
				}
				this.txtNAmount.Text = "";
				this.groupBox1.Visible = false;
				this.dgvCREDIT.RowHeadersVisible = true;
				this.dgvCREDIT.Columns[0].Visible = true;
				// The delete, back, discount and save buttons are disabled as part of the reset.
				this.btnDBill.Enabled = false;
				this.btnBack.Enabled = false;
				this.btnODisc.Enabled = false;
				this.btnSaveBill.Enabled = false;
				this.cmbRID.Text = "";
				// The customer series is refreshed before focus moves to the invoice date picker,
				// where the next entry starts.
				this.GETCUSTSERIES();
				this.dtINVDATE.Focus();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Reset Error 7936", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				// Fill closes con after itself, so this Close only matters when an exception left
				// con open.
				this.con.Close();
			}
		}
	}
}

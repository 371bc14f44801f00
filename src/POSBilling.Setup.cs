/*
 * Loads the billing form's startup settings from SQL Server and applies them to its controls and
 * fields. Most methods run one query or stored procedure through the shared da, ds and cmd fields.
 * They copy the first result row or the output parameters into form fields, or bind the rows to
 * combo boxes, and show failures in a message box without rethrowing. ITEMCONN builds iconn, which
 * ITEMBIND then needs. PDSELECT sets screenno and the display flags that EXTENDEDDISPLAY and the
 * close handler read. The QR methods take one line's values, make sure the bill has a number, and
 * then run the VAT and total steps.
 */
using POS.Class;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace POS
{
	public partial class POSBilling : Form
	{
		/// <summary>
		/// Fills the order type combo box with the rows of AUTO_ORDERTYPE that are marked to be
		/// shown, sorted by name, and selects the first one.
		/// </summary>
		private void ADDORDERTYPE()
		{
			try
			{
				string cmdText = "select Order_Type from AUTO_ORDERTYPE where IsShow=@IsShow order by Order_Type";
				// The adapter opens and closes mcon itself during Fill when the connection is
				// closed, so the method never calls Open.
				this.da = new SqlDataAdapter(cmdText, this.mcon);
				// IsShow is matched against the string "True", so only rows whose IsShow equals
				// that value are loaded.
				this.da.SelectCommand.Parameters.AddWithValue("@IsShow", "True");
				this.dsORDERTYPE = new DataSet();
				this.da.Fill(this.dsORDERTYPE, "AUTO_ORDERTYPE");
				// The binding is skipped when there are no rows, because setting SelectedIndex to
				// 0 on an empty source would throw. In that case the combo box keeps whatever it
				// had before.
				bool flag = this.dsORDERTYPE.Tables["AUTO_ORDERTYPE"].Rows.Count > 0;
				if (flag)
				{
					// dsORDERTYPE stays alive as the DataSource after the method returns, while da
					// is reused and overwritten by later methods.
					this.cmbOrderType.DataSource = this.dsORDERTYPE.Tables["AUTO_ORDERTYPE"];
					this.cmbOrderType.DisplayMember = "Order_Type";
					this.cmbOrderType.SelectedIndex = 0;
				}
			}
			catch (SqlException ex)
			{
				MessageBox.Show(ex.Message, "ERROR 2883", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex2)
			{
				MessageBox.Show(ex2.Message, "ERROR 2887", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				this.mcon.Close();
			}
		}

		/// <summary>
		/// Binds cmbInvType to every invoice type, sorted by DefInvType in descending order. The
		/// row with the highest DefInvType value lands at index 0 and becomes the preselected
		/// entry.
		/// </summary>
		private void BINDINVOICETYPE()
		{
			try
			{
				string cmdText = "select InvoiceType from AUTO_InvoiceType Order By DefInvType DESC";
				this.da = new SqlDataAdapter(cmdText, this.con);
				this.dsINVTYPE = new DataSet();
				this.da.Fill(this.dsINVTYPE, "AUTO_InvoiceType");
				bool flag = this.dsINVTYPE.Tables["AUTO_InvoiceType"].Rows.Count > 0;
				if (flag)
				{
					this.cmbInvType.DataSource = this.dsINVTYPE.Tables["AUTO_InvoiceType"];
					this.cmbInvType.DisplayMember = "InvoiceType";
					this.cmbInvType.SelectedIndex = 0;
				}
			}
			catch (SqlException ex)
			{
				MessageBox.Show(ex.Message, "ERROR 2912", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex2)
			{
				MessageBox.Show(ex2.Message, "ERROR 2916", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				this.mcon.Close();
			}
		}

		/// <summary>
		/// Reads the item database connection details for this machine (mname, ServerId "1") from
		/// LOCAL_DB and builds iconn from them. It must run before ITEMBIND, which queries through
		/// iconn.
		/// </summary>
		private void ITEMCONN()
		{
			try
			{
				string server = "";
				string database = "";
				string userid = "";
				string password = "";
				string cmdText = "select ServerNameldb,dbnameldb,uidldb,pwdldb,PORT,CODEPAGE from LOCAL_DB where mnameldb=@mnameldb and ServerId=@ServerId";
				this.da = new SqlDataAdapter(cmdText, this.con);
				this.da.SelectCommand.Parameters.AddWithValue("@mnameldb", this.mname);
				// Only the first matching row is used, so if several LOCAL_DB rows match, the rest
				// are ignored.
				this.da.SelectCommand.Parameters.AddWithValue("@ServerId", "1");
				this.ds = new DataSet();
				this.da.Fill(this.ds);
				bool flag = this.ds.Tables[0].Rows.Count > 0;
				if (flag)
				{
					server = this.ds.Tables[0].Rows[0]["ServerNameldb"].ToString();
					database = this.ds.Tables[0].Rows[0]["dbnameldb"].ToString();
					userid = this.ds.Tables[0].Rows[0]["uidldb"].ToString();
					// The stored password column is passed through EDLConn.Decrypt before it goes
					// into the connection string.
					password = EDLConn.Decrypt(this.ds.Tables[0].Rows[0]["pwdldb"].ToString());
					// comport and codepage are also written by PDSELECT, so whichever of the two
					// methods runs last decides their values.
					this.comport = this.ds.Tables[0].Rows[0]["PORT"].ToString();
					this.codepage = this.ds.Tables[0].Rows[0]["CODEPAGE"].ToString();
				}
				// iconn is created even when no row matched. It is then built from the empty
				// initial strings, and comport and codepage keep their earlier values. Only the
				// connection object is built here; it is not opened.
				this.iconn = new SqlConnection(string.Concat(new string[]
				{
					"Server='",
					server,
					"';database='",
					database,
					"';uid='",
					userid,
					"';pwd='",
					password,
					"'"
				}));
			}
			catch (SqlException ex)
			{
				MessageBox.Show(ex.Message, "ERROR 2948", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex2)
			{
				MessageBox.Show(ex2.Message, "ERROR 2952", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Loads the distinct descriptions of the active items for this firm from the item database
		/// and gives them to txtCode as suggestions while typing.
		/// </summary>
		private void ITEMBIND()
		{
			try
			{
				AutoCompleteStringCollection autoComplete = new AutoCompleteStringCollection();
				string cmdText = "select distinct Description from APOS_Item_Master where Active='Y' and Firm=@Firm";
				// This uses iconn, so ITEMCONN must already have run. If iconn is null, the
				// constructor call succeeds but Fill throws, and that error is shown under ERROR
				// 2980.
				this.da = new SqlDataAdapter(cmdText, this.iconn);
				this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
				this.dt = new DataTable();
				this.da.Fill(this.dt);
				// Each row holds one description in column 0. An empty result leaves txtCode with
				// an empty suggestion list rather than no list.
				for (int i = 0; i < this.dt.Rows.Count; i++)
				{
					autoComplete.Add(this.dt.Rows[i][0].ToString());
				}
				// Suggest mode shows a drop-down of matches without filling in the text, and
				// CustomSource makes the box use only the collection built above.
				this.txtCode.AutoCompleteMode = AutoCompleteMode.Suggest;
				this.txtCode.AutoCompleteSource = AutoCompleteSource.CustomSource;
				this.txtCode.AutoCompleteCustomSource = autoComplete;
			}
			catch (SqlException ex)
			{
				MessageBox.Show(ex.Message, "ERROR 2976", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex2)
			{
				MessageBox.Show(ex2.Message, "ERROR 2980", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				this.iconn.Close();
			}
		}

		/// <summary>
		/// Finds the discount scheme that is active for this POS and firm at the current moment and
		/// stores its code and type in cdisccode and cdisctype.
		/// </summary>
		private void DISCCHECK()
		{
			try
			{
				// A row qualifies only if today's date is within FrmDate to ToDate and the current
				// time of day is within FrmTime to ToTime. The lowercased weekday name must also
				// be among the DATA values that dbo.Split returns for Discday and ','. All of
				// these are taken from the server clock through getdate().
				string cmdText = "select DiscCode,DiscType from AUTO_CHECKDISC where POS_Code=@POS_Code and Firm=@Firm and Active='Active' and (getdate() between FrmDate and ToDate) and (convert(time,getdate()) between FrmTime and ToTime) and Lower(datename(dw,getdate())) in (select [DATA] from [dbo].[Split](Discday,','))";
				this.da = new SqlDataAdapter(cmdText, this.con);
				this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.getposcode);
				this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
				this.ds = new DataSet();
				this.da.Fill(this.ds, "AUTO_CHECKDISC");
				bool flag = this.ds.Tables["AUTO_CHECKDISC"].Rows.Count > 0;
				if (flag)
				{
					// When several schemes qualify, the first row returned wins, and no ORDER BY
					// makes that row predictable.
					this.cdisccode = this.ds.Tables["AUTO_CHECKDISC"].Rows[0]["DiscCode"].ToString();
					this.cdisctype = this.ds.Tables["AUTO_CHECKDISC"].Rows[0]["DiscType"].ToString();
				}
				else
				{
					// "N" is the marker for no active discount, written to both fields. On an
					// exception, neither field is changed.
					this.cdisccode = "N";
					this.cdisctype = "N";
				}
			}
			catch (SqlException ex)
			{
				MessageBox.Show(ex.Message, "ERROR 3011", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex2)
			{
				MessageBox.Show(ex2.Message, "ERROR 3015", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				this.con.Close();
			}
		}

		/// <summary>
		/// Reads the "Item Line Discount" attribute for this machine and firm through the
		/// ATTRIBUTESRECORD procedure and keeps its Active value as a string in lid.
		/// </summary>
		private void ITEMLID()
		{
			try
			{
				this.cmd = new SqlCommand("ATTRIBUTESRECORD", this.con);
				this.cmd.CommandType = CommandType.StoredProcedure;
				this.da = new SqlDataAdapter(this.cmd);
				this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "Item Line Discount");
				this.da.SelectCommand.Parameters.AddWithValue("@Machine_Name", this.mname);
				this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
				this.ds = new DataSet();
				this.da.Fill(this.ds, "APOS_Attributes");
				bool flag = this.ds.Tables["APOS_Attributes"].Rows.Count > 0;
				if (flag)
				{
					// The value is kept as text, so later checks must compare strings. A missing
					// row gives "False".
					this.lid = this.ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
				}
				else
				{
					this.lid = "False";
				}
			}
			catch (SqlException ex)
			{
				MessageBox.Show(ex.Message, "ERROR 3047", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex2)
			{
				MessageBox.Show(ex2.Message, "ERROR 3051", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				this.con.Close();
			}
		}

		/// <summary>
		/// Reads three attribute flags with the same ATTRIBUTESRECORD call pattern, then shows or
		/// hides the matching labels and fields. Service charge controls the insurance, PF and
		/// freight boxes. Purchase cost controls the purchase cost and GST labels. MRP controls the
		/// MRP label.
		/// </summary>
		private void SHOWVISIBLE()
		{
			try
			{
				this.cmd = new SqlCommand("ATTRIBUTESRECORD", this.con);
				this.cmd.CommandType = CommandType.StoredProcedure;
				this.da = new SqlDataAdapter(this.cmd);
				this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "Show POS Service Charge");
				this.da.SelectCommand.Parameters.AddWithValue("@Machine_Name", this.mname);
				this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
				this.ds = new DataSet();
				this.da.Fill(this.ds, "APOS_Attributes");
				bool flag = this.ds.Tables["APOS_Attributes"].Rows.Count > 0;
				if (flag)
				{
					this.showSChrg = this.ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
				}
				else
				{
					this.showSChrg = "False";
				}
				// A new command and adapter are built for each attribute, so the parameters from
				// the previous call do not pile up on the same command.
				this.cmd = new SqlCommand("ATTRIBUTESRECORD", this.con);
				this.cmd.CommandType = CommandType.StoredProcedure;
				this.da = new SqlDataAdapter(this.cmd);
				this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "Show Purchase Cost");
				this.da.SelectCommand.Parameters.AddWithValue("@Machine_Name", this.mname);
				this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
				this.ds = new DataSet();
				this.da.Fill(this.ds, "APOS_Attributes");
				bool flag2 = this.ds.Tables["APOS_Attributes"].Rows.Count > 0;
				if (flag2)
				{
					this.showpcost = this.ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
				}
				else
				{
					this.showpcost = "False";
				}
				this.cmd = new SqlCommand("ATTRIBUTESRECORD", this.con);
				this.cmd.CommandType = CommandType.StoredProcedure;
				this.da = new SqlDataAdapter(this.cmd);
				this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "Show MRP");
				this.da.SelectCommand.Parameters.AddWithValue("@Machine_Name", this.mname);
				this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
				this.ds = new DataSet();
				this.da.Fill(this.ds, "APOS_Attributes");
				bool flag3 = this.ds.Tables["APOS_Attributes"].Rows.Count > 0;
				if (flag3)
				{
					this.showmrp = this.ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
				}
				else
				{
					this.showmrp = "False";
				}
				// The check is an exact, case-sensitive match with "True". Any other stored text,
				// "true" included, hides the controls.
				bool flag4 = this.showSChrg == "True";
				if (flag4)
				{
					this.label56.Visible = true;
					this.txtInsurance.Visible = true;
					this.label57.Visible = true;
					this.txtPF.Visible = true;
					this.label4.Visible = true;
					this.txtFreight.Visible = true;
				}
				else
				{
					this.label56.Visible = false;
					this.txtInsurance.Visible = false;
					this.label57.Visible = false;
					this.txtPF.Visible = false;
					this.label4.Visible = false;
					this.txtFreight.Visible = false;
				}
				// The purchase cost group has six controls that appear and disappear together. A
				// new control for this group must be added to both branches.
				bool flag5 = this.showpcost == "True";
				if (flag5)
				{
					this.label46.Visible = true;
					this.lblLPurCost.Visible = true;
					this.label73.Visible = true;
					this.lblPurGST.Visible = true;
					this.label74.Visible = true;
					this.lblPurCost.Visible = true;
				}
				else
				{
					this.label46.Visible = false;
					this.lblLPurCost.Visible = false;
					this.label73.Visible = false;
					this.lblPurGST.Visible = false;
					this.label74.Visible = false;
					this.lblPurCost.Visible = false;
				}
				bool flag6 = this.showmrp == "True";
				if (flag6)
				{
					this.label21.Visible = true;
					this.lblMRP.Visible = true;
				}
				else
				{
					this.label21.Visible = false;
					this.lblMRP.Visible = false;
				}
			}
			catch (SqlException ex)
			{
				MessageBox.Show(ex.Message, "ERROR 3168", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex2)
			{
				MessageBox.Show(ex2.Message, "ERROR 3172", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				this.con.Close();
			}
		}

		/// <summary>
		/// Calls SP_EDSELECT for the pole display settings of this machine and firm and reads the
		/// results through output parameters. When the pole display is active, it shows the two
		/// message lines on it.
		/// </summary>
		private void PDSELECT()
		{
			try
			{
				this.cmd = new SqlCommand("SP_EDSELECT", this.mcon);
				this.cmd.CommandType = CommandType.StoredProcedure;
				this.cmd.Parameters.AddWithValue("@Action", "Pole Display");
				this.cmd.Parameters.AddWithValue("@EDType", "Pole Display");
				this.cmd.Parameters.AddWithValue("@MName", this.mname);
				this.cmd.Parameters.AddWithValue("@Firm", this.firm);
				// Each output parameter needs an explicit type and, for strings, a size. Without a
				// size, a string output parameter is rejected when the command runs.
				this.cmd.Parameters.Add("@ActivatePD", SqlDbType.Bit);
				this.cmd.Parameters.Add("@ActivateCD", SqlDbType.Bit);
				this.cmd.Parameters.Add("@MsgL1", SqlDbType.NVarChar, 45);
				this.cmd.Parameters.Add("@MsgL2", SqlDbType.NVarChar, 45);
				this.cmd.Parameters.Add("@SetDefault", SqlDbType.Bit);
				this.cmd.Parameters.Add("@ComPort", SqlDbType.VarChar, 15);
				this.cmd.Parameters.Add("@CodePage", SqlDbType.VarChar, 12);
				this.cmd.Parameters.Add("@ScreenNo", SqlDbType.Int);
				this.cmd.Parameters.Add("@POSScreenDisplay", SqlDbType.Bit);
				this.cmd.Parameters.Add("@BillQRDisplay", SqlDbType.Bit);
				this.cmd.Parameters.Add("@DefaultScreenDisplay", SqlDbType.Bit);
				this.cmd.Parameters.Add("@StartSequence", SqlDbType.Int);
				this.cmd.Parameters.Add("@EndSequence", SqlDbType.Int);
				this.cmd.Parameters.Add("@OutputString", SqlDbType.NVarChar, 45);
				this.cmd.Parameters.Add("@CommParameterSetting", SqlDbType.VarChar, 45);
				this.cmd.Parameters.Add("@SerialPort", SqlDbType.VarChar, 20);
				this.cmd.Parameters.Add("@TEXTRETURN", SqlDbType.VarChar, 35);
				this.cmd.Parameters["@ActivatePD"].Direction = ParameterDirection.Output;
				this.cmd.Parameters["@ActivateCD"].Direction = ParameterDirection.Output;
				this.cmd.Parameters["@MsgL1"].Direction = ParameterDirection.Output;
				this.cmd.Parameters["@MsgL2"].Direction = ParameterDirection.Output;
				this.cmd.Parameters["@SetDefault"].Direction = ParameterDirection.Output;
				this.cmd.Parameters["@ComPort"].Direction = ParameterDirection.Output;
				this.cmd.Parameters["@CodePage"].Direction = ParameterDirection.Output;
				this.cmd.Parameters["@ScreenNo"].Direction = ParameterDirection.Output;
				this.cmd.Parameters["@POSScreenDisplay"].Direction = ParameterDirection.Output;
				this.cmd.Parameters["@BillQRDisplay"].Direction = ParameterDirection.Output;
				this.cmd.Parameters["@DefaultScreenDisplay"].Direction = ParameterDirection.Output;
				this.cmd.Parameters["@StartSequence"].Direction = ParameterDirection.Output;
				this.cmd.Parameters["@EndSequence"].Direction = ParameterDirection.Output;
				this.cmd.Parameters["@OutputString"].Direction = ParameterDirection.Output;
				this.cmd.Parameters["@CommParameterSetting"].Direction = ParameterDirection.Output;
				this.cmd.Parameters["@SerialPort"].Direction = ParameterDirection.Output;
				this.cmd.Parameters["@TEXTRETURN"].Direction = ParameterDirection.Output;
				// ExecuteNonQuery needs the connection opened by hand, unlike the adapter fills
				// above. The finally block closes mcon again, which does nothing harmful on a
				// connection that is already closed.
				this.mcon.Open();
				this.cmd.ExecuteNonQuery();
				this.mcon.Close();
				// A non-empty @TEXTRETURN is taken to mean that settings were found. When it is
				// empty, every display field keeps its previous value.
				bool flag = !string.IsNullOrEmpty(this.cmd.Parameters["@TEXTRETURN"].Value.ToString());
				if (flag)
				{
					this.pdactivate = this.cmd.Parameters["@ActivatePD"].Value.ToString();
					this.cdactivate = this.cmd.Parameters["@ActivateCD"].Value.ToString();
					this.pdtext1 = this.cmd.Parameters["@MsgL1"].Value.ToString();
					this.pdtext2 = this.cmd.Parameters["@MsgL2"].Value.ToString();
					this.pddefmsg = this.cmd.Parameters["@SetDefault"].Value.ToString();
					this.comport = this.cmd.Parameters["@ComPort"].Value.ToString();
					this.codepage = this.cmd.Parameters["@CodePage"].Value.ToString();
					// screenno later indexes Screen.AllScreens. A value of 1, for example, picks
					// the second monitor. A non-numeric value throws here and is reported under
					// ERROR 3252.
					this.screenno = Convert.ToInt32(this.cmd.Parameters["@ScreenNo"].Value.ToString());
					this.posscreendisplay = this.cmd.Parameters["@POSScreenDisplay"].Value.ToString();
					this.billqrdisplay = this.cmd.Parameters["@BillQRDisplay"].Value.ToString();
					// CLEAR runs before DISPLAY, so the two configured lines replace whatever was
					// on the pole display.
					bool flag2 = this.pdactivate.Equals("True");
					if (flag2)
					{
						this.CLEAR();
						this.DISPLAY(this.pdtext1, this.pdtext2);
					}
				}
			}
			catch (SqlException ex)
			{
				MessageBox.Show(ex.Message, "ERROR 3248", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex2)
			{
				MessageBox.Show(ex2.Message, "ERROR 3252", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				this.mcon.Close();
			}
		}

		/// <summary>
		/// Opens the customer-facing sale display on the monitor numbered screenno and fills it
		/// before showing it. It relies on PDSELECT having set screenno.
		/// </summary>
		private void EXTENDEDDISPLAY()
		{
			try
			{
				this.saleCustomerDisplay = new SaleCustomerDisplay();
				// The display form gets a reference back to this form, presumably so its load
				// methods can read the current bill.
				this.saleCustomerDisplay.pOSBilling = this;
				Screen[] screen = Screen.AllScreens;
				// Manual start position is required. Without it, Windows would place the form
				// itself and ignore the bounds set next.
				this.saleCustomerDisplay.StartPosition = FormStartPosition.Manual;
				// If screenno is outside the range of attached monitors, the array index throws
				// and the empty catch drops the error, so no display appears.
				this.setFormLocation(this.saleCustomerDisplay, screen[this.screenno]);
				this.saleCustomerDisplay.LOADITEMLISTVALUE();
				this.saleCustomerDisplay.LOADVALUE();
				this.saleCustomerDisplay.Show();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Sizes and places the form to cover the given screen's full bounds, taskbar area
		/// included.
		/// </summary>
		private void setFormLocation(Form form, Screen screen)
		{
			try
			{
				Rectangle rect = screen.Bounds;
				form.SetBounds(rect.X, rect.Y, rect.Width, rect.Height);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Closes the companion windows tied to this billing form when it closes.
		/// </summary>
		private void POS_Billing_FormClosed(object sender, FormClosedEventArgs e)
		{
			Login loginform = (Login)base.MdiParent;
			// The customer display is closed only when both the customer display flag and the POS
			// screen display flag are "True". Both values come from PDSELECT.
			bool flag = this.cdactivate.Equals("True") && this.posscreendisplay.Equals("True");
			if (flag)
			{
				this.saleCustomerDisplay.Close();
			}
			// The payment QR and MSMODE windows are looked up by form name in
			// Application.OpenForms, and each is closed only when its checkbox is ticked.
			bool @checked = this.chkPaymentQR.Checked;
			if (@checked)
			{
				((PAYMENTQRCODE)Application.OpenForms["PAYMENTQRCODE"]).Close();
			}
			bool checked2 = this.chkMSMode.Checked;
			if (checked2)
			{
				((MSMODE)Application.OpenForms["MSMODE"]).Close();
			}
		}

		/// <summary>
		/// Gets the next customer code from the GETCUSTSERIES procedure into txtCustomer and
		/// switches the customer option to rbtnCUSTN first.
		/// </summary>
		private void GETCUSTSERIES()
		{
			try
			{
				this.rbtnCUSTN.Checked = true;
				this.cmd = new SqlCommand("GETCUSTSERIES", this.con);
				this.cmd.CommandType = CommandType.StoredProcedure;
				this.cmd.Parameters.AddWithValue("@Transaction_Description", "Customer Code");
				this.cmd.Parameters.Add("@CurrSeries", SqlDbType.VarChar, 30);
				this.cmd.Parameters["@CurrSeries"].Direction = ParameterDirection.Output;
				this.con.Open();
				this.cmd.ExecuteNonQuery();
				this.con.Close();
				// The value of an output parameter can only be read after ExecuteNonQuery has run.
				// Reading it before would give null.
				this.txtCustomer.Text = this.cmd.Parameters["@CurrSeries"].Value.ToString();
			}
			catch (SqlException ex)
			{
				MessageBox.Show(ex.Message);
			}
			catch (Exception ex2)
			{
				MessageBox.Show(ex2.Message);
			}
			finally
			{
				this.con.Close();
			}
		}

		/// <summary>
		/// Does the same as GETCUSTSERIES, but writes the code into txtConsCustCode instead of
		/// txtCustomer.
		/// </summary>
		private void GETCONSCUSTSERIES()
		{
			try
			{
				this.rbtnCUSTN.Checked = true;
				this.cmd = new SqlCommand("GETCUSTSERIES", this.con);
				this.cmd.CommandType = CommandType.StoredProcedure;
				this.cmd.Parameters.AddWithValue("@Transaction_Description", "Customer Code");
				this.cmd.Parameters.Add("@CurrSeries", SqlDbType.VarChar, 30);
				this.cmd.Parameters["@CurrSeries"].Direction = ParameterDirection.Output;
				this.con.Open();
				this.cmd.ExecuteNonQuery();
				this.con.Close();
				this.txtConsCustCode.Text = this.cmd.Parameters["@CurrSeries"].Value.ToString();
			}
			catch (SqlException ex)
			{
				MessageBox.Show(ex.Message);
			}
			catch (Exception ex2)
			{
				MessageBox.Show(ex2.Message);
			}
			finally
			{
				this.con.Close();
			}
		}

		/// <summary>
		/// Loads the default customer through CUSTOMERDEFAULTSELECT. If there is none, it falls
		/// back to a new code from GETCUSTSERIES.
		/// </summary>
		private void GETDEFAULTCUST()
		{
			try
			{
				this.rbtnCUSTN.Checked = true;
				// This method uses its own cmdGCD field instead of cmd, so GETCUSTSERIES, which
				// reassigns cmd, does not overwrite this command.
				this.cmdGCD = new SqlCommand("CUSTOMERDEFAULTSELECT", this.con);
				this.cmdGCD.CommandType = CommandType.StoredProcedure;
				this.cmdGCD.Parameters.AddWithValue("@Action", "BILLDEFCUST");
				this.cmdGCD.Parameters.AddWithValue("@DefCust", "Y");
				this.cmdGCD.Parameters.AddWithValue("@Cust_Status", "InActive");
				this.cmdGCD.Parameters.Add("@GCust_Code", SqlDbType.VarChar, 20);
				this.cmdGCD.Parameters.Add("@GCust_MobileNo", SqlDbType.VarChar, 20);
				this.cmdGCD.Parameters.Add("@TEXTRETURN", SqlDbType.VarChar, 35);
				this.cmdGCD.Parameters["@GCust_Code"].Direction = ParameterDirection.Output;
				this.cmdGCD.Parameters["@GCust_MobileNo"].Direction = ParameterDirection.Output;
				this.cmdGCD.Parameters["@TEXTRETURN"].Direction = ParameterDirection.Output;
				this.con.Open();
				this.cmdGCD.ExecuteNonQuery();
				this.con.Close();
				// Here an empty @TEXTRETURN means a default customer was returned, the opposite of
				// the check in PDSELECT.
				bool flag = string.IsNullOrEmpty(this.cmdGCD.Parameters["@TEXTRETURN"].Value.ToString());
				if (flag)
				{
					this.set = this.cmdGCD.Parameters["@GCust_Code"].Value.ToString();
					this.txtCustomer.Text = this.set;
					// GETPASSVALUECUST is given the text box after its text has been set to the
					// default code.
					this.GETPASSVALUECUST(this.txtCustomer);
					// Focus moves to the contact number field only when scmc is exactly "Both".
					bool flag2 = this.scmc == "Both";
					if (flag2)
					{
						this.ActiveControl = this.txtContactNo;
					}
				}
				else
				{
					this.GETCUSTSERIES();
				}
			}
			catch (SqlException ex)
			{
				MessageBox.Show(ex.Message);
			}
			catch (Exception ex2)
			{
				MessageBox.Show(ex2.Message);
			}
			finally
			{
				this.con.Close();
			}
		}

		/// <summary>
		/// Entry point for adding one item line from outside this form. The line's index, quantity,
		/// GST, rate, discount, percentage, unit value and unit type are stored in the qr fields,
		/// and then the add sequence starts.
		/// </summary>
		public void PassValueQOVER(int gcurrindex, string passqty, string gcurrgst, string gcurrrate, string gcurrdisc, string gcurrcper, decimal gcurruc, string gcurrunittype)
		{
			this.qrcurrindex = gcurrindex;
			this.qrpassqty = passqty;
			this.qrcurrgst = gcurrgst;
			this.qrcurrrate = gcurrrate;
			this.qrcurrdisc = gcurrdisc;
			this.qrcurrcper = gcurrcper;
			this.qrcurruc = gcurruc;
			this.qrcurrunittype = gcurrunittype;
			this.QRADDITEM();
		}

		private void QRADDITEM()
		{
			// The rate is copied into itemrateget before the grid step, which reads it from there.
			this.itemrateget = this.qrcurrrate;
			this.QRaddItemGrid();
		}

		/// <summary>
		/// Makes sure the bill has a number, then runs QRGetVAT and then QRGetCalculate. If
		/// txtBillNo already holds text, the number is kept and no series call is made.
		/// </summary>
		private void QRaddItemGrid()
		{
			try
			{
				// sbs decides which series to draw from. "Y" sends @SBS "Y" with @Type "1", and
				// any other value sends "N" with "0". All other parameters are the same in both
				// branches.
				bool flag = this.sbs == "Y";
				if (flag)
				{
					bool flag2 = !string.IsNullOrEmpty(this.txtBillNo.Text.Trim());
					if (flag2)
					{
						this.QRGetVAT();
						this.QRGetCalculate();
					}
					else
					{
						this.cmd = new SqlCommand("GETSERIES", this.con);
						this.cmd.CommandType = CommandType.StoredProcedure;
						this.cmd.Parameters.AddWithValue("@OrderBill", this.type);
						this.cmd.Parameters.AddWithValue("@POS_Code", this.getposcode);
						this.cmd.Parameters.AddWithValue("@SBS", "Y");
						this.cmd.Parameters.AddWithValue("@Type", "1");
						this.cmd.Parameters.AddWithValue("@Session", this.session);
						this.cmd.Parameters.AddWithValue("@Firm", this.firm);
						this.cmd.Parameters.Add("@CurrSeries", SqlDbType.VarChar, 30);
						this.cmd.Parameters.Add("@Manual", SqlDbType.VarChar, 10);
						this.cmd.Parameters["@CurrSeries"].Direction = ParameterDirection.Output;
						this.cmd.Parameters["@Manual"].Direction = ParameterDirection.Output;
						this.con.Open();
						this.cmd.ExecuteNonQuery();
						this.con.Close();
						// The number is written into txtBillNo, so the next line added to this
						// bill skips the series call.
						this.txtBillNo.Text = this.cmd.Parameters["@CurrSeries"].Value.ToString();
						this.QRGetVAT();
						this.QRGetCalculate();
					}
				}
				else
				{
					bool flag3 = !string.IsNullOrEmpty(this.txtBillNo.Text.Trim());
					if (flag3)
					{
						this.QRGetVAT();
						this.QRGetCalculate();
					}
					else
					{
						this.cmd = new SqlCommand("GETSERIES", this.con);
						this.cmd.CommandType = CommandType.StoredProcedure;
						this.cmd.Parameters.AddWithValue("@OrderBill", this.type);
						this.cmd.Parameters.AddWithValue("@POS_Code", this.getposcode);
						this.cmd.Parameters.AddWithValue("@SBS", "N");
						this.cmd.Parameters.AddWithValue("@Type", "0");
						this.cmd.Parameters.AddWithValue("@Session", this.session);
						this.cmd.Parameters.AddWithValue("@Firm", this.firm);
						this.cmd.Parameters.Add("@CurrSeries", SqlDbType.VarChar, 30);
						this.cmd.Parameters.Add("@Manual", SqlDbType.VarChar, 10);
						this.cmd.Parameters["@CurrSeries"].Direction = ParameterDirection.Output;
						this.cmd.Parameters["@Manual"].Direction = ParameterDirection.Output;
						this.con.Open();
						this.cmd.ExecuteNonQuery();
						this.con.Close();
						this.txtBillNo.Text = this.cmd.Parameters["@CurrSeries"].Value.ToString();
						this.QRGetVAT();
						this.QRGetCalculate();
					}
				}
			}
			catch (SqlException ex)
			{
				MessageBox.Show(ex.Message, "Error 3532", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex2)
			{
				MessageBox.Show(ex2.Message, "Error 3536", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				this.con.Close();
			}
		}
	}
}

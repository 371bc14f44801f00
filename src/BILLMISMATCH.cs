/*
 * Compares billing totals in APOS_Billing with those in APOS_BillPrint for one POS, a date range
 * and an optional bill status, behind a "security assist" passphrase check. On load the form reads
 * session, firm and a date from its owner window's title, builds the connection, fills the POS
 * list and works out a location, leaving Check and Close disabled. btnAUTHORIZE_Click compares the
 * typed text with the decrypted stored value and, on a match, enables Check and Close and
 * optionally the controls through which btnGENERATE_Click replaces the stored value.
 * btnCHECK_Click runs paired queries on both tables and writes each result into a B/BP text box
 * pair. All handlers share one connection and the cmd, da and ds fields, which are replaced on
 * every query.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using System.Net.Mail;
using Microsoft.VisualBasic;
using POS.Class;
using POS.Properties;
namespace POS
{
	public class BILLMISMATCH : Form
	{
		/// <summary>
		/// Replaced in BILLMISMATCH_Load by a connection built from dlac's connection string.
		/// SqlDataAdapter.Fill opens and closes it by itself, so only btnGENERATE_Click opens it
		/// explicitly; every handler's finally block closes it.
		/// </summary>
		private SqlConnection con = new SqlConnection();

		/// <summary>
		/// Scratch command, data adapter and data set, overwritten before each query, so they only
		/// ever hold the result of the most recent query of whichever handler ran last.
		/// </summary>
		private SqlCommand cmd;

		private SqlDataAdapter da;

		private DataSet ds;

		/// <summary>
		/// CreateConnection(firm, session) must run on this object before its SqlCon is read for
		/// the connection string.
		/// </summary>
		private DataLAccess dlac = new DataLAccess();

		/// <summary>
		/// Text matching digits-dash-digits taken from the owner title, sent as the Session filter
		/// in every billing query.
		/// </summary>
		private string session;

		/// <summary>
		/// Text between "-&gt;" and "-@-" in the owner title, trimmed; used as the Firm filter and
		/// passed to CreateConnection.
		/// </summary>
		private string firm;

		private string mname;

		/// <summary>
		/// First digits/digits/digits run found anywhere in the owner title.
		/// </summary>
		private string currdate;

		/// <summary>
		/// Text of the Active column for the "SD POS" attribute of this machine and firm, or
		/// "False" when no row exists; it chooses which table fills the POS list.
		/// </summary>
		private string spd;

		/// <summary>
		/// Location flagged Default_Set='True', the fallback for defloc when the chosen POS has no
		/// assigned location.
		/// </summary>
		private string assignloc;

		/// <summary>
		/// Location sent to every billing query: the one assigned to the POS shown in cmbPOS, or
		/// assignloc if none is assigned.
		/// </summary>
		private string defloc;

		/// <summary>
		/// Encrypted form of a newly typed passphrase, written to PCS_SECURITYASSIST by
		/// btnGENERATE_Click.
		/// </summary>
		private string encryptsecurityassist;

		/// <summary>
		/// Encrypted value read from PCS_SECURITYASSIST for comparison; if the table has no rows it
		/// keeps whatever it held before.
		/// </summary>
		private string encryptsecurityassistcheck;

		private IContainer components;

		private ToolStrip toolStrip1;

		private ToolStripButton toolStripClose;

		private ToolStripButton toolStripNew;

		private ToolStripButton toolStripAlert;

		private ToolStripButton toolStripPrint;

		private Label label1;

		private Label label2;

		private Label label3;

		/// <summary>
		/// Its Text, trimmed, is the POS_Code filter, so a typed value works as well as a chosen
		/// item.
		/// </summary>
		private ComboBox cmbPOS;

		private DateTimePicker dateFROM;

		private DateTimePicker dateTO;

		private Button btnCHECK;

		private Button btnCLOSE;

		/// <summary>
		/// Each "B" box holds a value from APOS_Billing and the matching "BP" box the same measure
		/// from APOS_BillPrint; the form shows them side by side and computes no difference.
		/// </summary>
		private TextBox txtTAXAMTB;

		private TextBox txtTAXAMTBP;

		private TextBox txtNONTAXAMTB;

		private TextBox txtNONTAXAMTBP;

		private TextBox txtAMOUNTB;

		private TextBox txtAMOUNTBP;

		private Label label4;

		private Label label5;

		private Label label6;

		private Label label7;

		private Label label8;

		private Label label9;

		private Panel panel1;

		/// <summary>
		/// Its exact text is either "ALL", which drops the status filter, or the Bill_Status value
		/// matched in the queries.
		/// </summary>
		private ComboBox cmbBILLSTATUS;

		private Label label10;

		private Label label11;

		private Label label12;

		private TextBox txtTBILLB;

		private TextBox txtTBILLBP;

		private Label label13;

		/// <summary>
		/// Sum of Round_Value from APOS_BillPrint only; there is no Billing counterpart.
		/// </summary>
		private TextBox txtRNDVALUE;

		private Label label14;

		/// <summary>
		/// Passphrase entry checked by btnAUTHORIZE_Click; a correct entry unlocks Check and Close.
		/// </summary>
		private TextBox txtSECURITYASSIST;

		private Button btnAUTHORIZE;

		private Button btnGENERATE;

		/// <summary>
		/// Stays disabled, along with btnGENERATE, until an authorized user agrees to set a new
		/// passphrase.
		/// </summary>
		private TextBox txtSECURITYASSISTGEN;

		private Label label15;

		public BILLMISMATCH()
		{
			this.InitializeComponent();
		}

		

		/// <summary>
		/// Runs when the form loads. The hard cast requires the owner to be a Login, and a null
		/// owner or a failed cast throws, so the message box shows the error and the rest of the
		/// setup is skipped. Any exception leaves whatever fields were already set, and the buttons
		/// stay disabled.
		/// </summary>
		private void BILLMISMATCH_Load(object sender, EventArgs e)
		{
			try
			{
				Login login = (Login)base.Owner;
				string text = base.Owner.Text;
				// Starts one character after the first "--", at its second dash; if "--" is
				// missing, IndexOf gives -1 and the substring is the whole title. In a title
				// ending "-- 3-4", the regex below yields session "3-4".
				string text2 = text.Substring(text.IndexOf("--") + 1);
				Regex regex = new Regex("(\\d+)[-](\\d+)");
				Match match = regex.Match(text2);
				this.session = match.Value;
				// The lazy group stops at the first "-@-", so a title containing "-> Alpha -@-"
				// gives firm "Alpha" once trimmed.
				string pattern = "->(.*?)-@-";
				Match match2 = Regex.Match(text, pattern);
				this.firm = match2.Groups[1].Value.Trim();
				this.dlac.CreateConnection(this.firm, this.session);
				this.con = new SqlConnection(this.dlac.SqlCon.ConnectionString);
				// Searches the full title rather than text2, taking the first match of the form
				// digits/digits/digits.
				Regex regex2 = new Regex("(\\d+)[/](\\d+)[/](\\d+)");
				Match match3 = regex2.Match(text);
				this.currdate = match3.Value;
				this.mname = Environment.MachineName;
				// Check and Close stay disabled until btnAUTHORIZE_Click accepts the passphrase;
				// the generate controls stay disabled until that user also confirms the prompt.
				this.btnCHECK.Enabled = false;
				this.btnCLOSE.Enabled = false;
                this.txtSECURITYASSISTGEN.Enabled  = false;
                this.btnGENERATE.Enabled  = false;
                this.cmd = new SqlCommand("ATTRIBUTESRECORD", this.con);
				this.cmd.CommandType = System.Data.CommandType.StoredProcedure;
				this.da = new SqlDataAdapter(this.cmd);
				this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "SD POS");
				this.da.SelectCommand.Parameters.AddWithValue("@Machine_Name", this.mname);
				this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
				this.ds = new DataSet();
				this.da.Fill(this.ds, "APOS_Attributes");
				// An empty result is treated as inactive, so a machine with no attribute row falls
				// into the APOS_SaleInfo branch.
				if (this.ds.Tables["APOS_Attributes"].Rows.Count > 0)
				{
					this.spd = this.ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
				}
				else
				{
					this.spd = "False";
				}
				// Exact, case-sensitive comparison: any value other than "False" takes the
				// AUTO_CDPOS branch.
				if (this.spd == "False")
				{
					string selectCommandText = "select POS_Code from APOS_SaleInfo where Firm=@Firm";
					this.da = new SqlDataAdapter(selectCommandText, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.ds = new DataSet();
					this.da.Fill(this.ds, "APOS_SaleInfo");
					if (this.ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
					{
						this.cmbPOS.DataSource = this.ds.Tables["APOS_SaleInfo"];
						this.cmbPOS.DisplayMember = "POS_Code";
						// Selects the first POS code so that the location lookup below has a value
						// to query.
						this.cmbPOS.SelectedIndex = 0;
					}
				}
				else
				{
					string selectCommandText = "select POSNAME from AUTO_CDPOS";
					this.da = new SqlDataAdapter(selectCommandText, this.con);
					this.ds = new DataSet();
					this.da.Fill(this.ds);
					if (this.ds.Tables[0].Rows.Count > 0)
					{
						this.cmbPOS.DataSource = this.ds.Tables[0];
						this.cmbPOS.DisplayMember = "POSNAME";
						// Clears the selection first; the default POS is then applied through Text
						// so the combo shows it even if binding would pick another item.
						this.cmbPOS.SelectedIndex = -1;
					}
					string selectCommandText2 = "select POSNAME from AUTO_CDPOS where PDEFAULT='Y'";
					this.da = new SqlDataAdapter(selectCommandText2, this.con);
					this.ds = new DataSet();
					this.da.Fill(this.ds);
					if (this.ds.Tables[0].Rows.Count > 0)
					{
						this.cmbPOS.Text = this.ds.Tables[0].Rows[0]["POSNAME"].ToString();
					}
				}
				string selectCommandText3 = "select Location from APOS_DefaultLocation where Default_Set='True'";
				this.da = new SqlDataAdapter(selectCommandText3, this.con);
				this.ds = new DataSet();
				this.da.Fill(this.ds, "APOS_DefaultLocation");
				// Tables[0] is the same table filled under the name "APOS_DefaultLocation"; if no
				// row matches, assignloc stays unset.
				if (this.ds.Tables[0].Rows.Count > 0)
				{
					this.assignloc = this.ds.Tables["APOS_DefaultLocation"].Rows[0]["Location"].ToString();
				}
				string selectCommandText4 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code";
				this.da = new SqlDataAdapter(selectCommandText4, this.con);
				// Uses the POS chosen just above, so this lookup must follow the POS list filling.
				this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.cmbPOS.Text.Trim());
				this.ds = new DataSet();
				this.da.Fill(this.ds);
				if (this.ds.Tables[0].Rows.Count > 0)
				{
					this.defloc = this.ds.Tables[0].Rows[0]["Location"].ToString();
				}
				else
				{
					this.defloc = this.assignloc;
				}
			}
			catch (SqlException ex)
			{
				MessageBox.Show(ex.Message.ToString());
			}
			catch (Exception ex2)
			{
				MessageBox.Show(ex2.Message.ToString());
			}
			finally
			{
				this.con.Close();
			}
		}

		private void btnCHECK_Click(object sender, EventArgs e)
		{
			try
			{
				string selectCommandText0 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code";
				this.da = new SqlDataAdapter(selectCommandText0, this.con);
				this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.cmbPOS.Text.Trim());
				this.ds = new DataSet();
				this.da.Fill(this.ds);
				// Same rule as at load: the POS's assigned location, or the default location when
				// the POS has none.
				this.defloc = (this.ds.Tables[0].Rows.Count > 0) ? this.ds.Tables[0].Rows[0]["Location"].ToString() : this.assignloc;
				if (this.cmbBILLSTATUS.Text.Trim().Equals("ALL"))
				{
					string selectCommandText = "select count(Distinct Bill_No) as TOTBILL from APOS_Billing where Date between @FRMDATE and @TODATE and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
					this.da = new SqlDataAdapter(selectCommandText, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(this.dateFROM.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(this.dateTO.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.cmbPOS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@Location", this.defloc);
					this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.ds = new DataSet();
					this.da.Fill(this.ds);
					// An aggregate query without GROUP BY always returns exactly one row, so the
					// "0" and "0.00" fallbacks in this method are not reached; COUNT gives 0 on no
					// matches, while SUM gives NULL, which DBNull.ToString() shows as an empty
					// box.
					if (this.ds.Tables[0].Rows.Count > 0)
					{
						this.txtTBILLB.Text = this.ds.Tables[0].Rows[0]["TOTBILL"].ToString();
					}
					else
					{
						this.txtTBILLB.Text = "0";
					}
					string selectCommandText2 = "select count(Distinct Bill_No) as TOTBILL from APOS_BillPrint where Date between @FRMDATE and @TODATE and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
					this.da = new SqlDataAdapter(selectCommandText2, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(this.dateFROM.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(this.dateTO.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.cmbPOS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@Location", this.defloc);
					this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.ds = new DataSet();
					this.da.Fill(this.ds);
					if (this.ds.Tables[0].Rows.Count > 0)
					{
						this.txtTBILLBP.Text = this.ds.Tables[0].Rows[0]["TOTBILL"].ToString();
					}
					else
					{
						this.txtTBILLBP.Text = "0";
					}
					// Casting to Float makes each sum a double, shown with the default formatting,
					// so 10.50 plus 2.00 appears as 12.5 rather than 12.50.
					string selectCommandText3 = "select SUM(CAST(Taxable_Amt as Float)) as TAXAMT from APOS_Billing where Date between @FRMDATE and @TODATE and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
					this.da = new SqlDataAdapter(selectCommandText3, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(this.dateFROM.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(this.dateTO.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.cmbPOS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@Location", this.defloc);
					this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.ds = new DataSet();
					this.da.Fill(this.ds);
					if (this.ds.Tables[0].Rows.Count > 0)
					{
						this.txtTAXAMTB.Text = this.ds.Tables[0].Rows[0]["TAXAMT"].ToString();
					}
					else
					{
						this.txtTAXAMTB.Text = "0.00";
					}
					string selectCommandText4 = "select SUM(CAST(Taxable_Amt as Float)) as TAXAMT from APOS_BillPrint where Date between @FRMDATE and @TODATE and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
					this.da = new SqlDataAdapter(selectCommandText4, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(this.dateFROM.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(this.dateTO.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.cmbPOS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@Location", this.defloc);
					this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.ds = new DataSet();
					this.da.Fill(this.ds);
					if (this.ds.Tables[0].Rows.Count > 0)
					{
						this.txtTAXAMTBP.Text = this.ds.Tables[0].Rows[0]["TAXAMT"].ToString();
					}
					else
					{
						this.txtTAXAMTBP.Text = "0.00";
					}
					string selectCommandText5 = "select SUM(CAST(NonTax_Amt as Float)) as NTAXAMT from APOS_Billing where Date between @FRMDATE and @TODATE and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
					this.da = new SqlDataAdapter(selectCommandText5, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(this.dateFROM.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(this.dateTO.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.cmbPOS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@Location", this.defloc);
					this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.ds = new DataSet();
					this.da.Fill(this.ds);
					if (this.ds.Tables[0].Rows.Count > 0)
					{
						this.txtNONTAXAMTB.Text = this.ds.Tables[0].Rows[0]["NTAXAMT"].ToString();
					}
					else
					{
						this.txtNONTAXAMTB.Text = "0.00";
					}
					string selectCommandText6 = "select SUM(CAST(NonTax_Amt as Float)) as NTAXAMT from APOS_BillPrint where Date between @FRMDATE and @TODATE and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
					this.da = new SqlDataAdapter(selectCommandText6, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(this.dateFROM.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(this.dateTO.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.cmbPOS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@Location", this.defloc);
					this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.ds = new DataSet();
					this.da.Fill(this.ds);
					if (this.ds.Tables[0].Rows.Count > 0)
					{
						this.txtNONTAXAMTBP.Text = this.ds.Tables[0].Rows[0]["NTAXAMT"].ToString();
					}
					else
					{
						this.txtNONTAXAMTBP.Text = "0.00";
					}
					string selectCommandText7 = "select SUM(CAST(Round_Value as Float)) as BRNDVAL from APOS_BillPrint where Date between @FRMDATE and @TODATE and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
					this.da = new SqlDataAdapter(selectCommandText7, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(this.dateFROM.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(this.dateTO.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.cmbPOS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@Location", this.defloc);
					this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.ds = new DataSet();
					this.da.Fill(this.ds);
					if (this.ds.Tables[0].Rows.Count > 0)
					{
						this.txtRNDVALUE.Text = this.ds.Tables[0].Rows[0]["BRNDVAL"].ToString();
					}
					else
					{
						this.txtRNDVALUE.Text = "0.00";
					}
					// The Billing amount is summed from NetAmount while the BillPrint amount below
					// is summed from Amount; these are the two figures shown in the AMOUNT(B) and
					// AMOUNT(BP) boxes.
					string selectCommandText8 = "select SUM(CAST(NetAmount as Float)) as BAMT from APOS_Billing where Date between @FRMDATE and @TODATE and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
					this.da = new SqlDataAdapter(selectCommandText8, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(this.dateFROM.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(this.dateTO.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.cmbPOS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@Location", this.defloc);
					this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.ds = new DataSet();
					this.da.Fill(this.ds);
					if (this.ds.Tables[0].Rows.Count > 0)
					{
						this.txtAMOUNTB.Text = this.ds.Tables[0].Rows[0]["BAMT"].ToString();
					}
					else
					{
						this.txtAMOUNTB.Text = "0.00";
					}
					string selectCommandText9 = "select SUM(CAST(Amount as Float)) as BAMT from APOS_BillPrint where Date between @FRMDATE and @TODATE and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
					this.da = new SqlDataAdapter(selectCommandText9, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(this.dateFROM.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(this.dateTO.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.cmbPOS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@Location", this.defloc);
					this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.ds = new DataSet();
					this.da.Fill(this.ds);
					if (this.ds.Tables[0].Rows.Count > 0)
					{
						this.txtAMOUNTBP.Text = this.ds.Tables[0].Rows[0]["BAMT"].ToString();
					}
					else
					{
						this.txtAMOUNTBP.Text = "0.00";
					}
				}
				else
				{
					string selectCommandText10 = "select count(Distinct Bill_No) as TOTBILL from APOS_Billing where Date between @FRMDATE and @TODATE and Bill_Status=@Bill_Status and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
					this.da = new SqlDataAdapter(selectCommandText10, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(this.dateFROM.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(this.dateTO.Text));
					// Matched exactly against the trimmed combo text, such as "Paid" or
					// "Cancelled"; a typed value that matches no stored status gives a count of 0
					// and empty sums.
					this.da.SelectCommand.Parameters.AddWithValue("@Bill_Status", this.cmbBILLSTATUS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.cmbPOS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@Location", this.defloc);
					this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.ds = new DataSet();
					this.da.Fill(this.ds);
					if (this.ds.Tables[0].Rows.Count > 0)
					{
						this.txtTBILLB.Text = this.ds.Tables[0].Rows[0]["TOTBILL"].ToString();
					}
					else
					{
						this.txtTBILLB.Text = "0";
					}
					string selectCommandText11 = "select count(Distinct Bill_No) as TOTBILL from APOS_BillPrint where Date between @FRMDATE and @TODATE and Bill_Status=@Bill_Status and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
					this.da = new SqlDataAdapter(selectCommandText11, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(this.dateFROM.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(this.dateTO.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@Bill_Status", this.cmbBILLSTATUS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.cmbPOS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@Location", this.defloc);
					this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.ds = new DataSet();
					this.da.Fill(this.ds);
					if (this.ds.Tables[0].Rows.Count > 0)
					{
						this.txtTBILLBP.Text = this.ds.Tables[0].Rows[0]["TOTBILL"].ToString();
					}
					else
					{
						this.txtTBILLBP.Text = "0";
					}
					string selectCommandText12 = "select SUM(CAST(Taxable_Amt as Float)) as TAXAMT from APOS_Billing where Date between @FRMDATE and @TODATE and Bill_Status=@Bill_Status and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
					this.da = new SqlDataAdapter(selectCommandText12, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(this.dateFROM.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(this.dateTO.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@Bill_Status", this.cmbBILLSTATUS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.cmbPOS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@Location", this.defloc);
					this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.ds = new DataSet();
					this.da.Fill(this.ds);
					if (this.ds.Tables[0].Rows.Count > 0)
					{
						this.txtTAXAMTB.Text = this.ds.Tables[0].Rows[0]["TAXAMT"].ToString();
					}
					else
					{
						this.txtTAXAMTB.Text = "0.00";
					}
					string selectCommandText13 = "select SUM(CAST(Taxable_Amt as Float)) as TAXAMT from APOS_BillPrint where Date between @FRMDATE and @TODATE and Bill_Status=@Bill_Status and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
					this.da = new SqlDataAdapter(selectCommandText13, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(this.dateFROM.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(this.dateTO.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@Bill_Status", this.cmbBILLSTATUS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.cmbPOS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@Location", this.defloc);
					this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.ds = new DataSet();
					this.da.Fill(this.ds);
					if (this.ds.Tables[0].Rows.Count > 0)
					{
						this.txtTAXAMTBP.Text = this.ds.Tables[0].Rows[0]["TAXAMT"].ToString();
					}
					else
					{
						this.txtTAXAMTBP.Text = "0.00";
					}
					string selectCommandText14 = "select SUM(CAST(NonTax_Amt as Float)) as NTAXAMT from APOS_Billing where Date between @FRMDATE and @TODATE and Bill_Status=@Bill_Status and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
					this.da = new SqlDataAdapter(selectCommandText14, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(this.dateFROM.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(this.dateTO.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@Bill_Status", this.cmbBILLSTATUS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.cmbPOS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@Location", this.defloc);
					this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.ds = new DataSet();
					this.da.Fill(this.ds);
					if (this.ds.Tables[0].Rows.Count > 0)
					{
						this.txtNONTAXAMTB.Text = this.ds.Tables[0].Rows[0]["NTAXAMT"].ToString();
					}
					else
					{
						this.txtNONTAXAMTB.Text = "0.00";
					}
					string selectCommandText15 = "select SUM(CAST(NonTax_Amt as Float)) as NTAXAMT from APOS_BillPrint where Date between @FRMDATE and @TODATE and Bill_Status=@Bill_Status and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
					this.da = new SqlDataAdapter(selectCommandText15, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(this.dateFROM.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(this.dateTO.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@Bill_Status", this.cmbBILLSTATUS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.cmbPOS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@Location", this.defloc);
					this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.ds = new DataSet();
					this.da.Fill(this.ds);
					if (this.ds.Tables[0].Rows.Count > 0)
					{
						this.txtNONTAXAMTBP.Text = this.ds.Tables[0].Rows[0]["NTAXAMT"].ToString();
					}
					else
					{
						this.txtNONTAXAMTBP.Text = "0.00";
					}
					string selectCommandText16 = "select SUM(CAST(Round_Value as Float)) as BRNDVAL from APOS_BillPrint where Date between @FRMDATE and @TODATE and Bill_Status=@Bill_Status and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
					this.da = new SqlDataAdapter(selectCommandText16, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(this.dateFROM.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(this.dateTO.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@Bill_Status", this.cmbBILLSTATUS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.cmbPOS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@Location", this.defloc);
					this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.ds = new DataSet();
					this.da.Fill(this.ds);
					if (this.ds.Tables[0].Rows.Count > 0)
					{
						this.txtRNDVALUE.Text = this.ds.Tables[0].Rows[0]["BRNDVAL"].ToString();
					}
					else
					{
						this.txtRNDVALUE.Text = "0.00";
					}
					string selectCommandText17 = "select SUM(CAST(NetAmount as Float)) as BAMT from APOS_Billing where Date between @FRMDATE and @TODATE and Bill_Status=@Bill_Status and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
					this.da = new SqlDataAdapter(selectCommandText17, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(this.dateFROM.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(this.dateTO.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@Bill_Status", this.cmbBILLSTATUS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.cmbPOS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@Location", this.defloc);
					this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.ds = new DataSet();
					this.da.Fill(this.ds);
					if (this.ds.Tables[0].Rows.Count > 0)
					{
						this.txtAMOUNTB.Text = this.ds.Tables[0].Rows[0]["BAMT"].ToString();
					}
					else
					{
						this.txtAMOUNTB.Text = "0.00";
					}
					string selectCommandText18 = "select SUM(CAST(Amount as Float)) as BAMT from APOS_BillPrint where Date between @FRMDATE and @TODATE and Bill_Status=@Bill_Status and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
					this.da = new SqlDataAdapter(selectCommandText18, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(this.dateFROM.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(this.dateTO.Text));
					this.da.SelectCommand.Parameters.AddWithValue("@Bill_Status", this.cmbBILLSTATUS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.cmbPOS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@Location", this.defloc);
					this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.ds = new DataSet();
					this.da.Fill(this.ds);
					if (this.ds.Tables[0].Rows.Count > 0)
					{
						this.txtAMOUNTBP.Text = this.ds.Tables[0].Rows[0]["BAMT"].ToString();
					}
					else
					{
						this.txtAMOUNTBP.Text = "0.00";
					}
				}
			}
			catch (SqlException ex)
			{
				// Unlike the other handlers, this shows the whole exception text including the
				// stack trace, not just Message.
				MessageBox.Show(ex.ToString());
			}
			catch (Exception ex2)
			{
				MessageBox.Show(ex2.ToString());
			}
			finally
			{
				this.con.Close();
			}
		}

		/// <summary>
		/// Both close paths ask for confirmation; only OK closes the form.
		/// </summary>
		private void btnCLOSE_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
			{
				base.Close();
			}
		}

		private void toolStripClose_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
			{
				base.Close();
			}
		}

		/// <summary>
		/// KeyPreview is set in InitializeComponent, so the form sees keys before the focused
		/// control does.
		/// </summary>
		private void BILLMISMATCH_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				// Stops Enter from reaching the focused control, so it only moves focus to the
				// next tab stop, wrapping after the last one and going into nested containers.
				e.SuppressKeyPress = true;
				this.SelectNextControl(this.ActiveControl, true, true, true, true);
			}
			// Escape closes the form only after the same OK/Cancel confirmation as the close
			// buttons.
			if (e.KeyCode == Keys.Escape && MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
			{
				base.Close();
			}
		}

		/// <summary>
		/// components is not assigned in InitializeComponent, so only base disposal releases the
		/// controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds and places the controls. The status list gives "ALL" plus four statuses, with
		/// "ALL" as the starting text; both date pickers use the "dd MMMM yyyy" format that
		/// btnCHECK_Click parses back. Result boxes have TabStop off, so Enter-navigation skips
		/// them. Both passphrase boxes mask input. Only Close, Check, Authorize, Generate, Load and
		/// KeyDown get handlers; the New, Alert and Print toolbar buttons have none.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(BILLMISMATCH));
			this.toolStrip1 = new ToolStrip();
			this.toolStripClose = new ToolStripButton();
			this.toolStripNew = new ToolStripButton();
			this.toolStripAlert = new ToolStripButton();
			this.toolStripPrint = new ToolStripButton();
			this.label1 = new Label();
			this.label2 = new Label();
			this.label3 = new Label();
			this.cmbPOS = new ComboBox();
			this.dateFROM = new DateTimePicker();
			this.dateTO = new DateTimePicker();
			this.btnCHECK = new Button();
			this.btnCLOSE = new Button();
			this.txtTAXAMTB = new TextBox();
			this.txtTAXAMTBP = new TextBox();
			this.txtNONTAXAMTB = new TextBox();
			this.txtNONTAXAMTBP = new TextBox();
			this.txtAMOUNTB = new TextBox();
			this.txtAMOUNTBP = new TextBox();
			this.label4 = new Label();
			this.label5 = new Label();
			this.label6 = new Label();
			this.label7 = new Label();
			this.label8 = new Label();
			this.label9 = new Label();
			this.panel1 = new Panel();
			this.cmbBILLSTATUS = new ComboBox();
			this.label10 = new Label();
			this.label11 = new Label();
			this.label12 = new Label();
			this.txtTBILLB = new TextBox();
			this.txtTBILLBP = new TextBox();
			this.label13 = new Label();
			this.txtRNDVALUE = new TextBox();
			this.label14 = new Label();
			this.txtSECURITYASSIST = new TextBox();
			this.btnAUTHORIZE = new Button();
			this.btnGENERATE = new Button();
			this.txtSECURITYASSISTGEN = new TextBox();
			this.label15 = new Label();
			this.toolStrip1.SuspendLayout();
			base.SuspendLayout();
			this.toolStrip1.BackColor = Color.FromArgb(64, 0, 64);
			this.toolStrip1.Items.AddRange(new ToolStripItem[]
			{
				this.toolStripClose,
				this.toolStripNew,
				this.toolStripAlert,
				this.toolStripPrint
			});
			this.toolStrip1.Location = new Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new Size(462, 25);
			this.toolStrip1.TabIndex = 19;
			this.toolStrip1.Text = "toolStrip1";
			this.toolStripClose.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripClose.Image = (Image)Resources.close_icon;
			this.toolStripClose.ImageTransparentColor = Color.Magenta;
			this.toolStripClose.Name = "toolStripClose";
			this.toolStripClose.Size = new Size(23, 22);
			this.toolStripClose.Text = "toolStripButton1";
			this.toolStripClose.ToolTipText = "Close";
			this.toolStripClose.Click += new EventHandler(this.toolStripClose_Click);
			this.toolStripNew.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripNew.Image = (Image)Resources._new;
			this.toolStripNew.ImageTransparentColor = Color.Magenta;
			this.toolStripNew.Name = "toolStripNew";
			this.toolStripNew.Size = new Size(23, 22);
			this.toolStripNew.Text = "toolStripButton2";
			this.toolStripNew.ToolTipText = "New";
			this.toolStripAlert.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripAlert.Image = (Image)Resources.alert;
			this.toolStripAlert.ImageTransparentColor = Color.Magenta;
			this.toolStripAlert.Name = "toolStripAlert";
			this.toolStripAlert.Size = new Size(23, 22);
			this.toolStripAlert.Text = "toolStripButton3";
			this.toolStripAlert.ToolTipText = "Alert";
			this.toolStripPrint.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripPrint.Image = (Image)Resources.print;
			this.toolStripPrint.ImageTransparentColor = Color.Magenta;
			this.toolStripPrint.Name = "toolStripPrint";
			this.toolStripPrint.Size = new Size(23, 22);
			this.toolStripPrint.Text = "toolStripButton4";
			this.toolStripPrint.ToolTipText = "Print";
			this.label1.AutoSize = true;
			this.label1.Font = new Font("Cambria", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label1.Location = new Point(79, 107);
			this.label1.Name = "label1";
			this.label1.Size = new Size(77, 17);
			this.label1.TabIndex = 20;
			this.label1.Text = "POS CODE";
			this.label2.AutoSize = true;
			this.label2.Font = new Font("Cambria", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label2.Location = new Point(79, 135);
			this.label2.Name = "label2";
			this.label2.Size = new Size(90, 17);
			this.label2.TabIndex = 21;
			this.label2.Text = "FROM DATE";
			this.label3.AutoSize = true;
			this.label3.Font = new Font("Cambria", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label3.Location = new Point(79, 164);
			this.label3.Name = "label3";
			this.label3.Size = new Size(69, 17);
			this.label3.TabIndex = 22;
			this.label3.Text = "TO DATE";
			this.cmbPOS.Font = new Font("Tahoma", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.cmbPOS.FormattingEnabled = true;
			this.cmbPOS.Location = new Point(176, 103);
			this.cmbPOS.Name = "cmbPOS";
			this.cmbPOS.Size = new Size(121, 26);
			this.cmbPOS.TabIndex = 3;
			this.dateFROM.CustomFormat = "dd MMMM yyyy";
			this.dateFROM.Font = new Font("Tahoma", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.dateFROM.Format = DateTimePickerFormat.Custom;
			this.dateFROM.Location = new Point(176, 131);
			this.dateFROM.Name = "dateFROM";
			this.dateFROM.Size = new Size(170, 26);
			this.dateFROM.TabIndex = 4;
			this.dateTO.CustomFormat = "dd MMMM yyyy";
			this.dateTO.Font = new Font("Tahoma", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.dateTO.Format = DateTimePickerFormat.Custom;
			this.dateTO.Location = new Point(176, 159);
			this.dateTO.Name = "dateTO";
			this.dateTO.Size = new Size(170, 26);
			this.dateTO.TabIndex = 5;
			this.btnCHECK.BackColor = SystemColors.ButtonHighlight;
			this.btnCHECK.Font = new Font("Calibri", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.btnCHECK.Image = (Image)Resources.ok;
			this.btnCHECK.ImageAlign = ContentAlignment.TopCenter;
			this.btnCHECK.Location = new Point(176, 215);
			this.btnCHECK.Name = "btnCHECK";
			this.btnCHECK.Size = new Size(80, 45);
			this.btnCHECK.TabIndex = 7;
			this.btnCHECK.Text = "CHECK";
			this.btnCHECK.TextAlign = ContentAlignment.BottomCenter;
			this.btnCHECK.UseVisualStyleBackColor = false;
			this.btnCHECK.Click += new EventHandler(this.btnCHECK_Click);
			this.btnCLOSE.BackColor = SystemColors.ButtonHighlight;
			this.btnCLOSE.Font = new Font("Calibri", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.btnCLOSE.Image = (Image)Resources.close_icon;
			this.btnCLOSE.ImageAlign = ContentAlignment.TopCenter;
			this.btnCLOSE.Location = new Point(255, 215);
			this.btnCLOSE.Name = "btnCLOSE";
			this.btnCLOSE.Size = new Size(80, 45);
			this.btnCLOSE.TabIndex = 8;
			this.btnCLOSE.Text = "CLOSE";
			this.btnCLOSE.TextAlign = ContentAlignment.BottomCenter;
			this.btnCLOSE.UseVisualStyleBackColor = false;
			this.btnCLOSE.Click += new EventHandler(this.btnCLOSE_Click);
			this.txtTAXAMTB.Font = new Font("Tahoma", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtTAXAMTB.ForeColor = Color.Navy;
			this.txtTAXAMTB.Location = new Point(42, 348);
			this.txtTAXAMTB.Name = "txtTAXAMTB";
			this.txtTAXAMTB.Size = new Size(164, 26);
			this.txtTAXAMTB.TabIndex = 28;
			this.txtTAXAMTB.TabStop = false;
			this.txtTAXAMTB.TextAlign = HorizontalAlignment.Right;
			this.txtTAXAMTBP.Font = new Font("Tahoma", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtTAXAMTBP.ForeColor = Color.Navy;
			this.txtTAXAMTBP.Location = new Point(249, 348);
			this.txtTAXAMTBP.Name = "txtTAXAMTBP";
			this.txtTAXAMTBP.Size = new Size(164, 26);
			this.txtTAXAMTBP.TabIndex = 29;
			this.txtTAXAMTBP.TabStop = false;
			this.txtTAXAMTBP.TextAlign = HorizontalAlignment.Right;
			this.txtNONTAXAMTB.Font = new Font("Tahoma", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtNONTAXAMTB.ForeColor = Color.FromArgb(64, 0, 64);
			this.txtNONTAXAMTB.Location = new Point(42, 402);
			this.txtNONTAXAMTB.Name = "txtNONTAXAMTB";
			this.txtNONTAXAMTB.Size = new Size(164, 26);
			this.txtNONTAXAMTB.TabIndex = 30;
			this.txtNONTAXAMTB.TabStop = false;
			this.txtNONTAXAMTB.TextAlign = HorizontalAlignment.Right;
			this.txtNONTAXAMTBP.Font = new Font("Tahoma", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtNONTAXAMTBP.ForeColor = Color.FromArgb(64, 0, 64);
			this.txtNONTAXAMTBP.Location = new Point(249, 402);
			this.txtNONTAXAMTBP.Name = "txtNONTAXAMTBP";
			this.txtNONTAXAMTBP.Size = new Size(164, 26);
			this.txtNONTAXAMTBP.TabIndex = 31;
			this.txtNONTAXAMTBP.TabStop = false;
			this.txtNONTAXAMTBP.TextAlign = HorizontalAlignment.Right;
			this.txtAMOUNTB.Font = new Font("Tahoma", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtAMOUNTB.ForeColor = Color.Black;
			this.txtAMOUNTB.Location = new Point(42, 509);
			this.txtAMOUNTB.Name = "txtAMOUNTB";
			this.txtAMOUNTB.Size = new Size(164, 26);
			this.txtAMOUNTB.TabIndex = 32;
			this.txtAMOUNTB.TabStop = false;
			this.txtAMOUNTB.TextAlign = HorizontalAlignment.Right;
			this.txtAMOUNTBP.Font = new Font("Tahoma", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtAMOUNTBP.ForeColor = Color.Black;
			this.txtAMOUNTBP.Location = new Point(249, 509);
			this.txtAMOUNTBP.Name = "txtAMOUNTBP";
			this.txtAMOUNTBP.Size = new Size(164, 26);
			this.txtAMOUNTBP.TabIndex = 33;
			this.txtAMOUNTBP.TabStop = false;
			this.txtAMOUNTBP.TextAlign = HorizontalAlignment.Right;
			this.label4.AutoSize = true;
			this.label4.Font = new Font("Cambria", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label4.Location = new Point(39, 325);
			this.label4.Name = "label4";
			this.label4.Size = new Size(160, 17);
			this.label4.TabIndex = 34;
			this.label4.Text = "TAXABLE AMOUNT(B)";
			this.label5.AutoSize = true;
			this.label5.Font = new Font("Cambria", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label5.Location = new Point(42, 379);
			this.label5.Name = "label5";
			this.label5.Size = new Size(159, 17);
			this.label5.TabIndex = 35;
			this.label5.Text = "NON TAX. AMOUNT(B)";
			this.label6.AutoSize = true;
			this.label6.Font = new Font("Cambria", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label6.Location = new Point(42, 486);
			this.label6.Name = "label6";
			this.label6.Size = new Size(93, 17);
			this.label6.TabIndex = 36;
			this.label6.Text = "AMOUNT(B)";
			this.label7.AutoSize = true;
			this.label7.Font = new Font("Cambria", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label7.Location = new Point(246, 325);
			this.label7.Name = "label7";
			this.label7.Size = new Size(169, 17);
			this.label7.TabIndex = 37;
			this.label7.Text = "TAXABLE AMOUNT(BP)";
			this.label8.AutoSize = true;
			this.label8.Font = new Font("Cambria", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label8.Location = new Point(246, 379);
			this.label8.Name = "label8";
			this.label8.Size = new Size(168, 17);
			this.label8.TabIndex = 38;
			this.label8.Text = "NON TAX. AMOUNT(BP)";
			this.label9.AutoSize = true;
			this.label9.Font = new Font("Cambria", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label9.Location = new Point(246, 486);
			this.label9.Name = "label9";
			this.label9.Size = new Size(102, 17);
			this.label9.TabIndex = 39;
			this.label9.Text = "AMOUNT(BP)";
			this.panel1.BackColor = Color.Red;
			this.panel1.Location = new Point(225, 270);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(5, 276);
			this.panel1.TabIndex = 40;
			this.cmbBILLSTATUS.Font = new Font("Tahoma", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.cmbBILLSTATUS.FormattingEnabled = true;
			this.cmbBILLSTATUS.Items.AddRange(new object[]
			{
				"ALL",
				"Paid",
				"Pending",
				"Cancelled",
				"Finished"
			});
			this.cmbBILLSTATUS.Location = new Point(176, 187);
			this.cmbBILLSTATUS.Name = "cmbBILLSTATUS";
			this.cmbBILLSTATUS.Size = new Size(170, 26);
			this.cmbBILLSTATUS.TabIndex = 6;
			this.cmbBILLSTATUS.Text = "ALL";
			this.label10.AutoSize = true;
			this.label10.Font = new Font("Cambria", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label10.Location = new Point(79, 191);
			this.label10.Name = "label10";
			this.label10.Size = new Size(95, 17);
			this.label10.TabIndex = 42;
			this.label10.Text = "BILL STATUS";
			this.label11.AutoSize = true;
			this.label11.Font = new Font("Cambria", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label11.Location = new Point(42, 272);
			this.label11.Name = "label11";
			this.label11.Size = new Size(110, 17);
			this.label11.TabIndex = 43;
			this.label11.Text = "TOTAL BILL(B)";
			this.label12.AutoSize = true;
			this.label12.Font = new Font("Cambria", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label12.Location = new Point(246, 272);
			this.label12.Name = "label12";
			this.label12.Size = new Size(119, 17);
			this.label12.TabIndex = 44;
			this.label12.Text = "TOTAL BILL(BP)";
			this.txtTBILLB.Font = new Font("Tahoma", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtTBILLB.ForeColor = Color.Green;
			this.txtTBILLB.Location = new Point(45, 294);
			this.txtTBILLB.Name = "txtTBILLB";
			this.txtTBILLB.Size = new Size(164, 26);
			this.txtTBILLB.TabIndex = 45;
			this.txtTBILLB.TabStop = false;
			this.txtTBILLB.TextAlign = HorizontalAlignment.Right;
			this.txtTBILLBP.Font = new Font("Tahoma", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtTBILLBP.ForeColor = Color.Green;
			this.txtTBILLBP.Location = new Point(249, 294);
			this.txtTBILLBP.Name = "txtTBILLBP";
			this.txtTBILLBP.Size = new Size(164, 26);
			this.txtTBILLBP.TabIndex = 46;
			this.txtTBILLBP.TabStop = false;
			this.txtTBILLBP.TextAlign = HorizontalAlignment.Right;
			this.label13.AutoSize = true;
			this.label13.Font = new Font("Cambria", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label13.Location = new Point(246, 433);
			this.label13.Name = "label13";
			this.label13.Size = new Size(108, 17);
			this.label13.TabIndex = 47;
			this.label13.Text = "ROUND VALUE";
			this.txtRNDVALUE.Font = new Font("Tahoma", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtRNDVALUE.ForeColor = Color.FromArgb(255, 128, 0);
			this.txtRNDVALUE.Location = new Point(249, 455);
			this.txtRNDVALUE.Name = "txtRNDVALUE";
			this.txtRNDVALUE.Size = new Size(164, 26);
			this.txtRNDVALUE.TabIndex = 48;
			this.txtRNDVALUE.TabStop = false;
			this.txtRNDVALUE.TextAlign = HorizontalAlignment.Right;
			this.label14.AutoSize = true;
			this.label14.Location = new Point(28, 37);
			this.label14.Name = "label14";
			this.label14.Size = new Size(132, 14);
			this.label14.TabIndex = 49;
			this.label14.Text = "SECURITY ASSISTANT";
			this.txtSECURITYASSIST.Location = new Point(164, 34);
			this.txtSECURITYASSIST.Name = "txtSECURITYASSIST";
			this.txtSECURITYASSIST.Size = new Size(162, 22);
			this.txtSECURITYASSIST.TabIndex = 1;
			this.txtSECURITYASSIST.UseSystemPasswordChar = true;
			this.btnAUTHORIZE.Location = new Point(328, 27);
			this.btnAUTHORIZE.Name = "btnAUTHORIZE";
			this.btnAUTHORIZE.Size = new Size(86, 34);
			this.btnAUTHORIZE.TabIndex = 2;
			this.btnAUTHORIZE.Text = "AUTHORIZE";
			this.btnAUTHORIZE.UseVisualStyleBackColor = true;
			this.btnAUTHORIZE.Click += new EventHandler(this.btnAUTHORIZE_Click);
			this.btnGENERATE.Location = new Point(350, 62);
			this.btnGENERATE.Name = "btnGENERATE";
			this.btnGENERATE.Size = new Size(86, 34);
			this.btnGENERATE.TabIndex = 51;
			this.btnGENERATE.Text = "GENERATE";
			this.btnGENERATE.UseVisualStyleBackColor = true;
			this.btnGENERATE.Click += new EventHandler(this.btnGENERATE_Click);
			this.txtSECURITYASSISTGEN.Location = new Point(186, 69);
			this.txtSECURITYASSISTGEN.Name = "txtSECURITYASSISTGEN";
			this.txtSECURITYASSISTGEN.Size = new Size(162, 22);
			this.txtSECURITYASSISTGEN.TabIndex = 50;
			this.txtSECURITYASSISTGEN.UseSystemPasswordChar = true;
			this.label15.AutoSize = true;
			this.label15.Location = new Point(18, 72);
			this.label15.Name = "label15";
			this.label15.Size = new Size(165, 14);
			this.label15.TabIndex = 52;
			this.label15.Text = "SECURITY ASSISTANT(GEN)";
			base.AutoScaleDimensions = new SizeF(7f, 14f);
			base.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.White;
			base.ClientSize = new Size(462, 567);
			base.Controls.Add(this.btnGENERATE);
			base.Controls.Add(this.txtSECURITYASSISTGEN);
			base.Controls.Add(this.label15);
			base.Controls.Add(this.btnAUTHORIZE);
			base.Controls.Add(this.txtSECURITYASSIST);
			base.Controls.Add(this.label14);
			base.Controls.Add(this.txtRNDVALUE);
			base.Controls.Add(this.label13);
			base.Controls.Add(this.txtTBILLBP);
			base.Controls.Add(this.txtTBILLB);
			base.Controls.Add(this.label12);
			base.Controls.Add(this.label11);
			base.Controls.Add(this.cmbBILLSTATUS);
			base.Controls.Add(this.label10);
			base.Controls.Add(this.panel1);
			base.Controls.Add(this.label9);
			base.Controls.Add(this.label8);
			base.Controls.Add(this.label7);
			base.Controls.Add(this.label6);
			base.Controls.Add(this.label5);
			base.Controls.Add(this.label4);
			base.Controls.Add(this.txtAMOUNTBP);
			base.Controls.Add(this.txtAMOUNTB);
			base.Controls.Add(this.txtNONTAXAMTBP);
			base.Controls.Add(this.txtNONTAXAMTB);
			base.Controls.Add(this.txtTAXAMTBP);
			base.Controls.Add(this.txtTAXAMTB);
			base.Controls.Add(this.btnCLOSE);
			base.Controls.Add(this.btnCHECK);
			base.Controls.Add(this.dateTO);
			base.Controls.Add(this.dateFROM);
			base.Controls.Add(this.cmbPOS);
			base.Controls.Add(this.label3);
			base.Controls.Add(this.label2);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.toolStrip1);
			this.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
			base.KeyPreview = true;
			base.MaximizeBox = false;
			base.Name = "BILLMISMATCH";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "BILL MISMATCH";
			base.Load += new EventHandler(this.BILLMISMATCH_Load);
			base.KeyDown += new KeyEventHandler(this.BILLMISMATCH_KeyDown);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

        /// <summary>
        /// Checks the passphrase. The stored value is read afresh on each click, and only the first
        /// row counts, which btnGENERATE_Click keeps as the only row. The trimmed input must equal
        /// SECURITYASSIST.Decrypt of that value exactly, case included.
        /// </summary>
        private void btnAUTHORIZE_Click(object sender, EventArgs e)
        {
            try
            {
                // Whitespace-only input counts as empty and is cleared; no query runs.
                if (string.IsNullOrEmpty(this.txtSECURITYASSIST.Text.Trim()))
                {
                    MessageBox.Show("SECURITY ASSIST SHOULDN'T EMPTY");
                    this.txtSECURITYASSIST.Text = "";
                }
                else
                {
                    string selectCommandText = "select SECURITYASSIST from PCS_SECURITYASSIST";
                    this.da = new SqlDataAdapter(selectCommandText, this.con);
                    this.ds = new DataSet();
                    this.da.Fill(this.ds, "PCS_SECURITYASSIST");
                    if (this.ds.Tables["PCS_SECURITYASSIST"].Rows.Count > 0)
                    {
                        this.encryptsecurityassistcheck = this.ds.Tables["PCS_SECURITYASSIST"].Rows[0]["SECURITYASSIST"].ToString();
                    }
                    if (this.txtSECURITYASSIST.Text.Trim().Equals(SECURITYASSIST.Decrypt(this.encryptsecurityassistcheck)))
                    {
                        // Clears the entry on success so the passphrase does not stay in the box
                        // while the form is open.
                        this.txtSECURITYASSIST.Text = "";
                        this.btnCHECK.Enabled=  true;
                        this.btnCLOSE.Enabled = true;
                        // Cancel here still leaves Check and Close enabled; only the generate
                        // controls depend on this answer.
                        if (MessageBox.Show("DO YOU WANT TO GENERATE SECURITY ASSIST", "QUESTION", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                        {
                            this.btnGENERATE.Enabled = true;
                            this.txtSECURITYASSISTGEN.Enabled = true;
                        }
                    }
                    else
                    {
                        // Focus returns to the box but its text is left as typed, for correction.
                        MessageBox.Show("SECURITY ASSIST WRONG...PLEASE ENTER CORRECT ONE");
                        this.txtSECURITYASSIST.Focus();
                    }
                }
            }
            catch (SqlException ex2)
            {
                MessageBox.Show(ex2.Message.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            finally
            {
                this.con.Close();
            }
        }
        /// <summary>
        /// Replaces the stored passphrase. Whitespace-only input is refused. Otherwise the trimmed
        /// text is passed through SECURITYASSIST.Encrypt, every row of PCS_SECURITYASSIST is
        /// deleted, and a single row is inserted, so the next Authorize reads the new value as row
        /// 0. The delete and insert are two separate commands, each opening and closing the
        /// connection.
        /// </summary>
        private void btnGENERATE_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(this.txtSECURITYASSISTGEN.Text.Trim()))
                {
                    MessageBox.Show("SECURITY ASSIST GEN SHOULDN'T EMPTY");
                    this.txtSECURITYASSISTGEN.Text = "";
                }
                else
                {
                    this.encryptsecurityassist = SECURITYASSIST.Encrypt(this.txtSECURITYASSISTGEN.Text.Trim());
                    string cmdText = "delete from PCS_SECURITYASSIST";
                    this.cmd = new SqlCommand(cmdText, this.con);
                    this.con.Open();
                    this.cmd.ExecuteNonQuery();
                    this.con.Close();
                    string cmdText2 = "insert into PCS_SECURITYASSIST(SECURITYASSIST)values(@SECURITYASSIST)";
                    this.cmd = new SqlCommand(cmdText2, this.con);
                    // Parameterized, so the encrypted text is stored as a value and never spliced
                    // into the SQL.
                    this.cmd.Parameters.AddWithValue("@SECURITYASSIST", this.encryptsecurityassist);
                    this.con.Open();
                    this.cmd.ExecuteNonQuery();
                    this.con.Close();
                    MessageBox.Show("SECURITY ASSIST GENERATED SUCCESSFULLY");
                    // Cleared only after the insert succeeds; on an error the typed text stays in
                    // the box for another attempt.
                    this.txtSECURITYASSISTGEN.Text = "";
                }
            }
            catch (SqlException ex2)
            {
                MessageBox.Show(ex2.Message.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            finally
            {
                this.con.Close();
            }
        }
	}
}

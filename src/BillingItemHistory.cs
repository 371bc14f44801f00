/*
 * A dialog that collects a point-of-sale terminal, a range of bill numbers and a date range, and
 * passes them to an ItemUtilizationForm. On load it reads the session, firm and working date from
 * the owner window's title and opens a connection through DataLAccess. It then asks the
 * ATTRIBUTESRECORD procedure whether "SD POS" is active for this machine and firm, which decides
 * whether terminals are listed from APOS_SaleInfo or AUTO_CDPOS. A change of terminal text
 * re-reads that terminal's PDEFAULT flag and refills both bill combos. OK hands the fields, plus
 * that flag, to the report form through delPassData.
 */
using POS.Report;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace POS
{
	public class BillingItemHistory : Form
	{
		/// <summary>
		/// Argument order is terminal, from bill, to bill, from date, to date, type, session, firm,
		/// default flag, matching ItemUtilizationForm.IUData as called in btnOk_Click.
		/// </summary>
		public delegate void delPassData(string pos, string fbill, string tbill, string dt, string dt1, string type, string ssn, string fm, string pdef);

		/// <summary>
		/// Replaced in Load by a connection built from dlac's connection string; every query here
		/// uses it, and the finally blocks close it after each batch of fills.
		/// </summary>
		private SqlConnection con = new SqlConnection();

		private DataLAccess dlac = new DataLAccess();

		private SqlDataAdapter da;

		private SqlCommand cmd;

		private DataSet ds;

		public string poscode;

		public string frmBill;

		public string toBill;

		public string date;

		public string date1;

		/// <summary>
		/// Passed unchanged to the report, since nothing in this form assigns it.
		/// </summary>
		public string type = "Daily";

		public string session;

		public string firm;

		/// <summary>
		/// Holds the Active column as text and is compared to "False" exactly, so any other text,
		/// such as "false" or "0", selects the AUTO_CDPOS branch.
		/// </summary>
		public string spd = "False";

		/// <summary>
		/// "Y" when the chosen terminal is the default one; otherwise whatever PDEFAULT holds, or
		/// "N" when the terminal is not found.
		/// </summary>
		public string def = "N";

		public string mname;

		private IContainer components;

		private Label label1;

		private ComboBox cmbPOS;

		private Label label2;

		private Label label3;

		private Label label4;

		private ComboBox cmbFrmBill;

		private DateTimePicker dateTimePicker1;

		private DateTimePicker dateTimePicker2;

		private Button btnOk;

		private Button btnClose;

		private ToolStrip toolStrip1;

		private ToolStripButton toolStripClose;

		private ToolStripButton toolStripNew;

		private ToolStripButton toolStripAlert;

		private ToolStripButton toolStripPrint;

		private ComboBox cmbToBill;

		private Label label5;

		public BillingItemHistory()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Needs an Owner whose title carries the session and the date. A missing owner throws
		/// here, and the exception is shown in a message box.
		/// </summary>
		private void ItemUtilizationReport_Load(object sender, EventArgs e)
		{
			try
			{
				string text = this.Owner.Text;
				// If "--" is absent, IndexOf gives -1, so the search starts at 0 and the whole
				// title is scanned. The session is the first digits-hyphen-digits run found.
				string text2 = text.Substring(text.IndexOf("--") + 1);
				this.session = new System.Text.RegularExpressions.Regex("(\\d+)[-](\\d+)").Match(text2).Value;
				string m = "->(.*?)-@-";
				// The firm is the trimmed text between "->" and "-@-", or empty when either marker
				// is missing.
				this.firm = System.Text.RegularExpressions.Regex.Match(text, m).Groups[1].Value.Trim();
				this.dlac.CreateConnection(this.firm, this.session);
				this.con = new SqlConnection(this.dlac.SqlCon.ConnectionString);
				string text3 = new System.Text.RegularExpressions.Regex("(\\d+)[/](\\d+)[/](\\d+)").Match(text).Value;
				// Convert.ToDateTime uses the current culture. An empty match throws
				// FormatException, which the general catch reports.
				this.dateTimePicker1.Value = Convert.ToDateTime(text3);
				this.dateTimePicker2.Value = Convert.ToDateTime(text3);
				this.mname = Environment.MachineName;
				this.cmd = new SqlCommand("ATTRIBUTESRECORD", this.con);
				this.cmd.CommandType = CommandType.StoredProcedure;
				this.da = new SqlDataAdapter(this.cmd);
				this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "SD POS");
				this.da.SelectCommand.Parameters.AddWithValue("@Machine_Name", this.mname);
				this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
				this.ds = new DataSet();
				this.da.Fill(this.ds, "APOS_Attributes");
				if (this.ds.Tables["APOS_Attributes"].Rows.Count > 0)
				{
					// Only the first row returned by the procedure is read.
					this.spd = this.ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
				}
				else
				{
					this.spd = "False";
				}
				if (this.spd == "False")
				{
					string selectCommandText = "select POS_Code from APOS_SaleInfo where Firm=@Firm";
					this.da = new SqlDataAdapter(selectCommandText, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.ds = new DataSet();
					this.da.Fill(this.ds, "APOS_SaleInfo");
					if (this.ds.Tables[0].Rows.Count > 0)
					{
						this.cmbPOS.DataSource = this.ds.Tables[0];
						this.cmbPOS.DisplayMember = "POS_Code";
						// The first terminal is selected, so bills are listed without the user
						// picking one.
						this.cmbPOS.SelectedIndex = 0;
					}
				}
				else
				{
					string selectCommandText2 = "select POSNAME from AUTO_CDPOS where Firm=@Firm";
					this.da = new SqlDataAdapter(selectCommandText2, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.ds = new DataSet();
					this.da.Fill(this.ds, "AUTO_CDPOS");
					if (this.ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
					{
						this.cmbPOS.DataSource = this.ds.Tables["AUTO_CDPOS"];
						this.cmbPOS.DisplayMember = "POSNAME";
						// The combo is left blank unless a default terminal is found below.
						this.cmbPOS.SelectedIndex = -1;
					}
					// If several terminals are marked default, the first row returned wins.
					string selectCommandText3 = "select POSNAME from AUTO_CDPOS where PDEFAULT='Y' and Firm=@Firm";
					this.da = new SqlDataAdapter(selectCommandText3, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.ds = new DataSet();
					this.da.Fill(this.ds, "AUTO_CDPOS");
					if (this.ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
					{
						this.def = "Y";
						this.cmbPOS.Text = this.ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
					}
				}
				// Bills for the terminal shown at load; cmbPOS_TextChanged refills them when the
				// terminal changes.
				this.FillBills(this.cmbFrmBill);
				// Each combo gets its own query and table, as FillBills explains.
				this.FillBills(this.cmbToBill);
				this.cmbPOS.Focus();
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

		private void cmbPOS_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Swallowing every keypress, Backspace included, limits the terminal to list choices.
			e.Handled = true;
		}

		private void cmbPOS_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Values go as displayed text: empty when no bill is picked, and dates in the pickers' "dd
		/// MMMM yyyy" format.
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			this.poscode = this.cmbPOS.Text.Trim();
			this.frmBill = this.cmbFrmBill.Text.Trim();
			this.toBill = this.cmbToBill.Text.Trim();
			this.date = this.dateTimePicker1.Text;
			this.date1 = this.dateTimePicker2.Text;
			ItemUtilizationForm itemUtilizationForm = new ItemUtilizationForm();
			// IUData is called before Show, so the report form holds its parameters before it
			// loads.
			new delPassData(itemUtilizationForm.IUData).Invoke(this.poscode, this.frmBill, this.toBill, this.date, this.date1, this.type, this.session, this.firm, this.def);
			itemUtilizationForm.Show();
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
			{
				this.Close();
			}
		}

		/// <summary>
		/// Also runs when Load binds or sets the terminal, which keeps def and both bill lists in
		/// step with the shown text. Errors here are dropped without a message.
		/// </summary>
		private void cmbPOS_TextChanged(object sender, EventArgs e)
		{
			try
			{
				string selectCommandText = "select PDEFAULT from AUTO_CDPOS where POSNAME=@POSNAME and Firm=@Firm";
				this.da = new SqlDataAdapter(selectCommandText, this.con);
				this.da.SelectCommand.Parameters.AddWithValue("@POSNAME", this.cmbPOS.Text.Trim());
				this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
				this.ds = new DataSet();
				this.da.Fill(this.ds, "AUTO_CDPOS");
				if (this.ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
				{
					this.def = this.ds.Tables["AUTO_CDPOS"].Rows[0]["PDEFAULT"].ToString();
				}
				else
				{
					this.def = "N";
				}
				this.FillBills(this.cmbFrmBill);
				this.FillBills(this.cmbToBill);
			}
			catch (SqlException ex)
			{
				ex.ToString();
			}
			catch (Exception ex2)
			{
				ex2.ToString();
			}
			finally
			{
				this.con.Close();
			}
		}

		/// <summary>
		/// Lists the chosen terminal's bills in the combo, each combo from its own table: two combos
		/// bound to one table share a position, so picking one bill would move the other. Sorts by
		/// the text before the first digit, then numerically. Matches of Prefix are blanked so
		/// digits inside the prefix are skipped. With Prefix "B", "B9" sorts before "B12". Every
		/// character from that first digit on must be numeric or CONVERT raises an error.
		/// </summary>
		private void FillBills(ComboBox cmb)
		{
			string selectCommandText = "select Bill_No from APOS_BillPrint where POS_Code=@POS_Code and Session=@Session and Firm=@Firm order by LEFT(APOS_BillPrint.Bill_No,PATINDEX('%[0-9]%',REPLACE(APOS_BillPrint.Bill_No,APOS_BillPrint.Prefix,SPACE(Len(APOS_BillPrint.Prefix))))-1), CONVERT(INT,SUBSTRING(APOS_BillPrint.Bill_No,PATINDEX('%[0-9]%',REPLACE(APOS_BillPrint.Bill_No,APOS_BillPrint.Prefix,SPACE(Len(APOS_BillPrint.Prefix)))),LEN(APOS_BillPrint.Bill_No)))";
			SqlDataAdapter adapter = new SqlDataAdapter(selectCommandText, this.con);
			// In the AUTO_CDPOS branch the combo shows POSNAME, so that name is matched against
			// POS_Code.
			adapter.SelectCommand.Parameters.AddWithValue("@POS_Code", this.cmbPOS.Text.Trim());
			adapter.SelectCommand.Parameters.AddWithValue("@Session", this.session);
			adapter.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
			DataSet set = new DataSet();
			adapter.Fill(set, "APOS_BillPrint");
			cmb.DataSource = set.Tables["APOS_BillPrint"];
			cmb.DisplayMember = "Bill_No";
			// Both bill combos start blank, so the user must pick a range after each terminal
			// change.
			cmb.SelectedIndex = -1;
		}

		private void toolStripClose_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
			{
				this.Close();
			}
		}

		/// <summary>
		/// KeyPreview is on, so these keys reach the form before the focused control.
		/// </summary>
		private void ItemUtilization_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				DialogResult dialogResult = MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
				if (dialogResult == DialogResult.OK)
				{
					this.Close();
				}
				if (dialogResult == DialogResult.Cancel)
				{
					return;
				}
			}
			// Enter moves focus along the tab order: terminal, from bill, to bill, both dates,
			// then OK and Close. Suppressing the key stops the focused control from also acting on
			// it.
			if (e.KeyCode == Keys.Return)
			{
				e.SuppressKeyPress = true;
				this.SelectNextControl(this.ActiveControl, true, true, true, true);
			}
		}

		/// <summary>
		/// Frees the designer's component container before the base form is disposed.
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
		/// Lays out the controls and wires the form's Load and KeyDown handlers plus the terminal
		/// combo's key and text handlers. Tab indexes set the order that Enter walks.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(BillingItemHistory));
			this.label1 = new Label();
			this.cmbPOS = new ComboBox();
			this.label2 = new Label();
			this.label3 = new Label();
			this.label4 = new Label();
			this.cmbFrmBill = new ComboBox();
			this.dateTimePicker1 = new DateTimePicker();
			this.dateTimePicker2 = new DateTimePicker();
			this.toolStrip1 = new ToolStrip();
			this.toolStripClose = new ToolStripButton();
			this.toolStripNew = new ToolStripButton();
			this.toolStripAlert = new ToolStripButton();
			this.toolStripPrint = new ToolStripButton();
			this.cmbToBill = new ComboBox();
			this.label5 = new Label();
			this.btnClose = new Button();
			this.btnOk = new Button();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			this.label1.AutoSize = true;
			this.label1.Font = new Font("Cambria", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label1.ForeColor = Color.Black;
			this.label1.Location = new Point(49, 43);
			this.label1.Name = "label1";
			this.label1.Size = new Size(79, 19);
			this.label1.TabIndex = 0;
			this.label1.Text = "POS CODE";
			this.cmbPOS.Font = new Font("Tahoma", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.cmbPOS.FormattingEnabled = true;
			this.cmbPOS.Location = new Point(193, 40);
			this.cmbPOS.Name = "cmbPOS";
			this.cmbPOS.Size = new Size(104, 27);
			this.cmbPOS.TabIndex = 1;
			this.cmbPOS.TextChanged += new EventHandler(this.cmbPOS_TextChanged);
			this.cmbPOS.KeyDown += new KeyEventHandler(this.cmbPOS_KeyDown);
			this.cmbPOS.KeyPress += new KeyPressEventHandler(this.cmbPOS_KeyPress);
			this.label2.AutoSize = true;
			this.label2.Font = new Font("Cambria", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label2.ForeColor = Color.Black;
			this.label2.Location = new Point(49, 73);
			this.label2.Name = "label2";
			this.label2.Size = new Size(116, 19);
			this.label2.TabIndex = 2;
			this.label2.Text = "FROM BILL NO.";
			this.label3.AutoSize = true;
			this.label3.Font = new Font("Cambria", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label3.ForeColor = Color.Black;
			this.label3.Location = new Point(49, 129);
			this.label3.Name = "label3";
			this.label3.Size = new Size(93, 19);
			this.label3.TabIndex = 3;
			this.label3.Text = "FROM DATE";
			this.label4.AutoSize = true;
			this.label4.Font = new Font("Cambria", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label4.ForeColor = Color.Black;
			this.label4.Location = new Point(50, 156);
			this.label4.Name = "label4";
			this.label4.Size = new Size(70, 19);
			this.label4.TabIndex = 4;
			this.label4.Text = "TO DATE";
			this.cmbFrmBill.Font = new Font("Tahoma", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.cmbFrmBill.FormattingEnabled = true;
			this.cmbFrmBill.Location = new Point(193, 69);
			this.cmbFrmBill.Name = "cmbFrmBill";
			this.cmbFrmBill.Size = new Size(152, 27);
			this.cmbFrmBill.TabIndex = 2;
			this.dateTimePicker1.CustomFormat = "dd MMMM yyyy";
			this.dateTimePicker1.Font = new Font("Tahoma", 11f);
			this.dateTimePicker1.Format = DateTimePickerFormat.Custom;
			this.dateTimePicker1.Location = new Point(193, 127);
			this.dateTimePicker1.Name = "dateTimePicker1";
			this.dateTimePicker1.Size = new Size(169, 25);
			this.dateTimePicker1.TabIndex = 4;
			this.dateTimePicker2.CustomFormat = "dd MMMM yyyy";
			this.dateTimePicker2.Font = new Font("Tahoma", 11f);
			this.dateTimePicker2.Format = DateTimePickerFormat.Custom;
			this.dateTimePicker2.Location = new Point(193, 154);
			this.dateTimePicker2.Name = "dateTimePicker2";
			this.dateTimePicker2.Size = new Size(169, 25);
			this.dateTimePicker2.TabIndex = 5;
			this.toolStrip1.BackColor = Color.FromArgb(255, 255, 192);
			this.toolStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripClose, this.toolStripNew, this.toolStripAlert, this.toolStripPrint });
			this.toolStrip1.Location = new Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new Size(429, 25);
			this.toolStrip1.TabIndex = 17;
			this.toolStrip1.Text = "toolStrip1";
			this.toolStripClose.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripClose.Image = Properties.Resources.close_icon;
			this.toolStripClose.ImageTransparentColor = Color.Magenta;
			this.toolStripClose.Name = "toolStripClose";
			this.toolStripClose.Size = new Size(23, 22);
			this.toolStripClose.Text = "toolStripButton1";
			this.toolStripClose.ToolTipText = "Close";
			this.toolStripClose.Click += new EventHandler(this.toolStripClose_Click);
			this.toolStripNew.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripNew.Image = Properties.Resources._new;
			this.toolStripNew.ImageTransparentColor = Color.Magenta;
			this.toolStripNew.Name = "toolStripNew";
			this.toolStripNew.Size = new Size(23, 22);
			this.toolStripNew.Text = "toolStripButton2";
			this.toolStripNew.ToolTipText = "New";
			this.toolStripAlert.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripAlert.Image = Properties.Resources.alert;
			this.toolStripAlert.ImageTransparentColor = Color.Magenta;
			this.toolStripAlert.Name = "toolStripAlert";
			this.toolStripAlert.Size = new Size(23, 22);
			this.toolStripAlert.Text = "toolStripButton3";
			this.toolStripAlert.ToolTipText = "Alert";
			this.toolStripPrint.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripPrint.Image = Properties.Resources.print;
			this.toolStripPrint.ImageTransparentColor = Color.Magenta;
			this.toolStripPrint.Name = "toolStripPrint";
			this.toolStripPrint.Size = new Size(23, 22);
			this.toolStripPrint.Text = "toolStripButton4";
			this.toolStripPrint.ToolTipText = "Print";
			this.cmbToBill.Font = new Font("Tahoma", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.cmbToBill.FormattingEnabled = true;
			this.cmbToBill.Location = new Point(193, 98);
			this.cmbToBill.Name = "cmbToBill";
			this.cmbToBill.Size = new Size(152, 27);
			this.cmbToBill.TabIndex = 3;
			this.label5.AutoSize = true;
			this.label5.Font = new Font("Cambria", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label5.ForeColor = Color.Black;
			this.label5.Location = new Point(49, 101);
			this.label5.Name = "label5";
			this.label5.Size = new Size(93, 19);
			this.label5.TabIndex = 18;
			this.label5.Text = "TO BILL NO.";
			this.btnClose.BackColor = SystemColors.ButtonHighlight;
			this.btnClose.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.btnClose.Image = Properties.Resources.close_icon;
			this.btnClose.ImageAlign = ContentAlignment.TopCenter;
			this.btnClose.Location = new Point(276, 197);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new Size(85, 45);
			this.btnClose.TabIndex = 7;
			this.btnClose.Text = "CLOSE";
			this.btnClose.TextAlign = ContentAlignment.BottomCenter;
			this.btnClose.UseVisualStyleBackColor = false;
			this.btnClose.Click += new EventHandler(this.btnClose_Click);
			this.btnOk.BackColor = SystemColors.ButtonHighlight;
			this.btnOk.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.btnOk.Image = Properties.Resources.ok;
			this.btnOk.ImageAlign = ContentAlignment.TopCenter;
			this.btnOk.Location = new Point(192, 197);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new Size(85, 45);
			this.btnOk.TabIndex = 6;
			this.btnOk.Text = "OK";
			this.btnOk.TextAlign = ContentAlignment.BottomCenter;
			this.btnOk.UseVisualStyleBackColor = false;
			this.btnOk.Click += new EventHandler(this.btnOk_Click);
			this.AutoScaleDimensions = new SizeF(7f, 14f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = SystemColors.ButtonHighlight;
			this.ClientSize = new Size(429, 262);
			this.Controls.Add(this.cmbToBill);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.dateTimePicker2);
			this.Controls.Add(this.dateTimePicker1);
			this.Controls.Add(this.cmbFrmBill);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cmbPOS);
			this.Controls.Add(this.label1);
			this.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.Name = "BillingItemHistory";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "BILL HISTORY";
			this.Load += new EventHandler(this.ItemUtilizationReport_Load);
			this.KeyDown += new KeyEventHandler(this.ItemUtilization_KeyDown);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}

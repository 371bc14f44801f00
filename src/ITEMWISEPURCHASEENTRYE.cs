/*
 * Collects a location, an item-code range and a date range for an item-wise purchase report. On
 * load it reads the firm name and a session from the owning form's title, asks DataLAccess for a
 * connection for that pair, and fills the three combo boxes from it. OK passes the combos, both
 * dates as text, the session and the firm to a new report form through a delegate, then shows that
 * form. The Close button, the toolbar close button and Escape all ask for confirmation before
 * closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using POS.Properties;

namespace POS
{
    public class ITEMWISEPURCHASEENTRYE : Form
    {

        private SqlConnection con = new SqlConnection();
        private SqlDataAdapter da;
        private DataSet ds;
        /// <summary>
        /// Builds the firm- and session-specific connection whose connection string Load copies
        /// into con.
        /// </summary>
        DataLAccess dlac = new DataLAccess();
        string frmdate;
        string todate;
        string session;
        string firm;

        private IContainer components;
        private Button btnClose;
        private Button btnOk;
        private Label label6;
        private Label label5;
        private DateTimePicker Todate;
        private DateTimePicker Frmdate;
        private ComboBox cmbToItem;
        private ComboBox cmbFrmItem;
        private ComboBox cmbLocation;
        private ToolStripButton toolStripNew;
        private Label label4;
        private ToolStripButton toolStripAlert;
        private ToolStripButton toolStripClose;
        private ToolStripButton toolStripPrint;
        private Label label3;
        private Label label2;
        private ToolStrip toolStrip1;

        public ITEMWISEPURCHASEENTRYE()
        {
            InitializeComponent();
        }

        private void ITEMWISEPURCHASEENTRYE_Load(object sender, EventArgs e)
        {
            try
            {
                // Owner must be set, because its Text is the only source of firm and session; a
                // null Owner throws here, is caught below, and leaves every combo empty.
                string sfrmtxt = Owner.Text;
                string substr = sfrmtxt.Substring(sfrmtxt.IndexOf("--") + 1);
                // Example: for owner text "Menu -->North-@- 7-8", the substring after the first
                // "--" is "->North-@- 7-8", so the first digits-dash-digits run gives session
                // "7-8"; a firm name containing such a run would be matched instead.
                System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex(@"(\d+)[-](\d+)");
                System.Text.RegularExpressions.Match matc = rgx.Match(substr);
                session = matc.Value;
                // The lazy group takes the text between "->" and the first "-@-", so the same
                // example gives firm "North" after Trim.
                string pattern = @"->(.*?)-@-";
                System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(sfrmtxt, pattern);
                firm = m.Groups[1].Value.Trim();
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                string query = "select Location from APOS_DefaultLocation where Firm=@Firm";
                // Fill opens and closes the connection itself when it is closed, so none of the
                // three queries needs an explicit Open.
                da = new SqlDataAdapter(query, con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    cmbLocation.DataSource = ds.Tables[0];
                    cmbLocation.DisplayMember = "Location";
                    // Location defaults to the first row; an empty result leaves the combo
                    // unbound.
                    cmbLocation.SelectedIndex = 0;
                }

                string strp = "select distinct Item_Code from APOS_PurchaseMaster where Active='Y' and Firm=@Firm order by Item_Code";
                da = new SqlDataAdapter(strp, con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    cmbFrmItem.DataSource = ds.Tables[0];
                    cmbFrmItem.DisplayMember = "Item_Code";
                    // Index -1 leaves the item combo blank, so no range bound is set until the
                    // user picks one.
                    cmbFrmItem.SelectedIndex = -1;
                }
                // This is the same list as the from-item query, fetched again so each combo gets
                // its own table; two combos bound to one table would share a binding position and
                // change selection together.
                string strp1 = "select distinct Item_Code from APOS_PurchaseMaster where Active='Y' and Firm=@Firm order by Item_Code";
                da = new SqlDataAdapter(strp1, con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    cmbToItem.DataSource = ds.Tables[0];
                    cmbToItem.DisplayMember = "Item_Code";
                    cmbToItem.SelectedIndex = -1;
                }
            }
            catch (SqlException issql)
            {
                issql.ToString();
            }
            catch (Exception isex)
            {
                isex.ToString();
            }
            finally
            {
                con.Close();
            }

        }
            /// <summary>
            /// Matches the report form's DATA method, so the dialog can hand over its controls and
            /// filter values in one call.
            /// </summary>
            public delegate void delPassData(ComboBox cmbLoc, ComboBox cmbFrmCode,ComboBox cmbToCode, string frmdate, string todate, string ssn, string fm);
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Text follows the pickers' "dd MMMM yyyy" custom format, so the dates travel as
                // formatted strings rather than DateTime values.
                frmdate = Frmdate.Text;
                todate = Todate.Text;
                Report.ItemWisePurchaseEntryFormE pur = new Report.ItemWisePurchaseEntryFormE();
                ITEMWISEPURCHASEENTRYE.delPassData del = new ITEMWISEPURCHASEENTRYE.delPassData(pur.DATA);
                // The combo boxes themselves are passed, not their selected values.
                del(cmbLocation,cmbFrmItem, cmbToItem, frmdate, todate,session,firm);
                pur.Show();
            }
            catch (System.Data.SqlClient.SqlException s)
            {
                s.ToString();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            DialogResult dr;
            dr = MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
            if (dr == DialogResult.OK)
            {
                this.Close();
            }
        }

        private void toolStripClose_Click(object sender, EventArgs e)
        {
            DialogResult dr;
            dr = MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
            if (dr == DialogResult.OK)
            {
                this.Close();
            }
        }

        private void ITEMWISEPURCHASEENTRYE_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is true, so the form sees keys before the focused control. Enter moves
            // focus along the tab order, and SuppressKeyPress stops the key from reaching the
            // control.
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                e.SuppressKeyPress = true;
                SelectNextControl(this.ActiveControl, true, true, true, true);
            }
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult dr;
                dr = MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                if (dr == DialogResult.OK)
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Frees the designer components before the base Form disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the tab order as location, from item, to item, from date, to date, OK, Close, which
        /// is the path Enter follows. Also wires the Load and KeyDown handlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ITEMWISEPURCHASEENTRYE));
            this.btnClose = new Button();
            this.btnOk = new Button();
            this.label6 = new Label();
            this.label5 = new Label();
            this.Todate = new DateTimePicker();
            this.Frmdate = new DateTimePicker();
            this.cmbToItem = new ComboBox();
            this.cmbFrmItem = new ComboBox();
            this.cmbLocation = new ComboBox();
            this.toolStripNew = new ToolStripButton();
            this.label4 = new Label();
            this.toolStripAlert = new ToolStripButton();
            this.toolStripClose = new ToolStripButton();
            this.toolStripPrint = new ToolStripButton();
            this.label3 = new Label();
            this.label2 = new Label();
            this.toolStrip1 = new ToolStrip();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.BackColor = SystemColors.ButtonHighlight;
            this.btnClose.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.Image = Resources.close_icon;
            this.btnClose.ImageAlign = ContentAlignment.TopCenter;
            this.btnClose.Location = new Point(263, 210);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(85, 45);
            this.btnClose.TabIndex = 7;
            this.btnClose.Text = "CLOSE";
            this.btnClose.TextAlign = ContentAlignment.BottomCenter;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // btnOk
            // 
            this.btnOk.BackColor = SystemColors.ButtonHighlight;
            this.btnOk.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnOk.Image = Resources.ok;
            this.btnOk.ImageAlign = ContentAlignment.TopCenter;
            this.btnOk.Location = new Point(179, 210);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(85, 45);
            this.btnOk.TabIndex = 6;
            this.btnOk.Text = "OK";
            this.btnOk.TextAlign = ContentAlignment.BottomCenter;
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new Font("Cambria", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label6.ForeColor = Color.Black;
            this.label6.Location = new Point(32, 173);
            this.label6.Name = "label6";
            this.label6.Size = new Size(70, 19);
            this.label6.TabIndex = 45;
            this.label6.Text = "TO DATE";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new Font("Cambria", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = Color.Black;
            this.label5.Location = new Point(32, 145);
            this.label5.Name = "label5";
            this.label5.Size = new Size(93, 19);
            this.label5.TabIndex = 44;
            this.label5.Text = "FROM DATE";
            // 
            // Todate
            // 
            this.Todate.CustomFormat = "dd MMMM yyyy";
            this.Todate.Font = new Font("Tahoma", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Todate.Format = DateTimePickerFormat.Custom;
            this.Todate.Location = new Point(179, 168);
            this.Todate.Name = "Todate";
            this.Todate.Size = new Size(169, 26);
            this.Todate.TabIndex = 5;
            // 
            // Frmdate
            // 
            this.Frmdate.CustomFormat = "dd MMMM yyyy";
            this.Frmdate.Font = new Font("Tahoma", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Frmdate.Format = DateTimePickerFormat.Custom;
            this.Frmdate.Location = new Point(179, 140);
            this.Frmdate.Name = "Frmdate";
            this.Frmdate.Size = new Size(169, 26);
            this.Frmdate.TabIndex = 4;
            // 
            // cmbToItem
            // 
            this.cmbToItem.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmbToItem.FormattingEnabled = true;
            this.cmbToItem.Location = new Point(179, 111);
            this.cmbToItem.Name = "cmbToItem";
            this.cmbToItem.Size = new Size(153, 27);
            this.cmbToItem.TabIndex = 3;
            // 
            // cmbFrmItem
            // 
            this.cmbFrmItem.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmbFrmItem.FormattingEnabled = true;
            this.cmbFrmItem.Location = new Point(179, 82);
            this.cmbFrmItem.Name = "cmbFrmItem";
            this.cmbFrmItem.Size = new Size(153, 27);
            this.cmbFrmItem.TabIndex = 2;
            // 
            // cmbLocation
            // 
            this.cmbLocation.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmbLocation.FormattingEnabled = true;
            this.cmbLocation.Location = new Point(179, 53);
            this.cmbLocation.Name = "cmbLocation";
            this.cmbLocation.Size = new Size(153, 27);
            this.cmbLocation.TabIndex = 1;
            // 
            // toolStripNew
            // 
            this.toolStripNew.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripNew.Image = Resources._new;
            this.toolStripNew.ImageTransparentColor = Color.Magenta;
            this.toolStripNew.Name = "toolStripNew";
            this.toolStripNew.Size = new Size(23, 22);
            this.toolStripNew.Text = "toolStripButton2";
            this.toolStripNew.ToolTipText = "New";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Cambria", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = Color.Black;
            this.label4.Location = new Point(32, 114);
            this.label4.Name = "label4";
            this.label4.Size = new Size(111, 19);
            this.label4.TabIndex = 38;
            this.label4.Text = "TO ITEM CODE";
            // 
            // toolStripAlert
            // 
            this.toolStripAlert.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripAlert.Image = Resources.alert;
            this.toolStripAlert.ImageTransparentColor = Color.Magenta;
            this.toolStripAlert.Name = "toolStripAlert";
            this.toolStripAlert.Size = new Size(23, 22);
            this.toolStripAlert.Text = "toolStripButton3";
            this.toolStripAlert.ToolTipText = "Alert";
            // 
            // toolStripClose
            // 
            this.toolStripClose.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripClose.Image = Resources.close_icon;
            this.toolStripClose.ImageTransparentColor = Color.Magenta;
            this.toolStripClose.Name = "toolStripClose";
            this.toolStripClose.Size = new Size(23, 22);
            this.toolStripClose.Text = "toolStripButton1";
            this.toolStripClose.ToolTipText = "Close";
            this.toolStripClose.Click += new EventHandler(this.toolStripClose_Click);
            // 
            // toolStripPrint
            // 
            this.toolStripPrint.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripPrint.Image = Resources.print;
            this.toolStripPrint.ImageTransparentColor = Color.Magenta;
            this.toolStripPrint.Name = "toolStripPrint";
            this.toolStripPrint.Size = new Size(23, 22);
            this.toolStripPrint.Text = "toolStripButton4";
            this.toolStripPrint.ToolTipText = "Print";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Cambria", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = Color.Black;
            this.label3.Location = new Point(32, 85);
            this.label3.Name = "label3";
            this.label3.Size = new Size(134, 19);
            this.label3.TabIndex = 37;
            this.label3.Text = "FROM ITEM CODE";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Cambria", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = Color.Black;
            this.label2.Location = new Point(32, 56);
            this.label2.Name = "label2";
            this.label2.Size = new Size(81, 19);
            this.label2.TabIndex = 36;
            this.label2.Text = "LOCATION";
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = SystemColors.ActiveCaption;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.toolStripClose,
            this.toolStripNew,
            this.toolStripAlert,
            this.toolStripPrint});
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(395, 25);
            this.toolStrip1.TabIndex = 34;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // ITEMWISEPURCHASEENTRYE
            // 
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(395, 289);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.Todate);
            this.Controls.Add(this.Frmdate);
            this.Controls.Add(this.cmbToItem);
            this.Controls.Add(this.cmbFrmItem);
            this.Controls.Add(this.cmbLocation);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.toolStrip1);
            this.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "ITEMWISEPURCHASEENTRYE";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ITEM WISE PURCHASE ENTRY(E)";
            this.Load += new EventHandler(this.ITEMWISEPURCHASEENTRYE_Load);
            this.KeyDown += new KeyEventHandler(this.ITEMWISEPURCHASEENTRYE_KeyDown);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}

#pragma warning disable
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using POS.Properties;
namespace POS
{
    /// <summary>
    /// Summary description for ConfigureEInvoice.
    /// </summary>
    public class ConfigureEInvoice : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private SqlConnection con = new System.Data.SqlClient.SqlConnection();
        private DataLAccess dlac = new DataLAccess();
        private System.Data.SqlClient.SqlCommand cmd;
        private System.Data.SqlClient.SqlDataAdapter da;
        private System.Data.SqlClient.SqlDataReader reader;
        private DataTable dt;
        private DataSet ds;
        //Firm
        private string firm;
        private string session;
        ToolTip tooltip = new ToolTip();
        int id;
        public ConfigureEInvoice()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigureEInvoice));
            this.cmbEInvoiceProvider = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.btnCLOSE = new System.Windows.Forms.Button();
            this.btnSAVE = new System.Windows.Forms.Button();
            this.chkEnbaled = new System.Windows.Forms.CheckBox();
            this.txtEInvoiceUserId = new System.Windows.Forms.TextBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripClose = new System.Windows.Forms.ToolStripButton();
            this.toolStripNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripAlert = new System.Windows.Forms.ToolStripButton();
            this.toolStripPrint = new System.Windows.Forms.ToolStripButton();
            this.label1 = new System.Windows.Forms.Label();
            this.txtEInvoicePassword = new System.Windows.Forms.TextBox();
            this.btnRESET = new System.Windows.Forms.Button();
            this.dgvEInvoice = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewImageColumn();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvEInvoice)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbEInvoiceProvider
            // 
            this.cmbEInvoiceProvider.Font = new System.Drawing.Font("Tahoma", 9F);
            this.cmbEInvoiceProvider.FormattingEnabled = true;
            this.cmbEInvoiceProvider.Items.AddRange(new object[] {
            "-- Choose E-Inv. Provider --",
            "Master India",
            "Master GST",
            "GST Hero",
            "MyGST Cafe"});
            this.cmbEInvoiceProvider.Location = new System.Drawing.Point(155, 32);
            this.cmbEInvoiceProvider.Name = "cmbEInvoiceProvider";
            this.cmbEInvoiceProvider.Size = new System.Drawing.Size(170, 22);
            this.cmbEInvoiceProvider.TabIndex = 1;
            this.cmbEInvoiceProvider.Text = "-- Choose E-Inv. Provider --";
            this.cmbEInvoiceProvider.TextChanged += new System.EventHandler(this.cmbEInvoiceProvider_TextChanged);
            this.cmbEInvoiceProvider.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbEInvoiceProvider_KeyDown);
            this.cmbEInvoiceProvider.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbEInvoiceProvider_KeyPress);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Cambria", 12F);
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.Location = new System.Drawing.Point(7, 32);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(138, 19);
            this.label7.TabIndex = 47;
            this.label7.Text = "E-Invoice Provider";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Cambria", 12F);
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.Location = new System.Drawing.Point(7, 56);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(127, 19);
            this.label5.TabIndex = 46;
            this.label5.Text = "E-Invoice User Id";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(455, 83);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(38, 14);
            this.label4.TabIndex = 45;
            this.label4.Text = "label4";
            // 
            // btnCLOSE
            // 
            this.btnCLOSE.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnCLOSE.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold);
            this.btnCLOSE.Image = global::POS.Properties.Resources.close_icon;
            this.btnCLOSE.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnCLOSE.Location = new System.Drawing.Point(303, 136);
            this.btnCLOSE.Name = "btnCLOSE";
            this.btnCLOSE.Size = new System.Drawing.Size(75, 44);
            this.btnCLOSE.TabIndex = 7;
            this.btnCLOSE.Text = "CLOSE";
            this.btnCLOSE.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnCLOSE.UseVisualStyleBackColor = false;
            this.btnCLOSE.Click += new System.EventHandler(this.btnCLOSE_Click);
            // 
            // btnSAVE
            // 
            this.btnSAVE.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnSAVE.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold);
            this.btnSAVE.Image = global::POS.Properties.Resources.save1;
            this.btnSAVE.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnSAVE.Location = new System.Drawing.Point(155, 136);
            this.btnSAVE.Name = "btnSAVE";
            this.btnSAVE.Size = new System.Drawing.Size(75, 44);
            this.btnSAVE.TabIndex = 5;
            this.btnSAVE.Text = "SAVE";
            this.btnSAVE.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnSAVE.UseVisualStyleBackColor = false;
            this.btnSAVE.Click += new System.EventHandler(this.btnSAVE_Click);
            // 
            // chkEnbaled
            // 
            this.chkEnbaled.AutoSize = true;
            this.chkEnbaled.Location = new System.Drawing.Point(155, 109);
            this.chkEnbaled.Name = "chkEnbaled";
            this.chkEnbaled.Size = new System.Drawing.Size(78, 18);
            this.chkEnbaled.TabIndex = 4;
            this.chkEnbaled.Text = "IsEnabled";
            this.chkEnbaled.UseVisualStyleBackColor = true;
            // 
            // txtEInvoiceUserId
            // 
            this.txtEInvoiceUserId.AcceptsReturn = true;
            this.txtEInvoiceUserId.Font = new System.Drawing.Font("Tahoma", 9F);
            this.txtEInvoiceUserId.Location = new System.Drawing.Point(155, 56);
            this.txtEInvoiceUserId.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtEInvoiceUserId.MaxLength = 25;
            this.txtEInvoiceUserId.Name = "txtEInvoiceUserId";
            this.txtEInvoiceUserId.Size = new System.Drawing.Size(281, 22);
            this.txtEInvoiceUserId.TabIndex = 2;
            this.txtEInvoiceUserId.UseSystemPasswordChar = true;
            this.txtEInvoiceUserId.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtEInvoiceUserId_KeyPress);
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripClose,
            this.toolStripNew,
            this.toolStripAlert,
            this.toolStripPrint});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(511, 25);
            this.toolStrip1.TabIndex = 48;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripClose
            // 
            this.toolStripClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripClose.Image = global::POS.Properties.Resources.close_icon;
            this.toolStripClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripClose.Name = "toolStripClose";
            this.toolStripClose.Size = new System.Drawing.Size(23, 22);
            this.toolStripClose.Text = "toolStripButton1";
            this.toolStripClose.ToolTipText = "Close";
            this.toolStripClose.Click += new System.EventHandler(this.toolStripClose_Click);
            // 
            // toolStripNew
            // 
            this.toolStripNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripNew.Image = global::POS.Properties.Resources._new;
            this.toolStripNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripNew.Name = "toolStripNew";
            this.toolStripNew.Size = new System.Drawing.Size(23, 22);
            this.toolStripNew.Text = "toolStripButton2";
            this.toolStripNew.ToolTipText = "New";
            this.toolStripNew.Click += new System.EventHandler(this.toolStripNew_Click);
            // 
            // toolStripAlert
            // 
            this.toolStripAlert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripAlert.Image = global::POS.Properties.Resources.alert;
            this.toolStripAlert.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripAlert.Name = "toolStripAlert";
            this.toolStripAlert.Size = new System.Drawing.Size(23, 22);
            this.toolStripAlert.Text = "toolStripButton3";
            this.toolStripAlert.ToolTipText = "Alert";
            // 
            // toolStripPrint
            // 
            this.toolStripPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripPrint.Image = global::POS.Properties.Resources.print;
            this.toolStripPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripPrint.Name = "toolStripPrint";
            this.toolStripPrint.Size = new System.Drawing.Size(23, 22);
            this.toolStripPrint.Text = "toolStripButton4";
            this.toolStripPrint.ToolTipText = "Print";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Cambria", 12F);
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(7, 80);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(145, 19);
            this.label1.TabIndex = 50;
            this.label1.Text = "E-Invoice Password";
            // 
            // txtEInvoicePassword
            // 
            this.txtEInvoicePassword.AcceptsReturn = true;
            this.txtEInvoicePassword.Font = new System.Drawing.Font("Tahoma", 9F);
            this.txtEInvoicePassword.Location = new System.Drawing.Point(155, 80);
            this.txtEInvoicePassword.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtEInvoicePassword.MaxLength = 20;
            this.txtEInvoicePassword.Name = "txtEInvoicePassword";
            this.txtEInvoicePassword.Size = new System.Drawing.Size(281, 22);
            this.txtEInvoicePassword.TabIndex = 3;
            this.txtEInvoicePassword.UseSystemPasswordChar = true;
            this.txtEInvoicePassword.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtEInvoicePassword_KeyPress);
            // 
            // btnRESET
            // 
            this.btnRESET.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnRESET.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold);
            this.btnRESET.Image = global::POS.Properties.Resources.refresh;
            this.btnRESET.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnRESET.Location = new System.Drawing.Point(229, 136);
            this.btnRESET.Name = "btnRESET";
            this.btnRESET.Size = new System.Drawing.Size(75, 44);
            this.btnRESET.TabIndex = 6;
            this.btnRESET.Text = "RESET";
            this.btnRESET.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnRESET.UseVisualStyleBackColor = false;
            this.btnRESET.Click += new System.EventHandler(this.btnRESET_Click);
            // 
            // dgvEInvoice
            // 
            this.dgvEInvoice.AllowUserToAddRows = false;
            this.dgvEInvoice.AllowUserToDeleteRows = false;
            this.dgvEInvoice.AllowUserToResizeRows = false;
            this.dgvEInvoice.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.dgvEInvoice.ColumnHeadersHeight = 30;
            this.dgvEInvoice.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvEInvoice.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column6,
            this.Column3,
            this.Column4});
            this.dgvEInvoice.Location = new System.Drawing.Point(11, 186);
            this.dgvEInvoice.Name = "dgvEInvoice";
            this.dgvEInvoice.RowHeadersWidth = 35;
            this.dgvEInvoice.Size = new System.Drawing.Size(488, 190);
            this.dgvEInvoice.TabIndex = 51;
            this.dgvEInvoice.TabStop = false;
            this.dgvEInvoice.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvEInvoice_CellClick);
            this.dgvEInvoice.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvEInvoice_CellContentClick);
            this.dgvEInvoice.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvConfigAPI_DataBindingComplete);
            // 
            // Column1
            // 
            this.Column1.HeaderText = "EInvId";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Visible = false;
            // 
            // Column6
            // 
            this.Column6.HeaderText = "E-Invoice Type";
            this.Column6.Name = "Column6";
            this.Column6.ReadOnly = true;
            this.Column6.Width = 200;
            // 
            // Column3
            // 
            this.Column3.HeaderText = "IsEnabled";
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            // 
            // Column4
            // 
            this.Column4.HeaderText = "Delete";
            this.Column4.Image = global::POS.Properties.Resources.delete_dgv_icon;
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            this.Column4.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Column4.Width = 55;
            // 
            // ConfigureEInvoice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(511, 385);
            this.Controls.Add(this.dgvEInvoice);
            this.Controls.Add(this.btnRESET);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtEInvoicePassword);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.cmbEInvoiceProvider);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btnCLOSE);
            this.Controls.Add(this.btnSAVE);
            this.Controls.Add(this.chkEnbaled);
            this.Controls.Add(this.txtEInvoiceUserId);
            this.Font = new System.Drawing.Font("Tahoma", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "ConfigureEInvoice";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Configure E-Invoice";
            this.Load += new System.EventHandler(this.ConfigureEInvoice_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConfigureEInvoice_KeyDown);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvEInvoice)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.ComboBox cmbEInvoiceProvider;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnCLOSE;
        private System.Windows.Forms.Button btnSAVE;
        private System.Windows.Forms.CheckBox chkEnbaled;
        private System.Windows.Forms.TextBox txtEInvoiceUserId;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripClose;
        private System.Windows.Forms.ToolStripButton toolStripNew;
        private System.Windows.Forms.ToolStripButton toolStripAlert;
        private System.Windows.Forms.ToolStripButton toolStripPrint;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtEInvoicePassword;
        private System.Windows.Forms.Button btnRESET;
        private System.Windows.Forms.DataGridView dgvEInvoice;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column6;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewImageColumn Column4;

        private void ConfigureEInvoice_Load(object sender, System.EventArgs e)
        {
            #region[Firm]
            string title = Owner.Text;
            string identity = title.Substring(title.IndexOf("--") + 1);
            Regex rg = new Regex(@"(\d+)[-](\d+)");
            Match ma = rg.Match(identity);
            session = ma.Value;
            string trimmedtitle = title;
            string pattern = "->(.*?)-@-";
            Match m = Regex.Match(trimmedtitle, pattern);
            firm = m.Groups[1].Value.Trim();
            #endregion
            dlac.CreateConnection(firm, session);
            con = new SqlConnection(dlac.SqlCon.ConnectionString);
            label4.Visible = false;
            label4.Text = "";
            EINVOICEPROVIDERBIND();
            cmbEInvoiceProvider.Focus();
        }
        private void EINVOICEPROVIDERBIND()
        {
            try
            {
                dgvEInvoice.DataSource = null;
                #region[Command]
                string com = "select EInvoiceId,EInvoiceProvider,EInvoiceStatus from AUTO_ConfigEInvoice where Firm=@Firm order by EInvoiceId";
                #endregion
                da = new SqlDataAdapter(com, con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dt = new DataTable();
                da.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    dgvEInvoice.AutoGenerateColumns = false;
                    dgvEInvoice.Columns[0].Name = "EInvoiceId";
                    dgvEInvoice.Columns[0].DataPropertyName = "EInvoiceId";
                    dgvEInvoice.Columns[1].Name = "EInvoiceProvider";
                    dgvEInvoice.Columns[1].DataPropertyName = "EInvoiceProvider";
                    dgvEInvoice.Columns[2].Name = "EInvoiceStatus";
                    dgvEInvoice.Columns[2].DataPropertyName = "EInvoiceStatus";
                    dgvEInvoice.DataSource = dt;
                    dgvEInvoice.ClearSelection();
                }
            }

            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            finally
            {
                con.Close();
            }

        }

        private void btnSAVE_Click(object sender, System.EventArgs e)
        {
            try
            {
                #region Empty Record Validation
                if (cmbEInvoiceProvider.Text.Trim().Equals("-- Choose E-Inv. Provider --"))
                {
                    MessageBox.Show("Please Choose valid E-Invoice Provider Type", "Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    cmbEInvoiceProvider.Focus();
                }
                else if (string.IsNullOrEmpty(txtEInvoiceUserId.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("E-Invoice UserId Shouldn't Empty", txtEInvoiceUserId);
                    txtEInvoiceUserId.Focus();
                }
                else if (string.IsNullOrEmpty(txtEInvoicePassword.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("E-Invoice Password Shouldn't Empty", txtEInvoicePassword);
                    txtEInvoicePassword.Focus();
                }

                #endregion
                #region[Insert]
                else if (string.IsNullOrEmpty(label4.Text))
                {
                    if (chkEnbaled.Checked == true)
                    {
                        string com = "update AUTO_ConfigEInvoice set EInvoiceStatus='0' where EInvoiceProvider<>@EInvoiceProvider and Firm=@Firm";
                        cmd = new SqlCommand(com, con);
                        cmd.Parameters.AddWithValue("@EInvoiceProvider", cmbEInvoiceProvider.Text.Trim());
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        string com1 = "insert into AUTO_ConfigEInvoice(EInvoiceProvider,EInvoiceUserId,EInvoicePassword,EInvoiceStatus,Firm)values(@EInvoiceProvider,@EInvoiceUserId,@EInvoicePassword,@EInvoiceStatus,@Firm)";
                        cmd = new SqlCommand(com1, con);
                        cmd.Parameters.AddWithValue("@EInvoiceProvider", cmbEInvoiceProvider.Text.Trim());
                        cmd.Parameters.AddWithValue("@EInvoiceUserId", txtEInvoiceUserId.Text.Trim());
                        cmd.Parameters.AddWithValue("@EInvoicePassword", POS.Class.EDPassword.Encrypt(txtEInvoicePassword.Text.Trim()));
                        cmd.Parameters.AddWithValue("@EInvoiceStatus", chkEnbaled.Checked);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        MessageBox.Show("E-Invoice Provider Configuration Saved successfully");
                        EINVOICEPROVIDERBIND();
                        GETRESET();
                    }
                    else
                    {
                        string com2 = "insert into AUTO_ConfigEInvoice(EInvoiceProvider,EInvoiceUserId,EInvoicePassword,EInvoiceStatus,Firm)values(@EInvoiceProvider,@EInvoiceUserId,@EInvoicePassword,@EInvoiceStatus,@Firm)";
                        cmd = new SqlCommand(com2, con);
                        cmd.Parameters.AddWithValue("@EInvoiceProvider", cmbEInvoiceProvider.Text.Trim());
                        cmd.Parameters.AddWithValue("@EInvoiceUserId", txtEInvoiceUserId.Text.Trim());
                        cmd.Parameters.AddWithValue("@EInvoicePassword", POS.Class.EDPassword.Encrypt(txtEInvoicePassword.Text.Trim()));
                        cmd.Parameters.AddWithValue("@EInvoiceStatus", chkEnbaled.Checked);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        MessageBox.Show("E-Invoice Provider Configuration Saved successfully");
                        EINVOICEPROVIDERBIND();
                        GETRESET();
                    }
                }
                #endregion
                #region[Update]
                else
                {
                    if (chkEnbaled.Checked == true)
                    {
                        string com3 = "update AUTO_ConfigEInvoice set EInvoiceStatus='0' where EInvoiceProvider<>@EInvoiceProvider and Firm=@Firm";
                        cmd = new SqlCommand(com3, con);
                        cmd.Parameters.AddWithValue("@EInvoiceProvider", cmbEInvoiceProvider.Text.Trim());
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        string com4 = "update AUTO_ConfigEInvoice set EInvoiceProvider=@EInvoiceProvider,EInvoiceUserId=@EInvoiceUserId,EInvoicePassword=@EInvoicePassword,EInvoiceStatus=@EInvoiceStatus where EInvoiceId=@EInvoiceId and Firm=@Firm";
                        cmd = new SqlCommand(com4, con);
                        cmd.Parameters.AddWithValue("@EInvoiceId", Convert.ToInt32(label4.Text));
                        cmd.Parameters.AddWithValue("@EInvoiceProvider", cmbEInvoiceProvider.Text.Trim());
                        cmd.Parameters.AddWithValue("@EInvoiceUserId", txtEInvoiceUserId.Text.Trim());
                        cmd.Parameters.AddWithValue("@EInvoicePassword",POS.Class.EDPassword.Encrypt( txtEInvoicePassword.Text.Trim()));
                        cmd.Parameters.AddWithValue("@EInvoiceStatus", chkEnbaled.Checked);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        MessageBox.Show("E-Invoice Provider Configuration Update successfully");
                        EINVOICEPROVIDERBIND();
                        GETRESET();
                    }
                    else
                    {
                        string com4 = "update AUTO_ConfigEInvoice set EInvoiceProvider=@EInvoiceProvider,EInvoiceUserId=@EInvoiceUserId,EInvoicePassword=@EInvoicePassword,EInvoiceStatus=@EInvoiceStatus where EInvoiceId=@EInvoiceId and Firm=@Firm";
                        cmd = new SqlCommand(com4, con);
                        cmd.Parameters.AddWithValue("@EInvoiceId", Convert.ToInt32(label4.Text));
                        cmd.Parameters.AddWithValue("@EInvoiceProvider", cmbEInvoiceProvider.Text.Trim());
                        cmd.Parameters.AddWithValue("@EInvoiceUserId", txtEInvoiceUserId.Text.Trim());
                        cmd.Parameters.AddWithValue("@EInvoicePassword", POS.Class.EDPassword.Encrypt(txtEInvoicePassword.Text.Trim()));
                        cmd.Parameters.AddWithValue("@EInvoiceStatus", chkEnbaled.Checked);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        MessageBox.Show("E-Invoice Provider Configuration Update successfully");
                        EINVOICEPROVIDERBIND();
                        GETRESET();
                    }

                }
                #endregion
            }

            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            finally
            {
                con.Close();
            }
        }

        private void btnRESET_Click(object sender, System.EventArgs e)
        {

            GETRESET();
        }
        private void GETRESET()
        {
            label4.Text = "";
            txtEInvoiceUserId.Text = "";
            txtEInvoicePassword.Text = "";
            chkEnbaled.Checked = false;
            if (btnSAVE.Text == "EDIT")
            {
                btnSAVE.Text = "SAVE";
                this.btnSAVE.Image = global::POS.Properties.Resources.save1;
            }
            cmbEInvoiceProvider.Focus();
        }

        private void btnCLOSE_Click(object sender, System.EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                Close();
            }
        }

        private void toolStripClose_Click(object sender, System.EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                Close();
            }
        }

        private void toolStripNew_Click(object sender, System.EventArgs e)
        {
            GETRESET();
        }

        private void ConfigureEInvoice_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true; SelectNextControl(ActiveControl, true, true, true, true);
            }
            else
            if (e.KeyCode == Keys.Escape)
            {
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    Close();
                }
            }
        }

        private void cmbEInvoiceProvider_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            { e.Handled = true; }
        }

        private void cmbEInvoiceProvider_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void dgvConfigAPI_DataBindingComplete(object sender, System.Windows.Forms.DataGridViewBindingCompleteEventArgs e)
        {
            dgvEInvoice.ClearSelection();
        }

        private void dgvEInvoice_CellClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && (e.ColumnIndex == 1 || e.ColumnIndex == 2))
            {
                label4.Text = dgvEInvoice.Rows[e.RowIndex].Cells[0].Value.ToString();
                cmbEInvoiceProvider.Text = dgvEInvoice.Rows[e.RowIndex].Cells[1].Value.ToString();
                btnSAVE.Text = "EDIT";
                btnSAVE.Image = global::POS.Properties.Resources.edit;
            }
        }

        private void dgvEInvoice_CellContentClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.ColumnIndex == 3)
                {
                    id = Convert.ToInt32(dgvEInvoice.Rows[e.RowIndex].Cells["EInvoiceId"].Value);
                    #region Command&Execution
                    cmd = new SqlCommand("delete from AUTO_ConfigEInvoice where EInvoiceId = @EInvoiceId and Firm=@Firm", con);
                    cmd.Parameters.AddWithValue("@EInvoiceId", id);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    con.Open();
                    cmd.ExecuteNonQuery();
                    #endregion
                    con.Close();
                    GETRESET();
                    EINVOICEPROVIDERBIND();

                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                MessageBox.Show(ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                con.Close();
            }
        }

        private void txtEInvoiceUserId_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            tooltip.Hide(txtEInvoiceUserId);
        }

        private void txtEInvoicePassword_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            tooltip.Hide(txtEInvoicePassword);
        }

        private void cmbEInvoiceProvider_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                #region[Command]
                string com = "select EInvoiceId,EInvoiceUserId,EInvoicePassword,EInvoiceStatus from AUTO_ConfigEInvoice where EInvoiceProvider=@EInvoiceProvider and Firm=@Firm";
                #endregion
                da = new SqlDataAdapter(com, con);
                da.SelectCommand.Parameters.AddWithValue("@EInvoiceProvider", cmbEInvoiceProvider.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "AUTO_ConfigEInvoice");
                if (ds.Tables["AUTO_ConfigEInvoice"].Rows.Count > 0)
                {
                    label4.Text = ds.Tables["AUTO_ConfigEInvoice"].Rows[0]["EInvoiceId"].ToString();
                    txtEInvoiceUserId.Text = ds.Tables["AUTO_ConfigEInvoice"].Rows[0]["EInvoiceUserId"].ToString();
                    txtEInvoicePassword.Text = POS.Class.EDPassword.Decrypt(ds.Tables["AUTO_ConfigEInvoice"].Rows[0]["EInvoicePassword"].ToString());
                    chkEnbaled.Checked = Convert.ToBoolean(ds.Tables["AUTO_ConfigEInvoice"].Rows[0]["EInvoiceStatus"]);
                }
                else
                {
                    label4.Text = "";
                }
            }

            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message);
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

    }
}

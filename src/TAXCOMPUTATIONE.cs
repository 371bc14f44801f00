using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    public class TAXCOMPUTATIONE : Form
    {
        SqlConnection con = new SqlConnection();
        DataLAccess dlac = new DataLAccess();
        SqlDataAdapter da;
        DataSet ds;
        string session, firm, date, frmdt, todt, location;
        public delegate void delPASSTAX(string loc, string fdt, string tdt, string ssn, string fm);//delegate

        private System.ComponentModel.IContainer components = null;
        private ComboBox cmbLOCATION;
        private Label label3;
        private Button btnCLOSE;
        private Button btnOK;
        private DateTimePicker dateTO;
        private DateTimePicker dateFROM;
        private Label label2;
        private Label label1;
        private ToolStripButton toolStripClose;
        private ToolStripButton toolStripNew;
        private ToolStripButton toolStripAlert;
        private ToolStripButton toolStripPrint;
        private ToolStrip toolStrip1;

        public TAXCOMPUTATIONE()
        {
            InitializeComponent();
        }
        private void TAXCOMPUTATIONE_Load(object sender, EventArgs e)
        {
            try
            {
                // The owner's title carries session, firm and date, so this dialog must be shown
                // with an owner; otherwise Owner is null and the error is only reported in a
                // message box.
                string whole = this.Owner.Text;
                // If "--" is absent, IndexOf gives -1 and the search starts at 0, so the session
                // becomes the first "digits-digits" run in the whole title.
                var res1 = whole.Substring(whole.IndexOf("--") + 1);
                System.Text.RegularExpressions.Regex r1 = new System.Text.RegularExpressions.Regex(@"(\d+)[-](\d+)");
                System.Text.RegularExpressions.Match m1 = r1.Match(res1);
                session = m1.Value;

                // The firm is the text between "->" and "-@-"; if there is no match it is an empty
                // string.
                string pattern1 = "->(.*?)-@-";
                System.Text.RegularExpressions.Match match2 = System.Text.RegularExpressions.Regex.Match(whole, pattern1);
                firm = match2.Groups[1].Value.Trim();

                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);

                // The first "d/d/d" run in the title becomes the initial date for both pickers.
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"(\d+)[/](\d+)[/](\d+)");
                System.Text.RegularExpressions.Match m = r.Match(whole);
                date = m.Value;
                dateFROM.Text = date;
                dateTO.Text = date;

                string strdef = "select Location from APOS_DefaultLocation where Default_Set='True' and Firm=@Firm";
                da = new SqlDataAdapter(strdef, con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                // The adapter opens and closes the connection itself here, because it is still
                // closed.
                da.Fill(ds, "APOS_DefaultLocation");
                // The location list is filled only when a default location exists; otherwise the
                // combo stays empty.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    string strotherloc = "select Location from APOS_DefaultLocation where Default_Set='False' and Firm=@Firm";
                    da = new SqlDataAdapter(strotherloc, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    DataSet dsotherloc = new DataSet();
                    con.Open();
                    da.Fill(dsotherloc, "APOS_DefaultLocation");
                    con.Close();
                    // Merging appends the non-default rows after the default row, so index 0 is
                    // always the default.
                    ds.Tables[0].Merge(dsotherloc.Tables[0]);
                    ds.Tables[0].Columns.Add("All Location");
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        row["All Location"] = row["Location"].ToString();
                    }
                    foreach (DataRow in1 in ds.Tables[0].Rows)
                    {
                        if (in1["All Location"].ToString() == "")
                        {
                            in1["All Location"] = in1["Location"].ToString();
                        }
                    }
                    cmbLOCATION.DataSource = ds.Tables[0];
                    cmbLOCATION.DisplayMember = "All Location";
                    cmbLOCATION.SelectedIndex = 0;
                }


            }
            catch (SqlException E)
            {
                MessageBox.Show(E.ToString());
            }
            catch (Exception E)
            {
                MessageBox.Show(E.ToString());
            }
            finally
            {
                // con starts as an unopened connection, so this also runs if the connection setup
                // failed.
                con.Close();
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // These are display texts, so the dates go to the report in "dd/MM/yyyy" form.
            location = cmbLOCATION.Text;
            frmdt = dateFROM.Text;
            todt = dateTO.Text;
            POS.Report.TAXCOMPUTATIONFORME crp1 = new POS.Report.TAXCOMPUTATIONFORME();//object
            delPASSTAX delegateobj = new delPASSTAX(crp1.TAXDATA);//assigning method to delegate
            // The report receives its data before it is shown, and each click opens a new report
            // window.
            delegateobj(location, frmdt, todt, session, firm);//invoking delegate
            crp1.Show();
        }

        private void btnCLOSE_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
            {
                Close();
            }
        }

        private void toolStripClose_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
            {
                Close();
            }
        }

        private void TAXCOMPUTATIONE_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview lets the form see Enter first. Suppressing the key turns Enter into a
            // move to the next control.
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
                this.SelectNextControl(this.ActiveControl, true, true, true, true);
            }
            else
                if (e.KeyCode == Keys.Escape)
            {
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    Close();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TAXCOMPUTATIONE));
            this.cmbLOCATION = new ComboBox();
            this.label3 = new Label();
            this.btnCLOSE = new Button();
            this.btnOK = new Button();
            this.dateTO = new DateTimePicker();
            this.dateFROM = new DateTimePicker();
            this.label2 = new Label();
            this.label1 = new Label();
            this.toolStripClose = new ToolStripButton();
            this.toolStripNew = new ToolStripButton();
            this.toolStripAlert = new ToolStripButton();
            this.toolStripPrint = new ToolStripButton();
            this.toolStrip1 = new ToolStrip();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmbLOCATION
            // 
            this.cmbLOCATION.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmbLOCATION.FormattingEnabled = true;
            this.cmbLOCATION.Location = new Point(126, 42);
            this.cmbLOCATION.Name = "cmbLOCATION";
            this.cmbLOCATION.Size = new Size(185, 24);
            this.cmbLOCATION.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new Point(28, 46);
            this.label3.Name = "label3";
            this.label3.Size = new Size(71, 16);
            this.label3.TabIndex = 25;
            this.label3.Text = "LOCATION";
            // 
            // btnCLOSE
            // 
            this.btnCLOSE.BackColor = SystemColors.ControlLightLight;
            this.btnCLOSE.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnCLOSE.Image = Properties.Resources.close_icon;
            this.btnCLOSE.ImageAlign = ContentAlignment.TopCenter;
            this.btnCLOSE.Location = new Point(210, 142);
            this.btnCLOSE.Name = "btnCLOSE";
            this.btnCLOSE.Size = new Size(85, 45);
            this.btnCLOSE.TabIndex = 5;
            this.btnCLOSE.Text = "CLOSE";
            this.btnCLOSE.TextAlign = ContentAlignment.BottomCenter;
            this.btnCLOSE.UseVisualStyleBackColor = false;
            this.btnCLOSE.Click += new EventHandler(this.btnCLOSE_Click);
            // 
            // btnOK
            // 
            this.btnOK.BackColor = SystemColors.ControlLightLight;
            this.btnOK.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Image = Properties.Resources.ok;
            this.btnOK.ImageAlign = ContentAlignment.TopCenter;
            this.btnOK.Location = new Point(126, 142);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(85, 45);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.TextAlign = ContentAlignment.BottomCenter;
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // dateTO
            // 
            this.dateTO.CustomFormat = "dd/MM/yyyy";
            this.dateTO.Font = new Font("Tahoma", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.dateTO.Format = DateTimePickerFormat.Custom;
            this.dateTO.Location = new Point(126, 96);
            this.dateTO.Name = "dateTO";
            this.dateTO.Size = new Size(185, 26);
            this.dateTO.TabIndex = 3;
            // 
            // dateFROM
            // 
            this.dateFROM.CustomFormat = "dd/MM/yyyy";
            this.dateFROM.Font = new Font("Tahoma", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.dateFROM.Format = DateTimePickerFormat.Custom;
            this.dateFROM.Location = new Point(126, 68);
            this.dateFROM.Name = "dateFROM";
            this.dateFROM.Size = new Size(185, 26);
            this.dateFROM.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new Point(28, 101);
            this.label2.Name = "label2";
            this.label2.Size = new Size(61, 16);
            this.label2.TabIndex = 24;
            this.label2.Text = "TO DATE";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(28, 73);
            this.label1.Name = "label1";
            this.label1.Size = new Size(80, 16);
            this.label1.TabIndex = 23;
            this.label1.Text = "FROM DATE";
            // 
            // toolStripClose
            // 
            this.toolStripClose.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripClose.Image = Properties.Resources.close_icon;
            this.toolStripClose.ImageTransparentColor = Color.Magenta;
            this.toolStripClose.Name = "toolStripClose";
            this.toolStripClose.Size = new Size(23, 22);
            this.toolStripClose.Text = "toolStripButton1";
            this.toolStripClose.ToolTipText = "Close";
            this.toolStripClose.Click += new EventHandler(this.toolStripClose_Click);
            // 
            // toolStripNew
            // 
            this.toolStripNew.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripNew.Image = Properties.Resources._new;
            this.toolStripNew.ImageTransparentColor = Color.Magenta;
            this.toolStripNew.Name = "toolStripNew";
            this.toolStripNew.Size = new Size(23, 22);
            this.toolStripNew.Text = "toolStripButton2";
            this.toolStripNew.ToolTipText = "New";
            // 
            // toolStripAlert
            // 
            this.toolStripAlert.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripAlert.Image = Properties.Resources.alert;
            this.toolStripAlert.ImageTransparentColor = Color.Magenta;
            this.toolStripAlert.Name = "toolStripAlert";
            this.toolStripAlert.Size = new Size(23, 22);
            this.toolStripAlert.Text = "toolStripButton3";
            this.toolStripAlert.ToolTipText = "Alert";
            // 
            // toolStripPrint
            // 
            this.toolStripPrint.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripPrint.Image = Properties.Resources.print;
            this.toolStripPrint.ImageTransparentColor = Color.Magenta;
            this.toolStripPrint.Name = "toolStripPrint";
            this.toolStripPrint.Size = new Size(23, 22);
            this.toolStripPrint.Text = "toolStripButton4";
            this.toolStripPrint.ToolTipText = "Print";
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
            this.toolStrip1.Size = new Size(349, 25);
            this.toolStrip1.TabIndex = 22;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // TAXCOMPUTATIONE
            // 
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(349, 218);
            this.Controls.Add(this.cmbLOCATION);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnCLOSE);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.dateTO);
            this.Controls.Add(this.dateFROM);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.toolStrip1);
            this.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "TAXCOMPUTATIONE";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "TAX COMPUTATION(E)";
            this.Load += new EventHandler(this.TAXCOMPUTATIONE_Load);
            this.KeyDown += new KeyEventHandler(this.TAXCOMPUTATIONE_KeyDown);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

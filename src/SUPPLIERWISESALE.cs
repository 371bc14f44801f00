/*
 * Builds a dialog that collects a POS code, a supplier range and a date range, then opens a
 * supplier-wise sale report with them. On load it reads the firm and session from the owner
 * window's title, connects for them, and fills the POS list from one of two tables chosen by a
 * per-machine setting. The supplier boxes reject typing and are filled through PassValue1 and
 * PassValue2. The help icons open a list form that receives the POS box, firm and session. OK
 * copies the control texts into fields and passes them, with firm, session and def, to the report
 * form.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using POS.Report;

namespace POS
{
    public class SUPPLIERWISESALE : Form
    {
        /// <summary>
        /// Replaced in the load handler by a connection built from the string DataLAccess creates
        /// for the firm and session.
        /// </summary>
        SqlConnection con = new SqlConnection();
        SqlDataAdapter da;
        DataSet ds;
        DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Shared state: Load sets session, firm, mname and spd; OK fills pcode, date, tdate, fsupp
        /// and tsupp; the help handlers reuse str.
        /// </summary>
        public string str, date, pcode, fsupp, tsupp, tdate, session, firm, mname, spd;
        /// <summary>
        /// Stays "N" unless Load finds a row flagged PDEFAULT='Y'; it is then sent to the report as
        /// its last argument.
        /// </summary>
        public string def = "N";

        private System.ComponentModel.IContainer components;
        public ComboBox cmbTSupp;
        public ComboBox cmbFSupp;
        private PictureBox pbTOHELP;
        private PictureBox pbFRMHELP;
        private Label label3;
        private Label label2;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripClose;
        private ToolStripButton toolStripNew;
        private ToolStripButton toolStripAlert;
        private ToolStripButton toolStripPrint;
        private ComboBox cmbPOS;
        private Label label1;
        private DateTimePicker dateTimePicker2;
        private DateTimePicker dateTimePicker1;
        private Label label4;
        private Label label5;
        private Button btnClose;
        private Button btnOK;

        /// <summary>
        /// Signature of ListofUser.TXTData: a caption, the POS box, the firm and the session.
        /// </summary>
        public delegate void delPassData(string str, ComboBox pos, string fm, string ssn);
        /// <summary>
        /// Signature of SUPPLIERWISESALEFORM.SummaryData. The argument order must match the Invoke
        /// call in btnOK_Click.
        /// </summary>
        public delegate void delPassData1(string poscode, string frmdate, string todate, string frmsupp, string tosupp, string ssn, string fm, string pdef);

        public SUPPLIERWISESALE()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the From supplier, and the To supplier as well when To is blank, so one pick gives
        /// a single-supplier range. The second argument is not read.
        /// </summary>
        public void PassValue1(string get,string get1)
        {
            cmbFSupp.Text = get;
            if (string.IsNullOrEmpty(cmbTSupp.Text.Trim()))
            {
                cmbTSupp.Text = get;
            }
        }
        /// <summary>
        /// Sets only the To supplier. The From box and the second argument are left alone.
        /// </summary>
        public void PassValue2(string get, string get1)
        {
            cmbTSupp.Text = get;
        }
        #region KeyDown' '
        protected override void WndProc(ref Message m)
        {
            // Drops one system-command message before the base handler sees it. WParam is compared
            // with its low four bits cleared, so variants that differ only in those bits are
            // dropped too.
            if (m.Msg == 0x0112)
            {
                if ((m.WParam.ToInt32() & 0xFFF0) == 0xF010)
                    return;
            }
            base.WndProc(ref m);
        }
        #endregion
        #region FORM LOAD::
        /// <summary>
        /// Order matters: firm and session must be parsed before CreateConnection, and the
        /// connection must exist before the POS queries. Any failure, including an owner that is
        /// not a Login form, jumps to a catch, and the remaining steps are skipped.
        /// </summary>
        private void SUPPLIERWISESALE_Load(object sender, EventArgs e)
        {
            try
            {
                var parentForm = (Login)Owner;
                string s = Owner.Text;
                // IndexOf returns -1 when "--" is absent, so the substring then starts at 0 and
                // the whole title is searched. Example: a title holding "--5-6" gives session
                // "5-6".
                string session11 = s.Substring(s.IndexOf("--") + 1);
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"(\d+)[-](\d+)");
                System.Text.RegularExpressions.Match match = regex.Match(session11);
                session = Convert.ToString(match.Value);
                // Captures the shortest text between "->" and "-@-". For example, "->Shop1 -@-"
                // gives "Shop1" after Trim.
                String firm1 = "->(.*?)-@-";
                var Match1 = System.Text.RegularExpressions.Regex.Match(s, firm1);
                var Group1 = Match1.Groups[1];
                firm = Convert.ToString(Group1);
                firm = firm.Trim();

                //FOR SQL
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);

                System.Text.RegularExpressions.Regex regex1 = new System.Text.RegularExpressions.Regex(@"(\d+)[/](\d+)[/](\d+)");
                // The first d/d/d group in the title seeds both pickers, so the default range is a
                // single day. If it is not a date, the general catch below reports the error and
                // the counter list is never loaded.
                System.Text.RegularExpressions.Match match1 = regex1.Match(s);
                dateTimePicker1.Value = Convert.ToDateTime(match1.Value);
                dateTimePicker2.Value = Convert.ToDateTime(match1.Value);

                mname = Environment.MachineName;
                // Looks up this machine's "SD POS" flag. If no row exists, spd becomes "False".
                string montht = "select Active from APOS_Attributes where Attributes='SD POS' and Machine_Name=@Machine_Name";
                da = new SqlDataAdapter(montht, con);
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                ds = new DataSet();
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    spd = ds.Tables[0].Rows[0]["Active"].ToString();
                }
                else
                {
                    spd = "False";
                }
                // Only the exact text "False" selects APOS_SaleInfo. Any other Active value uses
                // AUTO_CDPOS and the default-counter lookup.
                if (spd == "False")
                {
                    string qur1 = "Select POS_Code from APOS_SaleInfo where Firm=@Firm";
                    da = new SqlDataAdapter(qur1, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_SaleInfo");
                    if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                    {
                        cmbPOS.DataSource = ds.Tables["APOS_SaleInfo"];
                        cmbPOS.DisplayMember = "POS_Code";
                        // The first POS code is preselected. If the table is empty, the box stays
                        // unbound and empty.
                        cmbPOS.SelectedIndex = 0;
                    }
                }
                else
                {
                    string qur1 = "select POSNAME from AUTO_CDPOS where Firm=@Firm";
                    da = new SqlDataAdapter(qur1, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        cmbPOS.DataSource = ds.Tables[0];
                        cmbPOS.DisplayMember = "POSNAME";
                        // Nothing is preselected here. The PDEFAULT query below may set the text
                        // and def.
                        cmbPOS.SelectedIndex = -1;
                    }
                    string qur = "select POSNAME from AUTO_CDPOS where PDEFAULT='Y' and Firm=@Firm";
                    da = new SqlDataAdapter(qur, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        def = "Y";
                        cmbPOS.Text = ds.Tables[0].Rows[0]["POSNAME"].ToString();
                    }
                }
            }
            #region Catch&Finally::::
            catch (SqlException dex)
            {
                MessageBox.Show(dex.Message, "Error 131", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 135", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs after a caught error as well, so the connection is closed whichever step
                // failed.
                con.Close();
            }
            #endregion
        }
        #endregion
        #region OK BUTTON::::
        /// <summary>
        /// Passes no checks on the inputs. Blank suppliers, or a From date later than the To date,
        /// go to the report unchanged. The dates are passed as picker text in the "dd MMMM yyyy"
        /// format.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            pcode = cmbPOS.Text;
            date = dateTimePicker1.Text;
            tdate = dateTimePicker2.Text;
            fsupp = cmbFSupp.Text;
            tsupp = cmbTSupp.Text;
            SUPPLIERWISESALEFORM SD = new SUPPLIERWISESALEFORM();
            // SummaryData has to receive the values before Show, so the report has its parameters
            // before it becomes visible.
            delPassData1 PD = new delPassData1(SD.SummaryData);
            PD.Invoke(pcode, date, tdate, fsupp, tsupp, session, firm, def);
            SD.Show();
          
        }   
        #endregion
        #region CLOSE BUTTON::
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
            {
                this.Close();
            }
        }
        private void toolStripClose_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
            {
                this.Close();
            }
        }
        #endregion
        #region KEYDOWN'S::
        /// <summary>
        /// KeyPreview is on, so these keys reach the form before the focused control. Enter is
        /// suppressed and moves focus in tab order: POS, From, To, From date, To date, OK, Close.
        /// </summary>
        private void SUPPLIERWISESALE_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
                this.SelectNextControl((Control)this.ActiveControl, true, true, true, true);
            }
            if (e.KeyCode == Keys.Escape)
            {
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    this.Close();
                }
                return;
            }
        }
        #endregion

        /// <summary>
        /// Marking every key press handled discards typed characters. The supplier text is set from
        /// code instead.
        /// </summary>
        private void cmbFSupp_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void cmbTSupp_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Opens the list form with the "From" caption, the POS box, the firm and the session. The
        /// list form is owned by this dialog.
        /// </summary>
        private void pbFRMHELP_Click(object sender, EventArgs e)
        {
            str = "Help for From Supplier Sale";
            ListofUser lsu = new ListofUser(this);
            delPassData PD = new delPassData(lsu.TXTData);
            PD.Invoke(str, cmbPOS, firm, session);
            lsu.Owner = this;
            lsu.Show();
        }

        /// <summary>
        /// Same as the From help, except for the caption string handed to TXTData.
        /// </summary>
        private void pbTOHELP_Click(object sender, EventArgs e)
        {
            str = "Help for To Supplier Sale";
            ListofUser lsu = new ListofUser(this);
            delPassData PD = new delPassData(lsu.TXTData);
            PD.Invoke(str, cmbPOS, firm, session);
            lsu.Owner = this;
            lsu.Show();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It also wires KeyPreview and the Load and KeyDown handlers; the New,
        /// Alert and Print tool buttons get no click handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SUPPLIERWISESALE));
            this.cmbTSupp = new ComboBox();
            this.cmbFSupp = new ComboBox();
            this.label3 = new Label();
            this.label2 = new Label();
            this.toolStrip1 = new ToolStrip();
            this.toolStripClose = new ToolStripButton();
            this.toolStripNew = new ToolStripButton();
            this.toolStripAlert = new ToolStripButton();
            this.toolStripPrint = new ToolStripButton();
            this.cmbPOS = new ComboBox();
            this.label1 = new Label();
            this.dateTimePicker2 = new DateTimePicker();
            this.dateTimePicker1 = new DateTimePicker();
            this.label4 = new Label();
            this.label5 = new Label();
            this.btnClose = new Button();
            this.btnOK = new Button();
            this.pbTOHELP = new PictureBox();
            this.pbFRMHELP = new PictureBox();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbTOHELP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFRMHELP)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbTSupp
            // 
            this.cmbTSupp.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmbTSupp.FormattingEnabled = true;
            this.cmbTSupp.Location = new Point(164, 95);
            this.cmbTSupp.Name = "cmbTSupp";
            this.cmbTSupp.Size = new Size(158, 27);
            this.cmbTSupp.TabIndex = 3;
            this.cmbTSupp.KeyPress += new KeyPressEventHandler(this.cmbTSupp_KeyPress);
            // 
            // cmbFSupp
            // 
            this.cmbFSupp.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmbFSupp.FormattingEnabled = true;
            this.cmbFSupp.Location = new Point(164, 66);
            this.cmbFSupp.Name = "cmbFSupp";
            this.cmbFSupp.Size = new Size(158, 27);
            this.cmbFSupp.TabIndex = 2;
            this.cmbFSupp.KeyPress += new KeyPressEventHandler(this.cmbFSupp_KeyPress);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Cambria", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = Color.Black;
            this.label3.Location = new Point(24, 99);
            this.label3.Name = "label3";
            this.label3.Size = new Size(101, 19);
            this.label3.TabIndex = 67;
            this.label3.Text = "TO SUPPLIER";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Cambria", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = Color.Black;
            this.label2.Location = new Point(24, 70);
            this.label2.Name = "label2";
            this.label2.Size = new Size(124, 19);
            this.label2.TabIndex = 66;
            this.label2.Text = "FROM SUPPLIER";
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
            this.toolStrip1.Size = new Size(375, 25);
            this.toolStrip1.TabIndex = 72;
            this.toolStrip1.Text = "toolStrip1";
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
            // cmbPOS
            // 
            this.cmbPOS.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmbPOS.FormattingEnabled = true;
            this.cmbPOS.Location = new Point(164, 37);
            this.cmbPOS.Margin = new Padding(3, 4, 3, 4);
            this.cmbPOS.Name = "cmbPOS";
            this.cmbPOS.Size = new Size(97, 27);
            this.cmbPOS.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Cambria", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = Color.Black;
            this.label1.Location = new Point(24, 41);
            this.label1.Name = "label1";
            this.label1.Size = new Size(79, 19);
            this.label1.TabIndex = 74;
            this.label1.Text = "POS CODE";
            // 
            // dateTimePicker2
            // 
            this.dateTimePicker2.CustomFormat = "dd MMMM yyyy";
            this.dateTimePicker2.Font = new Font("Tahoma", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.dateTimePicker2.Format = DateTimePickerFormat.Custom;
            this.dateTimePicker2.Location = new Point(164, 152);
            this.dateTimePicker2.Margin = new Padding(3, 4, 3, 4);
            this.dateTimePicker2.Name = "dateTimePicker2";
            this.dateTimePicker2.Size = new Size(169, 26);
            this.dateTimePicker2.TabIndex = 5;
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.CustomFormat = "dd MMMM yyyy";
            this.dateTimePicker1.Font = new Font("Tahoma", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.dateTimePicker1.Format = DateTimePickerFormat.Custom;
            this.dateTimePicker1.Location = new Point(164, 124);
            this.dateTimePicker1.Margin = new Padding(3, 4, 3, 4);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new Size(169, 26);
            this.dateTimePicker1.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Cambria", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = Color.Black;
            this.label4.Location = new Point(24, 156);
            this.label4.Name = "label4";
            this.label4.Size = new Size(70, 19);
            this.label4.TabIndex = 79;
            this.label4.Text = "TO DATE";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new Font("Cambria", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = Color.Black;
            this.label5.Location = new Point(24, 128);
            this.label5.Name = "label5";
            this.label5.Size = new Size(93, 19);
            this.label5.TabIndex = 77;
            this.label5.Text = "FROM DATE";
            // 
            // btnClose
            // 
            this.btnClose.BackColor = SystemColors.ButtonHighlight;
            this.btnClose.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.Image = Properties.Resources.close_icon;
            this.btnClose.ImageAlign = ContentAlignment.TopCenter;
            this.btnClose.Location = new Point(249, 190);
            this.btnClose.Margin = new Padding(3, 4, 3, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(85, 45);
            this.btnClose.TabIndex = 7;
            this.btnClose.Text = "CLOSE";
            this.btnClose.TextAlign = ContentAlignment.BottomCenter;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // btnOK
            // 
            this.btnOK.BackColor = SystemColors.ButtonHighlight;
            this.btnOK.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Image = Properties.Resources.ok;
            this.btnOK.ImageAlign = ContentAlignment.TopCenter;
            this.btnOK.Location = new Point(165, 190);
            this.btnOK.Margin = new Padding(3, 4, 3, 4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(85, 45);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.TextAlign = ContentAlignment.BottomCenter;
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // pbTOHELP
            // 
            this.pbTOHELP.Image = Properties.Resources.help;
            this.pbTOHELP.Location = new Point(323, 96);
            this.pbTOHELP.Name = "pbTOHELP";
            this.pbTOHELP.Size = new Size(25, 24);
            this.pbTOHELP.TabIndex = 69;
            this.pbTOHELP.TabStop = false;
            this.pbTOHELP.Click += new EventHandler(this.pbTOHELP_Click);
            // 
            // pbFRMHELP
            // 
            this.pbFRMHELP.Image = Properties.Resources.help;
            this.pbFRMHELP.Location = new Point(323, 68);
            this.pbFRMHELP.Name = "pbFRMHELP";
            this.pbFRMHELP.Size = new Size(25, 24);
            this.pbFRMHELP.TabIndex = 68;
            this.pbFRMHELP.TabStop = false;
            this.pbFRMHELP.Click += new EventHandler(this.pbFRMHELP_Click);
            // 
            // SUPPLIERWISESALE
            // 
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(375, 254);
            this.Controls.Add(this.dateTimePicker2);
            this.Controls.Add(this.dateTimePicker1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.cmbPOS);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.cmbTSupp);
            this.Controls.Add(this.cmbFSupp);
            this.Controls.Add(this.pbTOHELP);
            this.Controls.Add(this.pbFRMHELP);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "SUPPLIERWISESALE";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "SUPPLIER WISE SALE REPORT";
            this.Load += new EventHandler(this.SUPPLIERWISESALE_Load);
            this.KeyDown += new KeyEventHandler(this.SUPPLIERWISESALE_KeyDown);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbTOHELP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFRMHELP)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

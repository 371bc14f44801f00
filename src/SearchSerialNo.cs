/*
 * Windows Forms dialog that lists the bills containing items whose serial numbers fall in a typed
 * range, shown in a grid where each bill expands into its items. On load it reads a firm and a
 * session from the owner window's title, passes them to DataLAccess.CreateConnection, and copies
 * the resulting connection string into its own connection. Search runs a header query over the
 * serial range, then one item query per matching bill, and joins the two result tables by bill
 * number. Enter moves to the next control and Escape closes the form.
 */
namespace POS
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Windows.Forms;

    public class SearchSerialNo : Form
    {
        private SqlCommand cmd;
        private SqlDataAdapter da;
        private DataTable dt;
        private DataTable dtITEM;
        private DataTable dtBILLDETAIL;
        private DataTable dtITEMDETAIL;
        private IContainer components;
        /// <summary>
        /// Starts with no connection string; SearchSerialNo_Load replaces it, so Search only works
        /// once the form has loaded.
        /// </summary>
        private SqlConnection con = new SqlConnection();
        private string firm;
        private string session;
        private DataLAccess dlac = new DataLAccess();
        private DataGrid dgvSEARCHSERIAL;
        private Button btnSEARCH;
        private TextBox txtFrmSerialNo;
        private Label label1;
        private Label label2;
        private TextBox txtToSerialNo;

        public SearchSerialNo()
        {
            this.InitializeComponent();
        }

        private void btnSEARCH_Click(object sender, EventArgs e)
        {
            try
            {
                this.dtBILLDETAIL = new DataTable();
                this.dtBILLDETAIL.Columns.Add("Bill No.", typeof(string));
                this.dtBILLDETAIL.Columns.Add("Bill Date", typeof(DateTime));
                this.dtBILLDETAIL.Columns.Add("Amount", typeof(string));
                this.dtBILLDETAIL.Columns.Add("Bill_Status", typeof(string));
                this.dtITEMDETAIL = new DataTable();
                this.dtITEMDETAIL.Columns.Add("Bill No.", typeof(string));
                this.dtITEMDETAIL.Columns.Add("Code", typeof(string));
                this.dtITEMDETAIL.Columns.Add("Particular", typeof(string));
                this.dtITEMDETAIL.Columns.Add("Serial No.", typeof(string));
                this.dtITEMDETAIL.Columns.Add("Amount", typeof(string));

                // Both bounds are the trimmed box texts, and BETWEEN includes both ends; distinct
                // gives one row per bill even when several of its lines match.
                string selectCommandText = "select distinct APOS_BillPrint.Bill_No,APOS_BillPrint.Date,APOS_BillPrint.Amount,APOS_BillPrint.Bill_Status from APOS_BillPrint INNER JOIN APOS_Billing on APOS_BillPrint.Bill_No=APOS_Billing.Bill_No where APOS_Billing.SerialNo between @FRMSERIAL and @TOSERIAL";
                this.da = new SqlDataAdapter(selectCommandText, this.con);
                this.da.SelectCommand.Parameters.AddWithValue("@FRMSERIAL", this.txtFrmSerialNo.Text.Trim());
                this.da.SelectCommand.Parameters.AddWithValue("@TOSERIAL", this.txtToSerialNo.Text.Trim());
                this.dt = new DataTable();
                this.da.Fill(this.dt);

                if (this.dt.Rows.Count > 0)
                {
                    foreach (DataRow rw in this.dt.AsEnumerable())
                    { 
                        this.dtBILLDETAIL.Rows.Add(new object[] { rw["Bill_No"].ToString(), rw["Date"].ToString(), rw["Amount"].ToString(), rw["Bill_Status"].ToString() }); 
                        
                        // Fetches every line of the bill, not only those in the serial range,
                        // matching on date as well as bill number.
                        string str2 = "select Bill_No,Item_Code,Item_Description,SerialNo,NetAmount from APOS_Billing where Bill_No = @BillNo and Date=@Date";
                        this.da = new SqlDataAdapter(str2, this.con);
                        this.da.SelectCommand.Parameters.AddWithValue("@BillNo", rw["Bill_No"].ToString());
                        this.da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(rw["Date"].ToString()));
                        this.dtITEM = new DataTable();
                        this.da.Fill(this.dtITEM);
                        foreach (DataRow row2 in this.dtITEM.AsEnumerable())
                        {
                            this.dtITEMDETAIL.Rows.Add(new object[] { row2["Bill_No"].ToString(), row2["Item_Code"].ToString(), row2["Item_Description"].ToString(), row2["SerialNo"].ToString(), row2["NetAmount"].ToString() });
                        }
                    }
                }
                DataSet dataSet = new DataSet();
                dataSet.Tables.Add(this.dtBILLDETAIL);
                dataSet.Tables.Add(this.dtITEMDETAIL);
                // With constraints on, Bill No. must be unique in the header table and present for
                // each item row; a repeated bill number makes this throw, and the catch below
                // shows the message.
                DataRelation relation = new DataRelation("Serial Detail", dataSet.Tables[0].Columns[0], dataSet.Tables[1].Columns[0], true);
                dataSet.Relations.Add(relation);
                // Only the header table is bound; the DataGrid follows the "Serial Detail"
                // relation to show each bill's item rows.
                this.dgvSEARCHSERIAL.DataSource = dataSet.Tables[0];
                
            }
            catch (SqlException exception)
            {
                MessageBox.Show(exception.Message);
            }
            catch (Exception exception2)
            {
                MessageBox.Show(exception2.Message);
            }
            finally
            {
                // Fill opens and closes the connection itself when it starts closed, so this Close
                // only matters if a step left it open.
                this.con.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchSerialNo));
            this.dgvSEARCHSERIAL = new System.Windows.Forms.DataGrid();
            this.btnSEARCH = new System.Windows.Forms.Button();
            this.txtFrmSerialNo = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtToSerialNo = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSEARCHSERIAL)).BeginInit();
            this.SuspendLayout();
            // dgvSEARCHSERIAL
            this.dgvSEARCHSERIAL.BackColor = System.Drawing.Color.White;
            this.dgvSEARCHSERIAL.BackgroundColor = System.Drawing.Color.White;
            this.dgvSEARCHSERIAL.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.dgvSEARCHSERIAL.CaptionFont = new System.Drawing.Font("Arial", 9F);
            this.dgvSEARCHSERIAL.DataMember = "";
            this.dgvSEARCHSERIAL.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.dgvSEARCHSERIAL.GridLineColor = System.Drawing.Color.SkyBlue;
            this.dgvSEARCHSERIAL.HeaderBackColor = System.Drawing.Color.Linen;
            this.dgvSEARCHSERIAL.HeaderFont = new System.Drawing.Font("Arial", 9F);
            this.dgvSEARCHSERIAL.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dgvSEARCHSERIAL.LinkColor = System.Drawing.Color.Red;
            this.dgvSEARCHSERIAL.Location = new System.Drawing.Point(12, 65);
            this.dgvSEARCHSERIAL.Name = "dgvSEARCHSERIAL";
            this.dgvSEARCHSERIAL.ParentRowsBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
            this.dgvSEARCHSERIAL.PreferredColumnWidth = 85;
            this.dgvSEARCHSERIAL.SelectionBackColor = System.Drawing.Color.Snow;
            this.dgvSEARCHSERIAL.Size = new System.Drawing.Size(621, 331);
            this.dgvSEARCHSERIAL.TabIndex = 4;
            // btnSEARCH
            this.btnSEARCH.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnSEARCH.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold);
            this.btnSEARCH.Location = new System.Drawing.Point(309, 23);
            this.btnSEARCH.Name = "btnSEARCH";
            this.btnSEARCH.Size = new System.Drawing.Size(79, 35);
            this.btnSEARCH.TabIndex = 3;
            this.btnSEARCH.Text = "Search";
            this.btnSEARCH.UseVisualStyleBackColor = false;
            this.btnSEARCH.Click += new System.EventHandler(this.btnSEARCH_Click);
            // txtFrmSerialNo
            this.txtFrmSerialNo.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.txtFrmSerialNo.Location = new System.Drawing.Point(116, 3);
            this.txtFrmSerialNo.MaxLength = 25;
            this.txtFrmSerialNo.Name = "txtFrmSerialNo";
            this.txtFrmSerialNo.Size = new System.Drawing.Size(187, 26);
            this.txtFrmSerialNo.TabIndex = 1;
            // label1
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(98, 14);
            this.label1.TabIndex = 3;
            this.label1.Text = "From Serial No.";
            // label2
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(12, 37);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 14);
            this.label2.TabIndex = 5;
            this.label2.Text = "To Serial No.";
            // txtToSerialNo
            this.txtToSerialNo.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.txtToSerialNo.Location = new System.Drawing.Point(116, 31);
            this.txtToSerialNo.MaxLength = 25;
            this.txtToSerialNo.Name = "txtToSerialNo";
            this.txtToSerialNo.Size = new System.Drawing.Size(187, 26);
            this.txtToSerialNo.TabIndex = 2;
            this.txtToSerialNo.Leave += new System.EventHandler(this.txtToSerialNo_Leave);
            // SearchSerialNo
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(650, 413);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtToSerialNo);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtFrmSerialNo);
            this.Controls.Add(this.btnSEARCH);
            this.Controls.Add(this.dgvSEARCHSERIAL);
            this.Font = new System.Drawing.Font("Tahoma", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "SearchSerialNo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Search Serial No.";
            this.Load += new System.EventHandler(this.SearchSerialNo_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SearchSerialNo_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSEARCHSERIAL)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void SearchSerialNo_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so the form sees the key first; suppressing it stops the focused
            // control from also handling Enter, and the last argument wraps focus back to the
            // first control.
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
                this.SelectNextControl(this.ActiveControl, true, true, true, true);
            }
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        private void SearchSerialNo_Load(object sender, EventArgs e)
        {
            // Owner must be set when the form is shown, or this throws.
            var stringOWNER = Owner.Text;
            // With no "--" in the title, IndexOf gives -1 and the search starts at the title's
            // first character; the session is the first digits-hyphen-digits run after that point,
            // so "X -- 12-34" yields "12-34".
            var stringResult = stringOWNER.Substring(stringOWNER.IndexOf("--") + 1);
            System.Text.RegularExpressions.Regex pattern = new System.Text.RegularExpressions.Regex(@"(\d+)[-](\d+)");
            System.Text.RegularExpressions.Match sessionData = pattern.Match(stringResult);
            session = sessionData.Value;
            var text = stringOWNER;
            // Lazily takes the text between "->" and the first "-@-", so "->ABC -@-" gives the
            // firm "ABC"; with no match the firm is empty.
            var match = System.Text.RegularExpressions.Regex.Match(text, "->(.*?)-@-");
            firm = match.Groups[1].Value.Trim();
            this.dlac.CreateConnection(firm, session);
            this.con = new SqlConnection(dlac.SqlCon.ConnectionString);

            this.txtFrmSerialNo.Focus();
        }

        private void txtToSerialNo_Leave(object sender, EventArgs e)
        {
            // A blank upper bound is set to the lower one, so a search with only From filled finds
            // that single serial.
            if (string.IsNullOrEmpty(txtToSerialNo.Text.Trim()))
            {
                txtToSerialNo.Text = txtFrmSerialNo.Text.Trim();
            }
        }
    }
}

using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// A customer's credit notes of the session (opened from the sale return screen's history button
    /// with the POS, the customer box, session and firm): number, date, original invoice, amount,
    /// whether it has been adjusted against a bill, and status.
    /// </summary>
    public class CREDITARR : Form
    {
        private string pcode = "", gcode = "", session = "", firm = "";
        private Label lblCUSTOMER;
        private DataGridView dgvCN;
        private Button btnCLOSE;

        public CREDITARR()
        {
            lblCUSTOMER = new Label { Name = "lblCUSTOMER", Location = new Point(12, 12), AutoSize = true };
            dgvCN = new DataGridView { Name = "dgvCN", Location = new Point(12, 40), Size = new Size(600, 300), ReadOnly = true, AllowUserToAddRows = false };
            btnCLOSE = new Button { Name = "btnCLOSE", Text = "Close", Location = new Point(512, 350), Size = new Size(100, 28) };
            btnCLOSE.Click += (s, e) => Close();
            Controls.AddRange(new Control[] { lblCUSTOMER, dgvCN, btnCLOSE });
            ClientSize = new Size(625, 390);
            Name = "CREDITARR";
            Text = "Customer Credit Notes";
            Load += CREDITARR_Load;
        }

        /// <summary>The POS, the customer (the opener's customer box), session and firm, before Show.</summary>
        public void CustBill(string pcode, TextBox gcode, string ssn, string fm)
        {
            this.pcode = pcode;
            this.gcode = gcode.Text.Trim();
            session = ssn;
            firm = fm;
        }

        private void CREDITARR_Load(object sender, EventArgs e)
        {
            try
            {
                DataLAccess dlac = new DataLAccess();
                dlac.CreateConnection(firm, session);
                SqlConnection con = new SqlConnection(dlac.SqlCon.ConnectionString);
                SqlDataAdapter da = new SqlDataAdapter("select Bill_No,Date,OInvoice,Amount,AdjOut,Bill_Status from APOS_CreditPrint where Cust_Code=@Cust_Code and POS_Code=@POS_Code and Session=@Session and Firm=@Firm order by Date,Bill_No", con);
                da.SelectCommand.Parameters.AddWithValue("@Cust_Code", gcode);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                DataTable dt = new DataTable();
                da.Fill(dt);
                lblCUSTOMER.Text = "Customer: " + gcode;
                dgvCN.DataSource = dt;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}

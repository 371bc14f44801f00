using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using POS.Class;

namespace POS
{
    /// <summary>
    /// A customer's bills of the session (opened from billing's Bill History with the POS, the
    /// customer box, session and firm): the list of bills, and the reprint, reprint-all and
    /// WhatsApp of the chosen bill in the POS's bill format.
    /// </summary>
    public partial class CustomerARR : Form
    {
        ReportDocument rd;
        DataLAccess dlac = new DataLAccess();
        DataMAccess dmac = new DataMAccess();
        string pcode = "", gcode = "", session = "", firm = "", currbillno = "", rcurrbillno = "", btype = "", printernm = "", sno = "";
        string reportpath = "", path = "", networkpath = "", qronnetworkpath = "N", showdefqr = "N", defmsgtype = "Text";

        public CustomerARR()
        {
            InitializeComponent();
        }

        /// <summary>The POS, the customer (the opener's customer box), session and firm, before Show.</summary>
        public void CustBill(string pcode, TextBox gcode, string ssn, string fm)
        {
            this.pcode = pcode;
            this.gcode = gcode.Text.Trim();
            session = ssn;
            firm = fm;
        }

        /// <summary>
        /// Reads the bill format of the POS, the bill printer of this machine, the firm's names,
        /// the folders of SETTING.ini and the default message type, then lists the customer's
        /// bills of the session.
        /// </summary>
        private void CustomerARR_Load(object sender, EventArgs e)
        {
            try
            {
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                dmac.CreateConnection();
                IniFile ini = DataMAccess.Settings();
                path = ini.IniReadValue("SP", "PATH");
                networkpath = ini.IniReadValue("SP", "NETWORKPATH");
                qronnetworkpath = ini.IniReadValue("SP", "QRONNETWORKPATH");
                showdefqr = ini.IniReadValue("SP", "SHOWDEFQR");
                reportpath = Value(dmac.SqlCon, "select ReportPath from APOS_ReportPath");
                sno = Value(dmac.SqlCon, "select CPrintText from IXRORIO_INFO where User_Level='Admin'");
                cmpname = Value(dmac.SqlCon, "select Company_Name from AUTO_Firm where Company_Name=@Firm");
                comsname = Value(dmac.SqlCon, "select CS_Name from AUTO_Firm where Company_Name=@Firm");
                btype = Value(con, "select Bill_Type from APOS_SaleInfo where POS_Code=@POS_Code and Firm=@Firm");
                printernm = Value(con, "select PrinterName from AUTO_PrinterSetup where PrintType='Bill Print' and MachineName=@MachineName and IsDefault=1 and Firm=@Firm");
                string msgtype = Value(con, "select MessageType from APOS_Message where DefMsg='1'");
                defmsgtype = msgtype.Length > 0 ? msgtype : defmsgtype;
                typeb = "DUPLICATE";
                da = new SqlDataAdapter("select Cust_Name,Cust_MobileNo from APOS_Customer where Cust_Code=@Cust_Code", con);
                da.SelectCommand.Parameters.AddWithValue("@Cust_Code", gcode);
                dt = new DataTable();
                da.Fill(dt);
                lblCUSTOMER.Text = gcode + (dt.Rows.Count > 0 ? " " + dt.Rows[0]["Cust_Name"] : "");
                label10.Text = dt.Rows.Count > 0 ? dt.Rows[0]["Cust_MobileNo"].ToString() : "";
                da = new SqlDataAdapter("select Bill_No,Date,Amount,Cust_Credit,Bill_Status from APOS_BillPrint where Cust_Code=@Cust_Code and Session=@Session and Firm=@Firm order by Date,Bill_No", con);
                da.SelectCommand.Parameters.AddWithValue("@Cust_Code", gcode);
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dt = new DataTable();
                da.Fill(dt);
                dgvBILL.DataSource = dt;
                if (dt.Rows.Count > 0)
                {
                    dgvBILL_CellClick(dgvBILL, new DataGridViewCellEventArgs(0, 0));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>The first value of a query on this POS, machine and firm; "" without a row.</summary>
        private string Value(SqlConnection connection, string query)
        {
            da = new SqlDataAdapter(query, connection);
            da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
            da.SelectCommand.Parameters.AddWithValue("@MachineName", Environment.MachineName);
            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
            DataTable table = new DataTable();
            da.Fill(table);
            return table.Rows.Count > 0 ? table.Rows[0][0].ToString() : "";
        }

        /// <summary>The bill clicked becomes the one printed or sent: its number and date.</summary>
        private void dgvBILL_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            row = dgvBILL.Rows[e.RowIndex];
            currbillno = row.Cells["Bill_No"].Value.ToString();
            label14.Text = Convert.ToDateTime(row.Cells["Date"].Value).ToString("dd/MM/yyyy");
        }

        private void btnCLOSE_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}

using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// The choices of the customer membership report (Report.CUSTOMERMEMBERSHIPFORM, through its
    /// CMRDATA): a category range, the dates ("WD": between two dates, by joining or by validity;
    /// "MY": validity in a month; "ND": none) and the membership status ("All", "Active", "InActive").
    /// </summary>
    public class CustomerMembershipReport : Form
    {
        private string firm, session;
        private ComboBox cmbFCAT, cmbTCAT, cmbCUSTTYPE, cmbSTYPE;
        private RadioButton rbtnWD, rbtnMY, rbtnND;
        private DateTimePicker dateFROM, dateTO, dateMY;
        private Button btnOK;

        public CustomerMembershipReport()
        {
            string[] captions = { "From Category", "To Category", "Dates", "From", "To", "By", "Month", "Status" };
            for (int i = 0; i < captions.Length; i++)
            {
                Controls.Add(new Label { Text = captions[i], Location = new Point(10, 13 + 28 * i), AutoSize = true });
            }
            cmbFCAT = new ComboBox { Name = "cmbFCAT", Location = new Point(120, 10), Width = 180 };
            cmbTCAT = new ComboBox { Name = "cmbTCAT", Location = new Point(120, 38), Width = 180 };
            rbtnWD = new RadioButton { Name = "rbtnWD", Text = "Between", Location = new Point(120, 66), Width = 80 };
            rbtnMY = new RadioButton { Name = "rbtnMY", Text = "Month", Location = new Point(200, 66), Width = 70 };
            rbtnND = new RadioButton { Name = "rbtnND", Text = "None", Location = new Point(270, 66), Width = 70, Checked = true };
            dateFROM = new DateTimePicker { Name = "dateFROM", Location = new Point(120, 94), Width = 120, Format = DateTimePickerFormat.Custom, CustomFormat = "dd/MM/yyyy" };
            dateTO = new DateTimePicker { Name = "dateTO", Location = new Point(120, 122), Width = 120, Format = DateTimePickerFormat.Custom, CustomFormat = "dd/MM/yyyy" };
            cmbCUSTTYPE = new ComboBox { Name = "cmbCUSTTYPE", Location = new Point(120, 150), Width = 120, DropDownStyle = ComboBoxStyle.DropDownList };
            cmbCUSTTYPE.Items.AddRange(new object[] { "By Join", "By Validity" });
            dateMY = new DateTimePicker { Name = "dateMY", Location = new Point(120, 178), Width = 120, Format = DateTimePickerFormat.Custom, CustomFormat = "MM/yyyy" };
            cmbSTYPE = new ComboBox { Name = "cmbSTYPE", Location = new Point(120, 206), Width = 120, DropDownStyle = ComboBoxStyle.DropDownList };
            cmbSTYPE.Items.AddRange(new object[] { "All", "Active", "InActive" });
            btnOK = new Button { Name = "btnOK", Text = "OK", Location = new Point(120, 240), Width = 80 };
            Controls.AddRange(new Control[] { cmbFCAT, cmbTCAT, rbtnWD, rbtnMY, rbtnND, dateFROM, dateTO, cmbCUSTTYPE, dateMY, cmbSTYPE, btnOK });
            ClientSize = new Size(320, 280);
            Name = "CustomerMembershipReport";
            Text = "Customer Membership Report";
            Load += CustomerMembershipReport_Load;
            btnOK.Click += btnOK_Click;
        }

        /// <summary>Firm and session from the owner's title; the categories of the firm.</summary>
        private void CustomerMembershipReport_Load(object sender, EventArgs e)
        {
            string f = Owner.Text;
            session = Regex.Match(f.Substring(f.IndexOf("--") + 1), @"(\d+)[-](\d+)").Value;
            firm = Regex.Match(f, @"->(.*?)-@-").Groups[1].Value.Trim();
            cmbCUSTTYPE.SelectedIndex = 0;
            cmbSTYPE.SelectedIndex = 0;
            DataLAccess dlac = new DataLAccess();
            dlac.CreateConnection(firm, session);
            SqlDataAdapter da = new SqlDataAdapter("select distinct MemCategory from AUTO_MemCategory where Firm=@Firm order by MemCategory", new SqlConnection(dlac.SqlCon.ConnectionString));
            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
            DataTable dt = new DataTable();
            da.Fill(dt);
            foreach (DataRow r in dt.Rows)
            {
                cmbFCAT.Items.Add(r[0].ToString());
                cmbTCAT.Items.Add(r[0].ToString());
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Report.CUSTOMERMEMBERSHIPFORM report = new Report.CUSTOMERMEMBERSHIPFORM();
            report.CMRDATA(cmbFCAT, cmbTCAT, dateFROM.Value.ToString("dd/MM/yyyy"), dateTO.Value.ToString("dd/MM/yyyy"), dateMY.Value.ToString("dd/MM/yyyy"),
                rbtnWD.Checked ? "WD" : rbtnMY.Checked ? "MY" : "ND", cmbCUSTTYPE, cmbSTYPE, firm, session);
            report.Show();
        }
    }
}

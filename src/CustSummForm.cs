using System.Windows.Forms;
using CrystalDecisions.Windows.Forms;

namespace POS
{
    /// <summary>
    /// Customer summary: each active customer with the number of bills of the session (cancelled
    /// ones left out), their amount, the part paid on the spot (cash, card, cheque, transfer) and
    /// the part left on credit.
    /// </summary>
    public class CustSummForm : Form
    {
        private string firm, session;
        private readonly CrystalReportViewer crystalReportViewer1 = new CrystalReportViewer { Name = "crystalReportViewer1", Dock = DockStyle.Fill };

        public CustSummForm()
        {
            Controls.Add(crystalReportViewer1);
            Name = "CustSummForm";
            Text = "Customer Summary";
            WindowState = FormWindowState.Maximized;
            Load += (s, e) => CustReport.Show(this, crystalReportViewer1, "CustomerSummary.rpt", firm, session,
                "select c.Cust_Code,c.Cust_Name,c.Cust_MobileNo,c.Cust_City,count(b.Bill_No) as Bills,isnull(sum(b.Amount),0) as Amount,"
                + "isnull(sum(isnull(b.Cash,0)+isnull(b.Credit_Card,0)+isnull(b.Cheque,0)+isnull(b.Transfer_Amt,0)),0) as Paid,isnull(sum(b.Cust_Credit),0) as Credit "
                + "from APOS_Customer c left join APOS_BillPrint b on b.Cust_Code=c.Cust_Code and b.Bill_Status<>'Cancelled' and b.Session=@Session and b.Firm=@Firm "
                + "where c.Cust_Status<>'InActive' group by c.Cust_Code,c.Cust_Name,c.Cust_MobileNo,c.Cust_City order by c.Cust_Name");
        }

        public void FSDATA(string fm, string ssn)
        {
            firm = fm;
            session = ssn;
        }
    }
}

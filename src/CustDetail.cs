/*
 * Customer detail report: a docked Crystal viewer on a maximized form, filled on Load through
 * CustReport.Show with every customer whose status is not InActive, sorted by name. FSDATA must
 * run before the form loads, because the Load handler reads firm and session when it fires. This
 * query filters on neither, so they only choose the database and fill the report parameters.
 */
using System.Windows.Forms;
using CrystalDecisions.Windows.Forms;

namespace POS
{
    /// <summary>Customer detail: every active customer with address, contacts, card, GSTIN, membership and points.</summary>
    public class CustDetail : Form
    {
        private string firm, session;
        private readonly CrystalReportViewer crystalReportViewer1 = new CrystalReportViewer { Name = "crystalReportViewer1", Dock = DockStyle.Fill };

        public CustDetail()
        {
            Controls.Add(crystalReportViewer1);
            Name = "CustDetail";
            Text = "Customer Detail";
            WindowState = FormWindowState.Maximized;
            Load += (s, e) => CustReport.Show(this, crystalReportViewer1, "CustomerDetail.rpt", firm, session,
                "select Cust_Code,Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_Country,Cust_PinCode,Cust_PhoneNo,Cust_MobileNo,Cust_EmailId,"
                + "Cust_Identifier,Cust_TINNO,Cust_DOB,Member_Type,Value,Point,Cust_Credit from APOS_Customer where Cust_Status<>'InActive' order by Cust_Name");
        }

        /// <summary>
        /// Sets the firm and session that the Load handler passes on; call it before Show.
        /// </summary>
        public void FSDATA(string fm, string ssn)
        {
            firm = fm;
            session = ssn;
        }
    }
}

/*
 * Shows a transfer receipt register for one location, date range, session and firm in a Crystal
 * Reports viewer. A caller passes the filters through DATA before the form loads. The Load handler
 * then reads the footer text and the report folder over one connection, and the firm's header
 * setting and the receipt lines over a second connection built for the firm and session. It hands
 * these to the TRREGISTER.rpt layout as data source and parameters. Escape asks before closing the
 * form.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace POS.Report
{
    public partial class TRANSFERRECEIPTDETAIL : Form
    {
        SqlConnection con = new SqlConnection();
        /// <summary>
        /// mcon is built once in the constructor from dmac's connection string and serves the
        /// PCS_INFO and report-path lookups, while con is replaced in Load by a connection for the
        /// chosen firm and session.
        /// </summary>
        SqlConnection mcon; DataMAccess dmac = new DataMAccess();
        DataLAccess dlac=new DataLAccess();
        SqlDataAdapter da; DataTable dt; DataSet ds,dsRPTPATH;
        string reportpath = "";
        string location, fromdt, todt, session, firm, sno, header, active, rphead;
        public TRANSFERRECEIPTDETAIL()
        {
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }
        /// <summary>
        /// Stores the filters only and runs no queries, so it must be called before the form is
        /// shown, because Load reads these fields.
        /// </summary>
        public void DATA(string loc, string fdt, string tdt,string ssn,string fm)
        {
            location = loc;
            fromdt = fdt;
            todt = tdt;
            session = ssn;
            firm = fm;
        }
        private void TRANSFERRECEIPTDETAIL_Load(object sender, EventArgs e)
        {
            try
            {
                dlac.CreateConnection(firm,session);
                con=new SqlConnection (dlac.SqlCon.ConnectionString);
                string sig = "select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'";
                da = new SqlDataAdapter(sig, mcon); ds = new DataSet();
                da.Fill(ds, "PCS_INFO");
                // An admin row whose CPrintText is empty yields an empty SNO; the fixed fallback
                // text is used only when no admin row exists.
                if (ds.Tables["PCS_INFO"].Rows.Count > 0)
                { sno = string.IsNullOrEmpty(ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString()) ? "" : ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString(); }
                else
                { sno = "Developed by Example Software-5550100"; }
                string rp = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(rp, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                // An empty or missing ReportPath falls back to a fixed folder, and the value is
                // joined directly to the .rpt file name, so it must end with a path separator.
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                { reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? "C:\\NORVENO\\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString(); }
                else
                { reportpath = "C:\\NORVENO\\"; }
                string att="select Active from APOS_ARAttributes where Firm='"+firm.Replace("'","''")+"' and Attributes='Transfer Receipt'";
                da=new SqlDataAdapter(att,con);
                ds=new DataSet();
                da.Fill (ds);
                if(ds.Tables [0].Rows.Count >0)
                {
                    active=ds.Tables [0].Rows[0]["Active"].ToString();
                }
                else
                {
                    active="False";
                }
                // Active is compared as exact text, so a missing attributes row, or any value
                // other than "True", leaves the report header blank.
                if(active=="True")
                {
                    string headqry="select Report_Header from APOS_AllHeader where Firm='"+firm.Replace("'","''")+"'";
                    da=new SqlDataAdapter(headqry,con);
                    ds=new DataSet();
                    da.Fill (ds);
                    if(ds.Tables [0].Rows.Count >0)
                    {
                        rphead=ds.Tables [0].Rows[0]["Report_Header"].ToString();
                    }
                    else
                    {
                        rphead="";
                    }
                }
                else
                {
                    rphead="";
                }
                // The dates appear here exactly as the caller passed them, while the query below
                // parses them into DateTime values.
                header = "TRANSFER RECEIPT FROM " + fromdt + " TO " + todt;
                // The ORDER BY splits each Reference_No at its first digit and sorts by the text
                // prefix, then by the number: "TR10" gives prefix "TR" and number 10, so TR2 comes
                // before TR10 rather than after it as plain text sorting would place it.
                String dtqu = "SELECT  APOS_Transfer_Receipt.Location, APOS_Transfer_Receipt.Turn_UOM, APOS_Transfer_Receipt.Reference_No, APOS_Transfer_Receipt.Date,APOS_Transfer_Receipt.Remark, APOS_Transfer_Receipt.Item_Code, APOS_Transfer_Receipt.Item_Description, APOS_Transfer_Receipt.UOM, APOS_Transfer_Receipt.Rate, APOS_Transfer_Receipt.Quantity, APOS_Transfer_Receipt.Tax_Structure,APOS_Transfer_Receipt.Amount,APOS_Transfer_Receipt.Cal_Vat,APOS_Transfer_Receipt.Cal_Amt,APOS_Transfer_Receipt.Item_Remark,APOS_Transfer_Receipt.Pur_Cost,APOS_Transfer_Receipt.Tax_Amt,APOS_Transfer_Receipt.NonTax_Amt,APOS_Transfer_Receipt.DiscPer,APOS_Transfer_Receipt.DiscAmt,APOS_Transfer_Receipt.Firm,APOS_Transfer_Receipt.Session,APOS_Transfer_Receipt.VT,APOS_Transfer_Receipt.VT_Value,APOS_Transfer_Receipt.ST,APOS_Transfer_Receipt.ST_Value,APOS_Transfer_Receipt.CessPer,APOS_Transfer_Receipt.CessAmt,APOS_Transfer_Receipt.MRP,APOS_PurchaseMaster.HSN FROM  APOS_Transfer_Receipt INNER JOIN APOS_PurchaseMaster on APOS_Transfer_Receipt.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_Transfer_Receipt.Location=APOS_PurchaseMaster.Location where APOS_Transfer_Receipt.Location=@Location and APOS_Transfer_Receipt.Date between @FRMDATE and @TODATE and APOS_Transfer_Receipt.TRSTATUS<>'Cancelled' and APOS_Transfer_Receipt.Session=@Session and APOS_Transfer_Receipt.Firm=@Firm order by LEFT(APOS_Transfer_Receipt.Reference_No,PATINDEX('%[0-9]%',APOS_Transfer_Receipt.Reference_No)-1), CONVERT(INT,SUBSTRING(APOS_Transfer_Receipt.Reference_No,PATINDEX('%[0-9]%',APOS_Transfer_Receipt.Reference_No),LEN(APOS_Transfer_Receipt.Reference_No)))";
                da = new SqlDataAdapter(dtqu, con);
                da.SelectCommand.Parameters.AddWithValue("@Location", location ?? "");
                // Convert.ToDateTime uses the current culture, and a date it cannot parse throws
                // an exception that the general catch below shows in a message box.
                da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(fromdt));
                da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todt));
                da.SelectCommand.Parameters.AddWithValue("@Session",session);
                da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                dt = new DataTable();
                da.Fill(dt);
                ReportDocument sv = new ReportDocument();
                // Ties the report document's lifetime to the form, so it is closed and disposed
                // only when the viewer goes away, not at the end of Load.
                this.FormClosed += (s, args) => { sv.Close(); sv.Dispose(); };
                sv.Load(reportpath + "TRREGISTER.rpt");
                sv.SetDataSource(dt);
                // The parameter names must match those defined in TRREGISTER.rpt, or
                // SetParameterValue fails and the error is shown in a message box.
                sv.SetParameterValue("SNO", sno);
                sv.SetParameterValue("FIRM", firm);
                sv.SetParameterValue("RPHEAD", rphead);
                sv.SetParameterValue("HEADER", header);
                crystalReportViewer1.ReportSource = sv;  
            }
            catch (SqlException se)
            {
                MessageBox.Show(se.Message.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            finally
            {
                // Runs even after an error; SqlDataAdapter.Fill opens and closes a closed
                // connection itself, so this only ensures con is left closed.
                con.Close();
            }
        }

        private void TRANSFERRECEIPTDETAIL_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Only OK closes the form; Cancel, or closing the prompt, keeps the report open.
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    this.Close();
                }                
            }
        }
    }
}

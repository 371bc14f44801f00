/*
 * Shows a purchase-return report in a Crystal Reports viewer. The caller passes its filters
 * through DATA before the form loads. The constructor builds one connection from DataMAccess. The
 * Load handler builds a second, firm- and session-specific connection from DataLAccess. It reads
 * the print text and report folder through the first connection, and the header settings and the
 * return lines through the second. It then loads the .rpt file, binds the rows and sets the report
 * parameters. Pressing Escape asks before closing.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using System.Configuration.Install;
namespace POS.Report
{
    public partial class PURCHASERETURNFORM : Form
    {
        /// <summary>
        /// Starts unconfigured so the finally block in Load has an object to close even when the
        /// firm connection is never built.
        /// </summary>
        SqlConnection con = new SqlConnection();
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();

        SqlDataAdapter da;
        DataTable dt;
        DataSet ds, dsRPTPATH;
        /// <summary>
        /// Built in the constructor and used for the PCS_INFO and report-path lookups;
        /// SqlDataAdapter.Fill opens and closes a closed connection by itself.
        /// </summary>
        SqlConnection mcon;
        public string reportpath = "";
       
        /// <summary>
        /// Filled by DATA; fromdt and todt must be parseable by Convert.ToDateTime, or Load shows
        /// the exception message and the viewer stays empty.
        /// </summary>
        public string location, fromdt, todt, refno, session, firm, active, rphead, sno, header;

        public PURCHASERETURNFORM()
        {
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);

            InitializeComponent();
        }
        /// <summary>
        /// Must run before the form is shown, since Load reads these fields; a null firm makes
        /// firm.Replace throw, and Load reports that in a message box.
        /// </summary>
        public void DATA(string loc, string fdt, string tdt, string ssn, string fm)
        {
            location = loc;
            fromdt = fdt;
            todt = tdt;
            session = ssn;
            firm = fm;
        }
        private void PURCHASERETURNFORM_Load(object sender, EventArgs e)
        {
            try
            {
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);

                string q7 = "select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'";
                da = new SqlDataAdapter(q7, mcon);
                ds = new DataSet();
                da.Fill(ds, "PCS_INFO");
                // Only the first matching row is used; a DBNull CPrintText becomes an empty
                // string, and the fallback text applies only when no row exists.
                if (ds.Tables["PCS_INFO"].Rows.Count > 0)
                {
                    sno = string.IsNullOrEmpty(ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString()) ? "" : ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString();
                }
                else
                {
                    sno = "Developed by Example Software";
                }
                String sRPQry = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(sRPQry, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                // The stored path is joined directly to the file name, so it needs a trailing
                // backslash; an empty or missing value falls back to the default folder.
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? "C:\\NORVENO\\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = "C:\\NORVENO\\";
                }
                // Single quotes in firm are doubled so the literal stays valid; a missing
                // attribute row counts as inactive.
                string q1 = "select Active from APOS_ARAttributes where FIRM='" + firm.Replace("'","''") + "' and Attributes='Return Report'";
                da = new SqlDataAdapter(q1, con);
                ds = new DataSet();
                da.Fill(ds); 
                if (ds.Tables[0].Rows.Count > 0)
                {
                    active = ds.Tables[0].Rows[0]["Active"].ToString();
                    
                }
                else
                {
                    active = "False";
                    
                }

                // Exact string match, so only a value whose ToString is "True" turns on the firm's
                // report header.
                if (active == "True")
                {
                    string q2 = "select Report_Header from APOS_AllHeader where FIRM='"+ firm.Replace("'", "''") + "'";
                    da = new SqlDataAdapter(q2, con);
                    ds = new DataSet();
                    da.Fill(ds);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        rphead = ds.Tables[0].Rows[0]["Report_Header"].ToString();
                    }
                    else
                    {
                        rphead = "";
                    }
                }
                else
                {
                    rphead = "";
                }
                // Uses the raw strings as passed in, not the parsed dates, so the title shows them
                // exactly as the caller formatted them.
                header = "PURCHASE RETURN FROM " + fromdt + " TO " + todt + "";
                // Sorts by the text before the first digit of Reference_No and then by the rest as
                // an integer, so "PR9" comes before "PR10"; BETWEEN includes both end dates, and
                // canceled returns are excluded.
                string q = "select APOS_Return.S_No,APOS_Return.POS_Code,APOS_Return.Reference_No,APOS_Return.Date,APOS_Return.Supplier_Code,APOS_Return.Supplier_Name,APOS_Return.Remark,APOS_Return.Item_Code,APOS_Return.Item_Description,APOS_Return.Unit,APOS_Return.Rate,APOS_Return.Quantity,APOS_Return.Amount,APOS_Return.Tax,APOS_Return.Cal_Vat,APOS_Return.Cal_Amt,APOS_Return.Pur_Cost,APOS_Return.Tax_Amt,APOS_Return.DiscPer,APOS_Return.DiscAmt,APOS_Return.NonTax_Amt,APOS_Return.Firm,APOS_Return.Session,APOS_Return.VT,APOS_Return.VT_Value,APOS_Return.ST,APOS_Return.ST_Value,APOS_Return.MRP,APOS_Return.CessPer,APOS_Return.CessAmt,APOS_Supplier_Master.Supplier_Name as Expr1,APOS_Supplier_Master.Designation,APOS_Supplier_Master.Address,APOS_Supplier_Master.CityName,APOS_Supplier_Master.StateName,APOS_Supplier_Master.CountryName,APOS_Supplier_Master.PinCode,APOS_Supplier_Master.PhoneNo,APOS_Supplier_Master.MobileNo,APOS_Supplier_Master.Fax,APOS_Supplier_Master.EmailId,APOS_Supplier_Master.LST_No,APOS_Supplier_Master.LST_Date from APOS_Return INNER JOIN APOS_Supplier_Master ON APOS_Return.Supplier_Code=APOS_Supplier_Master.Supplier_Code where APOS_Return.POS_Code=@LOCATION and APOS_Return.Date between @FRMDATE and @TODATE and APOS_Return.RISTATUS<>'Canceled' and APOS_Return.Session=@SESSION and APOS_Return.Firm='"+ firm.Replace("'", "''") + "' order by LEFT(APOS_Return.Reference_No,PATINDEX('%[0-9]%',APOS_Return.Reference_No)-1), CONVERT(INT,SUBSTRING(APOS_Return.Reference_No,PATINDEX('%[0-9]%',APOS_Return.Reference_No),LEN(APOS_Return.Reference_No)))";
                
                da = new SqlDataAdapter(q, con);
               
                // A null location or session is sent as an empty string rather than a null
                // parameter value.
                da.SelectCommand.Parameters.AddWithValue("@LOCATION", (object)location ?? "");
                // Converted with the current culture, so day/month order depends on the machine's
                // settings.
                da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(fromdt));
                da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todt));
                da.SelectCommand.Parameters.AddWithValue("@SESSION", (object)session ?? "");
               
                dt = new DataTable();
                da.Fill(dt);

                ReportDocument oRpt = new ReportDocument();
                // The .rpt file must declare the FIRM, RPHeader, Header and SNO parameters set
                // below, or SetParameterValue throws and the message is shown.
                oRpt.Load(reportpath + "PurchaseReturnReport.rpt");
                oRpt.SetDataSource(dt);
                oRpt.SetParameterValue("FIRM", firm);
                oRpt.SetParameterValue("RPHeader", rphead);
                oRpt.SetParameterValue("Header", header);
                oRpt.SetParameterValue("SNO", sno);
              

                crystalReportViewer1.ReportSource = oRpt;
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
                // Closes only the firm connection, which Fill has normally closed already.
                con.Close();
            }
        }

        private void PURCHASERETURNFORM_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // OK closes the form; Cancel leaves it open.
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    this.Close();
                }
                return;
            }
        }
    }
}

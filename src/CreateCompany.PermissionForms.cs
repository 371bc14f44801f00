/*
 * Fills the APOS_Form table with a fixed catalogue of 93 screen and report names, and closes the
 * window on request. PERMISSIONFORM works in two steps: it builds one INSERT command per name on
 * the shared connection mcon, then opens mcon once and runs the commands in numeric order before
 * closing it. Both connections, mcon and con, are members of CreateCompany rather than locals, so
 * their state carries across calls. mcon has to be closed when PERMISSIONFORM is entered, because
 * the method opens it itself. Any failure is reported in a message box and does not reach the
 * caller.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Net.NetworkInformation;
namespace POS
{
    public partial class CreateCompany : Form
    {
        /// <summary>
        /// Handles the close button. For a form shown with Show, Close also disposes it; for a form
        /// shown with ShowDialog, it only hides it and ends the dialog loop.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Creates one APOS_Form row per screen or report name and reports any database or runtime
        /// error in a message box instead of throwing. The method returns nothing, so the caller
        /// cannot tell whether every row, some rows or none were written. It does not check for
        /// existing rows, so each call adds a further full set of 93 rows unless the table itself
        /// rejects repeats. No transaction wraps the inserts, so each one commits alone; if insert
        /// 40 fails, rows 1 to 39 stay in the table.
        /// </summary>
        private void PERMISSIONFORM()
        {
            try
            {
                // Each Form_Name follows the pattern "CODE-Description", and every row leaves
                // Location, Firm and Session NULL. The N prefix makes the literal nvarchar so the
                // text is stored as Unicode. T-SQL allows INSERT without INTO, so
                // "INSERT[dbo].[APOS_Form]" is a complete statement. Building a command does not
                // touch the database; nothing is sent until ExecuteNonQuery runs after mcon.Open.
                SqlCommand cmd = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'PB-POS Billing', NULL, NULL, NULL)", mcon);
                SqlCommand cmd1 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'OB-Order Booking', NULL, NULL, NULL)", mcon);
                SqlCommand cmd2 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'BO-Bill Operation', NULL, NULL, NULL)", mcon);
                SqlCommand cmd3 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'BE-Bill Edit', NULL, NULL, NULL)", mcon);
                SqlCommand cmd4 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'BSP-Bill Split', NULL, NULL, NULL)", mcon);
                SqlCommand cmd5 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'BR-Bill Refund', NULL, NULL, NULL)", mcon);
                SqlCommand cmd6 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'DB-Day Book Transaction', NULL, NULL, NULL)", mcon);
                SqlCommand cmd7 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'PO-Purchase Order', NULL, NULL, NULL)", mcon);
                SqlCommand cmd8 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'PE-Purchase Entry', NULL, NULL, NULL)", mcon);
                SqlCommand cmd9 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'WS-Wastage', NULL, NULL, NULL)", mcon);
                SqlCommand cmd10 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'RE-Return', NULL, NULL, NULL)", mcon);
                SqlCommand cmd11 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'PS-Physical Stock', NULL, NULL, NULL)", mcon);
                SqlCommand cmd12 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'BP-Bill Reprint', NULL, NULL, NULL)", mcon);
                SqlCommand cmd13 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'IM-Item Master', NULL, NULL, NULL)", mcon);
                SqlCommand cmd14 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'LM-Location Master', NULL, NULL, NULL)", mcon);
                SqlCommand cmd15 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'TI-Transfer Issue', NULL, NULL, NULL)", mcon);
                SqlCommand cmd16 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'TR-Transfer Receipt', NULL, NULL, NULL)", mcon);
                SqlCommand cmd17 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'TIN-Transfer Internal', NULL, NULL, NULL)", mcon);
                SqlCommand cmd18 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'D-Discount Master', NULL, NULL, NULL)", mcon);
                SqlCommand cmd19 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'CP-Customer Profile', NULL, NULL, NULL)", mcon);
                SqlCommand cmd20 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'ATT-Attributes', NULL, NULL, NULL)", mcon);
                SqlCommand cmd21 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'Def-Default', NULL, NULL, NULL)", mcon);
                SqlCommand cmd22 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'RFS-Reference Setup', NULL, NULL, NULL)", mcon);
                SqlCommand cmd23 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'PL-POS Location', NULL, NULL, NULL)", mcon);
                SqlCommand cmd24 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'CWSR-Customer Wise Sale Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd25 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'BWMR-Bill Wise Margin Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd26 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'BWLMR-Bill Wise Lot Margin Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd27 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'CLR-Cust Ledger Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd28 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'CGCR-Customer GC Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd29 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'CAR-Customer Amount Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd30 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'SR-Sale Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd31 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'CCSR-Cash Credit Sale Report', NULL, NULL, NULL)", mcon);
                // The code before the dash is not unique. SR- also begins Sale Report, Sale
                // Register(Tax), Sale Register(Time Wise) and Sale Return, so only the whole
                // Form_Name string tells these rows apart.
                SqlCommand cmd32 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'SR-Sale Register', NULL, NULL, NULL)", mcon);
                SqlCommand cmd33 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'SR-Sale Register(Tax)', NULL, NULL, NULL)", mcon);
                SqlCommand cmd34 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'SPSR-Sale Person Sale Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd35 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'DR-Discount Register', NULL, NULL, NULL)", mcon);
                SqlCommand cmd36 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'TCR-Tax Collection Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd37 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'SR-Sale Register(Time Wise)', NULL, NULL, NULL)", mcon);
                SqlCommand cmd38 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'CCS-Cashier Collection Summary', NULL, NULL, NULL)", mcon);
                SqlCommand cmd39 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'DCB-Daily Cancelled Bill', NULL, NULL, NULL)", mcon);
                SqlCommand cmd40 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'BOR-Bill Operation Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd41 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'BMR-Bill Modify Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd42 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'GSR-Group Sale Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd43 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'CSR-Category Sale Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd44 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'BGR-Brand Group Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd45 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'BSR-Brand Sale Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd46 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'IUR-Item Utilization Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd47 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'SLR-Stock Ledger Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd48 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'QOHR-Quantity On Hand Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd49 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'IQR-Item Quantity Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd50 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'SICR-Stock Item Check Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd51 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'SSPR-Stock Status Purchase Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd52 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'PSR-Physical Stock Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd53 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'SRR-Stock Register Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd54 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'DSR-Day Stock Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd55 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'RISR-Receipt Issue Summary Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd56 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'SSODR-Stock Status On Date Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd57 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'SPCR-Sale Purchase Consolidate Report', NULL, NULL, NULL)", mcon);
                // PSR- also begins the Physical Stock Report row created by cmd52. Anything that
                // looks rows up by prefix alone would match both.
                SqlCommand cmd58 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'PSR-Purchase Supplier Report', NULL, NULL, NULL)", mcon);
                // TCR- also begins the Tax Collection Report row from cmd36. This row differs from
                // it only in the text after the dash.
                SqlCommand cmd59 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'TCR-Transaction Checklist Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd60 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'TRR-Transaction Register Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd61 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'BRR-Below Reorder Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd62 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'SWSR-Stock With Sale Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd63 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'SWIR-Supplier Wise Item Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd64 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'SSSR-Stock Status Sale Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd65 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'BH-Bill History', NULL, NULL, NULL)", mcon);
                SqlCommand cmd66 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'IWPER-Item Wise Purchase Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd67 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'SPT-Sale Purchase Tax', NULL, NULL, NULL)", mcon);
                SqlCommand cmd68 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'SSN-Session', NULL, NULL, NULL)", mcon);
                SqlCommand cmd69 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'VST-Vat Sat Tax', NULL, NULL, NULL)", mcon);
                // PE- also begins the Purchase Entry row from cmd8. The two rows differ only after
                // the dash.
                SqlCommand cmd70 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'PE-Purchase Non Entry', NULL, NULL, NULL)", mcon);
                SqlCommand cmd71 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'SR-Sale Return', NULL, NULL, NULL)", mcon);
                SqlCommand cmd72 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'GST-GST Outward Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd73 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'TC-Tax Computation', NULL, NULL, NULL)", mcon);
                SqlCommand cmd74 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'TA-Trading Account', NULL, NULL, NULL)", mcon);
                SqlCommand cmd75 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'PL-Profit Loss', NULL, NULL, NULL)", mcon);
                SqlCommand cmd76 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'BS-Balance Sheet', NULL, NULL, NULL)", mcon);
                // The rows whose names end in "(E)" are separate entries from their counterparts
                // without the suffix, for example GST Summary(E) from cmd84 and GST Summary from
                // cmd85. A name match must include the suffix to pick the right one.
                SqlCommand cmd77 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'GSTR-GSTR3B(E)', NULL, NULL, NULL)", mcon);
                SqlCommand cmd78 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'SWIRE-Supplier Wise Item Report(E)', NULL, NULL, NULL)", mcon);
                SqlCommand cmd79 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'IWPERE-Item Wise Purchase Report(E)', NULL, NULL, NULL)", mcon);
                SqlCommand cmd80 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'PSRE-Purchase Supplier Report(E)', NULL, NULL, NULL)", mcon);
                SqlCommand cmd81 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'GST-GST Inward Report(E)', NULL, NULL, NULL)", mcon);
                SqlCommand cmd82 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'GST-GST Outward Report(E)', NULL, NULL, NULL)", mcon);
                SqlCommand cmd83 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'TC-Tax Computation(E)', NULL, NULL, NULL)", mcon);
                SqlCommand cmd84 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'GST-GST Summary(E)', NULL, NULL, NULL)", mcon);
                SqlCommand cmd85 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'GST-GST Summary', NULL, NULL, NULL)", mcon);
                SqlCommand cmd86 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'TCRE-Tax Collection Report(E)', NULL, NULL, NULL)", mcon);
                SqlCommand cmd87 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'SLDB-Set Local DB', NULL, NULL, NULL)", mcon);
                SqlCommand cmd88 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'DCE-Daily Cash Entry', NULL, NULL, NULL)", mcon);
                SqlCommand cmd89 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'GST-GST Inward Report', NULL, NULL, NULL)", mcon);
                SqlCommand cmd90 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'GSTR-GSTR3B', NULL, NULL, NULL)", mcon);
                SqlCommand cmd91 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'BARP-Barcode Print', NULL, NULL, NULL)", mcon);
                // To add a form, declare a new command here and also add a matching
                // ExecuteNonQuery below. A command that is built but never executed inserts
                // nothing and raises no error, so the catalogue would silently be one row short.
                SqlCommand cmd92 = new SqlCommand("INSERT[dbo].[APOS_Form]([Form_Name], [Location], [Firm], [Session]) VALUES(N'LPS-Local Printer Setup', NULL, NULL, NULL)", mcon);


                // Opened once for all 93 commands because they share mcon. Calling ExecuteNonQuery
                // on a closed connection throws InvalidOperationException. If mcon is already open
                // when the method starts, Open throws InvalidOperationException instead; the
                // general handler below then reports it and no rows are inserted.
                mcon.Open();
                // Runs the inserts strictly in numeric order, cmd through cmd92, so rows reach the
                // table in the order they are declared above. The affected-row count that
                // ExecuteNonQuery returns is discarded. The first command that throws stops the
                // sequence, and control jumps to the matching catch.
                cmd.ExecuteNonQuery();
                cmd1.ExecuteNonQuery();
                cmd2.ExecuteNonQuery();
                cmd3.ExecuteNonQuery();
                cmd4.ExecuteNonQuery();
                cmd5.ExecuteNonQuery();
                cmd6.ExecuteNonQuery();
                cmd7.ExecuteNonQuery();
                cmd8.ExecuteNonQuery();
                cmd9.ExecuteNonQuery();
                cmd10.ExecuteNonQuery();
                cmd11.ExecuteNonQuery();
                cmd12.ExecuteNonQuery();
                cmd13.ExecuteNonQuery();
                cmd14.ExecuteNonQuery();
                cmd15.ExecuteNonQuery();
                cmd16.ExecuteNonQuery();
                cmd17.ExecuteNonQuery();
                cmd18.ExecuteNonQuery();
                cmd19.ExecuteNonQuery();
                cmd20.ExecuteNonQuery();
                cmd21.ExecuteNonQuery();
                cmd22.ExecuteNonQuery();
                cmd23.ExecuteNonQuery();
                cmd24.ExecuteNonQuery();
                cmd25.ExecuteNonQuery();
                // Midway through the sequence. If a SqlException is thrown here, cmd through cmd25
                // have already committed and cmd26 onward never run.
                cmd26.ExecuteNonQuery();
                cmd27.ExecuteNonQuery();
                cmd28.ExecuteNonQuery();
                cmd29.ExecuteNonQuery();
                cmd30.ExecuteNonQuery();
                cmd31.ExecuteNonQuery();
                cmd32.ExecuteNonQuery();
                cmd33.ExecuteNonQuery();
                cmd34.ExecuteNonQuery();
                cmd35.ExecuteNonQuery();
                cmd36.ExecuteNonQuery();
                cmd37.ExecuteNonQuery();
                cmd38.ExecuteNonQuery();
                cmd39.ExecuteNonQuery();
                cmd40.ExecuteNonQuery();
                cmd41.ExecuteNonQuery();
                cmd42.ExecuteNonQuery();
                cmd43.ExecuteNonQuery();
                cmd44.ExecuteNonQuery();
                cmd45.ExecuteNonQuery();
                cmd46.ExecuteNonQuery();
                cmd47.ExecuteNonQuery();
                cmd48.ExecuteNonQuery();
                cmd49.ExecuteNonQuery();
                cmd50.ExecuteNonQuery();
                cmd51.ExecuteNonQuery();
                cmd52.ExecuteNonQuery();
                cmd53.ExecuteNonQuery();
                cmd54.ExecuteNonQuery();
                cmd55.ExecuteNonQuery();
                cmd56.ExecuteNonQuery();
                cmd57.ExecuteNonQuery();
                cmd58.ExecuteNonQuery();
                cmd59.ExecuteNonQuery();
                cmd60.ExecuteNonQuery();
                cmd61.ExecuteNonQuery();
                cmd62.ExecuteNonQuery();
                cmd63.ExecuteNonQuery();
                cmd64.ExecuteNonQuery();
                cmd65.ExecuteNonQuery();
                cmd66.ExecuteNonQuery();
                cmd67.ExecuteNonQuery();
                cmd68.ExecuteNonQuery();
                cmd69.ExecuteNonQuery();
                cmd70.ExecuteNonQuery();
                cmd71.ExecuteNonQuery();
                cmd72.ExecuteNonQuery();
                cmd73.ExecuteNonQuery();
                cmd74.ExecuteNonQuery();
                cmd75.ExecuteNonQuery();
                cmd76.ExecuteNonQuery();
                cmd77.ExecuteNonQuery();
                cmd78.ExecuteNonQuery();
                cmd79.ExecuteNonQuery();
                cmd80.ExecuteNonQuery();
                cmd81.ExecuteNonQuery();
                cmd82.ExecuteNonQuery();
                cmd83.ExecuteNonQuery();
                cmd84.ExecuteNonQuery();
                cmd85.ExecuteNonQuery();
                cmd86.ExecuteNonQuery();
                cmd87.ExecuteNonQuery();
                cmd88.ExecuteNonQuery();
                cmd89.ExecuteNonQuery();
                cmd90.ExecuteNonQuery();
                cmd91.ExecuteNonQuery();
                // Last insert. If this statement is reached and succeeds, the table holds one new
                // row for each of the 93 commands built above.
                cmd92.ExecuteNonQuery();

                // Only reached when all 93 inserts succeed. On any exception, control leaves the
                // try block before this line.
                mcon.Close();
            }
            catch (SqlException ex)
            {
                // Catches errors raised by SQL Server or the client provider, such as a rejected
                // insert or a lost connection. It shows the provider's message under the fixed
                // caption "ERROR 2339" with an information icon, and the method then returns
                // normally. This clause must come before the general Exception clause; otherwise
                // the C# compiler rejects it as unreachable.
                MessageBox.Show(ex.Message, "ERROR 2339", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // Catches everything that is not a SqlException, including the
                // InvalidOperationException raised when mcon is already open or unusable. It shows
                // that message under the fixed caption "ERROR 2343" and then returns normally,
                // like the SQL handler.
                MessageBox.Show(ex.Message, "ERROR 2343", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                // Runs on success and after either handler. It closes con, a different member from
                // the mcon used for the inserts. SqlConnection.Close can be called on a connection
                // that is already closed without raising an error, so this line does not depend on
                // con having been opened.
                con.Close();
            }
        }
    }
}

/*
 * Exports GST sales and credit-note data to CSV files for a GSTR1 return. It reads the POS code,
 * report type and date range from the form, then runs a parameterised SQL query for each chosen
 * section into the shared DataTable. Each result is bound to a Crystal Reports .rpt file, exported
 * as a character-separated file into the folder held in path, and the file is rewritten with a
 * heading row at the top. The def field decides whether the POS code is matched against a POS_Code
 * column ("Y") or a DPOS column (anything else), and cmbRPTTYPE picks one section or, for "ALL",
 * all eight in a fixed order followed by a Log folder and a call to MCSVICSV. The method relies on
 * fields set elsewhere in the partial class, such as firm, session, con, mcon, reportpath, path
 * and hsnfrmt, and it overwrites da, ds, dt, header, TIN and getpath as it runs.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System;

using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace POS
{
    public partial class GSTOUTPUTREPORT : Form
    {
        /// <summary>
        /// Click handler for the export button. It does not use sender or e. All its input comes
        /// from form controls and class fields, and its only output is CSV files on disk plus
        /// message boxes. It returns nothing, and failures show up only through the catch blocks at
        /// the end.
        /// </summary>
        private void btnGNEXCEL_Click(object sender, EventArgs e)
        {
            // A single try covers every section. A failure in any query, report load, export or
            // file rewrite abandons all later sections of the same click, while files already
            // written by earlier sections stay on disk with their headings. SqlException is caught
            // ahead of the general handler, but both handlers only display the message text.
            try
            {
                // Looks up the firm's tax number in AUTO_Firm by company name. This lookup runs on
                // mcon, which is a different connection field from the con that every report query
                // below uses.
                string tis = "select TIN_No from AUTO_Firm where Company_Name=@Firm";
                // Every block in this method assigns a new adapter to the shared da field, so this
                // lookup's adapter is replaced as soon as the first section builds its own.
                da = new SqlDataAdapter(tis, mcon);
                // The firm name is sent as a parameter rather than spliced into the SQL text, so a
                // name containing quotes is still compared literally.
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                // A fresh DataSet is created just for this lookup; no other part of the method
                // reads ds.
                ds = new DataSet();
                // Fill names the result table AUTO_Firm inside the DataSet, which is why the
                // following lines index ds.Tables by that exact name. If mcon is closed, the
                // adapter opens it for the fill and closes it again afterwards.
                da.Fill(ds, "AUTO_Firm");
                // When no firm row matches, TIN keeps whatever value the field already held, which
                // may come from an earlier click or still be its initial value. That value is
                // later passed as the GSTIN parameter to the B2CS and HSN-family reports.
                if (ds.Tables["AUTO_Firm"].Rows.Count > 0)
                {
                    // Only the first matching row is read, so any further AUTO_Firm rows with the
                    // same company name are ignored. Calling ToString on a database NULL yields an
                    // empty string rather than throwing.
                    TIN = ds.Tables["AUTO_Firm"].Rows[0]["TIN_No"].ToString();
                }
                // Trimmed so that stray spaces in the combo text do not break the equality test
                // against POS_Code or DPOS in the queries.
                poscode = cmbPOS.Text.Trim();
                // The trimmed text is compared below against exact, case-sensitive strings such as
                // "ALL", "B2B" and "HSN-(B2B & B2C)". Any other text matches no branch, so nothing
                // is exported and no message is shown.
                type = cmbRPTTYPE.Text.Trim();
                // Both dates are kept as display text and parsed with Convert.ToDateTime each time
                // a query is built, using the current culture. Text that cannot be parsed throws
                // FormatException, which the general catch displays. The same raw text is also
                // placed into every header string.
                frmdt = dateFROM.Text;
                // The end date is used with SQL BETWEEN, which includes both ends, so bills dated
                // on the end date itself are part of the export.
                todt = dateTO.Text;
                // When def is "Y", each query filters on a POS_Code column. Any other value,
                // including null, takes the else branch, which filters on a DPOS column instead.
                // Apart from that column and the parameter name, the two branches run the same
                // sections with the same report files and output names.
                if (def == "Y")
                {

                    // "ALL" runs the eight sections in a fixed order and writes eight files. The
                    // single-section checks further down are still evaluated afterwards, but none
                    // of them can match while type is "ALL".
                    if (type == "ALL")
                    {
                        #region B2B
                        //B2B

                        header = "SUMMARY FOR B2B FROM " + frmdt + " TO " + todt;

                        // Returns one row per bill line. Each APOS_Billing line is joined to its
                        // APOS_BillPrint header on all four of Bill_No, POS_Code, Session and
                        // Firm; dropping any of them would pair a line with headers carrying the
                        // same bill number from another POS, session or firm and duplicate rows. A
                        // row is kept when ITYPE is not 'N', the header is a 'Bill' settlement
                        // that is not Cancelled, Refund or Finished, and the customer's Cust_TINNO
                        // is non-empty. A NULL TIN also fails the <>'' test and is excluded.
                        string query = "SELECT APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_GRT,APOS_BillPrint.RCM,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_Billing.ITYPE<>'N' and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Date between @FromDate and @ToDate and APOS_BillPrint.Bill_Status<>'Cancelled' and APOS_BillPrint.Bill_Status<>'Refund' and APOS_BillPrint.Bill_Status<>'Finished' and APOS_BillPrint.Sett_Type='Bill' and APOS_Customer.Cust_TINNO<>''";
                        // The new adapter is built on con and stored in the shared da field,
                        // replacing the lookup adapter. If con is closed, Fill opens it and closes
                        // it again afterwards.
                        da = new SqlDataAdapter(query, con);
                        // Parameter names must match the @ names in the query text exactly. The
                        // order of the AddWithValue calls does not matter, because SqlClient binds
                        // parameters by name.
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                        // AddWithValue infers the SQL type from the .NET value, so the converted
                        // dates are sent as DateTime and the string fields as NVarChar.
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        // session and firm are class fields set outside this method. Every section
                        // filters on both, so a report never mixes data from different sessions or
                        // firms.
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        // A new DataTable for each section stops columns from the previous query
                        // mixing into this one. Fill then creates exactly the columns the SELECT
                        // returns, including aliases such as Expr1 and Expr6.
                        dt = new DataTable();
                        // An empty result is not treated as an error. The section still loads the
                        // report and exports it, so the output file is created and given its
                        // heading whatever the row count.
                        da.Fill(dt);

                        // A new ReportDocument is created for each section. The .rpt file name is
                        // appended straight onto reportpath, so reportpath has to end with a
                        // directory separator to point inside that folder.
                        ReportDocument report = new ReportDocument();
                        report.Load(reportpath + "GSTB2BCSV.rpt");
                        // Binds the report to the rows just filled. The report reads its fields by
                        // column name, so renaming a column or alias in the SELECT, for example
                        // Expr4, breaks the report field that uses it.
                        report.SetDataSource(dt);
                        // FIRM and HEADER are parameters defined inside the .rpt file. The B2B
                        // report is given no GSTIN value, unlike the B2CS and HSN reports further
                        // down.
                        report.SetParameterValue("FIRM", firm);
                        // header was built above as "SUMMARY FOR B2B FROM " followed by the raw
                        // from-date text, " TO " and the raw to-date text, so it shows the dates
                        // exactly as the date controls display them.
                        report.SetParameterValue("HEADER", header);



                        // Creates the output folder if it is missing and does nothing if it
                        // already exists. It runs before the export so that the disk destination
                        // can be written.
                        Directory.CreateDirectory(path);
                        // getpath is simply a copy of path, and file names are joined to it by
                        // plain concatenation. If path lacks a trailing separator, a folder named
                        // GST yields a file named GSTB2B.csv placed next to that folder instead of
                        // B2B.csv inside it.
                        getpath = path;

                        // Holds the target file for the disk destination; its DiskFileName is
                        // filled in inside the block below, once getpath is known.
                        DiskFileDestinationOptions diskOpts = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform = new CharacterSeparatedValuesFormatOptions();
                        // From this point the settings are made directly on the report's own
                        // ExportOptions object. That same object is what Export receives a few
                        // lines later.
                        CrExpOpt = report.ExportOptions;
                        {
                            // Chooses character-separated output with default format options. The
                            // read-back below splits each line on commas, so it assumes the
                            // exported fields are separated by commas.
                            CrExpOpt.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt.ExportFormatOptions = characterSepform;
                            CrExpOpt.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Sets the exported file name. The same string is built again for
                            // FileInfo after the export, so the two must be changed together if
                            // the name changes.
                            diskOpts.DiskFileName = getpath + "B2B.csv";
                            CrExpOpt.ExportDestinationOptions = diskOpts;
                        }
                        // Runs the report over dt and writes B2B.csv to disk. An export error ends
                        // the whole click in the catch blocks, and B2CL and the remaining sections
                        // never run.
                        report.Export(CrExpOpt);

                        // Reads the exported file back in full, splits each line on commas and
                        // joins the pieces with commas again, which reproduces every line
                        // unchanged. The only net effect is the sixteen-name heading inserted at
                        // index 0, after which WriteAllLines overwrites the file with heading plus
                        // rows. An empty export gives a file that holds only the heading.
                        FileInfo Files = new FileInfo(getpath + "B2B.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data = File.ReadAllLines(Files.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        data.Insert(0, new List<string> { "GSTIN/UIN of Recipient", "Receiver Name", "Invoice No", "Invoice Date", "Invoice Value", "Place of Supply", "Reverse Charge", "Applicable % of Tax Rate", "Invoice Type", "E-Commerce GSTIN", "Rate", "Taxable Value", "CGST", "SGST", "IGST", "Cess" });


                        // Write all lines to file
                        File.WriteAllLines(Files.FullName, data.Select(x => string.Join(",", x)));
                        #endregion B2B

                        #region B2CL
                        //B2CL

                        header = "SUMMARY FOR B2CL FROM " + frmdt + " TO " + todt;
                        // Uses the same joins as B2B, without the Cust_GRT and RCM columns. The
                        // header Amount is cast to float only when IsNumeric accepts it and counts
                        // as 0 otherwise; invoices strictly above 250000 are kept, so '300000'
                        // qualifies and 'n/a' counts as 0 and does not. NOT binds more loosely
                        // than <>, so NOT(APOS_Customer.Cust_TINNO)<>'' reads as NOT (Cust_TINNO
                        // <> ''), which keeps only customers whose TIN is exactly empty. A NULL
                        // TIN evaluates to UNKNOWN and is dropped.
                        string query1 = "SELECT APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_Billing.ITYPE<>'N' and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Date between @FromDate and @ToDate and (CASE WHEN IsNumeric(APOS_BillPrint.Amount)=1 THEN CAST(APOS_BillPrint.Amount AS float) ELSE 0 END)>250000 and APOS_BillPrint.Bill_Status<>'Cancelled' and APOS_BillPrint.Bill_Status<>'Refund' and APOS_BillPrint.Bill_Status<>'Finished' and APOS_BillPrint.Sett_Type='Bill' and NOT(APOS_Customer.Cust_TINNO)<>''";
                        // The B2CL adapter replaces the B2B one in da, so after this line only the
                        // newest query's adapter is reachable through the field.
                        da = new SqlDataAdapter(query1, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                        // The dates are parsed again from the same text, so every section in one
                        // ALL run uses an identical date range.
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // The amount test applies to the invoice header, so every line of an
                        // invoice above the threshold is returned, not only lines that are large
                        // on their own.
                        da.Fill(dt);

                        ReportDocument report1 = new ReportDocument();
                        // GSTB2CLCSV.rpt must exist under reportpath. If loading it fails, the
                        // exception ends the click and the B2CS, HSN and CDNR sections of this ALL
                        // run never start.
                        report1.Load(reportpath + "GSTB2CLCSV.rpt");
                        report1.SetDataSource(dt);
                        report1.SetParameterValue("FIRM", firm);
                        // header now holds the B2CL text, replacing the B2B value the previous
                        // report received.
                        report1.SetParameterValue("HEADER", header);

                        // The folder already exists after the B2B section, so this call does
                        // nothing here. It still keeps the section correct if it is moved or run
                        // alone.
                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts1 = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt1 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform1 = new CharacterSeparatedValuesFormatOptions();
                        // As in B2B, the settings below are applied directly to the report's own
                        // ExportOptions.
                        CrExpOpt1 = report1.ExportOptions;
                        {
                            CrExpOpt1.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt1.ExportFormatOptions = characterSepform1;
                            CrExpOpt1.ExportDestinationType = ExportDestinationType.DiskFile;
                            // B2CL.csv is written into the same folder as B2B.csv, and running the
                            // export again writes to both names once more.
                            diskOpts1.DiskFileName = getpath + "B2CL.csv";
                            CrExpOpt1.ExportDestinationOptions = diskOpts1;
                        }
                        // Exports the B2CL rows. A failure here leaves B2B.csv complete on disk
                        // but stops everything after it.
                        report1.Export(CrExpOpt1);

                        // The read-back and heading step follow the B2B pattern. The twelve
                        // heading names must line up with the columns GSTB2CLCSV.rpt writes,
                        // because the code never compares heading count with field count.
                        FileInfo Files1 = new FileInfo(getpath + "B2CL.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data1 = File.ReadAllLines(Files1.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        data1.Insert(0, new List<string> { "Invoice No", "Invoice Date", "Invoice Value", "Place of Supply", "Applicable % of Tax Rate", "Rate", "Taxable Value", "CGST", "SGST", "IGST", "Cess", "E- Commerce GSTIN" });

                        // Write all lines to file
                        File.WriteAllLines(Files1.FullName, data1.Select(x => string.Join(",", x)));
                        #endregion B2CL

                        #region B2CS
                        //B2CS

                        header = "SUMMARY FOR B2CS FROM " + frmdt + " TO " + todt;
                        // Selects only line-level tax figures: rate, taxable and non-taxable
                        // amounts, tax code, ST and VT values, and cess. There is no bill number,
                        // date or customer column. The header and customer tables are joined only
                        // for filtering. An invoice is kept when its numeric Amount is strictly
                        // below 250000 (so '120000' qualifies) and a non-numeric Amount counts as
                        // 0 and lands here, and only customers with an exactly empty TIN pass,
                        // read the same way as in B2CL.
                        string query2 = "SELECT APOS_Billing.VAT_Percentage,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_Billing.CessPer,APOS_Billing.CessAmt FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  where APOS_Billing.ITYPE<>'N' and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Date between @FromDate and @ToDate and (CASE WHEN IsNumeric(APOS_BillPrint.Amount)=1 THEN CAST(APOS_BillPrint.Amount AS float) ELSE 0 END)<250000 and APOS_BillPrint.Bill_Status<>'Cancelled' and APOS_BillPrint.Bill_Status<>'Refund' and APOS_BillPrint.Bill_Status<>'Finished' and APOS_BillPrint.Sett_Type='Bill' and NOT(APOS_Customer.Cust_TINNO)<>''";
                        da = new SqlDataAdapter(query2, con);
                        // poscode is bound to @POS_Code, which the query compares with
                        // APOS_BillPrint.POS_Code.
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Rows come back at line level; any summing by rate is left to the report,
                        // since the SQL has no GROUP BY.
                        da.Fill(dt);

                        ReportDocument report2 = new ReportDocument();
                        // Loads GSTB2CSCSV.rpt, a fixed name that does not depend on hsnfrmt.
                        report2.Load(reportpath + "GSTB2CSCSV.rpt");
                        report2.SetDataSource(dt);
                        report2.SetParameterValue("FIRM", firm);
                        report2.SetParameterValue("HEADER", header);
                        // B2CS is the first section to receive a GSTIN parameter. It gets the TIN
                        // read from AUTO_Firm at the start, or the field's earlier value if no
                        // firm row was found.
                        report2.SetParameterValue("GSTIN", TIN);

                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts2 = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt2 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform2 = new CharacterSeparatedValuesFormatOptions();
                        // Configures the B2CS report's own ExportOptions directly, as the earlier
                        // sections do.
                        CrExpOpt2 = report2.ExportOptions;
                        {
                            CrExpOpt2.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt2.ExportFormatOptions = characterSepform2;
                            CrExpOpt2.ExportDestinationType = ExportDestinationType.DiskFile;
                            // The output name B2CS.csv is fixed, so each run writes to the same
                            // file.
                            diskOpts2.DiskFileName = getpath + "B2CS.csv";
                            CrExpOpt2.ExportDestinationOptions = diskOpts2;
                        }
                        // Writes the B2CS export to disk before it is read back and given its
                        // heading.
                        report2.Export(CrExpOpt2);

                        // Prepends a ten-name heading that starts with Type. Like the other
                        // headings it is inserted blindly, so it must match the columns the B2CS
                        // report produces.
                        FileInfo Files2 = new FileInfo(getpath + "B2CS.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data2 = File.ReadAllLines(Files2.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        data2.Insert(0, new List<string> { "Type", "Place of Supply", "Applicable % of Tax Rate", "Rate", "Taxable Value", "CGST", "SGST", "IGST", "Cess", "E- Commerce GSTIN" });

                        // Write all lines to file
                        File.WriteAllLines(Files2.FullName, data2.Select(x => string.Join(",", x)));

                        #endregion B2CS

                        #region HSN
                        //HSN

                        header = "SUMMARY FOR HSN FROM " + frmdt + " TO " + todt;
                        // Reads sale lines directly from APOS_Billing without joining the bill
                        // header, so date, status and Type='Billed' are tested on the line table
                        // itself. HSN and UOM come from APOS_PurchaseMaster, matched on Item_Code,
                        // Location and Firm. The inner join drops a line whose item has no row for
                        // that location and firm, and it repeats a line once for each matching row
                        // if several exist. APOS_Credit is not read here.
                        string query3 = "SELECT APOS_Billing.Item_Code,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.ITYPE<>'N' and APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Type='Billed' and APOS_Billing.POS_Code=@POS_Code and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";
                        da = new SqlDataAdapter(query3, con);
                        // These parameters are added in a different order from B2B, which is fine
                        // because they are bound by name.
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        // Here @POS_Code is compared with APOS_Billing.POS_Code, the line table's
                        // own column, because no header table is joined.
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with one row per sold line for the HSN report to total.
                        da.Fill(dt);

                        ReportDocument report3 = new ReportDocument();
                        // The report name depends on hsnfrmt: with "1" the code loads
                        // GSTHSNCSV1.rpt, and with "2" it loads GSTHSNCSV2.rpt. A value with no
                        // matching .rpt file makes Load fail and ends the click.
                        report3.Load(reportpath + "GSTHSNCSV" + hsnfrmt + ".rpt");
                        report3.SetDataSource(dt);
                        report3.SetParameterValue("FIRM", firm);
                        report3.SetParameterValue("HEADER", header);
                        // The firm's tax number is passed as GSTIN, just as it is for B2CS.
                        report3.SetParameterValue("GSTIN", TIN);

                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts3 = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt3 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform3 = new CharacterSeparatedValuesFormatOptions();
                        CrExpOpt3 = report3.ExportOptions;
                        {
                            CrExpOpt3.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt3.ExportFormatOptions = characterSepform3;
                            CrExpOpt3.ExportDestinationType = ExportDestinationType.DiskFile;
                            // The file name does not include hsnfrmt, so both layouts write to the
                            // same HSN.csv.
                            diskOpts3.DiskFileName = getpath + "HSN.csv";
                            CrExpOpt3.ExportDestinationOptions = diskOpts3;
                        }
                        // Exports the HSN report before the read-back adds the heading.
                        report3.Export(CrExpOpt3);

                        // The read-back below keeps every exported line and inserts a heading
                        // whose shape depends on hsnfrmt.
                        FileInfo Files3 = new FileInfo(getpath + "HSN.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data3 = File.ReadAllLines(Files3.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        if (hsnfrmt == "1")
                        {
                            // With hsnfrmt "1" the heading has eleven names, including Description
                            // and UQC. This must match the columns of the GSTHSNCSV1 report loaded
                            // above.
                            data3.Insert(0, new List<string> { "HSN Code", "Description", "UQC", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }
                        else
                        {
                            // Any other hsnfrmt gets the nine-name layout without Description and
                            // UQC. The report loaded was GSTHSNCSV followed by that same value, so
                            // that .rpt has to produce this nine-column shape.
                            data3.Insert(0, new List<string> { "HSN Code", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }

                        // Write all lines to file
                        File.WriteAllLines(Files3.FullName, data3.Select(x => string.Join(",", x)));
                        #endregion HSN

                        #region HSN-B2B
                        //HSN-B2B

                        header = "SUMMARY FOR HSN-B2B FROM " + frmdt + " TO " + todt;
                        // Uses the same line columns as HSN plus BInvoiceType. APOS_BillPrint is
                        // joined on the four-part bill key so that the header's invoice type can
                        // be tested, and only lines whose bill is marked 'B2B' remain. Date,
                        // status and POS are still tested on APOS_Billing, and PurchaseMaster
                        // matching works as in HSN.
                        string query4 = "SELECT APOS_Billing.Item_Code,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.BInvoiceType FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.ITYPE<>'N' and APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Type='Billed' and APOS_BillPrint.BInvoiceType='B2B' and APOS_Billing.POS_Code=@POS_Code and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";
                        da = new SqlDataAdapter(query4, con);
                        // The parameters match the HSN section's, so the only difference in
                        // selection is the BInvoiceType test.
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // dt now holds only lines from invoices typed 'B2B', each carrying its
                        // BInvoiceType for the report's Type column.
                        da.Fill(dt);

                        ReportDocument report4 = new ReportDocument();
                        // Loads GSTHSNB2BCSV followed by hsnfrmt, for example GSTHSNB2BCSV1.rpt
                        // when hsnfrmt is "1".
                        report4.Load(reportpath + "GSTHSNB2BCSV" + hsnfrmt + ".rpt");
                        report4.SetDataSource(dt);
                        report4.SetParameterValue("FIRM", firm);
                        report4.SetParameterValue("HEADER", header);
                        // Receives the same GSTIN value as the other HSN reports.
                        report4.SetParameterValue("GSTIN", TIN);

                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts4 = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt4 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform4 = new CharacterSeparatedValuesFormatOptions();
                        CrExpOpt4 = report4.ExportOptions;
                        {
                            CrExpOpt4.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt4.ExportFormatOptions = characterSepform4;
                            CrExpOpt4.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to HSNB2B.csv in the shared output folder.
                            diskOpts4.DiskFileName = getpath + "HSNB2B.csv";
                            CrExpOpt4.ExportDestinationOptions = diskOpts4;
                        }
                        // Exports the HSN-B2B report.
                        report4.Export(CrExpOpt4);

                        // Reads the exported lines back and prepends a heading chosen by hsnfrmt,
                        // as HSN does.
                        FileInfo Files4 = new FileInfo(getpath + "HSNB2B.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data4 = File.ReadAllLines(Files4.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        if (hsnfrmt == "1")
                        {
                            // Format "1" uses twelve names: Type, then the eleven names of the HSN
                            // layout.
                            data4.Insert(0, new List<string> { "Type", "HSN Code", "Description", "UQC", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }
                        else
                        {
                            // Other formats use ten names: Type followed by the nine-name HSN
                            // layout.
                            data4.Insert(0, new List<string> { "Type", "HSN Code", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }

                        // Write all lines to file
                        File.WriteAllLines(Files4.FullName, data4.Select(x => string.Join(",", x)));

                        #endregion HSN-B2B

                        #region HSN-B2C
                        //HSN-B2C

                        header = "SUMMARY FOR HSN-B2C FROM " + frmdt + " TO " + todt;
                        // Works like HSN-B2B, but the header's BInvoiceType must be 'B2CL' or
                        // 'B2CS'. The parentheses around the OR are needed: without them, any
                        // 'B2CS' line would pass regardless of date, status, POS, firm or session,
                        // because AND binds more tightly than OR. This section relies on the
                        // stored invoice type, whereas the B2CL and B2CS sections choose invoices
                        // by amount and TIN.
                        string query5 = "SELECT APOS_Billing.Item_Code,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.BInvoiceType FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.ITYPE<>'N' and APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Type='Billed' and (APOS_BillPrint.BInvoiceType='B2CL' or APOS_BillPrint.BInvoiceType='B2CS') and APOS_Billing.POS_Code=@POS_Code and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";
                        da = new SqlDataAdapter(query5, con);
                        // Binds the same five parameters as the other HSN queries.
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with lines from invoices typed 'B2CL' or 'B2CS'.
                        da.Fill(dt);

                        ReportDocument report5 = new ReportDocument();
                        // Loads GSTHSNB2CCSV followed by hsnfrmt.
                        report5.Load(reportpath + "GSTHSNB2CCSV" + hsnfrmt + ".rpt");
                        report5.SetDataSource(dt);
                        report5.SetParameterValue("FIRM", firm);
                        report5.SetParameterValue("HEADER", header);
                        report5.SetParameterValue("GSTIN", TIN);

                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts5 = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt5 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform5 = new CharacterSeparatedValuesFormatOptions();
                        CrExpOpt5 = report5.ExportOptions;
                        {
                            CrExpOpt5.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt5.ExportFormatOptions = characterSepform5;
                            CrExpOpt5.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to HSNB2C.csv in the shared output folder.
                            diskOpts5.DiskFileName = getpath + "HSNB2C.csv";
                            CrExpOpt5.ExportDestinationOptions = diskOpts5;
                        }
                        // Exports the HSN-B2C report.
                        report5.Export(CrExpOpt5);

                        // Reads the export back and inserts a heading chosen by hsnfrmt.
                        FileInfo Files5 = new FileInfo(getpath + "HSNB2C.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data5 = File.ReadAllLines(Files5.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        if (hsnfrmt == "1")
                        {
                            // Format "1" uses the twelve-name layout that starts with Type.
                            data5.Insert(0, new List<string> { "Type", "HSN Code", "Description", "UQC", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }
                        else
                        {
                            // Other formats use the ten-name layout without Description and UQC.
                            data5.Insert(0, new List<string> { "Type", "HSN Code", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }
                        // Overwrites HSNB2C.csv with the heading line followed by the exported
                        // rows.
                        File.WriteAllLines(Files5.FullName, data5.Select(x => string.Join(",", x)));

                        #endregion HSN-B2C

                        #region HSN-(B2B & B2C)
                        //HSN-(B2B & B2C)

                        header = "SUMMARY FOR HSN-(B2B & B2C) FROM " + frmdt + " TO " + todt;
                        // The same as HSN-B2B but without any BInvoiceType test, so every invoice
                        // type is included. The APOS_BillPrint join remains: it supplies
                        // BInvoiceType for the Type heading and drops lines that have no matching
                        // header row, which the plain HSN query does not do.
                        string query6 = "SELECT APOS_Billing.Item_Code,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.BInvoiceType FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.ITYPE<>'N' and APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Type='Billed' and APOS_Billing.POS_Code=@POS_Code and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";
                        da = new SqlDataAdapter(query6, con);
                        // Binds the same parameters as the other HSN-family queries.
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with lines of every invoice type, each carrying its
                        // BInvoiceType.
                        da.Fill(dt);

                        ReportDocument report6 = new ReportDocument();
                        // Loads GSTHSNALLCSV followed by hsnfrmt.
                        report6.Load(reportpath + "GSTHSNALLCSV" + hsnfrmt + ".rpt");
                        report6.SetDataSource(dt);
                        report6.SetParameterValue("FIRM", firm);
                        report6.SetParameterValue("HEADER", header);
                        // Passes the same GSTIN as the other HSN reports.
                        report6.SetParameterValue("GSTIN", TIN);

                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts6 = ExportOptions.CreateDiskFileDestinationOptions();
                        ExportOptions CrExpOpt6 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform6 = new CharacterSeparatedValuesFormatOptions();
                        CrExpOpt6 = report6.ExportOptions;
                        {
                            CrExpOpt6.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt6.ExportFormatOptions = characterSepform6;
                            CrExpOpt6.ExportDestinationType = ExportDestinationType.DiskFile;
                            // The output name HSNALLTYPE.csv does not follow the HSN-(B2B & B2C)
                            // label in the type combo, so searches for the file must use this
                            // name.
                            diskOpts6.DiskFileName = getpath + "HSNALLTYPE.csv";
                            CrExpOpt6.ExportDestinationOptions = diskOpts6;
                        }
                        // Exports the combined HSN report.
                        report6.Export(CrExpOpt6);

                        // Reads the export back and prepends a heading chosen by hsnfrmt.
                        FileInfo Files6 = new FileInfo(getpath + "HSNALLTYPE.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data6 = File.ReadAllLines(Files6.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        if (hsnfrmt == "1")
                        {
                            // Format "1" uses the twelve-name layout that starts with Type.
                            data6.Insert(0, new List<string> { "Type", "HSN Code", "Description", "UQC", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }
                        else
                        {
                            // Other formats use the ten-name layout.
                            data6.Insert(0, new List<string> { "Type", "HSN Code", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }
                        // Write all lines to file
                        File.WriteAllLines(Files6.FullName, data6.Select(x => string.Join(",", x)));
                        #endregion HSN-(B2B & B2C)

                        #region CDNR
                        //CDNR

                        header = "SUMMARY FOR CDNR FROM " + frmdt + " TO " + todt;
                        // Reads credit-note lines from APOS_Credit together with their
                        // APOS_CreditPrint header on the same four-part key used for bills. HSN
                        // and UOM come from APOS_PurchaseMaster, plus customer details.
                        // APOS_SaleInfo (on POS_Code and Firm) and APOS_Item_Master (on Item_Code
                        // and POS_Code) are inner-joined but none of their columns are selected,
                        // so they act only as filters. A credit line is dropped when either table
                        // has no match and repeated once per match when several rows fit. There is
                        // no Sett_Type or TIN test.
                        string query7 = "SELECT  APOS_PurchaseMaster.UOM, APOS_PurchaseMaster.HSN, APOS_CreditPrint.Bill_No, APOS_CreditPrint.Amount, APOS_CreditPrint.SubTotal, APOS_CreditPrint.OInvoice, APOS_Credit.Item_Code, APOS_Credit.Item_Description, APOS_Credit.Quantity, APOS_Credit.SubTotal AS Expr1, APOS_Credit.Discount_Percentage, APOS_Credit.Rate, APOS_Credit.VAT_Percentage, APOS_Credit.Discount, APOS_Credit.Item_Rate, APOS_Credit.VAT, APOS_Credit.Taxable_Amt, APOS_Credit.NonTax_Amt, APOS_Credit.NetAmount, APOS_Credit.Tax_Code, APOS_Credit.VT, APOS_Credit.CessAmt,APOS_Credit.VT_Value, APOS_Credit.ST, APOS_Credit.ST_Value, APOS_Credit.MRP, APOS_CreditPrint.Bill_Status, APOS_CreditPrint.Date, APOS_CreditPrint.OInvDate,APOS_CreditPrint.OInvAmt,APOS_CreditPrint.RID,APOS_CreditPrint.Sett_Mode, APOS_CreditPrint.Round_Value, APOS_CreditPrint.Cust_Code, APOS_Customer.Title, APOS_Customer.Cust_Name, APOS_Customer.Cust_Address, APOS_Customer.Cust_City, APOS_Customer.Cust_Locality, APOS_Customer.Cust_State, APOS_Customer.Cust_StateCode, APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_Customer.Cust_StateType,APOS_Customer.Cust_Country, APOS_Customer.Cust_MobileNo, APOS_Customer.Cust_EmailId, APOS_Customer.Cust_Identifier, APOS_Customer.Cust_TINNO FROM APOS_Credit INNER JOIN APOS_PurchaseMaster ON APOS_Credit.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Credit.Location=APOS_PurchaseMaster.Location and APOS_Credit.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_CreditPrint ON APOS_Credit.Bill_No = APOS_CreditPrint.Bill_No and APOS_Credit.POS_Code=APOS_CreditPrint.POS_Code and APOS_Credit.Session=APOS_CreditPrint.Session and APOS_Credit.Firm=APOS_CreditPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Credit.POS_Code=APOS_SaleInfo.POS_Code and APOS_Credit.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Credit.Item_Code=APOS_Item_Master.Item_Code and APOS_Credit.POS_Code=APOS_Item_Master.POS_Code Inner Join APOS_Customer on APOS_Credit.Cust_Code=APOS_Customer.Cust_Code where APOS_Credit.ITYPE<>'N' and APOS_CreditPrint.Firm=@Firm and APOS_CreditPrint.Session=@Session and APOS_CreditPrint.POS_Code=@POS_Code and APOS_CreditPrint.Date between @FromDate and @ToDate and APOS_CreditPrint.Bill_Status<>'Cancelled' and APOS_CreditPrint.Bill_Status<>'Refund' and APOS_CreditPrint.Bill_Status<>'Finished'";
                        da = new SqlDataAdapter(query7, con);
                        // Binds poscode to @POS_Code, which is compared with
                        // APOS_CreditPrint.POS_Code.
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        // The date range is tested against the credit-note header date rather than
                        // the original invoice date held in OInvDate.
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with one row per credit line for the CDNR report.
                        da.Fill(dt);

                        ReportDocument report7 = new ReportDocument();
                        // GSTR1CDNRCSV.rpt has a fixed name that does not depend on hsnfrmt.
                        report7.Load(reportpath + "GSTR1CDNRCSV.rpt");
                        report7.SetDataSource(dt);
                        report7.SetParameterValue("FIRM", firm);
                        // Like B2B and B2CL, the CDNR report receives FIRM and HEADER but no
                        // GSTIN.
                        report7.SetParameterValue("HEADER", header);

                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts7 = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt7 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform7 = new CharacterSeparatedValuesFormatOptions();
                        CrExpOpt7 = report7.ExportOptions;
                        {
                            CrExpOpt7.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt7.ExportFormatOptions = characterSepform7;
                            CrExpOpt7.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to CDNR.csv in the shared output folder.
                            diskOpts7.DiskFileName = getpath + "CDNR.csv";
                            CrExpOpt7.ExportDestinationOptions = diskOpts7;
                        }
                        // Exports CDNR, the last of the eight sections in the ALL run.
                        report7.Export(CrExpOpt7);

                        // Prepends the sixteen-name credit-note heading. The heading text is
                        // written exactly as listed, spelling included.
                        FileInfo Files7 = new FileInfo(getpath + "CDNR.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data7 = File.ReadAllLines(Files7.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();
                        // Insert the new row and the heading
                        data7.Insert(0, new List<string> { "GSTIN/UIN of Recipient", "Invoice/Advance Receipt No", "Invoice/Advance Receipt Date", "Note/Refund Voucher No", "Note/Refund Voucher Date", "Document Type", "Reason for Issuing Document", "Place of Supply", "Note/Refund Vocuher Value", "Rate", "Taxable Value", "CGST", "SGST", "IGST", "Cess", "Pre GST" });

                        // Write all lines to file
                        File.WriteAllLines(Files7.FullName, data7.Select(x => string.Join(",", x)));

                        #endregion CDNR
                        // Runs only after all eight files are written. It creates a Log subfolder
                        // under path, and Path.Combine inserts a separator when path lacks one. If
                        // any earlier section threw, neither this call nor MCSVICSV runs.
                        Directory.CreateDirectory(Path.Combine(path, "Log"));
                        // MCSVICSV is called only from the ALL branches, after every CSV in the
                        // folder has been written by this run.
                        MCSVICSV();
                        // Shown only when all eight sections and MCSVICSV finished without an
                        // exception.
                        MessageBox.Show("GSTR1 EXPORTED SUCCESSFULLY");

                    }
                    // Runs the B2B section on its own. It matches only when type is exactly "B2B",
                    // and it rewrites B2B.csv even if an earlier ALL run left one in the folder.
                    if (type == "B2B")
                    {
                        #region B2B
                        //B2B

                        header = "SUMMARY FOR B2B FROM " + frmdt + " TO " + todt;
                        // Same text as the B2B query in the ALL run, so both paths export the same
                        // rows for the same inputs. A change to one must be copied to the other
                        // and to the two DPOS versions in the else branch.
                        string query = "SELECT APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_GRT,APOS_BillPrint.RCM,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_Billing.ITYPE<>'N' and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Date between @FromDate and @ToDate and APOS_BillPrint.Bill_Status<>'Cancelled' and APOS_BillPrint.Bill_Status<>'Refund' and APOS_BillPrint.Bill_Status<>'Finished' and APOS_BillPrint.Sett_Type='Bill' and APOS_Customer.Cust_TINNO<>''";
                        da = new SqlDataAdapter(query, con);
                        // Binds poscode to @POS_Code, compared with APOS_BillPrint.POS_Code.
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with the B2B lines. Zero rows still lead to an export.
                        da.Fill(dt);

                        ReportDocument report = new ReportDocument();
                        // Uses the same report file as the B2B part of the ALL run.
                        report.Load(reportpath + "GSTB2BCSV.rpt");
                        report.SetDataSource(dt);
                        report.SetParameterValue("FIRM", firm);
                        report.SetParameterValue("HEADER", header);



                        // Creates the output folder if needed, since this single section may be
                        // the first export ever made to it.
                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform = new CharacterSeparatedValuesFormatOptions();
                        // The report's own ExportOptions object is configured directly, as in the
                        // ALL run.
                        CrExpOpt = report.ExportOptions;
                        {
                            CrExpOpt.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt.ExportFormatOptions = characterSepform;
                            CrExpOpt.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes B2B.csv, the same name the ALL run uses.
                            diskOpts.DiskFileName = getpath + "B2B.csv";
                            CrExpOpt.ExportDestinationOptions = diskOpts;
                        }
                        // Exports the B2B report; a failure here skips the success message.
                        report.Export(CrExpOpt);

                        // Reads back the export and adds the sixteen-name B2B heading, as in the
                        // ALL run.
                        FileInfo Files = new FileInfo(getpath + "B2B.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data = File.ReadAllLines(Files.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        data.Insert(0, new List<string> { "GSTIN/UIN of Recipient", "Receiver Name", "Invoice No", "Invoice Date", "Invoice Value", "Place of Supply", "Reverse Charge", "Applicable % of Tax Rate", "Invoice Type", "E-Commerce GSTIN", "Rate", "Taxable Value", "CGST", "SGST", "IGST", "Cess" });


                        // Write all lines to file
                        File.WriteAllLines(Files.FullName, data.Select(x => string.Join(",", x)));
                        // Confirms the single B2B export. It is reached only if every step above
                        // succeeded.
                        MessageBox.Show("B2B REPORT FOR GSTR1 EXPORT SUCCESSFULLY");

                        #endregion B2B
                    }
                    // Runs the B2CL section on its own when type is exactly "B2CL".
                    if (type == "B2CL")
                    {
                        #region B2CL
                        //B2CL

                        header = "SUMMARY FOR B2CL FROM " + frmdt + " TO " + todt;
                        // Same selection as the B2CL part of the ALL run: header Amount strictly
                        // above 250000, with non-numeric amounts counted as 0, and customers whose
                        // TIN is exactly empty.
                        string query1 = "SELECT APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  where APOS_Billing.ITYPE<>'N' and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Date between @FromDate and @ToDate and (CASE WHEN IsNumeric(APOS_BillPrint.Amount)=1 THEN CAST(APOS_BillPrint.Amount AS float) ELSE 0 END)>250000 and APOS_BillPrint.Bill_Status<>'Cancelled' and APOS_BillPrint.Bill_Status<>'Refund' and APOS_BillPrint.Bill_Status<>'Finished' and APOS_BillPrint.Sett_Type='Bill' and NOT(APOS_Customer.Cust_TINNO)<>''";
                        da = new SqlDataAdapter(query1, con);
                        // Binds the POS code for the header's POS_Code column.
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with every line of each qualifying large invoice.
                        da.Fill(dt);

                        ReportDocument report1 = new ReportDocument();
                        // Loads the same B2CL report file used by the ALL run.
                        report1.Load(reportpath + "GSTB2CLCSV.rpt");
                        report1.SetDataSource(dt);
                        report1.SetParameterValue("FIRM", firm);
                        report1.SetParameterValue("HEADER", header);

                        // Creates the output folder if it is missing, since this single section
                        // may run first.
                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts1 = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt1 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform1 = new CharacterSeparatedValuesFormatOptions();
                        // Applies the CSV settings to the report's own ExportOptions.
                        CrExpOpt1 = report1.ExportOptions;
                        {
                            CrExpOpt1.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt1.ExportFormatOptions = characterSepform1;
                            CrExpOpt1.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to B2CL.csv in the shared output folder.
                            diskOpts1.DiskFileName = getpath + "B2CL.csv";
                            CrExpOpt1.ExportDestinationOptions = diskOpts1;
                        }
                        // Exports the B2CL report.
                        report1.Export(CrExpOpt1);

                        // Reads back the export and prepends the twelve-name B2CL heading.
                        FileInfo Files1 = new FileInfo(getpath + "B2CL.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data1 = File.ReadAllLines(Files1.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        data1.Insert(0, new List<string> { "Invoice No", "Invoice Date", "Invoice Value", "Place of Supply", "Applicable % of Tax Rate", "Rate", "Taxable Value", "CGST", "SGST", "IGST", "Cess", "E- Commerce GSTIN" });

                        // Write all lines to file
                        File.WriteAllLines(Files1.FullName, data1.Select(x => string.Join(",", x)));
                        // Confirms the single B2CL export after the rewrite succeeded.
                        MessageBox.Show("B2CL REPORT FOR GSTR1 EXPORT SUCCESSFULLY");
                        #endregion B2CL
                    }
                    // Runs the B2CS section on its own when type is exactly "B2CS".
                    if (type == "B2CS")
                    {
                        #region B2CS
                        //B2CS

                        header = "SUMMARY FOR B2CS FROM " + frmdt + " TO " + todt;
                        // Uses the same selection as the B2CS part of the ALL run: header Amount
                        // below 250000, with non-numeric amounts counted as 0, customers with an
                        // exactly empty TIN, and only line-level tax columns.
                        string query2 = "SELECT APOS_Billing.VAT_Percentage,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_Billing.CessPer,APOS_Billing.CessAmt FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  where APOS_Billing.ITYPE<>'N' and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session and APOS_BillPrint.POS_Code=@POs_Code and APOS_BillPrint.Date between @FromDate and @ToDate and (CASE WHEN IsNumeric(APOS_BillPrint.Amount)=1 THEN CAST(APOS_BillPrint.Amount AS float) ELSE 0 END)<250000 and APOS_BillPrint.Bill_Status<>'Cancelled' and APOS_BillPrint.Bill_Status<>'Refund' and APOS_BillPrint.Bill_Status<>'Finished' and APOS_BillPrint.Sett_Type='Bill' and NOT(APOS_Customer.Cust_TINNO)<>''";
                        da = new SqlDataAdapter(query2, con);
                        // The code adds the POS value under the name @POS_Code.
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with tax-figure rows only, with no bill or customer
                        // identifiers.
                        da.Fill(dt);

                        ReportDocument report2 = new ReportDocument();
                        // Loads the same B2CS report used by the ALL run.
                        report2.Load(reportpath + "GSTB2CSCSV.rpt");
                        report2.SetDataSource(dt);
                        report2.SetParameterValue("FIRM", firm);
                        report2.SetParameterValue("HEADER", header);
                        // B2CS is the one single-section bill export that receives the firm's
                        // GSTIN.
                        report2.SetParameterValue("GSTIN", TIN);

                        // Creates the output folder if it is missing.
                        Directory.CreateDirectory(path);
                        getpath = path;
                        DiskFileDestinationOptions diskOpts2 = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt2 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform2 = new CharacterSeparatedValuesFormatOptions();
                        // Configures the B2CS report's own ExportOptions.
                        CrExpOpt2 = report2.ExportOptions;
                        {
                            CrExpOpt2.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt2.ExportFormatOptions = characterSepform2;
                            CrExpOpt2.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to B2CS.csv in the shared output folder.
                            diskOpts2.DiskFileName = getpath + "B2CS.csv";
                            CrExpOpt2.ExportDestinationOptions = diskOpts2;
                        }
                        // Exports the B2CS report.
                        report2.Export(CrExpOpt2);

                        // Reads back the export and prepends the ten-name heading that starts with
                        // Type.
                        FileInfo Files2 = new FileInfo(getpath + "B2CS.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data2 = File.ReadAllLines(Files2.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        data2.Insert(0, new List<string> { "Type", "Place of Supply", "Applicable % of Tax Rate", "Rate", "Taxable Value", "CGST", "SGST", "IGST", "Cess", "E- Commerce GSTIN" });

                        // Write all lines to file
                        File.WriteAllLines(Files2.FullName, data2.Select(x => string.Join(",", x)));
                        // Confirms the single B2CS export.
                        MessageBox.Show("B2CS REPORT FOR GSTR1 EXPORT SUCCESSFULLY");

                        #endregion B2CS
                    }
                    // Runs the HSN section on its own when type is exactly "HSN".
                    if (type == "HSN")
                    {
                        #region HSN
                        //HSN

                        header = "SUMMARY FOR HSN FROM " + frmdt + " TO " + todt;
                        // Same line-level query as the HSN part of the ALL run: APOS_Billing lines
                        // joined only to APOS_PurchaseMaster for HSN and UOM, with no bill-header
                        // join.
                        string query3 = "SELECT APOS_Billing.Item_Code,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.ITYPE<>'N' and APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Type='Billed' and APOS_Billing.POS_Code=@POS_Code and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";
                        da = new SqlDataAdapter(query3, con);
                        // Binds the same five parameters as the ALL run's HSN query; the binding
                        // order is irrelevant.
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with one row per sold line that has a matching PurchaseMaster
                        // item.
                        da.Fill(dt);

                        ReportDocument report3 = new ReportDocument();
                        // The report name again depends on hsnfrmt, such as GSTHSNCSV1.rpt for
                        // "1".
                        report3.Load(reportpath + "GSTHSNCSV" + hsnfrmt + ".rpt");
                        report3.SetDataSource(dt);
                        report3.SetParameterValue("FIRM", firm);
                        report3.SetParameterValue("HEADER", header);
                        // Passes the firm's GSTIN read at the start of the method.
                        report3.SetParameterValue("GSTIN", TIN);

                        // Creates the output folder if it is missing.
                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts3 = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt3 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform3 = new CharacterSeparatedValuesFormatOptions();
                        // Configures the HSN report's own ExportOptions.
                        CrExpOpt3 = report3.ExportOptions;
                        {
                            CrExpOpt3.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt3.ExportFormatOptions = characterSepform3;
                            CrExpOpt3.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to HSN.csv whichever hsnfrmt layout is used.
                            diskOpts3.DiskFileName = getpath + "HSN.csv";
                            CrExpOpt3.ExportDestinationOptions = diskOpts3;
                        }
                        // Exports the HSN report.
                        report3.Export(CrExpOpt3);

                        // Reads back the export so a heading matching hsnfrmt can be added.
                        FileInfo Files3 = new FileInfo(getpath + "HSN.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data3 = File.ReadAllLines(Files3.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        if (hsnfrmt == "1")
                        {
                            // Format "1": eleven heading names, including Description and UQC.
                            data3.Insert(0, new List<string> { "HSN Code", "Description", "UQC", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }
                        else
                        {
                            // Other formats: nine heading names without Description and UQC.
                            data3.Insert(0, new List<string> { "HSN Code", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }

                        // Write all lines to file
                        File.WriteAllLines(Files3.FullName, data3.Select(x => string.Join(",", x)));
                        // Confirms the single HSN export.
                        MessageBox.Show("HSN REPORT FOR GSTR1 EXPORT SUCCESSFULLY");

                        #endregion HSN
                    }
                    // Runs the HSN-B2B section on its own when type is exactly "HSN-B2B".
                    if (type == "HSN-B2B")
                    {
                        #region HSN-B2B
                        //HSN-B2B

                        header = "SUMMARY FOR HSN-B2B FROM " + frmdt + " TO " + todt;
                        // Same query as the HSN-B2B part of the ALL run: only lines from bills
                        // whose header BInvoiceType is 'B2B'.
                        string query4 = "SELECT APOS_Billing.Item_Code,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.BInvoiceType FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.ITYPE<>'N' and APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Type='Billed' and APOS_BillPrint.BInvoiceType='B2B' and APOS_Billing.POS_Code=@POS_Code and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";
                        da = new SqlDataAdapter(query4, con);
                        // Binds the same five parameters as the ALL run's HSN-B2B query.
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with B2B-typed invoice lines.
                        da.Fill(dt);

                        ReportDocument report4 = new ReportDocument();
                        // Loads GSTHSNB2BCSV followed by hsnfrmt.
                        report4.Load(reportpath + "GSTHSNB2BCSV" + hsnfrmt + ".rpt");
                        report4.SetDataSource(dt);
                        report4.SetParameterValue("FIRM", firm);
                        report4.SetParameterValue("HEADER", header);
                        // Passes the firm's GSTIN.
                        report4.SetParameterValue("GSTIN", TIN);

                        // Creates the output folder if it is missing.
                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts4 = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt4 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform4 = new CharacterSeparatedValuesFormatOptions();
                        // Configures the report's own ExportOptions.
                        CrExpOpt4 = report4.ExportOptions;
                        {
                            CrExpOpt4.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt4.ExportFormatOptions = characterSepform4;
                            CrExpOpt4.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to HSNB2B.csv.
                            diskOpts4.DiskFileName = getpath + "HSNB2B.csv";
                            CrExpOpt4.ExportDestinationOptions = diskOpts4;
                        }
                        // Exports the HSN-B2B report.
                        report4.Export(CrExpOpt4);

                        // Reads back the export for the heading insert.
                        FileInfo Files4 = new FileInfo(getpath + "HSNB2B.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data4 = File.ReadAllLines(Files4.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        if (hsnfrmt == "1")
                        {
                            // Format "1": twelve names starting with Type.
                            data4.Insert(0, new List<string> { "Type", "HSN Code", "Description", "UQC", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }
                        else
                        {
                            // Other formats: ten names starting with Type.
                            data4.Insert(0, new List<string> { "Type", "HSN Code", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }

                        // Write all lines to file
                        File.WriteAllLines(Files4.FullName, data4.Select(x => string.Join(",", x)));

                        #endregion HSN-B2B
                    }
                    // Runs the HSN-B2C section on its own when type is exactly "HSN-B2C".
                    if (type == "HSN-B2C")
                    {
                        #region HSN-B2C
                        //HSN-B2C

                        header = "SUMMARY FOR HSN-B2C FROM " + frmdt + " TO " + todt;
                        // Same query as the HSN-B2C part of the ALL run: lines from bills whose
                        // header type is 'B2CL' or 'B2CS', with the OR kept inside parentheses.
                        string query5 = "SELECT APOS_Billing.Item_Code,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.BInvoiceType FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.ITYPE<>'N' and APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Type='Billed' and (APOS_BillPrint.BInvoiceType='B2CL' or APOS_BillPrint.BInvoiceType='B2CS') and APOS_Billing.POS_Code=@POS_Code and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";
                        da = new SqlDataAdapter(query5, con);
                        // Binds the same five parameters as the other HSN queries.
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with B2C-typed invoice lines.
                        da.Fill(dt);

                        ReportDocument report5 = new ReportDocument();
                        // Loads GSTHSNB2CCSV followed by hsnfrmt.
                        report5.Load(reportpath + "GSTHSNB2CCSV" + hsnfrmt + ".rpt");
                        report5.SetDataSource(dt);
                        report5.SetParameterValue("FIRM", firm);
                        report5.SetParameterValue("HEADER", header);
                        // Passes the firm's GSTIN.
                        report5.SetParameterValue("GSTIN", TIN);

                        // Creates the output folder if it is missing.
                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts5 = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt5 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform5 = new CharacterSeparatedValuesFormatOptions();
                        // Configures the report's own ExportOptions.
                        CrExpOpt5 = report5.ExportOptions;
                        {
                            CrExpOpt5.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt5.ExportFormatOptions = characterSepform5;
                            CrExpOpt5.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to HSNB2C.csv.
                            diskOpts5.DiskFileName = getpath + "HSNB2C.csv";
                            CrExpOpt5.ExportDestinationOptions = diskOpts5;
                        }
                        // Exports the HSN-B2C report.
                        report5.Export(CrExpOpt5);

                        // Reads back the export for the heading insert.
                        FileInfo Files5 = new FileInfo(getpath + "HSNB2C.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data5 = File.ReadAllLines(Files5.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        if (hsnfrmt == "1")
                        {
                            // Format "1": twelve names starting with Type.
                            data5.Insert(0, new List<string> { "Type", "HSN Code", "Description", "UQC", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }
                        else
                        {
                            // Other formats: ten names starting with Type.
                            data5.Insert(0, new List<string> { "Type", "HSN Code", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }
                        // Overwrites HSNB2C.csv with the heading followed by the exported rows.
                        File.WriteAllLines(Files5.FullName, data5.Select(x => string.Join(",", x)));

                        #endregion HSN-B2C
                    }

                    // Runs the combined HSN section when type is exactly "HSN-(B2B & B2C)",
                    // including the spaces, parentheses and ampersand.
                    if (type == "HSN-(B2B & B2C)")
                    {
                        #region HSN-(B2B & B2C)
                        //HSN-(B2B & B2C)

                        header = "SUMMARY FOR HSN-(B2B & B2C) FROM " + frmdt + " TO " + todt;
                        // Same as the combined HSN query in the ALL run: every invoice type,
                        // keeping only lines that have a bill header.
                        string query6 = "SELECT APOS_Billing.Item_Code,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.BInvoiceType FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.ITYPE<>'N' and APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Type='Billed' and APOS_Billing.POS_Code=@POS_Code and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";
                        da = new SqlDataAdapter(query6, con);
                        // Binds the same five parameters as the other HSN queries.
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with lines of all invoice types.
                        da.Fill(dt);

                        ReportDocument report6 = new ReportDocument();
                        // Loads GSTHSNALLCSV followed by hsnfrmt.
                        report6.Load(reportpath + "GSTHSNALLCSV" + hsnfrmt + ".rpt");
                        report6.SetDataSource(dt);
                        report6.SetParameterValue("FIRM", firm);
                        report6.SetParameterValue("HEADER", header);
                        // Passes the firm's GSTIN.
                        report6.SetParameterValue("GSTIN", TIN);

                        // Creates the output folder if it is missing.
                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts6 = ExportOptions.CreateDiskFileDestinationOptions();
                        ExportOptions CrExpOpt6 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform6 = new CharacterSeparatedValuesFormatOptions();
                        // Configures the report's own ExportOptions.
                        CrExpOpt6 = report6.ExportOptions;
                        {
                            CrExpOpt6.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt6.ExportFormatOptions = characterSepform6;
                            CrExpOpt6.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to HSNALLTYPE.csv.
                            diskOpts6.DiskFileName = getpath + "HSNALLTYPE.csv";
                            CrExpOpt6.ExportDestinationOptions = diskOpts6;
                        }
                        // Exports the combined HSN report.
                        report6.Export(CrExpOpt6);

                        // Reads back the export for the heading insert.
                        FileInfo Files6 = new FileInfo(getpath + "HSNALLTYPE.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data6 = File.ReadAllLines(Files6.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        if (hsnfrmt == "1")
                        {
                            // Format "1": twelve names starting with Type.
                            data6.Insert(0, new List<string> { "Type", "HSN Code", "Description", "UQC", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }
                        else
                        {
                            // Other formats: ten names starting with Type.
                            data6.Insert(0, new List<string> { "Type", "HSN Code", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }
                        // Write all lines to file
                        File.WriteAllLines(Files6.FullName, data6.Select(x => string.Join(",", x)));
                        #endregion HSN-(B2B & B2C)
                    }
                    // Runs the CDNR section on its own when type is exactly "CDNR".
                    if (type == "CDNR")
                    {
                        #region CDNR
                        //CDNR

                        header = "SUMMARY FOR CDNR FROM " + frmdt + " TO " + todt;
                        // Same credit-note query as the ALL run, including the SaleInfo and
                        // Item_Master joins that serve only as filters.
                        string query7 = "SELECT  APOS_PurchaseMaster.UOM, APOS_PurchaseMaster.HSN, APOS_CreditPrint.Bill_No, APOS_CreditPrint.Amount, APOS_CreditPrint.SubTotal, APOS_CreditPrint.OInvoice, APOS_Credit.Item_Code, APOS_Credit.Item_Description, APOS_Credit.Quantity, APOS_Credit.SubTotal AS Expr1, APOS_Credit.Discount_Percentage, APOS_Credit.Rate, APOS_Credit.VAT_Percentage, APOS_Credit.Discount, APOS_Credit.Item_Rate, APOS_Credit.VAT, APOS_Credit.Taxable_Amt, APOS_Credit.NonTax_Amt, APOS_Credit.NetAmount, APOS_Credit.Tax_Code, APOS_Credit.VT, APOS_Credit.CessAmt,APOS_Credit.VT_Value, APOS_Credit.ST, APOS_Credit.ST_Value, APOS_Credit.MRP, APOS_CreditPrint.Bill_Status, APOS_CreditPrint.Date, APOS_CreditPrint.OInvDate,APOS_CreditPrint.OInvAmt,APOS_CreditPrint.RID,APOS_CreditPrint.Sett_Mode, APOS_CreditPrint.Round_Value, APOS_CreditPrint.Cust_Code, APOS_Customer.Title, APOS_Customer.Cust_Name, APOS_Customer.Cust_Address, APOS_Customer.Cust_City, APOS_Customer.Cust_Locality, APOS_Customer.Cust_State, APOS_Customer.Cust_StateCode, APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_Customer.Cust_StateType,APOS_Customer.Cust_Country, APOS_Customer.Cust_MobileNo, APOS_Customer.Cust_EmailId, APOS_Customer.Cust_Identifier, APOS_Customer.Cust_TINNO FROM APOS_Credit INNER JOIN APOS_PurchaseMaster ON APOS_Credit.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Credit.Location=APOS_PurchaseMaster.Location and APOS_Credit.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_CreditPrint ON APOS_Credit.Bill_No = APOS_CreditPrint.Bill_No and APOS_Credit.POS_Code=APOS_CreditPrint.POS_Code and APOS_Credit.Session=APOS_CreditPrint.Session and APOS_Credit.Firm=APOS_CreditPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Credit.POS_Code=APOS_SaleInfo.POS_Code and APOS_Credit.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Credit.Item_Code=APOS_Item_Master.Item_Code and APOS_Credit.POS_Code=APOS_Item_Master.POS_Code Inner Join APOS_Customer on APOS_Credit.Cust_Code=APOS_Customer.Cust_Code where APOS_Credit.ITYPE<>'N' and APOS_CreditPrint.Firm=@Firm and APOS_CreditPrint.Session=@Session and APOS_CreditPrint.POS_Code=@POS_Code and APOS_CreditPrint.Date between @FromDate and @ToDate and APOS_CreditPrint.Bill_Status<>'Cancelled' and APOS_CreditPrint.Bill_Status<>'Refund' and APOS_CreditPrint.Bill_Status<>'Finished'";
                        da = new SqlDataAdapter(query7, con);
                        // Binds poscode for the credit header's POS_Code column.
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with one row per matching credit line, repeated when a
                        // filter-only join matches more than once.
                        da.Fill(dt);

                        ReportDocument report7 = new ReportDocument();
                        // Loads the fixed-name CDNR report.
                        report7.Load(reportpath + "GSTR1CDNRCSV.rpt");
                        report7.SetDataSource(dt);
                        report7.SetParameterValue("FIRM", firm);
                        report7.SetParameterValue("HEADER", header);
                        // Creates the output folder if it is missing, right after the report
                        // parameters are set.
                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts7 = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt7 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform7 = new CharacterSeparatedValuesFormatOptions();
                        // Configures the CDNR report's own ExportOptions.
                        CrExpOpt7 = report7.ExportOptions;
                        {
                            CrExpOpt7.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt7.ExportFormatOptions = characterSepform7;
                            CrExpOpt7.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to CDNR.csv.
                            diskOpts7.DiskFileName = getpath + "CDNR.csv";
                            CrExpOpt7.ExportDestinationOptions = diskOpts7;
                        }
                        // Exports the CDNR report.
                        report7.Export(CrExpOpt7);

                        // Reads back the export and prepends the sixteen-name credit-note heading.
                        FileInfo Files7 = new FileInfo(getpath + "CDNR.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data7 = File.ReadAllLines(Files7.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();
                        // Insert the new row and the heading
                        data7.Insert(0, new List<string> { "GSTIN/UIN of Recipient", "Invoice/Advance Receipt No", "Invoice/Advance Receipt Date", "Note/Refund Voucher No", "Note/Refund Voucher Date", "Document Type", "Reason for Issuing Document", "Place of Supply", "Note/Refund Vocuher Value", "Rate", "Taxable Value", "CGST", "SGST", "IGST", "Cess", "Pre GST" });

                        // Write all lines to file
                        File.WriteAllLines(Files7.FullName, data7.Select(x => string.Join(",", x)));
                        // Confirms the single CDNR export.
                        MessageBox.Show("CDNR REPORT FOR GSTR1 EXPORT SUCCESSFULLY");
                        #endregion CDNR
                    }
                }
                else
                {
                    // ALL for the DPOS branch: the same eight sections in the same order. The only
                    // difference is that the POS code from cmbPOS is bound to @DPOS and compared
                    // with a DPOS column instead of POS_Code.
                    if (type == "ALL")
                    {
                        #region B2B
                        //B2B

                        header = "SUMMARY FOR B2B FROM " + frmdt + " TO " + todt;
                        // Selects B2B rows by APOS_BillPrint.DPOS. The line-to-header join still
                        // uses POS_Code, so a line pairs only with the header of its own POS,
                        // while the choice of bills is made by DPOS.
                        string query = "SELECT APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_GRT,APOS_BillPrint.RCM,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_Billing.ITYPE<>'N' and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session and APOS_BillPrint.DPOS=@DPOS and APOS_BillPrint.Date between @FromDate and @ToDate and APOS_BillPrint.Bill_Status<>'Cancelled' and APOS_BillPrint.Bill_Status<>'Refund' and APOS_BillPrint.Bill_Status<>'Finished' and APOS_BillPrint.Sett_Type='Bill' and APOS_Customer.Cust_TINNO<>''";
                        da = new SqlDataAdapter(query, con);
                        // poscode is bound as @DPOS here. The query text contains no @POS_Code, so
                        // the parameter name must stay @DPOS.
                        da.SelectCommand.Parameters.AddWithValue("@DPOS", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with the B2B lines chosen by DPOS.
                        da.Fill(dt);

                        ReportDocument report = new ReportDocument();
                        // The same B2B report as the POS_Code branch, so both branches produce the
                        // same layout.
                        report.Load(reportpath + "GSTB2BCSV.rpt");
                        report.SetDataSource(dt);
                        report.SetParameterValue("FIRM", firm);
                        report.SetParameterValue("HEADER", header);



                        // Creates the output folder if it is missing.
                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform = new CharacterSeparatedValuesFormatOptions();
                        // Configures the report's own ExportOptions.
                        CrExpOpt = report.ExportOptions;
                        {
                            CrExpOpt.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt.ExportFormatOptions = characterSepform;
                            CrExpOpt.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to B2B.csv, the same name the POS_Code branch uses.
                            diskOpts.DiskFileName = getpath + "B2B.csv";
                            CrExpOpt.ExportDestinationOptions = diskOpts;
                        }
                        // Exports B2B; a failure here stops the remaining seven sections.
                        report.Export(CrExpOpt);

                        // Reads back the export and adds the sixteen-name B2B heading.
                        FileInfo Files = new FileInfo(getpath + "B2B.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data = File.ReadAllLines(Files.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        data.Insert(0, new List<string> { "GSTIN/UIN of Recipient", "Receiver Name", "Invoice No", "Invoice Date", "Invoice Value", "Place of Supply", "Reverse Charge", "Applicable % of Tax Rate", "Invoice Type", "E-Commerce GSTIN", "Rate", "Taxable Value", "CGST", "SGST", "IGST", "Cess" });


                        // Write all lines to file
                        File.WriteAllLines(Files.FullName, data.Select(x => string.Join(",", x)));
                        #endregion B2B

                        #region B2CL
                        //B2CL

                        header = "SUMMARY FOR B2CL FROM " + frmdt + " TO " + todt;
                        // The B2CL selection again (header amount strictly above 250000, empty
                        // customer TIN), with the header's DPOS used in place of POS_Code.
                        string query1 = "SELECT APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_Billing.ITYPE<>'N' and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session and APOS_BillPrint.DPOS=@DPOS and APOS_BillPrint.Date between @FromDate and @ToDate and (CASE WHEN IsNumeric(APOS_BillPrint.Amount)=1 THEN CAST(APOS_BillPrint.Amount AS float) ELSE 0 END)>250000 and APOS_BillPrint.Bill_Status<>'Cancelled' and APOS_BillPrint.Bill_Status<>'Refund' and APOS_BillPrint.Bill_Status<>'Finished' and APOS_BillPrint.Sett_Type='Bill' and NOT(APOS_Customer.Cust_TINNO)<>''";
                        da = new SqlDataAdapter(query1, con);
                        // poscode goes to @DPOS, matching APOS_BillPrint.DPOS in the query.
                        da.SelectCommand.Parameters.AddWithValue("@DPOS", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with every line of each qualifying large invoice for the chosen
                        // DPOS.
                        da.Fill(dt);

                        ReportDocument report1 = new ReportDocument();
                        // Loads the B2CL report.
                        report1.Load(reportpath + "GSTB2CLCSV.rpt");
                        report1.SetDataSource(dt);
                        report1.SetParameterValue("FIRM", firm);
                        report1.SetParameterValue("HEADER", header);

                        // The folder already exists after B2B, so this call does nothing here.
                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts1 = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt1 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform1 = new CharacterSeparatedValuesFormatOptions();
                        // Configures the report's own ExportOptions.
                        CrExpOpt1 = report1.ExportOptions;
                        {
                            CrExpOpt1.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt1.ExportFormatOptions = characterSepform1;
                            CrExpOpt1.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to B2CL.csv.
                            diskOpts1.DiskFileName = getpath + "B2CL.csv";
                            CrExpOpt1.ExportDestinationOptions = diskOpts1;
                        }
                        // Exports B2CL.
                        report1.Export(CrExpOpt1);

                        // Reads back the export and adds the twelve-name B2CL heading.
                        FileInfo Files1 = new FileInfo(getpath + "B2CL.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data1 = File.ReadAllLines(Files1.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        data1.Insert(0, new List<string> { "Invoice No", "Invoice Date", "Invoice Value", "Place of Supply", "Applicable % of Tax Rate", "Rate", "Taxable Value", "CGST", "SGST", "IGST", "Cess", "E- Commerce GSTIN" });

                        // Write all lines to file
                        File.WriteAllLines(Files1.FullName, data1.Select(x => string.Join(",", x)));
                        #endregion B2CL

                        #region B2CS
                        //B2CS

                        header = "SUMMARY FOR B2CS FROM " + frmdt + " TO " + todt;
                        // The B2CS selection with APOS_BillPrint.DPOS in place of POS_Code: header
                        // Amount below 250000 (non-numeric counting as 0), empty customer TIN, and
                        // only tax columns.
                        string query2 = "SELECT APOS_Billing.VAT_Percentage,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_Billing.CessPer,APOS_Billing.CessAmt FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  where APOS_Billing.ITYPE<>'N' and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session and APOS_BillPrint.DPOS=@DPOS and APOS_BillPrint.Date between @FromDate and @ToDate and (CASE WHEN IsNumeric(APOS_BillPrint.Amount)=1 THEN CAST(APOS_BillPrint.Amount AS float) ELSE 0 END)<250000 and APOS_BillPrint.Bill_Status<>'Cancelled' and APOS_BillPrint.Bill_Status<>'Refund' and APOS_BillPrint.Bill_Status<>'Finished' and APOS_BillPrint.Sett_Type='Bill' and NOT(APOS_Customer.Cust_TINNO)<>''";
                        da = new SqlDataAdapter(query2, con);
                        // Binds poscode as @DPOS.
                        da.SelectCommand.Parameters.AddWithValue("@DPOS", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with the tax-figure rows.
                        da.Fill(dt);

                        ReportDocument report2 = new ReportDocument();
                        // Loads the B2CS report.
                        report2.Load(reportpath + "GSTB2CSCSV.rpt");
                        report2.SetDataSource(dt);
                        report2.SetParameterValue("FIRM", firm);
                        report2.SetParameterValue("HEADER", header);
                        // Passes the GSTIN read at the start of the method.
                        report2.SetParameterValue("GSTIN", TIN);

                        // Creates the output folder if it is missing.
                        Directory.CreateDirectory(path);
                        getpath = path;
                        DiskFileDestinationOptions diskOpts2 = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt2 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform2 = new CharacterSeparatedValuesFormatOptions();
                        // Configures the report's own ExportOptions.
                        CrExpOpt2 = report2.ExportOptions;
                        {
                            CrExpOpt2.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt2.ExportFormatOptions = characterSepform2;
                            CrExpOpt2.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to B2CS.csv.
                            diskOpts2.DiskFileName = getpath + "B2CS.csv";
                            CrExpOpt2.ExportDestinationOptions = diskOpts2;
                        }
                        // Exports B2CS.
                        report2.Export(CrExpOpt2);

                        // Reads back the export and adds the ten-name B2CS heading.
                        FileInfo Files2 = new FileInfo(getpath + "B2CS.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data2 = File.ReadAllLines(Files2.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        data2.Insert(0, new List<string> { "Type", "Place of Supply", "Applicable % of Tax Rate", "Rate", "Taxable Value", "CGST", "SGST", "IGST", "Cess", "E- Commerce GSTIN" });

                        // Write all lines to file
                        File.WriteAllLines(Files2.FullName, data2.Select(x => string.Join(",", x)));

                        #endregion B2CS

                        #region HSN
                        //HSN

                        header = "SUMMARY FOR HSN FROM " + frmdt + " TO " + todt;
                        // HSN lines filtered on APOS_Billing.DPOS, the line table's own column,
                        // because this query joins no bill header. Everything else matches the
                        // POS_Code version.
                        string query3 = "SELECT APOS_Billing.Item_Code,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.ITYPE<>'N' and APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Type='Billed' and APOS_Billing.DPOS=@DPOS and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";
                        da = new SqlDataAdapter(query3, con);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        // Binds the POS value as @DPOS.
                        da.SelectCommand.Parameters.AddWithValue("@DPOS", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with lines that have a matching PurchaseMaster item.
                        da.Fill(dt);

                        ReportDocument report3 = new ReportDocument();
                        // Loads GSTHSNCSV followed by hsnfrmt.
                        report3.Load(reportpath + "GSTHSNCSV" + hsnfrmt + ".rpt");
                        report3.SetDataSource(dt);
                        report3.SetParameterValue("FIRM", firm);
                        report3.SetParameterValue("HEADER", header);
                        // Passes the firm's GSTIN.
                        report3.SetParameterValue("GSTIN", TIN);

                        // Creates the output folder if it is missing.
                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts3 = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt3 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform3 = new CharacterSeparatedValuesFormatOptions();
                        // Configures the report's own ExportOptions.
                        CrExpOpt3 = report3.ExportOptions;
                        {
                            CrExpOpt3.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt3.ExportFormatOptions = characterSepform3;
                            CrExpOpt3.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to HSN.csv.
                            diskOpts3.DiskFileName = getpath + "HSN.csv";
                            CrExpOpt3.ExportDestinationOptions = diskOpts3;
                        }
                        // Exports HSN.
                        report3.Export(CrExpOpt3);

                        // Reads back the export for the heading insert.
                        FileInfo Files3 = new FileInfo(getpath + "HSN.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data3 = File.ReadAllLines(Files3.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        if (hsnfrmt == "1")
                        {
                            // Format "1": eleven names including Description and UQC.
                            data3.Insert(0, new List<string> { "HSN Code", "Description", "UQC", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }
                        else
                        {
                            // Other formats: nine names.
                            data3.Insert(0, new List<string> { "HSN Code", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }


                        // Write all lines to file
                        File.WriteAllLines(Files3.FullName, data3.Select(x => string.Join(",", x)));
                        #endregion HSN

                        #region HSN-B2B
                        //HSN-B2B

                        header = "SUMMARY FOR HSN-B2B FROM " + frmdt + " TO " + todt;
                        // Tests DPOS on APOS_Billing, not on the header. APOS_BillPrint is joined
                        // on POS_Code as part of the bill key and contributes only BInvoiceType,
                        // which must be 'B2B'.
                        string query4 = "SELECT APOS_Billing.Item_Code,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.BInvoiceType FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.ITYPE<>'N' and APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Type='Billed' and APOS_BillPrint.BInvoiceType='B2B' and APOS_Billing.DPOS=@DPOS and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";
                        da = new SqlDataAdapter(query4, con);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        // Binds the POS value as @DPOS.
                        da.SelectCommand.Parameters.AddWithValue("@DPOS", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with B2B-typed invoice lines.
                        da.Fill(dt);

                        ReportDocument report4 = new ReportDocument();
                        // Loads GSTHSNB2BCSV followed by hsnfrmt.
                        report4.Load(reportpath + "GSTHSNB2BCSV" + hsnfrmt + ".rpt");
                        report4.SetDataSource(dt);
                        report4.SetParameterValue("FIRM", firm);
                        report4.SetParameterValue("HEADER", header);
                        // Passes the firm's GSTIN.
                        report4.SetParameterValue("GSTIN", TIN);

                        // Creates the output folder if it is missing.
                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts4 = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt4 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform4 = new CharacterSeparatedValuesFormatOptions();
                        // Configures the report's own ExportOptions.
                        CrExpOpt4 = report4.ExportOptions;
                        {
                            CrExpOpt4.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt4.ExportFormatOptions = characterSepform4;
                            CrExpOpt4.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to HSNB2B.csv.
                            diskOpts4.DiskFileName = getpath + "HSNB2B.csv";
                            CrExpOpt4.ExportDestinationOptions = diskOpts4;
                        }
                        // Exports HSN-B2B.
                        report4.Export(CrExpOpt4);

                        // Reads back the export for the heading insert.
                        FileInfo Files4 = new FileInfo(getpath + "HSNB2B.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data4 = File.ReadAllLines(Files4.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        if (hsnfrmt == "1")
                        {
                            // Format "1": twelve names starting with Type.
                            data4.Insert(0, new List<string> { "Type", "HSN Code", "Description", "UQC", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }
                        else
                        {
                            // Other formats: ten names starting with Type.
                            data4.Insert(0, new List<string> { "Type", "HSN Code", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }

                        // Write all lines to file
                        File.WriteAllLines(Files4.FullName, data4.Select(x => string.Join(",", x)));

                        #endregion HSN-B2B

                        #region HSN-B2C
                        //HSN-B2C

                        header = "SUMMARY FOR HSN-B2C FROM " + frmdt + " TO " + todt;
                        // HSN-B2C with APOS_Billing.DPOS: the bill header's type must be 'B2CL' or
                        // 'B2CS', and the parentheses keep that OR inside the AND chain.
                        string query5 = "SELECT APOS_Billing.Item_Code,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.BInvoiceType FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.ITYPE<>'N' and APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Type='Billed' and (APOS_BillPrint.BInvoiceType='B2CL' or APOS_BillPrint.BInvoiceType='B2CS') and APOS_Billing.DPOS=@DPOS and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";
                        da = new SqlDataAdapter(query5, con);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        // Binds the POS value as @DPOS.
                        da.SelectCommand.Parameters.AddWithValue("@DPOS", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with B2C-typed invoice lines.
                        da.Fill(dt);

                        ReportDocument report5 = new ReportDocument();
                        // Loads GSTHSNB2CCSV followed by hsnfrmt.
                        report5.Load(reportpath + "GSTHSNB2CCSV" + hsnfrmt + ".rpt");
                        report5.SetDataSource(dt);
                        report5.SetParameterValue("FIRM", firm);
                        report5.SetParameterValue("HEADER", header);
                        // Passes the firm's GSTIN.
                        report5.SetParameterValue("GSTIN", TIN);

                        // Creates the output folder if it is missing.
                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts5 = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt5 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform5 = new CharacterSeparatedValuesFormatOptions();
                        // Configures the report's own ExportOptions.
                        CrExpOpt5 = report5.ExportOptions;
                        {
                            CrExpOpt5.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt5.ExportFormatOptions = characterSepform5;
                            CrExpOpt5.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to HSNB2C.csv.
                            diskOpts5.DiskFileName = getpath + "HSNB2C.csv";
                            CrExpOpt5.ExportDestinationOptions = diskOpts5;
                        }
                        // Exports HSN-B2C.
                        report5.Export(CrExpOpt5);

                        // Reads back the export for the heading insert.
                        FileInfo Files5 = new FileInfo(getpath + "HSNB2C.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data5 = File.ReadAllLines(Files5.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        if (hsnfrmt == "1")
                        {
                            // Format "1": twelve names starting with Type.
                            data5.Insert(0, new List<string> { "Type", "HSN Code", "Description", "UQC", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }
                        else
                        {
                            // Other formats: ten names starting with Type.
                            data5.Insert(0, new List<string> { "Type", "HSN Code", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }
                        // Overwrites HSNB2C.csv with heading plus rows.
                        File.WriteAllLines(Files5.FullName, data5.Select(x => string.Join(",", x)));

                        #endregion HSN-B2C

                        #region HSN-(B2B & B2C)
                        //HSN-(B2B & B2C)

                        header = "SUMMARY FOR HSN-(B2B & B2C) FROM " + frmdt + " TO " + todt;
                        // Combined HSN with APOS_Billing.DPOS: no invoice-type filter, but only
                        // lines that have a matching bill header.
                        string query6 = "SELECT APOS_Billing.Item_Code,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.BInvoiceType FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.ITYPE<>'N' and APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Type='Billed' and APOS_Billing.DPOS=@DPOS and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";
                        da = new SqlDataAdapter(query6, con);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        // Binds the POS value as @DPOS.
                        da.SelectCommand.Parameters.AddWithValue("@DPOS", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with lines of every invoice type.
                        da.Fill(dt);

                        ReportDocument report6 = new ReportDocument();
                        // Loads GSTHSNALLCSV followed by hsnfrmt.
                        report6.Load(reportpath + "GSTHSNALLCSV" + hsnfrmt + ".rpt");
                        report6.SetDataSource(dt);
                        report6.SetParameterValue("FIRM", firm);
                        report6.SetParameterValue("HEADER", header);
                        // Passes the firm's GSTIN.
                        report6.SetParameterValue("GSTIN", TIN);

                        // Creates the output folder if it is missing.
                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts6 = ExportOptions.CreateDiskFileDestinationOptions();
                        ExportOptions CrExpOpt6 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform6 = new CharacterSeparatedValuesFormatOptions();
                        // Configures the report's own ExportOptions.
                        CrExpOpt6 = report6.ExportOptions;
                        {
                            CrExpOpt6.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt6.ExportFormatOptions = characterSepform6;
                            CrExpOpt6.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to HSNALLTYPE.csv.
                            diskOpts6.DiskFileName = getpath + "HSNALLTYPE.csv";
                            CrExpOpt6.ExportDestinationOptions = diskOpts6;
                        }
                        // Exports the combined HSN report.
                        report6.Export(CrExpOpt6);

                        // Reads back the export for the heading insert.
                        FileInfo Files6 = new FileInfo(getpath + "HSNALLTYPE.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data6 = File.ReadAllLines(Files6.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        if (hsnfrmt == "1")
                        {
                            // Format "1": twelve names starting with Type.
                            data6.Insert(0, new List<string> { "Type", "HSN Code", "Description", "UQC", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }
                        else
                        {
                            // Other formats: ten names starting with Type.
                            data6.Insert(0, new List<string> { "Type", "HSN Code", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }
                        // Write all lines to file
                        File.WriteAllLines(Files6.FullName, data6.Select(x => string.Join(",", x)));
                        #endregion HSN-(B2B & B2C)

                        #region CDNR
                        //CDNR

                        header = "SUMMARY FOR CDNR FROM " + frmdt + " TO " + todt;
                        // The credit-note query with APOS_CreditPrint.DPOS in place of POS_Code.
                        // The SaleInfo and Item_Master joins still match on the credit line's
                        // POS_Code, so they filter by the line's POS, not by DPOS.
                        string query7 = "SELECT  APOS_PurchaseMaster.UOM, APOS_PurchaseMaster.HSN, APOS_CreditPrint.Bill_No, APOS_CreditPrint.Amount, APOS_CreditPrint.SubTotal, APOS_CreditPrint.OInvoice, APOS_Credit.Item_Code, APOS_Credit.Item_Description, APOS_Credit.Quantity, APOS_Credit.SubTotal AS Expr1, APOS_Credit.Discount_Percentage, APOS_Credit.Rate, APOS_Credit.VAT_Percentage, APOS_Credit.Discount, APOS_Credit.Item_Rate, APOS_Credit.VAT, APOS_Credit.Taxable_Amt, APOS_Credit.NonTax_Amt, APOS_Credit.NetAmount, APOS_Credit.Tax_Code, APOS_Credit.VT, APOS_Credit.CessAmt,APOS_Credit.VT_Value, APOS_Credit.ST, APOS_Credit.ST_Value, APOS_Credit.MRP, APOS_CreditPrint.Bill_Status, APOS_CreditPrint.Date, APOS_CreditPrint.OInvDate,APOS_CreditPrint.OInvAmt,APOS_CreditPrint.RID,APOS_CreditPrint.Sett_Mode, APOS_CreditPrint.Round_Value, APOS_CreditPrint.Cust_Code, APOS_Customer.Title, APOS_Customer.Cust_Name, APOS_Customer.Cust_Address, APOS_Customer.Cust_City, APOS_Customer.Cust_Locality, APOS_Customer.Cust_State, APOS_Customer.Cust_StateCode, APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_Customer.Cust_StateType,APOS_Customer.Cust_Country, APOS_Customer.Cust_MobileNo, APOS_Customer.Cust_EmailId, APOS_Customer.Cust_Identifier, APOS_Customer.Cust_TINNO FROM APOS_Credit INNER JOIN APOS_PurchaseMaster ON APOS_Credit.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Credit.Location=APOS_PurchaseMaster.Location and APOS_Credit.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_CreditPrint ON APOS_Credit.Bill_No = APOS_CreditPrint.Bill_No and APOS_Credit.POS_Code=APOS_CreditPrint.POS_Code and APOS_Credit.Session=APOS_CreditPrint.Session and APOS_Credit.Firm=APOS_CreditPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Credit.POS_Code=APOS_SaleInfo.POS_Code and APOS_Credit.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Credit.Item_Code=APOS_Item_Master.Item_Code and APOS_Credit.POS_Code=APOS_Item_Master.POS_Code Inner Join APOS_Customer on APOS_Credit.Cust_Code=APOS_Customer.Cust_Code where APOS_Credit.ITYPE<>'N' and APOS_CreditPrint.Firm=@Firm and APOS_CreditPrint.Session=@Session and APOS_CreditPrint.DPOS=@DPOS and APOS_CreditPrint.Date between @FromDate and @ToDate and APOS_CreditPrint.Bill_Status<>'Cancelled' and APOS_CreditPrint.Bill_Status<>'Refund' and APOS_CreditPrint.Bill_Status<>'Finished'";
                        da = new SqlDataAdapter(query7, con);
                        // Binds the POS value as @DPOS.
                        da.SelectCommand.Parameters.AddWithValue("@DPOS", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with credit lines for the chosen DPOS.
                        da.Fill(dt);

                        ReportDocument report7 = new ReportDocument();
                        // Loads the fixed-name CDNR report.
                        report7.Load(reportpath + "GSTR1CDNRCSV.rpt");
                        report7.SetDataSource(dt);
                        report7.SetParameterValue("FIRM", firm);
                        report7.SetParameterValue("HEADER", header);
                        // Creates the output folder if it is missing.
                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts7 = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt7 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform7 = new CharacterSeparatedValuesFormatOptions();
                        // Configures the report's own ExportOptions.
                        CrExpOpt7 = report7.ExportOptions;
                        {
                            CrExpOpt7.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt7.ExportFormatOptions = characterSepform7;
                            CrExpOpt7.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to CDNR.csv.
                            diskOpts7.DiskFileName = getpath + "CDNR.csv";
                            CrExpOpt7.ExportDestinationOptions = diskOpts7;
                        }
                        // Exports CDNR, the last section of this ALL run.
                        report7.Export(CrExpOpt7);

                        // Reads back the export and adds the sixteen-name credit-note heading.
                        FileInfo Files7 = new FileInfo(getpath + "CDNR.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data7 = File.ReadAllLines(Files7.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();
                        // Insert the new row and the heading
                        data7.Insert(0, new List<string> { "GSTIN/UIN of Recipient", "Invoice/Advance Receipt No", "Invoice/Advance Receipt Date", "Note/Refund Voucher No", "Note/Refund Voucher Date", "Document Type", "Reason for Issuing Document", "Place of Supply", "Note/Refund Vocuher Value", "Rate", "Taxable Value", "CGST", "SGST", "IGST", "Cess", "Pre GST" });

                        // Write all lines to file
                        File.WriteAllLines(Files7.FullName, data7.Select(x => string.Join(",", x)));

                        #endregion CDNR
                        // Creates the Log subfolder only after all eight DPOS-filtered files
                        // exist, just as the POS_Code branch does.
                        Directory.CreateDirectory(Path.Combine(path, "Log"));
                        // MCSVICSV runs once the folder holds this run's eight CSV files.
                        MCSVICSV();
                        // Reached only if every section and MCSVICSV completed without an
                        // exception.
                        MessageBox.Show("GSTR1 EXPORTED SUCCESSFULLY");

                    }
                    // The single B2B export for the DPOS branch, matched only when type is exactly
                    // "B2B".
                    if (type == "B2B")
                    {
                        #region B2B
                        //B2B

                        header = "SUMMARY FOR B2B FROM " + frmdt + " TO " + todt;
                        // The B2B query filtered on APOS_BillPrint.DPOS, identical to the ALL-run
                        // DPOS version.
                        string query = "SELECT APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_GRT,APOS_BillPrint.RCM,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_Billing.ITYPE<>'N' and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session and APOS_BillPrint.DPOS=@DPOS and APOS_BillPrint.Date between @FromDate and @ToDate and APOS_BillPrint.Bill_Status<>'Cancelled' and APOS_BillPrint.Bill_Status<>'Refund' and APOS_BillPrint.Bill_Status<>'Finished' and APOS_BillPrint.Sett_Type='Bill' and APOS_Customer.Cust_TINNO<>''";
                        da = new SqlDataAdapter(query, con);
                        // Binds the POS value as @DPOS.
                        da.SelectCommand.Parameters.AddWithValue("@DPOS", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with the B2B lines.
                        da.Fill(dt);

                        ReportDocument report = new ReportDocument();
                        // Loads the B2B report.
                        report.Load(reportpath + "GSTB2BCSV.rpt");
                        report.SetDataSource(dt);
                        report.SetParameterValue("FIRM", firm);
                        report.SetParameterValue("HEADER", header);



                        // Creates the output folder if it is missing.
                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform = new CharacterSeparatedValuesFormatOptions();
                        // Configures the report's own ExportOptions.
                        CrExpOpt = report.ExportOptions;
                        {
                            CrExpOpt.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt.ExportFormatOptions = characterSepform;
                            CrExpOpt.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to B2B.csv.
                            diskOpts.DiskFileName = getpath + "B2B.csv";
                            CrExpOpt.ExportDestinationOptions = diskOpts;
                        }
                        // Exports B2B.
                        report.Export(CrExpOpt);

                        // Reads back the export and adds the B2B heading.
                        FileInfo Files = new FileInfo(getpath + "B2B.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data = File.ReadAllLines(Files.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        data.Insert(0, new List<string> { "GSTIN/UIN of Recipient", "Receiver Name", "Invoice No", "Invoice Date", "Invoice Value", "Place of Supply", "Reverse Charge", "Applicable % of Tax Rate", "Invoice Type", "E-Commerce GSTIN", "Rate", "Taxable Value", "CGST", "SGST", "IGST", "Cess" });


                        // Write all lines to file
                        File.WriteAllLines(Files.FullName, data.Select(x => string.Join(",", x)));
                        // Confirms the single B2B export for the DPOS branch.
                        MessageBox.Show("B2B REPORT FOR GSTR1 EXPORT SUCCESSFULLY");

                        #endregion B2B
                    }
                    // The single B2CL export for the DPOS branch.
                    if (type == "B2CL")
                    {
                        #region B2CL
                        //B2CL

                        header = "SUMMARY FOR B2CL FROM " + frmdt + " TO " + todt;
                        // The B2CL query with APOS_BillPrint.DPOS: header amount strictly above
                        // 250000 and empty customer TIN.
                        string query1 = "SELECT APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  where APOS_Billing.ITYPE<>'N' and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session and APOS_BillPrint.DPOS=@DPOS and APOS_BillPrint.Date between @FromDate and @ToDate and (CASE WHEN IsNumeric(APOS_BillPrint.Amount)=1 THEN CAST(APOS_BillPrint.Amount AS float) ELSE 0 END)>250000 and APOS_BillPrint.Bill_Status<>'Cancelled' and APOS_BillPrint.Bill_Status<>'Refund' and APOS_BillPrint.Bill_Status<>'Finished' and APOS_BillPrint.Sett_Type='Bill' and NOT(APOS_Customer.Cust_TINNO)<>''";
                        da = new SqlDataAdapter(query1, con);
                        // Binds the POS value as @DPOS.
                        da.SelectCommand.Parameters.AddWithValue("@DPOS", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with the B2CL lines.
                        da.Fill(dt);

                        ReportDocument report1 = new ReportDocument();
                        // Loads the B2CL report.
                        report1.Load(reportpath + "GSTB2CLCSV.rpt");
                        report1.SetDataSource(dt);
                        report1.SetParameterValue("FIRM", firm);
                        report1.SetParameterValue("HEADER", header);

                        // Creates the output folder if it is missing.
                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts1 = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt1 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform1 = new CharacterSeparatedValuesFormatOptions();
                        // Configures the report's own ExportOptions.
                        CrExpOpt1 = report1.ExportOptions;
                        {
                            CrExpOpt1.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt1.ExportFormatOptions = characterSepform1;
                            CrExpOpt1.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to B2CL.csv.
                            diskOpts1.DiskFileName = getpath + "B2CL.csv";
                            CrExpOpt1.ExportDestinationOptions = diskOpts1;
                        }
                        // Exports B2CL.
                        report1.Export(CrExpOpt1);

                        // Reads back the export and adds the twelve-name heading.
                        FileInfo Files1 = new FileInfo(getpath + "B2CL.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data1 = File.ReadAllLines(Files1.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        data1.Insert(0, new List<string> { "Invoice No", "Invoice Date", "Invoice Value", "Place of Supply", "Applicable % of Tax Rate", "Rate", "Taxable Value", "CGST", "SGST", "IGST", "Cess", "E- Commerce GSTIN" });

                        // Write all lines to file
                        File.WriteAllLines(Files1.FullName, data1.Select(x => string.Join(",", x)));
                        // Confirms the single B2CL export.
                        MessageBox.Show("B2CL REPORT FOR GSTR1 EXPORT SUCCESSFULLY");
                        #endregion B2CL
                    }
                    // The single B2CS export for the DPOS branch.
                    if (type == "B2CS")
                    {
                        #region B2CS
                        //B2CS

                        header = "SUMMARY FOR B2CS FROM " + frmdt + " TO " + todt;
                        // The B2CS query with APOS_BillPrint.DPOS: header amount below 250000 and
                        // empty customer TIN, returning tax columns only.
                        string query2 = "SELECT APOS_Billing.VAT_Percentage,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_Billing.CessPer,APOS_Billing.CessAmt FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  where APOS_Billing.ITYPE<>'N' and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session and APOS_BillPrint.DPOS=@DPOS and APOS_BillPrint.Date between @FromDate and @ToDate and (CASE WHEN IsNumeric(APOS_BillPrint.Amount)=1 THEN CAST(APOS_BillPrint.Amount AS float) ELSE 0 END)<250000 and APOS_BillPrint.Bill_Status<>'Cancelled' and APOS_BillPrint.Bill_Status<>'Refund' and APOS_BillPrint.Bill_Status<>'Finished' and APOS_BillPrint.Sett_Type='Bill' and NOT(APOS_Customer.Cust_TINNO)<>''";
                        da = new SqlDataAdapter(query2, con);
                        // Binds the POS value as @DPOS.
                        da.SelectCommand.Parameters.AddWithValue("@DPOS", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with the tax rows.
                        da.Fill(dt);

                        ReportDocument report2 = new ReportDocument();
                        // Loads the B2CS report.
                        report2.Load(reportpath + "GSTB2CSCSV.rpt");
                        report2.SetDataSource(dt);
                        report2.SetParameterValue("FIRM", firm);
                        report2.SetParameterValue("HEADER", header);
                        // Passes the firm's GSTIN.
                        report2.SetParameterValue("GSTIN", TIN);

                        // Creates the output folder if it is missing.
                        Directory.CreateDirectory(path);
                        getpath = path;
                        DiskFileDestinationOptions diskOpts2 = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt2 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform2 = new CharacterSeparatedValuesFormatOptions();
                        // Configures the report's own ExportOptions.
                        CrExpOpt2 = report2.ExportOptions;
                        {
                            CrExpOpt2.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt2.ExportFormatOptions = characterSepform2;
                            CrExpOpt2.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to B2CS.csv.
                            diskOpts2.DiskFileName = getpath + "B2CS.csv";
                            CrExpOpt2.ExportDestinationOptions = diskOpts2;
                        }
                        // Exports B2CS.
                        report2.Export(CrExpOpt2);

                        // Reads back the export and adds the ten-name heading.
                        FileInfo Files2 = new FileInfo(getpath + "B2CS.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data2 = File.ReadAllLines(Files2.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        data2.Insert(0, new List<string> { "Type", "Place of Supply", "Applicable % of Tax Rate", "Rate", "Taxable Value", "CGST", "SGST", "IGST", "Cess", "E- Commerce GSTIN" });

                        // Write all lines to file
                        File.WriteAllLines(Files2.FullName, data2.Select(x => string.Join(",", x)));
                        // Confirms the single B2CS export.
                        MessageBox.Show("B2CS REPORT FOR GSTR1 EXPORT SUCCESSFULLY");

                        #endregion B2CS
                    }
                    // The single HSN export for the DPOS branch.
                    if (type == "HSN")
                    {
                        #region HSN
                        //HSN

                        header = "SUMMARY FOR HSN FROM " + frmdt + " TO " + todt;
                        // HSN lines filtered on APOS_Billing.DPOS, with no bill-header join.
                        string query3 = "SELECT APOS_Billing.Item_Code,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.ITYPE<>'N' and APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Type='Billed' and APOS_Billing.DPOS=@DPOS and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";
                        da = new SqlDataAdapter(query3, con);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        // Binds the POS value as @DPOS.
                        da.SelectCommand.Parameters.AddWithValue("@DPOS", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with the HSN lines.
                        da.Fill(dt);

                        ReportDocument report3 = new ReportDocument();
                        // Loads GSTHSNCSV followed by hsnfrmt.
                        report3.Load(reportpath + "GSTHSNCSV" + hsnfrmt + ".rpt");
                        report3.SetDataSource(dt);
                        report3.SetParameterValue("FIRM", firm);
                        report3.SetParameterValue("HEADER", header);
                        // Passes the firm's GSTIN.
                        report3.SetParameterValue("GSTIN", TIN);

                        // Creates the output folder if it is missing.
                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts3 = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt3 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform3 = new CharacterSeparatedValuesFormatOptions();
                        // Configures the report's own ExportOptions.
                        CrExpOpt3 = report3.ExportOptions;
                        {
                            CrExpOpt3.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt3.ExportFormatOptions = characterSepform3;
                            CrExpOpt3.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to HSN.csv.
                            diskOpts3.DiskFileName = getpath + "HSN.csv";
                            CrExpOpt3.ExportDestinationOptions = diskOpts3;
                        }
                        // Exports HSN.
                        report3.Export(CrExpOpt3);

                        // Reads back the export for the heading insert.
                        FileInfo Files3 = new FileInfo(getpath + "HSN.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data3 = File.ReadAllLines(Files3.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        if (hsnfrmt == "1")
                        {
                            // Format "1": eleven names including Description and UQC.
                            data3.Insert(0, new List<string> { "HSN Code", "Description", "UQC", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }
                        else
                        {
                            // Other formats: nine names.
                            data3.Insert(0, new List<string> { "HSN Code", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }

                        // Write all lines to file
                        File.WriteAllLines(Files3.FullName, data3.Select(x => string.Join(",", x)));
                        // Confirms the single HSN export.
                        MessageBox.Show("HSN REPORT FOR GSTR1 EXPORT SUCCESSFULLY");

                        #endregion HSN
                    }
                    // The single HSN-B2B export for the DPOS branch.
                    if (type == "HSN-B2B")
                    {
                        #region HSN-B2B
                        //HSN-B2B

                        header = "SUMMARY FOR HSN-B2B FROM " + frmdt + " TO " + todt;
                        // HSN-B2B with APOS_Billing.DPOS, keeping only lines whose header type is
                        // 'B2B'.
                        string query4 = "SELECT APOS_Billing.Item_Code,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.BInvoiceType FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.ITYPE<>'N' and APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Type='Billed' and APOS_BillPrint.BInvoiceType='B2B' and APOS_Billing.DPOS=@DPOS and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";
                        da = new SqlDataAdapter(query4, con);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        // Binds the POS value as @DPOS.
                        da.SelectCommand.Parameters.AddWithValue("@DPOS", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with B2B-typed lines.
                        da.Fill(dt);

                        ReportDocument report4 = new ReportDocument();
                        // Loads GSTHSNB2BCSV followed by hsnfrmt.
                        report4.Load(reportpath + "GSTHSNB2BCSV" + hsnfrmt + ".rpt");
                        report4.SetDataSource(dt);
                        report4.SetParameterValue("FIRM", firm);
                        report4.SetParameterValue("HEADER", header);
                        // Passes the firm's GSTIN.
                        report4.SetParameterValue("GSTIN", TIN);

                        // Creates the output folder if it is missing.
                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts4 = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt4 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform4 = new CharacterSeparatedValuesFormatOptions();
                        // Configures the report's own ExportOptions.
                        CrExpOpt4 = report4.ExportOptions;
                        {
                            CrExpOpt4.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt4.ExportFormatOptions = characterSepform4;
                            CrExpOpt4.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to HSNB2B.csv.
                            diskOpts4.DiskFileName = getpath + "HSNB2B.csv";
                            CrExpOpt4.ExportDestinationOptions = diskOpts4;
                        }
                        // Exports HSN-B2B.
                        report4.Export(CrExpOpt4);

                        // Reads back the export for the heading insert.
                        FileInfo Files4 = new FileInfo(getpath + "HSNB2B.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data4 = File.ReadAllLines(Files4.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        if (hsnfrmt == "1")
                        {
                            // Format "1": twelve names starting with Type.
                            data4.Insert(0, new List<string> { "Type", "HSN Code", "Description", "UQC", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }
                        else
                        {
                            // Other formats: ten names starting with Type.
                            data4.Insert(0, new List<string> { "Type", "HSN Code", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }

                        // Write all lines to file
                        File.WriteAllLines(Files4.FullName, data4.Select(x => string.Join(",", x)));

                        #endregion HSN-B2B
                    }
                    // The single HSN-B2C export for the DPOS branch.
                    if (type == "HSN-B2C")
                    {
                        #region HSN-B2C
                        //HSN-B2C

                        header = "SUMMARY FOR HSN-B2C FROM " + frmdt + " TO " + todt;
                        // HSN-B2C with APOS_Billing.DPOS, keeping only lines whose header type is
                        // 'B2CL' or 'B2CS'.
                        string query5 = "SELECT APOS_Billing.Item_Code,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.BInvoiceType FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.ITYPE<>'N' and APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Type='Billed' and (APOS_BillPrint.BInvoiceType='B2CL' or APOS_BillPrint.BInvoiceType='B2CS') and APOS_Billing.DPOS=@DPOS and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";
                        da = new SqlDataAdapter(query5, con);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        // Binds the POS value as @DPOS.
                        da.SelectCommand.Parameters.AddWithValue("@DPOS", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with B2C-typed lines.
                        da.Fill(dt);

                        ReportDocument report5 = new ReportDocument();
                        // Loads GSTHSNB2CCSV followed by hsnfrmt.
                        report5.Load(reportpath + "GSTHSNB2CCSV" + hsnfrmt + ".rpt");
                        report5.SetDataSource(dt);
                        report5.SetParameterValue("FIRM", firm);
                        report5.SetParameterValue("HEADER", header);
                        // Passes the firm's GSTIN.
                        report5.SetParameterValue("GSTIN", TIN);

                        // Creates the output folder if it is missing.
                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts5 = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt5 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform5 = new CharacterSeparatedValuesFormatOptions();
                        // Configures the report's own ExportOptions.
                        CrExpOpt5 = report5.ExportOptions;
                        {
                            CrExpOpt5.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt5.ExportFormatOptions = characterSepform5;
                            CrExpOpt5.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to HSNB2C.csv.
                            diskOpts5.DiskFileName = getpath + "HSNB2C.csv";
                            CrExpOpt5.ExportDestinationOptions = diskOpts5;
                        }
                        // Exports HSN-B2C.
                        report5.Export(CrExpOpt5);

                        // Reads back the export for the heading insert.
                        FileInfo Files5 = new FileInfo(getpath + "HSNB2C.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data5 = File.ReadAllLines(Files5.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        if (hsnfrmt == "1")
                        {
                            // Format "1": twelve names starting with Type.
                            data5.Insert(0, new List<string> { "Type", "HSN Code", "Description", "UQC", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }
                        else
                        {
                            // Other formats: ten names starting with Type.
                            data5.Insert(0, new List<string> { "Type", "HSN Code", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }
                        // Overwrites HSNB2C.csv with heading plus rows.
                        File.WriteAllLines(Files5.FullName, data5.Select(x => string.Join(",", x)));

                        #endregion HSN-B2C
                    }

                    // The single combined HSN export for the DPOS branch; the type text must match
                    // "HSN-(B2B & B2C)" exactly.
                    if (type == "HSN-(B2B & B2C)")
                    {
                        #region HSN-(B2B & B2C)
                        //HSN-(B2B & B2C)

                        header = "SUMMARY FOR HSN-(B2B & B2C) FROM " + frmdt + " TO " + todt;
                        // Combined HSN with APOS_Billing.DPOS: every invoice type, but only lines
                        // that have a bill header.
                        string query6 = "SELECT APOS_Billing.Item_Code,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.BInvoiceType FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.ITYPE<>'N' and APOS_Billing.Date between @FromDate and @ToDate and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Type='Billed' and APOS_Billing.DPOS=@DPOS and APOS_Billing.Firm=@Firm and APOS_Billing.Session=@Session";
                        da = new SqlDataAdapter(query6, con);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        // Binds the POS value as @DPOS.
                        da.SelectCommand.Parameters.AddWithValue("@DPOS", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with lines of every invoice type.
                        da.Fill(dt);

                        ReportDocument report6 = new ReportDocument();
                        // Loads GSTHSNALLCSV followed by hsnfrmt.
                        report6.Load(reportpath + "GSTHSNALLCSV" + hsnfrmt + ".rpt");
                        report6.SetDataSource(dt);
                        report6.SetParameterValue("FIRM", firm);
                        report6.SetParameterValue("HEADER", header);
                        // Passes the firm's GSTIN.
                        report6.SetParameterValue("GSTIN", TIN);

                        // Creates the output folder if it is missing.
                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts6 = ExportOptions.CreateDiskFileDestinationOptions();
                        ExportOptions CrExpOpt6 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform6 = new CharacterSeparatedValuesFormatOptions();
                        // Configures the report's own ExportOptions.
                        CrExpOpt6 = report6.ExportOptions;
                        {
                            CrExpOpt6.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt6.ExportFormatOptions = characterSepform6;
                            CrExpOpt6.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to HSNALLTYPE.csv.
                            diskOpts6.DiskFileName = getpath + "HSNALLTYPE.csv";
                            CrExpOpt6.ExportDestinationOptions = diskOpts6;
                        }
                        // Exports the combined HSN report.
                        report6.Export(CrExpOpt6);

                        // Reads back the export for the heading insert.
                        FileInfo Files6 = new FileInfo(getpath + "HSNALLTYPE.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data6 = File.ReadAllLines(Files6.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();

                        // Insert the new row and the heading
                        if (hsnfrmt == "1")
                        {
                            // Format "1": twelve names starting with Type.
                            data6.Insert(0, new List<string> { "Type", "HSN Code", "Description", "UQC", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }
                        else
                        {
                            // Other formats: ten names starting with Type.
                            data6.Insert(0, new List<string> { "Type", "HSN Code", "Total Qty", "Total Value", "Rate", "Taxable Value", "IGST", "CGST", "SGST/UT", "Cess" });
                        }
                        // Write all lines to file
                        File.WriteAllLines(Files6.FullName, data6.Select(x => string.Join(",", x)));
                        #endregion HSN-(B2B & B2C)
                    }
                    // The single CDNR export for the DPOS branch.
                    if (type == "CDNR")
                    {
                        #region CDNR
                        //CDNR

                        header = "SUMMARY FOR CDNR FROM " + frmdt + " TO " + todt;
                        // The credit-note query with APOS_CreditPrint.DPOS; the filter-only joins
                        // still match on the credit line's POS_Code.
                        string query7 = "SELECT  APOS_PurchaseMaster.UOM, APOS_PurchaseMaster.HSN, APOS_CreditPrint.Bill_No, APOS_CreditPrint.Amount, APOS_CreditPrint.SubTotal, APOS_CreditPrint.OInvoice, APOS_Credit.Item_Code, APOS_Credit.Item_Description, APOS_Credit.Quantity, APOS_Credit.SubTotal AS Expr1, APOS_Credit.Discount_Percentage, APOS_Credit.Rate, APOS_Credit.VAT_Percentage, APOS_Credit.Discount, APOS_Credit.Item_Rate, APOS_Credit.VAT, APOS_Credit.Taxable_Amt, APOS_Credit.NonTax_Amt, APOS_Credit.NetAmount, APOS_Credit.Tax_Code, APOS_Credit.VT, APOS_Credit.CessAmt,APOS_Credit.VT_Value, APOS_Credit.ST, APOS_Credit.ST_Value, APOS_Credit.MRP, APOS_CreditPrint.Bill_Status, APOS_CreditPrint.Date, APOS_CreditPrint.OInvDate,APOS_CreditPrint.OInvAmt,APOS_CreditPrint.RID,APOS_CreditPrint.Sett_Mode, APOS_CreditPrint.Round_Value, APOS_CreditPrint.Cust_Code, APOS_Customer.Title, APOS_Customer.Cust_Name, APOS_Customer.Cust_Address, APOS_Customer.Cust_City, APOS_Customer.Cust_Locality, APOS_Customer.Cust_State, APOS_Customer.Cust_StateCode, APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_Customer.Cust_StateType,APOS_Customer.Cust_Country, APOS_Customer.Cust_MobileNo, APOS_Customer.Cust_EmailId, APOS_Customer.Cust_Identifier, APOS_Customer.Cust_TINNO FROM APOS_Credit INNER JOIN APOS_PurchaseMaster ON APOS_Credit.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Credit.Location=APOS_PurchaseMaster.Location and APOS_Credit.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_CreditPrint ON APOS_Credit.Bill_No = APOS_CreditPrint.Bill_No and APOS_Credit.POS_Code=APOS_CreditPrint.POS_Code and APOS_Credit.Session=APOS_CreditPrint.Session and APOS_Credit.Firm=APOS_CreditPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Credit.POS_Code=APOS_SaleInfo.POS_Code and APOS_Credit.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Credit.Item_Code=APOS_Item_Master.Item_Code and APOS_Credit.POS_Code=APOS_Item_Master.POS_Code Inner Join APOS_Customer on APOS_Credit.Cust_Code=APOS_Customer.Cust_Code where APOS_Credit.ITYPE<>'N' and APOS_CreditPrint.Firm=@Firm and APOS_CreditPrint.Session=@Session and APOS_CreditPrint.DPOS=@DPOS and APOS_CreditPrint.Date between @FromDate and @ToDate and APOS_CreditPrint.Bill_Status<>'Cancelled' and APOS_CreditPrint.Bill_Status<>'Refund' and APOS_CreditPrint.Bill_Status<>'Finished'";
                        da = new SqlDataAdapter(query7, con);
                        // Binds the POS value as @DPOS.
                        da.SelectCommand.Parameters.AddWithValue("@DPOS", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@FromDate", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@ToDate", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        // Fills dt with the matching credit lines.
                        da.Fill(dt);

                        ReportDocument report7 = new ReportDocument();
                        // Loads the fixed-name CDNR report.
                        report7.Load(reportpath + "GSTR1CDNRCSV.rpt");
                        report7.SetDataSource(dt);
                        report7.SetParameterValue("FIRM", firm);
                        report7.SetParameterValue("HEADER", header);
                        // Creates the output folder if it is missing.
                        Directory.CreateDirectory(path);
                        getpath = path;

                        DiskFileDestinationOptions diskOpts7 = ExportOptions.CreateDiskFileDestinationOptions();

                        ExportOptions CrExpOpt7 = new ExportOptions();
                        CharacterSeparatedValuesFormatOptions characterSepform7 = new CharacterSeparatedValuesFormatOptions();
                        // Configures the report's own ExportOptions.
                        CrExpOpt7 = report7.ExportOptions;
                        {
                            CrExpOpt7.ExportFormatType = ExportFormatType.CharacterSeparatedValues;
                            CrExpOpt7.ExportFormatOptions = characterSepform7;
                            CrExpOpt7.ExportDestinationType = ExportDestinationType.DiskFile;
                            // Writes to CDNR.csv.
                            diskOpts7.DiskFileName = getpath + "CDNR.csv";
                            CrExpOpt7.ExportDestinationOptions = diskOpts7;
                        }
                        // Exports CDNR.
                        report7.Export(CrExpOpt7);

                        // Reads back the export and adds the sixteen-name credit-note heading.
                        FileInfo Files7 = new FileInfo(getpath + "CDNR.csv");
                        // Read all lines, split at comma, and output them to a list of lists
                        var data7 = File.ReadAllLines(Files7.FullName)
                            .Select(x => x.Split(',').ToList())
                            .ToList();
                        // Insert the new row and the heading
                        data7.Insert(0, new List<string> { "GSTIN/UIN of Recipient", "Invoice/Advance Receipt No", "Invoice/Advance Receipt Date", "Note/Refund Voucher No", "Note/Refund Voucher Date", "Document Type", "Reason for Issuing Document", "Place of Supply", "Note/Refund Vocuher Value", "Rate", "Taxable Value", "CGST", "SGST", "IGST", "Cess", "Pre GST" });

                        // Write all lines to file
                        File.WriteAllLines(Files7.FullName, data7.Select(x => string.Join(",", x)));
                        // Confirms the single CDNR export for the DPOS branch.
                        MessageBox.Show("CDNR REPORT FOR GSTR1 EXPORT SUCCESSFULLY");
                        #endregion CDNR
                    }
                }
            }
            catch (SqlException x)
            {
                // Shows the database error text. No later section runs, and files completed before
                // the error stay on disk.
                MessageBox.Show(x.Message.ToString());
            }
            catch (Exception k)
            {
                // Shows the message for any other failure, such as a date text that does not
                // parse, a missing or unreadable .rpt file, a Crystal export error, or a file
                // access error during the CSV read-back or rewrite.
                MessageBox.Show(k.Message.ToString());
            }
            finally
            {
                // Closes con whether the method succeeded or failed; Close on a connection that is
                // already closed does nothing. mcon, used for the firm lookup, is left unchanged.
                con.Close();
            }
        }
    }
}

/*
 * Prints item labels for the current firm from the AUTO_SUBITEM rows flagged VPrint='1', choosing
 * the path from the size code in cmbPSIZE. Two codes print one Crystal Reports document per item
 * to the default printer. The other codes stage items in APOS_TEMPSI, one row per printed label
 * with one to four item slots. For each staged row they read the template at prnpath, replace its
 * placeholder tokens, write the result to PCSNPTEMPBAT.txt under reportpath and pass those bytes
 * with printer to SendBytesToPrinter. Branches share form fields such as con, da, dt, cmd, query
 * and i, and an exception ends the batch in a message box.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Printing;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace POS
{
    public partial class BarCodePrinting : Form
    {
        /// <summary>
        /// Runs the whole print batch synchronously on the click. The size codes are tested by
        /// separate if statements rather than else-if, but each compares against a different
        /// literal, so one click runs at most one branch. Only the FSBARCODE test trims the combo
        /// text. A stray space around any other code therefore matches nothing, and the click
        /// returns without printing and without a message.
        /// </summary>
        private void btnPRINT_Click(object sender, EventArgs e)
        {
            // One try covers every branch. A failure on any label, such as a missing template or
            // an unparsable date, stops the remaining labels at that point. Labels already sent to
            // the printer stay sent, and the closing GETQUERY and DTEMPSI calls of that branch are
            // skipped.
            try
            {
                // TBT and VBP are the two Crystal Reports paths. They do not touch APOS_TEMPSI.
                // Instead they re-query AUTO_SUBITEM for each item and print that item on its own.
                if (cmbPSIZE.Text == "TBT")
                {
                    // ptype is set to "2" for both Crystal Reports sizes and to "1" for every
                    // template-based size further down. This method only writes it and never reads
                    // it.
                    ptype = "2";
                    // The first query collects only IDs, so each item can then be fetched and
                    // printed as its own report. The BTYPE, VPRINT and Firm conditions are
                    // repeated in the per-item query. An item whose flags change between the two
                    // reads therefore comes back as an empty table and prints a report with no
                    // data row.
                    query = "select ID from AUTO_SUBITEM where BTYPE='SEL' and VPRINT='1' and  Firm=@Firm";
                    // da, dt and query are form fields shared by every branch. Each assignment
                    // here discards whatever an earlier step or an earlier click left in them.
                    da = new SqlDataAdapter(query, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                    dt = new DataTable();
                    // When the connection is closed, SqlDataAdapter.Fill opens it for the query
                    // and closes it again afterwards. That is why no adapter call in this method
                    // is wrapped in an explicit Open and Close.
                    da.Fill(dt);
                    // Each ID gets its own report object and its own PrintToPrinter call. Five
                    // flagged items give five separate print jobs, printed in the order the ID
                    // query returned them, which has no ORDER BY.
                    foreach (DataRow dr in dt.AsEnumerable())
                    {
                        // SetDataSource binds the report to the returned table by column name. The
                        // aliases Column1 to Column7 are therefore the field names the report
                        // sees, and renaming one here unbinds that field in the printed output.
                        string query1 = "select Code as Column1,Description as Column2,BarCode as Column3,BarCode_Print as Column4,MRP as Column5,SaleRate as Column6,BBD as Column7 from AUTO_SUBITEM where ID=@ID and BTYPE='SEL' and VPRINT='1' and  Firm=@Firm";
                        da = new SqlDataAdapter(query1, con);
                        // The ID is converted through ToString and Convert.ToInt32. A DBNull ID
                        // becomes an empty string and throws FormatException, which ends the batch
                        // in the general catch.
                        da.SelectCommand.Parameters.AddWithValue("@ID", Convert.ToInt32(dr["ID"].ToString()));
                        da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                        DataSet ds = new DataSet();
                        // ds.Tables[0] is the single result table of the per-item query. Even with
                        // no matching row the table exists, so SetDataSource still succeeds and a
                        // report without data is printed.
                        da.Fill(ds);
                        ReportDocument cryRpt = new ReportDocument();
                        // reportpath is joined by plain concatenation. It must already end with a
                        // path separator for THERMALBARCODESEL.rpt to be found inside that folder;
                        // otherwise Load looks for a differently named file.
                        cryRpt.Load(reportpath + "THERMALBARCODESEL.rpt");
                        cryRpt.SetDataSource(ds.Tables[0]);
                        // The same firm value filters the SQL and fills the CMPNAME report
                        // parameter. The company name printed on a label therefore matches the
                        // firm whose items were selected.
                        cryRpt.SetParameterValue("CMPNAME", firm);
                        // A newly created PrintDocument has PrinterSettings for the system default
                        // printer. It is created only to read that printer's name and is never
                        // printed itself.
                        System.Drawing.Printing.PrintDocument docToPrint = new System.Drawing.Printing.PrintDocument();
                        // Setting PrinterName on the Crystal report sends it to the default
                        // Windows printer, not to the printer field used by the template branches
                        // below.
                        cryRpt.PrintOptions.PrinterName = docToPrint.PrinterSettings.PrinterName;
                        // The arguments ask for one copy, collated, with start and end page 0,
                        // which Crystal Reports treats as printing every page of the report.
                        cryRpt.PrintToPrinter(1, true, 0, 0);
                        // Disposing the report inside the loop releases the loaded .rpt before the
                        // next item loads the same file again into a new ReportDocument.
                        cryRpt.Dispose();
                    }
                    // GETQUERY runs once after the whole ID loop. An exception from any item jumps
                    // to the catch blocks and skips it.
                    GETQUERY();
                }
                #region VOBLER
                // This branch is identical to TBT except that it loads VOBLER.rpt. A change to the
                // item query, the parameter or the print options has to be made in both branches
                // to keep them in step.
                if (cmbPSIZE.Text == "VBP")
                {
                    // As with TBT, ptype is "2" for this report path.
                    ptype = "2";
                    // This is the same two-step read: first the flagged SEL item IDs for the firm,
                    // then one detail query per ID.
                    query = "select ID from AUTO_SUBITEM where BTYPE='SEL' and VPRINT='1' and  Firm=@Firm";
                    da = new SqlDataAdapter(query, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    // One report and one print job per item ID, exactly as in the TBT loop.
                    foreach (DataRow dr in dt.AsEnumerable())
                    {
                        // The aliases must stay Column1 to Column7 because VOBLER.rpt is bound to
                        // this table by SetDataSource in the same way as the TBT report.
                        string query1 = "select Code as Column1,Description as Column2,BarCode as Column3,BarCode_Print as Column4,MRP as Column5,SaleRate as Column6,BBD as Column7 from AUTO_SUBITEM where ID=@ID and BTYPE='SEL' and VPRINT='1' and  Firm=@Firm";
                        da = new SqlDataAdapter(query1, con);
                        // A DBNull ID throws FormatException here as in the TBT loop and stops the
                        // remaining items.
                        da.SelectCommand.Parameters.AddWithValue("@ID", Convert.ToInt32(dr["ID"].ToString()));
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        DataSet ds = new DataSet();
                        da.Fill(ds);
                        ReportDocument cryRpt = new ReportDocument();
                        // This file name is the only difference from the TBT branch; reportpath
                        // again needs a trailing separator.
                        cryRpt.Load(reportpath + "VOBLER.rpt");
                        cryRpt.SetDataSource(ds.Tables[0]);
                        cryRpt.SetParameterValue("CMPNAME", firm);
                        System.Drawing.Printing.PrintDocument docToPrint = new System.Drawing.Printing.PrintDocument();
                        // The default printer's name is read from a fresh PrintDocument, as in the
                        // TBT branch.
                        cryRpt.PrintOptions.PrinterName = docToPrint.PrinterSettings.PrinterName;
                        // One collated copy, with pages 0 to 0 meaning all pages.
                        cryRpt.PrintToPrinter(1, true, 0, 0);
                        cryRpt.Dispose();
                    }
                    // As in TBT, GETQUERY follows the loop and is skipped if any item throws.
                    GETQUERY();
                }
                #endregion
                #region T33X35A
                 // Two-across labels. Even-ID items fill slot 1 of each APOS_TEMPSI row and odd-ID
                 // items fill slot 2, so one printed label carries two items. Unlike TBT and VBP,
                 // the selection here ignores BTYPE and takes every VPrint item of the firm.
                 if (cmbPSIZE.Text == "T33X35A")
                 {
                     // Every template branch, this one included, sets ptype to "1".
                     ptype = "1";
                     // DTEMPSI runs before any staging insert. The row numbers written below
                     // restart at 1, and the odd pass finds partners by IROW alone. Correct
                     // pairing therefore depends on APOS_TEMPSI holding no other rows with those
                     // IROW values when the inserts begin.
                     DTEMPSI();
                     // ID%2=0 selects the even IDs. The query has no ORDER BY, so which even item
                     // lands on which row follows the order the server returns, not ascending ID
                     // order.
                     query = "SELECT AUTO_SUBITEM.Code,AUTO_SUBITEM.Description,AUTO_SUBITEM.BarCode,AUTO_SUBITEM.BarCode_Print,AUTO_SUBITEM.SaleRate,AUTO_SUBITEM.MRP,AUTO_SUBITEM.BBD,AUTO_SUBITEM.PKDDATE,AUTO_SUBITEM.BBDNYMD,AUTO_SUBITEM.BBDYMD,AUTO_SUBITEM.BATCHNO,AUTO_SUBITEM.WQTY,AUTO_SUBITEM.PRNTPKD FROM AUTO_SUBITEM where AUTO_SUBITEM.Firm=@Firm  and AUTO_SUBITEM.VPrint='1' and AUTO_SUBITEM.ID%2=0";
                     da = new SqlDataAdapter(query, con);
                     da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                     dt = new DataTable();
                     da.Fill(dt);
                     // i numbers the staging rows from 1. It is reset to 0 before each of the two
                     // passes so that the n-th even item and the n-th odd item both target IROW n.
                     i = 0;
                     foreach (DataRow dr in dt.AsEnumerable())
                     {
                         i++;
                         // The even-pass insert writes only the slot-1 columns plus IROW and
                         // IFIRMCOL1. The slot-2 columns stay null until the odd pass updates the
                         // row, and stay null for good if no odd partner arrives.
                         string queryt = "insert into APOS_TEMPSI(IROW,ICODECOL1,IDESCCOL1,IPBCODECOL1,IBCODECOL1,IRATECOL1,IMRPCOL1,IBBD1,IPKDDATE1,IBBDNYMD1,IBBDYMD1,IBATCHNO1,IWQTY1,IPRNTPKD1,IFIRMCOL1)values(@IROW,@ICODECOL1,@IDESCCOL1,@IPBCODECOL1,@IBCODECOL1,@IRATECOL1,@IMRPCOL1,@IBBD1,@IPKDDATE1,@IBBDNYMD1,@IBBDYMD1,@IBATCHNO1,@IWQTY1,@IPRNTPKD1,@IFIRMCOL1)";
                         cmd = new SqlCommand(queryt, con);
                         // IROW is sent as text in both the insert and the later lookup, so the
                         // two statements compare it in the same way.
                         cmd.Parameters.AddWithValue("@IROW", i.ToString());
                         cmd.Parameters.AddWithValue("@ICODECOL1", dr["Code"].ToString());
                         cmd.Parameters.AddWithValue("@IDESCCOL1", dr["Description"].ToString());
                         cmd.Parameters.AddWithValue("@IPBCODECOL1", dr["BarCode_Print"].ToString());
                         cmd.Parameters.AddWithValue("@IBCODECOL1", dr["BarCode"].ToString());
                         cmd.Parameters.AddWithValue("@IRATECOL1", dr["SaleRate"].ToString());
                         cmd.Parameters.AddWithValue("@IMRPCOL1", dr["MRP"].ToString());
                         cmd.Parameters.AddWithValue("@IBBD1", dr["BBD"].ToString());
                         // PKDDATE is turned into text and back with Convert.ToDateTime using the
                         // current culture. A DBNull packed date becomes an empty string, throws
                         // FormatException and stops the batch before this row is written.
                         cmd.Parameters.AddWithValue("@IPKDDATE1", Convert.ToDateTime(dr["PKDDATE"].ToString()));
                         cmd.Parameters.AddWithValue("@IBBDNYMD1", dr["BBDNYMD"].ToString());
                         cmd.Parameters.AddWithValue("@IBBDYMD1", dr["BBDYMD"].ToString());
                         cmd.Parameters.AddWithValue("@IBATCHNO1", dr["BATCHNO"].ToString());
                         cmd.Parameters.AddWithValue("@IWQTY1", dr["WQTY"].ToString());
                         // Convert.ToBoolean on a string accepts only "True" or "False", ignoring
                         // case and surrounding spaces. A DBNull PRNTPKD, which becomes an empty
                         // string, throws FormatException here.
                         cmd.Parameters.AddWithValue("@IPRNTPKD1", Convert.ToBoolean(dr["PRNTPKD"].ToString()));
                         cmd.Parameters.AddWithValue("@IFIRMCOL1", firm);
                         // The connection is opened and closed around every single statement. The
                         // adapters share con and rely on finding it closed, so it must not be
                         // left open between steps.
                         con.Open();
                         cmd.ExecuteNonQuery();
                         con.Close();
                     }
                     // This second pass takes the odd IDs. Worked example: with even items E1, E2,
                     // E3 and odd items O1 to O5, rows 1 to 3 become E1/O1, E2/O2 and E3/O3. Rows
                     // 4 and 5 are new rows holding O4 and O5 in slot 1 with slot 2 empty.
                     query = "SELECT AUTO_SUBITEM.Code,AUTO_SUBITEM.Description,AUTO_SUBITEM.BarCode,AUTO_SUBITEM.BarCode_Print,AUTO_SUBITEM.SaleRate,AUTO_SUBITEM.MRP,AUTO_SUBITEM.BBD,AUTO_SUBITEM.PKDDATE,AUTO_SUBITEM.BBDNYMD,AUTO_SUBITEM.BBDYMD,AUTO_SUBITEM.BATCHNO,AUTO_SUBITEM.WQTY,AUTO_SUBITEM.PRNTPKD FROM AUTO_SUBITEM where AUTO_SUBITEM.Firm=@Firm  and AUTO_SUBITEM.VPrint='1' and AUTO_SUBITEM.ID%2=1";
                     da = new SqlDataAdapter(query, con);
                     da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                     dt = new DataTable();
                     da.Fill(dt);
                     // Resetting i lines the n-th odd item up with IROW n from the even pass.
                     i = 0;
                     foreach (DataRow dr in dt.AsEnumerable())
                     {
                         i++;
                         // The connection is opened by hand here because ExecuteReader, unlike
                         // Fill, needs an already open connection.
                         con.Open();
                         // The lookup matches IROW alone, without the firm. Any existing row with
                         // this number counts as the partner row, whatever its IFIRMCOL1 holds.
                         query = "select IROW from APOS_TEMPSI where IROW=@IROW";
                         cmd = new SqlCommand(query, con);
                         cmd.Parameters.AddWithValue("@IROW", i.ToString());
                         reader = cmd.ExecuteReader();
                         // HasRows is copied into a local before the connection closes, because
                         // closing the connection closes the reader and its HasRows can no longer
                         // be asked. The reader field itself is left holding the closed reader.
                         bool rowExists = reader != null && reader.HasRows;
                         con.Close();
                         // If a row already exists, the odd item joins it as slot 2. If not, there
                         // are more odd items than even ones, and the odd item starts a new row in
                         // slot 1.
                         if (rowExists)
                         {
                             // In this branch IFIRMCOL2 is written only by this update. Rows whose
                             // slot 2 stays empty have no IFIRMCOL2, but the read-back filters on
                             // IFIRMCOL1 and still includes them.
                             query = "update APOS_TEMPSI set ICODECOL2=@ICODECOL2,IDESCCOL2=@IDESCCOL2,IPBCODECOL2=@IPBCODECOL2,IBCODECOL2=@IBCODECOL2,IRATECOL2=@IRATECOL2,IMRPCOL2=@IMRPCOL2,IBBD2=@IBBD2,IPKDDATE2=@IPKDDATE2,IBBDNYMD2=@IBBDNYMD2,IBBDYMD2=@IBBDYMD2,IBATCHNO2=@IBATCHNO2,IWQTY2=@IWQTY2,IPRNTPKD2=@IPRNTPKD2,IFIRMCOL2=@IFIRMCOL2 where IROW=@IROW";
                             cmd = new SqlCommand(query, con);
                             cmd.Parameters.AddWithValue("@IROW", i.ToString());
                             cmd.Parameters.AddWithValue("@ICODECOL2", dr["Code"].ToString());
                             cmd.Parameters.AddWithValue("@IDESCCOL2", dr["Description"].ToString());
                             cmd.Parameters.AddWithValue("@IPBCODECOL2", dr["BarCode_Print"].ToString());
                             cmd.Parameters.AddWithValue("@IBCODECOL2", dr["BarCode"].ToString());
                             cmd.Parameters.AddWithValue("@IRATECOL2", dr["SaleRate"].ToString());
                             cmd.Parameters.AddWithValue("@IMRPCOL2", dr["MRP"].ToString());
                             cmd.Parameters.AddWithValue("@IBBD2", dr["BBD"].ToString());
                             // The partner's packed date goes through the same culture-dependent
                             // conversion. A DBNull date throws here, before the update runs.
                             cmd.Parameters.AddWithValue("@IPKDDATE2", Convert.ToDateTime(dr["PKDDATE"].ToString()));
                             cmd.Parameters.AddWithValue("@IBBDNYMD2", dr["BBDNYMD"].ToString());
                             cmd.Parameters.AddWithValue("@IBBDYMD2", dr["BBDYMD"].ToString());
                             cmd.Parameters.AddWithValue("@IBATCHNO2", dr["BATCHNO"].ToString());
                             cmd.Parameters.AddWithValue("@IWQTY2", dr["WQTY"].ToString());
                             // As in the even pass, a DBNull PRNTPKD for the partner throws
                             // FormatException from Convert.ToBoolean.
                             cmd.Parameters.AddWithValue("@IPRNTPKD2", Convert.ToBoolean(dr["PRNTPKD"].ToString()));
                             cmd.Parameters.AddWithValue("@IFIRMCOL2", firm);
                             con.Open();
                             cmd.ExecuteNonQuery();
                             con.Close();
                         }
                         else
                         {
                             // This is the same column list as the even-pass insert. An overflow
                             // odd item therefore prints exactly like an unpaired even item, in
                             // slot 1 with an empty slot 2.
                             query = "insert into APOS_TEMPSI(IROW,ICODECOL1,IDESCCOL1,IPBCODECOL1,IBCODECOL1,IRATECOL1,IMRPCOL1,IBBD1,IPKDDATE1,IBBDNYMD1,IBBDYMD1,IBATCHNO1,IWQTY1,IPRNTPKD1,IFIRMCOL1)values(@IROW,@ICODECOL1,@IDESCCOL1,@IPBCODECOL1,@IBCODECOL1,@IRATECOL1,@IMRPCOL1,@IBBD1,@IPKDDATE1,@IBBDNYMD1,@IBBDYMD1,@IBATCHNO1,@IWQTY1,@IPRNTPKD1,@IFIRMCOL1)";
                             cmd = new SqlCommand(query, con);
                             cmd.Parameters.AddWithValue("@IROW", i.ToString());
                             cmd.Parameters.AddWithValue("@ICODECOL1", dr["Code"].ToString());
                             cmd.Parameters.AddWithValue("@IDESCCOL1", dr["Description"].ToString());
                             cmd.Parameters.AddWithValue("@IPBCODECOL1", dr["BarCode_Print"].ToString());
                             cmd.Parameters.AddWithValue("@IBCODECOL1", dr["BarCode"].ToString());
                             cmd.Parameters.AddWithValue("@IRATECOL1", dr["SaleRate"].ToString());
                             cmd.Parameters.AddWithValue("@IMRPCOL1", dr["MRP"].ToString());
                             cmd.Parameters.AddWithValue("@IBBD1", dr["BBD"].ToString());
                             cmd.Parameters.AddWithValue("@IPKDDATE1", Convert.ToDateTime(dr["PKDDATE"].ToString()));
                             cmd.Parameters.AddWithValue("@IBBDNYMD1", dr["BBDNYMD"].ToString());
                             cmd.Parameters.AddWithValue("@IBBDYMD1", dr["BBDYMD"].ToString());
                             cmd.Parameters.AddWithValue("@IBATCHNO1", dr["BATCHNO"].ToString());
                             cmd.Parameters.AddWithValue("@IWQTY1", dr["WQTY"].ToString());
                             cmd.Parameters.AddWithValue("@IPRNTPKD1", Convert.ToBoolean(dr["PRNTPKD"].ToString()));
                             cmd.Parameters.AddWithValue("@IFIRMCOL1", firm);
                             con.Open();
                             cmd.ExecuteNonQuery();
                             con.Close();
                         }
                     }
                     // The read-back renames the slot columns to Column1 to Column24. Column2 and
                     // Column6 are the two BarCode values, Column3 and Column7 the descriptions,
                     // and Column23 and Column24 the PKD flags. There is no ORDER BY, so labels
                     // need not print in IROW order.
                     query = "select APOS_TEMPSI.IPBCODECOL1 as Column1,APOS_TEMPSI.IBCODECOL1 as Column2,APOS_TEMPSI.IDESCCOL1 as Column3,APOS_TEMPSI.IMRPCOL1 as Column4,APOS_TEMPSI.IPBCODECOL2 as Column5,APOS_TEMPSI.IBCODECOL2 as Column6,APOS_TEMPSI.IDESCCOL2 as Column7,APOS_TEMPSI.IMRPCOL2 as Column8,APOS_TEMPSI.IRATECOL1 as Column9,APOS_TEMPSI.IRATECOL2 as Column10,APOS_TEMPSI.IBBD1 as Column11,APOS_TEMPSI.IBBD2 as Column12,APOS_TEMPSI.IPKDDATE1 as Column13,APOS_TEMPSI.IPKDDATE2 as Column14,APOS_TEMPSI.IBBDNYMD1 as Column15,APOS_TEMPSI.IBBDNYMD2 as Column16,APOS_TEMPSI.IBBDYMD1 as Column17,APOS_TEMPSI.IBBDYMD2 as Column18,APOS_TEMPSI.IBATCHNO1 as Column19,APOS_TEMPSI.IBATCHNO2 as Column20,APOS_TEMPSI.IWQTY1 as Column21,APOS_TEMPSI.IWQTY2 as Column22,APOS_TEMPSI.IPRNTPKD1 as Column23,APOS_TEMPSI.IPRNTPKD2 as Column24 from APOS_TEMPSI where APOS_TEMPSI.IFIRMCOL1=@FIRM1";
                     da = new SqlDataAdapter(query, con);
                     // The filter uses IFIRMCOL1, which every staging insert in this branch sets
                     // to firm.
                     da.SelectCommand.Parameters.AddWithValue("@FIRM1", firm);
                     {
                         dtn = new DataTable();
                         da.Fill(dtn);
                         // With no staged rows the print loop is skipped, but GETQUERY and DTEMPSI
                         // below still run.
                         if (dtn.Rows.Count > 0)
                         {
                             // One template copy is filled and sent per staging row. Five rows
                             // give five separate SendBytesToPrinter calls, each carrying one
                             // complete label file.
                             foreach (DataRow dr in dtn.AsEnumerable())
                             {
                                 // prnpath names the template file. A null prnpath becomes an
                                 // empty path, for which FileStream throws ArgumentException; that
                                 // is caught below and shown as a message before any label prints.
                                 fileErrorPath = prnpath ?? "";
                                 // The template is read afresh for every row because Replace uses
                                 // up its placeholder tokens. A body already filled for one row
                                 // would have no tokens left for the next.
                                 string body = "";
                                 // FileMode.Open throws FileNotFoundException when the template is
                                 // absent, so a wrong prnpath ends the batch at the first row.
                                 using (FileStream fsSource = new FileStream(fileErrorPath, FileMode.Open, FileAccess.Read))
                                 {
                                     using (StreamReader sr = new StreamReader(fsSource))
                                     {
                                         // Set the stream position to the beginning of the stream.
                                         sr.BaseStream.Seek(0, SeekOrigin.Begin);
                                         {
                                             // StreamReader decodes the bytes as UTF-8 unless a
                                             // byte-order mark says otherwise, so the template is
                                             // handled as text from here until it is encoded again
                                             // on write.
                                             body = sr.ReadToEnd().ToString();
                                             // Closing the reader also closes fsSource. The later
                                             // fsSource.Close and the using disposals then run on
                                             // an already closed stream, which the framework
                                             // allows.
                                             sr.Close();
                                         }
                                     }
                                     fsSource.Close();
                                 }
                                 // String.Replace is ordinal and case-sensitive and replaces every
                                 // occurrence, so a token used twice in the template is filled
                                 // twice. Each call scans the whole body, including text such as
                                 // descriptions that earlier calls have already put in.
                                 body = body.Replace("FIRM1", firm);
                                 body = body.Replace("FIRM2", firm);
                                 // Description 1 comes from Column3 and description 2 from
                                 // Column7. For a row without a partner Column7 is DBNull, whose
                                 // ToString is empty, so the DESCRIPTION2 token simply disappears.
                                 body = body.Replace("DESCRIPTION1", dr["Column3"].ToString());
                                 body = body.Replace("DESCRIPTION2", dr["Column7"].ToString());
                                 // The slot-1 barcode token is rewritten by the length of the
                                 // BarCode text. One character gets prefix !104; an even length
                                 // gets !105; an odd length from three up gets !105 before all but
                                 // the last character and !100 before the last. Example: 12345
                                 // becomes !1051234!1005, while 123456 becomes !105123456.
                                 if (dr["Column2"].ToString().Length == 1)
                                 {
                                         body = body.Replace("!10500746679", "!104" + dr["Column2"].ToString());
                                 }
                                 else if (Convert.ToInt32(dr["Column2"].ToString().Length) % 2 == 0)
                                 {
                                         body = body.Replace("!10500746679", "!105" + dr["Column2"].ToString());
                                 }
                                 else
                                 {
                                         body = body.Replace("!10500746679", "!105" + dr["Column2"].ToString().Remove(dr["Column2"].ToString().Length - 1, 1) + "!100" + dr["Column2"].ToString().Substring(dr["Column2"].ToString().Length - 1));
                                 }
                                 // The slot-2 barcode (Column6) uses the same length rule. When
                                 // slot 2 is empty its length is 0, and the token becomes !105
                                 // alone.
                                 if (dr["Column6"].ToString().Length == 1)
                                 {
                                     body = body.Replace("!10500746671", "!104" + dr["Column6"].ToString());
                                 }
                                 else if (Convert.ToInt32(dr["Column6"].ToString().Length) % 2 == 0)
                                 {
                                     body = body.Replace("!10500746671", "!105" + dr["Column6"].ToString());
                                 }
                                 else
                                 {
                                     body = body.Replace("!10500746671", "!105" + dr["Column6"].ToString().Remove(dr["Column6"].ToString().Length - 1, 1) + "!100" + dr["Column6"].ToString().Substring(dr["Column6"].ToString().Length - 1));
                                 }
                                 // The bare tokens must be replaced after the prefixed ones above.
                                 // Each bare token is a substring of its prefixed form, so
                                 // replacing it first would break the prefixed token and the
                                 // length rule would never match.
                                 body = body.Replace("00746679", dr["Column2"].ToString());
                                 body = body.Replace("00746671", dr["Column6"].ToString());
                                 // In this layout MRP and rate values are inserted exactly as
                                 // stored, with no number formatting and no currency prefix.
                                 body = body.Replace("MRP1", dr["Column4"].ToString());
                                 body = body.Replace("MRP2", dr["Column8"].ToString());
                                 body = body.Replace("RATE1",dr["Column9"].ToString());
                                 body = body.Replace("RATE2",dr["Column10"].ToString());
                                 body = body.Replace("BBD1", dr["Column11"].ToString());
                                 body = body.Replace("BBD2", dr["Column12"].ToString());
                                 // Only the exact text True prints the packed-date line. "False",
                                 // an empty slot 2 (DBNull gives an empty string) or any other
                                 // text removes the token instead.
                                 if (dr["Column23"].ToString().Equals("True"))
                                 {
                                     // No format string is applied, so the PKD text is the value's
                                     // default ToString form in the current culture. The other
                                     // layouts instead give an explicit date or month format.
                                     body = body.Replace("IPKDDATE1", "PKD." + dr["Column13"].ToString());
                                 }
                                 else
                                 {
                                     body = body.Replace("IPKDDATE1", "");
                                 }
                                 if (dr["Column24"].ToString().Equals("True"))
                                 {
                                     body = body.Replace("IPKDDATE2", "PKD." + dr["Column14"].ToString());
                                 }
                                 else
                                 {
                                     body = body.Replace("IPKDDATE2", "");
                                 }
                                 // The best-before tokens are always replaced, even when both
                                 // fields are empty. An empty slot then prints "B/B" followed by
                                 // two spaces.
                                 body = body.Replace("B/B6MONTHS1", "B/B " + dr["Column15"].ToString() + " " + dr["Column17"].ToString());
                                 body = body.Replace("B/B6MONTHS2", "B/B " + dr["Column16"].ToString() + " " + dr["Column18"].ToString());
                                 // BATCH021926 is the slot-1 batch token and BATCH021925 the
                                 // slot-2 one. An empty batch number still prints the word BATCH.
                                 body = body.Replace("BATCH021926", "BATCH " + dr["Column19"].ToString());
                                 body = body.Replace("BATCH021925", "BATCH " + dr["Column20"].ToString());
                                 body = body.Replace("WQTY1", dr["Column21"].ToString());
                                 body = body.Replace("WQTY2", dr["Column22"].ToString());
                                 // Every row and every template layout writes to this one fixed
                                 // file name under reportpath. The file therefore holds only the
                                 // current label's text when it is sent.
                                 string fileneworder = reportpath + "PCSNPTEMPBAT.txt";
                                 FileInfo filedelete = new FileInfo(fileneworder);
                                 // The delete is needed because FileMode.OpenOrCreate does not
                                 // truncate. Without it, a shorter label written over a longer one
                                 // would leave the tail of the previous label in the file and send
                                 // it to the printer.
                                 if (filedelete.Exists)//Check condition of file created or not with name & Path
                                 {
                                     filedelete.Delete();
                                 }
                                 using (FileStream fs = new FileStream(fileneworder, FileMode.OpenOrCreate, FileAccess.Write))
                                 {
                                     using (StreamWriter sw = new StreamWriter(fs))
                                     {
                                         // WriteLine adds a line break after the body. The default
                                         // StreamWriter encodes UTF-8 without a byte-order mark,
                                         // so non-ASCII characters in descriptions reach the
                                         // printer as multi-byte sequences.
                                         sw.WriteLine(body);
                                     }
                                     fs.Close();
                                 }
                                 #region Print
                                 // The file just written is read back whole. What goes to the
                                 // printer is exactly these bytes, including the trailing line
                                 // break.
                                 FileStream fs1 = new FileStream(fileneworder, FileMode.Open);
                                 BinaryReader reader1 = new BinaryReader(fs1);
                                 // The pointer starts at zero and is replaced by the
                                 // AllocCoTaskMem result below.
                                 IntPtr ptrUnmanagedBytes = new IntPtr(0);
                                 // This one length drives the read, the allocation, the copy and
                                 // the send, so all four steps cover the same byte range.
                                 int nLengthOfByteArray = Convert.ToInt32(fs1.Length);

                                 // Read contents of the file into the array. 
                                 byte[] bytes = reader1.ReadBytes(nLengthOfByteArray);
                                 // Allocate some unmanaged memory for those bytes. 
                                 ptrUnmanagedBytes = Marshal.AllocCoTaskMem(nLengthOfByteArray);
                                 // Copy the managed byte array into the unmanaged array. 
                                 Marshal.Copy(bytes, 0, ptrUnmanagedBytes, nLengthOfByteArray);
                                 // Send the unmanaged bytes to the printer. 
                                 SendBytesToPrinter(printer, ptrUnmanagedBytes, nLengthOfByteArray);
                                 // Free the unmanaged memory that you allocated earlier. 
                                 Marshal.FreeCoTaskMem(ptrUnmanagedBytes);
                                 // fs1 is closed only after the send, so the file stays open while
                                 // SendBytesToPrinter runs.
                                 fs1.Close();
                                 #endregion
                             }
                         }
                         // GETQUERY and DTEMPSI run once after all labels of this branch. If any
                         // label throws, control jumps to the catch blocks and both calls are
                         // skipped.
                         GETQUERY();
                         DTEMPSI();
                     }

                 }
                #endregion
                #region T50X25,T25X15
                // Single-slot labels. Every flagged item becomes its own staging row and its own
                // printed label, with no even/odd pairing. Both size codes run identical code
                // here, so any difference between them has to come from the template at prnpath.
                if (cmbPSIZE.Text == "T50X25S" || cmbPSIZE.Text == "T25X25S")
                {
                    // Template path, so ptype is "1".
                    ptype = "1";
                    // DTEMPSI is called before the inserts, as in the two-slot branch.
                    DTEMPSI();
                    // All VPrint items of the firm are selected at once, without the ID parity
                    // split, and FSSAI is read for the FSSAINo1 token.
                    query = "SELECT AUTO_SUBITEM.Code,AUTO_SUBITEM.Description,AUTO_SUBITEM.BarCode,AUTO_SUBITEM.BarCode_Print,AUTO_SUBITEM.SaleRate,AUTO_SUBITEM.MRP,AUTO_SUBITEM.BBD,AUTO_SUBITEM.PKDDATE,AUTO_SUBITEM.BBDNYMD,AUTO_SUBITEM.BBDYMD,AUTO_SUBITEM.BATCHNO,AUTO_SUBITEM.FSSAI,AUTO_SUBITEM.WQTY,AUTO_SUBITEM.PRNTPKD FROM AUTO_SUBITEM where AUTO_SUBITEM.Firm=@Firm  and AUTO_SUBITEM.VPrint='1'";
                    da = new SqlDataAdapter(query, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    // i numbers the rows 1 to n in read order. With no ORDER BY, that order is
                    // whatever the server returns.
                    i = 0;
                    foreach (DataRow dr in dt.AsEnumerable())
                    {
                        i++;
                        // Only slot-1 columns are written because nothing in this layout reads a
                        // second slot.
                        string queryt = "insert into APOS_TEMPSI(IROW,ICODECOL1,IDESCCOL1,IPBCODECOL1,IBCODECOL1,IRATECOL1,IMRPCOL1,IBBD1,IPKDDATE1,IBBDNYMD1,IBBDYMD1,IBATCHNO1,IFSSAI1,IWQTY1,IPRNTPKD1,IFIRMCOL1)values(@IROW,@ICODECOL1,@IDESCCOL1,@IPBCODECOL1,@IBCODECOL1,@IRATECOL1,@IMRPCOL1,@IBBD1,@IPKDDATE1,@IBBDNYMD1,@IBBDYMD1,@IBATCHNO1,@IFSSAI1,@IWQTY1,@IPRNTPKD1,@IFIRMCOL1)";
                        cmd = new SqlCommand(queryt, con);
                        cmd.Parameters.AddWithValue("@IROW", i.ToString());
                        cmd.Parameters.AddWithValue("@ICODECOL1", dr["Code"].ToString());
                        cmd.Parameters.AddWithValue("@IDESCCOL1", dr["Description"].ToString());
                        cmd.Parameters.AddWithValue("@IPBCODECOL1", dr["BarCode_Print"].ToString());
                        cmd.Parameters.AddWithValue("@IBCODECOL1", dr["BarCode"].ToString());
                        cmd.Parameters.AddWithValue("@IRATECOL1", dr["SaleRate"].ToString());
                        cmd.Parameters.AddWithValue("@IMRPCOL1", dr["MRP"].ToString());
                        cmd.Parameters.AddWithValue("@IBBD1", dr["BBD"].ToString());
                        // As in the two-slot layout, an empty PKDDATE throws FormatException here
                        // and stops the batch.
                        cmd.Parameters.AddWithValue("@IPKDDATE1", Convert.ToDateTime(dr["PKDDATE"].ToString()));
                        cmd.Parameters.AddWithValue("@IBBDNYMD1", dr["BBDNYMD"].ToString());
                        cmd.Parameters.AddWithValue("@IBBDYMD1", dr["BBDYMD"].ToString());
                        cmd.Parameters.AddWithValue("@IBATCHNO1", dr["BATCHNO"].ToString());
                        cmd.Parameters.AddWithValue("@IFSSAI1", dr["FSSAI"].ToString());
                        cmd.Parameters.AddWithValue("@IWQTY1", dr["WQTY"].ToString());
                        // A DBNull PRNTPKD makes Convert.ToBoolean throw, as in the two-slot
                        // inserts.
                        cmd.Parameters.AddWithValue("@IPRNTPKD1", Convert.ToBoolean(dr["PRNTPKD"].ToString()));
                        cmd.Parameters.AddWithValue("@IFIRMCOL1", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                    }
                    // The numbering differs from the two-slot read-back. Column2 is the barcode,
                    // Column7 the packed date and Column13 the PKD flag, so code copied between
                    // branches has to be renumbered.
                    query = "select APOS_TEMPSI.IPBCODECOL1 as Column1,APOS_TEMPSI.IBCODECOL1 as Column2,APOS_TEMPSI.IDESCCOL1 as Column3,APOS_TEMPSI.IMRPCOL1 as Column4,APOS_TEMPSI.IRATECOL1 as Column5,APOS_TEMPSI.IBBD1 as Column6,APOS_TEMPSI.IPKDDATE1 as Column7,APOS_TEMPSI.IBBDNYMD1 as Column8,APOS_TEMPSI.IBBDYMD1 as Column9,APOS_TEMPSI.IBATCHNO1 as Column10,APOS_TEMPSI.IFSSAI1 as Column11,APOS_TEMPSI.IWQTY1 as Column12,APOS_TEMPSI.IPRNTPKD1 as Column13 from APOS_TEMPSI where APOS_TEMPSI.IFIRMCOL1=@FIRM1 ";
                    da = new SqlDataAdapter(query, con);
                    da.SelectCommand.Parameters.AddWithValue("@FIRM1", firm);
                    {
                        dtn = new DataTable();
                        da.Fill(dtn);
                        // An empty result skips printing but still reaches GETQUERY and DTEMPSI.
                        if (dtn.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dtn.AsEnumerable())
                            {
                                // The template is read fresh for each row, as in the two-slot
                                // layout; a null prnpath fails the same way.
                                fileErrorPath = prnpath ?? "";
                                string body = "";
                                using (FileStream fsSource = new FileStream(fileErrorPath, FileMode.Open, FileAccess.Read))
                                {
                                    using (StreamReader sr = new StreamReader(fsSource))
                                    {
                                        // Set the stream position to the beginning of the stream.
                                        sr.BaseStream.Seek(0, SeekOrigin.Begin);
                                        {
                                            body = sr.ReadToEnd().ToString();
                                            sr.Close();
                                        }
                                    }
                                    fsSource.Close();
                                }
                                // This template is expected to have only slot-1 tokens. FIRM2 and
                                // the other slot-2 tokens are not replaced here and would print
                                // literally if present.
                                body = body.Replace("FIRM1", firm);
                                body = body.Replace("DESCRIPTION1", dr["Column3"].ToString());
                                // Worked examples for this barcode token: 7 (one character)
                                // becomes !1047, 8901 becomes !1058901, and 890 becomes
                                // !10589!1000.
                                if (dr["Column2"].ToString().Length == 1)
                                {
                                    body = body.Replace("!10500746679", "!104" + dr["Column2"].ToString());
                                }
                                else if (Convert.ToInt32(dr["Column2"].ToString().Length) % 2 == 0)
                                {
                                    body = body.Replace("!10500746679", "!105" + dr["Column2"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("!10500746679", "!105" + dr["Column2"].ToString().Remove(dr["Column2"].ToString().Length - 1, 1) + "!100" + dr["Column2"].ToString().Substring(dr["Column2"].ToString().Length - 1));
                                }
                                // The bare token is replaced after its prefixed form, for the same
                                // substring reason as in the two-slot layout.
                                body = body.Replace("00746679", dr["Column2"].ToString());
                                body = body.Replace("MRP1", dr["Column4"].ToString());
                                // In this layout the rate is inserted unformatted, as stored.
                                body = body.Replace("RATE1", dr["Column5"].ToString());
                                body = body.Replace("BBD1", dr["Column6"].ToString());
                                if (dr["Column13"].ToString().Equals("True"))
                                {
                                    // The date is formatted as day/month/four-digit year, so the
                                    // fifth of March prints as "PKD. 05/03/" followed by the year.
                                    // The value was already parsed on insert, so here it converts
                                    // without a string step.
                                    body = body.Replace("IPKDDATE1", "PKD. " + Convert.ToDateTime(dr["Column7"]).ToString("dd/MM/yyyy"));
                                }
                                else
                                {
                                    body = body.Replace("IPKDDATE1", "");
                                }
                                // When BBDNYMD is empty the token becomes a single space rather
                                // than "B/B" with blanks, so an item without best-before data
                                // prints no B/B text.
                                if (!string.IsNullOrEmpty(dr["Column8"].ToString()))
                                {
                                    body = body.Replace("B/B6MONTHS1", "B/B " + dr["Column8"].ToString() + " " + dr["Column9"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("B/B6MONTHS1", " ");
                                }
                                // Two spaces follow BATCH here, while the two-slot layouts use
                                // one.
                                body = body.Replace("BATCH021926", "BATCH  " + dr["Column10"].ToString());
                                // FSSAINo1 takes the stored text, or an empty string when the
                                // value is DBNull.
                                body = body.Replace("FSSAINo1", dr["Column11"].ToString());
                                body = body.Replace("WQTY1", dr["Column12"].ToString());
                                // This is the same fixed output file as in the other layouts,
                                // deleted and rewritten for every row.
                                string fileneworder = reportpath + "PCSNPTEMPBAT.txt";
                                FileInfo filedelete = new FileInfo(fileneworder);
                                // The delete is needed because OpenOrCreate does not truncate.
                                // Skipping it would let the end of a longer previous label survive
                                // in the file.
                                if (filedelete.Exists)//Check condition of file created or not with name & Path
                                {
                                    filedelete.Delete();
                                }
                                using (FileStream fs = new FileStream(fileneworder, FileMode.OpenOrCreate, FileAccess.Write))
                                {
                                    using (StreamWriter sw = new StreamWriter(fs))
                                    {
                                        sw.WriteLine(body);
                                    }
                                    fs.Close();
                                }
                                #region Print
                                // This is the same raw send as in the two-slot layout: one
                                // SendBytesToPrinter call per staged row.
                                FileStream fs1 = new FileStream(fileneworder, FileMode.Open);
                                BinaryReader reader1 = new BinaryReader(fs1);
                                IntPtr ptrUnmanagedBytes = new IntPtr(0);
                                int nLengthOfByteArray = Convert.ToInt32(fs1.Length);

                                // Read contents of the file into the array. 
                                byte[] bytes = reader1.ReadBytes(nLengthOfByteArray);
                                // Allocate some unmanaged memory for those bytes. 
                                ptrUnmanagedBytes = Marshal.AllocCoTaskMem(nLengthOfByteArray);
                                // Copy the managed byte array into the unmanaged array. 
                                Marshal.Copy(bytes, 0, ptrUnmanagedBytes, nLengthOfByteArray);
                                // Send the unmanaged bytes to the printer. 
                                SendBytesToPrinter(printer, ptrUnmanagedBytes, nLengthOfByteArray);
                                // Free the unmanaged memory that you allocated earlier. 
                                Marshal.FreeCoTaskMem(ptrUnmanagedBytes);
                                fs1.Close();
                                #endregion
                            }
                        }
                        // As in the other template branches, GETQUERY and DTEMPSI are skipped when
                        // any label throws.
                        GETQUERY();
                        DTEMPSI();
                    }

                }
                #endregion
                #region T50X25D,T25X25D
                // Two-slot layout like T33X35A, with three differences. The even-pass insert also
                // copies the item's barcode and packed date into the slot-2 columns. PRNTPKD is
                // stored as text. The read-back derives month names for the PKD lines.
                if (cmbPSIZE.Text == "T50X25D" || cmbPSIZE.Text == "T25X25D")
                {
                    ptype = "1";
                    // DTEMPSI again precedes the staging inserts, and the IROW-only partner lookup
                    // relies on no leftover rows with the same numbers.
                    DTEMPSI();
                    // Even IDs go to slot 1, with the same unordered read as in T33X35A.
                    query = "SELECT AUTO_SUBITEM.Code,AUTO_SUBITEM.Description,AUTO_SUBITEM.BarCode,AUTO_SUBITEM.BarCode_Print,AUTO_SUBITEM.SaleRate,AUTO_SUBITEM.MRP,AUTO_SUBITEM.BBD,AUTO_SUBITEM.PKDDATE,AUTO_SUBITEM.BBDNYMD,AUTO_SUBITEM.BBDYMD,AUTO_SUBITEM.BATCHNO,AUTO_SUBITEM.WQTY,AUTO_SUBITEM.PRNTPKD FROM AUTO_SUBITEM where AUTO_SUBITEM.Firm=@Firm  and AUTO_SUBITEM.VPrint='1' and AUTO_SUBITEM.ID%2=0";
                    da = new SqlDataAdapter(query, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    i = 0;
                    foreach (DataRow dr in dt.AsEnumerable())
                    {
                        i++;
                        // IPBCODECOL2, IBCODECOL2 and IPKDDATE2 are pre-filled with slot 1's
                        // values. A row that never gets an odd partner prints the same barcode in
                        // both positions. Its slot-2 description, MRP and rate come back empty,
                        // and its null IPRNTPKD2 removes the PKD2 line.
                        string queryt = "insert into APOS_TEMPSI(IROW,ICODECOL1,IDESCCOL1,IPBCODECOL1,IPBCODECOL2,IBCODECOL1,IBCODECOL2,IRATECOL1,IMRPCOL1,IBBD1,IPKDDATE1,IPKDDATE2,IBBDNYMD1,IBBDYMD1,IBATCHNO1,IWQTY1,IPRNTPKD1,IFIRMCOL1)values(@IROW,@ICODECOL1,@IDESCCOL1,@IPBCODECOL1,@IPBCODECOL2,@IBCODECOL1,@IBCODECOL2,@IRATECOL1,@IMRPCOL1,@IBBD1,@IPKDDATE1,@IPKDDATE2,@IBBDNYMD1,@IBBDYMD1,@IBATCHNO1,@IWQTY1,@IPRNTPKD1,@IFIRMCOL1)";
                        cmd = new SqlCommand(queryt, con);
                        cmd.Parameters.AddWithValue("@IROW", i.ToString());
                        cmd.Parameters.AddWithValue("@ICODECOL1", dr["Code"].ToString());
                        cmd.Parameters.AddWithValue("@IDESCCOL1", dr["Description"].ToString());
                        cmd.Parameters.AddWithValue("@IPBCODECOL1", dr["BarCode_Print"].ToString());
                        cmd.Parameters.AddWithValue("@IPBCODECOL2", dr["BarCode_Print"].ToString());
                        cmd.Parameters.AddWithValue("@IBCODECOL1", dr["BarCode"].ToString());
                        cmd.Parameters.AddWithValue("@IBCODECOL2", dr["BarCode"].ToString());
                        cmd.Parameters.AddWithValue("@IRATECOL1", dr["SaleRate"].ToString());
                        cmd.Parameters.AddWithValue("@IMRPCOL1", dr["MRP"].ToString());
                        cmd.Parameters.AddWithValue("@IBBD1", dr["BBD"].ToString());
                        cmd.Parameters.AddWithValue("@IPKDDATE1", Convert.ToDateTime(dr["PKDDATE"].ToString()));
                        // The second packed date is set to the same item's date, so the PKD2 month
                        // and year are computed even for an unpaired row, though only a True flag
                        // would print them.
                        cmd.Parameters.AddWithValue("@IPKDDATE2", Convert.ToDateTime(dr["PKDDATE"].ToString()));
                        cmd.Parameters.AddWithValue("@IBBDNYMD1", dr["BBDNYMD"].ToString());
                        cmd.Parameters.AddWithValue("@IBBDYMD1", dr["BBDYMD"].ToString());
                        cmd.Parameters.AddWithValue("@IBATCHNO1", dr["BATCHNO"].ToString());
                        cmd.Parameters.AddWithValue("@IWQTY1", dr["WQTY"].ToString());
                        // PRNTPKD is passed as its ToString text rather than converted in C#, so
                        // the database decides how that text is stored in the flag column.
                        cmd.Parameters.AddWithValue("@IPRNTPKD1", dr["PRNTPKD"].ToString());
                        cmd.Parameters.AddWithValue("@IFIRMCOL1", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                    }
                    // The odd pass works as in T33X35A, and the same worked pairing applies: the
                    // n-th odd item joins IROW n or starts a new row.
                    query = "SELECT AUTO_SUBITEM.Code,AUTO_SUBITEM.Description,AUTO_SUBITEM.BarCode,AUTO_SUBITEM.BarCode_Print,AUTO_SUBITEM.SaleRate,AUTO_SUBITEM.MRP,AUTO_SUBITEM.BBD,AUTO_SUBITEM.PKDDATE,AUTO_SUBITEM.BBDNYMD,AUTO_SUBITEM.BBDYMD,AUTO_SUBITEM.BATCHNO,AUTO_SUBITEM.WQTY,AUTO_SUBITEM.PRNTPKD FROM AUTO_SUBITEM where AUTO_SUBITEM.Firm=@Firm  and AUTO_SUBITEM.VPrint='1' and AUTO_SUBITEM.ID%2=1";
                    da = new SqlDataAdapter(query, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    i = 0;
                    foreach (DataRow dr in dt.AsEnumerable())
                    {
                        i++;
                        con.Open();
                        query = "select IROW from APOS_TEMPSI where IROW=@IROW";
                        cmd = new SqlCommand(query, con);
                        cmd.Parameters.AddWithValue("@IROW", i.ToString());
                        // ExecuteReader needs the connection opened just above; Fill does not.
                        reader = cmd.ExecuteReader();
                        // HasRows is captured before Close for the same reason as in T33X35A.
                        bool rowExists = reader != null && reader.HasRows;
                        con.Close();
                        if (rowExists)
                        {
                            // The update overwrites the pre-filled slot-2 barcode and packed date
                            // with the partner's own values and sets the slot-2 PKD flag.
                            query = "update APOS_TEMPSI set ICODECOL2=@ICODECOL2,IDESCCOL2=@IDESCCOL2,IPBCODECOL2=@IPBCODECOL2,IBCODECOL2=@IBCODECOL2,IRATECOL2=@IRATECOL2,IMRPCOL2=@IMRPCOL2,IBBD2=@IBBD2,IPKDDATE2=@IPKDDATE2,IBBDNYMD2=@IBBDNYMD2,IBBDYMD2=@IBBDYMD2,IBATCHNO2=@IBATCHNO2,IWQTY2=@IWQTY2,IPRNTPKD2=@IPRNTPKD2,IFIRMCOL2=@IFIRMCOL2 where IROW=@IROW";
                            cmd = new SqlCommand(query, con);
                            cmd.Parameters.AddWithValue("@IROW", i.ToString());
                            cmd.Parameters.AddWithValue("@ICODECOL2", dr["Code"].ToString());
                            cmd.Parameters.AddWithValue("@IDESCCOL2", dr["Description"].ToString());
                            cmd.Parameters.AddWithValue("@IPBCODECOL2", dr["BarCode_Print"].ToString());
                            cmd.Parameters.AddWithValue("@IBCODECOL2", dr["BarCode"].ToString());
                            cmd.Parameters.AddWithValue("@IRATECOL2", dr["SaleRate"].ToString());
                            cmd.Parameters.AddWithValue("@IMRPCOL2", dr["MRP"].ToString());
                            cmd.Parameters.AddWithValue("@IBBD2", dr["BBD"].ToString());
                            cmd.Parameters.AddWithValue("@IPKDDATE2", Convert.ToDateTime(dr["PKDDATE"].ToString()));
                            cmd.Parameters.AddWithValue("@IBBDNYMD2", dr["BBDNYMD"].ToString());
                            cmd.Parameters.AddWithValue("@IBBDYMD2", dr["BBDYMD"].ToString());
                            cmd.Parameters.AddWithValue("@IBATCHNO2", dr["BATCHNO"].ToString());
                            cmd.Parameters.AddWithValue("@IWQTY2", dr["WQTY"].ToString());
                            cmd.Parameters.AddWithValue("@IPRNTPKD2", dr["PRNTPKD"].ToString());
                            cmd.Parameters.AddWithValue("@IFIRMCOL2", firm);
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                        }
                        else
                        {
                            // An overflow odd item is inserted with the same duplicated slot-2
                            // barcode and date as an unpaired even item, so it too prints its
                            // barcode twice.
                            query = "insert into APOS_TEMPSI(IROW,ICODECOL1,IDESCCOL1,IPBCODECOL1,IPBCODECOL2,IBCODECOL1,IBCODECOL2,IRATECOL1,IMRPCOL1,IBBD1,IPKDDATE1,IPKDDATE2,IBBDNYMD1,IBBDYMD1,IBATCHNO1,IWQTY1,IPRNTPKD1,IFIRMCOL1)values(@IROW,@ICODECOL1,@IDESCCOL1,@IPBCODECOL1,@IPBCODECOL2,@IBCODECOL1,@IBCODECOL2,@IRATECOL1,@IMRPCOL1,@IBBD1,@IPKDDATE1,@IPKDDATE2,@IBBDNYMD1,@IBBDYMD1,@IBATCHNO1,@IWQTY1,@IPRNTPKD1,@IFIRMCOL1)";
                            cmd = new SqlCommand(query, con);
                            cmd.Parameters.AddWithValue("@IROW", i.ToString());
                            cmd.Parameters.AddWithValue("@ICODECOL1", dr["Code"].ToString());
                            cmd.Parameters.AddWithValue("@IDESCCOL1", dr["Description"].ToString());
                            cmd.Parameters.AddWithValue("@IPBCODECOL1", dr["BarCode_Print"].ToString());
                            cmd.Parameters.AddWithValue("@IPBCODECOL2", dr["BarCode_Print"].ToString());
                            cmd.Parameters.AddWithValue("@IBCODECOL1", dr["BarCode"].ToString());
                            cmd.Parameters.AddWithValue("@IBCODECOL2", dr["BarCode"].ToString());
                            cmd.Parameters.AddWithValue("@IRATECOL1", dr["SaleRate"].ToString());
                            cmd.Parameters.AddWithValue("@IMRPCOL1", dr["MRP"].ToString());
                            cmd.Parameters.AddWithValue("@IBBD1", dr["BBD"].ToString());
                            cmd.Parameters.AddWithValue("@IPKDDATE1", Convert.ToDateTime(dr["PKDDATE"].ToString()));
                            cmd.Parameters.AddWithValue("@IPKDDATE2", Convert.ToDateTime(dr["PKDDATE"].ToString()));
                            cmd.Parameters.AddWithValue("@IBBDNYMD1", dr["BBDNYMD"].ToString());
                            cmd.Parameters.AddWithValue("@IBBDYMD1", dr["BBDYMD"].ToString());
                            cmd.Parameters.AddWithValue("@IBATCHNO1", dr["BATCHNO"].ToString());
                            cmd.Parameters.AddWithValue("@IWQTY1", dr["WQTY"].ToString());
                            cmd.Parameters.AddWithValue("@IPRNTPKD1", dr["PRNTPKD"].ToString());
                            cmd.Parameters.AddWithValue("@IFIRMCOL1", firm);
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                        }
                    }
                    // DateName(month, DateAdd(month, MONTH(d), -1)) turns the packed date's month
                    // number into a month name. The integer -1 converts to the day before SQL
                    // Server's base date, and adding MONTH(d) months lands in month MONTH(d);
                    // month 3 gives March. The name follows the session language, and year(d)
                    // supplies Column22 and Column24.
                    query = "select APOS_TEMPSI.IPBCODECOL1 as Column1,APOS_TEMPSI.IBCODECOL1 as Column2,APOS_TEMPSI.IDESCCOL1 as Column3,APOS_TEMPSI.IMRPCOL1 as Column4,APOS_TEMPSI.IPBCODECOL2 as Column5,APOS_TEMPSI.IBCODECOL2 as Column6,APOS_TEMPSI.IDESCCOL2 as Column7,APOS_TEMPSI.IMRPCOL2 as Column8,APOS_TEMPSI.IRATECOL1 as Column9,APOS_TEMPSI.IRATECOL2 as Column10,APOS_TEMPSI.IBBD1 as Column11,APOS_TEMPSI.IBBD2 as Column12,APOS_TEMPSI.IPKDDATE1 as Column13,APOS_TEMPSI.IPKDDATE2 as Column14,APOS_TEMPSI.IBBDNYMD1 as Column15,APOS_TEMPSI.IBBDNYMD2 as Column16,APOS_TEMPSI.IBBDYMD1 as Column17,APOS_TEMPSI.IBBDYMD2 as Column18,APOS_TEMPSI.IBATCHNO1 as Column19,APOS_TEMPSI.IBATCHNO2 as Column20,DateName(month, DateAdd(month,MONTH(APOS_TEMPSI.IPKDDATE1),-1)) as Column21, year(APOS_TEMPSI.IPKDDATE1) as Column22,DateName(month, DateAdd(month,MONTH(APOS_TEMPSI.IPKDDATE2),-1)) as Column23, year(APOS_TEMPSI.IPKDDATE2) as Column24,APOS_TEMPSI.IWQTY1 as Column25,APOS_TEMPSI.IWQTY2 as Column26,APOS_TEMPSI.IPRNTPKD1 as Column27,APOS_TEMPSI.IPRNTPKD2 as Column28 from APOS_TEMPSI where APOS_TEMPSI.IFIRMCOL1=@FIRM1 ";
                    da = new SqlDataAdapter(query, con);
                    da.SelectCommand.Parameters.AddWithValue("@FIRM1", firm);
                    {
                        dtn = new DataTable();
                        da.Fill(dtn);
                        // An empty staging table skips the loop but not the closing GETQUERY and
                        // DTEMPSI calls.
                        if (dtn.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dtn.AsEnumerable())
                            {
                                // The template is read per row exactly as in the other layouts.
                                fileErrorPath = prnpath ?? "";
                                string body = "";
                                using (FileStream fsSource = new FileStream(fileErrorPath, FileMode.Open, FileAccess.Read))
                                {
                                    using (StreamReader sr = new StreamReader(fsSource))
                                    {
                                        // Set the stream position to the beginning of the stream.
                                        sr.BaseStream.Seek(0, SeekOrigin.Begin);
                                        {
                                            body = sr.ReadToEnd().ToString();
                                            sr.Close();
                                        }
                                    }
                                    fsSource.Close();
                                }
                                body = body.Replace("FIRM1", firm);
                                body = body.Replace("FIRM2", firm);
                                // The slot-2 description is empty for an unpaired row because only
                                // IDESCCOL1 was inserted.
                                body = body.Replace("DESCRIPTION1", dr["Column3"].ToString());
                                body = body.Replace("DESCRIPTION2", dr["Column7"].ToString());
                                // The slot-1 barcode uses the length rule described for the
                                // two-slot layout.
                                if (dr["Column2"].ToString().Length == 1)
                                {
                                    body = body.Replace("!10500746679", "!104" + dr["Column2"].ToString());
                                }
                                else if (Convert.ToInt32(dr["Column2"].ToString().Length) % 2 == 0)
                                {
                                    body = body.Replace("!10500746679", "!105" + dr["Column2"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("!10500746679", "!105" + dr["Column2"].ToString().Remove(dr["Column2"].ToString().Length - 1, 1) + "!100" + dr["Column2"].ToString().Substring(dr["Column2"].ToString().Length - 1));
                                }
                                // For an unpaired row Column6 holds the copied slot-1 barcode, so
                                // both prefixed tokens get the same rewrite. Example: 890 in slot
                                // 1 also gives !10589!1000 in slot 2.
                                if (dr["Column6"].ToString().Length == 1)
                                {
                                    body = body.Replace("!10500746671", "!104" + dr["Column6"].ToString());
                                }
                                else if (Convert.ToInt32(dr["Column6"].ToString().Length) % 2 == 0)
                                {
                                    body = body.Replace("!10500746671", "!105" + dr["Column6"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("!10500746671", "!105" + dr["Column6"].ToString().Remove(dr["Column6"].ToString().Length - 1, 1) + "!100" + dr["Column6"].ToString().Substring(dr["Column6"].ToString().Length - 1));
                                }
                                // The bare tokens again follow the prefixed replacements so the
                                // substring match cannot break them.
                                body = body.Replace("00746679", dr["Column2"].ToString());
                                body = body.Replace("00746671", dr["Column6"].ToString());
                                body = body.Replace("MRP1", dr["Column4"].ToString());
                                body = body.Replace("MRP2", dr["Column8"].ToString());
                                if (string.IsNullOrEmpty(dr["Column9"].ToString()))
                                    body = body.Replace("RATE1", "RS.0.00");
                                else
                                    body = body.Replace("RATE1", "RS." + Convert.ToDouble(dr["Column9"]).ToString("0.00"));
                                // The slot-2 rate is empty for an unpaired row and so prints
                                // RS.0.00.
                                if (string.IsNullOrEmpty(dr["Column10"].ToString()))
                                    body = body.Replace("RATE2", "RS.0.00");
                                else
                                    body = body.Replace("RATE2", "RS." + Convert.ToDouble(dr["Column10"]).ToString("0.00"));
                                body = body.Replace("BBD1", dr["Column11"].ToString());
                                body = body.Replace("BBD2", dr["Column12"].ToString());
                                // PKD1 uses the upper-cased month name and the year from the
                                // read-back, so month 3 prints "PKD. MARCH/" followed by the year.
                                if (dr["Column27"].ToString().Equals("True"))
                                {
                                    body = body.Replace("PKD1", "PKD. " + dr["Column21"].ToString().ToUpper() + "/" + dr["Column22"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("PKD1", "");
                                }
                                // For an unpaired row IPRNTPKD2 was never set, so Column28 is
                                // DBNull. Its text is empty, not True, and the PKD2 token is
                                // removed.
                                if (dr["Column28"].ToString().Equals("True"))
                                {
                                    body = body.Replace("PKD2", "PKD. " + dr["Column23"].ToString().ToUpper() + "/" + dr["Column24"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("PKD2", "");
                                }
                                // Each best-before and batch token is tested on its own. An empty
                                // value leaves a single space where the whole token was.
                                if (!string.IsNullOrEmpty(dr["Column15"].ToString()))
                                {
                                    body = body.Replace("B/B6MONTHS1", "B/B " + dr["Column15"].ToString() + " " + dr["Column17"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("B/B6MONTHS1", " ");
                                }
                                // Slot 2's best-before text uses BBDNYMD2 and BBDYMD2, which stay
                                // empty for an unpaired row, so that row prints a single space
                                // here.
                                if (!string.IsNullOrEmpty(dr["Column16"].ToString()))
                                {
                                    body = body.Replace("B/B6MONTHS2", "B/B " + dr["Column16"].ToString() + " " + dr["Column18"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("B/B6MONTHS2", " ");
                                }
                                // The batch line is dropped to a single space when the batch
                                // number is empty, unlike T33X35A, which always prints the word
                                // BATCH.
                                if (!string.IsNullOrEmpty(dr["Column19"].ToString()))
                                {
                                    body = body.Replace("BATCH021926", "BATCH " + dr["Column19"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("BATCH021926", " ");
                                }
                                // Slot 2's batch is also empty for an unpaired row, since the
                                // insert does not copy IBATCHNO1 into slot 2.
                                if (!string.IsNullOrEmpty(dr["Column20"].ToString()))
                                {
                                    body = body.Replace("BATCH021925", "BATCH " + dr["Column20"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("BATCH021925", " ");
                                }
                                // WQTY tokens take Column25 and Column26 in this read-back
                                // numbering.
                                body = body.Replace("WQTY1", dr["Column25"].ToString());
                                body = body.Replace("WQTY2", dr["Column26"].ToString());
                                // The same fixed output file is deleted and rewritten for every
                                // row.
                                string fileneworder = reportpath + "PCSNPTEMPBAT.txt";
                                FileInfo filedelete = new FileInfo(fileneworder);
                                if (filedelete.Exists)//Check condition of file created or not with name & Path
                                {
                                    filedelete.Delete();
                                }
                                using (FileStream fs = new FileStream(fileneworder, FileMode.OpenOrCreate, FileAccess.Write))
                                {
                                    using (StreamWriter sw = new StreamWriter(fs))
                                    {
                                        sw.WriteLine(body);
                                    }
                                    fs.Close();
                                }
                                #region Print
                                // The same raw byte send is made once per staged row.
                                FileStream fs1 = new FileStream(fileneworder, FileMode.Open);
                                BinaryReader reader1 = new BinaryReader(fs1);
                                IntPtr ptrUnmanagedBytes = new IntPtr(0);
                                int nLengthOfByteArray = Convert.ToInt32(fs1.Length);

                                // Read contents of the file into the array. 
                                byte[] bytes = reader1.ReadBytes(nLengthOfByteArray);
                                // Allocate some unmanaged memory for those bytes. 
                                ptrUnmanagedBytes = Marshal.AllocCoTaskMem(nLengthOfByteArray);
                                // Copy the managed byte array into the unmanaged array. 
                                Marshal.Copy(bytes, 0, ptrUnmanagedBytes, nLengthOfByteArray);
                                // Send the unmanaged bytes to the printer. 
                                SendBytesToPrinter(printer, ptrUnmanagedBytes, nLengthOfByteArray);
                                // Free the unmanaged memory that you allocated earlier. 
                                Marshal.FreeCoTaskMem(ptrUnmanagedBytes);
                                fs1.Close();
                                #endregion
                            }
                        }
                        // GETQUERY and DTEMPSI run after the loop unless a label has thrown.
                        GETQUERY();
                        DTEMPSI();
                    }
                }
                #endregion
                #region T50X35D
                // This uses the same two-slot staging as T50X25D, with FSSAI carried for each
                // slot. The read-back adds FSSAI columns and repeats the raw packed dates as
                // Column27 and Column28, which the PKD lines format directly.
                if (cmbPSIZE.Text == "T50X35D" || cmbPSIZE.Text == "T50X50D")
                {
                    ptype = "1";
                    DTEMPSI();
                    // FSSAI is read so that FSSAINo1 and FSSAINo2 can be filled per slot.
                    query = "SELECT AUTO_SUBITEM.Code,AUTO_SUBITEM.Description,AUTO_SUBITEM.BarCode,AUTO_SUBITEM.BarCode_Print,AUTO_SUBITEM.SaleRate,AUTO_SUBITEM.MRP,AUTO_SUBITEM.BBD,AUTO_SUBITEM.FSSAI,AUTO_SUBITEM.PKDDATE,AUTO_SUBITEM.BBDNYMD,AUTO_SUBITEM.BBDYMD,AUTO_SUBITEM.BATCHNO,AUTO_SUBITEM.WQTY,AUTO_SUBITEM.PRNTPKD FROM AUTO_SUBITEM where AUTO_SUBITEM.Firm=@Firm  and AUTO_SUBITEM.VPrint='1' and AUTO_SUBITEM.ID%2=0";
                    da = new SqlDataAdapter(query, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    i = 0;
                    foreach (DataRow dr in dt.AsEnumerable())
                    {
                        i++;
                        // The insert pre-fills the slot-2 barcode and packed date as in T50X25D,
                        // but not IFSSAI2. An unpaired row therefore prints an empty FSSAINo2.
                        string queryt = "insert into APOS_TEMPSI(IROW,ICODECOL1,IDESCCOL1,IPBCODECOL1,IPBCODECOL2,IBCODECOL1,IBCODECOL2,IRATECOL1,IMRPCOL1,IBBD1,IFSSAI1,IPKDDATE1,IPKDDATE2,IBBDNYMD1,IBBDYMD1,IBATCHNO1,IWQTY1,IPRNTPKD1,IFIRMCOL1)values(@IROW,@ICODECOL1,@IDESCCOL1,@IPBCODECOL1,@IPBCODECOL2,@IBCODECOL1,@IBCODECOL2,@IRATECOL1,@IMRPCOL1,@IBBD1,@IFSSAI1,@IPKDDATE1,@IPKDDATE2,@IBBDNYMD1,@IBBDYMD1,@IBATCHNO1,@IWQTY1,@IPRNTPKD1,@IFIRMCOL1)";
                        cmd = new SqlCommand(queryt, con);
                        cmd.Parameters.AddWithValue("@IROW", i.ToString());
                        cmd.Parameters.AddWithValue("@ICODECOL1", dr["Code"].ToString());
                        cmd.Parameters.AddWithValue("@IDESCCOL1", dr["Description"].ToString());
                        cmd.Parameters.AddWithValue("@IPBCODECOL1", dr["BarCode_Print"].ToString());
                        cmd.Parameters.AddWithValue("@IPBCODECOL2", dr["BarCode_Print"].ToString());
                        cmd.Parameters.AddWithValue("@IBCODECOL1", dr["BarCode"].ToString());
                        cmd.Parameters.AddWithValue("@IBCODECOL2", dr["BarCode"].ToString());
                        cmd.Parameters.AddWithValue("@IRATECOL1", dr["SaleRate"].ToString());
                        cmd.Parameters.AddWithValue("@IMRPCOL1", dr["MRP"].ToString());
                        cmd.Parameters.AddWithValue("@IBBD1", dr["BBD"].ToString());
                        cmd.Parameters.AddWithValue("@IFSSAI1", dr["FSSAI"].ToString());
                        cmd.Parameters.AddWithValue("@IPKDDATE1", Convert.ToDateTime(dr["PKDDATE"].ToString()));
                        cmd.Parameters.AddWithValue("@IPKDDATE2", Convert.ToDateTime(dr["PKDDATE"].ToString()));
                        cmd.Parameters.AddWithValue("@IBBDNYMD1", dr["BBDNYMD"].ToString());
                        cmd.Parameters.AddWithValue("@IBBDYMD1", dr["BBDYMD"].ToString());
                        cmd.Parameters.AddWithValue("@IBATCHNO1", dr["BATCHNO"].ToString());
                        cmd.Parameters.AddWithValue("@IWQTY1", dr["WQTY"].ToString());
                        // PRNTPKD is again stored as its text form without a C# conversion.
                        cmd.Parameters.AddWithValue("@IPRNTPKD1", dr["PRNTPKD"].ToString());
                        cmd.Parameters.AddWithValue("@IFIRMCOL1", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                    }
                    // The odd pass has the same shape as in the other two-slot branches, so the
                    // same pairing example applies.
                    query = "SELECT AUTO_SUBITEM.Code,AUTO_SUBITEM.Description,AUTO_SUBITEM.BarCode,AUTO_SUBITEM.BarCode_Print,AUTO_SUBITEM.SaleRate,AUTO_SUBITEM.MRP,AUTO_SUBITEM.BBD,AUTO_SUBITEM.FSSAI,AUTO_SUBITEM.PKDDATE,AUTO_SUBITEM.BBDNYMD,AUTO_SUBITEM.BBDYMD,AUTO_SUBITEM.BATCHNO,AUTO_SUBITEM.WQTY,AUTO_SUBITEM.PRNTPKD FROM AUTO_SUBITEM where AUTO_SUBITEM.Firm=@Firm  and AUTO_SUBITEM.VPrint='1' and AUTO_SUBITEM.ID%2=1";
                    da = new SqlDataAdapter(query, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    i = 0;
                    foreach (DataRow dr in dt.AsEnumerable())
                    {
                        i++;
                        con.Open();
                        query = "select IROW from APOS_TEMPSI where IROW=@IROW";
                        cmd = new SqlCommand(query, con);
                        cmd.Parameters.AddWithValue("@IROW", i.ToString());
                        reader = cmd.ExecuteReader();
                        // HasRows is captured while the connection is still open.
                        bool rowExists = reader != null && reader.HasRows;
                        con.Close();
                        if (rowExists)
                        {
                            // The update also sets IFSSAI2, so a paired row prints the partner's
                            // own FSSAI number.
                            query = "update  APOS_TEMPSI set ICODECOL2=@ICODECOL2,IDESCCOL2=@IDESCCOL2,IPBCODECOL2=@IPBCODECOL2,IBCODECOL2=@IBCODECOL2,IRATECOL2=@IRATECOL2,IMRPCOL2=@IMRPCOL2,IBBD2=@IBBD2,IFSSAI2=@IFSSAI2,IPKDDATE2=@IPKDDATE2,IBBDNYMD2=@IBBDNYMD2,IBBDYMD2=@IBBDYMD2,IBATCHNO2=@IBATCHNO2,IWQTY2=@IWQTY2,IPRNTPKD2=@IPRNTPKD2,IFIRMCOL2=@IFIRMCOL2 where IROW=@IROW";
                            cmd = new SqlCommand(query, con);
                            cmd.Parameters.AddWithValue("@IROW", i.ToString());
                            cmd.Parameters.AddWithValue("@ICODECOL2", dr["Code"].ToString());
                            cmd.Parameters.AddWithValue("@IDESCCOL2", dr["Description"].ToString());
                            cmd.Parameters.AddWithValue("@IPBCODECOL2", dr["BarCode_Print"].ToString());
                            cmd.Parameters.AddWithValue("@IBCODECOL2", dr["BarCode"].ToString());
                            cmd.Parameters.AddWithValue("@IRATECOL2", dr["SaleRate"].ToString());
                            cmd.Parameters.AddWithValue("@IMRPCOL2", dr["MRP"].ToString());
                            cmd.Parameters.AddWithValue("@IBBD2", dr["BBD"].ToString());
                            cmd.Parameters.AddWithValue("@IFSSAI2", dr["FSSAI"].ToString());
                            cmd.Parameters.AddWithValue("@IPKDDATE2", Convert.ToDateTime(dr["PKDDATE"].ToString()));
                            cmd.Parameters.AddWithValue("@IBBDNYMD2", dr["BBDNYMD"].ToString());
                            cmd.Parameters.AddWithValue("@IBBDYMD2", dr["BBDYMD"].ToString());
                            cmd.Parameters.AddWithValue("@IBATCHNO2", dr["BATCHNO"].ToString());
                            cmd.Parameters.AddWithValue("@IWQTY2", dr["WQTY"].ToString());
                            cmd.Parameters.AddWithValue("@IPRNTPKD2", dr["PRNTPKD"].ToString());
                            cmd.Parameters.AddWithValue("@IFIRMCOL2", firm);
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                        }
                        else
                        {
                            // The overflow insert matches the even-pass insert, duplicating the
                            // barcode and packed date into slot 2.
                            query = "insert into APOS_TEMPSI(IROW,ICODECOL1,IDESCCOL1,IPBCODECOL1,IPBCODECOL2,IBCODECOL1,IBCODECOL2,IRATECOL1,IMRPCOL1,IBBD1,IFSSAI1,IPKDDATE1,IPKDDATE2,IBBDNYMD1,IBBDYMD1,IBATCHNO1,IWQTY1,IPRNTPKD1,IFIRMCOL1)values(@IROW,@ICODECOL1,@IDESCCOL1,@IPBCODECOL1,@IPBCODECOL2,@IBCODECOL1,@IBCODECOL2,@IRATECOL1,@IMRPCOL1,@IBBD1,@IFSSAI1,@IPKDDATE1,@IPKDDATE2,@IBBDNYMD1,@IBBDYMD1,@IBATCHNO1,@IWQTY1,@IPRNTPKD1,@IFIRMCOL1)";
                            cmd = new SqlCommand(query, con);
                            cmd.Parameters.AddWithValue("@IROW", i.ToString());
                            cmd.Parameters.AddWithValue("@ICODECOL1", dr["Code"].ToString());
                            cmd.Parameters.AddWithValue("@IDESCCOL1", dr["Description"].ToString());
                            cmd.Parameters.AddWithValue("@IPBCODECOL1", dr["BarCode_Print"].ToString());
                            cmd.Parameters.AddWithValue("@IPBCODECOL2", dr["BarCode_Print"].ToString());
                            cmd.Parameters.AddWithValue("@IBCODECOL1", dr["BarCode"].ToString());
                            cmd.Parameters.AddWithValue("@IBCODECOL2", dr["BarCode"].ToString());
                            cmd.Parameters.AddWithValue("@IRATECOL1", dr["SaleRate"].ToString());
                            cmd.Parameters.AddWithValue("@IMRPCOL1", dr["MRP"].ToString());
                            cmd.Parameters.AddWithValue("@IBBD1", dr["BBD"].ToString());
                            cmd.Parameters.AddWithValue("@IFSSAI1", dr["FSSAI"].ToString());
                            cmd.Parameters.AddWithValue("@IPKDDATE1", Convert.ToDateTime(dr["PKDDATE"].ToString()));
                            cmd.Parameters.AddWithValue("@IPKDDATE2", Convert.ToDateTime(dr["PKDDATE"].ToString()));
                            cmd.Parameters.AddWithValue("@IBBDNYMD1", dr["BBDNYMD"].ToString());
                            cmd.Parameters.AddWithValue("@IBBDYMD1", dr["BBDYMD"].ToString());
                            cmd.Parameters.AddWithValue("@IBATCHNO1", dr["BATCHNO"].ToString());
                            cmd.Parameters.AddWithValue("@IWQTY1", dr["WQTY"].ToString());
                            cmd.Parameters.AddWithValue("@IPRNTPKD1", dr["PRNTPKD"].ToString());
                            cmd.Parameters.AddWithValue("@IFIRMCOL1", firm);
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                        }
                    }
                    // Column25 to Column32 extend the T50X25D read-back: FSSAI per slot, the
                    // packed dates a second time, WQTY per slot, and the PKD flags, which here are
                    // Column31 and Column32.
                    query = "select APOS_TEMPSI.IPBCODECOL1 as Column1,APOS_TEMPSI.IBCODECOL1 as Column2,APOS_TEMPSI.IDESCCOL1 as Column3,APOS_TEMPSI.IMRPCOL1 as Column4,APOS_TEMPSI.IPBCODECOL2 as Column5,APOS_TEMPSI.IBCODECOL2 as Column6,APOS_TEMPSI.IDESCCOL2 as Column7,APOS_TEMPSI.IMRPCOL2 as Column8,APOS_TEMPSI.IRATECOL1 as Column9,APOS_TEMPSI.IRATECOL2 as Column10,APOS_TEMPSI.IBBD1 as Column11,APOS_TEMPSI.IBBD2 as Column12,APOS_TEMPSI.IPKDDATE1 as Column13,APOS_TEMPSI.IPKDDATE2 as Column14,APOS_TEMPSI.IBBDNYMD1 as Column15,APOS_TEMPSI.IBBDNYMD2 as Column16,APOS_TEMPSI.IBBDYMD1 as Column17,APOS_TEMPSI.IBBDYMD2 as Column18,APOS_TEMPSI.IBATCHNO1 as Column19,APOS_TEMPSI.IBATCHNO2 as Column20,DateName(month, DateAdd(month,MONTH(APOS_TEMPSI.IPKDDATE1),-1)) as Column21, year(APOS_TEMPSI.IPKDDATE1) as Column22,DateName(month, DateAdd(month,MONTH(APOS_TEMPSI.IPKDDATE2),-1)) as Column23, year(APOS_TEMPSI.IPKDDATE2) as Column24,APOS_TEMPSI.IFSSAI1 as Column25,APOS_TEMPSI.IFSSAI2 as Column26,APOS_TEMPSI.IPKDDATE1 as Column27,APOS_TEMPSI.IPKDDATE2 as Column28,APOS_TEMPSI.IWQTY1 as Column29,APOS_TEMPSI.IWQTY2 as Column30,APOS_TEMPSI.IPRNTPKD1 as Column31,APOS_TEMPSI.IPRNTPKD2 as Column32 from APOS_TEMPSI where APOS_TEMPSI.IFIRMCOL1=@FIRM1 ";
                    da = new SqlDataAdapter(query, con);
                    da.SelectCommand.Parameters.AddWithValue("@FIRM1", firm);
                    {
                        dtn = new DataTable();
                        da.Fill(dtn);
                        if (dtn.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dtn.AsEnumerable())
                            {
                                fileErrorPath = prnpath ?? "";
                                string body = "";
                                using (FileStream fsSource = new FileStream(fileErrorPath, FileMode.Open, FileAccess.Read))
                                {
                                    using (StreamReader sr = new StreamReader(fsSource))
                                    {
                                        // Set the stream position to the beginning of the stream.
                                        sr.BaseStream.Seek(0, SeekOrigin.Begin);
                                        {
                                            body = sr.ReadToEnd().ToString();
                                            sr.Close();
                                        }
                                    }
                                    fsSource.Close();
                                }
                                // Both firm tokens get the same firm name, since every staged row
                                // belongs to one firm.
                                body = body.Replace("FIRM1", firm);
                                body = body.Replace("FIRM2", firm);
                                body = body.Replace("DESCRIPTION1", dr["Column3"].ToString());
                                body = body.Replace("DESCRIPTION2", dr["Column7"].ToString());
                                // The slot-1 barcode token follows the shared length rule; a
                                // 13-character barcode becomes !105, its first 12 characters, !100
                                // and the last character.
                                if (dr["Column2"].ToString().Length == 1)
                                {
                                    body = body.Replace("!10500746679", "!104" + dr["Column2"].ToString());
                                }
                                else if (Convert.ToInt32(dr["Column2"].ToString().Length) % 2 == 0)
                                {
                                    body = body.Replace("!10500746679", "!105" + dr["Column2"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("!10500746679", "!105" + dr["Column2"].ToString().Remove(dr["Column2"].ToString().Length - 1, 1) + "!100" + dr["Column2"].ToString().Substring(dr["Column2"].ToString().Length - 1));
                                }
                                // The slot-2 barcode follows the same rule, using the copied
                                // slot-1 barcode when no partner exists.
                                if (dr["Column6"].ToString().Length == 1)
                                {
                                    body = body.Replace("!10500746671", "!104" + dr["Column6"].ToString());
                                }
                                else if (Convert.ToInt32(dr["Column6"].ToString().Length) % 2 == 0)
                                {
                                    body = body.Replace("!10500746671", "!105" + dr["Column6"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("!10500746671", "!105" + dr["Column6"].ToString().Remove(dr["Column6"].ToString().Length - 1, 1) + "!100" + dr["Column6"].ToString().Substring(dr["Column6"].ToString().Length - 1));
                                }
                                // The bare tokens follow their prefixed forms for the substring
                                // reason given earlier.
                                body = body.Replace("00746679", dr["Column2"].ToString());
                                body = body.Replace("00746671", dr["Column6"].ToString());
                                body = body.Replace("MRP1", dr["Column4"].ToString());
                                body = body.Replace("MRP2", dr["Column8"].ToString());
                                // The RS. formatting with two decimals is as in T50X25D: empty
                                // gives RS.0.00, and 12 gives RS.12.00.
                                if (string.IsNullOrEmpty(dr["Column9"].ToString()))
                                    body = body.Replace("RATE1", "RS.0.00");
                                else
                                    body = body.Replace("RATE1", "RS." + Convert.ToDouble(dr["Column9"]).ToString("0.00"));
                                if (string.IsNullOrEmpty(dr["Column10"].ToString()))
                                    body = body.Replace("RATE2", "RS.0.00");
                                else
                                    body = body.Replace("RATE2", "RS." + Convert.ToDouble(dr["Column10"]).ToString("0.00"));
                                body = body.Replace("BBD1", dr["Column11"].ToString());
                                body = body.Replace("BBD2", dr["Column12"].ToString());
                                // The PKD flag for slot 1 is Column31 in this read-back, not
                                // Column27, which here holds the packed date.
                                if (dr["Column31"].ToString().Equals("True"))
                                {
                                    // dd/MMM/yyyy followed by ToUpper gives text such as "PKD.
                                    // 05/MAR/" plus the year. The month abbreviation comes from
                                    // the current culture before it is upper-cased.
                                    body = body.Replace("PKD1", "PKD. " + Convert.ToDateTime(dr["Column27"]).ToString("dd/MMM/yyyy").ToUpper());
                                }
                                else
                                {
                                    body = body.Replace("PKD1", "");
                                }
                                // A null IPRNTPKD2 on an unpaired row removes PKD2, as in T50X25D.
                                if (dr["Column32"].ToString().Equals("True"))
                                {
                                    body = body.Replace("PKD2", "PKD. " + Convert.ToDateTime(dr["Column28"]).ToString("dd/MMM/yyyy").ToUpper());
                                }
                                else
                                {
                                    body = body.Replace("PKD2", "");
                                }
                                // Here the B/B line is chosen by whether BBD (Column11) is empty,
                                // not BBDNYMD as in the other layouts. An empty BBD removes the
                                // token with no space left behind.
                                if (!string.IsNullOrEmpty(dr["Column11"].ToString()))
                                {
                                    body = body.Replace("B/B6MONTHS1", "B/B " + dr["Column15"].ToString() + " " + dr["Column17"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("B/B6MONTHS1", "");
                                }
                                // Slot 2 is tested on BBD2 (Column12), which stays empty for an
                                // unpaired row, so its B/B token disappears.
                                if (!string.IsNullOrEmpty(dr["Column12"].ToString()))
                                {
                                    body = body.Replace("B/B6MONTHS2", "B/B " + dr["Column16"].ToString() + " " + dr["Column18"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("B/B6MONTHS2", "");
                                }
                                // Batch tokens are always filled in this layout, so an empty batch
                                // prints BATCH followed by a space.
                                body = body.Replace("BATCH021926", "BATCH " + dr["Column19"].ToString());
                                body = body.Replace("BATCH021925", "BATCH " + dr["Column20"].ToString());
                                // The FSSAI tokens take the per-slot FSSAI columns; a DBNull value
                                // gives an empty string.
                                body = body.Replace("FSSAINo1", dr["Column25"].ToString());
                                body = body.Replace("FSSAINo2", dr["Column26"].ToString());
                                body = body.Replace("WQTY1", dr["Column29"].ToString());
                                body = body.Replace("WQTY2", dr["Column30"].ToString());
                                // The same fixed output file is deleted and rewritten before each
                                // send.
                                string fileneworder = reportpath + "PCSNPTEMPBAT.txt";
                                FileInfo filedelete = new FileInfo(fileneworder);
                                if (filedelete.Exists)//Check condition of file created or not with name & Path
                                {
                                    filedelete.Delete();
                                }
                                using (FileStream fs = new FileStream(fileneworder, FileMode.OpenOrCreate, FileAccess.Write))
                                {
                                    using (StreamWriter sw = new StreamWriter(fs))
                                    {
                                        sw.WriteLine(body);
                                    }
                                    fs.Close();
                                }
                                #region Print
                                // The same raw byte send, one call per staged row.
                                FileStream fs1 = new FileStream(fileneworder, FileMode.Open);
                                BinaryReader reader1 = new BinaryReader(fs1);
                                IntPtr ptrUnmanagedBytes = new IntPtr(0);
                                int nLengthOfByteArray = Convert.ToInt32(fs1.Length);

                                // Read contents of the file into the array. 
                                byte[] bytes = reader1.ReadBytes(nLengthOfByteArray);
                                // Allocate some unmanaged memory for those bytes. 
                                ptrUnmanagedBytes = Marshal.AllocCoTaskMem(nLengthOfByteArray);
                                // Copy the managed byte array into the unmanaged array. 
                                Marshal.Copy(bytes, 0, ptrUnmanagedBytes, nLengthOfByteArray);
                                // Send the unmanaged bytes to the printer. 
                                SendBytesToPrinter(printer, ptrUnmanagedBytes, nLengthOfByteArray);
                                // Free the unmanaged memory that you allocated earlier. 
                                Marshal.FreeCoTaskMem(ptrUnmanagedBytes);
                                fs1.Close();
                                #endregion
                            }
                        }
                        // The closing calls match the other template branches and are skipped on
                        // an exception.
                        GETQUERY();
                        DTEMPSI();
                    }
                }
                
                #endregion
                #region FSBARCODE
                // Here the staging rows come from a stored procedure instead of C# loops.
                // paircount, a form field, selects how many item slots per label (1 to 4) are read
                // back and filled.
                if (cmbPSIZE.Text.Trim().Equals("FSBARCODE"))
                {
                    // Template path, so ptype is "1".
                    ptype = "1";
                    DTEMPSI();
                    // The connection is opened by hand because ExecuteNonQuery, unlike Fill, needs
                    // an open connection.
                    con.Open();
                    // INSERTDATAFROMSUBITEMS receives the slot count and the firm. This branch
                    // inserts nothing itself, so the labels printed are whatever the procedure
                    // leaves in APOS_TEMPSI with IFIRMCOL1 equal to firm.
                    cmd = new SqlCommand("INSERTDATAFROMSUBITEMS", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The second argument of AddWithValue is the initial value, not a type. The
                    // SqlDbType member is stored first and immediately replaced through .Value, so
                    // the parameter carries paircount, with its type inferred from that int.
                    cmd.Parameters.AddWithValue("@pairCount", SqlDbType.Int).Value = paircount;
                    // The same pattern applies here: firm replaces the enum value, and the
                    // parameter type is inferred from the string.
                    cmd.Parameters.AddWithValue("@Firm", SqlDbType.NVarChar).Value = firm;
                    cmd.ExecuteNonQuery();
                    con.Close();
                    string query1 = "";
                    // The read-back query has to match the slot count. A value of 1 reads slot 1,
                    // 2 and 3 read that many slots, and any other value, including 0 or 5, falls
                    // to the four-slot query.
                    if (paircount == 1)
                    {
                        // The FSSAI columns are aliased by name, not number, and Column27 is the
                        // PKD flag for this single-slot read.
                        query1 = "select APOS_TEMPSI.IPBCODECOL1 as Column1,APOS_TEMPSI.IBCODECOL1 as Column2,APOS_TEMPSI.IDESCCOL1 as Column3,APOS_TEMPSI.IMRPCOL1 as Column4,APOS_TEMPSI.IRATECOL1 as Column9,APOS_TEMPSI.IBBD1 as Column11,APOS_TEMPSI.IPKDDATE1 as Column13,APOS_TEMPSI.IBBDNYMD1 as Column15,APOS_TEMPSI.IBBDYMD1 as Column17,APOS_TEMPSI.IBATCHNO1 as Column19,DateName(month, DateAdd(month,MONTH(APOS_TEMPSI.IPKDDATE1),-1)) as Column21, year(APOS_TEMPSI.IPKDDATE1) as Column22,APOS_TEMPSI.IWQTY1 as Column25,APOS_TEMPSI.IPRNTPKD1 as Column27,APOS_TEMPSI.IFSSAI1 as ColumnFssai1 from APOS_TEMPSI where APOS_TEMPSI.IFIRMCOL1=@FIRM1 ";
                    }
                    else if (paircount == 2)
                    {
                        // The two-slot query reuses the T50X25D numbering for Column1 to Column28
                        // and adds the FSSAI columns by name.
                        query1 = "select APOS_TEMPSI.IPBCODECOL1 as Column1,APOS_TEMPSI.IBCODECOL1 as Column2,APOS_TEMPSI.IDESCCOL1 as Column3,APOS_TEMPSI.IMRPCOL1 as Column4,APOS_TEMPSI.IPBCODECOL2 as Column5,APOS_TEMPSI.IBCODECOL2 as Column6,APOS_TEMPSI.IDESCCOL2 as Column7,APOS_TEMPSI.IMRPCOL2 as Column8,APOS_TEMPSI.IRATECOL1 as Column9,APOS_TEMPSI.IRATECOL2 as Column10,APOS_TEMPSI.IBBD1 as Column11,APOS_TEMPSI.IBBD2 as Column12,APOS_TEMPSI.IPKDDATE1 as Column13,APOS_TEMPSI.IPKDDATE2 as Column14,APOS_TEMPSI.IBBDNYMD1 as Column15,APOS_TEMPSI.IBBDNYMD2 as Column16,APOS_TEMPSI.IBBDYMD1 as Column17,APOS_TEMPSI.IBBDYMD2 as Column18,APOS_TEMPSI.IBATCHNO1 as Column19,APOS_TEMPSI.IBATCHNO2 as Column20,DateName(month, DateAdd(month,MONTH(APOS_TEMPSI.IPKDDATE1),-1)) as Column21, year(APOS_TEMPSI.IPKDDATE1) as Column22,DateName(month, DateAdd(month,MONTH(APOS_TEMPSI.IPKDDATE2),-1)) as Column23, year(APOS_TEMPSI.IPKDDATE2) as Column24,APOS_TEMPSI.IWQTY1 as Column25,APOS_TEMPSI.IWQTY2 as Column26,APOS_TEMPSI.IPRNTPKD1 as Column27,APOS_TEMPSI.IPRNTPKD2 as Column28,APOS_TEMPSI.IFSSAI1 as ColumnFssai1,APOS_TEMPSI.IFSSAI2 as ColumnFssai2 from APOS_TEMPSI where APOS_TEMPSI.IFIRMCOL1=@FIRM1";
                    }
                    else if (paircount == 3)
                    {
                        // Slot 3 is read as Column29 to Column42. The block runs print barcode,
                        // barcode, description, MRP, rate, BBD, packed date, BBDNYMD, BBDYMD,
                        // batch, month name, year, WQTY and PKD flag.
                        query1 = "select APOS_TEMPSI.IPBCODECOL1 as Column1,APOS_TEMPSI.IBCODECOL1 as Column2,APOS_TEMPSI.IDESCCOL1 as Column3,APOS_TEMPSI.IMRPCOL1 as Column4,APOS_TEMPSI.IPBCODECOL2 as Column5,APOS_TEMPSI.IBCODECOL2 as Column6,APOS_TEMPSI.IDESCCOL2 as Column7,APOS_TEMPSI.IMRPCOL2 as Column8,APOS_TEMPSI.IRATECOL1 as Column9,APOS_TEMPSI.IRATECOL2 as Column10,APOS_TEMPSI.IBBD1 as Column11,APOS_TEMPSI.IBBD2 as Column12,APOS_TEMPSI.IPKDDATE1 as Column13,APOS_TEMPSI.IPKDDATE2 as Column14,APOS_TEMPSI.IBBDNYMD1 as Column15,APOS_TEMPSI.IBBDNYMD2 as Column16,APOS_TEMPSI.IBBDYMD1 as Column17,APOS_TEMPSI.IBBDYMD2 as Column18,APOS_TEMPSI.IBATCHNO1 as Column19,APOS_TEMPSI.IBATCHNO2 as Column20,DateName(month, DateAdd(month,MONTH(APOS_TEMPSI.IPKDDATE1),-1)) as Column21, year(APOS_TEMPSI.IPKDDATE1) as Column22,DateName(month, DateAdd(month,MONTH(APOS_TEMPSI.IPKDDATE2),-1)) as Column23, year(APOS_TEMPSI.IPKDDATE2) as Column24,APOS_TEMPSI.IWQTY1 as Column25,APOS_TEMPSI.IWQTY2 as Column26,APOS_TEMPSI.IPRNTPKD1 as Column27,APOS_TEMPSI.IPRNTPKD2 as Column28,APOS_TEMPSI.IPBCODECOL3 as Column29,APOS_TEMPSI.IBCODECOL3 as Column30,APOS_TEMPSI.IDESCCOL3 as Column31,APOS_TEMPSI.IMRPCOL3 as Column32,APOS_TEMPSI.IRATECOL3 as Column33,APOS_TEMPSI.IBBD3 as Column34,APOS_TEMPSI.IPKDDATE3 as Column35,APOS_TEMPSI.IBBDNYMD3 as Column36,APOS_TEMPSI.IBBDYMD3 as Column37,APOS_TEMPSI.IBATCHNO3 as Column38,DateName(month, DateAdd(month,MONTH(APOS_TEMPSI.IPKDDATE3),-1)) as Column39, year(APOS_TEMPSI.IPKDDATE3) as Column40,APOS_TEMPSI.IWQTY3 as Column41,APOS_TEMPSI.IPRNTPKD3 as Column42,APOS_TEMPSI.IFSSAI1 as ColumnFssai1,APOS_TEMPSI.IFSSAI2 as ColumnFssai2,APOS_TEMPSI.IFSSAI3 as ColumnFssai3 from APOS_TEMPSI where APOS_TEMPSI.IFIRMCOL1=@FIRM1";
                    }
                    else
                    {
                        // Slot 4 is read as Column43 to Column56 in the same order as slot 3, so
                        // each fourth-slot value sits 14 columns after its third-slot counterpart.
                        query1 = "select APOS_TEMPSI.IPBCODECOL1 as Column1,APOS_TEMPSI.IBCODECOL1 as Column2,APOS_TEMPSI.IDESCCOL1 as Column3,APOS_TEMPSI.IMRPCOL1 as Column4,APOS_TEMPSI.IPBCODECOL2 as Column5,APOS_TEMPSI.IBCODECOL2 as Column6,APOS_TEMPSI.IDESCCOL2 as Column7,APOS_TEMPSI.IMRPCOL2 as Column8,APOS_TEMPSI.IRATECOL1 as Column9,APOS_TEMPSI.IRATECOL2 as Column10,APOS_TEMPSI.IBBD1 as Column11,APOS_TEMPSI.IBBD2 as Column12,APOS_TEMPSI.IPKDDATE1 as Column13,APOS_TEMPSI.IPKDDATE2 as Column14,APOS_TEMPSI.IBBDNYMD1 as Column15,APOS_TEMPSI.IBBDNYMD2 as Column16,APOS_TEMPSI.IBBDYMD1 as Column17,APOS_TEMPSI.IBBDYMD2 as Column18,APOS_TEMPSI.IBATCHNO1 as Column19,APOS_TEMPSI.IBATCHNO2 as Column20,DateName(month, DateAdd(month,MONTH(APOS_TEMPSI.IPKDDATE1),-1)) as Column21, year(APOS_TEMPSI.IPKDDATE1) as Column22,DateName(month, DateAdd(month,MONTH(APOS_TEMPSI.IPKDDATE2),-1)) as Column23, year(APOS_TEMPSI.IPKDDATE2) as Column24,APOS_TEMPSI.IWQTY1 as Column25,APOS_TEMPSI.IWQTY2 as Column26,APOS_TEMPSI.IPRNTPKD1 as Column27,APOS_TEMPSI.IPRNTPKD2 as Column28,APOS_TEMPSI.IPBCODECOL3 as Column29,APOS_TEMPSI.IBCODECOL3 as Column30,APOS_TEMPSI.IDESCCOL3 as Column31,APOS_TEMPSI.IMRPCOL3 as Column32,APOS_TEMPSI.IRATECOL3 as Column33,APOS_TEMPSI.IBBD3 as Column34,APOS_TEMPSI.IPKDDATE3 as Column35,APOS_TEMPSI.IBBDNYMD3 as Column36,APOS_TEMPSI.IBBDYMD3 as Column37,APOS_TEMPSI.IBATCHNO3 as Column38,DateName(month, DateAdd(month,MONTH(APOS_TEMPSI.IPKDDATE3),-1)) as Column39, year(APOS_TEMPSI.IPKDDATE3) as Column40,APOS_TEMPSI.IWQTY3 as Column41,APOS_TEMPSI.IPRNTPKD3 as Column42,APOS_TEMPSI.IPBCODECOL4 as Column43,APOS_TEMPSI.IBCODECOL4 as Column44,APOS_TEMPSI.IDESCCOL4 as Column45,APOS_TEMPSI.IMRPCOL4 as Column46,APOS_TEMPSI.IRATECOL4 as Column47,APOS_TEMPSI.IBBD4 as Column48,APOS_TEMPSI.IPKDDATE4 as Column49,APOS_TEMPSI.IBBDNYMD4 as Column50,APOS_TEMPSI.IBBDYMD4 as Column51,APOS_TEMPSI.IBATCHNO4 as Column52,DateName(month, DateAdd(month,MONTH(APOS_TEMPSI.IPKDDATE4),-1)) as Column53, year(APOS_TEMPSI.IPKDDATE4) as Column54,APOS_TEMPSI.IWQTY4 as Column55,APOS_TEMPSI.IPRNTPKD4 as Column56,APOS_TEMPSI.IFSSAI1 as ColumnFssai1,APOS_TEMPSI.IFSSAI2 as ColumnFssai2,APOS_TEMPSI.IFSSAI3 as ColumnFssai3,APOS_TEMPSI.IFSSAI4 as ColumnFssai4 from APOS_TEMPSI where APOS_TEMPSI.IFIRMCOL1=@FIRM1";
                    }
                    da = new SqlDataAdapter(query1, con);
                    da.SelectCommand.Parameters.AddWithValue("@FIRM1", firm);
                    // dt1 is a local table here, while the other branches use the dt and dtn
                    // fields.
                    DataTable dt1 = new DataTable();
                    da.Fill(dt1);
                    // The same paircount tests pick the matching fill code, so an unmatched value
                    // again uses the four-slot code, in line with the query chosen above.
                    if (dt1.Rows.Count > 0)
                    {
                        if (paircount == 1)
                        {
                            // With one slot per row, each staged row is one single-item label.
                            foreach (DataRow dr in dt1.AsEnumerable())
                            {
                                // The template is read fresh per row; a null prnpath fails as in
                                // the other layouts.
                                fileErrorPath = prnpath ?? "";
                                string body = "";
                                using (FileStream fsSource = new FileStream(fileErrorPath, FileMode.Open, FileAccess.Read))
                                {
                                    using (StreamReader sr = new StreamReader(fsSource))
                                    {
                                        // Set the stream position to the beginning of the stream.
                                        sr.BaseStream.Seek(0, SeekOrigin.Begin);
                                        {
                                            body = sr.ReadToEnd().ToString();
                                            sr.Close();
                                        }
                                    }
                                    fsSource.Close();
                                }
                                // The one-slot template is filled only with slot-1 tokens.
                                body = body.Replace("FIRM1", firm);
                                body = body.Replace("DESCRIPTION1", dr["Column3"].ToString());
                                // The barcode length rule is as before; 12345 becomes
                                // !1051234!1005.
                                if (dr["Column2"].ToString().Length == 1)
                                {
                                    body = body.Replace("!10500746679", "!104" + dr["Column2"].ToString());
                                }
                                else if (Convert.ToInt32(dr["Column2"].ToString().Length) % 2 == 0)
                                {
                                    body = body.Replace("!10500746679", "!105" + dr["Column2"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("!10500746679", "!105" + dr["Column2"].ToString().Remove(dr["Column2"].ToString().Length - 1, 1) + "!100" + dr["Column2"].ToString().Substring(dr["Column2"].ToString().Length - 1));
                                }
                                // The bare token is replaced after its prefixed form.
                                body = body.Replace("00746679", dr["Column2"].ToString());
                                body = body.Replace("MRP1", dr["Column4"].ToString());
                                // In the one-slot layout the rate goes in as stored, without the
                                // RS. prefix the multi-slot FSBARCODE layouts add.
                                body = body.Replace("RATE1", dr["Column9"].ToString());
                                body = body.Replace("BBD1", dr["Column11"].ToString());
                                // This layout fills the IPKDDATE1 token with a numeric dd/MM/yyyy
                                // date, while the multi-slot FSBARCODE layouts fill PKD tokens
                                // with month name and year.
                                if (dr["Column27"].ToString().Equals("True"))
                                {
                                    body = body.Replace("IPKDDATE1", "PKD. " + Convert.ToDateTime(dr["Column13"]).ToString("dd/MM/yyyy"));
                                }
                                else
                                {
                                    body = body.Replace("IPKDDATE1", "");
                                }

                                // An empty BBDNYMD leaves a single space in place of the B/B
                                // token.
                                if (!string.IsNullOrEmpty(dr["Column15"].ToString()))
                                {
                                    body = body.Replace("B/B6MONTHS1", "B/B " + dr["Column15"].ToString() + " " + dr["Column17"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("B/B6MONTHS1", " ");
                                }

                                // Two spaces follow BATCH here, as in the T50X25S layout.
                                body = body.Replace("BATCH021926", "BATCH  " + dr["Column19"].ToString());

                                // FSSAINo1 comes from the named FSSAI column of this read-back.
                                body = body.Replace("FSSAINo1", dr["ColumnFssai1"].ToString());
                                body = body.Replace("WQTY1", dr["Column25"].ToString());
                                // The same fixed output file is deleted and rewritten before the
                                // send.
                                string fileneworder = reportpath + "PCSNPTEMPBAT.txt";
                                FileInfo filedelete = new FileInfo(fileneworder);
                                if (filedelete.Exists)//Check condition of file created or not with name & Path
                                {
                                    filedelete.Delete();
                                }
                                using (FileStream fs = new FileStream(fileneworder, FileMode.OpenOrCreate, FileAccess.Write))
                                {
                                    using (StreamWriter sw = new StreamWriter(fs))
                                    {
                                        sw.WriteLine(body);
                                    }
                                    fs.Close();
                                }
                                #region Print
                                // One raw send per staged row.
                                FileStream fs1 = new FileStream(fileneworder, FileMode.Open);
                                BinaryReader reader1 = new BinaryReader(fs1);
                                IntPtr ptrUnmanagedBytes = new IntPtr(0);
                                int nLengthOfByteArray = Convert.ToInt32(fs1.Length);

                                // Read contents of the file into the array. 
                                byte[] bytes = reader1.ReadBytes(nLengthOfByteArray);
                                // Allocate some unmanaged memory for those bytes. 
                                ptrUnmanagedBytes = Marshal.AllocCoTaskMem(nLengthOfByteArray);
                                // Copy the managed byte array into the unmanaged array. 
                                Marshal.Copy(bytes, 0, ptrUnmanagedBytes, nLengthOfByteArray);
                                // Send the unmanaged bytes to the printer. 
                                SendBytesToPrinter(printer, ptrUnmanagedBytes, nLengthOfByteArray);
                                // Free the unmanaged memory that you allocated earlier. 
                                Marshal.FreeCoTaskMem(ptrUnmanagedBytes);
                                fs1.Close();
                                #endregion
                            }
                        }
                        else if (paircount == 2)
                        {
                            // The two-slot fill matches the T50X25D code, except that FSSAI tokens
                            // are also filled.
                            foreach (DataRow dr in dt1.AsEnumerable())
                            {
                                fileErrorPath = prnpath ?? "";
                                string body = "";
                                using (FileStream fsSource = new FileStream(fileErrorPath, FileMode.Open, FileAccess.Read))
                                {
                                    using (StreamReader sr = new StreamReader(fsSource))
                                    {
                                        // Set the stream position to the beginning of the stream.
                                        sr.BaseStream.Seek(0, SeekOrigin.Begin);
                                        {
                                            body = sr.ReadToEnd().ToString();
                                            sr.Close();
                                        }
                                    }
                                    fsSource.Close();
                                }
                                // The firm name fills both firm tokens.
                                body = body.Replace("FIRM1", firm);
                                body = body.Replace("FIRM2", firm);
                                body = body.Replace("DESCRIPTION1", dr["Column3"].ToString());
                                body = body.Replace("DESCRIPTION2", dr["Column7"].ToString());
                                // Slot 1's barcode goes through the length rule; 8901 becomes
                                // !1058901.
                                if (dr["Column2"].ToString().Length == 1)
                                {
                                    body = body.Replace("!10500746679", "!104" + dr["Column2"].ToString());
                                }
                                else if (Convert.ToInt32(dr["Column2"].ToString().Length) % 2 == 0)
                                {
                                    body = body.Replace("!10500746679", "!105" + dr["Column2"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("!10500746679", "!105" + dr["Column2"].ToString().Remove(dr["Column2"].ToString().Length - 1, 1) + "!100" + dr["Column2"].ToString().Substring(dr["Column2"].ToString().Length - 1));
                                }
                                // Slot 2's barcode goes through the same rule. What an empty slot
                                // 2 holds depends on the rows the procedure wrote.
                                if (dr["Column6"].ToString().Length == 1)
                                {
                                    body = body.Replace("!10500746671", "!104" + dr["Column6"].ToString());
                                }
                                else if (Convert.ToInt32(dr["Column6"].ToString().Length) % 2 == 0)
                                {
                                    body = body.Replace("!10500746671", "!105" + dr["Column6"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("!10500746671", "!105" + dr["Column6"].ToString().Remove(dr["Column6"].ToString().Length - 1, 1) + "!100" + dr["Column6"].ToString().Substring(dr["Column6"].ToString().Length - 1));
                                }
                                // The bare tokens follow the prefixed forms so that substring
                                // replacement cannot break them.
                                body = body.Replace("00746679", dr["Column2"].ToString());
                                body = body.Replace("00746671", dr["Column6"].ToString());
                                body = body.Replace("MRP1", dr["Column4"].ToString());
                                body = body.Replace("MRP2", dr["Column8"].ToString());
                                // Rates are formatted as RS. with two decimals in the current
                                // culture: empty gives RS.0.00, and 9.999 rounds to RS.10.00.
                                if (string.IsNullOrEmpty(dr["Column9"].ToString()))
                                    body = body.Replace("RATE1", "RS.0.00");
                                else
                                    body = body.Replace("RATE1", "RS." + Convert.ToDouble(dr["Column9"]).ToString("0.00"));
                                if (string.IsNullOrEmpty(dr["Column10"].ToString()))
                                    body = body.Replace("RATE2", "RS.0.00");
                                else
                                    body = body.Replace("RATE2", "RS." + Convert.ToDouble(dr["Column10"]).ToString("0.00"));
                                body = body.Replace("BBD1", dr["Column11"].ToString());
                                body = body.Replace("BBD2", dr["Column12"].ToString());
                                // Only the exact text True prints the month-name PKD line for a
                                // slot.
                                if (dr["Column27"].ToString().Equals("True"))
                                {
                                    body = body.Replace("PKD1", "PKD. " + dr["Column21"].ToString().ToUpper() + "/" + dr["Column22"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("PKD1", "");
                                }
                                if (dr["Column28"].ToString().Equals("True"))
                                {
                                    body = body.Replace("PKD2", "PKD. " + dr["Column23"].ToString().ToUpper() + "/" + dr["Column24"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("PKD2", "");
                                }
                                // The B/B tokens are tested on BBDNYMD per slot and become a
                                // single space when it is empty.
                                if (!string.IsNullOrEmpty(dr["Column15"].ToString()))
                                {
                                    body = body.Replace("B/B6MONTHS1", "B/B " + dr["Column15"].ToString() + " " + dr["Column17"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("B/B6MONTHS1", " ");
                                }
                                if (!string.IsNullOrEmpty(dr["Column16"].ToString()))
                                {
                                    body = body.Replace("B/B6MONTHS2", "B/B " + dr["Column16"].ToString() + " " + dr["Column18"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("B/B6MONTHS2", " ");
                                }
                                // Batch tokens become a single space when the batch number is
                                // empty.
                                if (!string.IsNullOrEmpty(dr["Column19"].ToString()))
                                {
                                    body = body.Replace("BATCH021926", "BATCH " + dr["Column19"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("BATCH021926", " ");
                                }
                                if (!string.IsNullOrEmpty(dr["Column20"].ToString()))
                                {
                                    body = body.Replace("BATCH021925", "BATCH " + dr["Column20"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("BATCH021925", " ");
                                }
                                // The FSSAI tokens for both slots come from the named columns.
                                body = body.Replace("FSSAINo1", dr["ColumnFssai1"].ToString());
                                body = body.Replace("FSSAINo2", dr["ColumnFssai2"].ToString());

                                body = body.Replace("WQTY1", dr["Column25"].ToString());
                                body = body.Replace("WQTY2", dr["Column26"].ToString());
                                // The same fixed output file is used, with the delete-then-write
                                // sequence.
                                string fileneworder = reportpath + "PCSNPTEMPBAT.txt";
                                FileInfo filedelete = new FileInfo(fileneworder);
                                if (filedelete.Exists)//Check condition of file created or not with name & Path
                                {
                                    filedelete.Delete();
                                }
                                using (FileStream fs = new FileStream(fileneworder, FileMode.OpenOrCreate, FileAccess.Write))
                                {
                                    using (StreamWriter sw = new StreamWriter(fs))
                                    {
                                        sw.WriteLine(body);
                                    }
                                    fs.Close();
                                }

                                #region Print
                                // One raw send per staged row.
                                FileStream fs1 = new FileStream(fileneworder, FileMode.Open);
                                BinaryReader reader1 = new BinaryReader(fs1);
                                IntPtr ptrUnmanagedBytes = new IntPtr(0);
                                int nLengthOfByteArray = Convert.ToInt32(fs1.Length);

                                // Read contents of the file into the array. 
                                byte[] bytes = reader1.ReadBytes(nLengthOfByteArray);
                                // Allocate some unmanaged memory for those bytes. 
                                ptrUnmanagedBytes = Marshal.AllocCoTaskMem(nLengthOfByteArray);
                                // Copy the managed byte array into the unmanaged array. 
                                Marshal.Copy(bytes, 0, ptrUnmanagedBytes, nLengthOfByteArray);
                                // Send the unmanaged bytes to the printer. 
                                SendBytesToPrinter(printer, ptrUnmanagedBytes, nLengthOfByteArray);
                                // Free the unmanaged memory that you allocated earlier. 
                                Marshal.FreeCoTaskMem(ptrUnmanagedBytes);
                                fs1.Close();
                                #endregion
                            }
                        }
                        else if (paircount == 3)
                        {
                            // Three-slot layout. Slot 3 adds its own firm, description, barcode,
                            // MRP, rate, BBD, PKD, B/B, batch, FSSAI and WQTY tokens.
                            foreach (DataRow dr in dt1.AsEnumerable())
                            {
                                fileErrorPath = prnpath ?? "";
                                string body = "";
                                using (FileStream fsSource = new FileStream(fileErrorPath, FileMode.Open, FileAccess.Read))
                                {
                                    using (StreamReader sr = new StreamReader(fsSource))
                                    {
                                        // Set the stream position to the beginning of the stream.
                                        sr.BaseStream.Seek(0, SeekOrigin.Begin);
                                        {
                                            body = sr.ReadToEnd().ToString();
                                            sr.Close();
                                        }
                                    }
                                    fsSource.Close();
                                }
                                // FIRM1 to FIRM3 all receive the same firm name.
                                body = body.Replace("FIRM1", firm);
                                body = body.Replace("FIRM2", firm);
                                body = body.Replace("FIRM3", firm);
                                body = body.Replace("DESCRIPTION1", dr["Column3"].ToString());
                                body = body.Replace("DESCRIPTION2", dr["Column7"].ToString());
                                // Slot 3's description is Column31 in the three-slot numbering.
                                body = body.Replace("DESCRIPTION3", dr["Column31"].ToString());
                                // Slot 1's barcode follows the length rule; 7 becomes !1047.
                                if (dr["Column2"].ToString().Length == 1)
                                {
                                    body = body.Replace("!10500746679", "!104" + dr["Column2"].ToString());
                                }
                                else if (Convert.ToInt32(dr["Column2"].ToString().Length) % 2 == 0)
                                {
                                    body = body.Replace("!10500746679", "!105" + dr["Column2"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("!10500746679", "!105" + dr["Column2"].ToString().Remove(dr["Column2"].ToString().Length - 1, 1) + "!100" + dr["Column2"].ToString().Substring(dr["Column2"].ToString().Length - 1));
                                }
                                // Slot 2's barcode follows the same rule.
                                if (dr["Column6"].ToString().Length == 1)
                                {
                                    body = body.Replace("!10500746671", "!104" + dr["Column6"].ToString());
                                }
                                else if (Convert.ToInt32(dr["Column6"].ToString().Length) % 2 == 0)
                                {
                                    body = body.Replace("!10500746671", "!105" + dr["Column6"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("!10500746671", "!105" + dr["Column6"].ToString().Remove(dr["Column6"].ToString().Length - 1, 1) + "!100" + dr["Column6"].ToString().Substring(dr["Column6"].ToString().Length - 1));
                                }
                                // Slot 3's barcode (Column30) gets the same rule in its own
                                // prefixed token. An 11-character barcode becomes !105, its first
                                // 10 characters, !100 and the last character.
                                if (dr["Column30"].ToString().Length == 1)
                                {
                                    body = body.Replace("!10500746672", "!104" + dr["Column30"].ToString());
                                }
                                else if (Convert.ToInt32(dr["Column30"].ToString().Length) % 2 == 0)
                                {
                                    body = body.Replace("!10500746672", "!105" + dr["Column30"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("!10500746672", "!105" + dr["Column30"].ToString().Remove(dr["Column30"].ToString().Length - 1, 1) + "!100" + dr["Column30"].ToString().Substring(dr["Column30"].ToString().Length - 1));
                                }
                                // The three bare tokens are replaced only after all three prefixed
                                // forms.
                                body = body.Replace("00746679", dr["Column2"].ToString());
                                body = body.Replace("00746671", dr["Column6"].ToString());
                                body = body.Replace("00746672", dr["Column30"].ToString());
                                body = body.Replace("MRP1", dr["Column4"].ToString());
                                body = body.Replace("MRP2", dr["Column8"].ToString());
                                // Slot 3's MRP is Column32, inserted as stored.
                                body = body.Replace("MRP3", dr["Column32"].ToString());
                                if (string.IsNullOrEmpty(dr["Column9"].ToString()))
                                    body = body.Replace("RATE1", "RS.0.00");
                                else
                                    body = body.Replace("RATE1", "RS." + Convert.ToDouble(dr["Column9"]).ToString("0.00"));
                                if (string.IsNullOrEmpty(dr["Column10"].ToString()))
                                    body = body.Replace("RATE2", "RS.0.00");
                                else
                                    body = body.Replace("RATE2", "RS." + Convert.ToDouble(dr["Column10"]).ToString("0.00"));
                                // Slot 3's rate is Column33, formatted like the others; empty
                                // gives RS.0.00.
                                if (string.IsNullOrEmpty(dr["Column33"].ToString()))
                                    body = body.Replace("RATE3", "RS.0.00");
                                else
                                    body = body.Replace("RATE3", "RS." + Convert.ToDouble(dr["Column33"]).ToString("0.00"));
                                body = body.Replace("BBD1", dr["Column11"].ToString());
                                body = body.Replace("BBD2", dr["Column12"].ToString());
                                // Slot 3's BBD is Column34.
                                body = body.Replace("BBD3", dr["Column34"].ToString());
                                if (dr["Column27"].ToString().Equals("True"))
                                {
                                    body = body.Replace("PKD1", "PKD. " + dr["Column21"].ToString().ToUpper() + "/" + dr["Column22"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("PKD1", "");
                                }
                                if (dr["Column28"].ToString().Equals("True"))
                                {
                                    body = body.Replace("PKD2", "PKD. " + dr["Column23"].ToString().ToUpper() + "/" + dr["Column24"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("PKD2", "");
                                }
                                // Slot 3's PKD flag is Column42, its month name Column39 and its
                                // year Column40.
                                if (dr["Column42"].ToString().Equals("True"))
                                {
                                    body = body.Replace("PKD3", "PKD. " + dr["Column39"].ToString().ToUpper() + "/" + dr["Column40"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("PKD3", "");
                                }
                                if (!string.IsNullOrEmpty(dr["Column15"].ToString()))
                                {
                                    body = body.Replace("B/B6MONTHS1", "B/B " + dr["Column15"].ToString() + " " + dr["Column17"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("B/B6MONTHS1", " ");
                                }
                                if (!string.IsNullOrEmpty(dr["Column16"].ToString()))
                                {
                                    body = body.Replace("B/B6MONTHS2", "B/B " + dr["Column16"].ToString() + " " + dr["Column18"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("B/B6MONTHS2", " ");
                                }
                                // Slot 3's B/B text uses Column36 and Column37 and becomes a
                                // single space when Column36 is empty.
                                if (!string.IsNullOrEmpty(dr["Column36"].ToString()))
                                {
                                    body = body.Replace("B/B6MONTHS3", "B/B " + dr["Column36"].ToString() + " " + dr["Column37"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("B/B6MONTHS3", " ");
                                }
                                if (!string.IsNullOrEmpty(dr["Column19"].ToString()))
                                {
                                    body = body.Replace("BATCH021926", "BATCH " + dr["Column19"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("BATCH021926", " ");
                                }
                                if (!string.IsNullOrEmpty(dr["Column20"].ToString()))
                                {
                                    body = body.Replace("BATCH021925", "BATCH " + dr["Column20"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("BATCH021925", " ");
                                }
                                // BATCH021927 is the slot-3 batch token, set to a single space
                                // when the batch is empty.
                                if (!string.IsNullOrEmpty(dr["Column38"].ToString()))
                                {
                                    body = body.Replace("BATCH021927", "BATCH " + dr["Column38"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("BATCH021927", " ");
                                }
                                // Each slot's FSSAI token takes its named column.
                                body = body.Replace("FSSAINo1", dr["ColumnFssai1"].ToString());
                                body = body.Replace("FSSAINo2", dr["ColumnFssai2"].ToString());
                                body = body.Replace("FSSAINo3", dr["ColumnFssai3"].ToString());
                                body = body.Replace("WQTY1", dr["Column25"].ToString());
                                body = body.Replace("WQTY2", dr["Column26"].ToString());
                                // Slot 3's WQTY is Column41.
                                body = body.Replace("WQTY3", dr["Column41"].ToString());
                                // The same fixed output file is deleted and rewritten before each
                                // send.
                                string fileneworder = reportpath + "PCSNPTEMPBAT.txt";
                                FileInfo filedelete = new FileInfo(fileneworder);
                                if (filedelete.Exists)//Check condition of file created or not with name & Path
                                {
                                    filedelete.Delete();
                                }
                                using (FileStream fs = new FileStream(fileneworder, FileMode.OpenOrCreate, FileAccess.Write))
                                {
                                    using (StreamWriter sw = new StreamWriter(fs))
                                    {
                                        sw.WriteLine(body);
                                    }
                                    fs.Close();
                                }

                                #region Print
                                // One raw send per staged row.
                                FileStream fs1 = new FileStream(fileneworder, FileMode.Open);
                                BinaryReader reader1 = new BinaryReader(fs1);
                                IntPtr ptrUnmanagedBytes = new IntPtr(0);
                                int nLengthOfByteArray = Convert.ToInt32(fs1.Length);

                                // Read contents of the file into the array. 
                                byte[] bytes = reader1.ReadBytes(nLengthOfByteArray);
                                // Allocate some unmanaged memory for those bytes. 
                                ptrUnmanagedBytes = Marshal.AllocCoTaskMem(nLengthOfByteArray);
                                // Copy the managed byte array into the unmanaged array. 
                                Marshal.Copy(bytes, 0, ptrUnmanagedBytes, nLengthOfByteArray);
                                // Send the unmanaged bytes to the printer. 
                                SendBytesToPrinter(printer, ptrUnmanagedBytes, nLengthOfByteArray);
                                // Free the unmanaged memory that you allocated earlier. 
                                Marshal.FreeCoTaskMem(ptrUnmanagedBytes);
                                fs1.Close();
                                #endregion
                            }
                        }
                        else
                        {
                            // Four-slot layout, also used for any paircount other than 1, 2 or 3.
                            // It extends the three-slot code with slot 4's tokens from Column43 to
                            // Column56.
                            foreach (DataRow dr in dt1.AsEnumerable())
                            {
                                fileErrorPath = prnpath ?? "";
                                string body = "";
                                using (FileStream fsSource = new FileStream(fileErrorPath, FileMode.Open, FileAccess.Read))
                                {
                                    using (StreamReader sr = new StreamReader(fsSource))
                                    {
                                        // Set the stream position to the beginning of the stream.
                                        sr.BaseStream.Seek(0, SeekOrigin.Begin);
                                        {
                                            body = sr.ReadToEnd().ToString();
                                            sr.Close();
                                        }
                                    }
                                    fsSource.Close();
                                }
                                // All four firm tokens get the same firm name.
                                body = body.Replace("FIRM1", firm);
                                body = body.Replace("FIRM2", firm);
                                body = body.Replace("FIRM3", firm);
                                body = body.Replace("FIRM4", firm);
                                body = body.Replace("DESCRIPTION1", dr["Column3"].ToString());
                                body = body.Replace("DESCRIPTION2", dr["Column7"].ToString());
                                body = body.Replace("DESCRIPTION3", dr["Column31"].ToString());
                                // Slot 4's description is Column45.
                                body = body.Replace("DESCRIPTION4", dr["Column45"].ToString());
                                // Slot 1's barcode goes through the length rule.
                                if (dr["Column2"].ToString().Length == 1)
                                {
                                    body = body.Replace("!10500746679", "!104" + dr["Column2"].ToString());
                                }
                                else if (Convert.ToInt32(dr["Column2"].ToString().Length) % 2 == 0)
                                {
                                    body = body.Replace("!10500746679", "!105" + dr["Column2"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("!10500746679", "!105" + dr["Column2"].ToString().Remove(dr["Column2"].ToString().Length - 1, 1) + "!100" + dr["Column2"].ToString().Substring(dr["Column2"].ToString().Length - 1));
                                }
                                // Slot 2's barcode goes through the same rule.
                                if (dr["Column6"].ToString().Length == 1)
                                {
                                    body = body.Replace("!10500746671", "!104" + dr["Column6"].ToString());
                                }
                                else if (Convert.ToInt32(dr["Column6"].ToString().Length) % 2 == 0)
                                {
                                    body = body.Replace("!10500746671", "!105" + dr["Column6"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("!10500746671", "!105" + dr["Column6"].ToString().Remove(dr["Column6"].ToString().Length - 1, 1) + "!100" + dr["Column6"].ToString().Substring(dr["Column6"].ToString().Length - 1));
                                }
                                // Slot 3's barcode goes through the same rule.
                                if (dr["Column30"].ToString().Length == 1)
                                {
                                    body = body.Replace("!10500746672", "!104" + dr["Column30"].ToString());
                                }
                                else if (Convert.ToInt32(dr["Column30"].ToString().Length) % 2 == 0)
                                {
                                    body = body.Replace("!10500746672", "!105" + dr["Column30"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("!10500746672", "!105" + dr["Column30"].ToString().Remove(dr["Column30"].ToString().Length - 1, 1) + "!100" + dr["Column30"].ToString().Substring(dr["Column30"].ToString().Length - 1));
                                }
                                // Slot 4's barcode (Column44) gets the same rule in its own token;
                                // 123 becomes !10512!1003.
                                if (dr["Column44"].ToString().Length == 1)
                                {
                                    body = body.Replace("!10500746673", "!104" + dr["Column44"].ToString());
                                }
                                else if (Convert.ToInt32(dr["Column44"].ToString().Length) % 2 == 0)
                                {
                                    body = body.Replace("!10500746673", "!105" + dr["Column44"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("!10500746673", "!105" + dr["Column44"].ToString().Remove(dr["Column44"].ToString().Length - 1, 1) + "!100" + dr["Column44"].ToString().Substring(dr["Column44"].ToString().Length - 1));
                                }
                                // The four bare tokens follow all four prefixed replacements, for
                                // the substring reason above.
                                body = body.Replace("00746679", dr["Column2"].ToString());
                                body = body.Replace("00746671", dr["Column6"].ToString());
                                body = body.Replace("00746672", dr["Column30"].ToString());
                                body = body.Replace("00746673", dr["Column44"].ToString());
                                body = body.Replace("MRP1", dr["Column4"].ToString());
                                body = body.Replace("MRP2", dr["Column8"].ToString());
                                body = body.Replace("MRP3", dr["Column32"].ToString());
                                // Slot 4's MRP is Column46, as stored.
                                body = body.Replace("MRP4", dr["Column46"].ToString());
                                if (string.IsNullOrEmpty(dr["Column9"].ToString()))
                                    body = body.Replace("RATE1", "RS.0.00");
                                else
                                    body = body.Replace("RATE1", "RS." + Convert.ToDouble(dr["Column9"]).ToString("0.00"));
                                if (string.IsNullOrEmpty(dr["Column10"].ToString()))
                                    body = body.Replace("RATE2", "RS.0.00");
                                else
                                    body = body.Replace("RATE2", "RS." + Convert.ToDouble(dr["Column10"]).ToString("0.00"));
                                if (string.IsNullOrEmpty(dr["Column33"].ToString()))
                                    body = body.Replace("RATE3", "RS.0.00");
                                else
                                    body = body.Replace("RATE3", "RS." + Convert.ToDouble(dr["Column33"]).ToString("0.00"));
                                // Slot 4's rate is Column47 and is formatted with RS. and two
                                // decimals; empty gives RS.0.00.
                                if (string.IsNullOrEmpty(dr["Column47"].ToString()))
                                    body = body.Replace("RATE4", "RS.0.00");
                                else
                                    body = body.Replace("RATE4", "RS." + Convert.ToDouble(dr["Column47"]).ToString("0.00"));
                                body = body.Replace("BBD1", dr["Column11"].ToString());
                                body = body.Replace("BBD2", dr["Column12"].ToString());
                                body = body.Replace("BBD3", dr["Column34"].ToString());
                                // Slot 4's BBD is Column48.
                                body = body.Replace("BBD4", dr["Column48"].ToString());
                                if (dr["Column27"].ToString().Equals("True"))
                                {
                                    body = body.Replace("PKD1", "PKD. " + dr["Column21"].ToString().ToUpper() + "/" + dr["Column22"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("PKD1", "");
                                }
                                if (dr["Column28"].ToString().Equals("True"))
                                {
                                    body = body.Replace("PKD2", "PKD. " + dr["Column23"].ToString().ToUpper() + "/" + dr["Column24"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("PKD2", "");
                                }
                                if (dr["Column42"].ToString().Equals("True"))
                                {
                                    body = body.Replace("PKD3", "PKD. " + dr["Column39"].ToString().ToUpper() + "/" + dr["Column40"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("PKD3", "");
                                }
                                // Slot 4's PKD flag is Column56, its month name Column53 and its
                                // year Column54.
                                if (dr["Column56"].ToString().Equals("True"))
                                {
                                    body = body.Replace("PKD4", "PKD. " + dr["Column53"].ToString().ToUpper() + "/" + dr["Column54"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("PKD4", "");
                                }
                                if (!string.IsNullOrEmpty(dr["Column15"].ToString()))
                                {
                                    body = body.Replace("B/B6MONTHS1", "B/B " + dr["Column15"].ToString() + " " + dr["Column17"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("B/B6MONTHS1", " ");
                                }
                                if (!string.IsNullOrEmpty(dr["Column16"].ToString()))
                                {
                                    body = body.Replace("B/B6MONTHS2", "B/B " + dr["Column16"].ToString() + " " + dr["Column18"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("B/B6MONTHS2", " ");
                                }
                                if (!string.IsNullOrEmpty(dr["Column36"].ToString()))
                                {
                                    body = body.Replace("B/B6MONTHS3", "B/B " + dr["Column36"].ToString() + " " + dr["Column37"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("B/B6MONTHS3", " ");
                                }
                                // Slot 4's B/B text uses Column50 and Column51, with a single
                                // space when Column50 is empty.
                                if (!string.IsNullOrEmpty(dr["Column50"].ToString()))
                                {
                                    body = body.Replace("B/B6MONTHS4", "B/B " + dr["Column50"].ToString() + " " + dr["Column51"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("B/B6MONTHS4", " ");
                                }
                                if (!string.IsNullOrEmpty(dr["Column19"].ToString()))
                                {
                                    body = body.Replace("BATCH021926", "BATCH " + dr["Column19"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("BATCH021926", " ");
                                }
                                if (!string.IsNullOrEmpty(dr["Column20"].ToString()))
                                {
                                    body = body.Replace("BATCH021925", "BATCH " + dr["Column20"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("BATCH021925", " ");
                                }
                                if (!string.IsNullOrEmpty(dr["Column38"].ToString()))
                                {
                                    body = body.Replace("BATCH021927", "BATCH " + dr["Column38"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("BATCH021927", " ");
                                }
                                // BATCH021928 is the slot-4 batch token.
                                if (!string.IsNullOrEmpty(dr["Column52"].ToString()))
                                {
                                    body = body.Replace("BATCH021928", "BATCH " + dr["Column52"].ToString());
                                }
                                else
                                {
                                    body = body.Replace("BATCH021928", " ");
                                }
                                body = body.Replace("FSSAINo1", dr["ColumnFssai1"].ToString());
                                body = body.Replace("FSSAINo2", dr["ColumnFssai2"].ToString());
                                body = body.Replace("FSSAINo3", dr["ColumnFssai3"].ToString());
                                // Slot 4's FSSAI comes from ColumnFssai4.
                                body = body.Replace("FSSAINo4", dr["ColumnFssai4"].ToString());
                                body = body.Replace("WQTY1", dr["Column25"].ToString());
                                body = body.Replace("WQTY2", dr["Column26"].ToString());
                                body = body.Replace("WQTY3", dr["Column41"].ToString());
                                // Slot 4's WQTY is Column55.
                                body = body.Replace("WQTY4", dr["Column55"].ToString());
                                // The same fixed output file is deleted and rewritten before each
                                // send.
                                string fileneworder = reportpath + "PCSNPTEMPBAT.txt";
                                FileInfo filedelete = new FileInfo(fileneworder);
                                if (filedelete.Exists)//Check condition of file created or not with name & Path
                                {
                                    filedelete.Delete();
                                }
                                using (FileStream fs = new FileStream(fileneworder, FileMode.OpenOrCreate, FileAccess.Write))
                                {
                                    using (StreamWriter sw = new StreamWriter(fs))
                                    {
                                        sw.WriteLine(body);
                                    }
                                    fs.Close();
                                }

                                #region Print
                                // One raw send per staged row.
                                FileStream fs1 = new FileStream(fileneworder, FileMode.Open);
                                BinaryReader reader1 = new BinaryReader(fs1);
                                IntPtr ptrUnmanagedBytes = new IntPtr(0);
                                int nLengthOfByteArray = Convert.ToInt32(fs1.Length);

                                // Read contents of the file into the array. 
                                byte[] bytes = reader1.ReadBytes(nLengthOfByteArray);
                                // Allocate some unmanaged memory for those bytes. 
                                ptrUnmanagedBytes = Marshal.AllocCoTaskMem(nLengthOfByteArray);
                                // Copy the managed byte array into the unmanaged array. 
                                Marshal.Copy(bytes, 0, ptrUnmanagedBytes, nLengthOfByteArray);
                                // Send the unmanaged bytes to the printer. 
                                SendBytesToPrinter(printer, ptrUnmanagedBytes, nLengthOfByteArray);
                                // Free the unmanaged memory that you allocated earlier. 
                                Marshal.FreeCoTaskMem(ptrUnmanagedBytes);
                                fs1.Close();
                                #endregion
                            }
                        }
                    }
                    // These two calls sit outside the dt1 row check, so they run even when the
                    // procedure left no rows for this firm.
                    GETQUERY();
                    DTEMPSI();
                }
                #endregion

            }
            catch (SqlException ex)
            {
                // Database errors are reported by message only. The click then returns normally,
                // and labels printed before the failure stay printed.
                MessageBox.Show(ex.Message.ToString());
            }
            catch (Exception ex)
            {
                // Every other failure, such as a missing template or reportpath folder or a
                // FormatException from the date and flag conversions, is shown the same way.
                MessageBox.Show(ex.Message.ToString());
            }
            finally
            {
                // finally closes con on every exit. SqlConnection.Close on an already closed
                // connection does nothing, so this also covers failures that happened after a step
                // had already closed it.
                con.Close();
            }
        }
    }
}

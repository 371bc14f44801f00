/*
 * Converts an exported HSN summary CSV for one HSN type into a cleaned CSV and then hands off to
 * JSON generation. Each input row becomes a dynamic record stamped with the form's TIN and
 * finperiod, with the tax columns renamed to short keys. The hsnfrmt setting decides whether
 * description and UQC come from the file or get fixed defaults. The cleaned file is fully written
 * and closed before GENERATEJSONHSNTYPE is called.
 */
using CsvHelper;
using CsvHelper.Configuration;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace POS
{
    public partial class GSTOUTPUTREPORT : Form
    {
        #region GENERATEHSNTable
        /// <summary>
        /// Input and output files share getpath and the HSN prefix, so a hsntype of "B2B" reads
        /// HSNB2B.csv and writes HSNB2B_Cleaned.csv.
        /// </summary>
        private void GENERATEHSNTYPETOCLEANEDHSN(string hsntype)
        {
            // Paths for input and output CSV files
            string inputCsvPath = getpath + "HSN" + hsntype + ".csv";
            string outputCsvPath = getpath + "HSN" + hsntype + "_Cleaned.csv";

            // List to store the final dynamic objects
            var finalList = new List<dynamic>();

            // Read and process the CSV
            using (var reader = new StreamReader(inputCsvPath))
            using (var csv_en = new CsvReader(reader, CultureInfo.InvariantCulture,false))
            {
                // Read the header row and store it

                csv_en.Read();
                // Reading the header row first lets every later GetField look up columns by header
                // name rather than by position.
                csv_en.ReadHeader();


                // When hsnfrmt is "1", description and UQC are taken from the file; any other
                // value leaves description blank and sets UQC to PCS.
                if (hsnfrmt.Equals("1"))
                {

                    // Read the CSV row by row
                    while (csv_en.Read())
                    {
                        dynamic record = new ExpandoObject();

                        // Map the desired fields to the new object
                        record.gstin = TIN;
                        record.fp = finperiod;
                        record.hsn_type = csv_en.GetField("Type");
                        record.hsn_sc = csv_en.GetField("HSN Code");
                        // Amounts are copied as raw strings without parsing, so their number
                        // formatting passes through unchanged.
                        record.txval = csv_en.GetField("Taxable Value");
                        record.iamt = csv_en.GetField("IGST");
                        record.camt = csv_en.GetField("CGST");
                        record.samt = csv_en.GetField("SGST/UT");
                        record.csamt = csv_en.GetField("Cess");
                        record.desc = csv_en.GetField("Description");
                        record.user_desc = "";
                        // The UQC code is the text before the last hyphen, so "NOS-NUMBERS"
                        // becomes "NOS"; a value with no hyphen falls back to PCS.
                        record.uqc = csv_en.GetField("UQC").Contains("-") ? csv_en.GetField("UQC").Substring(0, csv_en.GetField("UQC").LastIndexOf("-")) : "PCS";
                        record.qty = csv_en.GetField("Total Qty");
                        record.rt = csv_en.GetField("Rate");

                        // Add the record to the final list
                        finalList.Add(record);
                    }
                }
                else
                {
                    while (csv_en.Read())
                    {
                        dynamic record = new ExpandoObject();

                        // Map the desired fields to the new object
                        record.gstin = TIN;
                        record.fp = finperiod;
                        record.hsn_type = csv_en.GetField("Type");
                        record.hsn_sc = csv_en.GetField("HSN Code");
                        record.txval = csv_en.GetField("Taxable Value");
                        record.iamt = csv_en.GetField("IGST");
                        record.camt = csv_en.GetField("CGST");
                        record.samt = csv_en.GetField("SGST/UT");
                        record.csamt = csv_en.GetField("Cess");
                        record.desc = "";
                        record.user_desc = "";
                        record.uqc = "PCS";
                        record.qty = csv_en.GetField("Total Qty");
                        record.rt = csv_en.GetField("Rate");

                        // Add the record to the final list
                        finalList.Add(record);
                    }
                }
            }

            // Configure CSV writing
            var writerConfig = new CsvConfiguration(CultureInfo.InvariantCulture)
            {
                ShouldQuote = args => true // Always quote fields
            };

            // Write the cleaned data into the new CSV
            using (var writer = new StreamWriter(outputCsvPath))
            using (var csvWriter = new CsvWriter(writer, writerConfig))
            {
                // Every record adds its keys in the same order, so the header taken from the
                // records lines up with each row.
                csvWriter.WriteRecords(finalList);
            }
            // This call comes after the using blocks close, so the cleaned file is complete on
            // disk when JSON generation starts.
            GENERATEJSONHSNTYPE(hsntype);
        }
        #endregion
    }
}

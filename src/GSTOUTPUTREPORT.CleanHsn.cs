/*
 * Converts an HSN summary CSV into a cleaned CSV whose rows carry the form's TIN and finperiod
 * values alongside the per-code tax figures, then calls GENERATEJSONHSN. The hsnfrmt flag picks
 * between two row layouts: under "1" the file's description and unit columns are kept, otherwise
 * they are replaced by fixed values. Every field is copied as the raw string read, with no numeric
 * parsing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Resources;
using System.IO;
using System.Net.NetworkInformation;
using System.Media;
using System.Diagnostics.Eventing.Reader;
using CrystalDecisions.Shared;
using Newtonsoft.Json;
using System.Dynamic;
using CsvHelper;
using System.Globalization;
using CsvHelper.Configuration;
using System.Reflection;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;

namespace POS
{
    public partial class GSTOUTPUTREPORT : Form
    {
        private void GENERATEHSNTOCLEANEDHSN()
        {
            // The names are appended directly, so getpath must already end with a directory
            // separator.
            string inputPath = getpath + "HSN.csv";
            string outputPath = getpath + "HSN_Cleaned.csv";
            List<dynamic> cleanedData = new List<dynamic>();

            // Read the CSV file
            using (var reader = new StreamReader(inputPath))
            using (var csv = new CsvHelper.CsvReader(reader, System.Globalization.CultureInfo.InvariantCulture, false))
            {
                // The first Read positions on the first row so ReadHeader can take it as the
                // header, which lets GetField look columns up by name.
                csv.Read();
                csv.ReadHeader();
                if (hsnfrmt.Equals("1"))
                {
                    while (csv.Read())
                    {
                        // Create a dynamic object for the cleaned record
                        dynamic cleanedRecord = new System.Dynamic.ExpandoObject();
                        // Each row gets the same gstin and fp from form state.
                        cleanedRecord.gstin = TIN;
                        cleanedRecord.fp = finperiod;
                        cleanedRecord.hsn_sc = csv.GetField("HSN Code");
                        cleanedRecord.txval = csv.GetField("Taxable Value");
                        cleanedRecord.iamt = csv.GetField("IGST");
                        cleanedRecord.camt = csv.GetField("CGST");
                        cleanedRecord.samt = csv.GetField("SGST/UT");
                        cleanedRecord.csamt = csv.GetField("Cess");
                        cleanedRecord.desc = csv.GetField("Description");
                        // The unit keeps everything before the last hyphen, so "ABC-XYZ" becomes
                        // "ABC" and "A-B-C" becomes "A-B"; a value without a hyphen becomes "PCS".
                        cleanedRecord.uqc = csv.GetField("UQC").Contains("-") ? (csv.GetField("UQC").Substring(0, csv.GetField("UQC").LastIndexOf("-"))) : "PCS";
                        cleanedRecord.qty = csv.GetField("Total Qty");
                        cleanedRecord.rt = csv.GetField("Rate");

                        // Add the cleaned record to the list
                        cleanedData.Add(cleanedRecord);
                    }
                }
                else
                {
                    while (csv.Read())
                    {
                        // Create a dynamic object for the cleaned record
                        dynamic cleanedRecord = new System.Dynamic.ExpandoObject();
                        cleanedRecord.gstin = TIN;
                        cleanedRecord.fp = finperiod;
                        cleanedRecord.hsn_sc = csv.GetField("HSN Code");
                        cleanedRecord.txval = csv.GetField("Taxable Value");
                        cleanedRecord.iamt = csv.GetField("IGST");
                        cleanedRecord.camt = csv.GetField("CGST");
                        cleanedRecord.samt = csv.GetField("SGST/UT");
                        cleanedRecord.csamt = csv.GetField("Cess");
                        // This layout discards any description and unit in the file and writes an
                        // empty description with "PCS".
                        cleanedRecord.desc = "";
                        cleanedRecord.uqc = "PCS";
                        cleanedRecord.qty = csv.GetField("Total Qty");
                        cleanedRecord.rt = csv.GetField("Rate");

                        // Add the cleaned record to the list
                        cleanedData.Add(cleanedRecord);
                    }
                }
            }

            // Quoting is forced on every field, including empty ones.
            CsvConfiguration config = new CsvConfiguration(System.Globalization.CultureInfo.InvariantCulture)
            {
                ShouldQuote = args => true // Forces all fields to be enclosed in quotes
            };

            // Write the cleaned data to a new CSV file
            using (var writer = new StreamWriter(outputPath))
            using (var csvWriter = new CsvHelper.CsvWriter(writer, config, false))
            {
                // The header row is built from the expando member names in the order they were
                // assigned.
                csvWriter.WriteRecords(cleanedData);
            }

            // Called only after the writer is disposed, so HSN_Cleaned.csv is flushed and closed
            // first.
            GENERATEJSONHSN();
        }
    }
}

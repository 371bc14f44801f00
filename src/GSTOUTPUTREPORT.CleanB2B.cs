/*
 * Reads the B2B invoice CSV from the `getpath` folder and builds one dynamic record per data row,
 * stamped with `TIN` and `finperiod`. Each record gets a short invoice-type code and a per-invoice
 * item number. The records are written to `B2B_Cleaned.csv` with every field quoted, and then
 * `GENERATEJSONB2B` runs.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System;
using System.Windows.Forms;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace POS
{
    public partial class GSTOUTPUTREPORT : Form
    {
        void GENERATEB2BTOCLEANEDB2B()
        {
            // `getpath` is joined by plain concatenation, so it must already end with a directory
            // separator.
            var path = getpath + "B2B.csv";           // Path to the input file
            var outputPath = getpath + "B2B_Cleaned.csv";  // Path to the output file

            // List to store the rows from the CSV
            var records = new List<dynamic>();

            // Read the CSV file and add new columns
            using (var reader = new StreamReader(path))
            using (var csv = new CsvHelper.CsvReader(reader, System.Globalization.CultureInfo.InvariantCulture, false))
            {
                // The first `Read` lands on the header row, and `ReadHeader` registers its names
                // so `GetField("...")` can look columns up by name.
                csv.Read(); // Move to the first record
                csv.ReadHeader(); // Read the header
                // Counts rows seen so far for each recipient and invoice pair, and lives for this
                // single pass.
                var invoiceCount = new Dictionary<string, int>();
                while (csv.Read())
                {
                    dynamic AG = new ExpandoObject();
                    AG.gstin = TIN;
                    AG.fp = finperiod;
                    // Trimming and lowercasing let values such as " Regular " match the
                    // comparisons below.
                    string invTypeRaw = csv.GetField("Invoice Type")?.Trim().ToLower();

                    // Any unrecognised or empty type text falls through to "R".
                    string inv_typ;
                    if (invTypeRaw == "regular")
                        inv_typ = "R";
                    else if (invTypeRaw == "sez supplies with payment")
                        inv_typ = "SEWP";
                    else if (invTypeRaw == "sez supplies without payment")
                        inv_typ = "SEWOP";
                    else if (invTypeRaw == "deemed export")
                        inv_typ = "DE";
                    else if (invTypeRaw == "export with payment")
                        inv_typ = "EXPWP";
                    else if (invTypeRaw == "export without payment")
                        inv_typ = "EXPWOP";
                    else
                        inv_typ = "R"; // Default fallback

                    string ctin = csv.GetField("GSTIN/UIN of Recipient");
                    string inum = csv.GetField("Invoice No");
                    // For example, two rows with ctin "27AAA" and invoice "INV1" share the key
                    // "27AAA|INV1".
                    string key = $"{ctin}|{inum}";

                    // A key's first occurrence starts at 1 and each later one increments it, so
                    // matching rows need not be adjacent.
                    if (!invoiceCount.ContainsKey(key))
                    {
                        invoiceCount[key] = 1;
                    }
                    else
                    {
                        invoiceCount[key]++;
                    }

                    AG.ctin = ctin;
                    AG.inum = csv.GetField("Invoice No");
                    // Spaces inside the date are removed, so "01 - 04 - 2024" becomes
                    // "01-04-2024".
                    AG.idt = csv.GetField("Invoice Date").Replace(" ", "");
                    AG.val = csv.GetField("Invoice Value");
                    // The first two characters of ctin, so "27AAA" gives "27". A null ctin or one
                    // shorter than two characters gives "".
                    AG.pos = AG.ctin != null && AG.ctin.Length >= 2
                                                          ? AG.ctin.Substring(0, 2)
                                                          : "";
                    AG.rchrg = csv.GetField("Reverse Charge");
                    AG.inv_typ = inv_typ;

                    // Rows of the same invoice get 1, 2, 3 in file order.
                    AG.item_num = invoiceCount[key];
                    AG.txval = csv.GetField("Taxable Value");
                    AG.rt = csv.GetField("Rate");
                    AG.iamt = csv.GetField("IGST");
                    AG.camt = csv.GetField("CGST");
                    AG.samt = csv.GetField("SGST");
                    AG.csamt = csv.GetField("Cess");

                    records.Add(AG);
                }
            }

            // Configuration to force quoting on all fields
            var csvConfig = new CsvHelper.Configuration.CsvConfiguration(System.Globalization.CultureInfo.InvariantCulture)
            {
                ShouldQuote = args => true // Always quote all fields
            };

            // `StreamWriter` overwrites any existing cleaned file.
            using (var writer = new StreamWriter(outputPath))
            using (var csvWriter = new CsvHelper.CsvWriter(writer, csvConfig))
            {
                // Write the records (this writes headers first, then rows)
                csvWriter.WriteRecords(records);
            }
            // Runs only after both writers are disposed, so the cleaned CSV is flushed and closed
            // first.
            GENERATEJSONB2B();
        }
    }
}

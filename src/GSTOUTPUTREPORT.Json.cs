/*
 * Turns the cleaned CSV exports of the GST output report into the JSON sections of a return.
 * ReadCleaned loads each CSV into one string dictionary per row, keyed by header. The GENERATEJSON
 * methods group or number those rows, with Num and Amounts turning text into decimals. WriteReturn
 * wraps each section with the form's TIN and finperiod. Every file is read from and written to the
 * folder in getpath, so the matching _Cleaned.csv must exist there first.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CsvHelper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace POS
{
    public partial class GSTOUTPUTREPORT : Form
    {
        /// <summary>
        /// Writes B2B.json beside B2B_Cleaned.csv: the return's b2b section, one entry per recipient
        /// GSTIN (ctin), its invoices under it, and each cleaned row as a numbered item of its invoice.
        /// </summary>
        private void GENERATEJSONB2B()
        {
            var rows = ReadCleaned(getpath + "B2B_Cleaned.csv");
            JObject Item(Dictionary<string, string> r) => new JObject(
                new JProperty("num", (int)Num(r["item_num"])),
                new JProperty("itm_det", Amounts(r, "txval", "rt", "iamt", "camt", "samt", "csamt")));
            JObject Invoice(IGrouping<string, Dictionary<string, string>> i) => new JObject(
                new JProperty("inum", i.Key),
                new JProperty("idt", i.First()["idt"]),
                new JProperty("val", Num(i.First()["val"])),
                new JProperty("pos", i.First()["pos"]),
                new JProperty("rchrg", i.First()["rchrg"]),
                new JProperty("inv_typ", i.First()["inv_typ"]),
                new JProperty("itms", new JArray(i.Select(Item))));
            // Rows are grouped by ctin and then by inum. Rows (A,1), (A,1), (A,2) give one ctin
            // with two invoices; the first invoice has two items. Invoice-level fields come from
            // the first row of each invoice.
            var b2b = new JArray(rows.GroupBy(r => r["ctin"]).Select(c => new JObject(
                new JProperty("ctin", c.Key),
                new JProperty("inv", new JArray(c.GroupBy(r => r["inum"]).Select(Invoice))))));
            WriteReturn(getpath + "B2B.json", new JProperty("b2b", b2b));
        }

        /// <summary>Writes HSN.json beside HSN_Cleaned.csv: the return's HSN summary, one numbered entry per row.</summary>
        private void GENERATEJSONHSN()
        {
            var rows = ReadCleaned(getpath + "HSN_Cleaned.csv");
            WriteReturn(getpath + "HSN.json", new JProperty("hsn", new JObject(new JProperty("data", HsnEntries(rows)))));
        }

        /// <summary>
        /// Writes HSN&lt;type&gt;.json beside HSN&lt;type&gt;_Cleaned.csv: the HSN summary split by the
        /// rows' Type into hsn_b2b (Type B2B) and hsn_b2c (every other type).
        /// </summary>
        private void GENERATEJSONHSNTYPE(string hsntype)
        {
            var rows = ReadCleaned(getpath + "HSN" + hsntype + "_Cleaned.csv");
            // Type is trimmed and uppercased before comparing, so " b2b " counts as B2B.
            var b2b = rows.Where(r => r["hsn_type"].Trim().ToUpper() == "B2B").ToList();
            WriteReturn(getpath + "HSN" + hsntype + ".json", new JProperty("hsn", new JObject(
                new JProperty("hsn_b2b", HsnEntries(b2b)),
                new JProperty("hsn_b2c", HsnEntries(rows.Except(b2b).ToList())))));
        }

        private static JArray HsnEntries(List<Dictionary<string, string>> rows)
        {
            // num is the row's position plus one, so hsn_b2b and hsn_b2c are each numbered from 1.
            return new JArray(rows.Select((r, n) =>
            {
                JObject o = new JObject(new JProperty("num", n + 1), new JProperty("hsn_sc", r["hsn_sc"]),
                    new JProperty("desc", r["desc"]), new JProperty("uqc", r["uqc"]), new JProperty("qty", Num(r["qty"])));
                // Merge adds the amount fields after qty, in the order given.
                o.Merge(Amounts(r, "rt", "txval", "iamt", "camt", "samt", "csamt"));
                return o;
            }));
        }

        private static JObject Amounts(Dictionary<string, string> row, params string[] names)
        {
            return new JObject(names.Select(n => new JProperty(n, Num(row[n]))));
        }

        private static decimal Num(string text)
        {
            // Text that does not parse, including empty text, gives 0. NumberStyles.Any with the
            // invariant culture reads "1,234.50" as 1234.50.
            decimal.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal value);
            return value;
        }

        private static List<Dictionary<string, string>> ReadCleaned(string file)
        {
            using (var reader = new StreamReader(file))
            using (var csv = new CsvReader(reader, CultureInfo.InvariantCulture))
            {
                // ToList reads every record before the reader is disposed, because GetRecords
                // yields rows lazily.
                return csv.GetRecords<dynamic>()
                    .Select(r => ((IDictionary<string, object>)r).ToDictionary(p => p.Key, p => (string)p.Value))
                    .ToList();
            }
        }

        private void WriteReturn(string file, JProperty section)
        {
            // The return always starts with gstin and fp, followed by the section. An existing
            // file is overwritten.
            JObject json = new JObject(new JProperty("gstin", TIN), new JProperty("fp", finperiod), section);
            File.WriteAllText(file, json.ToString(Formatting.Indented));
        }
    }
}

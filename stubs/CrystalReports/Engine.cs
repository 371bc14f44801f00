// Stands in for the Crystal Reports runtime: the report engine of CrystalDecisions.CrystalReports.Engine.
// No .rpt layout is read. A report keeps the data tables and parameter values that the program gives it;
// exporting writes them as plain tab-separated text (whatever format was asked), printing prints that text.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument : Component
    {
        private string path;
        private readonly List<DataTable> tables = new List<DataTable>();
        // Name, subreport it is meant for (null: the report itself), value.
        private readonly List<Tuple<string, string, object>> parameters = new List<Tuple<string, string, object>>();

        public GrowingList<ReportDocument> Subreports { get; } = new GrowingList<ReportDocument>();
        public DataDefinition DataDefinition { get; } = new DataDefinition();
        public ReportDefinition ReportDefinition { get; } = new ReportDefinition();
        public ExportOptions ExportOptions { get; } = new ExportOptions();
        public PrintOptions PrintOptions { get; } = new PrintOptions();

        // The .rpt file is only named: it need not exist.
        public void Load(string filename) { path = filename; }

        public void SetDataSource(DataSet dataSet)
        {
            tables.Clear();
            tables.AddRange(dataSet.Tables.Cast<DataTable>());
        }

        public void SetDataSource(DataTable dataTable)
        {
            tables.Clear();
            tables.Add(dataTable);
        }

        public void SetParameterValue(string name, object val) { SetParameterValue(name, val, null); }

        public void SetParameterValue(string name, object val, string subreport)
        {
            parameters.RemoveAll(p => string.Equals(p.Item1, name, StringComparison.OrdinalIgnoreCase)
                && string.Equals(p.Item2, subreport, StringComparison.OrdinalIgnoreCase));
            parameters.Add(Tuple.Create(name, subreport, val));
        }

        /// <summary>
        /// Only the file name of a DiskFileDestinationOptions is read here, and any other
        /// destination object fails the cast; the format in options is ignored. Crystal Reports
        /// also sends exports to other destination types and writes the format asked for.
        /// </summary>
        public void Export(ExportOptions options)
        {
            WriteFile(((DiskFileDestinationOptions)options.ExportDestinationOptions).DiskFileName);
        }

        public void ExportToDisk(ExportFormatType formatType, string fileName) { WriteFile(fileName); }

        /// <summary>
        /// In this stub startPageN and endPageN are ignored and all lines are printed, unlike
        /// Crystal Reports, which prints only the given page range.
        /// </summary>
        public void PrintToPrinter(int nCopies, bool collated, int startPageN, int endPageN)
        {
            try
            {
                if (PrinterSettings.InstalledPrinters.Count == 0) return;
                var lines = new Queue<string>(ToText().Split('\n'));
                using (var doc = new PrintDocument())
                using (var font = new Font(FontFamily.GenericMonospace, 8))
                {
                    if (!string.IsNullOrEmpty(PrintOptions.PrinterName)) doc.PrinterSettings.PrinterName = PrintOptions.PrinterName;
                    doc.PrinterSettings.Copies = (short)Math.Max(1, nCopies);
                    doc.PrinterSettings.Collate = collated;
                    doc.PrintController = new StandardPrintController();
                    doc.PrintPage += (s, e) =>
                    {
                        float y = e.MarginBounds.Top, h = font.GetHeight(e.Graphics);
                        while (lines.Count > 0 && y + h <= e.MarginBounds.Bottom)
                        {
                            e.Graphics.DrawString(lines.Dequeue(), font, Brushes.Black, e.MarginBounds.Left, y);
                            y += h;
                        }
                        e.HasMorePages = lines.Count > 0;
                    };
                    doc.Print();
                }
            }
            catch (Exception)
            {
                // No printer reachable (as under Mono without one): nothing is printed.
            }
        }

        // Nothing is held open.
        public void Close() { }

        protected virtual string ReportName => path == null ? GetType().Name : Path.GetFileName(path);

        internal DataTable FirstTable => tables.FirstOrDefault();

        private void WriteFile(string fileName) { File.WriteAllText(fileName, ToText(), new UTF8Encoding(false)); }

        internal string ToText()
        {
            var sb = new StringBuilder();
            AppendTo(sb, "REPORT\t" + ReportName);
            for (int i = 0; i < Subreports.Count; i++) Subreports[i].AppendTo(sb, "SUBREPORT\t" + i);
            return sb.ToString();
        }

        private void AppendTo(StringBuilder sb, string title)
        {
            sb.Append(title).Append('\n');
            foreach (var p in parameters)
            {
                sb.Append("PARAMETER\t").Append(p.Item1).Append('\t').Append(Cell(p.Item3));
                if (p.Item2 != null) sb.Append('\t').Append(p.Item2);
                sb.Append('\n');
            }
            foreach (var t in tables)
            {
                sb.Append("TABLE\t").Append(t.TableName).Append('\n');
                sb.Append(string.Join("\t", t.Columns.Cast<DataColumn>().Select(c => c.ColumnName))).Append('\n');
                foreach (DataRow r in t.Rows)
                    if (r.RowState != DataRowState.Deleted) sb.Append(string.Join("\t", r.ItemArray.Select(Cell))).Append('\n');
            }
        }

        private static string Cell(object v)
        {
            return (Convert.ToString(v, CultureInfo.InvariantCulture) ?? "").Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
        }
    }

    // The generated typed reports derive from this one and name their embedded .rpt.
    public class ReportClass : ReportDocument
    {
        public virtual string ResourceName { get; set; }
        public virtual bool NewGenerator { get; set; }
        public virtual string FullResourceName { get; set; }

        protected override string ReportName => ResourceName ?? base.ReportName;
    }

    // A positional list as the .rpt would define it; without the .rpt, an entry is made when first asked for.
    public class GrowingList<T> where T : new()
    {
        private readonly List<T> items = new List<T>();

        public int Count => items.Count;

        public T this[int index]
        {
            get
            {
                while (items.Count <= index) items.Add(new T());
                return items[index];
            }
        }
    }

    public class DataDefinition
    {
        public GrowingList<ParameterFieldDefinition> ParameterFields { get; } = new GrowingList<ParameterFieldDefinition>();
    }

    public class ParameterFieldDefinition : IParameterField
    {
    }

    public class ReportDefinition
    {
        public GrowingList<Section> Sections { get; } = new GrowingList<Section>();
    }

    public class Section
    {
    }

    public class PrintOptions
    {
        public string PrinterName { get; set; }
    }
}

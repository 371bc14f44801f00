// Stands in for Excel automation (Microsoft.Office.Interop.Excel). There is no Excel here: the application keeps
// one sheet in memory (values, number formats, fonts, alignment, merges) and, when the program makes it visible,
// writes it as a real workbook through ClosedXML to the temp folder as Book_<ticks>.xlsx (the file that Excel would
// have shown). As with the real interop assembly, a cell reached through Cells[row, column] is dynamic.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlHAlign { xlHAlignCenter = -4108, xlHAlignLeft = -4131, xlHAlignRight = -4152 }

    public enum XlLineStyle { xlContinuous = 1 }

    public enum XlBorderWeight { xlThin = 2, xlMedium = -4138, xlThick = 4 }

    public enum XlColorIndex { xlColorIndexAutomatic = -4105, xlColorIndexNone = -4142 }

    // The interop's Application exposes itself as .Application, which C# allows only through a base type.
    public abstract class _Application
    {
        public Application Application => (Application)this;
    }

    public class Application : _Application
    {
        internal readonly Dictionary<Tuple<int, int>, CellData> Sheet = new Dictionary<Tuple<int, int>, CellData>();
        internal readonly List<Range> Merges = new List<Range>(), Borders = new List<Range>();
        internal bool Fit;
        private bool visible;

        public Workbooks Workbooks => new Workbooks();
        public Range Cells => new Range(this, 1, 1, 1048576, 16384);
        public Range Columns => Cells;
        /// <summary>The interop's indexed Range property: Range["A2", "J2"] or Range[Cells[r, c], Cells[r, c]].</summary>
        public RangeIndex Range => new RangeIndex(this);

        /// <summary>The file written when the sheet was shown (null before).</summary>
        public string FileName { get; private set; }

        public Range get_Range(object cell1, object cell2)
        {
            Range a = At(cell1), b = At(cell2 ?? cell1);
            return new Range(this, Math.Min(a.Row1, b.Row1), Math.Min(a.Col1, b.Col1), Math.Max(a.Row2, b.Row2), Math.Max(a.Col2, b.Col2));
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (value && FileName == null) Save();
            }
        }

        private Range At(object cell)
        {
            if (cell is Range r) return r;
            string s = Convert.ToString(cell).ToUpperInvariant();
            int i = 0, col = 0;
            while (i < s.Length && char.IsLetter(s[i])) col = col * 26 + (s[i++] - 'A' + 1);
            int row = int.Parse(s.Substring(i), CultureInfo.InvariantCulture);
            return new Range(this, row, col, row, col);
        }

        internal CellData Cell(int row, int col)
        {
            var key = Tuple.Create(row, col);
            if (!Sheet.TryGetValue(key, out CellData c)) Sheet[key] = c = new CellData();
            return c;
        }

        private void Save()
        {
            FileName = Path.Combine(Path.GetTempPath(), "Book_" + DateTime.Now.Ticks + ".xlsx");
            using (var wb = new XLWorkbook())
            {
                var ws = wb.Worksheets.Add("Sheet1");
                foreach (var kv in Sheet)
                {
                    var cell = ws.Cell(kv.Key.Item1, kv.Key.Item2);
                    CellData c = kv.Value;
                    if (c.Value != null) cell.Value = c.Value;
                    if (c.NumberFormat != null) cell.Style.NumberFormat.Format = Convert.ToString(c.NumberFormat);
                    if (c.FontName != null) cell.Style.Font.FontName = Convert.ToString(c.FontName);
                    if (c.FontSize != null) cell.Style.Font.FontSize = Convert.ToDouble(c.FontSize, CultureInfo.InvariantCulture);
                    if (c.Bold != null) cell.Style.Font.Bold = Convert.ToBoolean(c.Bold, CultureInfo.InvariantCulture);
                    if (c.Color != null) cell.Style.Font.FontColor = XLColor.FromColor(ColorTranslator.FromOle(Convert.ToInt32(c.Color, CultureInfo.InvariantCulture)));
                    if (c.Align != null)
                    {
                        var a = (XlHAlign)Convert.ToInt32(c.Align, CultureInfo.InvariantCulture);
                        cell.Style.Alignment.Horizontal = a == XlHAlign.xlHAlignCenter ? XLAlignmentHorizontalValues.Center
                            : a == XlHAlign.xlHAlignRight ? XLAlignmentHorizontalValues.Right : XLAlignmentHorizontalValues.Left;
                    }
                }
                foreach (Range m in Merges) ws.Range(m.Row1, m.Col1, m.Row2, m.Col2).Merge();
                foreach (Range b in Borders) ws.Range(b.Row1, b.Col1, b.Row2, b.Col2).Style.Border.OutsideBorder = XLBorderStyleValues.Thick;
                if (Fit) ws.Columns().AdjustToContents();
                wb.SaveAs(FileName);
            }
        }
    }

    public class RangeIndex
    {
        private readonly Application app;

        internal RangeIndex(Application app) { this.app = app; }

        public Range this[object cell1, object cell2 = null] => app.get_Range(cell1, cell2);
    }

    public class Workbooks
    {
        /// <summary>
        /// template is ignored and no workbook is opened: every write lands on the application's
        /// one sheet, unlike Excel, where each call adds a workbook.
        /// </summary>
        public Workbook Add(object template) { return new Workbook(); }
    }

    public class Workbook
    {
    }

    internal class CellData
    {
        public object Value, NumberFormat, FontName, FontSize, Bold, Color, Align;
    }

    public class Range
    {
        private readonly Application app;
        internal readonly int Row1, Col1, Row2, Col2;

        internal Range(Application app, int row1, int col1, int row2, int col2)
        {
            this.app = app;
            Row1 = row1; Col1 = col1; Row2 = row2; Col2 = col2;
        }

        public Range Cells => this;
        public Font Font => new Font(this);

        /// <summary>A cell counted from this range's top left corner; setting it sets the cell's value.</summary>
        public dynamic this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int r = Row1 + Convert.ToInt32(RowIndex) - 1, c = Col1 + Convert.ToInt32(ColumnIndex) - 1;
                return new Range(app, r, c, r, c);
            }
            set { ((Range)this[RowIndex, ColumnIndex]).set_Value(Type.Missing, value); }
        }

        public object HorizontalAlignment { get { return Get(c => c.Align); } set { Set(c => c.Align = value); } }
        public object NumberFormat { get { return Get(c => c.NumberFormat); } set { Set(c => c.NumberFormat = value); } }
        /// <summary>
        /// Reading gives only the top-left cell's value, unlike Excel, which gives an array for a
        /// multi-cell range.
        /// </summary>
        public object Value { get { return Get(c => c.Value); } set { set_Value(Type.Missing, value); } }

        public void set_Value(object rangeValueDataType, object value)
        {
            if (value is Range r) value = r.Get(c => c.Value);
            // As when typed into Excel, text that reads as a number becomes a number.
            if (value is string s && double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out double d)) value = d;
            Set(c => c.Value = value);
        }

        /// <summary>
        /// across is ignored and the whole range becomes one merged area, unlike Excel, where true
        /// merges each row separately.
        /// </summary>
        public object Merge(object across)
        {
            app.Merges.Add(this);
            return null;
        }

        /// <summary>
        /// All four arguments are ignored: Save draws every recorded range with a thick outside
        /// border, unlike Excel, which uses the given style, weight and colour.
        /// </summary>
        public object BorderAround(object lineStyle, XlBorderWeight weight, XlColorIndex colorIndex = XlColorIndex.xlColorIndexAutomatic, object color = null)
        {
            app.Borders.Add(this);
            return null;
        }

        /// <summary>
        /// This sets one flag for the whole application, so Save then fits every used column,
        /// unlike Excel, which fits only this range's columns.
        /// </summary>
        public object AutoFit()
        {
            app.Fit = true;
            return null;
        }

        internal object Get(Func<CellData, object> read)
        {
            return app.Sheet.TryGetValue(Tuple.Create(Row1, Col1), out CellData c) ? read(c) : null;
        }

        internal void Set(Action<CellData> write)
        {
            for (int r = Row1; r <= Row2; r++)
                for (int c = Col1; c <= Col2; c++)
                    write(app.Cell(r, c));
        }
    }

    public class Font
    {
        private readonly Range range;

        internal Font(Range range) { this.range = range; }

        public object Name { get { return range.Get(c => c.FontName); } set { range.Set(c => c.FontName = value); } }
        public object Size { get { return range.Get(c => c.FontSize); } set { range.Set(c => c.FontSize = value); } }
        public object Bold { get { return range.Get(c => c.Bold); } set { range.Set(c => c.Bold = value); } }
        public object Color { get { return range.Get(c => c.Color); } set { range.Set(c => c.Color = value); } }
    }
}

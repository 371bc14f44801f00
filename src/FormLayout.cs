using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// Places the controls of the transfer and wastage forms, whose designer files were not in the
    /// first commit: each control at an absolute position with its field name as Name, a caption
    /// label beside it, and the grids' text columns by name.
    /// </summary>
    internal static class FormLayout
    {
        public static T Place<T>(Control parent, T control, string name, int x, int y, int width, string caption = null) where T : Control
        {
            control.Name = name;
            control.Location = new Point(x, y);
            control.Width = width;
            if (control is Button || control is RadioButton)
            {
                control.Text = caption;
            }
            else if (caption != null)
            {
                parent.Controls.Add(new Label { Text = caption, AutoSize = true, Location = new Point(x, y - 16) });
            }
            parent.Controls.Add(control);
            return control;
        }

        public static DataGridView Grid(Control parent, DataGridView grid, string name, int x, int y, int width, int height, params string[] columns)
        {
            Place(parent, grid, name, x, y, width);
            grid.Height = height;
            grid.AllowUserToAddRows = false;
            grid.AutoGenerateColumns = false;
            grid.RowHeadersVisible = false;
            foreach (string column in columns)
            {
                grid.Columns.Add(new DataGridViewTextBoxColumn { Name = column, HeaderText = column, DataPropertyName = column });
            }
            return grid;
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// Asks for what the GSTR-3B and Annexure report forms take through their DATA methods, whose
    /// opening form the program lacks: the period (from and to date), the report type and one more
    /// choice (the POS for GSTR-3B, the tax code for the annexures). OK hands them to Chosen.
    /// </summary>
    public class GstPeriod : Form
    {
        public Action<string, string, string, string> Chosen;
        private DateTimePicker dateFROM, dateTO;
        private ComboBox cmbRPTTYPE, cmbPICK;
        private Button btnOK;

        public GstPeriod(string title, string[] types, string pickLabel, object[] picks, DateTime date)
        {
            Text = title;
            ClientSize = new Size(380, 200);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            dateFROM = Picker("dateFROM", 15, date);
            dateTO = Picker("dateTO", 45, date);
            cmbRPTTYPE = Combo("cmbRPTTYPE", 75, types, ComboBoxStyle.DropDownList);
            cmbRPTTYPE.SelectedIndex = 0;
            cmbPICK = Combo("cmbPICK", 105, picks, ComboBoxStyle.DropDown);
            if (picks.Length > 0)
            {
                cmbPICK.SelectedIndex = 0;
            }
            int y = 15;
            foreach (string label in new[] { "FROM DATE", "TO DATE", "REPORT TYPE", pickLabel })
            {
                Controls.Add(new Label { Text = label, Location = new Point(15, y + 3), Size = new Size(120, 20) });
                y += 30;
            }
            btnOK = new Button { Name = "btnOK", Text = "OK", Location = new Point(140, 145), Size = new Size(100, 35) };
            btnOK.Click += btnOK_Click;
            Controls.Add(btnOK);
        }

        private DateTimePicker Picker(string name, int y, DateTime date)
        {
            DateTimePicker p = new DateTimePicker { Name = name, Format = DateTimePickerFormat.Custom, CustomFormat = "dd/MM/yyyy", Value = date, Location = new Point(140, y), Size = new Size(220, 22) };
            Controls.Add(p);
            return p;
        }

        private ComboBox Combo(string name, int y, object[] items, ComboBoxStyle style)
        {
            ComboBox c = new ComboBox { Name = name, DropDownStyle = style, Location = new Point(140, y), Size = new Size(220, 22) };
            c.Items.AddRange(items);
            Controls.Add(c);
            return c;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Chosen(dateFROM.Text, dateTO.Text, cmbRPTTYPE.Text, cmbPICK.Text.Trim());
            Close();
        }
    }
}

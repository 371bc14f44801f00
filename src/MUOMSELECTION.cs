using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// The unit choice for an item sold in two units (main and alternate): one button for each.
    /// The chosen unit goes back to the billing screen's PassMUOMDetail or PassSUOMDetail, which
    /// add the item in that unit.
    /// </summary>
    public class MUOMSELECTION : Form
    {
        private readonly dynamic ownerForm;
        private readonly Button btnMUOM = new Button();
        private readonly Button btnSUOM = new Button();
        private readonly Label lblUC = new Label();

        public MUOMSELECTION(Form owner)
        {
            ownerForm = owner;
            Name = "MUOMSELECTION";
            Text = "SELECT UNIT";
            ClientSize = new Size(300, 110);
            StartPosition = FormStartPosition.CenterScreen;
            KeyPreview = true;
            btnMUOM.Name = "btnMUOM";
            btnMUOM.SetBounds(20, 20, 120, 40);
            btnSUOM.Name = "btnSUOM";
            btnSUOM.SetBounds(160, 20, 120, 40);
            lblUC.Name = "lblUC";
            lblUC.SetBounds(20, 75, 260, 20);
            btnMUOM.Click += (s, e) => { Close(); ownerForm.PassMUOMDetail(btnMUOM.Text); };
            btnSUOM.Click += (s, e) => { Close(); ownerForm.PassSUOMDetail(btnSUOM.Text); };
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
            Controls.AddRange(new Control[] { btnMUOM, btnSUOM, lblUC });
        }

        public void SSNODATA(string frm, string muom, string suom, double uc, string serial)
        {
            btnMUOM.Text = muom;
            btnSUOM.Text = suom;
            lblUC.Text = "1 " + muom + " = " + uc + " " + suom;
        }
    }
}

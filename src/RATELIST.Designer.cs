using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    public partial class RATELIST
    {
        private DataGridView dgvRATE;

        private void InitializeComponent()
        {
            this.dgvRATE = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRATE)).BeginInit();
            this.SuspendLayout();
            this.dgvRATE.AllowUserToAddRows = false;
            this.dgvRATE.AllowUserToDeleteRows = false;
            this.dgvRATE.Location = new Point(12, 12);
            this.dgvRATE.MultiSelect = false;
            this.dgvRATE.Name = "dgvRATE";
            this.dgvRATE.ReadOnly = true;
            this.dgvRATE.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvRATE.Size = new Size(360, 200);
            this.dgvRATE.TabIndex = 0;
            this.dgvRATE.CellDoubleClick += new DataGridViewCellEventHandler(this.dgvRATE_CellDoubleClick);
            this.ClientSize = new Size(384, 224);
            this.Controls.Add(this.dgvRATE);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RATELIST";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.RATELIST_Load);
            this.KeyDown += new KeyEventHandler(this.RATELIST_KeyDown);
            this.FormClosed += new FormClosedEventHandler(this.RATELIST_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.dgvRATE)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    public partial class MRPLIST
    {
        private DataGridView dgvMRP;

        private void InitializeComponent()
        {
            this.dgvMRP = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMRP)).BeginInit();
            this.SuspendLayout();
            this.dgvMRP.AllowUserToAddRows = false;
            this.dgvMRP.AllowUserToDeleteRows = false;
            this.dgvMRP.Location = new Point(12, 12);
            this.dgvMRP.MultiSelect = false;
            this.dgvMRP.Name = "dgvMRP";
            this.dgvMRP.ReadOnly = true;
            this.dgvMRP.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvMRP.Size = new Size(460, 260);
            this.dgvMRP.TabIndex = 0;
            this.dgvMRP.CellDoubleClick += new DataGridViewCellEventHandler(this.dgvMRP_CellDoubleClick);
            this.ClientSize = new Size(484, 284);
            this.Controls.Add(this.dgvMRP);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MRPLIST";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.MRPLIST_Load);
            this.KeyDown += new KeyEventHandler(this.MRPLIST_KeyDown);
            this.FormClosed += new FormClosedEventHandler(this.MRPLIST_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMRP)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

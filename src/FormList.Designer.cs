using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    public partial class FormList
    {
        private TextBox txtSearch;
        private DataGridView dgvList;
        private Label lblSearch;
        private Label lblNOR;

        private void InitializeComponent()
        {
            this.lblSearch = new Label();
            this.txtSearch = new TextBox();
            this.dgvList = new DataGridView();
            this.lblNOR = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgvList)).BeginInit();
            this.SuspendLayout();
            this.lblSearch.Location = new Point(12, 15);
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Size = new Size(60, 20);
            this.lblSearch.Text = "Search";
            this.txtSearch.Location = new Point(80, 12);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new Size(300, 22);
            this.txtSearch.TabIndex = 0;
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            this.lblNOR.Location = new Point(400, 15);
            this.lblNOR.Name = "lblNOR";
            this.lblNOR.Size = new Size(80, 20);
            this.dgvList.AllowUserToAddRows = false;
            this.dgvList.AllowUserToDeleteRows = false;
            this.dgvList.Location = new Point(12, 45);
            this.dgvList.MultiSelect = false;
            this.dgvList.Name = "dgvList";
            this.dgvList.ReadOnly = true;
            this.dgvList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvList.Size = new Size(560, 380);
            this.dgvList.TabIndex = 1;
            this.dgvList.CellDoubleClick += new DataGridViewCellEventHandler(this.dgvList_CellDoubleClick);
            this.ClientSize = new Size(584, 437);
            this.Controls.Add(this.lblSearch);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.lblNOR);
            this.Controls.Add(this.dgvList);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormList";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FormList_Load);
            this.KeyDown += new KeyEventHandler(this.FormList_KeyDown);
            this.FormClosed += new FormClosedEventHandler(this.FormList_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.dgvList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

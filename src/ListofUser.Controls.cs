/*
 * Builds the list's radio buttons, search box, record count box, the two-column grid and the
 * Select and Close buttons, and wires each of their events to ListofUser's handlers.
 */
using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// The list's controls (the list has no
    /// InitializeComponent of its own). The grid's two columns are named "Code" and "Description", the names
    /// the selection handlers read; Load binds them per caption.
    /// </summary>
    public partial class ListofUser
    {
        private RadioButton rbtnCode, rbtnDesc, rbtnCustId;
        private TextBox txtSearch, txtNOR;
        private DataGridView dgvHELP;
        private Button btnSelect, btnClose;

        private void InitializeComponent()
        {
            this.rbtnCode = new RadioButton();
            this.rbtnDesc = new RadioButton();
            this.rbtnCustId = new RadioButton();
            this.txtSearch = new TextBox();
            this.txtNOR = new TextBox();
            this.dgvHELP = new DataGridView();
            this.btnSelect = new Button();
            this.btnClose = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvHELP)).BeginInit();
            this.SuspendLayout();
            this.rbtnCode.Checked = true;
            this.rbtnCode.Location = new Point(12, 10);
            this.rbtnCode.Name = "rbtnCode";
            this.rbtnCode.Size = new Size(130, 24);
            this.rbtnCode.Text = "Code";
            this.rbtnCode.CheckedChanged += new System.EventHandler(this.rbtnCode_CheckedChanged);
            this.rbtnDesc.Location = new Point(150, 10);
            this.rbtnDesc.Name = "rbtnDesc";
            this.rbtnDesc.Size = new Size(130, 24);
            this.rbtnDesc.Text = "Description";
            this.rbtnDesc.CheckedChanged += new System.EventHandler(this.rbtnDesc_CheckedChanged);
            this.rbtnCustId.Location = new Point(288, 10);
            this.rbtnCustId.Name = "rbtnCustId";
            this.rbtnCustId.Size = new Size(130, 24);
            this.rbtnCustId.Text = "Cust. ID.";
            this.rbtnCustId.CheckedChanged += new System.EventHandler(this.rbtnCustId_CheckedChanged);
            this.txtSearch.Location = new Point(12, 40);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new Size(406, 22);
            this.txtSearch.TabIndex = 0;
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            this.txtNOR.Location = new Point(430, 40);
            this.txtNOR.Name = "txtNOR";
            this.txtNOR.ReadOnly = true;
            this.txtNOR.Size = new Size(80, 22);
            this.dgvHELP.AllowUserToAddRows = false;
            this.dgvHELP.AllowUserToDeleteRows = false;
            this.dgvHELP.AutoGenerateColumns = false;
            this.dgvHELP.Columns.Add("Code", "Code");
            this.dgvHELP.Columns.Add("Description", "Description");
            this.dgvHELP.Columns["Description"].Width = 250;
            this.dgvHELP.Location = new Point(12, 70);
            this.dgvHELP.MultiSelect = false;
            this.dgvHELP.Name = "dgvHELP";
            this.dgvHELP.ReadOnly = true;
            this.dgvHELP.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvHELP.Size = new Size(560, 360);
            this.dgvHELP.TabIndex = 1;
            this.dgvHELP.SelectionChanged += new System.EventHandler(this.dataGridView1_SelectionChanged);
            this.dgvHELP.KeyDown += new KeyEventHandler(this.dataGridView1_KeyDown);
            this.dgvHELP.CellContentClick += new DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            this.dgvHELP.RowHeaderMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.dataGridView1_RowHeaderMouseDoubleClick);
            this.dgvHELP.CellDoubleClick += new DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);
            this.btnSelect.Location = new Point(400, 440);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new Size(80, 28);
            this.btnSelect.TabIndex = 2;
            this.btnSelect.Text = "Select";
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            this.btnClose.Location = new Point(492, 440);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(80, 28);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            this.ClientSize = new Size(584, 480);
            this.Controls.Add(this.rbtnCode);
            this.Controls.Add(this.rbtnDesc);
            this.Controls.Add(this.rbtnCustId);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.txtNOR);
            this.Controls.Add(this.dgvHELP);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ListofUser";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.ListofUser_Load);
            this.KeyDown += new KeyEventHandler(this.ListofUser_KeyDown);
            this.FormClosed += new FormClosedEventHandler(this.ListofUser_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.dgvHELP)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

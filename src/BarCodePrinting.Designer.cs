using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    partial class BarCodePrinting
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The mode (item wise or from a purchase reference), the till and label size, the item with its
        /// quantity, MRP, rate, packing date, best-before, batch and weight, the purchase lines, and
        /// Add, Show and Print.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox { Text = "MODE", Location = new Point(12, 8), Size = new Size(300, 50) };
            this.radioButton3 = new RadioButton { Name = "radioButton3", Text = "ITEM WISE", Checked = true, Location = new Point(10, 20), AutoSize = true };
            this.radioButton4 = new RadioButton { Name = "radioButton4", Text = "PURCHASE WISE", Location = new Point(140, 20), AutoSize = true };
            this.groupBox2 = new GroupBox { Text = "ITEM", Location = new Point(320, 8), Size = new Size(200, 50) };
            this.radioButton5 = new RadioButton { Name = "radioButton5", Text = "SINGLE ITEM", Checked = true, Location = new Point(10, 20), AutoSize = true };
            this.cmbPOS = new ComboBox { Name = "cmbPOS", Location = new Point(110, 67), Size = new Size(150, 24) };
            this.cmbPSIZE = new ComboBox { Name = "cmbPSIZE", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(380, 67), Size = new Size(150, 24) };
            this.cmbPSIZE.Items.AddRange(new object[] { "TBT", "VBP", "T33X35A", "A46X3", "T50X25S", "T25X25S", "T50X25D", "T25X25D", "T50X35D", "T50X50D", "FSBARCODE" });
            this.pictureBox2 = new PictureBox { Name = "pictureBox2", Image = Properties.Resources.help, SizeMode = PictureBoxSizeMode.StretchImage, Location = new Point(545, 67), Size = new Size(24, 24), Cursor = Cursors.Hand };
            this.txtSBCODE = new TextBox { Name = "txtSBCODE", Location = new Point(110, 102), Size = new Size(150, 24) };
            this.textBox1 = new TextBox { Name = "textBox1", Location = new Point(380, 102), Size = new Size(150, 24) };
            this.label9 = new Label { Name = "label9", Text = "0", Location = new Point(590, 105), AutoSize = true };
            this.txtPARTICULAR = new TextBox { Name = "txtPARTICULAR", ReadOnly = true, Location = new Point(110, 137), Size = new Size(420, 24) };
            this.textBox2 = new TextBox { Name = "textBox2", Location = new Point(110, 172), Size = new Size(80, 24) };
            this.textBox3 = new TextBox { Name = "textBox3", Location = new Point(270, 172), Size = new Size(90, 24) };
            this.textBox4 = new TextBox { Name = "textBox4", Location = new Point(440, 172), Size = new Size(90, 24) };
            this.datePKD = new DateTimePicker { Name = "datePKD", Format = DateTimePickerFormat.Custom, CustomFormat = "dd/MM/yyyy", Location = new Point(110, 207), Size = new Size(130, 24) };
            this.chkPKD = new CheckBox { Name = "chkPKD", Text = "PRINT PKD", Location = new Point(260, 209), AutoSize = true };
            this.chkBBD = new CheckBox { Name = "chkBBD", Text = "BBD", Location = new Point(380, 209), AutoSize = true };
            this.chkFSSAI = new CheckBox { Name = "chkFSSAI", Text = "FSSAI", Location = new Point(460, 209), AutoSize = true };
            this.txtYMD = new TextBox { Name = "txtYMD", Location = new Point(110, 242), Size = new Size(60, 24) };
            this.cmbYMD = new ComboBox { Name = "cmbYMD", Location = new Point(180, 242), Size = new Size(100, 24) };
            this.cmbYMD.Items.AddRange(new object[] { "DAYS", "MONTHS", "YEARS" });
            this.txtBATCHNO = new TextBox { Name = "txtBATCHNO", Location = new Point(380, 242), Size = new Size(150, 24) };
            this.txtWQTY = new TextBox { Name = "txtWQTY", Location = new Point(110, 277), Size = new Size(150, 24) };
            this.dgvPURENTRY = new DataGridView { Name = "dgvPURENTRY", AllowUserToAddRows = false, Location = new Point(12, 315), Size = new Size(730, 160) };
            this.dgvPURENTRY.Columns.Add("Item_Code", "ITEM CODE");
            this.dgvPURENTRY.Columns.Add("Item_Description", "DESCRIPTION");
            this.dgvPURENTRY.Columns.Add("Quantity", "QTY");
            this.dgvPURENTRY.Columns.Add("MRP", "MRP");
            this.dgvPURENTRY.Columns.Add("SaleRate", "RATE");
            this.dgvPURENTRY.Columns.Add("Batch_No", "BATCH NO");
            this.btnADD = new Button { Name = "btnADD", Text = "ADD", Location = new Point(440, 485), Size = new Size(95, 35) };
            this.btnSHOW = new Button { Name = "btnSHOW", Text = "SHOW", Location = new Point(545, 485), Size = new Size(95, 35) };
            this.btnPRINT = new Button { Name = "btnPRINT", Text = "PRINT", Location = new Point(650, 485), Size = new Size(95, 35) };
            this.SuspendLayout();
            this.groupBox1.Controls.Add(this.radioButton3);
            this.groupBox1.Controls.Add(this.radioButton4);
            this.groupBox2.Controls.Add(this.radioButton5);
            string[] captions = { "POS", "LABEL SIZE", "BARCODE", "ITEM CODE", "QOH", "PARTICULAR", "QTY", "MRP", "RATE", "PKD DATE", "BEST BEFORE", "BATCH NO", "WEIGHT/QTY" };
            Point[] at = { new Point(12, 70), new Point(280, 70), new Point(12, 105), new Point(280, 105), new Point(545, 105), new Point(12, 140), new Point(12, 175),
                new Point(215, 175), new Point(380, 175), new Point(12, 210), new Point(12, 245), new Point(290, 245), new Point(12, 280) };
            for (int n = 0; n < captions.Length; n++)
            {
                this.Controls.Add(new Label { Text = captions[n], Location = at[n], AutoSize = true });
            }
            this.Controls.AddRange(new Control[] { this.groupBox1, this.groupBox2, this.cmbPOS, this.cmbPSIZE, this.pictureBox2, this.txtSBCODE, this.textBox1, this.label9,
                this.txtPARTICULAR, this.textBox2, this.textBox3, this.textBox4, this.datePKD, this.chkPKD, this.chkBBD, this.chkFSSAI, this.txtYMD, this.cmbYMD,
                this.txtBATCHNO, this.txtWQTY, this.dgvPURENTRY, this.btnADD, this.btnSHOW, this.btnPRINT });
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            this.textBox3.TextChanged += new System.EventHandler(this.textBox3_TextChanged);
            this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
            this.btnADD.Click += new System.EventHandler(this.btnADD_Click);
            this.btnSHOW.Click += new System.EventHandler(this.btnSHOW_Click);
            this.btnPRINT.Click += new System.EventHandler(this.btnPRINT_Click);
            this.ClientSize = new Size(760, 530);
            this.Font = new Font("Tahoma", 9F);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "BarCodePrinting";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "BARCODE PRINTING";
            this.Load += new System.EventHandler(this.BarCodePrinting_Load);
            this.ResumeLayout(false);
        }

        private GroupBox groupBox1, groupBox2;
        private RadioButton radioButton3, radioButton4, radioButton5;
        private ComboBox cmbPOS, cmbPSIZE, cmbYMD;
        private PictureBox pictureBox2;
        /// <summary>The item code and quantity boxes: the item and reference lists focus them.</summary>
        public TextBox textBox1, textBox2;
        private TextBox txtSBCODE, txtPARTICULAR, textBox3, textBox4, txtYMD, txtBATCHNO, txtWQTY;
        private Label label9;
        private DateTimePicker datePKD;
        private CheckBox chkPKD, chkBBD, chkFSSAI;
        private DataGridView dgvPURENTRY;
        private Button btnADD, btnSHOW, btnPRINT;
    }
}

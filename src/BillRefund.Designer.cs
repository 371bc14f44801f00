using System.Windows.Forms;
using static POS.FormLayout;

namespace POS
{
    partial class BillRefund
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

        private static readonly string[] BillColumns = { "S_No", "Item_Code", "Item_Description", "Rate", "Quantity", "SubTotal", "NetAmount", "C7", "C8", "C9",
            "C10", "C11", "C12", "Discount_Percentage", "VAT_Percentage", "Discount", "VAT", "Taxable_Amt", "C18", "Tax_Code", "C20", "C21", "C22", "C23", "C24",
            "C25", "C26", "Type", "FreeWith", "NonTax_Amt", "RoundOff", "Item_Rate", "ST", "ST_Value", "VT", "VT_Value", "MRP", "ITYPE", "CessPer", "CessAmt" };

        /// <summary>
        /// The tool bar; till, day, bill, refund number and customer on top; item or whole-bill refund;
        /// the bill's lines; the item line (in panel3) and the refund lines; the totals, the settlement
        /// mode and the buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tooltip = new ToolTip(this.components);
            this.toolStrip1 = new ToolStrip { Name = "toolStrip1" };
            this.toolStripNew = new ToolStripButton("New") { Name = "toolStripNew" };
            this.toolStripButton1 = new ToolStripButton("Close") { Name = "toolStripButton1" };
            this.helpToolStrip = new ToolStripDropDownButton("Help") { Name = "helpToolStrip" };
            this.englishToolStripMenuItem = new ToolStripMenuItem("English") { Name = "englishToolStripMenuItem" };
            this.helpToolStrip.DropDownItems.Add(this.englishToolStripMenuItem);
            this.toolStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripNew, this.toolStripButton1, this.helpToolStrip });
            this.Controls.Add(this.toolStrip1);

            this.cmbPOS = Place(this, new ComboBox(), "cmbPOS", 12, 50, 120, "POS");
            this.dateTimePicker2 = Place(this, new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd/MM/yyyy" }, "dateTimePicker2", 142, 50, 110, "Bill Date");
            this.cmbBillNo = Place(this, new ComboBox(), "cmbBillNo", 262, 50, 120, "Bill No.");
            this.txtBillNo = Place(this, new TextBox(), "txtBillNo", 392, 50, 110, "Refund No.");
            this.txtCustomer = Place(this, new TextBox(), "txtCustomer", 512, 50, 90, "Customer");
            this.txtCustName = Place(this, new TextBox(), "txtCustName", 607, 50, 160, "Name");
            this.cmbSalePerson = Place(this, new ComboBox(), "cmbSalePerson", 777, 50, 120, "Sale Person");
            this.rbtnItemRefund = Place(this, new RadioButton(), "rbtnItemRefund", 12, 80, 110, "Item Refund");
            this.rbtnBillRefund = Place(this, new RadioButton(), "rbtnBillRefund", 127, 80, 110, "Bill Refund");
            this.btnRefund = Place(this, new Button(), "btnRefund", 247, 78, 80, "&Refund");
            this.btnCancel = Place(this, new Button(), "btnCancel", 332, 78, 80, "Ca&ncel");

            this.dgvBILL = Grid(this, new DataGridView(), "dgvBILL", 12, 110, 960, 170, BillColumns);
            this.dgvBILL.ReadOnly = true;

            this.panel3 = Place(this, new Panel { Height = 50 }, "panel3", 12, 285, 960);
            this.txtSNo = Place(this.panel3, new TextBox(), "txtSNo", 0, 22, 40, "S.No.");
            this.txtCode = Place(this.panel3, new TextBox(), "txtCode", 45, 22, 90, "Item Code");
            this.pictureBox3 = Place(this.panel3, new PictureBox { BorderStyle = BorderStyle.FixedSingle, Height = 20 }, "pictureBox3", 140, 22, 20);
            this.txtDescription = Place(this.panel3, new TextBox(), "txtDescription", 165, 22, 200, "Description");
            this.txtRate = Place(this.panel3, new TextBox(), "txtRate", 370, 22, 70, "Rate");
            this.numericUpDown3 = Place(this.panel3, new NumericUpDown { Maximum = 1000000, DecimalPlaces = 2, Value = 1 }, "numericUpDown3", 445, 22, 70, "Quantity");
            this.btnAdd = Place(this.panel3, new Button(), "btnAdd", 520, 20, 60, "&Add");
            this.btnModify = Place(this.panel3, new Button(), "btnModify", 585, 20, 60, "&Modify");
            this.btnDelete = Place(this.panel3, new Button(), "btnDelete", 650, 20, 60, "&Delete");
            this.btnBack = Place(this.panel3, new Button(), "btnBack", 715, 20, 60, "Bac&k");
            this.btnSave = Place(this.panel3, new Button(), "btnSave", 780, 20, 60, "&Done");

            this.dgvREFUND = Grid(this, new DataGridView(), "dgvREFUND", 12, 340, 960, 150, BillColumns);

            this.txtSTotal = Place(this, new TextBox(), "txtSTotal", 12, 515, 90, "Sub Total");
            this.txtDiscount = Place(this, new TextBox(), "txtDiscount", 107, 515, 80, "Discount");
            this.txttaxamt = Place(this, new TextBox(), "txttaxamt", 192, 515, 90, "Taxable");
            this.txtVAT = Place(this, new TextBox(), "txtVAT", 287, 515, 80, "Tax");
            this.txtCess = Place(this, new TextBox(), "txtCess", 372, 515, 70, "Cess");
            this.txtOtherTax = Place(this, new TextBox(), "txtOtherTax", 447, 515, 70, "Other Tax");
            this.txtNAmount = Place(this, new TextBox(), "txtNAmount", 522, 515, 100, "Net Amount");
            this.cmbSMode = Place(this, new ComboBox(), "cmbSMode", 627, 515, 130, "Settlement Mode");
            this.btnDBill = Place(this, new Button(), "btnDBill", 762, 513, 70, "&OK");
            this.btnSaveBill = Place(this, new Button(), "btnSaveBill", 837, 513, 70, "&Save");
            this.btnClose = Place(this, new Button(), "btnClose", 912, 513, 60, "&Close");

            this.toolStripNew.Click += new System.EventHandler(this.toolStripNew_Click);
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            this.englishToolStripMenuItem.Click += new System.EventHandler(this.englishToolStripMenuItem_Click);
            this.cmbPOS.TextChanged += new System.EventHandler(this.cmbPOS_TextChanged);
            this.dateTimePicker2.ValueChanged += (s, e) => this.DTPCHANGED();
            this.cmbBillNo.TextChanged += new System.EventHandler(this.cmbBillNo_TextChanged);
            this.cmbBillNo.KeyPress += new KeyPressEventHandler(this.cmbBillNo_KeyPress);
            this.cmbBillNo.MouseClick += new MouseEventHandler(this.cmbBillNo_MouseClick);
            this.txtBillNo.KeyPress += new KeyPressEventHandler(this.txtBillNo_KeyPress);
            this.rbtnItemRefund.CheckedChanged += new System.EventHandler(this.rbtnItemRefund_CheckedChanged);
            this.rbtnBillRefund.CheckedChanged += new System.EventHandler(this.rbtnBillRefund_CheckedChanged);
            this.btnRefund.Click += new System.EventHandler(this.btnRefund_Click);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.dgvBILL.SelectionChanged += new System.EventHandler(this.dataGridView1_SelectionChanged);
            this.txtCode.TextChanged += new System.EventHandler(this.txtCode_TextChanged);
            this.txtDescription.KeyPress += new KeyPressEventHandler(this.txtDescription_KeyPress);
            this.txtRate.KeyPress += new KeyPressEventHandler(this.txtRate_KeyPress);
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            this.btnModify.Click += new System.EventHandler(this.btnModify_Click);
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.dgvREFUND.RowHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.dataGridView2_RowHeaderMouseClick);
            this.txtSTotal.KeyPress += new KeyPressEventHandler(this.txtSTotal_KeyPress);
            this.txtDiscount.KeyPress += new KeyPressEventHandler(this.txtDiscount_KeyPress);
            this.txttaxamt.KeyPress += new KeyPressEventHandler(this.txttaxamt_KeyPress);
            this.txtVAT.KeyPress += new KeyPressEventHandler(this.txtVAT_KeyPress);
            this.txtOtherTax.KeyPress += new KeyPressEventHandler(this.txtOtherTax_KeyPress);
            this.txtNAmount.KeyPress += new KeyPressEventHandler(this.txtNAmount_KeyPress);
            this.btnDBill.Click += new System.EventHandler(this.btnDBill_Click);
            this.btnSaveBill.Click += new System.EventHandler(this.btnSaveBill_Click);
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);

            this.ClientSize = new System.Drawing.Size(985, 555);
            this.KeyPreview = true;
            this.Name = "BillRefund";
            this.Text = "Bill Refund";
            this.Load += new System.EventHandler(this.BillRefund_Load);
            this.KeyDown += new KeyEventHandler(this.Bill_Refund_KeyDown);
        }

        private ToolTip tooltip;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripNew, toolStripButton1;
        private ToolStripDropDownButton helpToolStrip;
        private ToolStripMenuItem englishToolStripMenuItem;
        private ComboBox cmbPOS, cmbBillNo, cmbSalePerson, cmbSMode;
        private DateTimePicker dateTimePicker2;
        private TextBox txtBillNo, txtCustomer, txtCustName, txtSNo, txtDescription, txtRate;
        public TextBox txtCode;
        private RadioButton rbtnItemRefund, rbtnBillRefund;
        private Button btnRefund, btnCancel, btnAdd, btnModify, btnDelete, btnBack, btnSave, btnDBill, btnSaveBill, btnClose;
        private DataGridView dgvBILL, dgvREFUND;
        private Panel panel3;
        private PictureBox pictureBox3;
        private NumericUpDown numericUpDown3;
        private TextBox txtSTotal, txtDiscount, txttaxamt, txtVAT, txtCess, txtOtherTax, txtNAmount;
    }
}

/*
 * Declares the sale return screen's controls, builds and places them, and wires their events to
 * handlers in the screen's other files. CreditColumns fixes the credit grid's column order.
 * SAVENOTE finds each cell by the position of a name in that array, and StoredColumns drops the
 * C-numbered names before APOS_Credit is read or written. Reordering or renaming an entry
 * therefore changes both the grid and the stored columns. InvoiceColumns uses the same names that
 * the invoice lookup selects.
 */
using System.Windows.Forms;
using static POS.FormLayout;

namespace POS
{
    /// <summary>
    /// The sale return screen's controls (the screen has no
    /// InitializeComponent of its own). The credit grid's columns carry the names that the
    /// modify path's table uses; the invoice grid holds the original bill's lines.
    /// </summary>
    public partial class SALERETURN
    {
        /// <summary>dgvCREDIT's columns by position (C7 … are columns the code never fills).</summary>
        internal static readonly string[] CreditColumns = { "S_No", "Item_Code", "Item_Description", "Rate", "Quantity", "SubTotal", "SerialNo", "C7", "C8",
            "NetAmount", "C10", "C11", "Discount_Percentage", "VAT_Percentage", "Discount", "VAT", "Taxable_Amt", "Tax_Code", "C18", "C19", "C20", "C21", "Type",
            "FreeWith", "NonTax_Amt", "RoundOff", "Item_Rate", "VT", "VT_Value", "ST", "ST_Value", "MRP", "ITYPE", "CessPer", "CessAmt", "Pur_Cost", "APur_Cost",
            "Pur_GST", "SUOM", "MUOM", "UC", "UnitType" };

        /// <summary>dgvBITEM's columns: the original invoice's lines as GETIBDETAIL reads them.</summary>
        internal static readonly string[] InvoiceColumns = { "Item_Code", "MRP", "Item_Rate", "Quantity", "Discount_Percentage", "Discount", "Tax_Code",
            "SerialNo", "Pur_Cost", "APur_Cost", "Pur_GST", "SUOM", "MUOM", "UC", "UnitType" };

        /// <summary>
        /// Owns the tooltip and both timers, which InitializeComponent creates with this container,
        /// so Dispose releases them together.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ToolTip tooltip;
        private Timer timer2, timer3;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripNew, toolStripPrint, toolStripButton1, toolStripAlert;
        private ComboBox cmbOperation, cmbPOS, cmbRID, cmbTitle, cmbCity, cmbUOM, cmbSMode;
        private DateTimePicker dateBill, dtINVDATE;
        private TextBox txtBillNo, txtOINVOICE, txtINVAMT, txtCustName, txtContactNo, txtCard, txtGSTIN, txtSNo, txtDescription, txtMRP, txtRate, txtDisc, txtQOH;
        public TextBox txtCustomer, txtCode;
        private RadioButton rbtnCUSTM, rbtnCUSTN;
        private PictureBox pictureBox1, pictureBox2, pbITEMHELP, PRODUCTPIC;
        private NumericUpDown numericUpDown1;
        private Label label4, label22, label26, label27, label28, label35, label36, label37, label38, label39, label40, label42, label43, label46, label47, label49,
            label51, label55, label56, label57, label58, label60, label62, label66, labelDisc, lblUNITTYPE, lbluc;
        /// <summary>
        /// dgvCREDIT takes its columns from CreditColumns and dgvBITEM from InvoiceColumns;
        /// dgvSRBOM starts hidden and generates its columns from whatever it is bound to.
        /// </summary>
        private DataGridView dgvCREDIT, dgvBITEM, dgvSRBOM;
        private CeLearningToggle ceLearningSBOM, ceLearningToggleTax;
        private TextBox txtTQuantity, txtSTotal, txtDiscount, txtTaxAmt, txtVAT, txtCess, txtOtherTax, txtNAmount, txtFreight, txtInsurance, txtPF;
        private GroupBox grpTAX, groupBox1;
        private TextBox txtSGST, txtCGST, txtIGST, txtAllDiscount, txtAmountDisc;
        private CheckBox chkMSMode, chkADJUSTLEDGER;
        private Button btnBillHistory, btnADD, btnModify, btnDelete, btnSave, btnDBill, btnBack, btnODisc, btnSaveBill, btnClose;

        protected override void Dispose(bool disposing)
        {
            // components stays null until InitializeComponent has run, so this check keeps Dispose
            // from failing on a form that was never built.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// An auto-sized caption label; an empty text gives the value labels in the customer and
        /// item rows, which start blank.
        /// </summary>
        private static Label Caption(string text)
        {
            return new Label { Text = text, AutoSize = true };
        }

        /// <summary>
        /// Tool bar; operation, till, note number and dates, original invoice; customer; item line and
        /// its stock labels; credit lines with the invoice lines and materials below; totals, tax and
        /// discount boxes, settlement and the buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tooltip = new ToolTip(this.components);
            this.timer2 = new Timer(this.components);
            this.timer3 = new Timer(this.components);
            this.toolStrip1 = new ToolStrip { Name = "toolStrip1" };
            this.toolStripNew = new ToolStripButton("New") { Name = "toolStripNew" };
            this.toolStripPrint = new ToolStripButton("Print") { Name = "toolStripPrint" };
            this.toolStripButton1 = new ToolStripButton("Close") { Name = "toolStripButton1" };
            this.toolStripAlert = new ToolStripButton("Reorder Alert") { Name = "toolStripAlert", Visible = false };
            this.toolStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripNew, this.toolStripPrint, this.toolStripButton1, this.toolStripAlert });
            this.Controls.Add(this.toolStrip1);

            this.cmbOperation = Place(this, new ComboBox(), "cmbOperation", 12, 50, 80, "Operation");
            this.cmbOperation.Items.AddRange(new object[] { "New", "Modify", "Cancel" });
            this.cmbOperation.SelectedIndex = 0;
            this.cmbPOS = Place(this, new ComboBox(), "cmbPOS", 97, 50, 90, "POS");
            this.txtBillNo = Place(this, new TextBox { Enabled = false }, "txtBillNo", 192, 50, 100, "Credit Note No.");
            this.label58 = Place(this, Caption("Date"), "label58", 297, 34, 40);
            this.dateBill = Place(this, new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd/MM/yyyy" }, "dateBill", 297, 50, 100);
            this.dtINVDATE = Place(this, new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd/MM/yyyy" }, "dtINVDATE", 402, 50, 100, "Invoice Date");
            this.txtOINVOICE = Place(this, new TextBox(), "txtOINVOICE", 507, 50, 100, "Invoice No.");
            this.txtINVAMT = Place(this, new TextBox(), "txtINVAMT", 612, 50, 80, "Invoice Amt.");
            this.cmbRID = Place(this, new ComboBox(), "cmbRID", 697, 50, 90, "Reason");

            this.rbtnCUSTM = Place(this, new RadioButton(), "rbtnCUSTM", 12, 96, 80, "Customer");
            this.rbtnCUSTN = Place(this, new RadioButton(), "rbtnCUSTN", 92, 96, 55, "New");
            this.txtCustomer = Place(this, new TextBox(), "txtCustomer", 150, 96, 80, "Code");
            this.pictureBox1 = Place(this, new PictureBox { BorderStyle = BorderStyle.FixedSingle, Height = 20 }, "pictureBox1", 233, 96, 20);
            this.pictureBox2 = Place(this, new PictureBox { BorderStyle = BorderStyle.FixedSingle, Height = 20 }, "pictureBox2", 256, 96, 20);
            this.cmbTitle = Place(this, new ComboBox(), "cmbTitle", 281, 96, 60, "Title");
            this.txtCustName = Place(this, new TextBox(), "txtCustName", 346, 96, 150, "Name");
            this.label27 = Place(this, Caption("Mobile No."), "label27", 501, 80, 80);
            this.txtContactNo = Place(this, new TextBox(), "txtContactNo", 501, 96, 95);
            this.cmbCity = Place(this, new ComboBox(), "cmbCity", 601, 96, 90, "City");
            this.txtCard = Place(this, new TextBox(), "txtCard", 696, 96, 80, "Card");
            this.txtGSTIN = Place(this, new TextBox(), "txtGSTIN", 781, 96, 120, "GSTIN");
            this.btnBillHistory = Place(this, new Button(), "btnBillHistory", 906, 94, 90, "CN &History");
            this.label26 = Place(this, Caption("Address"), "label26", 12, 122, 50);
            this.label36 = Place(this, Caption(""), "label36", 65, 122, 120);
            this.label28 = Place(this, Caption("E-mail"), "label28", 190, 122, 45);
            this.label38 = Place(this, Caption(""), "label38", 238, 122, 120);
            this.label35 = Place(this, Caption("Credit"), "label35", 363, 122, 45);
            this.label40 = Place(this, Caption(""), "label40", 411, 122, 70);
            this.label37 = Place(this, Caption("Balance"), "label37", 486, 122, 50);
            this.label39 = Place(this, Caption(""), "label39", 539, 122, 70);
            this.label42 = Place(this, Caption("Limit"), "label42", 614, 122, 40);
            this.label43 = Place(this, Caption(""), "label43", 657, 122, 70);
            this.label60 = Place(this, Caption(""), "label60", 732, 122, 70);
            this.label62 = Place(this, Caption(""), "label62", 807, 122, 70);

            this.txtSNo = Place(this, new TextBox(), "txtSNo", 12, 165, 40, "S.No.");
            this.txtCode = Place(this, new TextBox(), "txtCode", 57, 165, 100, "Item Code");
            this.pbITEMHELP = Place(this, new PictureBox { BorderStyle = BorderStyle.FixedSingle, Height = 20 }, "pbITEMHELP", 160, 165, 20);
            this.txtDescription = Place(this, new TextBox(), "txtDescription", 185, 165, 190, "Description");
            this.cmbUOM = Place(this, new ComboBox(), "cmbUOM", 380, 165, 60, "UOM");
            this.txtMRP = Place(this, new TextBox(), "txtMRP", 445, 165, 70, "MRP");
            this.txtRate = Place(this, new TextBox(), "txtRate", 520, 165, 70, "Rate");
            this.numericUpDown1 = Place(this, new NumericUpDown { Maximum = 1000000, Value = 1 }, "numericUpDown1", 595, 165, 70, "Quantity");
            this.labelDisc = Place(this, Caption("Disc.(%)"), "labelDisc", 670, 149, 60);
            this.txtDisc = Place(this, new TextBox(), "txtDisc", 670, 165, 60);
            this.txtQOH = Place(this, new TextBox(), "txtQOH", 735, 165, 60, "QOH");
            this.btnADD = Place(this, new Button(), "btnADD", 800, 163, 60, "&Add");
            this.lblUNITTYPE = Place(this, Caption("MU"), "lblUNITTYPE", 12, 191, 30);
            this.lbluc = Place(this, Caption(""), "lbluc", 45, 191, 130);
            this.label22 = Place(this, Caption(""), "label22", 180, 191, 60);
            this.label46 = Place(this, Caption("Pur. Cost"), "label46", 245, 191, 55);
            this.label47 = Place(this, Caption(""), "label47", 303, 191, 60);
            this.label49 = Place(this, Caption(""), "label49", 368, 191, 90);
            this.label51 = Place(this, Caption(""), "label51", 463, 191, 50);
            this.label55 = Place(this, Caption(""), "label55", 518, 191, 60);
            this.label66 = Place(this, Caption(""), "label66", 583, 191, 120);

            this.dgvCREDIT = Grid(this, new DataGridView(), "dgvCREDIT", 12, 215, 880, 210, CreditColumns);
            this.PRODUCTPIC = Place(this, new PictureBox { BorderStyle = BorderStyle.FixedSingle, Height = 110, SizeMode = PictureBoxSizeMode.Zoom }, "PRODUCTPIC", 900, 215, 110);
            this.dgvBITEM = Grid(this, new DataGridView(), "dgvBITEM", 12, 445, 620, 95, InvoiceColumns);
            this.dgvBITEM.ReadOnly = true;
            this.ceLearningSBOM = Place(this, new CeLearningToggle { Text = "Sales BOM" }, "ceLearningSBOM", 640, 430, 100);
            this.dgvSRBOM = Grid(this, new DataGridView(), "dgvSRBOM", 640, 455, 370, 85);
            this.dgvSRBOM.AutoGenerateColumns = true;
            this.dgvSRBOM.Visible = false;

            this.txtTQuantity = Place(this, new TextBox(), "txtTQuantity", 12, 565, 70, "Total Qty");
            this.txtSTotal = Place(this, new TextBox(), "txtSTotal", 87, 565, 85, "Sub Total");
            this.txtDiscount = Place(this, new TextBox(), "txtDiscount", 177, 565, 75, "Discount");
            this.txtTaxAmt = Place(this, new TextBox(), "txtTaxAmt", 257, 565, 85, "Taxable");
            this.txtVAT = Place(this, new TextBox(), "txtVAT", 347, 565, 75, "Tax");
            this.txtCess = Place(this, new TextBox(), "txtCess", 427, 565, 65, "Cess");
            this.txtOtherTax = Place(this, new TextBox(), "txtOtherTax", 497, 565, 65, "Other Tax");
            this.txtNAmount = Place(this, new TextBox(), "txtNAmount", 567, 565, 95, "Net Amount");
            this.label4 = Place(this, Caption("Freight"), "label4", 667, 549, 60);
            this.txtFreight = Place(this, new TextBox(), "txtFreight", 667, 565, 65);
            this.label56 = Place(this, Caption("Insurance"), "label56", 737, 549, 60);
            this.txtInsurance = Place(this, new TextBox(), "txtInsurance", 737, 565, 65);
            this.label57 = Place(this, Caption("P&F"), "label57", 807, 549, 60);
            this.txtPF = Place(this, new TextBox(), "txtPF", 807, 565, 65);

            this.ceLearningToggleTax = Place(this, new CeLearningToggle { Text = "Tax" }, "ceLearningToggleTax", 12, 600, 60);
            this.grpTAX = Place(this, new GroupBox { Text = "Tax", Height = 50, Visible = false }, "grpTAX", 77, 595, 270);
            this.txtSGST = Place(this.grpTAX, new TextBox(), "txtSGST", 8, 20, 80);
            this.txtCGST = Place(this.grpTAX, new TextBox(), "txtCGST", 93, 20, 80);
            this.txtIGST = Place(this.grpTAX, new TextBox(), "txtIGST", 178, 20, 80);
            this.groupBox1 = Place(this, new GroupBox { Text = "Invoice Discount (% / Amount)", Height = 50 }, "groupBox1", 352, 595, 200);
            this.txtAllDiscount = Place(this.groupBox1, new TextBox(), "txtAllDiscount", 8, 20, 85);
            this.txtAmountDisc = Place(this.groupBox1, new TextBox(), "txtAmountDisc", 100, 20, 85);
            this.cmbSMode = Place(this, new ComboBox(), "cmbSMode", 560, 615, 120, "Settlement Mode");
            this.chkMSMode = Place(this, new CheckBox { Text = "MS Mode" }, "chkMSMode", 685, 613, 80);
            this.chkADJUSTLEDGER = Place(this, new CheckBox { Text = "Adjust Ledger" }, "chkADJUSTLEDGER", 770, 613, 110);

            this.btnModify = Place(this, new Button(), "btnModify", 12, 655, 75, "&Modify");
            this.btnDelete = Place(this, new Button(), "btnDelete", 92, 655, 75, "&Delete");
            this.btnSave = Place(this, new Button(), "btnSave", 172, 655, 75, "D&one");
            this.btnDBill = Place(this, new Button(), "btnDBill", 252, 655, 75, "&Bill");
            this.btnBack = Place(this, new Button(), "btnBack", 332, 655, 75, "Bac&k");
            this.btnODisc = Place(this, new Button(), "btnODisc", 412, 655, 75, "OVERALL DISCOUNT");
            this.btnSaveBill = Place(this, new Button(), "btnSaveBill", 492, 655, 75, "&Save");
            this.btnClose = Place(this, new Button(), "btnClose", 572, 655, 75, "&Close");

            this.toolStripNew.Click += new System.EventHandler(this.toolStripNew_Click);
            this.toolStripPrint.Click += new System.EventHandler(this.toolStripPrint_Click);
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            this.toolStripAlert.Click += new System.EventHandler(this.toolStripAlert_Click);
            this.cmbOperation.TextChanged += new System.EventHandler(this.cmbOperation_TextChanged);
            this.cmbOperation.KeyPress += new KeyPressEventHandler(this.cmbOperation_KeyPress);
            this.cmbOperation.KeyDown += new KeyEventHandler(this.cmbOperation_KeyDown);
            this.cmbPOS.TextChanged += new System.EventHandler(this.cmbPOS_TextChanged);
            this.txtBillNo.KeyPress += new KeyPressEventHandler(this.txtBillNo_KeyPress);
            this.txtBillNo.KeyDown += new KeyEventHandler(this.txtBillNo_KeyDown);
            this.txtBillNo.Leave += new System.EventHandler(this.txtBillNo_Leave);
            this.dtINVDATE.ValueChanged += new System.EventHandler(this.dtINVDATE_ValueChanged);
            this.txtOINVOICE.TextChanged += new System.EventHandler(this.txtOINVOICE_TextChanged);
            this.txtOINVOICE.KeyPress += new KeyPressEventHandler(this.txtOINVOICE_KeyPress);
            this.txtOINVOICE.MouseLeave += new System.EventHandler(this.txtOINVOICE_MouseLeave);
            this.txtOINVOICE.Leave += new System.EventHandler(this.txtOINVOICE_Leave);
            this.cmbRID.KeyPress += new KeyPressEventHandler(this.cmbRID_KeyPress);
            this.cmbRID.KeyDown += new KeyEventHandler(this.cmbRID_KeyDown);
            this.txtCustomer.TextChanged += new System.EventHandler(this.txtCustomer_TextChanged);
            this.txtCustomer.KeyPress += new KeyPressEventHandler(this.txtCustomer_KeyPress);
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
            this.btnBillHistory.Click += new System.EventHandler(this.btnBillHistory_Click);
            this.txtCode.TextChanged += new System.EventHandler(this.txtCode_TextChanged);
            this.txtCode.Leave += new System.EventHandler(this.txtCode_Leave);
            this.pbITEMHELP.Click += new System.EventHandler(this.pbITEMHELP_Click);
            this.txtDescription.KeyPress += new KeyPressEventHandler(this.txtDescription_KeyPress);
            this.txtMRP.TextChanged += new System.EventHandler(this.txtMRP_TextChanged);
            this.txtMRP.KeyPress += new KeyPressEventHandler(this.txtMRP_KeyPress);
            this.txtRate.KeyPress += new KeyPressEventHandler(this.txtRate_KeyPress);
            this.txtDisc.TextChanged += new System.EventHandler(this.txtDisc_TextChanged);
            this.txtDisc.KeyPress += new KeyPressEventHandler(this.txtDisc_KeyPress);
            this.txtDisc.KeyDown += new KeyEventHandler(this.txtDisc_KeyDown);
            this.btnADD.Click += new System.EventHandler(this.btnADD_Click);
            this.dgvCREDIT.RowHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.dataGridView2_RowHeaderMouseClick);
            this.txtSTotal.KeyPress += new KeyPressEventHandler(this.txtSTotal_KeyPress);
            this.txtSTotal.KeyDown += new KeyEventHandler(this.txtSTotal_KeyDown);
            this.txtDiscount.KeyPress += new KeyPressEventHandler(this.txtDiscount_KeyPress);
            this.txtDiscount.KeyDown += new KeyEventHandler(this.txtDiscount_KeyDown);
            this.txtTaxAmt.KeyPress += new KeyPressEventHandler(this.txtTaxAmt_KeyPress);
            this.txtTaxAmt.KeyDown += new KeyEventHandler(this.txtTaxAmt_KeyDown);
            this.txtVAT.KeyPress += new KeyPressEventHandler(this.txtVAT_KeyPress);
            this.txtVAT.KeyDown += new KeyEventHandler(this.txtVAT_KeyDown);
            this.txtOtherTax.KeyPress += new KeyPressEventHandler(this.txtOtherTax_KeyPress);
            this.txtOtherTax.KeyDown += new KeyEventHandler(this.txtOtherTax_KeyDown);
            this.txtNAmount.KeyPress += new KeyPressEventHandler(this.txtNAmount_KeyPress);
            this.txtNAmount.KeyDown += new KeyEventHandler(this.txtNAmount_KeyDown);
            this.txtFreight.KeyPress += new KeyPressEventHandler(this.txtFreight_KeyPress);
            this.txtFreight.Leave += new System.EventHandler(this.txtFreight_Leave);
            this.txtInsurance.KeyPress += new KeyPressEventHandler(this.txtInsurance_KeyPress);
            this.txtInsurance.Leave += new System.EventHandler(this.txtInsurance_Leave);
            this.txtPF.KeyPress += new KeyPressEventHandler(this.txtPF_KeyPress);
            this.txtPF.Leave += new System.EventHandler(this.txtPF_Leave);
            this.txtAllDiscount.KeyPress += new KeyPressEventHandler(this.txtAllDiscount_KeyPress);
            this.txtAllDiscount.Leave += new System.EventHandler(this.txtAllDiscount_Leave);
            this.txtAmountDisc.KeyPress += new KeyPressEventHandler(this.txtAmountDisc_KeyPress);
            this.txtAmountDisc.Leave += new System.EventHandler(this.txtAmountDisc_Leave);
            this.cmbSMode.TextChanged += new System.EventHandler(this.cmbSMode_TextChanged);
            this.cmbSMode.KeyPress += new KeyPressEventHandler(this.cmbSMode_KeyPress);
            this.chkMSMode.CheckedChanged += new System.EventHandler(this.chkMSMode_CheckedChanged);
            this.btnModify.Click += new System.EventHandler(this.btnModify_Click);
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.btnDBill.Click += new System.EventHandler(this.btnDBill_Click);
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            this.btnODisc.Click += new System.EventHandler(this.btnODisc_Click);
            this.btnSaveBill.Click += new System.EventHandler(this.btnSaveBill_Click);
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);

            this.ClientSize = new System.Drawing.Size(1020, 695);
            this.KeyPreview = true;
            this.Name = "SALERETURN";
            this.Text = "Sale Return";
            this.Load += new System.EventHandler(this.SALERETURN_Load);
            this.KeyDown += new KeyEventHandler(this.SALERETURN_KeyDown);
        }
    }
}

using System.Windows.Forms;
using static POS.FormLayout;

namespace POS
{
    partial class Transfer_Receipt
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
        /// New or Modify and the reference help on top; the receiving and issuing locations, number,
        /// date, tax type and remark; the transfer issue being received (shown when TIBPATH is "Y");
        /// the item line with its help and stock labels; the lines grid with the stock grid beside it;
        /// the totals and the buttons at the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tooltip = new ToolTip(this.components);
            this.toolStrip1 = new ToolStrip();
            this.toolStripPrint = new ToolStripButton("Print");
            this.toolStripPrint.Name = "toolStripPrint";
            this.toolStripPrint.Click += new System.EventHandler(this.toolStripPrint_Click);
            this.toolStrip1.Items.Add(this.toolStripPrint);
            this.Controls.Add(this.toolStrip1);

            this.rbtnNEW = Place(this, new RadioButton { Checked = true }, "rbtnNEW", 12, 32, 70, "&New");
            this.rbtnMODIFY = Place(this, new RadioButton(), "rbtnMODIFY", 90, 32, 80, "&Modify");
            this.pictureBox1 = Place(this, new PictureBox { BorderStyle = BorderStyle.FixedSingle, Height = 20 }, "pictureBox1", 180, 32, 20);
            this.cmbLocation = Place(this, new ComboBox(), "cmbLocation", 12, 80, 150, "Location");
            this.cmbTLocation = Place(this, new ComboBox(), "cmbTLocation", 172, 80, 150, "From Location");
            this.txtRefNo = Place(this, new TextBox(), "txtRefNo", 332, 80, 110, "Reference No.");
            this.dateReceipt = Place(this, new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd/MM/yyyy" }, "dateReceipt", 452, 80, 110, "Date");
            this.cmbSTType = Place(this, new ComboBox(), "cmbSTType", 572, 80, 80, "Type");
            this.cmbSTType.Items.AddRange(new object[] { "INTRA", "INTER" });
            this.cmbExtra = Place(this, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, "cmbExtra", 662, 80, 90, "Tax");
            this.cmbExtra.Items.AddRange(new object[] { "Extra", "Inclusive" });
            this.cmbExtra.SelectedIndex = 0;
            this.txtRemark = Place(this, new TextBox(), "txtRemark", 762, 80, 200, "Remark");

            this.label32 = Place(this, new Label { Text = "Issue Location", Visible = false }, "label32", 220, 34, 85);
            this.txtTILOCATION = Place(this, new TextBox { Visible = false }, "txtTILOCATION", 310, 30, 90);
            this.label34 = Place(this, new Label { Text = "Issue No.", Visible = false }, "label34", 410, 34, 60);
            this.txtTINO = Place(this, new TextBox { Visible = false }, "txtTINO", 470, 30, 90);
            this.label35 = Place(this, new Label { Text = "Issue Date", Visible = false }, "label35", 570, 34, 65);
            this.dateTI = Place(this, new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd/MM/yyyy", Visible = false }, "dateTI", 640, 30, 100);
            this.btnBROWSE = Place(this, new Button { Visible = false }, "btnBROWSE", 750, 28, 70, "&Browse");
            this.btnIMPTRANISSUE = Place(this, new Button { Visible = false }, "btnIMPTRANISSUE", 825, 28, 70, "&Import");
            this.txtICode = Place(this, new TextBox(), "txtICode", 12, 130, 100, "Item Code");
            this.txtIDescription = Place(this, new TextBox(), "txtIDescription", 117, 130, 180, "Description");
            this.cmbUOM = Place(this, new ComboBox(), "cmbUOM", 302, 130, 70, "UOM");
            this.txtRate = Place(this, new TextBox(), "txtRate", 377, 130, 70, "Rate");
            this.txtMRP = Place(this, new TextBox(), "txtMRP", 452, 130, 70, "MRP");
            this.numericUpDown1 = Place(this, new NumericUpDown { Maximum = 1000000, DecimalPlaces = 2, Value = 1 }, "numericUpDown1", 527, 130, 70, "Quantity");
            this.txtAmount = Place(this, new TextBox { ReadOnly = true }, "txtAmount", 602, 130, 80, "Amount");
            this.cmbTSCode = Place(this, new ComboBox(), "cmbTSCode", 687, 130, 90, "Tax Structure");
            this.txtIRemark = Place(this, new TextBox(), "txtIRemark", 782, 130, 120, "Item Remark");
            this.pictureBox4 = Place(this, new PictureBox { BorderStyle = BorderStyle.FixedSingle, Height = 20 }, "pictureBox4", 92, 110, 18);
            this.btnAdd = Place(this, new Button(), "btnAdd", 907, 128, 60, "&Add");
            this.lblUNITTYPE = Place(this, new Label { Text = "MU" }, "lblUNITTYPE", 12, 174, 40);
            this.label49 = Place(this, new Label(), "label49", 117, 174, 60);
            this.label66 = Place(this, new Label(), "label66", 240, 174, 60, "QOH");
            this.label82 = Place(this, new Label(), "label82", 360, 174, 60, "MRP QOH");

            this.dgvTR = Grid(this, new DataGridView(), "dgvTR", 12, 198, 760, 290, "Item_Code", "Item_Description", "UOM", "Rate", "Quantity", "Amount", "Tax_Structure",
                "Item_Remark", "Cal_Vat", "Cal_Amt", "Pur_Cost", "Tax_Amt", "DiscPer", "DiscAmt", "NonTax_Amt", "VT", "VT_Value", "ST", "ST_Value", "MRP", "CessPer",
                "CessAmt", "BARCODE", "TICODE", "TIDESC", "Column25", "Column26", "SUOM", "MUOM", "UC", "UnitType");
            this.dgvQOH = Grid(this, new DataGridView(), "dgvQOH", 782, 198, 180, 290);

            this.txtSUBTOTAL = Place(this, new TextBox { ReadOnly = true }, "txtSUBTOTAL", 12, 510, 90, "Sub Total");
            this.txtDiscount = Place(this, new TextBox { ReadOnly = true }, "txtDiscount", 107, 510, 80, "Discount");
            this.txtNONTAX = Place(this, new TextBox { ReadOnly = true }, "txtNONTAX", 192, 510, 80, "Non Taxable");
            this.txtTAXAMT = Place(this, new TextBox { ReadOnly = true }, "txtTAXAMT", 277, 510, 80, "Taxable");
            this.txtGST = Place(this, new TextBox { ReadOnly = true }, "txtGST", 362, 510, 80, "GST");
            this.txtCESS = Place(this, new TextBox { ReadOnly = true }, "txtCESS", 447, 510, 80, "Cess");
            this.txtRNDVALUE = Place(this, new TextBox { ReadOnly = true }, "txtRNDVALUE", 532, 510, 70, "Round Off");
            this.txtTranAmt = Place(this, new TextBox(), "txtTranAmt", 607, 510, 90, "Transfer Amount");
            this.txtTOTITEM = Place(this, new TextBox { ReadOnly = true }, "txtTOTITEM", 712, 510, 60, "Items");
            this.txtTIQTY = Place(this, new TextBox { ReadOnly = true }, "txtTIQTY", 777, 510, 60, "Quantity");

            this.btnOK = Place(this, new Button(), "btnOK", 12, 550, 80, "&Save");
            this.btnReset = Place(this, new Button(), "btnReset", 97, 550, 80, "&Reset");
            this.btnDelete = Place(this, new Button(), "btnDelete", 182, 550, 80, "&Delete");
            this.btnClose = Place(this, new Button(), "btnClose", 267, 550, 80, "&Close");

            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.pictureBox4.Click += new System.EventHandler(this.pictureBox4_Click);
            this.txtRate.KeyPress += new KeyPressEventHandler(this.txtRate_KeyPress);
            this.txtRate.KeyDown += new KeyEventHandler(this.txtRate_KeyDown);
            this.txtIDescription.KeyDown += new KeyEventHandler(this.txtIDescription_KeyDown);
            this.txtAmount.KeyDown += new KeyEventHandler(this.txtAmount_KeyDown);
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            this.rbtnMODIFY.CheckedChanged += new System.EventHandler(this.rbtnMODIFY_CheckedChanged);
            this.txtICode.KeyDown += new KeyEventHandler(this.txtICode_KeyDown);
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            this.txtRemark.KeyPress += new KeyPressEventHandler(this.txtRemark_KeyPress);
            this.txtTranAmt.KeyPress += new KeyPressEventHandler(this.txtTranAmt_KeyPress);
            this.numericUpDown1.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
            this.txtRate.TextChanged += new System.EventHandler(this.txtRate_TextChanged);
            this.cmbLocation.SelectedIndexChanged += new System.EventHandler(this.cmbLocation_SelectedIndexChanged);
            this.cmbLocation.KeyDown += new KeyEventHandler(this.cmbLocation_KeyDown);
            this.cmbTLocation.KeyDown += new KeyEventHandler(this.cmbTlocation_KeyDown);
            this.txtRefNo.KeyPress += new KeyPressEventHandler(this.txtRefNo_KeyPress);
            this.txtRefNo.KeyDown += new KeyEventHandler(this.txtRefNo_KeyDown);

            this.ClientSize = new System.Drawing.Size(980, 590);
            this.Name = "Transfer_Receipt";
            this.Text = "Transfer Receipt";
            this.Load += new System.EventHandler(this.Transfer_Receipt_Load);
        }

        private ToolTip tooltip;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripPrint;
        private RadioButton rbtnNEW, rbtnMODIFY;
        private PictureBox pictureBox1, pictureBox4;
        private ComboBox cmbLocation, cmbTLocation, cmbSTType, cmbExtra, cmbUOM, cmbTSCode;
        public TextBox txtRefNo;
        private DateTimePicker dateReceipt, dateTI;
        private TextBox txtTILOCATION, txtTINO;
        public TextBox txtICode;
        private TextBox txtRemark, txtIDescription, txtRate, txtMRP, txtAmount, txtIRemark;
        private NumericUpDown numericUpDown1;
        private Button btnAdd, btnOK, btnReset, btnDelete, btnClose, btnBROWSE, btnIMPTRANISSUE;
        private Label lblUNITTYPE, label49, label66, label82, label32, label34, label35;
        private DataGridView dgvTR, dgvQOH;
        private TextBox txtSUBTOTAL, txtDiscount, txtNONTAX, txtTAXAMT, txtGST, txtCESS, txtRNDVALUE, txtTranAmt, txtTOTITEM, txtTIQTY;
    }
}

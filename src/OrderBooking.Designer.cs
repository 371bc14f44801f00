using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    public partial class OrderBooking
    {
        /// <summary>
        /// The tool strip on top; the till, order/estimate, operation, pending order, number, date
        /// and order type; the customer; the booking and delivery dates with the sales person and
        /// messages; the item line with its stock and cost labels; the order grid (with the hidden
        /// pick lists in its panel); the totals, advance and settlement; the buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStrip1 = new ToolStrip();
            this.toolStripButton1 = new ToolStripButton("Close") { Name = "toolStripButton1" };
            this.toolStripNew = new ToolStripButton("New") { Name = "toolStripNew" };
            this.toolStripButton3 = new ToolStripButton("Alert") { Name = "toolStripButton3" };
            this.toolStripDropDownButton1 = new ToolStripDropDownButton("Print") { Name = "toolStripDropDownButton1" };
            this.printPickLoadingSlipToolStripMenuItem = new ToolStripMenuItem("Print Pick Loading Slip") { Name = "printPickLoadingSlipToolStripMenuItem" };
            this.showPickLoadingSlipToolStripMenuItem = new ToolStripMenuItem("Show Pick Loading Slip") { Name = "showPickLoadingSlipToolStripMenuItem" };
            this.toolStripDropDownButton1.DropDownItems.AddRange(new ToolStripItem[] { this.printPickLoadingSlipToolStripMenuItem, this.showPickLoadingSlipToolStripMenuItem });
            this.toolStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripButton1, this.toolStripNew, this.toolStripButton3, this.toolStripDropDownButton1 });
            this.toolStrip1.Name = "toolStrip1";

            this.cmbPOS = Put(this, new ComboBox(), "cmbPOS", 10, 50, 110, "POS");
            this.cmbOType = Put(this, new ComboBox(), "cmbOType", 130, 50, 110, "Order/Estimate");
            this.cmbOType.Items.AddRange(new object[] { "O-Order", "E-Estimate" });
            this.cmbOType.Text = "O-Order";
            this.cmbOOperation = Put(this, new ComboBox(), "cmbOOperation", 250, 50, 110, "Operation");
            this.cmbOOperation.Items.AddRange(new object[] { "N-New", "M-Modify", "C-Cancel" });
            this.cmbOOperation.Text = "N-New";
            this.cmbOBooking = Put(this, new ComboBox(), "cmbOBooking", 370, 50, 110, "Pending Order");
            this.txtOrderNo = Put(this, new TextBox(), "txtOrderNo", 490, 50, 110, "Order/Estimate No.");
            this.label42 = Caption(this, "label42", "Order Date", 610, 50);
            this.dateOrder = Put(this, Picker("dd/MM/yyyy"), "dateOrder", 610, 50, 110);
            this.label80 = Caption(this, "label80", "Order Type", 730, 50);
            this.label80.Visible = false;
            this.cmbOrderType = Put(this, new ComboBox { Visible = false }, "cmbOrderType", 730, 50, 110);

            this.txtCustCode = Put(this, new TextBox(), "txtCustCode", 10, 100, 90, "Customer Code");
            this.pictureBox1 = Put(this, new PictureBox { BorderStyle = BorderStyle.FixedSingle, Height = 20 }, "pictureBox1", 104, 100, 20);
            this.cmbTitle = Put(this, new ComboBox(), "cmbTitle", 130, 100, 60, "Title");
            this.txtCustName = Put(this, new TextBox(), "txtCustName", 200, 100, 150, "Customer Name");
            this.txtCustPhoneNo = Put(this, new TextBox(), "txtCustPhoneNo", 360, 100, 110, "Mobile No.");
            this.txtCard = Put(this, new TextBox(), "txtCard", 480, 100, 90, "Card");
            this.txtGSTIN = Put(this, new TextBox(), "txtGSTIN", 580, 100, 130, "GSTIN");
            this.cmbCity = Put(this, new ComboBox(), "cmbCity", 720, 100, 110, "City");
            this.rbtnCUSTM = Put(this, new RadioButton(), "rbtnCUSTM", 840, 100, 80, "Existing");
            this.rbtnCUSTN = Put(this, new RadioButton { Checked = true }, "rbtnCUSTN", 920, 100, 60, "New");
            this.pictureBox2 = Put(this, new PictureBox { BorderStyle = BorderStyle.FixedSingle, Height = 20 }, "pictureBox2", 985, 100, 20);
            this.lblMemType = Put(this, new Label(), "lblMemType", 1015, 100, 60, "Member");
            this.lblCardPoint = Put(this, new Label(), "lblCardPoint", 1080, 100, 50, "Points");
            this.lblCardValue = Put(this, new Label(), "lblCardValue", 1135, 100, 50, "Value");

            this.dateOB = Put(this, Picker("dd/MM/yyyy"), "dateOB", 10, 150, 100, "Booking Date");
            this.timeOB = Put(this, Picker("HH:mm"), "timeOB", 115, 150, 65, "Time");
            this.dateOD = Put(this, Picker("dd/MM/yyyy"), "dateOD", 190, 150, 100, "Delivery Date");
            this.timeOD = Put(this, Picker("HH:mm"), "timeOD", 295, 150, 65, "Time");
            this.txtSalePerson = Put(this, new TextBox(), "txtSalePerson", 370, 150, 110, "Sales Person");
            this.txtRemark = Put(this, new TextBox(), "txtRemark", 490, 150, 150, "Remark");
            this.txtDMsg = Put(this, new TextBox(), "txtDMsg", 650, 150, 180, "Delivery Message");
            this.txtBInst = Put(this, new TextBox(), "txtBInst", 840, 150, 180, "Billing Instruction");

            this.txtSNo = Put(this, new TextBox(), "txtSNo", 10, 200, 40, "S.No.");
            this.txtCode = Put(this, new TextBox(), "txtCode", 55, 200, 100, "Item Code");
            this.pictureBox3 = Put(this, new PictureBox { BorderStyle = BorderStyle.FixedSingle, Height = 20 }, "pictureBox3", 158, 200, 20);
            this.txtDescription = Put(this, new TextBox(), "txtDescription", 183, 200, 180, "Description");
            this.cmbUOM = Put(this, new ComboBox(), "cmbUOM", 368, 200, 65, "UOM");
            this.txtMRP = Put(this, new TextBox(), "txtMRP", 438, 200, 70, "MRP");
            this.txtRate = Put(this, new TextBox(), "txtRate", 513, 200, 70, "Rate");
            this.numericUpDown3 = Put(this, new NumericUpDown { Maximum = 1000000, Value = 1 }, "numericUpDown3", 588, 200, 70, "Quantity");
            this.labelDisc = Caption(this, "labelDisc", "Disc.(%)", 663, 200);
            this.txtDisc = Put(this, new TextBox(), "txtDisc", 663, 200, 60);
            this.txtSP = Put(this, new TextBox(), "txtSP", 728, 200, 90, "Line S.Person");
            this.txtQOH = Put(this, new TextBox { ReadOnly = true }, "txtQOH", 825, 200, 60, "QOH (MRP)");
            this.btnADDITEM = Put(this, new Button(), "btnADDITEM", 890, 198, 70, "&Add");
            this.PRODUCTPIC = Put(this, new PictureBox { BorderStyle = BorderStyle.FixedSingle, SizeMode = PictureBoxSizeMode.Zoom, Height = 60 }, "PRODUCTPIC", 1100, 150, 80);

            this.lblUNITTYPE = Put(this, new Label(), "lblUNITTYPE", 10, 245, 40, "Unit");
            this.lbluc = Put(this, new Label(), "lbluc", 55, 245, 150, "Conversion");
            this.lblStock = Put(this, new Label(), "lblStock", 210, 245, 70, "Stock");
            this.lblCurrQOH = Put(this, new Label(), "lblCurrQOH", 285, 245, 90, "Curr. QOH");
            this.lblCurrQOHMRP = Put(this, new Label(), "lblCurrQOHMRP", 380, 245, 90, "Curr. QOH MRP");
            this.label74 = Caption(this, "label74", "Pur. Cost", 480, 245);
            this.lblPurCost = Put(this, new Label(), "lblPurCost", 480, 245, 70);
            this.label47 = Caption(this, "label47", "Last Pur. Cost", 560, 245);
            this.lblLPurCost = Put(this, new Label(), "lblLPurCost", 560, 245, 80);
            this.label73 = Caption(this, "label73", "Pur. GST", 650, 245);
            this.lblPurGST = Put(this, new Label(), "lblPurGST", 650, 245, 70);
            this.lblsuppcode = Put(this, new Label(), "lblsuppcode", 730, 245, 90, "Supplier");

            this.panel5 = Put(this, new Panel(), "panel5", 10, 270, 1170);
            this.panel5.Height = 300;
            this.dgvOE = Put(this.panel5, new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, ReadOnly = true }, "dgvOE", 0, 0, 1170);
            this.S_No = Column("S_No"); this.Item_Code = Column("Item_Code"); this.Item_Description = Column("Item_Description"); this.Sub_Rate = Column("Sub_Rate");
            this.Item_Qty = Column("Item_Qty"); this.Sub_Total = Column("Sub_Total"); this.Net_Amount = Column("Net_Amount"); this.Serial_No = Column("Serial_No");
            this.Mfg_Date = Column("Mfg_Date"); this.Expiry_Date = Column("Expiry_Date"); this.Exp_Allow = Column("Exp_Allow"); this.Item_Group = Column("Item_Group");
            this.Item_Category = Column("Item_Category"); this.Sub_Item = Column("Sub_Item"); this.Discount_Percentage = Column("Discount_Percentage"); this.Tax_Percentage = Column("Tax_Percentage");
            this.Discount = Column("Discount"); this.Tax = Column("Tax"); this.Taxable_Amt = Column("Taxable_Amt"); this.Tax_Code = Column("Tax_Code");
            this.Barcode = Column("Barcode"); this.Coupon_Id = Column("Coupon_Id"); this.Ch_Rate = Column("Ch_Rate"); this.Add_On = Column("Add_On");
            this.Combo_Code = Column("Combo_Code"); this.Combo_Flag = Column("Combo_Flag"); this.Item_Type = Column("Item_Type"); this.Free_With = Column("Free_With");
            this.NonTax_Amt = Column("NonTax_Amt"); this.Item_Rate = Column("Item_Rate"); this.SGST_Per = Column("SGST_Per"); this.SGST_Value = Column("SGST_Value");
            this.CGST_Per = Column("CGST_Per"); this.CGST_Value = Column("CGST_Value"); this.Item_MRP = Column("Item_MRP"); this.INTYPE = Column("INTYPE");
            this.CESS_Per = Column("CESS_Per"); this.CESS_Value = Column("CESS_Value"); this.Sale_Person = Column("Sale_Person"); this.COMM_Per = Column("COMM_Per");
            this.COMM_Value = Column("COMM_Value"); this.PurCost_L = Column("PurCost_L"); this.PurCost_A = Column("PurCost_A"); this.Supplier_Code = Column("Supplier_Code");
            this.Pur_Tax = Column("Pur_Tax"); this.S_UOM = Column("S_UOM"); this.M_UOM = Column("M_UOM"); this.U_C = Column("U_C");
            this.UNIT_TYPE = Column("UNIT_TYPE"); this.HSN_SAC = Column("HSN_SAC");
            this.dgvOE.Columns.AddRange(new DataGridViewColumn[] { this.S_No, this.Item_Code, this.Item_Description, this.Sub_Rate, this.Item_Qty, this.Sub_Total,
                this.Net_Amount, this.Serial_No, this.Mfg_Date, this.Expiry_Date, this.Exp_Allow, this.Item_Group, this.Item_Category, this.Sub_Item,
                this.Discount_Percentage, this.Tax_Percentage, this.Discount, this.Tax, this.Taxable_Amt, this.Tax_Code, this.Barcode, this.Coupon_Id,
                this.Ch_Rate, this.Add_On, this.Combo_Code, this.Combo_Flag, this.Item_Type, this.Free_With, this.NonTax_Amt, this.Item_Rate, this.SGST_Per,
                this.SGST_Value, this.CGST_Per, this.CGST_Value, this.Item_MRP, this.INTYPE, this.CESS_Per, this.CESS_Value, this.Sale_Person, this.COMM_Per,
                this.COMM_Value, this.PurCost_L, this.PurCost_A, this.Supplier_Code, this.Pur_Tax, this.S_UOM, this.M_UOM, this.U_C, this.UNIT_TYPE, this.HSN_SAC });
            this.dgvProductList = Put(this.panel5, new DataGridView { Visible = false, AllowUserToAddRows = false, ReadOnly = true }, "dgvProductList", 0, 0, 400);
            this.dgvILEmployeeList = Put(this.panel5, new DataGridView { Visible = false, AllowUserToAddRows = false, ReadOnly = true }, "dgvILEmployeeList", 0, 0, 400);
            this.dgvEmployeeList = Put(this.panel5, new DataGridView { Visible = false, AllowUserToAddRows = false, ReadOnly = true }, "dgvEmployeeList", 0, 0, 400);
            this.dgvProductList.BringToFront();
            this.dgvILEmployeeList.BringToFront();
            this.dgvEmployeeList.BringToFront();

            this.txtSTotal = Put(this, new TextBox { ReadOnly = true }, "txtSTotal", 10, 595, 90, "Sub Total");
            this.txtDiscount = Put(this, new TextBox { ReadOnly = true }, "txtDiscount", 105, 595, 80, "Discount");
            this.txtTaxAmt = Put(this, new TextBox { ReadOnly = true }, "txtTaxAmt", 190, 595, 90, "Taxable");
            this.txtVAT = Put(this, new TextBox { ReadOnly = true }, "txtVAT", 285, 595, 80, "GST");
            this.txtCess = Put(this, new TextBox { ReadOnly = true }, "txtCess", 370, 595, 70, "Cess");
            this.txtNAmount = Put(this, new TextBox { ReadOnly = true }, "txtNAmount", 445, 595, 90, "Net Amount");
            this.label40 = Caption(this, "label40", "Service Chrg. Amt", 540, 595);
            this.txtSChrgAmt = Put(this, new TextBox(), "txtSChrgAmt", 540, 595, 90);
            this.label41 = Caption(this, "label41", "Service Chrg. %", 635, 595);
            this.txtSChrgPer = Put(this, new TextBox(), "txtSChrgPer", 635, 595, 80);
            this.ceLearningToggleTax = Put(this, new CeLearningToggle(), "ceLearningToggleTax", 725, 595, 60, "Tax");
            this.grpTAX = Put(this, new GroupBox { Text = "GST", Visible = false, Height = 50 }, "grpTAX", 790, 575, 300);
            this.txtSGST = Put(this.grpTAX, new TextBox { ReadOnly = true }, "txtSGST", 10, 20, 85);
            this.txtCGST = Put(this.grpTAX, new TextBox { ReadOnly = true }, "txtCGST", 105, 20, 85);
            this.txtIGST = Put(this.grpTAX, new TextBox { ReadOnly = true }, "txtIGST", 200, 20, 85);

            this.txtAdvanceAmt = Put(this, new TextBox(), "txtAdvanceAmt", 10, 645, 90, "Advance");
            this.txtDiscount1 = Put(this, new TextBox(), "txtDiscount1", 105, 645, 80, "Discount");
            this.txtTotalAmount = Put(this, new TextBox(), "txtTotalAmount", 190, 645, 90, "Amount Paid");
            this.cmbSettMode = Put(this, new ComboBox(), "cmbSettMode", 285, 645, 110, "Settlement");
            this.chkMSMode = Put(this, new CheckBox(), "chkMSMode", 405, 645, 110, "Multi Settlement");
            this.chkPaymentQR = Put(this, new CheckBox(), "chkPaymentQR", 520, 645, 100, "Payment QR");
            this.chkISDB = Put(this, new CheckBox(), "chkISDB", 625, 645, 100, "Day Book");

            this.btnSave = Put(this, new Button(), "btnSave", 10, 685, 80, "&Save");
            this.btnModify = Put(this, new Button(), "btnModify", 95, 685, 80, "&Modify");
            this.btnDelete = Put(this, new Button(), "btnDelete", 180, 685, 80, "&Delete");
            this.btnSaveOrder = Put(this, new Button(), "btnSaveOrder", 265, 685, 110, "Save &Order");
            this.btnClose = Put(this, new Button(), "btnClose", 380, 685, 80, "&Close");

            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            this.cmbPOS.TextChanged += new System.EventHandler(this.cmbPOS_TextChanged);
            this.cmbPOS.KeyDown += new KeyEventHandler(this.cmbPOS_KeyDown);
            this.cmbPOS.KeyPress += new KeyPressEventHandler(this.cmbPOS_KeyPress);
            this.cmbOType.TextChanged += new System.EventHandler(this.cmbOType_TextChanged);
            this.cmbOType.KeyDown += new KeyEventHandler(this.cmbOType_KeyDown);
            this.cmbOType.KeyPress += new KeyPressEventHandler(this.cmbOType_KeyPress);
            this.cmbOOperation.TextChanged += new System.EventHandler(this.cmbOOperation_TextChanged);
            this.cmbOOperation.KeyDown += new KeyEventHandler(this.cmbOOperation_KeyDown);
            this.cmbOOperation.KeyPress += new KeyPressEventHandler(this.cmbOOperation_KeyPress);
            this.cmbOBooking.SelectedIndexChanged += new System.EventHandler(this.cmbOBooking_SelectedIndexChanged);
            this.cmbOBooking.KeyDown += new KeyEventHandler(this.cmbOBooking_KeyDown);
            this.cmbOBooking.KeyPress += new KeyPressEventHandler(this.cmbOBooking_KeyPress);
            this.txtOrderNo.KeyDown += new KeyEventHandler(this.txtOrderNo_KeyDown);
            this.dateOrder.ValueChanged += new System.EventHandler(this.dateOrder_ValueChanged);
            this.txtCustCode.TextChanged += new System.EventHandler(this.txtCustCode_TextChanged);
            this.txtCustCode.KeyDown += new KeyEventHandler(this.txtCustCode_KeyDown);
            this.txtCustCode.KeyPress += new KeyPressEventHandler(this.txtCustCode_KeyPress);
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            this.cmbTitle.KeyPress += new KeyPressEventHandler(this.cmbTitle_KeyPress);
            this.txtCustName.KeyPress += new KeyPressEventHandler(this.txtCustName_KeyPress);
            this.txtCustPhoneNo.TextChanged += new System.EventHandler(this.txtCustPhoneNo_TextChanged);
            this.txtCustPhoneNo.KeyPress += new KeyPressEventHandler(this.txtCustPhoneNo_KeyPress);
            this.txtCustPhoneNo.Leave += new System.EventHandler(this.txtCustPhoneNo_Leave);
            this.txtCard.TextChanged += new System.EventHandler(this.txtCard_TextChanged);
            this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
            this.txtSNo.KeyDown += new KeyEventHandler(this.txtSNo_KeyDown);
            this.txtSNo.KeyPress += new KeyPressEventHandler(this.txtSNo_KeyPress);
            this.txtCode.KeyPress += new KeyPressEventHandler(this.txtCode_KeyPress);
            this.txtCode.Leave += new System.EventHandler(this.txtCode_Leave);
            this.pictureBox3.Click += new System.EventHandler(this.pictureBox3_Click);
            this.txtDescription.KeyDown += new KeyEventHandler(this.txtDescription_KeyDown);
            this.txtDescription.KeyPress += new KeyPressEventHandler(this.txtDescription_KeyPress);
            this.txtMRP.TextChanged += new System.EventHandler(this.txtMRP_TextChanged);
            this.txtRate.TextChanged += new System.EventHandler(this.txtRate_TextChanged);
            this.txtRate.KeyDown += new KeyEventHandler(this.txtRate_KeyDown);
            this.txtRate.KeyPress += new KeyPressEventHandler(this.txtRate_KeyPress);
            this.numericUpDown3.KeyPress += new KeyPressEventHandler(this.numericUpDown3_KeyPress);
            this.txtDisc.TextChanged += new System.EventHandler(this.txtDisc_TextChanged);
            this.txtDisc.KeyDown += new KeyEventHandler(this.txtDisc_KeyDown);
            this.txtDisc.KeyPress += new KeyPressEventHandler(this.txtDisc_KeyPress);
            this.btnADDITEM.Click += new System.EventHandler(this.btnADDITEM_Click);
            this.dgvOE.RowHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.dgvOE_RowHeaderMouseClick);
            this.txtSTotal.KeyDown += new KeyEventHandler(this.txtSTotal_KeyDown);
            this.txtDiscount.KeyDown += new KeyEventHandler(this.txtDiscount_KeyDown);
            this.txtTaxAmt.KeyDown += new KeyEventHandler(this.txtTaxAmt_KeyDown);
            this.txtVAT.KeyDown += new KeyEventHandler(this.txtVAT_KeyDown);
            this.txtNAmount.KeyDown += new KeyEventHandler(this.txtNAmount_KeyDown);
            this.txtSChrgAmt.TextChanged += new System.EventHandler(this.txtSChrgAmt_TextChanged);
            this.txtSChrgAmt.KeyPress += new KeyPressEventHandler(this.txtSChrgAmt_KeyPress);
            this.txtSChrgPer.TextChanged += new System.EventHandler(this.txtSChrgPer_TextChanged);
            this.txtSChrgPer.KeyPress += new KeyPressEventHandler(this.txtSChrgPer_KeyPress);
            this.txtTotalAmount.KeyPress += new KeyPressEventHandler(this.txtTotalAmount_KeyPress);
            this.cmbSettMode.KeyPress += new KeyPressEventHandler(this.cmbSettMode_KeyPress);
            this.chkMSMode.CheckedChanged += new System.EventHandler(this.chkMSMode_CheckedChanged);
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.btnModify.Click += new System.EventHandler(this.btnModify_Click);
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            this.btnSaveOrder.Click += new System.EventHandler(this.btnSaveOrder_Click);
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);

            this.Controls.Add(this.toolStrip1);
            this.ClientSize = new Size(1190, 720);
            this.Name = "OrderBooking";
            this.Text = "Order Booking";
            this.Load += new System.EventHandler(this.Order_Booking_Load);
            this.FormClosed += new FormClosedEventHandler(this.Order_Booking_FormClosed);
        }

        /// <summary>Places a control by name; a caption goes on a button or box, or in a label above.</summary>
        private static T Put<T>(Control parent, T control, string name, int x, int y, int width, string caption = null) where T : Control
        {
            control.Name = name;
            control.Location = new Point(x, y);
            control.Width = width;
            if (control is ButtonBase)
            {
                control.Text = caption;
            }
            else if (caption != null)
            {
                parent.Controls.Add(new Label { Text = caption, Location = new Point(x, y - 16), AutoSize = true });
            }
            parent.Controls.Add(control);
            return control;
        }

        /// <summary>A caption label that the code shows or hides with its box.</summary>
        private static Label Caption(Control parent, string name, string text, int x, int y)
        {
            return Put(parent, new Label { Text = text, AutoSize = true }, name, x, y - 16, 100);
        }

        private static DateTimePicker Picker(string format)
        {
            return new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = format, ShowUpDown = format == "HH:mm" };
        }

        private static DataGridViewTextBoxColumn Column(string name)
        {
            return new DataGridViewTextBoxColumn { Name = name, HeaderText = name.Replace('_', ' ') };
        }
    }
}

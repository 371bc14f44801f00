using System.Windows.Forms;
using static POS.FormLayout;

namespace POS
{
    partial class ReturnForm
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
        /// Location, return number and date on top; the item line (serial, code, description, unit, rate,
        /// MRP, quantity, discount, tax structure, remark) with its stock labels; the lines grid; the
        /// totals and the buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tooltip = new ToolTip(this.components);
            this.cmbPOS = Place(this, new ComboBox(), "cmbPOS", 12, 30, 150, "Location");
            this.txtRefNo = Place(this, new TextBox(), "txtRefNo", 172, 30, 110, "Return No.");
            this.pbRefHelp = Place(this, new PictureBox { BorderStyle = BorderStyle.FixedSingle, Height = 20 }, "pbRefHelp", 287, 30, 20);
            this.dateRE = Place(this, new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd/MM/yyyy" }, "dateRE", 317, 30, 110, "Date");

            this.txtSNo = Place(this, new TextBox(), "txtSNo", 12, 80, 40, "S.No.");
            this.txtCode = Place(this, new TextBox(), "txtCode", 57, 80, 90, "Item Code");
            this.txtIDesc = Place(this, new TextBox(), "txtIDesc", 152, 80, 180, "Description");
            this.cmbUOM = Place(this, new ComboBox(), "cmbUOM", 337, 80, 70, "UOM");
            this.txtRate = Place(this, new TextBox(), "txtRate", 412, 80, 70, "Rate");
            this.txtMRP = Place(this, new TextBox(), "txtMRP", 487, 80, 70, "MRP");
            this.numericUpDown1 = Place(this, new NumericUpDown { Maximum = 1000000, DecimalPlaces = 2, Value = 1 }, "numericUpDown1", 562, 80, 70, "Quantity");
            this.txtPDisc = Place(this, new TextBox(), "txtPDisc", 637, 80, 50, "Disc. %");
            this.cmbTax = Place(this, new ComboBox(), "cmbTax", 692, 80, 90, "Tax Structure");
            this.txtRemark = Place(this, new TextBox(), "txtRemark", 787, 80, 110, "Remark");
            this.txtAmt = Place(this, new TextBox { ReadOnly = true }, "txtAmt", 902, 80, 70, "Amount");
            this.btnAdd = Place(this, new Button(), "btnAdd", 977, 78, 60, "&Add");
            this.lblUNITTYPE = Place(this, new Label(), "lblUNITTYPE", 12, 106, 40);
            this.label49 = Place(this, new Label(), "label49", 152, 106, 60, "QOH");
            this.label66 = Place(this, new Label(), "label66", 272, 106, 60, "Curr. QOH");
            this.label82 = Place(this, new Label(), "label82", 392, 106, 60, "MRP QOH");

            this.dgvRETURN = Grid(this, new DataGridView(), "dgvRETURN", 12, 135, 1025, 320, "S_No", "Item_Code", "Item_Description", "Unit", "Rate", "Quantity", "Amount", "Tax",
                "Remark", "Cal_Vat", "Cal_Amt", "Pur_Cost", "Tax_Amt", "DiscPer", "DiscAmt", "NonTax_Amt", "VT", "VT_Value", "ST", "ST_Value", "MRP", "CessPer",
                "CessAmt", "BARCODE", "HSN", "SUOM", "MUOM", "UC", "UnitType");

            this.txtTQty = Place(this, new TextBox { ReadOnly = true }, "txtTQty", 12, 480, 80, "Total Qty");
            this.txtTAXAMT = Place(this, new TextBox { ReadOnly = true }, "txtTAXAMT", 97, 480, 90, "Taxable");
            this.txtTTax = Place(this, new TextBox { ReadOnly = true }, "txtTTax", 192, 480, 80, "Tax");
            this.txtSGST = Place(this, new TextBox { ReadOnly = true }, "txtSGST", 277, 480, 80, "SGST");
            this.txtCGST = Place(this, new TextBox { ReadOnly = true }, "txtCGST", 362, 480, 80, "CGST");
            this.txtIGST = Place(this, new TextBox { ReadOnly = true }, "txtIGST", 447, 480, 80, "IGST");
            this.txtCESS = Place(this, new TextBox { ReadOnly = true }, "txtCESS", 532, 480, 80, "Cess");
            this.txtRNDVALUE = Place(this, new TextBox { ReadOnly = true }, "txtRNDVALUE", 617, 480, 70, "Round Off");
            this.txtBTotal = Place(this, new TextBox { ReadOnly = true }, "txtBTotal", 692, 480, 100, "Total");
            this.btnClose = Place(this, new Button(), "btnClose", 957, 478, 80, "&Close");

            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            this.ClientSize = new System.Drawing.Size(1050, 520);
            this.Name = "ReturnForm";
            this.Text = "Return";
            this.Load += new System.EventHandler(this.ReturnForm_Load);
            this.FormClosed += new FormClosedEventHandler(this.ReturnForm_FormClosed);
        }

        private ToolTip tooltip;
        private ComboBox cmbPOS, cmbUOM, cmbTax;
        private TextBox txtRefNo, txtSNo, txtCode, txtIDesc, txtRate, txtMRP, txtPDisc, txtRemark, txtAmt;
        private PictureBox pbRefHelp;
        private DateTimePicker dateRE;
        private NumericUpDown numericUpDown1;
        private Label lblUNITTYPE, label49, label66, label82;
        private DataGridView dgvRETURN;
        private TextBox txtTQty, txtTAXAMT, txtTTax, txtSGST, txtCGST, txtIGST, txtCESS, txtRNDVALUE, txtBTotal;
        private Button btnAdd, btnClose;
    }
}

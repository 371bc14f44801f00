using System.Windows.Forms;
using static POS.FormLayout;

namespace POS
{
    partial class Wastage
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
        /// Location, number (with its help) and date on top; the item line with its stock labels; the
        /// lines grid; Save and Exit at the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tooltip = new ToolTip(this.components);
            this.cmbPOS = Place(this, new ComboBox(), "cmbPOS", 12, 30, 150, "Location");
            this.txtRefNo = Place(this, new TextBox { ReadOnly = true }, "txtRefNo", 172, 30, 110, "Reference No.");
            this.pbRefHelp = Place(this, new PictureBox { BorderStyle = BorderStyle.FixedSingle, Height = 20 }, "pbRefHelp", 287, 30, 20);
            this.dateWE = Place(this, new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd/MM/yyyy" }, "dateWE", 317, 30, 110, "Date");

            this.txtSNo = Place(this, new TextBox { ReadOnly = true }, "txtSNo", 12, 80, 40, "S.No.");
            this.txtCode = Place(this, new TextBox(), "txtCode", 57, 80, 100, "Item Code");
            this.txtIDesc = Place(this, new TextBox(), "txtIDesc", 162, 80, 180, "Description");
            this.cmbUOM = Place(this, new ComboBox(), "cmbUOM", 347, 80, 70, "UOM");
            this.txtRate = Place(this, new TextBox(), "txtRate", 422, 80, 70, "Rate");
            this.txtMRP = Place(this, new TextBox(), "txtMRP", 497, 80, 70, "MRP");
            this.numericUpDown1 = Place(this, new NumericUpDown { Maximum = 1000000, DecimalPlaces = 2, Value = 1 }, "numericUpDown1", 572, 80, 70, "Quantity");
            this.cmbTax = Place(this, new ComboBox(), "cmbTax", 647, 80, 90, "Tax Structure");
            this.btnAdd = Place(this, new Button(), "btnAdd", 742, 78, 60, "&Add");
            this.label49 = Place(this, new Label(), "label49", 57, 124, 60);
            this.label66 = Place(this, new Label(), "label66", 180, 124, 60, "QOH");
            this.label82 = Place(this, new Label(), "label82", 300, 124, 60, "MRP QOH");

            this.dgvWASTAGE = Grid(this, new DataGridView(), "dgvWASTAGE", 12, 148, 790, 290, "SNo", "Item_Code", "Item_Description", "UOM", "Rate", "Quantity",
                "Amount", "Tax_Code", "Item_Remark", "Cal_Vat", "Cal_Amt", "Pur_Cost", "Tax_Amt", "NonTax_Amt", "DiscPer", "DiscAmt", "VT", "VT_Value", "ST",
                "ST_Value", "MRP", "CessPer", "CessAmt", "BARCODE", "Remark", "SUOM", "MUOM", "UC", "UnitType");

            this.btnSave = Place(this, new Button(), "btnSave", 12, 450, 80, "&Save");
            this.btnExit = Place(this, new Button(), "btnExit", 97, 450, 80, "E&xit");

            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            this.cmbPOS.SelectedIndexChanged += new System.EventHandler(this.cmbPOS_SelectedIndexChanged);
            this.txtCode.KeyDown += new KeyEventHandler(this.txtCode_KeyDown);

            this.ClientSize = new System.Drawing.Size(820, 490);
            this.Name = "Wastage";
            this.Text = "Wastage Entry";
            this.Load += new System.EventHandler(this.Wastage_Load);
            this.FormClosed += new FormClosedEventHandler(this.Wastage_FormClosed);
        }

        private ToolTip tooltip;
        private ComboBox cmbPOS, cmbUOM, cmbTax;
        public TextBox txtRefNo, txtMRP;
        private TextBox txtSNo, txtCode, txtIDesc, txtRate;
        private PictureBox pbRefHelp;
        private DateTimePicker dateWE;
        private NumericUpDown numericUpDown1;
        private Button btnAdd, btnSave, btnExit;
        private Label label49, label66, label82;
        private DataGridView dgvWASTAGE;
    }
}

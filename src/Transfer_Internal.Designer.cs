using System.Windows.Forms;
using static POS.FormLayout;

namespace POS
{
    partial class Transfer_Internal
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
        /// The two locations, number, date and receiver on top; the item line; the lines grid; the
        /// totals with Grand Total, Save and Cancel at the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tooltip = new ToolTip(this.components);
            this.cmbFLocation = Place(this, new ComboBox(), "cmbFLocation", 12, 30, 150, "From Location");
            this.cmbToLocation = Place(this, new ComboBox(), "cmbToLocation", 172, 30, 150, "To Location");
            this.txtRefNo = Place(this, new TextBox(), "txtRefNo", 332, 30, 110, "Reference No.");
            this.dateTimePicker1 = Place(this, new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd/MM/yyyy" }, "dateTimePicker1", 452, 30, 110, "Date");
            this.txtReceived = Place(this, new TextBox(), "txtReceived", 572, 30, 90, "Received By");
            this.txtRecByName = Place(this, new TextBox(), "txtRecByName", 667, 30, 150, "Name");
            this.cmbExtra = Place(this, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, "cmbExtra", 822, 30, 90, "Tax");
            this.cmbExtra.Items.AddRange(new object[] { "Extra", "Inclusive" });
            this.cmbExtra.SelectedIndex = 0;

            this.txtICode = Place(this, new TextBox(), "txtICode", 12, 80, 100, "Item Code");
            this.txtIDescription = Place(this, new TextBox(), "txtIDescription", 117, 80, 180, "Description");
            this.cmbUOM = Place(this, new ComboBox(), "cmbUOM", 302, 80, 70, "UOM");
            this.txtRate = Place(this, new TextBox(), "txtRate", 377, 80, 70, "Rate");
            this.numericUpDown1 = Place(this, new NumericUpDown { Maximum = 1000000, DecimalPlaces = 2, Value = 1 }, "numericUpDown1", 452, 80, 70, "Quantity");
            this.txtAmount = Place(this, new TextBox { ReadOnly = true }, "txtAmount", 527, 80, 80, "Amount");
            this.cmbTSCode = Place(this, new ComboBox(), "cmbTSCode", 612, 80, 90, "Tax Structure");
            this.txtIRemark = Place(this, new TextBox(), "txtIRemark", 707, 80, 120, "Item Remark");
            this.btnAdd = Place(this, new Button(), "btnAdd", 832, 78, 60, "&Add");
            this.btnCancel = Place(this, new Button(), "btnCancel", 897, 78, 60, "&Cancel");

            this.dgvTI = Grid(this, new DataGridView(), "dgvTI", 12, 110, 945, 300, "Item_Code", "Item_Description", "UOM", "Rate", "Quantity", "Amount", "Tax_Code",
                "Item_Remark", "Cal_Vat", "Cal_Amt", "Pur_Cost", "Tax_Amt", "NonTax_Amt", "DiscPer", "DiscAmt", "VT", "VT_Value", "ST", "ST_Value", "CessPer", "CessAmt");
            this.dataGridView2 = Grid(this, new DataGridView { Visible = false }, "dataGridView2", 117, 100, 300, 120);

            this.txtSTotal = Place(this, new TextBox { ReadOnly = true }, "txtSTotal", 12, 440, 90, "Sub Total");
            this.txtDiscount = Place(this, new TextBox { ReadOnly = true }, "txtDiscount", 107, 440, 80, "Discount");
            this.txtTTax = Place(this, new TextBox { ReadOnly = true }, "txtTTax", 192, 440, 80, "Tax");
            this.txtCESS = Place(this, new TextBox { ReadOnly = true }, "txtCESS", 277, 440, 80, "Cess");
            this.txtOthers = Place(this, new TextBox { ReadOnly = true }, "txtOthers", 362, 440, 80, "Others");
            this.txtRNDVALUE = Place(this, new TextBox { ReadOnly = true }, "txtRNDVALUE", 447, 440, 70, "Round Off");
            this.txtGTotal = Place(this, new TextBox { ReadOnly = true }, "txtGTotal", 522, 440, 90, "Grand Total");
            this.btnGETotal = Place(this, new Button(), "btnGETotal", 12, 480, 100, "&Grand Total");
            this.btnOk = Place(this, new Button { Enabled = false }, "btnOk", 117, 480, 80, "&Save");

            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnGETotal.Click += new System.EventHandler(this.btnGETotal_Click);
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            this.cmbFLocation.SelectedIndexChanged += new System.EventHandler(this.cmbFLocation_SelectedIndexChanged);
            this.txtICode.KeyDown += new KeyEventHandler(this.txtICode_KeyDown);

            this.ClientSize = new System.Drawing.Size(970, 520);
            this.Name = "Transfer_Internal";
            this.Text = "Internal Transfer";
            this.Load += new System.EventHandler(this.Transfer_Internal_Load);
        }

        private ToolTip tooltip;
        private ComboBox cmbFLocation, cmbToLocation, cmbExtra, cmbUOM, cmbTSCode;
        public TextBox txtRefNo, txtReceived, txtICode;
        private TextBox txtRecByName, txtIDescription, txtRate, txtAmount, txtIRemark;
        private DateTimePicker dateTimePicker1;
        private NumericUpDown numericUpDown1;
        private Button btnAdd, btnCancel, btnGETotal, btnOk;
        private DataGridView dgvTI, dataGridView2;
        private TextBox txtSTotal, txtDiscount, txtTTax, txtCESS, txtOthers, txtRNDVALUE, txtGTotal;
    }
}

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// The form's controls (declared in BillOperation.cs), laid out plainly on four tabs in the order
    /// the code counts them: settlement of a pending bill (F1), undoing a settlement (F2), bill
    /// cancellation (F3) and undoing a cancellation (F4); each handler of the code is wired to its
    /// control's event. The till lists name the column they show before the code binds them, so that
    /// the change event of the binding already reads the till.
    /// </summary>
    public partial class BillOperation : Form
    {
        private void InitializeComponent()
        {
            components = new Container();
            toolStrip1 = new ToolStrip { Name = "toolStrip1" };
            toolStripNew = new ToolStripButton("New") { Name = "toolStripNew" };
            toolStripButton1 = new ToolStripButton("Close") { Name = "toolStripButton1" };
            toolStripDropDownButton1 = new ToolStripDropDownButton("Help") { Name = "toolStripDropDownButton1" };
            englishToolStripMenuItem = new ToolStripMenuItem("English") { Name = "englishToolStripMenuItem" };
            hindiToolStripMenuItem = new ToolStripMenuItem("Hindi") { Name = "hindiToolStripMenuItem" };
            toolStripDropDownButton1.DropDownItems.AddRange(new ToolStripItem[] { englishToolStripMenuItem, hindiToolStripMenuItem });
            toolStrip1.Items.AddRange(new ToolStripItem[] { toolStripNew, toolStripButton1, toolStripDropDownButton1 });
            toolStripNew.Click += toolStripNew_Click;
            toolStripButton1.Click += toolStripButton1_Click;
            englishToolStripMenuItem.Click += englishToolStripMenuItem_Click;
            hindiToolStripMenuItem.Click += hindiToolStripMenuItem_Click;

            tabControl1 = new TabControl { Name = "tabControl1", Dock = DockStyle.Fill };
            tabPage1 = new TabPage("Bill Settlement") { Name = "tabPage1" };
            tabPage5 = new TabPage("Undo Settlement") { Name = "tabPage5" };
            tabPage3 = new TabPage("Bill Cancellation") { Name = "tabPage3" };
            tabPage2 = new TabPage("Undo Cancellation") { Name = "tabPage2" };
            tabControl1.TabPages.AddRange(new[] { tabPage1, tabPage5, tabPage3, tabPage2 });
            tabControl1.SelectedIndexChanged += tabControl1_SelectedIndexChanged;

            // Settlement of a pending bill.
            label1 = Caption(tabPage1, "label1", "POS Code", 20, 20);
            cmbPOS = Box(tabPage1, new ComboBox { DisplayMember = "POS_Code" }, "cmbPOS", 160, 17);
            label12 = Caption(tabPage1, "label12", "Date", 360, 20);
            dateTimePicker1 = Box(tabPage1, Picker(), "dateTimePicker1", 500, 17);
            label2 = Caption(tabPage1, "label2", "Bill No.", 20, 55);
            cmbBillNo = Box(tabPage1, new BillList(), "cmbBillNo", 160, 52);
            label5 = Caption(tabPage1, "label5", "Voucher No.", 360, 55);
            txtVoucher = Box(tabPage1, new TextBox(), "txtVoucher", 500, 52);
            label3 = Caption(tabPage1, "label3", "Gross Amount", 20, 90);
            txtGrossPay = Box(tabPage1, new TextBox(), "txtGrossPay", 160, 87);
            label4 = Caption(tabPage1, "label4", "Balance Amount", 360, 90);
            txtBalAmt = Box(tabPage1, new TextBox(), "txtBalAmt", 500, 87);
            dataGridView1 = Box(tabPage1, new DataGridView { Height = 120, Width = 680 }, "dataGridView1", 20, 122);
            Column1 = new DataGridViewTextBoxColumn { Name = "Column1", HeaderText = "Item Code" };
            Column2 = new DataGridViewTextBoxColumn { Name = "Column2", HeaderText = "Description" };
            Column3 = new DataGridViewTextBoxColumn { Name = "Column3", HeaderText = "Quantity" };
            Column4 = new DataGridViewTextBoxColumn { Name = "Column4", HeaderText = "Net Amount" };
            dataGridView1.Columns.AddRange(new DataGridViewColumn[] { Column1, Column2, Column3, Column4 });
            label6 = Caption(tabPage1, "label6", "Settlement Mode", 20, 260);
            cmbSMode = Box(tabPage1, new ComboBox { DisplayMember = "Description" }, "cmbSMode", 160, 257);
            label7 = Caption(tabPage1, "label7", "Settle Amount", 360, 260);
            txtSAmt = Box(tabPage1, new TextBox(), "txtSAmt", 500, 257);
            label10 = Caption(tabPage1, "label10", "Total Amount", 20, 295);
            txtTSBAmt = Box(tabPage1, new TextBox(), "txtTSBAmt", 160, 292);
            chkMSMode = Box(tabPage1, new CheckBox { Text = "Multiple Settlement" }, "chkMSMode", 360, 292);
            label16 = Caption(tabPage1, "label16", "Customer Code", 20, 330);
            cmbCCode = Box(tabPage1, new ComboBox(), "cmbCCode", 160, 327, 120);
            pictureBox1 = Box(tabPage1, new PictureBox { Size = new Size(24, 24), BorderStyle = BorderStyle.FixedSingle }, "pictureBox1", 286, 327);
            label17 = Caption(tabPage1, "label17", "Customer Name", 360, 330);
            txtCName = Box(tabPage1, new TextBox(), "txtCName", 500, 327);
            label8 = Caption(tabPage1, "label8", "Cheque No.", 20, 365);
            txtChequeNo = Box(tabPage1, new TextBox(), "txtChequeNo", 160, 362);
            label30 = Caption(tabPage1, "label30", "Cheque Bank", 360, 365);
            cmbCBank = Box(tabPage1, new ComboBox { DisplayMember = "BankName" }, "cmbCBank", 500, 362);
            label31 = Caption(tabPage1, "label31", "Transfer Amount", 20, 400);
            txtTAmt = Box(tabPage1, new TextBox(), "txtTAmt", 160, 397);
            label13 = Caption(tabPage1, "label13", "Transfer Bank", 360, 400);
            cmbTBName = Box(tabPage1, new ComboBox { DisplayMember = "BankName" }, "cmbTBName", 500, 397);
            label11 = Caption(tabPage1, "label11", "Cash", 20, 435);
            txtCash = Box(tabPage1, new TextBox(), "txtCash", 160, 432);
            label22 = Caption(tabPage1, "label22", "Card", 360, 435);
            txtCredit = Box(tabPage1, new TextBox(), "txtCredit", 500, 432);
            label23 = Caption(tabPage1, "label23", "Customer Credit", 20, 470);
            txtCustCredit = Box(tabPage1, new TextBox(), "txtCustCredit", 160, 467);
            label21 = Caption(tabPage1, "label21", "Cheque", 360, 470);
            txtCheque = Box(tabPage1, new TextBox(), "txtCheque", 500, 467);
            label9 = Caption(tabPage1, "label9", "Remark", 20, 505);
            txtRemark = Box(tabPage1, new TextBox(), "txtRemark", 160, 502, 480);
            label42 = Caption(tabPage1, "label42", "", 20, 540);
            label43 = Caption(tabPage1, "label43", "", 360, 540);
            btnSave = Box(tabPage1, new Button { Text = "Save" }, "btnSave", 160, 570);
            btnClose = Box(tabPage1, new Button { Text = "Close" }, "btnClose", 360, 570);

            // Undoing the settlement of a paid bill.
            label14 = Caption(tabPage5, "label14", "POS Code", 20, 20);
            cmbUPOS = Box(tabPage5, new ComboBox { DisplayMember = "POS_Code" }, "cmbUPOS", 160, 17);
            label39 = Caption(tabPage5, "label39", "Date", 360, 20);
            dateTimePicker2 = Box(tabPage5, Picker(), "dateTimePicker2", 500, 17);
            label15 = Caption(tabPage5, "label15", "Bill No.", 20, 55);
            cmbUBillNo = Box(tabPage5, new BillList(), "cmbUBillNo", 160, 52);
            label18 = Caption(tabPage5, "label18", "Net Total", 360, 55);
            txtNTotal = Box(tabPage5, new TextBox(), "txtNTotal", 500, 52);
            dataGridView2 = Box(tabPage5, Grid(), "dataGridView2", 20, 87);
            label19 = Caption(tabPage5, "label19", "Customer Code", 20, 305);
            txtCCode = Box(tabPage5, new TextBox(), "txtCCode", 160, 302);
            label20 = Caption(tabPage5, "label20", "Customer Name", 360, 305);
            txtUCName = Box(tabPage5, new TextBox(), "txtUCName", 500, 302);
            label24 = Caption(tabPage5, "label24", "Comment", 20, 340);
            cmbComment = Box(tabPage5, new ComboBox(), "cmbComment", 160, 337, 480);
            btnOk = Box(tabPage5, new Button { Text = "OK" }, "btnOk", 160, 380);
            btnClose1 = Box(tabPage5, new Button { Text = "Close" }, "btnClose1", 360, 380);

            // Bill cancellation.
            label25 = Caption(tabPage3, "label25", "POS Code", 20, 20);
            cmbBPOS = Box(tabPage3, new ComboBox { DisplayMember = "POS_Code" }, "cmbBPOS", 160, 17);
            label26 = Caption(tabPage3, "label26", "Bill No.", 20, 55);
            cmbBBillNo = Box(tabPage3, new BillList(), "cmbBBillNo", 160, 52);
            label27 = Caption(tabPage3, "label27", "Net Amount", 360, 55);
            txtNAmt = Box(tabPage3, new TextBox(), "txtNAmt", 500, 52);
            dataGridView3 = Box(tabPage3, Grid(), "dataGridView3", 20, 87);
            label28 = Caption(tabPage3, "label28", "Customer Code", 20, 305);
            txtBCId = Box(tabPage3, new TextBox(), "txtBCId", 160, 302, 120);
            pictureBox2 = Box(tabPage3, new PictureBox { Size = new Size(24, 24), BorderStyle = BorderStyle.FixedSingle }, "pictureBox2", 286, 302);
            label29 = Caption(tabPage3, "label29", "Customer Name", 360, 305);
            txtBCustName = Box(tabPage3, new TextBox(), "txtBCustName", 500, 302);
            label32 = Caption(tabPage3, "label32", "Comment", 20, 340);
            txtComment = Box(tabPage3, new TextBox(), "txtComment", 160, 337, 480);
            btrnBOk = Box(tabPage3, new Button { Text = "OK" }, "btrnBOk", 160, 380);
            btnBClose = Box(tabPage3, new Button { Text = "Close" }, "btnBClose", 360, 380);

            // Undoing a cancellation.
            label38 = Caption(tabPage2, "label38", "POS Code", 20, 20);
            cmbUBPOS = Box(tabPage2, new ComboBox { DisplayMember = "POS_Code" }, "cmbUBPOS", 160, 17);
            label37 = Caption(tabPage2, "label37", "Bill No.", 20, 55);
            cmbUBBillNo = Box(tabPage2, new BillList(), "cmbUBBillNo", 160, 52);
            label36 = Caption(tabPage2, "label36", "Net Amount", 360, 55);
            txtUBNAmt = Box(tabPage2, new TextBox(), "txtUBNAmt", 500, 52);
            dataGridView4 = Box(tabPage2, Grid(), "dataGridView4", 20, 87);
            label33 = Caption(tabPage2, "label33", "Customer Code", 20, 305);
            txtUBCustId = Box(tabPage2, new TextBox(), "txtUBCustId", 160, 302, 120);
            pictureBox3 = Box(tabPage2, new PictureBox { Size = new Size(24, 24), BorderStyle = BorderStyle.FixedSingle }, "pictureBox3", 286, 302);
            label34 = Caption(tabPage2, "label34", "Customer Name", 360, 305);
            txtUBCustName = Box(tabPage2, new TextBox(), "txtUBCustName", 500, 302);
            label35 = Caption(tabPage2, "label35", "Comment", 20, 340);
            cmbUBComments = Box(tabPage2, new ComboBox(), "cmbUBComments", 160, 337, 480);
            btnUBOk = Box(tabPage2, new Button { Text = "OK" }, "btnUBOk", 160, 380);
            btnUBClose = Box(tabPage2, new Button { Text = "Close" }, "btnUBClose", 360, 380);

            Name = "BillOperation";
            Text = "Bill Operation";
            KeyPreview = true;
            ClientSize = new Size(740, 660);
            Controls.Add(tabControl1);
            Controls.Add(toolStrip1);
            Load += Bill_Operation_Load;
            FormClosed += Bill_Operation_FormClosed;
            KeyDown += Bill_Operation_KeyDown;

            btnSave.Click += btnSave_Click;
            btnClose.Click += btnClose_Click;
            btnOk.Click += btnOk_Click;
            btnClose1.Click += btnClose1_Click;
            btrnBOk.Click += btrnBOk_Click;
            btnBClose.Click += btnBClose_Click;
            btnUBOk.Click += btnUBOk_Click;
            btnUBClose.Click += btnUBClose_Click;
            pictureBox1.Click += pictureBox1_Click;
            pictureBox2.Click += pictureBox2_Click;
            pictureBox3.Click += pictureBox3_Click;
            chkMSMode.CheckedChanged += chkMSMode_CheckedChanged;
            dateTimePicker1.ValueChanged += dateTimePicker1_ValueChanged;
            dateTimePicker2.ValueChanged += dateTimePicker2_ValueChanged;
            cmbPOS.SelectedIndexChanged += cmbPOS_SelectedIndexChanged;
            cmbUPOS.SelectedIndexChanged += cmbUPOS_SelectedIndexChanged;
            cmbBPOS.TextChanged += cmbBPOS_TextChanged;
            cmbUBPOS.TextChanged += cmbUBPOS_TextChanged;
            cmbBillNo.TextChanged += cmbBillNo_TextChanged;
            cmbUBillNo.TextChanged += cmbUBillNo_TextChanged;
            cmbBBillNo.TextChanged += cmbBBillNo_TextChanged;
            cmbUBBillNo.TextChanged += cmbUBBillNo_TextChanged;
            txtCash.TextChanged += txtCash_TextChanged;
            txtCredit.TextChanged += txtCredit_TextChanged;
            txtCustCredit.TextChanged += txtCustCredit_TextChanged;
            cmbUBillNo.MouseHover += cmbUBillNo_MouseHover;
            cmbBBillNo.MouseHover += cmbBBillNo_MouseHover;
            cmbUBBillNo.MouseHover += cmbUBBillNo_MouseHover;

            cmbPOS.KeyPress += cmbPOS_KeyPress;
            cmbBillNo.KeyPress += cmbBillNo_KeyPress;
            txtVoucher.KeyPress += txtVoucher_KeyPress;
            txtGrossPay.KeyPress += txtGrossPay_KeyPress;
            txtBalAmt.KeyPress += txtBalAmt_KeyPress;
            cmbSMode.KeyPress += cmbSMode_KeyPress;
            txtSAmt.KeyPress += txtSAmt_KeyPress;
            txtTSBAmt.KeyPress += txtTSBAmt_KeyPress;
            cmbCCode.KeyPress += cmbCCode_KeyPress;
            txtCName.KeyPress += txtCName_KeyPress;
            cmbCBank.KeyPress += cmbCBank_KeyPress;
            txtTAmt.KeyPress += txtTAmt_KeyPress;
            cmbTBName.KeyPress += cmbTBName_KeyPress;
            txtCash.KeyPress += txtCash_KeyPress;
            txtCredit.KeyPress += txtCredit_KeyPress;
            txtCustCredit.KeyPress += txtCustCredit_KeyPress;
            txtCheque.KeyPress += txtCheque_KeyPress;
            cmbUPOS.KeyPress += cmbUPOS_KeyPress;
            cmbUBillNo.KeyPress += cmbUBillNo_KeyPress;
            txtNTotal.KeyPress += txtNTotal_KeyPress;
            txtCCode.KeyPress += txtCCode_KeyPress;
            txtUCName.KeyPress += txtUCName_KeyPress;
            cmbComment.KeyPress += cmbComment_KeyPress;
            cmbBPOS.KeyPress += cmbBPOS_KeyPress;
            cmbBBillNo.KeyPress += cmbBBillNo_KeyPress;
            txtNAmt.KeyPress += txtNAmt_KeyPress;
            txtBCId.KeyPress += txtBCId_KeyPress;
            txtBCustName.KeyPress += txtBCustName_KeyPress;
            cmbUBPOS.KeyPress += cmbUBPOS_KeyPress;
            cmbUBBillNo.KeyPress += cmbUBBillNo_KeyPress;
            txtUBNAmt.KeyPress += txtUBNAmt_KeyPress;
            txtUBCustId.KeyPress += txtUBCustId_KeyPress;
            txtUBCustName.KeyPress += txtUBCustName_KeyPress;

            cmbPOS.KeyDown += cmbPOS_KeyDown;
            cmbBillNo.KeyDown += cmbBillNo_KeyDown;
            txtGrossPay.KeyDown += txtGrossPay_KeyDown;
            txtBalAmt.KeyDown += txtBalAmt_KeyDown;
            txtVoucher.KeyDown += txtVoucher_KeyDown;
            txtSAmt.KeyDown += txtSAmt_KeyDown;
            txtTSBAmt.KeyDown += txtTSBAmt_KeyDown;
            cmbCCode.KeyDown += cmbCCode_KeyDown;
            txtCName.KeyDown += txtCName_KeyDown;
            cmbUPOS.KeyDown += cmbUPOS_KeyDown;
            txtNTotal.KeyDown += txtNTotal_KeyDown;
            txtCCode.KeyDown += txtCCode_KeyDown;
            txtUCName.KeyDown += txtUCName_KeyDown;
            cmbBPOS.KeyDown += cmbBPOS_KeyDown;
            cmbBBillNo.KeyDown += cmbBBillNo_KeyDown;
            txtNAmt.KeyDown += txtNAmt_KeyDown;
            txtBCId.KeyDown += txtBCId_KeyDown;
            txtBCustName.KeyDown += txtBCustName_KeyDown;
            cmbUBPOS.KeyDown += cmbUBPOS_KeyDown;
            txtUBNAmt.KeyDown += txtUBNAmt_KeyDown;
            txtUBCustId.KeyDown += txtUBCustId_KeyDown;
            txtUBCustName.KeyDown += txtUBCustName_KeyDown;
        }

        private static Label Caption(Control parent, string name, string text, int x, int y)
        {
            return Box(parent, new Label { Text = text, AutoSize = true }, name, x, y);
        }

        /// <summary>Places the control; boxes are 180 wide unless a width is given.</summary>
        private static T Box<T>(Control parent, T control, string name, int x, int y, int width = 180) where T : Control
        {
            control.Name = name;
            control.Location = new Point(x, y);
            if (control is TextBox || control is ComboBox || control is DateTimePicker || control is CheckBox)
            {
                control.Width = width;
            }
            parent.Controls.Add(control);
            return control;
        }

        /// <summary>
        /// A bill list that raises TextChanged whenever a pick changes the text it shows, as the code
        /// (which loads the bill on TextChanged) expects. Mono's list does not when the pick is the
        /// bill it showed while the code bound it: it compares with the text it kept from then.
        /// </summary>
        private class BillList : ComboBox
        {
            private string raised = "";

            protected override void OnTextChanged(EventArgs e)
            {
                raised = Text;
                base.OnTextChanged(e);
            }

            protected override void OnSelectedIndexChanged(EventArgs e)
            {
                if (Text != raised)
                {
                    OnTextChanged(EventArgs.Empty);
                }
                base.OnSelectedIndexChanged(e);
            }
        }

        /// <summary>The bill dates: the code sets and reads them as dd/MM/yyyy text.</summary>
        private static DateTimePicker Picker()
        {
            return new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd/MM/yyyy" };
        }

        /// <summary>The bill lines of the other tabs, bound by the code to its nine columns.</summary>
        private static DataGridView Grid()
        {
            return new DataGridView { Size = new Size(680, 200), ReadOnly = true, AllowUserToAddRows = false };
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    partial class CustomerProfile
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The customer's main fields at the top (three columns of caption and box), the buttons,
        /// and the tabs below: communication, likes, discounts, cards, other details, visits, bill
        /// history, comment, group/category credit and membership.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolStrip1 = new ToolStrip();
            toolStripButton1 = new ToolStripButton("Close");
            toolStripDropDownButton1 = new ToolStripDropDownButton("Report");
            summaryToolStripMenuItem = new ToolStripMenuItem("Summary");
            detailToolStripMenuItem = new ToolStripMenuItem("Detail");
            toolStripDropDownButton2 = new ToolStripDropDownButton("Help");
            englishToolStripMenuItem = new ToolStripMenuItem("English");
            hindiToolStripMenuItem = new ToolStripMenuItem("Hindi");
            toolStripButton1.Name = "toolStripButton1";
            summaryToolStripMenuItem.Name = "summaryToolStripMenuItem";
            detailToolStripMenuItem.Name = "detailToolStripMenuItem";
            englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            hindiToolStripMenuItem.Name = "hindiToolStripMenuItem";
            toolStripDropDownButton1.DropDownItems.AddRange(new ToolStripItem[] { summaryToolStripMenuItem, detailToolStripMenuItem });
            toolStripDropDownButton2.DropDownItems.AddRange(new ToolStripItem[] { englishToolStripMenuItem, hindiToolStripMenuItem });
            toolStrip1.Items.AddRange(new ToolStripItem[] { toolStripButton1, toolStripDropDownButton1, toolStripDropDownButton2 });
            toolStrip1.Name = "toolStrip1";

            panel2 = new Panel { Name = "panel2", Location = new Point(0, 28), Size = new Size(1280, 400) };
            Control p = panel2;
            rbtnCUSTN = Add(p, new RadioButton { Text = "New", Checked = true }, "rbtnCUSTN", 10, 5, 60, null);
            rbtnCUSTM = Add(p, new RadioButton { Text = "Modify" }, "rbtnCUSTM", 75, 5, 70, null);
            // Column 1
            cmbCustCode = Add(p, new ComboBox(), "cmbCustCode", 10, 35, 170, "Customer Code");
            pbCustHelp = Add(p, new PictureBox { BorderStyle = BorderStyle.FixedSingle, Cursor = Cursors.Hand }, "pbCustHelp", 305, 35, 20, null);
            cmbTitle = Add(p, new ComboBox(), "cmbTitle", 10, 63, 80, "Title");
            txtCName = Add(p, new TextBox(), "txtCName", 10, 91, 200, "Name");
            cmbCustSource = Add(p, new ComboBox(), "cmbCustSource", 10, 119, 200, "Source");
            txtAddress = Add(p, new TextBox(), "txtAddress", 10, 147, 200, "Address");
            cmbLocality = Add(p, new ComboBox(), "cmbLocality", 10, 175, 170, "Locality");
            pbLocality = Add(p, new PictureBox { BorderStyle = BorderStyle.FixedSingle, Cursor = Cursors.Hand }, "pbLocality", 305, 175, 20, null);
            cmbCity = Add(p, new ComboBox(), "cmbCity", 10, 203, 170, "City");
            pbCity = Add(p, new PictureBox { BorderStyle = BorderStyle.FixedSingle, Cursor = Cursors.Hand }, "pbCity", 305, 203, 20, null);
            cmbState = Add(p, new ComboBox(), "cmbState", 10, 231, 200, "State");
            txtSCode = Add(p, new TextBox(), "txtSCode", 10, 259, 60, "State Code");
            cmbCountry = Add(p, new ComboBox(), "cmbCountry", 10, 287, 200, "Country");
            txtPincode = Add(p, new TextBox(), "txtPincode", 10, 315, 100, "Pin Code");
            txtROUTE = Add(p, new TextBox(), "txtROUTE", 10, 343, 200, "Route");
            // Column 2
            txtPhoneNo = Add(p, new TextBox(), "txtPhoneNo", 340, 35, 160, "Phone No.");
            txtMobileNo = Add(p, new TextBox(), "txtMobileNo", 340, 63, 160, "Mobile No.");
            txtEmailId = Add(p, new TextBox(), "txtEmailId", 340, 91, 200, "Email Id");
            txtIdentifier = Add(p, new TextBox(), "txtIdentifier", 340, 119, 160, "Card No.");
            groupBox1 = Add(p, new GroupBox { Height = 26 }, "groupBox1", 340, 145, 200, "Gender");
            rbtnM = Add(groupBox1, new RadioButton { Text = "Male", Checked = true, Height = 20 }, "rbtnM", 5, 4, 70, null);
            rbtnF = Add(groupBox1, new RadioButton { Text = "Female", Height = 20 }, "rbtnF", 90, 4, 80, null);
            dateDOB = Add(p, Picker(), "dateDOB", 340, 175, 110, "Date of Birth");
            checkYES = Add(p, new CheckBox { Text = "DOB" }, "checkYES", 565, 175, 55, null);
            checkNO = Add(p, new CheckBox { Text = "No DOB", Checked = true }, "checkNO", 625, 175, 75, null);
            cmbMS = Add(p, new ComboBox(), "cmbMS", 340, 203, 160, "Marital Status");
            cmbMS.Items.AddRange(new object[] { "--Select Status--", "Single", "Married" });
            txtSpouseName = Add(p, new TextBox(), "txtSpouseName", 340, 231, 200, "Spouse Name");
            dateSDOB = Add(p, Picker(), "dateSDOB", 340, 259, 110, "Spouse DOB");
            dateMARRIAGE = Add(p, Picker(), "dateMARRIAGE", 340, 287, 110, "Marriage Date");
            txtTIN = Add(p, new TextBox(), "txtTIN", 340, 315, 160, "GSTIN");
            txtPANNO = Add(p, new TextBox(), "txtPANNO", 340, 343, 160, "PAN No.");
            txtAADHARNO = Add(p, new TextBox(), "txtAADHARNO", 340, 371, 160, "Aadhaar No.");
            // Column 3
            cmbPOS = Add(p, new ComboBox(), "cmbPOS", 700, 35, 120, "POS");
            cmbStateType = Add(p, new ComboBox(), "cmbStateType", 700, 63, 120, "State Type");
            cmbStateType.Items.AddRange(new object[] { "Local", "Central" });
            cmbGRT = Add(p, new ComboBox(), "cmbGRT", 700, 91, 120, "GST Reg. Type");
            cmbCT = Add(p, new ComboBox(), "cmbCT", 700, 119, 120, "Customer Type");
            cmbCCRating = Add(p, new ComboBox(), "cmbCCRating", 700, 147, 120, "Credit Rating");
            txtCCredit = Add(p, new TextBox(), "txtCCredit", 700, 175, 120, "Credit Limit");
            cmbRCard = Add(p, new ComboBox(), "cmbRCard", 700, 203, 120, "Rate Card");
            cmbCategory = Add(p, new ComboBox(), "cmbCategory", 700, 231, 120, "Loyalty Code");
            cmbMemType = Add(p, new ComboBox(), "cmbMemType", 700, 259, 120, "Member Type");
            txtValue = Add(p, new TextBox(), "txtValue", 700, 287, 55, "Value / Point");
            txtPoint = Add(p, new TextBox(), "txtPoint", 765, 287, 55, null);
            dateTimePicker4 = Add(p, Picker(), "dateTimePicker4", 700, 315, 110, "Info Date");
            dateTimePicker5 = Add(p, Picker(), "dateTimePicker5", 700, 343, 110, "Loyalty From");
            cmbSalePerson = Add(p, new ComboBox(), "cmbSalePerson", 700, 371, 120, "Sale Person");
            // Column 4
            txtOpnBal = Add(p, new TextBox(), "txtOpnBal", 945, 35, 70, "Opening Bal.");
            cmbOpnBalType = Add(p, new ComboBox(), "cmbOpnBalType", 1135, 35, 50, null);
            cmbOpnBalType.Items.AddRange(new object[] { "Dr", "Cr" });
            cmbOpnBalType.SelectedIndex = 0;
            txtDueDays = Add(p, new TextBox(), "txtDueDays", 945, 63, 70, "Due Days");
            cmbDEFCUST = Add(p, new ComboBox(), "cmbDEFCUST", 945, 91, 70, "Default");
            cmbDEFCUST.Items.AddRange(new object[] { "N", "Y" });
            chkSMS = Add(p, new CheckBox { Text = "Send SMS" }, "chkSMS", 945, 119, 120, null);
            chkPMNO = Add(p, new CheckBox { Text = "Print Mobile No." }, "chkPMNO", 945, 145, 130, null);
            checkBox1 = Add(p, new CheckBox { Text = "Select All" }, "checkBox1", 945, 171, 120, null);
            txtSMob = Add(p, new TextBox(), "txtSMob", 945, 199, 120, "Search Mobile");
            listCUSTOMER = Add(p, new ListBox { Height = 50 }, "listCUSTOMER", 945, 227, 120, null);
            listLOYALITYCUSTOMER = Add(p, new ListBox { Height = 50 }, "listLOYALITYCUSTOMER", 945, 281, 120, null);
            picCUSTIMAGE = Add(p, new PictureBox { BorderStyle = BorderStyle.FixedSingle, SizeMode = PictureBoxSizeMode.Zoom, Height = 60 }, "picCUSTIMAGE", 1195, 35, 80, null);
            btnImage = Add(p, new Button { Text = "Image" }, "btnImage", 1195, 100, 80, null);

            btnNew = Add(this, new Button { Text = "New (F5)" }, "btnNew", 10, 435, 100, null);
            btnSave = Add(this, new Button { Text = "Save (F10)" }, "btnSave", 120, 435, 100, null);
            btnDelete = Add(this, new Button { Text = "Delete (F4)" }, "btnDelete", 230, 435, 100, null);
            btnClose = Add(this, new Button { Text = "Close" }, "btnClose", 340, 435, 100, null);

            tabControl1 = Add(this, new TabControl { Height = 250 }, "tabControl1", 10, 470, 1250, null);
            tbCommunication = Page("tbCommunication", "Communication");
            datagrid = Add(tbCommunication, Grid(Column8 = Col("Mode"), Column12 = Col("Detail"), Column13 = Col("Date"), Column14 = Col("By"), Column15 = Col("Remark")), "datagrid", 5, 5, 1100, null);
            tbLikeDislike = Page("tbLikeDislike", "Like / Dislike");
            rtxtCustLike = Add(tbLikeDislike, new RichTextBox { Height = 150 }, "rtxtCustLike", 5, 25, 400, "Likes");
            rtxtCustDislike = Add(tbLikeDislike, new RichTextBox { Height = 150 }, "rtxtCustDislike", 530, 25, 400, "Dislikes");
            tbDiscount = Page("tbDiscount", "Discount");
            dateTimePicker6 = Add(tbDiscount, Picker(), "dateTimePicker6", 5, 5, 110, "Valid From");
            dateTimePicker7 = Add(tbDiscount, Picker(), "dateTimePicker7", 250, 5, 110, "Valid To");
            chkACTIVEDISC = Add(tbDiscount, new CheckBox { Text = "Discount Active" }, "chkACTIVEDISC", 500, 5, 130, null);
            chkTAXACTIVE = Add(tbDiscount, new CheckBox { Text = "Tax Active" }, "chkTAXACTIVE", 640, 5, 100, null);
            dataGridView2 = Add(tbDiscount, Grid(Column1 = Col("Discount %"), Column2 = Col("Tax Code"), Column3 = Col("Group")), "dataGridView2", 5, 35, 700, null);
            dataGridView2.Height = 170;
            tbCards = Page("tbCards", "Cards");
            dataGridView3 = Add(tbCards, Grid(Column4 = Col("Card No."), Column5 = Col("Issued"), Column6 = Col("Valid To")), "dataGridView3", 5, 5, 700, null);
            tbOther = Page("tbOther", "Other");
            cmbVType = Add(tbOther, new ComboBox(), "cmbVType", 5, 5, 150, "Vehicle Type");
            txtVNo = Add(tbOther, new TextBox(), "txtVNo", 5, 33, 150, "Vehicle No.");
            txtCompany = Add(tbOther, new TextBox(), "txtCompany", 5, 61, 150, "Company");
            txtDesignation = Add(tbOther, new TextBox(), "txtDesignation", 5, 89, 150, "Designation");
            txtProfession = Add(tbOther, new TextBox(), "txtProfession", 5, 117, 150, "Profession");
            txtEducation = Add(tbOther, new TextBox(), "txtEducation", 400, 5, 150, "Education");
            NDTFMembers = Add(tbOther, new NumericUpDown(), "NDTFMembers", 400, 33, 60, "Family Members");
            txtLifeStyle = Add(tbOther, new TextBox(), "txtLifeStyle", 400, 61, 150, "Life Style");
            txtPersonality = Add(tbOther, new TextBox(), "txtPersonality", 400, 89, 150, "Personality");
            txtRemarks = Add(tbOther, new TextBox(), "txtRemarks", 400, 117, 150, "Remarks");
            tbVisitDetail = Page("tbVisitDetail", "Visit Detail");
            dataGridView4 = Add(tbVisitDetail, Grid(Column7 = Col("Date"), Column9 = Col("Bill No."), Column10 = Col("Amount"), Column18 = Col("Point"), Column19 = Col("Point Discount"), Column11 = Col("Status")), "dataGridView4", 5, 5, 800, null);
            tbBillHistory = Page("tbBillHistory", "Bill History");
            listBill = Add(tbBillHistory, new ListBox { Height = 180 }, "listBill", 5, 25, 150, "Bills");
            label6 = Add(tbBillHistory, new Label(), "label6", 300, 25, 100, "Paid");
            label44 = Add(tbBillHistory, new Label(), "label44", 300, 53, 100, "On Credit");
            label45 = Add(tbBillHistory, new Label(), "label45", 300, 81, 100, "Received");
            label48 = Add(tbBillHistory, new Label(), "label48", 300, 109, 100, "Returned");
            label40 = Add(tbBillHistory, new Label(), "label40", 300, 137, 100, "Credit Limit");
            tbComment = Page("tbComment", "Comment");
            rtxtComment = Add(tbComment, new RichTextBox { Height = 180 }, "rtxtComment", 5, 5, 800, null);
            tbGrpCatCredit = Page("tbGrpCatCredit", "Group / Category Credit");
            rbtnGrp = Add(tbGrpCatCredit, new RadioButton { Text = "Group", Checked = true }, "rbtnGrp", 5, 5, 80, null);
            rbtnCat = Add(tbGrpCatCredit, new RadioButton { Text = "Category" }, "rbtnCat", 90, 5, 90, null);
            dataGridView5 = Add(tbGrpCatCredit, Grid(Column16 = Col("Group"), Column17 = Col("Credit Limit")), "dataGridView5", 5, 35, 500, null);
            dataGridView5.Height = 170;
            checkedListBox1 = Add(tbGrpCatCredit, new CheckedListBox { Height = 170 }, "checkedListBox1", 520, 35, 200, null);
            tbTrainerMemValidity = Page("tbTrainerMemValidity", "Membership");
            txtTCODE = Add(tbTrainerMemValidity, new TextBox(), "txtTCODE", 5, 5, 80, "Trainer");
            txtTName = Add(tbTrainerMemValidity, new TextBox(), "txtTName", 220, 5, 150, null);
            cmbGCategory = Add(tbTrainerMemValidity, new ComboBox(), "cmbGCategory", 5, 33, 150, "Category");
            txtGDay = Add(tbTrainerMemValidity, new TextBox(), "txtGDay", 5, 61, 50, "Programme");
            cmbGTime = Add(tbTrainerMemValidity, new ComboBox(), "cmbGTime", 185, 61, 80, null);
            cmbGTime.Items.AddRange(new object[] { "Day", "Month", "Year" });
            dateMEMJOIN = Add(tbTrainerMemValidity, Picker(), "dateMEMJOIN", 5, 89, 110, "Joined");
            dateMEMVALID = Add(tbTrainerMemValidity, Picker(), "dateMEMVALID", 5, 117, 110, "Valid To");
            cmbMEMSTATUS = Add(tbTrainerMemValidity, new ComboBox(), "cmbMEMSTATUS", 5, 145, 110, "Status");
            cmbMEMSTATUS.Items.AddRange(new object[] { "Active", "InActive" });
            txtGRemark = Add(tbTrainerMemValidity, new TextBox(), "txtGRemark", 5, 173, 250, "Remark");
            txtMEMCODE = Add(tbTrainerMemValidity, new TextBox(), "txtMEMCODE", 400, 5, 100, "Member Code");
            dgvCUSTMEMBERSHIP = Add(tbTrainerMemValidity, Grid(), "dgvCUSTMEMBERSHIP", 400, 33, 700, null);
            dgvCUSTMEMBERSHIP.Height = 170;
            dgvCUSTMEMBERSHIP.AutoGenerateColumns = true;
            dgvTRNCUSTMEMBERSHIP = Grid();
            dgvTMD = Grid();
            dgvRMD = Grid();
            tabControl1.TabPages.AddRange(new[] { tbCommunication, tbLikeDislike, tbDiscount, tbCards, tbOther, tbVisitDetail, tbBillHistory, tbComment, tbGrpCatCredit, tbTrainerMemValidity });

            toolStripButton1.Click += new EventHandler(toolStripButton1_Click);
            summaryToolStripMenuItem.Click += new EventHandler(summaryToolStripMenuItem_Click);
            detailToolStripMenuItem.Click += new EventHandler(detailToolStripMenuItem_Click);
            englishToolStripMenuItem.Click += new EventHandler(englishToolStripMenuItem_Click);
            hindiToolStripMenuItem.Click += new EventHandler(hindiToolStripMenuItem_Click);
            pbCustHelp.Click += new EventHandler(pbCustHelp_Click);
            pbLocality.Click += new EventHandler(pbLocality_Click);
            pbCity.Click += new EventHandler(pbCity_Click);
            btnImage.KeyPress += new KeyPressEventHandler(btnImage_KeyPress);
            cmbCustCode.KeyPress += new KeyPressEventHandler(cmbCustCode_KeyPress);
            cmbCustCode.TextChanged += new EventHandler(cmbCustCode_TextChanged);
            txtCName.KeyPress += new KeyPressEventHandler(txtCName_KeyPress);
            txtEmailId.KeyPress += new KeyPressEventHandler(txtEmailId_KeyPress);
            txtPhoneNo.KeyPress += new KeyPressEventHandler(txtPhoneNo_KeyPress);
            txtMobileNo.KeyPress += new KeyPressEventHandler(txtMobileNo_KeyPress);
            cmbCity.KeyPress += new KeyPressEventHandler(cmbCity_KeyPress);
            cmbState.KeyPress += new KeyPressEventHandler(cmbState_KeyPress);
            cmbSalePerson.Leave += new EventHandler(cmbSalePerson_Leave);
            cmbDEFCUST.KeyPress += new KeyPressEventHandler(cmbDEFCUST_KeyPress);
            cmbDEFCUST.KeyDown += new KeyEventHandler(cmbDEFCUST_KeyDown);
            tabControl1.SelectedIndexChanged += new EventHandler(tabControl1_SelectedIndexChanged);
            dataGridView2.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dataGridView2_EditingControlShowing);
            btnNew.Click += new EventHandler(btnNew_Click);
            btnSave.Click += new EventHandler(btnSave_Click);
            btnDelete.Click += new EventHandler(btnDelete_Click);
            btnClose.Click += new EventHandler(btnClose_Click);

            Controls.Add(panel2);
            Controls.Add(toolStrip1);
            ClientSize = new Size(1280, 730);
            KeyPreview = true;
            Name = "CustomerProfile";
            Text = "Customer Profile";
            Load += new EventHandler(CustomerProfile_Load);
            KeyDown += new KeyEventHandler(Customer_Profile_KeyDown);
        }

        /// <summary>Places a control with its name at x, y; a caption, when given, goes to its left.</summary>
        private static T Add<T>(Control parent, T control, string name, int x, int y, int width, string caption) where T : Control
        {
            if (caption != null)
            {
                parent.Controls.Add(new Label { Text = caption, Location = new Point(x, y + 3), AutoSize = true });
                x += 115;
            }
            control.Name = name;
            control.Location = new Point(x, y);
            control.Width = width;
            parent.Controls.Add(control);
            return control;
        }

        private static DateTimePicker Picker()
        {
            return new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd/MM/yyyy" };
        }

        private static TabPage Page(string name, string text)
        {
            return new TabPage(text) { Name = name };
        }

        private static DataGridView Grid(params DataGridViewColumn[] columns)
        {
            DataGridView grid = new DataGridView { AutoGenerateColumns = false, AllowUserToAddRows = false, Height = 190 };
            grid.Columns.AddRange(columns);
            return grid;
        }

        private static DataGridViewTextBoxColumn Col(string header)
        {
            return new DataGridViewTextBoxColumn { HeaderText = header, Name = header };
        }
    }
}

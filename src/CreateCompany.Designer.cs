namespace POS
{
    partial class CreateCompany
    {
        /// <summary>
        /// The form's controls: company details on the left, registration and the first session on
        /// the right, the super user and the machine's keys below, Save and Close at the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.label19 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtOrgainzationName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtAddress1 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtAddress2 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbCountry = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbState = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cmbCity = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtPinCode = new System.Windows.Forms.TextBox();
            this.chkCopyAddress = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtRegAddress1 = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtRegAddress2 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtMobNoO = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtMobNoR = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txtFax = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.txtEMail = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtWebSite = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txtContactPerson = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.txtCSName = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.txtCST = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.txtTIN = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.txtLocation = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.txtSession = new System.Windows.Forms.MaskedTextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.dateStart = new System.Windows.Forms.DateTimePicker();
            this.label28 = new System.Windows.Forms.Label();
            this.dateEnd = new System.Windows.Forms.DateTimePicker();
            this.label41 = new System.Windows.Forms.Label();
            this.txtReportPath = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.txtSuperUid = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.txtSuperPwd = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.txtProcessorkey = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.txtHardwarekey = new System.Windows.Forms.TextBox();
            this.label29 = new System.Windows.Forms.Label();
            this.txtMachineUid = new System.Windows.Forms.TextBox();
            this.pbLoadHpKey = new System.Windows.Forms.PictureBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(12, 10);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(300, 20);
            this.label19.Text = "Company Details";
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(430, 10);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(300, 20);
            this.label24.Text = "Registration and Session";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 43);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(130, 20);
            this.label1.Text = "Organization Name";
            // 
            // txtOrgainzationName
            // 
            this.txtOrgainzationName.Location = new System.Drawing.Point(150, 40);
            this.txtOrgainzationName.Name = "txtOrgainzationName";
            this.txtOrgainzationName.Size = new System.Drawing.Size(250, 22);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 73);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(130, 20);
            this.label2.Text = "Address";
            // 
            // txtAddress1
            // 
            this.txtAddress1.Location = new System.Drawing.Point(150, 70);
            this.txtAddress1.Name = "txtAddress1";
            this.txtAddress1.Size = new System.Drawing.Size(250, 22);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 103);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(130, 20);
            this.label3.Text = "Address 2";
            // 
            // txtAddress2
            // 
            this.txtAddress2.Location = new System.Drawing.Point(150, 100);
            this.txtAddress2.Name = "txtAddress2";
            this.txtAddress2.Size = new System.Drawing.Size(250, 22);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(12, 133);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(130, 20);
            this.label4.Text = "Country";
            // 
            // cmbCountry
            // 
            this.cmbCountry.Location = new System.Drawing.Point(150, 130);
            this.cmbCountry.Name = "cmbCountry";
            this.cmbCountry.Size = new System.Drawing.Size(250, 22);
            this.cmbCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(12, 163);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(130, 20);
            this.label5.Text = "State";
            // 
            // cmbState
            // 
            this.cmbState.Location = new System.Drawing.Point(150, 160);
            this.cmbState.Name = "cmbState";
            this.cmbState.Size = new System.Drawing.Size(250, 22);
            this.cmbState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(12, 193);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(130, 20);
            this.label6.Text = "City";
            // 
            // cmbCity
            // 
            this.cmbCity.Location = new System.Drawing.Point(150, 190);
            this.cmbCity.Name = "cmbCity";
            this.cmbCity.Size = new System.Drawing.Size(250, 22);
            this.cmbCity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(12, 223);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(130, 20);
            this.label7.Text = "Pin Code";
            // 
            // txtPinCode
            // 
            this.txtPinCode.Location = new System.Drawing.Point(150, 220);
            this.txtPinCode.Name = "txtPinCode";
            this.txtPinCode.Size = new System.Drawing.Size(250, 22);
            // 
            // chkCopyAddress
            // 
            this.chkCopyAddress.Location = new System.Drawing.Point(150, 250);
            this.chkCopyAddress.Name = "chkCopyAddress";
            this.chkCopyAddress.Size = new System.Drawing.Size(250, 22);
            this.chkCopyAddress.Text = "Registered address same as address";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(12, 283);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(130, 20);
            this.label8.Text = "Regd. Address";
            // 
            // txtRegAddress1
            // 
            this.txtRegAddress1.Location = new System.Drawing.Point(150, 280);
            this.txtRegAddress1.Name = "txtRegAddress1";
            this.txtRegAddress1.Size = new System.Drawing.Size(250, 22);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(12, 313);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(130, 20);
            this.label9.Text = "Regd. Address 2";
            // 
            // txtRegAddress2
            // 
            this.txtRegAddress2.Location = new System.Drawing.Point(150, 310);
            this.txtRegAddress2.Name = "txtRegAddress2";
            this.txtRegAddress2.Size = new System.Drawing.Size(250, 22);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(12, 343);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(130, 20);
            this.label10.Text = "Mobile No. (Office)";
            // 
            // txtMobNoO
            // 
            this.txtMobNoO.Location = new System.Drawing.Point(150, 340);
            this.txtMobNoO.Name = "txtMobNoO";
            this.txtMobNoO.Size = new System.Drawing.Size(250, 22);
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(12, 373);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(130, 20);
            this.label11.Text = "Mobile No. (Resi.)";
            // 
            // txtMobNoR
            // 
            this.txtMobNoR.Location = new System.Drawing.Point(150, 370);
            this.txtMobNoR.Name = "txtMobNoR";
            this.txtMobNoR.Size = new System.Drawing.Size(250, 22);
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(12, 403);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(130, 20);
            this.label12.Text = "Fax";
            // 
            // txtFax
            // 
            this.txtFax.Location = new System.Drawing.Point(150, 400);
            this.txtFax.Name = "txtFax";
            this.txtFax.Size = new System.Drawing.Size(250, 22);
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(430, 43);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(130, 20);
            this.label13.Text = "E-Mail";
            // 
            // txtEMail
            // 
            this.txtEMail.Location = new System.Drawing.Point(570, 40);
            this.txtEMail.Name = "txtEMail";
            this.txtEMail.Size = new System.Drawing.Size(250, 22);
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(430, 73);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(130, 20);
            this.label14.Text = "Website";
            // 
            // txtWebSite
            // 
            this.txtWebSite.Location = new System.Drawing.Point(570, 70);
            this.txtWebSite.Name = "txtWebSite";
            this.txtWebSite.Size = new System.Drawing.Size(250, 22);
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(430, 103);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(130, 20);
            this.label15.Text = "Contact Person";
            // 
            // txtContactPerson
            // 
            this.txtContactPerson.Location = new System.Drawing.Point(570, 100);
            this.txtContactPerson.Name = "txtContactPerson";
            this.txtContactPerson.Size = new System.Drawing.Size(250, 22);
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(430, 133);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(130, 20);
            this.label16.Text = "CS Name";
            // 
            // txtCSName
            // 
            this.txtCSName.Location = new System.Drawing.Point(570, 130);
            this.txtCSName.Name = "txtCSName";
            this.txtCSName.Size = new System.Drawing.Size(250, 22);
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(430, 163);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(130, 20);
            this.label17.Text = "CST No.";
            // 
            // txtCST
            // 
            this.txtCST.Location = new System.Drawing.Point(570, 160);
            this.txtCST.Name = "txtCST";
            this.txtCST.Size = new System.Drawing.Size(250, 22);
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(430, 193);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(130, 20);
            this.label18.Text = "GSTIN";
            // 
            // txtTIN
            // 
            this.txtTIN.Location = new System.Drawing.Point(570, 190);
            this.txtTIN.Name = "txtTIN";
            this.txtTIN.Size = new System.Drawing.Size(250, 22);
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(430, 223);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(130, 20);
            this.label25.Text = "Location";
            this.label25.Visible = false;
            // 
            // txtLocation
            // 
            this.txtLocation.Location = new System.Drawing.Point(570, 220);
            this.txtLocation.Name = "txtLocation";
            this.txtLocation.Size = new System.Drawing.Size(250, 22);
            this.txtLocation.Visible = false;
            // 
            // label26
            // 
            this.label26.Location = new System.Drawing.Point(430, 253);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(130, 20);
            this.label26.Text = "Session (yyyy-yyyy)";
            // 
            // txtSession
            // 
            this.txtSession.Location = new System.Drawing.Point(570, 250);
            this.txtSession.Name = "txtSession";
            this.txtSession.Size = new System.Drawing.Size(250, 22);
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(430, 283);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(130, 20);
            this.label27.Text = "Start Date";
            // 
            // dateStart
            // 
            this.dateStart.Location = new System.Drawing.Point(570, 280);
            this.dateStart.Name = "dateStart";
            this.dateStart.Size = new System.Drawing.Size(250, 22);
            this.dateStart.Format = System.Windows.Forms.DateTimePickerFormat.Long;
            // 
            // label28
            // 
            this.label28.Location = new System.Drawing.Point(430, 313);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(130, 20);
            this.label28.Text = "End Date";
            // 
            // dateEnd
            // 
            this.dateEnd.Location = new System.Drawing.Point(570, 310);
            this.dateEnd.Name = "dateEnd";
            this.dateEnd.Size = new System.Drawing.Size(250, 22);
            this.dateEnd.Format = System.Windows.Forms.DateTimePickerFormat.Long;
            // 
            // label41
            // 
            this.label41.Location = new System.Drawing.Point(430, 343);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(130, 20);
            this.label41.Text = "Report Path";
            // 
            // txtReportPath
            // 
            this.txtReportPath.Location = new System.Drawing.Point(570, 340);
            this.txtReportPath.Name = "txtReportPath";
            this.txtReportPath.Size = new System.Drawing.Size(250, 22);
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(10, 23);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(130, 20);
            this.label20.Text = "Super User Id";
            // 
            // txtSuperUid
            // 
            this.txtSuperUid.Location = new System.Drawing.Point(150, 20);
            this.txtSuperUid.Name = "txtSuperUid";
            this.txtSuperUid.Size = new System.Drawing.Size(250, 22);
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(10, 53);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(130, 20);
            this.label21.Text = "Password";
            // 
            // txtSuperPwd
            // 
            this.txtSuperPwd.Location = new System.Drawing.Point(150, 50);
            this.txtSuperPwd.Name = "txtSuperPwd";
            this.txtSuperPwd.Size = new System.Drawing.Size(250, 22);
            this.txtSuperPwd.PasswordChar = '*';
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(10, 83);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(130, 20);
            this.label22.Text = "Processor Key";
            // 
            // txtProcessorkey
            // 
            this.txtProcessorkey.Location = new System.Drawing.Point(150, 80);
            this.txtProcessorkey.Name = "txtProcessorkey";
            this.txtProcessorkey.Size = new System.Drawing.Size(250, 22);
            this.txtProcessorkey.ReadOnly = true;
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(10, 113);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(130, 20);
            this.label23.Text = "Hardware Key";
            // 
            // txtHardwarekey
            // 
            this.txtHardwarekey.Location = new System.Drawing.Point(150, 110);
            this.txtHardwarekey.Name = "txtHardwarekey";
            this.txtHardwarekey.Size = new System.Drawing.Size(250, 22);
            this.txtHardwarekey.ReadOnly = true;
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(10, 143);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(130, 20);
            this.label29.Text = "Machine UID";
            // 
            // txtMachineUid
            // 
            this.txtMachineUid.Location = new System.Drawing.Point(150, 140);
            this.txtMachineUid.Name = "txtMachineUid";
            this.txtMachineUid.Size = new System.Drawing.Size(250, 22);
            this.txtMachineUid.ReadOnly = true;
            // 
            // pbLoadHpKey
            // 
            this.pbLoadHpKey.Location = new System.Drawing.Point(410, 80);
            this.pbLoadHpKey.Name = "pbLoadHpKey";
            this.pbLoadHpKey.Size = new System.Drawing.Size(24, 24);
            this.pbLoadHpKey.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(570, 600);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(100, 30);
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(690, 600);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(100, 30);
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label20);
            this.groupBox1.Controls.Add(this.txtSuperUid);
            this.groupBox1.Controls.Add(this.label21);
            this.groupBox1.Controls.Add(this.txtSuperPwd);
            this.groupBox1.Controls.Add(this.label22);
            this.groupBox1.Controls.Add(this.txtProcessorkey);
            this.groupBox1.Controls.Add(this.label23);
            this.groupBox1.Controls.Add(this.txtHardwarekey);
            this.groupBox1.Controls.Add(this.label29);
            this.groupBox1.Controls.Add(this.txtMachineUid);
            this.groupBox1.Controls.Add(this.pbLoadHpKey);
            this.groupBox1.Location = new System.Drawing.Point(12, 440);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(450, 190);
            this.groupBox1.Text = "Super User";
            // 
            // CreateCompany
            // 
            this.Controls.Add(this.label19);
            this.Controls.Add(this.label24);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtOrgainzationName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtAddress1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtAddress2);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cmbCountry);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cmbState);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cmbCity);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.txtPinCode);
            this.Controls.Add(this.chkCopyAddress);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.txtRegAddress1);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.txtRegAddress2);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.txtMobNoO);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.txtMobNoR);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.txtFax);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.txtEMail);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.txtWebSite);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.txtContactPerson);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.txtCSName);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.txtCST);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.txtTIN);
            this.Controls.Add(this.label25);
            this.Controls.Add(this.txtLocation);
            this.Controls.Add(this.label26);
            this.Controls.Add(this.txtSession);
            this.Controls.Add(this.label27);
            this.Controls.Add(this.dateStart);
            this.Controls.Add(this.label28);
            this.Controls.Add(this.dateEnd);
            this.Controls.Add(this.label41);
            this.Controls.Add(this.txtReportPath);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.groupBox1);
            this.ClientSize = new System.Drawing.Size(840, 650);
            this.Name = "CreateCompany";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Create Company";
            this.Load += new System.EventHandler(this.CreateCompany_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

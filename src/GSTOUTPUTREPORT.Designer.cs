namespace POS
{
    partial class GSTOUTPUTREPORT
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripClose = new System.Windows.Forms.ToolStripButton();
            this.toolStripNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripAlert = new System.Windows.Forms.ToolStripButton();
            this.toolStripPrint = new System.Windows.Forms.ToolStripButton();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbPOS = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbRPTTYPE = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.dateFROM = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.dateTO = new System.Windows.Forms.DateTimePicker();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnGNEXCEL = new System.Windows.Forms.Button();
            this.btnGENERATEJSON = new System.Windows.Forms.Button();
            this.btnCLOSE = new System.Windows.Forms.Button();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripClose,
            this.toolStripNew,
            this.toolStripAlert,
            this.toolStripPrint});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(480, 25);
            // 
            // toolStripClose
            // 
            this.toolStripClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripClose.Image = global::POS.Properties.Resources.close_icon;
            this.toolStripClose.Name = "toolStripClose";
            this.toolStripClose.ToolTipText = "Close";
            this.toolStripClose.Click += new System.EventHandler(this.toolStripClose_Click);
            // 
            // toolStripNew
            // 
            this.toolStripNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripNew.Image = global::POS.Properties.Resources._new;
            this.toolStripNew.Name = "toolStripNew";
            this.toolStripNew.ToolTipText = "New";
            // 
            // toolStripAlert
            // 
            this.toolStripAlert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripAlert.Image = global::POS.Properties.Resources.alert;
            this.toolStripAlert.Name = "toolStripAlert";
            this.toolStripAlert.ToolTipText = "Alert";
            // 
            // toolStripPrint
            // 
            this.toolStripPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripPrint.Image = global::POS.Properties.Resources.print;
            this.toolStripPrint.Name = "toolStripPrint";
            this.toolStripPrint.ToolTipText = "Print";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(40, 50);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(120, 20);
            this.label5.Text = "POS";
            // 
            // cmbPOS
            // 
            this.cmbPOS.Location = new System.Drawing.Point(170, 48);
            this.cmbPOS.Name = "cmbPOS";
            this.cmbPOS.Size = new System.Drawing.Size(200, 22);
            this.cmbPOS.TabIndex = 1;
            this.cmbPOS.TextChanged += new System.EventHandler(this.cmbPOS_TextChanged);
            this.cmbPOS.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbPOS_KeyDown);
            this.cmbPOS.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbPOS_KeyPress);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(40, 80);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 20);
            this.label1.Text = "REPORT TYPE";
            // 
            // cmbRPTTYPE
            // 
            this.cmbRPTTYPE.Items.AddRange(new object[] {
            "ALL",
            "B2B",
            "B2CL",
            "B2CS",
            "HSN",
            "HSN-B2B",
            "HSN-B2C",
            "HSN-(B2B & B2C)",
            "CDNR"});
            this.cmbRPTTYPE.Location = new System.Drawing.Point(170, 78);
            this.cmbRPTTYPE.Name = "cmbRPTTYPE";
            this.cmbRPTTYPE.Size = new System.Drawing.Size(200, 22);
            this.cmbRPTTYPE.TabIndex = 2;
            this.cmbRPTTYPE.Text = "--SELECT--";
            this.cmbRPTTYPE.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbRPTTYPE_KeyDown);
            this.cmbRPTTYPE.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbRPTTYPE_KeyPress);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(40, 110);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 20);
            this.label2.Text = "FROM DATE";
            // 
            // dateFROM
            // 
            this.dateFROM.CustomFormat = "dd/MM/yyyy";
            this.dateFROM.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateFROM.Location = new System.Drawing.Point(170, 108);
            this.dateFROM.Name = "dateFROM";
            this.dateFROM.Size = new System.Drawing.Size(200, 22);
            this.dateFROM.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(40, 140);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 20);
            this.label3.Text = "TO DATE";
            // 
            // dateTO
            // 
            this.dateTO.CustomFormat = "dd/MM/yyyy";
            this.dateTO.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTO.Location = new System.Drawing.Point(170, 138);
            this.dateTO.Name = "dateTO";
            this.dateTO.Size = new System.Drawing.Size(200, 22);
            this.dateTO.TabIndex = 4;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(20, 180);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(100, 40);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnGNEXCEL
            // 
            this.btnGNEXCEL.Location = new System.Drawing.Point(130, 180);
            this.btnGNEXCEL.Name = "btnGNEXCEL";
            this.btnGNEXCEL.Size = new System.Drawing.Size(100, 40);
            this.btnGNEXCEL.TabIndex = 6;
            this.btnGNEXCEL.Text = "GENERATE EXCEL";
            this.btnGNEXCEL.Click += new System.EventHandler(this.btnGNEXCEL_Click);
            // 
            // btnGENERATEJSON
            // 
            this.btnGENERATEJSON.Location = new System.Drawing.Point(240, 180);
            this.btnGENERATEJSON.Name = "btnGENERATEJSON";
            this.btnGENERATEJSON.Size = new System.Drawing.Size(100, 40);
            this.btnGENERATEJSON.TabIndex = 7;
            this.btnGENERATEJSON.Text = "GENERATE JSON";
            this.btnGENERATEJSON.Click += new System.EventHandler(this.btnGENERATEJSON_Click);
            // 
            // btnCLOSE
            // 
            this.btnCLOSE.Location = new System.Drawing.Point(350, 180);
            this.btnCLOSE.Name = "btnCLOSE";
            this.btnCLOSE.Size = new System.Drawing.Size(100, 40);
            this.btnCLOSE.TabIndex = 8;
            this.btnCLOSE.Text = "CLOSE";
            this.btnCLOSE.Click += new System.EventHandler(this.btnCLOSE_Click);
            // 
            // GSTOUTPUTREPORT
            // 
            this.ClientSize = new System.Drawing.Size(480, 240);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cmbPOS);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbRPTTYPE);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dateFROM);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.dateTO);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnGNEXCEL);
            this.Controls.Add(this.btnGENERATEJSON);
            this.Controls.Add(this.btnCLOSE);
            this.Font = new System.Drawing.Font("Tahoma", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.Name = "GSTOUTPUTREPORT";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "GST OUTPUT REPORT";
            this.Load += new System.EventHandler(this.GSTOUTPUTREPORT_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GSTOUTPUTREPORT_KeyDown);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

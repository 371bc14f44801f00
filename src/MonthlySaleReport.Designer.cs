namespace POS
{
    partial class MonthlySaleReport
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

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MonthlySaleReport));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripClose = new System.Windows.Forms.ToolStripButton();
            this.toolStripNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripAlert = new System.Windows.Forms.ToolStripButton();
            this.toolStripPrint = new System.Windows.Forms.ToolStripButton();
            this.cmbPOS = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbMONTH = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.dgvMONTHLYSR = new System.Windows.Forms.DataGridView();
            this.printMSR = new System.Drawing.Printing.PrintDocument();
            this.btnEXPORTTOEXCEL = new System.Windows.Forms.Button();
            this.btnPRINT = new System.Windows.Forms.Button();
            this.btnCLOSE = new System.Windows.Forms.Button();
            this.btnGET = new System.Windows.Forms.Button();
            this.btnPRINTPREVIEW = new System.Windows.Forms.Button();
            this.printPreviewMSR = new System.Windows.Forms.PrintPreviewDialog();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMONTHLYSR)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripClose,
            this.toolStripNew,
            this.toolStripAlert,
            this.toolStripPrint});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1080, 25);
            this.toolStrip1.TabIndex = 18;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripClose
            // 
            this.toolStripClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripClose.Image = global::POS.Properties.Resources.close_icon;
            this.toolStripClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripClose.Name = "toolStripClose";
            this.toolStripClose.Size = new System.Drawing.Size(23, 22);
            this.toolStripClose.Text = "toolStripButton1";
            this.toolStripClose.ToolTipText = "Close";
            this.toolStripClose.Click += new System.EventHandler(this.toolStripClose_Click);
            // 
            // toolStripNew
            // 
            this.toolStripNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripNew.Image = global::POS.Properties.Resources._new;
            this.toolStripNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripNew.Name = "toolStripNew";
            this.toolStripNew.Size = new System.Drawing.Size(23, 22);
            this.toolStripNew.Text = "toolStripButton2";
            this.toolStripNew.ToolTipText = "New";
            this.toolStripNew.Visible = false;
            // 
            // toolStripAlert
            // 
            this.toolStripAlert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripAlert.Image = global::POS.Properties.Resources.alert;
            this.toolStripAlert.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripAlert.Name = "toolStripAlert";
            this.toolStripAlert.Size = new System.Drawing.Size(23, 22);
            this.toolStripAlert.Text = "toolStripButton3";
            this.toolStripAlert.ToolTipText = "Alert";
            this.toolStripAlert.Visible = false;
            // 
            // toolStripPrint
            // 
            this.toolStripPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripPrint.Image = global::POS.Properties.Resources.print;
            this.toolStripPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripPrint.Name = "toolStripPrint";
            this.toolStripPrint.Size = new System.Drawing.Size(23, 22);
            this.toolStripPrint.Text = "toolStripButton4";
            this.toolStripPrint.ToolTipText = "Print";
            this.toolStripPrint.Visible = false;
            // 
            // cmbPOS
            // 
            this.cmbPOS.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbPOS.FormattingEnabled = true;
            this.cmbPOS.Location = new System.Drawing.Point(91, 45);
            this.cmbPOS.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.cmbPOS.Name = "cmbPOS";
            this.cmbPOS.Size = new System.Drawing.Size(89, 27);
            this.cmbPOS.TabIndex = 1;
            this.cmbPOS.TextChanged += new System.EventHandler(this.cmbPOS_TextChanged);
            this.cmbPOS.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbPOS_KeyDown);
            this.cmbPOS.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbPOS_KeyPress);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Cambria", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(3, 49);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 19);
            this.label1.TabIndex = 20;
            this.label1.Text = "POS CODE";
            // 
            // cmbMONTH
            // 
            this.cmbMONTH.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbMONTH.FormattingEnabled = true;
            this.cmbMONTH.Items.AddRange(new object[] {
            "April",
            "May",
            "June",
            "July",
            "August",
            "September",
            "October",
            "November",
            "December",
            "January",
            "February",
            "March"});
            this.cmbMONTH.Location = new System.Drawing.Point(269, 45);
            this.cmbMONTH.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.cmbMONTH.Name = "cmbMONTH";
            this.cmbMONTH.Size = new System.Drawing.Size(160, 27);
            this.cmbMONTH.TabIndex = 2;
            this.cmbMONTH.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbMONTH_KeyPress);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Cambria", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(197, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 19);
            this.label2.TabIndex = 22;
            this.label2.Text = "MONTH";
            // 
            // dgvMONTHLYSR
            // 
            this.dgvMONTHLYSR.AllowUserToAddRows = false;
            this.dgvMONTHLYSR.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Calibri", 12.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvMONTHLYSR.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvMONTHLYSR.BackgroundColor = System.Drawing.Color.Cornsilk;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.BlanchedAlmond;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvMONTHLYSR.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvMONTHLYSR.ColumnHeadersHeight = 40;
            this.dgvMONTHLYSR.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvMONTHLYSR.EnableHeadersVisualStyles = false;
            this.dgvMONTHLYSR.Location = new System.Drawing.Point(2, 90);
            this.dgvMONTHLYSR.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dgvMONTHLYSR.Name = "dgvMONTHLYSR";
            this.dgvMONTHLYSR.RowHeadersWidth = 20;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Calibri", 12.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvMONTHLYSR.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvMONTHLYSR.RowTemplate.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgvMONTHLYSR.RowTemplate.DefaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvMONTHLYSR.RowTemplate.Height = 28;
            this.dgvMONTHLYSR.Size = new System.Drawing.Size(1076, 447);
            this.dgvMONTHLYSR.TabIndex = 8;
            this.dgvMONTHLYSR.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvMONTHLYSR_DataBindingComplete);
            // 
            // printMSR
            // 
            this.printMSR.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.printMSR_BeginPrint);
            this.printMSR.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printMSR_PrintPage);
            // 
            // btnEXPORTTOEXCEL
            // 
            this.btnEXPORTTOEXCEL.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnEXPORTTOEXCEL.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEXPORTTOEXCEL.Image = global::POS.Properties.Resources.excel_icon;
            this.btnEXPORTTOEXCEL.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnEXPORTTOEXCEL.Location = new System.Drawing.Point(741, 44);
            this.btnEXPORTTOEXCEL.Name = "btnEXPORTTOEXCEL";
            this.btnEXPORTTOEXCEL.Size = new System.Drawing.Size(147, 45);
            this.btnEXPORTTOEXCEL.TabIndex = 5;
            this.btnEXPORTTOEXCEL.Text = "&EXPORT TO EXCEL";
            this.btnEXPORTTOEXCEL.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnEXPORTTOEXCEL.UseVisualStyleBackColor = false;
            this.btnEXPORTTOEXCEL.Click += new System.EventHandler(this.btnEXPORTTOEXCEL_Click);
            // 
            // btnPRINT
            // 
            this.btnPRINT.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnPRINT.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPRINT.Image = global::POS.Properties.Resources.print;
            this.btnPRINT.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnPRINT.Location = new System.Drawing.Point(999, 44);
            this.btnPRINT.Name = "btnPRINT";
            this.btnPRINT.Size = new System.Drawing.Size(80, 45);
            this.btnPRINT.TabIndex = 7;
            this.btnPRINT.Text = "&PRINT";
            this.btnPRINT.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnPRINT.UseVisualStyleBackColor = false;
            this.btnPRINT.Click += new System.EventHandler(this.btnPRINT_Click);
            // 
            // btnCLOSE
            // 
            this.btnCLOSE.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnCLOSE.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCLOSE.Image = global::POS.Properties.Resources.close_icon;
            this.btnCLOSE.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnCLOSE.Location = new System.Drawing.Point(524, 36);
            this.btnCLOSE.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCLOSE.Name = "btnCLOSE";
            this.btnCLOSE.Size = new System.Drawing.Size(79, 43);
            this.btnCLOSE.TabIndex = 4;
            this.btnCLOSE.Text = "CLOSE";
            this.btnCLOSE.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnCLOSE.UseVisualStyleBackColor = false;
            this.btnCLOSE.Click += new System.EventHandler(this.btnCLOSE_Click);
            // 
            // btnGET
            // 
            this.btnGET.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnGET.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGET.Image = global::POS.Properties.Resources.ok;
            this.btnGET.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnGET.Location = new System.Drawing.Point(446, 36);
            this.btnGET.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnGET.Name = "btnGET";
            this.btnGET.Size = new System.Drawing.Size(79, 43);
            this.btnGET.TabIndex = 3;
            this.btnGET.Text = "GET";
            this.btnGET.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnGET.UseVisualStyleBackColor = false;
            this.btnGET.Click += new System.EventHandler(this.btnGET_Click);
            // 
            // btnPRINTPREVIEW
            // 
            this.btnPRINTPREVIEW.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnPRINTPREVIEW.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPRINTPREVIEW.Image = global::POS.Properties.Resources.view_icon;
            this.btnPRINTPREVIEW.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnPRINTPREVIEW.Location = new System.Drawing.Point(887, 44);
            this.btnPRINTPREVIEW.Name = "btnPRINTPREVIEW";
            this.btnPRINTPREVIEW.Size = new System.Drawing.Size(113, 45);
            this.btnPRINTPREVIEW.TabIndex = 6;
            this.btnPRINTPREVIEW.Text = "PRINT PRE&VIEW";
            this.btnPRINTPREVIEW.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnPRINTPREVIEW.UseVisualStyleBackColor = false;
            this.btnPRINTPREVIEW.Click += new System.EventHandler(this.btnPRINTPREVIEW_Click);
            // 
            // printPreviewMSR
            // 
            this.printPreviewMSR.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.printPreviewMSR.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.printPreviewMSR.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.printPreviewMSR.ClientSize = new System.Drawing.Size(400, 300);
            this.printPreviewMSR.Document = this.printMSR;
            this.printPreviewMSR.Enabled = true;
            this.printPreviewMSR.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewMSR.Icon")));
            this.printPreviewMSR.Name = "printPreviewMSR";
            this.printPreviewMSR.ShowIcon = false;
            this.printPreviewMSR.Visible = false;
            // 
            // MonthlySaleReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FloralWhite;
            this.ClientSize = new System.Drawing.Size(1080, 541);
            this.Controls.Add(this.btnPRINTPREVIEW);
            this.Controls.Add(this.btnEXPORTTOEXCEL);
            this.Controls.Add(this.btnPRINT);
            this.Controls.Add(this.btnCLOSE);
            this.Controls.Add(this.dgvMONTHLYSR);
            this.Controls.Add(this.btnGET);
            this.Controls.Add(this.cmbMONTH);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmbPOS);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.toolStrip1);
            this.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "MonthlySaleReport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Sale Report(Month Wise)";
            this.Load += new System.EventHandler(this.MonthlySaleReport_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MonthlySaleReport_KeyDown);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMONTHLYSR)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripClose;
        private System.Windows.Forms.ToolStripButton toolStripNew;
        private System.Windows.Forms.ToolStripButton toolStripAlert;
        private System.Windows.Forms.ToolStripButton toolStripPrint;
        private System.Windows.Forms.ComboBox cmbPOS;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbMONTH;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnGET;
        private System.Windows.Forms.DataGridView dgvMONTHLYSR;
        private System.Windows.Forms.Button btnCLOSE;
        private System.Windows.Forms.Button btnPRINT;
        private System.Drawing.Printing.PrintDocument printMSR;
        private System.Windows.Forms.Button btnEXPORTTOEXCEL;
        private System.Windows.Forms.Button btnPRINTPREVIEW;
        private System.Windows.Forms.PrintPreviewDialog printPreviewMSR;
    }
}

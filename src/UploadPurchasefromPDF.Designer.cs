namespace POS
{
    partial class UploadPurchasefromPDF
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UploadPurchasefromPDF));
            this.label2 = new System.Windows.Forms.Label();
            this.btnBROWSEPDF = new System.Windows.Forms.Button();
            this.txtFILEPATHPDF = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnBROWSEMAPPING = new System.Windows.Forms.Button();
            this.txtFILEPATHMAPPING = new System.Windows.Forms.TextBox();
            this.btnImport = new System.Windows.Forms.Button();
            this.dgvIMPORTPURCHASEBILL = new System.Windows.Forms.DataGridView();
            this.btnGOTOPURCHASE = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvIMPORTPURCHASEBILL)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Cambria", 12F);
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(40, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(123, 19);
            this.label2.TabIndex = 9;
            this.label2.Text = "FILE PATH(PDF)";
            // 
            // btnBROWSEPDF
            // 
            this.btnBROWSEPDF.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnBROWSEPDF.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.btnBROWSEPDF.Location = new System.Drawing.Point(469, 25);
            this.btnBROWSEPDF.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnBROWSEPDF.Name = "btnBROWSEPDF";
            this.btnBROWSEPDF.Size = new System.Drawing.Size(61, 34);
            this.btnBROWSEPDF.TabIndex = 8;
            this.btnBROWSEPDF.Text = ".....";
            this.btnBROWSEPDF.UseVisualStyleBackColor = false;
            this.btnBROWSEPDF.Click += new System.EventHandler(this.btnBROWSEPDF_Click);
            // 
            // txtFILEPATHPDF
            // 
            this.txtFILEPATHPDF.Font = new System.Drawing.Font("Tahoma", 12F);
            this.txtFILEPATHPDF.Location = new System.Drawing.Point(169, 28);
            this.txtFILEPATHPDF.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtFILEPATHPDF.Name = "txtFILEPATHPDF";
            this.txtFILEPATHPDF.Size = new System.Drawing.Size(294, 27);
            this.txtFILEPATHPDF.TabIndex = 7;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Cambria", 12F);
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(546, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(208, 19);
            this.label1.TabIndex = 12;
            this.label1.Text = "FILE PATH(FIELD MAPPING)";
            // 
            // btnBROWSEMAPPING
            // 
            this.btnBROWSEMAPPING.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnBROWSEMAPPING.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.btnBROWSEMAPPING.Location = new System.Drawing.Point(1061, 25);
            this.btnBROWSEMAPPING.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnBROWSEMAPPING.Name = "btnBROWSEMAPPING";
            this.btnBROWSEMAPPING.Size = new System.Drawing.Size(61, 34);
            this.btnBROWSEMAPPING.TabIndex = 11;
            this.btnBROWSEMAPPING.Text = ".....";
            this.btnBROWSEMAPPING.UseVisualStyleBackColor = false;
            this.btnBROWSEMAPPING.Click += new System.EventHandler(this.btnBROWSEMAPPING_Click);
            // 
            // txtFILEPATHMAPPING
            // 
            this.txtFILEPATHMAPPING.Font = new System.Drawing.Font("Tahoma", 12F);
            this.txtFILEPATHMAPPING.Location = new System.Drawing.Point(761, 28);
            this.txtFILEPATHMAPPING.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtFILEPATHMAPPING.Name = "txtFILEPATHMAPPING";
            this.txtFILEPATHMAPPING.Size = new System.Drawing.Size(294, 27);
            this.txtFILEPATHMAPPING.TabIndex = 10;
            // 
            // btnImport
            // 
            this.btnImport.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnImport.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
            this.btnImport.Image = global::POS.Properties.Resources.importimg2;
            this.btnImport.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnImport.Location = new System.Drawing.Point(550, 71);
            this.btnImport.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(85, 53);
            this.btnImport.TabIndex = 13;
            this.btnImport.Text = "IMPORT";
            this.btnImport.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnImport.UseVisualStyleBackColor = false;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // dgvIMPORTPURCHASEBILL
            // 
            this.dgvIMPORTPURCHASEBILL.AllowUserToAddRows = false;
            this.dgvIMPORTPURCHASEBILL.AllowUserToDeleteRows = false;
            this.dgvIMPORTPURCHASEBILL.BackgroundColor = System.Drawing.Color.Snow;
            this.dgvIMPORTPURCHASEBILL.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvIMPORTPURCHASEBILL.Location = new System.Drawing.Point(12, 130);
            this.dgvIMPORTPURCHASEBILL.Name = "dgvIMPORTPURCHASEBILL";
            this.dgvIMPORTPURCHASEBILL.Size = new System.Drawing.Size(1176, 432);
            this.dgvIMPORTPURCHASEBILL.TabIndex = 14;
            // 
            // btnGOTOPURCHASE
            // 
            this.btnGOTOPURCHASE.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnGOTOPURCHASE.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
            this.btnGOTOPURCHASE.Image = global::POS.Properties.Resources.importimg2;
            this.btnGOTOPURCHASE.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnGOTOPURCHASE.Location = new System.Drawing.Point(1061, 71);
            this.btnGOTOPURCHASE.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnGOTOPURCHASE.Name = "btnGOTOPURCHASE";
            this.btnGOTOPURCHASE.Size = new System.Drawing.Size(127, 53);
            this.btnGOTOPURCHASE.TabIndex = 15;
            this.btnGOTOPURCHASE.Text = "GO TO PURCHASE";
            this.btnGOTOPURCHASE.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnGOTOPURCHASE.UseVisualStyleBackColor = false;
            this.btnGOTOPURCHASE.Click += new System.EventHandler(this.btnGOTOPURCHASE_Click);
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnClose.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
            this.btnClose.Image = global::POS.Properties.Resources.close_icon;
            this.btnClose.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnClose.Location = new System.Drawing.Point(12, 71);
            this.btnClose.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(85, 53);
            this.btnClose.TabIndex = 16;
            this.btnClose.Text = "CLOSE";
            this.btnClose.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // UploadPurchasefromPDF
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Info;
            this.ClientSize = new System.Drawing.Size(1200, 571);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnGOTOPURCHASE);
            this.Controls.Add(this.dgvIMPORTPURCHASEBILL);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnBROWSEMAPPING);
            this.Controls.Add(this.txtFILEPATHMAPPING);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnBROWSEPDF);
            this.Controls.Add(this.txtFILEPATHPDF);
            this.Font = new System.Drawing.Font("Century Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UploadPurchasefromPDF";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Upload Purchase from PDF";
            this.Load += new System.EventHandler(this.UploadPurchasefromPDF_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.UploadPurchasefromPDF_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.dgvIMPORTPURCHASEBILL)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnBROWSEPDF;
        private System.Windows.Forms.TextBox txtFILEPATHPDF;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnBROWSEMAPPING;
        private System.Windows.Forms.TextBox txtFILEPATHMAPPING;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.DataGridView dgvIMPORTPURCHASEBILL;
        private System.Windows.Forms.Button btnGOTOPURCHASE;
        private System.Windows.Forms.Button btnClose;
    }
}

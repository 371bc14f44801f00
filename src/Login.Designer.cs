namespace POS
{
    partial class Login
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
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.menuCompany = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlSignIn = new System.Windows.Forms.Panel();
            this.lblUserId = new System.Windows.Forms.Label();
            this.txtUserId = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblFirm = new System.Windows.Forms.Label();
            this.cmbFirm = new System.Windows.Forms.ComboBox();
            this.lblSession = new System.Windows.Forms.Label();
            this.cmbSession = new System.Windows.Forms.ComboBox();
            this.btnSignIn = new System.Windows.Forms.Button();
            this.lblDrive = new System.Windows.Forms.Label();
            this.cmbDrive = new System.Windows.Forms.ComboBox();
            this.lblReportPath = new System.Windows.Forms.Label();
            this.txtReportPath = new System.Windows.Forms.TextBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.menuStrip1.SuspendLayout();
            this.pnlSignIn.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.menuCompany });
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1024, 24);
            // 
            // menuCompany
            // 
            this.menuCompany.Name = "menuCompany";
            this.menuCompany.Text = "Company";
            // 
            // pnlSignIn
            // 
            this.pnlSignIn.Controls.Add(this.lblUserId);
            this.pnlSignIn.Controls.Add(this.txtUserId);
            this.pnlSignIn.Controls.Add(this.lblPassword);
            this.pnlSignIn.Controls.Add(this.txtPassword);
            this.pnlSignIn.Controls.Add(this.lblFirm);
            this.pnlSignIn.Controls.Add(this.cmbFirm);
            this.pnlSignIn.Controls.Add(this.lblSession);
            this.pnlSignIn.Controls.Add(this.cmbSession);
            this.pnlSignIn.Controls.Add(this.btnSignIn);
            this.pnlSignIn.Controls.Add(this.lblDrive);
            this.pnlSignIn.Controls.Add(this.cmbDrive);
            this.pnlSignIn.Controls.Add(this.lblReportPath);
            this.pnlSignIn.Controls.Add(this.txtReportPath);
            this.pnlSignIn.Controls.Add(this.lblStatus);
            this.pnlSignIn.Location = new System.Drawing.Point(12, 40);
            this.pnlSignIn.Name = "pnlSignIn";
            this.pnlSignIn.Size = new System.Drawing.Size(560, 260);
            // 
            // lblUserId
            // 
            this.lblUserId.Location = new System.Drawing.Point(10, 12);
            this.lblUserId.Size = new System.Drawing.Size(110, 20);
            this.lblUserId.Text = "User Id";
            // 
            // txtUserId
            // 
            this.txtUserId.Location = new System.Drawing.Point(130, 10);
            this.txtUserId.Name = "txtUserId";
            this.txtUserId.Size = new System.Drawing.Size(200, 20);
            // 
            // lblPassword
            // 
            this.lblPassword.Location = new System.Drawing.Point(10, 42);
            this.lblPassword.Size = new System.Drawing.Size(110, 20);
            this.lblPassword.Text = "Password";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(130, 40);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(200, 20);
            // 
            // lblFirm
            // 
            this.lblFirm.Location = new System.Drawing.Point(10, 72);
            this.lblFirm.Size = new System.Drawing.Size(110, 20);
            this.lblFirm.Text = "Firm";
            // 
            // cmbFirm
            // 
            this.cmbFirm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFirm.Location = new System.Drawing.Point(130, 70);
            this.cmbFirm.Name = "cmbFirm";
            this.cmbFirm.Size = new System.Drawing.Size(200, 21);
            this.cmbFirm.SelectedIndexChanged += new System.EventHandler(this.cmbFirm_SelectedIndexChanged);
            // 
            // lblSession
            // 
            this.lblSession.Location = new System.Drawing.Point(10, 102);
            this.lblSession.Size = new System.Drawing.Size(110, 20);
            this.lblSession.Text = "Session";
            // 
            // cmbSession
            // 
            this.cmbSession.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSession.Location = new System.Drawing.Point(130, 100);
            this.cmbSession.Name = "cmbSession";
            this.cmbSession.Size = new System.Drawing.Size(200, 21);
            // 
            // btnSignIn
            // 
            this.btnSignIn.Location = new System.Drawing.Point(130, 130);
            this.btnSignIn.Name = "btnSignIn";
            this.btnSignIn.Size = new System.Drawing.Size(100, 25);
            this.btnSignIn.Text = "Sign In";
            this.btnSignIn.Click += new System.EventHandler(this.btnSignIn_Click);
            // 
            // lblDrive
            // 
            this.lblDrive.Location = new System.Drawing.Point(10, 172);
            this.lblDrive.Size = new System.Drawing.Size(110, 20);
            this.lblDrive.Text = "Database Drive";
            // 
            // cmbDrive
            // 
            this.cmbDrive.Location = new System.Drawing.Point(130, 170);
            this.cmbDrive.Name = "cmbDrive";
            this.cmbDrive.Size = new System.Drawing.Size(400, 21);
            // 
            // lblReportPath
            // 
            this.lblReportPath.Location = new System.Drawing.Point(10, 202);
            this.lblReportPath.Size = new System.Drawing.Size(110, 20);
            this.lblReportPath.Text = "Report Path";
            // 
            // txtReportPath
            // 
            this.txtReportPath.Location = new System.Drawing.Point(130, 200);
            this.txtReportPath.Name = "txtReportPath";
            this.txtReportPath.Size = new System.Drawing.Size(400, 20);
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(10, 232);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(540, 20);
            // 
            // Login
            // 
            this.AcceptButton = this.btnSignIn;
            this.ClientSize = new System.Drawing.Size(1024, 700);
            this.Controls.Add(this.pnlSignIn);
            this.Controls.Add(this.menuStrip1);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Login";
            this.Text = "POS";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.Login_Load);
            this.menuStrip1.ResumeLayout(false);
            this.pnlSignIn.ResumeLayout(false);
            this.pnlSignIn.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem menuCompany;
        private System.Windows.Forms.Panel pnlSignIn;
        private System.Windows.Forms.Label lblUserId;
        private System.Windows.Forms.TextBox txtUserId;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblFirm;
        private System.Windows.Forms.ComboBox cmbFirm;
        private System.Windows.Forms.Label lblSession;
        private System.Windows.Forms.ComboBox cmbSession;
        private System.Windows.Forms.Button btnSignIn;
        private System.Windows.Forms.Label lblDrive;
        public System.Windows.Forms.ComboBox cmbDrive;
        private System.Windows.Forms.Label lblReportPath;
        public System.Windows.Forms.TextBox txtReportPath;
        private System.Windows.Forms.Label lblStatus;
    }
}

using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    public partial class SerialNo
    {
        private Label lblSerialNo;
        private TextBox txtSerialNo;
        private Button btnOK;

        private void InitializeComponent()
        {
            this.lblSerialNo = new Label();
            this.txtSerialNo = new TextBox();
            this.btnOK = new Button();
            this.SuspendLayout();
            this.lblSerialNo.Location = new Point(12, 15);
            this.lblSerialNo.Name = "lblSerialNo";
            this.lblSerialNo.Size = new Size(70, 20);
            this.lblSerialNo.Text = "Serial No.";
            this.txtSerialNo.Location = new Point(90, 12);
            this.txtSerialNo.MaxLength = 25;
            this.txtSerialNo.Name = "txtSerialNo";
            this.txtSerialNo.Size = new Size(200, 22);
            this.txtSerialNo.TabIndex = 0;
            this.btnOK.Location = new Point(300, 10);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(70, 26);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.ClientSize = new Size(384, 50);
            this.Controls.Add(this.lblSerialNo);
            this.Controls.Add(this.txtSerialNo);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SerialNo";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Serial No.";
            this.Load += new System.EventHandler(this.SerialNo_Load);
            this.KeyDown += new KeyEventHandler(this.SerialNo_KeyDown);
            this.FormClosed += new FormClosedEventHandler(this.SerialNo_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

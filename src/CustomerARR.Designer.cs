using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    partial class CustomerARR
    {
        private Label lblCUSTOMER, label10, label14;
        private DataGridView dgvBILL;
        private Button btnPRINT, btnALLPRINT, btnWHATSAPP, btnCLOSE;

        /// <summary>The customer and mobile number, the bills, the chosen bill's date, and the buttons.</summary>
        private void InitializeComponent()
        {
            lblCUSTOMER = new Label { Name = "lblCUSTOMER", Location = new Point(10, 10), Size = new Size(400, 20) };
            label10 = new Label { Name = "label10", Location = new Point(420, 10), Size = new Size(150, 20) };
            dgvBILL = new DataGridView { Name = "dgvBILL", Location = new Point(10, 40), Size = new Size(620, 300), ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
            label14 = new Label { Name = "label14", Location = new Point(10, 350), Size = new Size(150, 20) };
            btnPRINT = new Button { Name = "btnPRINT", Text = "Print", Location = new Point(170, 350), Size = new Size(100, 28) };
            btnALLPRINT = new Button { Name = "btnALLPRINT", Text = "Print All", Location = new Point(280, 350), Size = new Size(100, 28) };
            btnWHATSAPP = new Button { Name = "btnWHATSAPP", Text = "WhatsApp", Location = new Point(390, 350), Size = new Size(100, 28) };
            btnCLOSE = new Button { Name = "btnCLOSE", Text = "Close", Location = new Point(530, 350), Size = new Size(100, 28) };
            dgvBILL.CellClick += new DataGridViewCellEventHandler(dgvBILL_CellClick);
            btnPRINT.Click += new System.EventHandler(btnPRINT_Click);
            btnALLPRINT.Click += new System.EventHandler(btnALLPRINT_Click);
            btnWHATSAPP.Click += new System.EventHandler(btnWHATSAPP_Click);
            btnCLOSE.Click += new System.EventHandler(btnCLOSE_Click);
            Controls.AddRange(new Control[] { lblCUSTOMER, label10, dgvBILL, label14, btnPRINT, btnALLPRINT, btnWHATSAPP, btnCLOSE });
            ClientSize = new Size(640, 390);
            Name = "CustomerARR";
            Text = "Customer Bill History";
            Load += new System.EventHandler(CustomerARR_Load);
        }
    }
}

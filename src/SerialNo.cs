using System;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// The serial number entry that billing screens open before adding an item kept by serial
    /// number: it starts from the serial of the line being changed and hands the entered serial to
    /// the opener's PassSnoDetail, which adds the item. The opener is disabled while it is open.
    /// </summary>
    public partial class SerialNo : Form
    {
        private readonly dynamic ownerForm;
        private string serialno;

        public SerialNo(Form owner)
        {
            InitializeComponent();
            ownerForm = owner;
        }

        public void SSNODATA(string frmname, string serialno)
        {
            this.serialno = serialno;
        }

        private void SerialNo_Load(object sender, EventArgs e)
        {
            Owner.Enabled = false;
            txtSerialNo.Text = serialno;
            ActiveControl = txtSerialNo;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtSerialNo.Text.Trim()))
            {
                MessageBox.Show("Serial No. Shouldn't Empty");
                txtSerialNo.Focus();
                return;
            }
            Owner.Enabled = true;
            ownerForm.PassSnoDetail(txtSerialNo.Text.Trim());
            Close();
        }

        private void SerialNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
                btnOK.PerformClick();
            }
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        private void SerialNo_FormClosed(object sender, FormClosedEventArgs e)
        {
            Owner.Enabled = true;
        }
    }
}

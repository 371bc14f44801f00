/*
 * Shows a small form with a bill's cheque, transfer, payment-due and buyer-order details, filled
 * from its saved APOS_BillPrint row, and returns the edited values to the opening form. BMODDATA
 * must run before the form is shown, because it stores the tag that later picks the callback and
 * fills the fields. On OK the values are trimmed, dates become dd/MM/yyyy strings, and one of two
 * owner methods receives the same eight arguments.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// The bill's other details that the bill modify form asks for before it saves, when the POS
    /// has "ED" (extra details) on: cheque number and bank, transaction number and bank, payment
    /// due and its date, buyer order number and date. It starts from the bill's saved details and
    /// hands them back to the opener's PassOtherDetail (save, form "BM") or PPassOtherDetail
    /// (save and print, form "BMPRINT").
    /// </summary>
    public class OtherDetail : Form
    {
        /// <summary>
        /// Declared dynamic, so PassOtherDetail or PPassOtherDetail is bound at run time by name
        /// and arguments; an opener lacking the chosen one throws on OK.
        /// </summary>
        private readonly dynamic ownerForm;
        private string frmname;
        private TextBox txtChequeNo, txtChqBank, txtTransactionNo, txtTranBank, txtBuyerOrderNo;
        private CheckBox chkPaymentDue;
        private DateTimePicker datePaymentDue, dateBuyerOrder;
        private Button btnOK;

        public OtherDetail(Form owner)
        {
            ownerForm = owner;
            Text = "Other Details";
            ClientSize = new Size(420, 310);
            txtChequeNo = Field("txtChequeNo", "Cheque No.", 0);
            txtChqBank = Field("txtChqBank", "Cheque Bank", 1);
            txtTransactionNo = Field("txtTransactionNo", "Transaction No.", 2);
            txtTranBank = Field("txtTranBank", "Transaction Bank", 3);
            // Rows sit 32 pixels apart from y = 12, so row 4 lands at y = 140. This row and row 6
            // are built by hand because they hold a check box or date picker instead of a text
            // box.
            chkPaymentDue = new CheckBox { Name = "chkPaymentDue", Text = "Payment Due", Location = new Point(12, 12 + 4 * 32), AutoSize = true };
            datePaymentDue = new DateTimePicker { Name = "datePaymentDue", Format = DateTimePickerFormat.Custom, CustomFormat = "dd/MM/yyyy", Location = new Point(160, 12 + 4 * 32), Width = 240 };
            txtBuyerOrderNo = Field("txtBuyerOrderNo", "Buyer Order No.", 5);
            dateBuyerOrder = new DateTimePicker { Name = "dateBuyerOrder", Format = DateTimePickerFormat.Custom, CustomFormat = "dd/MM/yyyy", Location = new Point(160, 12 + 6 * 32), Width = 240 };
            btnOK = new Button { Name = "btnOK", Text = "OK", Location = new Point(160, 12 + 7 * 32), Width = 100 };
            btnOK.Click += btnOK_Click;
            Controls.AddRange(new Control[] { chkPaymentDue, datePaymentDue, dateBuyerOrder, btnOK,
                new Label { Text = "Buyer Order Date", Location = new Point(12, 12 + 6 * 32), AutoSize = true } });
        }

        /// <summary>
        /// Adds a caption at x = 12 and a 240-wide text box at x = 160 on the given row, and
        /// returns the box for the caller to keep.
        /// </summary>
        private TextBox Field(string name, string caption, int row)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(12, 12 + row * 32), AutoSize = true });
            TextBox box = new TextBox { Name = name, Location = new Point(160, 12 + row * 32), Width = 240 };
            Controls.Add(box);
            return box;
        }

        /// <summary>Takes the opener's form tag and reads the bill's saved details.</summary>
        public void BMODDATA(string frmname, TextBox txtbno, string pcode, string loc, string ssn, string fm)
        {
            this.frmname = frmname;
            DataLAccess dlac = new DataLAccess();
            dlac.CreateConnection(fm, ssn);
            // The bill number is read and trimmed from the opener's text box at call time, so
            // later edits to that box have no effect here.
            SqlDataAdapter da = new SqlDataAdapter("select Cheque_No,CBank_Name,Transaction_No,TBank_Name,PaymentDue,PaymentDueDate,BuyerOrderNo,BuyerOrderDate from APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm", new SqlConnection(dlac.SqlCon.ConnectionString));
            da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtbno.Text.Trim());
            da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
            da.SelectCommand.Parameters.AddWithValue("@Location", loc ?? "");
            da.SelectCommand.Parameters.AddWithValue("@Session", ssn);
            da.SelectCommand.Parameters.AddWithValue("@Firm", fm);
            DataTable dt = new DataTable();
            da.Fill(dt);
            // With no matching bill row, the text fields stay blank, the box stays unchecked and
            // both pickers keep their defaults.
            if (dt.Rows.Count > 0)
            {
                DataRow r = dt.Rows[0];
                txtChequeNo.Text = r["Cheque_No"].ToString();
                txtChqBank.Text = r["CBank_Name"].ToString();
                txtTransactionNo.Text = r["Transaction_No"].ToString();
                txtTranBank.Text = r["TBank_Name"].ToString();
                // Only an exact "Y" checks the box; "N", empty or null leave it unchecked.
                chkPaymentDue.Checked = r["PaymentDue"].ToString() == "Y";
                // A null date leaves the picker unchanged, since Convert.ToDateTime on DBNull
                // would throw.
                if (r["PaymentDueDate"] != DBNull.Value)
                {
                    datePaymentDue.Value = Convert.ToDateTime(r["PaymentDueDate"]);
                }
                txtBuyerOrderNo.Text = r["BuyerOrderNo"].ToString();
                if (r["BuyerOrderDate"] != DBNull.Value)
                {
                    dateBuyerOrder.Value = Convert.ToDateTime(r["BuyerOrderDate"]);
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string due = chkPaymentDue.Checked ? "Y" : "N";
            // The due date is sent only when the box is checked, and the buyer order date only
            // when an order number was typed. Otherwise each is sent as an empty string, so a
            // blank order number gives orderDate "" whatever the picker shows.
            string dueDate = chkPaymentDue.Checked ? datePaymentDue.Value.ToString("dd/MM/yyyy") : "";
            string orderDate = txtBuyerOrderNo.Text.Trim().Length > 0 ? dateBuyerOrder.Value.ToString("dd/MM/yyyy") : "";
            Close();
            // Only the exact tag "BMPRINT" routes to PPassOtherDetail; any other tag, including
            // null when BMODDATA was never called, goes to PassOtherDetail.
            if (frmname == "BMPRINT")
            {
                ownerForm.PPassOtherDetail(txtChequeNo.Text.Trim(), txtChqBank.Text.Trim(), txtTransactionNo.Text.Trim(), txtTranBank.Text.Trim(), due, dueDate, txtBuyerOrderNo.Text.Trim(), orderDate);
            }
            else
            {
                ownerForm.PassOtherDetail(txtChequeNo.Text.Trim(), txtChqBank.Text.Trim(), txtTransactionNo.Text.Trim(), txtTranBank.Text.Trim(), due, dueDate, txtBuyerOrderNo.Text.Trim(), orderDate);
            }
        }
    }
}

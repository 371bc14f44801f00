/*
 * Saving a new company runs in two stages. The Save click checks the form in a fixed order (name,
 * mobile lengths, GSTIN, super user, financial year) and stops at the first failure with a message
 * and a focused field. Only when every check passes does it call SAVECOMPANY. SAVECOMPANY opens
 * the shared mcon connection, derives the firm code, and writes the firm, its session, the super
 * user login and the report path through Execute, which binds name/value pairs on mcon. It then
 * closes mcon, calls PERMISSIONFORM, reports success and closes the form; a SqlException is shown
 * instead.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using POS.Class;

namespace POS
{
    public partial class CreateCompany : Form
    {
        /// <summary>
        /// Saves the company into the login database that the Load created: the firm (AUTO_Firm), its
        /// first session (AUTO_Session; attached to the login database, or to the connection file
        /// that the opener named), the super user at the top level "T" with the password as Login
        /// compares it, the report path (APOS_ReportPath) and the list of screens (PERMISSIONFORM).
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Kept in the session field because SAVECOMPANY inserts it into AUTO_Session and it is
            // also passed to ValidateFinancialYear.
            session = txtSession.Text.Trim();
            // Empty numbers pass; only a non-empty number must match mobnolength exactly. For
            // example, with mobnolength 10, "98765" fails and "" passes.
            string mobile = txtMobNoO.Text.Trim(), resimobile = txtMobNoR.Text.Trim();
            if (string.IsNullOrEmpty(txtOrgainzationName.Text.Trim()))
            {
                MessageBox.Show("Organization Name Shouldn't Empty");
                txtOrgainzationName.Focus();
            }
            else if ((mobile.Length > 0 && mobile.Length != mobnolength) || (resimobile.Length > 0 && resimobile.Length != mobnolength))
            {
                MessageBox.Show("Mobile No. should be " + mobnolength + " digits");
                // Focus goes to the office number even when only the residence number has the
                // wrong length.
                txtMobNoO.Focus();
            }
            else if (!ValidateGSTIN(txtTIN.Text.Trim()))
            {
                MessageBox.Show("Invalid GSTIN/UIN");
                txtTIN.Focus();
            }
            else if (string.IsNullOrEmpty(txtSuperUid.Text.Trim()) || string.IsNullOrEmpty(txtSuperPwd.Text))
            {
                MessageBox.Show("Super User Id and Password Shouldn't Empty");
                txtSuperUid.Focus();
            }
            else if (ValidateFinancialYear(session))
            {
                SAVECOMPANY();
            }
        }

        private void SAVECOMPANY()
        {
            string firm = txtOrgainzationName.Text.Trim();
            try
            {
                mcon.Open();
                // The firm code is the existing firm count plus one; with 2 rows in AUTO_Firm the
                // code is "3". The same code goes into AUTO_Login so the super user belongs to
                // this firm.
                string code = (Convert.ToInt32(new SqlCommand("select count(*) from AUTO_Firm", mcon).ExecuteScalar()) + 1).ToString();
                // When checked, the registered address lines copy the office address lines.
                bool same = chkCopyAddress.Checked;
                Execute("insert into AUTO_Firm(Company_Code,Company_Name,Address,Address1,Reg_Address,Reg_Address1,City,State,Country,PinCode,Office_PhoneNo,Resi_PhoneNo,Fax,Email,WebSite,CS_Name,Contact_Person,CST_No,TIN_No,Location)values(@Company_Code,@Company_Name,@Address,@Address1,@Reg_Address,@Reg_Address1,@City,@State,@Country,@PinCode,@Office_PhoneNo,@Resi_PhoneNo,@Fax,@Email,@WebSite,@CS_Name,@Contact_Person,@CST_No,@TIN_No,@Location)",
                    "@Company_Code", code, "@Company_Name", firm, "@Address", txtAddress1.Text.Trim(), "@Address1", txtAddress2.Text.Trim(),
                    "@Reg_Address", same ? txtAddress1.Text.Trim() : txtRegAddress1.Text.Trim(), "@Reg_Address1", same ? txtAddress2.Text.Trim() : txtRegAddress2.Text.Trim(),
                    "@City", cmbCity.Text.Trim(), "@State", cmbState.Text.Trim(), "@Country", cmbCountry.Text.Trim(), "@PinCode", txtPinCode.Text.Trim(),
                    "@Office_PhoneNo", txtMobNoO.Text.Trim(), "@Resi_PhoneNo", txtMobNoR.Text.Trim(), "@Fax", txtFax.Text.Trim(), "@Email", txtEMail.Text.Trim(),
                    "@WebSite", txtWebSite.Text.Trim(), "@CS_Name", txtCSName.Text.Trim(), "@Contact_Person", txtContactPerson.Text.Trim(),
                    "@CST_No", txtCST.Text.Trim(), "@TIN_No", txtTIN.Text.Trim(), "@Location", txtLocation.Text.Trim());
                // Running_Date is stored as dd/MM/yyyy text starting at the session's first day,
                // while StartDate and EndDate go in as dates. A null fileName is stored as an
                // empty string.
                Execute("insert into AUTO_Session(Session,Running_Date,StartDate,EndDate,SsnType,FileName,Status,Firm)values(@Session,@Running_Date,@StartDate,@EndDate,@SsnType,@FileName,@Status,@Firm)",
                    "@Session", session, "@Running_Date", dateStart.Value.ToString("dd/MM/yyyy"), "@StartDate", dateStart.Value.Date, "@EndDate", dateEnd.Value.Date,
                    "@SsnType", "AS", "@FileName", fileName ?? "", "@Status", "True", "@Firm", firm);
                // The password is stored in its DataLAccess.Encrypt form, at level "T" and not
                // logged in ("0").
                Execute("insert into AUTO_Login(User_Id,Password,User_Level,Company_Code,Logged)values(@User_Id,@Password,@User_Level,@Company_Code,@Logged)",
                    "@User_Id", txtSuperUid.Text.Trim(), "@Password", DataLAccess.Encrypt(txtSuperPwd.Text), "@User_Level", "T", "@Company_Code", code, "@Logged", "0");
                // Deleting first leaves exactly one report path row, which CustReport reads as the
                // folder prefix.
                Execute("delete from APOS_ReportPath");
                Execute("insert into APOS_ReportPath(ReportPath)values(@ReportPath)", "@ReportPath", txtReportPath.Text.Trim());
                // mcon is closed before PERMISSIONFORM; the finally block closes it again, which
                // SqlConnection allows.
                mcon.Close();
                PERMISSIONFORM();
                MessageBox.Show("Company Created Successfully", "Create Company", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // The form closes only on success, so after an error the entries stay for
                // correction.
                Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                mcon.Close();
            }
        }

        /// <summary>
        /// nameValues alternates parameter name and value, so an odd count throws at nameValues[i +
        /// 1]. The caller must have opened mcon. AddWithValue takes the SQL type from each value,
        /// so DateTime values bind as dates.
        /// </summary>
        private void Execute(string sql, params object[] nameValues)
        {
            SqlCommand command = new SqlCommand(sql, mcon);
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                command.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1]);
            }
            command.ExecuteNonQuery();
        }
    }
}

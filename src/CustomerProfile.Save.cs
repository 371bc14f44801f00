/*
 * Saves the customer form to SQL Server when the save button is clicked, either updating an
 * existing customer (rbtnCUSTM) or inserting a new one (rbtnCUSTN). The handler first turns radio
 * buttons and check boxes into stored codes and normalises card value and points. It then
 * validates the form from top to bottom, stopping at the first failing field with a tooltip and
 * focus. Next it writes the main APOS_Customer row, calls SETOPNBAL and, when gmem is "Y",
 * GMEMUPDATE, rewrites the per-group discount rows from dataGridView2, and writes one credit row
 * for each pair of POS item in checkedListBox1 and row of dataGridView5. Each database step opens
 * and closes the class's connection con around one command held in the cmd field, and the finally
 * block closes con if an exception left it open.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace POS
{
    public partial class CustomerProfile : Form
    {
        /// <summary>
        /// Handles the save button. Nothing is written unless every validation passes. The
        /// CUSTOMERDEFAULTUPDATE procedure at the start of the try block runs before the mode
        /// branch, so it executes even when the identifier check later stops the save, or when
        /// neither mode radio button is checked.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Maps the gender radio button and three check boxes to the short codes the tables
            // store. Anything other than rbtnM checked, including neither gender button being
            // checked, is saved as F.
            check = rbtnM.Checked ? "M" : "F";
            dobtype = checkYES.Checked ? "YES" : "NO";
            custactdisc = chkACTIVEDISC.Checked ? "Y" : "N";
            custacttax = chkTAXACTIVE.Checked ? "Y" : "N";
            try
            {
                cardvalue = string.IsNullOrEmpty(txtValue.Text.Trim()) ? "0.00" : Convert.ToDouble(txtValue.Text.Trim()).ToString("0.00");
                cardpoint = string.IsNullOrEmpty(txtPoint.Text.Trim()) ? "0.00" : Convert.ToDouble(txtPoint.Text.Trim()).ToString("0.00");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "RunTime Error 40042", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            remail = new Regex("^[a-zA-Z][\\w\\.-]{2,28}[a-zA-Z0-9]@[a-zA-Z0-9][\\w\\.-]*[a-zA-Z0-9]\\.[a-zA-Z][a-zA-Z\\.]*[a-zA-Z]$");
            // This pattern requires a two-digit prefix from 01 to 37. It is followed by five
            // letters, four digits, a letter, one character from 1-9 or a letter, a Z, and one
            // letter or digit. The save check itself goes through ValidateGSTIN instead.
            rgstin = new Regex("^([0]{1}[1-9]{1}|[1-2]{1}[0-9]{1}|[3]{1}[0-7]{1})([a-zA-Z]{5}[0-9]{4}[a-zA-Z]{1}[1-9a-zA-Z]{1}[zZ]{1}[0-9a-zA-Z]{1})+$");
            // The mobile pattern is rebuilt from mobnolength on every save. With a mobnolength of
            // 10 it becomes ^\d{10}$ and accepts exactly ten digits with nothing around them.
            rnumber = new Regex("^\\d{" + mobnolength + "}$");
            // A pin code must be exactly six digits when one is entered.
            pincode = new Regex("^\\d{6}$");

            // Checks run in this order. Each failing check shows a tooltip on its control, moves
            // focus there and returns, so only the first problem is reported per click.
            // Whitespace-only text counts as empty because of Trim.
            if (string.IsNullOrEmpty(cmbCustCode.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Empty";
                tooltip.Show("Customer Code shouldn't empty", cmbCustCode);
                cmbCustCode.Focus();
                return;
            }


            if (string.IsNullOrEmpty(txtCName.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Empty";
                tooltip.Show("Customer Name shouldn't empty", txtCName);
                txtCName.Focus();
                return;
            }


            // The pin code is optional: empty text skips the pattern, and only non-empty text must
            // match.
            if (!string.IsNullOrEmpty(txtPincode.Text.Trim()) && !pincode.IsMatch(txtPincode.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Wrong Input";
                tooltip.Show("Please Enter Correct PinCode", txtPincode);
                txtPincode.Focus();
                return;
            }


            // The mobile number is required only when phnoman holds the exact string "True". Any
            // other value leaves it optional.
            if (phnoman == "True" && string.IsNullOrEmpty(txtMobileNo.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Empty";
                tooltip.Show("Mobile No. shouldn't empty", txtMobileNo);
                txtMobileNo.Focus();
                return;
            }


            // Required or not, any non-empty mobile number must have exactly mobnolength digits,
            // and the tooltip repeats that length.
            if (!string.IsNullOrEmpty(txtMobileNo.Text.Trim()) && !rnumber.IsMatch(txtMobileNo.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Wrong Input";
                tooltip.Show("Enter " + mobnolength + " digit mobile no.", txtMobileNo);
                txtMobileNo.Focus();
                return;
            }

            // The email address is optional and is checked against remail only when one is
            // entered.
            if (!string.IsNullOrEmpty(txtEmailId.Text.Trim()) && !remail.IsMatch(txtEmailId.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Wrong Input";
                tooltip.Show("Please Enter Correct Email Id", txtEmailId);
                txtEmailId.Focus();
                return;
            }

            // This check has no empty-text guard, so whether a blank GSTIN passes is decided by
            // ValidateGSTIN alone.
            if (!ValidateGSTIN(txtTIN.Text.Trim())) {
                tooltip.ToolTipTitle = "Wrong Input";
                tooltip.Show("Please Enter Correct GSTIN No.", txtTIN);
                txtTIN.Focus();
                return;
            }



            try
            {

                 // CUSTOMERDEFAULTUPDATE runs first, with the DEFAULTUPDATE action and the chosen
                 // default-customer text, on its own open and close of con. It runs before either
                 // save branch and before the identifier check. No transaction wraps these
                 // commands, so a later failure does not undo it.
                 cmd = new SqlCommand("CUSTOMERDEFAULTUPDATE", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Action", "DEFAULTUPDATE");
                cmd.Parameters.AddWithValue("@DefaultCust", cmbDEFCUST.Text.Trim());
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();

                // Modify branch: updates the existing row whose Cust_Code equals the code box.
                if (rbtnCUSTM.Checked)
                {
                    // The connection is opened before the blank test so the identifier query can
                    // run. It is closed afterwards whether or not the query ran.
                    con.Open();
                    bool dirExists = false;
                    // A blank identifier can never clash, so no query is sent for it.
                    if (string.IsNullOrEmpty(txtIdentifier.Text.Trim()))
                    {
                        dirExists = false;
                    }
                    else
                    {
                        // Looks for another customer (a different Cust_Code), not marked InActive,
                        // that already holds this identifier. The customer's own row and InActive
                        // rows are excluded. Re-saving an unchanged card, or taking over a card
                        // from an InActive customer, therefore passes.
                        string querydir = "select Cust_Identifier from APOS_Customer where Cust_Identifier=@Cust_Identifier and Cust_Code<>@Cust_Code and Cust_Status<>@Cust_Status";
                        cmd = new SqlCommand(querydir, con);
                        cmd.Parameters.AddWithValue("@Cust_Identifier", txtIdentifier.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Code", cmbCustCode.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Status", "InActive");
                        reader = cmd.ExecuteReader();
                        // Only whether any row came back matters; the reader's contents are never
                        // read.
                        dirExists = reader != null && reader.HasRows;
                    }

                    con.Close();

                    // A clash stops the save before the customer row is touched, although
                    // CUSTOMERDEFAULTUPDATE has already run.
                    if (dirExists)
                    {
                        MessageBox.Show("CARD ALREADY ASSIGNED TO ANOTHER USER");
                        txtIdentifier.Focus();
                        return;
                    }

                    // ucpnt chooses between two update statements. "N" leaves Value, Point and
                    // PreviousPoint as stored. Any other value also writes cardvalue, cardpoint
                    // and oldpoint.
                    if (ucpnt == "N")
                    {
                        // Neither update statement sets Cust_CreditRating, Cust_RateCard or
                        // POS_Code, so those keep the values written when the customer was
                        // inserted.
                        string queryue = "update APOS_Customer set Title=@Title,Cust_Name=@Cust_Name,Cust_Source=@Cust_Source,Cust_Address=@Cust_Address,Cust_Locality=@Cust_Locality,Cust_City=@Cust_City,Cust_State=@Cust_State, Cust_StateCode=@Cust_StateCode ,Cust_Country=@Cust_Country, Cust_PinCode=@Cust_PinCode,Cust_PhoneNo=@Cust_PhoneNo,Cust_MobileNo=@Cust_MobileNo,Cust_Route=@Cust_Route,Cust_EmailId=@Cust_EmailId,Cust_Identifier=@Cust_Identifier,Cust_DOB=@Cust_DOB,Cust_TINNO=@Cust_TINNO,Cust_Gender=@Cust_Gender,Marital_Status=@Marital_Status,Cust_SpouseName=@Cust_SpouseName,Cust_SpouseDOB=@Cust_SpouseDOB,Cust_MarriageDate=@Cust_MarriageDate,Cust_InfoDate=@Cust_InfoDate,Cust_LoyalityEffDate=@Cust_LoyalityEffDate,Cust_Image=@Cust_Image,Cust_Credit=@Cust_Credit,Cust_Like=@Cust_Like,Cust_Dislike=@Cust_Dislike,Vehical_Type=@Vehical_Type,Vehical_No=@Vehical_No,Cust_Company=@Cust_Company,Cust_Designation=@Cust_Designation,Cust_Profession=@Cust_Profession,Cust_Education=@Cust_Education,FamilyMember=@FamilyMember,LifeStyle=@LifeStyle,Personality=@Personality,Cust_PANNo=@Cust_PANNo,Cust_Remark=@Cust_Remark,Cust_Comment=@Cust_Comment,Loyality_Code=@Loyality_Code,Member_Type=@Member_Type,Cust_GRT=@Cust_GRT,Cust_CT=@Cust_CT,Cust_DOBTYPE=@Cust_DOBTYPE,Cust_StateType=@Cust_StateType,Cust_AADHAR=@Cust_AADHAR,Cust_SalePerson=@Cust_SalePerson,DefCust=@DefCust,DueDays=@DueDays,Cust_SMS=@Cust_SMS,Cust_PMBNo=@Cust_PMBNo,CMID=@CMID where Cust_Code=@Cust_Code";
                        cmd = new SqlCommand(queryue, con);
                        cmd.Parameters.AddWithValue("@Title", cmbTitle.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Name", txtCName.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Source", cmbCustSource.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Address", txtAddress.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Locality", cmbLocality.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_City", cmbCity.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_State", cmbState.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_StateCode", txtSCode.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Country", cmbCountry.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_PinCode", txtPincode.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_PhoneNo", txtPhoneNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_MobileNo", txtMobileNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Route", txtROUTE.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_EmailId", txtEmailId.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Identifier", txtIdentifier.Text.Trim());
                        // Date pickers are read through their Text and parsed with
                        // Convert.ToDateTime, so that text must parse under the current culture or
                        // the general catch takes over.
                        cmd.Parameters.AddWithValue("@Cust_DOB", Convert.ToDateTime(dateDOB.Text));
                        cmd.Parameters.AddWithValue("@Cust_TINNO", txtTIN.Text.Trim());
                        // check, dobtype and the other codes computed at the top are bound here,
                        // so they always reflect the controls at the moment of the click.
                        cmd.Parameters.AddWithValue("@Cust_Gender", check);
                        cmd.Parameters.AddWithValue("@Marital_Status", cmbMS.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_SpouseName", txtSpouseName.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_SpouseDOB", Convert.ToDateTime(dateSDOB.Text));
                        cmd.Parameters.AddWithValue("@Cust_MarriageDate", Convert.ToDateTime(dateMARRIAGE.Text));
                        cmd.Parameters.AddWithValue("@Cust_InfoDate", Convert.ToDateTime(dateTimePicker4.Text.Trim()));
                        cmd.Parameters.AddWithValue("@Cust_LoyalityEffDate", Convert.ToDateTime(dateTimePicker5.Text));
                        cmd.Parameters.AddWithValue("@Cust_Credit", txtCCredit.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Like", rtxtCustLike.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Dislike", rtxtCustDislike.Text.Trim());
                        cmd.Parameters.AddWithValue("@Vehical_Type", cmbVType.Text.Trim());
                        cmd.Parameters.AddWithValue("@Vehical_No", txtVNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Company", txtCompany.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Designation", txtDesignation.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Profession", txtProfession.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Education", txtEducation.Text.Trim());
                        // The family member count goes in as the control's numeric Value rather
                        // than as text.
                        cmd.Parameters.AddWithValue("@FamilyMember", NDTFMembers.Value);
                        cmd.Parameters.AddWithValue("@LifeStyle", txtLifeStyle.Text.Trim());
                        cmd.Parameters.AddWithValue("@Personality", txtPersonality.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_PANNo", txtPANNO.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Remark", txtRemarks.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Comment", rtxtComment.Text.Trim());
                        cmd.Parameters.AddWithValue("@Loyality_Code", cmbCategory.Text.Trim());
                        cmd.Parameters.AddWithValue("@Member_Type", cmbMemType.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_GRT", cmbGRT.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_CT", cmbCT.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_DOBTYPE", dobtype);
                        cmd.Parameters.AddWithValue("@Cust_AADHAR", txtAADHARNO.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_StateType", cmbStateType.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_SalePerson", cmbSalePerson.Text.Trim());
                        // The default-customer text goes both to the procedure run earlier and to
                        // this row's DefCust column.
                        cmd.Parameters.AddWithValue("@DefCust", cmbDEFCUST.Text.Trim());
                        // Convert.ToInt32 throws on blank or non-numeric due days. The exception
                        // comes while parameters are still being bound, so this update never
                        // executes and the general catch shows the message.
                        cmd.Parameters.AddWithValue("@DueDays", Convert.ToInt32(txtDueDays.Text.Trim()));
                        // The two check boxes are bound as booleans, which SqlClient sends as bit
                        // values.
                        cmd.Parameters.AddWithValue("@Cust_SMS", chkSMS.Checked);
                        cmd.Parameters.AddWithValue("@Cust_PMBNo", chkPMNO.Checked);
                        // suid is bound into CMID as it stands, here, in the other update and in
                        // the insert.
                        cmd.Parameters.AddWithValue("@CMID", suid);
                        cmd.Parameters.AddWithValue("@Cust_Code", cmbCustCode.Text.Trim());
                        // conv_photo runs after every other parameter is bound and before
                        // execution, while cmd still holds this update. The statement's
                        // @Cust_Image placeholder is the only one not bound in the lines above, so
                        // its value has to be on cmd by the time ExecuteNonQuery runs.
                        conv_photo();
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                    }
                    else
                    {
                        // This is the same update as the other branch plus Value, Point and
                        // PreviousPoint. AddWithValue binds by name, and any placeholder left
                        // unbound makes execution fail, so the SQL text and this parameter list
                        // must change together.
                        string queryuep = "update APOS_Customer set Title=@Title,Cust_Name=@Cust_Name,Cust_Source=@Cust_Source,Cust_Address=@Cust_Address,Cust_Locality=@Cust_Locality,Cust_City=@Cust_City,Cust_State=@Cust_State, Cust_StateCode=@Cust_StateCode ,Cust_Country=@Cust_Country, Cust_PinCode=@Cust_PinCode,Cust_PhoneNo=@Cust_PhoneNo,Cust_MobileNo=@Cust_MobileNo,Cust_Route=@Cust_Route,Cust_EmailId=@Cust_EmailId,Cust_Identifier=@Cust_Identifier,Cust_DOB=@Cust_DOB,Cust_TINNO=@Cust_TINNO,Cust_Gender=@Cust_Gender,Marital_Status=@Marital_Status,Cust_SpouseName=@Cust_SpouseName,Cust_SpouseDOB=@Cust_SpouseDOB,Cust_MarriageDate=@Cust_MarriageDate,Cust_InfoDate=@Cust_InfoDate,Cust_LoyalityEffDate=@Cust_LoyalityEffDate,Cust_Image=@Cust_Image,Cust_Credit=@Cust_Credit,Cust_Like=@Cust_Like,Cust_Dislike=@Cust_Dislike,Vehical_Type=@Vehical_Type,Vehical_No=@Vehical_No,Cust_Company=@Cust_Company,Cust_Designation=@Cust_Designation,Cust_Profession=@Cust_Profession,Cust_Education=@Cust_Education,FamilyMember=@FamilyMember,LifeStyle=@LifeStyle,Personality=@Personality,Cust_PANNo=@Cust_PANNo,Cust_Remark=@Cust_Remark,Cust_Comment=@Cust_Comment,Loyality_Code=@Loyality_Code,Member_Type=@Member_Type,Cust_GRT=@Cust_GRT,Cust_CT=@Cust_CT,Cust_DOBTYPE=@Cust_DOBTYPE,Cust_StateType=@Cust_StateType,Cust_AADHAR=@Cust_AADHAR,Cust_SalePerson=@Cust_SalePerson,Value=@Value,Point=@Point,PreviousPoint=@PreviousPoint,DefCust=@DefCust,DueDays=@DueDays,Cust_SMS=@Cust_SMS,Cust_PMBNo=@Cust_PMBNo,CMID=@CMID where Cust_Code=@Cust_Code";
                        cmd = new SqlCommand(queryuep, con);
                        cmd.Parameters.AddWithValue("@Title", cmbTitle.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Name", txtCName.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Source", cmbCustSource.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Address", txtAddress.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Locality", cmbLocality.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_City", cmbCity.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_State", cmbState.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_StateCode", txtSCode.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Country", cmbCountry.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_PinCode", txtPincode.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_PhoneNo", txtPhoneNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_MobileNo", txtMobileNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Route", txtROUTE.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_EmailId", txtEmailId.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Identifier", txtIdentifier.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_DOB", Convert.ToDateTime(dateDOB.Text));
                        cmd.Parameters.AddWithValue("@Cust_TINNO", txtTIN.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Gender", check);
                        cmd.Parameters.AddWithValue("@Marital_Status", cmbMS.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_SpouseName", txtSpouseName.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_SpouseDOB", Convert.ToDateTime(dateSDOB.Text));
                        cmd.Parameters.AddWithValue("@Cust_MarriageDate", Convert.ToDateTime(dateMARRIAGE.Text));
                        cmd.Parameters.AddWithValue("@Cust_InfoDate", Convert.ToDateTime(dateTimePicker4.Text.Trim()));
                        cmd.Parameters.AddWithValue("@Cust_LoyalityEffDate", Convert.ToDateTime(dateTimePicker5.Text));
                        cmd.Parameters.AddWithValue("@Cust_Credit", txtCCredit.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Like", rtxtCustLike.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Dislike", rtxtCustDislike.Text.Trim());
                        cmd.Parameters.AddWithValue("@Vehical_Type", cmbVType.Text.Trim());
                        cmd.Parameters.AddWithValue("@Vehical_No", txtVNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Company", txtCompany.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Designation", txtDesignation.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Profession", txtProfession.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Education", txtEducation.Text.Trim());
                        cmd.Parameters.AddWithValue("@FamilyMember", NDTFMembers.Value);
                        cmd.Parameters.AddWithValue("@LifeStyle", txtLifeStyle.Text.Trim());
                        cmd.Parameters.AddWithValue("@Personality", txtPersonality.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_PANNo", txtPANNO.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Remark", txtRemarks.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Comment", rtxtComment.Text.Trim());
                        cmd.Parameters.AddWithValue("@Loyality_Code", cmbCategory.Text.Trim());
                        cmd.Parameters.AddWithValue("@Member_Type", cmbMemType.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_GRT", cmbGRT.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_CT", cmbCT.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_DOBTYPE", dobtype);
                        cmd.Parameters.AddWithValue("@Cust_AADHAR", txtAADHARNO.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_StateType", cmbStateType.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_SalePerson", cmbSalePerson.Text.Trim());
                        // cardvalue and cardpoint are the two-decimal strings built at the top of
                        // the handler. oldpoint goes into PreviousPoint as it stands.
                        cmd.Parameters.AddWithValue("@Value", cardvalue);
                        cmd.Parameters.AddWithValue("@Point", cardpoint);
                        cmd.Parameters.AddWithValue("@PreviousPoint", oldpoint);
                        cmd.Parameters.AddWithValue("@DefCust", cmbDEFCUST.Text.Trim());
                        cmd.Parameters.AddWithValue("@DueDays", Convert.ToInt32(txtDueDays.Text.Trim()));
                        cmd.Parameters.AddWithValue("@Cust_SMS", chkSMS.Checked);
                        cmd.Parameters.AddWithValue("@Cust_PMBNo", chkPMNO.Checked);
                        cmd.Parameters.AddWithValue("@CMID", suid);
                        cmd.Parameters.AddWithValue("@Cust_Code", cmbCustCode.Text.Trim());

                        // As in the other branch, conv_photo sits between binding and execution.
                        conv_photo();
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                    }

                    // SETOPNBAL and, when gmem is "Y", GMEMUPDATE run after the customer row is
                    // written and before the discount and credit rows.
                    SETOPNBAL();

                    if (gmem == "Y")
                    {
                        GMEMUPDATE();
                    }

                    // Discount rows are replaced wholesale. Every row for this customer and firm
                    // is deleted, then one row is inserted per line of dataGridView2, so lines
                    // removed from the grid disappear from the table.
                    string querydel = "delete from APOS_Customer_Disc where Customer_Code=@Customer_Code and Firm=@Firm";
                    cmd = new SqlCommand(querydel, con);
                    cmd.Parameters.AddWithValue("Customer_Code", cmbCustCode.Text.Trim());
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();


                    // Each grid row produces one APOS_Customer_Disc insert. With 5 rows in the
                    // grid the loop sends 5 inserts, each on its own open and close of con.
                    for (int i = 0; i < dataGridView2.Rows.Count; i++)
                    {
                        string GroupDate1;
                        // The validity range comes from two pickers shared by all rows, and an
                        // empty picker text falls back to the date field. Both dates are worked
                        // out per row but give the same result for every row.
                        if (dateTimePicker6.Text == "")
                        {
                            GroupDate1 = date;
                        }
                        else
                        {
                            GroupDate1 = dateTimePicker6.Text;
                        }

                        string GroupDate2;
                        if (dateTimePicker7.Text == "")
                        {
                            GroupDate2 = date;
                        }
                        else
                        {
                            GroupDate2 = dateTimePicker7.Text;
                        }

                        // An empty discount cell is stored as "0" and an empty tax code cell as
                        // "NT", so a row still inserts when only its group code is filled.
                        if (dataGridView2[0, i].Value != null && dataGridView2[0, i].Value.ToString() != string.Empty)
                        {
                            disc = dataGridView2.Rows[i].Cells[0].Value.ToString();
                        }
                        else
                        {
                            disc = "0";
                        }

                        if (dataGridView2[1, i].Value != null && dataGridView2[1, i].Value.ToString() != string.Empty)
                        {
                            gtaxcode = dataGridView2.Rows[i].Cells[1].Value.ToString();
                        }
                        else
                        {
                            gtaxcode = "NT";
                        }


                        string queryins = "insert into APOS_Customer_Disc(Customer_Code,Group_Code,Discount,Discount_Valid,Valid_To,Active,TaxActive,TaxCode,Firm)values(@Customer_Code,@Group_Code,@Discount,@Discount_Valid,@Valid_To,@Active,@TaxActive,@TaxCode,@Firm)";
                        cmd = new SqlCommand(queryins, con);
                        cmd.Parameters.AddWithValue("@Customer_Code", cmbCustCode.Text.Trim());
                        // The group code is read with Value.ToString(), which throws on a null
                        // cell. The exception ends the loop, and the rows inserted before it stay
                        // in the table.
                        cmd.Parameters.AddWithValue("@Group_Code", dataGridView2.Rows[i].Cells[2].Value.ToString());
                        cmd.Parameters.AddWithValue("@Discount", disc);
                        // A date that doesn't parse also throws here and stops the loop, with
                        // earlier rows already inserted.
                        cmd.Parameters.AddWithValue("@Discount_Valid", Convert.ToDateTime(GroupDate1));
                        cmd.Parameters.AddWithValue("@Valid_To", Convert.ToDateTime(GroupDate2));
                        // Active and TaxActive come from the form-wide check boxes, so all rows in
                        // one save share the same two flags.
                        cmd.Parameters.AddWithValue("@Active", custactdisc);
                        cmd.Parameters.AddWithValue("@TaxActive", custacttax);
                        cmd.Parameters.AddWithValue("@TaxCode", gtaxcode);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();

                    }

                    // Credit limits are saved for every combination of POS item and description
                    // row. For every item in checkedListBox1 and every row of dataGridView5, one
                    // row is upserted: 3 POS items and 4 rows give 12 existence checks and 12
                    // writes. Unchecked POS items are written too, with Status false, rather than
                    // skipped.
                    for (int j = 0; j < checkedListBox1.Items.Count; j++)
                    {
                        if (checkedListBox1.GetItemChecked(j))
                        {
                            checkpos = true;
                            str = (string)checkedListBox1.Items[j];
                        }
                        else
                        {
                            checkpos = false;
                            str = (string)checkedListBox1.Items[j];
                        }

                        for (int k = 0; k < dataGridView5.Rows.Count; k++)
                        {
                            // A blank credit cell is stored as "0".
                            if (dataGridView5[1, k].Value != null && dataGridView5[1, k].Value.ToString() != string.Empty)
                            {
                                credit = dataGridView5.Rows[k].Cells[1].Value.ToString();
                            }
                            else
                            {
                                credit = "0";
                            }

                            // Type comes from the Group and Category radio buttons. If neither is
                            // checked, type keeps whatever value it held before, since it is a
                            // field and is not reset here.
                            if (rbtnGrp.Checked)
                            {
                                type = "Group";
                            }

                            if (rbtnCat.Checked)
                            {
                                type = "Category";
                            }

                            // This open serves only the lookup. It is closed before the write,
                            // which opens the connection again.
                            con.Open();

                            // This existence check picks between update and insert, so repeated
                            // saves rewrite the matching customer, description, type, POS and firm
                            // row instead of adding another.
                            string querydupss = "select Customer_Code,Description,Type,POS_Code from APOS_Customer_Credit where Customer_Code=@Customer_Code and Description=@Description and Type=@Type and POS_Code=@POS_Code and Firm=@Firm";
                            cmd = new SqlCommand(querydupss, con);
                            cmd.Parameters.AddWithValue("@Customer_Code", cmbCustCode.Text.Trim());
                            // The description is the cell's formatted text. The lookup, the update
                            // and the insert all use the same expression, so the key they compare
                            // and write agrees.
                            cmd.Parameters.AddWithValue("@Description", dataGridView5.Rows[k].Cells[0].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@Type", type);
                            cmd.Parameters.AddWithValue("@POS_Code", str);
                            cmd.Parameters.AddWithValue("@Firm", firm);

                            SqlDataReader dupsReader = cmd.ExecuteReader();
                            // Only whether the lookup returned rows decides between update and
                            // insert.
                            bool dupsdir = dupsReader != null && dupsReader.HasRows;
                            con.Close();

                            if (dupsdir)
                            {
                                // An existing row keeps its key columns and gets the new limit and
                                // the POS item's checked state.
                                string queryins = "update APOS_Customer_Credit set Credit_Limit=@Credit_Limit , Status=@Status where Customer_Code=@Customer_Code and Description=@Description and Type=@Type and POS_Code=@POS_Code and Firm=@Firm";
                                cmd = new SqlCommand(queryins, con);
                                cmd.Parameters.AddWithValue("@Credit_Limit", credit);
                                // @Status takes the boolean from the POS item's checked state.
                                cmd.Parameters.AddWithValue("@Status", checkpos);
                                cmd.Parameters.AddWithValue("@Customer_Code", cmbCustCode.Text.Trim());
                                cmd.Parameters.AddWithValue("@Description", dataGridView5.Rows[k].Cells[0].FormattedValue.ToString());
                                cmd.Parameters.AddWithValue("@Type", type);
                                cmd.Parameters.AddWithValue("@POS_Code", str);
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                con.Open();
                                cmd.ExecuteNonQuery();
                                con.Close();

                            }
                            else
                            {
                                // With no matching row, a new one is inserted using the same key
                                // values the lookup used.
                                string queryins = "insert into APOS_Customer_Credit(Customer_Code,Type,Description,Credit_Limit,Status,POS_Code,Firm)values(@Customer_Code,@Type,@Description,@Credit_Limit,@Status,@POS_Code,@Firm)";
                                cmd = new SqlCommand(queryins, con);
                                cmd.Parameters.AddWithValue("@Customer_Code", cmbCustCode.Text.Trim());
                                cmd.Parameters.AddWithValue("@Type", type);
                                cmd.Parameters.AddWithValue("@Description", dataGridView5.Rows[k].Cells[0].FormattedValue.ToString());
                                cmd.Parameters.AddWithValue("@Credit_Limit", credit);
                                cmd.Parameters.AddWithValue("@Status", checkpos);
                                cmd.Parameters.AddWithValue("@POS_Code", str);
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                con.Open();
                                cmd.ExecuteNonQuery();
                                con.Close();
                            }
                        }
                    }

                    // Success is reported only after every write above has gone through. An
                    // exception earlier jumps to the catch blocks with the writes done so far
                    // already in the database.
                    MessageBox.Show("Customer Record Updated Successfully");
                    // After GETRESET the group grid is rebound, so the next customer starts from
                    // one row per distinct group code of the firm.
                    GETRESET();

                    // The rebind query returns one row per distinct group code of the current
                    // firm.
                    string querygroup = "select distinct GroupCode from APOS_Group_Master where Firm=@Firm";
                    da = new SqlDataAdapter(querygroup, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    // Column 2 is named and bound to GroupCode before the DataSource is set. The
                    // distinct codes therefore fill the column that the discount loops read as the
                    // group code.
                    dataGridView2.Columns[2].Name = "GroupCode";
                    dataGridView2.Columns[2].DataPropertyName = "GroupCode";
                    dataGridView2.DataSource = dt;
                    // The valid-from picker is set back to the date field.
                    dateTimePicker6.Text = date;

                    // GETCUSTSERIES is called last, and focus returns to the code box ready for
                    // the next entry.
                    GETCUSTSERIES();
                    cmbCustCode.Focus();
                }
                else if (rbtnCUSTN.Checked)
                {

                    // New-customer branch. The identifier check has no Cust_Code exclusion because
                    // the customer doesn't exist yet, so any customer not marked InActive that
                    // holds the same identifier blocks the insert.
                    con.Open();
                    bool dirExists = false;

                    if (string.IsNullOrEmpty(txtIdentifier.Text.Trim()))
                    {
                        dirExists = false;
                    }
                    else
                    {
                        string querydir = "select Cust_Identifier from APOS_Customer where Cust_Identifier=@Cust_Identifier and Cust_Status<>@Cust_Status";
                        cmd = new SqlCommand(querydir, con);
                        cmd.Parameters.AddWithValue("@Cust_Identifier", txtIdentifier.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Status", "InActive");
                        reader = cmd.ExecuteReader();
                        // As in the modify branch, only whether a row exists is used.
                        dirExists = reader != null && reader.HasRows;
                    }

                    con.Close();

                    if (dirExists)
                    {
                        // Stopping here leaves APOS_Customer untouched, although
                        // CUSTOMERDEFAULTUPDATE has already run.
                        MessageBox.Show("CARD NO. ALREADY ASSIGNED TO ANOTHER CUSTOMER");
                        txtIdentifier.Focus();
                        return;
                    }

                    // SP_CHECKDBCONFIG is called with action Customer and with tn, session and
                    // firm. It returns its verdict in the 45-character output parameter
                    // @TEXTRETURN, which can only be read after ExecuteNonQuery.
                    cmd = new SqlCommand("SP_CHECKDBCONFIG", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Action", "Customer");
                    cmd.Parameters.AddWithValue("@TN", tn);
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    // The output parameter needs a size and Output direction set before execution
                    // for the procedure's value to come back.
                    cmd.Parameters.Add("@TEXTRETURN", SqlDbType.VarChar, 45);
                    cmd.Parameters["@TEXTRETURN"].Direction = ParameterDirection.Output;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();

                    // Only the exact text "Allow" lets the insert go ahead. Any other returned
                    // text, including a case difference or a NULL that ToString turns into an
                    // empty string, goes to the message in the else branch.
                    if (cmd.Parameters["@TEXTRETURN"].Value.ToString().Equals("Allow"))
                    {
                        // GETCUSTCURRSERIES runs before any field is read into the insert, so
                        // anything it changes on the form is what gets saved.
                        GETCUSTCURRSERIES();
                        // The insert sets columns the updates never touch: Cust_CreditRating,
                        // Cust_RateCard and POS_Code from their combos, Previous_Value "0.00", AD
                        // "1" and Cust_Status "Active". Cust_Status is the column the identifier
                        // checks compare with InActive.
                        string queryins = "insert into APOS_Customer(Cust_Code,Cust_Source,Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_PhoneNo,Cust_MobileNo,Cust_Route,Cust_EmailId,Cust_Identifier,Cust_DOB,Cust_Gender,Marital_Status,Cust_SpouseName,Cust_SpouseDOB,Cust_MarriageDate,Cust_Image,Cust_CreditRating,Cust_InfoDate,Cust_LoyalityEffDate,Cust_Credit,Cust_RateCard,Cust_Like,Cust_Dislike,Vehical_Type,Vehical_No,Cust_Company,Cust_Designation,Cust_Profession,Cust_Education,FamilyMember,LifeStyle,Personality,Cust_PANNo,Cust_Remark,Cust_Comment,Loyality_Code,POS_Code,Value,Point,Previous_Value,Member_Type,AD,Cust_TINNO,Cust_GRT,Cust_CT,Cust_DOBTYPE,Cust_StateType,Cust_AADHAR,Cust_SalePerson,Cust_Status,DefCust,DueDays,Cust_SMS,Cust_PMBNo,CMID)values(@Cust_Code,@Cust_Source,@Title,@Cust_Name,@Cust_Address,@Cust_Locality,@Cust_City,@Cust_State,@Cust_StateCode,@Cust_Country,@Cust_PinCode,@Cust_PhoneNo,@Cust_MobileNo,@Cust_Route,@Cust_EmailId,@Cust_Identifier,@Cust_DOB,@Cust_Gender,@Marital_Status,@Cust_SpouseName,@Cust_SpouseDOB,@Cust_MarriageDate,@Cust_Image,@Cust_CreditRating,@Cust_InfoDate,@Cust_LoyalityEffDate,@Cust_Credit,@Cust_RateCard,@Cust_Like,@Cust_Dislike,@Vehical_Type,@Vehical_No,@Cust_Company,@Cust_Designation,@Cust_Profession,@Cust_Education,@FamilyMember,@LifeStyle,@Personality,@Cust_PANNo,@Cust_Remark,@Cust_Comment,@Loyality_Code,@POS_Code,@Value,@Point,@Previous_Value,@Member_Type,@AD,@Cust_TINNO,@Cust_GRT,@Cust_CT,@Cust_DOBTYPE,@Cust_StateType,@Cust_AADHAR,@Cust_SalePerson,@Cust_Status,@DefCust,@DueDays,@Cust_SMS,@Cust_PMBNo,@CMID)";
                        cmd = new SqlCommand(queryins, con);
                        cmd.Parameters.AddWithValue("@Cust_Code", cmbCustCode.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Source", cmbCustSource.Text.Trim());
                        cmd.Parameters.AddWithValue("@Title", cmbTitle.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Name", txtCName.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Address", txtAddress.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Locality", cmbLocality.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_City", cmbCity.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_State", cmbState.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_StateCode", txtSCode.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Country", cmbCountry.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_PinCode", txtPincode.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_PhoneNo", txtPhoneNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_MobileNo", txtMobileNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Route", txtROUTE.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_EmailId", txtEmailId.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Identifier", txtIdentifier.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_DOB", Convert.ToDateTime(dateDOB.Text));
                        cmd.Parameters.AddWithValue("@Cust_Gender", check);
                        cmd.Parameters.AddWithValue("@Marital_Status", cmbMS.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_SpouseName", txtSpouseName.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_SpouseDOB", Convert.ToDateTime(dateSDOB.Text));
                        cmd.Parameters.AddWithValue("@Cust_MarriageDate", Convert.ToDateTime(dateMARRIAGE.Text));
                        cmd.Parameters.AddWithValue("@Cust_CreditRating", cmbCCRating.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_InfoDate", Convert.ToDateTime(dateTimePicker4.Text.Trim()));
                        cmd.Parameters.AddWithValue("@Cust_LoyalityEffDate", Convert.ToDateTime(dateTimePicker5.Text));
                        cmd.Parameters.AddWithValue("@Cust_Credit", txtCCredit.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_RateCard", cmbRCard.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Like", rtxtCustLike.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Dislike", rtxtCustDislike.Text.Trim());
                        cmd.Parameters.AddWithValue("@Vehical_Type", cmbVType.Text.Trim());
                        cmd.Parameters.AddWithValue("@Vehical_No", txtVNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Company", txtCompany.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Designation", txtDesignation.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Profession", txtProfession.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Education", txtEducation.Text.Trim());
                        cmd.Parameters.AddWithValue("@FamilyMember", NDTFMembers.Value);
                        cmd.Parameters.AddWithValue("@LifeStyle", txtLifeStyle.Text.Trim());
                        cmd.Parameters.AddWithValue("@Personality", txtPersonality.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_PANNo", txtPANNO.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Remark", txtRemarks.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Comment", rtxtComment.Text.Trim());
                        cmd.Parameters.AddWithValue("@Loyality_Code", cmbCategory.Text.Trim());
                        // The new row gets its POS code from cmbPOS, a value the update statements
                        // leave alone.
                        cmd.Parameters.AddWithValue("@POS_Code", cmbPOS.Text.Trim());
                        cmd.Parameters.AddWithValue("@Value", cardvalue);
                        cmd.Parameters.AddWithValue("@Point", cardpoint);
                        cmd.Parameters.AddWithValue("@Previous_Value", "0.00");
                        cmd.Parameters.AddWithValue("@Member_Type", cmbMemType.Text.Trim());
                        cmd.Parameters.AddWithValue("@AD", "1");
                        cmd.Parameters.AddWithValue("@Cust_TINNO", txtTIN.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_GRT", cmbGRT.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_CT", cmbCT.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_DOBTYPE", dobtype);
                        cmd.Parameters.AddWithValue("@Cust_StateType", cmbStateType.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_AADHAR", txtAADHARNO.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_SalePerson", cmbSalePerson.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Status", "Active");
                        cmd.Parameters.AddWithValue("@DefCust", cmbDEFCUST.Text.Trim());
                        // Blank or non-numeric due days throw here, before the insert runs, so no
                        // customer row is created.
                        cmd.Parameters.AddWithValue("@DueDays", Convert.ToInt32(txtDueDays.Text.Trim()));

                        cmd.Parameters.AddWithValue("@Cust_SMS", chkSMS.Checked);
                        cmd.Parameters.AddWithValue("@Cust_PMBNo", chkPMNO.Checked);
                        cmd.Parameters.AddWithValue("@CMID", suid);

                        // conv_photo again sits between binding and execution. @Cust_Image is not
                        // bound in any of the lines above.
                        conv_photo();
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();

                        // After the insert, the same follow-up calls as in the modify branch run,
                        // in the same order.
                        SETOPNBAL();

                        if (gmem == "Y")
                        {
                            GMEMUPDATE();
                        }

                        // The message offer needs smscp "Y" and a mobile number. Because of
                        // short-circuit evaluation, the OK/Cancel prompt only appears when both
                        // hold, and Cancel skips sending without affecting the rest of the save.
                        if (smscp == "Y" && !string.IsNullOrEmpty(txtMobileNo.Text.Trim()) && MessageBox.Show("Do you want to send message ?", "Message", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                        {
                            // defmsgtype must equal "Whats App Automation" exactly, case and
                            // spaces included, to use WHATSAPPAUTOMATION; any other value goes
                            // through SMSCP. Both receive the name and mobile text boxes
                            // themselves, not their text.
                            if (defmsgtype.Equals("Whats App Automation"))
                            {
                                POS.Class.WHATSAPPAUTOMATION.SendCPSms(txtCName, txtMobileNo, defmsgtype, firm, session);
                            }
                            else
                            {
                                POS.Class.SMSCP.SendSms(txtCName, txtMobileNo, defmsgtype, firm, session);
                            }

                        }

                        // No delete precedes these inserts. The defaults match the modify branch:
                        // "0" discount, "NT" tax code, and the date field for empty pickers. Here,
                        // though, the group code is read through FormattedValue.
                        for (int i = 0; i < dataGridView2.Rows.Count; i++)
                        {
                            if (dataGridView2[0, i].Value != null && dataGridView2[0, i].Value.ToString() != string.Empty)
                            {
                                disc = dataGridView2.Rows[i].Cells[0].Value.ToString();
                            }
                            else
                            {
                                disc = "0";
                            }

                            string GroupDate1;
                            if (dateTimePicker6.Text == "")
                            {
                                GroupDate1 = date;
                            }
                            else
                            {
                                GroupDate1 = dateTimePicker6.Text;
                            }

                            string GroupDate2;
                            if (dateTimePicker7.Text == "")
                            {
                                GroupDate2 = date;
                            }
                            else
                            {
                                GroupDate2 = dateTimePicker7.Text;
                            }

                            if (dataGridView2[1, i].Value != null && dataGridView2[1, i].Value.ToString() != string.Empty)
                            {
                                gtaxcode = dataGridView2.Rows[i].Cells[1].Value.ToString();
                            }
                            else
                            {
                                gtaxcode = "NT";
                            }


                            queryins = "insert into APOS_Customer_Disc(Customer_Code,Group_Code,Discount,Discount_Valid,Valid_To,Active,TaxActive,TaxCode,Firm)values(@Customer_Code,@Group_Code,@Discount,@Discount_Valid,@Valid_To,@Active,@TaxActive,@TaxCode,@Firm)";
                            cmd = new SqlCommand(queryins, con);
                            cmd.Parameters.AddWithValue("@Customer_Code", cmbCustCode.Text.Trim());
                            cmd.Parameters.AddWithValue("@Group_Code", dataGridView2.Rows[i].Cells[2].FormattedValue.ToString());
                            cmd.Parameters.AddWithValue("@Discount", disc);
                            cmd.Parameters.AddWithValue("@Discount_Valid", Convert.ToDateTime(GroupDate1));
                            cmd.Parameters.AddWithValue("@Valid_To", Convert.ToDateTime(GroupDate2));
                            cmd.Parameters.AddWithValue("@Active", custactdisc);
                            cmd.Parameters.AddWithValue("@TaxActive", custacttax);
                            cmd.Parameters.AddWithValue("@TaxCode", gtaxcode);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                        }


                        // Credit rows are inserted directly, without the existence check used when
                        // modifying. Each pair of POS item and dataGridView5 row produces exactly
                        // one new row.
                        for (int j = 0; j < checkedListBox1.Items.Count; j++)
                        {
                            if (checkedListBox1.GetItemChecked(j))
                            {
                                checkpos = true;
                                str = (string)checkedListBox1.Items[j];
                            }
                            else
                            {
                                checkpos = false;
                                str = (string)checkedListBox1.Items[j];
                            }

                            for (int k = 0; k < dataGridView5.Rows.Count; k++)
                            {
                                if (dataGridView5[1, k].Value != null && dataGridView5[1, k].Value.ToString() != string.Empty)
                                {
                                    credit = dataGridView5.Rows[k].Cells[1].Value.ToString();
                                }
                                else
                                {
                                    credit = "0";
                                }

                                if (rbtnGrp.Checked)
                                {
                                    type = "Group";
                                }

                                if (rbtnCat.Checked)
                                {
                                    type = "Category";
                                }

                                // queryins is reused from the main insert. This credit insert is
                                // the same statement the modify branch uses when no row matches.
                                queryins = "insert into APOS_Customer_Credit(Customer_Code,Type,Description,Credit_Limit,Status,POS_Code,Firm)values(@Customer_Code,@Type,@Description,@Credit_Limit,@Status,@POS_Code,@Firm)";
                                cmd = new SqlCommand(queryins, con);
                                cmd.Parameters.AddWithValue("@Customer_Code", cmbCustCode.Text.Trim());
                                cmd.Parameters.AddWithValue("@Type", type);
                                cmd.Parameters.AddWithValue("@Description", dataGridView5.Rows[k].Cells[0].FormattedValue.ToString());
                                cmd.Parameters.AddWithValue("@Credit_Limit", credit);
                                cmd.Parameters.AddWithValue("@Status", checkpos);
                                cmd.Parameters.AddWithValue("@POS_Code", str);
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                con.Open();
                                cmd.ExecuteNonQuery();
                                con.Close();
                            }
                        }
                        // The same reset, group rebind, date reset and series reload as after an
                        // update follow the success message.
                        MessageBox.Show("Customer Record Saved Successfully");
                        GETRESET();
                        string querygroup = "select distinct GroupCode from APOS_Group_Master where Firm=@Firm";
                        da = new SqlDataAdapter(querygroup, con);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        dataGridView2.Columns[2].Name = "GroupCode";
                        dataGridView2.Columns[2].DataPropertyName = "GroupCode";
                        dataGridView2.DataSource = dt;
                        dateTimePicker6.Text = date;
                        GETCUSTSERIES();
                        cmbCustCode.Focus();
                    }
                    else
                    {
                        // Reached when SP_CHECKDBCONFIG returned anything but "Allow". Nothing has
                        // been inserted, and the message quotes tn.
                        MessageBox.Show("You can't create more than " + tn + " Customer...For further please contact to administrator...https://vendor.example...");
                    }
                }
            }
            catch (SqlException ex)
            {
                // Database errors and all other exceptions are shown the same way. There is no
                // retry or rollback, so writes done before the failure stay in place.
                MessageBox.Show(ex.Message.ToString(), "RunTime Error 40042", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "RunTime Error 40042", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Every step closes con itself, so this only matters when an exception was thrown
                // between an Open and its Close, for example inside ExecuteNonQuery. Closing here
                // leaves con closed for the next click.
                if (con.State == ConnectionState.Open)
                    con.Close();
            }
        }
    }
}

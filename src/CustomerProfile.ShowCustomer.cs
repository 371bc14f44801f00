/*
 * Loads a customer's full profile into the form whenever the text of cmbCustCode changes, using
 * the trimmed text as the customer code. When APOS_Customer has a matching row, the handler fills
 * the profile controls. It then runs a chain of further queries for the bill history grid, the
 * session's bill list, payment totals, per-group discounts, and group or category credit limits,
 * filtered by the form's firm field and, for session data, its session field. When no row matches,
 * it reloads the title choices, applies the default title and calls GETRESET. Every query shares
 * the form's single connection con: adapter fills open and close it themselves, the explicit
 * readers open it by hand and close it before the next fill, and the finally block closes it on
 * every exit.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace POS
{
    public partial class CustomerProfile : Form
    {
		/// <summary>
		/// Runs on every text change, so each intermediate text typed into cmbCustCode runs the
		/// lookup, and any text without an exact code match takes the reset branch.
		/// </summary>
		private void cmbCustCode_TextChanged(object sender, EventArgs e)
		{
			try
			{
				// Cust_Code is bound as a parameter from the trimmed combo text, so leading or
				// trailing spaces in the box still match the stored code.
				string selectCUSTDETAIL = "select Cust_Source,Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_Like,Cust_Image,Cust_Dislike,Cust_PhoneNo,Cust_MobileNo,Cust_Route,Cust_EmailId,Cust_Identifier,Cust_AADHAR,Cust_Gender,Marital_Status,Cust_SpouseName,Cust_CreditRating,Cust_Credit,Cust_RateCard,Vehical_Type,Vehical_No,Cust_Company,Cust_Designation,Cust_Profession,Cust_Education,LifeStyle,Personality,Cust_PANNo,Cust_Remark,Cust_DOB,Cust_SpouseDOB,Cust_MarriageDate,Member_Type,Point,Value,Cust_TINNO,Cust_LoyalityEffDate,Cust_InfoDate,Cust_GRT,Cust_CT,Cust_DOBTYPE,Cust_StateType,Cust_Comment,Cust_SalePerson,DefCust,DueDays,Cust_SMS,Cust_PMBNo from APOS_Customer where Cust_Code=@Cust_Code";
				// daCUSTDETAIL and dsCUSTDETAIL are form fields replaced on each lookup, so after
				// this handler they hold the data of the customer last looked up.
				this.daCUSTDETAIL = new SqlDataAdapter(selectCUSTDETAIL, this.con);
				this.daCUSTDETAIL.SelectCommand.Parameters.AddWithValue("@Cust_Code", this.cmbCustCode.Text.Trim());
				this.dsCUSTDETAIL = new DataSet();
				this.daCUSTDETAIL.Fill(this.dsCUSTDETAIL, "APOS_Customer");
				// Only the first matching row is read; if more than one row had the same
				// Cust_Code, the later ones would be ignored.
				if (this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows.Count > 0)
				{
					// Text fields go through ToString(), so a NULL column arrives as DBNull and
					// becomes an empty string rather than throwing.
					this.cmbCustSource.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_Source"].ToString();
					this.cmbTitle.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Title"].ToString();
					this.txtCName.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_Name"].ToString();
					this.txtAddress.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_Address"].ToString();
					this.cmbLocality.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_Locality"].ToString();
					this.cmbCity.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_City"].ToString();
					this.cmbState.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_State"].ToString();
					this.txtSCode.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_StateCode"].ToString();
					this.cmbCountry.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_Country"].ToString();
					this.txtPincode.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_PinCode"].ToString();
					this.txtPhoneNo.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_PhoneNo"].ToString();
					this.txtMobileNo.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_MobileNo"].ToString();
					this.txtROUTE.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_Route"].ToString();
					this.txtEmailId.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_EmailId"].ToString();
					this.txtIdentifier.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_Identifier"].ToString();
					// Each date column is handed to PickerDate as the raw cell object, NULL
					// included, and its result is written straight into the picker.
					this.dateDOB.Value = PickerDate(this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_DOB"]);
					this.dateSDOB.Value = PickerDate(this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_SpouseDOB"]);
					this.dateMARRIAGE.Value = PickerDate(this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_MarriageDate"]);
					this.dateTimePicker4.Value = PickerDate(this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_InfoDate"]);
					this.dateTimePicker5.Value = PickerDate(this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_LoyalityEffDate"]);
					// The picture is cleared first so that a customer without an image does not
					// keep the previously shown customer's photo.
					this.picCUSTIMAGE.Image = null;
					if (this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_Image"] != DBNull.Value)
					{
						// A non-NULL Cust_Image must hold binary data that casts to byte[];
						// otherwise the cast throws and the general catch below reports it.
						this.photo_aray = (byte[])this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_Image"];
						// The MemoryStream stays open because Image.FromStream needs its stream
						// for as long as the image is in use.
						MemoryStream memoryStream2 = new MemoryStream(this.photo_aray);
						this.picCUSTIMAGE.Image = Image.FromStream(memoryStream2);
					}
					// Gender codes match exactly: "M" checks rbtnM, "F" checks rbtnF, and any
					// other value, including empty, leaves both radio buttons as they were.
					string text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_Gender"].ToString();
					if (text == "M")
					{
						this.rbtnM.Checked = true;
					}
					if (text == "F")
					{
						this.rbtnF.Checked = true;
					}
					this.txtSpouseName.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_SpouseName"].ToString();
					this.cmbCCRating.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_CreditRating"].ToString();
					this.txtCCredit.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_Credit"].ToString();
					this.cmbRCard.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_RateCard"].ToString();
					this.rtxtCustLike.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_Like"].ToString();
					this.rtxtCustDislike.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_Dislike"].ToString();
					this.cmbVType.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Vehical_Type"].ToString();
					this.txtVNo.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Vehical_No"].ToString();
					this.txtCompany.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_Company"].ToString();
					this.txtDesignation.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_Designation"].ToString();
					this.txtProfession.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_Profession"].ToString();
					this.txtEducation.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_Education"].ToString();
					this.txtLifeStyle.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["LifeStyle"].ToString();
					this.txtPersonality.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Personality"].ToString();
					this.txtPANNO.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_PANNo"].ToString();
					this.txtRemarks.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_Remark"].ToString();
					this.cmbMemType.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Member_Type"].ToString();
					this.txtValue.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Value"].ToString();
					this.txtPoint.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Point"].ToString();
					// oldpoint is read back from the textbox after it is set, so it holds the
					// loaded Point value trimmed; a stored " 120 " becomes "120".
					this.oldpoint = this.txtPoint.Text.Trim();
					this.txtTIN.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_TINNO"].ToString();
					this.txtAADHARNO.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_AADHAR"].ToString();
					this.cmbGRT.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_GRT"].ToString();
					this.cmbCT.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_CT"].ToString();
					this.cmbMS.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Marital_Status"].ToString();
					// Only the exact, case-sensitive text "YES" checks checkYES; NULL, "yes" or
					// any other value checks checkNO.
					if (this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_DOBTYPE"].ToString().Equals("YES"))
					{
						this.checkYES.Checked = true;
					}
					else
					{
						this.checkNO.Checked = true;
					}
					this.cmbStateType.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_StateType"].ToString();
					this.rtxtComment.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_Comment"].ToString();
					this.cmbSalePerson.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_SalePerson"].ToString();
					this.txtDueDays.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["DueDays"].ToString();
					this.cmbDEFCUST.Text = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["DefCust"].ToString();
					// A NULL Cust_SMS or Cust_PMBNo leaves the matching box unchecked.
					this.chkSMS.Checked = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_SMS"] != DBNull.Value && Convert.ToBoolean(this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_SMS"]);
					this.chkPMNO.Checked = this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_PMBNo"] != DBNull.Value && Convert.ToBoolean(this.dsCUSTDETAIL.Tables["APOS_Customer"].Rows[0]["Cust_PMBNo"]);
					this.OPNBALBIND();
					if (this.gmem == "Y")
					{
						this.GMEMINFO();
					}
					// Lists every non-cancelled bill of this customer for the firm and the POS
					// code chosen in cmbPOS; unlike the totals further down, this grid is not
					// limited to the current session.
					string selectBILL = "select Bill_No,Date,Amount,Point,Point_Discount,Bill_Status from APOS_BillPrint where Bill_Status<>'Cancelled' and Cust_Code=@Cust_Code and Firm=@Firm and POS_Code=@POS_Code";
					this.da = new SqlDataAdapter(selectBILL, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@Cust_Code", this.cmbCustCode.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.cmbPOS.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.dt = new DataTable();
					this.da.Fill(this.dt);
					// With automatic columns off, dataGridView4 must already have at least six
					// columns; each is bound by index to one result column, showing Date before
					// Bill_No.
					this.dataGridView4.AutoGenerateColumns = false;
					this.dataGridView4.Columns[0].Name = "Date";
					this.dataGridView4.Columns[0].DataPropertyName = "Date";
					this.dataGridView4.Columns[1].Name = "Bill_No";
					this.dataGridView4.Columns[1].DataPropertyName = "Bill_No";
					this.dataGridView4.Columns[2].Name = "Amount";
					this.dataGridView4.Columns[2].DataPropertyName = "Amount";
					this.dataGridView4.Columns[3].Name = "Point";
					this.dataGridView4.Columns[3].DataPropertyName = "Point";
					this.dataGridView4.Columns[4].Name = "Point_Discount";
					this.dataGridView4.Columns[4].DataPropertyName = "Point_Discount";
					this.dataGridView4.Columns[5].Name = "Bill_Status";
					this.dataGridView4.Columns[5].DataPropertyName = "Bill_Status";
					this.dataGridView4.DataSource = this.dt;
					this.dataGridView4.ClearSelection();
					// Bill numbers recorded for the customer in the current session and firm; an
					// empty result sets DataSource to null so the list does not keep the previous
					// customer's bills.
					string selectBILLNO = "select Bill_No from APOS_CustBill where Cust_Code=@Cust_Code and Session=@Session and Firm=@Firm";
					this.da = new SqlDataAdapter(selectBILLNO, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@Cust_Code", this.cmbCustCode.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.ds = new DataSet();
					this.da.Fill(this.ds, "APOS_CustBill");
					if (this.ds.Tables["APOS_CustBill"].Rows.Count > 0)
					{
						// The table is bound first and ValueMember and DisplayMember are set after
						// it, both to Bill_No, so the list shows and returns the bill number.
						this.listBill.DataSource = this.ds.Tables["APOS_CustBill"];
						this.listBill.ValueMember = "Bill_No";
						this.listBill.DisplayMember = "Bill_No";
					}
					else
					{
						this.listBill.DataSource = null;
					}
					double num = 0.0;
					double num2 = 0.0;
					// Cust_Credit is read again on its own for label40; Rows[0] exists because the
					// customer row was found above.
					string selectCREDIT = "select Cust_Credit from APOS_Customer where Cust_Code=@Cust_Code";
					this.da = new SqlDataAdapter(selectCREDIT, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@Cust_Code", this.cmbCustCode.Text.Trim());
					this.ds = new DataSet();
					this.da.Fill(this.ds, "APOS_Customer");
					this.label40.Text = this.ds.Tables["APOS_Customer"].Rows[0]["Cust_Credit"].ToString();
					// Each column is wrapped twice: the inner ISNULL turns a NULL payment field
					// into 0 and the outer one turns a sum over no bills into 0, and an aggregate
					// without GROUP BY returns one row, so Rows[0] below always exists.
					string selectBILLTO = "select ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Cash),0)),0) as TotalCash,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Credit_Card),0)),0) as TotalCreditCard,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Cust_Credit),0)),0) as TotalCustCredit,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Cheque),0)),0) as TotalCheque,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Transfer_Amt),0)),0) as TotalTransferAmt  from APOS_BillPrint where Cust_Code=@Cust_Code and Bill_Status<>'Cancelled' and Session=@Session and Firm=@Firm";
					this.da = new SqlDataAdapter(selectBILLTO, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@Cust_Code", this.cmbCustCode.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.dtBT = new DataTable();
					this.da.Fill(this.dtBT);
					string cash = this.dtBT.Rows[0]["TotalCash"].ToString();
					string credit_Card = this.dtBT.Rows[0]["TotalCreditCard"].ToString();
					string custCredit = this.dtBT.Rows[0]["TotalCustCredit"].ToString();
					string cheque = this.dtBT.Rows[0]["TotalCheque"].ToString();
					string transfer_Amt = this.dtBT.Rows[0]["TotalTransferAmt"].ToString();
					// Cash, card, cheque and transfer add up to one paid total, while customer
					// credit stays separate; 100.50 cash, 50 card, 0 cheque and 25 transfer give
					// 175.50, shown as "175.50" in label6.
					num = (Convert.ToDouble(cash) + Convert.ToDouble(credit_Card) + Convert.ToDouble(cheque) + Convert.ToDouble(transfer_Amt));
					num2 = Convert.ToDouble(custCredit);
					string selectLBILLDATE = "select top(1) Date from APOS_BillPrint where Cust_Code=@Cust_Code and Bill_Status<>'Cancelled' and Session=@Session and Firm=@Firm order by Date desc";
					this.da = new SqlDataAdapter(selectLBILLDATE, this.con);
					this.da.SelectCommand.Parameters.AddWithValue("@Cust_Code", this.cmbCustCode.Text.Trim());
					this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
					this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
					this.dslbdr = new DataSet();
					this.da.Fill(this.dslbdr, "APOS_BillPrint");
					if (this.dslbdr.Tables[0].Rows.Count > 0)
					{
						selectLBILLDATE = this.dslbdr.Tables["APOS_BillPrint"].Rows[0]["Date"].ToString();
					}
					this.label6.Text = num.ToString("0.00");
					this.label44.Text = num2.ToString("0.00");
					// label45 and label48 are always reset to "0.00" here, whatever the customer's
					// bills hold.
					this.label45.Text = "0.00";
					this.label48.Text = "0.00";
					// The connection is opened by hand only for ExecuteReader. HasRows is copied
					// into a local before Close because the reader can't be used once the
					// connection is closed, and closing first lets the following adapter fills
					// open and close the connection themselves.
					this.con.Open();
					string queryCUSTDISC = "select Customer_Code from APOS_Customer_Disc where Customer_Code=@Customer_Code and Firm=@Firm";
					this.cmd = new SqlCommand(queryCUSTDISC, this.con);
					this.cmd.Parameters.AddWithValue("@Customer_Code", this.cmbCustCode.Text.Trim());
					this.cmd.Parameters.AddWithValue("@Firm", this.firm);
					this.readerdisc = this.cmd.ExecuteReader();
					bool hasRows = this.readerdisc != null && this.readerdisc.HasRows;
					this.con.Close();
					if (hasRows)
					{
						// The validity dates and the Active and TaxActive flags come from the
						// first distinct row only, and each flag counts as on only for exactly
						// "Y".
						string selectCUSTDISCA = "select distinct Discount_Valid,Valid_To,Active,TaxActive from APOS_Customer_Disc where  Customer_Code=@Customer_Code and Firm=@Firm";
						this.da = new SqlDataAdapter(selectCUSTDISCA, this.con);
						this.da.SelectCommand.Parameters.AddWithValue("@Customer_Code", this.cmbCustCode.Text.Trim());
						this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
						this.dsCUSTACT = new DataSet();
						this.da.Fill(this.dsCUSTACT, "APOS_Customer_Disc");
						if (this.dsCUSTACT.Tables["APOS_Customer_Disc"].Rows.Count > 0)
						{
							// The discount validity range goes through the same PickerDate helper
							// as the profile dates.
							this.dateTimePicker6.Value = PickerDate(this.dsCUSTACT.Tables["APOS_Customer_Disc"].Rows[0]["Discount_Valid"]);
							this.dateTimePicker7.Value = PickerDate(this.dsCUSTACT.Tables["APOS_Customer_Disc"].Rows[0]["Valid_To"]);
							if (this.dsCUSTACT.Tables["APOS_Customer_Disc"].Rows[0]["Active"].ToString().Equals("Y"))
							{
								this.chkACTIVEDISC.Checked = true;
							}
							else
							{
								this.chkACTIVEDISC.Checked = false;
							}
							if (this.dsCUSTACT.Tables["APOS_Customer_Disc"].Rows[0]["TaxActive"].ToString().Equals("Y"))
							{
								this.chkTAXACTIVE.Checked = true;
							}
							else
							{
								this.chkTAXACTIVE.Checked = false;
							}
						}
						// For each row of dataGridView2, the group code in column 2 looks up this
						// customer's discount; a match writes Discount to column 0 and TaxCode to
						// column 1, otherwise the row gets an empty discount and tax code "NT".
						for (int i = 0; i < this.dataGridView2.Rows.Count; i++)
						{
							string selectCUSTDISC = "select Discount,TaxCode from APOS_Customer_Disc where Group_Code=@Group_Code and Customer_Code=@Customer_Code and Firm=@Firm";
							this.da = new SqlDataAdapter(selectCUSTDISC, this.con);
							this.da.SelectCommand.Parameters.AddWithValue("@Group_Code", this.dataGridView2.Rows[i].Cells[2].FormattedValue.ToString());
							this.da.SelectCommand.Parameters.AddWithValue("@Customer_Code", this.cmbCustCode.Text.Trim());
							this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
							this.dsDISC = new DataSet();
							this.da.Fill(this.dsDISC, "APOS_Customer_Disc");
							if (this.dsDISC.Tables["APOS_Customer_Disc"].Rows.Count > 0)
							{
								// The discount text is also left in the form field discount, so
								// after the loop it holds the value of the last matched group.
								this.discount = this.dsDISC.Tables["APOS_Customer_Disc"].Rows[0]["Discount"].ToString();
								this.dataGridView2.Rows[i].Cells[0].Value = this.discount;
								this.dataGridView2.Rows[i].Cells[1].Value = this.dsDISC.Tables["APOS_Customer_Disc"].Rows[0]["TaxCode"].ToString();
							}
							else
							{
								this.dataGridView2.Rows[i].Cells[0].Value = "";
								this.dataGridView2.Rows[i].Cells[1].Value = "NT";
							}
						}
					}
					else
					{
						// When the customer has no discount rows at all, the discount column is
						// blanked and every tax code is set to "NT".
						for (int j = 0; j < this.dataGridView2.Rows.Count; j++)
						{
							this.dataGridView2.Rows[j].Cells[0].Value = "";
							this.dataGridView2.Rows[j].Cells[1].Value = "NT";
						}
						// Both discount flags are cleared too, so they don't carry over from the
						// customer shown before.
						this.chkTAXACTIVE.Checked = false;
						this.chkACTIVEDISC.Checked = false;
					}
					// This group list is bound according to the radio state as it stands before
					// the customer's credit type is read below, so it follows whatever selection
					// was last made; the credit section may rebind the grid afterwards.
					if (this.rbtnGrp.Checked)
					{
						string selectGROUP = "select distinct GroupCode from APOS_Group_Master where Firm=@Firm";
						this.da = new SqlDataAdapter(selectGROUP, this.con);
						this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
						this.dt = new DataTable();
						this.da.Fill(this.dt);
						this.dataGridView5.AutoGenerateColumns = false;
						this.dataGridView5.Columns[0].Name = "GroupCode";
						this.dataGridView5.Columns[0].DataPropertyName = "GroupCode";
						this.dataGridView5.DataSource = this.dt;
						this.dataGridView5.ClearSelection();
					}
					// Whether any credit row exists for the customer decides the rest: with rows,
					// the stored Type picks group or category limits; without rows, the group view
					// is forced at the end.
					this.con.Open();
					bool hasRows2 = false;
					string queryCUSTCR = "select Customer_Code from APOS_Customer_Credit where Customer_Code=@Customer_Code and Firm=@Firm";
					this.cmd = new SqlCommand(queryCUSTCR, this.con);
					this.cmd.Parameters.AddWithValue("@Customer_Code", this.cmbCustCode.Text.Trim());
					this.cmd.Parameters.AddWithValue("@Firm", this.firm);
					this.readerType = this.cmd.ExecuteReader();
					hasRows2 = (this.readerType != null && this.readerType.HasRows);
					this.con.Close();
					if (hasRows2)
					{
						string selectCUSTCREDIT = "select Type from APOS_Customer_Credit where Customer_Code=@Customer_Code and Firm=@Firm";
						this.da = new SqlDataAdapter(selectCUSTCREDIT, this.con);
						this.da.SelectCommand.Parameters.AddWithValue("@Customer_Code", this.cmbCustCode.Text.Trim());
						this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
						this.dsTYPE = new DataSet();
						this.da.Fill(this.dsTYPE, "APOS_Customer_Credit");
						if (this.dsTYPE.Tables["APOS_Customer_Credit"].Rows.Count > 0)
						{
							// Only the first row's Type is used; "Group", or any value other than
							// "Category" (including empty), selects the group view.
							this.credittype = this.dsTYPE.Tables["APOS_Customer_Credit"].Rows[0]["Type"].ToString();
							if (this.credittype == "Group")
							{
								this.rbtnGrp.Checked = true;
							}
							else if (this.credittype == "Category")
							{
								this.rbtnCat.Checked = true;
							}
							else
							{
								this.rbtnGrp.Checked = true;
							}
							// Rebinds dataGridView5 to all group codes with column 0 headed
							// "Group"; column 1 must already exist in the grid to receive the
							// limits.
							if (this.rbtnGrp.Checked)
							{
								string selectGROUPA = "select distinct GroupCode from APOS_Group_Master where Firm=@Firm";
								this.da = new SqlDataAdapter(selectGROUPA, this.con);
								this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
								this.dt = new DataTable();
								this.da.Fill(this.dt);
								this.dataGridView5.AutoGenerateColumns = false;
								this.dataGridView5.Columns[0].HeaderText = "Group";
								this.dataGridView5.Columns[0].Name = "Code";
								this.dataGridView5.Columns[0].DataPropertyName = "GroupCode";
								this.dataGridView5.DataSource = this.dt;
								this.dataGridView5.ClearSelection();
								this.con.Open();
								bool hasRows3 = false;
								string queryGROUPCR = "select Customer_Code from APOS_Customer_Credit where Customer_Code=@Customer_Code and Firm=@Firm";
								this.cmd = new SqlCommand(queryGROUPCR, this.con);
								this.cmd.Parameters.AddWithValue("@Customer_Code", this.cmbCustCode.Text.Trim());
								this.cmd.Parameters.AddWithValue("@Firm", this.firm);
								this.readerCredit = this.cmd.ExecuteReader();
								hasRows3 = (this.readerCredit != null && this.readerCredit.HasRows);
								this.con.Close();
								if (hasRows3)
								{
									// For each group row, the limit is found by matching
									// Description to the group code under Type 'Group'; a missing
									// limit leaves the cell empty.
									for (int k = 0; k < this.dataGridView5.Rows.Count; k++)
									{
										string selectGRPCR = "select Credit_Limit,POS_Code from APOS_Customer_Credit where Description=@Description and Customer_Code=@Customer_Code and Type='Group' and Firm=@Firm";
										this.da = new SqlDataAdapter(selectGRPCR, this.con);
										this.da.SelectCommand.Parameters.AddWithValue("@Description", this.dataGridView5.Rows[k].Cells[0].FormattedValue.ToString());
										this.da.SelectCommand.Parameters.AddWithValue("@Customer_Code", this.cmbCustCode.Text.Trim());
										this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
										this.dsCUSTCR = new DataSet();
										this.da.Fill(this.dsCUSTCR, "APOS_Customer_Credit");
										if (this.dsCUSTCR.Tables["APOS_Customer_Credit"].Rows.Count > 0)
										{
											// The limit text is also kept in the form field
											// credit, so after the loop it holds the last group's
											// limit found.
											this.credit = this.dsCUSTCR.Tables["APOS_Customer_Credit"].Rows[0]["Credit_Limit"].ToString();
											this.dataGridView5.Rows[k].Cells[1].Value = this.credit;
										}
										else
										{
											this.dataGridView5.Rows[k].Cells[1].Value = "";
										}
										// Each checkedListBox1 item is used as a POS code. Status
										// "True" checks it, any other Status unchecks it, and no
										// row leaves its state unchanged. The statuses depend only
										// on the POS code, customer and firm, not on the grid row
										// k.
										for (int l = 0; l < this.checkedListBox1.Items.Count; l++)
										{
											// The direct cast means every item in checkedListBox1
											// must be a string; any other item type throws and is
											// reported by the general catch.
											this.str = (string)this.checkedListBox1.Items[l];
											string selectBILLCGR = "select Status from APOS_Customer_Credit where POS_Code=@POS_Code and Customer_Code=@Customer_Code and Type='Group' and Firm=@Firm";
											this.da = new SqlDataAdapter(selectBILLCGR, this.con);
											this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.str);
											this.da.SelectCommand.Parameters.AddWithValue("@Customer_Code", this.cmbCustCode.Text.Trim());
											this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
											this.dsAPOS = new DataSet();
											this.da.Fill(this.dsAPOS, "APOS_Customer_Credit");
											if (this.dsAPOS.Tables["APOS_Customer_Credit"].Rows.Count > 0)
											{
												this.chkactive = this.dsAPOS.Tables["APOS_Customer_Credit"].Rows[0]["Status"].ToString();
												if (this.chkactive == "True")
												{
													this.checkedListBox1.SetItemCheckState(l, CheckState.Checked);
												}
												else
												{
													this.checkedListBox1.SetItemCheckState(l, CheckState.Unchecked);
												}
											}
										}
									}
								}
								else
								{
									// With no credit rows on this path, every group limit is
									// emptied and every POS item is unchecked.
									for (int m = 0; m < this.dataGridView5.Rows.Count; m++)
									{
										this.dataGridView5.Rows[m].Cells[1].Value = "";
									}
									for (int n = 0; n < this.checkedListBox1.Items.Count; n++)
									{
										this.checkedListBox1.SetItemCheckState(n, CheckState.Unchecked);
									}
								}
							}
							// The category view lists distinct item descriptions and fills limits
							// stored under Type 'Category'; the POS check list is not touched on
							// this path.
							if (this.rbtnCat.Checked)
							{
								string selectCAT = "select distinct Item_Description from APOS_Item_Category_Master where Firm=@Firm";
								this.da = new SqlDataAdapter(selectCAT, this.con);
								this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
								this.dt = new DataTable();
								this.da.Fill(this.dt);
								this.dataGridView5.AutoGenerateColumns = false;
								this.dataGridView5.Columns[0].HeaderText = "Category";
								this.dataGridView5.Columns[0].Name = "Code";
								this.dataGridView5.Columns[0].DataPropertyName = "Item_Description";
								this.dataGridView5.DataSource = this.dt;
								this.dataGridView5.ClearSelection();
								this.con.Open();
								bool hasRows4 = false;
								string queryCATCR = "select Customer_Code from APOS_Customer_Credit where Customer_Code=@Customer_Code and Firm=@Firm";
								this.cmd = new SqlCommand(queryCATCR, this.con);
								this.cmd.Parameters.AddWithValue("@Customer_Code", this.cmbCustCode.Text.Trim());
								this.cmd.Parameters.AddWithValue("@Firm", this.firm);
								this.readerCredit = this.cmd.ExecuteReader();
								hasRows4 = (this.readerCredit != null && this.readerCredit.HasRows);
								this.con.Close();
								if (hasRows4)
								{
									for (int i2 = 0; i2 < this.dataGridView5.Rows.Count; i2++)
									{
										string selectCATCR = "select Credit_Limit from APOS_Customer_Credit where Description=@Description and Customer_Code=@Customer_Code and Type='Category' and Firm=@Firm";
										this.da = new SqlDataAdapter(selectCATCR, this.con);
										this.da.SelectCommand.Parameters.AddWithValue("@Description", this.dataGridView5.Rows[i2].Cells[0].FormattedValue.ToString());
										this.da.SelectCommand.Parameters.AddWithValue("@Customer_Code", this.cmbCustCode.Text.Trim());
										this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
										this.dsCUSTCR = new DataSet();
										this.da.Fill(this.dsCUSTCR, "APOS_Customer_Credit");
										if (this.dsCUSTCR.Tables["APOS_Customer_Credit"].Rows.Count > 0)
										{
											this.credit = this.dsCUSTCR.Tables["APOS_Customer_Credit"].Rows[0]["Credit_Limit"].ToString();
											this.dataGridView5.Rows[i2].Cells[1].Value = this.credit;
										}
										else
										{
											this.dataGridView5.Rows[i2].Cells[1].Value = "";
										}
									}
								}
								else
								{
									for (int i3 = 0; i3 < this.dataGridView5.Rows.Count; i3++)
									{
										this.dataGridView5.Rows[i3].Cells[1].Value = "";
									}
								}
							}
						}
					}
					// A customer without credit rows always ends in the group view with the plain
					// group list. Column 0's header text is not set here, so it keeps whatever
					// text it last had.
					if (!hasRows2)
					{
						this.rbtnGrp.Checked = true;
						string selectGROUP2 = "select distinct GroupCode from APOS_Group_Master where Firm=@Firm";
						this.da = new SqlDataAdapter(selectGROUP2, this.con);
						this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
						this.dt = new DataTable();
						this.da.Fill(this.dt);
						this.dataGridView5.AutoGenerateColumns = false;
						this.dataGridView5.Columns[0].Name = "GroupCode";
						this.dataGridView5.Columns[0].DataPropertyName = "GroupCode";
						this.dataGridView5.DataSource = this.dt;
						this.dataGridView5.ClearSelection();
						// Leaving by return still runs the finally block, so the connection is
						// closed here as on every other exit.
						return;
					}
				}
				else
				{
					// No customer matches the code: the title list is reloaded from APOS_Title,
					// and then the default title, if one is stored, is placed in its text.
					string selectTITLE = "select Title from APOS_Title";
					this.da = new SqlDataAdapter(selectTITLE, this.con);
					this.ds = new DataSet();
					this.da.Fill(this.ds, "APOS_Title");
					if (this.ds.Tables["APOS_Title"].Rows.Count > 0)
					{
						this.cmbTitle.DataSource = this.ds.Tables["APOS_Title"];
						this.cmbTitle.ValueMember = "Title";
						// SelectedIndex -1 clears the bound selection, so the box shows the
						// default title set below, or nothing, instead of the first title in the
						// list.
						this.cmbTitle.SelectedIndex = -1;
					}
					string selectDEFTITLE = "select Default_Title from APOS_DefaultTitle";
					this.da = new SqlDataAdapter(selectDEFTITLE, this.con);
					this.ds = new DataSet();
					this.da.Fill(this.ds, "APOS_DefaultTitle");
					if (this.ds.Tables["APOS_DefaultTitle"].Rows.Count > 0)
					{
						this.cmbTitle.Text = this.ds.Tables["APOS_DefaultTitle"].Rows[0]["Default_Title"].ToString();
					}
					this.listBill.Text = "";
					// The summary labels are set to a single space here, unlike the "0.00" shown
					// for a customer who was found.
					this.label6.Text = " ";
					this.label44.Text = " ";
					this.label45.Text = " ";
					this.label48.Text = " ";
					this.GETRESET();
				}
			}
			catch (SqlException ex)
			{
				// Database errors and all other errors differ only in the caption of the message
				// box, and in both cases the controls keep whatever values were set before the
				// failure.
				MessageBox.Show(ex.Message, "Error 3990", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex2)
			{
				MessageBox.Show(ex2.Message, "Error 3994", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				// Close on a closed SqlConnection has no effect, so this can run on every exit,
				// including after an exception thrown between a manual Open and its Close.
				this.con.Close();
			}
		}
	}
}

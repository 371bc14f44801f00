using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
    partial class BillOperation
    {
        private void btnSave_Click(object sender, EventArgs e)
        {
            string benflag = MdiParent.Text;
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("(\\d+)[/](\\d+)[/](\\d+)");
            string datefield = re.Match(benflag).Value;

            if (chkMSMode.Checked == true)
            {
                msmode = "Y";
            }
            else
            {
                msmode = "N";
            }

            //get settlement mode
            string querysett = "select Settlement_Mode from APOS_Settlement_Master where Description=@Description";
            da = new SqlDataAdapter(querysett, con);
            da.SelectCommand.Parameters.AddWithValue("@Description", cmbSMode.Text.Trim());
            ds = new DataSet();
            da.Fill(ds, "APOS_Settlement_Master");
            if (ds.Tables[0].Rows.Count > 0)
            {
                getsettmode = ds.Tables[0].Rows[0]["Settlement_Mode"].ToString();
            }
            else
            {
                getsettmode = "";
            }
            if (String.IsNullOrEmpty(cmbSMode.Text.Trim())) //incase of multiple settlement mode where cmbSMode.Text will be empty
            {
                if (msmode == "Y")
                {
                    billstatus = "Paid";
                    if (txtCash.Text.Trim() == "")
                    {
                        cashpayment = "0.00";
                    }
                    else
                    {
                        cashpayment = txtCash.Text.Trim();
                    }
                    bchand1 = cashpayment;
                    settmode = "MS";
                    if (txtCredit.Text.Trim() == "")
                    {
                        ccredit = "0.00";
                    }
                    else
                    {
                        ccredit = txtCredit.Text.Trim();
                    }
                    if (txtCustCredit.Text.Trim() == "")
                    {
                        custcredit = "0.00";
                    }
                    else
                    {
                        custcredit = txtCustCredit.Text.Trim();
                    }
                    if (txtCheque.Text.Trim() == "")
                    {
                        cheque1 = "0.00";
                    }
                    else
                    {
                        cheque1 = txtCheque.Text.Trim();
                    }
                    if (txtTAmt.Text.Trim() == "")
                    {
                        tranamt = "0.00";
                    }
                    else
                    {
                        tranamt = txtTAmt.Text.Trim();
                    }
                    settamount = (Convert.ToDouble(tranamt) + Convert.ToDouble(cheque1) + Convert.ToDouble(ccredit) + Convert.ToDouble(cashpayment)).ToString();
                }
                else
                {
                    settmode = "";
                    settamount = "0.00";
                    cashpayment = "0.00";
                    ccredit = "0.00";
                    custcredit = "0.00";
                    cheque1 = "0.00";
                    tranamt = "0.00";
                    bchand1 = "0.00";
                }
            }
            else if (cmbSMode.Text.Trim().Equals("Cash", StringComparison.InvariantCultureIgnoreCase)) //for cash
            {
                billstatus = "Paid";
                settmode = cmbSMode.Text.Trim();
                cashpayment = txtTSBAmt.Text.Trim();
                bchand1 = txtTSBAmt.Text.Trim();
                ccredit = "0.00";
                custcredit = "0.00";
                cheque = 0.00;
                tranamt = "0.00";
                llcard = "0.00";
                offer = "0.00";
                membercredit = "0.00";
                mpcredit = "0.00";
                staffcredit = "0.00";
                pbcoupon = "0.00";
                acr = "0.00";
                settamount = txtTSBAmt.Text.Trim();
            }
            else if (cmbSMode.Text.Trim().Equals("Cheque", StringComparison.InvariantCultureIgnoreCase)) //for cheque
            {
                billstatus = "Paid";
                settmode = cmbSMode.Text.Trim();
                cheque = Convert.ToDouble(txtTSBAmt.Text.Trim());
                settamount = txtTSBAmt.Text.Trim();
                bchand1 = "0.00";
                cashpayment = "0.00";
                custcredit = "0.00";
                ccredit = "0.00";
                tranamt = "0.00";
                llcard = "0.00";
                membercredit = "0.00";
                mpcredit = "0.00";
                staffcredit = "0.00";
                pbcoupon = "0.00";
                acr = "0.00";
                offer = "0.00";
            }
            else if (cmbSMode.Text.Trim().Equals("Credit/Debit Card", StringComparison.InvariantCultureIgnoreCase)) //for debit/credit card
            {
                billstatus = "Paid";
                settmode = cmbSMode.Text.Trim();
                ccredit = txtTSBAmt.Text.Trim();
                settamount = txtTSBAmt.Text.Trim();
                bchand1 = "0.00";
                cashpayment = "0.00";
                custcredit = "0.00";
                cheque = 0.00;
                tranamt = "0.00";
                llcard = "0.00";
                membercredit = "0.00";
                mpcredit = "0.00";
                staffcredit = "0.00";
                pbcoupon = "0.00";
                acr = "0.00";
                offer = "0.00";
            }
            else if (cmbSMode.Text.Trim().Equals("Loyality Card", StringComparison.InvariantCultureIgnoreCase)) //for loylaity card
            {
                billstatus = "Paid";
                settmode = cmbSMode.Text.Trim();
                ccredit = "0.00";
                settamount = txtTSBAmt.Text.Trim();
                bchand1 = "0.00";
                cashpayment = "0.00";
                custcredit = "0.00";
                cheque = 0.00;
                tranamt = "0.00";
                llcard = txtTSBAmt.Text.Trim();
                membercredit = "0.00";
                mpcredit = "0.00";
                staffcredit = "0.00";
                pbcoupon = "0.00";
                acr = "0.00";
                offer = "0.00";
            }
            else if (cmbSMode.Text.Trim().Equals("ACR", StringComparison.InvariantCultureIgnoreCase)) //for ACR
            {
                billstatus = "Paid";
                settmode = cmbSMode.Text.Trim();
                ccredit = "0.00";
                settamount = txtTSBAmt.Text.Trim();
                bchand1 = "0.00";
                cashpayment = "0.00";
                custcredit = "0.00";
                cheque = 0.00;
                tranamt = "0.00";
                llcard = "0.00";
                membercredit = "0.00";
                mpcredit = "0.00";
                staffcredit = "0.00";
                pbcoupon = "0.00";
                acr = txtTSBAmt.Text.Trim();
                offer = "0.00";
            }
            else if (getsettmode.Equals("U - PAID BY COUPONS", StringComparison.InvariantCultureIgnoreCase))
            {
                billstatus = "Paid";
                settmode = cmbSMode.Text.Trim();
                ccredit = "0.00";
                settamount = txtTSBAmt.Text.Trim();
                bchand1 = "0.00";
                cashpayment = "0.00";
                custcredit = "0.00";
                cheque = 0.00;
                tranamt = "0.00";
                llcard = "0.00";
                membercredit = "0.00";
                mpcredit = "0.00";
                staffcredit = "0.00";
                pbcoupon = txtTSBAmt.Text.Trim();
                acr = "0.00";
                offer = "0.00";
            }
            else if (getsettmode.Equals("B - BANK TRANSFER", StringComparison.InvariantCultureIgnoreCase))
            {
                billstatus = "Paid";
                settmode = cmbSMode.Text.Trim();
                ccredit = "0.00";
                settamount = txtTSBAmt.Text.Trim();
                bchand1 = "0.00";
                cashpayment = "0.00";
                custcredit = "0.00";
                cheque = 0.00;
                tranamt = txtTSBAmt.Text.Trim();
                llcard = "0.00";
                membercredit = "0.00";
                mpcredit = "0.00";
                staffcredit = "0.00";
                pbcoupon = "0.00";
                acr = "0.00";
            }
            else //for credit 
            {
                billstatus = "Pending";
                settmode = cmbSMode.Text.Trim();
                custcredit = txtTSBAmt.Text.Trim();
                settamount = txtTSBAmt.Text.Trim();
                bchand1 = "0.00";
                cashpayment = "0.00";
                ccredit = "0.00";
                cheque = 0.00;
                tranamt = "0.00";
                llcard = "0.00";
                membercredit = "0.00";
                mpcredit = "0.00";
                staffcredit = "0.00";
                pbcoupon = "0.00";
                acr = "0.00";
                offer = "0.00";
            }

            //for updating settlement mode
            if (settmode == "Credit" || settmode == "ACR")
            {
                arsettmode = settmode;
            }
            else
            {
                arsettmode = "CashHand";
            }

            if (String.IsNullOrEmpty(cmbSMode.Text.Trim()) && chkMSMode.Checked == true)
            {
                checksettmode = "Mul Sett";
            }
            else if (cmbSMode.Text.Trim() != null && chkMSMode.Checked == false)
            {
                checksettmode = cmbSMode.Text.Trim();
            }
            else if (cmbSMode.Text.Trim() != null && chkMSMode.Checked == true)
            {
                checksettmode = "Mul Sett";
            }
            try
            {
                if (dataGridView1.Rows.Count == 1)
                {
                    if (String.IsNullOrEmpty(cmbSMode.Text.Trim()) && chkMSMode.Checked == false)
                    {
                        MessageBox.Show("Please select settlement Mode");
                    }
                    else if (String.IsNullOrEmpty(cmbSMode.Text.Trim()) && chkMSMode.Checked == true)
                    {
                        con.Open();
                        Boolean found = false;
                        string qu = "select Bill_No from APOS_BillPrint where Bill_No=@Bill_No and Bill_Status='Pending' and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                        cmd = new SqlCommand(qu, con);
                        cmd.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@Location", defloc);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        SqlDataReader oRst = null;
                        oRst = cmd.ExecuteReader();
                        found = (oRst != null && oRst.HasRows);
                        con.Close();
                        if (found)
                        {
                            string querM = "select Date from APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                            da = new SqlDataAdapter(querM, con);
                            da.SelectCommand.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                            da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            ds = new DataSet();
                            da.Fill(ds, "APOS_BillPrint");
                            if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                bdate = ds.Tables["APOS_BillPrint"].Rows[0]["Date"].ToString();
                            }
                            string dbupdate11 = "update APOS_DayBook_Management set Settlement_Mode=@Settlement_Mode,Cash=@Cash,CBCard=@CBCard,Cheque=@Cheque,Credit=@Credit,Transfer_Amt=@Transfer_Amt,ACR=@ACR,Loyalty_Card=@Loyalty_Card,Wallet='0.00',Amount=@Amount,Pay_Amount='0.00',Status='Paid' where Narration=@Narration and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                            cmd = new SqlCommand(dbupdate11, con);
                            cmd.Parameters.AddWithValue("@Settlement_Mode", settmode);
                            cmd.Parameters.AddWithValue("@Cash", cashpayment);
                            cmd.Parameters.AddWithValue("@CBCard", ccredit);
                            cmd.Parameters.AddWithValue("@Cheque", cheque.ToString());
                            cmd.Parameters.AddWithValue("@Credit", custcredit);
                            cmd.Parameters.AddWithValue("@Transfer_Amt", tranamt);
                            cmd.Parameters.AddWithValue("@ACR", acr ?? "");
                            cmd.Parameters.AddWithValue("@Loyalty_Card", llcard ?? "");
                            cmd.Parameters.AddWithValue("@Amount", settamount);
                            cmd.Parameters.AddWithValue("@Narration", cmbBillNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                            cmd.Parameters.AddWithValue("@Location", defloc);
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                            string dbupdate1 = "update APOS_BillPrint set Sett_Mode=@Sett_Mode,Sett_Type='Bill',Sett_BillAmt=@Sett_BillAmt,Cash=@Cash,Credit_Card=@Credit_Card,Cust_Credit=@Cust_Credit,Cheque=@Cheque,Cheque_No=@Cheque_No,CBank_Name=@CBank_Name,Transfer_Amt=@Transfer_Amt,Loyality_Card=@Loyality_Card,ACR=@ACR,Paid_Coupon=@Paid_Coupon,Card_No=@Card_No,TBank_Name=@TBank_Name,Sett_Date=Convert(DateTime,@Sett_Date,103),Remark=@Remark,Bill_Status=@Bill_Status where Bill_No=@Bill_No and Location=@Location and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                            cmd = new SqlCommand(dbupdate1, con);
                            cmd.Parameters.AddWithValue("@Sett_Mode", settmode);
                            cmd.Parameters.AddWithValue("@Sett_BillAmt", settamount);
                            cmd.Parameters.AddWithValue("@Cash", cashpayment);
                            cmd.Parameters.AddWithValue("@Credit_Card", ccredit);
                            cmd.Parameters.AddWithValue("@Cust_Credit", custcredit);
                            cmd.Parameters.AddWithValue("@Cheque", cheque.ToString());
                            cmd.Parameters.AddWithValue("@Cheque_No", txtChequeNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@CBank_Name", cmbCBank.Text.Trim());
                            cmd.Parameters.AddWithValue("@Transfer_Amt", tranamt);
                            cmd.Parameters.AddWithValue("@Loyality_Card", llcard ?? "");
                            cmd.Parameters.AddWithValue("@ACR", acr ?? "");
                            cmd.Parameters.AddWithValue("@Paid_Coupon", pbcoupon ?? "");
                            cmd.Parameters.AddWithValue("@Card_No", label42.Text.Trim());
                            cmd.Parameters.AddWithValue("@TBank_Name", cmbTBName.Text.Trim());
                            cmd.Parameters.AddWithValue("@Sett_Date", datefield);
                            cmd.Parameters.AddWithValue("@Remark", txtRemark.Text.Trim());
                            cmd.Parameters.AddWithValue("@Bill_Status", billstatus);
                            cmd.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@Location", defloc);
                            cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                            string dbupdate2 = "update APOS_Billing set Bill_Status=@Bill_Status where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                            cmd = new SqlCommand(dbupdate2, con);
                            cmd.Parameters.AddWithValue("@Bill_Status", billstatus);
                            cmd.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                            cmd.Parameters.AddWithValue("@Location", defloc);
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                            string dbupdate3 = "update APOS_CustBill set Cust_Code=@Cust_Code,Cust_Name=@Cust_Name where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                            cmd = new SqlCommand(dbupdate3, con);
                            cmd.Parameters.AddWithValue("@Cust_Code", cmbCCode.Text.Trim());
                            cmd.Parameters.AddWithValue("@Cust_Name", txtCName.Text.Trim());
                            cmd.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                            cmd.Parameters.AddWithValue("@Location", defloc);
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                            string upquery = "update APOS_Customer set Value=@Value where Cust_Code=@Cust_Code";
                            cmd = new SqlCommand(upquery, con);
                            cmd.Parameters.AddWithValue("@Value", Convert.ToString(setmemval) ?? "");
                            cmd.Parameters.AddWithValue("@Cust_Code", cmbCCode.Text.Trim());
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                            if (cmbSMode.Text.Trim().Equals("Credit", StringComparison.InvariantCultureIgnoreCase) || cmbSMode.Text.Trim().Equals("ACR", StringComparison.InvariantCultureIgnoreCase) || String.IsNullOrEmpty(cmbSMode.Text.Trim()))
                            {
                                con.Open();
                                string querm = "select AR_ReceiptNo from APOS_AR_CustSettlement where AR_ReceiptNo=@AR_ReceiptNo and Session=@Session and POS_Code=@POS_Code and Firm=@Firm";
                                cmd = new SqlCommand(querm, con);
                                cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbBillNo.Text.Trim());
                                cmd.Parameters.AddWithValue("@Session", session);
                                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                SqlDataReader oRst1 = cmd.ExecuteReader();
                                bool found1 = (oRst1 != null && oRst1.HasRows);
                                con.Close();
                                if (found1)
                                {
                                    string updq = "update APOS_AR_CustSettlement set Status=@Status,Cust_Code=@Cust_Code,Cust_Name=@Cust_Name,Cash_Amt=@Cash_Amt,CrCard_Amt=@CrCard_Amt,Cheque_Amt=@Cheque_Amt,Credit_Amt=@Credit_Amt,Transfer_Amt=@Transfer_Amt,Settlement_Mode=@Settlement_Mode,Loyality_Card=@Loyality_Card,ACR=@ACR,Paid_Coupon=@Paid_Coupon,DR=@DR,CR=@CR where AR_ReceiptNo=@AR_ReceiptNo and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                                    cmd = new SqlCommand(updq, con);
                                    cmd.Parameters.AddWithValue("@Status", billstatus);
                                    cmd.Parameters.AddWithValue("@Cust_Code", cmbCCode.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Cust_Name", txtCName.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Cash_Amt", cashpayment);
                                    cmd.Parameters.AddWithValue("@CrCard_Amt", ccredit);
                                    cmd.Parameters.AddWithValue("@Cheque_Amt", cheque.ToString());
                                    cmd.Parameters.AddWithValue("@Credit_Amt", custcredit);
                                    cmd.Parameters.AddWithValue("@Transfer_Amt", tranamt);
                                    cmd.Parameters.AddWithValue("@Settlement_Mode", arsettmode);
                                    cmd.Parameters.AddWithValue("@Loyality_Card", llcard ?? "");
                                    cmd.Parameters.AddWithValue("@ACR", acr ?? "");
                                    cmd.Parameters.AddWithValue("@Paid_Coupon", pbcoupon ?? "");
                                    cmd.Parameters.AddWithValue("@DR", custcredit);
                                    cmd.Parameters.AddWithValue("@CR", (Convert.ToDouble(cashpayment) + Convert.ToDouble(ccredit) + Convert.ToDouble(cheque) + Convert.ToDouble(tranamt) + Convert.ToDouble(llcard)).ToString("0.00"));
                                    cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbBillNo.Text.Trim());
                                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                    cmd.Parameters.AddWithValue("@Session", session);
                                    cmd.Parameters.AddWithValue("@Firm", firm);
                                    con.Open();
                                    cmd.ExecuteNonQuery();
                                    con.Close();
                                }
                                else
                                {
                                    string ins = "insert into APOS_AR_CustSettlement(AR_ReceiptNo,Cust_Code,Cust_Name,Settlement_Mode,Received_Date,Cash_Amt,CrCard_Amt,Cheque_Amt,Credit_Amt,Transfer_Amt,ACR,Member_Credit,MemParty_Credit,Staff_Credit,Paid_Coupon,Loyality_Card,Wallet,Offer,VAT,Round_Value,Status,Type,DR,CR,POS_Code,Location,Session,Firm)values" +
                                   "(@AR_ReceiptNo,@Cust_Code,@Cust_Name,@Settlement_Mode,@Received_Date,@Cash_Amt,@CrCard_Amt,@Cheque_Amt,@Credit_Amt,@Transfer_Amt,@ACR,@Member_Credit,@MemParty_Credit,@Staff_Credit,@Paid_Coupon,@Loyality_Card,@Wallet,@Offer,@VAT,@Round_Value,@Status,@Type,@DR,@CR,@POS_Code,@Location,@Session,@Firm)";
                                    cmd = new SqlCommand(ins, con);
                                    cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbBillNo.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Cust_Code", cmbCCode.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Cust_Name", txtCName.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Settlement_Mode", cmbSMode.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Received_Date", Convert.ToDateTime(dateTimePicker1.Text));
                                    cmd.Parameters.AddWithValue("@Cash_Amt", cashpayment);
                                    cmd.Parameters.AddWithValue("@CrCard_Amt", ccredit);
                                    cmd.Parameters.AddWithValue("@Cheque_Amt", cheque);
                                    cmd.Parameters.AddWithValue("@Credit_Amt", custcredit);
                                    cmd.Parameters.AddWithValue("@Transfer_Amt", tranamt);
                                    cmd.Parameters.AddWithValue("@ACR", acr);
                                    cmd.Parameters.AddWithValue("@Member_Credit", membercredit);
                                    cmd.Parameters.AddWithValue("@MemParty_Credit", mpcredit);
                                    cmd.Parameters.AddWithValue("@Staff_Credit", staffcredit);
                                    cmd.Parameters.AddWithValue("@Paid_Coupon", pbcoupon);
                                    cmd.Parameters.AddWithValue("@Loyality_Card", llcard);
                                    cmd.Parameters.AddWithValue("@Wallet", "0.00");
                                    cmd.Parameters.AddWithValue("@Offer", "0.00");
                                    cmd.Parameters.AddWithValue("@VAT", "0.00");
                                    cmd.Parameters.AddWithValue("@Round_Value", "0.00");
                                    cmd.Parameters.AddWithValue("@Status", billstatus);
                                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                    cmd.Parameters.AddWithValue("@Location", defloc);
                                    cmd.Parameters.AddWithValue("@Session", session);
                                    cmd.Parameters.AddWithValue("@Firm", firm);
                                    cmd.Parameters.AddWithValue("@Type", "AR");
                                    cmd.Parameters.AddWithValue("@DR", custcredit);
                                    cmd.Parameters.AddWithValue("@CR", (Convert.ToDouble(cashpayment) + Convert.ToDouble(ccredit) + Convert.ToDouble(cheque) + Convert.ToDouble(tranamt) + Convert.ToDouble(llcard)).ToString("0.00"));
                                    con.Open();
                                    cmd.ExecuteNonQuery();
                                    con.Close();
                                }
                            }
                            else
                            {
                                con.Open();
                                string querm = "select AR_ReceiptNo from APOS_AR_CustSettlement where AR_ReceiptNo=@AR_ReceiptNo and Session=@Session and POS_Code=@POS_Code and Firm=@Firm";
                                cmd = new SqlCommand(querm, con);
                                cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbBillNo.Text.Trim());
                                cmd.Parameters.AddWithValue("@Session", session);
                                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                SqlDataReader oRst1 = cmd.ExecuteReader();
                                bool found1 = (oRst1 != null && oRst1.HasRows);
                                con.Close();
                                if (found1)
                                {
                                    string ins2 = "delete from  APOS_AR_CustSettlement where AR_ReceiptNo=@AR_ReceiptNo and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                                    cmd = new SqlCommand(ins2, con);
                                    cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbBillNo.Text.Trim());
                                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                    cmd.Parameters.AddWithValue("@Session", session);
                                    cmd.Parameters.AddWithValue("@Firm", firm);
                                    con.Open();
                                    cmd.ExecuteNonQuery();
                                    con.Close();
                                }
                            }
                            MessageBox.Show("Bill Settled Successfully");
                            txtGrossPay.Text = "";
                            txtBalAmt.Text = "";
                            cmbSMode.Text = "";
                            cmbCCode.Text = "";
                            txtCName.Text = "";
                            txtChequeNo.Text = "";
                            cmbCBank.Text = "";
                            txtTAmt.Text = "";
                            cmbTBName.Text = "";
                            txtRemark.Text = "";
                            cmbCCode.Text = "";
                            txtCName.Text = "";
                            txtCash.Text = "";
                            txtCredit.Text = "";
                            txtCustCredit.Text = "";
                            txtCheque.Text = "";
                            cmbBillNo.Text = "";
                            txtSAmt.Text = "0.00";
                            txtTSBAmt.Text = "0.00";
                            label42.Text = "";
                            label43.Text = "";
                            chkMSMode.Checked = false;
                            dataGridView1.Rows.Clear();
                            if (userlevel == "T")
                            {
                                string query333 = "select distinct Bill_No from APOS_BillPrint where POS_Code=@POS_Code and Sett_Type='Bill' and Bill_Status='Pending' and Location=@Location and Session=@Session and Firm=@Firm";
                                da = new SqlDataAdapter(query333, con);
                                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                                da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                ds = new DataSet();
                                da.Fill(ds, "APOS_BillPrint");
                                if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                                {
                                    cmbBillNo.DataSource = ds.Tables["APOS_BillPrint"];
                                    cmbBillNo.DisplayMember = "Bill_No";
                                    cmbBillNo.SelectedIndex = -1;
                                }
                            }
                            else
                            {
                                string query3 = "select distinct Bill_No from APOS_BillPrint where POS_Code=@POS_Code and Sett_Type= 'Bill' and Bill_Status='Pending' and Date=Convert(DateTime,@Date,103) and Location=@Location and Session=@Session and Firm=@Firm";
                                da = new SqlDataAdapter(query3, con);
                                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                                da.SelectCommand.Parameters.AddWithValue("@Date", datefield);
                                da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                ds = new DataSet();
                                da.Fill(ds, "APOS_BillPrint");

                                if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                                {
                                    cmbBillNo.DataSource = ds.Tables["APOS_BillPrint"];
                                    cmbBillNo.DisplayMember = "Bill_No";
                                    cmbBillNo.SelectedIndex = -1;
                                }
                            }
                        }
                        if (!found)
                        {
                            MessageBox.Show("Bill No. does not Exist");
                        }

                    }
                    else
                    {
                        con.Open();
                        Boolean found = false;
                        string qu = "select Bill_No from APOS_BillPrint where Bill_No=@Bill_No and Bill_Status='Pending' and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                        cmd = new SqlCommand(qu, con);
                        cmd.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@Location", defloc);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        SqlDataReader oRst = null;
                        oRst = cmd.ExecuteReader();
                        found = (oRst != null && oRst.HasRows);
                        con.Close();
                        if (found)
                        {
                            string querM = "select Date from APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                            da = new SqlDataAdapter(querM, con);
                            da.SelectCommand.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                            da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            ds = new DataSet();
                            da.Fill(ds, "APOS_BillPrint");
                            if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                bdate = ds.Tables["APOS_BillPrint"].Rows[0]["Date"].ToString();
                            }
                            string dbupdate11 = "update APOS_DayBook_Management set Settlement_Mode=@Settlement_Mode,Cash=@Cash,CBCard=@CBCard,Cheque=@Cheque,Credit=@Credit,Transfer_Amt=@Transfer_Amt,ACR=@ACR,Loyalty_Card=@Loyalty_Card,Wallet='0.00',Amount=@Amount,Pay_Amount='0.00',Status='Paid' where Narration=@Narration and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                            cmd = new SqlCommand(dbupdate11, con);
                            cmd.Parameters.AddWithValue("@Settlement_Mode", settmode);
                            cmd.Parameters.AddWithValue("@Cash", cashpayment);
                            cmd.Parameters.AddWithValue("@CBCard", ccredit);
                            cmd.Parameters.AddWithValue("@Cheque", cheque.ToString());
                            cmd.Parameters.AddWithValue("@Credit", custcredit);
                            cmd.Parameters.AddWithValue("@Transfer_Amt", tranamt);
                            cmd.Parameters.AddWithValue("@ACR", acr ?? "");
                            cmd.Parameters.AddWithValue("@Loyalty_Card", llcard ?? "");
                            cmd.Parameters.AddWithValue("@Amount", settamount);
                            cmd.Parameters.AddWithValue("@Narration", cmbBillNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                            cmd.Parameters.AddWithValue("@Location", defloc);
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                            string dbupdate1 = "update APOS_BillPrint set Voucher_No=@Voucher_No,Sett_Mode=@Sett_Mode,Sett_Type='Bill',Sett_BillAmt=@Sett_BillAmt,Cash=@Cash,Credit_Card=@Credit_Card,Cust_Credit=@Cust_Credit,Cheque=@Cheque,Cheque_No=@Cheque_No,CBank_Name=@CBank_Name,Transfer_Amt=@Transfer_Amt,Loyality_Card=@Loyality_Card,ACR=@ACR,Paid_Coupon=@Paid_Coupon,Card_No=@Card_No,TBank_Name=@TBank_Name,Sett_Date=Convert(DateTime,@Sett_Date,103),Remark=@Remark,Bill_Status=@Bill_Status where Bill_No=@Bill_No and Location=@Location and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                            cmd = new SqlCommand(dbupdate1, con);
                            cmd.Parameters.AddWithValue("@Voucher_No", txtVoucher.Text.Trim());
                            cmd.Parameters.AddWithValue("@Sett_Mode", settmode);
                            cmd.Parameters.AddWithValue("@Sett_BillAmt", settamount);
                            cmd.Parameters.AddWithValue("@Cash", cashpayment);
                            cmd.Parameters.AddWithValue("@Credit_Card", ccredit);
                            cmd.Parameters.AddWithValue("@Cust_Credit", custcredit);
                            cmd.Parameters.AddWithValue("@Cheque", cheque.ToString());
                            cmd.Parameters.AddWithValue("@Cheque_No", txtChequeNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@CBank_Name", cmbCBank.Text.Trim());
                            cmd.Parameters.AddWithValue("@Transfer_Amt", tranamt);
                            cmd.Parameters.AddWithValue("@Loyality_Card", llcard ?? "");
                            cmd.Parameters.AddWithValue("@ACR", acr ?? "");
                            cmd.Parameters.AddWithValue("@Paid_Coupon", pbcoupon ?? "");
                            cmd.Parameters.AddWithValue("@Card_No", label42.Text.Trim());
                            cmd.Parameters.AddWithValue("@TBank_Name", cmbTBName.Text.Trim());
                            cmd.Parameters.AddWithValue("@Sett_Date", datefield);
                            cmd.Parameters.AddWithValue("@Remark", txtRemark.Text.Trim());
                            cmd.Parameters.AddWithValue("@Bill_Status", billstatus);
                            cmd.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@Location", defloc);
                            cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                            string dbupdate2 = "update APOS_Billing set Bill_Status=@Bill_Status where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session";
                            cmd = new SqlCommand(dbupdate2, con);
                            cmd.Parameters.AddWithValue("@Bill_Status", billstatus);
                            cmd.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                            cmd.Parameters.AddWithValue("@Location", defloc);
                            cmd.Parameters.AddWithValue("@Session", session);
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                            string dbupdate3 = "update APOS_CustBill set Cust_Code=@Cust_Code,Cust_Name=@Cust_Name where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                            cmd = new SqlCommand(dbupdate3, con);
                            cmd.Parameters.AddWithValue("@Cust_Code", cmbCCode.Text.Trim());
                            cmd.Parameters.AddWithValue("@Cust_Name", txtCName.Text.Trim());
                            cmd.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                            cmd.Parameters.AddWithValue("@Location", defloc);
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                            string upquery = "update APOS_Customer set Value=@Value where Cust_Code=@Cust_Code";
                            cmd = new SqlCommand(upquery, con);
                            cmd.Parameters.AddWithValue("@Value", Convert.ToString(setmemval) ?? "");
                            cmd.Parameters.AddWithValue("@Cust_Code", cmbCCode.Text.Trim());
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                            if (cmbSMode.Text.Trim().Equals("Credit", StringComparison.InvariantCultureIgnoreCase) || cmbSMode.Text.Trim().Equals("ACR", StringComparison.InvariantCultureIgnoreCase) || String.IsNullOrEmpty(cmbSMode.Text.Trim()))
                            {
                                con.Open();
                                string querm = "select AR_ReceiptNo from APOS_AR_CustSettlement where AR_ReceiptNo=@AR_ReceiptNo and Session=@Session and POS_Code=@POS_Code and Firm=@Firm";
                                cmd = new SqlCommand(querm, con);
                                cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbBillNo.Text.Trim());
                                cmd.Parameters.AddWithValue("@Session", session);
                                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                SqlDataReader oRst1 = cmd.ExecuteReader();
                                bool found1 = (oRst1 != null && oRst1.HasRows);
                                con.Close();
                                if (found1)
                                {
                                    string updq = "update APOS_AR_CustSettlement set Status=@Status,Cust_Code=@Cust_Code,Cust_Name=@Cust_Name,Cash_Amt=@Cash_Amt,CrCard_Amt=@CrCard_Amt,Cheque_Amt=@Cheque_Amt,Credit_Amt=@Credit_Amt,Transfer_Amt=@Transfer_Amt,Settlement_Mode=@Settlement_Mode,Loyality_Card=@Loyality_Card,ACR=@ACR,Paid_Coupon=@Paid_Coupon,DR=@DR,CR=@CR where AR_ReceiptNo=@AR_ReceiptNo and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                                    cmd = new SqlCommand(updq, con);
                                    cmd.Parameters.AddWithValue("@Status", billstatus);
                                    cmd.Parameters.AddWithValue("@Cust_Code", cmbCCode.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Cust_Name", txtCName.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Cash_Amt", cashpayment);
                                    cmd.Parameters.AddWithValue("@CrCard_Amt", ccredit);
                                    cmd.Parameters.AddWithValue("@Cheque_Amt", cheque.ToString());
                                    cmd.Parameters.AddWithValue("@Credit_Amt", custcredit);
                                    cmd.Parameters.AddWithValue("@Transfer_Amt", tranamt);
                                    cmd.Parameters.AddWithValue("@Settlement_Mode", arsettmode);
                                    cmd.Parameters.AddWithValue("@Loyality_Card", llcard ?? "");
                                    cmd.Parameters.AddWithValue("@ACR", acr ?? "");
                                    cmd.Parameters.AddWithValue("@Paid_Coupon", pbcoupon ?? "");
                                    cmd.Parameters.AddWithValue("@DR", custcredit);
                                    cmd.Parameters.AddWithValue("@CR", (Convert.ToDouble(cashpayment) + Convert.ToDouble(ccredit) + Convert.ToDouble(cheque) + Convert.ToDouble(tranamt) + Convert.ToDouble(llcard)).ToString("0.00"));
                                    cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbBillNo.Text.Trim());
                                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                    cmd.Parameters.AddWithValue("@Session", session);
                                    cmd.Parameters.AddWithValue("@Firm", firm);
                                    con.Open();
                                    cmd.ExecuteNonQuery();
                                    con.Close();
                                }
                                else
                                {
                                    string ins = "insert into APOS_AR_CustSettlement(AR_ReceiptNo,Cust_Code,Cust_Name,Settlement_Mode,Received_Date,Cash_Amt,CrCard_Amt,Cheque_Amt,Credit_Amt,Transfer_Amt,ACR,Member_Credit,MemParty_Credit,Staff_Credit,Paid_Coupon,Loyality_Card,Wallet,Offer,VAT,Round_Value,Status,Type,DR,CR,POS_Code,Location,Session,Firm)values" +
                                   "(@AR_ReceiptNo,@Cust_Code,@Cust_Name,@Settlement_Mode,@Received_Date,@Cash_Amt,@CrCard_Amt,@Cheque_Amt,@Credit_Amt,@Transfer_Amt,@ACR,@Member_Credit,@MemParty_Credit,@Staff_Credit,@Paid_Coupon,@Loyality_Card,@Wallet,@Offer,@VAT,@Round_Value,@Status,@Type,@DR,@CR,@POS_Code,@Location,@Session,@Firm)";
                                    cmd = new SqlCommand(ins, con);
                                    cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbBillNo.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Cust_Code", cmbCCode.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Cust_Name", txtCName.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Settlement_Mode", cmbSMode.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Received_Date", Convert.ToDateTime(dateTimePicker1.Text));
                                    cmd.Parameters.AddWithValue("@Cash_Amt", cashpayment);
                                    cmd.Parameters.AddWithValue("@CrCard_Amt", ccredit);
                                    cmd.Parameters.AddWithValue("@Cheque_Amt", cheque);
                                    cmd.Parameters.AddWithValue("@Credit_Amt", custcredit);
                                    cmd.Parameters.AddWithValue("@Transfer_Amt", tranamt);
                                    cmd.Parameters.AddWithValue("@ACR", acr);
                                    cmd.Parameters.AddWithValue("@Member_Credit", membercredit);
                                    cmd.Parameters.AddWithValue("@MemParty_Credit", mpcredit);
                                    cmd.Parameters.AddWithValue("@Staff_Credit", staffcredit);
                                    cmd.Parameters.AddWithValue("@Paid_Coupon", pbcoupon);
                                    cmd.Parameters.AddWithValue("@Loyality_Card", llcard);
                                    cmd.Parameters.AddWithValue("@Wallet", "0.00");
                                    cmd.Parameters.AddWithValue("@Offer", "0.00");
                                    cmd.Parameters.AddWithValue("@VAT", "0.00");
                                    cmd.Parameters.AddWithValue("@Round_Value", "0.00");
                                    cmd.Parameters.AddWithValue("@Status", billstatus);
                                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                    cmd.Parameters.AddWithValue("@Location", defloc);
                                    cmd.Parameters.AddWithValue("@Session", session);
                                    cmd.Parameters.AddWithValue("@Firm", firm);
                                    cmd.Parameters.AddWithValue("@Type", "AR");
                                    cmd.Parameters.AddWithValue("@DR", custcredit);
                                    cmd.Parameters.AddWithValue("@CR", (Convert.ToDouble(cashpayment) + Convert.ToDouble(ccredit) + Convert.ToDouble(cheque) + Convert.ToDouble(tranamt) + Convert.ToDouble(llcard)).ToString("0.00"));
                                    con.Open();
                                    cmd.ExecuteNonQuery();
                                    con.Close();
                                }
                            }
                            else
                            {
                                con.Open();
                                string querm = "select AR_ReceiptNo from APOS_AR_CustSettlement where AR_ReceiptNo=@AR_ReceiptNo and Session=@Session and POS_Code=@POS_Code and Firm=@Firm";
                                cmd = new SqlCommand(querm, con);
                                cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbBillNo.Text.Trim());
                                cmd.Parameters.AddWithValue("@Session", session);
                                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                SqlDataReader oRst1 = cmd.ExecuteReader();
                                bool found1 = (oRst1 != null && oRst1.HasRows);
                                con.Close();
                                if (found1)
                                {
                                    string ins2 = "delete from  APOS_AR_CustSettlement where AR_ReceiptNo=@AR_ReceiptNo and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                                    cmd = new SqlCommand(ins2, con);
                                    cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbBillNo.Text.Trim());
                                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                    cmd.Parameters.AddWithValue("@Session", session);
                                    cmd.Parameters.AddWithValue("@Firm", firm);
                                    con.Open();
                                    cmd.ExecuteNonQuery();
                                    con.Close();
                                }
                            }
                            MessageBox.Show("Bill Settled Successfully");
                            txtGrossPay.Text = "";
                            txtBalAmt.Text = "";
                            cmbSMode.Text = "";
                            cmbCCode.Text = "";
                            txtCName.Text = "";
                            txtChequeNo.Text = "";
                            cmbCBank.Text = "";
                            txtTAmt.Text = "";
                            cmbTBName.Text = "";
                            txtRemark.Text = "";
                            cmbCCode.Text = "";
                            txtCName.Text = "";
                            txtCash.Text = "";
                            txtCredit.Text = "";
                            txtCustCredit.Text = "";
                            txtCheque.Text = "";
                            cmbBillNo.Text = "";
                            txtSAmt.Text = "0.00";
                            txtTSBAmt.Text = "0.00";
                            label42.Text = "";
                            label43.Text = "";
                            dataGridView1.Rows.Clear();
                            if (userlevel == "T")
                            {
                                string query4 = "select distinct Bill_No from APOS_BillPrint where POS_Code=@POS_Code and Sett_Type='Bill' and Bill_Status='Pending' and Location=@Location and Session=@Session and Firm=@Firm";
                                da = new SqlDataAdapter(query4, con);
                                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                                da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                ds = new DataSet();
                                da.Fill(ds, "APOS_BillPrint");

                                if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                                {
                                    cmbBillNo.DataSource = ds.Tables["APOS_BillPrint"];
                                    cmbBillNo.DisplayMember = "Bill_No";
                                    cmbBillNo.SelectedIndex = -1;
                                }
                            }
                            else
                            {
                                string query4 = "select distinct Bill_No from APOS_BillPrint where POS_Code=@POS_Code and Sett_Type='Bill' and Bill_Status='Pending' and Date=Convert(DateTime,@Date,103) and Location=@Location and Session=@Session and Firm=@Firm";
                                da = new SqlDataAdapter(query4, con);
                                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                                da.SelectCommand.Parameters.AddWithValue("@Date", datefield);
                                da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                ds = new DataSet();
                                da.Fill(ds, "APOS_BillPrint");

                                if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                                {
                                    cmbBillNo.DataSource = ds.Tables["APOS_BillPrint"];
                                    cmbBillNo.DisplayMember = "Bill_No";
                                    cmbBillNo.SelectedIndex = -1;
                                }
                            }
                        }
                        if (!found)
                        {
                            MessageBox.Show("Bill No. does not Exist");
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Grid View Must Contain one Record");
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message.ToString(), "Error 3685", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "Error 3689", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }
    }
}

/*
 * Builds the extras produced around a finished bill on the POS billing form: a UPI payment QR
 * image saved to disk, auto-coupons chosen from amount ranges in AUTO_COUPONRANGE and stored in
 * AUTO_COUPON, redemption marking of an entered coupon, and the SMS, WhatsApp-automation and
 * e-mail notices sent after billing. All these methods share the form's single SqlConnection con
 * and the reused da, ds, dt and cmd fields. The connection is opened only around each command
 * execution and closed again in finally blocks. The event handlers at the end open child forms
 * (payment mode, customer list, UOM and serial-number pickers) and pass them data through delegate
 * fields on those forms. Item adding goes through a billing time-window check before SEADD.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using Newtonsoft.Json;
using POS.Class;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO.Compression;
using System.Management;
using System.Security;
using System.Security.Cryptography;
using System.Web.UI;
using System.Windows.Forms;
using ZXing;
using ZXing.QrCode;
namespace POS
{
    public partial class POSBilling : Form
    {
        /// <summary>
        /// Renders a 250x250 UPI payment QR for the net amount in txtNAmount and saves it as a
        /// file. The file name is folder + getposcode + "-" + the bill number passed through
        /// REPLACEPATTERN.GetReplaceValue + "-" + session + "PQR.jpg". For example, POS "P1", a
        /// cleaned bill number "B12" and session "S1" give "P1-B12-S1PQR.jpg".
        /// </summary>
        private void GENERATEQRCODE()
        {
            try
            {
                // "ACCOUNT QR" builds the payee address from a bank account and IFSC code. Any
                // other defqr value uses a ready UPI id. Either way, nothing is written when the
                // needed field is empty.
                if (this.defqr.Equals("ACCOUNT QR"))
                {
                    if (!string.IsNullOrEmpty(this.accountno))
                    {
                        // The options are kept in the shared optionqrcode field. ECI is disabled
                        // and the character set is UTF-8.
                        this.optionqrcode = new QrCodeEncodingOptions
                        {
                            DisableECI = true,
                            CharacterSet = "UTF-8",
                            Width = 250,
                            Height = 250
                        };
                        BarcodeWriter barcodeWriter = new BarcodeWriter();
                        barcodeWriter.Format = BarcodeFormat.QR_CODE;

                        barcodeWriter.Options = this.optionqrcode;
                        BarcodeWriter barcodeWriter2 = new BarcodeWriter();
                        barcodeWriter2.Options = this.optionqrcode;
                        barcodeWriter2.Format = BarcodeFormat.QR_CODE;

                        Image image = new Bitmap(barcodeWriter2.Write("upi://pay?pa=" + this.accountno + "@" + this.ifsccode + ".ifsc.npci&pn=" + this.accountname + "&am=" + this.txtNAmount.Text.Trim() + "&tn=" + this.tranremark + "&cu=INR&mode=02"));
                        // qronnetworkpath "N" saves under the local path and any other value saves
                        // under networkpath. Each string is used as a prefix as it stands, so it
                        // must already end with a separator.
                        image.Save((this.qronnetworkpath.Equals("N") ? this.path : this.networkpath) + this.getposcode + "-" + REPLACEPATTERN.GetReplaceValue(this.txtBillNo.Text.Trim()) + "-" + this.session + "PQR.jpg");
                        // Disposing the bitmap frees its GDI handle once the file has been
                        // written.
                        image.Dispose();
                    }
                }
                else if (!string.IsNullOrEmpty(this.accountupi))
                {
                    this.optionqrcode = new QrCodeEncodingOptions
                    {
                        DisableECI = true,
                        CharacterSet = "UTF-8",
                        Width = 250,
                        Height = 250
                    };
                    BarcodeWriter barcodeWriter3 = new BarcodeWriter();
                    barcodeWriter3.Format = BarcodeFormat.QR_CODE;

                    barcodeWriter3.Options = this.optionqrcode;

                    // qrcodetext holds the full payload in a field. orgid and sign are appended
                    // only when their values are non-empty.
                    this.qrcodetext = "";
                    this.qrcodetext = "upi://pay?pa=" + this.accountupi + "&pn=" + this.accountname + "&am=" + this.txtNAmount.Text.Trim() + "&tn=" + this.tranremark + "&cu=INR&mode=02";
                    if (!string.IsNullOrEmpty(this.upiorgid))
                    {
                        this.qrcodetext = this.qrcodetext + "&orgid=" + this.upiorgid;
                    }
                    if (!string.IsNullOrEmpty(this.upiencodedsign))
                    {
                        this.qrcodetext = this.qrcodetext + "&sign=" + this.upiencodedsign;
                    }

                    BarcodeWriter barcodeWriter4 = new BarcodeWriter();
                    barcodeWriter4.Options = this.optionqrcode;
                    barcodeWriter4.Format = BarcodeFormat.QR_CODE;

                    Image image2 = new Bitmap(barcodeWriter4.Write(this.qrcodetext));
                    image2.Save((this.qronnetworkpath.Equals("N") ? this.path : this.networkpath) + this.getposcode + "-" + REPLACEPATTERN.GetReplaceValue(this.txtBillNo.Text.Trim()) + "-" + this.session + "PQR.jpg");
                    image2.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing folder or an unwritable file, is shown as ERROR
                // 6511 and no QR file is left for this bill.
                MessageBox.Show(ex.Message, "ERROR 6511", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Issues an auto-coupon for every active coupon range that the bill amount falls into,
        /// writing one AUTO_COUPON row per match with GU 'N'. percouamt ends holding the last
        /// matched range's coupon amount, or "0.00" when that range's detail query is empty. If no
        /// range matches, percouamt is left unchanged from before the call.
        /// </summary>
        private void GENERATECOUPON()
        {
            try
            {
                // coupnval "A" measures the bill as gross amount plus advance. Any other value
                // measures it by the text of txtTaxAmt.
                if (this.coupnval == "A")
                {
                    // Only ranges marked Active 'Y' whose EndDate is strictly after the bill date
                    // take part.
                    string text = "select MinAmount,MaxAmount from AUTO_COUPONRANGE where Active='Y' and EndDate>@EndDate";
                    this.da = new SqlDataAdapter(text, this.con);
                    this.da.SelectCommand.Parameters.AddWithValue("@EndDate", Convert.ToDateTime(this.date));
                    this.dt = new DataTable();
                    this.da.Fill(this.dt);
                    // Every row is tested, so overlapping ranges each produce their own coupon
                    // insert.
                    foreach (DataRow dr in this.dt.AsEnumerable())
                    {
                        this.couminvalue = dr["MinAmount"].ToString();
                        this.coumaxvalue = dr["MaxAmount"].ToString();
                        // Both bounds are inclusive. For example, gross 900 plus advance 100 gives
                        // 1000, which matches a 500 to 1000 range. An empty or non-numeric amount
                        // box throws FormatException, which is reported as ERROR 6632.
                        if (Convert.ToDouble(this.txtGAMT.Text.Trim()) + Convert.ToDouble(this.txtAdvAmt.Text.Trim()) >= Convert.ToDouble(this.couminvalue) && Convert.ToDouble(this.txtGAMT.Text.Trim()) + Convert.ToDouble(this.txtAdvAmt.Text.Trim()) <= Convert.ToDouble(this.coumaxvalue))
                        {
                            // Re-queries by the matched MinAmount and MaxAmount to get CouAmount
                            // and the coupon's validity dates. Only the first returned row is
                            // used.
                            string text2 = "select CouAmount,FromDate,ToDate from AUTO_COUPONRANGE where MinAmount=@MinAmount and MaxAmount=@MaxAmount and Active='Y' and EndDate>@EndDate";
                            this.da = new SqlDataAdapter(text2, this.con);
                            this.da.SelectCommand.Parameters.AddWithValue("@MinAmount", dr["MinAmount"]);
                            this.da.SelectCommand.Parameters.AddWithValue("@MaxAmount", dr["MaxAmount"]);
                            this.da.SelectCommand.Parameters.AddWithValue("@EndDate", Convert.ToDateTime(this.date));
                            this.ds = new DataSet();
                            this.da.Fill(this.ds, "AUTO_COUPONRANGE");
                            if (this.ds.Tables["AUTO_COUPONRANGE"].Rows.Count > 0)
                            {
                                this.percouamt = this.ds.Tables["AUTO_COUPONRANGE"].Rows[0]["couAmount"].ToString();
                                this.actcoufdate = this.ds.Tables["AUTO_COUPONRANGE"].Rows[0]["FromDate"].ToString();
                                this.actcoutdate = this.ds.Tables["AUTO_COUPONRANGE"].Rows[0]["ToDate"].ToString();
                                string text3 = "insert into AUTO_COUPON(Cust_Code,POS_Code,DPOS,CouponNo,BarCouponNo,BillNo,BillAmount,BillActAmount,CouponAmt,CouDate,ActFromDate,ActToDate,GU,Session,Firm)values(@Cust_Code,@POS_Code,@DPOS,@CouponNo,@BarCouponNo,@BillNo,@BillAmount,@BillActAmount,@CouponAmt,@CouDate,@ActFromDate,@ActToDate,@GU,@Session,@Firm)";
                                this.cmd = new SqlCommand(text3, this.con);
                                this.cmd.Parameters.AddWithValue("@Cust_Code", this.txtCustomer.Text.Trim());
                                this.cmd.Parameters.AddWithValue("@POS_Code", this.getposcode);
                                this.cmd.Parameters.AddWithValue("@DPOS", this.cmbPOS.Text.Trim());
                                // The coupon number is the bill number followed by the customer
                                // code after its first "G". For example, bill "B12" and customer
                                // "CG045" give "B12045". With no "G" in the code, IndexOf returns
                                // -1 and the whole code is appended.
                                this.cmd.Parameters.AddWithValue("@CouponNo", this.txtBillNo.Text.Trim() + this.txtCustomer.Text.Trim().Substring(this.txtCustomer.Text.Trim().IndexOf("G") + 1));
                                // This is the same coupon number wrapped in asterisks, for the
                                // barcode form.
                                this.cmd.Parameters.AddWithValue("@BarCouponNo", "*" + this.txtBillNo.Text.Trim() + this.txtCustomer.Text.Trim().Substring(this.txtCustomer.Text.Trim().IndexOf("G") + 1) + "*");
                                this.cmd.Parameters.AddWithValue("@BillNo", this.txtBillNo.Text.Trim());
                                // The stored BillAmount is the gross amount alone, even though the
                                // range test above also added the advance.
                                this.cmd.Parameters.AddWithValue("@BillAmount", this.txtGAMT.Text.Trim());
                                this.cmd.Parameters.AddWithValue("@BillActAmount", this.txtNAmount.Text.Trim());
                                this.cmd.Parameters.AddWithValue("@CouponAmt", this.percouamt);
                                this.cmd.Parameters.AddWithValue("@CouDate", Convert.ToDateTime(this.date));
                                // FromDate and ToDate round-trip through ToString and
                                // Convert.ToDateTime, so a null column fails the conversion and
                                // skips the insert.
                                this.cmd.Parameters.AddWithValue("@ActFromDate", Convert.ToDateTime(this.actcoufdate));
                                this.cmd.Parameters.AddWithValue("@ActToDate", Convert.ToDateTime(this.actcoutdate));
                                // GU 'N' marks the coupon as unused. UPDATECOUSTATUS later sets it
                                // to 'Y' when the coupon is redeemed.
                                this.cmd.Parameters.AddWithValue("@GU", "N");
                                this.cmd.Parameters.AddWithValue("@Session", this.session);
                                this.cmd.Parameters.AddWithValue("@Firm", this.firm);
                                // The connection is opened only for the insert. The adapter Fill
                                // calls open and close a closed connection on their own.
                                this.con.Open();
                                this.cmd.ExecuteNonQuery();
                                this.con.Close();
                            }
                            else
                            {
                                this.percouamt = "0.00";
                            }
                        }
                    }
                    // Returns here so the tax-amount branch below does not also issue coupons for
                    // the same bill.
                    return;
                }
                string text4 = "select MinAmount,MaxAmount from AUTO_COUPONRANGE where Active='Y' and EndDate>@EndDate";
                this.da = new SqlDataAdapter(text4, this.con);
                this.da.SelectCommand.Parameters.AddWithValue("@EndDate", Convert.ToDateTime(this.date));
                this.dt = new DataTable();
                this.da.Fill(this.dt);
                foreach (DataRow dr in this.dt.AsEnumerable())
                {
                    this.couminvalue = dr["MinAmount"].ToString();
                    this.coumaxvalue = dr["MaxAmount"].ToString();
                    // This branch is the same range test, applied to the tax amount alone.
                    if (Convert.ToDouble(this.txtTaxAmt.Text.Trim()) >= Convert.ToDouble(this.couminvalue) && Convert.ToDouble(this.txtTaxAmt.Text.Trim()) <= Convert.ToDouble(this.coumaxvalue))
                    {
                        string text5 = "select CouAmount,FromDate,ToDate from AUTO_COUPONRANGE where MinAmount=@MinAmount and MaxAmount=@MaxAmount and Active='Y' and EndDate>@EndDate";
                        this.da = new SqlDataAdapter(text5, this.con);
                        this.da.SelectCommand.Parameters.AddWithValue("@MinAmount", dr["MinAmount"]);
                        this.da.SelectCommand.Parameters.AddWithValue("@MaxAmount", dr["MaxAmount"]);
                        this.da.SelectCommand.Parameters.AddWithValue("@EndDate", Convert.ToDateTime(this.date));
                        this.ds = new DataSet();
                        this.da.Fill(this.ds, "AUTO_COUPONRANGE");
                        if (this.ds.Tables["AUTO_COUPONRANGE"].Rows.Count > 0)
                        {
                            this.percouamt = this.ds.Tables["AUTO_COUPONRANGE"].Rows[0]["couAmount"].ToString();
                            this.actcoufdate = this.ds.Tables["AUTO_COUPONRANGE"].Rows[0]["FromDate"].ToString();
                            this.actcoutdate = this.ds.Tables["AUTO_COUPONRANGE"].Rows[0]["ToDate"].ToString();
                            string text6 = "insert into AUTO_COUPON(Cust_Code,POS_Code,DPOS,CouponNo,BarCouponNo,BillNo,BillAmount,BillActAmount,CouponAmt,CouDate,ActFromDate,ActToDate,GU,Session,Firm)values(@Cust_Code,@POS_Code,@DPOS,@CouponNo,@BarCouponNo,@BillNo,@BillAmount,@BillActAmount,@CouponAmt,@CouDate,@ActFromDate,@ActToDate,@GU,@Session,@Firm)";
                            this.cmd = new SqlCommand(text6, this.con);
                            this.cmd.Parameters.AddWithValue("@Cust_Code", this.txtCustomer.Text.Trim());
                            this.cmd.Parameters.AddWithValue("@POS_Code", this.getposcode);
                            this.cmd.Parameters.AddWithValue("@DPOS", this.cmbPOS.Text.Trim());
                            this.cmd.Parameters.AddWithValue("@CouponNo", this.txtBillNo.Text.Trim() + this.txtCustomer.Text.Trim().Substring(this.txtCustomer.Text.Trim().IndexOf("G") + 1));
                            this.cmd.Parameters.AddWithValue("@BarCouponNo", "*" + this.txtBillNo.Text.Trim() + this.txtCustomer.Text.Trim().Substring(this.txtCustomer.Text.Trim().IndexOf("G") + 1) + "*");
                            this.cmd.Parameters.AddWithValue("@BillNo", this.txtBillNo.Text.Trim());
                            // In this branch BillAmount records the tax amount instead of the
                            // gross amount.
                            this.cmd.Parameters.AddWithValue("@BillAmount", this.txtTaxAmt.Text.Trim());
                            this.cmd.Parameters.AddWithValue("@BillActAmount", this.txtNAmount.Text.Trim());
                            this.cmd.Parameters.AddWithValue("@CouponAmt", this.percouamt);
                            this.cmd.Parameters.AddWithValue("@CouDate", Convert.ToDateTime(this.date));
                            this.cmd.Parameters.AddWithValue("@ActFromDate", Convert.ToDateTime(this.actcoufdate));
                            this.cmd.Parameters.AddWithValue("@ActToDate", Convert.ToDateTime(this.actcoutdate));
                            this.cmd.Parameters.AddWithValue("@GU", "N");
                            this.cmd.Parameters.AddWithValue("@Session", this.session);
                            this.cmd.Parameters.AddWithValue("@Firm", this.firm);
                            this.con.Open();
                            this.cmd.ExecuteNonQuery();
                            this.con.Close();
                        }
                        else
                        {
                            this.percouamt = "0.00";
                        }
                    }
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 6628", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex2)
            {
                MessageBox.Show(ex2.Message, "ERROR 6632", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // The finally block closes the connection even when an insert fails after Open.
                this.con.Close();
            }
        }

        /// <summary>
        /// Redeems the coupon typed into txtCOUCODE. It sets GU 'Y' and records the redeeming bill
        /// number and date. A blank box does nothing.
        /// </summary>
        private void UPDATECOUSTATUS()
        {
            try
            {
                if (!string.IsNullOrEmpty(this.txtCOUCODE.Text.Trim()))
                {
                    // The match needs coupon number, session and firm together. An unknown code
                    // updates zero rows and raises no error.
                    string text = "update AUTO_COUPON set GU='Y',ABillNo=@ABillNo,ABillDate=@ABillDate where CouponNo=@CouponNo and Session=@Session and Firm=@Firm";
                    this.cmd = new SqlCommand(text, this.con);
                    this.cmd.Parameters.AddWithValue("@ABillNo", this.txtBillNo.Text.Trim());
                    this.cmd.Parameters.AddWithValue("@ABillDate", Convert.ToDateTime(this.date));
                    this.cmd.Parameters.AddWithValue("@CouponNo", this.txtCOUCODE.Text.Trim());
                    this.cmd.Parameters.AddWithValue("@Session", this.session);
                    this.cmd.Parameters.AddWithValue("@Firm", this.firm);
                    this.con.Open();
                    this.cmd.ExecuteNonQuery();
                    this.con.Close();
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 6660", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex2)
            {
                MessageBox.Show(ex2.Message, "ERROR 6664", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                this.con.Close();
            }
        }

        /// <summary>
        /// Sends the post-bill notices and records the card-points message. The order is the admin
        /// amount message, then the customer amount, bill, points-earned, points-redeemed and
        /// card-points messages, then the e-mail bill. Each customer message needs a contact
        /// number, its own "Y" flag and sendcustsms equal to "True".
        /// </summary>
        private void GETSSMS()
        {
            try
            {
                // Form values are copied into locals and fields before getClear runs. Every send
                // below therefore uses what the controls held before that call.
                this.gmbno = this.txtContactNo.Text.Trim();
                string s = "0";

                string s2 = "0";
                double num2 = 0.0;
                string spntval = this.calpoint.ToString("0.00");
                string sdpntval = this.txtDPoint.Text.Trim();
                string custnm = this.txtCustName.Text.Trim();
                string billno = this.txtBillNo.Text.Trim();
                string emailid = this.txtEMAILID.Text.Trim();
                string custcard = this.txtCard.Text.Trim();
                num2 = this.currpoint;
                s = this.totalpoint;
                string posgcode = this.getposcode;
                s2 = this.txtGAMT.Text.Trim();
                this.sendcustsms = this.custsms;

                // getClear must stay after the snapshot above. Moving it earlier would make the
                // sends read whatever state it leaves.
                this.getClear();
                // The admin amount message goes to OPHNO and does not depend on the customer's
                // contact number.
                if (this.smsadmamt == "Y")
                {
                    // defmsgtype picks the channel for each message. "Whats App Automation" uses
                    // the WHATSAPPAUTOMATION class, and any other value uses the matching SMS
                    // sender class.
                    if (defmsgtype.Equals("Whats App Automation"))
                    {
                        POS.Class.WHATSAPPAUTOMATION.SendAmtAdminSms(custnm, this.OPHNO, billno, s2, defmsgtype, firm, session);
                    }
                    else
                    {
                        SENDSMSAMTADMIN.SendSms(custnm, this.OPHNO, billno, s2, defmsgtype, firm, session);
                    }
                }
                // Every customer message, and the card-points record, is skipped when the contact
                // number is blank.
                if (!string.IsNullOrEmpty(this.gmbno))
                {
                    if (this.smsamt == "Y" && this.sendcustsms == "True")
                    {
                        if (defmsgtype.Equals("Whats App Automation"))
                        {
                            POS.Class.WHATSAPPAUTOMATION.SendAmtSms(custnm, this.gmbno, billno, s2, defmsgtype, firm, session);
                        }
                        else
                        {
                            SENDSMSAMT.SendSms(custnm, this.gmbno, billno, s2, defmsgtype, firm, session);
                        }

                    }
                    if (this.smsbill == "Y" && this.sendcustsms == "True")
                    {
                        if (defmsgtype.Equals("Whats App Automation"))
                        {
                            POS.Class.WHATSAPPAUTOMATION.SendSms(custnm, this.gmbno, defmsgtype, firm, session);
                        }
                        else
                        {
                            SENDSMS.SendSms(custnm, this.gmbno, defmsgtype, firm, session);
                        }

                    }
                    // spntval comes from calpoint formatted as "0.00", so it is never empty. A
                    // value such as 0.004 becomes "0.00" and no points message is sent.
                    if (this.spoint == "Y" && this.sendcustsms == "True" && !string.IsNullOrEmpty(spntval) && Convert.ToDouble(spntval) != 0.0 && Convert.ToDouble(spntval) != 0.0)
                    {
                        if (defmsgtype.Equals("Whats App Automation"))
                        {
                            POS.Class.WHATSAPPAUTOMATION.SendPointSms(this.gmbno, spntval, custnm, defmsgtype, firm, session);
                        }
                        else
                        {
                            SENDSPOINT.SendSms(this.gmbno, spntval, custnm, defmsgtype, firm, session);
                        }
                    }
                    // Redeemed points come from the txtDPoint text. Blank or "0" skips the
                    // message, while non-numeric text throws and jumps to ERROR 6822, which also
                    // skips the card and e-mail steps.
                    if (this.sdpoint == "Y" && this.sendcustsms == "True" && !string.IsNullOrEmpty(sdpntval) && Convert.ToDouble(sdpntval) != 0.0 && Convert.ToDouble(sdpntval) != 0.0)
                    {
                        if (defmsgtype.Equals("Whats App Automation"))
                        {
                            POS.Class.WHATSAPPAUTOMATION.SendPointRdmSms(this.gmbno, sdpntval, custnm, defmsgtype, firm, session);
                        }
                        else
                        {
                            SENDSMSRDMPOINT.SendSms(this.gmbno, sdpntval, custnm, defmsgtype, firm, session);
                        }
                    }

                    // The card-points block runs for any non-empty card number, even when pntsms
                    // is not "Y".
                    if (!string.IsNullOrEmpty(custcard))
                    {
                        this.smsg = string.Concat(new string[]
                        {
                        this.firm,
                        "\n\nDEAR ",
                        custnm,
                        ", YOUR CARD NO IS ",
                        custcard,
                        ". YOUR TOTAL POINT IS ",
                        s,
                        ". THANKS FOR VISIT HERE & TRUSTING US ENJOY SHOPPING!"
                        });
                        // PNTSMSRECORD stores the message with response "Success" before any send
                        // is attempted, and stores it regardless of the pntsms and sendcustsms
                        // flags.
                        this.cmd = new SqlCommand("PNTSMSRECORD", this.con);
                        this.cmd.CommandType = CommandType.StoredProcedure;
                        this.cmd.Parameters.AddWithValue("@MobileNo", this.gmbno);
                        this.cmd.Parameters.AddWithValue("@smstext", this.smsg);
                        this.cmd.Parameters.AddWithValue("@CUSTCARD", custcard);
                        this.cmd.Parameters.AddWithValue("@CURRPOINT", num2);
                        this.cmd.Parameters.AddWithValue("@TOTALPOINT", s);
                        this.cmd.Parameters.AddWithValue("@DPOS", this.cmbPOS.Text.Trim());
                        this.cmd.Parameters.AddWithValue("@sResponse", "Success");
                        this.con.Open();
                        this.cmd.ExecuteNonQuery();
                        this.con.Close();
                        if (this.pntsms == "Y" && this.sendcustsms == "True")
                        {
                            if (defmsgtype.Equals("Whats App Automation"))
                            {
                                POS.Class.WHATSAPPAUTOMATION.SendCPointSms(custnm, custcard, s, this.gmbno, defmsgtype, firm, session);
                            }
                            else
                            {
                                SENDCPOINTSMS.SendSms(custnm, custcard, s, this.gmbno, defmsgtype, firm, session);
                            }
                        }
                    }
                }
                // The e-mail bill depends only on sim being "Y" and an e-mail address being
                // present, not on the contact number.
                if (this.sim == "Y" && !string.IsNullOrEmpty(emailid))
                {
                    // Bill_Type for this POS and firm chooses the mailed bill format. If no row is
                    // found, btype keeps its previous value.
                    string text3 = "select Bill_Type from APOS_SaleInfo where POS_Code=@POS_Code and Firm=@Firm";
                    this.da = new SqlDataAdapter(text3, this.con);
                    this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.getposcode);
                    this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                    this.ds = new DataSet();
                    this.da.Fill(this.ds, "APOS_SaleInfo");
                    if (this.ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                    {
                        this.btype = this.ds.Tables["APOS_SaleInfo"].Rows[0]["Bill_Type"].ToString();
                    }
                    // sformat "Y" replaces the looked-up type with billformat.
                    if (this.sformat == "Y")
                    {
                        this.btype = this.billformat;
                    }
                    SENDIM.SendMail(billno, this.date, this.firm, this.session, posgcode, this.eid, this.epwd, emailid, this.sno, this.btype, this.comsname);
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 6818", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex2)
            {
                MessageBox.Show(ex2.Message, "ERROR 6822", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // The connection is closed even when the stored-procedure call fails mid-way.
                this.con.Close();
            }


        }

        /// <summary>
        /// Only the checked state does anything. Unchecking the box runs no code here.
        /// </summary>
        private void chkMSMode_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkMSMode.Checked)
            {
                // Payment-mode entry needs a bill number first. The method returns with the box
                // still checked.
                if (string.IsNullOrEmpty(this.txtBillNo.Text.Trim()))
                {
                    MessageBox.Show("Bill No. Shouldn't Empty");
                    return;
                }
                // chkPaymentQR is cleared whenever this mode is switched on.
                chkPaymentQR.Checked = false;
                this.mstval = "0";
                this.cnamt = (string.IsNullOrEmpty(this.txtCNAMT.Text.Trim()) ? "0.00" : this.txtCNAMT.Text.Trim());
                var _obj = new MSMODE(this);
                POSBilling.delPassMS d = _obj.DATA;
                // The amount passed is net + sframt + schrgper - credit note - advance, formatted
                // to two decimals. For example, 1000 + 20 + 0 - 50 - 100 gives "870.00". The form,
                // controls and settings are handed over through the MSMODE form's DATA delegate
                // before it is shown.
                d(this.bform, this.txtBillNo, (Convert.ToDouble(this.txtNAmount.Text.Trim()) + this.sframt + this.schrgper - Convert.ToDouble(this.cnamt) - Convert.ToDouble(this.txtAdvAmt.Text.Trim())).ToString("0.00"), this.txtCard, this.txtContactNo, this.lblCardValue, this.mstval, this.cdactivate, this.billqrdisplay, this.screenno, this.getposcode, this.defloc, this.session, this.firm,this.cnamt);
                this.mstval = "0";
                _obj.Owner = this;
                // The form is shown modelessly with this form as owner, so billing code continues
                // while it is open.
                _obj.Show();
            }
        }

        /// <summary>
        /// Opens FormList in its "CI POS Billing" mode with the current firm and session, passed
        /// through its TXTSPDATA delegate.
        /// </summary>
        private void pbCustHelp_Click(object sender, EventArgs e)
        {
            this.helptext = "CI POS Billing";
            var _obj = new FormList(this);
            POSBilling.delPASSPBSP d = _obj.TXTSPDATA;
            d(this.helptext, this.firm, this.session);
            _obj.Owner = this;
            _obj.Show();
        }

        /// <summary>
        /// Picks how an item is added. It opens the multiple-UOM picker, then the serial-number
        /// picker, and otherwise adds the item directly. The first matching condition wins.
        /// </summary>
        private void btnADDITEM_Click(object sender, EventArgs e)
        {
            // The UOM picker opens only when imactaltuom is set, activeadd is "True" and index is
            // -1. It is also given the serialNo setting.
            if (this.imactaltuom && this.activeadd.Equals("True") && this.index == -1)
            {
                this.bsnoform = "PB";
                var _obj = new MUOMSELECTION(this);
                POSBilling.delPASSMUOM d = _obj.SSNODATA;
                d(this.bsnoform, this.uom, this.seconduom, this.conversionunit, this.serialNo);
                _obj.Owner = this;
                _obj.Show();
                return;
            }
            // When serial numbers apply, the item is added through the SerialNo form instead of
            // BUTTONADD.
            if (this.serialNo == "True")
            {
                this.bsnoform = "PB";
                var _obj = new SerialNo(this);
                POSBilling.delPASSSERIALNO d = _obj.SSNODATA;
                d(this.bsnoform, this.passserialno);
                _obj.Owner = this;
                _obj.Show();
                return;
            }
            this.BUTTONADD();
        }

        /// <summary>
        /// Lets SEADD run when the se restriction is off. When se is "Y", it runs only inside the
        /// ftime to ttime window, or at any time for the "Admin" cashier.
        /// </summary>
        private void BUTTONADD()
        {
            if (this.se == "Y")
            {
                // The current time is cut to "HH:mm" and parsed back, which drops seconds. At
                // 21:00:45 the value is 21:00, so a ttime of "21:00" still allows the whole last
                // minute.
                DateTime d = DateTime.Parse(DateTime.Now.ToString("HH:mm"));
                // Both ends of the window are inclusive, and the times are compared on the same
                // date that DateTime.Parse supplies.
                if (d >= DateTime.Parse(this.ftime) && d <= DateTime.Parse(this.ttime))
                {
                    this.SEADD();
                    return;
                }
                if (this.cashier == "Admin")
                {
                    this.SEADD();
                    return;
                }
                // Outside the window, any cashier other than "Admin" gets this message and no item
                // is added.
                MessageBox.Show("YOU CAN PERFORM BILLING ONLY FROM SUPERVISOR ID LOGIN");
                return;
            }
            else
            {
                this.SEADD();
            }
        }
    }
}

using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace POS
{
    public partial class BillModify : Form
    {
#if REPEATED_FIELDS // these fields repeat BillModify.cs, which the build keeps
        SqlDataAdapter da;
        DataSet dsGMRP, dsCUSTDISC, dsIF, dsIFRate, dsIFQoh, dsI,dsC,dsG;
        bool imactaltuom;
        
        public string date, fqty, fdescription, frate, fuom, defloc, firm, cdisctype, cdisccode, uom, alteruom, ic, ig, itemexpiry, disctype, discrangefrm, discrangeto, billed, freeitem, iqoh, ifqty;
        public double mrpuom, mrpalteruom, conversionunit, fqoh;
        public string custig, custdiscdate, custdiscto;
        TextBox txtDisc, txtRate, txtCCode;
        public TextBox txtCode, txtMRP;
        public ComboBox cmbSMode;
        Label lblPurCost, lblMRP, lblLPurCost, lblPurGST, lblCurrQOHMRP;
        TextBox txtQOH;
        DataGridViewTextBoxColumn Item_Code;
        DataGridViewTextBoxColumn Item_Description;
        DataGridViewTextBoxColumn Free_Qty;
        DataGridViewTextBoxColumn Expiry_Date;
        SqlConnection con;
        ToolTip tooltip;

        public string taxcode, getposcode, expire,idisctype,getlpcost,getappdisc;
#endif

        /// <summary>
        /// Sets txtDisc and getappdisc for the current item. Sodexo sales always get zero discount
        /// at MRP. Otherwise, a customer group discount valid on the bill date takes priority.
        /// Failing that, the rule type in cdisctype selects a row from APOS_Discount_Master. When a
        /// rule type finds no row, the discount becomes "0". If cdisctype matches none of the four
        /// types, earlier values of getappdisc and txtDisc are kept.
        /// </summary>
        void GETDISCOUNT()
        {
            try
            {

                if (cmbSMode.Text.Trim().Equals("Sodexo"))
                {
                    txtDisc.Text = "0";
                    txtRate.Text = txtMRP.Text.Trim();
                }
                else
                {

                    string selqrycd = "select Group_Code,Discount,Discount_Valid,Valid_To,TaxCode,TaxActive from APOS_Customer_Disc where Customer_Code=@Customer_Code and Group_Code=@Group_Code and Active='Y' and Firm=@Firm";
                    da = new SqlDataAdapter(selqrycd, con); da.SelectCommand.Parameters.AddWithValue("@Customer_Code", txtCCode.Text.Trim()); da.SelectCommand.Parameters.AddWithValue("@Group_Code", ig); da.SelectCommand.Parameters.AddWithValue("@Firm", firm); dsCUSTDISC = new DataSet(); da.Fill(dsCUSTDISC, "APOS_Customer_Disc");
                    if (dsCUSTDISC.Tables["APOS_Customer_Disc"].Rows.Count > 0)
                    {
                        custig = dsCUSTDISC.Tables["APOS_Customer_Disc"].Rows[0]["Group_Code"].ToString();
                        string custdisc = dsCUSTDISC.Tables["APOS_Customer_Disc"].Rows[0]["Discount"].ToString();
                        custdiscdate = dsCUSTDISC.Tables["APOS_Customer_Disc"].Rows[0]["Discount_Valid"].ToString();
                        custdiscto = dsCUSTDISC.Tables["APOS_Customer_Disc"].Rows[0]["Valid_To"].ToString();
                        // The tax code is overridden only when the customer row marks tax active.
                        // Otherwise taxcode keeps whatever value it already had.
                        if (dsCUSTDISC.Tables["APOS_Customer_Disc"].Rows[0]["TaxActive"].ToString().Equals("Y"))
                        {
                            taxcode = dsCUSTDISC.Tables["APOS_Customer_Disc"].Rows[0]["TaxCode"].ToString();
                        }

                        // Both bounds are inclusive. An unparsable date, or a null validity
                        // column, throws and skips the discount entirely, so txtDisc is left
                        // unchanged.
                        if (Convert.ToDateTime(date) >= DateTime.Parse(custdiscdate) && Convert.ToDateTime(date) <= DateTime.Parse(custdiscto))
                        {
                            getappdisc = custdisc;
                            txtDisc.Text = custdisc;
                        }
                        else
                        {
                            if (cdisctype == "ItemFixed")
                            {
                                string selqrydisc = "select Discount,DiscAmt,Discount_Type,DiscRange_From,DiscRange_To,Billed,Free_Qty,Free_Item from APOS_Discount_Master where Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code and Firm=@Firm";
                                da = new SqlDataAdapter(selqrydisc, con); da.SelectCommand.Parameters.AddWithValue("@Code", txtCode.Text.Trim()); da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode); da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode); da.SelectCommand.Parameters.AddWithValue("@Firm", firm); dsIF = new DataSet(); da.Fill(dsIF, "APOS_Discount_Master");
                                if (dsIF.Tables["APOS_Discount_Master"].Rows.Count > 0)
                                {
                                    // idisctype decides whether an absolute amount (DiscAmt) or a
                                    // percentage (Discount) is shown. Discount_Type, read next,
                                    // separately controls whether the cashier may edit the field.
                                    getappdisc = idisctype == "A - Amount" ? dsIF.Tables["APOS_Discount_Master"].Rows[0]["DiscAmt"].ToString() : dsIF.Tables["APOS_Discount_Master"].Rows[0]["Discount"].ToString();
                                    disctype = dsIF.Tables["APOS_Discount_Master"].Rows[0]["Discount_Type"].ToString();
                                    discrangefrm = dsIF.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_From"].ToString();
                                    discrangeto = dsIF.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_To"].ToString();
                                    billed = dsIF.Tables["APOS_Discount_Master"].Rows[0]["Billed"].ToString();
                                    fqty = dsIF.Tables["APOS_Discount_Master"].Rows[0]["Free_Qty"].ToString();
                                    freeitem = dsIF.Tables["APOS_Discount_Master"].Rows[0]["Free_Item"].ToString();

                                    // This lookup is keyed on the free item, not the billed item,
                                    // to price the free-item offer. A missing item gives rate "0"
                                    // and UOM "No".
                                    string selqryit = "select Rate,UOM from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";
                                    da = new SqlDataAdapter(selqryit, con); da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem); da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode); da.SelectCommand.Parameters.AddWithValue("@Firm", firm);dsIFRate = new DataSet();da.Fill(dsIFRate, "APOS_Item_Master");
                                    if (dsIFRate.Tables["APOS_Item_Master"].Rows.Count > 0)
                                    {
                                        frate = dsIFRate.Tables["APOS_Item_Master"].Rows[0]["Rate"].ToString();
                                        fuom = dsIFRate.Tables["APOS_Item_Master"].Rows[0]["UOM"].ToString();
                                    }
                                    else
                                    {
                                        frate = "0";
                                        fuom = "No";
                                    }

                                    string selqryqoh = "select QOH,Free_Qty,Item_Description from APOS_PurchaseMaster where Item_Code=@Item_Code and Location=@Location and Firm=@Firm ";
                                    da = new SqlDataAdapter(selqryqoh, con); da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem); da.SelectCommand.Parameters.AddWithValue("@Location", defloc); da.SelectCommand.Parameters.AddWithValue("@Firm", firm); dsIFQoh = new DataSet(); da.Fill(dsIFQoh, "APOS_PurchaseMaster");
                                    // When the free item has no purchase row at this location,
                                    // iqoh, ifqty and fdescription keep values from an earlier
                                    // call.
                                    if(dsIFQoh.Tables["APOS_PurchaseMaster"].Rows.Count > 0)
                                    {
                                        iqoh = dsIFQoh.Tables["APOS_PurchaseMaster"].Rows[0]["QOH"].ToString();
                                        ifqty = dsIFQoh.Tables["APOS_PurchaseMaster"].Rows[0]["Free_Qty"].ToString();
                                        fdescription = dsIFQoh.Tables["APOS_PurchaseMaster"].Rows[0]["Item_Description"].ToString();
                                    }

                                    txtDisc.Text = getappdisc;
                                }
                                else
                                {
                                    getappdisc = "0";
                                    txtDisc.Text = "0";
                                }
                            }

                            if (cdisctype == "Item")
                            {
                                string selqrydisc = "select Discount,DiscAmt,Discount_Type,DiscRange_From,DiscRange_To from APOS_Discount_Master where Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code and Firm=@Firm";
                                da = new SqlDataAdapter(selqrydisc, con); da.SelectCommand.Parameters.AddWithValue("@Code", txtCode.Text.Trim()); da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode); da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode); da.SelectCommand.Parameters.AddWithValue("@Firm", firm); dsI = new DataSet(); da.Fill(dsI, "APOS_Discount_Master");
                                if (dsI.Tables["APOS_Discount_Master"].Rows.Count > 0)
                                {
                                    
                                    getappdisc = idisctype == "A - Amount" ? dsI.Tables["APOS_Discount_Master"].Rows[0]["DiscAmt"].ToString() : dsI.Tables["APOS_Discount_Master"].Rows[0]["Discount"].ToString();
                                    disctype = dsI.Tables["APOS_Discount_Master"].Rows[0]["Discount_Type"].ToString();
                                    discrangefrm = dsI.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_From"].ToString();
                                    discrangeto = dsI.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_To"].ToString();

                                    txtDisc.Text = getappdisc;
                                }
                                else
                                {
                                    getappdisc = "0";
                                    txtDisc.Text = "0";
                                }

                            }

                            // Category and Group rules look up by the item's ic and ig codes,
                            // while Item and ItemFixed use the entered item code.
                            if (cdisctype == "Category")
                            {
                                string selqrydisc = "select Discount,DiscAmt,Discount_Type,DiscRange_From,DiscRange_To from APOS_Discount_Master where Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code and Firm=@Firm";
                                da = new SqlDataAdapter(selqrydisc, con); da.SelectCommand.Parameters.AddWithValue("@Code", ic); da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode); da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode); da.SelectCommand.Parameters.AddWithValue("@Firm", firm); dsC = new DataSet(); da.Fill(dsC, "APOS_Discount_Master");
                                if (dsC.Tables["APOS_Discount_Master"].Rows.Count > 0)
                                {
                                    getappdisc = idisctype == "A - Amount" ? dsC.Tables["APOS_Discount_Master"].Rows[0]["DiscAmt"].ToString() : dsC.Tables["APOS_Discount_Master"].Rows[0]["Discount"].ToString();
                                    disctype = dsC.Tables["APOS_Discount_Master"].Rows[0]["Discount_Type"].ToString();
                                    discrangefrm = dsC.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_From"].ToString();
                                    discrangeto = dsC.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_To"].ToString();

                                    txtDisc.Text = getappdisc;
                                }
                                else
                                {
                                    getappdisc = "0";
                                    txtDisc.Text = "0";
                                }

                            }


                            if (cdisctype == "Group")
                            {
                                string selqrydisc = "select Discount,DiscAmt,Discount_Type,DiscRange_From,DiscRange_To from APOS_Discount_Master where Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code and Firm=@Firm";
                                da = new SqlDataAdapter(selqrydisc, con); da.SelectCommand.Parameters.AddWithValue("@Code", ig); da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode); da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode); da.SelectCommand.Parameters.AddWithValue("@Firm", firm); dsG = new DataSet(); da.Fill(dsG, "APOS_Discount_Master");
                                if (dsG.Tables["APOS_Discount_Master"].Rows.Count > 0)
                                {
                                    getappdisc = idisctype == "A - Amount" ? dsG.Tables["APOS_Discount_Master"].Rows[0]["DiscAmt"].ToString() : dsG.Tables["APOS_Discount_Master"].Rows[0]["Discount"].ToString();
                                    disctype = dsG.Tables["APOS_Discount_Master"].Rows[0]["Discount_Type"].ToString();
                                    discrangefrm = dsG.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_From"].ToString();
                                    discrangeto = dsG.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_To"].ToString();

                                    txtDisc.Text = getappdisc;
                                }
                                else
                                {
                                    getappdisc = "0";
                                    txtDisc.Text = "0";
                                }

                            }
                        }
                    }
                    else
                    {
                        if (cdisctype == "ItemFixed")
                        {
                            string selqrydisc = "select Discount,DiscAmt,Discount_Type,DiscRange_From,DiscRange_To,Billed,Free_Qty,Free_Item from APOS_Discount_Master where Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code and Firm=@Firm";
                            da = new SqlDataAdapter(selqrydisc, con); da.SelectCommand.Parameters.AddWithValue("@Code", txtCode.Text.Trim()); da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode); da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode); da.SelectCommand.Parameters.AddWithValue("@Firm", firm); dsIF = new DataSet(); da.Fill(dsIF, "APOS_Discount_Master");
                            if (dsIF.Tables["APOS_Discount_Master"].Rows.Count > 0)
                            {
                                getappdisc = idisctype == "A - Amount" ? dsIF.Tables["APOS_Discount_Master"].Rows[0]["DiscAmt"].ToString() : dsIF.Tables["APOS_Discount_Master"].Rows[0]["Discount"].ToString();
                                disctype = dsIF.Tables["APOS_Discount_Master"].Rows[0]["Discount_Type"].ToString();
                                discrangefrm = dsIF.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_From"].ToString();
                                discrangeto = dsIF.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_To"].ToString();
                                billed = dsIF.Tables["APOS_Discount_Master"].Rows[0]["Billed"].ToString();
                                fqty = dsIF.Tables["APOS_Discount_Master"].Rows[0]["Free_Qty"].ToString();
                                freeitem = dsIF.Tables["APOS_Discount_Master"].Rows[0]["Free_Item"].ToString();

                                // Unlike the customer-rule path, this query does not load UOM, so
                                // fuom keeps any earlier value.
                                string selqryit = "select Rate from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";
                                da = new SqlDataAdapter(selqryit, con); da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem); da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode); da.SelectCommand.Parameters.AddWithValue("@Firm", firm); dsIFRate = new DataSet(); da.Fill(dsIFRate, "APOS_Item_Master");
                                if (dsIFRate.Tables["APOS_Item_Master"].Rows.Count > 0)
                                {
                                    frate = dsIFRate.Tables["APOS_Item_Master"].Rows[0]["Rate"].ToString();
                                }
                                else
                                {
                                    frate = "0";
                                }

                                string selqryqoh = "select QOH,Free_Qty,Item_Description from APOS_PurchaseMaster where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                                da = new SqlDataAdapter(selqryqoh, con); da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem); da.SelectCommand.Parameters.AddWithValue("@Location", defloc); da.SelectCommand.Parameters.AddWithValue("@Firm", firm); dsIFQoh = new DataSet(); da.Fill(dsIFQoh, "APOS_PurchaseMaster");
                                if (dsIFQoh.Tables["APOS_PurchaseMaster"].Rows.Count > 0)
                                {
                                    iqoh = dsIFQoh.Tables["APOS_PurchaseMaster"].Rows[0]["QOH"].ToString();
                                    ifqty = dsIFQoh.Tables["APOS_PurchaseMaster"].Rows[0]["Free_Qty"].ToString();
                                    fdescription = dsIFQoh.Tables["APOS_PurchaseMaster"].Rows[0]["Item_Description"].ToString();
                                }

                                txtDisc.Text = getappdisc;
                            }
                            else
                            {
                                getappdisc = "0";
                                txtDisc.Text = "0";
                            }
                        }

                        if (cdisctype == "Item")
                        {
                            string selqrydisc = "select Discount,DiscAmt,Discount_Type,DiscRange_From,DiscRange_To from APOS_Discount_Master where Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code and Firm=@Firm";
                            da = new SqlDataAdapter(selqrydisc, con); da.SelectCommand.Parameters.AddWithValue("@Code", txtCode.Text.Trim()); da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode); da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode); da.SelectCommand.Parameters.AddWithValue("@Firm", firm); dsI = new DataSet(); da.Fill(dsI, "APOS_Discount_Master");
                            if (dsI.Tables["APOS_Discount_Master"].Rows.Count > 0)
                            {
                                getappdisc = idisctype == "A - Amount" ? dsI.Tables["APOS_Discount_Master"].Rows[0]["DiscAmt"].ToString() : dsI.Tables["APOS_Discount_Master"].Rows[0]["Discount"].ToString();
                                disctype = dsI.Tables["APOS_Discount_Master"].Rows[0]["Discount_Type"].ToString();
                                discrangefrm = dsI.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_From"].ToString();
                                discrangeto = dsI.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_To"].ToString();

                                txtDisc.Text = getappdisc;
                            }
                            else
                            {
                                getappdisc = "0";
                                txtDisc.Text = "0";
                            }

                        }

                        if (cdisctype == "Category")
                        {
                            string selqrydisc = "select Discount,DiscAmt,Discount_Type,DiscRange_From,DiscRange_To from APOS_Discount_Master where Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code and Firm=@Firm";
                            da = new SqlDataAdapter(selqrydisc, con); da.SelectCommand.Parameters.AddWithValue("@Code", ic); da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode); da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode); da.SelectCommand.Parameters.AddWithValue("@Firm", firm); dsC = new DataSet(); da.Fill(dsC, "APOS_Discount_Master");
                            if (dsC.Tables["APOS_Discount_Master"].Rows.Count > 0)
                            {
                                getappdisc = idisctype == "A - Amount" ? dsC.Tables["APOS_Discount_Master"].Rows[0]["DiscAmt"].ToString() : dsC.Tables["APOS_Discount_Master"].Rows[0]["Discount"].ToString();
                                disctype = dsC.Tables["APOS_Discount_Master"].Rows[0]["Discount_Type"].ToString();
                                discrangefrm = dsC.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_From"].ToString();
                                discrangeto = dsC.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_To"].ToString();

                                txtDisc.Text = getappdisc;
                            }
                            else
                            {
                                getappdisc = "0";
                                txtDisc.Text = "0";
                            }

                        }


                        if (cdisctype == "Group")
                        {
                            string selqrydisc = "select Discount,DiscAmt,Discount_Type,DiscRange_From,DiscRange_To from APOS_Discount_Master where Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code and Firm=@Firm";
                            da = new SqlDataAdapter(selqrydisc, con); da.SelectCommand.Parameters.AddWithValue("@Code", ig); da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode); da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode); da.SelectCommand.Parameters.AddWithValue("@Firm", firm); dsG = new DataSet(); da.Fill(dsG, "APOS_Discount_Master");
                            if (dsG.Tables["APOS_Discount_Master"].Rows.Count > 0)
                            {
                                getappdisc = idisctype == "A - Amount" ? dsG.Tables["APOS_Discount_Master"].Rows[0]["DiscAmt"].ToString() : dsG.Tables["APOS_Discount_Master"].Rows[0]["Discount"].ToString();

                                disctype = dsG.Tables["APOS_Discount_Master"].Rows[0]["Discount_Type"].ToString();
                                discrangefrm = dsG.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_From"].ToString();
                                discrangeto = dsG.Tables["APOS_Discount_Master"].Rows[0]["DiscRange_To"].ToString();

                                txtDisc.Text = getappdisc;
                            }
                            else
                            {
                                getappdisc = "0";
                                txtDisc.Text = "0";
                            }

                        }
                    }
                }
            }
            catch (SqlException se)
            {
                MessageBox.Show(se.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // The connection is closed even after an error. The adapters open and close it
                // themselves when it starts closed.
                con.Close();
            }
        }

        private void txtDisc_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtDisc);

            // A Fixed discount from the rule cannot be typed over, so every key, including
            // backspace, is swallowed.
            if(disctype=="Fixed")
            {
                e.Handled = true;
                return;
            }

            // One "+" is allowed, so a compound entry such as "10+5" can be typed. A second "+" is
            // rejected.
            if (e.KeyChar == '+')
            {
                if (txtDisc.Text.Contains("+"))
                {
                    e.Handled = true;
                }
            }
            else if (e.KeyChar == '.')
            {
                // After a "+", further dots are accepted without a count check, so each part of a
                // compound discount can carry its own decimal.
                if (txtDisc.Text.Contains("+"))
                {
                    e.Handled = false;
                    return;
                }
                if (txtDisc.Text.Contains("."))
                {
                    e.Handled = true;
                }
            }
            else if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '.' && e.KeyChar != '+')
            {
                e.Handled = true;
            }
        }

        private void txtMRP_TextChanged(object sender, EventArgs e)
        {
            try
            {
                lblMRP.Text = txtMRP.Text.Trim();

                
                    // The rate row is matched on the exact MRP text, so trailing zeros or a
                    // different number format can miss an existing row and fall into the
                    // zero-stock branch.
                    string selqrygmrp = "select QOH,PMRDDISC,PMRD,Pur_Cost,Pur_CostLP,Expiry_Date,Rate_F from APOS_TempRate where Item_Code=@Item_Code and MRP=@MRP and POS_Code=@POS_Code and Location=@Location and Firm=@Firm";
                    da = new SqlDataAdapter(selqrygmrp, con); da.SelectCommand.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim()); da.SelectCommand.Parameters.AddWithValue("@MRP", txtMRP.Text.Trim()); da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode); da.SelectCommand.Parameters.AddWithValue("@Location", defloc); da.SelectCommand.Parameters.AddWithValue("@Firm", firm); dsGMRP = new DataSet(); da.Fill(dsGMRP, "APOS_TempRate");
                    if (dsGMRP.Tables["APOS_TempRate"].Rows.Count > 0)
                    {
                        // The stored expiry is used only when expiry tracking is "Y". Otherwise
                        // expiry is set to tomorrow at midnight, so a same-day check on it does
                        // not treat the item as expired.
                        if (expire == "Y")
                        {
                            itemexpiry = dsGMRP.Tables["APOS_TempRate"].Rows[0]["Expiry_Date"].ToString();
                        }
                        else
                        {    
                            // Parsing the short date string drops the time of day before a day is
                            // added, so the value is tomorrow at 00:00 in the current culture's
                            // format.
                            itemexpiry = DateTime.Parse(DateTime.Now.ToShortDateString()).AddDays(1).ToString();
                        }

                        // QOH must be numeric here, because a non-numeric or empty value throws
                        // and skips the cost and label updates that follow.
                        fqoh = Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["QOH"].ToString());
                        txtQOH.Text = dsGMRP.Tables["APOS_TempRate"].Rows[0]["QOH"].ToString();
                        lblCurrQOHMRP.Text = txtQOH.Text.Trim();
                        // For items with an alternate unit, whole base units and the converted
                        // alternate quantity are both shown. Example: QOH 2.5 with conversionunit
                        // 12 shows "2 <uom> / 30 <alteruom>".
                        if (imactaltuom)
                        {
                            mrpuom = Math.Floor(Convert.ToDouble(txtQOH.Text.Trim()));
                            mrpalteruom = Math.Round(Convert.ToDouble(txtQOH.Text.Trim()) * conversionunit);
                            lblCurrQOHMRP.Text = mrpuom + " " + uom + " / " + mrpalteruom + " " + alteruom;
                        }
                        // Both labels start at the raw purchase cost. The branches below may
                        // overwrite the landed cost, and any branch that does not leaves it equal
                        // to Pur_Cost.
                        lblPurCost.Text = dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString();
                        lblLPurCost.Text = dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString();

                        // The landed purchase cost stored with the rate row wins over any computed
                        // value, but only when it is present and getlpcost is "Y". Otherwise the
                        // cost is derived from Pur_Cost, PMRD and the purchase tax label.
                        if (!string.IsNullOrEmpty(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_CostLP"].ToString()) && getlpcost == "Y")
                        {
                            lblLPurCost.Text = dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_CostLP"].ToString();
                        }
                        else if(dsGMRP.Tables["APOS_TempRate"].Rows[0]["PMRDDISC"].ToString().Equals("P"))
                        {
                            if (!string.IsNullOrEmpty(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) && !string.IsNullOrEmpty(dsGMRP.Tables["APOS_TempRate"].Rows[0]["PMRD"].ToString()) && dsGMRP.Tables["APOS_TempRate"].Rows[0]["PMRD"].ToString() != ".")
                            {
                                if (!String.IsNullOrEmpty(lblPurGST.Text.Trim()))
                                {
                                    if (lblPurGST.Text.Trim().Equals("NT"))
                                    {
                                        // PMRDDISC "P" treats PMRD as a percentage off Pur_Cost,
                                        // with no tax added when the purchase tax label reads
                                        // "NT". Example: Pur_Cost 200, PMRD 10 gives 200 -
                                        // 200*10/100 = 180.00.
                                        lblLPurCost.Text = (Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) - Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) * Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["PMRD"].ToString()) / 100).ToString("0.00");
                                    }
                                    else
                                    {
                                        // Only the first run of digits in the purchase tax label
                                        // is used as the tax rate, so a label with a decimal rate
                                        // keeps just its whole part. A label with no digits makes
                                        // the match empty and the conversion below throws, which
                                        // lands in the generic catch.
                                        string r = Regex.Match(lblPurGST.Text.Trim(), @"\d+").Value;
                                        // The percentage discount is applied first, then tax on
                                        // the discounted cost. Example: Pur_Cost 200, PMRD 10,
                                        // rate 18 gives 180 + 180*18/100 = 212.40.
                                        lblLPurCost.Text = (Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) - Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) * Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["PMRD"].ToString()) / 100 + (Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) - Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) * Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["PMRD"].ToString()) / 100) * Convert.ToDouble(r) / 100).ToString("0.00");
                                    }
                                }
                                else
                                {
                                    // With no purchase tax label, the landed cost keeps the raw
                                    // Pur_Cost assigned above.
                                    lblLPurCost.Text = lblLPurCost.Text;
                                }
                            }
                            else if (!String.IsNullOrEmpty(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()))
                            {
                                if (!String.IsNullOrEmpty(lblPurGST.Text.Trim()))
                                {
                                    if (lblPurGST.Text.Trim().Equals("NT"))
                                    {
                                        lblLPurCost.Text = lblLPurCost.Text;
                                    }
                                    else
                                    {
                                        string w = Regex.Match(lblPurGST.Text.Trim(), @"\d+").Value;
                                        // With no usable PMRD, only tax is added to Pur_Cost.
                                        // Example: Pur_Cost 200, rate 12 gives 224.00.
                                        lblLPurCost.Text = (Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) + Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) * Convert.ToDouble(w) / 100).ToString("0.00");
                                    }
                                }
                                else
                                {
                                    lblLPurCost.Text = lblLPurCost.Text;
                                }
                            }
                        }
                        else if (!string.IsNullOrEmpty(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) && !string.IsNullOrEmpty(dsGMRP.Tables["APOS_TempRate"].Rows[0]["PMRD"].ToString()) && dsGMRP.Tables["APOS_TempRate"].Rows[0]["PMRD"].ToString() != ".")
                        {
                            if (!String.IsNullOrEmpty(lblPurGST.Text.Trim()))
                            {
                                if (lblPurGST.Text.Trim().Equals("NT"))
                                {
                                    // Example: Pur_Cost 200, PMRD 15 gives 185.00 with no tax.
                                    lblLPurCost.Text = (Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) - Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["PMRD"].ToString())).ToString("0.00");
                                }
                                else
                                {
                                    string r = Regex.Match(lblPurGST.Text.Trim(), @"\d+").Value;
                                    // The flat discount comes off first, then tax is added on the
                                    // result. Example: Pur_Cost 200, PMRD 15, rate 5 gives 185 +
                                    // 185*5/100 = 194.25.
                                    lblLPurCost.Text = (Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) - Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["PMRD"].ToString()) + (Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) - Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["PMRD"].ToString())) * Convert.ToDouble(r) / 100).ToString("0.00");
                                }
                            }
                        }
                        else if (!String.IsNullOrEmpty(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()))
                        {
                            if (!String.IsNullOrEmpty(lblPurGST.Text.Trim()))
                            {
                                if (lblPurGST.Text.Trim().Equals("NT"))
                                {
                                    lblLPurCost.Text = lblLPurCost.Text;
                                }
                                else
                                {
                                    string w = Regex.Match(lblPurGST.Text.Trim(), @"\d+").Value;
                                    lblLPurCost.Text = (Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) + Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) * Convert.ToDouble(w) / 100).ToString("0.00");
                                }
                            }
                            else
                            {
                                lblLPurCost.Text = lblLPurCost.Text;
                            }
                        }
                    }
                    else
                    {
                        // If no rate row matches this MRP, stock and costs reset to zero and the
                        // rate is cleared, so no values from the previously selected MRP remain.
                        fqoh = 0;
                        txtQOH.Text = "0";
                        lblCurrQOHMRP.Text = "0";
                        lblPurCost.Text = "0";
                        lblLPurCost.Text = "0";
                    txtRate.Text = "";
                        // The expiry falls back to tomorrow here as well, but this form keeps the
                        // current time of day, unlike the midnight value used above.
                        itemexpiry =DateTime.Now.AddDays(1).ToShortDateString();
                    }
                
            }
            catch (SqlException se)
            {
                MessageBox.Show(se.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // COUNTMRPQOH runs even when the lookup failed or threw, so it sees either the
                // freshly loaded values or the zeroed ones.
                COUNTMRPQOH();
                con.Close();
            }
        }
    }
}

using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// The members of the bill modify form that its files call and none of them holds, written
    /// from their callers and from the same members of the billing form (POSBilling).
    /// </summary>
    public partial class BillModify
    {
        /// <summary>The query texts that the load reuses one after another.</summary>
        string q1, q2, q3, q4, q5;

        /// <summary>The customer picked in the customer list (F2, "CI Bill Modify"): its details load with it.</summary>
        public void PassValue(string getccode)
        {
            txtCCode.Text = getccode;
        }

        /// <summary>The item picked in the item list (F1, "Item Code for Bill Modify").</summary>
        public void PassValue1(string get, string get1)
        {
            txtCode.Text = get;
            txtDescription.Text = get1;
            txtDisc.Text = "0";
        }

        /// <summary>Records who modified or cancelled which bill, in the login database.</summary>
        private void CAPTUREOPERATIONALLOG(string operation)
        {
            ItemLine.Log(mcon, "BM-Bill Modify", operation, txtBillNo.Text.Trim(), operationaluid, mname, firm, session);
        }

        /// <summary>Lists the invoice types with the default one first and selected.</summary>
        private void BINDINVOICETYPE()
        {
            try
            {
                da = new SqlDataAdapter("select InvoiceType from AUTO_InvoiceType Order By DefInvType DESC", con);
                dsINVTYPE = new DataSet();
                da.Fill(dsINVTYPE, "AUTO_InvoiceType");
                if (dsINVTYPE.Tables["AUTO_InvoiceType"].Rows.Count > 0)
                {
                    cmbInvType.DataSource = dsINVTYPE.Tables["AUTO_InvoiceType"];
                    cmbInvType.DisplayMember = "InvoiceType";
                    cmbInvType.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 2916", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Shows the service charges (insurance, packing and freight) with "Show POS Service
        /// Charge" and the purchase costs with "Show Purchase Cost".
        /// </summary>
        private void SHOWVISIBLE()
        {
            try
            {
                bool charges = ItemLine.Attribute(con, mname, firm, "Show POS Service Charge") == "True";
                label56.Visible = txtInsurance.Visible = label57.Visible = txtPF.Visible = label34.Visible = txtFreight.Visible = charges;
                showpcost = ItemLine.Attribute(con, mname, firm, "Show Purchase Cost");
                lblPurCost.Visible = lblLPurCost.Visible = lblPurGST.Visible = showpcost == "True";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3051", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Finds the discount scheme in force now for this POS (date, time of day and weekday),
        /// or "N" in both fields when none is.
        /// </summary>
        private void DISCCHECK()
        {
            try
            {
                da = new SqlDataAdapter("select DiscCode,DiscType from AUTO_CHECKDISC where POS_Code=@POS_Code and Firm=@Firm and Active='Active' and (getdate() between FrmDate and ToDate) and (convert(time,getdate()) between FrmTime and ToTime) and Lower(datename(dw,getdate())) in (select [DATA] from [dbo].[Split](Discday,','))", con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "AUTO_CHECKDISC");
                bool found = ds.Tables["AUTO_CHECKDISC"].Rows.Count > 0;
                cdisccode = found ? ds.Tables["AUTO_CHECKDISC"].Rows[0]["DiscCode"].ToString() : "N";
                cdisctype = found ? ds.Tables["AUTO_CHECKDISC"].Rows[0]["DiscType"].ToString() : "N";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3015", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>"Item Line Discount": an amount discount is per unit ("True") or per line.</summary>
        private void ITEMLID()
        {
            try
            {
                lid = ItemLine.Attribute(con, mname, firm, "Item Line Discount");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3051", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Adds the entered item (F8, Enter after the quantity): items kept by serial number ask
        /// for the serial first, whose form then calls PassSnoDetail.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            if (serialno == "True")
            {
                SerialNo sno = new SerialNo(this);
                delPASSSERIALNO d = sno.SSNODATA;
                d(bsnoform, passserialno);
                sno.Owner = this;
                sno.Show();
                return;
            }
            BUTTONADD();
        }

        /// <summary>
        /// Checks the entry in order and adds the line with the first failure shown and nothing
        /// added: serial, code, MRP, rate, name, expiry, MRP above 0, quantity within stock (with
        /// "Check QOH"), rate within MRP (with "Rate Above MRP"), then an open discount within its
        /// range (a percentage) or within the rate (an amount).
        /// </summary>
        private void BUTTONADD()
        {
            try
            {
                double qty = Convert.ToDouble(numericUpDown3.Value);
                if (string.IsNullOrEmpty(txtSNo.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Please Enter Serial No.", txtSNo);
                    txtSNo.Focus();
                }
                else if (string.IsNullOrEmpty(txtCode.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Item Code Should not blank", txtCode);
                    txtCode.Focus();
                }
                else if (string.IsNullOrEmpty(txtMRP.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("MRP Shouldn't Empty", txtMRP);
                    txtMRP.Focus();
                }
                else if (string.IsNullOrEmpty(txtRate.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Item Rate Shouldn't Empty", txtRate);
                    txtRate.Focus();
                }
                else if (string.IsNullOrEmpty(txtDescription.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Item Name Should not blank", txtDescription);
                    txtDescription.Focus();
                }
                else if (!string.IsNullOrEmpty(itemexpiry) && DateTime.Parse(DateTime.Now.ToShortDateString()) > DateTime.Parse(itemexpiry))
                {
                    MessageBox.Show("You can't sale item because item has been expired");
                    txtCode.Text = "";
                    txtCode.Focus();
                }
                else if (Convert.ToDouble(txtMRP.Text.Trim()) <= 0.0)
                {
                    MessageBox.Show("MRP SHOULD BE GREATER THAN 0");
                    txtMRP.Focus();
                    txtMRP.Select(0, txtMRP.Text.Trim().Length);
                }
                else if (amrpprice == "True" && Convert.ToDouble(txtRate.Text.Trim()) > Convert.ToDouble(txtMRP.Text.Trim()))
                {
                    MessageBox.Show("Item Rate should not be above than MRP", "Rate Alert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    txtRate.Focus();
                    txtRate.Select(0, txtRate.Text.Trim().Length);
                }
                else if (cqoh == "True" && !imactaltuom && qty > Convert.ToDouble(index == -1 ? (samemrp == "True" ? lblCurrQOH.Text : lblCurrQOHMRP.Text) : (samemrp == "True" ? lblStock.Text : txtQOH.Text)))
                {
                    MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
                    numericUpDown3.Value = 1m;
                    numericUpDown3.Focus();
                }
                else if (disctype == "Open" && idisctype == "P - Percentage" && (Convert.ToDouble(txtDisc.Text.Trim()) > Convert.ToDouble(discrangeto) || Convert.ToDouble(txtDisc.Text.Trim()) < Convert.ToDouble(discrangefrm)))
                {
                    MessageBox.Show("Discount should be in range from '" + discrangefrm + "' to '" + discrangeto + "'");
                    txtDisc.Focus();
                    txtDisc.Select(0, txtDisc.Text.Trim().Length);
                }
                else if (disctype == "Open" && idisctype == "A - Amount" && Convert.ToDouble(txtDisc.Text.Trim()) > Convert.ToDouble(txtRate.Text.Trim()))
                {
                    MessageBox.Show("Discount should be less than Sale Rate");
                    txtDisc.Focus();
                    txtDisc.Select(0, txtDisc.Text.Trim().Length);
                }
                else
                {
                    itemrateget = txtRate.Text.Trim();
                    addItemGrid();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 7348", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Reads the rates of the tax structure in taxcode. An "On Tax" structure whose
        /// Tax_Serial_No names another row adds that row's factor (vat1) to its own (vat2); any
        /// other structure gives its own factor as vat. No structure: zero and "N-NonTaxable".
        /// With taxenbl "True" every rate is zero.
        /// </summary>
        private void GetVAT()
        {
            try
            {
                vat = vat1 = vat2 = 0.0;
                DataRow own = TAXROW("select Factor,TaxOn,STax,Cummulative_Type,Tax_Type,Tax_Code,TaxOnDiscount,Tax_Serial_No from APOS_Tax_Structure where Tax_Structure_Code=@Code", taxcode ?? "");
                if (own == null)
                {
                    Structaxtype = "N-NonTaxable";
                    return;
                }
                taxon = own["TaxOn"].ToString();
                if (taxon == "On Tax")
                {
                    tsn = own["Tax_Serial_No"].ToString();
                    if (tsn == "0" || string.IsNullOrEmpty(tsn))
                    {
                        return;
                    }
                    DataRow linked = TAXROW("select Factor,TaxOn,STax,Cummulative_Type,Tax_Type from APOS_Tax_Structure where S_No=@Code", tsn);
                    if (linked != null)
                    {
                        taxon1 = linked["TaxOn"].ToString();
                        stax = linked["STax"].ToString();
                        cumtype = linked["Cummulative_Type"].ToString();
                        Structaxtype = linked["Tax_Type"].ToString();
                        vat1 = FACTOR(linked);
                    }
                    else
                    {
                        Structaxtype = "N-NonTaxable";
                    }
                    stax1 = own["STax"].ToString();
                    cumtype1 = own["Cummulative_Type"].ToString();
                    Structaxtype1 = own["Tax_Type"].ToString();
                    taxod = own["TaxOnDiscount"].ToString();
                    vat2 = FACTOR(own);
                    vat = vat1 + vat2;
                }
                else
                {
                    stax = own["STax"].ToString();
                    cumtype = own["Cummulative_Type"].ToString();
                    Structaxtype = own["Tax_Type"].ToString();
                    vat = FACTOR(own);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 7674", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                con.Close();
            }
        }

        private DataRow TAXROW(string query, string code)
        {
            da = new SqlDataAdapter(query, con);
            da.SelectCommand.Parameters.AddWithValue("@Code", code);
            DataTable rows = new DataTable();
            da.Fill(rows);
            return rows.Rows.Count > 0 ? rows.Rows[0] : null;
        }

        private double FACTOR(DataRow row)
        {
            string factor = row["Factor"].ToString();
            return taxenbl == "True" || string.IsNullOrEmpty(factor) ? 0.0 : Convert.ToDouble(factor);
        }
    }
}

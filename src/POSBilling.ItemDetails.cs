/*
 * Loads one item into the billing form once an item code is known. A stored procedure supplies the
 * item's description, tax code, rate and units, and a second one supplies stock, cost, MRP, image
 * and serial-number flags for the default location. Queries on the temporary rate table then
 * settle the MRP, either confirming it or opening a picker, and an optional lookup replaces the
 * rate by order type. A last procedure sets the quantity control's decimal places from the base
 * UOM, and GETDISCOUNT runs after all of this. Each call opens its connection, runs once and
 * closes again, and errors are shown in a message box, not rethrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace POS
{
    public partial class POSBilling : Form
    {
        /// <summary>
        /// Reads the form fields geticode, getposcode, statetype, firm and defloc, and writes its
        /// results into form fields such as uom, taxcode, qoh and txtMRP and into visible controls.
        /// Later billing steps read these values, so the order of the steps below matters: MRP and
        /// rate overrides must run after the procedures that first fill txtMRP and txtRate.
        /// </summary>
        private void get()
        {
            try
            {
                //GETITEMDETAIL
                cmdITEMDET = new SqlCommand("ICLEAVEITEMDET", iconn);
                // The procedure returns everything through output parameters, not a result set,
                // which is why ExecuteNonQuery is enough.
                cmdITEMDET.CommandType = CommandType.StoredProcedure;
                // The action code picks which branch of the shared procedure runs. The next four
                // values select the item, the POS, the state type and the firm.
                cmdITEMDET.Parameters.AddWithValue("@Action", "PBITEMDET");
                cmdITEMDET.Parameters.AddWithValue("@StateType", statetype);
                cmdITEMDET.Parameters.AddWithValue("@Item_Code", geticode);
                cmdITEMDET.Parameters.AddWithValue("@POS_Code", getposcode);
                cmdITEMDET.Parameters.AddWithValue("@Firm", firm);
                // Each output is registered with a type and size. The size limits how much text
                // can come back in that parameter.
                cmdITEMDET.Parameters.Add("@GETDESCRIPTION", SqlDbType.NVarChar, 150);
                cmdITEMDET.Parameters.Add("@GETSALETAX", SqlDbType.VarChar, 20);
                cmdITEMDET.Parameters.Add("@GETRATE", SqlDbType.VarChar, 20);
                cmdITEMDET.Parameters.Add("@GETUOM", SqlDbType.VarChar, 20);
                cmdITEMDET.Parameters.Add("@GETALTERUOM", SqlDbType.VarChar, 20);
                cmdITEMDET.Parameters.Add("@GETIMACTALTUOM", SqlDbType.Bit);
                cmdITEMDET.Parameters.Add("@GETCONVERSIONUNIT", SqlDbType.Decimal);
                cmdITEMDET.Parameters.Add("@GETOPENRATE", SqlDbType.VarChar, 10);
                cmdITEMDET.Parameters.Add("@GETQTYSUBITEM", SqlDbType.VarChar, 20);
                cmdITEMDET.Parameters.Add("@GETITEMCATEGORY", SqlDbType.NVarChar, 80);
                cmdITEMDET.Parameters.Add("@GETITEMGROUP", SqlDbType.NVarChar, 80);
                cmdITEMDET.Parameters.Add("@GETEXPIRYDATE", SqlDbType.Date);
                cmdITEMDET.Parameters.Add("@GETACTIVE", SqlDbType.VarChar, 10);
                cmdITEMDET.Parameters.Add("@result", SqlDbType.VarChar, 50);
                cmdITEMDET.Parameters["@GETDESCRIPTION"].Direction = ParameterDirection.Output;
                cmdITEMDET.Parameters["@GETSALETAX"].Direction = ParameterDirection.Output;
                cmdITEMDET.Parameters["@GETRATE"].Direction = ParameterDirection.Output;
                cmdITEMDET.Parameters["@GETUOM"].Direction = ParameterDirection.Output;
                cmdITEMDET.Parameters["@GETALTERUOM"].Direction = ParameterDirection.Output;
                cmdITEMDET.Parameters["@GETIMACTALTUOM"].Direction = ParameterDirection.Output;
                cmdITEMDET.Parameters["@GETCONVERSIONUNIT"].Direction = ParameterDirection.Output;
                cmdITEMDET.Parameters["@GETCONVERSIONUNIT"].Precision = 18;
                cmdITEMDET.Parameters["@GETCONVERSIONUNIT"].Scale = 2;
                cmdITEMDET.Parameters["@GETOPENRATE"].Direction = ParameterDirection.Output;
                cmdITEMDET.Parameters["@GETQTYSUBITEM"].Direction = ParameterDirection.Output;
                cmdITEMDET.Parameters["@GETITEMCATEGORY"].Direction = ParameterDirection.Output;
                cmdITEMDET.Parameters["@GETITEMGROUP"].Direction = ParameterDirection.Output;
                cmdITEMDET.Parameters["@GETEXPIRYDATE"].Direction = ParameterDirection.Output;
                cmdITEMDET.Parameters["@GETACTIVE"].Direction = ParameterDirection.Output;
                cmdITEMDET.Parameters["@result"].Direction = ParameterDirection.Output;

                // Output parameter values can be read from the command after it has run, so the
                // connection can be closed at once.
                iconn.Open();
                cmdITEMDET.ExecuteNonQuery();
                iconn.Close();

                // An empty @result means success. A DBNull also counts, because DBNull.ToString()
                // returns an empty string. Any other text skips this block, so the fields it sets
                // keep whatever values they held before.
                if (string.IsNullOrEmpty(cmdITEMDET.Parameters["@result"].Value.ToString()))
                {
                    txtDescription.Text = cmdITEMDET.Parameters["@GETDESCRIPTION"].Value.ToString();
                    uom = cmdITEMDET.Parameters["@GETUOM"].Value.ToString();
                    // Convert.ToBoolean expects "True" or "False". An empty value throws
                    // FormatException, which the general catch below reports.
                    imactaltuom = Convert.ToBoolean(cmdITEMDET.Parameters["@GETIMACTALTUOM"].Value.ToString());
                    conversionunit = Convert.ToDouble(cmdITEMDET.Parameters["@GETCONVERSIONUNIT"].Value.ToString());
                    // An item without an alternate unit locks the UOM combo to its base unit and
                    // clears the conversion label.
                    if (imactaltuom == false)
                    {
                        cmbUOM.Enabled = false;
                        cmbUOM.Text = uom;
                        lbluc.Text = "";
                    }
                    else
                    {
                        seconduom = cmdITEMDET.Parameters["@GETALTERUOM"].Value.ToString();
                        cmbUOM.Enabled = true;
                        cmbUOM.Items.Add(cmdITEMDET.Parameters["@GETUOM"].Value.ToString());
                        cmbUOM.Items.Add(cmdITEMDET.Parameters["@GETALTERUOM"].Value.ToString());
                        cmbUOM.Text = uom;
                        // Shows the conversion between the two units. For example, uom "BOX",
                        // factor 12 and alternate "PCS" display as "BOX = 12 x PCS".
                        lbluc.Text = uom + " = " + conversionunit + " x " + cmdITEMDET.Parameters["@GETALTERUOM"].Value.ToString();
                    }
                    qsitem = cmdITEMDET.Parameters["@GETQTYSUBITEM"].Value.ToString();
                    ic = cmdITEMDET.Parameters["@GETITEMCATEGORY"].Value.ToString();
                    ig = cmdITEMDET.Parameters["@GETITEMGROUP"].Value.ToString();
                    taxcode = cmdITEMDET.Parameters["@GETSALETAX"].Value.ToString();
                    lblSaleGST.Text = taxcode;
                    active = cmdITEMDET.Parameters["@GETACTIVE"].Value.ToString();
                    txtRate.Text = cmdITEMDET.Parameters["@GETRATE"].Value.ToString();
                    // sellrate takes the item rate only when bcprice is the string "True";
                    // otherwise it is "0".
                    sellrate = bcprice == "True" ? cmdITEMDET.Parameters["@GETRATE"].Value.ToString() : "0";

                }

                // The second procedure reads location-specific data for the same item at defloc.
                cmdPURITEM = new SqlCommand("ICLEAVEPURITEM", iconn);
                cmdPURITEM.CommandType = CommandType.StoredProcedure;
                cmdPURITEM.Parameters.AddWithValue("@Action", "PBPURITEM");
                cmdPURITEM.Parameters.AddWithValue("@Item_Code", geticode);
                cmdPURITEM.Parameters.AddWithValue("@Location", defloc);
                cmdPURITEM.Parameters.AddWithValue("@Firm", firm);
                cmdPURITEM.Parameters.Add("@GETFQOH", SqlDbType.VarChar, 20);
                cmdPURITEM.Parameters.Add("@GETQOH", SqlDbType.VarChar, 20);
                cmdPURITEM.Parameters.Add("@GETFREEQTY", SqlDbType.VarChar, 20);
                cmdPURITEM.Parameters.Add("@GETEXPIRE", SqlDbType.VarChar, 10);
                cmdPURITEM.Parameters.Add("@GETPURCHASECOST", SqlDbType.VarChar, 20);
                cmdPURITEM.Parameters.Add("@GETITYPE", SqlDbType.VarChar, 10);
                cmdPURITEM.Parameters.Add("@GETPRODUCTIMAGE", SqlDbType.VarBinary, 8000);
                cmdPURITEM.Parameters.Add("@GETCESSPER", SqlDbType.VarChar, 20);
                cmdPURITEM.Parameters.Add("@GETREORDERLEVEL", SqlDbType.VarChar, 20);
                cmdPURITEM.Parameters.Add("@GETMRP", SqlDbType.VarChar, 20);
                cmdPURITEM.Parameters.Add("@GETDISCTYPE", SqlDbType.VarChar, 20);
                cmdPURITEM.Parameters.Add("@GETSERIALNO", SqlDbType.Bit);
                cmdPURITEM.Parameters.Add("@GETSERIALNOGRP", SqlDbType.Bit);
                cmdPURITEM.Parameters.Add("@result", SqlDbType.VarChar, 50);
                cmdPURITEM.Parameters["@GETFQOH"].Direction = ParameterDirection.Output;
                cmdPURITEM.Parameters["@GETQOH"].Direction = ParameterDirection.Output;
                cmdPURITEM.Parameters["@GETFREEQTY"].Direction = ParameterDirection.Output;
                cmdPURITEM.Parameters["@GETEXPIRE"].Direction = ParameterDirection.Output;
                cmdPURITEM.Parameters["@GETPURCHASECOST"].Direction = ParameterDirection.Output;
                cmdPURITEM.Parameters["@GETITYPE"].Direction = ParameterDirection.Output;
                cmdPURITEM.Parameters["@GETPRODUCTIMAGE"].Direction = ParameterDirection.Output;
                cmdPURITEM.Parameters["@GETCESSPER"].Direction = ParameterDirection.Output;
                cmdPURITEM.Parameters["@GETREORDERLEVEL"].Direction = ParameterDirection.Output;
                cmdPURITEM.Parameters["@GETMRP"].Direction = ParameterDirection.Output;
                cmdPURITEM.Parameters["@GETDISCTYPE"].Direction = ParameterDirection.Output;
                cmdPURITEM.Parameters["@GETSERIALNO"].Direction = ParameterDirection.Output;
                cmdPURITEM.Parameters["@GETSERIALNOGRP"].Direction = ParameterDirection.Output;
                cmdPURITEM.Parameters["@result"].Direction = ParameterDirection.Output;
                iconn.Open();
                cmdPURITEM.ExecuteNonQuery();
                iconn.Close();

                // Same success rule as before: only an empty @result lets the stock, cost and
                // image fields be loaded.
                if (string.IsNullOrEmpty(cmdPURITEM.Parameters["@result"].Value.ToString()))
                {
                    fqoh = Convert.ToDouble(cmdPURITEM.Parameters["@GETFQOH"].Value.ToString());
                    qoh = Convert.ToDouble(cmdPURITEM.Parameters["@GETQOH"].Value.ToString());
                    resultqoh = cmdPURITEM.Parameters["@GETQOH"].Value.ToString();
                    fqty1 = Convert.ToDouble(cmdPURITEM.Parameters["@GETFREEQTY"].Value.ToString());
                    expire = cmdPURITEM.Parameters["@GETEXPIRE"].Value.ToString();
                    purcost = cmdPURITEM.Parameters["@GETPURCHASECOST"].Value.ToString();
                    intype = cmdPURITEM.Parameters["@GETITYPE"].Value.ToString();
                    PRODUCTPIC.Image = null;
                    // A missing image arrives as DBNull. In that case the picture box stays
                    // cleared instead of failing on the cast.
                    if (cmdPURITEM.Parameters["@GETPRODUCTIMAGE"].Value != DBNull.Value)
                    {
                        photo_aray = (Byte[])cmdPURITEM.Parameters["@GETPRODUCTIMAGE"].Value;
                        var ms = new System.IO.MemoryStream(photo_aray);
                        // The MemoryStream is not disposed. Image.FromStream needs its stream to
                        // stay open for as long as the image is used.
                        PRODUCTPIC.Image = Image.FromStream(ms);
                    }
                    cessper = Convert.ToDouble(cmdPURITEM.Parameters["@GETCESSPER"].Value.ToString());
                    rolevel = cmdPURITEM.Parameters["@GETREORDERLEVEL"].Value.ToString();
                    idisctype = cmdPURITEM.Parameters["@GETDISCTYPE"].Value.ToString();
                    // Only the exact text "A - Amount" switches the label to amount. Any other
                    // value leaves the label as it was, which may still show a previous item's
                    // setting.
                    if (idisctype=="A - Amount")
                    {
                        labelDisc.Text = "Disc.(Amt)";
                    }
                    lblFreeQty.Text = cmdPURITEM.Parameters["@GETFREEQTY"].Value.ToString();
                    lblMRP.Text = cmdPURITEM.Parameters["@GETMRP"].Value.ToString();

                    //Image Into PictureBox
                    PRODUCTPIC.Image = null;
                    if (cmdPURITEM.Parameters["@GETPRODUCTIMAGE"].Value != DBNull.Value)
                    {
                        photo_aray = (Byte[])cmdPURITEM.Parameters["@GETPRODUCTIMAGE"].Value;
                        var ms = new System.IO.MemoryStream(photo_aray);
                        PRODUCTPIC.Image = Image.FromStream(ms);
                    }

                    // txtMRP holds the item-level MRP at this point. The temporary rate queries
                    // below use it as a filter and may overwrite it.
                    txtMRP.Text = cmdPURITEM.Parameters["@GETMRP"].Value.ToString();
                    serialNo= cmdPURITEM.Parameters["@GETSERIALNO"].Value.ToString();
                    serialnogrp = cmdPURITEM.Parameters["@GETSERIALNOGRP"].Value.ToString();
                }
                else
                {
                    // When the item is missing at this location, the display is reset to defaults:
                    // percentage discount, no serial numbers, zero stock. The code box is then
                    // cleared and focused so the user can enter another item. Execution still
                    // continues into the MRP and rate steps below.
                    MessageBox.Show("Item Not found on POS Location");
                    txtMRP.Text = "";
                    lblMRP.Text = "";
                    lblStock.Text = "0";
                    lblFreeQty.Text = "0";
                    idisctype = "P - Percentage";
                    labelDisc.Text = "Disc.(%)";
                    serialNo = "False";
                    serialnogrp = "False";
                    txtCode.Text = "";
                    txtCode.Focus();
                }

                // The item group ig comes from the first procedure. Its membership in gcmtig
                // decides whether the multi-MRP picker can be used.
                hasig = gcmtig.Contains(ig);
                if (hasig == false)
                {
                    // With cmtmrp set to "Y", the rows in the temporary rate table for this item
                    // at this POS, location and firm are counted.
                    if (cmtmrp == "Y")
                    {

                        string strselectCommand = "select Count(*) from APOS_TempRate where Item_Code=@Item_Code and POS_Code=@POS_Code and Location=@Location and Firm=@Firm";
                        cmd = new SqlCommand(strselectCommand, iconn);
                        cmd.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@Location", defloc);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        iconn.Open();
                        // COUNT(*) returns an int, so the direct cast is valid.
                        int ctmrp = (int)cmd.ExecuteScalar();
                        iconn.Close();
                        // The picker opens only when more than one rate row exists. With zero or
                        // one row, txtMRP keeps its current value.
                        if (ctmrp > 1)
                        {
                            // The counter opens the picker only on the increment that makes imrp
                            // exactly 1. Later calls reach 2, 3 and so on and do not open a second
                            // window unless imrp is set back elsewhere.
                            imrp++;
                            if (imrp == 1)
                            {
                                MRPLIST obj = new MRPLIST(this);
                                // The picker's DATA delegate passes the code box, POS, location,
                                // firm, session and ratetext to it before it is shown.
                                delPassMRP objMrp = obj.DATA;
                                objMrp(txtCode, getposcode, defloc, firm, session, ratetext);

                                obj.Owner = this;

                                // Show is modeless, so get carries on at once without waiting for
                                // the user's choice.
                                obj.Show();
                            }
                        }
                    }
                    else
                    {
                        // The subquery finds the latest ModifyDate among rows matching this row's
                        // item, MRP, location and firm, so only the newest such row is returned.
                        // The outer filter also ties it to the current txtMRP and the POS. A match
                        // confirms that MRP; no match sets txtMRP to "0". For example, a txtMRP of
                        // "50" with a stored 50 row stays "50", and without one it becomes "0".
                        string strselectCommand = "select MRP from APOS_TempRate as TR1 where ModifyDate=(select max(ModifyDate) from APOS_TempRate as TR2 where TR1.Item_Code=TR2.Item_Code and TR1.MRP=TR2.MRP and TR1.Location=TR2.Location and TR1.Firm=TR2.Firm) and  TR1.Item_Code=@Item_Code and TR1.MRP=@MRP and TR1.POS_Code=@POS_Code and TR1.Location=@Location and TR1.Firm=@Firm";
                        da = new SqlDataAdapter(strselectCommand, iconn);
                        da.SelectCommand.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@MRP", txtMRP.Text.Trim());
                        // AddWithValue with a null value sends no value, and SQL Server then
                        // reports the parameter as not supplied. Replacing null with an empty
                        // string avoids that.
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@Location", defloc ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dsMRP = new DataSet();
                        da.Fill(dsMRP, "APOS_TempRate");
                        if (dsMRP.Tables["APOS_TempRate"].Rows.Count > 0)
                        {
                            txtMRP.Text = dsMRP.Tables["APOS_TempRate"].Rows[0]["MRP"].ToString();
                        }
                        else
                        {
                            txtMRP.Text = "0";
                        }
                    }
                }
                else
                {
                    // Items whose group is in gcmtig skip the picker. They always take the latest
                    // matching MRP from the temporary rate table, or "0" if there is none.
                    string strselectCommand = "select MRP from APOS_TempRate as TR1 where ModifyDate=(select max(ModifyDate) from APOS_TempRate as TR2 where TR1.Item_Code=TR2.Item_Code and TR1.MRP=TR2.MRP and TR1.Location=TR2.Location and TR1.Firm=TR2.Firm) and  TR1.Item_Code=@Item_Code and TR1.MRP=@MRP and TR1.POS_Code=@POS_Code  and TR1.Location=@Location and TR1.Firm=@Firm";
                    da = new SqlDataAdapter(strselectCommand, iconn);
                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@MRP", txtMRP.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? "");
                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc ?? "");
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsMRP = new DataSet();
                    da.Fill(dsMRP, "APOS_TempRate");
                    if (dsMRP.Tables["APOS_TempRate"].Rows.Count > 0)
                    {
                        txtMRP.Text = dsMRP.Tables["APOS_TempRate"].Rows[0]["MRP"].ToString();
                    }
                    else
                    {
                        txtMRP.Text = "0";
                    }
                }

                // When order-type rates are on, a rate stored for this item, order type, POS and
                // firm replaces txtRate. With no matching row, the rate from the first procedure
                // stays.
                if (otrate == "True")
                {
                    string strselectCommand = "select OT_Rate from APOS_OTRATE where OT_ICode=@OT_ICode and OT_Type=@OT_Type and OT_POSCode=@OT_POSCode and OT_Firm=@OT_Firm";
                    da = new SqlDataAdapter(strselectCommand, iconn);
                    da.SelectCommand.Parameters.AddWithValue("@OT_ICode", txtCode.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@OT_Type", cmbOrderType.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@OT_POSCode", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@OT_Firm", firm);
                    dsOTRATEMASTER = new DataSet();
                    da.Fill(dsOTRATEMASTER, "APOS_OTRATE");
                    if (dsOTRATEMASTER.Tables["APOS_OTRATE"].Rows.Count > 0)
                    {
                        txtRate.Text = dsOTRATEMASTER.Tables["APOS_OTRATE"].Rows[0]["OT_Rate"].ToString();
                    }
                }

                // This lookup runs on the separate connection con. It reads how many decimal
                // places the base UOM allows.
                cmdITEMUOM = new SqlCommand("ICLEAVEUOM", con);
                cmdITEMUOM.CommandType = CommandType.StoredProcedure;
                cmdITEMUOM.Parameters.AddWithValue("@Action", "PBUOM");
                cmdITEMUOM.Parameters.AddWithValue("@UOM_Code", uom);
                cmdITEMUOM.Parameters.Add("@GETDECIMALPLACE", SqlDbType.VarChar, 20);
                cmdITEMUOM.Parameters.Add("@result", SqlDbType.VarChar, 50);
                cmdITEMUOM.Parameters["@GETDECIMALPLACE"].Direction = ParameterDirection.Output;
                cmdITEMUOM.Parameters["@result"].Direction = ParameterDirection.Output;
                con.Open();
                cmdITEMUOM.ExecuteNonQuery();
                con.Close();

                // The quantity resets to 1 in both branches. Only a successful lookup changes the
                // number of decimal places.
                if (string.IsNullOrEmpty(cmdITEMUOM.Parameters["@result"].Value.ToString()))
                {
                    numericUpDown1.Value = 1;
                    // NumericUpDown accepts a DecimalPlaces value from 0 to 99. A value outside
                    // that range throws ArgumentOutOfRangeException, and a non-numeric one throws
                    // FormatException.
                    numericUpDown1.DecimalPlaces = Convert.ToInt32(cmdITEMUOM.Parameters["@GETDECIMALPLACE"].Value.ToString());
                }
                else
                {
                    numericUpDown1.Value = 1;
                }
                // Runs last so that it sees the item, group, rate and MRP values set above.
                GETDISCOUNT();

            }
            catch (SqlException ex)
            {
                // The SQL-specific handler comes first because SqlException derives from
                // Exception, and a general handler placed first would catch everything.
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                // Catches conversion failures, such as empty numeric outputs, and image decoding
                // errors.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Closes iconn again in case an exception was thrown between its Open and Close
                // calls.
                iconn.Close();
            }
        }
    }
}

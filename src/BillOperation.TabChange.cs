/*
 * Handles the bottom tab strip of the bill form, plus its close and lookup buttons. When one of
 * the first four tabs is selected, it focuses that tab's POS combo box and works out the active
 * POS code into getposcode. It then derives a fallback location into assignloc and the POS's own
 * location into defloc, using the shared da adapter, ds data set and con connection, which it
 * closes at the end. The home tab also clears its result grids and labels and reloads bank names,
 * and the update tab sets the date picker and may lock it. getposcode, assignloc and defloc are
 * form fields, so the values set here remain after the handler returns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using CrystalDecisions.Windows.Forms;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using System.Management;
using System.Security.Permissions;

namespace POS
{
    public partial class BillOperation : Form
    {
        //bottom group tabcontrol
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs on every tab change. The four blocks below are separate if statements, but
            // SelectedIndex holds one value, so at most one of them runs; a tab beyond index 3
            // does nothing except the connection close in finally. Each block follows the same
            // order: pick the POS code, then the default location, then the POS location, because
            // the last lookup needs the POS code and falls back to the default location.
            try
            {
                // Home tab: besides the shared POS and location steps, this block resets the sale
                // results and reloads both bank lists.
                if (tabControl1.SelectedIndex == 0)
                {
                    /* If user enters the home page */
                    cmbPOS.Focus();
                    // Clearing the two labels and setting each grid's DataSource to null empties
                    // whatever an earlier search left on the home tab.
                    label42.Text = "";
                    label43.Text = "";
                    //clear grids
                    dataGridView2.DataSource = null;
                    dataGridView3.DataSource = null;
                    dataGridView4.DataSource = null;

                    //set POS code
                    if (spd == "False")
                    {
                        // spd is compared as a string, so only the exact text "False" takes this
                        // branch; any other value, including null, uses the machine-based lookup
                        // below. Here every POS code for the firm is loaded and the first one is
                        // selected.
                        string query1 = "select POS_Code from APOS_SaleInfo where Firm=@Firm";
                        da = new SqlDataAdapter(query1, con);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        ds = new DataSet();
                        da.Fill(ds, "APOS_SaleInfo");
                        // With no rows, the combo keeps its earlier items and text, so getposcode
                        // below takes whatever the combo already showed.
                        if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                        {
                            // Binding the table and then setting SelectedIndex to 0 makes the
                            // combo's Text the first row's POS_Code; the query has no ORDER BY, so
                            // which row comes first is up to the database.
                            cmbPOS.DataSource = ds.Tables["APOS_SaleInfo"];
                            cmbPOS.DisplayMember = "POS_Code";
                            cmbPOS.SelectedIndex = 0;
                        }
                        // Trimmed, so surrounding spaces in the displayed code do not reach the
                        // location query that uses getposcode.
                        getposcode = cmbPOS.Text.Trim();
                    }
                    else
                    {
                        // The machine lookup only sets what the combo displays; getposcode is
                        // decided by the next query. Example: if this machine maps to P2 while the
                        // firm's PDEFAULT='Y' row is P1, the combo shows P2 but getposcode becomes
                        // P1; only when there is no default row does getposcode follow the combo
                        // text.
                        string query = "select POSNAME from AUTO_CDPOS where MACHINENAME=@MACHINENAME and Firm=@Firm";
                        da = new SqlDataAdapter(query, con);
                        da.SelectCommand.Parameters.AddWithValue("@MACHINENAME", mname);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        ds = new DataSet();
                        da.Fill(ds, "AUTO_CDPOS");
                        if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                        {
                            // Only the first matching row is used; if the machine has no row, the
                            // combo text stays as it was.
                            cmbPOS.Text = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                        }

                        string query23 = "select POSNAME from AUTO_CDPOS where PDEFAULT='Y' and Firm=@Firm";
                        da = new SqlDataAdapter(query23, con);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        ds = new DataSet();
                        da.Fill(ds, "AUTO_CDPOS");
                        // Tables[0] is the same table as Tables["AUTO_CDPOS"], because the fresh
                        // data set holds only the one table filled just above.
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            getposcode = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                        }
                        else
                        {
                            getposcode = cmbPOS.Text.Trim();
                        }
                    }
                    //get location
                    string query21 = "select Location from APOS_DefaultLocation where Default_Set='True' and Firm=@Firm";
                    // assignloc is overwritten only when a row with Default_Set='True' exists;
                    // otherwise it keeps its previous value, possibly from an earlier tab change,
                    // and that value becomes the fallback for defloc.
                    da = new SqlDataAdapter(query21, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_DefaultLocation");
                    if (ds.Tables["APOS_DefaultLocation"].Rows.Count > 0)
                    {
                        assignloc = ds.Tables["APOS_DefaultLocation"].Rows[0]["Location"].ToString();
                    }

                    // dlcpos chooses which POS code the location lookup uses. With "True" it is
                    // getposcode, which may be the firm default rather than the displayed code;
                    // with any other value it is the code shown in the combo. Both branches fall
                    // back to assignloc when the POS has no assignment row, so defloc is set on
                    // every pass through this block.
                    if (dlcpos == "True")
                    {
                        string query22 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                        da = new SqlDataAdapter(query22, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        ds = new DataSet();
                        da.Fill(ds, "APOS_LocationAssign");
                        if (ds.Tables["APOS_LocationAssign"].Rows.Count > 0)
                        {
                            // If the POS has several assigned locations, only the first row
                            // returned is used.
                            defloc = ds.Tables["APOS_LocationAssign"].Rows[0]["Location"].ToString();
                        }
                        else
                        {
                            defloc = assignloc;
                        }
                    }
                    else
                    {
                        string query22 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                        da = new SqlDataAdapter(query22, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", cmbPOS.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        ds = new DataSet();
                        da.Fill(ds, "APOS_LocationAssign");
                        if (ds.Tables["APOS_LocationAssign"].Rows.Count > 0)
                        {
                            defloc = ds.Tables["APOS_LocationAssign"].Rows[0]["Location"].ToString();
                        }
                        else
                        {
                            defloc = assignloc;
                        }
                    }


                    //insertion of bank name in ctramt
                    string query3 = "select BankName from AUTO_BankMaster";
                    // The bank names are read twice into two separate data sets, so cmbTBName and
                    // cmbCBank each bind their own table. Bound to one shared table, the two
                    // combos would share a single position in the form's binding context, and
                    // picking a bank in one would change the other.
                    da = new SqlDataAdapter(query3, con);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_BankMaster");
                    if (ds.Tables["AUTO_BankMaster"].Rows.Count > 0)
                    {
                        cmbTBName.DataSource = ds.Tables["AUTO_BankMaster"];
                        cmbTBName.DisplayMember = "BankName";
                        // SelectedIndex -1 leaves no bank preselected, so the user has to choose
                        // one; when the bank table is empty the combo keeps its earlier list.
                        cmbTBName.SelectedIndex = -1;
                    }

                    //insertion of bank name in cheqamt
                    string query4 = "select BankName from AUTO_BankMaster";
                    da = new SqlDataAdapter(query4, con);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_BankMaster");
                    if (ds.Tables["AUTO_BankMaster"].Rows.Count > 0)
                    {
                        cmbCBank.DataSource = ds.Tables["AUTO_BankMaster"];
                        cmbCBank.DisplayMember = "BankName";
                        cmbCBank.SelectedIndex = -1;
                    }

                }




                // Update tab: runs the same POS and location steps as the home tab against
                // cmbUPOS, plus the date picker rule.
                if (tabControl1.SelectedIndex == 1)
                {
                    /* If user Enter into bill update operation */
                    cmbUPOS.Focus();
                    // Only users whose level is exactly "T" or "Admin" may change the date;
                    // everyone else sees the date with the picker disabled. The date string is
                    // assigned through Text, so a value the picker cannot parse raises an
                    // exception that the general handler below reports.
                    if (userlevel == "T" || userlevel == "Admin")
                    {
                        dateTimePicker2.Text = date;
                        dateTimePicker2.Enabled = true;
                    }
                    else
                    {
                        dateTimePicker2.Text = date;
                        dateTimePicker2.Enabled = false;
                    }

                    //set POS code
                    if (spd == "False")
                    {
                        string query1 = "select POS_Code from APOS_SaleInfo where Firm=@Firm";
                        da = new SqlDataAdapter(query1, con);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        ds = new DataSet();
                        da.Fill(ds, "APOS_SaleInfo");
                        if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                        {
                            cmbUPOS.DataSource = ds.Tables["APOS_SaleInfo"];
                            cmbUPOS.DisplayMember = "POS_Code";
                            cmbUPOS.SelectedIndex = 0;
                        }
                        // Because this block works on the update tab's combo, getposcode now
                        // reflects cmbUPOS and replaces any value set while another tab was shown.
                        getposcode = cmbUPOS.Text.Trim();
                    }
                    else
                    {
                        string query = "select POSNAME from AUTO_CDPOS where MACHINENAME=@MACHINENAME and Firm=@Firm";
                        da = new SqlDataAdapter(query, con);
                        da.SelectCommand.Parameters.AddWithValue("@MACHINENAME", mname);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        ds = new DataSet();
                        da.Fill(ds, "AUTO_CDPOS");
                        if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                        {
                            cmbUPOS.Text = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                        }
                        string query23 = "select POSNAME from AUTO_CDPOS where PDEFAULT='Y' and Firm=@Firm";
                        da = new SqlDataAdapter(query23, con);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        ds = new DataSet();
                        da.Fill(ds, "AUTO_CDPOS");
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            getposcode = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                        }
                        else
                        {
                            getposcode = cmbUPOS.Text.Trim();
                        }

                    }
                    //get location
                    string query21 = "select Location from APOS_DefaultLocation where Default_Set='True' and Firm=@Firm";
                    // The default-location lookup is repeated on every tab switch, so a change to
                    // the firm's Default_Set row is picked up the next time a tab is entered.
                    da = new SqlDataAdapter(query21, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_DefaultLocation");
                    if (ds.Tables["APOS_DefaultLocation"].Rows.Count > 0)
                    {
                        assignloc = ds.Tables["APOS_DefaultLocation"].Rows[0]["Location"].ToString();
                    }

                    // As on the home tab, defloc comes from the assignment of getposcode or of
                    // cmbUPOS's trimmed text, and otherwise from assignloc.
                    if (dlcpos == "True")
                    {
                        string query22 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                        da = new SqlDataAdapter(query22, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        ds = new DataSet();
                        da.Fill(ds, "APOS_LocationAssign");
                        if (ds.Tables["APOS_LocationAssign"].Rows.Count > 0)
                        {
                            defloc = ds.Tables["APOS_LocationAssign"].Rows[0]["Location"].ToString();
                        }
                        else
                        {
                            defloc = assignloc;
                        }
                    }
                    else
                    {
                        string query22 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                        da = new SqlDataAdapter(query22, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", cmbUPOS.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        ds = new DataSet();
                        da.Fill(ds, "APOS_LocationAssign");
                        if (ds.Tables["APOS_LocationAssign"].Rows.Count > 0)
                        {
                            defloc = ds.Tables["APOS_LocationAssign"].Rows[0]["Location"].ToString();
                        }
                        else
                        {
                            defloc = assignloc;
                        }
                    }

                }

                // Cancellation tab: runs the same POS and location steps, driven by cmbBPOS; it
                // neither clears grids nor loads banks.
                if (tabControl1.SelectedIndex == 2)
                {
                    /* If user Enter bill cancellation operation */
                    cmbBPOS.Focus();
                    //set POS code
                    if (spd == "False")
                    {
                        string query1 = "select POS_Code from APOS_SaleInfo where Firm=@Firm";
                        da = new SqlDataAdapter(query1, con);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        ds = new DataSet();
                        da.Fill(ds, "APOS_SaleInfo");
                        if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                        {
                            cmbBPOS.DataSource = ds.Tables["APOS_SaleInfo"];
                            cmbBPOS.DisplayMember = "POS_Code";
                            cmbBPOS.SelectedIndex = 0;
                        }
                        getposcode = cmbBPOS.Text.Trim();
                    }
                    else
                    {
                        string query = "select POSNAME from AUTO_CDPOS where MACHINENAME=@MACHINENAME and Firm=@Firm";
                        da = new SqlDataAdapter(query, con);
                        da.SelectCommand.Parameters.AddWithValue("@MACHINENAME", mname);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        ds = new DataSet();
                        da.Fill(ds, "AUTO_CDPOS");
                        if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                        {
                            cmbBPOS.Text = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                        }

                        string query23 = "select POSNAME from AUTO_CDPOS where PDEFAULT='Y' and Firm=@Firm";
                        da = new SqlDataAdapter(query23, con);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        ds = new DataSet();
                        da.Fill(ds, "AUTO_CDPOS");
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            getposcode = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                        }
                        else
                        {
                            // Without a firm default row, the code shown in cmbBPOS becomes
                            // getposcode, even if the machine lookup above left the combo text
                            // unchanged.
                            getposcode = cmbBPOS.Text.Trim();
                        }
                    }
                    //get location
                    string query21 = "select Location from APOS_DefaultLocation where Default_Set='True' and Firm=@Firm";
                    da = new SqlDataAdapter(query21, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_DefaultLocation");
                    if (ds.Tables["APOS_DefaultLocation"].Rows.Count > 0)
                    {
                        assignloc = ds.Tables["APOS_DefaultLocation"].Rows[0]["Location"].ToString();
                    }

                    if (dlcpos == "True")
                    {
                        string query22 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                        da = new SqlDataAdapter(query22, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        ds = new DataSet();
                        da.Fill(ds, "APOS_LocationAssign");
                        if (ds.Tables["APOS_LocationAssign"].Rows.Count > 0)
                        {
                            defloc = ds.Tables["APOS_LocationAssign"].Rows[0]["Location"].ToString();
                        }
                        else
                        {
                            defloc = assignloc;
                        }
                    }
                    else
                    {
                        string query22 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                        da = new SqlDataAdapter(query22, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", cmbBPOS.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        ds = new DataSet();
                        da.Fill(ds, "APOS_LocationAssign");
                        if (ds.Tables["APOS_LocationAssign"].Rows.Count > 0)
                        {
                            defloc = ds.Tables["APOS_LocationAssign"].Rows[0]["Location"].ToString();
                        }
                        else
                        {
                            defloc = assignloc;
                        }
                    }
                }


                //unlock operation

                if (tabControl1.SelectedIndex == 3)
                {
                    //unlock ukey    
                    cmbUBPOS.Focus();
                    // Unlock tab: pictureBox3 is hidden each time the tab is entered, then the
                    // same POS and location steps run against cmbUBPOS.
                    pictureBox3.Visible = false;
                    //set POS code
                    if (spd == "False")
                    {
                        string query1 = "select POS_Code from APOS_SaleInfo where Firm=@Firm";
                        da = new SqlDataAdapter(query1, con);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        ds = new DataSet();
                        da.Fill(ds, "APOS_SaleInfo");
                        if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                        {
                            cmbUBPOS.DataSource = ds.Tables["APOS_SaleInfo"];
                            cmbUBPOS.DisplayMember = "POS_Code";
                            cmbUBPOS.SelectedIndex = 0;
                        }
                        getposcode = cmbUBPOS.Text.Trim();
                    }
                    else
                    {
                        string query = "select POSNAME from AUTO_CDPOS where MACHINENAME=@MACHINENAME and Firm=@Firm";
                        da = new SqlDataAdapter(query, con);
                        da.SelectCommand.Parameters.AddWithValue("@MACHINENAME", mname);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        ds = new DataSet();
                        da.Fill(ds, "AUTO_CDPOS");
                        if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                        {
                            cmbUBPOS.Text = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                        }
                        string query23 = "select POSNAME from AUTO_CDPOS where PDEFAULT='Y' and Firm=@Firm";
                        da = new SqlDataAdapter(query23, con);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        ds = new DataSet();
                        da.Fill(ds, "AUTO_CDPOS");
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            getposcode = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                        }
                        else
                        {
                            getposcode = cmbUBPOS.Text.Trim();
                        }
                    }
                    //get location
                    string query21 = "select Location from APOS_DefaultLocation where Default_Set='True' and Firm=@Firm";
                    da = new SqlDataAdapter(query21, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_DefaultLocation");
                    if (ds.Tables["APOS_DefaultLocation"].Rows.Count > 0)
                    {
                        assignloc = ds.Tables["APOS_DefaultLocation"].Rows[0]["Location"].ToString();
                    }

                    // Same selection rule as the other tabs: dlcpos "True" uses getposcode, any
                    // other value uses cmbUBPOS's trimmed text, and a missing assignment leaves
                    // defloc equal to assignloc.
                    if (dlcpos == "True")
                    {
                        string query22 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                        da = new SqlDataAdapter(query22, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        ds = new DataSet();
                        da.Fill(ds, "APOS_LocationAssign");
                        if (ds.Tables["APOS_LocationAssign"].Rows.Count > 0)
                        {
                            defloc = ds.Tables["APOS_LocationAssign"].Rows[0]["Location"].ToString();
                        }
                        else
                        {
                            defloc = assignloc;
                        }
                    }
                    else
                    {
                        string query22 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                        da = new SqlDataAdapter(query22, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", cmbUBPOS.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        ds = new DataSet();
                        da.Fill(ds, "APOS_LocationAssign");
                        if (ds.Tables["APOS_LocationAssign"].Rows.Count > 0)
                        {
                            defloc = ds.Tables["APOS_LocationAssign"].Rows[0]["Location"].ToString();
                        }
                        else
                        {
                            defloc = assignloc;
                        }
                    }
                }
            }
            catch (SqlException ex)
            {
                // Database errors are shown with their own caption and the handler then returns
                // normally. The tab stays selected; fields assigned before the failure keep their
                // new values, and later ones keep their old values.
                MessageBox.Show(ex.Message, "Error 1513", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ab)
            {
                // Any other exception, such as a missing column in a returned row or a date the
                // picker cannot parse, gets a separate caption; nothing is rethrown.
                MessageBox.Show(ab.Message, "Error 1517", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Fill opens con itself when it is closed and closes it again afterwards, but
                // leaves it open if it was already open. Closing here ensures the connection ends
                // closed on every path, including tab indexes with no block.
                con.Close();
            }
        }

        /// <summary>
        /// Only the OK button of the confirmation closes the form; Cancel, or dismissing the box,
        /// leaves it open.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
            {
                this.Close();
            }
        }


        /// <summary>
        /// Same confirmation and close behaviour as the toolbar button.
        /// </summary>
        private void btnClose1_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Same confirmation and close behaviour as the other two close handlers.
        /// </summary>
        private void btnUBClose_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
            {
                this.Close();
            }
        }

        /// <summary>
        /// str is stored on the form, then passed as the first delegate argument, so the list
        /// window receives it together with the customer code combo, firm and session. The delegate
        /// is bound to lst.TXTData and invoked at once, so this is a direct call made before the
        /// window is shown.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            //send data
            str = "Customer Code for Bill Operation";
            ListofUser lst = new ListofUser(this);
            delPassData del = new delPassData(lst.TXTData);
            del(str, cmbCCode, firm, session);
            // Setting Owner keeps the list window above this form and closes it when this form
            // closes; Show is modeless, so this handler returns right away while the window stays
            // open.
            lst.Owner = this;
            lst.Show();
        }

        /// <summary>
        /// Same flow as pictureBox1_Click but through delPassData1 with the cancellation caption;
        /// it still passes cmbCCode, the same customer code combo.
        /// </summary>
        private void pictureBox2_Click(object sender, EventArgs e)
        {
            //send data
            str = "Customer Code for Bill Cancellation";
            ListofUser lst = new ListofUser(this);
            delPassData1 del = new delPassData1(lst.TXTData);
            del(str, cmbCCode, firm, session);
            lst.Owner = this;
            lst.Show();

        }
    }
}

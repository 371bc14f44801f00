/*
 * Keeps the wastage form's state and runs it from item entry to save. PassValue reads the item
 * from the help list, or from Enter in the code box. It fills the entry line and sets uom,
 * alteruom, imactaltuom, conversionunit and the stock figures, which ADDITEMGRID reads later, so
 * an item must be passed before Add. btnSave_Click first checks the plan allowance and then calls
 * GETWECURRSERIES before the inserts that read txtRefNo. Each grid row is inserted and its stock
 * procedure runs twice. All commands share con, opening and closing it around each execute.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// What the form's own file uses and no first-commit file declares: its state, the constructor,
    /// the opener's setter, the item hand-off of the help list (PassValue), the grid line that Add
    /// writes (ADDITEMGRID) and the save, which the number series (GETWECURRSERIES) and the plan values
    /// read on load are there for.
    /// </summary>
    public partial class Wastage : Form
    {
        /// <summary>
        /// con is used by ItemLine.Find and every save command; mcon is built in the constructor
        /// from dmac's connection string.
        /// </summary>
        private SqlConnection con = new SqlConnection(), mcon;
        private SqlCommand cmd;
        private SqlDataAdapter da;
        private DataSet ds, dsETAX, dsFACTOR1, dsFACTOR2, dsRPTPATH, dsTSN, dsTXN;
        private DataLAccess dlac = new DataLAccess();
        private DataMAccess dmac = new DataMAccess();
        private string session, firm, date, mname, userlevel = "", reportpath, diri, ratetext, defloc, code, strval;
        private string dlcpos, samemrp, taxenbl, cqoh, tn, plantype, df, taxtype, valuetype;
        private string tax, taxon, taxon1, tsn, stax, stax1, cumtype, cumtype1, Structaxtype, Structaxtype1, taxod;
        private string uom = "", alteruom = "";
        private bool imactaltuom;
        private int rowindex = -1, modrowIndex = -1;
        /// <summary>
        /// conversionunit starts at 1; PassValue resets it per item, and ADDITEMGRID writes it to
        /// the UC column (27) of the line.
        /// </summary>
        private double vat, vat1, vat2, roundtax, roundvalue, getQty, conversionunit = 1;
        /// <summary>
        /// Set by PassValue: the main-unit figures equal QOH and the alternate-unit ones are QOH x
        /// conversionunit, e.g. QOH 4 with conversion 12 gives 48.
        /// </summary>
        private double mcuom, mrpcuom, mcalteruom, mrpcalteruom, muom, mrpuom, malteruom, mrpalteruom;

        public Wastage()
        {
            // CreateConnection runs first because mcon copies dmac.SqlCon's connection string on
            // the next line.
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }

        /// <summary>The signed-in user's level ("L" keeps the location fixed).</summary>
        public void LevelDATA(string level, string uid)
        {
            // Only the level is kept; uid is not stored by this form.
            userlevel = level;
        }

        /// <summary>The item picked in the help list, or typed and entered, with its stock at the location.</summary>
        public void PassValue(string id, string nm)
        {
            DataRow r = ItemLine.Find(con, id, cmbPOS.Text.Trim(), firm);
            // An unknown code blanks only the code box; the other entry fields keep their values.
            if (r == null)
            {
                txtCode.Text = "";
                return;
            }
            ItemLine.Show(r, txtCode, id, txtIDesc, txtRate, txtMRP, cmbUOM, cmbTax);
            uom = r["UOM"].ToString();
            alteruom = r["AlterUOM"].ToString();
            imactaltuom = r["ActAltUOM"] != DBNull.Value && Convert.ToBoolean(r["ActAltUOM"]);
            // A missing conversion falls back to 1, so the alternate-unit stock then equals QOH.
            conversionunit = ItemLine.Number(r["UnitConversion"], 1);
            double qoh = ItemLine.Number(r["QOH"], 0);
            label49.Text = label66.Text = label82.Text = qoh.ToString("0.00");
            mcuom = mrpcuom = muom = mrpuom = qoh;
            mcalteruom = mrpcalteruom = malteruom = mrpalteruom = qoh * conversionunit;
        }

        private void txtCode_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter on a non-blank code loads the item, then moves the focus to the quantity.
            if (e.KeyCode == Keys.Enter && txtCode.Text.Trim().Length > 0)
            {
                PassValue(txtCode.Text.Trim(), "");
                numericUpDown1.Focus();
            }
        }

        /// <summary>The next number follows the chosen location's series.</summary>
        private void cmbPOS_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While session is still null, the location change does not read the series.
            if (session != null)
            {
                GETWESERIES();
            }
        }

        /// <summary>
        /// Writes the item line into the grid: over the same item's line when there is one, else as a
        /// new numbered line; value is quantity x rate, and the tax of the structure is added to it.
        /// </summary>
        private void ADDITEMGRID()
        {
            GetVAT();
            // Amount is value plus tax: quantity 2 at rate 50 with vat 5 gives value 100, gst 5,
            // Amount 105.00. vat is the value GetVAT leaves for the chosen structure.
            double qty = Convert.ToDouble(numericUpDown1.Value), value = qty * Convert.ToDouble(txtRate.Text.Trim()), gst = value * vat / 100;
            // Target row: rowindex if set, else modrowIndex, else a new row. Only modrowIndex is
            // reset after the write, at the end of this method.
            int i = rowindex != -1 ? rowindex : modrowIndex != -1 ? modrowIndex : dgvWASTAGE.Rows.Add();
            // These fill columns 0 to 11 in grid order: S.No. i+1, the item fields, Amount with
            // tax, Tax_Code, an empty Item_Remark, Cal_Vat as the tax, Cal_Amt as the pre-tax
            // value and Pur_Cost as the rate.
            object[] cells = { i + 1, txtCode.Text.Trim(), txtIDesc.Text.Trim(), cmbUOM.Text.Trim(), txtRate.Text.Trim(), numericUpDown1.Value, (value + gst).ToString("0.00"), tax,
                "", gst.ToString("0.00"), value.ToString("0.00"), txtRate.Text.Trim() };
            for (int c = 0; c < cells.Length; c++)
            {
                dgvWASTAGE[c, i].Value = cells[c];
            }
            // Indexes follow the Grid column order: 20 MRP, 25 SUOM, 26 MUOM, 27 UC, 28 UnitType.
            dgvWASTAGE[20, i].Value = txtMRP.Text.Trim();
            dgvWASTAGE[25, i].Value = cmbUOM.Text;
            dgvWASTAGE[26, i].Value = uom;
            dgvWASTAGE[27, i].Value = conversionunit;
            // "AU" only when the chosen unit is the item's alternate unit and that unit is active;
            // any other case is "MU".
            dgvWASTAGE[28, i].Value = cmbUOM.Text.Equals(alteruom) && imactaltuom ? "AU" : "MU";
            txtCode.Text = ""; txtIDesc.Text = ""; txtRate.Text = ""; txtMRP.Text = ""; cmbUOM.Text = ""; cmbTax.Text = "";
            numericUpDown1.Value = 1;
            modrowIndex = -1;
            // The next S.No. is the row count plus one, e.g. 3 lines give 4.
            txtSNo.Text = (dgvWASTAGE.Rows.Count + 1).ToString();
            txtCode.Focus();
        }

        /// <summary>
        /// Saves the lines under the next wastage number once the plan allows another wastage entry,
        /// and takes each line's quantity out of the location's stock.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // At least one line is needed before anything is checked or written.
            if (dgvWASTAGE.Rows.Count == 0)
            {
                MessageBox.Show("MUST BE ONE ITEM IN A WASTAGE");
                return;
            }
            try
            {
                cmd = new SqlCommand("SP_CHECKDBCONFIG", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Action", "Wastage");
                cmd.Parameters.AddWithValue("@TN", tn);
                cmd.Parameters.AddWithValue("@PLANTYPE", plantype);
                cmd.Parameters.AddWithValue("@DF", df);
                cmd.Parameters.AddWithValue("@TranDate", dateWE.Value.Date);
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Parameters.Add("@TEXTRETURN", SqlDbType.VarChar, 45).Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                // Any reply other than "Allow" stops the save before a number is taken or a row is
                // written.
                if (!cmd.Parameters["@TEXTRETURN"].Value.ToString().Equals("Allow"))
                {
                    MessageBox.Show("You can't create more than " + tn + " Wastage...For further please contact to administrator...");
                    return;
                }
                // Runs before the loop because each insert reads txtRefNo for Reference_No.
                GETWECURRSERIES();
                foreach (DataGridViewRow row in dgvWASTAGE.Rows)
                {
                    cmd = new SqlCommand("insert into APOS_Wastage(Reference_No,Date,POS_Code,Item_Code,Item_Description,UOM,Rate,Quantity,Amount,Tax_Code,Cal_Vat,MRP,SUOM,MUOM,UC,UnitType,WSTATUS,Session,Firm)"
                        + "values(@Reference_No,@Date,@POS_Code,@Item_Code,@Item_Description,@UOM,@Rate,@Quantity,@Amount,@Tax_Code,@Cal_Vat,@MRP,@SUOM,@MUOM,@UC,@UnitType,'Completed',@Session,@Firm)", con);
                    cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                    cmd.Parameters.AddWithValue("@Date", dateWE.Value.Date);
                    cmd.Parameters.AddWithValue("@POS_Code", cmbPOS.Text.Trim());
                    // Each name takes cell c+1 as text: Item_Code from cell 1 through Tax_Code
                    // from cell 7, with Quantity from cell 5 and Amount from cell 6.
                    string[] names = { "@Item_Code", "@Item_Description", "@UOM", "@Rate", "@Quantity", "@Amount", "@Tax_Code" };
                    for (int c = 0; c < names.Length; c++)
                    {
                        cmd.Parameters.AddWithValue(names[c], row.Cells[c + 1].FormattedValue.ToString());
                    }
                    cmd.Parameters.AddWithValue("@Cal_Vat", row.Cells[9].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@MRP", row.Cells[20].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@SUOM", row.Cells[25].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@MUOM", row.Cells[26].FormattedValue.ToString());
                    // UC is sent as a decimal from the raw cell value, not from its formatted
                    // text.
                    cmd.Parameters.AddWithValue("@UC", Convert.ToDecimal(row.Cells[27].Value));
                    cmd.Parameters.AddWithValue("@UnitType", row.Cells[28].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    // For each row the stock procedure runs with action "1" and then "2", both
                    // with the row's quantity, MRP, UC and unit type at this location.
                    foreach (string action in new[] { "1", "2" })
                    {
                        cmd = new SqlCommand("SP_MANAGEQOH", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Action", action);
                        cmd.Parameters.AddWithValue("@Item_Code", row.Cells[1].FormattedValue.ToString());
                        cmd.Parameters.AddWithValue("@imqoh", row.Cells[5].FormattedValue.ToString());
                        cmd.Parameters.AddWithValue("@ItemType", "Billed");
                        cmd.Parameters.AddWithValue("@MRP", row.Cells[20].FormattedValue.ToString());
                        cmd.Parameters.AddWithValue("@UC", Convert.ToDecimal(row.Cells[27].Value));
                        cmd.Parameters.AddWithValue("@UnitType", row.Cells[28].FormattedValue.ToString());
                        cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                        cmd.Parameters.AddWithValue("@Location", cmbPOS.Text.Trim());
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                    }
                }
                MessageBox.Show("Record Saved Successfully");
                // After a full save the grid is emptied, S.No. restarts at 1 and the series is
                // read again for the next entry.
                dgvWASTAGE.Rows.Clear();
                txtSNo.Text = "1";
                GETWESERIES();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Closes con if an exception left it open. Each insert and stock call commits on
                // its own, so rows written before an exception stay saved.
                con.Close();
            }
        }
    }
}

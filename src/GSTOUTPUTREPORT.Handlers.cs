/*
 * Event handlers for a report form. Enter moves focus to the next control and Escape asks before
 * closing. Two combo boxes accept no typing, so they work as pick lists. JSON generation runs the
 * Excel export and then a converter for the chosen type. Changing the POS reads that POS's default
 * flag into the shared def field, using the shared adapter, dataset and connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;



namespace POS
{
    public partial class GSTOUTPUTREPORT : Form
    {
        private void GSTOUTPUTREPORT_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Suppressing the key press keeps Enter from reaching the focused control; focus
                // moves forward and wraps back to the first control at the end.
                e.SuppressKeyPress = true; ; this.SelectNextControl(this.ActiveControl, true, true, true, true); return;
            }


            if (e.KeyCode == Keys.Escape)
            {
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.OK)
                {

                    this.Close(); return;
                }
                else
                { return; }
            }

        }

        private void cmbPOS_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Swallowing every typed character means only a list selection can change this combo
            // box's text.
            e.Handled = true;
        }

        private void cmbPOS_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete raises no KeyPress event, so it is blocked here together with Backspace.
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void cmbRPTTYPE_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void cmbRPTTYPE_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void btnCLOSE_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.OK)
            {
                this.Close(); return;
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Writes the chosen type's CSV as GENERATE EXCEL does, then runs that type's converter, which
        /// writes the cleaned CSV and the JSON beside it. Types without a converter do nothing.
        /// </summary>
        private void btnGENERATEJSON_Click(object sender, EventArgs e)
        {
            string t = cmbRPTTYPE.Text.Trim();
            // Only B2B, HSN and names starting with "HSN-" have converters; any other type returns
            // before anything is exported.
            if (t != "B2B" && t != "HSN" && !t.StartsWith("HSN-")) return;
            try
            {
                btnGNEXCEL_Click(sender, e);
                // "HSN-(B2B & B2C)" maps to "ALLTYPE"; any other "HSN-" name passes on what
                // follows the prefix, so "HSN-B2C" becomes "B2C".
                if (t == "B2B") GENERATEB2BTOCLEANEDB2B();
                else if (t == "HSN") GENERATEHSNTOCLEANEDHSN();
                else GENERATEHSNTYPETOCLEANEDHSN(t == "HSN-(B2B & B2C)" ? "ALLTYPE" : t.Substring(4));
            }
            catch (Exception k)
            {
                // A failure in the export or the converter is shown as a message, and the form
                // stays open.
                MessageBox.Show(k.Message.ToString());
            }
        }

        private void toolStripClose_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.OK)
            {
                this.Close();
            }
        }

        private void cmbPOS_TextChanged(object sender, EventArgs e)
        {
            try
            {
                string str = "select PDEFAULT from AUTO_CDPOS" +
                    " where POSNAME=@POSNAME and Firm=@Firm";

                da = new SqlDataAdapter(str, con);
                da.SelectCommand.Parameters.AddWithValue("@POSNAME", cmbPOS.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "AUTO_CDPOS");

                // The first matching row's PDEFAULT is used; when no row matches, def becomes "N".
                if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                {
                    def = ds.Tables["AUTO_CDPOS"].Rows[0]["PDEFAULT"].ToString();
                }
                else
                {
                    def = "N";
                }
            }
            catch (SqlException ex)
            {
                // The error is discarded, so def keeps its previous value.
                ex.ToString();
                return;
            }

            catch (Exception ex)
            {
                ex.ToString();
                return;
            }
            finally
            {
                // Closes the shared connection whether the query succeeded or failed.
                con.Close();
            }

        }

    }

}

/*
 * Loads the form from the main window's title, its settings and its lists, then sets the next
 * transfer number. It also takes the help list's picks: an item, a receiver or a saved transfer.
 * Load must run first, because it sets firm, session and the connection that every query here
 * uses. All queries go through Table, which always binds @Firm. A saved transfer fills the grid
 * cell by cell, and its totals are then worked out again through btnGETotal_Click.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// What the form's own files use and no first-commit file declares: its state, the constructor,
    /// the load (firm, session and date from the main window's title, the lists and the next number),
    /// and the help list's hand-offs of the item (PassValue), the receiver (PassValue1) and a saved
    /// transfer (PassValue2).
    /// </summary>
    public partial class Transfer_Internal : Form
    {
        private SqlConnection con = new SqlConnection();
        private SqlCommand cmd;
        private SqlDataAdapter da;
        private DataSet ds, dsETAX, dsFACTOR1, dsFACTOR2, dsTSN, dsTXN;
        private DataLAccess dlac = new DataLAccess();
        private string session, firm, diri, refno, code, searchvalue, ticode, getToLocation = "", timeexpiry, FQOH, qoh1, fqoh1, opcost, edate, expire;
        private string taxenbl = "False", valuetype, tax, taxon, taxon1, tsn, stax, stax1, cumtype, cumtype1, Structaxtype, Structaxtype1, taxod;
        private int rowIndex = -1, row, no;
        private double vat, vat1, vat2, roundvalue, values, getroundValue, cessper, cessamt, tfqoh, qoh, fqoh, gqoh, nqoh, tqoh, qohpe;
        private double quantity, rate1, total, discount, discount1, caldiscount, ctaxamt, nontax, tax1, tax2, tax3, gettt, value, subvalue;
        private double stotal, gtotal, excise, otax, subtotal1, subtotal2;

        public Transfer_Internal()
        {
            InitializeComponent();
        }

        private void Transfer_Internal_Load(object sender, EventArgs e)
        {
            try
            {
                // If the title has no "--", IndexOf gives -1 and the search for the first
                // "digits-digits" run starts at the start of the title. An absent match leaves
                // session as an empty string.
                string title = MdiParent.Text;
                session = Regex.Match(title.Substring(title.IndexOf("--") + 1), @"(\d+)[-](\d+)").Value;
                // Firm is the text between "->" and the next "-@-", trimmed.
                firm = Regex.Match(title, "->(.*?)-@-").Groups[1].Value.Trim();
                // Firm and session must be parsed before this line, since the connection is built
                // from them. Table and the help hand-offs query through con.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                // The date is the first digits/digits/digits run in the title, parsed by the
                // current culture. A title without one makes the parse throw, and the catch below
                // shows the error.
                dateTimePicker1.Value = Convert.ToDateTime(Regex.Match(title, @"(\d+)[/](\d+)[/](\d+)").Value);
                diri = DataMAccess.Settings().IniReadValue("SP", "DIRI");
                DataTable dt = Table("select Active from APOS_Attributes where Attributes='Enable Tax Free Sale' and Machine_Name=@Machine_Name and Firm=@Firm", "@Machine_Name", Environment.MachineName);
                // The tax-free flag is read per machine and firm. With no row it stays "False".
                taxenbl = dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : "False";
                dt = Table("select RoundOffValue,Value_Type from APOS_RoundOff");
                // With no round-off row, roundvalue stays 0 and valuetype stays null.
                if (dt.Rows.Count > 0)
                {
                    roundvalue = Convert.ToDouble(dt.Rows[0]["RoundOffValue"]);
                    valuetype = dt.Rows[0]["Value_Type"].ToString();
                }
                // Ordering by Default_Set descending puts the default location first, and index 0
                // selects it. The to list starts with nothing selected.
                Bind(cmbFLocation, Table("select Location from APOS_DefaultLocation where Firm=@Firm order by Default_Set desc, Location"), "Location", 0);
                Bind(cmbToLocation, Table("select Location from APOS_DefaultLocation where Firm=@Firm order by Location"), "Location", -1);
                Bind(cmbTSCode, Table("select Tax_Structure_Code from APOS_Tax_Structure where Status='A-Active' order by Tax_Structure_Code"), "Tax_Structure_Code", -1);
                // Called directly so that the reference number is filled once the from list is
                // bound, whether or not binding raised the change event.
                cmbFLocation_SelectedIndexChanged(cmbFLocation, EventArgs.Empty);
                ActiveControl = cmbToLocation;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>The next number of the from location's series: the last one handed out (Reference_No), plus one.</summary>
        private void cmbFLocation_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Before load has parsed the session there is no connection to query, so selection
            // changes raised earlier are ignored.
            if (session == null)
            {
                return;
            }
            DataTable dt = Table("select Prefix,Reference_No from APOS_Transaction_Type where Transaction_Description='Transfer Internal' and Transaction_Location=@Location and Session=@Session and Firm=@Firm",
                "@Location", cmbFLocation.Text.Trim(), "@Session", session);
            if (dt.Rows.Count > 0)
            {
                string last = dt.Rows[0]["Reference_No"].ToString();
                // The increment keeps the stored width. "0041" becomes 42 formatted "0000", giving
                // "0042" after the prefix. "999" becomes "1000", because the width only pads and
                // never cuts.
                txtRefNo.Text = dt.Rows[0]["Prefix"] + (Convert.ToInt32(last) + 1).ToString(new string('0', last.Length));
            }
        }

        private DataTable Table(string sql, params string[] nameValues)
        {
            da = new SqlDataAdapter(sql, con);
            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
            // nameValues holds name, value pairs: even indexes are names and odd indexes are
            // values.
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                da.SelectCommand.Parameters.AddWithValue(nameValues[i], nameValues[i + 1]);
            }
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }

        private static void Bind(ComboBox box, DataTable dt, string column, int index)
        {
            box.DisplayMember = column;
            box.DataSource = dt;
            // An empty table leaves nothing selected, whatever index was asked for.
            box.SelectedIndex = dt.Rows.Count > 0 ? index : -1;
        }

        /// <summary>The item picked in the help list, or typed and entered, with its stock at the from location.</summary>
        public void PassValue(string id, string nm)
        {
            DataRow r = ItemLine.Find(con, id, cmbFLocation.Text.Trim(), firm);
            // An unknown code only clears the code box; the other item fields keep what they
            // showed.
            if (r == null)
            {
                txtICode.Text = "";
                return;
            }
            // This form has no MRP box, so the MRP goes into a throwaway text box.
            ItemLine.Show(r, txtICode, id, txtIDescription, txtRate, new TextBox(), cmbUOM, cmbTSCode);
            cessper = ItemLine.Number(r["CessPer"], 0);
            timeexpiry = ItemLine.Expiry(r);
            // tfqoh is the item's FQOH at the from location, or 0 when the value is missing.
            tfqoh = ItemLine.Number(r["FQOH"], 0);
        }

        private void txtICode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && txtICode.Text.Trim().Length > 0)
            {
                PassValue(txtICode.Text.Trim(), "");
                numericUpDown1.Focus();
            }
        }

        /// <summary>The receiver picked in the help list: code and name.</summary>
        public void PassValue1(string id, string nm)
        {
            txtReceived.Text = id;
            txtRecByName.Text = nm;
        }

        /// <summary>
        /// The saved transfer picked in the reference help: its lines fill the grid, its receiver and
        /// to location the header; the save then updates those lines in place.
        /// </summary>
        public void PassValue2(string id, string nm)
        {
            id = ItemLine.RefNo(id, nm);
            // Only lines of this reference saved from the chosen from location in this session are
            // loaded.
            DataTable dt = Table("select * from APOS_Transfer_Internal where Reference_No=@Reference_No and From_Location=@From_Location and Session=@Session",
                "@Reference_No", id, "@From_Location", cmbFLocation.Text.Trim(), "@Session", session);
            if (dt.Rows.Count == 0)
            {
                return;
            }
            txtRefNo.Text = id;
            // The saved to location is kept in getToLocation as well as shown in the combo box.
            getToLocation = dt.Rows[0]["To_Location"].ToString();
            cmbToLocation.Text = getToLocation;
            PassValue1(dt.Rows[0]["Received_By"].ToString(), dt.Rows[0]["Received_Name"].ToString());
            // The data source is dropped first, since Rows.Clear on a data-bound grid throws.
            dgvTI.DataSource = null;
            dgvTI.Rows.Clear();
            foreach (DataRow r in dt.Rows)
            {
                int i = dgvTI.Rows.Add();
                foreach (DataGridViewColumn c in dgvTI.Columns)
                {
                    // Each grid column's DataPropertyName must name a column of the saved table,
                    // or the row indexer throws. Cells hold the values as strings.
                    dgvTI[c.Index, i].Value = r[c.DataPropertyName].ToString();
                }
            }
            // The totals are worked out again from the loaded lines, not read from the saved rows.
            btnGETotal_Click(btnGETotal, EventArgs.Empty);
        }
    }
}

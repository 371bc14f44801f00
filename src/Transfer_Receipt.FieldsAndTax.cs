using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// What the form's own files use and no first-commit file declares: its state, the constructor,
    /// the opener's setter, the item and reference hand-offs of the help list (PassValue,
    /// PassValue1), the line's tax split (StaxStructure), the check that a transfer issue is received
    /// once (checkTINO) and the operation log.
    /// </summary>
    public partial class Transfer_Receipt : Form
    {
        public delegate void delPassData(string str, ComboBox pos, string fm, string ssn);

        private SqlConnection con = new SqlConnection(), mcon;
        private SqlCommand cmd;
        private SqlDataAdapter da;
        private DataSet ds, dsETAX, dsFACTOR1, dsFACTOR2, dsRPTPATH, dsTSN, dsTXN;
        private DataTable dt;
        private DataLAccess dlac = new DataLAccess();
        private DataMAccess dmac = new DataMAccess();
        private string session, firm, date, mname, userlevel = "", operationaluid = "", reportpath, query, refno, code, searchvalue;
        private string dlcpos, samemrp, taxenbl, tn, plantype, df, tibpath, diri, defpos = "", taxtype, valuetype, str, opnrate;
        private string tax, taxon, taxon1, tsn, stax, stax1, cumtype, cumtype1, Structaxtype, Structaxtype1, taxod;
        private string uom = "", alteruom = "", ibarcode = "";
        private bool imactaltuom;
        private int rowIndex = -1, modrowIndex = -1;
        private double vat, vat1, vat2, roundtax, roundvalue, values, getroundValue, conversionunit = 1, cessper, cessamt;
        private double quantity, rate1, total, discount1, caldiscount, ctaxamt, nontax, tax1, tax2, tax3, subvalue;
        private double subtotal, subtotal2, tamt, totdiscount, totnontaxamt, tottaxamt, tottax, totcess, ti, tiq;

        public Transfer_Receipt()
        {
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }

        /// <summary>The signed-in user's level ("L" keeps the receiving location fixed) and id.</summary>
        public void LevelDATA(string level, string uid)
        {
            userlevel = level;
            operationaluid = uid;
        }

        /// <summary>
        /// The item picked in the help list, or typed and entered: its description, units, rate,
        /// MRP, tax structure and stock at the receiving location fill the item line.
        /// </summary>
        public void PassValue(string id, string nm)
        {
            DataRow r = ItemLine.Find(con, id, cmbLocation.Text.Trim(), firm);
            if (r == null)
            {
                txtICode.Text = "";
                return;
            }
            ItemLine.Show(r, txtICode, id, txtIDescription, txtRate, txtMRP, cmbUOM, cmbTSCode);
            uom = r["UOM"].ToString();
            alteruom = r["AlterUOM"].ToString();
            imactaltuom = r["ActAltUOM"] != DBNull.Value && Convert.ToBoolean(r["ActAltUOM"]);
            conversionunit = ItemLine.Number(r["UnitConversion"], 1);
            cessper = ItemLine.Number(r["CessPer"], 0);
            ibarcode = r["BarCode"].ToString();
            opnrate = r["OpnRate"].ToString();
            lblUNITTYPE.Text = "MU";
            label49.Text = label66.Text = label82.Text = ItemLine.Number(r["QOH"], 0).ToString("0.00");
        }

        /// <summary>
        /// The saved transfer picked in the reference help: its lines are bound to the grid (as
        /// btnAdd expects of a saved reference) with its header, and the locations are locked.
        /// </summary>
        public void PassValue1(string id, string nm)
        {
            id = ItemLine.RefNo(id, nm);
            GETRESET();
            txtRefNo.Text = id;
            da = new SqlDataAdapter("select * from APOS_Transfer_Receipt where Reference_No=@Reference_No and Location=@Location and TRSTATUS<>'Cancelled' and Session=@Session and Firm=@Firm", con);
            da.SelectCommand.Parameters.AddWithValue("@Reference_No", id);
            da.SelectCommand.Parameters.AddWithValue("@Location", cmbLocation.Text.Trim());
            da.SelectCommand.Parameters.AddWithValue("@Session", session);
            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
            dt = new DataTable();
            da.Fill(dt);
            if (dt.Rows.Count == 0)
            {
                return;
            }
            cmbTLocation.Text = dt.Rows[0]["Turn_UOM"].ToString();
            dateReceipt.Value = Convert.ToDateTime(dt.Rows[0]["Date"]);
            txtTINO.Text = dt.Rows[0]["Transfer_IssueNo"].ToString();
            txtRemark.Text = dt.Rows[0]["Remark"].ToString();
            txtRNDVALUE.Text = dt.Rows[0]["RoundValue"].ToString();
            if (cmbExtra.Items.Contains(dt.Rows[0]["STAX"].ToString()))
            {
                cmbExtra.Text = dt.Rows[0]["STAX"].ToString();
            }
            dgvTR.DataSource = dt;
            txtTranAmt.Text = dt.AsEnumerable().Sum(r => Convert.ToDouble(r["Amount"])).ToString("0.00");
            txtTOTITEM.Text = dt.Rows.Count.ToString();
            txtTIQTY.Text = dt.AsEnumerable().Sum(r => Convert.ToDouble(r["Quantity"])).ToString();
            cmbLocation.Enabled = false;
            cmbTLocation.Enabled = false;
            cmbSTType.Enabled = false;
        }

        /// <summary>Modify: the location's saved documents in the help list, which hands the one picked to PassValue1.</summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            ListofUser f2 = new ListofUser(this);
            f2.TXTSSNData("Help Ref No for Transfer Receipt", cmbLocation, firm, session);
            f2.Owner = this;
            f2.Show();
        }

        private void txtICode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && txtICode.Text.Trim().Length > 0)
            {
                PassValue(txtICode.Text.Trim(), "");
                numericUpDown1.Focus();
            }
        }

        /// <summary>A new document's number follows the chosen location's series.</summary>
        private void cmbLocation_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (session != null && rbtnNEW.Checked)
            {
                GETTRSERIES();
            }
        }

        /// <summary>Modify clears the form and its number and enables the reference help; New takes the next number.</summary>
        private void rbtnMODIFY_CheckedChanged(object sender, EventArgs e)
        {
            pictureBox1.Enabled = rbtnMODIFY.Checked;
            GETRESET();
            if (rbtnMODIFY.Checked)
            {
                txtRefNo.Text = "";
            }
            else
            {
                GETTRSERIES();
            }
        }

        /// <summary>
        /// Splits the line's value (quantity x rate, no discount) into taxable value, tax and cess
        /// by the structure that GetVAT read and the tax type chosen (Extra or Inclusive).
        /// </summary>
        public void StaxStructure()
        {
            stax = cmbExtra.Text.Trim();
            caldiscount = 0; ctaxamt = 0; tax1 = 0; tax2 = 0; tax3 = 0; nontax = 0; cessamt = 0;
            bool split = taxon == "On Tax";
            string on = split ? taxon1 : taxon;
            if (cumtype == "Percentage" && (stax == "Extra" || stax == "Inclusive") && (on == "On Value" || on == "On Discounted Value"))
            {
                ctaxamt = stax == "Inclusive" ? (total - caldiscount) / (100 + vat + cessper) * 100 : total - caldiscount;
                tax2 = split ? ctaxamt * vat1 / 100 : 0;
                tax3 = split ? ctaxamt * vat2 / 100 : 0;
                tax1 = split ? Math.Round(tax2, 2, MidpointRounding.ToEven) + Math.Round(tax3, 2, MidpointRounding.ToEven) : ctaxamt * vat / 100;
                cessamt = ctaxamt * cessper / 100;
            }
            subvalue = stax == "Inclusive" ? ctaxamt + tax1 + cessamt : total - caldiscount + tax1 + cessamt;
            if (Structaxtype == "N-NonTaxable")
            {
                nontax = ctaxamt;
                ctaxamt = 0;
            }
        }

        /// <summary>True when the transfer issue number entered was already received in this session.</summary>
        private bool checkTINO()
        {
            if (txtTINO.Text.Trim().Length == 0)
            {
                return false;
            }
            da = new SqlDataAdapter("select Reference_No from APOS_Transfer_Receipt where Transfer_IssueNo=@No and TRSTATUS<>'Cancelled' and Session=@Session and Firm=@Firm", con);
            da.SelectCommand.Parameters.AddWithValue("@No", txtTINO.Text.Trim());
            da.SelectCommand.Parameters.AddWithValue("@Session", session);
            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
            dt = new DataTable();
            da.Fill(dt);
            return dt.Rows.Count > 0;
        }

        /// <summary>Records who added, modified or deleted which receipt, from which machine.</summary>
        private void CAPTUREOPERATIONALLOG(string operation)
        {
            ItemLine.Log(mcon, "TR-Transfer Receipt", operation, txtRefNo.Text.Trim(), operationaluid, mname, firm, session);
        }
    }
}

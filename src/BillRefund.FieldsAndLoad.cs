/*
 * Prepares the refund screen and holds the state its other handlers share. On load it takes the
 * session and firm from the main window's title, opens the firm's data connection through
 * DataLAccess and copies that connection string into con, which later queries use. It then reads
 * per-machine switches, the round-off setting and the report folder, selects item refund and binds
 * the till list. PassValue fills code, description and rate when an item is picked. The save
 * handler relies on firm, session and con being set here, so a load that fails early leaves them
 * unset.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using POS.Class;

namespace POS
{
    /// <summary>
    /// What the refund screen's own files use and none of them declares: its state, the item list's
    /// delegate and setter, its start (firm and session from the main window's title, the switches
    /// it reads, the tills) and the bill list of the picked day.
    /// </summary>
    public partial class BillRefund : Form
    {
        public delegate void delPassData(string str1, string pos, string fm, string ssn);

        /// <summary>
        /// Starts as an empty connection and is replaced in BillRefund_Load by one built from the
        /// DataLAccess connection string; if the load fails before that step, this empty one stays.
        /// </summary>
        SqlConnection con = new SqlConnection();
        SqlCommand cmd;
        SqlDataAdapter da;
        /// <summary>
        /// Held as a field so the save handler's catch blocks can roll back the transaction begun
        /// inside its try.
        /// </summary>
        SqlTransaction tran;
        /// <summary>
        /// ds and da are reused by one query after another, so each Fill replaces what an earlier
        /// step left in them; a result has to be read before the next query runs.
        /// </summary>
        DataSet ds, dsETAX, dsFACTOR1, dsFACTOR2, dsTSN, dsTXN;
        DataTable dt;
        DataLAccess dlac = new DataLAccess();
        string firm, session, date, mname, spd, dlcpos, samemrp, taxenbl, orate, valuetype, reportpath, type, sbs, getposcode, defloc, assignloc, str, query;
        string custcode, custname, address, emailid, mobileno, creditlimit, roundoff, cell2, cell3, cell4, code, itemdesc, taxcode, billtype, serprefix, voucher1, prefno;
        string cash, cheque, ccard, credit, banktransfer, paytm, billstatus, settamount, settmode, getsettmode, nonTaxAmt, subvalue1;
        string rsltqoh, iqoh, iqoh1, ifqty, ifqty1, tsn, taxon, taxon1, taxod, stax, stax1, cumtype, cumtype1, Structaxtype, Structaxtype1;
        int copies = 1, rowIndex = -1, rowIndex1 = -1;
        double quan, quantity, rate, refundqty, discpercentage, vatpercentage, discount1, discount3, caldiscount1, caldiscount2, gettt, value, values, roundvalue, getroundvalue;
        double vat, vat1, vat2, cessper, cessamt, calTaxAmt, calVAT, calVAT1, calVAT2, nontax, totalCess, stvalue, vtvalue, stvalue1, vtvalue1;
        /// <summary>
        /// The O-prefixed totals go into the original bill's APOS_BillPrint row when only some
        /// items are refunded.
        /// </summary>
        double Ostotal, Odiscount, Ototaxamt, Otovat, Onetamount, Osubtotal2, Oroundvalue, ononTaxAmt, qoh, qoh2, iqoh2, ifqty2, trqoh, trfqty;

        public BillRefund()
        {
            InitializeComponent();
        }

        private void BillRefund_Load(object sender, EventArgs e)
        {
            try
            {
                // MdiParent must be set before the form loads; without it this line throws, the
                // catch shows the message, and firm and session stay unset.
                string title = MdiParent.Text;
                // The search starts one character after the first "--"; with no "--", IndexOf
                // gives -1, so it starts at 0. The first digits-dash-digits run wins, for example
                // "...--12-13" gives "12-13".
                session = Regex.Match(title.Substring(title.IndexOf("--") + 1), @"(\d+)[-](\d+)").Value;
                // Firm is the text between "->" and the next "-@-", trimmed; with no match it is
                // an empty string.
                firm = Regex.Match(title, "->(.*?)-@-").Groups[1].Value.Trim();
                dlac.CreateConnection(firm, session);
                // con gets its own connection built from the same connection string, so it is
                // opened and closed separately from dlac's.
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                mname = Environment.MachineName;
                // Refunds keep their own number series.
                type = "R-Refund";
                // Each switch is looked up for this machine and firm and kept as text; the save
                // handler compares samemrp with "True".
                spd = ItemLine.Attribute(con, mname, firm, "SD POS");
                dlcpos = ItemLine.Attribute(con, mname, firm, "Def Loc POS");
                samemrp = ItemLine.Attribute(con, mname, firm, "Same MRP");
                taxenbl = ItemLine.Attribute(con, mname, firm, "Enable Tax Free Sale");
                // Only the first round-off row is read; with no row, roundvalue stays 0 and
                // valuetype stays null.
                da = new SqlDataAdapter("select RoundOffValue,Value_Type from APOS_RoundOff", con);
                ds = new DataSet();
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    roundvalue = Convert.ToDouble(ds.Tables[0].Rows[0]["RoundOffValue"]);
                    valuetype = ds.Tables[0].Rows[0]["Value_Type"].ToString();
                }
                DataMAccess dmac = new DataMAccess();
                dmac.CreateConnection();
                ds = new DataSet();
                // The report folder is read over a separate connection from DataMAccess, not the
                // firm's connection.
                new SqlDataAdapter("select ReportPath from APOS_ReportPath", dmac.SqlCon).Fill(ds);
                // A missing row or an empty first value falls back to a fixed folder path.
                reportpath = ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Rows[0][0].ToString().Length > 0 ? ds.Tables[0].Rows[0][0].ToString() : @"C:\NORVENO\";
                // Item refund starts selected, with the code box and its picture box disabled.
                rbtnItemRefund.Checked = true;
                txtCode.Enabled = false;
                pictureBox3.Enabled = false;
                da = new SqlDataAdapter("select POS_Code from APOS_SaleInfo where Firm=@Firm", con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds);
                cmbPOS.DisplayMember = "POS_Code";
                // DisplayMember is set before DataSource, so the combo shows POS_Code as soon as
                // it binds.
                cmbPOS.DataSource = ds.Tables[0];
            }
            catch (Exception ex)
            {
                // Any failure stops the rest of the load; settings after the failing step keep
                // their defaults.
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>The bills of the till and of the day in the date box, listed again.</summary>
        private void DTPCHANGED()
        {
            // Calls the till combo's text-changed handler directly with empty event data, so the
            // bill list is rebuilt exactly as when the till changes.
            cmbPOS_TextChanged(cmbPOS, EventArgs.Empty);
        }

        /// <summary>The item list's pick: code and description, with the item's rate for this till.</summary>
        public void PassValue(string id, string nm)
        {
            txtCode.Text = id;
            txtDescription.Text = nm;
            da = new SqlDataAdapter("select Rate from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code", con);
            da.SelectCommand.Parameters.AddWithValue("@Item_Code", id);
            // getposcode may still be null before a till is picked; passing "" gives the parameter
            // a value even then.
            da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? "");
            ds = new DataSet();
            da.Fill(ds);
            if (ds.Tables[0].Rows.Count > 0)
            {
                // With no matching row txtRate keeps its earlier text; only the first row's rate
                // is used.
                txtRate.Text = ds.Tables[0].Rows[0]["Rate"].ToString();
            }
        }
    }
}

/*
 * Collects a point-of-sale code, a from/to code range and a from/to date range, then passes them
 * to a report form. On load it takes firm and session from the owner window's title, connects
 * through DataLAccess, and reads an attribute flag that decides whether the POS list comes from
 * APOS_SaleInfo or AUTO_CDPOS. Each change to the POS text re-reads that POS's PDEFAULT flag into
 * def, which is sent with the other values when OK is pressed. The help icons open ListofUser
 * lookups, and the public PassValue methods fill the code boxes from outside the form.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
    public partial class CustomerMembershipItemSaleReport : Form
    {
        SqlConnection con = new SqlConnection();
        SqlCommand cmd;
        SqlDataAdapter da;
        DataSet ds;
        DataLAccess dlac = new DataLAccess();
        
        string mname;
       
        /// <summary>
        /// Holds the Active column text from ATTRIBUTESRECORD. It is compared with the exact string
        /// "False", so any other value, including a different casing, selects the AUTO_CDPOS list.
        /// </summary>
        string spd = "False";
        string frmdate;
        string todate;
        string firm;
        string session;
        /// <summary>
        /// "Y" or "N" default-POS flag, passed to the report. It starts at "N" and is rewritten on
        /// load and on every POS text change.
        /// </summary>
        string def = "N";
        string helptext = "";
        public CustomerMembershipItemSaleReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the from-code and copies it into the to-code only while the to-code box is blank,
        /// so one lookup yields a single-code range.
        /// </summary>
        public void PassValue(string code, string desc)
        {
            txtFRMCODE.Text = code;
            if(string.IsNullOrEmpty(txtTOCODE.Text.Trim()))
            {
                txtTOCODE.Text = code;
            }
        }

        public void PassValue1(string code, string desc)
        {
            txtTOCODE.Text = code;
        }

        /// <summary>
        /// The owner must be set before Show, or this.Owner is null and the resulting
        /// NullReferenceException is shown by the general catch.
        /// </summary>
        private void CustomerMembershipItemSaleReport_Load(object sender, EventArgs e)
        {
            try
            {
                //FIRM &  SESSION YEAR HERE....
                string f = this.Owner.Text;
                // IndexOf("--") + 1 starts one character into the marker. If the title holds
                // "--12-13", m begins "-12-13" and the regex below matches "12-13". Without "--",
                // IndexOf gives -1 and m is the whole title.
                string m = f.Substring(f.IndexOf("--") + 1);
                Regex rx = new Regex(@"(\d+)[-](\d+)");
                Match match1 = rx.Match(m);
                string result1 = match1.Value;
                session = result1;
                // The firm is the trimmed text between "->" and "-@-". With no match,
                // Groups[1].Value is an empty string.
                string mPattern = @"->(.*?)-@-";
                Match match = Regex.Match(f, mPattern);
                firm = match.Groups[1].Value.Trim();

                mname = Environment.MachineName;
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                // Only the first returned row's Active value is used. An empty result keeps spd at
                // "False".
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "SD POS");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    spd = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    spd = "False";
                }

                //CHECK THE ATTRIUTE TO CHOOSING OLD POS OR NEW POS HERE.....
                if (spd == "False")
                {
                    string str = "select POS_Code from APOS_SaleInfo where Firm=@Firm";
                    da = new SqlDataAdapter(str, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_SaleInfo");
                    if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                    {
                        cmbPOS.DataSource = ds.Tables["APOS_SaleInfo"];
                        cmbPOS.DisplayMember = "POS_Code";
                        // Selects the first POS_Code, so this list is never left blank.
                        cmbPOS.SelectedIndex = 0;
                    }
                }
                else
                {
                    string str = "select POSNAME from AUTO_CDPOS where Firm=@Firm";
                    da = new SqlDataAdapter(str, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        cmbPOS.DataSource = ds.Tables["AUTO_CDPOS"];
                        cmbPOS.DisplayMember = "POSNAME";
                        // Leaves the list unselected, so the box stays empty unless the default
                        // query below finds a row.
                        cmbPOS.SelectedIndex = -1;
                    }
                    string str1 = "select POSNAME from AUTO_CDPOS where PDEFAULT='Y' and Firm=@Firm";
                    da = new SqlDataAdapter(str1, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    // A fresh DataSet is used so the reused table name "AUTO_CDPOS" starts empty
                    // rather than adding to the earlier rows.
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        def = "Y";
                        // Setting Text raises TextChanged, which runs cmbPOS_TextChanged and
                        // re-reads def for this name.
                        cmbPOS.Text = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }
                }
            }
            catch (SqlException exSql)
            {
                MessageBox.Show(exSql.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Fill opens and closes a closed connection itself, so this Close covers any path
                // that leaves it open.
                con.Close();
            }
        }
        
        private void btnOK_Click(object sender, EventArgs e)
        {
           
                // The pickers use the "dd MMMM yyyy" custom format, so the report receives display
                // strings, not DateTime values. No check is made that the from-date precedes the
                // to-date.
                frmdate = dateFROM.Text;
                todate = dateTO.Text;
                Report.CustomerMembershipItemSaleForm objrptCISR = new Report.CustomerMembershipItemSaleForm();
                delPASSCMISR delcc = new delPASSCMISR(objrptCISR.CMISRDATA);
                // Passes the combo and text boxes themselves, so CMISRDATA reads their contents at
                // call time.
                delcc(cmbPOS, txtFRMCODE, txtTOCODE,  frmdate, todate, firm, session,def);
                objrptCISR.Show();         
        }

        /// <summary>
        /// Must match the signature of CustomerMembershipItemSaleForm.CMISRDATA.
        /// </summary>
        public delegate void delPASSCMISR(ComboBox pcode, TextBox fcode, TextBox tcode,  string fdt, string tdt,string fm,string ssn,string pdef);

        /// <summary>
        /// Together with cmbPOS_KeyPress, this blocks editing. Delete and Backspace are swallowed
        /// here, and every typed character there, so a POS can only be picked from the list.
        /// </summary>
        private void cmbPOS_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Looks up the current text in AUTO_CDPOS even when the list was filled from
        /// APOS_SaleInfo. No matching row sets def to "N". SQL and other errors are swallowed
        /// without a message.
        /// </summary>
        private void cmbPOS_TextChanged(object sender, EventArgs e)
        {
            try
            {
                string str = "select PDEFAULT from AUTO_CDPOS where POSNAME=@POSNAME and Firm=@Firm";
                da = new SqlDataAdapter(str, con);
                da.SelectCommand.Parameters.AddWithValue("@POSNAME", cmbPOS.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "AUTO_CDPOS");
                if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                {
                    def = ds.Tables["AUTO_CDPOS"].Rows[0]["PDEFAULT"].ToString();
                }
                else
                {
                    def = "N";
                }
            }
            catch (SqlException exSql)
            {
                exSql.ToString();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            finally
            {
                con.Close();
            }
        }

        private void cmbPOS_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void pbFICODE_Click(object sender, EventArgs e)
        {
            // This text is handed to ListofUser along with the POS combo, firm and session. It
            // differs from the to-code handler only in this string.
            helptext = "From Code Help for CMISR";
            ListofUser objlistofuser = new ListofUser(this);
            delPassData1 del = new delPassData1(objlistofuser.TXTData);
            // The data is passed before Show, and the lookup opens non-modally with this form as
            // its owner.
            del(helptext, cmbPOS, firm, session);
            objlistofuser.Owner = this;
            objlistofuser.Show();
        }
        public delegate void delPassData1(string str, ComboBox pos, string fm, string ssn);

        private void pbTICODE_Click(object sender, EventArgs e)
        {
            helptext = "To Code Help for CMISR";
            ListofUser objlistofuser = new ListofUser(this);
            delPassData1 del = new delPassData1(objlistofuser.TXTData);
            del(helptext, cmbPOS, firm, session);
            objlistofuser.Owner = this;
            objlistofuser.Show();
        }

        private void btnCLOSE_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
            {
                Close();
            }
        }

        private void toolStripClose_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
            {
                Close();
            }
        }

        /// <summary>
        /// Runs before the focused control because KeyPreview is set. Enter is suppressed and moves
        /// focus to the next control in tab order, wrapping at the end. Escape asks for the same
        /// confirmation as the close buttons.
        /// </summary>
        private void CustomerMembershipItemSaleReport_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
                SelectNextControl(ActiveControl, true, true, true, true);
            }
            if (e.KeyCode == Keys.Escape)
            {
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    Close();
                }
            }
        }
    }
}

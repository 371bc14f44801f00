using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using POS.Class;

namespace POS
{
    /// <summary>
    /// What the customer profile's own files call and no first-commit file holds: the load, the
    /// customer code series, the GSTIN check, the photo parameter, the opening balance and
    /// membership read-back.
    /// </summary>
    public partial class CustomerProfile : Form
    {
        private Button btnImage;

        /// <summary>
        /// Firm and session come from the owner's title ("--session ->firm-@- date"). The switches
        /// come from SETTING.ini (MOBNOLEN, GBMEM for the membership tab, SMSCP for the message
        /// after a new customer) and APOS_Attributes ("Other Character", "PH Mandatory"), the plan
        /// limit from SP_DBCONFIGCHECK. The lists are filled and the next customer code is shown.
        /// </summary>
        private void CustomerProfile_Load(object sender, EventArgs e)
        {
            try
            {
                string f = Owner.Text;
                session = Regex.Match(f.Substring(f.IndexOf("--") + 1), @"(\d+)[-](\d+)").Value;
                firm = Regex.Match(f, @"->(.*?)-@-").Groups[1].Value.Trim();
                // Mono's pickers give an empty Text until they have a handle, which those on tabs
                // not yet shown lack; the save reads them all.
                foreach (DateTimePicker d in new[] { dateDOB, dateSDOB, dateMARRIAGE, dateTimePicker4, dateTimePicker5, dateTimePicker6, dateTimePicker7, dateMEMJOIN, dateMEMVALID })
                {
                    _ = d.Handle;
                }
                mname = Environment.MachineName;
                date = DateTime.Today.ToShortDateString();
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                IniFile ini = DataMAccess.Settings();
                mobnolength = Convert.ToInt32(ini.IniReadValue("SP", "MOBNOLEN"));
                txtMobileNo.MaxLength = mobnolength;
                gmem = ini.IniReadValue("SP", "GBMEM");
                smscp = ini.IniReadValue("SP", "SMSCP");
                ochar = ItemLine.Attribute(con, mname, firm, "Other Character");
                phnoman = ItemLine.Attribute(con, mname, firm, "PH Mandatory");

                cmd = new SqlCommand("CALLDEFAULTMSGTYPE", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DefMsg", "1");
                cmd.Parameters.Add("@DEFMSGTYPE", SqlDbType.VarChar, 50).Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                if (!string.IsNullOrEmpty(cmd.Parameters["@DEFMSGTYPE"].Value.ToString()))
                {
                    defmsgtype = cmd.Parameters["@DEFMSGTYPE"].Value.ToString();
                }

                cmd = new SqlCommand("SP_DBCONFIGCHECK", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Action", "Customer");
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Parameters.Add("@TN", SqlDbType.VarChar, 120).Direction = ParameterDirection.Output;
                cmd.Parameters.Add("@PLANTYPE", SqlDbType.VarChar, 120).Direction = ParameterDirection.Output;
                cmd.Parameters.Add("@DF", SqlDbType.VarChar, 120).Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                tn = EDLicense.Decrypt(cmd.Parameters["@TN"].Value.ToString());

                BIND(cmbPOS, "select distinct POS_Code from APOS_SaleInfo where Firm=@Firm");
                BIND(cmbCity, "select distinct City from AUTO_City where City is not null");
                BIND(cmbState, "select distinct State from AUTO_State where State is not null");
                BIND(cmbCountry, "select distinct Country from AUTO_Country where Country is not null");
                BIND(cmbLocality, "select distinct Area from AUTO_Area where Firm=@Firm");
                BIND(cmbMemType, "select distinct Member_Type from APOS_Membership where Firm=@Firm");
                BIND(cmbGCategory, "select distinct MemCategory from AUTO_MemCategory where Firm=@Firm");
                BIND(cmbSalePerson, "select Employee_Name from AUTO_Employee where Designation_Name='Sales Person' and Status='Active'");
                if (cmbPOS.Items.Count > 0)
                {
                    cmbPOS.SelectedIndex = 0;
                }

                da = new SqlDataAdapter("select distinct GroupCode from APOS_Group_Master where Firm=@Firm", con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dt = new DataTable();
                da.Fill(dt);
                dataGridView2.Columns[2].DataPropertyName = "GroupCode";
                dataGridView2.DataSource = dt;
                GETRESET();
                GETCUSTSERIES();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>Fills a combo box's list with the first column of the query; the text stays free.</summary>
        private void BIND(ComboBox box, string query)
        {
            da = new SqlDataAdapter(query, con);
            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
            dt = new DataTable();
            da.Fill(dt);
            box.Items.Clear();
            foreach (DataRow r in dt.Rows)
            {
                box.Items.Add(r[0].ToString());
            }
        }

        /// <summary>Shows the next customer code of the "Customer Code" series for a new customer.</summary>
        private void GETCUSTSERIES()
        {
            try
            {
                rbtnCUSTN.Checked = true;
                cmd = new SqlCommand("GETCUSTSERIES", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Transaction_Description", "Customer Code");
                cmd.Parameters.Add("@CurrSeries", SqlDbType.VarChar, 30).Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                cmbCustCode.Text = cmd.Parameters["@CurrSeries"].Value.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>Takes the current customer code of the series for the customer being saved.</summary>
        private void GETCUSTCURRSERIES()
        {
            cmd = new SqlCommand("GETCUSTCURRSERIES", con);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@Transaction_Description", "Customer Code");
            cmd.Parameters.Add("@CurrNo", SqlDbType.VarChar, 30).Direction = ParameterDirection.Output;
            con.Open();
            cmd.ExecuteNonQuery();
            con.Close();
            cmbCustCode.Text = cmd.Parameters["@CurrNo"].Value.ToString();
        }

        /// <summary>A GSTIN is optional; one that is given must have the form rgstin describes.</summary>
        private bool ValidateGSTIN(string gstin)
        {
            return string.IsNullOrEmpty(gstin) || rgstin.IsMatch(gstin);
        }

        /// <summary>Adds the customer's photo to the save command as @Cust_Image (NULL without one).</summary>
        private void conv_photo()
        {
            object image = DBNull.Value;
            if (picCUSTIMAGE.Image != null)
            {
                ms = new MemoryStream();
                picCUSTIMAGE.Image.Save(ms, ImageFormat.Jpeg);
                image = ms.ToArray();
            }
            cmd.Parameters.Add("@Cust_Image", SqlDbType.VarBinary, -1).Value = image;
        }

        /// <summary>Shows the customer's opening balance of this session, 0.00 without one.</summary>
        private void OPNBALBIND()
        {
            da = new SqlDataAdapter("select OpnBalType,OpnBal from AUTO_OpeningBalance where OpnType='Customer' and OpnSCCode=@OpnSCCode and OpnSession=@OpnSession and OpnFirm=@OpnFirm", con);
            da.SelectCommand.Parameters.AddWithValue("@OpnSCCode", cmbCustCode.Text.Trim());
            da.SelectCommand.Parameters.AddWithValue("@OpnSession", session);
            da.SelectCommand.Parameters.AddWithValue("@OpnFirm", firm);
            dt = new DataTable();
            da.Fill(dt);
            cmbOpnBalType.Text = dt.Rows.Count > 0 ? dt.Rows[0]["OpnBalType"].ToString() : "Dr";
            txtOpnBal.Text = dt.Rows.Count > 0 ? Convert.ToDecimal(dt.Rows[0]["OpnBal"]).ToString("0.00") : "0.00";
        }

        /// <summary>Shows the customer's membership (trainer, category, programme, dates) and its history.</summary>
        private void GMEMINFO()
        {
            da = new SqlDataAdapter("select TCode,TName,Category,Programme,MemJoinDate,MemValidity,MemStatus,Remark from APOS_Customer where Cust_Code=@Cust_Code", con);
            da.SelectCommand.Parameters.AddWithValue("@Cust_Code", cmbCustCode.Text.Trim());
            dsGMEMINFO = new DataSet();
            da.Fill(dsGMEMINFO, "APOS_Customer");
            DataRow r = dsGMEMINFO.Tables["APOS_Customer"].Rows[0];
            txtTCODE.Text = r["TCode"].ToString();
            txtTName.Text = r["TName"].ToString();
            cmbGCategory.Text = r["Category"].ToString();
            string[] programme = r["Programme"].ToString().Split(new[] { ' ' }, 2);
            txtGDay.Text = programme[0];
            cmbGTime.Text = programme.Length > 1 ? programme[1] : "";
            dateMEMJOIN.Value = PickerDate(r["MemJoinDate"]);
            dateMEMVALID.Value = PickerDate(r["MemValidity"]);
            cmbMEMSTATUS.Text = r["MemStatus"].ToString();
            txtGRemark.Text = r["Remark"].ToString();
            da = new SqlDataAdapter("select GCategory,GProgramme,GMemJoinDate,GMemValidity,GMemStatus,GTName,GRemark from APOS_CTActive where GCust_Code=@GCust_Code order by GMemJoinDate", con);
            da.SelectCommand.Parameters.AddWithValue("@GCust_Code", cmbCustCode.Text.Trim());
            dtdgvMEMSHIP = new DataTable();
            da.Fill(dtdgvMEMSHIP);
            dgvCUSTMEMBERSHIP.DataSource = dtdgvMEMSHIP;
        }

        /// <summary>Clears the membership transfer fields.</summary>
        private void TRNMEMBERSHIPCLEAR()
        {
            txtMEMCODE.Text = "";
        }

        /// <summary>
        /// A stored date for a picker (Mono's picker only takes its own format as Text); a customer
        /// saved without one (NULL) shows today, as the picker does when its text is emptied.
        /// </summary>
        private static DateTime PickerDate(object value)
        {
            return value == DBNull.Value ? DateTime.Today : Convert.ToDateTime(value);
        }

        /// <summary>The first open form of exactly this type, or null.</summary>
        public static Form IsFormAlreadyOpen(Type FormType)
        {
            foreach (Form OpenForm in Application.OpenForms)
            {
                if (OpenForm.GetType() == FormType)
                    return OpenForm;
            }
            return null;
        }

        /// <summary>The locality master hands back the locality chosen or added there.</summary>
        public void PassLocality(string area)
        {
            BIND(cmbLocality, "select distinct Area from AUTO_Area where Firm=@Firm");
            cmbLocality.Text = area;
        }

        /// <summary>The geography master hands back the city chosen or added there, with its state and country.</summary>
        public void PassCity(string city, string state, string statecode, string country)
        {
            BIND(cmbCity, "select distinct City from AUTO_City where City is not null");
            BIND(cmbState, "select distinct State from AUTO_State where State is not null");
            BIND(cmbCountry, "select distinct Country from AUTO_Country where Country is not null");
            cmbCity.Text = city;
            cmbState.Text = state;
            txtSCode.Text = statecode;
            cmbCountry.Text = country;
        }
    }
}

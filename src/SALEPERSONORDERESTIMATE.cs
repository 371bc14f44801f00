/*
 * Builds the sale-person-wise order/estimate filter dialog and hands the user's choices to a
 * report form. On load it reads the session, firm and working date from the owner window's title,
 * opens a firm connection, fills the POS box from one of two tables depending on a per-machine
 * flag, and fetches a print text. Typing in either sale person box opens a picker list, and the
 * public Pass methods let another form write the chosen names back. OK passes the combo boxes
 * themselves, the formatted dates and the parsed values through a delegate to the report form,
 * which reads them as they stand.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using POS.Report;

namespace POS
{
public class SALEPERSONORDERESTIMATE : Form
{
    /// <summary>
    /// Main connection built from dmac; used only for the PCS_INFO print-text query, while con
    /// serves every firm-specific query.
    /// </summary>
    private SqlConnection mcon;
    private SqlDataAdapter da;
    private DataTable dt;
    private DataSet ds;
    /// <summary>
    /// Both are parsed from the owner title in Load and stay empty strings if the title lacks the
    /// expected patterns.
    /// </summary>
    private string session, firm;

    private IContainer components;
    private ToolStrip toolStrip1;
    private ToolStripButton toolStripClose;
    private ToolStripButton toolStripNew;
    private ToolStripButton toolStripButton3;
    private ToolStripDropDownButton toolStripDropDownButton1;
    private Label label3;
    private ComboBox cmbPOS;
    private DateTimePicker dateTO;
    private DateTimePicker dateFROM;
    private Label label2;
    private Label label1;
    private Label label4;
    private Label label5;
    private Button btnOK;
    private Button btnCLOSE;
    private Label label6;
    private ComboBox cmbTYPE;
    public ComboBox cmbFSP;
    public ComboBox cmbTSP;

    public SALEPERSONORDERESTIMATE()
    {
        // The dmac, dlac and con field initializers run before this body, so dmac already exists
        // here.
        dmac.CreateConnection();
        mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
        InitializeComponent();
    }

    public void PassFSPCode(string p)
    {
        // A blank To box takes the same person, so picking only the From person gives a one-person
        // range.
        cmbFSP.Text = p;
        if (string.IsNullOrEmpty(cmbTSP.Text.Trim())) { cmbTSP.Text = p; }
    }

    /// <summary>
    /// Sets only the To box; the From box is left as it is.
    /// </summary>
    public void PassTSPCode(string p)
    {
        cmbTSP.Text = p;
    }

    SqlConnection con = new SqlConnection();
    DataMAccess dmac = new DataMAccess();
    DataLAccess dlac = new DataLAccess();
    string Header;

    private void SALEPERSONORDERESTIMATE_Load(object sender, EventArgs e)
    {
        try
        {
            // An owner that is not a Login, or no owner, throws here; the generic catch reports it
            // as "Error 107" and the rest of Load is skipped.
            Login aaa = (Login)Owner;
            string m = Owner.Text;
            // If "--" is absent, IndexOf gives -1, so k is the whole title; otherwise k starts at
            // the second dash.
            string k = m.Substring(m.IndexOf("--") + 1);

            System.Text.RegularExpressions.Regex Xgetta2 = new System.Text.RegularExpressions.Regex(@"(\d+)[-](\d+)");
            System.Text.RegularExpressions.Match getta2 = Xgetta2.Match(k);
            // Takes the first digits-dash-digits run in k, e.g. "...--5-6..." gives "5-6"; no
            // match yields an empty string.
            session = getta2.Value;

            string ff2 = @"->(.*?)-@-";
            System.Text.RegularExpressions.Match getFirm = System.Text.RegularExpressions.Regex.Match(m, ff2);
            // The firm is the trimmed text between "->" and "-@-"; without both markers it is
            // empty.
            firm = getFirm.Groups[1].Value.Trim();
            {
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
            }
            {
                System.Text.RegularExpressions.Regex Xgetta = new System.Text.RegularExpressions.Regex(@"(\d+)[/](\d+)[/](\d+)");
                System.Text.RegularExpressions.Match getta = Xgetta.Match(m);
                // Both pickers start on the first d/d/d date in the title; with no such date
                // Convert.ToDateTime("") throws, so the POS list and print text are never loaded.
                dateFROM.Value = Convert.ToDateTime(getta.Value);
                dateTO.Value = Convert.ToDateTime(getta.Value);
            }
            mname = Environment.MachineName;
            string qryATT = "select Active from APOS_Attributes where Attributes='SD POS' and Machine_Name=@Machine_Name";
            da = new SqlDataAdapter(qryATT, con);
            da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
            ds = new DataSet();
            da.Fill(ds);
            if (ds.Tables[0].Rows.Count > 0)
            {
                spd = ds.Tables[0].Rows[0]["Active"].ToString();
            }
            else
            {
                spd = "False";
            }
            // Only the exact text "False", which is also the value when this machine has no 'SD
            // POS' row, uses APOS_SaleInfo; any other value uses AUTO_CDPOS.
            if (spd == "False")
            {
                string qry = "select POS_Code from APOS_SaleInfo where Firm='" + firm.Replace("'", "''") + "'";
                da = new SqlDataAdapter(qry, con);
                ds = new DataSet();
                da.Fill(ds, "APOS_SaleInfo");
                if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                {
                    cmbPOS.DataSource = ds.Tables["APOS_SaleInfo"];
                    cmbPOS.DisplayMember = "POS_Code";
                    // The first POS code is preselected, unlike the AUTO_CDPOS branch, which
                    // starts with nothing selected.
                    cmbPOS.SelectedIndex = 0;
                }
            }
            else
            {
                string qryPos = "select POSNAME from AUTO_CDPOS where Firm=@Firm";
                da = new SqlDataAdapter(qryPos, con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    cmbPOS.DataSource = ds.Tables[0];
                    cmbPOS.DisplayMember = "POSNAME";
                    cmbPOS.SelectedIndex = -1;
                }

                string qryPosDfault = "select POSNAME from AUTO_CDPOS where PDEFAULT='Y' and Firm=@Firm";
                da = new SqlDataAdapter(qryPosDfault, con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // When several rows are marked default, the first one returned becomes the
                    // shown text.
                    cmbPOS.Text = ds.Tables[0].Rows[0]["POSNAME"].ToString();
                }
            }
            string qry1 = "select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'";
            da = new SqlDataAdapter(qry1, mcon);
            ds = new DataSet();
            da.Fill(ds, "PCS_INFO");
            if (ds.Tables["PCS_INFO"].Rows.Count > 0)
            {
                // The conditional returns the CPrintText value either way, so sno is just that
                // text.
                sno = string.IsNullOrEmpty(ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString()) ? "" : ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString();
            }
            else
            {
                sno = "Developed by Example Vendor-0000000000";
            }
            cmbPOS.Focus();
        }
        catch (SqlException eq)
        {
            MessageBox.Show(eq.Message.ToString(), "Error 103", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        catch (Exception eqq)
        {
            MessageBox.Show(eqq.Message.ToString(), "Error 107", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
            // The adapters open and close the connection themselves during Fill; this Close only
            // guarantees it ends closed after an error.
            con.Close();
        }
    }

    /// <summary>
    /// Binds every distinct active sales person name to the From box with no selection.
    /// </summary>
    private void BINDFSP()
    {
        try
        {
            string qry = "select distinct Employee_Name from AUTO_Employee where Designation_Name='Sales Person' and Status='Active'";
            da = new SqlDataAdapter(qry, con);
            ds = new DataSet();
            da.Fill(ds, "AUTO_Employee");
            if (ds.Tables["AUTO_Employee"].Rows.Count > 0)
            {
                cmbFSP.DataSource = ds.Tables["AUTO_Employee"];
                cmbFSP.DisplayMember = "Employee_Name";
                cmbFSP.SelectedIndex = -1;
            }
        }
        catch (SqlException eq)
        {
            MessageBox.Show(eq.Message.ToString(), "ERROR 144", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        catch (Exception eqq)
        {
            MessageBox.Show(eqq.Message.ToString(), "ERROR 148", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
            con.Close();
        }
    }

    /// <summary>
    /// Same query as BINDFSP, bound to the To box instead.
    /// </summary>
    private void BINDTSP()
    {
        try
        {
            string qry = "select distinct Employee_Name from AUTO_Employee where Designation_Name='Sales Person' and Status='Active'";
            da = new SqlDataAdapter(qry, con);
            ds = new DataSet();
            da.Fill(ds, "AUTO_Employee");
            if (ds.Tables["AUTO_Employee"].Rows.Count > 0)
            {
                cmbTSP.DataSource = ds.Tables["AUTO_Employee"];
                cmbTSP.DisplayMember = "Employee_Name";
                cmbTSP.SelectedIndex = -1;
            }
        }
        catch (SqlException eq)
        {
            MessageBox.Show(eq.Message.ToString(), "ERROR 173", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        catch (Exception eqq)
        {
            MessageBox.Show(eqq.Message.ToString(), "ERROR 177", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
            con.Close();
        }
    }

    /// <summary>
    /// spd holds the machine flag from Load, sno the print text, foddate and toddate the date
    /// strings sent to the report, and helptext the picker mode tag.
    /// </summary>
    string spd = "False", sno = "", foddate = "", toddate = "", mname, helptext = "";
    private void btnOK_Click(object sender, EventArgs e)
    {
        // The Text of each picker is in its "dd MMMM yyyy" format, so the report receives
        // formatted strings rather than DateTime values.
        foddate = dateFROM.Text;
        toddate = dateTO.Text;
        SALEPERSONORDERESTIMATEFORM Frmrpt = new SALEPERSONORDERESTIMATEFORM();
        delPASSSP del;
        del = Frmrpt.DATA;
        // The argument order must match delPASSSP exactly. The combo boxes go as objects, so the
        // report sees their live selection, not copies of text.
        del(cmbPOS, cmbFSP, cmbTSP, foddate, toddate, cmbTYPE, sno, session, firm);
        // Show is modeless, so each OK press opens another report window.
        Frmrpt.Show();
    }
    private void btnCLOSE_Click(object sender, EventArgs e)
    {
        DialogResult result = MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
        if (result == DialogResult.OK)
        { Close(); }
    }
    private void toolStripClose_Click(object sender, EventArgs e)
    {
        DialogResult result = MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
        if (result == DialogResult.OK)
        { Close(); }
    }
    private void SALEPERSONORDERESTIMATE_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Escape)
        {
            DialogResult result = MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
            if (result == DialogResult.OK)
            { Close(); }
            if (result == DialogResult.Cancel)
            { return; }
        }
        if (e.KeyCode == Keys.Enter)
        {
            e.SuppressKeyPress = true;
            // KeyPreview is on, so Enter reaches the form first and moves focus in tab order: POS,
            // From, To, from date, to date, type, OK, Close, then wraps. Suppressing the key stops
            // the focused control from handling Enter.
            this.SelectNextControl(this.ActiveControl, true, true, true, true);
        }
    }

    private void cmbPOS_KeyPress(object sender, KeyPressEventArgs e)
    {
        // Blocking every typed character, together with the Delete and Backspace block below,
        // means the POS box can change only through its drop-down.
        e.Handled = true;
    }
    private void cmbPOS_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back) { e.Handled = true; }
    }
    private void cmbFSP_KeyPress(object sender, KeyPressEventArgs e)
    {
        // Not marked handled, so the upper-cased character still goes into the box; only the first
        // character of the upper-cased string is kept.
        e.KeyChar = e.KeyChar.ToString().ToUpper()[0];
        helptext = "SPOE FSP";
        // Each keystroke creates and shows a new picker. It receives this form and the "SPOE FSP"
        // tag so it can tell which box it is serving.
        FormList frm = new FormList(this);
        delPASSPBSP del;
        del = frm.TXTSPDATA;
        del(helptext, firm, session);
        frm.Owner = this;
        frm.Show();
    }
    private void cmbTSP_KeyPress(object sender, KeyPressEventArgs e)
    {
        e.KeyChar = e.KeyChar.ToString().ToUpper()[0];
        // Same flow as the From box, tagged "SPOE TSP".
        helptext = "SPOE TSP";
        FormList frm = new FormList(this);
        delPASSPBSP del;
        del = frm.TXTSPDATA;
        del(helptext, firm, session);
        frm.Owner = this;
        frm.Show();
    }
    private void cmbTYPE_KeyPress(object sender, KeyPressEventArgs e)
    {
        // As with the POS box, the type box accepts only "All", "E-Estimate" or "O-Order" from its
        // list.
        e.Handled = true;
    }
    private void cmbTYPE_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back) { e.Handled = true; }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Lays out the controls and wires the handlers. The type box defaults to "All", and the three
    /// toolbar buttons other than Close have no click handlers.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(SALEPERSONORDERESTIMATE));
        this.toolStrip1 = new ToolStrip();
        this.toolStripClose = new ToolStripButton();
        this.toolStripNew = new ToolStripButton();
        this.toolStripButton3 = new ToolStripButton();
        this.toolStripDropDownButton1 = new ToolStripDropDownButton();
        this.label3 = new Label();
        this.cmbPOS = new ComboBox();
        this.dateTO = new DateTimePicker();
        this.dateFROM = new DateTimePicker();
        this.label2 = new Label();
        this.label1 = new Label();
        this.label4 = new Label();
        this.cmbFSP = new ComboBox();
        this.label5 = new Label();
        this.cmbTSP = new ComboBox();
        this.btnCLOSE = new Button();
        this.btnOK = new Button();
        this.label6 = new Label();
        this.cmbTYPE = new ComboBox();
        this.toolStrip1.SuspendLayout();
        this.SuspendLayout();
        // 
        // toolStrip1
        // 
        this.toolStrip1.BackColor = Color.YellowGreen;
        this.toolStrip1.Items.AddRange(new ToolStripItem[] {
        this.toolStripClose,
        this.toolStripNew,
        this.toolStripButton3,
        this.toolStripDropDownButton1});
        this.toolStrip1.Location = new Point(0, 0);
        this.toolStrip1.Name = "toolStrip1";
        this.toolStrip1.Size = new Size(378, 25);
        this.toolStrip1.TabIndex = 89;
        this.toolStrip1.Text = "toolStrip1";
        // 
        // toolStripClose
        // 
        this.toolStripClose.DisplayStyle = ToolStripItemDisplayStyle.Image;
        this.toolStripClose.Image = global::POS.Properties.Resources.close_icon;
        this.toolStripClose.ImageTransparentColor = Color.Magenta;
        this.toolStripClose.Name = "toolStripClose";
        this.toolStripClose.Size = new Size(23, 22);
        this.toolStripClose.Text = "toolStripButton1";
        this.toolStripClose.ToolTipText = "Close";
        this.toolStripClose.Click += new EventHandler(this.toolStripClose_Click);
        // 
        // toolStripNew
        // 
        this.toolStripNew.DisplayStyle = ToolStripItemDisplayStyle.Image;
        this.toolStripNew.Image = global::POS.Properties.Resources._new;
        this.toolStripNew.ImageTransparentColor = Color.Magenta;
        this.toolStripNew.Name = "toolStripNew";
        this.toolStripNew.Size = new Size(23, 22);
        this.toolStripNew.Text = "New";
        this.toolStripNew.ToolTipText = "New";
        // 
        // toolStripButton3
        // 
        this.toolStripButton3.DisplayStyle = ToolStripItemDisplayStyle.Image;
        this.toolStripButton3.Image = global::POS.Properties.Resources.alert;
        this.toolStripButton3.ImageTransparentColor = Color.Magenta;
        this.toolStripButton3.Name = "toolStripButton3";
        this.toolStripButton3.Size = new Size(23, 22);
        this.toolStripButton3.Text = "toolStripButton3";
        this.toolStripButton3.ToolTipText = "Alert";
        // 
        // toolStripDropDownButton1
        // 
        this.toolStripDropDownButton1.DisplayStyle = ToolStripItemDisplayStyle.Image;
        this.toolStripDropDownButton1.Image = global::POS.Properties.Resources.print;
        this.toolStripDropDownButton1.ImageTransparentColor = Color.Magenta;
        this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
        this.toolStripDropDownButton1.Size = new Size(29, 22);
        this.toolStripDropDownButton1.Text = "toolStripDropDownButton1";
        this.toolStripDropDownButton1.ToolTipText = "Print";
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Font = new Font("Cambria", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.label3.Location = new Point(21, 37);
        this.label3.Name = "label3";
        this.label3.Size = new Size(79, 19);
        this.label3.TabIndex = 97;
        this.label3.Text = "POS CODE";
        // 
        // cmbPOS
        // 
        this.cmbPOS.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.cmbPOS.FormattingEnabled = true;
        this.cmbPOS.Location = new Point(182, 34);
        this.cmbPOS.Name = "cmbPOS";
        this.cmbPOS.Size = new Size(97, 27);
        this.cmbPOS.TabIndex = 1;
        this.cmbPOS.KeyDown += new KeyEventHandler(this.cmbPOS_KeyDown);
        this.cmbPOS.KeyPress += new KeyPressEventHandler(this.cmbPOS_KeyPress);
        // 
        // dateTO
        // 
        this.dateTO.CustomFormat = "dd MMMM yyyy";
        this.dateTO.Font = new Font("Tahoma", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.dateTO.Format = DateTimePickerFormat.Custom;
        this.dateTO.Location = new Point(182, 149);
        this.dateTO.Name = "dateTO";
        this.dateTO.Size = new Size(172, 26);
        this.dateTO.TabIndex = 5;
        // 
        // dateFROM
        // 
        this.dateFROM.CustomFormat = "dd MMMM yyyy";
        this.dateFROM.Font = new Font("Tahoma", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.dateFROM.Format = DateTimePickerFormat.Custom;
        this.dateFROM.Location = new Point(182, 121);
        this.dateFROM.Name = "dateFROM";
        this.dateFROM.Size = new Size(172, 26);
        this.dateFROM.TabIndex = 4;
        // 
        // label2
        // 
        this.label2.AutoSize = true;
        this.label2.Font = new Font("Cambria", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.label2.Location = new Point(21, 153);
        this.label2.Name = "label2";
        this.label2.Size = new Size(70, 19);
        this.label2.TabIndex = 96;
        this.label2.Text = "TO DATE";
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Font = new Font("Cambria", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.label1.Location = new Point(21, 124);
        this.label1.Name = "label1";
        this.label1.Size = new Size(93, 19);
        this.label1.TabIndex = 95;
        this.label1.Text = "FROM DATE";
        // 
        // label4
        // 
        this.label4.AutoSize = true;
        this.label4.Font = new Font("Cambria", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.label4.Location = new Point(21, 66);
        this.label4.Name = "label4";
        this.label4.Size = new Size(152, 19);
        this.label4.TabIndex = 99;
        this.label4.Text = "FROM SALE PERSON";
        // 
        // cmbFSP
        // 
        this.cmbFSP.AutoCompleteMode = AutoCompleteMode.Suggest;
        this.cmbFSP.AutoCompleteSource = AutoCompleteSource.ListItems;
        this.cmbFSP.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.cmbFSP.FormattingEnabled = true;
        this.cmbFSP.Location = new Point(182, 63);
        this.cmbFSP.Name = "cmbFSP";
        this.cmbFSP.Size = new Size(172, 27);
        this.cmbFSP.TabIndex = 2;
        this.cmbFSP.KeyPress += new KeyPressEventHandler(this.cmbFSP_KeyPress);
        // 
        // label5
        // 
        this.label5.AutoSize = true;
        this.label5.Font = new Font("Cambria", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.label5.Location = new Point(21, 95);
        this.label5.Name = "label5";
        this.label5.Size = new Size(129, 19);
        this.label5.TabIndex = 101;
        this.label5.Text = "TO SALE PERSON";
        // 
        // cmbTSP
        // 
        this.cmbTSP.AutoCompleteMode = AutoCompleteMode.Suggest;
        this.cmbTSP.AutoCompleteSource = AutoCompleteSource.ListItems;
        this.cmbTSP.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.cmbTSP.FormattingEnabled = true;
        this.cmbTSP.Location = new Point(182, 92);
        this.cmbTSP.Name = "cmbTSP";
        this.cmbTSP.Size = new Size(172, 27);
        this.cmbTSP.TabIndex = 3;
        this.cmbTSP.KeyPress += new KeyPressEventHandler(this.cmbTSP_KeyPress);
        // 
        // btnCLOSE
        // 
        this.btnCLOSE.BackColor = SystemColors.ButtonHighlight;
        this.btnCLOSE.Font = new Font("Calibri", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        this.btnCLOSE.Image = global::POS.Properties.Resources.close_icon;
        this.btnCLOSE.ImageAlign = ContentAlignment.TopCenter;
        this.btnCLOSE.Location = new Point(261, 210);
        this.btnCLOSE.Name = "btnCLOSE";
        this.btnCLOSE.Size = new Size(80, 45);
        this.btnCLOSE.TabIndex = 8;
        this.btnCLOSE.Text = "CLOSE";
        this.btnCLOSE.TextAlign = ContentAlignment.BottomCenter;
        this.btnCLOSE.UseVisualStyleBackColor = false;
        this.btnCLOSE.Click += new EventHandler(this.btnCLOSE_Click);
        // 
        // btnOK
        // 
        this.btnOK.BackColor = SystemColors.ButtonHighlight;
        this.btnOK.Font = new Font("Calibri", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        this.btnOK.Image = global::POS.Properties.Resources.ok;
        this.btnOK.ImageAlign = ContentAlignment.TopCenter;
        this.btnOK.Location = new Point(182, 210);
        this.btnOK.Name = "btnOK";
        this.btnOK.Size = new Size(80, 45);
        this.btnOK.TabIndex = 7;
        this.btnOK.Text = "OK";
        this.btnOK.TextAlign = ContentAlignment.BottomCenter;
        this.btnOK.UseVisualStyleBackColor = false;
        this.btnOK.Click += new EventHandler(this.btnOK_Click);
        // 
        // label6
        // 
        this.label6.AutoSize = true;
        this.label6.Font = new Font("Cambria", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.label6.Location = new Point(21, 181);
        this.label6.Name = "label6";
        this.label6.Size = new Size(45, 19);
        this.label6.TabIndex = 103;
        this.label6.Text = "TYPE";
        // 
        // cmbTYPE
        // 
        this.cmbTYPE.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.cmbTYPE.FormattingEnabled = true;
        this.cmbTYPE.Items.AddRange(new object[] {
        "All",
        "E-Estimate",
        "O-Order"});
        this.cmbTYPE.Location = new Point(182, 177);
        this.cmbTYPE.Name = "cmbTYPE";
        this.cmbTYPE.Size = new Size(159, 27);
        this.cmbTYPE.TabIndex = 6;
        this.cmbTYPE.Text = "All";
        this.cmbTYPE.KeyDown += new KeyEventHandler(this.cmbTYPE_KeyDown);
        this.cmbTYPE.KeyPress += new KeyPressEventHandler(this.cmbTYPE_KeyPress);
        // 
        // SALEPERSONORDERESTIMATE
        // 
        this.AutoScaleDimensions = new SizeF(7F, 14F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = Color.White;
        this.ClientSize = new Size(378, 263);
        this.Controls.Add(this.label6);
        this.Controls.Add(this.cmbTYPE);
        this.Controls.Add(this.btnCLOSE);
        this.Controls.Add(this.btnOK);
        this.Controls.Add(this.label5);
        this.Controls.Add(this.cmbTSP);
        this.Controls.Add(this.label4);
        this.Controls.Add(this.cmbFSP);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.cmbPOS);
        this.Controls.Add(this.dateTO);
        this.Controls.Add(this.dateFROM);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.toolStrip1);
        this.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
        this.KeyPreview = true;
        this.MaximizeBox = false;
        this.Name = "SALEPERSONORDERESTIMATE";
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "SALE PERSON WISE ORDER/ESTIMATE";
        this.Load += new EventHandler(this.SALEPERSONORDERESTIMATE_Load);
        this.KeyDown += new KeyEventHandler(this.SALEPERSONORDERESTIMATE_KeyDown);
        this.toolStrip1.ResumeLayout(false);
        this.toolStrip1.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    /// <summary>
    /// Signature that btnOK_Click binds to the report form's DATA method. Its parameters carry the
    /// POS, From, To and type boxes, both date strings, the print text, the session and the firm.
    /// </summary>
    public delegate void delPASSSP(ComboBox pos, ComboBox fsp, ComboBox tsp, string fdt, string tdt, ComboBox type, string fsno, string ssn, string fm);
    /// <summary>
    /// Signature that both sale person key handlers bind to the picker's TXTSPDATA, passing the
    /// mode tag, firm and session in that order.
    /// </summary>
    public delegate void delPASSPBSP(string help, string fm, string ssn);
}
}

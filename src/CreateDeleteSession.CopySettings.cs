/*
 * Copies settings tables from the database reached through con into the one reached through ncon,
 * with one method per table. Each copy method empties the target table on ncon, then streams rows
 * from the same table on con through SqlBulkCopy. UPDATESESSION then writes the session chosen in
 * cmbSession into the series and transaction-type rows on ncon. Each method shows its errors in a
 * message box instead of throwing them, so a caller that runs several in a row simply goes on to
 * the next one. The finally blocks close both connections, so each later method can call Open on
 * them again. checkdirectoryexist reads server and login details from dlac's connection string and
 * checks that the backup directory exists.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
    public partial class CreateDeleteSession : Form
    {
        /// <summary>
        /// Replaces every row of APOS_DefaultReference on ncon with all rows of the same table read
        /// through con; the later copy methods repeat this exact pattern.
        /// </summary>
        private void DEFAULTREFERENCE()
        {
            try
            {
                // The delete is bound to ncon, so it clears the destination. It runs before the
                // read so old and copied rows never mix. No transaction wraps the delete and the
                // copy, so a failure after the delete leaves the destination table empty.
                SqlCommand cmd = new SqlCommand("delete from APOS_DefaultReference", ncon);
                con.Open();
                // Both connections must be open: the reader keeps con busy for its whole life, so
                // the bulk copy needs the separate ncon connection to write.
                ncon.Open();
                cmd.ExecuteNonQuery();
                SqlCommand cmd1 = new SqlCommand("select * from  APOS_DefaultReference"  , con);
                // The reader streams rows one by one straight into WriteToServer, so the whole
                // table is never held in memory.
                SqlDataReader sdr = cmd1.ExecuteReader();

                // No ColumnMappings are set, so SqlBulkCopy pairs source and destination columns
                // by position. Both tables therefore need the same column order and compatible
                // types.
                SqlBulkCopy bulkcopy = new SqlBulkCopy(ncon);
                bulkcopy.DestinationTableName = "APOS_DefaultReference";
                bulkcopy.WriteToServer(sdr);
                bulkcopy.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                // The exception is shown and then swallowed, so the caller gets no failure signal
                // and carries on.
                MessageBox.Show(ex.Message, "ERROR 4589", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4593", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            finally
            {
                // Closing an already closed SqlConnection does nothing, so this is harmless after
                // the normal path. After an error it makes sure both connections are released.
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Same replace pattern, except only source rows whose LTrnType is 'All' are copied back.
        /// </summary>
        private void TRANSACTIONTYPE()
        {
            try
            {
                // This delete has no filter, so it removes every transaction type on ncon, not
                // only the 'All' ones. For example, if the source holds five rows and two have
                // LTrnType 'All', the destination ends with exactly those two.
                SqlCommand cmd = new SqlCommand("delete from APOS_Transaction_Type", ncon);
                con.Open();
                ncon.Open();
                cmd.ExecuteNonQuery();
                SqlCommand cmd1 = new SqlCommand("select * from  APOS_Transaction_Type where LTrnType='All'", con);
                SqlDataReader sdr = cmd1.ExecuteReader();

                SqlBulkCopy bulkcopy = new SqlBulkCopy(ncon);
                bulkcopy.DestinationTableName = "APOS_Transaction_Type";
                bulkcopy.WriteToServer(sdr);
                bulkcopy.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4621", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4625", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Full replacement of AUTO_MasterData on ncon from con, following the same
        /// delete-then-bulk-copy steps.
        /// </summary>
        private void MASTERDATA()
        {
            try
            {
                SqlCommand cmd = new SqlCommand("delete from AUTO_MasterData", ncon);
                con.Open();
                ncon.Open();
                cmd.ExecuteNonQuery();
                SqlCommand cmd1 = new SqlCommand("select * from  AUTO_MasterData", con);
                SqlDataReader sdr = cmd1.ExecuteReader();

                SqlBulkCopy bulkcopy = new SqlBulkCopy(ncon);
                bulkcopy.DestinationTableName = "AUTO_MasterData";
                bulkcopy.WriteToServer(sdr);
                bulkcopy.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4653", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4657", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Full replacement of AUTO_TransactionData. Any transaction rows already in the
        /// destination are lost, even if the copy fails.
        /// </summary>
        private void TRANSACTIONDATA()
        {
            try
            {
                SqlCommand cmd = new SqlCommand("delete from AUTO_TransactionData", ncon);
                con.Open();
                ncon.Open();
                cmd.ExecuteNonQuery();
                SqlCommand cmd1 = new SqlCommand("select * from  AUTO_TransactionData", con);
                SqlDataReader sdr = cmd1.ExecuteReader();

                SqlBulkCopy bulkcopy = new SqlBulkCopy(ncon);
                bulkcopy.DestinationTableName = "AUTO_TransactionData";
                bulkcopy.WriteToServer(sdr);
                bulkcopy.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4685", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4689", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Full replacement of AUTO_ConfigureSmsText on ncon with the rows from con.
        /// </summary>
        private void CONFIGURESMSTEXTDATA()
        {
            try
            {
                SqlCommand cmd = new SqlCommand("delete from AUTO_ConfigureSmsText", ncon);
                con.Open();
                ncon.Open();
                cmd.ExecuteNonQuery();
                SqlCommand cmd1 = new SqlCommand("select * from  AUTO_ConfigureSmsText", con);
                SqlDataReader sdr = cmd1.ExecuteReader();

                SqlBulkCopy bulkcopy = new SqlBulkCopy(ncon);
                bulkcopy.DestinationTableName = "AUTO_ConfigureSmsText";
                bulkcopy.WriteToServer(sdr);
                bulkcopy.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4717", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4721", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Full replacement of AUTO_ItemDiscOrder, using the same positional column matching as the
        /// others.
        /// </summary>
        private void ITEMDISCORDER()
        {
            try
            {
                SqlCommand cmd = new SqlCommand("delete from AUTO_ItemDiscOrder", ncon);
                con.Open();
                ncon.Open();
                cmd.ExecuteNonQuery();
                SqlCommand cmd1 = new SqlCommand("select * from  AUTO_ItemDiscOrder", con);
                SqlDataReader sdr = cmd1.ExecuteReader();

                SqlBulkCopy bulkcopy = new SqlBulkCopy(ncon);
                bulkcopy.DestinationTableName = "AUTO_ItemDiscOrder";
                bulkcopy.WriteToServer(sdr);
                bulkcopy.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4749", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4753", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Full replacement of AUTO_DefDiscMargin on ncon with the rows from con.
        /// </summary>
        private void DEFDISCMARGIN()
        {
            try
            {
                SqlCommand cmd = new SqlCommand("delete from AUTO_DefDiscMargin", ncon);
                con.Open();
                ncon.Open();
                cmd.ExecuteNonQuery();
                SqlCommand cmd1 = new SqlCommand("select * from  AUTO_DefDiscMargin", con);
                SqlDataReader sdr = cmd1.ExecuteReader();

                SqlBulkCopy bulkcopy = new SqlBulkCopy(ncon);
                bulkcopy.DestinationTableName = "AUTO_DefDiscMargin";
                bulkcopy.WriteToServer(sdr);
                bulkcopy.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4781", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4785", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Full replacement of AUTO_InvoiceType on ncon with the rows from con.
        /// </summary>
        private void INVOICETYPE()
        {
            try
            {
                SqlCommand cmd = new SqlCommand("delete from AUTO_InvoiceType", ncon);
                con.Open();
                ncon.Open();
                cmd.ExecuteNonQuery();
                SqlCommand cmd1 = new SqlCommand("select * from  AUTO_InvoiceType", con);
                SqlDataReader sdr = cmd1.ExecuteReader();

                SqlBulkCopy bulkcopy = new SqlBulkCopy(ncon);
                bulkcopy.DestinationTableName = "AUTO_InvoiceType";
                bulkcopy.WriteToServer(sdr);
                bulkcopy.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4813", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4817", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Full replacement of AUTO_ConfigEInvoice on ncon with the rows from con.
        /// </summary>
        private void CONFIGEINVOICE()
        {
            try
            {
                SqlCommand cmd = new SqlCommand("delete from AUTO_ConfigEInvoice", ncon);
                con.Open();
                ncon.Open();
                cmd.ExecuteNonQuery();
                SqlCommand cmd1 = new SqlCommand("select * from  AUTO_ConfigEInvoice", con);
                SqlDataReader sdr = cmd1.ExecuteReader();

                SqlBulkCopy bulkcopy = new SqlBulkCopy(ncon);
                bulkcopy.DestinationTableName = "AUTO_ConfigEInvoice";
                bulkcopy.WriteToServer(sdr);
                bulkcopy.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4845", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4849", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Sets Session on every row of APOS_Series_Master and APOS_Transaction_Type on ncon,
        /// because neither update has a WHERE clause. If this runs before TRANSACTIONTYPE, that
        /// method's delete and copy throw away the update to APOS_Transaction_Type.
        /// </summary>
        private void UPDATESESSION()
        {
            try
            {
                SqlCommand cmd = new SqlCommand("update APOS_Series_Master set Session=@Session", ncon);
                SqlCommand cmd1 = new SqlCommand("update APOS_Transaction_Type set Session=@Session", ncon);
                // A SqlParameter cannot belong to two commands, so each command gets its own
                // parameter. Both carry the same trimmed combo text.
                cmd.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                cmd1.Parameters.AddWithValue("@Session", cmbSession.Text.Trim());
                ncon.Open();
                // The two updates run separately with no transaction. If the second one fails, the
                // series table keeps the new session while the transaction types keep the old one.
                cmd.ExecuteNonQuery();
                cmd1.ExecuteNonQuery();
                ncon.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4890", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4894", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            finally
            {
                // Runs after errors as well, so ncon is not left open when the next method calls
                // Open.
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Full replacement of AUTO_FTPINFO on ncon with the rows from con.
        /// </summary>
        private void FTPINFO()
        {
            try
            {
                SqlCommand cmd = new SqlCommand("delete from AUTO_FTPINFO", ncon);
                con.Open();
                ncon.Open();
                cmd.ExecuteNonQuery();
                SqlCommand cmd1 = new SqlCommand("select * from  AUTO_FTPINFO", con);
                SqlDataReader sdr = cmd1.ExecuteReader();

                SqlBulkCopy bulkcopy = new SqlBulkCopy(ncon);
                bulkcopy.DestinationTableName = "AUTO_FTPINFO";
                bulkcopy.WriteToServer(sdr);
                bulkcopy.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4961", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4965", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        private void btnReset_Click(object sender, EventArgs e)
        {
            // Clears the session text and puts the cursor back so a new value can be entered
            // straight away.
            cmbSession.Text = ("");
            cmbSession.Focus();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Only OK closes the form; Cancel or dismissing the dialog leaves it open.
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                this.Close();
            }
        }
        /// <summary>
        /// Returns false and shows a message when the backup directory is missing. Returns true
        /// otherwise.
        /// </summary>
        private bool checkdirectoryexist()
        {
            directory = drive;
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            // Parses dlac's connection string so its parts can be read one by one. The server,
            // database, user and password fields are filled before the directory test, so they are
            // set even when false is returned.
            builder.ConnectionString = dlac.SqlCon.ConnectionString;
            servername = builder.DataSource;
            databaseName = builder.InitialCatalog;
            dbuid = builder.UserID;
            dbpwd = builder.Password;
            // DirectoryInfo.Exists does not throw for a missing path; it returns false, which
            // leads to the message below.
            if (!new System.IO.DirectoryInfo(directory).Exists)
            {
                MessageBox.Show("Backup Database directory doesn't Exist. Please create first.");
                return false;
            }
            return true;
        }
    }
}

/*
 * Copies master and lookup tables from the database behind con to the database behind ncon, one
 * table per method, and replaces the destination rows each time. Each method deletes every row of
 * its table on ncon, reads the table of the same name on con, streams that reader into ncon with
 * SqlBulkCopy, and then closes both connections. The two connection fields are the only state the
 * methods share. Each method opens them itself and closes them in finally, so both must be closed
 * when a method starts. Failures show only as a message box whose code differs for each method and
 * each catch branch, so callers cannot tell success from failure.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using System.Management;
using ClosedXML.Excel;
namespace POS
{
    public partial class CreateDeleteSession : Form
    {
        /// <summary>
        /// Replaces the rows of APOS_LocationAssign on ncon with the rows read from con. Every
        /// other method below repeats these steps with a different table name, so the notes here
        /// apply to all of them.
        /// </summary>
        void LOCATIONASSIGN()
        {
            try
            {
                // The command is built before ncon is opened. That is allowed, because a
                // SqlCommand needs an open connection only when it executes.
                SqlCommand insert0 = new SqlCommand("delete from APOS_LocationAssign", ncon);
                // con is opened before ncon, so if ncon.Open throws, con stays open until the
                // finally block closes it. Opening a SqlConnection that is already open throws
                // InvalidOperationException, which lands in the general catch below.
                con.Open();
                ncon.Open();
                // The delete runs before anything is read, and no transaction ties it to the copy.
                // If the read or the bulk copy throws afterwards, the destination table stays
                // emptied. The affected-row count is not used.
                insert0.ExecuteNonQuery();

                // select * returns the columns in the table's own order, and the bulk copy below
                // depends on that order.
                SqlCommand cmd = new SqlCommand("select * from  APOS_LocationAssign", con);
                // The reader stays open on con until con is closed. Rows are not buffered in
                // memory but pulled as the bulk copy asks for them.
                SqlDataReader dtrd = cmd.ExecuteReader();
                // No ColumnMappings are set, so SqlBulkCopy matches source and destination columns
                // by ordinal. The two APOS_LocationAssign tables therefore need the same column
                // order and compatible types. Under the default options, the destination assigns
                // its own identity values, check constraints are not checked and insert triggers
                // do not fire.
                SqlBulkCopy objbulk = new SqlBulkCopy(ncon);
                objbulk.DestinationTableName = "APOS_LocationAssign";
                // WriteToServer reads the reader to its end and inserts every row. If the source
                // table is empty, nothing is inserted and the destination stays empty after the
                // delete. If the copy runs past the default bulk copy timeout of 30 seconds, it
                // throws, and the error is caught below.
                objbulk.WriteToServer(dtrd);
                // The bulk copy is closed while ncon, which it writes through, is still open.
                objbulk.Close();
                // These closes run again in finally. Calling Close on a SqlConnection that is
                // already closed does nothing, so closing twice is harmless.
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                // The SqlException branch must come before the Exception branch, because the
                // compiler rejects a catch for a derived type placed after a catch for its base
                // type. Errors raised by the server arrive here, such as a missing table or a
                // delete blocked by a foreign key.
                MessageBox.Show(ex.Message, "ERROR 3115", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The return still runs the finally block, so both connections are closed before
                // control goes back to the caller, which receives no sign of the failure.
                return;
            }
            catch (Exception ex)
            {
                // Any other exception, such as an InvalidOperationException from opening a
                // connection that is already open, is shown here under its own code.
                MessageBox.Show(ex.Message, "ERROR 3119", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                // This runs on success and on failure, and it leaves both connections closed so
                // the next method in this file can open them again.
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Uses the same delete-then-copy steps for APOS_Membership. The table name appears in the
        /// delete, in the select and in DestinationTableName, and all three must agree for the rows
        /// to land in the table that was just cleared.
        /// </summary>
        void MEMBERSHIP()
        {
            try
            {
                SqlCommand insert0 = new SqlCommand("delete from APOS_Membership", ncon);
                con.Open();
                ncon.Open();
                // The membership rows on ncon are gone from this point on, even if the copy below
                // fails.
                insert0.ExecuteNonQuery();

                SqlCommand cmd = new SqlCommand("select * from  APOS_Membership", con);
                SqlDataReader dtrd = cmd.ExecuteReader();
                SqlBulkCopy objbulk = new SqlBulkCopy(ncon);
                objbulk.DestinationTableName = "APOS_Membership";
                // Columns are matched by position, so if a column is added to only one side of
                // APOS_Membership, the copy stops working until both sides match again.
                objbulk.WriteToServer(dtrd);
                objbulk.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3147", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3151", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Replaces APOS_Message on ncon with the rows from con, using the same steps.
        /// </summary>
        void MESSAGE()
        {
            try
            {
                SqlCommand insert0 = new SqlCommand("delete from APOS_Message", ncon);
                con.Open();
                ncon.Open();
                // If this delete throws, for example because APOS_Message is missing on ncon,
                // nothing is read from con and the user sees the SqlException branch's ERROR 3179.
                insert0.ExecuteNonQuery();

                SqlCommand cmd = new SqlCommand("select * from  APOS_Message", con);
                SqlDataReader dtrd = cmd.ExecuteReader();
                SqlBulkCopy objbulk = new SqlBulkCopy(ncon);
                objbulk.DestinationTableName = "APOS_Message";
                // A message row whose value does not fit the destination column's type makes the
                // copy throw, and the rows already deleted are not restored.
                objbulk.WriteToServer(dtrd);
                objbulk.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3179", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3183", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Copies APOS_PointCalculation with the same pattern. After a successful run, the
        /// destination holds exactly the source rows, except that any identity values are assigned
        /// by the destination.
        /// </summary>
        void POINTCALCULATION()
        {
            try
            {
                SqlCommand insert0 = new SqlCommand("delete from APOS_PointCalculation", ncon);
                con.Open();
                ncon.Open();
                // If this delete succeeds, the destination is empty until WriteToServer finishes.
                insert0.ExecuteNonQuery();

                SqlCommand cmd = new SqlCommand("select * from  APOS_PointCalculation", con);
                SqlDataReader dtrd = cmd.ExecuteReader();
                SqlBulkCopy objbulk = new SqlBulkCopy(ncon);
                objbulk.DestinationTableName = "APOS_PointCalculation";
                // If the server rejects a row, the message box shows ERROR 3211. A failure raised
                // on the client side, such as a closed connection, shows ERROR 3215 instead.
                objbulk.WriteToServer(dtrd);
                objbulk.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3211", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3215", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Copies APOS_SaleInfo in the same way.
        /// </summary>
        void SALEINFO()
        {
            try
            {
                SqlCommand insert0 = new SqlCommand("delete from APOS_SaleInfo", ncon);
                // Either open can fail on its own. Because the finally block calls Close on both
                // connections, whichever one did open is closed.
                con.Open();
                ncon.Open();
                insert0.ExecuteNonQuery();

                SqlCommand cmd = new SqlCommand("select * from  APOS_SaleInfo", con);
                SqlDataReader dtrd = cmd.ExecuteReader();
                SqlBulkCopy objbulk = new SqlBulkCopy(ncon);
                objbulk.DestinationTableName = "APOS_SaleInfo";
                // An empty APOS_SaleInfo on con leaves the destination empty too, because the
                // delete has already run.
                objbulk.WriteToServer(dtrd);
                objbulk.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3243", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3247", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Copies APOS_Settlement_Master in the same way.
        /// </summary>
        void SETTLEMENTMASTER()
        {
            try
            {
                // The name here, APOS_Settlement_Master, must match the name in the select and the
                // name in DestinationTableName below.
                SqlCommand insert0 = new SqlCommand("delete from APOS_Settlement_Master", ncon);
                con.Open();
                ncon.Open();
                insert0.ExecuteNonQuery();

                SqlCommand cmd = new SqlCommand("select * from  APOS_Settlement_Master", con);
                SqlDataReader dtrd = cmd.ExecuteReader();
                SqlBulkCopy objbulk = new SqlBulkCopy(ncon);
                objbulk.DestinationTableName = "APOS_Settlement_Master";
                // The row count is not checked after the copy, so a successful call does not show
                // how many settlement rows were moved.
                objbulk.WriteToServer(dtrd);
                objbulk.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3275", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3279", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Copies APOS_Supplier_Master in the same way.
        /// </summary>
        void SUPPLIERMASTER()
        {
            try
            {
                SqlCommand insert0 = new SqlCommand("delete from APOS_Supplier_Master", ncon);
                con.Open();
                ncon.Open();
                // Delete triggers on the destination table fire for this statement, even though
                // the insert triggers do not fire during the bulk copy that follows.
                insert0.ExecuteNonQuery();

                SqlCommand cmd = new SqlCommand("select * from  APOS_Supplier_Master", con);
                SqlDataReader dtrd = cmd.ExecuteReader();
                SqlBulkCopy objbulk = new SqlBulkCopy(ncon);
                objbulk.DestinationTableName = "APOS_Supplier_Master";
                // Supplier rows go straight from the reader to ncon without passing through any
                // filter, so every row in the source table is copied.
                objbulk.WriteToServer(dtrd);
                objbulk.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3307", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3311", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Copies APOS_Tax_Active in the same way.
        /// </summary>
        void TAXACTIVE()
        {
            try
            {
                SqlCommand insert0 = new SqlCommand("delete from APOS_Tax_Active", ncon);
                con.Open();
                ncon.Open();
                // Tax rows are cleared before the copy. If the copy fails, the destination has no
                // APOS_Tax_Active rows until this method runs again successfully.
                insert0.ExecuteNonQuery();

                SqlCommand cmd = new SqlCommand("select * from  APOS_Tax_Active", con);
                SqlDataReader dtrd = cmd.ExecuteReader();
                SqlBulkCopy objbulk = new SqlBulkCopy(ncon);
                objbulk.DestinationTableName = "APOS_Tax_Active";
                // The bulk copy does not check constraints by default, so rows that a check
                // constraint on the destination would reject can still be inserted.
                objbulk.WriteToServer(dtrd);
                objbulk.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3339", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3343", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Copies APOS_Tax_Code_Setup in the same way.
        /// </summary>
        void TAXCODESETUP()
        {
            try
            {
                SqlCommand insert0 = new SqlCommand("delete from APOS_Tax_Code_Setup", ncon);
                con.Open();
                ncon.Open();
                // Because ncon was opened just before this line, a destination server that cannot
                // be reached fails at the open, before the delete runs, and shows ERROR 3375 or
                // ERROR 3371 depending on the exception type.
                insert0.ExecuteNonQuery();

                SqlCommand cmd = new SqlCommand("select * from  APOS_Tax_Code_Setup", con);
                SqlDataReader dtrd = cmd.ExecuteReader();
                SqlBulkCopy objbulk = new SqlBulkCopy(ncon);
                objbulk.DestinationTableName = "APOS_Tax_Code_Setup";
                // The source and destination tables must have the same number of columns in the
                // same order, because columns are mapped by position.
                objbulk.WriteToServer(dtrd);
                objbulk.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3371", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3375", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Copies APOS_Tax_Structure in the same way.
        /// </summary>
        void TAXSTRUCTURE()
        {
            try
            {
                SqlCommand insert0 = new SqlCommand("delete from APOS_Tax_Structure", ncon);
                con.Open();
                ncon.Open();
                // If this delete fails, the exception skips the rest of the try block, so nothing
                // is copied and the current destination rows are kept.
                insert0.ExecuteNonQuery();

                SqlCommand cmd = new SqlCommand("select * from  APOS_Tax_Structure", con);
                SqlDataReader dtrd = cmd.ExecuteReader();
                SqlBulkCopy objbulk = new SqlBulkCopy(ncon);
                objbulk.DestinationTableName = "APOS_Tax_Structure";
                // The reader from con feeds the copy directly, so con must stay open until this
                // call returns. It is closed only afterwards.
                objbulk.WriteToServer(dtrd);
                objbulk.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3403", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3407", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Copies APOS_TempRate in the same way.
        /// </summary>
        void TEMPRATE()
        {
            try
            {
                SqlCommand insert0 = new SqlCommand("delete from APOS_TempRate", ncon);
                con.Open();
                ncon.Open();
                // Every row is removed, not only stale ones, so the destination ends up as a full
                // copy of the source.
                insert0.ExecuteNonQuery();

                SqlCommand cmd = new SqlCommand("select * from  APOS_TempRate", con);
                SqlDataReader dtrd = cmd.ExecuteReader();
                SqlBulkCopy objbulk = new SqlBulkCopy(ncon);
                objbulk.DestinationTableName = "APOS_TempRate";
                // If APOS_TempRate has an identity column, the destination generates new values
                // rather than keeping the source values, because KeepIdentity is not set.
                objbulk.WriteToServer(dtrd);
                objbulk.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3435", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3439", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Copies APOS_Title in the same way.
        /// </summary>
        void TITLE()
        {
            try
            {
                SqlCommand insert0 = new SqlCommand("delete from APOS_Title", ncon);
                con.Open();
                ncon.Open();
                // Running this method twice in a row gives the same result, because each run
                // clears the table before copying.
                insert0.ExecuteNonQuery();

                SqlCommand cmd = new SqlCommand("select * from  APOS_Title", con);
                SqlDataReader dtrd = cmd.ExecuteReader();
                SqlBulkCopy objbulk = new SqlBulkCopy(ncon);
                objbulk.DestinationTableName = "APOS_Title";
                // When DestinationTableName is not qualified with a schema, the server resolves it
                // against the default schema of the login on ncon.
                objbulk.WriteToServer(dtrd);
                objbulk.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3467", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3471", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Copies APOS_UserHelp in the same way.
        /// </summary>
        void USERHELP()
        {
            try
            {
                SqlCommand insert0 = new SqlCommand("delete from APOS_UserHelp", ncon);
                con.Open();
                ncon.Open();
                // The delete uses the default command timeout of 30 seconds. A delete that runs
                // longer throws a SqlException and shows ERROR 3499.
                insert0.ExecuteNonQuery();

                SqlCommand cmd = new SqlCommand("select * from  APOS_UserHelp", con);
                SqlDataReader dtrd = cmd.ExecuteReader();
                SqlBulkCopy objbulk = new SqlBulkCopy(ncon);
                objbulk.DestinationTableName = "APOS_UserHelp";
                // The whole reader is sent in one operation, because BatchSize is left at its
                // default.
                objbulk.WriteToServer(dtrd);
                objbulk.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3499", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3503", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Copies AUTO_ACCGROUP with the same steps as the APOS tables above.
        /// </summary>
        void ACCGROUP()
        {
            try
            {
                SqlCommand insert0 = new SqlCommand("delete from AUTO_ACCGROUP", ncon);
                // If con is already open when this method starts, this call throws
                // InvalidOperationException. The general catch then shows ERROR 3535, finally
                // closes both connections, and nothing is deleted, because the delete comes after
                // the opens.
                con.Open();
                ncon.Open();
                insert0.ExecuteNonQuery();

                SqlCommand cmd = new SqlCommand("select * from  AUTO_ACCGROUP", con);
                SqlDataReader dtrd = cmd.ExecuteReader();
                SqlBulkCopy objbulk = new SqlBulkCopy(ncon);
                objbulk.DestinationTableName = "AUTO_ACCGROUP";
                // Account group rows are inserted in the order the source reader returns them, and
                // select * without ORDER BY does not promise any particular order.
                objbulk.WriteToServer(dtrd);
                objbulk.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3531", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3535", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Copies APOS_DayBook_Master in the same way.
        /// </summary>
        void DAYBOOKMASTER()
        {
            try
            {
                SqlCommand insert0 = new SqlCommand("delete from APOS_DayBook_Master", ncon);
                con.Open();
                ncon.Open();
                // Day book rows on ncon are replaced, not merged, so rows that exist only on the
                // destination are lost.
                insert0.ExecuteNonQuery();

                SqlCommand cmd = new SqlCommand("select * from  APOS_DayBook_Master", con);
                SqlDataReader dtrd = cmd.ExecuteReader();
                SqlBulkCopy objbulk = new SqlBulkCopy(ncon);
                objbulk.DestinationTableName = "APOS_DayBook_Master";
                // An exception here leaves APOS_DayBook_Master on ncon empty or partly filled, and
                // the message box is the only report.
                objbulk.WriteToServer(dtrd);
                objbulk.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3563", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3567", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Copies AUTO_Area in the same way.
        /// </summary>
        void AREA()
        {
            try
            {
                SqlCommand insert0 = new SqlCommand("delete from AUTO_Area", ncon);
                con.Open();
                ncon.Open();
                // Both connections are open at this point, and each stays open until one of the
                // closes below runs.
                insert0.ExecuteNonQuery();

                SqlCommand cmd = new SqlCommand("select * from  AUTO_Area", con);
                SqlDataReader dtrd = cmd.ExecuteReader();
                SqlBulkCopy objbulk = new SqlBulkCopy(ncon);
                objbulk.DestinationTableName = "AUTO_Area";
                // Mapping by position means AUTO_Area on both servers must list its columns in the
                // same order, not just have columns with the same names.
                objbulk.WriteToServer(dtrd);
                objbulk.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3595", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3599", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Copies AUTO_Bank in the same way.
        /// </summary>
        void BANK()
        {
            try
            {
                SqlCommand insert0 = new SqlCommand("delete from AUTO_Bank", ncon);
                con.Open();
                ncon.Open();
                // This method has no parameter or condition to skip the delete, so calling it
                // always clears AUTO_Bank on ncon.
                insert0.ExecuteNonQuery();

                SqlCommand cmd = new SqlCommand("select * from  AUTO_Bank", con);
                SqlDataReader dtrd = cmd.ExecuteReader();
                SqlBulkCopy objbulk = new SqlBulkCopy(ncon);
                objbulk.DestinationTableName = "AUTO_Bank";
                // Insert triggers on AUTO_Bank do not fire for these rows under the default bulk
                // copy options.
                objbulk.WriteToServer(dtrd);
                objbulk.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3627", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3631", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Copies AUTO_BankMaster in the same way.
        /// </summary>
        void BANKMASTER()
        {
            try
            {
                SqlCommand insert0 = new SqlCommand("delete from AUTO_BankMaster", ncon);
                con.Open();
                ncon.Open();
                // AUTO_BankMaster is cleared independently of AUTO_Bank. Neither method checks or
                // orders the other, so a caller that needs both must call both.
                insert0.ExecuteNonQuery();

                SqlCommand cmd = new SqlCommand("select * from  AUTO_BankMaster", con);
                SqlDataReader dtrd = cmd.ExecuteReader();
                SqlBulkCopy objbulk = new SqlBulkCopy(ncon);
                objbulk.DestinationTableName = "AUTO_BankMaster";
                // If a foreign key on the destination requires rows in another table, the copy
                // depends on that table already holding them. By default, however, the bulk copy
                // does not check constraints.
                objbulk.WriteToServer(dtrd);
                objbulk.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3659", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3663", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Copies AUTO_BillType in the same way.
        /// </summary>
        void BILLTYPE()
        {
            try
            {
                SqlCommand insert0 = new SqlCommand("delete from AUTO_BillType", ncon);
                con.Open();
                ncon.Open();
                // Bill type rows are deleted on ncon only. con is read and never written.
                insert0.ExecuteNonQuery();

                SqlCommand cmd = new SqlCommand("select * from  AUTO_BillType", con);
                SqlDataReader dtrd = cmd.ExecuteReader();
                SqlBulkCopy objbulk = new SqlBulkCopy(ncon);
                objbulk.DestinationTableName = "AUTO_BillType";
                // A failure here shows ERROR 3691 if it comes from the server, or ERROR 3695
                // otherwise.
                objbulk.WriteToServer(dtrd);
                objbulk.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3691", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3695", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Copies AUTO_CDPOS in the same way.
        /// </summary>
        void CDPOS()
        {
            try
            {
                SqlCommand insert0 = new SqlCommand("delete from AUTO_CDPOS", ncon);
                con.Open();
                ncon.Open();
                // The whole table is cleared, so every row in AUTO_CDPOS on ncon is replaced by
                // the source rows.
                insert0.ExecuteNonQuery();

                SqlCommand cmd = new SqlCommand("select * from  AUTO_CDPOS", con);
                SqlDataReader dtrd = cmd.ExecuteReader();
                SqlBulkCopy objbulk = new SqlBulkCopy(ncon);
                objbulk.DestinationTableName = "AUTO_CDPOS";
                // Columns in AUTO_CDPOS are matched by position, so column order is part of what
                // both servers must agree on.
                objbulk.WriteToServer(dtrd);
                objbulk.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3723", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3727", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Copies AUTO_CHECKDISC in the same way.
        /// </summary>
        void CHECKDISC()
        {
            try
            {
                SqlCommand insert0 = new SqlCommand("delete from AUTO_CHECKDISC", ncon);
                con.Open();
                ncon.Open();
                // Once this delete runs, AUTO_CHECKDISC on ncon has no rows until WriteToServer
                // finishes.
                insert0.ExecuteNonQuery();

                SqlCommand cmd = new SqlCommand("select * from  AUTO_CHECKDISC", con);
                SqlDataReader dtrd = cmd.ExecuteReader();
                SqlBulkCopy objbulk = new SqlBulkCopy(ncon);
                objbulk.DestinationTableName = "AUTO_CHECKDISC";
                // If the source reader fails partway through the copy, the exception is caught
                // below, and the destination may hold only some of the rows.
                objbulk.WriteToServer(dtrd);
                objbulk.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3755", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3759", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Copies AUTO_City in the same way.
        /// </summary>
        void CITY()
        {
            try
            {
                SqlCommand insert0 = new SqlCommand("delete from AUTO_City", ncon);
                con.Open();
                ncon.Open();
                // Because the command text is a fixed string, the deleted table is always
                // AUTO_City, whatever state the form is in.
                insert0.ExecuteNonQuery();

                SqlCommand cmd = new SqlCommand("select * from  AUTO_City", con);
                SqlDataReader dtrd = cmd.ExecuteReader();
                SqlBulkCopy objbulk = new SqlBulkCopy(ncon);
                objbulk.DestinationTableName = "AUTO_City";
                // Source rows are streamed from con, so a long city table keeps both connections
                // busy until the copy ends.
                objbulk.WriteToServer(dtrd);
                objbulk.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3787", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3791", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }
        /// <summary>
        /// Copies AUTO_Color in the same way, and like the others it leaves both connections closed
        /// when it returns.
        /// </summary>
        void COLOR()
        {
            try
            {
                SqlCommand insert0 = new SqlCommand("delete from AUTO_Color", ncon);
                con.Open();
                ncon.Open();
                // As in every method here, the delete is committed before the copy starts, so a
                // later failure does not undo it.
                insert0.ExecuteNonQuery();

                SqlCommand cmd = new SqlCommand("select * from  AUTO_Color", con);
                SqlDataReader dtrd = cmd.ExecuteReader();
                SqlBulkCopy objbulk = new SqlBulkCopy(ncon);
                objbulk.DestinationTableName = "AUTO_Color";
                // The ERROR 3819 and ERROR 3823 titles below are unique to this method, so a
                // reported code points to AUTO_Color and to the kind of exception.
                objbulk.WriteToServer(dtrd);
                objbulk.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3819", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3823", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }
    }
}

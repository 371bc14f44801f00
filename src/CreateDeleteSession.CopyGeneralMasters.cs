/*
 * Copies a set of master tables from the database behind con into the database behind ncon. It
 * uses one method per table and replaces the destination's rows with the source's. Each method
 * follows the same steps: it deletes every row of the named table through ncon, opens a reader on
 * select * of the same table through con, and streams that reader into the same table name on ncon
 * with SqlBulkCopy. The two connections are shared form fields, so each method expects both to be
 * closed on entry and closes both in its finally block; this lets the methods run one after
 * another in any order. Errors appear in a message box whose title carries a per-method code, and
 * they are not rethrown.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
    public partial class CreateDeleteSession : Form
    {
        /// <summary>
        /// Replaces AUTO_ConfigApi on ncon with the rows read from con. Every method below repeats
        /// these steps for its own table, so the notes here apply to them too.
        /// </summary>
        void CONFIGAPI()
        {
            try
            {
                // A command can be built on a closed connection; only ExecuteNonQuery needs ncon
                // open, which is why the opens come after this line but before the delete runs.
                SqlCommand cmd12 = new SqlCommand("delete from AUTO_ConfigApi", ncon);
                // SqlConnection.Open throws InvalidOperationException when the connection is
                // already open, so both fields must be closed on entry; that case lands in the
                // general catch, and the finally block then closes them.
                con.Open();
                ncon.Open();
                // The delete runs as its own statement and completes before any source row is
                // read, so the destination is emptied first and then refilled from the reader.
                cmd12.ExecuteNonQuery();
                SqlCommand cmm12 = new SqlCommand("select * from  AUTO_ConfigApi", con);
                // The reader keeps con busy until it is consumed; reading and writing go through
                // separate connections so the bulk copy can stream rows straight from this reader.
                SqlDataReader dr12 = cmm12.ExecuteReader();
                // With no ColumnMappings added, SqlBulkCopy matches columns by position, so the
                // column order of select * on con must line up with the destination table. For
                // example, a source with columns A, B, C writes A into the destination's first
                // column, whatever its name.
                SqlBulkCopy blk12 = new SqlBulkCopy(ncon);
               
                blk12.DestinationTableName = "AUTO_ConfigApi";

                // WriteToServer reads the reader to its end. With default options, destination
                // identity columns get new values rather than the source's, and check constraints
                // and triggers are not applied. An empty source copies zero rows and leaves the
                // destination empty.
                blk12.WriteToServer(dr12);
                blk12.Close();
                // Closing here and again in finally is harmless because Close on an already closed
                // SqlConnection does nothing.
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                // SqlException is caught before Exception so server errors get their own title
                // code; the method then returns normally, so a caller sees no failure beyond this
                // box.
                MessageBox.Show(ex.Message, "ERROR 3851", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                // Catches everything else, including the InvalidOperationException from opening a
                // connection that is already open, and mapping errors raised by WriteToServer.
                MessageBox.Show(ex.Message, "ERROR 3855", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // Runs on success and after every caught error, so both fields are closed before
                // the next copy method opens them again.
                ncon.Close();
                con.Close();
            }
        }

        /// <summary>
        /// Replaces AUTO_ConsultRefer on ncon with con's rows, using the same steps as CONFIGAPI;
        /// its titles ERROR 3883 and ERROR 3887 tell which catch fired for this table.
        /// </summary>
        void CONSULTREFER()
        {
            try
            {
                SqlCommand cmd13 = new SqlCommand("delete from AUTO_ConsultRefer", ncon);
                // con opens before ncon, so if ncon.Open throws, con is already open and is closed
                // by the finally block.
                con.Open();
                ncon.Open();
                cmd13.ExecuteNonQuery();
                SqlCommand cmm13 = new SqlCommand("select * from  AUTO_ConsultRefer", con);
                SqlDataReader dr13 = cmm13.ExecuteReader();
                // The bulk copy is bound to ncon, the same connection that ran the delete, so rows
                // land in the table just emptied.
                SqlBulkCopy blk13 = new SqlBulkCopy(ncon);
               
                blk13.DestinationTableName = "AUTO_ConsultRefer";

                blk13.WriteToServer(dr13);
                blk13.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3883", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3887", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }

        /// <summary>
        /// Replaces AUTO_Conversion on ncon with every row of the same table on con.
        /// </summary>
        void CONVERSION()
        {
            try
            {
                SqlCommand cmd14 = new SqlCommand("delete from AUTO_Conversion", ncon);
                con.Open();
                ncon.Open();
                cmd14.ExecuteNonQuery();
                // The doubled space after from is ignored by SQL Server; the query selects all
                // columns and rows with no filter or ordering.
                SqlCommand cmm14 = new SqlCommand("select * from  AUTO_Conversion", con);
                SqlDataReader dr14 = cmm14.ExecuteReader();
                SqlBulkCopy blk14 = new SqlBulkCopy(ncon);
              
                blk14.DestinationTableName = "AUTO_Conversion";

                // Without an ORDER BY the insert order follows whatever order the source returns,
                // which matters only if the destination relies on an identity column being
                // assigned in a particular sequence.
                blk14.WriteToServer(dr14);
                blk14.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3915", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3919", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }

        /// <summary>
        /// Replaces AUTO_Country on ncon with the rows of the same table on con.
        /// </summary>
        void COUNTRY()
        {
            try
            {
                SqlCommand cmd15 = new SqlCommand("delete from AUTO_Country", ncon);
                con.Open();
                ncon.Open();
                // The row count that ExecuteNonQuery returns is discarded, so deleting zero rows
                // from an already empty table is not treated differently.
                cmd15.ExecuteNonQuery();
                SqlCommand cmm15 = new SqlCommand("select * from  AUTO_Country", con);
                SqlDataReader dr15 = cmm15.ExecuteReader();
                SqlBulkCopy blk15 = new SqlBulkCopy(ncon);
               
                blk15.DestinationTableName = "AUTO_Country";

                // If the destination has fewer columns than the source or incompatible types,
                // WriteToServer throws, and one of the two message boxes below reports it.
                blk15.WriteToServer(dr15);
                blk15.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3947", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3951", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }

        /// <summary>
        /// Replaces AUTO_CouponRange on ncon with con's rows; because each method opens and closes
        /// its own connections, its place between COUNTRY and CURRENCY does not affect the others.
        /// </summary>
        void COUPONRANGE()
        {
            try
            {
                SqlCommand cmd33 = new SqlCommand("delete from AUTO_CouponRange", ncon);
                con.Open();
                ncon.Open();
                // Runs only after both opens succeed; if either open fails, the delete is skipped
                // and the destination keeps its old rows.
                cmd33.ExecuteNonQuery();
                SqlCommand cmm33 = new SqlCommand("select * from  AUTO_CouponRange", con);
                SqlDataReader dr33 = cmm33.ExecuteReader();
                SqlBulkCopy blk33 = new SqlBulkCopy(ncon);
              
                blk33.DestinationTableName = "AUTO_CouponRange";

                // The destination name is the same literal as the source table, so both databases
                // must have a table by this name with a matching column layout.
                blk33.WriteToServer(dr33);
                blk33.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3979", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 3983", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }

        /// <summary>
        /// Replaces AUTO_Currency on ncon with the rows of the same table on con.
        /// </summary>
        void CURRENCY()
        {
            try
            {
                SqlCommand cmd16 = new SqlCommand("delete from AUTO_Currency", ncon);
                con.Open();
                ncon.Open();
                // Runs through ncon only, leaving the source table on con untouched; con is used
                // solely for the select.
                cmd16.ExecuteNonQuery();
                SqlCommand cmm16 = new SqlCommand("select * from  AUTO_Currency", con);
                SqlDataReader dr16 = cmm16.ExecuteReader();
                SqlBulkCopy blk16 = new SqlBulkCopy(ncon);
               
                blk16.DestinationTableName = "AUTO_Currency";

                blk16.WriteToServer(dr16);
                // Close ends the bulk copy object; the reader dr16 is not closed on its own and is
                // left to the connection close that follows.
                blk16.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4011", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4015", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }

        /// <summary>
        /// Replaces AUTO_Department on ncon with the rows of the same table on con.
        /// </summary>
        void DEPARTMENT()
        {
            try
            {
                SqlCommand cmd17 = new SqlCommand("delete from AUTO_Department", ncon);
                con.Open();
                ncon.Open();
                // A foreign key in the destination that references this table would make the
                // delete fail with an SqlException, shown under ERROR 4043.
                cmd17.ExecuteNonQuery();
                SqlCommand cmm17 = new SqlCommand("select * from  AUTO_Department", con);
                SqlDataReader dr17 = cmm17.ExecuteReader();
                SqlBulkCopy blk17 = new SqlBulkCopy(ncon);
               
                blk17.DestinationTableName = "AUTO_Department";

                blk17.WriteToServer(dr17);
                blk17.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4043", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4047", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }

        /// <summary>
        /// Replaces AUTO_Designation on ncon with the rows of the same table on con.
        /// </summary>
        void DESIGNATION()
        {
            try
            {
                SqlCommand cmd18 = new SqlCommand("delete from AUTO_Designation", ncon);
                con.Open();
                ncon.Open();
                cmd18.ExecuteNonQuery();
                SqlCommand cmm18 = new SqlCommand("select * from  AUTO_Designation", con);
                SqlDataReader dr18 = cmm18.ExecuteReader();
                SqlBulkCopy blk18 = new SqlBulkCopy(ncon);
               
                blk18.DestinationTableName = "AUTO_Designation";

                // Copies the full result of the select; a source with thousands of rows is sent in
                // one call without loading it all into memory.
                blk18.WriteToServer(dr18);
                blk18.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4075", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4079", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }

        /// <summary>
        /// Replaces AUTO_Employee on ncon with the rows of the same table on con.
        /// </summary>
        void EMPLOYEE()
        {
            try
            {
                SqlCommand cmd20 = new SqlCommand("delete from AUTO_Employee", ncon);
                con.Open();
                ncon.Open();
                // The wipe-and-reload approach means any employee row that exists only in the
                // destination is removed rather than merged.
                cmd20.ExecuteNonQuery();
                SqlCommand cmm20 = new SqlCommand("select * from  AUTO_Employee", con);
                SqlDataReader dr20 = cmm20.ExecuteReader();
                SqlBulkCopy blk20 = new SqlBulkCopy(ncon);
               
                blk20.DestinationTableName = "AUTO_Employee";

                blk20.WriteToServer(dr20);
                blk20.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4107", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4111", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }

        /// <summary>
        /// Replaces AUTO_LABEL on ncon with the rows of the same table on con; the upper-case table
        /// name is used as it stands in all three statements.
        /// </summary>
        void LABEL()
        {
            try
            {
                SqlCommand cmd22 = new SqlCommand("delete from AUTO_LABEL", ncon);
                con.Open();
                ncon.Open();
                cmd22.ExecuteNonQuery();
                SqlCommand cmm22 = new SqlCommand("select * from  AUTO_LABEL", con);
                SqlDataReader dr22 = cmm22.ExecuteReader();
                SqlBulkCopy blk22 = new SqlBulkCopy(ncon);
             
                blk22.DestinationTableName = "AUTO_LABEL";

                // A destination column with a NOT NULL rule and a null source value makes this
                // call throw, reported under ERROR 4139 or ERROR 4143.
                blk22.WriteToServer(dr22);
                blk22.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4139", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4143", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }

        /// <summary>
        /// Replaces AUTO_Language on ncon with the rows of the same table on con.
        /// </summary>
        void LANGUAGE()
        {
            try
            {
                SqlCommand cmd23 = new SqlCommand("delete from AUTO_Language", ncon);
                con.Open();
                ncon.Open();
                // The delete depends on ncon being open from the line above, so moving the opens
                // below this call would raise InvalidOperationException.
                cmd23.ExecuteNonQuery();
                SqlCommand cmm23 = new SqlCommand("select * from  AUTO_Language", con);
                SqlDataReader dr23 = cmm23.ExecuteReader();
                SqlBulkCopy blk23 = new SqlBulkCopy(ncon);
             
                blk23.DestinationTableName = "AUTO_Language";

                blk23.WriteToServer(dr23);
                blk23.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4171", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4175", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }

        /// <summary>
        /// Replaces AUTO_Location on ncon with the rows of the same table on con.
        /// </summary>
        void LOCATION()
        {
            try
            {
                SqlCommand cmd24 = new SqlCommand("delete from AUTO_Location", ncon);
                con.Open();
                ncon.Open();
                cmd24.ExecuteNonQuery();
                SqlCommand cmm24 = new SqlCommand("select * from  AUTO_Location", con);
                SqlDataReader dr24 = cmm24.ExecuteReader();
                SqlBulkCopy blk24 = new SqlBulkCopy(ncon);
              
                blk24.DestinationTableName = "AUTO_Location";

                // Source and destination are separate connections, so the two tables may sit on
                // different servers as long as their columns line up by position.
                blk24.WriteToServer(dr24);
                blk24.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4203", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4207", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }

        /// <summary>
        /// Replaces AUTO_MailSetup on ncon with the rows of the same table on con.
        /// </summary>
        void MAILSETUP()
        {
            try
            {
                SqlCommand cmd25 = new SqlCommand("delete from AUTO_MailSetup", ncon);
                con.Open();
                ncon.Open();
                cmd25.ExecuteNonQuery();
                SqlCommand cmm25 = new SqlCommand("select * from  AUTO_MailSetup", con);
                SqlDataReader dr25 = cmm25.ExecuteReader();
                SqlBulkCopy blk25 = new SqlBulkCopy(ncon);
               
                blk25.DestinationTableName = "AUTO_MailSetup";

                // Whatever values the source table holds are written as they are; the code applies
                // no transformation between the reader and the destination.
                blk25.WriteToServer(dr25);
                blk25.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4235", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4239", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }

        /// <summary>
        /// Replaces AUTO_MemCategory on ncon with the rows of the same table on con.
        /// </summary>
        void MEMCATEGORY()
        {
            try
            {
                SqlCommand cmd26 = new SqlCommand("delete from AUTO_MemCategory", ncon);
                con.Open();
                ncon.Open();
                // Emptying this table first ensures the reload cannot collide with existing keys
                // in the destination.
                cmd26.ExecuteNonQuery();
                SqlCommand cmm26 = new SqlCommand("select * from  AUTO_MemCategory", con);
                SqlDataReader dr26 = cmm26.ExecuteReader();
                SqlBulkCopy blk26 = new SqlBulkCopy(ncon);
             
                blk26.DestinationTableName = "AUTO_MemCategory";

                blk26.WriteToServer(dr26);
                blk26.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4267", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4271", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }

        /// <summary>
        /// Replaces AUTO_Nationality on ncon with the rows of the same table on con.
        /// </summary>
        void NATIONALITY()
        {
            try
            {
                SqlCommand cmd27 = new SqlCommand("delete from AUTO_Nationality", ncon);
                con.Open();
                ncon.Open();
                cmd27.ExecuteNonQuery();
                SqlCommand cmm27 = new SqlCommand("select * from  AUTO_Nationality", con);
                SqlDataReader dr27 = cmm27.ExecuteReader();
                SqlBulkCopy blk27 = new SqlBulkCopy(ncon);
               
                blk27.DestinationTableName = "AUTO_Nationality";

                // Bulk insert skips check constraints by default, so rows that would fail a check
                // on a normal insert can still be stored here.
                blk27.WriteToServer(dr27);
                blk27.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4301", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4305", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }

        /// <summary>
        /// Replaces AUTO_Pin on ncon with the rows of the same table on con.
        /// </summary>
        void PIN()
        {
            try
            {
                SqlCommand cmd28 = new SqlCommand("delete from AUTO_Pin", ncon);
                con.Open();
                ncon.Open();
                // After this delete, AUTO_Pin on ncon stays empty until WriteToServer completes.
                cmd28.ExecuteNonQuery();
                SqlCommand cmm28 = new SqlCommand("select * from  AUTO_Pin", con);
                SqlDataReader dr28 = cmm28.ExecuteReader();
                SqlBulkCopy blk28 = new SqlBulkCopy(ncon);
               
                blk28.DestinationTableName = "AUTO_Pin";

                blk28.WriteToServer(dr28);
                blk28.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4333", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4337", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }

        /// <summary>
        /// Replaces AUTO_PrinterSetup on ncon with the rows of the same table on con.
        /// </summary>
        void PRINTERSETUP()
        {
            try
            {
                SqlCommand cmd29 = new SqlCommand("delete from AUTO_PrinterSetup", ncon);
                con.Open();
                ncon.Open();
                cmd29.ExecuteNonQuery();
                SqlCommand cmm29 = new SqlCommand("select * from  AUTO_PrinterSetup", con);
                SqlDataReader dr29 = cmm29.ExecuteReader();
                SqlBulkCopy blk29 = new SqlBulkCopy(ncon);
              
                blk29.DestinationTableName = "AUTO_PrinterSetup";

                // Destination triggers do not fire for this bulk insert under the default options,
                // so trigger-maintained data is not updated by the copy.
                blk29.WriteToServer(dr29);
                blk29.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4365", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4369", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }

        /// <summary>
        /// Replaces AUTO_RECONSTATUS on ncon with the rows of the same table on con.
        /// </summary>
        void RECONSTATUS()
        {
            try
            {
                SqlCommand cmd30 = new SqlCommand("delete from AUTO_RECONSTATUS", ncon);
                con.Open();
                ncon.Open();
                // The table name casing here matches the select and the destination name; on a
                // case-sensitive collation all three must match the real table name.
                cmd30.ExecuteNonQuery();
                SqlCommand cmm30 = new SqlCommand("select * from  AUTO_RECONSTATUS", con);
                SqlDataReader dr30 = cmm30.ExecuteReader();
                SqlBulkCopy blk30 = new SqlBulkCopy(ncon);
               
                blk30.DestinationTableName = "AUTO_RECONSTATUS";

                blk30.WriteToServer(dr30);
                blk30.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4397", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4401", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }

        /// <summary>
        /// Replaces AUTO_Size on ncon with the rows of the same table on con.
        /// </summary>
        void SIZE()
        {
            try
            {
                SqlCommand cmd31 = new SqlCommand("delete from AUTO_Size", ncon);
                con.Open();
                ncon.Open();
                cmd31.ExecuteNonQuery();
                SqlCommand cmm31 = new SqlCommand("select * from  AUTO_Size", con);
                SqlDataReader dr31 = cmm31.ExecuteReader();
                SqlBulkCopy blk31 = new SqlBulkCopy(ncon);
              
                blk31.DestinationTableName = "AUTO_Size";

                // If the source has more columns than the destination, ordinal matching fails and
                // WriteToServer throws before any row is stored.
                blk31.WriteToServer(dr31);
                blk31.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4429", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4433", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }

        /// <summary>
        /// Replaces AUTO_State on ncon with the rows of the same table on con.
        /// </summary>
        void STATE()
        {
            try
            {
                SqlCommand cmd32 = new SqlCommand("delete from AUTO_State", ncon);
                con.Open();
                ncon.Open();
                // The delete clears every state row on ncon, including any that do not exist in
                // the source.
                cmd32.ExecuteNonQuery();
                SqlCommand cmm32 = new SqlCommand("select * from  AUTO_State", con);
                SqlDataReader dr32 = cmm32.ExecuteReader();
                SqlBulkCopy blk32 = new SqlBulkCopy(ncon);
              
                blk32.DestinationTableName = "AUTO_State";

                blk32.WriteToServer(dr32);
                blk32.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4461", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4465", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }

        /// <summary>
        /// Replaces AUTO_UOM on ncon with the rows of the same table on con.
        /// </summary>
        void UOM()
        {
            try
            {
                SqlCommand cmd34 = new SqlCommand("delete from AUTO_UOM", ncon);
                con.Open();
                ncon.Open();
                cmd34.ExecuteNonQuery();
                SqlCommand cmm34 = new SqlCommand("select * from  AUTO_UOM", con);
                SqlDataReader dr34 = cmm34.ExecuteReader();
                SqlBulkCopy blk34 = new SqlBulkCopy(ncon);
              
                blk34.DestinationTableName = "AUTO_UOM";

                // Streams the rows read from con into AUTO_UOM through ncon.
                blk34.WriteToServer(dr34);
                blk34.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4493", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4497", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }

        /// <summary>
        /// Replaces AUTO_Vehical on ncon with the rows of the same table on con; the table name is
        /// used with this spelling in all three statements.
        /// </summary>
        void VEHICLE()
        {
            try
            {
                SqlCommand cmd35 = new SqlCommand("delete from AUTO_Vehical", ncon);
                con.Open();
                ncon.Open();
                cmd35.ExecuteNonQuery();
                SqlCommand cmm35 = new SqlCommand("select * from  AUTO_Vehical", con);
                SqlDataReader dr35 = cmm35.ExecuteReader();
                SqlBulkCopy blk35 = new SqlBulkCopy(ncon);
              
                blk35.DestinationTableName = "AUTO_Vehical";

                // An empty AUTO_Vehical on con leaves the destination with no rows after the
                // delete above.
                blk35.WriteToServer(dr35);
                blk35.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4525", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4529", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                ncon.Close();
                con.Close();
            }
        }

        /// <summary>
        /// Replaces APOS_RoundOff on ncon with the rows of the same table on con; it is the only
        /// table here without the AUTO_ prefix and follows the same steps.
        /// </summary>
        void ROUNDOFF()
        {
            try
            {
                SqlCommand cmd36 = new SqlCommand("delete from APOS_RoundOff", ncon);
                con.Open();
                ncon.Open();
                cmd36.ExecuteNonQuery();
                SqlCommand cmm36 = new SqlCommand("select * from  APOS_RoundOff", con);
                SqlDataReader dr36 = cmm36.ExecuteReader();
                SqlBulkCopy blk36 = new SqlBulkCopy(ncon);
               
                blk36.DestinationTableName = "APOS_RoundOff";

                // With ordinal matching and identity reseeding, the destination receives the
                // source's non-identity values in column order.
                blk36.WriteToServer(dr36);
                blk36.Close();
                ncon.Close();
                con.Close();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4557", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 4561", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // Leaves both shared connections closed, the state every other copy method expects
                // on entry.
                ncon.Close();
                con.Close();
            }
        }
    }
}

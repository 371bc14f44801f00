/*
 * Settles referral points on a bill being modified, using the new referrer code, the old referrer
 * code and the earlier point values held in form fields. It moves points between referrer balances
 * through two stored procedures: GETCUSTCODEPOINT reads a customer's current points, and
 * CUSTOMERRECORD with action PBREFCUSTUPDATE writes the recalculated total. The old referrer's
 * earlier credit is taken back out, and the new credit (a percentage of a bill amount or a fixed
 * number) is added. The shared connection is opened and closed around each call. Fields such as
 * refcurrpoint, reftotalpoint, point and refpccode are left holding the values from the last
 * customer processed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    public partial class BillModify : Form
    {
        /// <summary>
        /// Picks one of four cases from chkRefPoint and from which referrer codes are filled in.
        /// With the box checked and a new code, the old referrer is reversed first and then the new
        /// one is credited. With the box checked and no new code, the old referrer is reversed and
        /// re-credited in one write. With the box unchecked, the old referrer is only reversed. If
        /// neither code is set, nothing is written.
        /// </summary>
        private void REFPOINTCALCULATE()
        {
            try
            {
                // The checked box means referral points should apply to the bill as it now stands.
                if (chkRefPoint.Checked == true)
                {
                    if (string.IsNullOrEmpty(this.nrefpccode) == false)
                    {
                        // The old referrer's earlier credit is taken back before the new referrer
                        // is credited, and as its own write. If both codes are equal, the later
                        // read at 62 sees the balance after this reversal.
                        if (string.IsNullOrEmpty(this.orefpccode) == false)
                        {
                            // @CurrPoint is a VarChar(30) output parameter, so the balance comes
                            // back as text and is parsed below.
                            cmd = new SqlCommand("GETCUSTCODEPOINT", con);
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Parameters.AddWithValue("@Cust_Code", orefpccode);
                            cmd.Parameters.Add("@CurrPoint", SqlDbType.VarChar, 30);
                            cmd.Parameters["@CurrPoint"].Direction = ParameterDirection.Output;
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                            // A NULL output arrives as DBNull, whose ToString is empty, so a
                            // customer with no stored points counts as 0.
                            if (string.IsNullOrEmpty(cmd.Parameters["@CurrPoint"].Value.ToString()) == true)
                            {
                                refcurrpoint = 0;
                            }
                            else
                            {
                                refcurrpoint = Convert.ToDouble(cmd.Parameters["@CurrPoint"].Value.ToString());
                            }

                            // reflesspoint is set to "0.00" here, so subtracting it in the totals
                            // below changes nothing.
                            refpdiscount = "0";
                            reflesspoint = "0.00";
                            refcalpoint = 0;
                            point = "0.00";
                            if (string.IsNullOrEmpty(this.orefppoint) == true)
                            {
                                reftotalpoint = (refcurrpoint).ToString("0.00");
                            }
                            else
                            {
                                // Example: current 150 and orefppoint 20 give reftotalpoint
                                // "130.00", which removes the earlier credit.
                                reftotalpoint = (refcurrpoint - Convert.ToDouble(this.orefppoint) - Convert.ToDouble(reflesspoint)).ToString("0.00");
                            }

                            // @Point carries the new total and @PreviousPoint carries the balance
                            // read just before it.
                            cmd = new SqlCommand("CUSTOMERRECORD", con);
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Parameters.AddWithValue("@Action", "PBREFCUSTUPDATE");
                            cmd.Parameters.AddWithValue("@Cust_Code", orefpccode);
                            cmd.Parameters.AddWithValue("@Point", reftotalpoint);
                            cmd.Parameters.AddWithValue("@PreviousPoint", refcurrpoint);
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                        }
                        // The new referrer's balance is read fresh, after any write to the old
                        // referrer above.
                        cmd = new SqlCommand("GETCUSTCODEPOINT", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Cust_Code", nrefpccode);
                        cmd.Parameters.Add("@CurrPoint", SqlDbType.VarChar, 30);
                        cmd.Parameters["@CurrPoint"].Direction = ParameterDirection.Output;
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        if (string.IsNullOrEmpty(cmd.Parameters["@CurrPoint"].Value.ToString()) == true)
                        {
                            refcurrpoint = 0;
                        }
                        else
                        {
                            refcurrpoint = Convert.ToDouble(cmd.Parameters["@CurrPoint"].Value.ToString());
                        }

                        refpdiscount = "0";
                        reflesspoint = "0.00";
                        refcalpoint = 0;
                        // With no point value entered, there is no new credit to add.
                        if (string.IsNullOrEmpty(txtPoint.Text.Trim()) == true)
                        {
                            point = "0.00";
                            if (string.IsNullOrEmpty(this.nrefppoint) == true)
                            {
                                // With nrefppoint empty, the total is taken from reflesspoint
                                // alone and refcurrpoint is not added to it.
                                reftotalpoint = (-1 * Convert.ToDouble(reflesspoint)).ToString("0.00");
                            }
                            else
                            {
                                reftotalpoint = (refcurrpoint - Convert.ToDouble(reflesspoint)).ToString("0.00");
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(txtPoint.Text.Trim()) == true)
                            {
                                point = "0";
                            }
                            else
                            {
                                point = this.txtPoint.Text.Trim();
                            }


                            // "P" means txtPoint is a percentage of a bill amount; any other
                            // pointtype means txtPoint is a fixed number of points.
                            if (pointtype == "P")
                            {
                                if (pntg == "A")
                                {
                                    // Example: gross 1000, advance 200 and point 5 give (1200 × 5)
                                    // / 100 = 60 points. Any other pntg value bases the percentage
                                    // on txtTaxAmt alone.
                                    refcalpoint = ((Convert.ToDouble(txtGAMT.Text.Trim()) + Convert.ToDouble(txtAdvAmt.Text.Trim())) * Convert.ToDouble(point)) / 100;
                                }
                                else
                                {
                                    refcalpoint = ((Convert.ToDouble(txtTaxAmt.Text.Trim())) * Convert.ToDouble(point)) / 100;
                                }

                                // When nrefppoint is empty, the total written is the new credit
                                // alone, without the fetched balance. Otherwise the credit is
                                // added to the current balance.
                                if (string.IsNullOrEmpty(this.nrefppoint) == true)
                                {
                                    reftotalpoint = (refcalpoint - Convert.ToDouble(reflesspoint)).ToString("0.00");
                                }
                                else
                                {
                                    reftotalpoint = (refcurrpoint + refcalpoint - Convert.ToDouble(reflesspoint)).ToString("0.00");
                                }
                            }
                            else
                            {
                                // The entered value is used directly as the credit. Non-numeric
                                // text throws a FormatException, which is caught below.
                                refcalpoint = Convert.ToDouble(txtPoint.Text.Trim());

                                if (string.IsNullOrEmpty(this.nrefppoint) == true)
                                {
                                    reftotalpoint = (refcalpoint - Convert.ToDouble(reflesspoint)).ToString("0.00");
                                }
                                else
                                {
                                    reftotalpoint = (refcurrpoint + refcalpoint - Convert.ToDouble(reflesspoint)).ToString("0.00");
                                }
                            }
                        }

                        // The new referrer's total is written, and refpccode records it as the
                        // referrer now in effect.
                        cmd = new SqlCommand("CUSTOMERRECORD", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Action", "PBREFCUSTUPDATE");
                        cmd.Parameters.AddWithValue("@Cust_Code", nrefpccode);
                        cmd.Parameters.AddWithValue("@Point", reftotalpoint);
                        cmd.Parameters.AddWithValue("@PreviousPoint", refcurrpoint);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        refpccode = nrefpccode;

                    }
                    else
                    {
                        // With the box checked and no new code, the old referrer keeps the
                        // referral, so its balance is adjusted in place.
                        if (string.IsNullOrEmpty(this.orefpccode) == false)
                        {
                            cmd = new SqlCommand("GETCUSTCODEPOINT", con);
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Parameters.AddWithValue("@Cust_Code", orefpccode);
                            cmd.Parameters.Add("@CurrPoint", SqlDbType.VarChar, 30);
                            cmd.Parameters["@CurrPoint"].Direction = ParameterDirection.Output;
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                            if (string.IsNullOrEmpty(cmd.Parameters["@CurrPoint"].Value.ToString()) == true)
                            {
                                refcurrpoint = 0;
                            }
                            else
                            {
                                refcurrpoint = Convert.ToDouble(cmd.Parameters["@CurrPoint"].Value.ToString());
                            }

                            refpdiscount = "0";
                            reflesspoint = "0.00";
                            refcalpoint = 0;
                            // An empty txtPoint means the old credit is only reversed and no new
                            // credit is given.
                            if (string.IsNullOrEmpty(txtPoint.Text.Trim()) == true)
                            {
                                point = "0.00";
                                if (string.IsNullOrEmpty(this.orefppoint) == true)
                                {
                                    reftotalpoint = (refcurrpoint).ToString("0.00");
                                }
                                else
                                {
                                    reftotalpoint = (refcurrpoint - Convert.ToDouble(this.orefppoint) - Convert.ToDouble(reflesspoint)).ToString("0.00");
                                }
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(txtPoint.Text.Trim()) == true)
                                {
                                    point = "0";
                                }
                                else
                                {
                                    point = this.txtPoint.Text.Trim();
                                }


                                if (pointtype == "P")
                                {
                                    if (pntg == "A")
                                    {
                                        refcalpoint = ((Convert.ToDouble(txtGAMT.Text.Trim()) + Convert.ToDouble(txtAdvAmt.Text.Trim())) * Convert.ToDouble(point)) / 100;
                                    }
                                    else
                                    {
                                        refcalpoint = ((Convert.ToDouble(txtTaxAmt.Text.Trim())) * Convert.ToDouble(point)) / 100;
                                    }

                                    if (string.IsNullOrEmpty(this.orefppoint) == true)
                                    {
                                        reftotalpoint = (refcalpoint - Convert.ToDouble(reflesspoint)).ToString("0.00");
                                    }
                                    else
                                    {
                                        // Example: current 150, orefppoint 20 and a new credit of
                                        // 60 give "190.00", so one write both reverses and
                                        // re-credits.
                                        reftotalpoint = (refcurrpoint - Convert.ToDouble(this.orefppoint) + refcalpoint - Convert.ToDouble(reflesspoint)).ToString("0.00");
                                    }
                                }
                                else
                                {
                                    refcalpoint = Convert.ToDouble(txtPoint.Text.Trim());
                                    // Like the percentage path, the old credit is taken back out
                                    // and the new fixed credit is added in a single write.
                                    if (string.IsNullOrEmpty(this.orefppoint) == true)
                                    {
                                        reftotalpoint = (refcalpoint - Convert.ToDouble(reflesspoint)).ToString("0.00");
                                    }
                                    else
                                    {
                                        reftotalpoint = (refcurrpoint - Convert.ToDouble(this.orefppoint) + refcalpoint - Convert.ToDouble(reflesspoint)).ToString("0.00");
                                    }
                                }
                            }


                            // Only the old referrer's record is updated in this case, and
                            // refpccode stays set to that code.
                            cmd = new SqlCommand("CUSTOMERRECORD", con);
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Parameters.AddWithValue("@Action", "PBREFCUSTUPDATE");
                            cmd.Parameters.AddWithValue("@Cust_Code", orefpccode);
                            cmd.Parameters.AddWithValue("@Point", reftotalpoint);
                            cmd.Parameters.AddWithValue("@PreviousPoint", refcurrpoint);
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                            refpccode = orefpccode;
                        }
                    }
                }
                else
                {
                    // With the box unchecked, the referral is dropped, so the old referrer only
                    // loses its earlier credit.
                    if (string.IsNullOrEmpty(this.orefpccode) == false)
                    {
                        cmd = new SqlCommand("GETCUSTCODEPOINT", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Cust_Code", orefpccode);
                        cmd.Parameters.Add("@CurrPoint", SqlDbType.VarChar, 30);
                        cmd.Parameters["@CurrPoint"].Direction = ParameterDirection.Output;
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        if (string.IsNullOrEmpty(cmd.Parameters["@CurrPoint"].Value.ToString()) == true)
                        {
                            refcurrpoint = 0;
                        }
                        else
                        {
                            refcurrpoint = Convert.ToDouble(cmd.Parameters["@CurrPoint"].Value.ToString());
                        }

                        refpdiscount = "0";
                        reflesspoint = "0.00";
                        refcalpoint = 0;
                        point = "0.00";
                        if (string.IsNullOrEmpty(this.orefppoint) == true)
                        {
                            reftotalpoint = (refcurrpoint).ToString("0.00");
                        }
                        else
                        {
                            // Uses the same subtraction as at 49. For example, current 80 and
                            // orefppoint 30 give "50.00".
                            reftotalpoint = (refcurrpoint - Convert.ToDouble(this.orefppoint) - Convert.ToDouble(reflesspoint)).ToString("0.00");
                        }
                        cmd = new SqlCommand("CUSTOMERRECORD", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Action", "PBREFCUSTUPDATE");
                        cmd.Parameters.AddWithValue("@Cust_Code", orefpccode);
                        cmd.Parameters.AddWithValue("@Point", reftotalpoint);
                        cmd.Parameters.AddWithValue("@PreviousPoint", refcurrpoint);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        // refpccode is set to the old code even though points were removed from
                        // it, so it is not cleared when the referral is dropped.
                        refpccode = orefpccode;
                    }

                }
                return;

            }
            catch (SqlException sqlex)
            {
                // Database errors show their message. No transaction wraps the calls, so any
                // update that ran before the failure stays written.
                MessageBox.Show(sqlex.Message.ToString(), "ERROR - 3620", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (Exception ex)
            {
                // Other errors, such as unparsable numbers in the text boxes, end the method the
                // same way.
                MessageBox.Show(ex.Message.ToString(), "ERROR - 3624", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                // Closes the connection when an exception skips the Close that follows each call.
                con.Close();
            }
        }
    }
}

using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
	public partial class POSBilling : Form
	{
#if REPEATED_FIELDS // these fields repeat POSBilling.cs and POSBilling.FieldsAndCustomer.cs, which the build keeps
		private SqlCommand cmd;

		private SqlDataAdapter da;

		private DataSet dsSERIES;

		private DataSet dsTXN;

		private DataSet dsTSN;

		private DataSet dsETAX;

		private DataSet dsFACTOR1;

		private DataSet dsFACTOR2;

		private bool imactaltuom;

		public string type;

		public string taxcode;

		public string disctype;

		public string discrangefrm;

		public string discrangeto;

		public string sellqoh;

		public string getposcode;

		public string session;

		public string firm;

		public string tsn;

		public string taxon1;

		public string stax1;

		public string cumtype1;

		public string Structaxtype1;

		public string taxod;

		public string taxon;

		public string stax;

		public string cumtype;

		public string uom;

		public string alteruom;

		public string itemexpiry;

		public string sbs;

		public string Structaxtype;

		public string manual;

		public string itemrateget;

		private double vat;

		private double tprice;

		private double muom;

		private double mcuom;

		private double malteruom;

		private double mcalteruom;

		private double mrpuom;

		private double mrpcuom;

		private double mrpalteruom;

		private double mrpcalteruom;

		private double chknamt;

		private double vat1;

		private double vat2;

		private TextBox txtBillNo;

		private TextBox txtDescription;

		private TextBox txtSNo;

		private TextBox txtDisc;

		private TextBox txtQOH;

		public TextBox txtCode;

		public NumericUpDown numericUpDown1;

		private Label lblLPurCost;

		private Label lblStock;

		public TextBox txtRate;

		public TextBox txtMRP;

		private Label lblCurrQOH;

		private ComboBox cmbUOM;

		private Label lblCurrQOHMRP;

		private DataGridViewTextBoxColumn S_No;

		private DataGridViewTextBoxColumn Discount;

		private DataGridViewTextBoxColumn Tax;

		private DataGridViewTextBoxColumn Tax_Code;

		private SqlConnection con;

		private string samemrp;

		private string asbsap;

		public string bcprice;

		public string amrpprice;

		public string cqoh;

		public string taxenbl;

		public string idisctype;

		public string custlimit;

		public int index;

		private ToolTip tooltip;
#endif

		/// <summary>
		/// Each check runs in order, and the first one that fails shows its message and ends the
		/// call. addItemGrid runs only after every check passes, and the stock checks come before
		/// the discount checks.
		/// </summary>
		private void SEADD()
		{
			try
			{
				// The cost and MRP checks below compare sellqoh, not the rate box, so when neither
				// bcprice nor amrpprice is "True" they see 0.
				sellqoh = (bcprice == "True" || amrpprice == "True") ? txtRate.Text.Trim() : "0";
				if (string.IsNullOrEmpty(txtSNo.Text.Trim()))
				{
					tooltip.ToolTipTitle = "Empty";
					tooltip.Show("Please Enter Serial No.", txtSNo);
					txtSNo.Focus();
				}
				else if (string.IsNullOrEmpty(txtCode.Text.Trim()))
				{
					tooltip.ToolTipTitle = "Empty";
					tooltip.Show("Item Code Should not blank", txtCode);
					txtCode.Focus();
				}
				else if (string.IsNullOrEmpty(txtMRP.Text.Trim()))
				{
					tooltip.ToolTipTitle = "Empty";
					tooltip.Show("MRP Shouldn't Empty", txtMRP);
					txtMRP.Focus();
				}
				else if (string.IsNullOrEmpty(txtRate.Text.Trim()))
				{
					tooltip.ToolTipTitle = "Empty";
					tooltip.Show("Item Rate Shouldn't Empty", txtRate);
					txtRate.Focus();
				}
				else if (string.IsNullOrEmpty(numericUpDown1.Value.ToString()))
				{
					MessageBox.Show("Please Enter Quantity");
					numericUpDown1.Focus();
				}
				else if (string.IsNullOrEmpty(txtDescription.Text.Trim()))
				{
					tooltip.ToolTipTitle = "Empty";
					tooltip.Show("Item Name Should not blank", txtDescription);
					txtDescription.Focus();
				}
				else if (DateTime.Parse(DateTime.Now.ToShortDateString()) > DateTime.Parse(itemexpiry))
				{
					MessageBox.Show("You can't sale item because item has been expired");
					txtCode.Text = "";
					txtCode.Focus();
				}
				else if (bcprice == "True" && Convert.ToDouble(sellqoh) < Convert.ToDouble(lblLPurCost.Text.Trim()))
				{
					MessageBox.Show("Item Rate should not be less than purchase cost", "Rate Alert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					txtRate.Focus();
					txtRate.Select(0, txtRate.Text.Trim().Length);
				}
				else if (amrpprice == "True" && Convert.ToDouble(sellqoh) > Convert.ToDouble(txtMRP.Text.Trim()))
				{
					MessageBox.Show("Item Rate should not be above than MRP", "Rate Alert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					txtRate.Focus();
					txtRate.Select(0, txtRate.Text.Trim().Length);
				}
				else if (chknamt + tprice > Convert.ToDouble(custlimit))
				{
					MessageBox.Show("Purchase Amount has been Reached equal to credit limit");
				}
				else if (Convert.ToDouble(txtMRP.Text.Trim()) <= 0.0)
				{
					MessageBox.Show("MRP SHOULD BE GREATER THAN 0");
					txtMRP.Focus();
					txtMRP.Select(0, txtMRP.Text.Trim().Length);
				}
				else if (cqoh == "True")
				{
					if (!imactaltuom && index == -1 && ((samemrp == "True" && Convert.ToDouble(numericUpDown1.Value) > Convert.ToDouble(lblCurrQOH.Text.Trim())) || (samemrp == "False" && Convert.ToDouble(numericUpDown1.Value) > Convert.ToDouble(lblCurrQOHMRP.Text.Trim()))))
					{
						// A quantity over the limit is reset to 1 rather than kept.
						MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
						numericUpDown1.Value = 1m;
						numericUpDown1.Focus();
						numericUpDown1.Select(0, numericUpDown1.ToString().Length);
					}
					else if (!imactaltuom && index != -1 && ((samemrp == "True" && Convert.ToDouble(numericUpDown1.Value) > Convert.ToDouble(lblStock.Text.Trim())) || (samemrp == "False" && Convert.ToDouble(numericUpDown1.Value) > Convert.ToDouble(txtQOH.Text.Trim()))))
					{
						MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
						numericUpDown1.Value = 1m;
						numericUpDown1.Focus();
						numericUpDown1.Select(0, numericUpDown1.ToString().Length);
					}
					else if (imactaltuom && index == -1 && ((samemrp == "True" && cmbUOM.Text.Equals(uom) && Convert.ToDouble(numericUpDown1.Value) > mcuom) || (samemrp == "False" && cmbUOM.Text.Equals(uom) && Convert.ToDouble(numericUpDown1.Value) > mrpcuom) || (samemrp == "True" && cmbUOM.Text.Equals(alteruom) && Convert.ToDouble(numericUpDown1.Value) > mcalteruom) || (samemrp == "False" && cmbUOM.Text.Equals(alteruom) && Convert.ToDouble(numericUpDown1.Value) > mrpcalteruom)))
					{
						MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
						numericUpDown1.Value = 1m;
						numericUpDown1.Focus();
						numericUpDown1.Select(0, numericUpDown1.ToString().Length);
					}
					else if (imactaltuom && index != -1 && ((samemrp == "True" && cmbUOM.Text.Equals(uom) && Convert.ToDouble(numericUpDown1.Value) > muom) || (samemrp == "False" && cmbUOM.Text.Equals(uom) && Convert.ToDouble(numericUpDown1.Value) > mrpuom) || (samemrp == "True" && cmbUOM.Text.Equals(alteruom) && Convert.ToDouble(numericUpDown1.Value) > malteruom) || (samemrp == "False" && cmbUOM.Text.Equals(alteruom) && Convert.ToDouble(numericUpDown1.Value) > mrpalteruom)))
					{
						MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
						numericUpDown1.Value = 1m;
						numericUpDown1.Focus();
						numericUpDown1.Select(0, numericUpDown1.ToString().Length);
					}
					else if (disctype == "Open")
					{
						if (idisctype == "P - Percentage")
						{
							// The range is inclusive: with 0 to 10, a value of 10 passes and 10.5
							// is refused. An empty discount box throws FormatException and shows
							// Error 7348.
							if (Convert.ToDouble(txtDisc.Text.Trim()) > Convert.ToDouble(discrangeto) || Convert.ToDouble(txtDisc.Text.Trim()) < Convert.ToDouble(discrangefrm))
							{
								MessageBox.Show("Discount should be in range from '" + discrangefrm + "' to '" + discrangeto + "'");
								txtDisc.Focus();
								txtDisc.Select(0, txtDisc.Text.Trim().Length);
							}
							else
							{
								// itemrateget is set just before each addItemGrid call, so it
								// holds the rate of the item being added.
								itemrateget = txtRate.Text.Trim();
								addItemGrid();
							}
						}
						else if (idisctype == "A - Amount")
						{
							// A discount equal to the rate is allowed.
							if (Convert.ToDouble(txtDisc.Text.Trim()) > Convert.ToDouble(txtRate.Text.Trim()))
							{
								MessageBox.Show("Discount should be less than Sale Rate");
								txtDisc.Focus();
								txtDisc.Select(0, txtDisc.Text.Trim().Length);
							}
							else
							{
								itemrateget = txtRate.Text.Trim();
								addItemGrid();
							}
						}
						else
						{
							itemrateget = txtRate.Text.Trim();
							addItemGrid();
						}
					}
					else
					{
						itemrateget = txtRate.Text.Trim();
						addItemGrid();
					}
				}
				else if (disctype == "Open")
				{
					if (idisctype == "P - Percentage")
					{
						if (Convert.ToDouble(txtDisc.Text.Trim()) > Convert.ToDouble(discrangeto) || Convert.ToDouble(txtDisc.Text.Trim()) < Convert.ToDouble(discrangefrm))
						{
							MessageBox.Show("Discount should be in range from '" + discrangefrm + "' and '" + discrangeto + "'");
							txtDisc.Focus();
							txtDisc.Select(0, txtDisc.Text.Trim().Length);
						}
						else
						{
							itemrateget = txtRate.Text.Trim();
							addItemGrid();
						}
					}
					else if (idisctype == "A - Amount")
					{
						if (Convert.ToDouble(txtDisc.Text.Trim()) > Convert.ToDouble(txtRate.Text.Trim()))
						{
							MessageBox.Show("Discount should be less than Sale Rate");
							txtDisc.Focus();
							txtDisc.Select(0, txtDisc.Text.Trim().Length);
						}
						else
						{
							itemrateget = txtRate.Text.Trim();
							addItemGrid();
						}
					}
					else
					{
						itemrateget = txtRate.Text.Trim();
						addItemGrid();
					}
				}
				else
				{
					itemrateget = txtRate.Text.Trim();
					addItemGrid();
				}
				return;
			}
			catch (SqlException ex)
			{
				MessageBox.Show(ex.Message, "Error 7344", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			catch (Exception ex2)
			{
				MessageBox.Show(ex2.Message, "Error 7348", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			finally
			{
				// Close has no effect on a connection that is already closed, so this is harmless
				// when no query opened it.
				con.Close();
			}
		}

		/// <summary>
		/// Returns true only when a series row matches and its Manual value is exactly "Y". No row,
		/// any other value, or any exception gives false. Sets manual as a side effect.
		/// </summary>
		public bool CheckManual()
		{
			try
			{
				string cmdText = "select Manual from APOS_Series_Master where POS_Code=@POS_Code and OrderBill=@OrderBill and Session=@Session and Firm=@Firm";
				da = new SqlDataAdapter(cmdText, con);
				da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
				da.SelectCommand.Parameters.AddWithValue("@OrderBill", type);
				da.SelectCommand.Parameters.AddWithValue("@Session", session);
				da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
				dsSERIES = new DataSet();
				da.Fill(dsSERIES, "APOS_Series_Master");
				if (dsSERIES.Tables["APOS_Series_Master"].Rows.Count > 0)
				{
					manual = dsSERIES.Tables["APOS_Series_Master"].Rows[0]["Manual"].ToString();
					if (manual == "Y")
					{
						return true;
					}
					return false;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// A bill number is drawn only while txtBillNo is empty, so only the first item of a bill
		/// takes one and later items reuse it. GetVAT always runs before GetCalculate, so the tax
		/// fields are refreshed for this item first.
		/// </summary>
		private void addItemGrid()
		{
			try
			{
				// When asbsap is "Y", GETAPSERIES is called without a POS code. Otherwise
				// GETSERIES is called with the POS code. In both, sbs "Y" is sent with @Type "1"
				// and "N" with "0".
				if (asbsap == "Y")
				{
					if (sbs == "Y")
					{
						if (!string.IsNullOrEmpty(txtBillNo.Text.Trim()))
						{
							GetVAT();
							GetCalculate();
						}
						else
						{
							cmd = new SqlCommand("GETAPSERIES", con);
							cmd.CommandType = CommandType.StoredProcedure;
							cmd.Parameters.AddWithValue("@OrderBill", type);
							cmd.Parameters.AddWithValue("@SBS", "Y");
							cmd.Parameters.AddWithValue("@Type", "1");
							cmd.Parameters.AddWithValue("@Session", session);
							cmd.Parameters.AddWithValue("@Firm", firm);
							cmd.Parameters.Add("@CurrSeries", SqlDbType.VarChar, 30);
							cmd.Parameters["@CurrSeries"].Direction = ParameterDirection.Output;
							con.Open();
							cmd.ExecuteNonQuery();
							con.Close();
							// A NULL output turns into an empty string, which leaves the box
							// empty, so the next item asks for a number again.
							txtBillNo.Text = cmd.Parameters["@CurrSeries"].Value.ToString();
							GetVAT();
							GetCalculate();
						}
					}
					else if (!string.IsNullOrEmpty(txtBillNo.Text.Trim()))
					{
						GetVAT();
						GetCalculate();
					}
					else
					{
						cmd = new SqlCommand("GETAPSERIES", con);
						cmd.CommandType = CommandType.StoredProcedure;
						cmd.Parameters.AddWithValue("@OrderBill", type);
						cmd.Parameters.AddWithValue("@SBS", "N");
						cmd.Parameters.AddWithValue("@Type", "0");
						cmd.Parameters.AddWithValue("@Session", session);
						cmd.Parameters.AddWithValue("@Firm", firm);
						cmd.Parameters.Add("@CurrSeries", SqlDbType.VarChar, 30);
						cmd.Parameters["@CurrSeries"].Direction = ParameterDirection.Output;
						con.Open();
						cmd.ExecuteNonQuery();
						con.Close();
						txtBillNo.Text = cmd.Parameters["@CurrSeries"].Value.ToString();
						GetVAT();
						GetCalculate();
					}
				}
				else if (sbs == "Y")
				{
					if (!string.IsNullOrEmpty(txtBillNo.Text.Trim()))
					{
						GetVAT();
						GetCalculate();
					}
					else
					{
						cmd = new SqlCommand("GETSERIES", con);
						cmd.CommandType = CommandType.StoredProcedure;
						cmd.Parameters.AddWithValue("@OrderBill", type);
						cmd.Parameters.AddWithValue("@POS_Code", getposcode);
						cmd.Parameters.AddWithValue("@SBS", "Y");
						cmd.Parameters.AddWithValue("@Type", "1");
						cmd.Parameters.AddWithValue("@Session", session);
						cmd.Parameters.AddWithValue("@Firm", firm);
						cmd.Parameters.Add("@CurrSeries", SqlDbType.VarChar, 30);
						cmd.Parameters.Add("@Manual", SqlDbType.VarChar, 10);
						cmd.Parameters["@CurrSeries"].Direction = ParameterDirection.Output;
						cmd.Parameters["@Manual"].Direction = ParameterDirection.Output;
						con.Open();
						cmd.ExecuteNonQuery();
						con.Close();
						txtBillNo.Text = cmd.Parameters["@CurrSeries"].Value.ToString();
						GetVAT();
						GetCalculate();
					}
				}
				else if (!string.IsNullOrEmpty(txtBillNo.Text.Trim()))
				{
					GetVAT();
					GetCalculate();
				}
				else
				{
					cmd = new SqlCommand("GETSERIES", con);
					cmd.CommandType = CommandType.StoredProcedure;
					cmd.Parameters.AddWithValue("@OrderBill", type);
					cmd.Parameters.AddWithValue("@POS_Code", getposcode);
					cmd.Parameters.AddWithValue("@SBS", "N");
					cmd.Parameters.AddWithValue("@Type", "0");
					cmd.Parameters.AddWithValue("@Session", session);
					cmd.Parameters.AddWithValue("@Firm", firm);
					cmd.Parameters.Add("@CurrSeries", SqlDbType.VarChar, 30);
					cmd.Parameters.Add("@Manual", SqlDbType.VarChar, 10);
					cmd.Parameters["@CurrSeries"].Direction = ParameterDirection.Output;
					cmd.Parameters["@Manual"].Direction = ParameterDirection.Output;
					con.Open();
					cmd.ExecuteNonQuery();
					con.Close();
					txtBillNo.Text = cmd.Parameters["@CurrSeries"].Value.ToString();
					GetVAT();
					GetCalculate();
				}
				return;
			}
			catch (SqlException ex)
			{
				MessageBox.Show(ex.Message, "Error 7514", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			catch (Exception ex2)
			{
				MessageBox.Show(ex2.Message, "Error 7518", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			finally
			{
				con.Close();
			}
		}

		/// <summary>
		/// Sets vat, vat1 and vat2 from the row for taxcode. A null taxcode is sent as an empty
		/// code. If no row is found, all three are 0 and the type is "N-NonTaxable". Only the first
		/// matching row is read.
		/// </summary>
		private void GetVAT()
		{
			try
			{
				string cmdText = "select TaxOn from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
				da = new SqlDataAdapter(cmdText, con);
				da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", taxcode ?? "");
				dsTXN = new DataSet();
				da.Fill(dsTXN, "APOS_Tax_Structure");
				if (dsTXN.Tables["APOS_Tax_Structure"].Rows.Count > 0)
				{
					taxon = dsTXN.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
					// For "On Tax", vat1 comes from the row that Tax_Serial_No points to and vat2
					// from this structure's own row. Their sum becomes vat, for example 5 + 2 = 7.
					if (taxon == "On Tax")
					{
						string cmdText2 = "select Tax_Serial_No from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
						da = new SqlDataAdapter(cmdText2, con);
						da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", taxcode ?? "");
						dsTSN = new DataSet();
						da.Fill(dsTSN, "APOS_Tax_Structure");
						// No count check here, because the query above already found a row for the
						// same code.
						tsn = dsTSN.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Serial_No"].ToString();
						// A serial of "0" or empty means there is no linked row, so all three
						// rates become 0.
						if (tsn != "0" && !string.IsNullOrEmpty(tsn))
						{
							string cmdText3 = "select Status,Factor,STax,TaxOn,Cummulative_Type,Tax_Type from APOS_Tax_Structure where S_No=@S_No";
							da = new SqlDataAdapter(cmdText3, con);
							da.SelectCommand.Parameters.AddWithValue("@S_No", tsn);
							dsETAX = new DataSet();
							da.Fill(dsETAX, "APOS_Tax_Structure");
							if (dsETAX.Tables["APOS_Tax_Structure"].Rows.Count > 0)
							{
								taxon1 = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
								stax = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
								cumtype = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
								Structaxtype = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
								string text = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
								// "True" zeroes the factor. Any value other than "True" or "False"
								// leaves vat1 as it was from the previous item.
								if (taxenbl == "True")
								{
									vat1 = 0.0;
								}
								if (taxenbl == "False")
								{
									if (string.IsNullOrEmpty(text))
									{
										vat1 = 0.0;
									}
									else
									{
										// Parsed with the current culture. A non-numeric Factor
										// throws and shows ERROR 7674, with the fields set before
										// it already changed.
										vat1 = Convert.ToDouble(text);
									}
								}
							}
							else
							{
								// When the linked row is missing, vat2 is still read from the
								// structure's own row below.
								vat1 = 0.0;
								Structaxtype = "N-NonTaxable";
							}
							string cmdText4 = "select Factor,TaxOn,STax,Cummulative_Type,Tax_Type,Tax_Code,TaxOnDiscount from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
							da = new SqlDataAdapter(cmdText4, con);
							da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", taxcode ?? "");
							dsFACTOR1 = new DataSet();
							da.Fill(dsFACTOR1, "APOS_Tax_Structure");
							if (dsFACTOR1.Tables["APOS_Tax_Structure"].Rows.Count > 0)
							{
								// In this branch stax, cumtype and Structaxtype describe the
								// linked row, while stax1, cumtype1 and Structaxtype1 describe the
								// structure's own row. taxon is overwritten again here.
								taxon = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
								stax1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
								cumtype1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
								Structaxtype1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
								taxod = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["TaxOnDiscount"].ToString();
								string text2 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
								if (taxenbl == "True")
								{
									vat2 = 0.0;
								}
								if (taxenbl == "False")
								{
									if (string.IsNullOrEmpty(text2))
									{
										vat2 = 0.0;
									}
									else
									{
										vat2 = Convert.ToDouble(text2);
									}
								}
							}
							vat = vat1 + vat2;
						}
						else
						{
							vat = 0.0;
							vat1 = 0.0;
							vat2 = 0.0;
						}
					}
					else
					{
						string cmdText5 = "select Factor,TaxOn,STax,Cummulative_Type,Tax_Type from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
						da = new SqlDataAdapter(cmdText5, con);
						da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", taxcode ?? "");
						dsFACTOR2 = new DataSet();
						da.Fill(dsFACTOR2, "APOS_Tax_Structure");
						if (dsFACTOR2.Tables["APOS_Tax_Structure"].Rows.Count > 0)
						{
							// Without "On Tax", only the structure's own Factor is used, and vat1
							// and vat2 are always 0.
							taxon = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
							stax = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
							cumtype = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
							Structaxtype = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
							string text = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
							if (taxenbl == "True")
							{
								vat = 0.0;
								vat1 = 0.0;
								vat2 = 0.0;
							}
							if (taxenbl == "False")
							{
								if (string.IsNullOrEmpty(text))
								{
									vat = 0.0;
									vat1 = 0.0;
									vat2 = 0.0;
								}
								else
								{
									vat = Convert.ToDouble(text);
									vat1 = 0.0;
									vat2 = 0.0;
								}
							}
						}
						else
						{
							vat = 0.0;
							vat1 = 0.0;
							vat2 = 0.0;
							Structaxtype = "N-NonTaxable";
						}
					}
				}
				else
				{
					vat = 0.0;
					vat1 = 0.0;
					vat2 = 0.0;
					Structaxtype = "N-NonTaxable";
				}
				return;
			}
			catch (SqlException ex)
			{
				MessageBox.Show(ex.Message, "ERROR 7670", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			catch (Exception ex2)
			{
				MessageBox.Show(ex2.Message, "ERROR 7674", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			finally
			{
				con.Close();
			}
		}
	}
}

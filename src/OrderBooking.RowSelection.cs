using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Windows.Forms;

namespace POS
{
	public partial class OrderBooking : Form
	{
#if REPEATED_FIELDS // these fields repeat OrderBooking.cs, which the build keeps
		private System.Data.SqlClient.SqlDataAdapter da;

		private System.Data.DataSet dsCUSTMOB;

		private System.Data.DataSet dsTITLE;

		private System.Data.DataSet dsDEFTITLE;

		public int count;

		public double caldiscount = 0.0;

		public double totalCess = 0.0;

		public double values;

		public double roundvalue;

		public double getroundvalue = 0.0;

		public double calVAT = 0.0;

		public double subtotal = 0.0;

		public double netamount = 0.0;

		public double subtotal2 = 0.0;

		public double totalTax = 0.0;

		public double totalNonTax = 0.0;

		public double totalquan = 0.0;

		public double sgst = 0.0;

		public double cgst = 0.0;

		public double igst = 0.0;

		public string code;

		public string type;

		public string crate;

		public string billtype;

		public string nonTaxAmt;

		public string valuetype;

		private System.Windows.Forms.TextBox txtCustCode;

		private System.Windows.Forms.TextBox txtRate;

		private System.Windows.Forms.TextBox txtDescription;

		private System.Windows.Forms.TextBox txtSNo;

		private System.Windows.Forms.TextBox txtDisc;

		private System.Windows.Forms.TextBox txtCustName;

		private System.Windows.Forms.TextBox txtCustPhoneNo;

		private System.Windows.Forms.TextBox txtGSTIN;

		private System.Windows.Forms.TextBox txtNAmount;

		private System.Windows.Forms.TextBox txtCess;

		private System.Windows.Forms.TextBox txtVAT;

		private System.Windows.Forms.TextBox txtDiscount;

		private System.Windows.Forms.TextBox txtSTotal;

		private System.Windows.Forms.DataGridView dgvOE;

		private System.Windows.Forms.TextBox txtTaxAmt;

		public System.Windows.Forms.TextBox txtCode;

		private System.Windows.Forms.ComboBox cmbTitle;

		private System.Windows.Forms.ComboBox cmbCity;

		public System.Windows.Forms.NumericUpDown numericUpDown3;

		private System.Windows.Forms.TextBox txtCard;

		public System.Windows.Forms.TextBox txtMRP;

		private System.Windows.Forms.RadioButton rbtnCUSTM;

		private System.Windows.Forms.RadioButton rbtnCUSTN;

		private System.Windows.Forms.TextBox txtSGST;

		private System.Windows.Forms.TextBox txtIGST;

		private System.Windows.Forms.TextBox txtCGST;

		public System.Windows.Forms.TextBox txtSP;

		private System.Windows.Forms.Label lblCardPoint;

		private System.Windows.Forms.Label lblCardValue;

		private System.Windows.Forms.Label lblMemType;

		private System.Windows.Forms.ComboBox cmbUOM;

		public System.Windows.Forms.TextBox txtSalePerson;

		private System.Windows.Forms.DataGridViewTextBoxColumn S_No;

		private System.Windows.Forms.DataGridViewTextBoxColumn Item_Code;

		private System.Windows.Forms.DataGridViewTextBoxColumn Item_Description;

		private System.Windows.Forms.DataGridViewTextBoxColumn Item_Qty;

		private System.Windows.Forms.DataGridViewTextBoxColumn Sub_Total;

		private System.Windows.Forms.DataGridViewTextBoxColumn Net_Amount;

		private System.Windows.Forms.DataGridViewTextBoxColumn Discount_Percentage;

		private System.Windows.Forms.DataGridViewTextBoxColumn Discount;

		private System.Windows.Forms.DataGridViewTextBoxColumn Tax;

		private System.Windows.Forms.DataGridViewTextBoxColumn Taxable_Amt;

		private System.Windows.Forms.DataGridViewTextBoxColumn Tax_Code;

		private System.Windows.Forms.DataGridViewTextBoxColumn Item_Type;

		private System.Windows.Forms.DataGridViewTextBoxColumn Free_With;

		private System.Windows.Forms.DataGridViewTextBoxColumn NonTax_Amt;

		private System.Windows.Forms.DataGridViewTextBoxColumn Item_Rate;

		private System.Windows.Forms.DataGridViewTextBoxColumn SGST_Value;

		private System.Windows.Forms.DataGridViewTextBoxColumn CGST_Value;

		private System.Windows.Forms.DataGridViewTextBoxColumn CESS_Value;

		private System.Windows.Forms.DataGridViewTextBoxColumn Sale_Person;

		private System.Windows.Forms.DataGridViewTextBoxColumn S_UOM;

		private System.Data.SqlClient.SqlConnection con;

		public int index;

		public string statetype;

		public string set;

		public string idisctype;

		public string scmc;

		public string lid;

		public string dir;
#endif

		/// <summary>
		/// Handles the Modify/Delete prompt for the selected grid row. Order type "N" lets only
		/// Billed lines be changed or removed, "M" allows modifying any line but deleting only
		/// Billed ones, and "C" allows neither.
		/// </summary>
		private void ROWSELECTION()
		{
			try
			{
				if (this.type == "N")
				{
					// index stays -1 unless the user picks Yes or No, so Cancel or a refused
					// action leaves no row marked as being edited.
					this.index = -1;
					System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.MessageBox.Show("What you want to do ?", "Modify/Delete Record", System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question);
					if (dialogResult == System.Windows.Forms.DialogResult.Yes)
					{
						this.index = this.dgvOE.CurrentCell.RowIndex;
						if (this.dgvOE["Item_Type", this.index].FormattedValue.ToString().Equals("Billed"))
						{
							this.txtCode.Focus();
							this.txtCode.Text = this.dgvOE["Item_Code", this.index].FormattedValue.ToString();
							this.txtDescription.Text = this.dgvOE["Item_Description", this.index].FormattedValue.ToString();
							this.txtRate.Text = this.dgvOE["Item_Rate", this.index].FormattedValue.ToString();
							this.numericUpDown3.Value = Convert.ToDecimal(this.dgvOE["Item_Qty", this.index].FormattedValue.ToString());
							// With amount discounts and lid "True", the Discount cell holds the
							// line total, so it is divided by quantity to get the per-unit amount
							// back into the entry box. Example: Discount 30 on qty 3 with dir "2"
							// shows "10.00".
							if (this.idisctype == "A - Amount")
							{
								if (this.lid == "True")
								{
									this.txtDisc.Text = (Convert.ToDouble(this.dgvOE["Discount", this.index].FormattedValue) / Convert.ToDouble(this.numericUpDown3.Value)).ToString("N" + this.dir);
								}
								else
								{
									this.txtDisc.Text = this.dgvOE["Discount", this.index].FormattedValue.ToString();
								}
							}
							else
							{
								this.txtDisc.Text = this.dgvOE["Discount_Percentage", this.index].FormattedValue.ToString();
							}
							this.txtSP.Text = this.dgvOE["Sale_Person", this.index].FormattedValue.ToString();
							if (this.crate == "Y")
							{
								this.txtMRP.Focus();
								this.txtMRP.Select(0, this.txtMRP.Text.Trim().Length);
							}
							else
							{
								this.numericUpDown3.Focus();
								// This selects a length taken from the control's ToString() text,
								// not from the displayed value.
								this.numericUpDown3.Select(0, this.numericUpDown3.ToString().Length);
							}
							this.cmbUOM.Text = this.dgvOE["S_UOM", this.index].FormattedValue.ToString();
						}
						else
						{
							this.index = -1;
							System.Windows.Forms.MessageBox.Show("You can't modify free item");
						}
					}
					if (dialogResult == System.Windows.Forms.DialogResult.No)
					{
						// count restarts at 1 because every remaining row is renumbered from the
						// top after the delete.
						this.count = 1;
						this.index = this.dgvOE.CurrentCell.RowIndex;
						if (this.dgvOE.Rows[this.index].Cells["Item_Type"].FormattedValue.ToString().Equals("Billed"))
						{
							string text = this.dgvOE.Rows[this.index].Cells["Item_Code"].FormattedValue.ToString();
							int index = -1;
							// Finds the Free row whose Free_With matches the deleted Billed item's
							// code. If several match, the last one found wins.
							foreach (System.Windows.Forms.DataGridViewRow dataGridViewRow in this.dgvOE.Rows)
							{
								if (dataGridViewRow.Cells["Item_Type"].FormattedValue.ToString().Equals("Free") && dataGridViewRow.Cells["Free_With"].FormattedValue.ToString().Equals(text))
								{
									index = dataGridViewRow.Index;
									this.code = this.dgvOE["Item_Code", index].FormattedValue.ToString();
									this.billtype = this.dgvOE["Item_Type", index].FormattedValue.ToString();
								}
							}
							// The Free row is removed before the Billed row. Removing the Billed
							// row first would shift later row indexes, and the stored free-row
							// index could then point at the wrong line.
							if (this.billtype == "Free" && index > -1)
							{
								this.dgvOE.Rows.RemoveAt(index);
							}
							this.dgvOE.Rows.RemoveAt(this.index);
							// All running totals are reset and rebuilt from the rows that remain,
							// instead of subtracting the deleted line. With no rows left, every
							// total becomes 0.
							this.totalquan = 0.0;
							this.subtotal = 0.0;
							this.netamount = 0.0;
							this.subtotal2 = 0.0;
							this.caldiscount = 0.0;
							this.calVAT = 0.0;
							this.totalTax = 0.0;
							this.totalNonTax = 0.0;
							this.totalCess = 0.0;
							this.sgst = 0.0;
							this.cgst = 0.0;
							this.igst = 0.0;
							for (int i = 0; i < this.dgvOE.Rows.Count; i++)
							{
								this.totalquan += Convert.ToDouble(this.dgvOE.Rows[i].Cells["Item_Qty"].FormattedValue);
								this.subtotal += Convert.ToDouble(this.dgvOE.Rows[i].Cells["Sub_Total"].FormattedValue);
								this.netamount += Convert.ToDouble(this.dgvOE.Rows[i].Cells["Net_Amount"].FormattedValue);
								this.caldiscount += Convert.ToDouble(this.dgvOE.Rows[i].Cells["Discount"].FormattedValue);
								this.calVAT += Convert.ToDouble(this.dgvOE.Rows[i].Cells["Tax"].FormattedValue);
								this.totalTax += Convert.ToDouble(this.dgvOE.Rows[i].Cells["Taxable_Amt"].FormattedValue);
								this.totalNonTax += Convert.ToDouble(this.dgvOE.Rows[i].Cells["NonTax_Amt"].FormattedValue);
								this.totalCess += Convert.ToDouble(this.dgvOE.Rows[i].Cells["CESS_Value"].FormattedValue);
								this.sgst += Convert.ToDouble(this.dgvOE.Rows[i].Cells["SGST_Value"].FormattedValue);
								this.cgst += Convert.ToDouble(this.dgvOE.Rows[i].Cells["CGST_Value"].FormattedValue);
								// Only these five tax codes add the line's Tax into the IGST
								// total. Any other code adds nothing to igst, while SGST and CGST
								// come from their own columns.
								if (this.dgvOE.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST5") || this.dgvOE.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST12") || this.dgvOE.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST18") || this.dgvOE.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST28") || this.dgvOE.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST40"))
								{
									this.igst += Convert.ToDouble(this.dgvOE.Rows[i].Cells["Tax"].FormattedValue);
								}
							}
							this.txtSTotal.Text = this.subtotal.ToString("0.00");
							// Splits the "0.00" text of the net amount into rupees and paise.
							// array[1] is always two digits, so values runs from 0 to 99. Example:
							// 152.37 gives values = 37.
							string[] array = this.netamount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split(new char[]
							{
								'.'
							});
							this.values = Convert.ToDouble(array[1]);
							// When the bill is already a whole amount, nothing is rounded whatever
							// valuetype says.
							if (this.values == 0.0)
							{
								this.subtotal2 = Convert.ToDouble(array[0]);
								this.getroundvalue = 0.0;
							}
							else if (this.valuetype == "Low")
							{
								if (this.values < this.roundvalue)
								{
									this.subtotal2 = Math.Floor(this.netamount);
									this.getroundvalue = -(this.values / 100.0);
								}
								else
								{
									this.subtotal2 = this.netamount;
									this.getroundvalue = 0.0;
								}
							}
							else if (this.valuetype == "Both")
							{
								if (this.values < this.roundvalue)
								{
									this.subtotal2 = Math.Floor(this.netamount);
									this.getroundvalue = -(this.values / 100.0);
								}
								else
								{
									this.subtotal2 = Math.Ceiling(this.netamount);
									this.getroundvalue = (100.0 - this.values) / 100.0;
								}
							}
							else if (this.valuetype == "High")
							{
								if (this.values >= this.roundvalue)
								{
									this.subtotal2 = Math.Ceiling(this.netamount);
									this.getroundvalue = (100.0 - this.values) / 100.0;
								}
								else
								{
									this.subtotal2 = this.netamount;
									this.getroundvalue = 0.0;
								}
							}
							else
							{
								this.subtotal2 = this.netamount;
								this.getroundvalue = 0.0;
							}
							this.txtNAmount.Text = this.subtotal2.ToString("0.00");
							// The discount box always shows a leading minus sign. A total that is
							// already negative keeps its own sign. A positive total gets "-" from
							// the format. Example: 25 shows as "-25.00".
							if (this.caldiscount.ToString().Contains("-"))
							{
								this.txtDiscount.Text = this.caldiscount.ToString("0.00");
							}
							else
							{
								this.txtDiscount.Text = this.caldiscount.ToString("-0.00");
							}
							this.txtVAT.Text = this.calVAT.ToString("0.00");
							this.txtTaxAmt.Text = this.totalTax.ToString("0.00");
							// The non-tax total is kept only in a field and is not shown in any
							// text box here.
							this.nonTaxAmt = this.totalNonTax.ToString("0.00");
							this.txtCess.Text = this.totalCess.ToString("0.00");
							this.txtSGST.Text = this.sgst.ToString("0.00");
							this.txtCGST.Text = this.cgst.ToString("0.00");
							this.txtIGST.Text = this.igst.ToString("0.00");
							// After this loop, txtSNo holds the next free serial number, which is
							// the row count plus 1.
							for (int i = 0; i < this.dgvOE.Rows.Count; i++)
							{
								this.dgvOE.Rows[i].Cells["S_No"].Value = this.count.ToString();
								this.count++;
								this.txtSNo.Text = this.count.ToString();
							}
						}
						else
						{
							System.Windows.Forms.MessageBox.Show("You can't delete free Item");
						}
						// Moves the selection to the last row so CurrentCell stays valid after the
						// removal.
						if (this.dgvOE.Rows.Count > 0)
						{
							int index = this.dgvOE.Rows.Count - 1;
							this.dgvOE.Rows[index].Selected = true;
							this.dgvOE.CurrentCell = this.dgvOE.Rows[index].Cells["S_No"];
							if (this.dgvOE.Rows.Count > 1)
							{
								// Incrementing the scroll index can go past the last scrollable
								// row. Any exception from that is caught and shown by the handlers
								// below.
								this.dgvOE.FirstDisplayedScrollingRowIndex++;
							}
						}
						if (this.dgvOE.Rows.Count > 0)
						{
							// The next serial number is recomputed as the largest S_No plus 1.
							// This overrides the value set in the renumbering loop, and it also
							// runs when the delete was refused.
							int num = (from r in this.dgvOE.Rows.Cast<System.Windows.Forms.DataGridViewRow>()
							select Convert.ToInt32(r.Cells["S_No"].Value)).Max();
							num++;
							this.txtSNo.Text = num.ToString();
						}
						else
						{
							this.txtSNo.Text = "1";
						}
						this.index = -1;
						this.txtCode.Focus();
					}
					if (dialogResult == System.Windows.Forms.DialogResult.Cancel)
					{
						return;
					}
				}
				if (this.type == "M")
				{
					this.index = -1;
					System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.MessageBox.Show("What you want to do ?", "Modify/Delete Record", System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question);
					if (dialogResult == System.Windows.Forms.DialogResult.Yes)
					{
						this.index = this.dgvOE.CurrentCell.RowIndex;
						this.txtCode.Focus();
						this.txtCode.Text = this.dgvOE["Item_Code", this.index].FormattedValue.ToString();
						this.txtDescription.Text = this.dgvOE["Item_Description", this.index].FormattedValue.ToString();
						this.txtRate.Text = this.dgvOE["Item_Rate", this.index].FormattedValue.ToString();
						// As in type "N", quantity is parsed as a decimal, so a fractional
						// Item_Qty such as "1.5" is kept.
						this.numericUpDown3.Value = Convert.ToDecimal(this.dgvOE["Item_Qty", this.index].FormattedValue.ToString());
						if (this.idisctype == "A - Amount")
						{
							if (this.lid == "True")
							{
								this.txtDisc.Text = (Convert.ToDouble(this.dgvOE["Discount", this.index].FormattedValue) / Convert.ToDouble(this.numericUpDown3.Value)).ToString("N" + this.dir);
							}
							else
							{
								this.txtDisc.Text = this.dgvOE["Discount", this.index].FormattedValue.ToString();
							}
						}
						else
						{
							this.txtDisc.Text = this.dgvOE["Discount_Percentage", this.index].FormattedValue.ToString();
						}
						if (this.crate == "Y")
						{
							this.txtMRP.Focus();
							this.txtMRP.Select(0, this.txtMRP.Text.Trim().Length);
						}
						else
						{
							this.numericUpDown3.Focus();
							this.numericUpDown3.Select(0, this.numericUpDown3.ToString().Length);
						}
						this.cmbUOM.Text = this.dgvOE["S_UOM", this.index].FormattedValue.ToString();
					}
					if (dialogResult == System.Windows.Forms.DialogResult.No)
					{
						this.count = 1;
						this.index = this.dgvOE.CurrentCell.RowIndex;
						// As in type "N", the Free row tied to the selected Billed row is removed
						// first, then the Billed row.
						if (this.dgvOE.Rows[this.index].Cells["Item_Type"].FormattedValue.ToString().Equals("Billed"))
						{
							this.RemoveFreeRowOf(this.dgvOE.Rows[this.index].Cells["Item_Code"].FormattedValue.ToString());
							this.dgvOE.Rows.RemoveAt(this.index);
							// Unlike type "N", totalquan is not reset or recomputed in this
							// branch.
							this.subtotal = 0.0;
							this.netamount = 0.0;
							this.subtotal2 = 0.0;
							this.caldiscount = 0.0;
							this.calVAT = 0.0;
							this.totalTax = 0.0;
							this.totalNonTax = 0.0;
							this.totalCess = 0.0;
							this.sgst = 0.0;
							this.cgst = 0.0;
							this.igst = 0.0;
							for (int index = 0; index < this.dgvOE.Rows.Count; index++)
							{
								this.subtotal += Convert.ToDouble(this.dgvOE.Rows[index].Cells["Sub_Total"].FormattedValue);
								this.netamount += Convert.ToDouble(this.dgvOE.Rows[index].Cells["Net_Amount"].FormattedValue);
								this.caldiscount += Convert.ToDouble(this.dgvOE.Rows[index].Cells["Discount"].FormattedValue);
								this.calVAT += Convert.ToDouble(this.dgvOE.Rows[index].Cells["Tax"].FormattedValue);
								this.totalTax += Convert.ToDouble(this.dgvOE.Rows[index].Cells["Taxable_Amt"].FormattedValue);
								this.totalNonTax += Convert.ToDouble(this.dgvOE.Rows[index].Cells["NonTax_Amt"].FormattedValue);
								this.totalCess += Convert.ToDouble(this.dgvOE.Rows[index].Cells["CESS_Value"].FormattedValue);
								this.sgst += Convert.ToDouble(this.dgvOE.Rows[index].Cells["SGST_Value"].FormattedValue);
								this.cgst += Convert.ToDouble(this.dgvOE.Rows[index].Cells["CGST_Value"].FormattedValue);
								if (this.dgvOE.Rows[index].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST5") || this.dgvOE.Rows[index].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST12") || this.dgvOE.Rows[index].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST18") || this.dgvOE.Rows[index].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST28") || this.dgvOE.Rows[index].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST40"))
								{
									this.igst += Convert.ToDouble(this.dgvOE.Rows[index].Cells["Tax"].FormattedValue);
								}
							}
							this.txtSTotal.Text = this.subtotal.ToString("0.00");
							string[] array2 = this.netamount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split(new char[]
							{
								'.'
							});
							this.values = Convert.ToDouble(array2[1]);
							if (this.values == 0.0)
							{
								this.subtotal2 = Convert.ToDouble(array2[0]);
								this.getroundvalue = 0.0;
							}
							else if (this.valuetype == "Low")
							{
								if (this.values < this.roundvalue)
								{
									this.subtotal2 = Math.Floor(this.netamount);
									this.getroundvalue = -(this.values / 100.0);
								}
								else
								{
									this.subtotal2 = this.netamount;
									this.getroundvalue = 0.0;
								}
							}
							else if (this.valuetype == "Both")
							{
								if (this.values < this.roundvalue)
								{
									this.subtotal2 = Math.Floor(this.netamount);
									this.getroundvalue = -(this.values / 100.0);
								}
								else
								{
									this.subtotal2 = Math.Ceiling(this.netamount);
									this.getroundvalue = (100.0 - this.values) / 100.0;
								}
							}
							else if (this.valuetype == "High")
							{
								if (this.values >= this.roundvalue)
								{
									this.subtotal2 = Math.Ceiling(this.netamount);
									this.getroundvalue = (100.0 - this.values) / 100.0;
								}
								else
								{
									this.subtotal2 = this.netamount;
									this.getroundvalue = 0.0;
								}
							}
							else
							{
								this.subtotal2 = this.netamount;
								this.getroundvalue = 0.0;
							}
							this.txtNAmount.Text = this.subtotal2.ToString("0.00");
							if (this.caldiscount.ToString().Contains("-"))
							{
								this.txtDiscount.Text = this.caldiscount.ToString("0.00");
							}
							else
							{
								this.txtDiscount.Text = this.caldiscount.ToString("-0.00");
							}
							this.txtVAT.Text = this.calVAT.ToString("0.00");
							this.txtTaxAmt.Text = this.totalTax.ToString("0.00");
							this.nonTaxAmt = this.totalNonTax.ToString("0.00");
							this.txtCess.Text = this.totalCess.ToString("0.00");
							this.txtSGST.Text = this.sgst.ToString("0.00");
							this.txtCGST.Text = this.cgst.ToString("0.00");
							this.txtIGST.Text = this.igst.ToString("0.00");
							for (int index = 0; index < this.dgvOE.Rows.Count; index++)
							{
								this.dgvOE.Rows[index].Cells["S_No"].Value = this.count.ToString();
								this.count++;
								this.txtSNo.Text = this.count.ToString();
							}
						}
						else
						{
							System.Windows.Forms.MessageBox.Show("You can't delete free Item");
						}
						if (this.dgvOE.Rows.Count > 0)
						{
							int index = this.dgvOE.Rows.Count - 1;
							this.dgvOE.Rows[index].Selected = true;
							this.dgvOE.CurrentCell = this.dgvOE.Rows[index].Cells["S_No"];
							if (this.dgvOE.Rows.Count > 1)
							{
								this.dgvOE.FirstDisplayedScrollingRowIndex++;
							}
						}
						if (this.dgvOE.Rows.Count > 0)
						{
							int num = (from r in this.dgvOE.Rows.Cast<System.Windows.Forms.DataGridViewRow>()
							select Convert.ToInt32(r.Cells["S_No"].Value)).Max();
							num++;
							this.txtSNo.Text = num.ToString();
						}
						else
						{
							this.txtSNo.Text = "1";
						}
						this.index = -1;
						this.txtCode.Focus();
					}
					if (dialogResult == System.Windows.Forms.DialogResult.Cancel)
					{
						return;
					}
				}
				if (this.type == "C")
				{
					System.Windows.Forms.MessageBox.Show("You can't perform action because of order type");
				}
			}
			catch (System.Data.SqlClient.SqlException ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message, "ERROR 9845", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}
			catch (System.Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message, "ERROR 9849", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}
			finally
			{
				// Closes the connection on every path, including the ones that never opened it.
				this.con.Close();
			}
		}

		/// <summary>
		/// Looks up the customer for the typed mobile number, but only when scmc is "Mobile". An
		/// empty number with no preset code only prepares a new customer code.
		/// </summary>
		/// <summary>
		/// Removes the Free row whose Free_With is the given billed item's code, if there is one.
		/// Free rows follow their billed row, so the billed row's index stays as it was.
		/// </summary>
		private void RemoveFreeRowOf(string itemCode)
		{
			int num = -1;
			foreach (System.Windows.Forms.DataGridViewRow dataGridViewRow in this.dgvOE.Rows)
			{
				if (dataGridViewRow.Cells["Item_Type"].FormattedValue.ToString().Equals("Free") && dataGridViewRow.Cells["Free_With"].FormattedValue.ToString().Equals(itemCode))
				{
					num = dataGridViewRow.Index;
				}
			}
			if (num > -1)
			{
				this.dgvOE.Rows.RemoveAt(num);
			}
		}

		private void txtCustPhoneNo_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				if (this.scmc == "Mobile")
				{
					// Defaults to the new-customer option. It is switched to existing only when a
					// matching active row is found.
					this.rbtnCUSTN.Checked = true;
					if (string.IsNullOrEmpty(this.txtCustPhoneNo.Text.Trim()) && this.rbtnCUSTN.Checked && string.IsNullOrEmpty(this.set))
					{
						this.GETCUSTSERIES();
					}
					else
					{
						// When set holds a customer code, the match must be on both code and
						// mobile. Otherwise the mobile number alone is used, and the first
						// returned row is taken if several match.
						if (string.IsNullOrEmpty(this.set))
						{
							string text = "select Cust_Code,Title,Cust_Name,Cust_EmailId,Cust_TINNO,Cust_City,Cust_Credit,Cust_Identifier,Value,Point,Member_Type,AD,Cust_StateType,Cust_SalePerson from APOS_Customer where Cust_MobileNo=@Cust_MobileNo and Cust_Status<>@Cust_Status";
							this.da = new System.Data.SqlClient.SqlDataAdapter(text, this.con);
							this.da.SelectCommand.Parameters.AddWithValue("@Cust_MobileNo", this.txtCustPhoneNo.Text.Trim());
							// Customers whose status is "InActive" are excluded, so typing their
							// number follows the new-customer path.
							this.da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
							this.dsCUSTMOB = new System.Data.DataSet();
							this.da.Fill(this.dsCUSTMOB, "APOS_Customer");
						}
						else
						{
							string text = "select Cust_Code,Title,Cust_Name,Cust_EmailId,Cust_TINNO,Cust_City,Cust_Credit,Cust_Identifier,Value,Point,Member_Type,AD,Cust_StateType,Cust_SalePerson from APOS_Customer where Cust_Code=@Cust_Code and Cust_MobileNo=@Cust_MobileNo and Cust_Status<>@Cust_Status";
							this.da = new System.Data.SqlClient.SqlDataAdapter(text, this.con);
							this.da.SelectCommand.Parameters.AddWithValue("@Cust_Code", this.set);
							this.da.SelectCommand.Parameters.AddWithValue("@Cust_MobileNo", this.txtCustPhoneNo.Text.Trim());
							this.da.SelectCommand.Parameters.AddWithValue("@Cust_Status", "InActive");
							this.dsCUSTMOB = new System.Data.DataSet();
							this.da.Fill(this.dsCUSTMOB, "APOS_Customer");
						}
						if (this.dsCUSTMOB.Tables["APOS_Customer"].Rows.Count > 0)
						{
							this.cmbTitle.Text = this.dsCUSTMOB.Tables["APOS_Customer"].Rows[0]["Title"].ToString();
							this.txtCustCode.Text = this.dsCUSTMOB.Tables["APOS_Customer"].Rows[0]["Cust_Code"].ToString();
							this.txtCustName.Text = this.dsCUSTMOB.Tables["APOS_Customer"].Rows[0]["Cust_Name"].ToString();
							this.txtGSTIN.Text = this.dsCUSTMOB.Tables["APOS_Customer"].Rows[0]["Cust_TINNO"].ToString();
							this.txtCard.Text = this.dsCUSTMOB.Tables["APOS_Customer"].Rows[0]["Cust_Identifier"].ToString();
							this.cmbCity.Text = this.dsCUSTMOB.Tables["APOS_Customer"].Rows[0]["Cust_City"].ToString();
							this.lblCardValue.Text = this.dsCUSTMOB.Tables["APOS_Customer"].Rows[0]["Value"].ToString();
							this.lblCardPoint.Text = this.dsCUSTMOB.Tables["APOS_Customer"].Rows[0]["Point"].ToString();
							// An empty membership type shows as SILVER, and an empty state type
							// counts as INTRA. The same defaults are applied to new customers
							// below.
							if (string.IsNullOrEmpty(this.dsCUSTMOB.Tables["APOS_Customer"].Rows[0]["Member_Type"].ToString()))
							{
								this.lblMemType.Text = "SILVER";
							}
							else
							{
								this.lblMemType.Text = this.dsCUSTMOB.Tables["APOS_Customer"].Rows[0]["Member_Type"].ToString();
							}
							if (string.IsNullOrEmpty(this.dsCUSTMOB.Tables["APOS_Customer"].Rows[0]["Cust_StateType"].ToString()))
							{
								this.statetype = "INTRA";
							}
							else
							{
								this.statetype = this.dsCUSTMOB.Tables["APOS_Customer"].Rows[0]["Cust_StateType"].ToString();
							}
							this.txtSalePerson.Text = this.dsCUSTMOB.Tables["APOS_Customer"].Rows[0]["Cust_SalePerson"].ToString();
							this.rbtnCUSTM.Checked = true;
						}
						else
						{
							// No active customer matches this number, so the form is reset for a
							// new entry. The title list is reloaded, the default title is applied,
							// and a new code is requested.
							string text = "select Title from APOS_Title";
							this.da = new System.Data.SqlClient.SqlDataAdapter(text, this.con);
							this.dsTITLE = new System.Data.DataSet();
							this.da.Fill(this.dsTITLE, "APOS_Title");
							if (this.dsTITLE.Tables["APOS_Title"].Rows.Count > 0)
							{
								this.cmbTitle.DataSource = this.dsTITLE.Tables["APOS_Title"];
								this.cmbTitle.ValueMember = "Title";
								this.cmbTitle.SelectedIndex = -1;
							}
							text = "select Default_Title from APOS_DefaultTitle";
							this.da = new System.Data.SqlClient.SqlDataAdapter(text, this.con);
							this.dsDEFTITLE = new System.Data.DataSet();
							this.da.Fill(this.dsDEFTITLE, "APOS_DefaultTitle");
							if (this.dsDEFTITLE.Tables["APOS_DefaultTitle"].Rows.Count > 0)
							{
								this.cmbTitle.Text = this.dsDEFTITLE.Tables["APOS_DefaultTitle"].Rows[0]["Default_Title"].ToString();
							}
							this.GETCUSTSERIES();
							// set is cleared so that later keystrokes search by mobile number
							// alone.
							this.set = "";
							this.txtCustName.Text = "";
							this.txtGSTIN.Text = "";
							this.txtCard.Text = "";
							this.lblCardValue.Text = "0";
							this.lblCardPoint.Text = "0";
							this.lblMemType.Text = "SILVER";
							this.statetype = "INTRA";
							this.txtSalePerson.Text = "";
							this.rbtnCUSTN.Checked = true;
						}
					}
				}
			}
			catch (System.Data.SqlClient.SqlException ex)
			{
				// Lookup errors are swallowed without any message, so the fields simply keep their
				// previous values.
				ex.ToString();
			}
			catch (System.Exception ex)
			{
				ex.ToString();
			}
			finally
			{
				this.con.Close();
			}
		}
	}
}

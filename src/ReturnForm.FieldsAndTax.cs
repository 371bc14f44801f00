using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// What the return form's own files use and none of them declares: its state, the constructor
    /// (the login database's connection for the report folder) and the tax step of a line.
    /// </summary>
    public partial class ReturnForm : Form
    {
        SqlConnection con = new SqlConnection(), mcon;
        SqlCommand cmd;
        SqlDataAdapter da;
        DataSet ds, dsETAX, dsFACTOR1, dsFACTOR2, dsRPTPATH, dsTSN, dsTXN;
        DataLAccess dlac = new DataLAccess();
        string firm, session, date, mname, ratetext, reportpath, diri, dlcpos, userlevel, defloc, samemrp, taxenbl, cqoh, tn, plantype, df, taxtype, valuetype;
        string code, strval, tax, uom, alteruom, stax, stax1, taxon, taxon1, taxod, tsn, cumtype, cumtype1, Structaxtype, Structaxtype1;
        int rowIndex = -1, modrowIndex = -1, Row;
        bool imactaltuom;
        double getQty, quantity, rate1, total, discount1, caldiscount, ctaxamt, nontax, tax1, tax2, tax3, cessper, cessamt, gettt, value, subvalue, conversionunit = 1;
        double vat, vat1, vat2, roundtax, roundvalue, values, getroundValue, subtotal1, subtotal2, totalQty, TBillAmnt, totalTax, taxamt, gcessamt, nontaxamt, sgst, cgst, igst;
        double muom, mrpuom, malteruom, mrpalteruom, mcuom, mrpcuom, mcalteruom, mrpcalteruom;

        public ReturnForm()
        {
            InitializeComponent();
            DataMAccess dmac = new DataMAccess();
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
        }

        /// <summary>
        /// The line's taxable amount, tax and cess from quantity × rate less the discount per cent, by the
        /// structure that GetVAT read: its type (Percentage), what the tax is on (value, discounted value,
        /// or tax of the linked structure, split into its two parts) and whether it is extra or inclusive.
        /// </summary>
        private void StaxStructure()
        {
            caldiscount = total * discount1 / 100;
            gettt = total - caldiscount;
            ctaxamt = gettt;
            tax1 = tax2 = tax3 = nontax = cessamt = 0;
            if (cumtype == "Percentage")
            {
                string on = taxon == "On Tax" ? taxon1 : taxon;
                double basis = on == "On Value" ? total : gettt;
                double rate = vat + cessper;
                ctaxamt = stax == "Inclusive" ? basis / (100 + rate) * 100 : basis;
                if (taxon == "On Tax")
                {
                    tax2 = ctaxamt * vat1 / 100;
                    tax3 = ctaxamt * vat2 / 100;
                    tax1 = Math.Round(tax2, 2, MidpointRounding.ToEven) + Math.Round(tax3, 2, MidpointRounding.ToEven);
                }
                else
                {
                    tax1 = ctaxamt * vat / 100;
                }
                cessamt = ctaxamt * cessper / 100;
            }
            value = stax == "Inclusive" ? ctaxamt + tax1 + cessamt : gettt + tax1 + cessamt;
            subvalue = value;
            if (Structaxtype == "N-NonTaxable")
            {
                nontax = ctaxamt;
                ctaxamt = 0;
            }
        }
    }
}

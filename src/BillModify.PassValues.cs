/*
 * Public entry points that let other code hand values into this bill-modify form by writing them
 * to its fields. PassMS turns each amount into a two-decimal string and stores the text fields
 * unchanged. The two OtherDetail methods store only reference fields, then call SAVEBILL or
 * SAVEBMPRINT. The remaining methods store reference-point, serial-number and user values, and
 * PassSnoDetail then runs BUTTONADD.
 */
using System;
using System.Windows.Forms;


namespace POS
{
    public partial class BillModify : Form
    {
        public void PassMS(string mcash, string mcheque, string mchequeno, string mchqbanknm, string mcbcard, string mcredit, string macr, string mmemcredit, string mmempcredit, string mstaffcredit, string mpbcoupon, string mcouponcode, string mllcard, string mtranamt, string mtransactionno, string mbankname, string mpaytm, string mgpay, string mphonepe, string mupi, string mamazon, string mbharatpe, string mpmtdue, string mpmtduedate, string mbuyerorderno, string mbuyerorderdate)
        {
            cash = Convert.ToDouble(mcash).ToString("0.00");
            cheque = Convert.ToDouble(mcheque).ToString("0.00");
            // Text fields such as cheque number, bank names, coupon code and transaction number
            // are stored as given, with no parsing.
            chequeno = mchequeno;
            chqbankname = mchqbanknm;
            ccredit = Convert.ToDouble(mcbcard).ToString("0.00");
            custcredit = Convert.ToDouble(mcredit).ToString("0.00");
            acr = Convert.ToDouble(macr).ToString("0.00");
            membercredit = Convert.ToDouble(mmemcredit).ToString("0.00");
            mpcredit = Convert.ToDouble(mmempcredit).ToString("0.00");
            staffcredit = Convert.ToDouble(mstaffcredit).ToString("0.00");
            pbcoupon = Convert.ToDouble(mpbcoupon).ToString("0.00");
            couponcode = mcouponcode;
            llcard = Convert.ToDouble(mllcard).ToString("0.00");
            tranamt = Convert.ToDouble(mtranamt).ToString("0.00");
            transactionno = mtransactionno;
            banknm = mbankname;
            paytm = Convert.ToDouble(mpaytm).ToString("0.00");
            gpay = Convert.ToDouble(mgpay).ToString("0.00");
            phonepe = Convert.ToDouble(mphonepe).ToString("0.00");
            upi = Convert.ToDouble(mupi).ToString("0.00");
            amazonpay = Convert.ToDouble(mamazon).ToString("0.00");
            bharatpe = Convert.ToDouble(mbharatpe).ToString("0.00");
            // Due amount and dates are kept as raw text, unlike the amounts above.
            paymentdue = mpmtdue;
            paymentduedate = mpmtduedate;
            buyerorderno = mbuyerorderno;
            buyerorderdate = mbuyerorderdate;
        }


        /// <summary>
        /// Amount fields are not touched here, so they keep whatever they already hold, for example
        /// from an earlier PassMS.
        /// </summary>
        public void PassOtherDetail(string mchequeno, string mchqbanknm, string mtransactionno, string mtranbanknm, string mpmtdue, string mpmtduedate, string mbuyerorderno, string mbuyerorderdate)
        {
            chequeno = mchequeno;
            chqbankname = mchqbanknm;
            transactionno = mtransactionno;
            banknm = mtranbanknm;
            paymentdue = mpmtdue;
            paymentduedate = mpmtduedate;
            buyerorderno = mbuyerorderno;
            buyerorderdate = mbuyerorderdate;

            // Called only after every field is assigned, so SAVEBILL runs with these values in
            // place.
            SAVEBILL();
        }


        /// <summary>
        /// Same assignments as PassOtherDetail, but it ends by calling SAVEBMPRINT instead of
        /// SAVEBILL.
        /// </summary>
        public void PPassOtherDetail(string mchequeno, string mchqbanknm, string mtransactionno, string mtranbanknm, string mpmtdue, string mpmtduedate, string mbuyerorderno, string mbuyerorderdate)
        {
            chequeno = mchequeno;
            chqbankname = mchqbanknm;
            transactionno = mtransactionno;
            banknm = mtranbanknm;
            paymentdue = mpmtdue;
            paymentduedate = mpmtduedate;
            buyerorderno = mbuyerorderno;
            buyerorderdate = mbuyerorderdate;

            SAVEBMPRINT();
        }


        /// <summary>
        /// Stores the reference-point values exactly as passed, with no parsing or checks.
        /// </summary>
        public void PassRefPointDetail(string ccode, string cname, string mobno, string memcard, string refvalue, string refpoint, string refmemtype, string refad)
        {
            nrefpccode = ccode;
            refpcname = cname;
            refpmobno = mobno;
            refpmemcard = memcard;
            refpvalue = refvalue;
            nrefppoint = refpoint;
            refpmemtype = refmemtype;
            refpad = refad;
        }

        public void PassSnoDetail(string txtsno)
        {
            // Set before BUTTONADD so the serial number is already in the field when that runs.
            getserialno = txtsno;
            BUTTONADD();
        }

        /// <summary>
        /// Only records level and user id and triggers no other action.
        /// </summary>
        public void LevelDATA(string level, string userid)
        {
            userlevel = level;
            operationaluid = userid;
        }
    }
}

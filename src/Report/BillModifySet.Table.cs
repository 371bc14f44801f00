/*
 * Builds a typed data set that holds one table, DataTable1, with one private DataColumn field per
 * report column. The set's constructor creates the table and adds it to the set's Tables. The
 * table's constructor names the table and then runs InitClass. Rows of the set are of the nested
 * row type, which only the table creates.
 */
namespace POS.Report {
    // The rest of the typed data set of BillModifySet.Designer.cs (which holds the table's InitVars,
    // InitClass and row factory): the set's one table, the table's column fields and its row type.
    public partial class BillModifySet {

        /// <summary>
        /// This is the only table field, and the DataTable1 property returns this same instance, so
        /// rows added through the property land in the set's own table.
        /// </summary>
        private DataTable1DataTable tableDataTable1;

        /// <summary>
        /// Adding the table to base.Tables is what makes it part of the set, so
        /// Tables["DataTable1"] on the set returns this table.
        /// </summary>
        public BillModifySet() {
            this.DataSetName = "BillModifySet";
            this.tableDataTable1 = new DataTable1DataTable();
            base.Tables.Add(this.tableDataTable1);
        }

        /// <summary>
        /// The getter returns the table built in the constructor; it is never replaced, so callers
        /// may keep the reference.
        /// </summary>
        public DataTable1DataTable DataTable1 {
            get { return this.tableDataTable1; }
        }

        public partial class DataTable1DataTable {
            /// <summary>
            /// There are 104 column fields, six to a line and two on the last line; several names
            /// pair a plain column with BP, BM and BMP forms, such as Bill_No, BPBILLNO and
            /// BMPBILLNO.
            /// </summary>
            private global::System.Data.DataColumn columnBill_No, columnItem_Code, columnItem_Description, columnQuantity, columnSubTotal, columnDiscount_Percentage;
            private global::System.Data.DataColumn columnRate, columnVAT_Percentage, columnDiscount, columnItem_Rate, columnVAT, columnTaxable_Amt;
            private global::System.Data.DataColumn columnNonTax_Amt, columnNetAmount, columnPOS_Code, columnDPOS, columnTax_Code, columnCust_Code;
            private global::System.Data.DataColumn columnVT, columnVT_Value, columnST, columnST_Value, columnMRP, columnITYPE;
            private global::System.Data.DataColumn columnCessPer, columnCessAmt, columnSalePerson, columnPur_Cost, columnBPBILLNO, columnBPSUBTOT;
            private global::System.Data.DataColumn columnAmount, columnBPVAT, columnBPDISCOUNT, columnBPPOSCODE, columnMPOS, columnBPDPOS;
            private global::System.Data.DataColumn columnDate, columnBPTAXAMT, columnBPNONTAX, columnRoundOff, columnBill_Status, columnSett_Mode;
            private global::System.Data.DataColumn columnSale_Person, columnBillModify_Person, columnBilling_Time, columnBillModify_Time, columnBillModify_Date, columnBillCancel_Time;
            private global::System.Data.DataColumn columnBillCancel_Date, columnBPCCODE, columnBPVTVAL, columnBPSTVAL, columnCess, columnRound_Value;
            private global::System.Data.DataColumn columnBMICODE, columnBMIDESC, columnBMQTY, columnBMSTOTAL, columnBPDISCPERC, columnBMRATE;
            private global::System.Data.DataColumn columnBMVATPERC, columnBMDISC, columnBMVAT, columnBMTAXAMT, columnBMNONTAXAMT, columnBMNETAMT;
            private global::System.Data.DataColumn columnBMPOSCODE, columnBMTAXCODE, columnBMIRATE, columnBMVT, columnBMVTVAL, columnBMST;
            private global::System.Data.DataColumn columnBMSTVAL, columnBMCESSPER, columnBMCESSAMT, columnBMIPCOST, columnBMSALEPERSON, columnBMPBILLNO;
            private global::System.Data.DataColumn columnBMPSTOTAL, columnBMPAMOUNT, columnBMPDISC, columnBMPVAT, columnBMPPOSCODE, columnBMPDPOS;
            private global::System.Data.DataColumn columnBMPDATE, columnBPModifyDate, columnBMPTAXAMT, columnBMPNONTAXAMT, columnBMPBILLSTATUS, columnBMPSETTMODE;
            private global::System.Data.DataColumn columnBMPSALEPERSON, columnBMPBMPEROSN, columnBMPBILLTIME, columnBMPBMTIME, columnBMPBMDATE, columnBMPCCODE;
            private global::System.Data.DataColumn columnBMPVTVAL, columnBMPSTVAL, columnIGST, columnBMPRNDVAL, columnBMPCESS, columnBMVoucher;
            private global::System.Data.DataColumn columnBPMVoucher, columnBMMRP;

            /// <summary>
            /// The name is set before InitClass runs, so the table already carries "DataTable1"
            /// while its columns are being set up.
            /// </summary>
            public DataTable1DataTable() {
                this.TableName = "DataTable1";
                this.InitClass();
            }
        }

        public partial class DataTable1Row : global::System.Data.DataRow {
            /// <summary>
            /// The constructor is internal, and a DataRowBuilder is only handed out by System.Data,
            /// so rows come from the table, as through NewRow, never from new.
            /// </summary>
            internal DataTable1Row(global::System.Data.DataRowBuilder rb) : base(rb) {
            }
        }
    }
}

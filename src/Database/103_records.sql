-- Stored procedures that the program calls, part 4: the rows that bills, orders, payments and
-- customers write. Each parameter a caller passes is stored in the column of the same name.

-- Callers: POSBilling.SaveBill.cs, BillModify.BillUpdate.cs
CREATE PROCEDURE BILLRECORD
    @Action nvarchar(500),
    @S_No nvarchar(500) = NULL,
    @Bill_No nvarchar(500),
    @Prefix nvarchar(500) = NULL,
    @Item_Code nvarchar(500) = NULL,
    @Item_Description nvarchar(500) = NULL,
    @MRP nvarchar(500) = NULL,
    @Quantity nvarchar(500) = NULL,
    @SubTotal nvarchar(500) = NULL,
    @SerialNo nvarchar(500) = NULL,
    @Discount_Percentage nvarchar(500) = NULL,
    @Rate nvarchar(500) = NULL,
    @VAT_Percentage nvarchar(500) = NULL,
    @Discount nvarchar(500) = NULL,
    @VAT nvarchar(500) = NULL,
    @Taxable_Amt nvarchar(500) = NULL,
    @NonTax_Amt nvarchar(500) = NULL,
    @NetAmount nvarchar(500) = NULL,
    @Tax_Code nvarchar(500) = NULL,
    @POS_Code nvarchar(500),
    @DPOS nvarchar(500) = NULL,
    @Date datetime = NULL,
    @Bill_Status nvarchar(500) = NULL,
    @Type nvarchar(500) = NULL,
    @FreeWith nvarchar(500) = NULL,
    @Cust_Code nvarchar(500) = NULL,
    @ConsCustCode nvarchar(500) = NULL,
    @Item_Rate nvarchar(500) = NULL,
    @Location nvarchar(500),
    @Session nvarchar(500),
    @Firm nvarchar(500),
    @VT nvarchar(500) = NULL,
    @VT_Value nvarchar(500) = NULL,
    @ST nvarchar(500) = NULL,
    @ST_Value nvarchar(500) = NULL,
    @ITYPE nvarchar(500) = NULL,
    @CessPer nvarchar(500) = NULL,
    @CessAmt nvarchar(500) = NULL,
    @TRDDISCPER nvarchar(500) = NULL,
    @TRDDISCAMT nvarchar(500) = NULL,
    @PDISCPER nvarchar(500) = NULL,
    @PDISCAMT nvarchar(500) = NULL,
    @COUDISCPER nvarchar(500) = NULL,
    @COUDISCAMT nvarchar(500) = NULL,
    @SalePerson nvarchar(500) = NULL,
    @SPCommPer nvarchar(500) = NULL,
    @SPCommAmt nvarchar(500) = NULL,
    @Pur_Cost nvarchar(500) = NULL,
    @APur_Cost nvarchar(500) = NULL,
    @IBSuppCode nvarchar(500) = NULL,
    @Pur_GST nvarchar(500) = NULL,
    @SUOM nvarchar(500) = NULL,
    @MUOM nvarchar(500) = NULL,
    @UC nvarchar(500) = NULL,
    @UnitType nvarchar(500) = NULL,
    @Sett_Type nvarchar(500) = NULL,
    @Reason nvarchar(500) = NULL
AS
BEGIN
    SELECT @SPCommPer = NULLIF(@SPCommPer, ''), @SPCommAmt = NULLIF(@SPCommAmt, ''), @TRDDISCPER = NULLIF(@TRDDISCPER, ''), @TRDDISCAMT = NULLIF(@TRDDISCAMT, ''), @PDISCPER = NULLIF(@PDISCPER, ''), @PDISCAMT = NULLIF(@PDISCAMT, ''), @COUDISCPER = NULLIF(@COUDISCPER, ''), @COUDISCAMT = NULLIF(@COUDISCAMT, '')  -- a free line's '' commission, a new line's '' discounts: NULL
    -- BILLINSERT: one bill line. TBILLDELETE: the lines of a bill being modified are deleted before
    -- they are written again with BILLUPDATE, which updates the line (S_No) or adds it when it is gone.
    IF @Action = 'BILLINSERT'
        INSERT INTO APOS_Billing (S_No, Bill_No, Prefix, Item_Code, Item_Description, MRP, Quantity, SubTotal, SerialNo, Discount_Percentage, Rate, VAT_Percentage, Discount, VAT, Taxable_Amt, NonTax_Amt, NetAmount, Tax_Code, POS_Code, DPOS, Date, Bill_Status, Type, FreeWith, Cust_Code, Item_Rate, Location, Session, Firm, VT, VT_Value, ST, ST_Value, ITYPE, CessPer, CessAmt, TRDDISCPER, TRDDISCAMT, PDISCPER, PDISCAMT, COUDISCPER, COUDISCAMT, SalePerson, SPCommPer, SPCommAmt, Pur_Cost, APur_Cost, IBSuppCode, Pur_GST, SUOM, MUOM, UC, UnitType, Sett_Type)
            VALUES (@S_No, @Bill_No, @Prefix, @Item_Code, @Item_Description, @MRP, @Quantity, @SubTotal, @SerialNo, @Discount_Percentage, @Rate, @VAT_Percentage, @Discount, @VAT, @Taxable_Amt, @NonTax_Amt, @NetAmount, @Tax_Code, @POS_Code, @DPOS, @Date, @Bill_Status, @Type, @FreeWith, @Cust_Code, @Item_Rate, @Location, @Session, @Firm, @VT, @VT_Value, @ST, @ST_Value, @ITYPE, @CessPer, @CessAmt, @TRDDISCPER, @TRDDISCAMT, @PDISCPER, @PDISCAMT, @COUDISCPER, @COUDISCAMT, @SalePerson, @SPCommPer, @SPCommAmt, @Pur_Cost, @APur_Cost, @IBSuppCode, @Pur_GST, @SUOM, @MUOM, @UC, @UnitType, @Sett_Type)
    ELSE IF @Action = 'TBILLDELETE'
        DELETE FROM APOS_Billing WHERE Bill_No = @Bill_No AND POS_Code = @POS_Code AND Location = @Location AND Session = @Session AND Firm = @Firm
    ELSE IF @Action = 'BILLUPDATE'
    BEGIN
        IF EXISTS (SELECT S_No FROM APOS_Billing WHERE S_No = @S_No AND Bill_No = @Bill_No AND POS_Code = @POS_Code AND Location = @Location AND Session = @Session AND Firm = @Firm)
            UPDATE APOS_Billing SET Item_Code = @Item_Code, Item_Description = @Item_Description, Quantity = @Quantity, SubTotal = @SubTotal, Discount_Percentage = @Discount_Percentage, Rate = @Rate, VAT_Percentage = @VAT_Percentage, Discount = @Discount, VAT = @VAT, Taxable_Amt = @Taxable_Amt, NonTax_Amt = @NonTax_Amt, NetAmount = @NetAmount, SerialNo = @SerialNo, Tax_Code = @Tax_Code, DPOS = @DPOS, Date = @Date, Bill_Status = @Bill_Status, Type = @Type, Cust_Code = @Cust_Code, Item_Rate = @Item_Rate, Sett_Type = @Sett_Type, VT = @VT, VT_Value = @VT_Value, ST = @ST, ST_Value = @ST_Value, MRP = @MRP, ITYPE = @ITYPE, CessPer = @CessPer, CessAmt = @CessAmt, TRDDISCPER = @TRDDISCPER, TRDDISCAMT = @TRDDISCAMT, PDISCPER = @PDISCPER, PDISCAMT = @PDISCAMT, COUDISCPER = @COUDISCPER, COUDISCAMT = @COUDISCAMT, SalePerson = @SalePerson, SPCommPer = @SPCommPer, SPCommAmt = @SPCommAmt, Pur_Cost = @Pur_Cost, APur_Cost = @APur_Cost, IBSuppCode = @IBSuppCode, Pur_GST = @Pur_GST, SUOM = @SUOM, MUOM = @MUOM, UC = @UC, UnitType = @UnitType
                WHERE S_No = @S_No AND Bill_No = @Bill_No AND POS_Code = @POS_Code AND Location = @Location AND Session = @Session AND Firm = @Firm
        ELSE
            INSERT INTO APOS_Billing (S_No, Bill_No, Item_Code, Item_Description, Quantity, SubTotal, Discount_Percentage, Rate, VAT_Percentage, Discount, VAT, Taxable_Amt, NonTax_Amt, NetAmount, SerialNo, Tax_Code, POS_Code, DPOS, Date, Bill_Status, Type, Cust_Code, Item_Rate, Sett_Type, Location, Session, Firm, VT, VT_Value, ST, ST_Value, MRP, ITYPE, CessPer, CessAmt, TRDDISCPER, TRDDISCAMT, PDISCPER, PDISCAMT, COUDISCPER, COUDISCAMT, SalePerson, SPCommPer, SPCommAmt, Pur_Cost, APur_Cost, IBSuppCode, Pur_GST, SUOM, MUOM, UC, UnitType)
                VALUES (@S_No, @Bill_No, @Item_Code, @Item_Description, @Quantity, @SubTotal, @Discount_Percentage, @Rate, @VAT_Percentage, @Discount, @VAT, @Taxable_Amt, @NonTax_Amt, @NetAmount, @SerialNo, @Tax_Code, @POS_Code, @DPOS, @Date, @Bill_Status, @Type, @Cust_Code, @Item_Rate, @Sett_Type, @Location, @Session, @Firm, @VT, @VT_Value, @ST, @ST_Value, @MRP, @ITYPE, @CessPer, @CessAmt, @TRDDISCPER, @TRDDISCAMT, @PDISCPER, @PDISCAMT, @COUDISCPER, @COUDISCAMT, @SalePerson, @SPCommPer, @SPCommAmt, @Pur_Cost, @APur_Cost, @IBSuppCode, @Pur_GST, @SUOM, @MUOM, @UC, @UnitType)
    END
END
GO

-- Callers: POSBilling.SaveBill.cs, BillModify.BillUpdate.cs
CREATE PROCEDURE BILLPRINTRECORD
    @Action nvarchar(500),
    @POS_Code nvarchar(500) = NULL,
    @DPOS nvarchar(500) = NULL,
    @SubTotal nvarchar(500) = NULL,
    @Amount nvarchar(500) = NULL,
    @Discount nvarchar(500) = NULL,
    @VAT nvarchar(500) = NULL,
    @Bill_No nvarchar(500) = NULL,
    @Prefix nvarchar(500) = NULL,
    @Date datetime = NULL,
    @Taxable_Amt nvarchar(500) = NULL,
    @NonTax_Amt nvarchar(500) = NULL,
    @Bill_Status nvarchar(500) = NULL,
    @Sett_Mode nvarchar(500) = NULL,
    @Mul_SettMode nvarchar(500) = NULL,
    @Cash nvarchar(500) = NULL,
    @Credit_Card nvarchar(500) = NULL,
    @Cust_Credit nvarchar(500) = NULL,
    @Cheque nvarchar(500) = NULL,
    @Cheque_No nvarchar(500) = NULL,
    @CBank_Name nvarchar(500) = NULL,
    @Transfer_Amt nvarchar(500) = NULL,
    @Transaction_No nvarchar(500) = NULL,
    @TBank_Name nvarchar(500) = NULL,
    @Voucher_No nvarchar(500) = NULL,
    @Sett_Date datetime = NULL,
    @Sett_Type nvarchar(500) = NULL,
    @Sett_BillAmt nvarchar(500) = NULL,
    @Sale_Person nvarchar(500) = NULL,
    @Cashier nvarchar(500) = NULL,
    @Billing_Time nvarchar(20) = NULL,
    @Cust_Code nvarchar(500) = NULL,
    @ConsCustCode nvarchar(500) = NULL,
    @ConsActive nvarchar(500) = NULL,
    @RefCust_Code nvarchar(500) = NULL,
    @Tender_Amt nvarchar(500) = NULL,
    @Bal_Amt nvarchar(500) = NULL,
    @Location nvarchar(500) = NULL,
    @Session nvarchar(500) = NULL,
    @Firm nvarchar(500) = NULL,
    @Freight nvarchar(500) = NULL,
    @Insurance nvarchar(500) = NULL,
    @PF nvarchar(500) = NULL,
    @VT_Value nvarchar(500) = NULL,
    @ST_Value nvarchar(500) = NULL,
    @IGST nvarchar(500) = NULL,
    @Round_Value nvarchar(500) = NULL,
    @ACR nvarchar(500) = NULL,
    @Member_Credit nvarchar(500) = NULL,
    @MemParty_Credit nvarchar(500) = NULL,
    @Staff_Credit nvarchar(500) = NULL,
    @Paid_Coupon nvarchar(500) = NULL,
    @Coupon_Code nvarchar(500) = NULL,
    @Loyality_Card nvarchar(500) = NULL,
    @Wallet nvarchar(500) = NULL,
    @Offer nvarchar(500) = NULL,
    @PAYTM nvarchar(500) = NULL,
    @GPAY nvarchar(500) = NULL,
    @PHONEPE nvarchar(500) = NULL,
    @UPI nvarchar(500) = NULL,
    @AmazonPay nvarchar(500) = NULL,
    @BharatPe nvarchar(500) = NULL,
    @PaymentDue nvarchar(500) = NULL,
    @PaymentDueDate datetime = NULL,
    @BDueDays nvarchar(500) = NULL,
    @BillDueDate datetime = NULL,
    @Cess nvarchar(500) = NULL,
    @Card_No nvarchar(500) = NULL,
    @OLDPOINT nvarchar(500) = NULL,
    @Point_Discount nvarchar(500) = NULL,
    @PointAmt_Discount nvarchar(500) = NULL,
    @Point nvarchar(500) = NULL,
    @RefOldPoint nvarchar(500) = NULL,
    @RefPoint nvarchar(500) = NULL,
    @Point_Type nvarchar(500) = NULL,
    @Point_Given nvarchar(500) = NULL,
    @CalPointAct nvarchar(500) = NULL,
    @RefPointAct nvarchar(500) = NULL,
    @CommPer nvarchar(500) = NULL,
    @CommAmt nvarchar(500) = NULL,
    @OADType nvarchar(500) = NULL,
    @Special_Discount nvarchar(500) = NULL,
    @Special_DiscAmt nvarchar(500) = NULL,
    @BarCodeBill nvarchar(500) = NULL,
    @RCM nvarchar(500) = NULL,
    @CNBNo nvarchar(500) = NULL,
    @CNAmt nvarchar(500) = NULL,
    @CouCode nvarchar(500) = NULL,
    @CouAmt nvarchar(500) = NULL,
    @Remark nvarchar(500) = NULL,
    @PRESSKEY nvarchar(500) = NULL,
    @BTCode nvarchar(500) = NULL,
    @BTName nvarchar(500) = NULL,
    @BCategory nvarchar(500) = NULL,
    @BProgramme nvarchar(500) = NULL,
    @BillModify_Date datetime = NULL,
    @BillModify_Time nvarchar(20) = NULL,
    @BillModify_Person nvarchar(500) = NULL,
    @MPOS nvarchar(500) = NULL,
    @BInvoiceType nvarchar(500) = NULL,
    @BMemJoinDate datetime = NULL,
    @BMemValidity datetime = NULL,
    @BRemark nvarchar(500) = NULL,
    @Balance_Amt nvarchar(500) = NULL,
    @PrintQRBill nvarchar(500) = NULL,
    @BuyerOrderNo nvarchar(500) = NULL,
    @BuyerOrderDate datetime = NULL,
    @CBillType nvarchar(500) = NULL,
    @Advance_Amt nvarchar(500) = NULL,
    @OrderNo nvarchar(500) = NULL,
    @OrderType nvarchar(500) = NULL,
    @CDBalance nvarchar(500) = NULL,
    @CDType nvarchar(500) = NULL
AS
BEGIN
    -- BILLPRINTINSERT: the bill's header row (an empty amount is stored as NULL). BILLPRINTUPDATE: the header of a modified bill.
    IF @Action = 'BILLPRINTINSERT'
        INSERT INTO APOS_BillPrint (POS_Code, DPOS, SubTotal, Amount, Discount, VAT, Bill_No, Prefix, Date, Taxable_Amt, NonTax_Amt, Bill_Status, Sett_Mode, Mul_SettMode, Cash, Credit_Card, Cust_Credit, Cheque, Cheque_No, CBank_Name, Transfer_Amt, Transaction_No, TBank_Name, Voucher_No, Sett_Date, Sett_Type, Sett_BillAmt, Sale_Person, Cashier, Billing_Time, Cust_Code, ConsCustCode, ConsActive, RefCust_Code, Tender_Amt, Bal_Amt, Location, Session, Firm, Freight, Insurance, PF, VT_Value, ST_Value, IGST, Round_Value, ACR, Paid_Coupon, Loyality_Card, Offer, PAYTM, GPAY, PHONEPE, UPI, PaymentDue, PaymentDueDate, Cess, Card_No, OLDPOINT, Point_Discount, PointAmt_Discount, Point, RefOldPoint, RefPoint, Point_Type, CalPointAct, RefPointAct, OADType, Special_Discount, Special_DiscAmt, RCM, CNBNo, CNAmt, CouCode, CouAmt, Remark, BTCode, BTName, BCategory, BProgramme, BMemJoinDate, BMemValidity, BRemark, CBillType, BInvoiceType, Advance_Amt, Balance_Amt, OrderNo, OrderType, CDBalance, CDType, PrintQRBill, BuyerOrderNo, BuyerOrderDate)
            VALUES (@POS_Code, @DPOS, NULLIF(@SubTotal, ''), NULLIF(@Amount, ''), NULLIF(@Discount, ''), NULLIF(@VAT, ''), @Bill_No, @Prefix, @Date, NULLIF(@Taxable_Amt, ''), NULLIF(@NonTax_Amt, ''), @Bill_Status, @Sett_Mode, @Mul_SettMode, NULLIF(@Cash, ''), NULLIF(@Credit_Card, ''), NULLIF(@Cust_Credit, ''), NULLIF(@Cheque, ''), @Cheque_No, @CBank_Name, NULLIF(@Transfer_Amt, ''), @Transaction_No, @TBank_Name, @Voucher_No, @Sett_Date, @Sett_Type, NULLIF(@Sett_BillAmt, ''), @Sale_Person, @Cashier, @Billing_Time, @Cust_Code, @ConsCustCode, @ConsActive, @RefCust_Code, NULLIF(@Tender_Amt, ''), NULLIF(@Bal_Amt, ''), @Location, @Session, @Firm, NULLIF(@Freight, ''), NULLIF(@Insurance, ''), @PF, NULLIF(@VT_Value, ''), NULLIF(@ST_Value, ''), NULLIF(@IGST, ''), NULLIF(@Round_Value, ''), NULLIF(@ACR, ''), NULLIF(@Paid_Coupon, ''), NULLIF(@Loyality_Card, ''), NULLIF(@Offer, ''), NULLIF(@PAYTM, ''), NULLIF(@GPAY, ''), NULLIF(@PHONEPE, ''), NULLIF(@UPI, ''), @PaymentDue, @PaymentDueDate, NULLIF(@Cess, ''), @Card_No, NULLIF(@OLDPOINT, ''), @Point_Discount, NULLIF(@PointAmt_Discount, ''), NULLIF(@Point, ''), NULLIF(@RefOldPoint, ''), NULLIF(@RefPoint, ''), @Point_Type, @CalPointAct, @RefPointAct, @OADType, @Special_Discount, NULLIF(@Special_DiscAmt, ''), @RCM, @CNBNo, NULLIF(@CNAmt, ''), @CouCode, NULLIF(@CouAmt, ''), @Remark, @BTCode, @BTName, @BCategory, @BProgramme, @BMemJoinDate, @BMemValidity, @BRemark, @CBillType, @BInvoiceType, NULLIF(@Advance_Amt, ''), NULLIF(@Balance_Amt, ''), @OrderNo, @OrderType, NULLIF(@CDBalance, ''), @CDType, @PrintQRBill, @BuyerOrderNo, @BuyerOrderDate)
    ELSE IF @Action = 'BILLPRINTUPDATE'
        UPDATE APOS_BillPrint SET SubTotal = @SubTotal, Amount = @Amount, Discount = @Discount, VAT = @VAT, Taxable_Amt = @Taxable_Amt, VT_Value = @VT_Value, ST_Value = @ST_Value, IGST = @IGST, Round_Value = @Round_Value, NonTax_Amt = @NonTax_Amt, BillModify_Date = @BillModify_Date, BillModify_Time = @BillModify_Time, BillModify_Person = @BillModify_Person, Cust_Code = @Cust_Code, ConsCustCode = @ConsCustCode, ConsActive = @ConsActive, RefCust_Code = @RefCust_Code, OADType = @OADType, Special_Discount = @Special_Discount, Special_DiscAmt = @Special_DiscAmt, Freight = @Freight, Insurance = @Insurance, PF = @PF, Sett_Mode = @Sett_Mode, Sett_Type = @Sett_Type, Sett_BillAmt = @Sett_BillAmt, Cash = @Cash, Credit_Card = @Credit_Card, Cust_Credit = @Cust_Credit, Cheque = @Cheque, Cheque_No = @Cheque_No, CBank_Name = @CBank_Name, Transfer_Amt = @Transfer_Amt, Transaction_No = @Transaction_No, TBank_Name = @TBank_Name, Loyality_Card = @Loyality_Card, ACR = @ACR, Paid_Coupon = @Paid_Coupon, PAYTM = @PAYTM, GPAY = @GPAY, PHONEPE = @PHONEPE, UPI = @UPI, Cess = @Cess, PaymentDue = @PaymentDue, PaymentDueDate = @PaymentDueDate, Sett_Date = @Sett_Date, Bill_Status = @Bill_Status, RCM = @RCM, Card_No = @Card_No, Point_Discount = @Point_Discount, PointAmt_Discount = @PointAmt_Discount, Point = @Point, RefOldPoint = @RefOldPoint, RefPoint = @RefPoint, Point_Type = @Point_Type, CalPointAct = @CalPointAct, RefPointAct = @RefPointAct, DPOS = @DPOS, MPOS = @MPOS, CNBNo = @CNBNo, CNAmt = @CNAmt, CouCode = @CouCode, CouAmt = @CouAmt, Sale_Person = @Sale_Person, BInvoiceType = @BInvoiceType, Remark = @Remark, BTCode = @BTCode, BTName = @BTName, BCategory = @BCategory, BProgramme = @BProgramme, BMemJoinDate = @BMemJoinDate, BMemValidity = @BMemValidity, BRemark = @BRemark, Balance_Amt = @Balance_Amt, PrintQRBill = @PrintQRBill, BuyerOrderNo = @BuyerOrderNo, BuyerOrderDate = @BuyerOrderDate
            WHERE Bill_No = @Bill_No AND POS_Code = @POS_Code AND Location = @Location AND Session = @Session AND Firm = @Firm
END
GO

-- Callers: BillModify.BillUpdate.cs
CREATE PROCEDURE BILLMODIFYRECORD
    @Action nvarchar(500),
    @BMVoucher nvarchar(500) = NULL,
    @Bill_No nvarchar(500),
    @POS_Code nvarchar(500),
    @Date nvarchar(50),
    @Location nvarchar(500),
    @Session nvarchar(500),
    @Firm nvarchar(500),
    @BPMVoucher nvarchar(500) = NULL
AS
BEGIN
    -- Before a bill is modified, its saved lines (BILLMODIFYINSERT) and header (BILLPMODIFYINSERT) are
    -- copied, under the bill modify voucher number, into APOS_BillModify and APOS_BillModifyPrint.
    -- @Date is the working date as dd/MM/yyyy text.
    IF @Action = 'BILLMODIFYINSERT'
        INSERT INTO APOS_BillModify (BMVoucher, S_No, Bill_No, Item_Code, Item_Description, MRP, Quantity, Rate, Item_Rate,
                Discount_Percentage, Discount, VAT_Percentage, VAT, Taxable_Amt, NonTax_Amt, SubTotal, NetAmount, Tax_Code, Type,
                Cust_Code, Date, Bill_Status, POS_Code, Location, Session, Firm)
            SELECT @BMVoucher, S_No, Bill_No, Item_Code, Item_Description, MRP, Quantity, Rate, Item_Rate,
                Discount_Percentage, Discount, VAT_Percentage, VAT, Taxable_Amt, NonTax_Amt, SubTotal, NetAmount, Tax_Code, Type,
                Cust_Code, Date, Bill_Status, POS_Code, Location, Session, Firm
            FROM APOS_Billing
            WHERE Bill_No = @Bill_No AND POS_Code = @POS_Code AND Location = @Location AND Session = @Session AND Firm = @Firm
    ELSE IF @Action = 'BILLPMODIFYINSERT'
        INSERT INTO APOS_BillModifyPrint (BPMVoucher, BillModify_Date, Bill_No, SubTotal, Amount, Discount, VAT, Taxable_Amt, NonTax_Amt,
                Round_Value, Sett_Mode, Cust_Code, Date, Bill_Status, POS_Code, Location, Session, Firm)
            SELECT @BPMVoucher, CONVERT(datetime, @Date, 103), Bill_No, SubTotal, Amount, Discount, VAT, Taxable_Amt, NonTax_Amt,
                Round_Value, Sett_Mode, Cust_Code, Date, Bill_Status, POS_Code, Location, Session, Firm
            FROM APOS_BillPrint
            WHERE Bill_No = @Bill_No AND POS_Code = @POS_Code AND Location = @Location AND Session = @Session AND Firm = @Firm
END
GO

-- Callers: OrderBooking.SaveOrder.cs, POSBilling.SaveBill.cs, BillModify.BillUpdate.cs
CREATE PROCEDURE DAYBOOKRECORD
    @Action nvarchar(500),
    @Date datetime = NULL,
    @POS_Code nvarchar(500),
    @DPOS nvarchar(500),
    @DayBook_Type nvarchar(500) = NULL,
    @Reference_No nvarchar(500) = NULL,
    @Settlement_Mode nvarchar(500),
    @DayBook_Head nvarchar(500) = NULL,
    @Cash nvarchar(500),
    @CBCard nvarchar(500),
    @Cheque nvarchar(500),
    @Credit nvarchar(500),
    @Transfer_Amt nvarchar(500),
    @ACR nvarchar(500),
    @Loyalty_Card nvarchar(500) = NULL,
    @Wallet nvarchar(500),
    @Paid_Coupon nvarchar(500),
    @PAYTM nvarchar(500),
    @GPAY nvarchar(500),
    @PHONEPE nvarchar(500),
    @UPI nvarchar(500),
    @AmazonPay nvarchar(500),
    @BharatPe nvarchar(500),
    @NonTaxAmt nvarchar(500),
    @TaxableAmt nvarchar(500),
    @Tax nvarchar(500),
    @VT_Value nvarchar(500),
    @ST_Value nvarchar(500),
    @IGST nvarchar(500),
    @Cess nvarchar(500),
    @Amount nvarchar(500),
    @Pay_Amount nvarchar(500),
    @Tender_Amt nvarchar(500) = NULL,
    @Balance_Amt nvarchar(500) = NULL,
    @Status nvarchar(500),
    @Narration nvarchar(500),
    @Cashier nvarchar(500) = NULL,
    @CNNo nvarchar(500),
    @CNAmt nvarchar(500),
    @Location nvarchar(500),
    @Session nvarchar(500),
    @Firm nvarchar(500),
    @Advance_Amt nvarchar(500) = NULL
AS
BEGIN
    -- ...INSERT: the day book row of an order or bill (Narration holds its number). ...UPDATE: that
    -- row, found by Narration, takes the modified figures.
    IF @Action = 'ORDERDAYBOOKINSERT' OR @Action = 'BILLDAYBOOKINSERT'
        INSERT INTO APOS_DayBook_Management (Date, POS_Code, DPOS, DayBook_Type, Reference_No, Settlement_Mode, DayBook_Head, Cash, CBCard, Cheque, Credit, Transfer_Amt, ACR, Loyalty_Card, Wallet, Paid_Coupon, PAYTM, NonTaxAmt, TaxableAmt, Tax, VT_Value, ST_Value, Cess, Amount, Pay_Amount, Tender_Amt, Balance_Amt, Status, Narration, Cashier, CNNo, CNAmt, Location, Session, Firm)
            VALUES (@Date, @POS_Code, @DPOS, @DayBook_Type, @Reference_No, @Settlement_Mode, @DayBook_Head, NULLIF(@Cash, ''), NULLIF(@CBCard, ''), NULLIF(@Cheque, ''), NULLIF(@Credit, ''), NULLIF(@Transfer_Amt, ''), NULLIF(@ACR, ''), NULLIF(@Loyalty_Card, ''), NULLIF(@Wallet, ''), NULLIF(@Paid_Coupon, ''), NULLIF(@PAYTM, ''), NULLIF(@NonTaxAmt, ''), NULLIF(@TaxableAmt, ''), NULLIF(@Tax, ''), NULLIF(@VT_Value, ''), NULLIF(@ST_Value, ''), NULLIF(@Cess, ''), NULLIF(@Amount, ''), NULLIF(@Pay_Amount, ''), NULLIF(@Tender_Amt, ''), NULLIF(@Balance_Amt, ''), @Status, @Narration, @Cashier, @CNNo, NULLIF(@CNAmt, ''), @Location, @Session, @Firm)
    ELSE IF @Action = 'ORDERDAYBOOKUPDATE'
        UPDATE APOS_DayBook_Management SET Date = @Date, DayBook_Type = @DayBook_Type, Settlement_Mode = @Settlement_Mode, DayBook_Head = @DayBook_Head, Cash = @Cash, CBCard = @CBCard, Cheque = @Cheque, Credit = @Credit, Transfer_Amt = @Transfer_Amt, ACR = @ACR, Loyalty_Card = @Loyalty_Card, Wallet = @Wallet, Paid_Coupon = @Paid_Coupon, PAYTM = @PAYTM, NonTaxAmt = @NonTaxAmt, TaxableAmt = @TaxableAmt, Tax = @Tax, VT_Value = @VT_Value, ST_Value = @ST_Value, Cess = @Cess, Amount = @Amount, Pay_Amount = @Pay_Amount, Status = @Status, DPOS = @DPOS, CNNo = @CNNo, CNAmt = @CNAmt
            WHERE Narration = @Narration AND POS_Code = @POS_Code AND Location = @Location AND Session = @Session AND Firm = @Firm
    ELSE IF @Action = 'BILLDAYBOOKUPDATE'
        UPDATE APOS_DayBook_Management SET Settlement_Mode = @Settlement_Mode, Cash = @Cash, CBCard = @CBCard, Cheque = @Cheque, Credit = @Credit, Transfer_Amt = @Transfer_Amt, ACR = @ACR, Loyalty_Card = @Loyalty_Card, Wallet = @Wallet, Paid_Coupon = @Paid_Coupon, PAYTM = @PAYTM, NonTaxAmt = @NonTaxAmt, TaxableAmt = @TaxableAmt, Tax = @Tax, VT_Value = @VT_Value, ST_Value = @ST_Value, Cess = @Cess, Amount = @Amount, Pay_Amount = @Pay_Amount, Status = @Status, DPOS = @DPOS, CNNo = @CNNo, CNAmt = @CNAmt
            WHERE Narration = @Narration AND POS_Code = @POS_Code AND Location = @Location AND Session = @Session AND Firm = @Firm
END
GO

-- Callers: POSBilling.SaveBill.cs, BillModify.BillUpdate.cs
CREATE PROCEDURE ARRECEIPTRECORD
    @Action nvarchar(500),
    @AR_ReceiptNo nvarchar(500),
    @PInvoiceNo nvarchar(500) = NULL,
    @Cust_Code nvarchar(500) = NULL,
    @Cust_Name nvarchar(500) = NULL,
    @Settlement_Mode nvarchar(500) = NULL,
    @Received_Date datetime = NULL,
    @Cash_Amt nvarchar(500) = NULL,
    @CrCard_Amt nvarchar(500) = NULL,
    @Cheque_Amt nvarchar(500) = NULL,
    @Credit_Amt nvarchar(500) = NULL,
    @Transfer_Amt nvarchar(500) = NULL,
    @ACR nvarchar(500) = NULL,
    @Member_Credit nvarchar(500) = NULL,
    @MemParty_Credit nvarchar(500) = NULL,
    @Staff_Credit nvarchar(500) = NULL,
    @Paid_Coupon nvarchar(500) = NULL,
    @Loyality_Card nvarchar(500) = NULL,
    @Wallet nvarchar(500) = NULL,
    @Offer nvarchar(500) = NULL,
    @PAYTM nvarchar(500) = NULL,
    @GPAY nvarchar(500) = NULL,
    @PHONEPE nvarchar(500) = NULL,
    @UPI nvarchar(500) = NULL,
    @AmazonPay nvarchar(500) = NULL,
    @BharatPe nvarchar(500) = NULL,
    @Advance_Amt nvarchar(500) = NULL,
    @VAT nvarchar(500) = NULL,
    @Round_Value nvarchar(500) = NULL,
    @PaymentDue nvarchar(500) = NULL,
    @PaymentDueDate datetime = NULL,
    @BDueDays nvarchar(500) = NULL,
    @BillDueDate datetime = NULL,
    @Status nvarchar(500) = NULL,
    @ReconStatus nvarchar(500) = NULL,
    @POS_Code nvarchar(500),
    @DPOS nvarchar(500) = NULL,
    @Location nvarchar(500) = NULL,
    @Session nvarchar(500),
    @Firm nvarchar(500),
    @Type nvarchar(500) = NULL,
    @DR nvarchar(500) = NULL,
    @CR nvarchar(500) = NULL,
    @SPReturn nvarchar(500) = NULL,
    @CNNo nvarchar(500) = NULL,
    @CNAmt nvarchar(500) = NULL
AS
BEGIN
    -- The receivable row of a bill sold (partly) on credit, kept under the bill number as AR_ReceiptNo:
    -- BILLARRECEIPTINSERT adds it, BILLARRECEIPTUPDATE rewrites it for a modified bill,
    -- BILLARRECEIPTDELETE removes it when the modified bill has no credit left.
    IF @Action = 'BILLARRECEIPTINSERT'
        INSERT INTO APOS_AR_CustSettlement (AR_ReceiptNo, Cust_Code, Cust_Name, Settlement_Mode, Received_Date, Cash_Amt, CrCard_Amt, Cheque_Amt, Credit_Amt, Transfer_Amt, ACR, Member_Credit, MemParty_Credit, Staff_Credit, Paid_Coupon, Loyality_Card, Wallet, Offer, VAT, Round_Value, Status, POS_Code, Location, Session, Firm, Type, DR, CR)
            VALUES (@AR_ReceiptNo, @Cust_Code, @Cust_Name, @Settlement_Mode, @Received_Date, NULLIF(@Cash_Amt, ''), NULLIF(@CrCard_Amt, ''), NULLIF(@Cheque_Amt, ''), NULLIF(@Credit_Amt, ''), NULLIF(@Transfer_Amt, ''), NULLIF(@ACR, ''), NULLIF(@Member_Credit, ''), NULLIF(@MemParty_Credit, ''), NULLIF(@Staff_Credit, ''), NULLIF(@Paid_Coupon, ''), NULLIF(@Loyality_Card, ''), NULLIF(@Wallet, ''), NULLIF(@Offer, ''), NULLIF(@VAT, ''), NULLIF(@Round_Value, ''), @Status, @POS_Code, @Location, @Session, @Firm, @Type, NULLIF(@DR, ''), NULLIF(@CR, ''))
    ELSE IF @Action = 'BILLARRECEIPTUPDATE'
        UPDATE APOS_AR_CustSettlement SET Status = @Status, Cust_Code = @Cust_Code, Cust_Name = @Cust_Name, Cash_Amt = @Cash_Amt, CrCard_Amt = @CrCard_Amt, Cheque_Amt = @Cheque_Amt, Credit_Amt = @Credit_Amt, Transfer_Amt = @Transfer_Amt, Settlement_Mode = @Settlement_Mode, Loyality_Card = @Loyality_Card, ACR = @ACR, Paid_Coupon = @Paid_Coupon, VAT = @VAT, Round_Value = @Round_Value, DR = @DR, CR = @CR
            WHERE AR_ReceiptNo = @AR_ReceiptNo AND POS_Code = @POS_Code AND Session = @Session AND Firm = @Firm
    ELSE IF @Action = 'BILLARRECEIPTDELETE'
        DELETE FROM APOS_AR_CustSettlement WHERE AR_ReceiptNo = @AR_ReceiptNo AND POS_Code = @POS_Code AND Session = @Session AND Firm = @Firm
END
GO

-- Callers: POSBilling.SaveBill.cs, BillModify.BillUpdate.cs
CREATE PROCEDURE BANKBALANCERECORD
    @Action nvarchar(500),
    @RPNO nvarchar(500),
    @Date datetime = NULL,
    @Bank_Name nvarchar(500) = NULL,
    @PartyCode nvarchar(500) = NULL,
    @PartyName nvarchar(500) = NULL,
    @SETTMODE nvarchar(500) = NULL,
    @Receipt nvarchar(500) = NULL,
    @Payment nvarchar(500) = NULL,
    @ChequeNo nvarchar(500) = NULL,
    @ChequeBank nvarchar(500) = NULL,
    @TransferBank nvarchar(500) = NULL,
    @Type nvarchar(500) = NULL,
    @Status nvarchar(500) = NULL,
    @Narration nvarchar(500) = NULL,
    @ATYPE nvarchar(500) = NULL,
    @POS_Code nvarchar(500),
    @DPOS nvarchar(500) = NULL,
    @Location nvarchar(500) = NULL,
    @Firm nvarchar(500),
    @Session nvarchar(500)
AS
BEGIN
    -- The bank receipt of a bill paid by card, cheque, transfer or UPI (RPNO holds the bill number):
    -- BILLBANKBALANCEINSERT adds it, BILLBANKBALANCEDELETE removes it before a modified bill adds it again.
    IF @Action = 'BILLBANKBALANCEINSERT'
        INSERT INTO AUTO_BANKBALANCE (RPNO, Date, Bank_Name, PartyCode, PartyName, SETTMODE, Receipt, Payment, ChequeNo, ChequeBank, TransferBank, Type, Status, Narration, ATYPE, POS_Code, Location, Firm, Session)
            VALUES (@RPNO, @Date, @Bank_Name, @PartyCode, @PartyName, @SETTMODE, NULLIF(@Receipt, ''), NULLIF(@Payment, ''), @ChequeNo, @ChequeBank, @TransferBank, @Type, @Status, @Narration, @ATYPE, @POS_Code, @Location, @Firm, @Session)
    ELSE IF @Action = 'BILLBANKBALANCEDELETE'
        DELETE FROM AUTO_BANKBALANCE WHERE RPNO = @RPNO AND POS_Code = @POS_Code AND Session = @Session AND Firm = @Firm
END
GO

-- Callers: POSBilling.SaveBill.cs, BillModify.BillUpdate.cs
CREATE PROCEDURE CUSTBILLRECORD
    @Action nvarchar(500),
    @POS_Code nvarchar(500),
    @DPOS nvarchar(500),
    @Bill_No nvarchar(500),
    @Cust_Code nvarchar(500),
    @Cust_Title nvarchar(500) = NULL,
    @Cust_Name nvarchar(500),
    @City nvarchar(500) = NULL,
    @EmailId nvarchar(500) = NULL,
    @Mobile_No nvarchar(500) = NULL,
    @GSTIN nvarchar(500) = NULL,
    @Credit_Limit nvarchar(500) = NULL,
    @LO_Date datetime = NULL,
    @ConsCustCode nvarchar(500),
    @ConsCustTitle nvarchar(500),
    @ConsCustName nvarchar(500),
    @ConsEmailId nvarchar(500),
    @ConsMobileNo nvarchar(500) = NULL,
    @ConsGSTIN nvarchar(500),
    @Comments nvarchar(500),
    @Location nvarchar(500),
    @Session nvarchar(500),
    @Firm nvarchar(500)
AS
BEGIN
    -- The buyer and consignee written on a bill: CUSTBILLINSERT adds them, CUSTBILLUPDATE rewrites them
    -- for a modified bill.
    IF @Action = 'CUSTBILLINSERT'
        INSERT INTO APOS_CustBill (POS_Code, DPOS, Bill_No, Cust_Code, Cust_Name, EmailId, Mobile_No, Credit_Limit, LO_Date, Comments, Location, Session, Firm)
            VALUES (@POS_Code, @DPOS, @Bill_No, @Cust_Code, @Cust_Name, @EmailId, @Mobile_No, NULLIF(@Credit_Limit, ''), @LO_Date, @Comments, @Location, @Session, @Firm)
    ELSE IF @Action = 'CUSTBILLUPDATE'
        UPDATE APOS_CustBill SET Cust_Code = @Cust_Code, Cust_Name = @Cust_Name, Comments = @Comments, DPOS = @DPOS
            WHERE Bill_No = @Bill_No AND POS_Code = @POS_Code AND Location = @Location AND Session = @Session AND Firm = @Firm
END
GO

-- Callers: OrderBooking.SaveOrder.cs, POSBilling.SaveBill.cs, BillModify.ReferralPoints.cs, BillModify.SaveBill.cs, BillModify.VoidBillAndRedeemPoints.cs
CREATE PROCEDURE CUSTOMERRECORD
    @Action nvarchar(500),
    @Cust_Code nvarchar(500),
    @Title nvarchar(500) = NULL,
    @Cust_Name nvarchar(500) = NULL,
    @Cust_City nvarchar(500) = NULL,
    @Cust_TINNO nvarchar(500) = NULL,
    @Cust_Source nvarchar(500) = NULL,
    @Cust_MobileNo nvarchar(500) = NULL,
    @Cust_Identifier nvarchar(500) = NULL,
    @Cust_DOBTYPE nvarchar(500) = NULL,
    @DefCust nvarchar(500) = NULL,
    @DueDays int = NULL,
    @Cust_SMS int = NULL,
    @Cust_PMBNo int = NULL,
    @Cust_Status nvarchar(500) = NULL,
    @Location nvarchar(500) = NULL,
    @Session nvarchar(500) = NULL,
    @POS_Code nvarchar(500) = NULL,
    @DPOS nvarchar(500) = NULL,
    @Member_Type nvarchar(500) = NULL,
    @AD nvarchar(500) = NULL,
    @Value nvarchar(500) = NULL,
    @Point nvarchar(500) = NULL,
    @Previous_Value nvarchar(500) = NULL,
    @Cust_Credit nvarchar(500) = NULL,
    @Cust_EmailId nvarchar(500) = NULL,
    @PreviousPoint nvarchar(500) = NULL
AS
BEGIN
    -- CUSTINSERT / CUSTORDERINSERT / CONSCUSTINSERT add the customer (or consignee) typed on a bill or
    -- order; CUSTUPDATE, CUSTORDERUPDATE and CONCUSTUPDATE rewrite the fields the form shows (CUSTUPDATE
    -- also the card value, points and points before this bill); PBREFCUSTUPDATE sets a customer's points.
    -- @Location and @Session are passed but the customer master has no such columns.
    IF @Action = 'CUSTINSERT'
        INSERT INTO APOS_Customer (Cust_Code, Cust_Source, Title, Cust_Name, Cust_Credit, Cust_City, Cust_EmailId, Cust_MobileNo, Cust_Identifier, Cust_TINNO, Cust_DOBTYPE, DefCust, DueDays, Cust_SMS, Cust_PMBNo, Cust_Status, POS_Code, DPOS, Member_Type, AD, Value, Point, Previous_Value)
            VALUES (@Cust_Code, @Cust_Source, @Title, @Cust_Name, NULLIF(@Cust_Credit, ''), @Cust_City, @Cust_EmailId, @Cust_MobileNo, @Cust_Identifier, @Cust_TINNO, @Cust_DOBTYPE, @DefCust, NULLIF(@DueDays, ''), @Cust_SMS, @Cust_PMBNo, @Cust_Status, @POS_Code, @DPOS, @Member_Type, @AD, NULLIF(@Value, ''), NULLIF(@Point, ''), NULLIF(@Previous_Value, ''))
    ELSE IF @Action = 'CUSTORDERINSERT'
        INSERT INTO APOS_Customer (Cust_Code, Cust_Source, Title, Cust_Name, Cust_City, Cust_MobileNo, Cust_Identifier, Cust_TINNO, Cust_DOBTYPE, DefCust, DueDays, Cust_SMS, Cust_PMBNo, Cust_Status, POS_Code, DPOS, Member_Type, AD, Value, Point, Previous_Value)
            VALUES (@Cust_Code, @Cust_Source, @Title, @Cust_Name, @Cust_City, @Cust_MobileNo, @Cust_Identifier, @Cust_TINNO, @Cust_DOBTYPE, @DefCust, NULLIF(@DueDays, ''), @Cust_SMS, @Cust_PMBNo, @Cust_Status, @POS_Code, @DPOS, @Member_Type, @AD, NULLIF(@Value, ''), NULLIF(@Point, ''), NULLIF(@Previous_Value, ''))
    ELSE IF @Action = 'CONSCUSTINSERT'
        INSERT INTO APOS_Customer (Cust_Code, Cust_Source, Title, Cust_Name, Cust_EmailId, Cust_MobileNo, Cust_TINNO, Cust_DOBTYPE, DefCust, DueDays, Cust_SMS, Cust_PMBNo, Cust_Status, POS_Code, DPOS, Member_Type, AD, Value, Point, Previous_Value)
            VALUES (@Cust_Code, @Cust_Source, @Title, @Cust_Name, @Cust_EmailId, @Cust_MobileNo, @Cust_TINNO, @Cust_DOBTYPE, @DefCust, NULLIF(@DueDays, ''), @Cust_SMS, @Cust_PMBNo, @Cust_Status, @POS_Code, @DPOS, @Member_Type, @AD, NULLIF(@Value, ''), NULLIF(@Point, ''), NULLIF(@Previous_Value, ''))
    ELSE IF @Action = 'CUSTUPDATE'
        UPDATE APOS_Customer SET Title = @Title, Cust_Name = @Cust_Name, Cust_Credit = NULLIF(@Cust_Credit, ''), Cust_City = @Cust_City, Cust_EmailId = @Cust_EmailId, Cust_TINNO = @Cust_TINNO, Member_Type = @Member_Type, Value = NULLIF(@Value, ''), Point = NULLIF(@Point, ''), PreviousPoint = NULLIF(@PreviousPoint, '')
            WHERE Cust_Code = @Cust_Code
    ELSE IF @Action = 'CUSTORDERUPDATE'
        UPDATE APOS_Customer SET Title = @Title, Cust_Name = @Cust_Name, Cust_City = @Cust_City, Cust_TINNO = @Cust_TINNO
            WHERE Cust_Code = @Cust_Code
    ELSE IF @Action = 'CONCUSTUPDATE'
        UPDATE APOS_Customer SET Title = @Title, Cust_Name = @Cust_Name, Cust_EmailId = @Cust_EmailId, Cust_TINNO = @Cust_TINNO
            WHERE Cust_Code = @Cust_Code
    ELSE IF @Action = 'PBREFCUSTUPDATE'
        UPDATE APOS_Customer SET Point = NULLIF(@Point, ''), PreviousPoint = NULLIF(@PreviousPoint, '')
            WHERE Cust_Code = @Cust_Code
END
GO

-- Callers: POSBilling.QrCouponAndSms.cs
CREATE PROCEDURE PNTSMSRECORD
    @MobileNo nvarchar(500),
    @smstext nvarchar(500),
    @CUSTCARD nvarchar(500),
    @CURRPOINT nvarchar(500),
    @TOTALPOINT nvarchar(500),
    @DPOS nvarchar(500),
    @sResponse nvarchar(500)
AS
BEGIN
    -- Keeps the points message written for a carded customer after a bill, with its date.
    INSERT INTO APOS_PointSMS (MobileNo, smstext, CUSTCARD, CURRPOINT, TOTALPOINT, DPOS, sResponse, SMSDate)
        VALUES (@MobileNo, @smstext, @CUSTCARD, @CURRPOINT, @TOTALPOINT, @DPOS, @sResponse, GETDATE())
END
GO

-- Callers: CustomerProfile.MembershipAndDelete.cs
CREATE PROCEDURE SP_OPNBAL_MASTER
    @Action nvarchar(500),
    @OpnType nvarchar(500),
    @OpnSCCode nvarchar(500),
    @OpnBalType nvarchar(500) = NULL,
    @OpnBal decimal(18,2) = NULL,
    @OpnSession nvarchar(500),
    @OpnFirm nvarchar(500),
    @result varchar(50) = NULL OUTPUT
AS
BEGIN
    -- Action 1 keeps the opening balance of a customer (or supplier) for the session, replacing the one
    -- already kept; Action 2 deletes it when the customer is deleted.
    IF @Action = '1'
    BEGIN
        IF EXISTS (SELECT OpnSCCode FROM AUTO_OpeningBalance WHERE OpnType = @OpnType AND OpnSCCode = @OpnSCCode AND OpnSession = @OpnSession AND OpnFirm = @OpnFirm)
            UPDATE AUTO_OpeningBalance SET OpnBalType = @OpnBalType, OpnBal = @OpnBal
                WHERE OpnType = @OpnType AND OpnSCCode = @OpnSCCode AND OpnSession = @OpnSession AND OpnFirm = @OpnFirm
        ELSE
            INSERT INTO AUTO_OpeningBalance (OpnType, OpnSCCode, OpnBalType, OpnBal, OpnSession, OpnFirm)
                VALUES (@OpnType, @OpnSCCode, @OpnBalType, @OpnBal, @OpnSession, @OpnFirm)
        SET @result = 'Saved'
    END
    ELSE IF @Action = '2'
    BEGIN
        DELETE FROM AUTO_OpeningBalance WHERE OpnType = @OpnType AND OpnSCCode = @OpnSCCode AND OpnSession = @OpnSession AND OpnFirm = @OpnFirm
        SET @result = 'Deleted'
    END
END
GO

-- Stored procedures that the program calls, part 5: settings, searches, messages and reports.

-- Callers: SALERETURN.cs, GSTOUTPUTREPORT.cs, CreateDeleteSession.cs, ListofUser.Load.cs, OrderBooking.AddItem.cs, BillModify.Load.cs, MonthlySaleReport.cs, SALERETURN.AddItem.cs, OrderBooking.Load.cs, POSBilling.Setup.cs, TransferIssue.cs, BillingItemHistory.cs, Transfer_Receipt.cs, Wastage.cs, ReturnForm.cs, POSBilling.Load.cs, MonthlyCreditNote.cs, CustomerMembershipItemSaleReport.cs, BILLMISMATCH.cs, BillOperation.cs
CREATE PROCEDURE ATTRIBUTESRECORD
    @Attributes nvarchar(200),
    @Machine_Name nvarchar(200),
    @Firm nvarchar(100)
AS
BEGIN
    -- The setting row of this machine and firm; callers read its Active column ("True"/"False").
    SELECT Attributes, Active, Machine_Name, Firm FROM APOS_Attributes
        WHERE Attributes = @Attributes AND Machine_Name = @Machine_Name AND Firm = @Firm
END
GO

-- Callers: OrderBooking.CustomerLookup.cs, POSBilling.ContactAndPassValues.cs
CREATE PROCEDURE CUSTMOBILECARDSEARCH
    @Action nvarchar(20),
    @Cust_Code nvarchar(50) = NULL,
    @Cust_CardMobileNo nvarchar(50) = NULL,
    @Cust_Status nvarchar(20),
    @GTitle varchar(20) = NULL OUTPUT,
    @GCust_Name varchar(120) = NULL OUTPUT,
    @GCust_Code varchar(20) = NULL OUTPUT,
    @GCust_MobileNo varchar(20) = NULL OUTPUT,
    @GCust_Identifier varchar(20) = NULL OUTPUT,
    @GCust_TINNO varchar(20) = NULL OUTPUT,
    @GCust_EmailId varchar(100) = NULL OUTPUT,
    @GCust_City varchar(80) = NULL OUTPUT,
    @GValue varchar(20) = NULL OUTPUT,
    @GPoint varchar(20) = NULL OUTPUT,
    @GMember_Type varchar(25) = NULL OUTPUT,
    @GAD varchar(10) = NULL OUTPUT,
    @GCust_StateType varchar(25) = NULL OUTPUT,
    @GCust_SalePerson varchar(60) = NULL OUTPUT,
    @TEXTRETURN varchar(35) = NULL OUTPUT
AS
BEGIN
    -- Finds a customer whose status is not @Cust_Status ("InActive"): CUSTMBCODE by code and by mobile
    -- or card number together, CUSTCODE by code, CUSTMOBILE by mobile or card number. Found: the fields
    -- come back and @TEXTRETURN stays empty. Not found: @TEXTRETURN holds the message.
    DECLARE @Code nvarchar(50)
    SET @TEXTRETURN = NULL
    IF @Action = 'CUSTMBCODE'
        SELECT TOP 1 @Code = Cust_Code FROM APOS_Customer
            WHERE Cust_Code = @Cust_Code AND (Cust_MobileNo = @Cust_CardMobileNo OR Cust_Identifier = @Cust_CardMobileNo)
            AND ISNULL(Cust_Status, '') <> @Cust_Status
    ELSE IF @Action = 'CUSTCODE'
        SELECT TOP 1 @Code = Cust_Code FROM APOS_Customer
            WHERE Cust_Code = @Cust_Code AND ISNULL(Cust_Status, '') <> @Cust_Status
    ELSE IF @Action = 'CUSTMOBILE'
        SELECT TOP 1 @Code = Cust_Code FROM APOS_Customer
            WHERE (Cust_MobileNo = @Cust_CardMobileNo OR Cust_Identifier = @Cust_CardMobileNo)
            AND ISNULL(Cust_Status, '') <> @Cust_Status
    IF @Code IS NULL
    BEGIN
        SET @TEXTRETURN = 'Customer Not Found'
        RETURN
    END
    SELECT TOP 1 @GTitle = Title, @GCust_Name = Cust_Name, @GCust_Code = Cust_Code, @GCust_MobileNo = Cust_MobileNo,
            @GCust_Identifier = Cust_Identifier, @GCust_TINNO = Cust_TINNO, @GCust_EmailId = Cust_EmailId,
            @GCust_City = Cust_City, @GValue = Value, @GPoint = Point, @GMember_Type = Member_Type, @GAD = AD,
            @GCust_StateType = Cust_StateType, @GCust_SalePerson = Cust_SalePerson
        FROM APOS_Customer WHERE Cust_Code = @Code
END
GO

-- Callers: POSBilling.Setup.cs, OrderBooking.CustomerLookup.cs
CREATE PROCEDURE CUSTOMERDEFAULTSELECT
    @Action nvarchar(20),
    @DefCust nvarchar(10),
    @Cust_Status nvarchar(20),
    @GCust_Code varchar(20) = NULL OUTPUT,
    @GCust_MobileNo varchar(20) = NULL OUTPUT,
    @TEXTRETURN varchar(35) = NULL OUTPUT
AS
BEGIN
    -- BILLDEFCUST: the default customer (DefCust = "Y") that is not "InActive". Not found: @TEXTRETURN
    -- holds the message.
    SET @TEXTRETURN = NULL
    IF @Action = 'BILLDEFCUST'
        SELECT TOP 1 @GCust_Code = Cust_Code, @GCust_MobileNo = Cust_MobileNo FROM APOS_Customer
            WHERE DefCust = @DefCust AND ISNULL(Cust_Status, '') <> @Cust_Status
    IF @GCust_Code IS NULL
        SET @TEXTRETURN = 'Default Customer Not Found'
END
GO

-- Callers: CustomerProfile.Save.cs
CREATE PROCEDURE CUSTOMERDEFAULTUPDATE
    @Action nvarchar(20),
    @DefaultCust nvarchar(50) = NULL
AS
BEGIN
    -- DEFAULTUPDATE: the customer chosen as default gets DefCust "Y", every other customer "N".
    IF @Action = 'DEFAULTUPDATE'
    BEGIN
        UPDATE APOS_Customer SET DefCust = 'N' WHERE DefCust = 'Y' AND Cust_Code <> ISNULL(@DefaultCust, '')
        UPDATE APOS_Customer SET DefCust = 'Y' WHERE Cust_Code = @DefaultCust
    END
END
GO

-- Callers: POSBilling.RowPickAndItemSearch.cs, SALERETURN.RowPickAndItemLookup.cs, OrderBooking.KeyHandlersAndItemLookup.cs, POSBilling.CustomerAndItemCode.cs, SALERETURN.RowSelection.cs, BillModify.ItemLookup.cs, BillModify.RowPickAndItemSearch.cs
CREATE PROCEDURE ITEMCODEBILLINGSEARCH
    @Item_Code nvarchar(150),
    @BarCode nvarchar(150) = NULL,
    @Short_Code nvarchar(150) = NULL,
    @Description nvarchar(150) = NULL,
    @EANCode nvarchar(150) = NULL,
    @Active nvarchar(10),
    @POS_Code nvarchar(50),
    @Firm nvarchar(100),
    @ICODE varchar(20) = NULL OUTPUT,
    @TEXTRETURN varchar(35) = NULL OUTPUT
AS
BEGIN
    -- The typed text may be the item code, barcode, short code, EAN code or description of an active
    -- item of this POS code; @ICODE returns its item code. Not found: @TEXTRETURN holds the message.
    DECLARE @Code nvarchar(50)
    SET @TEXTRETURN = NULL
    SELECT TOP 1 @Code = Item_Code FROM APOS_Item_Master
        WHERE Item_Code = @Item_Code AND Active = @Active AND POS_Code = @POS_Code AND Firm = @Firm
    IF @Code IS NULL
        SELECT TOP 1 @Code = APOS_Item_Master.Item_Code FROM APOS_Item_Master
            INNER JOIN APOS_PurchaseMaster ON APOS_Item_Master.Item_Code = APOS_PurchaseMaster.Item_Code AND APOS_Item_Master.Firm = APOS_PurchaseMaster.Firm
            WHERE (APOS_PurchaseMaster.BarCode = @BarCode OR APOS_PurchaseMaster.Short_Code = @Short_Code OR APOS_PurchaseMaster.EANCode = @EANCode)
            AND APOS_Item_Master.Active = @Active AND APOS_Item_Master.POS_Code = @POS_Code AND APOS_Item_Master.Firm = @Firm
    IF @Code IS NULL
        SELECT TOP 1 @Code = Item_Code FROM APOS_Item_Master
            WHERE Description = @Description AND Active = @Active AND POS_Code = @POS_Code AND Firm = @Firm
    IF @Code IS NULL
        SET @TEXTRETURN = 'Item Not Found'
    ELSE
        SET @ICODE = @Code
END
GO

-- Callers: POSBilling.RowPickAndItemSearch.cs
CREATE PROCEDURE ICCHANGEDITEMTAX
    @Action nvarchar(20),
    @StateType nvarchar(20) = NULL,
    @Item_Code nvarchar(50),
    @POS_Code nvarchar(50),
    @Firm nvarchar(100),
    @GETSALETAX varchar(20) = NULL OUTPUT,
    @GETPURCHASETAX varchar(20) = NULL OUTPUT,
    @GETUOM varchar(20) = NULL OUTPUT,
    @GETALTERUOM varchar(20) = NULL OUTPUT,
    @GETIMACTALTUOM bit = NULL OUTPUT,
    @GETCONVERSIONUNIT decimal(18,2) = NULL OUTPUT
AS
BEGIN
    -- PBITEMTAX: the item's sale and purchase tax codes and its units. Without an item row the purchase
    -- tax is "NT" (no tax) and there is no alternate unit, as src/BillModify.RowPickAndItemSearch.cs does it by hand.
    SET @GETPURCHASETAX = 'NT'
    SET @GETIMACTALTUOM = 0
    SET @GETCONVERSIONUNIT = 0
    IF @Action <> 'PBITEMTAX'
        RETURN
    SELECT TOP 1 @GETSALETAX = Tax, @GETPURCHASETAX = Purchase_Tax, @GETUOM = UOM, @GETALTERUOM = IMAlterUOM,
            @GETIMACTALTUOM = ISNULL(IMActAltUOM, 0), @GETCONVERSIONUNIT = ISNULL(IMUnitConversion, 0)
        FROM APOS_Item_Master WHERE Item_Code = @Item_Code AND POS_Code = @POS_Code AND Firm = @Firm
END
GO

-- Callers: POSBilling.RowPickAndItemSearch.cs
CREATE PROCEDURE ICCHANGEDPUROPN
    @Action nvarchar(20),
    @GETLPCOST nvarchar(10) = NULL,
    @PURCHASETAX nvarchar(20) = NULL,
    @Item_Code nvarchar(50),
    @Location nvarchar(100),
    @Firm nvarchar(100),
    @GETPURCHASECOST varchar(20) = NULL OUTPUT,
    @GETPURCHASECOSTLP varchar(20) = NULL OUTPUT,
    @GETQOH varchar(20) = NULL OUTPUT,
    @GETFREEQTY varchar(20) = NULL OUTPUT,
    @GETDISCTYPE varchar(20) = NULL OUTPUT,
    @GETMRP varchar(20) = NULL OUTPUT,
    @GETRACKLOCATION varchar(22) = NULL OUTPUT,
    @GETSUPPCODE varchar(22) = NULL OUTPUT,
    @GETOPENRATE varchar(22) = NULL OUTPUT,
    @GETPRODUCTIMAGE varbinary(8000) = NULL OUTPUT,
    @result varchar(50) = NULL OUTPUT
AS
BEGIN
    -- PBPUROPN: cost, landed cost, stock and purchase details of the item at this location. The landed
    -- cost is the last purchase cost when @GETLPCOST is "Y" and one is kept; otherwise the purchase
    -- cost less its discount (PMRD, percent when PMRDDISC is "P", else amount) plus the purchase tax
    -- (the first run of digits in @PURCHASETAX; "NT" or none adds no tax, and with no tax code at all
    -- the plain cost is kept), as src/BillModify.RowPickAndItemSearch.cs works it out by hand.
    DECLARE @Cost decimal(18,2), @CostLP decimal(18,2), @DiscType nvarchar(10), @Disc decimal(18,2)
    DECLARE @LP decimal(18,4), @Tax nvarchar(20), @i int, @c nchar(1)
    SET @result = NULL
    IF @Action <> 'PBPUROPN'
        RETURN
    IF NOT EXISTS (SELECT Item_Code FROM APOS_PurchaseMaster WHERE Item_Code = @Item_Code AND Location = @Location AND Firm = @Firm)
    BEGIN
        SET @result = 'Item Not Found'
        RETURN
    END
    SELECT TOP 1 @Cost = Purchase_Cost, @CostLP = Purchase_CostLP, @DiscType = PMRDDISC, @Disc = PMRD,
            @GETQOH = CAST(QOH AS varchar(20)), @GETFREEQTY = CAST(Free_Qty AS varchar(20)), @GETDISCTYPE = Disc_Type,
            @GETMRP = CAST(MRP AS varchar(20)), @GETRACKLOCATION = RackLocation, @GETSUPPCODE = Supplier_Code,
            @GETOPENRATE = OpnRate, @GETPRODUCTIMAGE = PRDIMAGE
        FROM APOS_PurchaseMaster WHERE Item_Code = @Item_Code AND Location = @Location AND Firm = @Firm
    SET @GETPURCHASECOST = CAST(@Cost AS varchar(20))
    SET @GETPURCHASECOSTLP = CAST(@Cost AS varchar(20))
    IF @GETLPCOST = 'Y' AND @CostLP IS NOT NULL
        SET @GETPURCHASECOSTLP = CAST(@CostLP AS varchar(20))
    ELSE IF @Cost IS NOT NULL AND ISNULL(@PURCHASETAX, '') <> ''
    BEGIN
        SET @LP = @Cost
        IF @Disc IS NOT NULL
        BEGIN
            IF @DiscType = 'P'
                SET @LP = @LP - @LP * @Disc / 100
            ELSE
                SET @LP = @LP - @Disc
        END
        IF @PURCHASETAX <> 'NT'
        BEGIN
            SET @Tax = ''
            SET @i = 1
            WHILE @i <= LEN(@PURCHASETAX)
            BEGIN
                SET @c = SUBSTRING(@PURCHASETAX, @i, 1)
                IF @c >= '0' AND @c <= '9'
                    SET @Tax = @Tax + @c
                ELSE IF LEN(@Tax) > 0
                    SET @i = LEN(@PURCHASETAX)
                SET @i = @i + 1
            END
            IF LEN(@Tax) > 0
                SET @LP = @LP + @LP * CAST(@Tax AS decimal(18,4)) / 100
        END
        SET @GETPURCHASECOSTLP = CAST(CAST(@LP AS decimal(18,2)) AS varchar(20))
    END
END
GO

-- Callers: POSBilling.ItemDetails.cs
CREATE PROCEDURE ICLEAVEITEMDET
    @Action nvarchar(20),
    @StateType nvarchar(20) = NULL,
    @Item_Code nvarchar(50),
    @POS_Code nvarchar(50),
    @Firm nvarchar(100),
    @GETDESCRIPTION nvarchar(150) = NULL OUTPUT,
    @GETSALETAX varchar(20) = NULL OUTPUT,
    @GETRATE varchar(20) = NULL OUTPUT,
    @GETUOM varchar(20) = NULL OUTPUT,
    @GETALTERUOM varchar(20) = NULL OUTPUT,
    @GETIMACTALTUOM bit = NULL OUTPUT,
    @GETCONVERSIONUNIT decimal(18,2) = NULL OUTPUT,
    @GETOPENRATE varchar(10) = NULL OUTPUT,
    @GETQTYSUBITEM varchar(20) = NULL OUTPUT,
    @GETITEMCATEGORY nvarchar(80) = NULL OUTPUT,
    @GETITEMGROUP nvarchar(80) = NULL OUTPUT,
    @GETEXPIRYDATE date = NULL OUTPUT,
    @GETACTIVE varchar(10) = NULL OUTPUT,
    @result varchar(50) = NULL OUTPUT
AS
BEGIN
    -- PBITEMDET: the item master row of this POS code. Not found: @result holds the message.
    SET @result = NULL
    IF @Action <> 'PBITEMDET' OR NOT EXISTS (SELECT Item_Code FROM APOS_Item_Master WHERE Item_Code = @Item_Code AND POS_Code = @POS_Code AND Firm = @Firm)
    BEGIN
        SET @result = 'Item Not Found'
        RETURN
    END
    SELECT TOP 1 @GETDESCRIPTION = Description, @GETSALETAX = Tax, @GETRATE = CAST(Rate AS varchar(20)), @GETUOM = UOM,
            @GETALTERUOM = IMAlterUOM, @GETIMACTALTUOM = ISNULL(IMActAltUOM, 0), @GETCONVERSIONUNIT = ISNULL(IMUnitConversion, 0),
            @GETOPENRATE = Open_Rate, @GETQTYSUBITEM = CAST(Qty_SubItem AS varchar(20)), @GETITEMCATEGORY = Item_Category,
            @GETITEMGROUP = Item_Group, @GETEXPIRYDATE = Expiry_Date, @GETACTIVE = Active
        FROM APOS_Item_Master WHERE Item_Code = @Item_Code AND POS_Code = @POS_Code AND Firm = @Firm
END
GO

-- Callers: POSBilling.ItemDetails.cs
CREATE PROCEDURE ICLEAVEPURITEM
    @Action nvarchar(20),
    @Item_Code nvarchar(50),
    @Location nvarchar(100),
    @Firm nvarchar(100),
    @GETFQOH varchar(20) = NULL OUTPUT,
    @GETQOH varchar(20) = NULL OUTPUT,
    @GETFREEQTY varchar(20) = NULL OUTPUT,
    @GETEXPIRE varchar(10) = NULL OUTPUT,
    @GETPURCHASECOST varchar(20) = NULL OUTPUT,
    @GETITYPE varchar(10) = NULL OUTPUT,
    @GETPRODUCTIMAGE varbinary(8000) = NULL OUTPUT,
    @GETCESSPER varchar(20) = NULL OUTPUT,
    @GETREORDERLEVEL varchar(20) = NULL OUTPUT,
    @GETMRP varchar(20) = NULL OUTPUT,
    @GETDISCTYPE varchar(20) = NULL OUTPUT,
    @GETSERIALNO bit = NULL OUTPUT,
    @GETSERIALNOGRP bit = NULL OUTPUT,
    @result varchar(50) = NULL OUTPUT
AS
BEGIN
    -- PBPURITEM: stock and purchase details of the item at this location (empty stock figures come back
    -- as 0, since the caller converts them). Not found: @result holds the message.
    SET @result = NULL
    IF @Action <> 'PBPURITEM' OR NOT EXISTS (SELECT Item_Code FROM APOS_PurchaseMaster WHERE Item_Code = @Item_Code AND Location = @Location AND Firm = @Firm)
    BEGIN
        SET @result = 'Item Not Found'
        RETURN
    END
    SELECT TOP 1 @GETFQOH = CAST(ISNULL(FQOH, 0) AS varchar(20)), @GETQOH = CAST(ISNULL(QOH, 0) AS varchar(20)),
            @GETFREEQTY = CAST(ISNULL(Free_Qty, 0) AS varchar(20)), @GETEXPIRE = Expire,
            @GETPURCHASECOST = CAST(Purchase_Cost AS varchar(20)), @GETITYPE = ITYPE, @GETPRODUCTIMAGE = PRDIMAGE,
            @GETCESSPER = CAST(CessPer AS varchar(20)), @GETREORDERLEVEL = CAST(ReOrder_Level AS varchar(20)),
            @GETMRP = CAST(MRP AS varchar(20)), @GETDISCTYPE = Disc_Type, @GETSERIALNO = ISNULL(SerialNo, 0),
            @GETSERIALNOGRP = ISNULL(SerialNoGrp, 0)
        FROM APOS_PurchaseMaster WHERE Item_Code = @Item_Code AND Location = @Location AND Firm = @Firm
END
GO

-- Callers: POSBilling.ClearAndMrpStock.cs
CREATE PROCEDURE ICMRPCHANGEDMRPINFO
    @Action nvarchar(20),
    @GETLPCOST nvarchar(10) = NULL,
    @PURCHASETAX nvarchar(20) = NULL,
    @MRP nvarchar(40),
    @Item_Code nvarchar(50),
    @POS_Code nvarchar(50),
    @Location nvarchar(100),
    @Firm nvarchar(100),
    @GETQOH varchar(20) = NULL OUTPUT,
    @GETFREEQTY varchar(20) = NULL OUTPUT,
    @GETPURCHASECOST varchar(20) = NULL OUTPUT,
    @GETPURCHASECOSTLP varchar(20) = NULL OUTPUT,
    @GETEXPIRYDATE varchar(20) = NULL OUTPUT,
    @GETRATEF varchar(20) = NULL OUTPUT,
    @result varchar(50) = NULL OUTPUT
AS
BEGIN
    -- PBMRPINFO: stock, cost, expiry and first rate of the item's row at this MRP (APOS_TempRate); the
    -- landed cost is worked out as in ICCHANGEDPUROPN. Not found: @result holds the message.
    DECLARE @Cost decimal(18,2), @CostLP decimal(18,2), @DiscType nvarchar(10), @Disc decimal(18,2)
    DECLARE @LP decimal(18,4), @Tax nvarchar(20), @i int, @c nchar(1), @Found int
    SET @result = NULL
    SET @Found = 0
    IF @Action = 'PBMRPINFO'
        SELECT TOP 1 @Found = 1, @Cost = Pur_Cost, @CostLP = Pur_CostLP, @DiscType = PMRDDISC, @Disc = PMRD,
                @GETQOH = CAST(ISNULL(QOH, 0) AS varchar(20)), @GETFREEQTY = CAST(ISNULL(Free_Qty, 0) AS varchar(20)),
                @GETEXPIRYDATE = CONVERT(varchar(20), Expiry_Date, 120), @GETRATEF = CAST(Rate_F AS varchar(20))
            FROM APOS_TempRate
            WHERE Item_Code = @Item_Code AND POS_Code = @POS_Code AND Location = @Location AND Firm = @Firm
            AND MRP = CAST(ISNULL(NULLIF(@MRP, ''), '0') AS decimal(18,2))
    IF @Found = 0
    BEGIN
        SET @result = 'MRP Not Found'
        RETURN
    END
    SET @GETPURCHASECOST = CAST(@Cost AS varchar(20))
    SET @GETPURCHASECOSTLP = CAST(@Cost AS varchar(20))
    IF @GETLPCOST = 'Y' AND @CostLP IS NOT NULL
        SET @GETPURCHASECOSTLP = CAST(@CostLP AS varchar(20))
    ELSE IF @Cost IS NOT NULL AND ISNULL(@PURCHASETAX, '') <> ''
    BEGIN
        SET @LP = @Cost
        IF @Disc IS NOT NULL
        BEGIN
            IF @DiscType = 'P'
                SET @LP = @LP - @LP * @Disc / 100
            ELSE
                SET @LP = @LP - @Disc
        END
        IF @PURCHASETAX <> 'NT'
        BEGIN
            SET @Tax = ''
            SET @i = 1
            WHILE @i <= LEN(@PURCHASETAX)
            BEGIN
                SET @c = SUBSTRING(@PURCHASETAX, @i, 1)
                IF @c >= '0' AND @c <= '9'
                    SET @Tax = @Tax + @c
                ELSE IF LEN(@Tax) > 0
                    SET @i = LEN(@PURCHASETAX)
                SET @i = @i + 1
            END
            IF LEN(@Tax) > 0
                SET @LP = @LP + @LP * CAST(@Tax AS decimal(18,4)) / 100
        END
        SET @GETPURCHASECOSTLP = CAST(CAST(@LP AS decimal(18,2)) AS varchar(20))
    END
END
GO

-- Callers: POSBilling.ItemDetails.cs
CREATE PROCEDURE ICLEAVEUOM
    @Action nvarchar(20),
    @UOM_Code nvarchar(50),
    @GETDECIMALPLACE varchar(20) = NULL OUTPUT,
    @result varchar(50) = NULL OUTPUT
AS
BEGIN
    -- PBUOM: the number of decimal places of the unit. Not found: @result holds the message.
    SET @result = NULL
    IF @Action = 'PBUOM'
        SELECT TOP 1 @GETDECIMALPLACE = CAST(Decimal_Place AS varchar(20)) FROM AUTO_UOM WHERE UOM_Code = @UOM_Code
    IF @GETDECIMALPLACE IS NULL
        SET @result = 'UOM Not Found'
END
GO

-- Callers: OrderBooking.PrintAndReset.cs, BillModify.BillCalculate.cs
CREATE PROCEDURE SP_BILLPAPERTYPE_MASTER
    @BillType nvarchar(50),
    @PaperType varchar(13) = NULL OUTPUT,
    @PrintType varchar(15) = NULL OUTPUT,
    @TEXTRETURN varchar(35) = NULL OUTPUT
AS
BEGIN
    -- The paper and print type of a bill or order format (e.g. "GA4-B1"), from AUTO_BillType. Not found:
    -- @TEXTRETURN holds the message.
    SET @TEXTRETURN = NULL
    SELECT TOP 1 @PaperType = PaperType, @PrintType = PrintType FROM AUTO_BillType WHERE BillType = @BillType
    IF @PaperType IS NULL
        SET @TEXTRETURN = 'Bill Type Not Found'
END
GO

-- Callers: POSBilling.Setup.cs
CREATE PROCEDURE SP_EDSELECT
    @Action nvarchar(30),
    @EDType nvarchar(30),
    @MName nvarchar(200),
    @Firm nvarchar(100),
    @ActivatePD bit = NULL OUTPUT,
    @ActivateCD bit = NULL OUTPUT,
    @MsgL1 nvarchar(45) = NULL OUTPUT,
    @MsgL2 nvarchar(45) = NULL OUTPUT,
    @SetDefault bit = NULL OUTPUT,
    @ComPort varchar(15) = NULL OUTPUT,
    @CodePage varchar(12) = NULL OUTPUT,
    @ScreenNo int = NULL OUTPUT,
    @POSScreenDisplay bit = NULL OUTPUT,
    @BillQRDisplay bit = NULL OUTPUT,
    @DefaultScreenDisplay bit = NULL OUTPUT,
    @StartSequence int = NULL OUTPUT,
    @EndSequence int = NULL OUTPUT,
    @OutputString nvarchar(45) = NULL OUTPUT,
    @CommParameterSetting varchar(45) = NULL OUTPUT,
    @SerialPort varchar(20) = NULL OUTPUT,
    @TEXTRETURN varchar(35) = NULL OUTPUT
AS
BEGIN
    -- The external display settings ("Pole Display") of this machine and firm. Here the caller reads the
    -- settings only when @TEXTRETURN is not empty, so a found row sets it to "Found".
    SET @TEXTRETURN = NULL
    SELECT TOP 1 @ActivatePD = ActivatePD, @ActivateCD = ActivateCD, @MsgL1 = MsgL1, @MsgL2 = MsgL2, @SetDefault = SetDefault,
            @ComPort = ComPort, @CodePage = CodePage, @ScreenNo = ScreenNo, @POSScreenDisplay = POSScreenDisplay,
            @BillQRDisplay = BillQRDisplay, @DefaultScreenDisplay = DefaultScreenDisplay, @StartSequence = StartSequence,
            @EndSequence = EndSequence, @OutputString = OutputString, @CommParameterSetting = CommParameterSetting,
            @SerialPort = SerialPort, @TEXTRETURN = 'Found'
        FROM AUTO_ExternalDisplay WHERE EDType = @EDType AND MName = @MName AND Firm = @Firm
END
GO

-- Callers: CustomerProfile.TabChange.cs
CREATE PROCEDURE SP_EMPLOYEECHECK
    @EmpName nvarchar(100),
    @DesgName nvarchar(100),
    @Active nvarchar(20),
    @EmpId varchar(20) = NULL OUTPUT,
    @TEXTRETURN varchar(35) = NULL OUTPUT
AS
BEGIN
    -- The typed sales person must be an active employee of that designation; otherwise @TEXTRETURN holds
    -- the message and the caller clears the name.
    SET @TEXTRETURN = NULL
    SELECT TOP 1 @EmpId = Employee_Id FROM AUTO_Employee
        WHERE Employee_Name = @EmpName AND Designation_Name = @DesgName AND Status = @Active
    IF @EmpId IS NULL
        SET @TEXTRETURN = 'Employee Not Found'
END
GO

-- Callers: BillModify.Load.cs, POSBilling.Load.cs, Class/SENDSMSAV.cs
CREATE PROCEDURE CALLDEFAULTMSGTYPE
    @DefMsg nvarchar(10),
    @DEFMSGTYPE varchar(50) = NULL OUTPUT
AS
BEGIN
    -- The message type (e.g. "Text", "Whats App Automation") marked as the default.
    SELECT TOP 1 @DEFMSGTYPE = MessageType FROM APOS_Message WHERE DefMsg = @DefMsg
END
GO

-- Callers: Class/SENDSMSAV.cs, Class/SENDSMS.cs, Class/SENDSPOINT.cs, Class/SENDSMSAMT.cs, Class/SENDSMSRDMPOINT.cs, Class/SENDSMSAMTADMIN.cs, Class/SENDSMSBMAMTADMIN.cs
CREATE PROCEDURE CALLSMSTEXT
    @MessageType nvarchar(50),
    @SMSType nvarchar(100),
    @SMSStatus nvarchar(20),
    @SMSFirm nvarchar(100),
    @SMSText varchar(520) = NULL OUTPUT
AS
BEGIN
    -- The active message template of this kind (e.g. "SMS Bill Amount") for the firm.
    SELECT TOP 1 @SMSText = SMSText FROM AUTO_ConfigureSmsText
        WHERE MessageType = @MessageType AND SMSType = @SMSType AND SMSStatus = @SMSStatus AND SMSFirm = @SMSFirm
END
GO

-- Callers: Class/SENDSMSAV.cs, Class/SENDSMS.cs, Class/SENDSPOINT.cs, Class/SENDSMSAMT.cs, Class/SENDSMSRDMPOINT.cs, Class/SENDSMSAMTADMIN.cs, Class/SENDSMSBMAMTADMIN.cs
CREATE PROCEDURE CALLSMSAPI
    @MessageType nvarchar(50),
    @APIType nvarchar(100),
    @IsEnabled nvarchar(10),
    @SMSAPI varchar(1050) = NULL OUTPUT
AS
BEGIN
    -- The enabled gateway address of this kind; the caller fills in @MobileNo and @Message.
    SELECT TOP 1 @SMSAPI = SMSAPI FROM AUTO_ConfigApi
        WHERE MessageType = @MessageType AND APIType = @APIType AND IsEnabled = @IsEnabled
END
GO

-- Callers: BarCodePrinting.Print.cs
CREATE PROCEDURE INSERTDATAFROMSUBITEMS
    @pairCount int,
    @Firm nvarchar(100)
AS
BEGIN
    -- The labels marked for printing (AUTO_SUBITEM, VPrint '1') are laid out @pairCount across: each
    -- APOS_TEMPSI row holds up to @pairCount labels in its ...1 to ...4 columns, in ID order.
    DECLARE @Id int, @Slot int, @Row int
    IF @pairCount < 1 OR @pairCount > 4
        SET @pairCount = 4
    SET @Slot = 0
    SET @Row = 0
    SELECT @Id = MIN(ID) FROM AUTO_SUBITEM WHERE Firm = @Firm AND VPrint = '1'
    WHILE @Id IS NOT NULL
    BEGIN
        SET @Slot = @Slot + 1
        IF @Slot > @pairCount
            SET @Slot = 1
        IF @Slot = 1
        BEGIN
            SET @Row = @Row + 1
            INSERT INTO APOS_TEMPSI (IROW, ICODECOL1, IDESCCOL1, IPBCODECOL1, IBCODECOL1, IRATECOL1, IMRPCOL1, IBBD1, IPKDDATE1,
                    IBBDNYMD1, IBBDYMD1, IBATCHNO1, IFSSAI1, IWQTY1, IPRNTPKD1, IFIRMCOL1)
                SELECT @Row, Code, Description, BarCode_Print, BarCode, SaleRate, MRP, BBD, PKDDATE, BBDNYMD, BBDYMD, BATCHNO, FSSAI,
                    WQTY, PRNTPKD, Firm
                FROM AUTO_SUBITEM WHERE ID = @Id
        END
        ELSE IF @Slot = 2
            UPDATE APOS_TEMPSI SET IDESCCOL2 = S.Description, IPBCODECOL2 = S.BarCode_Print, IBCODECOL2 = S.BarCode,
                    IRATECOL2 = S.SaleRate, IMRPCOL2 = S.MRP, IBBD2 = S.BBD, IPKDDATE2 = S.PKDDATE, IBBDNYMD2 = S.BBDNYMD,
                    IBBDYMD2 = S.BBDYMD, IBATCHNO2 = S.BATCHNO, IFSSAI2 = S.FSSAI, IWQTY2 = S.WQTY, IPRNTPKD2 = S.PRNTPKD
                FROM APOS_TEMPSI INNER JOIN AUTO_SUBITEM S ON S.ID = @Id
                WHERE APOS_TEMPSI.IROW = @Row AND APOS_TEMPSI.IFIRMCOL1 = @Firm
        ELSE IF @Slot = 3
            UPDATE APOS_TEMPSI SET IDESCCOL3 = S.Description, IPBCODECOL3 = S.BarCode_Print, IBCODECOL3 = S.BarCode,
                    IRATECOL3 = S.SaleRate, IMRPCOL3 = S.MRP, IBBD3 = S.BBD, IPKDDATE3 = S.PKDDATE, IBBDNYMD3 = S.BBDNYMD,
                    IBBDYMD3 = S.BBDYMD, IBATCHNO3 = S.BATCHNO, IFSSAI3 = S.FSSAI, IWQTY3 = S.WQTY, IPRNTPKD3 = S.PRNTPKD
                FROM APOS_TEMPSI INNER JOIN AUTO_SUBITEM S ON S.ID = @Id
                WHERE APOS_TEMPSI.IROW = @Row AND APOS_TEMPSI.IFIRMCOL1 = @Firm
        ELSE
            UPDATE APOS_TEMPSI SET IDESCCOL4 = S.Description, IPBCODECOL4 = S.BarCode_Print, IBCODECOL4 = S.BarCode,
                    IRATECOL4 = S.SaleRate, IMRPCOL4 = S.MRP, IBBD4 = S.BBD, IPKDDATE4 = S.PKDDATE, IBBDNYMD4 = S.BBDNYMD,
                    IBBDYMD4 = S.BBDYMD, IBATCHNO4 = S.BATCHNO, IFSSAI4 = S.FSSAI, IWQTY4 = S.WQTY, IPRNTPKD4 = S.PRNTPKD
                FROM APOS_TEMPSI INNER JOIN AUTO_SUBITEM S ON S.ID = @Id
                WHERE APOS_TEMPSI.IROW = @Row AND APOS_TEMPSI.IFIRMCOL1 = @Firm
        SELECT @Id = MIN(ID) FROM AUTO_SUBITEM WHERE Firm = @Firm AND VPrint = '1' AND ID > @Id
    END
END
GO

-- Callers: TRADINGACCOUNT.cs
CREATE PROCEDURE SP_TRADINGACCOUNT
    @FromDate datetime,
    @ToDate datetime,
    @Firm nvarchar(100),
    @Session nvarchar(50)
AS
BEGIN
    -- The trading account of the period: purchases, sale returns and the direct expenses by day book head
    -- on the debit side, sales on the credit side (cancelled documents left out; the day book heads chosen
    -- as SP_PROFITLOSS chooses them), and the gross profit or loss that balances them.
    DECLARE @Sales decimal(18,2), @Returns decimal(18,2), @Purchases decimal(18,2), @Direct decimal(18,2), @Gross decimal(18,2)
    SELECT @Sales = SUM(ISNULL(Amount, 0)) FROM APOS_BillPrint
        WHERE Date >= @FromDate AND Date < DATEADD(dd, 1, @ToDate) AND ISNULL(Bill_Status, '') <> 'Cancelled' AND Session = @Session AND Firm = @Firm
    SELECT @Returns = SUM(ISNULL(Amount, 0)) FROM APOS_CreditPrint
        WHERE Date >= @FromDate AND Date < DATEADD(dd, 1, @ToDate) AND ISNULL(Bill_Status, '') <> 'Cancelled' AND Session = @Session AND Firm = @Firm
    SELECT @Purchases = SUM(ISNULL(Amount, 0)) FROM APOS_PurchaseEntry
        WHERE Date >= @FromDate AND Date < DATEADD(dd, 1, @ToDate) AND ISNULL(PESTATUS, '') <> 'Cancelled' AND Session = @Session AND Firm = @Firm
    SET @Sales = ISNULL(@Sales, 0)
    SET @Returns = ISNULL(@Returns, 0)
    SET @Purchases = ISNULL(@Purchases, 0)
    CREATE TABLE #T (N int, Particulars nvarchar(100), Debit decimal(18,2), Credit decimal(18,2))
    INSERT INTO #T (N, Particulars, Debit, Credit)
        SELECT 3, APOS_DayBook_Management.DayBook_Head, SUM(ISNULL(APOS_DayBook_Management.Amount, 0)), NULL
        FROM APOS_DayBook_Management INNER JOIN APOS_DayBook_Master ON APOS_DayBook_Management.DayBook_Head = APOS_DayBook_Master.DBHead
        WHERE ISNULL(Status, '') NOT IN ('Cancelled', 'Finished') AND ISNULL(Settlement_Mode, '') <> 'Credit'
            AND Date >= @FromDate AND Date < DATEADD(dd, 1, @ToDate) AND Session = @Session AND Firm = @Firm
            AND APOS_DayBook_Master.DBType IN ('Direct Expense', 'Direct Expenses')
        GROUP BY APOS_DayBook_Management.DayBook_Head
    SELECT @Direct = SUM(Debit) FROM #T
    SET @Gross = @Sales - @Returns - @Purchases - ISNULL(@Direct, 0)
    INSERT INTO #T (N, Particulars, Debit, Credit) VALUES (1, 'Purchases', @Purchases, NULL)
    INSERT INTO #T (N, Particulars, Debit, Credit) VALUES (2, 'Sales Return', @Returns, NULL)
    INSERT INTO #T (N, Particulars, Debit, Credit) VALUES (4, 'Sales', NULL, @Sales)
    IF @Gross >= 0
        INSERT INTO #T (N, Particulars, Debit, Credit) VALUES (5, 'Gross Profit', @Gross, NULL)
    ELSE
        INSERT INTO #T (N, Particulars, Debit, Credit) VALUES (5, 'Gross Loss', NULL, 0 - @Gross)
    SELECT Particulars, Debit, Credit FROM #T ORDER BY N, Particulars
END
GO

-- Callers: PROFITLOSS.cs
CREATE PROCEDURE SP_PROFITLOSS
    @FromDate datetime,
    @ToDate datetime,
    @Firm nvarchar(100),
    @Session nvarchar(50)
AS
BEGIN
    -- The profit and loss account of the period, in four columns: expenses and their amounts, income and
    -- their amounts. The day book heads are placed by their DBType, as the Profit & Loss and Trading Account
    -- reports place them (cancelled, finished and credit entries left out): direct expenses go into the
    -- gross profit or loss of the trading account, indirect expenses and indirect income by head on their
    -- sides; the net profit or loss balances the two sides.
    DECLARE @Sales decimal(18,2), @Returns decimal(18,2), @Purchases decimal(18,2), @Direct decimal(18,2), @Gross decimal(18,2)
    DECLARE @Exp decimal(18,2), @Inc decimal(18,2), @NE int, @NI int, @N int
    SELECT @Sales = SUM(ISNULL(Amount, 0)) FROM APOS_BillPrint
        WHERE Date >= @FromDate AND Date < DATEADD(dd, 1, @ToDate) AND ISNULL(Bill_Status, '') <> 'Cancelled' AND Session = @Session AND Firm = @Firm
    SELECT @Returns = SUM(ISNULL(Amount, 0)) FROM APOS_CreditPrint
        WHERE Date >= @FromDate AND Date < DATEADD(dd, 1, @ToDate) AND ISNULL(Bill_Status, '') <> 'Cancelled' AND Session = @Session AND Firm = @Firm
    SELECT @Purchases = SUM(ISNULL(Amount, 0)) FROM APOS_PurchaseEntry
        WHERE Date >= @FromDate AND Date < DATEADD(dd, 1, @ToDate) AND ISNULL(PESTATUS, '') <> 'Cancelled' AND Session = @Session AND Firm = @Firm
    CREATE TABLE #D (Head nvarchar(100), DBType nvarchar(100), Amt decimal(18,2))
    INSERT INTO #D (Head, DBType, Amt)
        SELECT APOS_DayBook_Management.DayBook_Head, APOS_DayBook_Master.DBType, ISNULL(APOS_DayBook_Management.Amount, 0)
        FROM APOS_DayBook_Management INNER JOIN APOS_DayBook_Master ON APOS_DayBook_Management.DayBook_Head = APOS_DayBook_Master.DBHead
        WHERE ISNULL(Status, '') NOT IN ('Cancelled', 'Finished') AND ISNULL(Settlement_Mode, '') <> 'Credit'
            AND Date >= @FromDate AND Date < DATEADD(dd, 1, @ToDate) AND Session = @Session AND Firm = @Firm
    SELECT @Direct = SUM(Amt) FROM #D WHERE DBType IN ('Direct Expense', 'Direct Expenses')
    SET @Gross = ISNULL(@Sales, 0) - ISNULL(@Returns, 0) - ISNULL(@Purchases, 0) - ISNULL(@Direct, 0)

    CREATE TABLE #E (N int IDENTITY(1,1), Head nvarchar(100), Amt decimal(18,2))
    CREATE TABLE #I (N int IDENTITY(1,1), Head nvarchar(100), Amt decimal(18,2))
    IF @Gross < 0
        INSERT INTO #E (Head, Amt) VALUES ('Gross Loss', 0 - @Gross)
    ELSE
        INSERT INTO #I (Head, Amt) VALUES ('Gross Profit', @Gross)
    INSERT INTO #E (Head, Amt)
        SELECT Head, SUM(Amt) FROM #D WHERE DBType IN ('Indirect Expense', 'Indirect Expenses') GROUP BY Head
    INSERT INTO #I (Head, Amt)
        SELECT Head, SUM(Amt) FROM #D WHERE DBType IN ('Indirect Income', 'InDirect Income') GROUP BY Head
    SELECT @Exp = SUM(Amt) FROM #E
    SELECT @Inc = SUM(Amt) FROM #I
    SET @Exp = ISNULL(@Exp, 0)
    SET @Inc = ISNULL(@Inc, 0)
    IF @Inc >= @Exp
        INSERT INTO #E (Head, Amt) VALUES ('Net Profit', @Inc - @Exp)
    ELSE
        INSERT INTO #I (Head, Amt) VALUES ('Net Loss', @Exp - @Inc)

    CREATE TABLE #R (N int)
    SELECT @NE = COUNT(*) FROM #E
    SELECT @NI = COUNT(*) FROM #I
    SET @N = 1
    WHILE @N <= @NE OR @N <= @NI
    BEGIN
        INSERT INTO #R (N) VALUES (@N)
        SET @N = @N + 1
    END
    SELECT #E.Head AS Expenses, #E.Amt AS ExpenseAmount, #I.Head AS Income, #I.Amt AS IncomeAmount
        FROM #R LEFT JOIN #E ON #E.N = #R.N LEFT JOIN #I ON #I.N = #R.N
        ORDER BY #R.N
END
GO

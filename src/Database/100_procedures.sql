-- Stored procedures that the program calls, part 1: the plan check.
-- The other procedures are in 101_series.sql (number series and points), 102_stock.sql (quantity on
-- hand and bill of materials), 103_records.sql (bill, day book, receipt, customer rows) and
-- 104_lookups.sql (settings, searches and reports).
--
-- The plan values live in AUTO_DBConfig (TOTBILL, TOTSR, ... , PLANTYPE, DF per SESSION and FIRM),
-- the table that src/CreateDeleteSession.SaveSession.cs copies from one session to the next. The project ships
-- no row in it and makes none, so on a fresh database SP_DBCONFIGCHECK hands back nothing, the
-- callers' EDLicense.Decrypt turns that into "", and SP_CHECKDBCONFIG refuses every document.

-- Callers: SALERETURN.cs, OrderBooking.Load.cs, TransferIssue.cs, Transfer_Receipt.cs, Wastage.cs, ReturnForm.cs, POSBilling.Load.cs
CREATE PROCEDURE SP_DBCONFIGCHECK
    @Action nvarchar(20),
    @Session nvarchar(50),
    @Firm nvarchar(100),
    @TN varchar(120) = NULL OUTPUT,
    @PLANTYPE varchar(120) = NULL OUTPUT,
    @DF varchar(120) = NULL OUTPUT
AS
BEGIN
    -- The limit for the caller's kind of document, with the plan type and DF, as the table holds them.
    SET @TN = NULL
    SET @PLANTYPE = NULL
    SET @DF = NULL
    IF @Action = 'Bill'
        SELECT TOP 1 @TN = TOTBILL, @PLANTYPE = PLANTYPE, @DF = DF FROM AUTO_DBConfig WHERE SESSION = @Session AND FIRM = @Firm
    ELSE IF @Action = 'SReturn'
        SELECT TOP 1 @TN = TOTSR, @PLANTYPE = PLANTYPE, @DF = DF FROM AUTO_DBConfig WHERE SESSION = @Session AND FIRM = @Firm
    ELSE IF @Action = 'Order'
        SELECT TOP 1 @TN = TOTORDER, @PLANTYPE = PLANTYPE, @DF = DF FROM AUTO_DBConfig WHERE SESSION = @Session AND FIRM = @Firm
    ELSE IF @Action = 'Issue'
        SELECT TOP 1 @TN = TOTTISSUE, @PLANTYPE = PLANTYPE, @DF = DF FROM AUTO_DBConfig WHERE SESSION = @Session AND FIRM = @Firm
    ELSE IF @Action = 'Receipt'
        SELECT TOP 1 @TN = TOTTRECEIPT, @PLANTYPE = PLANTYPE, @DF = DF FROM AUTO_DBConfig WHERE SESSION = @Session AND FIRM = @Firm
    ELSE IF @Action = 'Wastage'
        SELECT TOP 1 @TN = TOTWAST, @PLANTYPE = PLANTYPE, @DF = DF FROM AUTO_DBConfig WHERE SESSION = @Session AND FIRM = @Firm
    ELSE IF @Action = 'PReturn'
        SELECT TOP 1 @TN = TOTRETURN, @PLANTYPE = PLANTYPE, @DF = DF FROM AUTO_DBConfig WHERE SESSION = @Session AND FIRM = @Firm
    ELSE IF @Action = 'Customer'
        SELECT TOP 1 @TN = TOTCUST, @PLANTYPE = PLANTYPE, @DF = DF FROM AUTO_DBConfig WHERE SESSION = @Session AND FIRM = @Firm
END
GO

-- Callers: SALERETURN.SaveBill.cs, OrderBooking.SaveOrder.cs, Transfer_Receipt.SaveAndDelete.cs, CustomerProfile.Save.cs, TransferIssue.SaveAndDelete.cs, Wastage.FieldsAndSave.cs
CREATE PROCEDURE SP_CHECKDBCONFIG
    @Action nvarchar(20),
    @TN nvarchar(120) = NULL,
    @PLANTYPE nvarchar(120) = NULL,
    @DF nvarchar(120) = NULL,
    @TranDate datetime = NULL,
    @Session nvarchar(50) = NULL,
    @Firm nvarchar(100) = NULL,
    @TEXTRETURN varchar(45) = NULL OUTPUT
AS
BEGIN
    -- "Allow" only when @TN is a whole number and fewer documents of the kind than @TN exist in the
    -- session (in @TranDate's month when the plan type is "M"). An empty or non-numeric limit refuses.
    DECLARE @Limit int, @Count int, @i int, @c nchar(1)
    SET @TEXTRETURN = 'Limit Reached'
    IF @TN IS NULL OR LEN(@TN) = 0 OR LEN(@TN) > 9
        RETURN
    SET @i = 1
    WHILE @i <= LEN(@TN)
    BEGIN
        SET @c = SUBSTRING(@TN, @i, 1)
        IF @c < '0' OR @c > '9'
            RETURN
        SET @i = @i + 1
    END
    SET @Limit = CAST(@TN AS int)
    IF @TranDate IS NULL
        SET @TranDate = GETDATE()
    SET @Count = 0

    IF @Action = 'Bill'
        SELECT @Count = COUNT(*) FROM APOS_BillPrint WHERE Session = @Session AND Firm = @Firm
            AND (ISNULL(@PLANTYPE, '') <> 'M' OR (DATEPART(mm, Date) = DATEPART(mm, @TranDate) AND DATEPART(yyyy, Date) = DATEPART(yyyy, @TranDate)))
    ELSE IF @Action = 'SReturn'
        SELECT @Count = COUNT(*) FROM APOS_CreditPrint WHERE Session = @Session AND Firm = @Firm
            AND (ISNULL(@PLANTYPE, '') <> 'M' OR (DATEPART(mm, Date) = DATEPART(mm, @TranDate) AND DATEPART(yyyy, Date) = DATEPART(yyyy, @TranDate)))
    ELSE IF @Action = 'Order'
        SELECT @Count = COUNT(*) FROM APOS_OrderPrint WHERE Session = @Session AND Firm = @Firm
            AND (ISNULL(@PLANTYPE, '') <> 'M' OR (DATEPART(mm, Date) = DATEPART(mm, @TranDate) AND DATEPART(yyyy, Date) = DATEPART(yyyy, @TranDate)))
    ELSE IF @Action = 'Issue'
        SELECT @Count = COUNT(DISTINCT Reference_No) FROM APOS_Transfer_Issue WHERE Session = @Session AND Firm = @Firm
            AND (ISNULL(@PLANTYPE, '') <> 'M' OR (DATEPART(mm, Date) = DATEPART(mm, @TranDate) AND DATEPART(yyyy, Date) = DATEPART(yyyy, @TranDate)))
    ELSE IF @Action = 'Receipt'
        SELECT @Count = COUNT(DISTINCT Reference_No) FROM APOS_Transfer_Receipt WHERE Session = @Session AND Firm = @Firm
            AND (ISNULL(@PLANTYPE, '') <> 'M' OR (DATEPART(mm, Date) = DATEPART(mm, @TranDate) AND DATEPART(yyyy, Date) = DATEPART(yyyy, @TranDate)))
    ELSE IF @Action = 'Wastage'
        SELECT @Count = COUNT(DISTINCT Reference_No) FROM APOS_Wastage WHERE Session = @Session AND Firm = @Firm
            AND (ISNULL(@PLANTYPE, '') <> 'M' OR (DATEPART(mm, Date) = DATEPART(mm, @TranDate) AND DATEPART(yyyy, Date) = DATEPART(yyyy, @TranDate)))
    ELSE IF @Action = 'Customer'
        SELECT @Count = COUNT(*) FROM APOS_Customer
    ELSE
        RETURN

    IF @Count < @Limit
        SET @TEXTRETURN = 'Allow'
END
GO

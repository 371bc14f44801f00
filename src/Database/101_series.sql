-- Stored procedures that the program calls, part 2: number series and customer points.
--
-- Two kinds of series:
-- * APOS_Series_Master (bills, orders, credit notes, refunds): one row per OrderBill type, POS_Code,
--   SBS, Type, Session and Firm. Series_No is the prefix text and Current_No the next number in full,
--   prefix included (src/CreateDeleteSession.SaveSession.cs starts a session's row at Series_No + "1").
-- * APOS_Transaction_Type (transfers, returns, wastage, receipts, payments, vouchers, holds, bill
--   modify vouchers, customer codes): one row per Transaction_Description, Transaction_Location,
--   Session and Firm. Prefix is the prefix text and Reference_No the next number's digits
--   (a session starts at "000001").
-- GET...SERIES, GETORDER, GETREFUND and GETCREDIT show the next number and leave it; the ...CURR...
-- procedures hand it out and move the series on by one, keeping the digits' width
-- (INV/9 -> INV/10, 000009 -> 000010).

-- Callers: POSBilling.AddItemGrid.cs, POSBilling.Setup.cs, POSBilling.HeldBillAndOrder.cs
CREATE PROCEDURE GETSERIES
    @OrderBill nvarchar(50),
    @POS_Code nvarchar(50),
    @SBS nvarchar(10),
    @Type nvarchar(10),
    @Session nvarchar(50),
    @Firm nvarchar(100),
    @CurrSeries varchar(30) = NULL OUTPUT,
    @Manual varchar(10) = NULL OUTPUT
AS
BEGIN
    -- The next number of the series, shown before the document is saved; the series is left as it is.
    SELECT TOP 1 @CurrSeries = Current_No, @Manual = Manual FROM APOS_Series_Master
        WHERE OrderBill = @OrderBill AND POS_Code = @POS_Code AND SBS = @SBS AND Type = @Type AND Session = @Session AND Firm = @Firm
END
GO

-- Callers: POSBilling.RecalculateAndHold.cs
CREATE PROCEDURE GETCURRSERIES
    @OrderBill nvarchar(50),
    @POS_Code nvarchar(50),
    @SBS nvarchar(10),
    @Type nvarchar(10),
    @Session nvarchar(50),
    @Firm nvarchar(100),
    @CurrNo varchar(30) = NULL OUTPUT,
    @Prefix varchar(15) = NULL OUTPUT,
    @Manual varchar(10) = NULL OUTPUT
AS
BEGIN
    -- Hands out the series' current number with its prefix and moves the series on, unless the
    -- series is kept by hand (Manual = 'Y'), where the caller keeps the number typed in.
    DECLARE @Cur nvarchar(30), @Pre nvarchar(30), @Man nvarchar(10), @Digits nvarchar(30), @Next nvarchar(30)
    SELECT TOP 1 @Cur = Current_No, @Pre = Series_No, @Man = Manual FROM APOS_Series_Master
        WHERE OrderBill = @OrderBill AND POS_Code = @POS_Code AND SBS = @SBS AND Type = @Type AND Session = @Session AND Firm = @Firm
    SET @CurrNo = @Cur
    SET @Prefix = @Pre
    SET @Manual = @Man
    IF @Cur IS NOT NULL AND ISNULL(@Man, '') <> 'Y'
    BEGIN
        SET @Pre = ISNULL(@Pre, '')
        IF LEFT(@Cur, LEN(@Pre)) = @Pre
            SET @Digits = SUBSTRING(@Cur, LEN(@Pre) + 1, 30)
        ELSE
            SET @Digits = @Cur
        IF LEN(@Digits) = 0
            SET @Digits = '0'
        SET @Next = CAST(CAST(@Digits AS bigint) + 1 AS varchar(30))
        WHILE LEN(@Next) < LEN(@Digits)
            SET @Next = '0' + @Next
        UPDATE APOS_Series_Master SET Current_No = @Pre + @Next
            WHERE OrderBill = @OrderBill AND POS_Code = @POS_Code AND SBS = @SBS AND Type = @Type AND Session = @Session AND Firm = @Firm
    END
END
GO

-- Callers: POSBilling.AddItemGrid.cs
CREATE PROCEDURE GETAPSERIES
    @OrderBill nvarchar(50),
    @SBS nvarchar(10),
    @Type nvarchar(10),
    @Session nvarchar(50),
    @Firm nvarchar(100),
    @CurrSeries varchar(30) = NULL OUTPUT
AS
BEGIN
    -- The next number of the series, shown before the document is saved; the series is left as it is.
    SELECT TOP 1 @CurrSeries = Current_No FROM APOS_Series_Master
        WHERE OrderBill = @OrderBill AND SBS = @SBS AND Type = @Type AND Session = @Session AND Firm = @Firm
END
GO

-- Callers: POSBilling.RecalculateAndHold.cs
CREATE PROCEDURE GETAPCURRSERIES
    @OrderBill nvarchar(50),
    @SBS nvarchar(10),
    @Type nvarchar(10),
    @Session nvarchar(50),
    @Firm nvarchar(100),
    @CurrNo varchar(30) = NULL OUTPUT,
    @Prefix varchar(15) = NULL OUTPUT
AS
BEGIN
    -- Hands out the series' current number with its prefix and moves the series on, unless the
    -- series is kept by hand (Manual = 'Y'), where the caller keeps the number typed in.
    DECLARE @Cur nvarchar(30), @Pre nvarchar(30), @Man nvarchar(10), @Digits nvarchar(30), @Next nvarchar(30)
    SELECT TOP 1 @Cur = Current_No, @Pre = Series_No, @Man = Manual FROM APOS_Series_Master
        WHERE OrderBill = @OrderBill AND SBS = @SBS AND Type = @Type AND Session = @Session AND Firm = @Firm
    SET @CurrNo = @Cur
    SET @Prefix = @Pre
    IF @Cur IS NOT NULL AND ISNULL(@Man, '') <> 'Y'
    BEGIN
        SET @Pre = ISNULL(@Pre, '')
        IF LEFT(@Cur, LEN(@Pre)) = @Pre
            SET @Digits = SUBSTRING(@Cur, LEN(@Pre) + 1, 30)
        ELSE
            SET @Digits = @Cur
        IF LEN(@Digits) = 0
            SET @Digits = '0'
        SET @Next = CAST(CAST(@Digits AS bigint) + 1 AS varchar(30))
        WHILE LEN(@Next) < LEN(@Digits)
            SET @Next = '0' + @Next
        UPDATE APOS_Series_Master SET Current_No = @Pre + @Next
            WHERE OrderBill = @OrderBill AND SBS = @SBS AND Type = @Type AND Session = @Session AND Firm = @Firm
    END
END
GO

-- Callers: OrderBooking.AddItem.cs
CREATE PROCEDURE GETORDER
    @OrderBill nvarchar(50),
    @POS_Code nvarchar(50),
    @SBS nvarchar(10),
    @Type nvarchar(10),
    @Session nvarchar(50),
    @Firm nvarchar(100),
    @CurrSeries varchar(30) = NULL OUTPUT
AS
BEGIN
    -- The next number of the series, shown before the document is saved; the series is left as it is.
    SELECT TOP 1 @CurrSeries = Current_No FROM APOS_Series_Master
        WHERE OrderBill = @OrderBill AND POS_Code = @POS_Code AND SBS = @SBS AND Type = @Type AND Session = @Session AND Firm = @Firm
END
GO

-- Callers: OrderBooking.Series.cs
CREATE PROCEDURE GETCURRORDER
    @OrderBill nvarchar(50),
    @POS_Code nvarchar(50),
    @SBS nvarchar(10),
    @Type nvarchar(10),
    @Session nvarchar(50),
    @Firm nvarchar(100),
    @CurrNo varchar(30) = NULL OUTPUT,
    @Prefix varchar(15) = NULL OUTPUT
AS
BEGIN
    -- Hands out the series' current number with its prefix and moves the series on, unless the
    -- series is kept by hand (Manual = 'Y'), where the caller keeps the number typed in.
    DECLARE @Cur nvarchar(30), @Pre nvarchar(30), @Man nvarchar(10), @Digits nvarchar(30), @Next nvarchar(30)
    SELECT TOP 1 @Cur = Current_No, @Pre = Series_No, @Man = Manual FROM APOS_Series_Master
        WHERE OrderBill = @OrderBill AND POS_Code = @POS_Code AND SBS = @SBS AND Type = @Type AND Session = @Session AND Firm = @Firm
    SET @CurrNo = @Cur
    SET @Prefix = @Pre
    IF @Cur IS NOT NULL AND ISNULL(@Man, '') <> 'Y'
    BEGIN
        SET @Pre = ISNULL(@Pre, '')
        IF LEFT(@Cur, LEN(@Pre)) = @Pre
            SET @Digits = SUBSTRING(@Cur, LEN(@Pre) + 1, 30)
        ELSE
            SET @Digits = @Cur
        IF LEN(@Digits) = 0
            SET @Digits = '0'
        SET @Next = CAST(CAST(@Digits AS bigint) + 1 AS varchar(30))
        WHILE LEN(@Next) < LEN(@Digits)
            SET @Next = '0' + @Next
        UPDATE APOS_Series_Master SET Current_No = @Pre + @Next
            WHERE OrderBill = @OrderBill AND POS_Code = @POS_Code AND SBS = @SBS AND Type = @Type AND Session = @Session AND Firm = @Firm
    END
END
GO

-- Callers: BillRefund.RefundAndPrint.cs
CREATE PROCEDURE GETREFUND
    @OrderBill nvarchar(50),
    @POS_Code nvarchar(50),
    @SBS nvarchar(10),
    @Type nvarchar(10),
    @Session nvarchar(50),
    @Firm nvarchar(100),
    @CurrSeries varchar(30) = NULL OUTPUT
AS
BEGIN
    -- The next number of the series, shown before the document is saved; the series is left as it is.
    SELECT TOP 1 @CurrSeries = Current_No FROM APOS_Series_Master
        WHERE OrderBill = @OrderBill AND POS_Code = @POS_Code AND SBS = @SBS AND Type = @Type AND Session = @Session AND Firm = @Firm
END
GO

-- Callers: BillRefund.cs
CREATE PROCEDURE GETREFUNDCURR
    @OrderBill nvarchar(50),
    @POS_Code nvarchar(50),
    @SBS nvarchar(10),
    @Type nvarchar(10),
    @Session nvarchar(50),
    @Firm nvarchar(100),
    @CurrNo varchar(30) = NULL OUTPUT,
    @Prefix varchar(15) = NULL OUTPUT
AS
BEGIN
    -- Hands out the series' current number with its prefix and moves the series on, unless the
    -- series is kept by hand (Manual = 'Y'), where the caller keeps the number typed in.
    DECLARE @Cur nvarchar(30), @Pre nvarchar(30), @Man nvarchar(10), @Digits nvarchar(30), @Next nvarchar(30)
    SELECT TOP 1 @Cur = Current_No, @Pre = Series_No, @Man = Manual FROM APOS_Series_Master
        WHERE OrderBill = @OrderBill AND POS_Code = @POS_Code AND SBS = @SBS AND Type = @Type AND Session = @Session AND Firm = @Firm
    SET @CurrNo = @Cur
    SET @Prefix = @Pre
    IF @Cur IS NOT NULL AND ISNULL(@Man, '') <> 'Y'
    BEGIN
        SET @Pre = ISNULL(@Pre, '')
        IF LEFT(@Cur, LEN(@Pre)) = @Pre
            SET @Digits = SUBSTRING(@Cur, LEN(@Pre) + 1, 30)
        ELSE
            SET @Digits = @Cur
        IF LEN(@Digits) = 0
            SET @Digits = '0'
        SET @Next = CAST(CAST(@Digits AS bigint) + 1 AS varchar(30))
        WHILE LEN(@Next) < LEN(@Digits)
            SET @Next = '0' + @Next
        UPDATE APOS_Series_Master SET Current_No = @Pre + @Next
            WHERE OrderBill = @OrderBill AND POS_Code = @POS_Code AND SBS = @SBS AND Type = @Type AND Session = @Session AND Firm = @Firm
    END
END
GO

-- Callers: SALERETURN.AddItem.cs
CREATE PROCEDURE GETCREDIT
    @OrderBill nvarchar(50),
    @POS_Code nvarchar(50),
    @SBS nvarchar(10),
    @Type nvarchar(10),
    @Session nvarchar(50),
    @Firm nvarchar(100),
    @CurrSeries varchar(30) = NULL OUTPUT
AS
BEGIN
    -- The next number of the series, shown before the document is saved; the series is left as it is.
    SELECT TOP 1 @CurrSeries = Current_No FROM APOS_Series_Master
        WHERE OrderBill = @OrderBill AND POS_Code = @POS_Code AND SBS = @SBS AND Type = @Type AND Session = @Session AND Firm = @Firm
END
GO

-- Callers: SALERETURN.SaveBill.cs
CREATE PROCEDURE GETCREDITCURR
    @OrderBill nvarchar(50),
    @POS_Code nvarchar(50),
    @SBS nvarchar(10),
    @Type nvarchar(10),
    @Session nvarchar(50),
    @Firm nvarchar(100),
    @CurrNo varchar(30) = NULL OUTPUT,
    @Prefix varchar(15) = NULL OUTPUT
AS
BEGIN
    -- Hands out the series' current number with its prefix and moves the series on, unless the
    -- series is kept by hand (Manual = 'Y'), where the caller keeps the number typed in.
    DECLARE @Cur nvarchar(30), @Pre nvarchar(30), @Man nvarchar(10), @Digits nvarchar(30), @Next nvarchar(30)
    SELECT TOP 1 @Cur = Current_No, @Pre = Series_No, @Man = Manual FROM APOS_Series_Master
        WHERE OrderBill = @OrderBill AND POS_Code = @POS_Code AND SBS = @SBS AND Type = @Type AND Session = @Session AND Firm = @Firm
    SET @CurrNo = @Cur
    SET @Prefix = @Pre
    IF @Cur IS NOT NULL AND ISNULL(@Man, '') <> 'Y'
    BEGIN
        SET @Pre = ISNULL(@Pre, '')
        IF LEFT(@Cur, LEN(@Pre)) = @Pre
            SET @Digits = SUBSTRING(@Cur, LEN(@Pre) + 1, 30)
        ELSE
            SET @Digits = @Cur
        IF LEN(@Digits) = 0
            SET @Digits = '0'
        SET @Next = CAST(CAST(@Digits AS bigint) + 1 AS varchar(30))
        WHILE LEN(@Next) < LEN(@Digits)
            SET @Next = '0' + @Next
        UPDATE APOS_Series_Master SET Current_No = @Pre + @Next
            WHERE OrderBill = @OrderBill AND POS_Code = @POS_Code AND SBS = @SBS AND Type = @Type AND Session = @Session AND Firm = @Firm
    END
END
GO

-- Callers: SALERETURN.AddItem.cs, POSBilling.Setup.cs, OrderBooking.CustomerLookup.cs
CREATE PROCEDURE GETCUSTSERIES
    @Transaction_Description nvarchar(100),
    @CurrSeries varchar(30) = NULL OUTPUT
AS
BEGIN
    -- The next reference (prefix and digits), shown before the document is saved; the series is left as it is.
    SELECT TOP 1 @CurrSeries = ISNULL(Prefix, '') + Reference_No FROM APOS_Transaction_Type
        WHERE Transaction_Description = @Transaction_Description
END
GO

-- Callers: OrderBooking.Series.cs
CREATE PROCEDURE GETCUSTCURRSERIES
    @Transaction_Description nvarchar(100),
    @CurrNo varchar(30) = NULL OUTPUT
AS
BEGIN
    -- Hands out the current reference (prefix and digits) and moves Reference_No on by one.
    DECLARE @Ref nvarchar(30), @Pre nvarchar(30), @Next nvarchar(30)
    SELECT TOP 1 @Ref = Reference_No, @Pre = Prefix FROM APOS_Transaction_Type
        WHERE Transaction_Description = @Transaction_Description
    IF @Ref IS NULL
        RETURN
    SET @CurrNo = ISNULL(@Pre, '') + @Ref
    IF LEN(@Ref) = 0
        SET @Ref = '0'
    SET @Next = CAST(CAST(@Ref AS bigint) + 1 AS varchar(30))
    WHILE LEN(@Next) < LEN(@Ref)
        SET @Next = '0' + @Next
    UPDATE APOS_Transaction_Type SET Reference_No = @Next
        WHERE Transaction_Description = @Transaction_Description
END
GO

-- Callers: TransferIssue.cs
CREATE PROCEDURE GETTISERIES
    @Transaction_Description nvarchar(100),
    @Transaction_Location nvarchar(100),
    @Session nvarchar(50),
    @Firm nvarchar(100),
    @CurrSeries varchar(30) = NULL OUTPUT
AS
BEGIN
    -- The next reference (prefix and digits), shown before the document is saved; the series is left as it is.
    SELECT TOP 1 @CurrSeries = ISNULL(Prefix, '') + Reference_No FROM APOS_Transaction_Type
        WHERE Transaction_Description = @Transaction_Description AND Transaction_Location = @Transaction_Location AND Session = @Session AND Firm = @Firm
END
GO

-- Callers: TransferIssue.cs
CREATE PROCEDURE GETTICURRSERIES
    @Transaction_Description nvarchar(100),
    @Transaction_Location nvarchar(100),
    @Session nvarchar(50),
    @Firm nvarchar(100),
    @CurrNo varchar(30) = NULL OUTPUT
AS
BEGIN
    -- Hands out the current reference (prefix and digits) and moves Reference_No on by one.
    DECLARE @Ref nvarchar(30), @Pre nvarchar(30), @Next nvarchar(30)
    SELECT TOP 1 @Ref = Reference_No, @Pre = Prefix FROM APOS_Transaction_Type
        WHERE Transaction_Description = @Transaction_Description AND Transaction_Location = @Transaction_Location AND Session = @Session AND Firm = @Firm
    IF @Ref IS NULL
        RETURN
    SET @CurrNo = ISNULL(@Pre, '') + @Ref
    IF LEN(@Ref) = 0
        SET @Ref = '0'
    SET @Next = CAST(CAST(@Ref AS bigint) + 1 AS varchar(30))
    WHILE LEN(@Next) < LEN(@Ref)
        SET @Next = '0' + @Next
    UPDATE APOS_Transaction_Type SET Reference_No = @Next
        WHERE Transaction_Description = @Transaction_Description AND Transaction_Location = @Transaction_Location AND Session = @Session AND Firm = @Firm
END
GO

-- Callers: Transfer_Receipt.cs
CREATE PROCEDURE GETTRSERIES
    @Transaction_Description nvarchar(100),
    @Transaction_Location nvarchar(100),
    @Session nvarchar(50),
    @Firm nvarchar(100),
    @CurrSeries varchar(30) = NULL OUTPUT
AS
BEGIN
    -- The next reference (prefix and digits), shown before the document is saved; the series is left as it is.
    SELECT TOP 1 @CurrSeries = ISNULL(Prefix, '') + Reference_No FROM APOS_Transaction_Type
        WHERE Transaction_Description = @Transaction_Description AND Transaction_Location = @Transaction_Location AND Session = @Session AND Firm = @Firm
END
GO

-- Callers: Transfer_Receipt.cs
CREATE PROCEDURE GETTRCURRSERIES
    @Transaction_Description nvarchar(100),
    @Transaction_Location nvarchar(100),
    @Session nvarchar(50),
    @Firm nvarchar(100),
    @CurrNo varchar(30) = NULL OUTPUT
AS
BEGIN
    -- Hands out the current reference (prefix and digits) and moves Reference_No on by one.
    DECLARE @Ref nvarchar(30), @Pre nvarchar(30), @Next nvarchar(30)
    SELECT TOP 1 @Ref = Reference_No, @Pre = Prefix FROM APOS_Transaction_Type
        WHERE Transaction_Description = @Transaction_Description AND Transaction_Location = @Transaction_Location AND Session = @Session AND Firm = @Firm
    IF @Ref IS NULL
        RETURN
    SET @CurrNo = ISNULL(@Pre, '') + @Ref
    IF LEN(@Ref) = 0
        SET @Ref = '0'
    SET @Next = CAST(CAST(@Ref AS bigint) + 1 AS varchar(30))
    WHILE LEN(@Next) < LEN(@Ref)
        SET @Next = '0' + @Next
    UPDATE APOS_Transaction_Type SET Reference_No = @Next
        WHERE Transaction_Description = @Transaction_Description AND Transaction_Location = @Transaction_Location AND Session = @Session AND Firm = @Firm
END
GO

-- Callers: ReturnForm.cs
CREATE PROCEDURE GETRISERIES
    @Transaction_Description nvarchar(100),
    @Transaction_Location nvarchar(100),
    @Session nvarchar(50),
    @Firm nvarchar(100),
    @CurrSeries varchar(30) = NULL OUTPUT
AS
BEGIN
    -- The next reference (prefix and digits), shown before the document is saved; the series is left as it is.
    SELECT TOP 1 @CurrSeries = ISNULL(Prefix, '') + Reference_No FROM APOS_Transaction_Type
        WHERE Transaction_Description = @Transaction_Description AND Transaction_Location = @Transaction_Location AND Session = @Session AND Firm = @Firm
END
GO

-- Callers: ReturnForm.cs
CREATE PROCEDURE GETRICURRSERIES
    @Transaction_Description nvarchar(100),
    @Transaction_Location nvarchar(100),
    @Session nvarchar(50),
    @Firm nvarchar(100),
    @CurrNo varchar(30) = NULL OUTPUT
AS
BEGIN
    -- Hands out the current reference (prefix and digits) and moves Reference_No on by one.
    DECLARE @Ref nvarchar(30), @Pre nvarchar(30), @Next nvarchar(30)
    SELECT TOP 1 @Ref = Reference_No, @Pre = Prefix FROM APOS_Transaction_Type
        WHERE Transaction_Description = @Transaction_Description AND Transaction_Location = @Transaction_Location AND Session = @Session AND Firm = @Firm
    IF @Ref IS NULL
        RETURN
    SET @CurrNo = ISNULL(@Pre, '') + @Ref
    IF LEN(@Ref) = 0
        SET @Ref = '0'
    SET @Next = CAST(CAST(@Ref AS bigint) + 1 AS varchar(30))
    WHILE LEN(@Next) < LEN(@Ref)
        SET @Next = '0' + @Next
    UPDATE APOS_Transaction_Type SET Reference_No = @Next
        WHERE Transaction_Description = @Transaction_Description AND Transaction_Location = @Transaction_Location AND Session = @Session AND Firm = @Firm
END
GO

-- Callers: Wastage.cs
CREATE PROCEDURE GETWESERIES
    @Transaction_Description nvarchar(100),
    @Transaction_Location nvarchar(100),
    @Session nvarchar(50),
    @Firm nvarchar(100),
    @CurrSeries varchar(30) = NULL OUTPUT
AS
BEGIN
    -- The next reference (prefix and digits), shown before the document is saved; the series is left as it is.
    SELECT TOP 1 @CurrSeries = ISNULL(Prefix, '') + Reference_No FROM APOS_Transaction_Type
        WHERE Transaction_Description = @Transaction_Description AND Transaction_Location = @Transaction_Location AND Session = @Session AND Firm = @Firm
END
GO

-- Callers: Wastage.cs
CREATE PROCEDURE GETWECURRSERIES
    @Transaction_Description nvarchar(100),
    @Transaction_Location nvarchar(100),
    @Session nvarchar(50),
    @Firm nvarchar(100),
    @CurrNo varchar(30) = NULL OUTPUT
AS
BEGIN
    -- Hands out the current reference (prefix and digits) and moves Reference_No on by one.
    DECLARE @Ref nvarchar(30), @Pre nvarchar(30), @Next nvarchar(30)
    SELECT TOP 1 @Ref = Reference_No, @Pre = Prefix FROM APOS_Transaction_Type
        WHERE Transaction_Description = @Transaction_Description AND Transaction_Location = @Transaction_Location AND Session = @Session AND Firm = @Firm
    IF @Ref IS NULL
        RETURN
    SET @CurrNo = ISNULL(@Pre, '') + @Ref
    IF LEN(@Ref) = 0
        SET @Ref = '0'
    SET @Next = CAST(CAST(@Ref AS bigint) + 1 AS varchar(30))
    WHILE LEN(@Next) < LEN(@Ref)
        SET @Next = '0' + @Next
    UPDATE APOS_Transaction_Type SET Reference_No = @Next
        WHERE Transaction_Description = @Transaction_Description AND Transaction_Location = @Transaction_Location AND Session = @Session AND Firm = @Firm
END
GO

-- Callers: OrderBooking.Series.cs
CREATE PROCEDURE GETRECEIPTCURRSERIES
    @Transaction_Description nvarchar(100),
    @Transaction_Location nvarchar(100),
    @Session nvarchar(50),
    @Firm nvarchar(100),
    @CurrNo varchar(30) = NULL OUTPUT
AS
BEGIN
    -- Hands out the current reference (prefix and digits) and moves Reference_No on by one.
    DECLARE @Ref nvarchar(30), @Pre nvarchar(30), @Next nvarchar(30)
    SELECT TOP 1 @Ref = Reference_No, @Pre = Prefix FROM APOS_Transaction_Type
        WHERE Transaction_Description = @Transaction_Description AND Transaction_Location = @Transaction_Location AND Session = @Session AND Firm = @Firm
    IF @Ref IS NULL
        RETURN
    SET @CurrNo = ISNULL(@Pre, '') + @Ref
    IF LEN(@Ref) = 0
        SET @Ref = '0'
    SET @Next = CAST(CAST(@Ref AS bigint) + 1 AS varchar(30))
    WHILE LEN(@Next) < LEN(@Ref)
        SET @Next = '0' + @Next
    UPDATE APOS_Transaction_Type SET Reference_No = @Next
        WHERE Transaction_Description = @Transaction_Description AND Transaction_Location = @Transaction_Location AND Session = @Session AND Firm = @Firm
END
GO

-- Callers: SALERETURN.SaveBill.cs, BillRefund.cs
CREATE PROCEDURE GETPAYMENTCURRSERIES
    @Transaction_Description nvarchar(100),
    @Transaction_Location nvarchar(100),
    @Session nvarchar(50),
    @Firm nvarchar(100),
    @CurrNo varchar(30) = NULL OUTPUT
AS
BEGIN
    -- Hands out the current reference (prefix and digits) and moves Reference_No on by one.
    DECLARE @Ref nvarchar(30), @Pre nvarchar(30), @Next nvarchar(30)
    SELECT TOP 1 @Ref = Reference_No, @Pre = Prefix FROM APOS_Transaction_Type
        WHERE Transaction_Description = @Transaction_Description AND Transaction_Location = @Transaction_Location AND Session = @Session AND Firm = @Firm
    IF @Ref IS NULL
        RETURN
    SET @CurrNo = ISNULL(@Pre, '') + @Ref
    IF LEN(@Ref) = 0
        SET @Ref = '0'
    SET @Next = CAST(CAST(@Ref AS bigint) + 1 AS varchar(30))
    WHILE LEN(@Next) < LEN(@Ref)
        SET @Next = '0' + @Next
    UPDATE APOS_Transaction_Type SET Reference_No = @Next
        WHERE Transaction_Description = @Transaction_Description AND Transaction_Location = @Transaction_Location AND Session = @Session AND Firm = @Firm
END
GO

-- Callers: SALERETURN.SaveBill.cs, BillRefund.cs
CREATE PROCEDURE GETVOUCHERCURRSERIES
    @Transaction_Description nvarchar(100),
    @Transaction_Location nvarchar(100),
    @Session nvarchar(50),
    @Firm nvarchar(100),
    @CurrNo varchar(30) = NULL OUTPUT
AS
BEGIN
    -- Hands out the current reference (prefix and digits) and moves Reference_No on by one.
    DECLARE @Ref nvarchar(30), @Pre nvarchar(30), @Next nvarchar(30)
    SELECT TOP 1 @Ref = Reference_No, @Pre = Prefix FROM APOS_Transaction_Type
        WHERE Transaction_Description = @Transaction_Description AND Transaction_Location = @Transaction_Location AND Session = @Session AND Firm = @Firm
    IF @Ref IS NULL
        RETURN
    SET @CurrNo = ISNULL(@Pre, '') + @Ref
    IF LEN(@Ref) = 0
        SET @Ref = '0'
    SET @Next = CAST(CAST(@Ref AS bigint) + 1 AS varchar(30))
    WHILE LEN(@Next) < LEN(@Ref)
        SET @Next = '0' + @Next
    UPDATE APOS_Transaction_Type SET Reference_No = @Next
        WHERE Transaction_Description = @Transaction_Description AND Transaction_Location = @Transaction_Location AND Session = @Session AND Firm = @Firm
END
GO

-- Callers: POSBilling.RecalculateAndHold.cs
CREATE PROCEDURE GETHOLDCURRSERIES
    @Transaction_Description nvarchar(100),
    @Transaction_Location nvarchar(100),
    @Session nvarchar(50),
    @Firm nvarchar(100),
    @CurrNo varchar(30) = NULL OUTPUT
AS
BEGIN
    -- Hands out the current reference (prefix and digits) and moves Reference_No on by one.
    DECLARE @Ref nvarchar(30), @Pre nvarchar(30), @Next nvarchar(30)
    SELECT TOP 1 @Ref = Reference_No, @Pre = Prefix FROM APOS_Transaction_Type
        WHERE Transaction_Description = @Transaction_Description AND Transaction_Location = @Transaction_Location AND Session = @Session AND Firm = @Firm
    IF @Ref IS NULL
        RETURN
    SET @CurrNo = ISNULL(@Pre, '') + @Ref
    IF LEN(@Ref) = 0
        SET @Ref = '0'
    SET @Next = CAST(CAST(@Ref AS bigint) + 1 AS varchar(30))
    WHILE LEN(@Next) < LEN(@Ref)
        SET @Next = '0' + @Next
    UPDATE APOS_Transaction_Type SET Reference_No = @Next
        WHERE Transaction_Description = @Transaction_Description AND Transaction_Location = @Transaction_Location AND Session = @Session AND Firm = @Firm
END
GO

-- Callers: BillModify.SaveBill.cs
CREATE PROCEDURE GETBILLMODIFYCURRSERIES
    @Transaction_Description nvarchar(100),
    @Transaction_Location nvarchar(100),
    @Session nvarchar(50),
    @Firm nvarchar(100),
    @CurrNo varchar(30) = NULL OUTPUT
AS
BEGIN
    -- Hands out the current reference (prefix and digits) and moves Reference_No on by one.
    DECLARE @Ref nvarchar(30), @Pre nvarchar(30), @Next nvarchar(30)
    SELECT TOP 1 @Ref = Reference_No, @Pre = Prefix FROM APOS_Transaction_Type
        WHERE Transaction_Description = @Transaction_Description AND Transaction_Location = @Transaction_Location AND Session = @Session AND Firm = @Firm
    IF @Ref IS NULL
        RETURN
    SET @CurrNo = ISNULL(@Pre, '') + @Ref
    IF LEN(@Ref) = 0
        SET @Ref = '0'
    SET @Next = CAST(CAST(@Ref AS bigint) + 1 AS varchar(30))
    WHILE LEN(@Next) < LEN(@Ref)
        SET @Next = '0' + @Next
    UPDATE APOS_Transaction_Type SET Reference_No = @Next
        WHERE Transaction_Description = @Transaction_Description AND Transaction_Location = @Transaction_Location AND Session = @Session AND Firm = @Firm
END
GO

-- Callers: POSBilling.SaveBill.cs
CREATE PROCEDURE GETCUSTPOINT
    @Cust_Identifier nvarchar(50),
    @Cust_Status nvarchar(20),
    @CurrPoint varchar(30) = NULL OUTPUT
AS
BEGIN
    -- The loyalty points held by the customer whose card is given.
    SELECT TOP 1 @CurrPoint = Point FROM APOS_Customer
        WHERE Cust_Identifier = @Cust_Identifier AND Cust_Status = @Cust_Status
END
GO

-- Callers: BillModify.ReferralPoints.cs, BillModify.SaveBill.cs, BillModify.VoidBillAndRedeemPoints.cs
CREATE PROCEDURE GETCUSTCODEPOINT
    @Cust_Code nvarchar(50),
    @CurrPoint varchar(30) = NULL OUTPUT
AS
BEGIN
    -- The loyalty points held by the customer with this code.
    SELECT TOP 1 @CurrPoint = Point FROM APOS_Customer WHERE Cust_Code = @Cust_Code
END
GO

-- Stored procedures that the program calls, part 3: quantity on hand and bill of materials.
--
-- Stock is kept in two places, as the program's own code keeps it (src/BillRefund.SaveBill.cs,
-- src/Transfer_Internal.Save.cs): APOS_PurchaseMaster holds QOH (sold items), Free_Qty (free items) and
-- FQOH (both) per Item_Code, Location and Firm; APOS_TempRate holds QOH and Free_Qty per MRP as well.
-- Every SP_MANAGE...QOH procedure is called twice in a row: Action "1" moves APOS_PurchaseMaster and
-- Action "2" moves APOS_TempRate (the row at the line's MRP, or every MRP row of the item when the
-- "Same MRP" setting is "True"). A line of type "Billed" moves QOH, any other type ("Free") moves
-- Free_Qty. A quantity in the alternate unit (UnitType "AU") counts as quantity / UC main units.
--
-- Which way stock moves:
--   takes out: SP_MANAGEQOH (bill), SP_MANAGEBMQOH (bill modify, lines written again),
--              SP_MANAGEOBQOH / SP_MANAGEOBMQOH (order booked with stock), SP_MANAGETIFLQOH (transfer
--              issue, from location), SP_MANAGEAUBCQOH (cancelled bill made pending again),
--              SP_MANAGEBSRMQOH 1, 2 (sale return cancelled or modified), SP_MANAGETRMQOH (transfer receipt modified or
--              cancelled), SP_MANAGETITLMQOH (transfer issue modified or cancelled, to location)
--   puts back: SP_MANAGETRQOH (transfer receipt), SP_MANAGETITLQOH (transfer issue, to location),
--              SP_MANAGEBBMQOH (bill cancelled or modified), SP_MANAGEOBBMQOH (order modified or
--              cancelled), SP_MANAGETIFLMQOH (transfer issue modified or cancelled, from location)
-- The ...M... procedures take a document number and move the lines saved under it, before the caller
-- deletes or re-marks them.
--
-- Bill of materials: APOS_BOM lists, per product (ItemCode, IPQty), the materials (MItemCode, MQty)
-- used. With the "Active Sales BOM" setting "True", SP_MANAGEBOM / SP_MANAGEOBBOM record the
-- materials a sold line uses in APOS_ConsumeBOM under the bill or order number and take them out of
-- APOS_PurchaseMaster. SP_MANAGEBBMBOM / SP_MANAGEOBBMBOM put a document's recorded materials back,
-- SP_MANAGEAUBCBOM takes a cancelled bill's materials out again, SP_MANAGEBSRMBOM takes out again the
-- materials recorded under a cancelled sale return, and SP_DELETECONSUMEBOM deletes or re-marks the
-- recorded rows.

-- Callers: POSBilling.SaveBill.cs
CREATE PROCEDURE SP_MANAGEQOH
    @Action varchar(10),
    @Item_Code nvarchar(50),
    @imfqoh nvarchar(40) = NULL,
    @imqoh nvarchar(40) = NULL,
    @imfreeqty nvarchar(40) = NULL,
    @ItemType nvarchar(20) = NULL,
    @MRP nvarchar(40) = NULL,
    @UC decimal(18,4) = NULL,
    @UnitType nvarchar(10) = NULL,
    @SameMRP nvarchar(10) = NULL,
    @Location nvarchar(100),
    @Firm nvarchar(100)
AS
BEGIN
    -- A billed line takes its quantity out of stock.
    DECLARE @Q decimal(18,3), @B decimal(18,3), @F decimal(18,3)
    SET @Q = CAST(ISNULL(NULLIF(@imqoh, ''), '0') AS decimal(18,3))
    IF @UnitType = 'AU' AND ISNULL(@UC, 0) <> 0
        SET @Q = @Q / @UC
    SET @Q = 0 - @Q
    IF @ItemType = 'Billed'
    BEGIN
        SET @B = @Q
        SET @F = 0
    END
    ELSE
    BEGIN
        SET @B = 0
        SET @F = @Q
    END
    IF @Action = '1'
        UPDATE APOS_PurchaseMaster SET QOH = ISNULL(QOH, 0) + @B, Free_Qty = ISNULL(Free_Qty, 0) + @F, FQOH = ISNULL(FQOH, 0) + @Q
            WHERE Item_Code = @Item_Code AND Location = @Location AND Firm = @Firm
    ELSE IF @Action = '2'
        UPDATE APOS_TempRate SET QOH = ISNULL(QOH, 0) + @B, Free_Qty = ISNULL(Free_Qty, 0) + @F
            WHERE Item_Code = @Item_Code AND Location = @Location AND Firm = @Firm
            AND (@SameMRP = 'True' OR MRP = CAST(ISNULL(NULLIF(@MRP, ''), '0') AS decimal(18,2)))
END
GO

-- Callers: BillModify.BillUpdate.cs
CREATE PROCEDURE SP_MANAGEBMQOH
    @Action varchar(10),
    @Item_Code nvarchar(50),
    @imfqoh nvarchar(40) = NULL,
    @imqoh nvarchar(40) = NULL,
    @imfreeqty nvarchar(40) = NULL,
    @ItemType nvarchar(20) = NULL,
    @MRP nvarchar(40) = NULL,
    @UC decimal(18,4) = NULL,
    @UnitType nvarchar(10) = NULL,
    @SameMRP nvarchar(10) = NULL,
    @Location nvarchar(100),
    @Firm nvarchar(100)
AS
BEGIN
    -- A line of a modified bill, written again, takes its quantity out of stock.
    DECLARE @Q decimal(18,3), @B decimal(18,3), @F decimal(18,3)
    SET @Q = CAST(ISNULL(NULLIF(@imqoh, ''), '0') AS decimal(18,3))
    IF @UnitType = 'AU' AND ISNULL(@UC, 0) <> 0
        SET @Q = @Q / @UC
    SET @Q = 0 - @Q
    IF @ItemType = 'Billed'
    BEGIN
        SET @B = @Q
        SET @F = 0
    END
    ELSE
    BEGIN
        SET @B = 0
        SET @F = @Q
    END
    IF @Action = '1'
        UPDATE APOS_PurchaseMaster SET QOH = ISNULL(QOH, 0) + @B, Free_Qty = ISNULL(Free_Qty, 0) + @F, FQOH = ISNULL(FQOH, 0) + @Q
            WHERE Item_Code = @Item_Code AND Location = @Location AND Firm = @Firm
    ELSE IF @Action = '2'
        UPDATE APOS_TempRate SET QOH = ISNULL(QOH, 0) + @B, Free_Qty = ISNULL(Free_Qty, 0) + @F
            WHERE Item_Code = @Item_Code AND Location = @Location AND Firm = @Firm
            AND (@SameMRP = 'True' OR MRP = CAST(ISNULL(NULLIF(@MRP, ''), '0') AS decimal(18,2)))
END
GO

-- Callers: OrderBooking.SaveOrder.cs
CREATE PROCEDURE SP_MANAGEOBQOH
    @Action varchar(10),
    @Item_Code nvarchar(50),
    @imfqoh nvarchar(40) = NULL,
    @imqoh nvarchar(40) = NULL,
    @imfreeqty nvarchar(40) = NULL,
    @ItemType nvarchar(20) = NULL,
    @MRP nvarchar(40) = NULL,
    @UC decimal(18,4) = NULL,
    @UnitType nvarchar(10) = NULL,
    @SameMRP nvarchar(10) = NULL,
    @Location nvarchar(100),
    @Firm nvarchar(100)
AS
BEGIN
    -- A booked order line takes its quantity out of stock.
    DECLARE @Q decimal(18,3), @B decimal(18,3), @F decimal(18,3)
    SET @Q = CAST(ISNULL(NULLIF(@imqoh, ''), '0') AS decimal(18,3))
    IF @UnitType = 'AU' AND ISNULL(@UC, 0) <> 0
        SET @Q = @Q / @UC
    SET @Q = 0 - @Q
    IF @ItemType = 'Billed'
    BEGIN
        SET @B = @Q
        SET @F = 0
    END
    ELSE
    BEGIN
        SET @B = 0
        SET @F = @Q
    END
    IF @Action = '1'
        UPDATE APOS_PurchaseMaster SET QOH = ISNULL(QOH, 0) + @B, Free_Qty = ISNULL(Free_Qty, 0) + @F, FQOH = ISNULL(FQOH, 0) + @Q
            WHERE Item_Code = @Item_Code AND Location = @Location AND Firm = @Firm
    ELSE IF @Action = '2'
        UPDATE APOS_TempRate SET QOH = ISNULL(QOH, 0) + @B, Free_Qty = ISNULL(Free_Qty, 0) + @F
            WHERE Item_Code = @Item_Code AND Location = @Location AND Firm = @Firm
            AND (@SameMRP = 'True' OR MRP = CAST(ISNULL(NULLIF(@MRP, ''), '0') AS decimal(18,2)))
END
GO

-- Callers: OrderBooking.SaveOrder.cs
CREATE PROCEDURE SP_MANAGEOBMQOH
    @Action varchar(10),
    @Item_Code nvarchar(50),
    @imfqoh nvarchar(40) = NULL,
    @imqoh nvarchar(40) = NULL,
    @imfreeqty nvarchar(40) = NULL,
    @ItemType nvarchar(20) = NULL,
    @MRP nvarchar(40) = NULL,
    @UC decimal(18,4) = NULL,
    @UnitType nvarchar(10) = NULL,
    @SameMRP nvarchar(10) = NULL,
    @Location nvarchar(100),
    @Firm nvarchar(100)
AS
BEGIN
    -- A line of a modified order, written again, takes its quantity out of stock.
    DECLARE @Q decimal(18,3), @B decimal(18,3), @F decimal(18,3)
    SET @Q = CAST(ISNULL(NULLIF(@imqoh, ''), '0') AS decimal(18,3))
    IF @UnitType = 'AU' AND ISNULL(@UC, 0) <> 0
        SET @Q = @Q / @UC
    SET @Q = 0 - @Q
    IF @ItemType = 'Billed'
    BEGIN
        SET @B = @Q
        SET @F = 0
    END
    ELSE
    BEGIN
        SET @B = 0
        SET @F = @Q
    END
    IF @Action = '1'
        UPDATE APOS_PurchaseMaster SET QOH = ISNULL(QOH, 0) + @B, Free_Qty = ISNULL(Free_Qty, 0) + @F, FQOH = ISNULL(FQOH, 0) + @Q
            WHERE Item_Code = @Item_Code AND Location = @Location AND Firm = @Firm
    ELSE IF @Action = '2'
        UPDATE APOS_TempRate SET QOH = ISNULL(QOH, 0) + @B, Free_Qty = ISNULL(Free_Qty, 0) + @F
            WHERE Item_Code = @Item_Code AND Location = @Location AND Firm = @Firm
            AND (@SameMRP = 'True' OR MRP = CAST(ISNULL(NULLIF(@MRP, ''), '0') AS decimal(18,2)))
END
GO

-- Callers: TransferIssue.SaveAndDelete.cs
CREATE PROCEDURE SP_MANAGETIFLQOH
    @Action varchar(10),
    @Item_Code nvarchar(50),
    @imfqoh nvarchar(40) = NULL,
    @imqoh nvarchar(40) = NULL,
    @imfreeqty nvarchar(40) = NULL,
    @ItemType nvarchar(20) = NULL,
    @MRP nvarchar(40) = NULL,
    @UC decimal(18,4) = NULL,
    @UnitType nvarchar(10) = NULL,
    @SameMRP nvarchar(10) = NULL,
    @Location nvarchar(100),
    @Firm nvarchar(100)
AS
BEGIN
    -- A transfer issue line takes its quantity out of the location it leaves (@Location).
    DECLARE @Q decimal(18,3), @B decimal(18,3), @F decimal(18,3)
    SET @Q = CAST(ISNULL(NULLIF(@imqoh, ''), '0') AS decimal(18,3))
    IF @UnitType = 'AU' AND ISNULL(@UC, 0) <> 0
        SET @Q = @Q / @UC
    SET @Q = 0 - @Q
    IF @ItemType = 'Billed'
    BEGIN
        SET @B = @Q
        SET @F = 0
    END
    ELSE
    BEGIN
        SET @B = 0
        SET @F = @Q
    END
    IF @Action = '1'
        UPDATE APOS_PurchaseMaster SET QOH = ISNULL(QOH, 0) + @B, Free_Qty = ISNULL(Free_Qty, 0) + @F, FQOH = ISNULL(FQOH, 0) + @Q
            WHERE Item_Code = @Item_Code AND Location = @Location AND Firm = @Firm
    ELSE IF @Action = '2'
        UPDATE APOS_TempRate SET QOH = ISNULL(QOH, 0) + @B, Free_Qty = ISNULL(Free_Qty, 0) + @F
            WHERE Item_Code = @Item_Code AND Location = @Location AND Firm = @Firm
            AND (@SameMRP = 'True' OR MRP = CAST(ISNULL(NULLIF(@MRP, ''), '0') AS decimal(18,2)))
END
GO

-- Callers: TransferIssue.SaveAndDelete.cs
CREATE PROCEDURE SP_MANAGETITLQOH
    @Action varchar(10),
    @Item_Code nvarchar(50),
    @imfqoh nvarchar(40) = NULL,
    @imqoh nvarchar(40) = NULL,
    @imfreeqty nvarchar(40) = NULL,
    @ItemType nvarchar(20) = NULL,
    @MRP nvarchar(40) = NULL,
    @UC decimal(18,4) = NULL,
    @UnitType nvarchar(10) = NULL,
    @SameMRP nvarchar(10) = NULL,
    @Location nvarchar(100),
    @Firm nvarchar(100)
AS
BEGIN
    -- A transfer issue line puts its quantity into the location it goes to (@Location).
    DECLARE @Q decimal(18,3), @B decimal(18,3), @F decimal(18,3)
    SET @Q = CAST(ISNULL(NULLIF(@imqoh, ''), '0') AS decimal(18,3))
    IF @UnitType = 'AU' AND ISNULL(@UC, 0) <> 0
        SET @Q = @Q / @UC
    IF @ItemType = 'Billed'
    BEGIN
        SET @B = @Q
        SET @F = 0
    END
    ELSE
    BEGIN
        SET @B = 0
        SET @F = @Q
    END
    IF @Action = '1'
        UPDATE APOS_PurchaseMaster SET QOH = ISNULL(QOH, 0) + @B, Free_Qty = ISNULL(Free_Qty, 0) + @F, FQOH = ISNULL(FQOH, 0) + @Q
            WHERE Item_Code = @Item_Code AND Location = @Location AND Firm = @Firm
    ELSE IF @Action = '2'
        UPDATE APOS_TempRate SET QOH = ISNULL(QOH, 0) + @B, Free_Qty = ISNULL(Free_Qty, 0) + @F
            WHERE Item_Code = @Item_Code AND Location = @Location AND Firm = @Firm
            AND (@SameMRP = 'True' OR MRP = CAST(ISNULL(NULLIF(@MRP, ''), '0') AS decimal(18,2)))
END
GO

-- Callers: Transfer_Receipt.SaveAndDelete.cs
CREATE PROCEDURE SP_MANAGETRQOH
    @Action varchar(10),
    @Item_Code nvarchar(50),
    @imfqoh nvarchar(40) = NULL,
    @imqoh nvarchar(40) = NULL,
    @imfreeqty nvarchar(40) = NULL,
    @ItemType nvarchar(20) = NULL,
    @MRP nvarchar(40) = NULL,
    @UC decimal(18,4) = NULL,
    @UnitType nvarchar(10) = NULL,
    @SameMRP nvarchar(10) = NULL,
    @Location nvarchar(100),
    @Firm nvarchar(100)
AS
BEGIN
    -- A transfer receipt line puts its quantity into the receiving location.
    DECLARE @Q decimal(18,3), @B decimal(18,3), @F decimal(18,3)
    SET @Q = CAST(ISNULL(NULLIF(@imqoh, ''), '0') AS decimal(18,3))
    IF @UnitType = 'AU' AND ISNULL(@UC, 0) <> 0
        SET @Q = @Q / @UC
    IF @ItemType = 'Billed'
    BEGIN
        SET @B = @Q
        SET @F = 0
    END
    ELSE
    BEGIN
        SET @B = 0
        SET @F = @Q
    END
    IF @Action = '1'
        UPDATE APOS_PurchaseMaster SET QOH = ISNULL(QOH, 0) + @B, Free_Qty = ISNULL(Free_Qty, 0) + @F, FQOH = ISNULL(FQOH, 0) + @Q
            WHERE Item_Code = @Item_Code AND Location = @Location AND Firm = @Firm
    ELSE IF @Action = '2'
        UPDATE APOS_TempRate SET QOH = ISNULL(QOH, 0) + @B, Free_Qty = ISNULL(Free_Qty, 0) + @F
            WHERE Item_Code = @Item_Code AND Location = @Location AND Firm = @Firm
            AND (@SameMRP = 'True' OR MRP = CAST(ISNULL(NULLIF(@MRP, ''), '0') AS decimal(18,2)))
END
GO

-- Callers: BillOperation.CancelAndUndoSettlement.cs, BillModify.BillUpdate.cs, BillModify.VoidBillAndRedeemPoints.cs
CREATE PROCEDURE SP_MANAGEBBMQOH
    @Action varchar(10),
    @Bill_No nvarchar(50),
    @SameMRP nvarchar(10) = NULL,
    @MachName nvarchar(100) = NULL,
    @POS_Code nvarchar(50) = NULL,
    @Location nvarchar(100),
    @Session nvarchar(50),
    @Firm nvarchar(100)
AS
BEGIN
    -- A bill being cancelled or modified puts the quantities of its saved lines back.
    CREATE TABLE #L (Item_Code nvarchar(50), MRP decimal(18,2), B decimal(18,3), F decimal(18,3))
    INSERT INTO #L (Item_Code, MRP, B, F)
        SELECT Item_Code, MRP,
            CASE WHEN Type = 'Billed' THEN (CASE WHEN UnitType = 'AU' AND ISNULL(UC, 0) <> 0 THEN ISNULL(Quantity, 0) / ISNULL(UC, 0) ELSE ISNULL(Quantity, 0) END) ELSE 0 END,
            CASE WHEN Type = 'Billed' THEN 0 ELSE (CASE WHEN UnitType = 'AU' AND ISNULL(UC, 0) <> 0 THEN ISNULL(Quantity, 0) / ISNULL(UC, 0) ELSE ISNULL(Quantity, 0) END) END
        FROM APOS_Billing
        WHERE Bill_No = @Bill_No AND POS_Code = @POS_Code AND Location = @Location AND Session = @Session AND Firm = @Firm
    IF @Action = '1'
    BEGIN
        CREATE TABLE #I (Item_Code nvarchar(50), B decimal(18,3), F decimal(18,3))
        INSERT INTO #I (Item_Code, B, F) SELECT Item_Code, SUM(B), SUM(F) FROM #L GROUP BY Item_Code
        UPDATE APOS_PurchaseMaster SET QOH = ISNULL(APOS_PurchaseMaster.QOH, 0) + #I.B,
            Free_Qty = ISNULL(APOS_PurchaseMaster.Free_Qty, 0) + #I.F,
            FQOH = ISNULL(APOS_PurchaseMaster.FQOH, 0) + #I.B + #I.F
            FROM APOS_PurchaseMaster INNER JOIN #I ON APOS_PurchaseMaster.Item_Code = #I.Item_Code
            WHERE APOS_PurchaseMaster.Location = @Location AND APOS_PurchaseMaster.Firm = @Firm
    END
    ELSE IF @Action = '2'
    BEGIN
        CREATE TABLE #M (Item_Code nvarchar(50), MRP decimal(18,2), B decimal(18,3), F decimal(18,3))
        IF @SameMRP = 'True'
        BEGIN
            INSERT INTO #M (Item_Code, MRP, B, F) SELECT Item_Code, 0, SUM(B), SUM(F) FROM #L GROUP BY Item_Code
            UPDATE APOS_TempRate SET QOH = ISNULL(APOS_TempRate.QOH, 0) + #M.B, Free_Qty = ISNULL(APOS_TempRate.Free_Qty, 0) + #M.F
                FROM APOS_TempRate INNER JOIN #M ON APOS_TempRate.Item_Code = #M.Item_Code
                WHERE APOS_TempRate.Location = @Location AND APOS_TempRate.Firm = @Firm
        END
        ELSE
        BEGIN
            INSERT INTO #M (Item_Code, MRP, B, F) SELECT Item_Code, MRP, SUM(B), SUM(F) FROM #L GROUP BY Item_Code, MRP
            UPDATE APOS_TempRate SET QOH = ISNULL(APOS_TempRate.QOH, 0) + #M.B, Free_Qty = ISNULL(APOS_TempRate.Free_Qty, 0) + #M.F
                FROM APOS_TempRate INNER JOIN #M ON APOS_TempRate.Item_Code = #M.Item_Code
                    AND APOS_TempRate.MRP = #M.MRP
                WHERE APOS_TempRate.Location = @Location AND APOS_TempRate.Firm = @Firm
        END
    END
END
GO

-- Callers: BillOperation.UndoCancellation.cs
CREATE PROCEDURE SP_MANAGEAUBCQOH
    @Action varchar(10),
    @Bill_No nvarchar(50),
    @SameMRP nvarchar(10) = NULL,
    @MachName nvarchar(100) = NULL,
    @POS_Code nvarchar(50) = NULL,
    @Location nvarchar(100),
    @Session nvarchar(50),
    @Firm nvarchar(100)
AS
BEGIN
    -- A cancelled bill made pending again takes the quantities of its lines out again.
    CREATE TABLE #L (Item_Code nvarchar(50), MRP decimal(18,2), B decimal(18,3), F decimal(18,3))
    INSERT INTO #L (Item_Code, MRP, B, F)
        SELECT Item_Code, MRP,
            CASE WHEN Type = 'Billed' THEN 0 - (CASE WHEN UnitType = 'AU' AND ISNULL(UC, 0) <> 0 THEN ISNULL(Quantity, 0) / ISNULL(UC, 0) ELSE ISNULL(Quantity, 0) END) ELSE 0 END,
            CASE WHEN Type = 'Billed' THEN 0 ELSE 0 - (CASE WHEN UnitType = 'AU' AND ISNULL(UC, 0) <> 0 THEN ISNULL(Quantity, 0) / ISNULL(UC, 0) ELSE ISNULL(Quantity, 0) END) END
        FROM APOS_Billing
        WHERE Bill_No = @Bill_No AND POS_Code = @POS_Code AND Location = @Location AND Session = @Session AND Firm = @Firm
    IF @Action = '1'
    BEGIN
        CREATE TABLE #I (Item_Code nvarchar(50), B decimal(18,3), F decimal(18,3))
        INSERT INTO #I (Item_Code, B, F) SELECT Item_Code, SUM(B), SUM(F) FROM #L GROUP BY Item_Code
        UPDATE APOS_PurchaseMaster SET QOH = ISNULL(APOS_PurchaseMaster.QOH, 0) + #I.B,
            Free_Qty = ISNULL(APOS_PurchaseMaster.Free_Qty, 0) + #I.F,
            FQOH = ISNULL(APOS_PurchaseMaster.FQOH, 0) + #I.B + #I.F
            FROM APOS_PurchaseMaster INNER JOIN #I ON APOS_PurchaseMaster.Item_Code = #I.Item_Code
            WHERE APOS_PurchaseMaster.Location = @Location AND APOS_PurchaseMaster.Firm = @Firm
    END
    ELSE IF @Action = '2'
    BEGIN
        CREATE TABLE #M (Item_Code nvarchar(50), MRP decimal(18,2), B decimal(18,3), F decimal(18,3))
        IF @SameMRP = 'True'
        BEGIN
            INSERT INTO #M (Item_Code, MRP, B, F) SELECT Item_Code, 0, SUM(B), SUM(F) FROM #L GROUP BY Item_Code
            UPDATE APOS_TempRate SET QOH = ISNULL(APOS_TempRate.QOH, 0) + #M.B, Free_Qty = ISNULL(APOS_TempRate.Free_Qty, 0) + #M.F
                FROM APOS_TempRate INNER JOIN #M ON APOS_TempRate.Item_Code = #M.Item_Code
                WHERE APOS_TempRate.Location = @Location AND APOS_TempRate.Firm = @Firm
        END
        ELSE
        BEGIN
            INSERT INTO #M (Item_Code, MRP, B, F) SELECT Item_Code, MRP, SUM(B), SUM(F) FROM #L GROUP BY Item_Code, MRP
            UPDATE APOS_TempRate SET QOH = ISNULL(APOS_TempRate.QOH, 0) + #M.B, Free_Qty = ISNULL(APOS_TempRate.Free_Qty, 0) + #M.F
                FROM APOS_TempRate INNER JOIN #M ON APOS_TempRate.Item_Code = #M.Item_Code
                    AND APOS_TempRate.MRP = #M.MRP
                WHERE APOS_TempRate.Location = @Location AND APOS_TempRate.Firm = @Firm
        END
    END
END
GO

-- Callers: SALERETURN.CancelPrintAndClear.cs
CREATE PROCEDURE SP_MANAGEBSRMQOH
    @Action varchar(10),
    @Bill_No nvarchar(50),
    @SameMRP nvarchar(10) = NULL,
    @MachName nvarchar(100) = NULL,
    @POS_Code nvarchar(50) = NULL,
    @Location nvarchar(100),
    @Session nvarchar(50),
    @Firm nvarchar(100)
AS
BEGIN
    -- A sale return being cancelled (or modified) takes back out the quantities its lines had returned;
    -- actions 3 and 4 (a sale return saved) put them back, in the same two places as 1 and 2.
    DECLARE @Sign int
    SET @Sign = -1
    IF @Action IN ('3', '4')
        SET @Sign = 1
    CREATE TABLE #L (Item_Code nvarchar(50), MRP decimal(18,2), B decimal(18,3), F decimal(18,3))
    INSERT INTO #L (Item_Code, MRP, B, F)
        SELECT Item_Code, MRP,
            @Sign * ISNULL(Quantity, 0),
            0
        FROM APOS_Credit
        WHERE Bill_No = @Bill_No AND POS_Code = @POS_Code AND Location = @Location AND Session = @Session AND Firm = @Firm
    IF @Action IN ('1', '3')
    BEGIN
        CREATE TABLE #I (Item_Code nvarchar(50), B decimal(18,3), F decimal(18,3))
        INSERT INTO #I (Item_Code, B, F) SELECT Item_Code, SUM(B), SUM(F) FROM #L GROUP BY Item_Code
        UPDATE APOS_PurchaseMaster SET QOH = ISNULL(APOS_PurchaseMaster.QOH, 0) + #I.B,
            Free_Qty = ISNULL(APOS_PurchaseMaster.Free_Qty, 0) + #I.F,
            FQOH = ISNULL(APOS_PurchaseMaster.FQOH, 0) + #I.B + #I.F
            FROM APOS_PurchaseMaster INNER JOIN #I ON APOS_PurchaseMaster.Item_Code = #I.Item_Code
            WHERE APOS_PurchaseMaster.Location = @Location AND APOS_PurchaseMaster.Firm = @Firm
    END
    ELSE IF @Action IN ('2', '4')
    BEGIN
        CREATE TABLE #M (Item_Code nvarchar(50), MRP decimal(18,2), B decimal(18,3), F decimal(18,3))
        IF @SameMRP = 'True'
        BEGIN
            INSERT INTO #M (Item_Code, MRP, B, F) SELECT Item_Code, 0, SUM(B), SUM(F) FROM #L GROUP BY Item_Code
            UPDATE APOS_TempRate SET QOH = ISNULL(APOS_TempRate.QOH, 0) + #M.B, Free_Qty = ISNULL(APOS_TempRate.Free_Qty, 0) + #M.F
                FROM APOS_TempRate INNER JOIN #M ON APOS_TempRate.Item_Code = #M.Item_Code
                WHERE APOS_TempRate.Location = @Location AND APOS_TempRate.Firm = @Firm
        END
        ELSE
        BEGIN
            INSERT INTO #M (Item_Code, MRP, B, F) SELECT Item_Code, MRP, SUM(B), SUM(F) FROM #L GROUP BY Item_Code, MRP
            UPDATE APOS_TempRate SET QOH = ISNULL(APOS_TempRate.QOH, 0) + #M.B, Free_Qty = ISNULL(APOS_TempRate.Free_Qty, 0) + #M.F
                FROM APOS_TempRate INNER JOIN #M ON APOS_TempRate.Item_Code = #M.Item_Code
                    AND APOS_TempRate.MRP = #M.MRP
                WHERE APOS_TempRate.Location = @Location AND APOS_TempRate.Firm = @Firm
        END
    END
END
GO

-- Callers: OrderBooking.SaveOrder.cs
CREATE PROCEDURE SP_MANAGEOBBMQOH
    @Action varchar(10),
    @Order_No nvarchar(50),
    @SameMRP nvarchar(10) = NULL,
    @MachName nvarchar(100) = NULL,
    @POS_Code nvarchar(50) = NULL,
    @Location nvarchar(100),
    @Session nvarchar(50),
    @Firm nvarchar(100)
AS
BEGIN
    -- An order being modified or cancelled puts the quantities of its saved lines back.
    CREATE TABLE #L (Item_Code nvarchar(50), MRP decimal(18,2), B decimal(18,3), F decimal(18,3))
    INSERT INTO #L (Item_Code, MRP, B, F)
        SELECT Item_Code, MRP,
            CASE WHEN Type = 'Billed' THEN (CASE WHEN UnitType = 'AU' AND ISNULL(UC, 0) <> 0 THEN ISNULL(Quantity, 0) / ISNULL(UC, 0) ELSE ISNULL(Quantity, 0) END) ELSE 0 END,
            CASE WHEN Type = 'Billed' THEN 0 ELSE (CASE WHEN UnitType = 'AU' AND ISNULL(UC, 0) <> 0 THEN ISNULL(Quantity, 0) / ISNULL(UC, 0) ELSE ISNULL(Quantity, 0) END) END
        FROM APOS_OrderBooking
        WHERE Order_No = @Order_No AND POS_Code = @POS_Code AND Location = @Location AND Session = @Session AND Firm = @Firm
    IF @Action = '1'
    BEGIN
        CREATE TABLE #I (Item_Code nvarchar(50), B decimal(18,3), F decimal(18,3))
        INSERT INTO #I (Item_Code, B, F) SELECT Item_Code, SUM(B), SUM(F) FROM #L GROUP BY Item_Code
        UPDATE APOS_PurchaseMaster SET QOH = ISNULL(APOS_PurchaseMaster.QOH, 0) + #I.B,
            Free_Qty = ISNULL(APOS_PurchaseMaster.Free_Qty, 0) + #I.F,
            FQOH = ISNULL(APOS_PurchaseMaster.FQOH, 0) + #I.B + #I.F
            FROM APOS_PurchaseMaster INNER JOIN #I ON APOS_PurchaseMaster.Item_Code = #I.Item_Code
            WHERE APOS_PurchaseMaster.Location = @Location AND APOS_PurchaseMaster.Firm = @Firm
    END
    ELSE IF @Action = '2'
    BEGIN
        CREATE TABLE #M (Item_Code nvarchar(50), MRP decimal(18,2), B decimal(18,3), F decimal(18,3))
        IF @SameMRP = 'True'
        BEGIN
            INSERT INTO #M (Item_Code, MRP, B, F) SELECT Item_Code, 0, SUM(B), SUM(F) FROM #L GROUP BY Item_Code
            UPDATE APOS_TempRate SET QOH = ISNULL(APOS_TempRate.QOH, 0) + #M.B, Free_Qty = ISNULL(APOS_TempRate.Free_Qty, 0) + #M.F
                FROM APOS_TempRate INNER JOIN #M ON APOS_TempRate.Item_Code = #M.Item_Code
                WHERE APOS_TempRate.Location = @Location AND APOS_TempRate.Firm = @Firm
        END
        ELSE
        BEGIN
            INSERT INTO #M (Item_Code, MRP, B, F) SELECT Item_Code, MRP, SUM(B), SUM(F) FROM #L GROUP BY Item_Code, MRP
            UPDATE APOS_TempRate SET QOH = ISNULL(APOS_TempRate.QOH, 0) + #M.B, Free_Qty = ISNULL(APOS_TempRate.Free_Qty, 0) + #M.F
                FROM APOS_TempRate INNER JOIN #M ON APOS_TempRate.Item_Code = #M.Item_Code
                    AND APOS_TempRate.MRP = #M.MRP
                WHERE APOS_TempRate.Location = @Location AND APOS_TempRate.Firm = @Firm
        END
    END
END
GO

-- Callers: Transfer_Receipt.SaveAndDelete.cs
CREATE PROCEDURE SP_MANAGETRMQOH
    @Action varchar(10),
    @Reference_No nvarchar(50),
    @SameMRP nvarchar(10) = NULL,
    @MachName nvarchar(100) = NULL,
    @POS_Code nvarchar(50) = NULL,
    @Location nvarchar(100),
    @Session nvarchar(50),
    @Firm nvarchar(100)
AS
BEGIN
    -- A transfer receipt being modified or cancelled takes its saved lines back out of the receiving location.
    CREATE TABLE #L (Item_Code nvarchar(50), MRP decimal(18,2), B decimal(18,3), F decimal(18,3))
    INSERT INTO #L (Item_Code, MRP, B, F)
        SELECT Item_Code, MRP,
            0 - (CASE WHEN UnitType = 'AU' AND ISNULL(UC, 0) <> 0 THEN ISNULL(Quantity, 0) / ISNULL(UC, 0) ELSE ISNULL(Quantity, 0) END),
            0
        FROM APOS_Transfer_Receipt
        WHERE Reference_No = @Reference_No AND Location = @Location AND Session = @Session AND Firm = @Firm
    IF @Action = '1'
    BEGIN
        CREATE TABLE #I (Item_Code nvarchar(50), B decimal(18,3), F decimal(18,3))
        INSERT INTO #I (Item_Code, B, F) SELECT Item_Code, SUM(B), SUM(F) FROM #L GROUP BY Item_Code
        UPDATE APOS_PurchaseMaster SET QOH = ISNULL(APOS_PurchaseMaster.QOH, 0) + #I.B,
            Free_Qty = ISNULL(APOS_PurchaseMaster.Free_Qty, 0) + #I.F,
            FQOH = ISNULL(APOS_PurchaseMaster.FQOH, 0) + #I.B + #I.F
            FROM APOS_PurchaseMaster INNER JOIN #I ON APOS_PurchaseMaster.Item_Code = #I.Item_Code
            WHERE APOS_PurchaseMaster.Location = @Location AND APOS_PurchaseMaster.Firm = @Firm
    END
    ELSE IF @Action = '2'
    BEGIN
        CREATE TABLE #M (Item_Code nvarchar(50), MRP decimal(18,2), B decimal(18,3), F decimal(18,3))
        IF @SameMRP = 'True'
        BEGIN
            INSERT INTO #M (Item_Code, MRP, B, F) SELECT Item_Code, 0, SUM(B), SUM(F) FROM #L GROUP BY Item_Code
            UPDATE APOS_TempRate SET QOH = ISNULL(APOS_TempRate.QOH, 0) + #M.B, Free_Qty = ISNULL(APOS_TempRate.Free_Qty, 0) + #M.F
                FROM APOS_TempRate INNER JOIN #M ON APOS_TempRate.Item_Code = #M.Item_Code
                WHERE APOS_TempRate.Location = @Location AND APOS_TempRate.Firm = @Firm
        END
        ELSE
        BEGIN
            INSERT INTO #M (Item_Code, MRP, B, F) SELECT Item_Code, MRP, SUM(B), SUM(F) FROM #L GROUP BY Item_Code, MRP
            UPDATE APOS_TempRate SET QOH = ISNULL(APOS_TempRate.QOH, 0) + #M.B, Free_Qty = ISNULL(APOS_TempRate.Free_Qty, 0) + #M.F
                FROM APOS_TempRate INNER JOIN #M ON APOS_TempRate.Item_Code = #M.Item_Code
                    AND APOS_TempRate.MRP = #M.MRP
                WHERE APOS_TempRate.Location = @Location AND APOS_TempRate.Firm = @Firm
        END
    END
END
GO

-- Callers: TransferIssue.SaveAndDelete.cs
CREATE PROCEDURE SP_MANAGETIFLMQOH
    @Action varchar(10),
    @Reference_No nvarchar(50),
    @SameMRP nvarchar(10) = NULL,
    @MachName nvarchar(100) = NULL,
    @POS_Code nvarchar(50) = NULL,
    @Location nvarchar(100),
    @Session nvarchar(50),
    @Firm nvarchar(100)
AS
BEGIN
    -- A transfer issue being modified or cancelled puts its saved lines back into the location they left (@Location).
    CREATE TABLE #L (Item_Code nvarchar(50), MRP decimal(18,2), B decimal(18,3), F decimal(18,3))
    INSERT INTO #L (Item_Code, MRP, B, F)
        SELECT Item_Code, MRP,
            (CASE WHEN UnitType = 'AU' AND ISNULL(UC, 0) <> 0 THEN ISNULL(Quantity, 0) / ISNULL(UC, 0) ELSE ISNULL(Quantity, 0) END),
            0
        FROM APOS_Transfer_Issue
        WHERE Reference_No = @Reference_No AND Location = @Location AND Session = @Session AND Firm = @Firm
    IF @Action = '1'
    BEGIN
        CREATE TABLE #I (Item_Code nvarchar(50), B decimal(18,3), F decimal(18,3))
        INSERT INTO #I (Item_Code, B, F) SELECT Item_Code, SUM(B), SUM(F) FROM #L GROUP BY Item_Code
        UPDATE APOS_PurchaseMaster SET QOH = ISNULL(APOS_PurchaseMaster.QOH, 0) + #I.B,
            Free_Qty = ISNULL(APOS_PurchaseMaster.Free_Qty, 0) + #I.F,
            FQOH = ISNULL(APOS_PurchaseMaster.FQOH, 0) + #I.B + #I.F
            FROM APOS_PurchaseMaster INNER JOIN #I ON APOS_PurchaseMaster.Item_Code = #I.Item_Code
            WHERE APOS_PurchaseMaster.Location = @Location AND APOS_PurchaseMaster.Firm = @Firm
    END
    ELSE IF @Action = '2'
    BEGIN
        CREATE TABLE #M (Item_Code nvarchar(50), MRP decimal(18,2), B decimal(18,3), F decimal(18,3))
        IF @SameMRP = 'True'
        BEGIN
            INSERT INTO #M (Item_Code, MRP, B, F) SELECT Item_Code, 0, SUM(B), SUM(F) FROM #L GROUP BY Item_Code
            UPDATE APOS_TempRate SET QOH = ISNULL(APOS_TempRate.QOH, 0) + #M.B, Free_Qty = ISNULL(APOS_TempRate.Free_Qty, 0) + #M.F
                FROM APOS_TempRate INNER JOIN #M ON APOS_TempRate.Item_Code = #M.Item_Code
                WHERE APOS_TempRate.Location = @Location AND APOS_TempRate.Firm = @Firm
        END
        ELSE
        BEGIN
            INSERT INTO #M (Item_Code, MRP, B, F) SELECT Item_Code, MRP, SUM(B), SUM(F) FROM #L GROUP BY Item_Code, MRP
            UPDATE APOS_TempRate SET QOH = ISNULL(APOS_TempRate.QOH, 0) + #M.B, Free_Qty = ISNULL(APOS_TempRate.Free_Qty, 0) + #M.F
                FROM APOS_TempRate INNER JOIN #M ON APOS_TempRate.Item_Code = #M.Item_Code
                    AND APOS_TempRate.MRP = #M.MRP
                WHERE APOS_TempRate.Location = @Location AND APOS_TempRate.Firm = @Firm
        END
    END
END
GO

-- Callers: TransferIssue.SaveAndDelete.cs
CREATE PROCEDURE SP_MANAGETITLMQOH
    @Action varchar(10),
    @Reference_No nvarchar(50),
    @SameMRP nvarchar(10) = NULL,
    @MachName nvarchar(100) = NULL,
    @POS_Code nvarchar(50) = NULL,
    @Location nvarchar(100),
    @Session nvarchar(50),
    @Firm nvarchar(100)
AS
BEGIN
    -- A transfer issue being modified or cancelled takes its saved lines back out of the location they went to (@Location, kept in Turn_UOM).
    CREATE TABLE #L (Item_Code nvarchar(50), MRP decimal(18,2), B decimal(18,3), F decimal(18,3))
    INSERT INTO #L (Item_Code, MRP, B, F)
        SELECT Item_Code, MRP,
            0 - (CASE WHEN UnitType = 'AU' AND ISNULL(UC, 0) <> 0 THEN ISNULL(Quantity, 0) / ISNULL(UC, 0) ELSE ISNULL(Quantity, 0) END),
            0
        FROM APOS_Transfer_Issue
        WHERE Reference_No = @Reference_No AND Turn_UOM = @Location AND Session = @Session AND Firm = @Firm
    IF @Action = '1'
    BEGIN
        CREATE TABLE #I (Item_Code nvarchar(50), B decimal(18,3), F decimal(18,3))
        INSERT INTO #I (Item_Code, B, F) SELECT Item_Code, SUM(B), SUM(F) FROM #L GROUP BY Item_Code
        UPDATE APOS_PurchaseMaster SET QOH = ISNULL(APOS_PurchaseMaster.QOH, 0) + #I.B,
            Free_Qty = ISNULL(APOS_PurchaseMaster.Free_Qty, 0) + #I.F,
            FQOH = ISNULL(APOS_PurchaseMaster.FQOH, 0) + #I.B + #I.F
            FROM APOS_PurchaseMaster INNER JOIN #I ON APOS_PurchaseMaster.Item_Code = #I.Item_Code
            WHERE APOS_PurchaseMaster.Location = @Location AND APOS_PurchaseMaster.Firm = @Firm
    END
    ELSE IF @Action = '2'
    BEGIN
        CREATE TABLE #M (Item_Code nvarchar(50), MRP decimal(18,2), B decimal(18,3), F decimal(18,3))
        IF @SameMRP = 'True'
        BEGIN
            INSERT INTO #M (Item_Code, MRP, B, F) SELECT Item_Code, 0, SUM(B), SUM(F) FROM #L GROUP BY Item_Code
            UPDATE APOS_TempRate SET QOH = ISNULL(APOS_TempRate.QOH, 0) + #M.B, Free_Qty = ISNULL(APOS_TempRate.Free_Qty, 0) + #M.F
                FROM APOS_TempRate INNER JOIN #M ON APOS_TempRate.Item_Code = #M.Item_Code
                WHERE APOS_TempRate.Location = @Location AND APOS_TempRate.Firm = @Firm
        END
        ELSE
        BEGIN
            INSERT INTO #M (Item_Code, MRP, B, F) SELECT Item_Code, MRP, SUM(B), SUM(F) FROM #L GROUP BY Item_Code, MRP
            UPDATE APOS_TempRate SET QOH = ISNULL(APOS_TempRate.QOH, 0) + #M.B, Free_Qty = ISNULL(APOS_TempRate.Free_Qty, 0) + #M.F
                FROM APOS_TempRate INNER JOIN #M ON APOS_TempRate.Item_Code = #M.Item_Code
                    AND APOS_TempRate.MRP = #M.MRP
                WHERE APOS_TempRate.Location = @Location AND APOS_TempRate.Firm = @Firm
        END
    END
END
GO

-- Callers: OrderBooking.SaveOrder.cs, POSBilling.SaveBill.cs, BillModify.BillUpdate.cs
CREATE PROCEDURE SP_MANAGEBOM
    @Action varchar(10),
    @ActiveSalesBOM nvarchar(10) = NULL,
    @Item_Code nvarchar(50),
    @imfqoh nvarchar(40) = NULL,
    @imqoh nvarchar(40) = NULL,
    @imfreeqty nvarchar(40) = NULL,
    @ItemType nvarchar(20) = NULL,
    @UC decimal(18,4) = NULL,
    @UnitType nvarchar(10) = NULL,
    @SameMRP nvarchar(10) = NULL,
    @MachName nvarchar(100) = NULL,
    @BillNo nvarchar(50),
    @Date datetime = NULL,
    @POSCode nvarchar(50),
    @Location nvarchar(100),
    @Firm nvarchar(100),
    @Session nvarchar(50)
AS
BEGIN
    -- With "Active Sales BOM" on, the materials that the line's product uses are recorded under the
    -- bill (or order) number and taken out of stock.
    DECLARE @Q decimal(18,3)
    IF @Action <> '1' OR ISNULL(@ActiveSalesBOM, '') <> 'True'
        RETURN
    SET @Q = CAST(ISNULL(NULLIF(@imqoh, ''), '0') AS decimal(18,3))
    IF @UnitType = 'AU' AND ISNULL(@UC, 0) <> 0
        SET @Q = @Q / @UC
    CREATE TABLE #C (MItemCode nvarchar(50), MQty decimal(18,3))
    INSERT INTO #C (MItemCode, MQty)
        SELECT MItemCode, ISNULL(MQty, 0) * @Q / CASE WHEN ISNULL(IPQty, 0) = 0 THEN 1 ELSE ISNULL(IPQty, 0) END
        FROM APOS_BOM WHERE ItemCode = @Item_Code AND POS_Code = @POSCode AND Location = @Location AND Firm = @Firm
    INSERT INTO APOS_ConsumeBOM (Bill_No, Date, ItemCode, MItemCode, MQty, Status, MachName, POS_Code, Location, Session, Firm)
        SELECT @BillNo, @Date, @Item_Code, MItemCode, MQty, 'Active', @MachName, @POSCode, @Location, @Session, @Firm FROM #C
    CREATE TABLE #M (MItemCode nvarchar(50), MQty decimal(18,3))
    INSERT INTO #M (MItemCode, MQty) SELECT MItemCode, SUM(MQty) FROM #C GROUP BY MItemCode
    UPDATE APOS_PurchaseMaster SET QOH = ISNULL(APOS_PurchaseMaster.QOH, 0) - #M.MQty, FQOH = ISNULL(APOS_PurchaseMaster.FQOH, 0) - #M.MQty
        FROM APOS_PurchaseMaster INNER JOIN #M ON APOS_PurchaseMaster.Item_Code = #M.MItemCode
        WHERE APOS_PurchaseMaster.Location = @Location AND APOS_PurchaseMaster.Firm = @Firm
END
GO

-- Callers: OrderBooking.SaveOrder.cs
CREATE PROCEDURE SP_MANAGEOBBOM
    @Action varchar(10),
    @ActiveSalesBOM nvarchar(10) = NULL,
    @Item_Code nvarchar(50),
    @imfqoh nvarchar(40) = NULL,
    @imqoh nvarchar(40) = NULL,
    @imfreeqty nvarchar(40) = NULL,
    @ItemType nvarchar(20) = NULL,
    @UC decimal(18,4) = NULL,
    @UnitType nvarchar(10) = NULL,
    @SameMRP nvarchar(10) = NULL,
    @MachName nvarchar(100) = NULL,
    @BillNo nvarchar(50),
    @Date datetime = NULL,
    @POSCode nvarchar(50),
    @Location nvarchar(100),
    @Firm nvarchar(100),
    @Session nvarchar(50)
AS
BEGIN
    -- With "Active Sales BOM" on, the materials that the line's product uses are recorded under the
    -- bill (or order) number and taken out of stock.
    DECLARE @Q decimal(18,3)
    IF @Action <> '1' OR ISNULL(@ActiveSalesBOM, '') <> 'True'
        RETURN
    SET @Q = CAST(ISNULL(NULLIF(@imqoh, ''), '0') AS decimal(18,3))
    IF @UnitType = 'AU' AND ISNULL(@UC, 0) <> 0
        SET @Q = @Q / @UC
    CREATE TABLE #C (MItemCode nvarchar(50), MQty decimal(18,3))
    INSERT INTO #C (MItemCode, MQty)
        SELECT MItemCode, ISNULL(MQty, 0) * @Q / CASE WHEN ISNULL(IPQty, 0) = 0 THEN 1 ELSE ISNULL(IPQty, 0) END
        FROM APOS_BOM WHERE ItemCode = @Item_Code AND POS_Code = @POSCode AND Location = @Location AND Firm = @Firm
    INSERT INTO APOS_ConsumeBOM (Bill_No, Date, ItemCode, MItemCode, MQty, Status, MachName, POS_Code, Location, Session, Firm)
        SELECT @BillNo, @Date, @Item_Code, MItemCode, MQty, 'Active', @MachName, @POSCode, @Location, @Session, @Firm FROM #C
    CREATE TABLE #M (MItemCode nvarchar(50), MQty decimal(18,3))
    INSERT INTO #M (MItemCode, MQty) SELECT MItemCode, SUM(MQty) FROM #C GROUP BY MItemCode
    UPDATE APOS_PurchaseMaster SET QOH = ISNULL(APOS_PurchaseMaster.QOH, 0) - #M.MQty, FQOH = ISNULL(APOS_PurchaseMaster.FQOH, 0) - #M.MQty
        FROM APOS_PurchaseMaster INNER JOIN #M ON APOS_PurchaseMaster.Item_Code = #M.MItemCode
        WHERE APOS_PurchaseMaster.Location = @Location AND APOS_PurchaseMaster.Firm = @Firm
END
GO

-- Callers: BillOperation.CancelAndUndoSettlement.cs, BillModify.BillUpdate.cs, BillModify.VoidBillAndRedeemPoints.cs
CREATE PROCEDURE SP_MANAGEBBMBOM
    @Action varchar(10),
    @ItemType nvarchar(20) = NULL,
    @SameMRP nvarchar(10) = NULL,
    @MachName nvarchar(100) = NULL,
    @BillNo nvarchar(50),
    @POSCode nvarchar(50),
    @Location nvarchar(100),
    @Firm nvarchar(100),
    @Session nvarchar(50)
AS
BEGIN
    -- A bill being cancelled or modified puts back the materials recorded under it.
    IF @Action <> '1'
        RETURN
    CREATE TABLE #M (MItemCode nvarchar(50), MQty decimal(18,3))
    INSERT INTO #M (MItemCode, MQty)
        SELECT MItemCode, SUM(ISNULL(MQty, 0)) FROM APOS_ConsumeBOM
        WHERE Bill_No = @BillNo AND POS_Code = @POSCode AND Location = @Location AND Session = @Session AND Firm = @Firm
            AND ISNULL(Status, '') <> 'Cancelled'
        GROUP BY MItemCode
    UPDATE APOS_PurchaseMaster SET QOH = ISNULL(APOS_PurchaseMaster.QOH, 0) + #M.MQty, FQOH = ISNULL(APOS_PurchaseMaster.FQOH, 0) + #M.MQty
        FROM APOS_PurchaseMaster INNER JOIN #M ON APOS_PurchaseMaster.Item_Code = #M.MItemCode
        WHERE APOS_PurchaseMaster.Location = @Location AND APOS_PurchaseMaster.Firm = @Firm
END
GO

-- Callers: OrderBooking.SaveOrder.cs
CREATE PROCEDURE SP_MANAGEOBBMBOM
    @Action varchar(10),
    @ItemType nvarchar(20) = NULL,
    @SameMRP nvarchar(10) = NULL,
    @MachName nvarchar(100) = NULL,
    @OrderNo nvarchar(50),
    @POSCode nvarchar(50),
    @Location nvarchar(100),
    @Firm nvarchar(100),
    @Session nvarchar(50)
AS
BEGIN
    -- An order being modified or cancelled puts back the materials recorded under it.
    IF @Action <> '1'
        RETURN
    CREATE TABLE #M (MItemCode nvarchar(50), MQty decimal(18,3))
    INSERT INTO #M (MItemCode, MQty)
        SELECT MItemCode, SUM(ISNULL(MQty, 0)) FROM APOS_ConsumeBOM
        WHERE Bill_No = @OrderNo AND POS_Code = @POSCode AND Location = @Location AND Session = @Session AND Firm = @Firm
            AND ISNULL(Status, '') <> 'Cancelled'
        GROUP BY MItemCode
    UPDATE APOS_PurchaseMaster SET QOH = ISNULL(APOS_PurchaseMaster.QOH, 0) + #M.MQty, FQOH = ISNULL(APOS_PurchaseMaster.FQOH, 0) + #M.MQty
        FROM APOS_PurchaseMaster INNER JOIN #M ON APOS_PurchaseMaster.Item_Code = #M.MItemCode
        WHERE APOS_PurchaseMaster.Location = @Location AND APOS_PurchaseMaster.Firm = @Firm
END
GO

-- Callers: BillOperation.UndoCancellation.cs
CREATE PROCEDURE SP_MANAGEAUBCBOM
    @Action varchar(10),
    @ItemType nvarchar(20) = NULL,
    @SameMRP nvarchar(10) = NULL,
    @MachName nvarchar(100) = NULL,
    @BillNo nvarchar(50),
    @POSCode nvarchar(50),
    @Location nvarchar(100),
    @Firm nvarchar(100),
    @Session nvarchar(50)
AS
BEGIN
    -- A cancelled bill made pending again takes its recorded materials out again (before SP_DELETECONSUMEBOM marks them active).
    IF @Action <> '1'
        RETURN
    CREATE TABLE #M (MItemCode nvarchar(50), MQty decimal(18,3))
    INSERT INTO #M (MItemCode, MQty)
        SELECT MItemCode, SUM(ISNULL(MQty, 0)) FROM APOS_ConsumeBOM
        WHERE Bill_No = @BillNo AND POS_Code = @POSCode AND Location = @Location AND Session = @Session AND Firm = @Firm
            AND Status = 'Cancelled'
        GROUP BY MItemCode
    UPDATE APOS_PurchaseMaster SET QOH = ISNULL(APOS_PurchaseMaster.QOH, 0) - #M.MQty, FQOH = ISNULL(APOS_PurchaseMaster.FQOH, 0) - #M.MQty
        FROM APOS_PurchaseMaster INNER JOIN #M ON APOS_PurchaseMaster.Item_Code = #M.MItemCode
        WHERE APOS_PurchaseMaster.Location = @Location AND APOS_PurchaseMaster.Firm = @Firm
END
GO

-- Callers: SALERETURN.CancelPrintAndClear.cs
CREATE PROCEDURE SP_MANAGEBSRMBOM
    @Action varchar(10),
    @ItemType nvarchar(20) = NULL,
    @SameMRP nvarchar(10) = NULL,
    @MachName nvarchar(100) = NULL,
    @BillNo nvarchar(50),
    @POSCode nvarchar(50),
    @Location nvarchar(100),
    @Firm nvarchar(100),
    @Session nvarchar(50)
AS
BEGIN
    -- A sale return being cancelled takes out again the materials recorded under its number.
    IF @Action <> '1'
        RETURN
    CREATE TABLE #M (MItemCode nvarchar(50), MQty decimal(18,3))
    INSERT INTO #M (MItemCode, MQty)
        SELECT MItemCode, SUM(ISNULL(MQty, 0)) FROM APOS_ConsumeBOM
        WHERE Bill_No = @BillNo AND POS_Code = @POSCode AND Location = @Location AND Session = @Session AND Firm = @Firm
            AND ISNULL(Status, '') <> 'Cancelled'
        GROUP BY MItemCode
    UPDATE APOS_PurchaseMaster SET QOH = ISNULL(APOS_PurchaseMaster.QOH, 0) - #M.MQty, FQOH = ISNULL(APOS_PurchaseMaster.FQOH, 0) - #M.MQty
        FROM APOS_PurchaseMaster INNER JOIN #M ON APOS_PurchaseMaster.Item_Code = #M.MItemCode
        WHERE APOS_PurchaseMaster.Location = @Location AND APOS_PurchaseMaster.Firm = @Firm
END
GO

-- Callers: OrderBooking.SaveOrder.cs, SALERETURN.CancelPrintAndClear.cs, BillOperation.CancelAndUndoSettlement.cs, BillOperation.UndoCancellation.cs, BillModify.BillUpdate.cs, BillModify.VoidBillAndRedeemPoints.cs
CREATE PROCEDURE SP_DELETECONSUMEBOM
    @Action nvarchar(30),
    @Bill_No nvarchar(50),
    @POS_Code nvarchar(50),
    @Location nvarchar(100),
    @Session nvarchar(50),
    @Firm nvarchar(100)
AS
BEGIN
    -- DELETEBOMITEM: the rows recorded under the bill or order are deleted before its lines are written
    -- again. CSTATUSBOMITEM (bill or order cancelled) and CSRSTATUSBOMITEM (sale return cancelled) mark
    -- them "Cancelled"; UBCSTATUSBOMITEM (cancelled bill made pending again) marks them "Active".
    IF @Action = 'DELETEBOMITEM'
        DELETE FROM APOS_ConsumeBOM
            WHERE Bill_No = @Bill_No AND POS_Code = @POS_Code AND Location = @Location AND Session = @Session AND Firm = @Firm
    ELSE IF @Action = 'CSTATUSBOMITEM' OR @Action = 'CSRSTATUSBOMITEM'
        UPDATE APOS_ConsumeBOM SET Status = 'Cancelled'
            WHERE Bill_No = @Bill_No AND POS_Code = @POS_Code AND Location = @Location AND Session = @Session AND Firm = @Firm
    ELSE IF @Action = 'UBCSTATUSBOMITEM'
        UPDATE APOS_ConsumeBOM SET Status = 'Active'
            WHERE Bill_No = @Bill_No AND POS_Code = @POS_Code AND Location = @Location AND Session = @Session AND Firm = @Firm
END
GO

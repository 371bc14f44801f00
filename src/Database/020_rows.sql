-- The rows without which the program cannot start or a form cannot load. Every other setting that
-- the forms read on load (the APOS_Attributes switches read through ATTRIBUTESRECORD, APOS_AutoSaveTime,
-- APOS_ARAttributes, AUTO_ORDERTYPE, APOS_Title …) is optional: a missing row is handled by the
-- caller (off / "False", 25 seconds, an empty list). No licence or plan row is shipped.

-- The folder that holds the program and its SETTING.ini, the report files (*.rpt) and the session
-- connection files: every form reads it as `reportpath` and opens reportpath + "SETTING.ini".
-- An empty value falls back to C:\NORVENO\, which does not exist under Mono on Linux. "./" is the
-- working directory, which is the program's folder when it is started from there.
INSERT INTO dbo.APOS_ReportPath (ReportPath) VALUES (N'./')
GO

-- The customer code series that the customer profile shows for a new customer (GETCUSTSERIES) and
-- takes when it saves one (GETCUSTCURRSERIES): CUST0001, CUST0002, … The code cannot be typed in, and no form
-- of the program makes this row.
INSERT INTO dbo.APOS_Transaction_Type (Transaction_Type, Transaction_Description, Ref_Auto, Prefix, Reference_No)
    VALUES (N'Customer', N'Customer Code', 1, N'CUST', N'0001')
GO

-- The program's tables. Every database that the program creates starts as a copy of model, which is
-- built from these scripts, so each table exists in the login database and in every session database.
-- Columns are those that the code's queries, inserts, updates, bulk copies and bindings name (and those
-- that the stored procedures keep for the parameters their callers pass), in alphabetical order; each
-- type follows how the code writes and reads the column. AUTO_City, AUTO_State and AUTO_Drive are not
-- here: src/CreateCompany.cs creates them itself.

-- login database (reached through DataMAccess: dmac, mcon)

CREATE TABLE dbo.APOS_Form (
    Firm      nvarchar(120) NULL,
    Form_Name nvarchar(200) NULL,
    Location  nvarchar(50) NULL,
    Session   nvarchar(20) NULL
)
GO

CREATE TABLE dbo.APOS_OperationalLog (
    Firm         nvarchar(120) NULL,
    Form_Name    nvarchar(200) NULL,
    Log_Date     datetime NULL,
    Machine_Name nvarchar(100) NULL,
    Operation    nvarchar(20) NULL,
    Reference_No nvarchar(50) NULL,
    Session      nvarchar(20) NULL,
    User_Id      nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_ReportPath (
    ReportPath nvarchar(260) NULL
)
GO

CREATE TABLE dbo.AUTO_ExternalDisplay (
    ActivateCD           bit NULL DEFAULT 0,
    ActivatePD           bit NULL DEFAULT 0,
    BillQRDisplay        bit NULL DEFAULT 0,
    CodePage             varchar(12) NULL,
    CommParameterSetting varchar(45) NULL,
    ComPort              varchar(15) NULL,
    DefaultScreenDisplay bit NULL DEFAULT 0,
    EDType               nvarchar(50) NULL,
    EndSequence          int NULL,
    Firm                 nvarchar(120) NULL,
    MName                nvarchar(200) NULL,
    MsgL1                nvarchar(45) NULL,
    MsgL2                nvarchar(45) NULL,
    OutputString         nvarchar(45) NULL,
    POSScreenDisplay     bit NULL DEFAULT 0,
    ScreenNo             int NULL,
    SerialPort           varchar(20) NULL,
    SetDefault           bit NULL DEFAULT 0,
    StartSequence        int NULL
)
GO

CREATE TABLE dbo.AUTO_Firm (
    Address        nvarchar(250) NULL,
    Address1       nvarchar(250) NULL,
    City           nvarchar(50) NULL,
    Company_Code   nvarchar(50) NULL,
    Company_Name   nvarchar(200) NULL,
    Contact_Person nvarchar(200) NULL,
    Country        nvarchar(50) NULL,
    CS_Name        nvarchar(200) NULL,
    CST_No         nvarchar(50) NULL,
    Email          nvarchar(200) NULL,
    Fax            nvarchar(50) NULL,
    Location       nvarchar(50) NULL,
    Office_PhoneNo nvarchar(50) NULL,
    PinCode        nvarchar(50) NULL,
    Reg_Address    nvarchar(250) NULL,
    Reg_Address1   nvarchar(250) NULL,
    Resi_PhoneNo   nvarchar(50) NULL,
    State          nvarchar(50) NULL,
    TIN_No         nvarchar(50) NULL,
    WebSite        nvarchar(200) NULL
)
GO

CREATE TABLE dbo.AUTO_Login (
    Company_Code nvarchar(50) NULL,
    Logged       nvarchar(10) NULL,
    Password     nvarchar(200) NULL,
    User_Id      nvarchar(50) NULL,
    User_Level   nvarchar(50) NULL
)
GO

CREATE TABLE dbo.AUTO_ORDERTYPE (
    IsShow     nvarchar(10) NULL,
    Order_Type nvarchar(50) NULL
)
GO

CREATE TABLE dbo.AUTO_Session (
    EndDate      datetime NULL,
    FileName     nvarchar(260) NULL,
    Firm         nvarchar(120) NULL,
    Running_Date nvarchar(20) NULL,
    Session      nvarchar(20) NULL,
    SsnType      nvarchar(20) NULL,
    StartDate    datetime NULL,
    Status       nvarchar(10) NULL
)
GO

CREATE TABLE dbo.IXRORIO_INFO (
    CPrintText     nvarchar(max) NULL,
    Office_PhoneNo nvarchar(50) NULL,
    User_Level     nvarchar(50) NULL
)
GO

CREATE TABLE dbo.PCS_INFO (
    Address        nvarchar(250) NULL,
    Address1       nvarchar(250) NULL,
    City           nvarchar(50) NULL,
    Company_Name   nvarchar(200) NULL,
    Country        nvarchar(50) NULL,
    CPrintText     nvarchar(max) NULL,
    Office_PhoneNo nvarchar(50) NULL,
    PinCode        nvarchar(50) NULL,
    State          nvarchar(50) NULL,
    TIN_No         nvarchar(50) NULL,
    User_Level     nvarchar(50) NULL
)
GO

-- session database (reached through DataLAccess: dlac, con)

CREATE TABLE dbo.APOS_Acknowledge (
    AcknowledgeNo nvarchar(50) NULL,
    Amount        decimal(18,2) NULL DEFAULT 0,
    ContQty       decimal(18,3) NULL,
    Date          datetime NULL,
    Dated         nvarchar(50) NULL,
    DeliveredBy   nvarchar(50) NULL,
    Firm          nvarchar(120) NULL,
    InvoiceNo     nvarchar(50) NULL,
    InwardNo      nvarchar(50) NULL,
    POSCode       nvarchar(50) NULL,
    Receivedby    nvarchar(50) NULL,
    ReceivedOn    nvarchar(50) NULL,
    Remark        nvarchar(max) NULL,
    Session       nvarchar(20) NULL,
    SettDate      datetime NULL,
    SettMode      nvarchar(50) NULL,
    SettTime      nvarchar(50) NULL,
    Status        nvarchar(50) NULL,
    SupplierCode  nvarchar(50) NULL,
    Time          nvarchar(50) NULL,
    TransactionNo nvarchar(50) NULL,
    VehicleNo     nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_AllHeader (
    Firm          nvarchar(120) NULL,
    POS_Code      nvarchar(50) NULL,
    Report_Header nvarchar(max) NULL
)
GO

CREATE TABLE dbo.APOS_AR_CustSettlement (
    ACR             decimal(18,2) NULL,
    AR_ReceiptNo    nvarchar(50) NULL,
    Cash_Amt        decimal(18,2) NULL,
    Cheque_Amt      decimal(18,2) NULL,
    Cheque_No       nvarchar(50) NULL,
    CR              decimal(18,2) NULL,
    CrCard_Amt      decimal(18,2) NULL,
    Credit_Amt      decimal(18,2) NULL,
    Cust_Code       nvarchar(50) NULL,
    Cust_Name       nvarchar(200) NULL,
    DR              decimal(18,2) NULL,
    Firm            nvarchar(120) NULL,
    Location        nvarchar(50) NULL,
    Loyality_Card   decimal(18,2) NULL,
    Member_Credit   decimal(18,2) NULL,
    MemParty_Credit decimal(18,2) NULL,
    Offer           decimal(18,2) NULL,
    Paid_Coupon     decimal(18,2) NULL,
    POS_Code        nvarchar(50) NULL,
    Received_Date   datetime NULL,
    Round_Value     decimal(18,2) NULL,
    Session         nvarchar(20) NULL,
    Settlement_Mode nvarchar(50) NULL,
    Staff_Credit    decimal(18,2) NULL,
    Status          nvarchar(50) NULL,
    Transfer_Amt    decimal(18,2) NULL,
    Type            nvarchar(50) NULL,
    VAT             decimal(18,2) NULL,
    Wallet          decimal(18,2) NULL
)
GO

CREATE TABLE dbo.APOS_ARAttributes (
    Active     nvarchar(10) NULL,
    Attributes nvarchar(200) NULL,
    Firm       nvarchar(120) NULL,
    POS_Code   nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_Attributes (
    Active       nvarchar(10) NULL,
    Attributes   nvarchar(200) NULL,
    Firm         nvarchar(120) NULL,
    Machine_Name nvarchar(200) NULL
)
GO

CREATE TABLE dbo.APOS_AutoSaveTime (
    SaveTime   nvarchar(50) NULL,
    TimeIn_Sec int NULL DEFAULT 0
)
GO

CREATE TABLE dbo.APOS_Billing (
    APur_Cost           decimal(18,2) NULL,
    Bill_No             nvarchar(50) NULL,
    Bill_Status         nvarchar(50) NULL,
    CessAmt             decimal(18,2) NULL,
    CessPer             decimal(18,2) NULL,
    COUDISCAMT          decimal(18,2) NULL,
    COUDISCPER          decimal(18,2) NULL,
    Cust_Code           nvarchar(50) NULL,
    Date                datetime NULL,
    Discount            decimal(18,2) NULL,
    Discount_Percentage decimal(18,2) NULL,
    DPOS                nvarchar(50) NULL,
    Firm                nvarchar(120) NULL,
    FreeWith            nvarchar(50) NULL,
    IBSuppCode          nvarchar(50) NULL,
    Item_Code           nvarchar(50) NULL,
    Item_Description    nvarchar(200) NULL,
    Item_Rate           decimal(18,2) NULL,
    ITYPE               nvarchar(50) NULL,
    Location            nvarchar(50) NULL,
    MRP                 decimal(18,2) NULL,
    MUOM                nvarchar(50) NULL,
    NetAmount           decimal(18,2) NULL,
    NonTax_Amt          decimal(18,2) NULL,
    Other_Tax           decimal(18,2) NULL,
    PDISCAMT            decimal(18,2) NULL,
    PDISCPER            decimal(18,2) NULL,
    POS_Code            nvarchar(50) NULL,
    Prefix              nvarchar(50) NULL,
    Pur_Cost            decimal(18,2) NULL DEFAULT 0,
    Pur_GST             nvarchar(50) NULL,
    Quantity            decimal(18,3) NULL,
    Rate                decimal(18,2) NULL,
    RoundOff            nvarchar(50) NULL,
    S_No                nvarchar(50) NULL,
    SalePerson          nvarchar(50) NULL,
    Sales_Tax           decimal(18,2) NULL,
    SerialNo            nvarchar(50) NULL,
    Session             nvarchar(20) NULL,
    Sett_Type           nvarchar(50) NULL,
    SPCommAmt           nvarchar(50) NULL,  -- the grid's text, as Bill Modify's table takes it: a free line has ''
    SPCommPer           nvarchar(50) NULL,
    ST                  nvarchar(50) NULL,
    ST_Value            decimal(18,2) NULL,
    SubTotal            decimal(18,2) NULL,
    SUOM                nvarchar(50) NULL,
    Tax_Code            nvarchar(50) NULL,
    Taxable_Amt         decimal(18,2) NULL,
    TRDDISCAMT          decimal(18,2) NULL,
    TRDDISCPER          decimal(18,2) NULL,
    Type                nvarchar(50) NULL,
    UC                  decimal(18,3) NULL,
    UnitType            nvarchar(50) NULL,
    VAT                 decimal(18,2) NULL,
    VAT_Percentage      decimal(18,2) NULL,
    VT                  nvarchar(50) NULL,
    VT_Value            decimal(18,2) NULL
)
GO

CREATE TABLE dbo.APOS_BillModify (
    APur_Cost           decimal(18,2) NULL,
    Bill_No             nvarchar(50) NULL,
    Bill_Status         nvarchar(50) NULL,
    BMVoucher           nvarchar(50) NULL,
    CessAmt             decimal(18,2) NULL DEFAULT 0,
    CessPer             decimal(18,2) NULL DEFAULT 0,
    COUDISCAMT          decimal(18,2) NULL,
    COUDISCPER          decimal(18,2) NULL,
    Cust_Code           nvarchar(50) NULL,
    Date                datetime NULL,
    Discount            decimal(18,2) NULL,
    Discount_Percentage decimal(18,2) NULL,
    DPOS                nvarchar(50) NULL,
    Firm                nvarchar(120) NULL,
    FreeWith            nvarchar(50) NULL,
    IBSuppCode          nvarchar(50) NULL,
    Item_Code           nvarchar(50) NULL,
    Item_Description    nvarchar(200) NULL,
    Item_Rate           decimal(18,2) NULL,
    ITYPE               nvarchar(50) NULL,
    Location            nvarchar(50) NULL,
    MRP                 decimal(18,2) NULL,
    MUOM                nvarchar(50) NULL,
    NetAmount           decimal(18,2) NULL,
    NonTax_Amt          decimal(18,2) NULL DEFAULT 0,
    Other_Tax           decimal(18,2) NULL,
    PDISCAMT            decimal(18,2) NULL,
    PDISCPER            decimal(18,2) NULL,
    POS_Code            nvarchar(50) NULL,
    Prefix              nvarchar(50) NULL,
    Pur_Cost            decimal(18,2) NULL DEFAULT 0,
    Pur_GST             nvarchar(50) NULL,
    Quantity            decimal(18,3) NULL DEFAULT 0,
    Rate                decimal(18,2) NULL DEFAULT 0,
    RoundOff            decimal(18,2) NULL,
    S_No                nvarchar(50) NULL,
    SalePerson          nvarchar(50) NULL,
    Sales_Tax           decimal(18,2) NULL,
    SerialNo            nvarchar(50) NULL,
    Session             nvarchar(20) NULL,
    Sett_Type           nvarchar(50) NULL,
    SPCommAmt           decimal(18,2) NULL,
    SPCommPer           decimal(18,2) NULL,
    ST                  nvarchar(50) NULL,
    ST_Value            decimal(18,2) NULL DEFAULT 0,
    SubTotal            decimal(18,2) NULL,
    SUOM                nvarchar(50) NULL,
    Tax_Code            nvarchar(50) NULL,
    Taxable_Amt         decimal(18,2) NULL DEFAULT 0,
    TRDDISCAMT          decimal(18,2) NULL,
    TRDDISCPER          decimal(18,2) NULL,
    Type                nvarchar(50) NULL,
    UC                  decimal(18,3) NULL,
    UnitType            nvarchar(50) NULL,
    VAT                 decimal(18,2) NULL,
    VAT_Percentage      decimal(18,2) NULL,
    VT                  nvarchar(50) NULL,
    VT_Value            decimal(18,2) NULL DEFAULT 0
)
GO

CREATE TABLE dbo.APOS_BillModifyPrint (
    ACR               decimal(18,2) NULL,
    Advance_Amt       decimal(18,2) NULL,
    Amount            decimal(18,2) NULL DEFAULT 0,
    Bal_Amt           decimal(18,2) NULL,
    Balance_Amt       decimal(18,2) NULL,
    BCategory         nvarchar(50) NULL,
    Bill_No           nvarchar(50) NULL,
    Bill_Status       nvarchar(50) NULL,
    BillCancel_Date   datetime NULL,
    BillCancel_Time   nvarchar(50) NULL,
    Billing_Time      nvarchar(50) NULL,
    BillModify_Date   datetime NULL,
    BillModify_Person nvarchar(50) NULL,
    BillModify_Time   nvarchar(50) NULL,
    BInvoiceType      nvarchar(50) NULL,
    BMemJoinDate      datetime NULL,
    BMemValidity      datetime NULL,
    BPMVoucher        nvarchar(50) NULL,
    BProgramme        nvarchar(50) NULL,
    BRemark           nvarchar(max) NULL,
    BTCode            nvarchar(50) NULL,
    BTName            nvarchar(200) NULL,
    BuyerOrderDate    datetime NULL,
    BuyerOrderNo      nvarchar(50) NULL,
    CalPointAct       bit NULL DEFAULT 0,
    Card_No           nvarchar(50) NULL,
    Cash              decimal(18,2) NULL,
    Cashier           nvarchar(50) NULL,
    CBank_Name        nvarchar(200) NULL,
    CBillType         nvarchar(50) NULL,
    CDBalance         decimal(18,2) NULL,
    CDType            nvarchar(50) NULL,
    Cess              decimal(18,2) NULL DEFAULT 0,
    Cheque            decimal(18,2) NULL,
    Cheque_No         nvarchar(50) NULL,
    CNAmt             decimal(18,2) NULL,
    CNBNo             nvarchar(50) NULL,
    ConsActive        bit NULL DEFAULT 0,
    ConsCustCode      nvarchar(50) NULL,
    CouAmt            decimal(18,2) NULL,
    CouCode           nvarchar(50) NULL,
    Credit_Card       decimal(18,2) NULL,
    Cust_Code         nvarchar(50) NULL,
    Cust_Credit       decimal(18,2) NULL,
    Date              datetime NULL,
    Discount          decimal(18,2) NULL,
    DPOS              nvarchar(50) NULL,
    Firm              nvarchar(120) NULL,
    Freight           decimal(18,2) NULL,
    GPAY              decimal(18,2) NULL,
    IGST              decimal(18,2) NULL,
    Insurance         decimal(18,2) NULL,
    Location          nvarchar(50) NULL,
    Loyality_Card     decimal(18,2) NULL,
    MPOS              nvarchar(50) NULL,
    Mul_SettMode      nvarchar(50) NULL,
    NonTax_Amt        decimal(18,2) NULL DEFAULT 0,
    OADType           nvarchar(50) NULL,
    Offer             decimal(18,2) NULL,
    OLDPOINT          decimal(18,2) NULL,
    OrderNo           nvarchar(50) NULL,
    OrderType         nvarchar(50) NULL,
    Paid_Coupon       decimal(18,2) NULL,
    PaymentDue        nvarchar(50) NULL,
    PaymentDueDate    datetime NULL,
    PAYTM             decimal(18,2) NULL,
    PF                nvarchar(50) NULL,
    PHONEPE           decimal(18,2) NULL,
    Point             decimal(18,2) NULL,
    Point_Discount    nvarchar(50) NULL,
    Point_Type        nvarchar(50) NULL,
    PointAmt_Discount decimal(18,2) NULL,
    POS_Code          nvarchar(50) NULL,
    Prefix            nvarchar(50) NULL,
    PrintQRBill       nvarchar(50) NULL,
    RBillNo           nvarchar(50) NULL,
    RCM               bit NULL DEFAULT 0,
    RefCust_Code      nvarchar(50) NULL,
    RefOldPoint       decimal(18,2) NULL,
    RefPoint          decimal(18,2) NULL,
    RefPointAct       bit NULL DEFAULT 0,
    Remark            nvarchar(max) NULL,
    Round_Value       decimal(18,2) NULL,
    Sale_Person       nvarchar(50) NULL,
    Session           nvarchar(20) NULL,
    Sett_BillAmt      decimal(18,2) NULL,
    Sett_Date         datetime NULL,
    Sett_Mode         nvarchar(50) NULL,
    Sett_Type         nvarchar(50) NULL,
    Special_DiscAmt   decimal(18,2) NULL,
    Special_Discount  nvarchar(50) NULL,
    ST_Value          decimal(18,2) NULL DEFAULT 0,
    SubTotal          decimal(18,2) NULL,
    Taxable_Amt       decimal(18,2) NULL DEFAULT 0,
    TBank_Name        nvarchar(200) NULL,
    Tender_Amt        decimal(18,2) NULL,
    Transaction_No    nvarchar(50) NULL,
    Transfer_Amt      decimal(18,2) NULL,
    UPI               decimal(18,2) NULL,
    VAT               decimal(18,2) NULL,
    Voucher_No        nvarchar(50) NULL,
    VT_Value          decimal(18,2) NULL DEFAULT 0
)
GO

CREATE TABLE dbo.APOS_BillPrint (
    ACR               decimal(18,2) NULL,
    Advance_Amt       decimal(18,2) NULL,
    Amount            decimal(18,2) NULL,
    Bal_Amt           decimal(18,2) NULL,
    Balance_Amt       decimal(18,2) NULL,
    BCategory         nvarchar(50) NULL,
    Bill_No           nvarchar(50) NULL,
    Bill_Status       nvarchar(50) NULL,
    BillCancel_Date   datetime NULL,
    BillCancel_Time   nvarchar(50) NULL,
    Billing_Time      nvarchar(50) NULL,
    BillModify_Date   datetime NULL,
    BillModify_Person nvarchar(50) NULL,
    BillModify_Time   nvarchar(50) NULL,
    BInvoiceType      nvarchar(50) NULL,
    BMemJoinDate      datetime NULL,
    BMemValidity      datetime NULL,
    BProgramme        nvarchar(50) NULL,
    BRemark           nvarchar(max) NULL,
    BTCode            nvarchar(50) NULL,
    BTName            nvarchar(200) NULL,
    BuyerOrderDate    datetime NULL,
    BuyerOrderNo      nvarchar(50) NULL,
    CalPointAct       bit NULL DEFAULT 0,
    Card_No           nvarchar(50) NULL,
    Cash              decimal(18,2) NULL,
    Cashier           nvarchar(50) NULL,
    CBank_Name        nvarchar(200) NULL,
    CBillType         nvarchar(50) NULL,
    CDBalance         decimal(18,2) NULL,
    CDType            nvarchar(50) NULL,
    Cess              decimal(18,2) NULL,
    Cheque            decimal(18,2) NULL,
    Cheque_No         nvarchar(50) NULL,
    CNAmt             decimal(18,2) NULL,
    CNBNo             nvarchar(50) NULL,
    ConsActive        bit NULL DEFAULT 0,
    ConsCustCode      nvarchar(50) NULL,
    CouAmt            decimal(18,2) NULL,
    CouCode           nvarchar(50) NULL,
    Credit_Card       decimal(18,2) NULL,
    Cust_Code         nvarchar(50) NULL,
    Cust_Credit       decimal(18,2) NULL,
    Date              datetime NULL,
    Discount          decimal(18,2) NULL,
    DPOS              nvarchar(50) NULL,
    Firm              nvarchar(120) NULL,
    Freight           decimal(18,2) NULL,
    GPAY              decimal(18,2) NULL,
    IGST              decimal(18,2) NULL,
    Insurance         decimal(18,2) NULL,
    Location          nvarchar(50) NULL,
    Loyality_Card     decimal(18,2) NULL,
    MPOS              nvarchar(50) NULL,
    Mul_SettMode      nvarchar(50) NULL,
    NonTax_Amt        decimal(18,2) NULL,
    OADType           nvarchar(50) NULL,
    Offer             decimal(18,2) NULL,
    OLDPOINT          decimal(18,2) NULL,
    OrderNo           nvarchar(50) NULL,
    OrderType         nvarchar(50) NULL,
    Paid_Coupon       decimal(18,2) NULL,
    PaymentDue        nvarchar(50) NULL,
    PaymentDueDate    datetime NULL,
    PAYTM             decimal(18,2) NULL,
    PF                nvarchar(50) NULL,
    PHONEPE           decimal(18,2) NULL,
    Point             decimal(18,2) NULL,
    Point_Discount    nvarchar(50) NULL,
    Point_Type        nvarchar(50) NULL,
    PointAmt_Discount decimal(18,2) NULL,
    POS_Code          nvarchar(50) NULL,
    Prefix            nvarchar(50) NULL,
    PrintQRBill       nvarchar(50) NULL,
    RBillNo           nvarchar(50) NULL,
    RCM               bit NULL DEFAULT 0,
    RefCust_Code      nvarchar(50) NULL,
    RefOldPoint       decimal(18,2) NULL,
    RefPoint          decimal(18,2) NULL,
    RefPointAct       bit NULL DEFAULT 0,
    Remark            nvarchar(max) NULL,
    Round_Value       decimal(18,2) NULL,
    Sale_Person       nvarchar(50) NULL,
    Session           nvarchar(20) NULL,
    Sett_BillAmt      decimal(18,2) NULL,
    Sett_Date         datetime NULL,
    Sett_Mode         nvarchar(50) NULL,
    Sett_Type         nvarchar(50) NULL,
    Special_DiscAmt   decimal(18,2) NULL,
    Special_Discount  nvarchar(50) NULL,
    ST_Value          decimal(18,2) NULL,
    SubTotal          decimal(18,2) NULL,
    Taxable_Amt       decimal(18,2) NULL,
    TBank_Name        nvarchar(200) NULL,
    Tender_Amt        decimal(18,2) NULL,
    Transaction_No    nvarchar(50) NULL,
    Transfer_Amt      decimal(18,2) NULL,
    UPI               decimal(18,2) NULL,
    VAT               decimal(18,2) NULL,
    Voucher_No        nvarchar(50) NULL,
    VT_Value          decimal(18,2) NULL
)
GO

CREATE TABLE dbo.APOS_BOM (
    BOMType   nvarchar(50) NULL,
    Firm      nvarchar(120) NULL,
    IPQty     decimal(18,3) NULL,
    IPUOM     nvarchar(50) NULL,
    Item      nvarchar(50) NULL,
    ItemCode  nvarchar(50) NULL,
    Location  nvarchar(50) NULL,
    MItem     nvarchar(50) NULL,
    MItemCode nvarchar(50) NULL,
    MQty      decimal(18,3) NULL,
    MUOM      nvarchar(50) NULL,
    POS_Code  nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_Brand (
    Brand   nvarchar(100) NULL,
    Firm    nvarchar(120) NULL,
    Session nvarchar(20) NULL
)
GO

CREATE TABLE dbo.APOS_ChangeTaxStructure (
    Effect_Date  datetime NULL,
    Group_Code   nvarchar(50) NULL,
    New_TaxStruc nvarchar(50) NULL,
    Old_TaxStruc nvarchar(50) NULL,
    POS_Code     nvarchar(50) NULL,
    Status       nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_ChooseState (
    Firm    nvarchar(120) NULL,
    Session nvarchar(20) NULL,
    State   nvarchar(100) NULL
)
GO

CREATE TABLE dbo.APOS_Combo_Master (
    Combo_Name nvarchar(100) NULL,
    Firm       nvarchar(120) NULL,
    Session    nvarchar(20) NULL
)
GO

CREATE TABLE dbo.APOS_ConsumeBOM (
    Bill_No   nvarchar(50) NULL,
    Date      datetime NULL,
    Firm      nvarchar(120) NULL,
    ItemCode  nvarchar(50) NULL,
    Location  nvarchar(50) NULL,
    MachName  nvarchar(100) NULL,
    MItemCode nvarchar(50) NULL,
    MQty      decimal(18,3) NULL,
    POS_Code  nvarchar(50) NULL,
    Session   nvarchar(20) NULL,
    Status    nvarchar(20) NULL
)
GO

CREATE TABLE dbo.APOS_Credit (
    APur_Cost           decimal(18,2) NULL,
    Bill_No             nvarchar(50) NULL,
    Bill_Status         nvarchar(50) NULL,
    CessAmt             decimal(18,2) NULL DEFAULT 0,
    CessPer             decimal(18,2) NULL DEFAULT 0,
    Cust_Code           nvarchar(50) NULL,
    Date                datetime NULL,
    Discount            decimal(18,2) NULL,
    Discount_Percentage decimal(18,2) NULL,
    Firm                nvarchar(120) NULL,
    FreeWith            nvarchar(50) NULL,
    Item_Code           nvarchar(50) NULL,
    Item_Description    nvarchar(200) NULL,
    Item_Rate           decimal(18,2) NULL,
    ITYPE               nvarchar(50) NULL,
    Location            nvarchar(50) NULL,
    MRP                 decimal(18,2) NULL,
    MUOM                nvarchar(50) NULL,
    NetAmount           decimal(18,2) NULL,
    NonTax_Amt          decimal(18,2) NULL DEFAULT 0,
    ORGInvoice          nvarchar(50) NULL,
    POS_Code            nvarchar(50) NULL,
    Prefix              nvarchar(50) NULL,
    Pur_Cost            decimal(18,2) NULL DEFAULT 0,
    Pur_GST             nvarchar(50) NULL,
    Quantity            decimal(18,3) NULL DEFAULT 0,
    Rate                decimal(18,2) NULL DEFAULT 0,
    RoundOff            decimal(18,2) NULL,
    S_No                nvarchar(50) NULL,
    SerialNo            nvarchar(50) NULL,
    Session             nvarchar(20) NULL,
    ST                  nvarchar(50) NULL,
    ST_Value            decimal(18,2) NULL DEFAULT 0,
    SubTotal            decimal(18,2) NULL,
    SUOM                nvarchar(50) NULL,
    Tax_Code            nvarchar(50) NULL,
    Taxable_Amt         decimal(18,2) NULL DEFAULT 0,
    Type                nvarchar(50) NULL,
    UC                  decimal(18,3) NULL,
    UnitType            nvarchar(50) NULL,
    VAT                 decimal(18,2) NULL,
    VAT_Percentage      decimal(18,2) NULL,
    VT                  nvarchar(50) NULL,
    VT_Value            decimal(18,2) NULL DEFAULT 0
)
GO

CREATE TABLE dbo.APOS_CreditPrint (
    AdjOut            decimal(18,2) NULL,
    Amount            decimal(18,2) NULL DEFAULT 0,
    Bal_Amt           decimal(18,2) NULL,
    Bill_No           nvarchar(50) NULL,
    Bill_Status       nvarchar(50) NULL,
    BillCancel_Date   datetime NULL,
    BillCancel_Time   nvarchar(50) NULL,
    Billing_Time      nvarchar(50) NULL,
    Cess              decimal(18,2) NULL DEFAULT 0,
    Cust_Code         nvarchar(50) NULL,
    Date              datetime NULL,
    Discount          decimal(18,2) NULL,
    DPOS              nvarchar(50) NULL,
    Firm              nvarchar(120) NULL,
    IGST              decimal(18,2) NULL,
    Location          nvarchar(50) NULL,
    NonTax_Amt        decimal(18,2) NULL DEFAULT 0,
    OInvAmt           decimal(18,2) NULL,
    OInvDate          datetime NULL,
    OInvoice          nvarchar(50) NULL,
    PointAmt_Discount decimal(18,2) NULL,
    POS_Code          nvarchar(50) NULL,
    RID               nvarchar(50) NULL,
    Round_Value       decimal(18,2) NULL,
    Sale_Person       nvarchar(50) NULL,
    Session           nvarchar(20) NULL,
    Sett_BillAmt      decimal(18,2) NULL,
    Sett_Mode         nvarchar(50) NULL,
    Special_DiscAmt   decimal(18,2) NULL,
    ST_Value          decimal(18,2) NULL DEFAULT 0,
    SubTotal          decimal(18,2) NULL,
    Taxable_Amt       decimal(18,2) NULL DEFAULT 0,
    Tender_Amt        decimal(18,2) NULL,
    VAT               decimal(18,2) NULL,
    VT_Value          decimal(18,2) NULL DEFAULT 0
)
GO

CREATE TABLE dbo.APOS_CTActive (
    GCategory    nvarchar(50) NULL,
    GCDate       datetime NULL,
    GCust_Code   nvarchar(50) NULL,
    GMdate       datetime NULL,
    GMemJoinDate datetime NULL,
    GMemStatus   nvarchar(50) NULL,
    GMemValidity datetime NULL,
    GProgramme   nvarchar(50) NULL,
    GRemark      nvarchar(max) NULL,
    GTCode       nvarchar(50) NULL,
    GTName       nvarchar(200) NULL
)
GO

CREATE TABLE dbo.APOS_CustBill (
    Address      nvarchar(250) NULL,
    Bill_No      nvarchar(50) NULL,
    Comments     nvarchar(max) NULL,
    Credit_Limit decimal(18,2) NULL,
    Cust_Code    nvarchar(50) NULL,
    Cust_Name    nvarchar(200) NULL,
    DPOS         nvarchar(50) NULL,
    EmailId      nvarchar(200) NULL,
    Firm         nvarchar(120) NULL,
    LO_Date      datetime NULL,
    Location     nvarchar(50) NULL,
    Mobile_No    nvarchar(50) NULL,
    POS_Code     nvarchar(50) NULL,
    Session      nvarchar(20) NULL
)
GO

CREATE TABLE dbo.APOS_Customer (
    AD                   nvarchar(50) NULL,
    Category             nvarchar(50) NULL,
    CMID                 nvarchar(50) NULL,
    Cust_AADHAR          nvarchar(50) NULL,
    Cust_Address         nvarchar(250) NULL,
    Cust_City            nvarchar(50) NULL,
    Cust_Code            nvarchar(50) NULL,
    Cust_Comment         nvarchar(max) NULL,
    Cust_Company         nvarchar(50) NULL,
    Cust_Country         nvarchar(50) NULL,
    Cust_Credit          nvarchar(50) NULL,
    Cust_CreditRating    nvarchar(50) NULL,
    Cust_CT              nvarchar(50) NULL,
    Cust_Designation     nvarchar(50) NULL,
    Cust_Dislike         nvarchar(50) NULL,
    Cust_DOB             datetime NULL,
    Cust_DOBTYPE         nvarchar(50) NULL,
    Cust_Education       nvarchar(50) NULL,
    Cust_EmailId         nvarchar(200) NULL,
    Cust_Gender          nvarchar(50) NULL,
    Cust_GRT             nvarchar(50) NULL,
    Cust_Identifier      nvarchar(50) NULL,
    Cust_Image           varbinary(max) NULL,
    Cust_InfoDate        datetime NULL,
    Cust_Like            nvarchar(50) NULL,
    Cust_Locality        nvarchar(50) NULL,
    Cust_LoyalityEffDate datetime NULL,
    Cust_MarriageDate    datetime NULL,
    Cust_MobileNo        nvarchar(50) NULL,
    Cust_Name            nvarchar(200) NULL,
    Cust_PANNo           nvarchar(50) NULL,
    Cust_PhoneNo         nvarchar(50) NULL,
    Cust_PinCode         nvarchar(50) NULL,
    Cust_PMBNo           bit NULL DEFAULT 0,
    Cust_Profession      nvarchar(50) NULL,
    Cust_RateCard        nvarchar(50) NULL,
    Cust_Remark          nvarchar(max) NULL,
    Cust_Route           nvarchar(50) NULL,
    Cust_SalePerson      nvarchar(50) NULL,
    Cust_SMS             bit NULL DEFAULT 0,
    Cust_Source          nvarchar(50) NULL,
    Cust_SpouseDOB       datetime NULL,
    Cust_SpouseName      nvarchar(200) NULL,
    Cust_State           nvarchar(50) NULL,
    Cust_StateCode       nvarchar(50) NULL,
    Cust_StateType       nvarchar(50) NULL,
    Cust_Status          nvarchar(50) NULL,
    Cust_TINNO           nvarchar(50) NULL,
    DefCust              nvarchar(50) NULL,
    DPOS                 nvarchar(50) NULL,
    DueDays              int NULL,
    FamilyMember         nvarchar(50) NULL,
    LifeStyle            nvarchar(50) NULL,
    Loyality_Code        nvarchar(50) NULL,
    Marital_Status       nvarchar(50) NULL,
    Member_Type          nvarchar(50) NULL,
    MemJoinDate          datetime NULL,
    MemStatus            nvarchar(50) NULL,
    MemValidity          datetime NULL,
    Personality          nvarchar(50) NULL,
    Point                decimal(18,2) NULL,
    POS_Code             nvarchar(50) NULL,
    Previous_Value       decimal(18,2) NULL,
    PreviousPoint        decimal(18,2) NULL,
    Programme            nvarchar(50) NULL,
    Remark               nvarchar(max) NULL,
    TCode                nvarchar(50) NULL,
    Title                nvarchar(50) NULL,
    TName                nvarchar(200) NULL,
    Value                decimal(18,2) NULL,
    Vehical_No           nvarchar(50) NULL,
    Vehical_Type         nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_Customer_Credit (
    Credit_Limit  decimal(18,2) NULL,
    Customer_Code nvarchar(50) NULL,
    Description   nvarchar(200) NULL,
    Firm          nvarchar(120) NULL,
    POS_Code      nvarchar(50) NULL,
    Status        bit NULL DEFAULT 0,
    Type          nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_Customer_Disc (
    Active         nvarchar(20) NULL,
    Customer_Code  nvarchar(50) NULL,
    Discount       decimal(18,2) NULL,
    Discount_Valid datetime NULL,
    Firm           nvarchar(120) NULL,
    Group_Code     nvarchar(50) NULL,
    TaxActive      nvarchar(50) NULL,
    TaxCode        nvarchar(50) NULL,
    Valid_To       datetime NULL
)
GO

CREATE TABLE dbo.APOS_CustomerLevel (
    Amount      nvarchar(50) NULL,
    MAmount     nvarchar(50) NULL,
    MDAMT       decimal(18,2) NULL,
    Member_Type nvarchar(50) NULL,
    MUPOINT     decimal(18,2) NULL
)
GO

CREATE TABLE dbo.APOS_CustOrder (
    Address      nvarchar(250) NULL,
    Credit_Limit decimal(18,2) NULL,
    Cust_Code    nvarchar(50) NULL,
    Cust_Name    nvarchar(200) NULL,
    DPOS         nvarchar(50) NULL,
    EmailId      nvarchar(200) NULL,
    Firm         nvarchar(120) NULL,
    Location     nvarchar(50) NULL,
    Mobile_No    nvarchar(50) NULL,
    OB_Date      datetime NULL,
    OB_Time      nvarchar(50) NULL,
    OD_Date      datetime NULL,
    OD_Time      nvarchar(50) NULL,
    Order_No     nvarchar(50) NULL,
    POS_Code     nvarchar(50) NULL,
    Session      nvarchar(20) NULL
)
GO

CREATE TABLE dbo.APOS_DayBook_Management (
    ACR             decimal(18,2) NULL,
    Amount          decimal(18,2) NULL,
    Balance_Amt     decimal(18,2) NULL,
    Cash            decimal(18,2) NULL,
    Cashier         nvarchar(50) NULL,
    CBCard          decimal(18,2) NULL,
    Cess            decimal(18,2) NULL,
    Cheque          decimal(18,2) NULL,
    CNAmt           decimal(18,2) NULL,
    CNNo            nvarchar(50) NULL,
    Credit          decimal(18,2) NULL,
    Date            datetime NULL,
    DayBook_Head    nvarchar(50) NULL,
    DayBook_Type    nvarchar(50) NULL,
    DPOS            nvarchar(50) NULL,
    Firm            nvarchar(120) NULL,
    Location        nvarchar(50) NULL,
    Loyalty_Card    decimal(18,2) NULL,
    Narration       nvarchar(max) NULL,
    NonTaxAmt       decimal(18,2) NULL,
    Offer           decimal(18,2) NULL,
    Paid_Coupon     decimal(18,2) NULL,
    Pay_Amount      decimal(18,2) NULL,
    PAYTM           decimal(18,2) NULL,
    POS_Code        nvarchar(50) NULL,
    Reference_No    nvarchar(50) NULL,
    Session         nvarchar(20) NULL,
    Settlement_Mode nvarchar(50) NULL,
    ST_Value        decimal(18,2) NULL,
    Status          nvarchar(50) NULL,
    Tax             decimal(18,2) NULL,
    TaxableAmt      decimal(18,2) NULL,
    Tender_Amt      decimal(18,2) NULL,
    Transfer_Amt    decimal(18,2) NULL,
    VT_Value        decimal(18,2) NULL,
    Wallet          decimal(18,2) NULL
)
GO

CREATE TABLE dbo.APOS_DayBook_Master (
    DBHead nvarchar(50) NULL,
    DBType nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_DefaultLocation (
    Default_Set nvarchar(10) NULL,
    Firm        nvarchar(120) NULL,
    Location    nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_DefaultPOS (
    Firm     nvarchar(120) NULL,
    POS_Code nvarchar(100) NULL,
    Session  nvarchar(20) NULL
)
GO

CREATE TABLE dbo.APOS_DefaultReference (
    SerCustMobCard nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_DefaultTitle (
    Default_Title nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_Discount_Master (
    Applicable_On   nvarchar(50) NULL,
    Billed          int NULL,
    Code            nvarchar(50) NULL,
    Days            nvarchar(100) NULL,
    DiscAmt         decimal(18,2) NULL,
    Discount        decimal(18,2) NULL,
    Discount_Code   nvarchar(50) NULL,
    Discount_Status nvarchar(50) NULL,
    Discount_Type   nvarchar(50) NULL,
    DiscRange_From  decimal(18,2) NULL,
    DiscRange_To    decimal(18,2) NULL,
    Firm            nvarchar(120) NULL,
    Free_Item       nvarchar(50) NULL,
    Free_Qty        decimal(18,3) NULL DEFAULT 0,
    From_Date       datetime NULL,
    From_Time       nvarchar(50) NULL,
    Off_Billed      decimal(18,3) NULL DEFAULT 0,
    Off_BilledS     decimal(18,3) NULL DEFAULT 0,
    Off_DiscAmt     decimal(18,2) NULL DEFAULT 0,
    Off_DiscAmtS    decimal(18,2) NULL DEFAULT 0,
    Off_Discount    decimal(18,2) NULL,
    Off_DiscountS   decimal(18,2) NULL,
    POS_Code        nvarchar(50) NULL,
    To_Date         datetime NULL,
    To_Time         nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_GiftMaster (
    Firm      nvarchar(120) NULL,
    Gift_Name nvarchar(100) NULL,
    Session   nvarchar(20) NULL
)
GO

CREATE TABLE dbo.APOS_Group_Master (
    Commodity_Code nvarchar(50) NULL,
    Firm           nvarchar(120) NULL,
    GroupCode      nvarchar(50) NULL,
    POS_Code       nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_Item_Category_Master (
    Firm             nvarchar(120) NULL,
    Item_Code        nvarchar(50) NULL,
    Item_Description nvarchar(200) NULL
)
GO

CREATE TABLE dbo.APOS_Item_Master (
    Active           nvarchar(20) NULL,
    Alias_Name       nvarchar(200) NULL,
    Description      nvarchar(200) NULL,
    Expire           nvarchar(50) NULL,
    Expiry_Date      datetime NULL,
    Firm             nvarchar(120) NULL,
    Free_Qty         decimal(18,3) NULL DEFAULT 0,
    IMActAltUOM      bit NULL DEFAULT 0,
    IMAlterUOM       nvarchar(50) NULL,
    IMUnitConversion decimal(18,3) NULL DEFAULT 0,
    Item_Category    nvarchar(50) NULL,
    Item_Code        nvarchar(50) NULL,
    Item_Group       nvarchar(50) NULL,
    Location         nvarchar(50) NULL,
    MRP              decimal(18,2) NULL,
    Open_Rate        nvarchar(10) NULL,
    POS_Code         nvarchar(50) NULL,
    Purchase_Cost    decimal(18,2) NULL DEFAULT 0,
    Purchase_Tax     nvarchar(50) NULL,
    QOH              decimal(18,3) NULL DEFAULT 0,
    Qty_SubItem      decimal(18,3) NULL,
    Rate             decimal(18,2) NULL DEFAULT 0,
    Tax              nvarchar(50) NULL,
    Tax_Type         nvarchar(50) NULL,
    UOM              nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_LocationAssign (
    Firm     nvarchar(120) NULL,
    Location nvarchar(50) NULL,
    POS_Code nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_Membership (
    Firm        nvarchar(120) NULL,
    Member_Type nvarchar(100) NULL,
    Session     nvarchar(20) NULL
)
GO

CREATE TABLE dbo.APOS_Message (
    DefMsg      nvarchar(10) NULL,
    MessageType nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_OrderBooking (
    APur_Cost           decimal(18,2) NULL,
    CessAmt             decimal(18,2) NULL,
    CessPer             decimal(18,2) NULL,
    Cust_Code           nvarchar(50) NULL,
    Date                datetime NULL,
    Discount            decimal(18,2) NULL,
    Discount_Percentage decimal(18,2) NULL,
    DPOS                nvarchar(50) NULL,
    Firm                nvarchar(120) NULL,
    FreeWith            nvarchar(50) NULL,
    IBSuppCode          nvarchar(50) NULL,
    Item_Code           nvarchar(50) NULL,
    Item_Description    nvarchar(200) NULL,
    Item_Rate           decimal(18,2) NULL,
    ITYPE               nvarchar(50) NULL,
    Location            nvarchar(50) NULL,
    MRP                 decimal(18,2) NULL,
    MUOM                nvarchar(50) NULL,
    NetAmount           decimal(18,2) NULL,
    NonTax_Amt          decimal(18,2) NULL,
    OBill_No            nvarchar(50) NULL,
    Order_No            nvarchar(50) NULL,
    Order_Status        nvarchar(50) NULL,
    Order_Type          nvarchar(50) NULL,
    POS_Code            nvarchar(50) NULL,
    Prefix              nvarchar(50) NULL,
    Pur_Cost            decimal(18,2) NULL,
    Pur_GST             nvarchar(50) NULL,
    Quantity            float NULL,
    Rate                decimal(18,2) NULL,
    S_No                nvarchar(50) NULL,
    SalePerson          nvarchar(50) NULL,
    SerialNo            nvarchar(50) NULL,
    Session             nvarchar(20) NULL,
    SPCommAmt           nvarchar(50) NULL,  -- the grid's text, as the order is written: a free line has ''
    SPCommPer           nvarchar(50) NULL,
    ST                  nvarchar(50) NULL,
    ST_Value            decimal(18,2) NULL,
    SubTotal            decimal(18,2) NULL,
    SUOM                nvarchar(50) NULL,
    Tax_Code            nvarchar(50) NULL,
    Taxable_Amt         decimal(18,2) NULL,
    Type                nvarchar(50) NULL,
    UC                  decimal(18,3) NULL,
    UnitType            nvarchar(50) NULL,
    VAT                 decimal(18,2) NULL,
    VAT_Percentage      decimal(18,2) NULL,
    VT                  nvarchar(50) NULL,
    VT_Value            decimal(18,2) NULL
)
GO

CREATE TABLE dbo.APOS_OrderPrint (
    ACR                 decimal(18,2) NULL,
    Advance_Amt         decimal(18,2) NULL,
    AmazonPay           decimal(18,2) NULL,
    Amount              decimal(18,2) NULL,
    BharatPe            decimal(18,2) NULL,
    Billing_Instruction nvarchar(max) NULL,
    Cash                decimal(18,2) NULL,
    Cashier             nvarchar(50) NULL,
    CBank_Name          nvarchar(200) NULL,
    Cess                decimal(18,2) NULL,
    Cheque              decimal(18,2) NULL,
    Cheque_No           nvarchar(50) NULL,
    COrderType          nvarchar(50) NULL,
    Coupon_Code         nvarchar(50) NULL,
    Credit_Card         decimal(18,2) NULL,
    Cust_Code           nvarchar(50) NULL,
    Cust_Credit         decimal(18,2) NULL,
    Date                datetime NULL,
    Delivery_Message    nvarchar(max) NULL,
    Discount            decimal(18,2) NULL,
    DPOS                nvarchar(50) NULL,
    Firm                nvarchar(120) NULL,
    GPAY                decimal(18,2) NULL,
    IGST                decimal(18,2) NULL,
    IsDB                bit NULL DEFAULT 0,
    Location            nvarchar(50) NULL,
    Loyality_Card       decimal(18,2) NULL,
    MCashier            nvarchar(50) NULL,
    Member_Credit       decimal(18,2) NULL,
    MemParty_Credit     decimal(18,2) NULL,
    Mul_SettMode        nvarchar(50) NULL,
    NonTax_Amt          decimal(18,2) NULL,
    Offer               decimal(18,2) NULL,
    OPBill_No           nvarchar(50) NULL,
    Order_No            nvarchar(50) NULL,
    Order_Status        nvarchar(50) NULL,
    Order_Type          nvarchar(50) NULL,
    OSale_Person        nvarchar(50) NULL,
    Paid_Coupon         decimal(18,2) NULL,
    PAYTM               decimal(18,2) NULL,
    PHONEPE             decimal(18,2) NULL,
    POS_Code            nvarchar(50) NULL,
    Prefix              nvarchar(50) NULL,
    Round_Value         decimal(18,2) NULL,
    Service_ChargeAmt   decimal(18,2) NULL,
    Service_ChargePer   decimal(18,2) NULL,
    Session             nvarchar(20) NULL,
    Sett_Date           datetime NULL,
    Sett_Mode           nvarchar(50) NULL,
    Sett_OrderAmt       decimal(18,2) NULL,
    Sett_Type           nvarchar(50) NULL,
    ST_Value            decimal(18,2) NULL,
    Staff_Credit        decimal(18,2) NULL,
    SubTotal            decimal(18,2) NULL,
    Taxable_Amt         decimal(18,2) NULL,
    TBank_Name          nvarchar(200) NULL,
    Transaction_No      nvarchar(50) NULL,
    Transfer_Amt        decimal(18,2) NULL,
    UPI                 decimal(18,2) NULL,
    VAT                 decimal(18,2) NULL,
    VT_Value            decimal(18,2) NULL,
    Wallet              decimal(18,2) NULL
)
GO

CREATE TABLE dbo.APOS_OTRATE (
    OT_Firm    nvarchar(50) NULL,
    OT_ICode   nvarchar(50) NULL,
    OT_POSCode nvarchar(50) NULL,
    OT_Rate    decimal(18,2) NULL,
    OT_Type    nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_PENonTotal (
    Amount       decimal(18,2) NULL DEFAULT 0,
    CESS         decimal(18,2) NULL DEFAULT 0,
    Eligible     nvarchar(50) NULL,
    Firm         nvarchar(120) NULL,
    IGST12       decimal(18,2) NULL DEFAULT 0,
    IGST18       decimal(18,2) NULL DEFAULT 0,
    IGST28       decimal(18,2) NULL DEFAULT 0,
    IGST40       decimal(18,2) NULL DEFAULT 0,
    IGST5        decimal(18,2) NULL DEFAULT 0,
    Location     nvarchar(50) NULL,
    Reference_No nvarchar(50) NULL,
    Session      nvarchar(20) NULL,
    ST1          decimal(18,2) NULL DEFAULT 0,
    ST14         decimal(18,2) NULL DEFAULT 0,
    ST2          decimal(18,2) NULL DEFAULT 0,
    ST20         decimal(18,2) NULL DEFAULT 0,
    TaxableAmt   decimal(18,2) NULL DEFAULT 0,
    TaxPayable   nvarchar(50) NULL,
    VAT          decimal(18,2) NULL,
    VT1          decimal(18,2) NULL DEFAULT 0,
    VT12         decimal(18,2) NULL DEFAULT 0,
    VT14         decimal(18,2) NULL DEFAULT 0,
    VT20         decimal(18,2) NULL DEFAULT 0,
    VT4          decimal(18,2) NULL DEFAULT 0,
    VT5          decimal(18,2) NULL DEFAULT 0
)
GO

CREATE TABLE dbo.APOS_PETotal (
    Amount       decimal(18,2) NULL DEFAULT 0,
    CESS         decimal(18,2) NULL DEFAULT 0,
    Eligible     nvarchar(50) NULL,
    Firm         nvarchar(120) NULL,
    IGST12       decimal(18,2) NULL DEFAULT 0,
    IGST18       decimal(18,2) NULL DEFAULT 0,
    IGST28       decimal(18,2) NULL DEFAULT 0,
    IGST40       decimal(18,2) NULL DEFAULT 0,
    IGST5        decimal(18,2) NULL DEFAULT 0,
    Location     nvarchar(50) NULL,
    Reference_No nvarchar(50) NULL,
    Round_Value  decimal(18,2) NULL,
    Session      nvarchar(20) NULL,
    ST1          decimal(18,2) NULL DEFAULT 0,
    ST14         decimal(18,2) NULL DEFAULT 0,
    ST2          decimal(18,2) NULL DEFAULT 0,
    ST20         decimal(18,2) NULL DEFAULT 0,
    TaxableAmt   decimal(18,2) NULL DEFAULT 0,
    TaxPayable   nvarchar(50) NULL,
    VAT          decimal(18,2) NULL,
    VT1          decimal(18,2) NULL DEFAULT 0,
    VT12         decimal(18,2) NULL DEFAULT 0,
    VT14         decimal(18,2) NULL DEFAULT 0,
    VT20         decimal(18,2) NULL DEFAULT 0,
    VT4          decimal(18,2) NULL DEFAULT 0,
    VT5          decimal(18,2) NULL DEFAULT 0
)
GO

CREATE TABLE dbo.APOS_PointCalculation (
    Maximum_Value decimal(18,2) NULL,
    Minimum_Value decimal(18,2) NULL,
    Percentage    decimal(18,2) NULL
)
GO

CREATE TABLE dbo.APOS_PointSMS (
    CURRPOINT  nvarchar(50) NULL,
    CUSTCARD   nvarchar(50) NULL,
    DPOS       nvarchar(50) NULL,
    MobileNo   nvarchar(50) NULL,
    SMSDate    datetime NULL,
    smstext    nvarchar(max) NULL,
    sResponse  nvarchar(50) NULL,
    TOTALPOINT nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_POTotal (
    Amount       decimal(18,2) NULL DEFAULT 0,
    Location     nvarchar(50) NULL,
    Reference_No nvarchar(50) NULL,
    VAT          decimal(18,2) NULL
)
GO

CREATE TABLE dbo.APOS_PurchaseEntry (
    Amount           decimal(18,2) NULL DEFAULT 0,
    Batch_No         nvarchar(50) NULL,
    Cal_Amt          decimal(18,2) NULL,
    Cal_Vat          decimal(18,2) NULL,
    CessAmt          decimal(18,2) NULL DEFAULT 0,
    Date             datetime NULL,
    DiscAmt          decimal(18,2) NULL,
    DiscPer          decimal(18,2) NULL,
    Employee_Code    nvarchar(50) NULL,
    Employee_Name    nvarchar(200) NULL,
    Expiry_Date      datetime NULL,
    Firm             nvarchar(120) NULL,
    Free_Qty         decimal(18,3) NULL DEFAULT 0,
    Item_Code        nvarchar(50) NULL,
    Item_Description nvarchar(200) NULL,
    Location         nvarchar(50) NULL,
    NonTax_Amt       decimal(18,2) NULL DEFAULT 0,
    PESTATUS         nvarchar(50) NULL,
    Pur_Cost         decimal(18,2) NULL DEFAULT 0,
    Pur_EntryNo      nvarchar(50) NULL,
    Quantity         decimal(18,3) NULL DEFAULT 0,
    Rate             decimal(18,2) NULL DEFAULT 0,
    Reference_No     nvarchar(50) NULL,
    S_No             nvarchar(50) NULL,
    Session          nvarchar(20) NULL,
    ST_Value         decimal(18,2) NULL DEFAULT 0,
    Supplier_Code    nvarchar(50) NULL,
    Supplier_Name    nvarchar(200) NULL,
    Tax              nvarchar(50) NULL,
    Tax_Amt          decimal(18,2) NULL,
    UOM              nvarchar(50) NULL,
    VT_Value         decimal(18,2) NULL DEFAULT 0
)
GO

CREATE TABLE dbo.APOS_PurchaseMaster (
    ActAltUOM        bit NULL DEFAULT 0,
    Active           nvarchar(20) NULL,
    AlterUOM         nvarchar(50) NULL,
    BarCode          nvarchar(50) NULL,
    BarCode_Print    nvarchar(50) NULL,
    Brand            nvarchar(50) NULL,
    Carton           nvarchar(50) NULL,
    Category         nvarchar(50) NULL,
    CessPer          decimal(18,2) NULL DEFAULT 0,
    Disc_Type        nvarchar(50) NULL,
    EANCode          nvarchar(50) NULL,
    Expire           nvarchar(50) NULL,
    Expiry_Date      nvarchar(50) NULL,
    Firm             nvarchar(120) NULL,
    FQOH             decimal(18,3) NULL,
    Free_Qty         decimal(18,3) NULL,
    HSN              nvarchar(50) NULL,
    Item_Code        nvarchar(50) NULL,
    Item_Description nvarchar(200) NULL,
    Item_Group       nvarchar(50) NULL,
    Item_PrintName   nvarchar(200) NULL,
    IType            nvarchar(50) NULL,
    Location         nvarchar(50) NULL,
    Manufacturer     nvarchar(50) NULL,
    Maximum_Level    decimal(18,3) NULL,
    Minimum_Level    decimal(18,3) NULL,
    MRP              decimal(18,2) NULL,
    Opening_Balance  decimal(18,3) NULL,
    OpnRate          nvarchar(50) NULL,
    Pair             nvarchar(50) NULL,
    PMRD             decimal(18,2) NULL DEFAULT 0,
    PMRDDISC         nvarchar(50) NULL,
    PRDIMAGE         varbinary(max) NULL,
    Purchase_Cost    decimal(18,2) NULL,
    Purchase_CostLP  decimal(18,2) NULL,
    QOH              decimal(18,3) NULL,
    RackLocation     nvarchar(50) NULL,
    ReOrder_Level    decimal(18,3) NULL,
    ReOrder_Qty      decimal(18,3) NULL,
    SerialNo         nvarchar(50) NULL,
    SerialNoGrp      nvarchar(10) NULL,
    Short_Code       nvarchar(50) NULL,
    Supplier_Code    nvarchar(50) NULL,
    UnitConversion   decimal(18,3) NULL,
    UOM              nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_PurchaseNonEntry (
    Amount           decimal(18,2) NULL DEFAULT 0,
    Batch_No         nvarchar(50) NULL,
    Cal_Amt          decimal(18,2) NULL,
    Cal_Vat          decimal(18,2) NULL,
    CessAmt          decimal(18,2) NULL DEFAULT 0,
    Date             datetime NULL,
    DiscAmt          decimal(18,2) NULL,
    DiscPer          decimal(18,2) NULL,
    Employee_Code    nvarchar(50) NULL,
    Employee_Name    nvarchar(200) NULL,
    Expiry_Date      datetime NULL,
    Firm             nvarchar(120) NULL,
    Free_Qty         decimal(18,3) NULL DEFAULT 0,
    Item_Code        nvarchar(50) NULL,
    Item_Description nvarchar(200) NULL,
    Location         nvarchar(50) NULL,
    NonTax_Amt       decimal(18,2) NULL DEFAULT 0,
    PESTATUS         nvarchar(50) NULL,
    Pur_Cost         decimal(18,2) NULL DEFAULT 0,
    Pur_EntryNo      nvarchar(50) NULL,
    Quantity         decimal(18,3) NULL DEFAULT 0,
    Rate             decimal(18,2) NULL DEFAULT 0,
    Reference_No     nvarchar(50) NULL,
    S_No             nvarchar(50) NULL,
    Session          nvarchar(20) NULL,
    ST_Value         decimal(18,2) NULL DEFAULT 0,
    Supplier_Code    nvarchar(50) NULL,
    Supplier_Name    nvarchar(200) NULL,
    Tax              nvarchar(50) NULL,
    Tax_Amt          decimal(18,2) NULL,
    UOM              nvarchar(50) NULL,
    VT_Value         decimal(18,2) NULL DEFAULT 0
)
GO

CREATE TABLE dbo.APOS_PurchaseOrder (
    Amount           decimal(18,2) NULL DEFAULT 0,
    Cal_Amt          decimal(18,2) NULL,
    Cal_Vat          decimal(18,2) NULL,
    Date             datetime NULL,
    Employee_Code    nvarchar(50) NULL,
    Employee_Name    nvarchar(200) NULL,
    Firm             nvarchar(120) NULL,
    InvDate          datetime NULL,
    InvNo            nvarchar(50) NULL,
    Item_Code        nvarchar(50) NULL,
    Item_Description nvarchar(200) NULL,
    Location         nvarchar(50) NULL,
    MRP              decimal(18,2) NULL,
    PEDate           datetime NULL,
    PERefNo          nvarchar(50) NULL,
    POSTATUS         nvarchar(50) NULL,
    Pur_OrderNo      nvarchar(50) NULL,
    Quantity         decimal(18,3) NULL DEFAULT 0,
    Rate             decimal(18,2) NULL DEFAULT 0,
    Reference_No     nvarchar(50) NULL,
    S_No             nvarchar(50) NULL,
    Session          nvarchar(20) NULL,
    Supplier_Code    nvarchar(50) NULL,
    Supplier_Name    nvarchar(200) NULL,
    Tax              nvarchar(50) NULL,
    UOM              nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_Return (
    Amount           decimal(18,2) NULL DEFAULT 0,
    Cal_Amt          decimal(18,2) NULL,
    Cal_Vat          decimal(18,2) NULL,
    CessAmt          decimal(18,2) NULL DEFAULT 0,
    CessPer          decimal(18,2) NULL DEFAULT 0,
    Date             datetime NULL,
    DiscAmt          decimal(18,2) NULL,
    DiscPer          decimal(18,2) NULL,
    Firm             nvarchar(120) NULL,
    Item_Code        nvarchar(50) NULL,
    Item_Description nvarchar(200) NULL,
    MRP              decimal(18,2) NULL,
    NonTax_Amt       decimal(18,2) NULL DEFAULT 0,
    POS_Code         nvarchar(50) NULL,
    Pur_Cost         decimal(18,2) NULL DEFAULT 0,
    Quantity         decimal(18,3) NULL DEFAULT 0,
    Rate             decimal(18,2) NULL DEFAULT 0,
    Reference_No     nvarchar(50) NULL,
    Remark           nvarchar(max) NULL,
    RISTATUS         nvarchar(50) NULL,
    S_No             nvarchar(50) NULL,
    Session          nvarchar(20) NULL,
    ST               nvarchar(50) NULL,
    ST_Value         decimal(18,2) NULL DEFAULT 0,
    Supplier_Code    nvarchar(50) NULL,
    Supplier_Name    nvarchar(200) NULL,
    Tax              nvarchar(50) NULL,
    Tax_Amt          decimal(18,2) NULL,
    Unit             nvarchar(50) NULL,
    VT               nvarchar(50) NULL,
    VT_Value         decimal(18,2) NULL DEFAULT 0
)
GO

CREATE TABLE dbo.APOS_RoundOff (
    RoundOffTax   decimal(18,2) NULL DEFAULT 0,
    RoundOffValue decimal(18,2) NULL DEFAULT 0,
    Tax_Type      nvarchar(50) NULL,
    Value_Type    nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_RTotal (
    Amount       decimal(18,2) NULL DEFAULT 0,
    DNNo         nvarchar(50) NULL,
    Eligible     nvarchar(50) NULL,
    Firm         nvarchar(120) NULL,
    Location     nvarchar(50) NULL,
    PurInvAmt    decimal(18,2) NULL,
    PurInvDate   datetime NULL,
    PurInvoice   nvarchar(50) NULL,
    REDATE       datetime NULL,
    Reference_No nvarchar(50) NULL,
    RID          nvarchar(50) NULL,
    Session      nvarchar(20) NULL,
    TaxableAmt   decimal(18,2) NULL DEFAULT 0,
    VAT          decimal(18,2) NULL
)
GO

CREATE TABLE dbo.APOS_SaleInfo (
    Background_Image       varbinary(max) NULL,
    Bill_Footer            nvarchar(max) NULL,
    Bill_Header            nvarchar(max) NULL,
    Bill_Printing          nvarchar(50) NULL,
    Bill_Type              nvarchar(50) NULL,
    Company_Code           nvarchar(50) NULL,
    Company_Name           nvarchar(200) NULL,
    Copies                 int NULL DEFAULT 0,
    Coupon_Copies          int NULL DEFAULT 0,
    Coupon_Print           nvarchar(50) NULL,
    Coupon_Type            nvarchar(50) NULL,
    CouponSection          nvarchar(50) NULL,
    Default_SettlementMode nvarchar(50) NULL,
    ED                     nvarchar(50) NULL,
    Firm                   nvarchar(120) NULL,
    OE_Footer              nvarchar(max) NULL,
    OE_Header              nvarchar(max) NULL,
    Order_Copies           int NULL DEFAULT 0,
    Order_Printing         nvarchar(50) NULL,
    Order_Type             nvarchar(50) NULL,
    Other_Info             nvarchar(max) NULL,
    POS_Code               nvarchar(50) NULL,
    PrintImage             nvarchar(10) NULL,
    PrintPaymentQR         nvarchar(10) NULL,
    PrintSignImage         nvarchar(10) NULL,
    PrintTaxInfo           nvarchar(10) NULL,
    SBS                    nvarchar(50) NULL,
    SignImage              varbinary(max) NULL
)
GO

CREATE TABLE dbo.APOS_Series_Master (
    Create_Date   nvarchar(20) NULL,
    Current_No    nvarchar(50) NULL,
    Firm          nvarchar(120) NULL,
    Manual        nvarchar(50) NULL,
    OrderBill     nvarchar(50) NULL,
    POS_Code      nvarchar(50) NULL,
    Remark        nvarchar(max) NULL,
    Reset_Daily   nvarchar(50) NULL,
    Reset_Monthly nvarchar(50) NULL,
    Reset_Weekly  nvarchar(50) NULL,
    SBS           nvarchar(50) NULL,
    Series_No     nvarchar(50) NULL,
    Session       nvarchar(20) NULL,
    Skip_Digit    nvarchar(50) NULL,
    Type          nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_Settlement_Master (
    Commision       decimal(18,2) NULL,
    Description     nvarchar(200) NULL,
    Settlement_Code nvarchar(50) NULL,
    Settlement_Mode nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_Supplier_Master (
    Address       nvarchar(250) NULL,
    CityName      nvarchar(200) NULL,
    CountryName   nvarchar(200) NULL,
    Designation   nvarchar(50) NULL,
    EmailId       nvarchar(200) NULL,
    Fax           nvarchar(50) NULL,
    LST_Date      datetime NULL,
    LST_No        nvarchar(50) NULL,
    MobileNo      nvarchar(50) NULL,
    PhoneNo       nvarchar(50) NULL,
    PinCode       nvarchar(50) NULL,
    RegType       nvarchar(50) NULL,
    StateCode     nvarchar(50) NULL,
    StateName     nvarchar(200) NULL,
    StateType     nvarchar(50) NULL,
    Supplier_Code nvarchar(50) NULL,
    Supplier_Name nvarchar(200) NULL,
    SuppType      nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_Tax_Active (
    Firm     nvarchar(120) NULL,
    Session  nvarchar(20) NULL,
    Tax_Code nvarchar(100) NULL
)
GO

CREATE TABLE dbo.APOS_Tax_Code_Setup (
    Tax_Code nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_Tax_Structure (
    Cummulative_Type   nvarchar(50) NULL,
    Factor             decimal(18,2) NULL,
    S_No               nvarchar(50) NULL,
    Status             nvarchar(50) NULL,
    STax               nvarchar(50) NULL,
    Tax_Code           nvarchar(50) NULL,
    Tax_Serial_No      nvarchar(50) NULL,
    Tax_Structure_Code nvarchar(50) NULL,
    Tax_Type           nvarchar(50) NULL,
    TaxOn              nvarchar(50) NULL,
    TaxOnDiscount      nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_TempRate (
    Expiry_Date      datetime NULL,
    Firm             nvarchar(120) NULL,
    Free_Qty         decimal(18,3) NULL DEFAULT 0,
    Item_Code        nvarchar(50) NULL,
    Item_Description nvarchar(200) NULL,
    Location         nvarchar(50) NULL,
    ModifyDate       datetime NULL,
    MRP              decimal(18,2) NULL,
    PMRD             decimal(18,2) NULL DEFAULT 0,
    PMRDDISC         nvarchar(50) NULL,
    POS_Code         nvarchar(50) NULL,
    Pur_Cost         decimal(18,2) NULL DEFAULT 0,
    Pur_CostLP       decimal(18,2) NULL,
    QOH              decimal(18,3) NULL DEFAULT 0,
    Rate_F           decimal(18,2) NULL,
    Rate_S           float NULL,
    Rate_T           float NULL
)
GO

CREATE TABLE dbo.APOS_TEMPSI (
    IBATCHNO1   nvarchar(50) NULL,
    IBATCHNO2   nvarchar(50) NULL,
    IBATCHNO3   nvarchar(50) NULL,
    IBATCHNO4   nvarchar(50) NULL,
    IBBD1       nvarchar(50) NULL,
    IBBD2       nvarchar(50) NULL,
    IBBD3       nvarchar(50) NULL,
    IBBD4       nvarchar(50) NULL,
    IBBDNYMD1   nvarchar(50) NULL,
    IBBDNYMD2   nvarchar(50) NULL,
    IBBDNYMD3   nvarchar(50) NULL,
    IBBDNYMD4   nvarchar(50) NULL,
    IBBDYMD1    nvarchar(50) NULL,
    IBBDYMD2    nvarchar(50) NULL,
    IBBDYMD3    nvarchar(50) NULL,
    IBBDYMD4    nvarchar(50) NULL,
    IBCODECOL1  nvarchar(50) NULL,
    IBCODECOL2  nvarchar(50) NULL,
    IBCODECOL3  nvarchar(50) NULL,
    IBCODECOL4  nvarchar(50) NULL,
    ICODECOL1   nvarchar(50) NULL,
    ICODECOL2   nvarchar(50) NULL,
    IDESCCOL1   nvarchar(200) NULL,
    IDESCCOL2   nvarchar(200) NULL,
    IDESCCOL3   nvarchar(200) NULL,
    IDESCCOL4   nvarchar(200) NULL,
    IFIRMCOL1   nvarchar(50) NULL,
    IFIRMCOL2   nvarchar(50) NULL,
    IFSSAI1     nvarchar(50) NULL,
    IFSSAI2     nvarchar(50) NULL,
    IFSSAI3     nvarchar(50) NULL,
    IFSSAI4     nvarchar(50) NULL,
    IMRPCOL1    nvarchar(50) NULL,
    IMRPCOL2    nvarchar(50) NULL,
    IMRPCOL3    nvarchar(50) NULL,
    IMRPCOL4    nvarchar(50) NULL,
    IPBCODECOL1 nvarchar(50) NULL,
    IPBCODECOL2 nvarchar(50) NULL,
    IPBCODECOL3 nvarchar(50) NULL,
    IPBCODECOL4 nvarchar(50) NULL,
    IPKDDATE1   datetime NULL,
    IPKDDATE2   datetime NULL,
    IPKDDATE3   datetime NULL,
    IPKDDATE4   datetime NULL,
    IPRNTPKD1   bit NULL DEFAULT 0,
    IPRNTPKD2   bit NULL DEFAULT 0,
    IPRNTPKD3   bit NULL DEFAULT 0,
    IPRNTPKD4   bit NULL DEFAULT 0,
    IRATECOL1   nvarchar(50) NULL,
    IRATECOL2   nvarchar(50) NULL,
    IRATECOL3   nvarchar(50) NULL,
    IRATECOL4   nvarchar(50) NULL,
    IROW        nvarchar(20) NULL,
    IWQTY1      nvarchar(50) NULL,
    IWQTY2      nvarchar(50) NULL,
    IWQTY3      nvarchar(50) NULL,
    IWQTY4      nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_Title (
    Title nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_Transaction_Type (
    Firm                    nvarchar(120) NULL,
    LTrnType                nvarchar(50) NULL,
    Prefix                  nvarchar(50) NULL,
    Ref_Auto                int NULL,
    Reference_No            nvarchar(50) NULL,
    Session                 nvarchar(20) NULL,
    Transaction_Description nvarchar(200) NULL,
    Transaction_Location    nvarchar(50) NULL,
    Transaction_Type        nvarchar(50) NULL
)
GO

CREATE TABLE dbo.APOS_Transfer_Internal (
    Amount           decimal(18,2) NULL,
    Cal_Amt          decimal(18,2) NULL,
    Cal_Vat          decimal(18,2) NULL,
    CessAmt          decimal(18,2) NULL,
    CessPer          decimal(18,2) NULL,
    Date             datetime NULL,
    DiscAmt          decimal(18,2) NULL,
    DiscPer          decimal(18,2) NULL,
    Firm             nvarchar(120) NULL,
    From_Location    nvarchar(50) NULL,
    Item_Code        nvarchar(50) NULL,
    Item_Description nvarchar(200) NULL,
    Item_Remark      nvarchar(max) NULL,
    NonTax_Amt       decimal(18,2) NULL,
    Pur_Cost         decimal(18,2) NULL,
    Quantity         decimal(18,3) NULL,
    Rate             decimal(18,2) NULL,
    Received_By      nvarchar(50) NULL,
    Received_Name    nvarchar(200) NULL,
    Reference_No     nvarchar(50) NULL,
    RoundValue       decimal(18,2) NULL,
    Session          nvarchar(20) NULL,
    ST               nvarchar(50) NULL,
    ST_Value         decimal(18,2) NULL,
    Status           nvarchar(50) NULL,
    Tax_Amt          decimal(18,2) NULL,
    Tax_Code         nvarchar(50) NULL,
    To_Location      nvarchar(50) NULL,
    UOM              nvarchar(50) NULL,
    VT               nvarchar(50) NULL,
    VT_Value         decimal(18,2) NULL
)
GO

CREATE TABLE dbo.APOS_Transfer_Issue (
    Amount           decimal(18,2) NULL,
    BARCODE          nvarchar(50) NULL,
    Cal_Amt          decimal(18,2) NULL,
    Cal_Vat          decimal(18,2) NULL,
    CessAmt          decimal(18,2) NULL,
    CessPer          decimal(18,2) NULL,
    Date             datetime NULL,
    DiscAmt          decimal(18,2) NULL,
    DiscPer          decimal(18,2) NULL,
    Firm             nvarchar(120) NULL,
    Item_Code        nvarchar(50) NULL,
    Item_Description nvarchar(200) NULL,
    Item_Remark      nvarchar(max) NULL,
    Location         nvarchar(50) NULL,
    MRP              decimal(18,2) NULL,
    MUOM             nvarchar(50) NULL,
    NonTax_Amt       decimal(18,2) NULL,
    Pur_Cost         decimal(18,2) NULL,
    Quantity         decimal(18,3) NULL,
    Rate             decimal(18,2) NULL,
    Reference_No     nvarchar(50) NULL,
    Remark           nvarchar(max) NULL,
    RoundValue       decimal(18,2) NULL,
    Session          nvarchar(20) NULL,
    ST               nvarchar(50) NULL,
    ST_Value         decimal(18,2) NULL,
    STAX             nvarchar(50) NULL,
    SUOM             nvarchar(50) NULL,
    Tax_Amt          decimal(18,2) NULL,
    Tax_Code         nvarchar(50) NULL,
    TISTATUS         nvarchar(50) NULL,
    Turn_UOM         nvarchar(50) NULL,
    UC               decimal(18,3) NULL,
    UnitType         nvarchar(50) NULL,
    UOM              nvarchar(50) NULL,
    VT               nvarchar(50) NULL,
    VT_Value         decimal(18,2) NULL
)
GO

CREATE TABLE dbo.APOS_Transfer_Receipt (
    Amount           decimal(18,2) NULL,
    BARCODE          nvarchar(50) NULL,
    Cal_Amt          decimal(18,2) NULL,
    Cal_Vat          decimal(18,2) NULL,
    CessAmt          decimal(18,2) NULL,
    CessPer          decimal(18,2) NULL,
    Date             datetime NULL,
    DiscAmt          decimal(18,2) NULL,
    DiscPer          decimal(18,2) NULL,
    Firm             nvarchar(120) NULL,
    Item_Code        nvarchar(50) NULL,
    Item_Description nvarchar(200) NULL,
    Item_Remark      nvarchar(max) NULL,
    Location         nvarchar(50) NULL,
    MRP              decimal(18,2) NULL,
    MUOM             nvarchar(50) NULL,
    NonTax_Amt       decimal(18,2) NULL,
    Pur_Cost         decimal(18,2) NULL,
    Quantity         decimal(18,3) NULL,
    Rate             decimal(18,2) NULL,
    Reference_No     nvarchar(50) NULL,
    Remark           nvarchar(max) NULL,
    RoundValue       decimal(18,2) NULL,
    Session          nvarchar(20) NULL,
    ST               nvarchar(50) NULL,
    ST_Value         decimal(18,2) NULL,
    STAX             nvarchar(50) NULL,
    SUOM             nvarchar(50) NULL,
    Tax_Amt          decimal(18,2) NULL,
    Tax_Structure    nvarchar(50) NULL,
    TICODE           nvarchar(50) NULL,
    TIDESC           nvarchar(50) NULL,
    Transfer_IssueNo nvarchar(50) NULL,
    TransferDate     datetime NULL,
    TRSTATUS         nvarchar(50) NULL,
    Turn_UOM         nvarchar(50) NULL,
    UC               decimal(18,3) NULL,
    UnitType         nvarchar(50) NULL,
    UOM              nvarchar(50) NULL,
    VT               nvarchar(50) NULL,
    VT_Value         decimal(18,2) NULL
)
GO

CREATE TABLE dbo.APOS_USEDPoint (
    Card_No nvarchar(50) NULL,
    DAmt    decimal(18,2) NULL DEFAULT 0,
    UPoint  decimal(18,2) NULL
)
GO

CREATE TABLE dbo.APOS_UserHelp (
    User_Help nvarchar(max) NULL
)
GO

CREATE TABLE dbo.APOS_Wastage (
    Amount           decimal(18,2) NULL,
    Cal_Vat          decimal(18,2) NULL,
    Date             datetime NULL,
    Firm             nvarchar(120) NULL,
    Item_Code        nvarchar(50) NULL,
    Item_Description nvarchar(200) NULL,
    MRP              decimal(18,2) NULL,
    MUOM             nvarchar(50) NULL,
    POS_Code         nvarchar(50) NULL,
    Quantity         decimal(18,3) NULL,
    Rate             decimal(18,2) NULL,
    Reference_No     nvarchar(50) NULL,
    Session          nvarchar(20) NULL,
    SUOM             nvarchar(50) NULL,
    Tax_Code         nvarchar(50) NULL,
    UC               decimal(18,3) NULL,
    UnitType         nvarchar(50) NULL,
    UOM              nvarchar(50) NULL,
    WSTATUS          nvarchar(50) NULL
)
GO

CREATE TABLE dbo.AUTO_ACCGROUP (
    AccGroup nvarchar(100) NULL,
    Firm     nvarchar(120) NULL,
    Session  nvarchar(20) NULL
)
GO

CREATE TABLE dbo.AUTO_Area (
    Area    nvarchar(100) NULL,
    Firm    nvarchar(120) NULL,
    Session nvarchar(20) NULL
)
GO

CREATE TABLE dbo.AUTO_Bank (
    AccountName    nvarchar(200) NULL,
    AccountNo      nvarchar(50) NULL,
    Bank_Name      nvarchar(200) NULL,
    DefBank        bit NULL DEFAULT 0,
    DefQR          nvarchar(50) NULL,
    IFSCCode       nvarchar(50) NULL,
    UPI            nvarchar(100) NULL,
    UPIENCODEDSIGN nvarchar(max) NULL,
    UPIORGID       nvarchar(100) NULL
)
GO

CREATE TABLE dbo.AUTO_BANKBALANCE (
    ATYPE        nvarchar(50) NULL,
    Bank_Name    nvarchar(200) NULL,
    ChequeBank   nvarchar(50) NULL,
    ChequeNo     nvarchar(50) NULL,
    Date         datetime NULL,
    Firm         nvarchar(120) NULL,
    Location     nvarchar(50) NULL,
    Narration    nvarchar(max) NULL,
    PartyCode    nvarchar(50) NULL,
    PartyName    nvarchar(200) NULL,
    Payment      decimal(18,2) NULL,
    POS_Code     nvarchar(50) NULL,
    Receipt      decimal(18,2) NULL,
    RPNO         nvarchar(50) NULL,
    Session      nvarchar(20) NULL,
    SETTMODE     nvarchar(50) NULL,
    Status       nvarchar(50) NULL,
    TransferBank nvarchar(50) NULL,
    Type         nvarchar(50) NULL
)
GO

CREATE TABLE dbo.AUTO_BankMaster (
    BankName nvarchar(200) NULL
)
GO

CREATE TABLE dbo.AUTO_BillType (
    BillType  nvarchar(50) NULL,
    PaperType nvarchar(50) NULL,
    PrintType nvarchar(50) NULL
)
GO

CREATE TABLE dbo.AUTO_CDPOS (
    Firm        nvarchar(120) NULL,
    MACHINENAME nvarchar(200) NULL,
    PDEFAULT    nvarchar(10) NULL,
    POSNAME     nvarchar(200) NULL
)
GO

CREATE TABLE dbo.AUTO_CHECKDISC (
    Active   nvarchar(20) NULL,
    Discday  nvarchar(100) NULL,
    DiscCode nvarchar(50) NULL,
    DiscType nvarchar(50) NULL,
    Firm     nvarchar(120) NULL,
    FrmDate  datetime NULL,
    FrmTime  nvarchar(50) NULL,
    POS_Code nvarchar(50) NULL,
    ToDate   datetime NULL,
    ToTime   nvarchar(50) NULL
)
GO

CREATE TABLE dbo.AUTO_Color (
    Color   nvarchar(100) NULL,
    Firm    nvarchar(120) NULL,
    Session nvarchar(20) NULL
)
GO

CREATE TABLE dbo.AUTO_ConfigApi (
    APIType     nvarchar(100) NULL,
    IsEnabled   nvarchar(10) NULL,
    MessageType nvarchar(50) NULL,
    SMSAPI      nvarchar(1050) NULL
)
GO

CREATE TABLE dbo.AUTO_ConfigEInvoice (
    EInvoiceId       int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    EInvoicePassword nvarchar(200) NULL,
    EInvoiceProvider nvarchar(50) NULL,
    EInvoiceStatus   bit NULL DEFAULT 0,
    EInvoiceUserId   nvarchar(100) NULL,
    Firm             nvarchar(120) NULL
)
GO

CREATE TABLE dbo.AUTO_ConfigureSmsText (
    MessageType nvarchar(50) NULL,
    SMSFirm     nvarchar(120) NULL,
    SMSStatus   nvarchar(20) NULL,
    SMSText     nvarchar(520) NULL,
    SMSType     nvarchar(100) NULL
)
GO

CREATE TABLE dbo.AUTO_ConsultRefer (
    ConsultRefer nvarchar(100) NULL,
    Firm         nvarchar(120) NULL,
    Session      nvarchar(20) NULL
)
GO

CREATE TABLE dbo.AUTO_Conversion (
    Conversion nvarchar(100) NULL,
    Firm       nvarchar(120) NULL,
    Session    nvarchar(20) NULL
)
GO

CREATE TABLE dbo.AUTO_Country (
    Country nvarchar(100) NULL,
    Firm    nvarchar(120) NULL,
    Session nvarchar(20) NULL
)
GO

CREATE TABLE dbo.AUTO_COUPON (
    ABillDate     datetime NULL,
    ABillNo       nvarchar(50) NULL,
    ActFromDate   datetime NULL,
    ActToDate     datetime NULL,
    BarCouponNo   nvarchar(50) NULL,
    BillActAmount decimal(18,2) NULL,
    BillAmount    decimal(18,2) NULL,
    BillNo        nvarchar(50) NULL,
    CouDate       datetime NULL,
    CouponAmt     decimal(18,2) NULL,
    CouponNo      nvarchar(50) NULL,
    Cust_Code     nvarchar(50) NULL,
    DPOS          nvarchar(50) NULL,
    Firm          nvarchar(120) NULL,
    GU            nvarchar(50) NULL,
    POS_Code      nvarchar(50) NULL,
    Session       nvarchar(20) NULL
)
GO

CREATE TABLE dbo.AUTO_COUPONRANGE (
    Active    nvarchar(20) NULL,
    CouAmount decimal(18,2) NULL,
    EndDate   datetime NULL,
    FromDate  datetime NULL,
    MaxAmount decimal(18,2) NULL,
    MinAmount decimal(18,2) NULL,
    ToDate    datetime NULL
)
GO

CREATE TABLE dbo.AUTO_Currency (
    Currency nvarchar(100) NULL,
    Firm     nvarchar(120) NULL,
    Session  nvarchar(20) NULL
)
GO

CREATE TABLE dbo.AUTO_CUSTOMERENQUIRY (
    Address          nvarchar(250) NULL,
    Area             nvarchar(50) NULL,
    City             nvarchar(50) NULL,
    Consultant       nvarchar(50) NULL,
    CurrFollowupdate datetime NULL,
    DOB              datetime NULL,
    EnquiryDate      datetime NULL,
    EnquiryTime      nvarchar(50) NULL,
    Gender           nvarchar(50) NULL,
    MobileNo         nvarchar(50) NULL,
    Name             nvarchar(200) NULL,
    ReferedBy        nvarchar(50) NULL,
    Remark           nvarchar(max) NULL
)
GO

CREATE TABLE dbo.AUTO_CUSTOMERFOLLOWUP (
    EnqDate        datetime NULL,
    Followupdate   datetime NULL,
    FollowupRemark nvarchar(max) NULL,
    FollowupStatus nvarchar(50) NULL,
    MobNo          nvarchar(50) NULL
)
GO

CREATE TABLE dbo.AUTO_DBConfig (
    DF           nvarchar(200) NULL,
    FIRM         nvarchar(120) NULL,
    PLANTYPE     nvarchar(200) NULL,
    SESSION      nvarchar(20) NULL,
    TOTAR        nvarchar(200) NULL,
    TOTAS        nvarchar(200) NULL,
    TOTBILL      nvarchar(200) NULL,
    TOTCUST      nvarchar(200) NULL,
    TOTDB        nvarchar(200) NULL,
    TOTEMP       nvarchar(200) NULL,
    TOTFIRM      nvarchar(200) NULL,
    TOTITEM      nvarchar(200) NULL,
    TOTJOB       nvarchar(200) NULL,
    TOTORDER     nvarchar(200) NULL,
    TOTPACKAGE   nvarchar(200) NULL,
    TOTPOS       nvarchar(200) NULL,
    TOTPUR       nvarchar(200) NULL,
    TOTRETURN    nvarchar(200) NULL,
    TOTSR        nvarchar(200) NULL,
    TOTSUPP      nvarchar(200) NULL,
    TOTTINTERNAL nvarchar(200) NULL,
    TOTTISSUE    nvarchar(200) NULL,
    TOTTRECEIPT  nvarchar(200) NULL,
    TOTWAST      nvarchar(200) NULL
)
GO

CREATE TABLE dbo.AUTO_DefDiscMargin (
    DefDiscMargin nvarchar(100) NULL,
    Firm          nvarchar(120) NULL,
    Session       nvarchar(20) NULL
)
GO

CREATE TABLE dbo.AUTO_Department (
    Department nvarchar(100) NULL,
    Firm       nvarchar(120) NULL,
    Session    nvarchar(20) NULL
)
GO

CREATE TABLE dbo.AUTO_Designation (
    Designation_Name nvarchar(100) NULL,
    Firm             nvarchar(120) NULL,
    Session          nvarchar(20) NULL
)
GO

CREATE TABLE dbo.AUTO_EMPATTENDANCE (
    Absent       nvarchar(50) NULL,
    AdvAmount    decimal(18,2) NULL,
    Date         datetime NULL,
    Dsalary      decimal(18,2) NULL,
    Employee_Id  nvarchar(50) NULL,
    Extraday     nvarchar(50) NULL,
    Holiday      nvarchar(50) NULL,
    Leave        nvarchar(50) NULL,
    Leavehd      nvarchar(50) NULL,
    Odsalary     decimal(18,2) NULL,
    Omsalary     decimal(18,2) NULL,
    Opsalary     decimal(18,2) NULL,
    OverTime     nvarchar(50) NULL,
    Present      nvarchar(50) NULL,
    Remark       nvarchar(max) NULL,
    Status       nvarchar(50) NULL,
    TimeIn       nvarchar(50) NULL,
    TimeOut      nvarchar(50) NULL,
    Total_Hour   nvarchar(50) NULL,
    Total_Minute nvarchar(50) NULL,
    Total_Time   nvarchar(50) NULL,
    Type         nvarchar(50) NULL
)
GO

CREATE TABLE dbo.AUTO_Employee (
    Designation_Name nvarchar(200) NULL,
    Employee_Id      nvarchar(50) NULL,
    Employee_Name    nvarchar(200) NULL,
    LeaveDay         nvarchar(50) NULL,
    Mobile_No        nvarchar(50) NULL,
    Status           nvarchar(50) NULL
)
GO

CREATE TABLE dbo.AUTO_FTPINFO (
    Firm     nvarchar(120) NULL,
    FTP_Host nvarchar(100) NULL,
    Session  nvarchar(20) NULL
)
GO

CREATE TABLE dbo.AUTO_InvoiceType (
    DefInvType  nvarchar(50) NULL,
    InvoiceType nvarchar(50) NULL
)
GO

CREATE TABLE dbo.AUTO_ItemDiscOrder (
    Firm          nvarchar(120) NULL,
    ItemDiscOrder nvarchar(100) NULL,
    Session       nvarchar(20) NULL
)
GO

CREATE TABLE dbo.AUTO_LABEL (
    Firm    nvarchar(120) NULL,
    Label   nvarchar(100) NULL,
    Session nvarchar(20) NULL
)
GO

CREATE TABLE dbo.AUTO_Language (
    Firm     nvarchar(120) NULL,
    Language nvarchar(100) NULL,
    Session  nvarchar(20) NULL
)
GO

CREATE TABLE dbo.AUTO_Location (
    Firm     nvarchar(120) NULL,
    Location nvarchar(100) NULL,
    Session  nvarchar(20) NULL
)
GO

CREATE TABLE dbo.AUTO_MailSetup (
    Firm     nvarchar(120) NULL,
    SMailId  nvarchar(200) NULL,
    SMailPWD nvarchar(200) NULL
)
GO

CREATE TABLE dbo.AUTO_MasterData (
    Firm        nvarchar(120) NULL,
    Master_Data nvarchar(100) NULL,
    Session     nvarchar(20) NULL
)
GO

CREATE TABLE dbo.AUTO_MemCategory (
    Firm        nvarchar(120) NULL,
    MemCategory nvarchar(100) NULL,
    Session     nvarchar(20) NULL
)
GO

CREATE TABLE dbo.AUTO_Nationality (
    Firm        nvarchar(120) NULL,
    Nationality nvarchar(100) NULL,
    Session     nvarchar(20) NULL
)
GO

CREATE TABLE dbo.AUTO_OpeningBalance (
    OpnBal     decimal(18,2) NULL,
    OpnBalType nvarchar(50) NULL,
    OpnFirm    nvarchar(120) NULL,
    OpnSCCode  nvarchar(50) NULL,
    OpnSession nvarchar(20) NULL,
    OpnType    nvarchar(50) NULL
)
GO

CREATE TABLE dbo.AUTO_Pin (
    Firm    nvarchar(120) NULL,
    Pin     nvarchar(100) NULL,
    Session nvarchar(20) NULL
)
GO

CREATE TABLE dbo.AUTO_PrinterSetup (
    Firm        nvarchar(120) NULL,
    IsDefault   bit NULL DEFAULT 0,
    IsGeneric   bit NULL DEFAULT 0,
    MachineName nvarchar(200) NULL,
    PaperType   nvarchar(50) NULL,
    PrinterName nvarchar(200) NULL,
    PrintType   nvarchar(50) NULL
)
GO

CREATE TABLE dbo.AUTO_RECONSTATUS (
    Firm        nvarchar(120) NULL,
    ReconStatus nvarchar(100) NULL,
    Session     nvarchar(20) NULL
)
GO

CREATE TABLE dbo.AUTO_SAVEITEM (
    APur_Cost           decimal(18,2) NULL,
    Bill_No             nvarchar(50) NULL,
    CessAmt             decimal(18,2) NULL,
    CessPer             decimal(18,2) NULL,
    Date                datetime NULL,
    Discount            decimal(18,2) NULL,
    Discount_Percentage decimal(18,2) NULL,
    Firm                nvarchar(120) NULL,
    Free_With           nvarchar(50) NULL,
    IBSuppCode          nvarchar(50) NULL,
    Item_Code           nvarchar(50) NULL,
    Item_Description    nvarchar(200) NULL,
    Item_Rate           decimal(18,2) NULL,
    ITYPE               nvarchar(50) NULL,
    Location            nvarchar(50) NULL,
    MNAME               nvarchar(200) NULL,
    MRP                 decimal(18,2) NULL,
    MUOM                nvarchar(50) NULL,
    NetAmount           decimal(18,2) NULL,
    NonTax_Amt          decimal(18,2) NULL,
    POS_Code            nvarchar(50) NULL,
    Pur_Cost            decimal(18,2) NULL,
    Pur_GST             nvarchar(50) NULL,
    Quantity            decimal(18,3) NULL,
    Rate                decimal(18,2) NULL,
    Round_Value         decimal(18,2) NULL,
    S_No                nvarchar(50) NULL,
    SalePerson          nvarchar(50) NULL,
    SerialNo            nvarchar(50) NULL,
    Session             nvarchar(20) NULL,
    SPCommAmt           nvarchar(50) NULL,  -- the grid's text, as the bill is held: a free line has ''
    SPCommPer           nvarchar(50) NULL,
    ST                  nvarchar(50) NULL,
    ST_Value            decimal(18,2) NULL,
    SubTotal            decimal(18,2) NULL,
    SUOM                nvarchar(50) NULL,
    Tax_Code            nvarchar(50) NULL,
    Taxable_Amt         decimal(18,2) NULL,
    Type                nvarchar(50) NULL,
    UC                  decimal(18,3) NULL,
    UnitType            nvarchar(50) NULL,
    VAT                 decimal(18,2) NULL,
    VAT_Percentage      decimal(18,2) NULL,
    VT                  nvarchar(50) NULL,
    VT_Value            decimal(18,2) NULL
)
GO

CREATE TABLE dbo.AUTO_Size (
    Firm    nvarchar(120) NULL,
    Session nvarchar(20) NULL,
    Size    nvarchar(100) NULL
)
GO

CREATE TABLE dbo.AUTO_SUBITEM (
    BarCode       nvarchar(50) NULL,
    BarCode_Print nvarchar(50) NULL,
    BATCHNO       nvarchar(50) NULL,
    BBD           nvarchar(50) NULL,
    BBDNYMD       nvarchar(50) NULL,
    BBDYMD        nvarchar(50) NULL,
    BTYPE         nvarchar(50) NULL,
    Code          nvarchar(50) NULL,
    Description   nvarchar(200) NULL,
    Firm          nvarchar(120) NULL,
    FSSAI         nvarchar(50) NULL,
    ID            int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    MRP           decimal(18,2) NULL,
    PKDDATE       datetime NULL,
    PRNTPKD       bit NULL DEFAULT 0,
    SaleRate      nvarchar(50) NULL,
    VPRINT        nvarchar(50) NULL,
    WQTY          nvarchar(50) NULL
)
GO

CREATE TABLE dbo.AUTO_TransactionData (
    DLFM             nvarchar(50) NULL,
    DPFM             nvarchar(50) NULL,
    DPLFM            nvarchar(50) NULL,
    FTCName          nvarchar(128) NULL,
    LCName           nvarchar(128) NULL,
    Table_Name       nvarchar(128) NULL,
    TCName           nvarchar(128) NULL,
    Transaction_Data nvarchar(50) NULL,
    Type             nvarchar(50) NULL
)
GO

CREATE TABLE dbo.AUTO_UOM (
    Decimal_Place int NULL,
    Description   nvarchar(200) NULL,
    UOM_Code      nvarchar(50) NULL
)
GO

CREATE TABLE dbo.AUTO_Vehical (
    Firm    nvarchar(120) NULL,
    Session nvarchar(20) NULL,
    Vehical nvarchar(100) NULL
)
GO

CREATE TABLE dbo.LOCAL_DB (
    CODEPAGE      nvarchar(50) NULL,
    dbnameldb     nvarchar(200) NULL,
    mnameldb      nvarchar(200) NULL,
    PORT          nvarchar(50) NULL,
    pwdldb        nvarchar(200) NULL,
    ServerId      nvarchar(50) NULL,
    ServerNameldb nvarchar(200) NULL,
    uidldb        nvarchar(50) NULL
)
GO

CREATE TABLE dbo.PCS_SECURITYASSIST (
    SECURITYASSIST nvarchar(max) NULL
)
GO

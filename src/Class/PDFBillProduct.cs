namespace POS.Class
{
    /// <summary>
    /// One product line of a supplier's PDF bill, as UploadPurchasefromPDF reads it: unit, price, name,
    /// HSN code, MRP, tax rate, discount and net rate, numbered in the order of the bill. The field
    /// mapping file names these properties.
    /// </summary>
    public class PDFBillProduct
    {
        public int SerialNo { get; set; }
        public string QtyType { get; set; }
        public decimal Price { get; set; }
        public string ProductName { get; set; }
        public string HSNCode { get; set; }
        public decimal MRP { get; set; }
        public string TaxRate { get; set; }
        public decimal Discount { get; set; }
        public decimal NetRate { get; set; }
    }
}

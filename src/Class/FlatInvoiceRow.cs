namespace POS.Class
{
    /// <summary>
    /// One invoice line of the outward-supplies return, flattened. GSTOUTPUTREPORT keeps a list of
    /// them (allRows) and reads no member of it.
    /// </summary>
    public class FlatInvoiceRow
    {
    }
}

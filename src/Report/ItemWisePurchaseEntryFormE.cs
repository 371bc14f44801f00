using System.Windows.Forms;

namespace POS.Report
{
    /// <summary>
    /// The item-wise purchase report that ITEMWISEPURCHASEENTRYE opens: the item purchase report window
    /// (ITEMPURCHASEFORME), handed the location, item-code range and dates from the dialog's boxes.
    /// </summary>
    public class ItemWisePurchaseEntryFormE : ITEMPURCHASEFORME
    {
        public void DATA(ComboBox cmbLoc, ComboBox cmbFrmCode, ComboBox cmbToCode, string frmdate, string todate, string ssn, string fm)
        {
            SummaryData(cmbLoc.Text.Trim(), frmdate, todate, cmbFrmCode.Text.Trim(), cmbToCode.Text.Trim(), ssn, fm);
        }
    }
}

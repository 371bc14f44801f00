/*
 * Ties the embedded PurchaseReturnReport.rpt Crystal report to a ReportClass subclass, so callers
 * create and load it by type instead of by file path.
 */
namespace POS.NORVENO
{
    using CrystalDecisions.CrystalReports.Engine;

    /// <summary>
    /// Typed wrapper over PurchaseReturnReport.rpt, handed out by CachedPurchaseReturnReport.
    /// </summary>
    public class PurchaseReturnReport : ReportClass
    {
        public PurchaseReturnReport()
        {
        }

        public override string ResourceName
        {
            get => "PurchaseReturnReport.rpt";
            set
            {
            }
        }

        public override bool NewGenerator
        {
            get => true;
            set
            {
            }
        }

        public override string FullResourceName
        {
            // Full embedded-resource name, namespace included; it must stay in step with where
            // PurchaseReturnReport.rpt is embedded.
            get => "POS.NORVENO.PurchaseReturnReport.rpt";
            set
            {
            }
        }
    }
}

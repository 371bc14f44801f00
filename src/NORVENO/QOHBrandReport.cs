/*
 * Ties the embedded QOHBrandReport.rpt Crystal report to a ReportClass subclass, so callers create
 * and load it by type instead of by file path.
 */
namespace POS.NORVENO
{
    using CrystalDecisions.CrystalReports.Engine;

    /// <summary>
    /// Typed wrapper over QOHBrandReport.rpt, handed out by CachedQOHBrandReport.
    /// </summary>
    public class QOHBrandReport : ReportClass
    {
        public QOHBrandReport()
        {
        }

        public override string ResourceName
        {
            get => "QOHBrandReport.rpt";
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
            // Must equal the embedded resource's full name, namespace included; the setter
            // discards any value assigned.
            get => "POS.NORVENO.QOHBrandReport.rpt";
            set
            {
            }
        }
    }
}

/*
 * Ties the embedded POREPORTITEM.rpt Crystal report to a ReportClass subclass, so callers create
 * and load it by type instead of by file path.
 */
namespace POS.NORVENO
{
    using CrystalDecisions.CrystalReports.Engine;

    /// <summary>
    /// Typed wrapper over POREPORTITEM.rpt, handed out by CachedPOREPORTITEM.
    /// </summary>
    public class POREPORTITEM : ReportClass
    {
        public POREPORTITEM()
        {
        }

        public override string ResourceName
        {
            get => "POREPORTITEM.rpt";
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
            // The report is looked up under this namespace-qualified name, so it must match the
            // embedded .rpt exactly.
            get => "POS.NORVENO.POREPORTITEM.rpt";
            set
            {
            }
        }
    }
}

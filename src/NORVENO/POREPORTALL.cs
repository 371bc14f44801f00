/*
 * Ties the embedded POREPORTALL.rpt Crystal report to a ReportClass subclass, so callers create
 * and load it by type instead of by file path.
 */
namespace POS.NORVENO
{
    using CrystalDecisions.CrystalReports.Engine;

    /// <summary>
    /// Typed wrapper over POREPORTALL.rpt, handed out by CachedPOREPORTALL.
    /// </summary>
    public class POREPORTALL : ReportClass
    {
        public POREPORTALL()
        {
        }

        public override string ResourceName
        {
            get => "POREPORTALL.rpt";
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
            // Namespace-qualified name of the embedded report; it must change with any rename of
            // the .rpt or namespace.
            get => "POS.NORVENO.POREPORTALL.rpt";
            set
            {
            }
        }
    }
}

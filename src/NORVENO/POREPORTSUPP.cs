/*
 * Ties the embedded POREPORTSUPP.rpt Crystal report to a ReportClass subclass, so callers create
 * and load it by type instead of by file path.
 */
namespace POS.NORVENO
{
    using CrystalDecisions.CrystalReports.Engine;

    /// <summary>
    /// Typed wrapper over POREPORTSUPP.rpt, handed out by CachedPOREPORTSUPP.
    /// </summary>
    public class POREPORTSUPP : ReportClass
    {
        public POREPORTSUPP()
        {
        }

        public override string ResourceName
        {
            get => "POREPORTSUPP.rpt";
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
            get => "POS.NORVENO.POREPORTSUPP.rpt";
            set
            {
            }
        }
    }
}

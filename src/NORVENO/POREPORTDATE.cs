/*
 * Ties the embedded POREPORTDATE.rpt Crystal report to a ReportClass subclass, so callers create
 * and load it by type instead of by file path.
 */
namespace POS.NORVENO
{
    using CrystalDecisions.CrystalReports.Engine;

    /// <summary>
    /// Typed wrapper over POREPORTDATE.rpt, handed out by CachedPOREPORTDATE.
    /// </summary>
    public class POREPORTDATE : ReportClass
    {
        public POREPORTDATE()
        {
        }

        public override string ResourceName
        {
            get => "POREPORTDATE.rpt";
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
            get => "POS.NORVENO.POREPORTDATE.rpt";
            set
            {
            }
        }
    }
}

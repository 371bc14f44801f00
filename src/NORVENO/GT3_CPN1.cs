/*
 * Exposes the embedded GT3_CPN1 report to Crystal Reports as a typed class, whose overridden
 * properties tell the engine where to find it.
 */
namespace POS.NORVENO
{
    using CrystalDecisions.CrystalReports.Engine;

    /// <summary>
    /// Typed wrapper over GT3_CPN1.rpt, handed out by CachedGT3_CPN1.
    /// </summary>
    public class GT3_CPN1 : ReportClass
    {
        public GT3_CPN1()
        {
        }

        public override string ResourceName
        {
            get => "GT3_CPN1.rpt";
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

        /// <summary>
        /// The report is loaded from the assembly resource of this name, so it has to follow the
        /// .rpt file's namespace and name; the setters ignore any value.
        /// </summary>
        public override string FullResourceName
        {
            get => "POS.NORVENO.GT3_CPN1.rpt";
            set
            {
            }
        }
    }
}

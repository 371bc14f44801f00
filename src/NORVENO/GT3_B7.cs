/*
 * Exposes the embedded GT3_B7 report to Crystal Reports as a typed class, whose overridden
 * properties tell the engine where to find it.
 */
namespace POS.NORVENO
{
    using CrystalDecisions.CrystalReports.Engine;

    /// <summary>
    /// Typed wrapper over GT3_B7.rpt, handed out by CachedGT3_B7.
    /// </summary>
    public class GT3_B7 : ReportClass
    {
        public GT3_B7()
        {
        }

        public override string ResourceName
        {
            get => "GT3_B7.rpt";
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
            get => "POS.NORVENO.GT3_B7.rpt";
            set
            {
            }
        }
    }
}

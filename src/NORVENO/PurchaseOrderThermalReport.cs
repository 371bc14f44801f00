/*
 * Exposes an embedded Crystal Reports layout as a typed ReportClass, so callers reach its sections
 * and parameter fields through properties instead of raw positions. The engine finds the layout
 * through the resource names below. Each section and parameter property then reads a fixed
 * position in the loaded ReportDefinition or DataDefinition, so those positions must match the
 * order inside the .rpt file. CachedPurchaseOrderThermalReport creates instances of this class for
 * the report cache.
 */
using System.ComponentModel;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace POS.NORVENO
{
    public class PurchaseOrderThermalReport : ReportClass
    {

        public PurchaseOrderThermalReport()
        {
        }


        /// <summary>
        /// Short file name of the layout. The setter discards values, so this name cannot be
        /// changed at run time.
        /// </summary>
        public override string ResourceName
        {
            get
            {
                return "PurchaseOrderThermalReport.rpt";
            }
            set
            {
                // do nothing
            }
        }

        /// <summary>
        /// Returns true for the engine's NewGenerator flag and ignores any assignment.
        /// </summary>
        public override bool NewGenerator
        {
            get { return true; }
            set { }
        }

        /// <summary>
        /// Namespace-qualified resource name of the embedded layout: this class's namespace plus
        /// the short name above. If the .rpt file or this class moves, this string must be changed
        /// to match, or the layout will not be found.
        /// </summary>
        public override string FullResourceName
        {
            get
            {
                return "POS.NORVENO.PurchaseOrderThermalReport.rpt";
            }
            set
            {
                // do nothing
            }
        }

        #region Section Property

        /// <summary>
        /// Each section property returns the section at a fixed index of ReportDefinition.Sections,
        /// starting at 0 for the first section in the layout. The names do not follow that order:
        /// ReportHeaderSection3 is at index 0, while ReportHeaderSection2 is at index 2.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportHeaderSection3
        {
            get
            {
                return this.ReportDefinition.Sections[0];
            }
        }
        /// <summary>
        /// Index 1, between the two report header sections.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section1
        {
            get
            {
                return this.ReportDefinition.Sections[1];
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportHeaderSection2
        {
            get
            {
                return this.ReportDefinition.Sections[2];
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section2
        {
            get
            {
                return this.ReportDefinition.Sections[3];
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section PageHeaderSection2
        {
            get
            {
                return this.ReportDefinition.Sections[4];
            }
        }
        /// <summary>
        /// Index 5. The only group header here pairs with GroupFooterSection1 at index 8, with
        /// Section3 and DetailSection2 between them.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section GroupHeaderSection1
        {
            get
            {
                return this.ReportDefinition.Sections[5];
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section3
        {
            get
            {
                return this.ReportDefinition.Sections[6];
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section DetailSection2
        {
            get
            {
                return this.ReportDefinition.Sections[7];
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section GroupFooterSection1
        {
            get
            {
                return this.ReportDefinition.Sections[8];
            }
        }
        /// <summary>
        /// Indexes 9 through 17 hold nine report footer sections whose number suffixes run out of
        /// order (4, 6, 7, 5, 10, 8, 3, 9, 2). Choose a footer by its property, not by its number.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection4
        {
            get
            {
                return this.ReportDefinition.Sections[9];
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection6
        {
            get
            {
                return this.ReportDefinition.Sections[10];
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection7
        {
            get
            {
                return this.ReportDefinition.Sections[11];
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection5
        {
            get
            {
                return this.ReportDefinition.Sections[12];
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection10
        {
            get
            {
                return this.ReportDefinition.Sections[13];
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection8
        {
            get
            {
                return this.ReportDefinition.Sections[14];
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection3
        {
            get
            {
                return this.ReportDefinition.Sections[15];
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection9
        {
            get
            {
                return this.ReportDefinition.Sections[16];
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection2
        {
            get
            {
                return this.ReportDefinition.Sections[17];
            }
        }
        /// <summary>
        /// The last section is at index 18, so the loaded layout needs at least 19 sections for
        /// every property here to resolve. Adding or removing a section in the .rpt shifts every
        /// index after it.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section5
        {
            get
            {
                return this.ReportDefinition.Sections[18];
            }
        }
        #endregion

        #region Parameter Fields

        /// <summary>
        /// The parameter properties read DataDefinition.ParameterFields by position 0 to 2, so the
        /// layout's parameters must stay in the order FIRM, RPHEAD, SNO. Reordering them in the
        /// .rpt would make each property return a different parameter.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_FIRM
        {
            get
            {
                return this.DataDefinition.ParameterFields[0];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_RPHEAD
        {
            get
            {
                return this.DataDefinition.ParameterFields[1];
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_SNO
        {
            get
            {
                // Index 2, the last of the three parameters this class exposes.
                return this.DataDefinition.ParameterFields[2];
            }
        }
        #endregion
    }
}

/*
 * Binds the embedded PickLoadingPersonReport.rpt layout to a typed ReportClass. The resource-name
 * overrides tell the base class which report to load. The properties below give named access to
 * that report's sections and parameters by position. The three overrides discard any value
 * assigned to them, so the resource names and the generator flag stay fixed.
 */
namespace POS.NORVENO
{
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;
    using System.ComponentModel;

    public class PickLoadingPersonReport : ReportClass
    {
        public PickLoadingPersonReport()
        {
        }

        public override string ResourceName
        {
            get => 
                "PickLoadingPersonReport.rpt";
            set
            {
            }
        }

        public override bool NewGenerator
        {
            get => 
                true;
            set
            {
            }
        }

        /// <summary>
        /// The base class loads the layout under this name, so it must equal the embedded
        /// resource's manifest name, including the namespace prefix.
        /// </summary>
        public override string FullResourceName
        {
            get => 
                "POS.NORVENO.PickLoadingPersonReport.rpt";
            set
            {
            }
        }

        /// <summary>
        /// Each section is looked up by index on every read, so indices 0 to 11 must follow the
        /// section order in the .rpt file. Adding or removing a section in the layout shifts every
        /// accessor that comes after it.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection5 =>
            base.ReportDefinition.Sections[0];

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection2 =>
            base.ReportDefinition.Sections[1];

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section2 =>
            base.ReportDefinition.Sections[2];

        /// <summary>
        /// The group headers appear here in the order 2, 3, 1, and the group footers further down
        /// in the order 1, 3, 2, one the mirror of the other. This report has one more group level
        /// than PickLoadingReport, so all of its later indices are higher.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section GroupHeaderSection2 =>
            base.ReportDefinition.Sections[3];

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section GroupHeaderSection3 =>
            base.ReportDefinition.Sections[4];

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section GroupHeaderSection1 =>
            base.ReportDefinition.Sections[5];

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section3 =>
            base.ReportDefinition.Sections[6];

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section GroupFooterSection1 =>
            base.ReportDefinition.Sections[7];

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section GroupFooterSection3 =>
            base.ReportDefinition.Sections[8];

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section GroupFooterSection2 =>
            base.ReportDefinition.Sections[9];

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection2 =>
            base.ReportDefinition.Sections[10];

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Section PageFooterSection6 =>
            base.ReportDefinition.Sections[11];

        /// <summary>
        /// Parameters are also read by position: index 0 is exposed as Parameter_SNO and index 1 as
        /// Parameter_Header. The parameter order in the .rpt file must therefore stay the same.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_SNO =>
            base.DataDefinition.ParameterFields[0];

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_Header =>
            base.DataDefinition.ParameterFields[1];
    }
}

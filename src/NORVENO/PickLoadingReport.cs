/*
 * Binds the embedded PickLoadingReport.rpt layout to a typed ReportClass. The resource-name
 * overrides tell the base class which report to load. The properties below give named access to
 * that report's ten sections and two parameters by position. The three overrides discard any value
 * assigned to them, so the resource names and the generator flag stay fixed.
 */
namespace POS.NORVENO
{
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;
    using System.ComponentModel;

    public class PickLoadingReport : ReportClass
    {
        public PickLoadingReport()
        {
        }

        public override string ResourceName
        {
            get => 
                "PickLoadingReport.rpt";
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
                "POS.NORVENO.PickLoadingReport.rpt";
            set
            {
            }
        }

        /// <summary>
        /// Each section is looked up by index on every read, so indices 0 to 9 must follow the
        /// section order in the .rpt file. Editing the layout's sections shifts every accessor that
        /// comes after the change.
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
        /// There are two group levels: headers appear in the order 2, 1 and footers in the order 1,
        /// 2. PickLoadingPersonReport has a third level between them, so its matching indices
        /// differ from these.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section GroupHeaderSection2 =>
            base.ReportDefinition.Sections[3];

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section GroupHeaderSection1 =>
            base.ReportDefinition.Sections[4];

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section3 =>
            base.ReportDefinition.Sections[5];

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section GroupFooterSection1 =>
            base.ReportDefinition.Sections[6];

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section GroupFooterSection2 =>
            base.ReportDefinition.Sections[7];

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection2 =>
            base.ReportDefinition.Sections[8];

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Section PageFooterSection6 =>
            base.ReportDefinition.Sections[9];

        /// <summary>
        /// Parameters are also read by position, so index 0 must remain SNO and index 1 must remain
        /// Header in the .rpt file.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_SNO =>
            base.DataDefinition.ParameterFields[0];

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public IParameterField Parameter_Header =>
            base.DataDefinition.ParameterFields[1];
    }
}

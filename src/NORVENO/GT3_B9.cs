/*
 * Exposes the GT3-B9.rpt report layout as a typed Crystal Reports class with the same shape as
 * GT3_B8: fixed resource names, then read-only accessors that pick sections and parameter fields
 * out of the loaded report by zero-based position. CachedGT3_B9 in the document constructs this
 * class in CreateReport with its own Site and returns it. The five parameter accessors match
 * GT3_B8 name for name and index for index. The section list, however, has 32 entries instead of
 * 35 and lacks ReportFooterSection20, 21 and 22, so every footer accessor from index 23 onward
 * sits at a different position than its namesake in GT3_B8.
 */
namespace POS.NORVENO {
    using System.ComponentModel;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;
    
    
    /// <summary>
    /// Class GT3_B9.
    /// 
    /// </summary>
    public class GT3_B9 : ReportClass {
        
        /// <summary>
        /// Initializes a new instance of the <see cref="GT3_B9" /> class.
        /// </summary>
        public GT3_B9() {
        }
        
        /// <summary>
        /// Gets or sets the name of the report resource.
        /// </summary>
        public override string ResourceName {
            get {
                // A constant file name with a hyphen where the class name has an underscore. It is
                // not derived from the type name, so renaming the .rpt requires changing both this
                // and FullResourceName.
                return "GT3-B9.rpt";
            }
            // Assignments are discarded, so ResourceName stays fixed for the life of the instance
            // whatever a caller or the designer writes.
            set {
            }
        }
        
        /// <summary>
        /// Indicates if the report is an updated report or an original (legacy) report.
        /// </summary>
        public override bool NewGenerator {
            get {
                // Fixed at true; the empty setter below means assigning it has no effect.
                return true;
            }
            set {
            }
        }
        
        /// <summary>
        /// Gets or sets the full name of the report resource, including path info.
        /// </summary>
        public override string FullResourceName {
            get {
                // Made of the namespace, a dot, then the ResourceName value. This string has to
                // match the manifest name of the embedded GT3-B9.rpt exactly, so moving the file
                // or changing the project's default namespace needs this literal updated by hand.
                return "POS.NORVENO.GT3-B9.rpt";
            }
            set {
            }
        }
        
        /// <summary>
        /// Section accessors carry no stored state, which is why they are hidden from the designer
        /// and excluded from its serialization; each read indexes ReportDefinition.Sections afresh.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportHeaderSection4 {
            get {
                // From index 0 through index 22 (ReportFooterSection10), these accessors use the
                // same names at the same positions as GT3_B8, so code touching header,
                // page-header, detail or the first ten footer sections behaves the same for both
                // reports.
                return this.ReportDefinition.Sections[0];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportHeaderSection5 {
            get {
                return this.ReportDefinition.Sections[1];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportHeaderSection2 {
            get {
                return this.ReportDefinition.Sections[2];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section Section2 {
            get {
                // Section2 through Section5 are spread among the other sections at indexes 3, 9,
                // 12 and 31 rather than grouped together, so their numeric suffixes say nothing
                // about where they sit.
                return this.ReportDefinition.Sections[3];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section PageHeaderSection4 {
            get {
                return this.ReportDefinition.Sections[4];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section PageHeaderSection5 {
            get {
                return this.ReportDefinition.Sections[5];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section PageHeaderSection3 {
            get {
                return this.ReportDefinition.Sections[6];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section PageHeaderSection6 {
            get {
                return this.ReportDefinition.Sections[7];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section PageHeaderSection2 {
            get {
                return this.ReportDefinition.Sections[8];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section Section3 {
            get {
                return this.ReportDefinition.Sections[9];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section DetailSection3 {
            get {
                // DetailSection3 precedes DetailSection2 (index 10 before 11), the same inverted
                // order as in GT3_B8.
                return this.ReportDefinition.Sections[10];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section DetailSection2 {
            get {
                return this.ReportDefinition.Sections[11];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section Section4 {
            get {
                return this.ReportDefinition.Sections[12];
            }
        }
        
        /// <summary>
        /// The footer accessors span indexes 13 to 30: eighteen sections with suffixes 2 through 19
        /// in no numeric order.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection17 {
            get {
                return this.ReportDefinition.Sections[13];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection13 {
            get {
                return this.ReportDefinition.Sections[14];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection14 {
            get {
                return this.ReportDefinition.Sections[15];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection7 {
            get {
                return this.ReportDefinition.Sections[16];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection3 {
            get {
                return this.ReportDefinition.Sections[17];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection16 {
            get {
                return this.ReportDefinition.Sections[18];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection8 {
            get {
                return this.ReportDefinition.Sections[19];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection18 {
            get {
                return this.ReportDefinition.Sections[20];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection9 {
            get {
                return this.ReportDefinition.Sections[21];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection10 {
            get {
                // ReportFooterSection10 at index 22 is the last accessor whose position agrees
                // with GT3_B8. The next entry in GT3_B8 is ReportFooterSection11, while here it is
                // ReportFooterSection15.
                return this.ReportDefinition.Sections[22];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection15 {
            get {
                // This is index 23 here but 26 in GT3_B8, while ReportFooterSection11 goes the
                // other way (27 here, 23 there). The footer order after index 22 differs by more
                // than the three missing sections, so positions cannot be converted between the
                // reports by a fixed offset.
                return this.ReportDefinition.Sections[23];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection2 {
            get {
                // The lowest footer suffix sits at index 24, near the end of the footer run.
                return this.ReportDefinition.Sections[24];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection19 {
            get {
                return this.ReportDefinition.Sections[25];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection6 {
            get {
                return this.ReportDefinition.Sections[26];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection11 {
            get {
                // ReportFooterSection11 is index 27 here and 23 in GT3_B8; it and
                // ReportFooterSection12 are the two accessors that sit earlier, not later, in the
                // other report.
                return this.ReportDefinition.Sections[27];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection12 {
            get {
                return this.ReportDefinition.Sections[28];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection4 {
            get {
                return this.ReportDefinition.Sections[29];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection5 {
            get {
                // This is the last footer section, at index 30, leaving index 31 for Section5.
                return this.ReportDefinition.Sections[30];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section Section5 {
            get {
                // Section5 at index 31 is the last accessor, so GT3-B9.rpt must define at least 32
                // sections; in GT3_B8 the same name is index 34.
                return this.ReportDefinition.Sections[31];
            }
        }
        
        /// <summary>
        /// Gets the Parameter_Header parameter field.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.Shared.IParameterField Parameter_Header {
            get {
                // Parameter accessors read DataDefinition.ParameterFields by position. Indexes 0
                // to 4 and their property names are identical to GT3_B8, so a caller can fill
                // parameters the same way on either report.
                return this.DataDefinition.ParameterFields[0];
            }
        }
        
        /// <summary>
        /// Gets the Parameter_SNO parameter field.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.Shared.IParameterField Parameter_SNO {
            get {
                // This is index 1; reordering the parameters in the .rpt would make this return
                // another parameter with no compile-time error.
                return this.DataDefinition.ParameterFields[1];
            }
        }
        
        /// <summary>
        /// Gets the Parameter_CSNAME parameter field.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.Shared.IParameterField Parameter_CSNAME {
            get {
                // Nothing checks that the parameter at index 2 actually carries the name of this
                // property; the mapping holds only while the .rpt keeps its parameter order.
                return this.DataDefinition.ParameterFields[2];
            }
        }
        
        /// <summary>
        /// Gets the Parameter_BILLCOPY parameter field.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.Shared.IParameterField Parameter_BILLCOPY {
            get {
                return this.DataDefinition.ParameterFields[3];
            }
        }
        
        /// <summary>
        /// Gets the Parameter_PQRPATH parameter field.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.Shared.IParameterField Parameter_PQRPATH {
            get {
                // This is index 4, the last of the five; a report definition declaring fewer
                // parameters would have no entry at this position.
                return this.DataDefinition.ParameterFields[4];
            }
        }
    }
}

/*
 * Exposes the GT3-B8.rpt report layout as a typed Crystal Reports class. Three resource properties
 * name the embedded report file, and the remaining read-only properties hand out its sections and
 * parameter fields by fixed zero-based position. CachedGT3_B8 in the document builds an instance
 * of this class in CreateReport, copying its own Site onto it, and returns it as the
 * ReportDocument. None of the properties keep state of their own: every getter either returns a
 * constant or reads ReportDefinition or DataDefinition on each call. The typed names therefore
 * stay correct only while the .rpt keeps the same section and parameter order.
 */
namespace POS.NORVENO {
    using System.ComponentModel;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;
    
    
    /// <summary>
    /// Class GT3_B8.
    /// 
    /// </summary>
    public class GT3_B8 : ReportClass {
        
        /// <summary>
        /// Initializes a new instance of the <see cref="GT3_B8" /> class.
        /// </summary>
        public GT3_B8() {
        }
        
        /// <summary>
        /// Gets or sets the name of the report resource.
        /// </summary>
        public override string ResourceName {
            // Returns a constant rather than anything derived from the class name. The file name
            // has a hyphen where the class name has an underscore, so GT3_B8 cannot be turned into
            // this string mechanically, and renaming the .rpt means editing this value and
            // FullResourceName together.
            get {
                return "GT3-B8.rpt";
            }
            // The empty setter discards the assigned value, so writing ResourceName compiles but
            // has no effect and the getter keeps returning the constant; the NewGenerator and
            // FullResourceName setters below behave the same way.
            set {
            }
        }
        
        /// <summary>
        /// Indicates if the report is an updated report or an original (legacy) report.
        /// </summary>
        public override bool NewGenerator {
            get {
                // Fixed at true; because the setter is empty, assigning this property does not
                // change what it returns.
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
                // Built as the namespace POS.NORVENO, a dot, and the ResourceName value
                // GT3-B8.rpt. It must equal the manifest resource name the .rpt is embedded under
                // in the assembly, so moving the file to another folder or changing the default
                // namespace requires updating this string by hand.
                return "POS.NORVENO.GT3-B8.rpt";
            }
            set {
            }
        }
        
        /// <summary>
        /// Each section accessor is hidden from the property grid and from designer code
        /// generation, since it has no stored value to persist: every read goes back to
        /// ReportDefinition.Sections and picks an entry by position, not by section name.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportHeaderSection4 {
            get {
                // Index 0 is the first section in the definition's order. The link between this
                // property's name and the section is positional only, so adding, removing or
                // moving a section in GT3-B8.rpt makes this and every later accessor silently
                // return a different section.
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
                // Section2 is index 3, between the three report-header accessors at 0 to 2 and the
                // page-header accessors at 4 to 8. The suffixes in these names do not follow the
                // index order; for example, PageHeaderSection4 is index 4 while PageHeaderSection3
                // is index 6.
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
                // DetailSection3 comes before DetailSection2 in the section order (index 10 versus
                // 11), so walking the details by suffix number visits them in the reverse of the
                // report's order.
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
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection17 {
            get {
                // The report-footer accessors run from index 13 to 33: twenty-one sections whose
                // suffixes cover 2 through 22 in no numeric order, with ReportFooterSection17
                // first.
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
                return this.ReportDefinition.Sections[22];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection11 {
            get {
                return this.ReportDefinition.Sections[23];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection12 {
            get {
                // This is index 23 here, whereas GT3_B9 maps the same property name to index 27,
                // and index 23 in GT3_B9 is ReportFooterSection15. A property name therefore does
                // not identify the same position across the two report classes.
                return this.ReportDefinition.Sections[24];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection20 {
            get {
                return this.ReportDefinition.Sections[25];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection15 {
            get {
                return this.ReportDefinition.Sections[26];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection2 {
            get {
                // The lowest footer suffix sits at index 27, near the end of the footer run rather
                // than at its start.
                return this.ReportDefinition.Sections[27];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection19 {
            get {
                return this.ReportDefinition.Sections[28];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection6 {
            get {
                return this.ReportDefinition.Sections[29];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection21 {
            get {
                return this.ReportDefinition.Sections[30];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection22 {
            get {
                // ReportFooterSection20, 21 and 22, at indexes 25, 30 and 31, have no same-named
                // accessor in GT3_B9, whose footer run is three sections shorter.
                return this.ReportDefinition.Sections[31];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection4 {
            get {
                return this.ReportDefinition.Sections[32];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection5 {
            get {
                return this.ReportDefinition.Sections[33];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.CrystalReports.Engine.Section Section5 {
            get {
                // Section5 at index 34 is the last accessor, so GT3-B8.rpt must define at least 35
                // sections for every section property here to resolve.
                return this.ReportDefinition.Sections[34];
            }
        }
        
        /// <summary>
        /// Gets the Parameter_Header parameter field.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public global::CrystalDecisions.Shared.IParameterField Parameter_Header {
            get {
                // The parameter accessors read DataDefinition.ParameterFields by position 0 to 4,
                // independently of the section positions above. As with sections, reordering the
                // parameters in the .rpt makes each property return a different parameter without
                // any compile-time error.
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
                // This is index 2 of the parameter collection. Parameters are reached only by
                // position, and nothing here checks that the entry at 2 carries the name this
                // property has.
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
                // Parameter_PQRPATH is the last of the five, at index 4. GT3_B9 lists the same
                // five names at the same indexes, so code that fills parameters through these
                // properties works against either class, unlike code that addresses footer
                // sections.
                return this.DataDefinition.ParameterFields[4];
            }
        }
    }
}

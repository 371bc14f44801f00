/*
 * Wraps one Crystal Reports layout, embedded in the assembly under a fixed resource name, as a
 * typed report object. The base ReportClass loads the layout from that resource. The class then
 * gives named access to its thirteen sections and five parameter fields. Each property looks its
 * item up by position in the loaded definition, so the property names only hold while the .rpt
 * file keeps the same order of sections and parameters. No state is kept here beyond what the base
 * class holds.
 */
namespace POS.NORVENO {
    /// <summary>
    /// Inherits loading, data binding and printing from ReportClass; this class only supplies the
    /// resource names and the positional accessors.
    /// </summary>
    public class GA5_B5 : CrystalDecisions.CrystalReports.Engine.ReportClass {
        
        public GA5_B5() {
        }
        
        /// <summary>
        /// Short name of the embedded layout file; the setter drops any assigned value, so the name
        /// stays fixed for every instance.
        /// </summary>
        public override string ResourceName {
            get {
                return "GA5-B5.rpt";
            }
            set {
                // do nothing.
            }
        }
        
        /// <summary>
        /// Always reports true, and assignments are ignored, so no caller can switch this flag off.
        /// </summary>
        public override bool NewGenerator {
            get {
                return true;
            }
            set {
                // do nothing.
            }
        }
        
        /// <summary>
        /// Namespace-qualified manifest resource name the layout is read from. It must match the
        /// embedded resource exactly, so renaming the namespace or the .rpt file without updating
        /// this string breaks the lookup.
        /// </summary>
        public override string FullResourceName {
            get {
                return "POS.NORVENO.GA5-B5.rpt";
            }
            set {
                // do nothing.
            }
        }
        
        /// <summary>
        /// These two attributes keep every accessor out of the property grid and out of
        /// designer-generated code, so none of them is persisted as designer state.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section1 {
            get {
                // Sections are taken by index, not by name: index 0 is the first section in the
                // report definition. Adding, removing or reordering sections in the layout shifts
                // every index below. The property then returns a different section, or throws if
                // the index falls past the end.
                return this.ReportDefinition.Sections[0];
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportHeaderSection3 {
            get {
                // Index 1; the number in the name does not follow the index, which matters when
                // matching a property to its position.
                return this.ReportDefinition.Sections[1];
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section PageHeaderSection4 {
            get {
                // Index 2, read the same way.
                return this.ReportDefinition.Sections[2];
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section3 {
            get {
                // Indices 3 and 4 sit between the header sections and the run of report footers.
                return this.ReportDefinition.Sections[3];
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section4 {
            get {
                return this.ReportDefinition.Sections[4];
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection7 {
            get {
                // Indices 5 through 11 are seven consecutive sections all named as report footers,
                // numbered 7, 8, 11, 12, 6, 3 and 2 in index order. Go by the index, not the
                // suffix, when finding one in the layout.
                return this.ReportDefinition.Sections[5];
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection8 {
            get {
                return this.ReportDefinition.Sections[6];
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection11 {
            get {
                return this.ReportDefinition.Sections[7];
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection12 {
            get {
                return this.ReportDefinition.Sections[8];
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection6 {
            get {
                // Index 9, the fifth of the seven footer-named sections despite its lower suffix.
                return this.ReportDefinition.Sections[9];
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection3 {
            get {
                return this.ReportDefinition.Sections[10];
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection2 {
            get {
                return this.ReportDefinition.Sections[11];
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section Section5 {
            get {
                // Index 12 is the last section the class exposes, making thirteen in total.
                return this.ReportDefinition.Sections[12];
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_SNO {
            get {
                // Parameter fields are also fetched by position, 0 to 4. Each name here holds only
                // while the report declares its parameters in this same order; reordering them in
                // the .rpt silently maps every property to another field.
                return this.DataDefinition.ParameterFields[0];
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_Header {
            get {
                // Index 1 of the parameter collection.
                return this.DataDefinition.ParameterFields[1];
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_CSNAME {
            get {
                return this.DataDefinition.ParameterFields[2];
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_BILLCOPY {
            get {
                // Index 3 of the parameter collection.
                return this.DataDefinition.ParameterFields[3];
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.Shared.IParameterField Parameter_PQRPATH {
            get {
                // Index 4, the last parameter exposed; a sixth parameter added to the layout would
                // have no accessor here.
                return this.DataDefinition.ParameterFields[4];
            }
        }
    }
}

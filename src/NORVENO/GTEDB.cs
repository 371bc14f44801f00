/*
 * Wraps one embedded Crystal Reports layout as a typed ReportClass, and CachedGTEDB.CreateReport
 * builds an instance of it and copies its Site across. The three resource properties are fixed:
 * their getters return constants and their setters discard any assignment, so the report always
 * loads from the same embedded file. The other properties are positional shortcuts. Each returns
 * ReportDefinition.Sections or DataDefinition.ParameterFields at a hard-coded index, so they stay
 * correct only while the compiled report keeps its sections and parameters in the same order and
 * count as these indexes assume.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.ComponentModel;

namespace POS.NORVENO {
    /// <summary>
    /// Summary description for GTEDB.
    /// </summary>
    public class GTEDB : ReportClass {
        /// <summary>
        /// The constructor does no work, so all setup comes from ReportClass acting on the
        /// overridden resource properties below. That is why CachedGTEDB can call it with no
        /// arguments and then assign Site.
        /// </summary>
        public GTEDB() {
        }
        /// <summary>
        /// Returns the short file name of the embedded layout. Together with FullResourceName, this
        /// tells ReportClass which report definition to load.
        /// </summary>
        public override string ResourceName {
            get { return "GTEDB.rpt"; }
            // Assignments are dropped on purpose, so designer or caller code cannot point this
            // class at a different layout. Reading the property after setting it still gives the
            // constant.
            set {
                // do nothing
            }
        }

        /// <summary>
        /// Fixed at true, and its setter discards any value, so every instance reports the same
        /// setting however it was created or configured.
        /// </summary>
        public override bool NewGenerator {
            get { return true; }
            set {
                // do nothing
            }
        }

        /// <summary>
        /// The qualified name is this class's namespace followed by ResourceName. If the .rpt file
        /// is renamed or the namespace changes, both strings must be updated together, or they will
        /// name two different resources.
        /// </summary>
        public override string FullResourceName {
            get { return "POS.NORVENO.GTEDB.rpt"; }
            // Like the other resource setters, this ignores the value, so the qualified name
            // cannot be changed at run time.
            set {
                // do nothing
            }
        }

        /// <summary>
        /// These attributes keep every section and parameter accessor out of the property grid and
        /// out of designer-generated code. Serializing them would only write out references into
        /// the loaded report, which are looked up again each time the getter runs.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection3 {
            // Index 0 is the first section in the loaded report. Each of these getters reads the
            // Sections collection on every call and keeps no cached copy, so it reflects whatever
            // layout ReportDefinition holds at that moment.
            get { return ReportDefinition.Sections[0]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection4 {
            get { return ReportDefinition.Sections[1]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection5 {
            get { return ReportDefinition.Sections[2]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection2 {
            // The numbers in these names do not follow position: ReportHeaderSection2 is at index
            // 3, after sections 3, 4 and 5. The index is what selects the section, and the name
            // alone says nothing about the order.
            get { return ReportDefinition.Sections[3]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section2 {
            // A section named without a header or footer prefix sits at index 4, between the
            // report-header and page-header groups. Its role in the layout can only be learned
            // from the report file, not from this accessor.
            get { return ReportDefinition.Sections[4]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection4 {
            // The page-header accessors cover indexes 5 through 11, again in an order that does
            // not match their numeric suffixes.
            get { return ReportDefinition.Sections[5]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection5 {
            get { return ReportDefinition.Sections[6]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection7 {
            get { return ReportDefinition.Sections[7]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection8 {
            get { return ReportDefinition.Sections[8]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection3 {
            get { return ReportDefinition.Sections[9]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection6 {
            get { return ReportDefinition.Sections[10]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection2 {
            get { return ReportDefinition.Sections[11]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section3 {
            // Index 12 separates the page headers from the two detail sections that follow it.
            get { return ReportDefinition.Sections[12]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection3 {
            // DetailSection3 comes before DetailSection2 by position (13, then 14). Code that
            // touches detail rows must choose the accessor by index, not by suffix.
            get { return ReportDefinition.Sections[13]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection2 {
            get { return ReportDefinition.Sections[14]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section4 {
            get { return ReportDefinition.Sections[15]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection31 {
            // Index 16 starts the footer block. ReportFooterSection31 through ReportFooterSection5
            // fill indexes 16 to 62, which makes 47 footer accessors with suffixes in no numeric
            // order.
            get { return ReportDefinition.Sections[16]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection13 {
            get { return ReportDefinition.Sections[17]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection42 {
            get { return ReportDefinition.Sections[18]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection14 {
            get { return ReportDefinition.Sections[19]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection43 {
            get { return ReportDefinition.Sections[20]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection17 {
            get { return ReportDefinition.Sections[21]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection7 {
            get { return ReportDefinition.Sections[22]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection39 {
            get { return ReportDefinition.Sections[23]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection40 {
            get { return ReportDefinition.Sections[24]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection41 {
            get { return ReportDefinition.Sections[25]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection3 {
            get { return ReportDefinition.Sections[26]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection16 {
            get { return ReportDefinition.Sections[27]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection32 {
            get { return ReportDefinition.Sections[28]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection45 {
            get { return ReportDefinition.Sections[29]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection27 {
            get { return ReportDefinition.Sections[30]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection26 {
            get { return ReportDefinition.Sections[31]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection44 {
            get { return ReportDefinition.Sections[32]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection8 {
            get { return ReportDefinition.Sections[33]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection18 {
            get { return ReportDefinition.Sections[34]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection9 {
            get { return ReportDefinition.Sections[35]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection20 {
            get { return ReportDefinition.Sections[36]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection10 {
            get { return ReportDefinition.Sections[37]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection21 {
            get { return ReportDefinition.Sections[38]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection11 {
            get { return ReportDefinition.Sections[39]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection22 {
            get { return ReportDefinition.Sections[40]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection12 {
            get { return ReportDefinition.Sections[41]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection23 {
            get { return ReportDefinition.Sections[42]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection24 {
            get { return ReportDefinition.Sections[43]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection15 {
            get { return ReportDefinition.Sections[44]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection25 {
            get { return ReportDefinition.Sections[45]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection2 {
            // ReportFooterSection2 sits at index 46, deep inside the footer block, which shows
            // again that the suffix gives no clue to position.
            get { return ReportDefinition.Sections[46]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection19 {
            get { return ReportDefinition.Sections[47]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection33 {
            get { return ReportDefinition.Sections[48]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection34 {
            get { return ReportDefinition.Sections[49]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection35 {
            get { return ReportDefinition.Sections[50]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection36 {
            get { return ReportDefinition.Sections[51]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection38 {
            get { return ReportDefinition.Sections[52]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection37 {
            get { return ReportDefinition.Sections[53]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection46 {
            get { return ReportDefinition.Sections[54]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection48 {
            get { return ReportDefinition.Sections[55]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection47 {
            get { return ReportDefinition.Sections[56]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection29 {
            get { return ReportDefinition.Sections[57]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection30 {
            get { return ReportDefinition.Sections[58]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection28 {
            get { return ReportDefinition.Sections[59]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection6 {
            get { return ReportDefinition.Sections[60]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection4 {
            get { return ReportDefinition.Sections[61]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection5 {
            get { return ReportDefinition.Sections[62]; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section5 {
            // Index 63 is the last position used here, so the layout is assumed to have exactly 64
            // sections (0 to 63). If a section is added or removed in the report designer, every
            // accessor after that point returns a neighbouring section.
            get { return ReportDefinition.Sections[63]; }
        }

        /// <summary>
        /// Gets the Parameter_Header parameter field.
        /// </summary>
        /// <value>The Parameter_Header parameter field.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_Header {
            // Parameter position 0 in the report's data definition. Like the section getters, this
            // reads the collection on each call and keeps no reference of its own.
            get { return DataDefinition.ParameterFields[0]; }
        }

        /// <summary>
        /// Gets the Parameter_SNO parameter field.
        /// </summary>
        /// <value>The Parameter_SNO parameter field.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_SNO {
            // Position 1. The parameter getters depend on parameter order in exactly the way the
            // section getters depend on section order.
            get { return DataDefinition.ParameterFields[1]; }
        }

        /// <summary>
        /// Gets the Parameter_CSNAME parameter field.
        /// </summary>
        /// <value>The Parameter_CSNAME parameter field.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_CSNAME {
            // Position 2 is the last of the three parameter accessors, so the report is assumed to
            // declare at least three parameters in this order.
            get { return DataDefinition.ParameterFields[2]; }
        }
    }
}

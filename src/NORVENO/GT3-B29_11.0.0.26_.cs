/*
 * Wraps the GT3-B29.rpt layout, stored as an embedded resource, and exposes its sections and
 * parameter fields as typed properties. The resource names tell ReportClass where to find the
 * layout. Each accessor then reads base.ReportDefinition or base.DataDefinition by fixed position,
 * not by name. Those positions follow the order inside the .rpt, so adding, removing or moving a
 * section or parameter there shifts every later index, and these properties then return a
 * different object. This class keeps no fields of its own, and every read goes back to the loaded
 * report.
 */
namespace POS.NORVENO {
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.Shared;
    using System.ComponentModel;
    
    
    /// <summary>
    /// Created either directly or through CachedGT3_B29.CreateReport, which also copies the
    /// factory's Site onto the new instance.
    /// </summary>
    public class GT3_B29 : ReportClass {
        
        /// <summary>
        /// Does no work of its own; the layout comes from the embedded resource named below rather
        /// than being built in code.
        /// </summary>
        public GT3_B29() {
        }
        
        /// <summary>
        /// Short file name of the layout; the setter discards assignments, so the name cannot be
        /// redirected at run time.
        /// </summary>
        public override string ResourceName {
            get {
                return "GT3-B29.rpt";
            }
            set {
            }
        }
        
        /// <summary>
        /// Always returns true; as with the other overrides here, assignments are ignored.
        /// </summary>
        public override bool NewGenerator {
            get {
                return true;
            }
            set {
            }
        }
        
        /// <summary>
        /// This is the project namespace followed by the file name: "POS.NORVENO" + "." +
        /// "GT3-B29.rpt". Moving the class or the .rpt to another namespace or folder changes the
        /// manifest name, and this string must then change with it.
        /// </summary>
        public override string FullResourceName {
            // The string must match the manifest name exactly, hyphen included, even though the
            // class name uses an underscore in the same place.
            get {
                return "POS.NORVENO.GT3-B29.rpt";
            }
            set {
            }
        }
        
        /// <summary>
        /// Hidden from the property grid and kept out of designer serialization, as on every
        /// accessor below, so these are reached from code rather than set in the designer.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection3 {
            get {
                return base.ReportDefinition.Sections[0];
            }
        }
        
        /// <summary>
        /// Position 1; the name suffixes of the five report-header accessors (2 to 6) do not follow
        /// their positions 0 to 4.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection4 {
            get {
                return base.ReportDefinition.Sections[1];
            }
        }
        
        /// <summary>
        /// Position 2, between ReportHeaderSection4 and ReportHeaderSection6, so here name and
        /// position still run in step.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection5 {
            get {
                return base.ReportDefinition.Sections[2];
            }
        }
        
        /// <summary>
        /// Position 3; after this the order breaks, since ReportHeaderSection2 comes last of the
        /// group at position 4.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection6 {
            get {
                return base.ReportDefinition.Sections[3];
            }
        }
        
        /// <summary>
        /// Position 4 makes this the last report-header accessor even though its suffix is the
        /// lowest, so code that walks these by name order would visit it first.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection2 {
            get {
                return base.ReportDefinition.Sections[4];
            }
        }
        
        /// <summary>
        /// Position 5 sits between the report-header and page-header accessors and carries a plain
        /// name, like positions 13, 16 and 67.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section2 {
            get {
                return base.ReportDefinition.Sections[5];
            }
        }
        
        /// <summary>
        /// Positions 6 to 12 hold the seven page-header accessors, whose suffixes 2 to 8 appear in
        /// the order 4, 5, 7, 8, 3, 6, 2.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection4 {
            get {
                return base.ReportDefinition.Sections[6];
            }
        }
        
        /// <summary>
        /// Position 7; a section added to the .rpt before this point would move this accessor and
        /// all that follow onto other sections.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection5 {
            get {
                return base.ReportDefinition.Sections[7];
            }
        }
        
        /// <summary>
        /// Position 8; suffix 6 is skipped here and appears later at position 11.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection7 {
            get {
                return base.ReportDefinition.Sections[8];
            }
        }
        
        /// <summary>
        /// Position 9 ends the rising run of suffixes (4, 5, 7, 8) that started at position 6.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection8 {
            get {
                return base.ReportDefinition.Sections[9];
            }
        }
        
        /// <summary>
        /// Position 10; suffix 3 follows 8, so the suffix gives no clue to placement.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection3 {
            get {
                return base.ReportDefinition.Sections[10];
            }
        }
        
        /// <summary>
        /// Position 11, one place before the end of the page-header run.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection6 {
            get {
                return base.ReportDefinition.Sections[11];
            }
        }
        
        /// <summary>
        /// Position 12 closes the page-header run, again with the lowest suffix of its group at the
        /// end, as with ReportHeaderSection2.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection2 {
            get {
                return base.ReportDefinition.Sections[12];
            }
        }
        
        /// <summary>
        /// Position 13, the second plainly named accessor, between the page-header and detail runs.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section3 {
            get {
                return base.ReportDefinition.Sections[13];
            }
        }
        
        /// <summary>
        /// Positions 14 and 15 hold the two detail accessors, with suffix 3 first and suffix 2
        /// second.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection3 {
            get {
                return base.ReportDefinition.Sections[14];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection2 {
            get {
                return base.ReportDefinition.Sections[15];
            }
        }
        
        /// <summary>
        /// Position 16, the third plainly named accessor; the fifty report-footer accessors start
        /// right after it.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section4 {
            get {
                return base.ReportDefinition.Sections[16];
            }
        }
        
        /// <summary>
        /// Positions 17 to 66 hold fifty report-footer accessors with suffixes 2 to 51, each used
        /// once and in no numeric order; position 17 carries suffix 31.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection31 {
            get {
                return base.ReportDefinition.Sections[17];
            }
        }
        
        /// <summary>
        /// Position 18; to find the accessor for a given position, read the index in its getter,
        /// not the name.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection13 {
            get {
                return base.ReportDefinition.Sections[18];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection42 {
            get {
                return base.ReportDefinition.Sections[19];
            }
        }
        
        /// <summary>
        /// Position 20; suffix 14 here follows 42 at position 19, one of many jumps in this run.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection14 {
            get {
                return base.ReportDefinition.Sections[20];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection43 {
            get {
                return base.ReportDefinition.Sections[21];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection17 {
            get {
                return base.ReportDefinition.Sections[22];
            }
        }
        
        /// <summary>
        /// Position 23 carries suffix 7, so ReportFooterSection7 lies well past
        /// ReportFooterSection31 at position 17.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection7 {
            get {
                return base.ReportDefinition.Sections[23];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection39 {
            get {
                return base.ReportDefinition.Sections[24];
            }
        }
        
        /// <summary>
        /// Position 25; suffixes 39, 40 and 41 sit together at positions 24 to 26.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection40 {
            get {
                return base.ReportDefinition.Sections[25];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection41 {
            get {
                return base.ReportDefinition.Sections[26];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection3 {
            get {
                return base.ReportDefinition.Sections[27];
            }
        }
        
        /// <summary>
        /// Position 28; suffix 16 comes right after suffix 3 at position 27.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection16 {
            get {
                return base.ReportDefinition.Sections[28];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection32 {
            get {
                return base.ReportDefinition.Sections[29];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection45 {
            get {
                return base.ReportDefinition.Sections[30];
            }
        }
        
        /// <summary>
        /// Position 31; suffixes 27 and 26 appear in falling order at positions 31 and 32.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection27 {
            get {
                return base.ReportDefinition.Sections[31];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection26 {
            get {
                return base.ReportDefinition.Sections[32];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection44 {
            get {
                return base.ReportDefinition.Sections[33];
            }
        }
        
        /// <summary>
        /// Position 34 starts a stretch where two runs interleave: suffixes 8, 9, 10, 11, 12
        /// alternate with 18, 20, 21, 22, 23 across positions 34 to 43.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection8 {
            get {
                return base.ReportDefinition.Sections[34];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection18 {
            get {
                return base.ReportDefinition.Sections[35];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection9 {
            get {
                return base.ReportDefinition.Sections[36];
            }
        }
        
        /// <summary>
        /// Position 37, inside the interleaved stretch; suffix 19 is not part of it and sits at
        /// position 49.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection20 {
            get {
                return base.ReportDefinition.Sections[37];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection10 {
            get {
                return base.ReportDefinition.Sections[38];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection21 {
            get {
                return base.ReportDefinition.Sections[39];
            }
        }
        
        /// <summary>
        /// Position 40 carries suffix 11, between suffix 21 at position 39 and suffix 22 at
        /// position 41.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection11 {
            get {
                return base.ReportDefinition.Sections[40];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection22 {
            get {
                return base.ReportDefinition.Sections[41];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection12 {
            get {
                return base.ReportDefinition.Sections[42];
            }
        }
        
        /// <summary>
        /// Position 43 ends the interleaved stretch with suffix 23; suffix 24 follows at position
        /// 44.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection23 {
            get {
                return base.ReportDefinition.Sections[43];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection24 {
            get {
                return base.ReportDefinition.Sections[44];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection15 {
            get {
                return base.ReportDefinition.Sections[45];
            }
        }
        
        /// <summary>
        /// Positions 46 and 47 carry the two highest suffixes, 50 and 51, well before the end of
        /// the footer run.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection50 {
            get {
                return base.ReportDefinition.Sections[46];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection51 {
            get {
                return base.ReportDefinition.Sections[47];
            }
        }
        
        /// <summary>
        /// Position 48 carries the lowest footer suffix, 2, past the middle of the run.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection2 {
            get {
                return base.ReportDefinition.Sections[48];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection19 {
            get {
                return base.ReportDefinition.Sections[49];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection33 {
            get {
                return base.ReportDefinition.Sections[50];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection34 {
            get {
                return base.ReportDefinition.Sections[51];
            }
        }
        
        /// <summary>
        /// Position 52, inside a run of suffixes 33 to 36 at positions 50 to 53.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection35 {
            get {
                return base.ReportDefinition.Sections[52];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection36 {
            get {
                return base.ReportDefinition.Sections[53];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection38 {
            get {
                return base.ReportDefinition.Sections[54];
            }
        }
        
        /// <summary>
        /// Position 55 carries suffix 37, after suffix 38 at position 54, so the pair is swapped
        /// against numeric order.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection37 {
            get {
                return base.ReportDefinition.Sections[55];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection46 {
            get {
                return base.ReportDefinition.Sections[56];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection48 {
            get {
                return base.ReportDefinition.Sections[57];
            }
        }
        
        /// <summary>
        /// Position 58; suffixes 46, 48 and 47 occupy positions 56 to 58 in that order.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection47 {
            get {
                return base.ReportDefinition.Sections[58];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection29 {
            get {
                return base.ReportDefinition.Sections[59];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection30 {
            get {
                return base.ReportDefinition.Sections[60];
            }
        }
        
        /// <summary>
        /// Position 61 carries suffix 28, between suffix 30 at position 60 and suffix 25 at
        /// position 62.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection28 {
            get {
                return base.ReportDefinition.Sections[61];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection25 {
            get {
                return base.ReportDefinition.Sections[62];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection6 {
            get {
                return base.ReportDefinition.Sections[63];
            }
        }
        
        /// <summary>
        /// Position 64 carries suffix 49, two places before the footer run ends at 66.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection49 {
            get {
                return base.ReportDefinition.Sections[64];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection4 {
            get {
                return base.ReportDefinition.Sections[65];
            }
        }
        
        /// <summary>
        /// Position 66 is the last report-footer accessor; suffixes 4 and 5 close the run at
        /// positions 65 and 66.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection5 {
            get {
                return base.ReportDefinition.Sections[66];
            }
        }
        
        /// <summary>
        /// Position 67 is the highest section index used, so the loaded report must hold at least
        /// 68 sections for every accessor to resolve.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section5 {
            get {
                return base.ReportDefinition.Sections[67];
            }
        }
        
        /// <summary>
        /// The parameter accessors follow the same fixed-position rule over
        /// DataDefinition.ParameterFields: positions 0 to 4 return Header, SNO, CSNAME, BILLCOPY
        /// and PQRPATH in that order.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_Header {
            get {
                return base.DataDefinition.ParameterFields[0];
            }
        }
        
        /// <summary>
        /// Position 1; renaming a parameter in the .rpt leaves this accessor working, while
        /// reordering the list points it at another field.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_SNO {
            get {
                return base.DataDefinition.ParameterFields[1];
            }
        }
        
        /// <summary>
        /// Position 2, the middle of the five parameter fields.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_CSNAME {
            get {
                return base.DataDefinition.ParameterFields[2];
            }
        }
        
        /// <summary>
        /// Position 3; like every accessor here it only reads, so any value is set on the returned
        /// field object or through the base report.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_BILLCOPY {
            get {
                return base.DataDefinition.ParameterFields[3];
            }
        }
        
        /// <summary>
        /// Position 4 is the highest parameter index used, so the report needs at least five
        /// parameter fields.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_PQRPATH {
            get {
                return base.DataDefinition.ParameterFields[4];
            }
        }
    }
}

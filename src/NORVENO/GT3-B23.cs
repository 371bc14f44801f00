/*
 * Exposes an embedded Crystal Reports layout to C# code as a typed report. GT3_B23 derives from
 * ReportClass and names the .rpt resource the engine loads. It also gives fixed-position accessors
 * to 66 layout sections and 5 parameter fields. Each accessor reads the base definitions anew on
 * every get, and the class keeps no state of its own. CachedGT3_B23 is a component that implements
 * ICachedReport, so caching code can ask it for fresh GT3_B23 instances and read its fixed caching
 * settings. The whole link between accessors and report objects rests on the order of sections and
 * parameters inside the embedded layout file.
 */
namespace POS.NORVENO {
    using System;
    using System.ComponentModel;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;
    using System.Drawing;

    
    /// <summary>
    /// Summary description for GT3_B23.
    /// </summary>
    public class GT3_B23 : ReportClass {
        
        /// <summary>
        /// Takes no arguments and sets nothing. The sections and parameters the accessors return
        /// come from the embedded layout named by the resource properties below, not from code in
        /// this class.
        /// </summary>
        public GT3_B23() {
        }
        
        /// <summary>
        /// Short file name of the report layout. It must match the .rpt file compiled into the
        /// assembly, so renaming that file means changing this string and FullResourceName
        /// together.
        /// </summary>
        public override string ResourceName {
            get {
                return "GT3-B23.rpt";
            }
            // Assignments are ignored, so the layout name cannot be redirected at run time. To
            // show a different layout, load another file through ReportDocument.Load instead.
            set {
                // do nothing
            }
        }
        
        /// <summary>
        /// Returns the value indicating whether the object instance should be serialized in resource When the object get serialized.
        /// </summary>
        public override bool NewGenerator {
            // Always true. The getter is a constant, and the empty setter below discards any value
            // a caller or designer tries to store.
            get {
                return true;
            }
            set {
                // do nothing
            }
        }
        
        /// <summary>
        /// Resource name for the nested report document.
        /// </summary>
        public override string FullResourceName {
            // Manifest resource name: the namespace prefix, a dot, then the file name from
            // ResourceName. For example, POS.NORVENO plus GT3-B23.rpt gives
            // POS.NORVENO.GT3-B23.rpt. If the project's default namespace or the file's folder
            // changes, the embedded resource gets a different name, and this string must follow it
            // or the layout cannot be found.
            get {
                return "POS.NORVENO.GT3-B23.rpt";
            }
            // Ignored like the other setters, so this name is the same for every instance.
            set {
                // do nothing
            }
        }
        
        /// <summary>
        /// Browsable(false) keeps this accessor out of the Visual Studio property grid, and Hidden
        /// stops the designer from writing its value into form code. Every section and parameter
        /// accessor below carries the same pair of attributes.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection3 {
            get {
                // Reads the Sections collection by position on every call and caches nothing.
                // Position 0 is the first section in the layout's own order. Adding, removing or
                // reordering sections in the .rpt therefore shifts which section each accessor
                // returns, with no compile-time warning.
                return base.ReportDefinition.Sections[0];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection4 {
            get {
                return base.ReportDefinition.Sections[1];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection5 {
            get {
                return base.ReportDefinition.Sections[2];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection6 {
            get {
                return base.ReportDefinition.Sections[3];
            }
        }
        
        /// <summary>
        /// The numbers in the names do not follow index order. ReportHeaderSection2 sits at
        /// position 4, after ReportHeaderSection3 through 6 at positions 0 to 3, so choose an
        /// accessor by the index it reads, not by its name.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection2 {
            get {
                return base.ReportDefinition.Sections[4];
            }
        }
        
        /// <summary>
        /// Section2 at position 5 lies between the header-named run (0 to 4) and the
        /// page-header-named run starting at 6. Its name gives no hint of its area; only the layout
        /// decides what it is.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section2 {
            get {
                return base.ReportDefinition.Sections[5];
            }
        }
        
        /// <summary>
        /// Positions 6 to 13 belong to the accessors named PageHeaderSection. Read in index order,
        /// their name numbers run 4, 5, 7, 8, 9, 3, 6, 2.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection4 {
            get {
                return base.ReportDefinition.Sections[6];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection5 {
            get {
                return base.ReportDefinition.Sections[7];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection7 {
            get {
                return base.ReportDefinition.Sections[8];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection8 {
            get {
                return base.ReportDefinition.Sections[9];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection9 {
            get {
                return base.ReportDefinition.Sections[10];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection3 {
            get {
                return base.ReportDefinition.Sections[11];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection6 {
            get {
                return base.ReportDefinition.Sections[12];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection2 {
            // PageHeaderSection2 has the lowest number of its run, yet it reads the last
            // page-header position, 13.
            get {
                return base.ReportDefinition.Sections[13];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section3 {
            // Section3 at position 14 separates the page-header run from the two detail accessors
            // at positions 15 and 16.
            get {
                return base.ReportDefinition.Sections[14];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection3 {
            // DetailSection3 comes before DetailSection2 in the collection, another case where a
            // name's number and its position disagree.
            get {
                return base.ReportDefinition.Sections[15];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection2 {
            get {
                return base.ReportDefinition.Sections[16];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section4 {
            get {
                return base.ReportDefinition.Sections[17];
            }
        }
        
        /// <summary>
        /// Positions 18 to 64 are all read by accessors named ReportFooterSection, 47 of them. Each
        /// number from 2 to 48 appears exactly once, in no sorted order: ReportFooterSection31 is
        /// at 18 and ReportFooterSection5 at 64. To find which accessor returns position n, search
        /// for Sections[n] rather than counting names.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection31 {
            get {
                return base.ReportDefinition.Sections[18];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection13 {
            get {
                return base.ReportDefinition.Sections[19];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection42 {
            get {
                return base.ReportDefinition.Sections[20];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection14 {
            get {
                return base.ReportDefinition.Sections[21];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection43 {
            get {
                return base.ReportDefinition.Sections[22];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection17 {
            get {
                return base.ReportDefinition.Sections[23];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection7 {
            get {
                return base.ReportDefinition.Sections[24];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection39 {
            get {
                return base.ReportDefinition.Sections[25];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection40 {
            get {
                return base.ReportDefinition.Sections[26];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection41 {
            get {
                return base.ReportDefinition.Sections[27];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection3 {
            get {
                return base.ReportDefinition.Sections[28];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection16 {
            get {
                return base.ReportDefinition.Sections[29];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection32 {
            get {
                return base.ReportDefinition.Sections[30];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection45 {
            get {
                return base.ReportDefinition.Sections[31];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection27 {
            get {
                return base.ReportDefinition.Sections[32];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection26 {
            get {
                return base.ReportDefinition.Sections[33];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection44 {
            get {
                return base.ReportDefinition.Sections[34];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection8 {
            get {
                return base.ReportDefinition.Sections[35];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection18 {
            get {
                return base.ReportDefinition.Sections[36];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection9 {
            get {
                return base.ReportDefinition.Sections[37];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection20 {
            get {
                return base.ReportDefinition.Sections[38];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection10 {
            get {
                return base.ReportDefinition.Sections[39];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection21 {
            get {
                return base.ReportDefinition.Sections[40];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection11 {
            get {
                return base.ReportDefinition.Sections[41];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection22 {
            get {
                return base.ReportDefinition.Sections[42];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection12 {
            get {
                return base.ReportDefinition.Sections[43];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection23 {
            get {
                return base.ReportDefinition.Sections[44];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection24 {
            get {
                return base.ReportDefinition.Sections[45];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection15 {
            get {
                return base.ReportDefinition.Sections[46];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection25 {
            get {
                return base.ReportDefinition.Sections[47];
            }
        }
        
        /// <summary>
        /// ReportFooterSection2 reads position 48, near the middle of the footer-named run, even
        /// though its number is the lowest in that run.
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
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection28 {
            get {
                return base.ReportDefinition.Sections[61];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection6 {
            get {
                return base.ReportDefinition.Sections[62];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection4 {
            get {
                return base.ReportDefinition.Sections[63];
            }
        }
        
        /// <summary>
        /// ReportFooterSection5 reads position 64, the last of the footer-named run. Only Section5
        /// follows it.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection5 {
            get {
                return base.ReportDefinition.Sections[64];
            }
        }
        
        /// <summary>
        /// Position 65 is the highest index read by any accessor. The layout must therefore hold at
        /// least 66 sections for every accessor here to have a section to return.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section5 {
            get {
                return base.ReportDefinition.Sections[65];
            }
        }
        
        /// <summary>
        /// The parameter accessors read DataDefinition.ParameterFields by position, 0 to 4, in the
        /// same way. Their link to a parameter rests on the order of parameters in the .rpt, not on
        /// the text after Parameter_. Each returns the field definition object, not a value. A
        /// value can also be supplied by name with SetParameterValue on the report, which does not
        /// depend on this order.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_Header {
            get {
                return base.DataDefinition.ParameterFields[0];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_SNO {
            get {
                // Position 1 is exposed as Parameter_SNO. If the layout's parameters are
                // reordered, this accessor silently returns whichever field now sits second.
                return base.DataDefinition.ParameterFields[1];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_CSNAME {
            get {
                return base.DataDefinition.ParameterFields[2];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_BILLCOPY {
            get {
                // Position 3 is exposed as Parameter_BILLCOPY. Like the others, it reads the base
                // collection on each get, so changes made to the report's parameter definitions
                // are visible here immediately.
                return base.DataDefinition.ParameterFields[3];
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_PQRPATH {
            get {
                // Position 4 is the highest parameter index read here. If the layout defines fewer
                // than five parameters, this accessor has no field to return.
                return base.DataDefinition.ParameterFields[4];
            }
        }
    }







    /// <summary>
    /// ToolboxBitmap gives the component its toolbox icon. The icon is the resource named
    /// report.bmp, located through the assembly and namespace of the ExportOptions type.
    /// </summary>
    [global::System.Drawing.ToolboxBitmapAttribute(typeof(global::CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class CachedGT3_B23 : Component, ICachedReport {
        /// <summary>
        /// Holds no fields. Every setting below is a constant, and each report instance comes from
        /// CreateReport.
        /// </summary>
        public CachedGT3_B23() {
        }
        
        /// <summary>
        /// Returns true, marking reports from this class as cacheable. The setter discards
        /// assignments, so this cannot be switched off per instance.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable {
            get {
                return true;
            }
            set {
                // do nothing
            }
        }
        
        /// <summary>
        /// Returns false. As with the other settings, assigning a value has no effect.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo {
            get {
                return false;
            }
            set {
                // do nothing
            }
        }
        
        /// <summary>
        /// Uses the library's default timeout constant from CachedReportConstants rather than a
        /// value of its own. Assignments are ignored.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.TimeSpan CacheTimeOut {
            get {
                return CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set {
                // do nothing
            }
        }
        
        /// <summary>
        /// Builds a new GT3_B23 on every call, so each caller gets a separate instance. Parameter
        /// values set on one report do not reach another.
        /// </summary>
        public virtual ReportDocument CreateReport() {
                GT3_B23 rpt = new GT3_B23();
                // Copies this component's Site so the new report joins the same designer container
                // and services. When this component is not sited, Site is null and the report gets
                // no site either.
                rpt.Site = this.Site;
                return rpt;
        }
        
        /// <summary>
        /// The request argument is never read, so the returned key does not vary with anything in
        /// the request.
        /// </summary>
        public virtual string GetCustomizedCacheKey(RequestContext request) {
            // Always returns null, whatever request is passed in.
            string key = null;
                return key;
        }
    }
}

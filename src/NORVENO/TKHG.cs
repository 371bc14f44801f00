/*
 * Wraps the embedded Crystal Reports layout TKHG.rpt as a typed ReportClass and pairs it with a
 * cache-aware component that builds fresh instances of it. TKHG tells the report engine where to
 * find the layout through its two resource-name properties. It then exposes the layout's 44
 * sections and its two parameter fields as properties that read straight from ReportDefinition and
 * DataDefinition by position. CachedTKHG implements ICachedReport so that a viewer or cache can
 * ask for new TKHG documents through CreateReport. Neither class holds state of its own: every
 * getter returns a constant or an indexed lookup, and every setter discards its value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace POS.NORVENO {
    /// <summary>
    /// The section and parameter properties read from the inherited ReportDefinition and
    /// DataDefinition on every access, so they keep no copy and reflect whatever layout the base
    /// class has loaded.
    /// </summary>
    public class TKHG : ReportClass {
        
        /// <summary>
        /// The constructor is empty, so all setup is inherited from ReportClass and nothing here
        /// touches the layout.
        /// </summary>
        public TKHG() {
        }
        
        /// <summary>
        /// Short file name of the layout, used alongside FullResourceName, which names the same
        /// .rpt with its namespace. The setter is empty, so assigning a different name has no
        /// effect and the getter still returns TKHG.rpt.
        /// </summary>
        public override string ResourceName {
            get {
                return "TKHG.rpt";
            }
            set {
                
            }
        }
        
        /// <summary>
        /// Fixed at true; the empty setter means assignment cannot turn it off.
        /// </summary>
        public override bool NewGenerator {
            get {
                return true;
            }
            set {
                
            }
        }
        
        /// <summary>
        /// Must equal the manifest name of the embedded .rpt, which is the namespace POS.NORVENO
        /// followed by the file name. If the report file is renamed or moved to another namespace,
        /// this string has to change with it. Assignments are ignored.
        /// </summary>
        public override string FullResourceName {
            get {
                return "POS.NORVENO.TKHG.rpt";
            }
            set {
                
            }
        }
        
        /// <summary>
        /// Section accessors map by position, not by name, and the numeric suffixes do not follow
        /// the index order: suffix 4 is at index 0, while ReportHeaderSection2 is at index 3.
        /// Adding, removing or reordering sections in the layout makes every later index point at a
        /// different section. Both attributes keep each accessor out of the designer's property
        /// grid and out of designer-written code.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection4 {
            get {
                return this.ReportDefinition.Sections[0];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection6 {
            get {
                return this.ReportDefinition.Sections[1];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection5 {
            get {
                return this.ReportDefinition.Sections[2];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection2 {
            get {
                return this.ReportDefinition.Sections[3];
            }
        }
        
        /// <summary>
        /// Going by the names, indexes 0 to 3 are report headers and 5 to 12 are page headers;
        /// Section2 at index 4 carries neither prefix.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section2 {
            get {
                return this.ReportDefinition.Sections[4];
            }
        }
        
        /// <summary>
        /// Page header accessors cover indexes 5 through 12 with suffixes 9, 4, 5, 7, 8, 3, 6, 2 in
        /// that order, so to find a section by its suffix, check the index in its getter rather
        /// than the number.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection9 {
            get {
                return this.ReportDefinition.Sections[5];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection4 {
            get {
                return this.ReportDefinition.Sections[6];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection5 {
            get {
                return this.ReportDefinition.Sections[7];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection7 {
            get {
                return this.ReportDefinition.Sections[8];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection8 {
            get {
                return this.ReportDefinition.Sections[9];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection3 {
            get {
                return this.ReportDefinition.Sections[10];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection6 {
            get {
                return this.ReportDefinition.Sections[11];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection2 {
            get {
                return this.ReportDefinition.Sections[12];
            }
        }
        
        /// <summary>
        /// Section3 at index 13 and Section4 at index 16 sit on either side of the two detail
        /// sections. DetailSection3 comes first at index 14 and DetailSection2 follows at index 15.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section3 {
            get {
                return this.ReportDefinition.Sections[13];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection3 {
            get {
                return this.ReportDefinition.Sections[14];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection2 {
            get {
                return this.ReportDefinition.Sections[15];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section4 {
            get {
                return this.ReportDefinition.Sections[16];
            }
        }
        
        /// <summary>
        /// Indexes 17 through 42 hold 26 report footer accessors whose suffixes run in no numeric
        /// order (13, 17, 7, 3, 16, ...), with ReportFooterSection2 at index 38. To reach a footer
        /// section, use the index shown in its getter, not its suffix.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection13 {
            get {
                return this.ReportDefinition.Sections[17];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection17 {
            get {
                return this.ReportDefinition.Sections[18];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection7 {
            get {
                return this.ReportDefinition.Sections[19];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection3 {
            get {
                return this.ReportDefinition.Sections[20];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection16 {
            get {
                return this.ReportDefinition.Sections[21];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection27 {
            get {
                return this.ReportDefinition.Sections[22];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection14 {
            get {
                return this.ReportDefinition.Sections[23];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection26 {
            get {
                return this.ReportDefinition.Sections[24];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection8 {
            get {
                return this.ReportDefinition.Sections[25];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection18 {
            get {
                return this.ReportDefinition.Sections[26];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection9 {
            get {
                return this.ReportDefinition.Sections[27];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection20 {
            get {
                return this.ReportDefinition.Sections[28];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection10 {
            get {
                return this.ReportDefinition.Sections[29];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection21 {
            get {
                return this.ReportDefinition.Sections[30];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection11 {
            get {
                return this.ReportDefinition.Sections[31];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection22 {
            get {
                return this.ReportDefinition.Sections[32];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection12 {
            get {
                return this.ReportDefinition.Sections[33];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection23 {
            get {
                return this.ReportDefinition.Sections[34];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection24 {
            get {
                return this.ReportDefinition.Sections[35];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection15 {
            get {
                return this.ReportDefinition.Sections[36];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection25 {
            get {
                return this.ReportDefinition.Sections[37];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection2 {
            get {
                return this.ReportDefinition.Sections[38];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection19 {
            get {
                return this.ReportDefinition.Sections[39];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection6 {
            get {
                return this.ReportDefinition.Sections[40];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection4 {
            get {
                return this.ReportDefinition.Sections[41];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection5 {
            get {
                return this.ReportDefinition.Sections[42];
            }
        }
        
        /// <summary>
        /// Last section, at index 43, so every accessor resolves only if the layout has at least 44
        /// sections.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section5 {
            get {
                return this.ReportDefinition.Sections[43];
            }
        }
        
        /// <summary>
        /// Parameter accessors also read ParameterFields by position, index 0 here and index 1 for
        /// Parameter_SNO. The property only looks the field up and assigns no value to it.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_Header {
            get {
                return this.DataDefinition.ParameterFields[0];
            }
        }
        
        /// <summary>
        /// Second and last parameter field; reordering the parameters in the layout would swap what
        /// Parameter_Header and Parameter_SNO return.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_SNO {
            get {
                return this.DataDefinition.ParameterFields[1];
            }
        }
    }
    
    /// <summary>
    /// Component wrapper that lets a report cache or viewer obtain TKHG documents without holding
    /// one itself. The ToolboxBitmap attribute takes the report icon from the Crystal Reports
    /// ExportOptions assembly for the designer toolbox.
    /// </summary>
    [ToolboxBitmap(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class CachedTKHG : Component, CrystalDecisions.ReportSource.ICachedReport {
        
        /// <summary>
        /// The class has no fields, so there is nothing to initialise; the only state it passes on
        /// is the inherited Site.
        /// </summary>
        public CachedTKHG() {
        }
        
        /// <summary>
        /// Always reports the report as cacheable, and the empty setter ignores changes, so only a
        /// subclass override can alter it.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable {
            get {
                return true;
            }
            set {
                
            }
        }
        
        /// <summary>
        /// Fixed at false for the cache's logon-sharing setting; as with the other flags here,
        /// assignment does nothing.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo {
            get {
                return false;
            }
            set {
                
            }
        }
        
        /// <summary>
        /// Returns the library's default cache timeout constant rather than a value of its own, and
        /// the setter discards any assigned span.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.TimeSpan CacheTimeOut {
            get {
                return CrystalDecisions.ReportSource.CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set {
                
            }
        }
        
        /// <summary>
        /// Builds a new TKHG on every call, so callers never share a document through this method.
        /// Copying Site places the new report in the same component container as this wrapper,
        /// where it can reach the same site services.
        /// </summary>
        public virtual ReportDocument CreateReport() {
            TKHG rpt = new TKHG();
            rpt.Site = this.Site;
            return rpt;
        }
        
        /// <summary>
        /// Always returns null and never reads the request, so it supplies no request-specific
        /// cache key.
        /// </summary>
        public virtual string GetCustomizedCacheKey(RequestContext request) {
            string key = null;
            return key;
        }
    }
}

/*
 * Binds the embedded TOTALCOLLECTION.rpt layout to a typed ReportClass and supplies a cache-aware
 * component that creates new instances of it. TOTALCOLLECTION names the resource for the engine to
 * load. It then exposes the layout's 11 sections and 8 parameter fields as properties that index
 * into ReportDefinition.Sections and DataDefinition.ParameterFields by position.
 * CachedTOTALCOLLECTION implements ICachedReport with fixed settings and a CreateReport factory.
 * Neither class stores state, and every setter ignores its value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace POS.NORVENO {
    /// <summary>
    /// Unlike TKHG, this layout has sections named as a group header and group footer (indexes 5
    /// and 7) around Section3 at index 6, and it has eight parameters instead of two.
    /// </summary>
    public class TOTALCOLLECTION : ReportClass {
        
        public TOTALCOLLECTION() {
        }
        
        /// <summary>
        /// Used together with FullResourceName; the empty setter leaves the name fixed at
        /// TOTALCOLLECTION.rpt.
        /// </summary>
        public override string ResourceName {
            get {
                return "TOTALCOLLECTION.rpt";
            }
            set {
                
            }
        }
        
        /// <summary>
        /// Constant true; assignment cannot change it.
        /// </summary>
        public override bool NewGenerator {
            get {
                return true;
            }
            set {
                
            }
        }
        
        /// <summary>
        /// Must equal the namespace plus the file name of the embedded .rpt so the engine can
        /// locate it. Renaming the file or moving it to another namespace requires changing this
        /// string too.
        /// </summary>
        public override string FullResourceName {
            get {
                return "POS.NORVENO.TOTALCOLLECTION.rpt";
            }
            set {
                
            }
        }
        
        /// <summary>
        /// Section accessors map to positions 0 to 10 in the layout, so the names are only labels,
        /// and inserting or removing a section in the report shifts every later index. Both
        /// attributes hide each accessor from the property grid and from designer serialization.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section1 {
            get {
                return this.ReportDefinition.Sections[0];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection2 {
            get {
                return this.ReportDefinition.Sections[1];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section2 {
            get {
                return this.ReportDefinition.Sections[2];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection2 {
            get {
                return this.ReportDefinition.Sections[3];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection3 {
            get {
                return this.ReportDefinition.Sections[4];
            }
        }
        
        /// <summary>
        /// Together with GroupFooterSection2 at index 7, this encloses Section3 at index 6.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section GroupHeaderSection2 {
            get {
                return this.ReportDefinition.Sections[5];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section3 {
            get {
                return this.ReportDefinition.Sections[6];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section GroupFooterSection2 {
            get {
                return this.ReportDefinition.Sections[7];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection2 {
            get {
                return this.ReportDefinition.Sections[8];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection3 {
            get {
                return this.ReportDefinition.Sections[9];
            }
        }
        
        /// <summary>
        /// Final section, at index 10, so the layout needs at least 11 sections for every accessor
        /// to resolve.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section5 {
            get {
                return this.ReportDefinition.Sections[10];
            }
        }
        
        /// <summary>
        /// Parameter accessors cover ParameterFields 0 to 7 in the order shown. Each getter only
        /// looks the field up and assigns no value to it.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_Header {
            get {
                return this.DataDefinition.ParameterFields[0];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_RPHEAD {
            get {
                return this.DataDefinition.ParameterFields[1];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_FIRM {
            get {
                return this.DataDefinition.ParameterFields[2];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_SNO {
            get {
                return this.DataDefinition.ParameterFields[3];
            }
        }
        
        /// <summary>
        /// Parameter_BMNO, Parameter_BMAMT, Parameter_BCNO and Parameter_BCAMT follow at indexes 4
        /// to 7. The parameter order in the layout must stay the same for each property to return
        /// the intended field.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_BMNO {
            get {
                return this.DataDefinition.ParameterFields[4];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_BMAMT {
            get {
                return this.DataDefinition.ParameterFields[5];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_BCNO {
            get {
                return this.DataDefinition.ParameterFields[6];
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_BCAMT {
            get {
                return this.DataDefinition.ParameterFields[7];
            }
        }
    }
    
    /// <summary>
    /// Cache-facing wrapper with the same fixed settings as CachedTKHG: cacheable, no shared logon
    /// info, the library default timeout and a null cache key.
    /// </summary>
    [ToolboxBitmap(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class CachedTOTALCOLLECTION : Component, CrystalDecisions.ReportSource.ICachedReport {
        
        public CachedTOTALCOLLECTION() {
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable {
            get {
                return true;
            }
            set {
                
            }
        }
        
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo {
            get {
                return false;
            }
            set {
                
            }
        }
        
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
        /// Returns a new TOTALCOLLECTION on every call and hands it this component's Site, so the
        /// report joins the same container.
        /// </summary>
        public virtual ReportDocument CreateReport() {
            TOTALCOLLECTION rpt = new TOTALCOLLECTION();
            rpt.Site = this.Site;
            return rpt;
        }
        
        /// <summary>
        /// Returns null without reading the request.
        /// </summary>
        public virtual string GetCustomizedCacheKey(RequestContext request) {
            string key = null;
            return key;
        }
    }
}

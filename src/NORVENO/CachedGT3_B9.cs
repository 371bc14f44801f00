namespace POS.NORVENO {
    /// <summary>
    /// A class that provides strong-typed access to the cached version of the report.
    /// </summary>
    [global::System.Drawing.ToolboxBitmap(typeof(global::CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class CachedGT3_B9 : global::System.ComponentModel.Component, global::CrystalDecisions.ReportSource.ICachedReport {
        
        /// <summary>
        /// Default constructor for the strong-typed access to a cached version of the report.
        /// </summary>
        public CachedGT3_B9() {
        }        
        
        /// <summary>
        /// Gets a value indicating whether the report is a cached report.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable {
            // The empty setter keeps this fixed at true.
            get {
                return true;
            }
            set {
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether the report should be cached for a given user ID.
        /// a value of true indicates that the report is cached on a per user basis. The
        /// reason for a shared logon is for cases such as when a report uses Crystal session
        /// variables.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo {
            // Always false, so each cached copy keeps its own database logon; assignments are
            // ignored.
            get {
                return false;
            }
            set {
            }
        }
        
        /// <summary>
        /// Gets the amount of time that the report should be cached.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual global::System.TimeSpan CacheTimeOut {
            // Default library timeout; the setter discards any new value.
            get {
                return global::CrystalDecisions.ReportSource.CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set {
            }
        }
        
        /// <summary>
        /// The method that is called to retrieve a cached report document
        /// </summary>
        public virtual global::CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport() {
            // Builds a new GT3_B9 on each call and passes on this component's Site to it.
            global::POS.NORVENO.GT3_B9 rpt = new GT3_B9 {Site = this.Site};
            return rpt;
        }
        
        /// <summary>
        /// A method that provides the customized cache key used to retrieve a report document from
        /// the user-defined custom cache. 
        /// </summary>
        public virtual string GetCustomizedCacheKey(global::CrystalDecisions.Shared.RequestContext request) {
            // A null key means no custom per-request cache key is supplied.
            return null;
        }
    }
}

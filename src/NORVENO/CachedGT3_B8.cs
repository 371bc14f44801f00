namespace POS.NORVENO {
    /// <summary>
    /// A class that provides strong-typed access to the cached version of the report.
    /// </summary>
    [global::System.Drawing.ToolboxBitmap(typeof(global::CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class CachedGT3_B8 : global::System.ComponentModel.Component, global::CrystalDecisions.ReportSource.ICachedReport {
        
        /// <summary>
        /// Default constructor for the strong-typed access to a cached version of the report.
        /// </summary>
        public CachedGT3_B8() {
        }        
        
        /// <summary>
        /// Gets a value indicating whether the report is a cached report.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable {
            // The setter below is empty, so this wrapper always reports itself as cacheable.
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
            // Always false; setting it has no effect, so cached copies are not shared on one
            // database logon.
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
            // Uses the library's default cache timeout; assignments are discarded by the empty
            // setter.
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
            // Creates a new GT3_B8 on each call and passes on this component's Site to it.
            global::POS.NORVENO.GT3_B8 rpt = new GT3_B8 {Site = this.Site};
            return rpt;
        }
        
        /// <summary>
        /// A method that provides the customized cache key used to retrieve a report document from
        /// the user-defined custom cache. 
        /// </summary>
        public virtual string GetCustomizedCacheKey(global::CrystalDecisions.Shared.RequestContext request) {
            // Returning null leaves cache key selection to the report source.
            return null;
        }
    }
}

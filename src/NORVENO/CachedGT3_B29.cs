/*
 * Lets the report cache build GT3_B29 reports: CreateReport supplies each new instance, and the
 * fixed properties mark it cacheable, with no shared database logon and the library's default
 * timeout.
 */
namespace POS.NORVENO {
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    
    
    /// <summary>
    /// 用于指定报表的缓存存储属性，并实现 ICachedReport 接口。
    /// </summary>
    [ToolboxBitmap(typeof(ExportOptions), "report.bmp")]
    public class CachedGT3_B29 : Component, ICachedReport {
        
        public CachedGT3_B29() {
        }
        
        /// <summary>
        /// Fixed at true; the setter discards any assignment, so caching cannot be switched off
        /// through this property.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable {
            get {
                return true;
            }
            set {
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo {
            get {
                return false;
            }
            set {
            }
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual TimeSpan CacheTimeOut {
            get {
                return CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set {
            }
        }
        
        /// <summary>
        /// Each call makes a new GT3_B29 and passes on this component's Site, placing the report in
        /// the same container as its factory.
        /// </summary>
        public virtual ReportDocument CreateReport() {
            GT3_B29 rpt = new GT3_B29();
            rpt.Site = this.Site;
            return rpt;
        }
        
        /// <summary>
        /// Returns null for every request, so no request-specific cache key is supplied.
        /// </summary>
        public virtual string GetCustomizedCacheKey(RequestContext request) {
            string key = null;
            return key;
        }
    }
}

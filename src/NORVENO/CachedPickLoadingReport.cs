/*
 * Wraps PickLoadingReport so that a Crystal Reports cache can build and hold it. The cache reads
 * three fixed settings from this component and calls CreateReport whenever it needs a report
 * instance. Every setter throws away the value it is given, so the report is always cacheable,
 * never shares database logon info and always uses the default timeout.
 */
namespace POS.NORVENO
{
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;
    using System;
    using System.ComponentModel;
    using System.Drawing;

    [ToolboxBitmap(typeof(ExportOptions), "report.bmp")]
    public class CachedPickLoadingReport : Component, ICachedReport
    {
        public CachedPickLoadingReport()
        {
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public virtual bool IsCacheable
        {
            get => 
                true;
            set
            {
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public virtual bool ShareDBLogonInfo
        {
            get => 
                false;
            set
            {
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual TimeSpan CacheTimeOut
        {
            get => 
                CachedReportConstants.DEFAULT_TIMEOUT;
            set
            {
            }
        }

        /// <summary>
        /// Builds a new report on every call and copies this component's Site onto it, so the
        /// report is sited in the same container as its wrapper.
        /// </summary>
        public virtual ReportDocument CreateReport() => 
            new POS.NORVENO.PickLoadingReport { Site = this.Site };

        /// <summary>
        /// Always returns null, so no custom cache key is ever supplied.
        /// </summary>
        public virtual string GetCustomizedCacheKey(RequestContext request) => 
            null;
    }
}

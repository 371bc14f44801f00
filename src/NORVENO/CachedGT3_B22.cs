/*
 * Exposes the GT3_B22 report through the Crystal Reports ICachedReport contract. CreateReport
 * builds a fresh GT3_B22 that takes over this component's Site. The other members fix the cache
 * policy: the default timeout, always cacheable, no shared database logon and no custom cache key.
 * Every property setter discards its value, so the policy changes only by editing these getters.
 */
namespace POS.NORVENO
{
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;

    [ToolboxBitmap(typeof(ExportOptions), "report.bmp")]
    public class CachedGT3_B22 : Component, ICachedReport
    {
        public CachedGT3_B22()
        {
        }

        public virtual ReportDocument CreateReport()
        {
            // Each call returns a separate instance, and copying Site places the new report in the
            // same container as this component.
            return new GT3_B22() { Site = this.Site };
        }

        public virtual string GetCustomizedCacheKey(RequestContext request)
        {
            return null;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual TimeSpan CacheTimeOut
        {
            get
            {
                return CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set
            {
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
    }
}

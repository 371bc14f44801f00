/*
 * Wraps the POREPORTITEM report as a Crystal Reports ICachedReport component, so a report source
 * can build it on demand and cache it. Caching is on, logon sharing is off and the timeout is the
 * shared default, and no assignment can change any of them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using CrystalDecisions.ReportSource;
using CrystalDecisions.Shared;

namespace POS.NORVENO
{
    [ToolboxBitmap(typeof(ExportOptions), "report.bmp")]
    public class CachedPOREPORTITEM : Component, ICachedReport
    {

        public CachedPOREPORTITEM()
        {
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable
        {
            get { return true; }
            // Empty setter: values set by a designer or caller are dropped and the getter keeps
            // returning true.
            set { }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo
        {
            get { return false; }
            set { }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual TimeSpan CacheTimeOut
        {
            get { return CachedReportConstants.DEFAULT_TIMEOUT; }
            set { }
        }

        public virtual CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport()
        {
            POREPORTITEM rpt = new POREPORTITEM();
            // The new report gets this component's Site, so both sit in the same container; an
            // unsited component passes null.
            rpt.Site = Site;
            return rpt;
        }

        public virtual string GetCustomizedCacheKey(RequestContext request)
        {
            // No custom key is built, so every request gets null here.
            string key = null;

            return (key);
        }
    }
}

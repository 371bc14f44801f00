/*
 * Wraps the GT3_B20 report as a cacheable component that hands out report documents through
 * ICachedReport. CreateReport builds a fresh GT3_B20 that shares this component's Site. The three
 * caching properties return fixed values and discard any assignment. GetCustomizedCacheKey
 * supplies no key of its own.
 */
using System;
using System.Drawing;
using CrystalDecisions;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports;
using System.ComponentModel;
using CrystalDecisions.ReportSource;
using POS.NORVENO;
using CrystalDecisions.CrystalReports.Engine;

namespace POS.NORVENO
{
    [ToolboxBitmap(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class CachedGT3_B20 : Component, ICachedReport
    {
        public CachedGT3_B20()
        {
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable
        {
            // Always reports true, and the empty setter drops any assignment, so cacheability
            // cannot be switched off per instance.
            get { return true; }
            set { }
        }


        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo
        {
            // Fixed at false, with the setter ignored like the others.
            get { return false; }
            set { }
        }


        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.TimeSpan CacheTimeOut
        {
            // Uses the shared default timeout rather than a per-report value.
            get { return CachedReportConstants.DEFAULT_TIMEOUT; }
            set { }
        }

        public virtual ReportDocument CreateReport()
        {
            // Each call builds a new document, so callers never share one instance through this
            // method.
            GT3_B20 rptDoc = new GT3_B20();
            // Copies this component's Site onto the new document so it sits in the same container.
            rptDoc.Site = Site;
            return rptDoc;
        }

        public virtual string GetCustomizedCacheKey(RequestContext request)
        {
            // Stays null and the request is never read, so no per-request key is produced here.
            String key = null;

            return key;
        }
    }
}

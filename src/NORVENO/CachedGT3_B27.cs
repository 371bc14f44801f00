/*
 * Acts as a cache-aware factory for the GT3_B27 report: CreateReport builds a fresh instance that
 * takes this component's Site, and the fixed property values answer the ICachedReport settings.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;
using CrystalDecisions.Shared;
using System;
using System.ComponentModel;
using System.Drawing;

#nullable disable
namespace POS.NORVENO
{
  [ToolboxBitmap(typeof (ExportOptions), "report.bmp")]
  public class CachedGT3_B27 : Component, ICachedReport
  {
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual bool IsCacheable
    {
      get => true;
      set
      {
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual bool ShareDBLogonInfo
    {
      get => false;
      set
      {
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual TimeSpan CacheTimeOut
    {
      get => CachedReportConstants.DEFAULT_TIMEOUT;
      set
      {
      }
    }

    public virtual ReportDocument CreateReport() => (ReportDocument) new GT3_B27()
    {
      Site = this.Site
    };

    /// <summary>
    /// Returns null for every request, so no custom key is supplied; the empty setters above
    /// likewise discard any assignment, keeping caching on, logon sharing off and the timeout at
    /// DEFAULT_TIMEOUT.
    /// </summary>
    public virtual string GetCustomizedCacheKey(RequestContext request) => (string) null;
  }
}

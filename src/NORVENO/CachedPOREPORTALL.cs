using System;
using System.Drawing;
using System.ComponentModel;
using CrystalDecisions.ReportSource;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;


namespace POS.NORVENO
{
	/// <summary>
	/// Caching companion for the full purchase-order report.
	/// </summary>
	[ToolboxBitmap(typeof(ExportOptions),"report.bmp")]
	public class CachedPOREPORTALL : Component, ICachedReport
	{
		public CachedPOREPORTALL()
		{
		}
		
#region ICachedReport Members

		/// <summary>
		/// Indicates if the report should be cached.
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsCacheable
		{
		   get { return true; }
		   set { }
		}		

		/// <summary>
		/// Always false, and the setter is a no-op, so each cached copy keeps its own database
		/// logon.
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool ShareDBLogonInfo
		{
		   get { return false; }
		   set { }
		}		

		/// <summary>
		/// The duration that the cached report will be cached.
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual TimeSpan CacheTimeOut
		{
		   // Always the shared default; values assigned through the setter are dropped.
		   get { return CachedReportConstants.DEFAULT_TIMEOUT; }
		   set { }
		}		

		/// <summary>
		/// Create a report instance for the cached report to use.
		/// </summary> 
		public virtual ReportDocument CreateReport()
		{
			POREPORTALL rpt = new POREPORTALL();
			// The report inherits this component's Site, keeping it in the same design-time
			// container.
			rpt.Site = this.Site;
			return rpt; 
		}
		/// <summary>
		/// Provides custom cache key for the cached report.
		/// </summary>
		public virtual string GetCustomizedCacheKey(RequestContext request)
		{
		   // No custom key is built, so caching relies on the viewer's default key for the
		   // request.
		   string key = null;
			
		   return key; 
		}

#endregion
	}
}

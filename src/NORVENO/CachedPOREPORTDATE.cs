using System;
using System.Drawing;
using System.ComponentModel;
using CrystalDecisions.ReportSource;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;


namespace POS.NORVENO
{
	/// <summary>
	/// Caching companion for the purchase-order report listed by date.
	/// </summary>
	[ToolboxBitmap(typeof(ExportOptions),"report.bmp")]
	public class CachedPOREPORTDATE : Component, ICachedReport
	{
		public CachedPOREPORTDATE()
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
		/// Always false, and assignments are ignored, so cached copies never share database logon
		/// details.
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
		    // Always the shared default timeout; values passed to the setter are discarded.
		    get { return CachedReportConstants.DEFAULT_TIMEOUT; }
		    set { }
		}		

		/// <summary>
		/// Create a report instance for the cached report to use.
		/// </summary> 
		public virtual ReportDocument CreateReport()
		{
			POREPORTDATE rpt = new POREPORTDATE();
			// The report takes this component's Site so it stays in the same container.
			rpt.Site = this.Site;
			return rpt; 
		}
		/// <summary>
		/// Provides custom cache key for the cached report.
		/// </summary>
		public virtual string GetCustomizedCacheKey(RequestContext request)
		{
		    // Null here means each request uses the viewer's default cache key.
		    string key = null;
			
		    return key;
        }

#endregion
	}
}

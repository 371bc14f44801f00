using System;
using System.Drawing;
using CrystalDecisions.CrystalReports.Engine;
using System.ComponentModel;
using CrystalDecisions.ReportSource;
using CrystalDecisions.Shared;

namespace POS.NORVENO
{
	/// <summary>
	/// Wraps GT3_CPN1 so a report server can cache it; every property below returns a fixed value
	/// and ignores assignment.
	/// </summary>
	[ToolboxBitmap (typeof(ExportOptions), "report.bmp")]


	public class CachedGT3_CPN1 : Component, ICachedReport
	{
        /// <summary>
        /// Default constructor
        /// </summary>
		public CachedGT3_CPN1()
		{
		}

		/// <summary>
		/// Indicates if the report should be cached on the server or not.
		/// Since this kind of information should remain the same for all
		/// connections to the same database, we will cache it on the server
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsCacheable
		{
			get { return true; }
			// Setter is empty so the designer or server can assign without effect; the getter
			// always returns true.
			set { }
		}
		
		/// <summary>
		/// This property indicates if we should share the information contained
		/// in the dataset's DataTables' CommandText, and DataConnection's
		/// ConnectionString. 
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool ShareDBLogonInfo
		{
			get 
			{ 
				// Always false, whatever is assigned, so logon information is never shared between
				// cached instances.
				return false;
			}
			set { }
		}
		
		
		// this number determines how long the report can stay in memory before
		// it expires and need to be refreshed. We will use the default:
		//   CachedReportConstants.DEFAULT_TIMEOUT
		//
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual TimeSpan CacheTimeOut
		{
			// Always the library default; a value set here is discarded.
			get { return CachedReportConstants.DEFAULT_TIMEOUT; }
			set { }
		}
		public virtual ReportDocument CreateReport()
		{
            // A fresh report is built on every call, so callers never share one instance through
            // this method.
            GT3_CPN1 rpt = new GT3_CPN1();
            // Passing the component's Site on lets the report reach the same design-time container
            // and services as this wrapper.
            rpt.Site = Site;
            return rpt;
		}
		
		/// <summary>
		/// Returning null leaves the cache key to the server's default, built from the query
		/// string.
		/// </summary>
		public virtual string GetCustomizedCacheKey(RequestContext request)
		{
			// The default key is created based on query string information.
            string key = null;
      
			return key;
		}
	}
}

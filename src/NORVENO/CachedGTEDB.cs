using System;
using System.Drawing;
using CrystalDecisions.CrystalReports.Engine;
using System.ComponentModel;
using CrystalDecisions.ReportSource;
using CrystalDecisions.Shared;

namespace POS.NORVENO {
	/// <summary>
	/// Same caching wrapper pattern as the other cached reports, here producing GTEDB.
	/// </summary>
	[ToolboxBitmap (typeof(ExportOptions), "report.bmp")]


	public class CachedGTEDB : Component, ICachedReport 
	{
        /// <summary>
        /// Default constructor
        /// </summary>
		public CachedGTEDB()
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
			// Always true; the empty setter drops any assigned value.
			get { return true; }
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
				// Fixed false, so logon details are not shared across cached copies.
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
			// Always the library default timeout; the setter does nothing.
			get { return CachedReportConstants.DEFAULT_TIMEOUT; }
			set { }
		}
		public virtual ReportDocument CreateReport()
		{
			// Builds a new GTEDB per call, loaded from its embedded resource.
			GTEDB rpt = new GTEDB();
			rpt.Site = Site;
			return rpt;
		}
		
		/// <summary>
		/// A null key tells the server to fall back to its default key from the query string.
		/// </summary>
		public virtual string GetCustomizedCacheKey(RequestContext request)
		{
			// The default key is created based on query string information.
            string key = null;
      
			return key;
		}
	}
}

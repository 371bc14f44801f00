/*
 * Serves GT3_B16 to the Crystal Reports caching framework through ICachedReport. It declares the
 * report cacheable, declines to share database logon info, and uses the library's default timeout,
 * and it builds each report instance on request.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;

namespace POS.NORVENO {
	/// <summary>
	/// Summary description for CachedGT3_B16.
	/// </summary>
	[ToolboxBitmapAttribute(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
	public class CachedGT3_B16 : Component, ICachedReport {
		public CachedGT3_B16 () {
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsCacheable {
			get { return true ; }
 	        // The setter is a no-op, so assigning false has no effect and the property keeps
 	        // returning true.
 	        set { ; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool ShareDBLogonInfo {
			get { return false; }
			set { ; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual System.TimeSpan CacheTimeOut {
			get { return CachedReportConstants.DEFAULT_TIMEOUT ; }
 	        set { ; }
		}

		/// <summary>
		/// Each call makes a new GT3_B16 and gives it this component's Site, so the report sits in
		/// the same hosting container as the component.
		/// </summary>
		public virtual ReportDocument CreateReport() {
			GT3_B16 rpt = new GT3_B16 ();
			rpt.Site = this.Site;
			return rpt;
		}

		/// <summary>
		/// Always returns null, so no part of the request goes into a custom cache key.
		/// </summary>
		public virtual string GetCustomizedCacheKey(RequestContext request) {
			string key = null;
			return key;
		}
	}
}

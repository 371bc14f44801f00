using System;


using System.ComponentModel;

using System.Drawing;

using CrystalDecisions.CrystalReports.Engine;

using CrystalDecisions.ReportSource;

using CrystalDecisions.Shared;



namespace POS.NORVENO

{
    /// <summary>

    /// Summary description for CachedGT3_B26.

    /// </summary>

    [ToolboxBitmap(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]

    public class CachedGT3_B26 : Component, ICachedReport

    {

        /// <summary>
        /// Component wrapper that hands out new instances of the typed layout to a report cache or
        /// viewer.
        /// </summary>
        public CachedGT3_B26()

        {

        }



        /// <summary>
        /// Always true, so the cache may hold built instances. Assigning to the property has no
        /// effect.
        /// </summary>
        [Browsable(false)]

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

        public virtual bool IsCacheable

        {

            get

            {

                return true;

            }

            set

            {}

        }



        /// <summary>
        /// Always false, so database logon details are not shared between cached instances.
        /// Assigning has no effect.
        /// </summary>
        [Browsable(false)]

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

        public virtual bool ShareDBLogonInfo

        {

            get

            {

                return false;

            }

            set

            {}

        }



        [Browsable(false)]

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

        public virtual TimeSpan CacheTimeOut

        {

            get

            {

                // The shared default timeout is used, and assigning a different value is ignored.
                return CachedReportConstants.DEFAULT_TIMEOUT;

            }

            set

            {}

        }



        /// <summary>
        /// Builds a fresh layout instance on each call. The caller owns the returned document.
        /// </summary>
        public virtual ReportDocument CreateReport()

        {

            GT3_B26 rpt = new GT3_B26();

            // Passes this component's designer site on to the report, so design-time services
            // reach it as well. At run time Site is usually null, and null is passed through.
            rpt.Site = Site;

            return rpt;

        }





        public virtual string GetCustomizedCacheKey(RequestContext request)

        {

            string key = null;



            // The default cache key is created by concatenating the following

            // property values for the report:

            //

            //      ReportClass

            //      ReportSource - (RPT filename or ReportDocument filename)

            //      SavedDataFile - Saved data filename

            //      ReuseParameterValuesOnRefresh - True/False

            //      EnableParameterPrompting - True/False - Enterprise only

            //

            // Returning null keeps the default cache key.

            //

            return key;

        }



    }

}

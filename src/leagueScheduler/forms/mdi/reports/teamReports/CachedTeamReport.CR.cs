/*
 * A designer component that hands the Crystal Reports cache a fresh TeamReport_CR each time one is
 * needed. Its cache settings are fixed: the getters return constants and the setters throw away
 * whatever is assigned. Leaving the cache key null leaves key generation to the engine's default
 * scheme.
 */
namespace leagueScheduler.forms.mdi.reports.teamReports{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using CrystalDecisions.Shared;
	using CrystalDecisions.ReportSource;
	using CrystalDecisions.CrystalReports.Engine;
	
	/// <summary>
	/// Cached Report Component around TeamReport.CR
	/// </summary>
	[ToolboxBitmap(typeof(ExportOptions), "report.bmp")]
	public class CachedTeamReport_CR : Component, ICachedReport
	{
		/// <summary>
		/// Specifies if the report job is a candidate for caching.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsCacheable
		{
			get
			{
				// Fixed at true; because the setter is empty, assigning false here has no effect.
				return true;
			}
			set
			{
			}
		}


		/// <summary>
		/// Specifies if the various Report Source(Viewer, Web Server etc) will use the
		/// saved data with the ReportDocument or make a new connection to the Db when
		/// ReportDocument.SetDatabaseLogon is called.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool ShareDBLogonInfo
		{
			get
			{
				// Always false whatever is assigned, so each report source makes its own database
				// connection.
				return false;
			}
			set
			{
			}
		}


		/// <summary>
		/// Specifies the time span for which the Report Job's Results are cached
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual TimeSpan CacheTimeOut
		{
			get
			{
				// The timeout comes from the shared CachedReportConstants value, so changing that
				// constant changes it for every cached report that reads it.
				return CachedReportConstants.DEFAULT_TIMEOUT;
			}
			set
			{
			}
		}

    /// <summary>
    /// Creates a new report which this component caches
    /// </summary>
    /// <returns>new report document</returns>
    public virtual ReportDocument CreateReport()
    {
      TeamReport_CR report = new TeamReport_CR();
      // Handing over this component's Site places the new report in the same container as the
      // component that created it.
      report.Site = this.Site;
      return report;
    }


		/// <summary>
		/// Gets a customized cache key for the Report Job. This method just provides a
		/// default implementation. Users are expected to override this method in the
		/// derived class to generate a custom cache key based on their preference
		/// </summary>
		/// <param name="request">Specifies the request context</param>
		/// <returns>Cache key</returns>
		public virtual string GetCustomizedCacheKey(RequestContext request)
		{
			// Returning null instead of a custom string means no customized key is supplied.
			String key = null;
			// The default key generated is a concatenation of USERID, WINDOWS USERID,
			// PARAMETER FIELDS, DATABASE CREDENTIALS, SORTFIELDS, REPORT NAME,
			// SELECTION FORMULA, GROUP SELECTION FORMULA. You can add more to the cache
			// key or build your own cachekey.
			return key;
		}
	}
}

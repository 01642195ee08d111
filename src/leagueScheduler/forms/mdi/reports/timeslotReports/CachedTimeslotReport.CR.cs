/*
 * Fills the same caching role for TimeslotReport_CR that CachedTeamReport_CR fills for team
 * reports. Every call to CreateReport builds a new timeslot report document tied to this
 * component's Site. The cacheable flag, the logon sharing flag and the timeout are constants that
 * assignment cannot change. The null custom key leaves the cache to build its own key.
 */
namespace leagueScheduler.forms.mdi.reports.timeslotReports{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using CrystalDecisions.Shared;
	using CrystalDecisions.ReportSource;
	using CrystalDecisions.CrystalReports.Engine;
	
	/// <summary>
	/// Cached Report Component around TimeslotReport.CR
	/// </summary>
	[ToolboxBitmap(typeof(ExportOptions), "report.bmp")]
	public class CachedTimeslotReport_CR : Component, ICachedReport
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
				// Constant true; writes through the empty setter are ignored.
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
				// Constant false, so the saved data is not shared with a report source when logon
				// is set.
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
				// Reads the shared default timeout on every get; the setter keeps nothing.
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
      TimeslotReport_CR report = new TimeslotReport_CR();
      // The new document gets this component's Site, the same as the team report component does.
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
			// Null here means the cache receives no customized key from this component.
			String key = null;
			// The default key generated is a concatenation of USERID, WINDOWS USERID,
			// PARAMETER FIELDS, DATABASE CREDENTIALS, SORTFIELDS, REPORT NAME,
			// SELECTION FORMULA, GROUP SELECTION FORMULA. You can add more to the cache
			// key or build your own cachekey.
			return key;
		}
	}
}

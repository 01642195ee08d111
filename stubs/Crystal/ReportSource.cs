/*
 * Stands in for the report-cache contract of Crystal Reports' CrystalDecisions.ReportSource, which can't be had here:
 * ICachedReport, which the cached report components (CachedTeamReport_CR, CachedTimeslotReport_CR) implement, and
 * CachedReportConstants.DEFAULT_TIMEOUT, the cache lifetime they report. The stand-in keeps no report cache, so
 * nothing here calls them.
 */
using System;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace CrystalDecisions.ReportSource
{
    public interface ICachedReport
    {
        bool IsCacheable { get; set; }
        bool ShareDBLogonInfo { get; set; }
        TimeSpan CacheTimeOut { get; set; }
        ReportDocument CreateReport();
        string GetCustomizedCacheKey(RequestContext request);
    }

    public class CachedReportConstants
    {
        public static readonly TimeSpan DEFAULT_TIMEOUT = new TimeSpan(0, 10, 0);
    }
}

/*
 * Stands in for the two types of Crystal Reports' CrystalDecisions.Shared that the program names, which can't be had
 * here. The cached report components (CachedTeamReport_CR, CachedTimeslotReport_CR) name ExportOptions only as the
 * type whose assembly holds their toolbox bitmap, and RequestContext only as the parameter of their cache-key
 * method; nothing builds either, so neither holds anything.
 */
namespace CrystalDecisions.Shared
{
    /// <summary>
    /// The options of an export; the viewer stand-in asks for its file itself (CrystalReportViewer.ExportReport).
    /// </summary>
    public class ExportOptions
    {
    }

    /// <summary>
    /// The request a report cache builds a key for.
    /// </summary>
    public class RequestContext
    {
    }
}

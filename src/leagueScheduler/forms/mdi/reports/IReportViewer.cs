/*
 * What PrintReportDialog needs of a report viewer: print or export its report as the viewer's own buttons do (the
 * viewer builds the report first, as its Build button does). The viewers' Print and Export paths ask for a full
 * registration before any output.
 */
namespace leagueScheduler.forms.mdi.reports
{
    public interface IReportViewer
    {
        void printReport();
        void exportReport();
    }
}

/*
 * A constraint exception whose __init sets Critical severity and a games-per-day warning title.
 */
namespace leagueScheduler.classes.exceptions
{
    class ConstraintExGamePerDay : ConstraintException
    {
        private void __init()
        {
            setSeverity(Severity.Critical);
            setWarningTitle("Games Per Day Violation");
        }
    }
}

/*
 * Defines the application's modes; NO_SCHEDULE is 0 and therefore the default.
 */
namespace leagueScheduler.classes
{
    public enum APPLICATION_MODE
    {
        NO_SCHEDULE, CLASSIC_WIZARD, DIRECTACCESS_WIZARD, GAME_INTERFACE, INITIALISE
    }
}

/*
 * Declares DH_REASON with the values NORMAL, ODD_TEAMS and FAR_TRAVEL; NORMAL is 0, so an unset
 * field reads as NORMAL.
 */
using leagueScheduler.classes.league;
using leagueScheduler.classes.@field;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.league.matchups;



namespace leagueScheduler.classes.league.division
{
	public enum DH_REASON { NORMAL, ODD_TEAMS, FAR_TRAVEL } ;
}

/*
 * Declares GAME_STATE, the states a game can hold; UNPLAYED is 0, so an unset state reads as
 * unplayed.
 */
using leagueScheduler.classes.@field;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.league.division.teamdivision;
using leagueScheduler.classes.league.division.teamdivision.test;
using leagueScheduler.classes.league.matchups.pitchtype;

namespace leagueScheduler.classes.league.matchups
{
    public enum GAME_STATE { UNPLAYED, TIE, HOME_WIN, AWAY_WIN, TBT, CANCELED, RAINOUT, EXHIBITION };
}

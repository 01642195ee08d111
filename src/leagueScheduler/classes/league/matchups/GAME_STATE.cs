/*
 * Declares GAME_STATE, the states a game can hold; UNPLAYED is 0, so an unset state reads as
 * unplayed.
 */
using leagueScheduler.classes.@field;
using leagueScheduler.classes.league.schedule;

namespace leagueScheduler.classes.league.matchups
{
    public enum GAME_STATE { UNPLAYED, TIE, HOME_WIN, AWAY_WIN, TBT, CANCELED, RAINOUT, EXHIBITION };
}

/*
 * Declares COMPARE_AS, which picks whether list values are compared as integers, strings or dates.
 * As strings "10" sorts before "9", but as integers 9 comes first.
 */
using System.Windows.Forms;

using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.@field;
using leagueScheduler.classes.league;

using leagueScheduler.forms; //need for listview object access

using leagueScheduler.classes.league.division;

namespace leagueScheduler.classes.utility.listViewItems
{
	public enum COMPARE_AS { INT, STRING, DATE };

}

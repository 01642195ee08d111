/*
 * Makes tree nodes that derive from it supply field openings and a root name. The openings come
 * back as an untyped ArrayList, so callers must cast each element.
 */
using System;
using System.Windows.Forms;

using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.@field;

using leagueScheduler.classes.league;
using leagueScheduler.forms;
using System.Collections;
using leagueScheduler.classes.league.matchups;

namespace leagueScheduler.classes.utility.treeNodes
{
	public abstract class TimeDetailNodeInterface : TreeNode
	{
		public abstract ArrayList getFieldOpenings();

		public abstract String getRootName();
	}
}

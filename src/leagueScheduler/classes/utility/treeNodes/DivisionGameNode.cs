/*
 * Tree node that picks a game list for one division, conference or team, optionally narrowed to
 * home or away games or to crossplay or innerplay games. getGames chooses the source by a fixed
 * precedence, and update turns the count of that list into the node label.
 */
using System.Collections;
using System.Windows.Forms;

using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.matchups;

namespace leagueScheduler.classes.utility.treeNodes
{
	public class DivisionGameNode:TreeNode
	{
		private Division ivDivision;
		private Team ivTeam;
		private bool ivHomeAway;
		private bool ivHome;
		private Conference ivConference;
		private bool ivCrossplay;
		private bool ivInside;
		/// <summary>
		/// The root of the tree. It has no division, so selecting it lists no games.
		/// </summary>
		public DivisionGameNode()
		{
			this.Text = "Divisions";
		}
		/// <summary>
		/// A division's node builds its own subtree. With conferences it holds one node per
		/// conference and, under each, that conference's teams; without them it holds the teams
		/// directly. Each team node holds Home and Away nodes, and in a conference also Crossplay
		/// and Innerplay nodes.
		/// </summary>
		public DivisionGameNode(Division pDivision)
		{
			this.ivDivision = pDivision;
			this.Text = pDivision.Name;
			if (pDivision.usesConferences())
			{
				foreach (Conference conference in pDivision.getConferences())
				{
					DivisionGameNode conferenceNode = new DivisionGameNode(pDivision, conference, null);
					this.Nodes.Add(conferenceNode);
					foreach (Team team in conference.getTeams())
					{
						conferenceNode.Nodes.Add(new DivisionGameNode(pDivision, conference, team));
					}
				}
			}
			else
			{
				foreach (Team team in pDivision.getTeamCollection())
				{
					this.Nodes.Add(new DivisionGameNode(pDivision, null, team));
				}
			}
		}
		/// <summary>
		/// A conference's node when the team is null, otherwise a team's node with its filter
		/// children.
		/// </summary>
		private DivisionGameNode(Division pDivision, Conference pConference, Team pTeam)
		{
			this.ivDivision = pDivision;
			this.ivConference = pConference;
			this.ivTeam = pTeam;
			if (pTeam == null)
			{
				this.Text = pConference.Name;
			}
			else
			{
				this.Text = pTeam.Name;
				this.Nodes.Add(new DivisionGameNode(pDivision, pConference, pTeam, true, true));
				this.Nodes.Add(new DivisionGameNode(pDivision, pConference, pTeam, true, false));
				if (pConference != null)
				{
					this.Nodes.Add(new DivisionGameNode(pDivision, pConference, pTeam, false, true));
					this.Nodes.Add(new DivisionGameNode(pDivision, pConference, pTeam, false, false));
				}
			}
		}
		/// <summary>
		/// A team's filter node: home (pFirst) or away games when pHomeAway is set, otherwise
		/// crossplay (pFirst) or innerplay games. update gives it its label.
		/// </summary>
		private DivisionGameNode(Division pDivision, Conference pConference, Team pTeam, bool pHomeAway, bool pFirst)
		{
			this.ivDivision = pDivision;
			this.ivConference = pConference;
			this.ivTeam = pTeam;
			if (pHomeAway)
			{
				this.ivHomeAway = true;
				this.ivHome = pFirst;
			}
			else
			{
				this.ivInside = true;
				this.ivCrossplay = pFirst;
			}
			this.update();
		}
		/// <summary>
		/// The precedence is: home/away filter, then crossplay filter, then team, then conference,
		/// then division, and the first match wins, so a set home/away flag hides the crossplay
		/// filter. Every branch except home/away wraps its result in a new ArrayList.
		/// </summary>
		public ArrayList getGames()
		{
			if(this.isHomeAwayFiltered())
			{
				if (this.ivHome)
				{
					return this.ivTeam.getGames().getHomeGames(this.ivTeam);
				}
				else
				{
					return this.ivTeam.getGames().getAwayGames(this.ivTeam);
				}
			}
			else if (this.isCrossplayFiltered())
			{
				GameCollection games;
				if (this.ivCrossplay)
				{
					games = this.ivConference.getCrossplayGames();
				}
				else
				{
					games = this.ivConference.getInnerplayGames();
				}

				if (this.hasTeam())
				{
					return new ArrayList(games.getGames(this.ivTeam));
				}
				else
				{
					return new ArrayList(games);
				}
			}
			else if (this.hasTeam())
			{
				return new ArrayList(this.ivTeam.getGames());
			}
			else if (this.hasConference())
			{
				return new ArrayList(this.ivConference.getAllGames());
			}
			else
			{
				return new ArrayList(this.ivDivision.getGames());
			}
		}
		/// <summary>
		/// Only team nodes with a filter are relabelled; for example, three away games gives "3
		/// Away". Other nodes keep their text. getGames rebuilds the list just to count it.
		/// </summary>
		public void update()
		{
			if(hasTeam())
			{
				if (this.isHomeAwayFiltered())
				{
					if (this.ivHome)
					{
						this.Text = getGames().Count + " Home";
					}
					else
					{
						this.Text = getGames().Count + " Away";
					}
				}
				else if(this.isCrossplayFiltered())
				{
					if (this.ivCrossplay)
					{
						this.Text = getGames().Count + " Crossplay";
					}
					else
					{
						this.Text = getGames().Count + " Innerplay";
					}
				}
			}
		}
		public bool isHomeAwayFiltered()
		{
			return this.ivHomeAway;
		}
		public bool isCrossplayFiltered()
		{
			return this.ivInside;
		}
		public bool hasDivision()
		{
			return (this.ivDivision != null);
		}
		public Division getDivision()
		{
			return this.ivDivision;
		}
		public bool hasConference()
		{
			return (this.ivConference != null);
		}
		public Conference getConference()
		{
			return this.ivConference;
		}
		public bool hasTeam()
		{
			return (this.ivTeam != null);
		}
		public Team getTeam()
		{
			return this.ivTeam;
		}
	}
}

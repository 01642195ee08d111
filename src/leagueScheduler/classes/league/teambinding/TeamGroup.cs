/*
 * A named group of teams whose games are tied together on the same day (see TeamBindings and the
 * team binding rules of PlacementValidator). Membership is judged by team ID, and copyFrom makes
 * an independent copy of another group's ID, name and team list.
 */
using System.Collections;

using leagueScheduler.classes.league.division;

namespace leagueScheduler.classes.league.teambinding {
    public class TeamGroup {
        private int ivID;
        private string ivGroupName = "";
        private ArrayList ivTeams = new ArrayList();

        public int ID {
            get {
                return this.ivID;
            }
            set {
                this.ivID = value;
            }
        }

        public string GroupName {
            get {
                return this.ivGroupName;
            }
            set {
                this.ivGroupName = value;
            }
        }

        /**
         * Add a team; a null team, such as a failed lookup while loading, is ignored.
         */
        public void addTeam(Team pTeam) {
            if (pTeam != null) {
                this.ivTeams.Add(pTeam);
            }
        }

        /**
         * True when a team with pTeam's ID is in the group.
         */
        public bool containsTeam(Team pTeam) {
            foreach (Team team in this.ivTeams) {
                if (team.equals(pTeam)) {
                    return true;
                }
            }
            return false;
        }

        public ArrayList getAllTeams() {
            return this.ivTeams;
        }

        /**
         * Copy the ID, name and teams of pGroup; the team list is a new list of the same teams.
         */
        public void copyFrom(TeamGroup pGroup) {
            this.ID = pGroup.ID;
            this.GroupName = pGroup.GroupName;
            this.ivTeams = new ArrayList(pGroup.getAllTeams());
        }
    }
}

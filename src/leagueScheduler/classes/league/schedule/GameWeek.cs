/*
 * Groups a week's games into matchup sets and admits a set only if every team in it stays within
 * its division's ideal games per week, or if the week is still empty, so a set with more games for
 * a team than the ideal gets a week of its own. An accepted set gets an ID if it has none, and its
 * games join the week's own collection.
 */
namespace leagueScheduler.classes.league.schedule {
    using System;
    using System.Collections;
	using leagueScheduler.classes.league.matchups;
	using leagueScheduler.classes.league.division;
     
    public class GameWeek : GameCollection{
        private ArrayList matchupSets = new ArrayList();

        public GameWeek(Division pDivision) : base(pDivision) {
        }
        
        // --- MEMBER METHODS ---
        public virtual void Clear() {
            matchupSets.Clear();
            base.Clear();
        }
        public bool addMatchupSet(MatchupSet pSet){
            bool result = false;
            if (Count == 0 || canAddMatchupSet(pSet)) {
                // An ID of 0 marks an unassigned set, so it takes the next ID from the league's
                // generator before its games are added.
                if (pSet.getID() == 0) pSet.setID(Global.ivLeague.getIDGenerator().nextMatchupSetID());
                foreach(Game z in pSet) {
                    add(z);
                }
                matchupSets.Add(pSet);
                result = true;
            }
            return result;
        }
        public override void add(Game pGame) {
            base.add(pGame);
        }
        public override void remove(Game pGame) {
            base.remove(pGame);
        }
        private bool canAddMatchupSet(MatchupSet pSet) {
            foreach(Game z in pSet) {
                // Each team is checked against all its games in the set, so a team playing twice
                // in the set needs room for two.
                if (!canAddGames_Ideal(z.getHomeTeam(), pSet.getGames(z.getHomeTeam()).Count)) return false;
                if (!canAddGames_Ideal(z.getAwayTeam(), pSet.getGames(z.getAwayTeam()).Count)) return false;
            }
            return true;
        }
        public bool canAddGames_Ideal(Team pTeam, int pNumGamesToAdd){
            PlacementConstraints x = getDivision().getPlacementConstraints();
            // Example: with an ideal of 2 and one game already this week, adding 1 passes (1+1 ≤
            // 2) but adding 2 fails.
            if (getGames(pTeam).Count + pNumGamesToAdd <= x.getIdealGamesPerWeek()) return true;
            return false;
        }
        public ArrayList getMatchupSets() {
            return matchupSets;
        }
        public void removeMatchupSet(MatchupSet pSet) {
            // Leaving a week is not leaving the division, so the games keep their bindings.
            foreach(Game z in pSet) {
                List.Remove(z);
            }
            matchupSets.Remove(pSet);
        }
    }
}

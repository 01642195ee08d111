/*
 * One scheduled game in the web sync dialog, with what the service last answered for it. Its public
 * properties are the dialog's grid columns. When the service's result differs from the scheduler's,
 * the account's conflict action decides: the service's result is copied into the game, the game is
 * marked to be sent to the service with the next post (see getUpdateGames in SyncGames), or both are
 * left as they are. The first, silent sync only shows what the next sync will do and changes no game.
 */
using System;
using System.ComponentModel;
using AccountManagerLibrary;
using leagueScheduler.classes.league.matchups;

namespace leagueScheduler.classes.league.sync {
    public class SyncGameItem {
        private Game ivGame;
        private ConflictAction ivConflictAction;
        /// <summary>
        /// Set once the service has answered with this game.
        /// </summary>
        private bool ivOnService;
        private GAME_STATE ivServiceState;
        private int ivServiceHomeScore;
        private int ivServiceAwayScore;
        /// <summary>
        /// The scheduler's result is to replace the service's with the next post.
        /// </summary>
        private bool ivSendToService;
        /// <summary>
        /// Nothing is left to do for this game: the results agree or the conflict is ignored.
        /// </summary>
        private bool ivSynced;
        private string ivStatus;

        public SyncGameItem(Game pGame, ConflictAction pConflictAction) {
            ivGame = pGame;
            ivConflictAction = pConflictAction;
            ivOnService = false;
            ivSendToService = false;
            ivSynced = false;
            ivStatus = "Not on service";
        }

        [DisplayName("Date")]
        public string Date {
            get { return ivGame.getTimeSlot().getTime().ToString("g"); }
        }

        [DisplayName("Field")]
        public string Field {
            get { return ivGame.getTimeSlot().getField().Name; }
        }

        [DisplayName("Division")]
        public string Division {
            get { return ivGame.getDivision().Name; }
        }

        [DisplayName("Home Team")]
        public string HomeTeam {
            get { return ivGame.getHomeTeam().Name; }
        }

        [DisplayName("Away Team")]
        public string AwayTeam {
            get { return ivGame.getAwayTeam().Name; }
        }

        [DisplayName("Scheduler Result")]
        public string SchedulerResult {
            get { return getResultText(ivGame.getGameState(), ivGame.getHomeScore(), ivGame.getAwayScore()); }
        }

        [DisplayName("Service Result")]
        public string ServiceResult {
            get { return ivOnService ? getResultText(ivServiceState, ivServiceHomeScore, ivServiceAwayScore) : ""; }
        }

        [DisplayName("Status")]
        public string Status {
            get { return ivStatus; }
        }

        public int getGameId() {
            return ivGame.getID();
        }

        public void setForeignKey(int pForeignKey) {
            ivGame.setForeignKey(pForeignKey);
        }

        public bool isSendToService() {
            return ivSendToService;
        }

        public bool isSynced() {
            return ivSynced;
        }

        /**
         * Takes the service's result for this game and settles a difference by the conflict action.
         */
        public void updateFromService(GAME_STATE pState, int pHomeScore, int pAwayScore, bool pInitialSync) {
            ivOnService = true;
            ivServiceState = pState;
            ivServiceHomeScore = pHomeScore;
            ivServiceAwayScore = pAwayScore;
            ivSendToService = false;
            ivSynced = false;

            // Scores count only once a game has a result.
            if (pState == ivGame.getGameState() &&
                (pState == GAME_STATE.UNPLAYED || (pHomeScore == ivGame.getHomeScore() && pAwayScore == ivGame.getAwayScore()))) {
                ivSynced = true;
                ivStatus = "In sync";
                return;
            }

            switch (ivConflictAction.getActionType()) {
                case ConflictAction.ActionType.ServiceWins:
                    if (pInitialSync) {
                        ivStatus = "Conflict: service result will be taken";
                    } else {
                        ivGame.setGameState(pState);
                        ivGame.setHomeScore(pHomeScore);
                        ivGame.setAwayScore(pAwayScore);
                        Global.ivLeague.setDirty(true);
                        ivSynced = true;
                        ivStatus = "Updated from service";
                    }
                    break;
                case ConflictAction.ActionType.SchedulerWins:
                    ivSendToService = true;
                    ivStatus = "Conflict: scheduler result will be sent";
                    break;
                default:
                    ivSynced = true;
                    ivStatus = "Conflict ignored";
                    break;
            }
        }

        private static string getResultText(GAME_STATE pState, int pHomeScore, int pAwayScore) {
            if (pState == GAME_STATE.UNPLAYED) {
                return "Unplayed";
            }
            return pState.ToString() + " " + pHomeScore + "-" + pAwayScore;
        }
    }
}

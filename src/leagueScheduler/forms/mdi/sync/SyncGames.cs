/*
 * The web sync dialog: lists the scheduled games with the scheduler's and the service's results.
 * On load it syncs once silently to show what the service holds; Sync posts the season, posts it
 * again with updateSeason when the service asks to create what it lacks, then sends the games whose
 * scheduler result won a conflict. Once every game is in sync the league's sync-dirty flag is
 * cleared.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;
using AccountManagerLibrary;
using leagueScheduler.classes;
using leagueScheduler.classes.league.sync;

namespace leagueScheduler.forms.mdi.sync {
    public partial class SyncGames : Form {
        private BindingList<SyncGameItem> ivSyncGameList;
        private Account ivAccount;

        public SyncGames(BindingList<SyncGameItem> pSyncGameList, Account pAccount) {
            InitializeComponent();

            ivSyncGameList = pSyncGameList;
            ivAccount = pAccount;

            lblAccount.Text = "Account: " + pAccount.Username + " at " + pAccount.getSiteURLFull();
            gridGames.DataSource = ivSyncGameList;
            showSyncState();
        }

        private void SyncGames_Load(object sender, EventArgs e) {
            sync(true);
        }

        private void btnSync_Click(object sender, EventArgs e) {
            sync(false);
        }

        private void btnClose_Click(object sender, EventArgs e) {
            this.Close();
        }

        /**
         * Ids of the games whose scheduler result is to replace the service's.
         */
        private ArrayList getUpdateGames() {
            ArrayList updateGames = new ArrayList();
            foreach (SyncGameItem item in ivSyncGameList) {
                if (item.isSendToService()) {
                    updateGames.Add(item.getGameId());
                }
            }
            return updateGames;
        }

        /**
         * Posts the season once; the answer is null when the request could not be made or sent.
         */
        private string post(bool pUpdateSeason, ArrayList pUpdateGames, bool pInitialSync) {
            HttpWebRequest request = SyncGameFactory.createSyncWebRequest(ivAccount, pUpdateSeason, pUpdateGames, pInitialSync);
            if (request == null) {
                return null;
            }
            return SyncGameFactory.sendSyncWebRequest(request, pInitialSync);
        }

        private void sync(bool pInitialSync) {
            Cursor = Cursors.WaitCursor;
            bool requestUpdateSeason = false;
            ArrayList updateGames = getUpdateGames();

            string response = post(false, updateGames, pInitialSync);
            if (response != null) {
                SyncGameFactory.processSyncWebResponse(response, ivSyncGameList, pInitialSync, ref requestUpdateSeason);

                // Set only when the user agreed to let the service create what it lacks.
                if (requestUpdateSeason) {
                    response = post(true, updateGames, pInitialSync);
                    if (response != null) {
                        SyncGameFactory.processSyncWebResponse(response, ivSyncGameList, pInitialSync, ref requestUpdateSeason);
                    }
                }
            }

            if (!pInitialSync && response != null) {
                // Conflicts the scheduler won in this answer go to the service at once.
                ArrayList newUpdateGames = getUpdateGames();
                bool newGames = false;
                foreach (int id in newUpdateGames) {
                    newGames |= !updateGames.Contains(id);
                }
                if (newGames) {
                    response = post(false, newUpdateGames, false);
                    if (response != null) {
                        SyncGameFactory.processSyncWebResponse(response, ivSyncGameList, false, ref requestUpdateSeason);
                    }
                }
            }

            if (!pInitialSync && countSynced() == ivSyncGameList.Count) {
                Global.ivLeague.setSyncDirty(false);
            }

            ivSyncGameList.ResetBindings();
            showSyncState();
            Cursor = Cursors.Default;
        }

        private int countSynced() {
            int synced = 0;
            foreach (SyncGameItem item in ivSyncGameList) {
                if (item.isSynced()) {
                    synced++;
                }
            }
            return synced;
        }

        private void showSyncState() {
            lblStatus.Text = countSynced() + " of " + ivSyncGameList.Count + " games in sync.";
            gridGames.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }
    }
}

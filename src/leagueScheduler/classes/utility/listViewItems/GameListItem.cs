/*
 * Turns one league game into a ListView row. setupStringTable renders the game's fields as display
 * strings keyed by the captions of the GamesDataTable columns. setListItemStyle then rebuilds the
 * row's text and subitems from that table, in the column order chosen by the ListStyle value. The
 * dictionary is rebuilt on every restyle, so the row shows the schedule, score and status the game
 * had when setListItemStyle last ran.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using leagueScheduler.forms.mdi.reports.gameReports;

namespace leagueScheduler.classes.utility.listViewItems
{
    public class GameListItem : ListViewItem
    {
        #region Attributes...
        protected league.matchups.Game ivGame;
        protected ListStyle ivStyle;
        /// <summary>
        /// Caption-to-text map filled by setupStringTable and returned as this same instance by
        /// getStringTable.
        /// </summary>
        private Dictionary<string, string> ivDisplayTable;
        #endregion

        public GameListItem(league.matchups.Game pGame, ListStyle pStyle)
        {
            this.ivGame = pGame;
            this.ivStyle = pStyle;
            this.setListItemStyle();
        }

        #region Getters/Setters...

        public league.matchups.Game getGame()
        {
            return this.ivGame;
        }

        public Dictionary<string, string> getStringTable()
        {
            return this.ivDisplayTable;
        }

        #endregion

        #region Methods...

        protected virtual void setupStringTable()
        {
            // A fresh table is built only to read its column captions, which are the dictionary
            // keys shared with setListItemStyle.
            GameDataSet.GamesDataTable gameTable = new GameDataSet.GamesDataTable();

            this.ivDisplayTable = new Dictionary<string, string>();
            // Dictionary.Add throws ArgumentException when two columns share a caption; the catch
            // shows the message and leaves only the entries added before the duplicate.
            try
            {
                this.ivDisplayTable.Add(gameTable.GameIDColumn.Caption, this.ivGame.getID().ToString());
                // Unscheduled games have no time slot, so date, time and field get empty strings;
                // the keys are still added so the style lookups find them.
                if (this.ivGame.isScheduled())
                {
                    league.schedule.TimeSlot slotScheduled = this.ivGame.getTimeSlot();
                    DateTime dateTime = slotScheduled.getTime();
                    // The date reads as abbreviated weekday then month/day/year, while the time
                    // follows the current culture's short time pattern.
                    this.ivDisplayTable.Add(gameTable.GameDateColumn.Caption, dateTime.ToString("ddd, MM/dd/yyyy"));
                    this.ivDisplayTable.Add(gameTable.GameTimeColumn.Caption, dateTime.ToShortTimeString());
                    this.ivDisplayTable.Add(gameTable.FieldNameColumn.Caption, slotScheduled.getField().Name);
                }
                else
                {
                    this.ivDisplayTable.Add(gameTable.GameDateColumn.Caption, "");
                    this.ivDisplayTable.Add(gameTable.GameTimeColumn.Caption, "");
                    this.ivDisplayTable.Add(gameTable.FieldNameColumn.Caption, "");
                }
                this.ivDisplayTable.Add(gameTable.DivisionNameColumn.Caption, this.ivGame.getDivision().Name);
                this.ivDisplayTable.Add(gameTable.HomeTeamColumn.Caption, this.ivGame.getHomeTeam().Name);
                this.ivDisplayTable.Add(gameTable.AwayTeamColumn.Caption, this.ivGame.getAwayTeam().Name);
                // Any state other than UNPLAYED shows the score as home-away, e.g. home 3 and
                // away 1 give "3-1"; unplayed games show an empty score.
                if (this.ivGame.getGameState() != league.matchups.GAME_STATE.UNPLAYED)
                {
                    this.ivDisplayTable.Add(gameTable.ScoreColumn.Caption, this.ivGame.getHomeScore().ToString() + "-" + this.ivGame.getAwayScore().ToString());
                }
                else
                {
                    this.ivDisplayTable.Add(gameTable.ScoreColumn.Caption, "");
                }
                this.ivDisplayTable.Add(gameTable.StatusIconColumn.Caption, this.ivGame.getStatusIcon());
            }
            catch (ArgumentException exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        protected virtual void setListItemStyle()
        {
            GameDataSet.GamesDataTable gameTable = new GameDataSet.GamesDataTable();

            // Clearing and rebuilding first makes repeated calls replace the old columns rather
            // than append to them.
            this.SubItems.Clear();
            this.setupStringTable();
            // If setupStringTable stopped early on a duplicate caption, a missing key makes these
            // lookups throw KeyNotFoundException.
            switch (this.ivStyle)
            {
                // Report puts the date in the item's own text and the status icon value as the
                // last text column.
                case ListStyle.Report:
                    this.Text = this.ivDisplayTable[gameTable.GameDateColumn.Caption];
                    this.SubItems.Add(this.ivDisplayTable[gameTable.GameTimeColumn.Caption]);
                    this.SubItems.Add(this.ivDisplayTable[gameTable.FieldNameColumn.Caption]);
                    this.SubItems.Add(this.ivDisplayTable[gameTable.DivisionNameColumn.Caption]);
                    this.SubItems.Add(this.ivDisplayTable[gameTable.HomeTeamColumn.Caption]);
                    this.SubItems.Add(this.ivDisplayTable[gameTable.AwayTeamColumn.Caption]);
                    this.SubItems.Add(this.ivDisplayTable[gameTable.ScoreColumn.Caption]);
                    this.SubItems.Add(this.ivDisplayTable[gameTable.StatusIconColumn.Caption]);
                    break;
                case ListStyle.Schedule:
                    // Schedule leaves the first column blank and turns the status icon string into
                    // the ImageIndex, so that string must parse as an integer or int.Parse throws
                    // FormatException.
                    this.Text = "";
                    this.SubItems.Add(this.ivDisplayTable[gameTable.GameDateColumn.Caption]);
                    this.SubItems.Add(this.ivDisplayTable[gameTable.GameTimeColumn.Caption]);
                    this.SubItems.Add(this.ivDisplayTable[gameTable.FieldNameColumn.Caption]);
                    this.SubItems.Add(this.ivDisplayTable[gameTable.DivisionNameColumn.Caption]);
                    this.SubItems.Add(this.ivDisplayTable[gameTable.HomeTeamColumn.Caption]);
                    this.SubItems.Add(this.ivDisplayTable[gameTable.AwayTeamColumn.Caption]);
                    this.SubItems.Add(this.ivDisplayTable[gameTable.ScoreColumn.Caption]);
                    this.ImageIndex = int.Parse(this.ivDisplayTable[gameTable.StatusIconColumn.Caption]);
                    break;
                // Clipboard shows only division, home and away.
                case ListStyle.Clipboard:
                    this.Text = this.ivDisplayTable[gameTable.DivisionNameColumn.Caption];
                    this.SubItems.Add(this.ivDisplayTable[gameTable.HomeTeamColumn.Caption]);
                    this.SubItems.Add(this.ivDisplayTable[gameTable.AwayTeamColumn.Caption]);
                    break;
                case ListStyle.Manual:
                    this.Text = this.ivDisplayTable[gameTable.HomeTeamColumn.Caption];
                    this.SubItems.Add(this.ivDisplayTable[gameTable.AwayTeamColumn.Caption]);
                    this.SubItems.Add(this.ivDisplayTable[gameTable.FieldNameColumn.Caption]);
                    this.SubItems.Add(this.ivDisplayTable[gameTable.DivisionNameColumn.Caption]);
                    this.SubItems.Add(this.ivDisplayTable[gameTable.GameDateColumn.Caption]);
                    this.SubItems.Add(this.ivDisplayTable[gameTable.GameTimeColumn.Caption]);
                    this.SubItems.Add(this.ivDisplayTable[gameTable.StatusIconColumn.Caption]);
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region Enums...

        /// <summary>
        /// Chooses which columns setListItemStyle emits and in what order.
        /// </summary>
        public enum ListStyle { Manual, Schedule, Clipboard, Report };

        #endregion
    }
}

/*
 * The typed data set the game and team reports are built from: one table, Games, holding a row per game (in the team
 * report, a row per team side of a game) as display text. The viewers fill it and hand the table to the report. A
 * column's caption is its heading in the report, and GameListItem keys its display strings on the captions, so each
 * caption is unique and non-empty.
 */
using System;
using System.Data;

namespace leagueScheduler.forms.mdi.reports.gameReports
{
    public class GameDataSet : DataSet
    {
        private GamesDataTable tableGames;

        public GameDataSet()
        {
            this.DataSetName = "GameDataSet";
            this.tableGames = new GamesDataTable();
            this.Tables.Add(this.tableGames);
        }

        public GamesDataTable Games
        {
            get { return this.tableGames; }
        }

        public class GamesDataTable : DataTable
        {
            private DataColumn columnGameID;
            private DataColumn columnGameDate;
            private DataColumn columnGameTime;
            private DataColumn columnFieldName;
            private DataColumn columnDivisionName;
            private DataColumn columnHomeTeam;
            private DataColumn columnAwayTeam;
            private DataColumn columnScore;
            private DataColumn columnStatusIcon;
            private DataColumn columnDuplicateFlag;

            public GamesDataTable() : base("Games")
            {
                this.InitClass();
            }

            public DataColumn GameIDColumn { get { return this.columnGameID; } }
            public DataColumn GameDateColumn { get { return this.columnGameDate; } }
            public DataColumn GameTimeColumn { get { return this.columnGameTime; } }
            public DataColumn FieldNameColumn { get { return this.columnFieldName; } }
            public DataColumn DivisionNameColumn { get { return this.columnDivisionName; } }
            public DataColumn HomeTeamColumn { get { return this.columnHomeTeam; } }
            public DataColumn AwayTeamColumn { get { return this.columnAwayTeam; } }
            public DataColumn ScoreColumn { get { return this.columnScore; } }
            public DataColumn StatusIconColumn { get { return this.columnStatusIcon; } }
            /// <summary>
            /// In the team report, "0" marks the row of the home team's side and "1" the away team's.
            /// </summary>
            public DataColumn DuplicateFlagColumn { get { return this.columnDuplicateFlag; } }

            private void InitClass()
            {
                this.columnGameID = addColumn("GameID", typeof(int), "Game ID");
                this.columnGameDate = addColumn("GameDate", typeof(string), "Date");
                this.columnGameTime = addColumn("GameTime", typeof(string), "Time");
                this.columnFieldName = addColumn("FieldName", typeof(string), "Location");
                this.columnDivisionName = addColumn("DivisionName", typeof(string), "Division");
                this.columnHomeTeam = addColumn("HomeTeam", typeof(string), "Home");
                this.columnAwayTeam = addColumn("AwayTeam", typeof(string), "Away");
                this.columnScore = addColumn("Score", typeof(string), "Score");
                this.columnStatusIcon = addColumn("StatusIcon", typeof(string), "Status");
                this.columnDuplicateFlag = addColumn("DuplicateFlag", typeof(string), "Side");
            }

            private DataColumn addColumn(string pName, Type pType, string pCaption)
            {
                DataColumn column = new DataColumn(pName, pType);
                column.Caption = pCaption;
                this.Columns.Add(column);
                return column;
            }
        }
    }
}

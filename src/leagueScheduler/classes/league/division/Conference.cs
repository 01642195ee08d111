/*
 * Models one conference of a division: its teams, its games in three collections (all,
 * cross-conference and inner-conference), and a list of conferences it must not play that is kept
 * the same on both sides. Game counts follow the division's games-per-team setting. The inside
 * count is clamped against it, the outside count is derived from it unless the conference is
 * interleague, and recommendNumGamesInside estimates an inside count from the allowed opponents'
 * outside requirements. Most edits raise a dirty flag, which is saved with the row. Loading runs
 * in two passes: load reads the team map, and loadDeep reads the game and no-play maps once the
 * division's games and conferences exist.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.utility;
using System.Windows.Forms;
using leagueScheduler.classes.placement;
using System.Data.OleDb;

namespace leagueScheduler.classes.league.division
{
    public class Conference
    {
        #region enclosedVars
        private int ivID;
        private string ivName;
        /// <summary>
        /// Holds Team objects; add and remove also set or clear each team's conference link, and
        /// add does not check for duplicates.
        /// </summary>
        private ArrayList ivTeams;
        private int ivRequiredGamesInside;
        private int ivRequiredGamesOutside;
        /// <summary>
        /// When true, getRequiredGamesInside reports 0 and getRequiredGamesOutside returns the
        /// stored outside count instead of deriving it from games per team.
        /// </summary>
        private bool ivInterleague;
        private Division ivParent;
        private GameCollection ivAllGames;
        private GameCollection ivCrossPlayGames;
        private GameCollection ivInnerPlayGames;
        /// <summary>
        /// Conferences this one may not meet; addNoCrossplay and removeNoCrossplay keep both sides'
        /// lists in step, and lookups use ArrayList.Contains, which compares with Object.Equals
        /// rather than the ID-based equals below.
        /// </summary>
        private ArrayList ivNoCrossplayConferences;
        private bool ivIsDirty = true;
        #endregion

        public Conference( Division pParent )
        {
            ivParent = pParent;
            ivTeams = new ArrayList();
            ivAllGames = new GameCollection( pParent );
            ivCrossPlayGames = new GameCollection( pParent );
            ivInnerPlayGames = new GameCollection( pParent );
            ivNoCrossplayConferences = new ArrayList();
        }


        #region Getters/Setters
        public bool isDirty()
        {
            return ivIsDirty;
        }
        public void setDirty( bool pDirty )
        {
            ivIsDirty = pDirty;
        }
        public Division getDivision()
        {
            return ivParent;
        }
        public void setID( int pID )
        {
            ivID = pID;
        }
        public int getID()
        {
            return ivID;
        }
        public string Name
        {
            get { return ivName; }
            set { ivName = value; }
        }
        #endregion

        /// <summary>
        /// Estimates how many games each team should play inside the conference, from games per
        /// team and either the conference's share of the division or the outside needs of the
        /// conferences it may meet; it only reads state.
        /// </summary>
        public int recommendNumGamesInside()
        {
            int lvNumGamesInside = 0;
            int lvNumGamesWithCrossPlayConf = 0;
            int lvRequiredGamesWithCrossPlayConf = 0;
            int lvMaxGamesInside = getDivision().getGameSettings().getGamesPerTeam() - 1;

            // No other conference may be met, so the estimate falls back on this conference's
            // share of the division; the under-3 test also keeps the divisions below from dividing
            // by zero teams.
            if ( getAllowedCrossplayList().Count == 0 )
            {
                // if there are less than 3 teams in the conference, set maximum inside games.
                if ( getTeams().Count < 3 )
                    lvNumGamesInside = lvMaxGamesInside;
                else
                {
                    // determine how many games need to be played per conference (dividing total games/division by conference)
                    lvRequiredGamesWithCrossPlayConf = (int)Math.Round( (double)getDivision().getTeamCollection().Count / (double)getTeams().Count );
                    // Example: 12 division teams over 4 conference teams gives 3 games against
                    // other conferences; with 20 games per team the integer division (20 - 3) / 4
                    // gives 4 per opponent, so 3 opponents make 12 inside games. Math.Round rounds
                    // halves to even, so 2.5 becomes 2.
                    if ( lvRequiredGamesWithCrossPlayConf < 2 )
                        lvRequiredGamesWithCrossPlayConf = 2; // default number of games against a conference when determining # of inner games

                    // games per opponent = (total games - required Cross Play Conference games)/(number of teams)
                    lvNumGamesWithCrossPlayConf = (getDivision().getGameSettings().getGamesPerTeam() - lvRequiredGamesWithCrossPlayConf) / getTeams().Count;

                    // setting numGamesInside to (teams - 1) * games per opponent
                    lvNumGamesInside = ( getTeams().Count - 1 ) * lvNumGamesWithCrossPlayConf ;
                }
            }
            else
            {
                // loop for calculations
                ArrayList lvCrossPlayConfs = getAllowedCrossplayList();
                // Totals the outside games the allowed conferences need; when this conference has
                // teams, each requirement is weighted by that conference's team count and the
                // total is spread over the conferences and over this conference's teams.
                int lvNumCrossPlayReqGames = 0;

                if ( getTeams().Count > 0 ) // just to ensure we don't divide by zero
                {
                    foreach ( Conference lvConf in lvCrossPlayConfs )
                        lvNumCrossPlayReqGames += ( lvConf.getTeams().Count * lvConf.getRequiredGamesOutside() );

                    // Example: 20 games per team, 5 teams here, and allowed conferences of 4 teams
                    // needing 6 outside and 6 teams needing 4 outside give 48, then 48 / 2 / 5 =
                    // 4.8, rounded to 5, so 15 inside games.
                    lvNumGamesInside = getDivision().getGameSettings().getGamesPerTeam() - (int)Math.Round( (double)lvNumCrossPlayReqGames / (double)lvCrossPlayConfs.Count / getTeams().Count );
                }
                else
                {
                    foreach ( Conference lvConf in lvCrossPlayConfs )
                        lvNumCrossPlayReqGames += lvConf.getRequiredGamesOutside();

                    // With no teams the requirements are averaged unweighted: outside counts 6 and
                    // 4 over two conferences give 5, so 20 games per team leaves 15.
                    lvNumGamesInside = getDivision().getGameSettings().getGamesPerTeam() - (int) Math.Round( (double) lvNumCrossPlayReqGames / (double) lvCrossPlayConfs.Count );
                }
            } // end else

            // keep the number of inside games between 1 and the maximum
            if ( lvNumGamesInside > lvMaxGamesInside )
                lvNumGamesInside = lvMaxGamesInside;
            else if ( lvNumGamesInside <= 0 )
                lvNumGamesInside = 1;

            // The cap is checked first: 25 with 20 games per team becomes 19, and 0 or less
            // becomes 1; when games per team is 1 or less the cap is 0 or below and can leave a
            // result under 1.
            return lvNumGamesInside;
        }

        #region teams
        public GameCollection getAllGames()
        {
            return ivAllGames;
        }
        public GameCollection getInnerplayGames()
        {
            return ivInnerPlayGames;
        }
        public GameCollection getCrossplayGames()
        {
            return ivCrossPlayGames;
        }
        /// <summary>
        /// Brings the stored value into range and writes it back to the field without touching the
        /// dirty flag: interleague gives 0, a value at or above games per team becomes games per
        /// team minus one (12 with 10 per team becomes 9), 0 becomes 1, and negatives pass
        /// unchanged.
        /// </summary>
        public int getRequiredGamesInside()
        {
            if ( ivInterleague==true )
                ivRequiredGamesInside = 0;
            else
            {
                if ( ivRequiredGamesInside >= getDivision().getGameSettings().getGamesPerTeam() )
                    ivRequiredGamesInside = getDivision().getGameSettings().getGamesPerTeam() - 1;
                else if ( ivRequiredGamesInside == 0 )
                    ivRequiredGamesInside = 1;
            }
            return ivRequiredGamesInside;
        }
        /// <summary>
        /// Marks the conference dirty only when the count changes; the value is stored as given and
        /// only brought into range when read.
        /// </summary>
        public void setRequiredGamesInside(int pCnt)
        {
            if (ivRequiredGamesInside != pCnt)
                setDirty(true);
            ivRequiredGamesInside = pCnt;
        }
        /// <summary>
        /// Outside games are derived unless interleague: with 10 games per team and 7 inside, 3
        /// remain outside.
        /// </summary>
        public int getRequiredGamesOutside()
        {
            if ( ivInterleague == true )
                return ivRequiredGamesOutside;
            else
                return getDivision().getGameSettings().getGamesPerTeam() - getRequiredGamesInside();
        }
        /// <summary>
        /// The stored outside count is only used for interleague conferences, so only then does a
        /// change raise the dirty flag; the value is always stored.
        /// </summary>
        public void setRequiredGamesOutside( int pCnt )
        {
            if ( ivInterleague == true && ivRequiredGamesOutside != pCnt )
                setDirty( true );
            ivRequiredGamesOutside = pCnt;
        }
        public bool isInterleague()
        {
            return ivInterleague;
        }
        public void setInterleague( bool pInterleague )
        {
            if ( ivInterleague != pInterleague )
                setDirty( true );
            ivInterleague = pInterleague;
        }
        public ArrayList getTeams()
        {
            return ivTeams;
        }
        /// <summary>
        /// Sets the team's back link before adding so team and list agree; every call marks the
        /// conference dirty.
        /// </summary>
        public void add( Team pTeam )
        {
            pTeam.setConference( this );
            ivTeams.Add( pTeam );
            setDirty( true );
        }
        public void remove( Team pTeam )
        {
            pTeam.setConference( null );
            ivTeams.Remove( pTeam );
            setDirty( true );
        }
        #endregion

        #region no crossplay
        /// <summary>
        /// Adds the block on both sides: A.addNoCrossplay(B) stores B, finds A missing from B's
        /// list and calls B.addNoCrossplay(A), which stores A and stops because B is already in A's
        /// list. A conference with this one's ID is ignored, but the dirty flag is raised in every
        /// case.
        /// </summary>
        public void addNoCrossplay( Conference pConf )
        {
            if ( !this.equals( pConf ) )
            {
                if ( !ivNoCrossplayConferences.Contains( pConf ) )
                    ivNoCrossplayConferences.Add( pConf );
                if ( !pConf.getNoCrossplayList().Contains( this ) )
                    pConf.addNoCrossplay( this );
            }
            setDirty( true );
        }
        public void removeNoCrossplay( Conference pConf )
        {
            if ( !this.equals( pConf ) )
            {
                if ( ivNoCrossplayConferences.Contains( pConf ) )
                    ivNoCrossplayConferences.Remove( pConf );
                if ( pConf.getNoCrossplayList().Contains( this ) )
                    pConf.removeNoCrossplay( this );
            }
        }
        public ArrayList getNoCrossplayList()
        {
            return ivNoCrossplayConferences;
        }
        /// <summary>
        /// Builds a new list on each call of every other conference in the parent division that is
        /// not blocked; recommendNumGamesInside uses it to pick its branch and to average over.
        /// </summary>
        public ArrayList getAllowedCrossplayList()
        {
            ArrayList lvNonConflictedList = new ArrayList();
            foreach ( Conference lvConf in ivParent.getConferences() )
                if ( !this.equals( lvConf ) && !ivNoCrossplayConferences.Contains(lvConf) )
                    lvNonConflictedList.Add( lvConf );
            return lvNonConflictedList;
        }
        #endregion

        #region techstuff
        /// <summary>
        /// Compares by ID only, so two objects with the same ID count as one; pConf must not be
        /// null.
        /// </summary>
        public bool equals( Conference pConf )
        {
            return getID() == pConf.getID();
        }
        #endregion

        #region persistence
        /// <summary>
        /// Writes the conference row, then one row per team, per game in each of the three game
        /// collections and per blocked conference, reusing one command by swapping its text.
        /// Booleans go into the SQL as their string form, and the inside count is written raw, not
        /// through the clamping getter.
        /// </summary>
        public void persist( OleDbConnection pOleConnection )
        {
            OleDbCommand lvOleCommand = new OleDbCommand();
            lvOleCommand.Connection = pOleConnection;

            lvOleCommand.CommandText = "INSERT INTO CONFERENCES (ID,DivisionID,Name,NumInside,NumOutside, IsInterleague, Dirty)";
            lvOleCommand.CommandText += " VALUES (" + ivID + "," + getDivision().getID()  + ",'" + StringUtils.prepareForDB(ivName) +"'," + ivRequiredGamesInside + "," + ivRequiredGamesOutside + "," + ivInterleague + "," + ivIsDirty + ")";
            try { lvOleCommand.ExecuteNonQuery(); }
            catch { lvOleCommand.Dispose(); throw; }

            // Each map has its own try: a failure shows a message and moves on to the next map,
            // leaving rows already inserted for that map in place, while a failure of the
            // conference row above ends the method.
            try
            {
                foreach ( Team lvConf in ivTeams )
                {
                    lvOleCommand.CommandText = "INSERT INTO CONFERENCE_TEAM_MAP (ConfID,TeamID)";
                    lvOleCommand.CommandText += " VALUES (" + ivID + "," + lvConf.getID() + ")";
                    lvOleCommand.ExecuteNonQuery();
                }
            }
            catch ( Exception ive )
            { MessageBox.Show( "Problem saving " + ivParent.Name + "->" + Name + "'s Team Map. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + ive.Message, "Error" ); }
            try
            {
                foreach ( Game lvGame in ivAllGames )
                {
                    lvOleCommand.CommandText = "INSERT INTO CONFERENCE_ALLGAME_MAP (ConfID,GameID)";
                    lvOleCommand.CommandText += " VALUES (" + ivID + "," + lvGame.getID() + ")";
                    lvOleCommand.ExecuteNonQuery();
                }
            }
            catch ( Exception ive )
            { MessageBox.Show( "Problem saving " + ivParent.Name + "->" + Name + "'s Game Map. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + ive.Message, "Error" ); }
            try
            {
                foreach ( Game lvGame in ivCrossPlayGames )
                {
                    lvOleCommand.CommandText = "INSERT INTO CONFERENCE_CROSSGAME_MAP (ConfID,GameID)";
                    lvOleCommand.CommandText += " VALUES (" + ivID + "," + lvGame.getID() + ")";
                    lvOleCommand.ExecuteNonQuery();
                }
            }
            catch ( Exception ive )
            { MessageBox.Show( "Problem saving " + ivParent.Name + "->" + Name + "'s Cross Map. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + ive.Message, "Error" ); }
            try
            {
                foreach ( Game lvGame in ivInnerPlayGames )
                {
                    lvOleCommand.CommandText = "INSERT INTO CONFERENCE_INNERGAME_MAP (ConfID,GameID)";
                    lvOleCommand.CommandText += " VALUES (" + ivID + "," + lvGame.getID() + ")";
                    lvOleCommand.ExecuteNonQuery();
                }
            }
            catch ( Exception ive )
            { MessageBox.Show( "Problem saving " + ivParent.Name + "->" + Name + "'s Inner Map. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + ive.Message, "Error" ); }
            try
            {
                foreach ( Conference lvLayoverConf in ivNoCrossplayConferences )
                {
                    lvOleCommand.CommandText = "INSERT INTO CONFERENCE_NOPLAY_MAP (ConfID,NoConfID)";
					lvOleCommand.CommandText += " VALUES (" + ivID + "," + lvLayoverConf.getID() + ")";
                    lvOleCommand.ExecuteNonQuery();
                }
            }
            catch ( Exception ive )
            { MessageBox.Show( "Problem saving " + ivParent.Name + "->" + Name + "'s No Play Map. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + ive.Message, "Error" ); }

            lvOleCommand.Dispose();
        }
        /// <summary>
        /// First loading pass: rebuilds only the team list, resolving each ID through the
        /// division's team collection, which must already hold the teams.
        /// </summary>
        public void load( OleDbConnection pOleConnection )
        {
            OleDbCommand lvOleCommand = new OleDbCommand();
            lvOleCommand.Connection = pOleConnection;
            OleDbDataReader lvOleReader = null;
            // add marks the conference dirty for every team, so the flag is saved here and
            // restored after the loop so that loading does not count as a change.
            bool lvIsDirty = isDirty();

            try
            {
                lvOleCommand.CommandText = "SELECT * FROM CONFERENCE_TEAM_MAP WHERE ConfID = " + ivID;
                lvOleReader = lvOleCommand.ExecuteReader();
                ivTeams.Clear();
                while ( lvOleReader.Read() )
                    add( ivParent.getTeamCollection().getTeamByID( (int)lvOleReader["TeamID"] ) );
                lvOleReader.Close();
            }
            catch ( Exception ive )
            { MessageBox.Show( "Problem loading " + ivParent.Name + "->" + Name + "'s Team Map. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + ive.Message, "Error" ); }
            finally { if ( lvOleReader != null ) lvOleReader.Close(); }

            // reset the dirty bit
            setDirty( lvIsDirty );

            lvOleCommand.Dispose();
        }
        /// <summary>
        /// Second loading pass: fills the game collections and the block list by resolving IDs
        /// through the division's games and conferences, so those must be loaded first, then takes
        /// the dirty flag from the saved conference row.
        /// </summary>
        public void loadDeep( OleDbConnection pOleConnection )
        {
            OleDbCommand lvOleCommand = new OleDbCommand();
            lvOleCommand.Connection = pOleConnection;
            OleDbDataReader lvOleReader = null;
            try // all games
            {
                lvOleCommand.CommandText = "SELECT * FROM CONFERENCE_ALLGAME_MAP WHERE ConfID = " + ivID;
                lvOleReader = lvOleCommand.ExecuteReader();
                ivAllGames.Clear();
                while ( lvOleReader.Read() )
                    ivAllGames.add( ivParent.getGames().getGameByID( (int)lvOleReader["GameID"] ) );
                lvOleReader.Close();
            }
            catch ( Exception ive )
            { MessageBox.Show( "Problem loading " + ivParent.Name + "->" + Name + "'s Game Map. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + ive.Message, "Error" ); }
            finally { if ( lvOleReader != null ) lvOleReader.Close(); }
            try // cross-conf games
            {
                lvOleCommand.CommandText = "SELECT * FROM CONFERENCE_CROSSGAME_MAP WHERE ConfID = " + ivID;
                lvOleReader = lvOleCommand.ExecuteReader();
                ivCrossPlayGames.Clear();
                while ( lvOleReader.Read() )
                    ivCrossPlayGames.add( ivParent.getGames().getGameByID( (int)lvOleReader["GameID"] ) );
                lvOleReader.Close();
            }
            catch ( Exception ive )
            { MessageBox.Show( "Problem loading " + ivParent.Name + "->" + Name + "'s Cross Map. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + ive.Message, "Error" ); }
            finally { if ( lvOleReader != null ) lvOleReader.Close(); }
            try // inner-conf games
            {
                lvOleCommand.CommandText = "SELECT * FROM CONFERENCE_INNERGAME_MAP WHERE ConfID = " + ivID;
                lvOleReader = lvOleCommand.ExecuteReader();
                ivInnerPlayGames.Clear();
                while ( lvOleReader.Read() )
                    ivInnerPlayGames.add( ivParent.getGames().getGameByID( (int)lvOleReader["GameID"] ) );
                lvOleReader.Close();
            }
            catch ( Exception ive )
            { MessageBox.Show( "Problem loading " + ivParent.Name + "->" + Name + "'s Inner Map. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + ive.Message, "Error" ); }
            finally { if ( lvOleReader != null ) lvOleReader.Close(); }
            try // no crossplay conferences
            {
                lvOleCommand.CommandText = "SELECT * FROM CONFERENCE_NOPLAY_MAP WHERE ConfID = " + ivID;
                lvOleReader = lvOleCommand.ExecuteReader();
                ivNoCrossplayConferences.Clear();
                // Goes through addNoCrossplay, which also writes the reverse entry into the other
                // conference and marks both dirty; this conference's flag is overwritten by the
                // Dirty column read below.
                while ( lvOleReader.Read() )
                    addNoCrossplay(ivParent.getConferences().getConferenceByID((int) lvOleReader["NoConfID"]));

                lvOleReader.Close();
            }
            catch ( Exception ive )
            { MessageBox.Show( "Problem loading " + ivParent.Name + "->" + Name + "'s No Play Map. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + ive.Message, "Error" ); }
            finally { if ( lvOleReader != null ) lvOleReader.Close(); }

            // Runs last so the stored flag replaces whatever the adds above set; with several
            // matching rows the last wins, and with none the flag stays as the adds left it.
            lvOleCommand.CommandText = "SELECT * FROM CONFERENCES WHERE DivisionID = " + ivParent.getID() + " AND ID = " + getID();
            lvOleReader = lvOleCommand.ExecuteReader();
            while ( lvOleReader.Read() )
                setDirty( (bool) lvOleReader["Dirty"] );
            lvOleReader.Close();

            lvOleCommand.Dispose();
        }
        #endregion

        #region import
        /// <summary>
        /// Expects the reader on the enclosing element: the first Read moves to the first child,
        /// each ReadElementContentAsInt consumes one TEAM element and moves past it, and the loop
        /// ends at the first node not named TEAM.
        /// </summary>
        public void importTeams( XmlTextReader pReader )
        {
            pReader.Read(); // move to teams
            while ( pReader.Name == "TEAM" )
                add( ivParent.getTeamCollection().getTeamByID( pReader.ReadElementContentAsInt() ) );
            pReader.Read(); // move to conferences exit tag
        }
        #endregion
    }
}

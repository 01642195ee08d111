/*
 * Holds one division's schedule state and keeps its cross-references consistent. addGame and
 * removeGame put each game into, or take it out of, several lists at once: the division list, both
 * teams' lists and, when conferences are on, the conference's all, innerplay or crossplay lists.
 * Bulk removal frees time slots first and then empties every one of those lists, along with
 * matchup sets and bindings. persist and loadDeep walk the child collections in a fixed order.
 * Each child has its own try block, so one failure shows a message box and the rest still run.
 * Marking the division dirty also marks the league dirty.
 */
namespace leagueScheduler.classes.league.division
{
    using System;
    using System.Collections;
    using System.Data.OleDb;
    using System.Windows.Forms;
    using System.Xml;
    using leagueScheduler.classes.@field;
    using leagueScheduler.classes.league;
    using leagueScheduler.classes.league.matchups;
    using leagueScheduler.classes.league.schedule;
    using leagueScheduler.classes.utility;

    public class Division
    {
        /// <summary>
        /// Returned by Name and toString, and passed through StringUtils.prepareForDB before it
        /// goes into SQL text.
        /// </summary>
        private string name;

        private TeamCollection teams;

        /// <summary>
        /// Field objects this division may use. An empty list means every field is allowed (see
        /// hasAllowedField), not none.
        /// </summary>
        private ArrayList allowedFields;

        /// <summary>
        /// Only saved and loaded while conferencesUsed is true. Its game lists are filled by
        /// addGame only under that flag.
        /// </summary>
        private ConferenceCollection conferences;

        /// <summary>
        /// Master game list. Each game in it is also held by both of its teams and, with
        /// conferences on, by one or two conferences.
        /// </summary>
        private GameCollection games;

        private MatchupSetCollection matchupSets;

        /// <summary>
        /// Emptied by removeAllGames and removeAllMovableGames, even for games that survive the
        /// latter.
        /// </summary>
        private GameBindingCollection gameBindings;

        private GameWeekCollection gameWeeks;

        /// <summary>
        /// Used as the key in DIVISIONS and DIV_FIELD_MAP rows and as the sole basis of Equals.
        /// </summary>
        private int id;

        /// <summary>
        /// Setting it true also marks the league dirty; setting it false leaves the league flag
        /// alone.
        /// </summary>
        private bool dirty;

        private PlacementConstraints placementConstraints;

        private GameSettings gameSettings;

        /// <summary>
        /// Gates conference bookkeeping in addGame, removeGame, persist and loadDeep.
        /// </summary>
        private bool conferencesUsed;

        private Timeshare timeshare;

        private ArrayList divisionTimeBlocks;

        /// <summary>
        /// Every child collection is created here and handed this division, so setID can push the
        /// ID into them and addGame can fill them at once.
        /// </summary>
        public Division()
        {
            this.teams = new TeamCollection(this);
            this.allowedFields = new ArrayList();
            this.conferences = new ConferenceCollection(this);
            this.games = new GameCollection(this);
            this.matchupSets = new MatchupSetCollection(this);
            this.gameBindings = new GameBindingCollection(this);
            this.gameWeeks = new GameWeekCollection(this);
            this.placementConstraints = new PlacementConstraints(this);
            this.gameSettings = new GameSettings(this);
            this.divisionTimeBlocks = new ArrayList();
        }

        /// <summary>
        /// Pushes the ID into the games, matchup sets and bindings held at this moment. Collections
        /// installed later through setGames, setMatchupSets or setGameBindings do not get it unless
        /// setID is called again.
        /// </summary>
        public void setID(int pID)
        {
            this.id = pID;
            this.games.setID(pID);
            this.matchupSets.setID(pID);
            this.gameBindings.setID(pID);
        }

        public int getID()
        {
            return this.id;
        }

        public ArrayList getDivisionTimeBlocks()
        {
            return this.divisionTimeBlocks;
        }

        public PlacementConstraints getPlacementConstraints()
        {
            return this.placementConstraints;
        }

        public void setTimeshare(Timeshare pTimeshare)
        {
            this.timeshare = pTimeshare;
        }

        public Timeshare getTimeshare()
        {
            return this.timeshare;
        }

        public void setGames(GameCollection pGames)
        {
            this.games = pGames;
        }

        public GameCollection getGames()
        {
            return this.games;
        }

        public GameBindingCollection getGameBindings()
        {
            return this.gameBindings;
        }

        public void setGameBindings(GameBindingCollection pBindings)
        {
            this.gameBindings = pBindings;
        }

        public GameWeekCollection getGameWeeks()
        {
            return this.gameWeeks;
        }

        public MatchupSetCollection getMatchupSets()
        {
            return this.matchupSets;
        }

        public void setMatchupSets(MatchupSetCollection pSets)
        {
            this.matchupSets = pSets;
        }

        /// <summary>
        /// An ID of 0 means the game has none yet, so the league's generator supplies the next game
        /// ID before the game is stored anywhere.
        /// </summary>
        public void addGame(Game pGame)
        {
            if (pGame.getID() == 0)
            {
                pGame.setID(Global.ivLeague.getIDGenerator().nextGameID());
            }

            this.getGames().add(pGame);
            // Both teams reference the same Game object, so a game appears once in each team's
            // list.
            pGame.getAwayTeam().getGames().add(pGame);
            pGame.getHomeTeam().getGames().add(pGame);
            // The conference lists this branch fills must be undone by removeGame. That only works
            // if the flag and both teams' conferences are unchanged between add and remove.
            if (this.usesConferences())
            {
                // Same conference: the game goes once into that conference's all and innerplay
                // lists. Different conferences, for example home in East and away in West: it goes
                // into East.all, East.crossplay, West.all and West.crossplay.
                if (pGame.getHomeTeam().getConference().equals(pGame.getAwayTeam().getConference()))
                {
                    pGame.getHomeTeam().getConference().getAllGames().add(pGame);
                    pGame.getHomeTeam().getConference().getInnerplayGames().add(pGame);
                }
                else
                {
                    pGame.getHomeTeam().getConference().getAllGames().add(pGame);
                    pGame.getHomeTeam().getConference().getCrossplayGames().add(pGame);
                    pGame.getAwayTeam().getConference().getAllGames().add(pGame);
                    pGame.getAwayTeam().getConference().getCrossplayGames().add(pGame);
                }
            }
        }

        /// <summary>
        /// Reverses addGame step by step. It also detaches the game from its matchup set first,
        /// which addGame never attaches.
        /// </summary>
        public void removeGame(Game pGame)
        {
            if (pGame.getMatchupSet() != null)
            {
                pGame.getMatchupSet().remove(pGame);
            }

            this.getGames().remove(pGame);
            pGame.getAwayTeam().getGames().remove(pGame);
            pGame.getHomeTeam().getGames().remove(pGame);
            if (this.usesConferences())
            {
                // Uses the same same-conference test as addGame, so a game is removed from exactly
                // the lists it was added to.
                if (pGame.getHomeTeam().getConference().equals(pGame.getAwayTeam().getConference()))
                {
                    pGame.getHomeTeam().getConference().getAllGames().remove(pGame);
                    pGame.getHomeTeam().getConference().getInnerplayGames().remove(pGame);
                }
                else
                {
                    pGame.getHomeTeam().getConference().getAllGames().remove(pGame);
                    pGame.getHomeTeam().getConference().getCrossplayGames().remove(pGame);
                    pGame.getAwayTeam().getConference().getAllGames().remove(pGame);
                    pGame.getAwayTeam().getConference().getCrossplayGames().remove(pGame);
                }
            }
        }

        /// <summary>
        /// Releases every game's time slot while the games are still listed. It then empties all
        /// game lists, including conference lists whatever the conference flag is set to, and
        /// clears matchup sets and bindings.
        /// </summary>
        public void removeAllGames()
        {
            foreach (Game game in this.getGames())
            {
                game.releaseTimeSlot();
            }

            // Matchup sets are cleared outright rather than emptied game by game, since no games
            // remain to belong to them.
            this.getMatchupSets().Clear();
            this.getGames().Clear();
            foreach (Conference conference in this.getConferences())
            {
                conference.getAllGames().Clear();
                conference.getCrossplayGames().Clear();
                conference.getInnerplayGames().Clear();
            }

            foreach (Team t in this.getTeamCollection())
            {
                t.getGames().Clear();
            }

            this.gameBindings.Clear();
        }

        /// <summary>
        /// Keeps only games whose Moveable is false and releases the time slots of the rest. Every
        /// list is rebuilt the same way: non-movable games are collected first, then the list is
        /// cleared and they are re-added. This avoids changing a list while it is being enumerated.
        /// </summary>
        public void removeAllMovableGames()
        {
            ArrayList kept = new ArrayList();
            foreach (Game game in this.getGames())
            {
                if (game.Moveable)
                {
                    game.releaseTimeSlot();
                }
                else
                {
                    kept.Add(game);
                }
            }

            // All matchup sets are dropped, even though fixed games survive. Kept games are
            // re-added straight to the collection, not through addGame, so no new IDs are
            // assigned.
            this.getMatchupSets().Clear();
            this.getGames().Clear();
            foreach (Game keptGame in kept)
            {
                this.getGames().add(keptGame);
            }

            // Conference lists are filtered whether or not conferences are in use. Since every
            // list only loses entries, a list that was already empty stays empty.
            foreach (Conference conference in this.getConferences())
            {
                // kept still holds the division-level survivors from above, so it must be cleared
                // before each conference's first list.
                kept.Clear();
                foreach (Game game in conference.getAllGames())
                {
                    if (!game.Moveable)
                    {
                        kept.Add(game);
                    }
                }

                conference.getAllGames().Clear();
                foreach (Game keptGame in kept)
                {
                    conference.getAllGames().add(keptGame);
                }

                kept.Clear();
                foreach (Game game in conference.getCrossplayGames())
                {
                    if (!game.Moveable)
                    {
                        kept.Add(game);
                    }
                }

                conference.getCrossplayGames().Clear();
                foreach (Game keptGame in kept)
                {
                    conference.getCrossplayGames().add(keptGame);
                }

                kept.Clear();
                foreach (Game game in conference.getInnerplayGames())
                {
                    if (!game.Moveable)
                    {
                        kept.Add(game);
                    }
                }

                conference.getInnerplayGames().Clear();
                foreach (Game keptGame in kept)
                {
                    conference.getInnerplayGames().add(keptGame);
                }
            }

            // Example: a team holding fixed game A and movable game B ends with only A in its
            // list.
            foreach (Team team in this.getTeamCollection())
            {
                kept.Clear();
                foreach (Game game in team.getGames())
                {
                    if (!game.Moveable)
                    {
                        kept.Add(game);
                    }
                }

                team.getGames().Clear();
                foreach (Game keptGame in kept)
                {
                    team.getGames().add(keptGame);
                }
            }

            // Bindings are cleared entirely, including any that involved the fixed games kept
            // above.
            this.gameBindings.Clear();
        }

        /// <summary>
        /// Only a real change of value marks the division and its game settings dirty. Setting the
        /// same value again leaves both flags as they were.
        /// </summary>
        public void setUsesConferences(bool pUse)
        {
            if (this.conferencesUsed != pUse)
            {
                this.setDirty(true);
                this.gameSettings.setDirty(true);
            }

            this.conferencesUsed = pUse;
        }

        public bool usesConferences()
        {
            return this.conferencesUsed;
        }

        public ConferenceCollection getConferences()
        {
            return this.conferences;
        }

        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// Dirtiness only propagates upward. Clearing it here never clears the league's flag.
        /// </summary>
        public void setDirty(bool pBool)
        {
            this.dirty = pBool;
            if (this.dirty)
            {
                Global.ivLeague.setDirty(true);
            }
        }

        public bool isDirty()
        {
            return this.dirty;
        }

        public ArrayList getAllowedFields()
        {
            return this.allowedFields;
        }

        /// <summary>
        /// Also strips the field from every team's home and travel fields, so no team keeps a field
        /// the division no longer lists. If the list becomes empty, hasAllowedField starts
        /// returning true for every field.
        /// </summary>
        public void removeAllowedField(Field pField)
        {
            this.allowedFields.Remove(pField);
            foreach (Team t in this.getTeamCollection())
            {
                t.getHomeFields().Remove(pField);
                t.getTravelFields().Remove(pField);
            }
        }

        /// <summary>
        /// Example: with no allowed fields it returns true for any field. With fields {F1, F2} it
        /// returns true for F1 and false for F3.
        /// </summary>
        public bool hasAllowedField(Field pField)
        {
            return this.allowedFields.Count < 1 || this.allowedFields.Contains(pField);
        }

        public void setTeamCollection(TeamCollection pTeams)
        {
            this.teams = pTeams;
        }

        public TeamCollection getTeamCollection()
        {
            return this.teams;
        }

        public GameSettings getGameSettings()
        {
            return this.gameSettings;
        }

        public void setGameSettings(GameSettings pGenerator)
        {
            this.gameSettings = pGenerator;
        }

        public override int GetHashCode()
        {
            return this.id.GetHashCode();
        }

        /// <summary>
        /// Compares IDs only, so two divisions that both still have ID 0 compare equal.
        /// </summary>
        public override bool Equals(object pObj)
        {
            Division other = (Division)pObj;
            if (this.getID() == other.getID())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Lowercase, so it does not override Object.ToString; callers get the name only by calling
        /// it directly.
        /// </summary>
        public string toString()
        {
            return this.name;
        }

        /// <summary>
        /// Writes the division row, then teams, field map, placement constraints, game settings,
        /// conferences (only when in use), games, bindings and matchup sets, in that order.
        /// </summary>
        public void persist(OleDbConnection pOleConnection)
        {
            OleDbCommand command = new OleDbCommand();
            // A division without a timeshare is stored with TimeShareID 0.
            int timeshareID = 0;
            if (this.getTimeshare() != null)
            {
                timeshareID = this.getTimeshare().getID();
            }

            command.Connection = pOleConnection;
            command.CommandText = "INSERT INTO DIVISIONS (ID,DivName,Dirty,UsesConferences,TimeShareID)";
            // The two bool values are concatenated through bool.ToString, so they appear in the
            // SQL as True or False.
            command.CommandText = command.CommandText + " VALUES (" + this.getID() + ",'" + StringUtils.prepareForDB(this.name) + "'," + this.isDirty() + ","
                            + this.usesConferences() + "," + timeshareID + ")";
            // This insert sits outside any try block. If it throws, the exception reaches the
            // caller and none of the child collections are written.
            command.ExecuteNonQuery();
            try
            {
                if (this.getTeamCollection() != null)
                {
                    this.getTeamCollection().persist(pOleConnection);
                }
            }
            catch (Exception teamException)
            {
                MessageBox.Show("Problem saving " + this.Name + "'s Team Collection. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + teamException.Message,
                                "Error");
            }

            try
            {
                // One DIV_FIELD_MAP row per allowed field. An empty list writes no rows, and
                // loadDeep then rebuilds it as empty, meaning all fields allowed.
                foreach (Field f in this.getAllowedFields())
                {
                    command.CommandText = "INSERT INTO DIV_FIELD_MAP (DivisionID,FieldID)";
                    command.CommandText = command.CommandText + " VALUES (" + this.getID() + "," + f.ID + ")";
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception fieldException)
            {
                MessageBox.Show("Problem saving " + this.Name + "'s Allowed Fields. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + fieldException.Message,
                                "Error");
            }

            try
            {
                this.getPlacementConstraints().persist(pOleConnection);
            }
            catch (Exception constraintException)
            {
                MessageBox.Show("Problem saving " + this.Name + "'s Placement Constraints. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + constraintException.Message,
                                "Error");
            }

            try
            {
                this.getGameSettings().persist(pOleConnection);
            }
            catch (Exception generatorException)
            {
                MessageBox.Show("Problem saving " + this.Name + "'s Game Settings. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + generatorException.Message,
                                "Error");
            }

            try
            {
                // Conferences are skipped when the flag is off, so conference data is not saved
                // while conferences are unused.
                if (this.usesConferences())
                {
                    this.getConferences().persist(pOleConnection);
                }
            }
            catch (Exception conferenceException)
            {
                MessageBox.Show("Problem saving " + this.Name + "'s Conferences. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + conferenceException.Message,
                                "Error");
            }

            try
            {
                this.getGames().persist(pOleConnection);
            }
            catch (Exception gameException)
            {
                MessageBox.Show("Problem saving " + this.Name + "'s Game Collection. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + gameException.Message,
                                "Error");
            }

            try
            {
                this.getGameBindings().persist(pOleConnection);
            }
            catch (Exception bindingException)
            {
                MessageBox.Show("Problem saving " + this.Name + "'s Game Bindings. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + bindingException.Message,
                                "Error");
            }

            try
            {
                this.getMatchupSets().persist(pOleConnection);
            }
            catch (Exception setException)
            {
                MessageBox.Show("Problem saving " + this.Name + "'s Matchup Sets. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + setException.Message,
                                "Error");
            }

            command.Dispose();
        }

        /// <summary>
        /// Reads no DIVISIONS row itself. The ID, name and conference flag must already be set,
        /// because the queries and the conference steps depend on them.
        /// </summary>
        public void loadDeep(OleDbConnection pOleConnection)
        {
            OleDbCommand command = new OleDbCommand();
            command.Connection = pOleConnection;
            OleDbDataReader reader;
            try
            {
                // Teams come first; each later step's catch reports failures by the division name
                // only.
                this.teams.load(pOleConnection);
            }
            catch (Exception teamException)
            {
                MessageBox.Show("Problem loading " + this.Name + "'s teams. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + teamException.Message,
                                "Error");
            }

            try
            {
                // Cleared first so that loading twice does not duplicate allowed fields.
                this.allowedFields.Clear();
                command.CommandText = "SELECT * FROM DIV_FIELD_MAP WHERE DivisionID=" + this.getID();
                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    // Field rows are resolved through the league's field collection, so the
                    // league's fields must be loaded before this runs.
                    this.allowedFields.Add(Global.ivLeague.getFieldCollection().getByID((int)reader["FieldID"]));
                }

                // The reader is closed before the child collections reuse the same connection.
                reader.Close();
            }
            catch (Exception fieldException)
            {
                MessageBox.Show("Problem loading " + this.Name + "'s Allowed Fields. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + fieldException.Message,
                                "Error");
            }

            try
            {
                this.getPlacementConstraints().load(pOleConnection);
            }
            catch (Exception constraintException)
            {
                MessageBox.Show("Problem loading " + this.Name + "'s Placement Constraints. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + constraintException.Message,
                                "Error");
            }

            try
            {
                this.getGameSettings().load(pOleConnection);
            }
            catch (Exception generatorException)
            {
                MessageBox.Show("Problem loading " + this.Name + "'s Game Settings. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + generatorException.Message,
                                "Error");
            }

            try
            {
                // First conference pass, run before games are loaded.
                if (this.usesConferences())
                {
                    this.getConferences().load(pOleConnection);
                }
            }
            catch (Exception conferenceException)
            {
                MessageBox.Show("Problem loading " + this.Name + "'s Conferences. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + conferenceException.Message,
                                "Error");
            }

            try
            {
                this.getGames().load(pOleConnection);
            }
            catch (Exception gameException)
            {
                MessageBox.Show("Problem loading " + this.Name + "'s Game Collection. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + gameException.Message,
                                "Error");
            }

            try
            {
                this.getGameBindings().load(pOleConnection);
            }
            catch (Exception bindingException)
            {
                MessageBox.Show("Problem loading " + this.Name + "'s Game Bindings. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + bindingException.Message,
                                "Error");
            }

            try
            {
                this.getMatchupSets().load(pOleConnection);
            }
            catch (Exception setException)
            {
                MessageBox.Show("Problem loading " + this.Name + "'s Matchup Sets. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + setException.Message,
                                "Error");
            }

            // Second conference pass, which runs only after games, bindings and matchup sets are
            // in memory. Keep it last when adding steps.
            try
            {
                if (this.usesConferences())
                {
                    this.getConferences().loadDeep(pOleConnection);
                }
            }
            catch (Exception conferenceException)
            {
                MessageBox.Show("Problem loading " + this.Name + "'s Conferences. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + conferenceException.Message,
                                "Error");
            }

            command.Dispose();
        }

        /// <summary>
        /// Advances the reader one node before and one node after handing it to the team
        /// collection. Errors are shown in a message box and not rethrown, so the caller continues
        /// with whatever was imported.
        /// </summary>
        public void importTeams(XmlTextReader pReader)
        {
            try
            {
                pReader.Read();
                this.teams.import(pReader);
                pReader.Read();
            }
            catch (Exception teamException)
            {
                MessageBox.Show("Problem importing " + this.Name + "'s teams. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + teamException.Message,
                                "Error");
            }
        }

        public void importConferences(XmlTextReader pReader)
        {
            // The flag is turned on before importing, which marks the division and game settings
            // dirty if it was off.
            this.setUsesConferences(true);
            try
            {
                pReader.Read();
                this.getConferences().import(pReader);
                pReader.Read();
            }
            catch (Exception conferenceException)
            {
                // On failure the flag reverts to false, which again marks dirty if it changes, and
                // the conference collection is left as the import left it.
                this.setUsesConferences(false);
                MessageBox.Show("Problem importing " + this.Name + "'s Conferences. Please contact customer support" + Environment.NewLine + "and report the following error:" + Environment.NewLine + conferenceException.Message,
                                "Error");
            }
        }
    }
}

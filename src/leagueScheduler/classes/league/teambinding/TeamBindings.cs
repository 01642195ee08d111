/*
 * Holds the league's team grouping rules: a list of TeamGroup objects plus a flag for whether
 * bound teams may play on different fields and two time spans for the same-field and
 * different-field cases. Groups sit in an ArrayList searched linearly by team or ID. copyFrom
 * builds a new list of new TeamGroup instances copied from the source. persist writes the
 * settings, groups and memberships to three OleDb tables and load reads them back, resolving
 * stored team IDs through Global.ivLeague, so the league's teams must already exist when load
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Collections;

using leagueScheduler.classes.league.division;
using leagueScheduler.classes.utility;

namespace leagueScheduler.classes.league.teambinding {
    public class TeamBindings {
        private bool ivAllowDiffField;
        /// <summary>
        /// Public as well as exposed by a property; both reach the same value, as does the next
        /// field.
        /// </summary>
        public TimeSpan ivMinTimeDiffField;
        public TimeSpan ivMaxTimeSameField;
        /// <summary>
        /// Holds TeamGroup objects only; the loops and getGroup cast each element to TeamGroup, so
        /// any other element makes them throw.
        /// </summary>
        private ArrayList ivTeamGroups;

        public TeamBindings() {
            this.ivTeamGroups = new ArrayList();
        }

        public bool AllowDiffField {
            get {
                return this.ivAllowDiffField;
            }
            set {
                this.ivAllowDiffField = value;
            }
        }

        public TimeSpan MinTimeDiffField {
            get {
                return this.ivMinTimeDiffField;
            }
            set {
                this.ivMinTimeDiffField = value;
            }
        }

        public TimeSpan MaxTimeSameField {
            get {
                return this.ivMaxTimeSameField;
            }
            set {
                this.ivMaxTimeSameField = value;
            }
        }

        /**
         * Get all the groups.
         */
        public ArrayList getAllGroups() {
            // Returns the live list, so callers that add or remove through it change this object.
            return this.ivTeamGroups;
        }

        /**
         * Get the TeamGroup(s) that contain this team.
         */
        public ArrayList getGroupsContaining(Team pTeam) {
            // A team may belong to several groups; no match gives an empty list, not null.
            ArrayList containingGroups = new ArrayList();

            foreach (TeamGroup tg in this.ivTeamGroups) {
                if (tg.containsTeam(pTeam)) {
                    containingGroups.Add(tg);
                }
            }

            return containingGroups;
        }

        /**
         * Remove a group.
         */
        public void removeGroup(TeamGroup pGroup) {
            // ArrayList.Remove matches by Equals and removes only the first occurrence; removing
            // an absent group does nothing.
            this.ivTeamGroups.Remove(pGroup);
        }

        /**
         * Add a group.
         */
        public void addGroup(TeamGroup pGroup) {
            // No duplicate or ID check; with two groups sharing an ID, getGroup returns the
            // earlier one.
            this.ivTeamGroups.Add(pGroup);
        }

        /**
         * Get a group by its ID.
         */
        public TeamGroup getGroup(int pID) {
            // Linear scan; returns null when no group has that ID.
            for (int i = 0; i < this.ivTeamGroups.Count; i++) {
                TeamGroup b = (TeamGroup)this.ivTeamGroups[i];
                if (b.ID == pID) {
                    return b;
                }
            }
            return null;
        }

        /**
         * Get the number of groups.
         */
        public object getNumberOfGroups() {
            // The count comes back boxed as object, so callers must cast it to int.
            return this.ivTeamGroups.Count;
        }

        /**
         * Deep copy everything from pTB into this one.
         */
        public void copyFrom(TeamBindings pTB) {

            // Deep copy the groups
            this.ivTeamGroups = new ArrayList();
            // The groups are copied into a fresh list, so this object shares no TeamGroup
            // instances with pTB.
            ArrayList pGroups = pTB.getAllGroups();
            foreach (TeamGroup group in pGroups) {
                TeamGroup newGroup = new TeamGroup();
                newGroup.copyFrom(group);
                this.addGroup(newGroup);
            }

            // Goes through the properties, which write the same fields as the public ones.
            this.AllowDiffField = pTB.AllowDiffField;
            this.MaxTimeSameField = pTB.MaxTimeSameField;
            this.MinTimeDiffField = pTB.MinTimeDiffField;
        }

        /**
         *  Persist the bindings to the database.
         */
        public void persist(OleDbConnection pOleConnection) {

            // Create command
            OleDbCommand cmd = new OleDbCommand();
            cmd.Connection = pOleConnection;
            // Only inserts rows; AllowDiffField is written as the bool's text and both spans as
            // quoted tick counts that load parses back with Convert.ToInt64. Example: a 90-minute
            // span is stored as '54000000000'.
            cmd.CommandText = "INSERT INTO TEAM_BINDING_SETTINGS (AllowDiffField,MinTimeDiffField,MaxTimeSameField)";
            cmd.CommandText += " VALUES (" + this.AllowDiffField + ",'" + this.MinTimeDiffField.Ticks + "','" + this.MaxTimeSameField.Ticks + "')";
            cmd.ExecuteNonQuery();
            cmd.Dispose();

            // Save the groups
            foreach (TeamGroup group in this.ivTeamGroups) {
                // Create command
                cmd = new OleDbCommand();
                cmd.Connection = pOleConnection;
                cmd.CommandText = "INSERT INTO TEAM_GROUPS (ID,GroupName)";
                // The group name is bound to the single '?' through an OleDb positional parameter;
                // the ID is written into the text directly.
                cmd.CommandText += " VALUES (" + group.ID + ",?)";
                cmd.Parameters.AddWithValue("@GroupName", group.GroupName);
                cmd.ExecuteNonQuery();
                cmd.Dispose();

                // Save the binding teams
                foreach (Team team in group.getAllTeams()) {
                    // Create command
                    cmd = new OleDbCommand();
                    cmd.Connection = pOleConnection;
                    cmd.CommandText = "INSERT INTO TEAM_BINDINGS (GroupID,TeamID)";
                    // One row per team links the group ID to the team's ID; load rebuilds
                    // membership from these rows.
                    cmd.CommandText += " VALUES (" + group.ID + "," + team.getID() + ")";
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                }
            }
        }

        /**
         * Load the bindings from the given connection.
         */
        public void load(OleDbConnection pOleConnection) {
            // Create command
            OleDbCommand cmd = new OleDbCommand();

            // Prepare results
            OleDbDataReader reader;
            string strValue = null;

            // Read division settings
            cmd.Connection = pOleConnection;
            cmd.CommandText = "SELECT * FROM TEAM_BINDING_SETTINGS";
            reader = cmd.ExecuteReader();
            // With several settings rows the last one read wins; with none the current settings
            // stay unchanged.
            while (reader.Read()) {
                this.AllowDiffField = (bool)reader["AllowDiffField"];
            
                strValue = reader["MinTimeDiffField"].ToString().Trim();
                // Ticks are stored as text, so the value is trimmed and parsed in base 10 before
                // becoming a TimeSpan.
                this.MinTimeDiffField = new TimeSpan(Convert.ToInt64(strValue, 10));

                strValue = reader["MaxTimeSameField"].ToString().Trim();
                this.MaxTimeSameField = new TimeSpan(Convert.ToInt64(strValue, 10));
            }
            reader.Close();
            cmd.Dispose();

            // Read the groups
            this.ivTeamGroups.Clear();
            cmd.Connection = pOleConnection;
            // The group list was emptied first, so loaded groups replace the existing ones rather
            // than adding to them; the same command object serves every query.
            cmd.CommandText = "SELECT * FROM TEAM_GROUPS";
            reader = cmd.ExecuteReader();
            TeamGroup teamGroup = null;
            while (reader.Read()) {
                teamGroup = new TeamGroup();
                // ID and GroupName are cast directly, so a NULL or differently typed column throws
                // InvalidCastException.
                teamGroup.ID = (int)reader["ID"];
                teamGroup.GroupName = (string)reader["GroupName"];

                this.ivTeamGroups.Add(teamGroup);
            }
            reader.Close();

            cmd.Dispose();

            // Read the teams in the groups
            int teamId = 0;
            foreach (TeamGroup group in this.ivTeamGroups) {
                cmd.Connection = pOleConnection;
                // One query per group, issued after the previous reader is closed so the
                // connection is free for the next command.
                cmd.CommandText = "SELECT * FROM TEAM_BINDINGS WHERE GroupID = " + group.ID;
                reader = cmd.ExecuteReader();
                while (reader.Read()) {
                    // Get the binding team IDs
                    teamId = (int)reader["TeamID"];

                    // Add the team
                    group.addTeam(Global.ivLeague.getTeamByID(teamId));
                }
                reader.Close();
                cmd.Dispose();
            }
        }
    }
}

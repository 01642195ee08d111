/*
 * Keeps the league's participants in a CollectionBase list, filling it from the PARTICIPANTS table
 * or from PARTICIPANT elements of an XML import, and writing each back through
 * Participant.persist.
 */
using System.Collections.Generic;
using System.Collections;
using System.Data.OleDb;
using System.Xml;

namespace leagueScheduler.classes.league.participants
{
    public class ParticipantController : System.Collections.CollectionBase
    {
        #region Methods...

        public void add(Participant pPeep)
        {
            this.List.Add(pPeep);
        }

        public void delete(Participant wPeep)
        {
            // Every team of every division in the global league is asked to drop the participant
            // before it leaves this list.
            foreach (division.Division wDivision in Global.ivLeague.getDivisions())
            {
                foreach (division.Team team in wDivision.getTeamCollection())
                {
                    team.deleteParticipant(wPeep);
                }
            }
            this.List.Remove(wPeep);
        }

        /// <summary>
        /// Linear scan returning the first participant with the ID, or null when none has it.
        /// </summary>
        public Participant getByID(int pID)
        {
            Participant returnPeep = null;
            foreach (Participant peep in this.List)
            {
                if (peep.ID == pID)
                {
                    returnPeep = peep;
                    break;
                }
            }
            return (returnPeep);
        }

        public IList getParticipants()
        {
            return this.List;
        }

        public void persist(OleDbConnection pOleConnection)
        {
            foreach (Participant peep in this.List)
            {
                peep.persist(pOleConnection);
            }
        }

        /// <summary>
        /// Appends to whatever is already in the list without clearing it; the connection must
        /// already be open for ExecuteReader.
        /// </summary>
        public void load(OleDbConnection pOleConnection)
        {
            OleDbCommand cmd = new OleDbCommand();
            OleDbDataReader reader;

            cmd.Connection = pOleConnection;
            cmd.CommandText = "SELECT * FROM PARTICIPANTS";
            reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                Participant wParticipant = new Participant();
                wParticipant.load(reader);
                this.add(wParticipant);
            }
            reader.Close();
            cmd.Dispose();
        }

        public void import(XmlTextReader pReader)
        {
            // Expects the reader on the first PARTICIPANT element: each pass steps inside, lets
            // Participant.import read the body, reads one node further, and stops at the first
            // node with another name.
            while (pReader.Name == "PARTICIPANT")
            {
                pReader.Read();
                Participant wPeep = new Participant();
                wPeep.import(pReader);
                this.add(wPeep);
                pReader.Read();
            }
        }

        public Participant createEmpty()
        {
            Participant result = new Participant();
            // Picks the smallest unused non-negative ID, e.g. IDs 0, 1 and 3 give 2; the result is
            // not added, so calling again before add returns the same ID.
            int index = 0;

            while (this.getByID(index) != null)
            {
                index++;
            }
            result.ID = index;
            return (result);
        }

        #endregion
    }
}

/*
 * Holds a team's participants in a single list. The player, coach and referee add and remove
 * methods all act on that same list, so a participant's role comes from its Player, Coach and
 * Referee flags, not from which method was called. The role getters filter the list by those flags
 * on each call.
 */
using System.Collections;

using leagueScheduler.classes.league.participants;

namespace leagueScheduler.classes.league
{
    public class Roster
    {
        /// <summary>
        /// Shared by every role; nothing here stops the same participant from being added twice.
        /// </summary>
        private ArrayList participants;

        public Roster()
        {
            this.participants = new ArrayList();
        }

        public void addPlayer(Participant pParticipant)
        {
            participants.Add(pParticipant);
        }

        public void addCoach(Participant pParticipant)
        {
            participants.Add(pParticipant);
        }

        public void addReferee(Participant pParticipant)
        {
            participants.Add(pParticipant);
        }

        public void add(Participant pParticipant)
        {
            participants.Add(pParticipant);
        }

        public ArrayList getParticipants()
        {
            // Returns the list itself, not a copy, so changes made through it change the roster.
            return this.participants;
        }

        public ArrayList getPlayers()
        {
            // A new list is built on each call; a participant with several flags shows up in each
            // matching list.
            ArrayList players = new ArrayList(0);
            foreach (Participant p in this.participants)
            {
                if (p.Player)
                {
                    players.Add(p);
                }
            }
            return players;
        }

        public ArrayList getCoaches()
        {
            ArrayList list = new ArrayList(0);
            foreach (Participant p in this.participants)
            {
                if (p.Coach)
                {
                    list.Add(p);
                }
            }
            return list;
        }

        public ArrayList getReferees()
        {
            ArrayList list = new ArrayList(0);
            foreach (Participant p in this.participants)
            {
                if (p.Referee)
                {
                    list.Add(p);
                }
            }
            return list;
        }


        public void removePlayer(Participant pParticipant)
        {
            // ArrayList.Remove drops only the first matching entry and does nothing if the
            // participant is absent.
            participants.Remove(pParticipant);
        }

        public void removeCoach(Participant pParticipant)
        {
            participants.Remove(pParticipant);
        }

        public void removeReferee(Participant pParticipant)
        {
            participants.Remove(pParticipant);
        }

        public void removeParticipant(Participant pParticipant)
        {
            participants.Remove(pParticipant);
        }
    }
}

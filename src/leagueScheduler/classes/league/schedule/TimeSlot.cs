/*
 * Holds one bookable period on a field: its start time, a timeshare that gives its length, and a
 * back reference to the game placed in it. Game.setTimeSlot and releaseTimeSlot keep that
 * reference in step, and isAssigned reads it. doesIntersect compares the time spans of two slots,
 * and persist writes the slot as a single row.
 */
using System;
using leagueScheduler.classes.field;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.league.matchups;

namespace leagueScheduler.classes.league.schedule
{
    public class TimeSlot
    {
        private int
            ivID;
        private Field
            ivField;
        private DateTime
            ivTime;
        /// <summary>
        /// Set only through setSelfGameRef; a non-null value is what marks the slot as taken.
        /// </summary>
        private Game
            ivSelfGame;
        private Timeshare
            ivTimeshare;
        public void setID(int pID)
        {
            ivID = pID;
        }
        public int getID()
        {
            return
                ivID;
        }
        public void setField(Field pField)
        {
            ivField = pField;
        }
        public Field getField()
        {
            return
                ivField;
        }
        public void setTimeshare(Timeshare pTimeshare)
        {
            ivTimeshare = pTimeshare;
        }
        public Timeshare getTimeshare()
        {
            return
                ivTimeshare;
        }
        public void setTime(DateTime pTime)
        {
            ivTime = pTime;
        }
        public DateTime getTime()
        {
            return
                ivTime;
        }
        public void setSelfGameRef(Game pGame)
        {
            ivSelfGame = pGame;
        }
        public Game getGame()
        {
            return
                ivSelfGame;
        }
        public bool isAssigned()
        {
            return (ivSelfGame != null);
        }
        /// <summary>
        /// Treats each slot as the span from its start up to, but not including, start plus
        /// timeshare length, so both slots need a timeshare. Example: 9:00 for 60 minutes against
        /// 9:30 for 60 minutes overlaps, but 9:00–10:00 against 10:00–11:00 only touch and give
        /// false.
        /// </summary>
        public bool doesIntersect(TimeSlot pSlot)
        {
            bool
                bReturn =
                    false;
            DateTime
                dtStart =
                    ivTime,
                dtEnd =
                    dtStart.Add(ivTimeshare.getLength()),
                dtXStart =
                    pSlot.getTime(),
                dtXEnd =
                    dtXStart.Add(pSlot.getTimeshare().getLength());
            // The three tests catch this start inside the other span, this end inside it, or the
            // other start inside this one. Together they cover every overlap, including one span
            // containing the other.
            if (dtStart.CompareTo(dtXStart) >= 0 && dtStart.CompareTo(dtXEnd) < 0)
            {
                bReturn =
                    true;
            }
            else if (dtEnd.CompareTo(dtXStart) > 0 && dtEnd.CompareTo(dtXEnd) <= 0)
            {
                bReturn =
                    true;
            }
            else if (dtXStart.CompareTo(dtStart) >= 0 && dtXStart.CompareTo(dtEnd) < 0)
            {
                bReturn =
                    true;
            }
            return
                bReturn;
        }
        public void persist(System.Data.OleDb.OleDbConnection pOleConnection, int pFieldOpeningID)
        {
            System.Data.OleDb.OleDbCommand
                ivInsertCommand =
                    new System.Data.OleDb.OleDbCommand();
            ivInsertCommand.Connection =
                pOleConnection;

            // OleDb binds ? placeholders by position, so the parameters below must be added in the
            // same order as this column list; the @ names are not matched.
            ivInsertCommand.CommandText =
                "INSERT INTO TIMESLOTS (ID,FieldOpeningID,FieldID,StartTime,GameID)";
            // 0 is written as GameID when the slot is empty.
            int
                nGameID =
                    0;
            if (isAssigned())
            {
                nGameID =
                    getGame().getID();
            }
            ivInsertCommand.CommandText +=
                " VALUES (?,?,?,?,?)";
            ivInsertCommand.Parameters.AddWithValue("@ID", getID());
            ivInsertCommand.Parameters.AddWithValue("@FieldOpeningID", pFieldOpeningID);
            ivInsertCommand.Parameters.AddWithValue("@FieldID", getField().ID);
            // The start time is stored as text in the current culture's general short format,
            // which drops seconds.
            ivInsertCommand.Parameters.AddWithValue("@StartTime", getTime().ToString("g"));
            ivInsertCommand.Parameters.AddWithValue("@GameID", nGameID);
            try
            {
                ivInsertCommand.ExecuteNonQuery();
            }
            finally
            {
                ivInsertCommand.Dispose();
            }
        }
    }
}

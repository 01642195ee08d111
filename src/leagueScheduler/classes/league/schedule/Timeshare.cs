/*
 * Groups divisions that play games of the same length and derives scheduling figures from them.
 * Its fields are the allowed fields of its divisions (every field for a division that lists
 * none), and its openings are those on these fields
 * that name this timeshare, so the time slot counts cover only fields that some division may use.
 * addDivision and clearDivisions keep each division's back-reference in step with the list.
 * Equality is by ID, which is how field openings are matched to a timeshare, and persist writes
 * one TIMESHARE row.
 */
using System;
using System.Collections;
using System.Data.OleDb;

using leagueScheduler.classes.@field;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.utility;

namespace leagueScheduler.classes.league.schedule
{
    /// <summary>
    /// This class defines what a time share is in the league schedule program.
    /// </summary>
    public class Timeshare
    {
        //Global:
        private int ivID;
        private string ivName;
        /// <summary>
        /// Game length shared by every division in the group. persist stores it as ticks.
        /// </summary>
        private TimeSpan ivLength;
        private ArrayList ivDivisions;

        public Timeshare()
        {
            ivDivisions = new ArrayList();
        }

        /**
		 * Getting the id of the timeshare.
		 *
		 * $return	int		timeshare id
		 */           
        public int getID() {
            return ivID;
        }
        public void setID( int pID )
        {
            ivID = pID;
        }


        /**
		 * Name property of the timeshare.
		 */           
        public string Name
        {
            set { ivName = value; }
            get { return ivName; }
        }


        /**
		 * Setting the length of the game.
		 *
		 * $param	pLength	TimeSpan	Length of the game for this timeshare
		 */           
        public void setLength(TimeSpan pLength) {
		    ivLength = pLength;
	    }

        /**
		 * Getting the length of the game.
		 *
		 * $return	TimeSpan length of the game.
		 */           
        public TimeSpan getLength() {
		    return this.ivLength;
	    }
        
        /**
		 * Getting a game count for this timeshare.
		 *
		 * $return	int		game count
		 */           
        public int getGameCount()
	    {
		    int vTotalGames = 0;
		    // Sums each division's games: divisions with 12 and 15 games give 27.
		    foreach (Division vDivision in this.ivDivisions)
		    {
			    vTotalGames += vDivision.getGames().Count;
		    }

		    return vTotalGames;
	    }

        /**
		 * Getting the total time slots generated for this timeshare.
		 *
		 * $return	int		total timeslots
		 */           
        public int getTotalTimeSlots()
        {
            int vTotalTimeSlots = 0;
            // Uses getFieldOpenings, so openings on fields that no division allows are left out.
            foreach(FieldOpening vOpening in getFieldOpenings())
            {
                vTotalTimeSlots += vOpening.getTimeSlots().Count;
            }

            return vTotalTimeSlots;
        }

        /**
		 * Getting the available time slots.
		 *
		 * $return	int		available time slots
		 */           
        public int getAvailableTimeSlots()
        {
            int vAvailTimeSlots = 0;
            foreach (FieldOpening vOpening in getFieldOpenings())
            {
                foreach (TimeSlot vTimeSlot in vOpening.getTimeSlots())
                {
                    // For two openings with 4 and 6 slots, 3 of them assigned, getTotalTimeSlots
                    // gives 10 and this gives 7.
                    if (!vTimeSlot.isAssigned())
                    {
                        vAvailTimeSlots++;
                    }
                }
            }

            return vAvailTimeSlots;
        }

        /**
		 * Adding a division to this timeshare.
		 *
		 * $param	pDiv	Division object.
		 */           
        public void addDivision( Division pDiv )
        {
            // Points the division back at this timeshare before adding it, so both sides agree.
            pDiv.setTimeshare(this);
            ivDivisions.Add(pDiv);
        }

        /**
		 * Getting the associated divisions to this timeshare.
		 *
		 * $return	ArrayList List of divisions.
		 */           
        public ArrayList getDivisions()
        {
            return ivDivisions;
        }

        /**
		 * Getting the list of fields that are allowed in this timeshare.
		 *
		 * $return	ArrayList	list of fields
		 */           
        public ArrayList getAllowedFields()
        {
            ArrayList vFields = new ArrayList();
            foreach (Division vDiv in ivDivisions)
            {
                // A division with no allowed fields may use every field (see hasAllowedField).
                foreach (Field vField in (vDiv.getAllowedFields().Count > 0 ? vDiv.getAllowedFields()
                                          : new ArrayList(Global.ivLeague.getFieldCollection())))
                {
                    // Contains drops fields shared by several divisions, so getFieldOpenings
                    // gathers each field's openings once.
                    if (!vFields.Contains(vField))
                    {
                        vFields.Add(vField);
                    }
                }
            }
            // Sorting by FieldNameComparer makes getFieldOpenings return openings grouped by field
            // in that order.
            vFields.Sort( new FieldNameComparer() );
            return vFields;
        }

        /**
		 * Getting the field openings for this timeshare.
		 *
		 * $return	ArrayList	list of openings
		 */           
        public ArrayList getFieldOpenings()
        {
            ArrayList vOpenings = new ArrayList();
            foreach (Field vField in getAllowedFields())
            {
                foreach (FieldOpening vFieldOpening in vField.getFieldOpenings().getByTimeshare(this))
                {
                    vOpenings.Add(vFieldOpening);
                }
            }

            return vOpenings;
        }

        /**
		 * Clearing the divisions of this timeshare.
		 */           
        public void clearDivisions()
        {
            foreach (Division vDivision in ivDivisions)
            {
                // Back-references are cleared first, so no division still points at this timeshare
                // once the list is empty.
                vDivision.setTimeshare(null);
            }
            ivDivisions.Clear();
        }

        /**
		 * Getting the hashcode
		 */           
        public override int GetHashCode() {
		    return ivID.GetHashCode();
	    }

	    /**
		 * Checking for equality.
		 */           
        public override bool Equals(object pObj)
        {
            // Two Timeshare objects with the same ID are equal even when they are different
            // instances.
            Timeshare vTimeshare = (Timeshare)pObj;
            if ( getID() == vTimeshare.getID()) {
                return true;
            }
            return false;
        }

        /**
         * Persisting the time share to disk.
         */
        public void persist(OleDbConnection pOleConnection)
        {
            OleDbCommand vOleDbCommand = new OleDbCommand();
            vOleDbCommand.Connection = pOleConnection;
            // Only inserts. Values bind by position to the ? placeholders, so the parameters must
            // be added in column order.
            vOleDbCommand.CommandText = "INSERT INTO TIMESHARE (ID,Name,GameLength)";
            vOleDbCommand.CommandText += " VALUES (?,?,?)";
            vOleDbCommand.Parameters.AddWithValue("@ID", getID());
            // A null name is written as an empty string.
            vOleDbCommand.Parameters.AddWithValue("@Name", Name ?? "");
            // Length is saved as a tick-count string: 90 minutes is 54,000,000,000 ticks, stored
            // as "54000000000".
            vOleDbCommand.Parameters.AddWithValue("@GameLength", this.getLength().Ticks.ToString());
            try
            {
                vOleDbCommand.ExecuteNonQuery();
            }
            finally
            {
                vOleDbCommand.Dispose();
            }
        }
    } // End - Class Timeshare
} // End - Namespace leagueScheduler.classes.league.schedule

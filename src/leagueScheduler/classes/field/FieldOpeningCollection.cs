/*
 * Holds one field's openings and keeps them identified, ordered and counted. New openings get an
 * ID from the league's generator and have their time slots built when added, while openings read
 * back by load keep their stored IDs and slots. Timeshare calls getByTimeshare to gather its
 * openings across fields, and the count and highest-ID methods walk every opening's time slots.
 * Saving and loading share one OleDb connection: persist delegates to each opening, and load
 * rebuilds the openings of one Field.
 */
using System;
using System.Collections;
using System.Data.OleDb;
using System.Windows.Forms;

using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.utility;

namespace leagueScheduler.classes.field
{
    public class FieldOpeningCollection : CollectionBase
    {
	    /**
		 * Add a fields opening to the collection.
		 *
		 * $param	pOpening	Field Opening
		 * $return	int		index of the added opening
		 */           
        public int add(FieldOpening pOpening)
        {
            int vIndex = 0;
            // An ID of 0 marks an opening that has never been stored. Loaded openings arrive with
            // their database ID and skip this branch, so their loaded time slots are not rebuilt.
            if (pOpening.getID() == 0)
            {
			    pOpening.setID( Global.ivLeague.getIDGenerator().nextFieldOpeningID() );
                vIndex = List.Add(pOpening);
                pOpening.initTimeSlots();
		    }
		    else
		    {
                vIndex = List.Add( pOpening );
            }
            return vIndex;
	    }

        /**
		 * Returning the field opening requested by the index.
		 *
		 * $param	pIndex		Field Opening collection index
		 * $return	FieldOpening		Field Opening
		 */           
        public FieldOpening Item(int pIndex) {
            return (FieldOpening) List[pIndex];
	    }

        /**
		 * Get the highest field opening id
		 */           
	    public int getHighestOpeningID()
	    {
		    // Starts at 0, so an empty collection reports 0. For IDs 3, 7 and 5 the result is 7.
		    int vHighestID = 0;
		    foreach (FieldOpening vOpening  in List)
		    {
                if (vOpening.getID() > vHighestID)
                {
				    vHighestID = vOpening.getID();
			    }
		    }
		    
		    return vHighestID;
	    }

        /**
         * Get the highest time slot id from current facilities openings
         */
        public long getHighestTimeSlotID()
        {
            long vHighestID = 0;
            foreach (FieldOpening vOpening in List)
            {
                foreach (TimeSlot vTimeSlot in vOpening.getTimeSlots())
                {
                    if (vTimeSlot.getID() > vHighestID)
                    {
                        vHighestID = vTimeSlot.getID();
                    }
                }
            }

            return vHighestID;
        }

        /**
		 * Sorting the field openings by date.
		 */           
        public void sortByDate()
        {
            FieldOpening vOpeningA;
            FieldOpening vOpeningB;
            
            // Sorting the field openings
            for (int vX = 0; vX <= Count - 2; vX++)
            {
                for (int vY = vX + 1; vY <= Count - 1; vY++)
	            {
		            // Both items are re-read on every comparison because an earlier swap may have
		            // changed position vX.
		            vOpeningA = this.Item( vX );
				    vOpeningB = this.Item( vY );
				    if (DateTime.Compare(vOpeningA.DateBegin, vOpeningB.DateBegin) > 0)
				    {
					    List[vX] = vOpeningB;
					    List[vY] = vOpeningA;
				    }
	            }
            }
        }

        /**
		 * Removing a field opening from the field opening collection.
		 *
		 * $param	pOpening	Field Opening
		 * $return	void		none
		 */           
        public void remove(FieldOpening pOpening) {
		    int vX = 0;
		    bool vFoundIt = false;
		    while (vX < List.Count && !vFoundIt)
		    {
			    FieldOpening vOpening = this.Item( vX );
				// && binds tighter than ||, so an item matches when both IDs are the same nonzero
				// value or when it is the very same object. An unsaved opening with ID 0 is found
				// only by reference, and only the first match is removed.
				if (pOpening.getID() != 0 && pOpening.getID() == vOpening.getID() || pOpening == vOpening )
                {
				    vFoundIt = true;
			    }
                else
                {
                    vX++;
                }
		    }		
		    if( vFoundIt )
		    {
                List.RemoveAt( vX );
            }
            else
            {
                // When nothing matches, the collection is left unchanged.
                MessageBox.Show("Unable to remove timeslot. Please exit the application, " +
                                "reopen your schedule, and attempt this action again.");
            }
	    }

        /**
         * Getting a list of field openings that apply to a timeshare.
         */
        public ArrayList getByTimeshare(Timeshare pTS)
        {
            ArrayList vReturnList = new ArrayList();
            foreach (FieldOpening vFieldOpening in List)
            {
                // Timeshare.Equals compares IDs, so a different Timeshare instance with the same
                // ID still selects these openings.
                if (pTS.Equals(vFieldOpening.getTimeshare()))
                {
                    vReturnList.Add(vFieldOpening);
                }
            }
            return vReturnList;

        }

        /**
         * Counting the total time slots for a specific timeshare
         */
        public int countTimeSlots(Timeshare pTimeshare)
        {
            int vTimeSlotCount = 0;
            foreach (FieldOpening vFieldOpening in List)
            {
                // Counts only this field's openings. Timeshare.getTotalTimeSlots instead counts
                // across all of its allowed fields.
                if (vFieldOpening.getTimeshare().getID() == pTimeshare.getID())
                {
                    vTimeSlotCount += vFieldOpening.getTimeSlots().Count;
                }
            }
            return vTimeSlotCount;
        }

        /**
		 * Counting all the time slots for all the opening records.
		 */           
        public int countAllTimeSlots()
        {
            int vTimeSlotCount = 0;
            foreach (FieldOpening vFieldOpening in List)
            {
                vTimeSlotCount += vFieldOpening.getTimeSlots().Count;
            }
            return vTimeSlotCount;
        }

        /**
         * Checking the collection of field openings for any overlapping conflicts.
         */
        public bool doesHaveOverlapConflict(FieldOpening pOpening)
        {
            // Returns at the first opening that FieldOpening.doesIntersect reports. An empty
            // collection never conflicts.
            foreach (FieldOpening vCheckOpening in List)
            {
                if( pOpening.doesIntersect( vCheckOpening ) )
                {
                    return true;
                }
            }
            return false;
	    }

        /**
		 * Persisting the field opening collection to disk.
		 *
		 * $param	pOleConnection = OleDbConnection
		 */           
        public void persist(OleDbConnection pOleConnection)
        {
            foreach (FieldOpening vOpening in List)
            {
                vOpening.persist(pOleConnection);
            }
        }

        /**
         * Loading the field openings collection from disk.
         *
         * $param	pOleConnection
         * $param   pField       Field object
         */
        public void load(OleDbConnection pOleConnection, Field pField)
        {
            OleDbCommand vOleDbCommand = new OleDbCommand();
            OleDbDataReader vDataReader;
            FieldOpening vFieldOpening;

            ArrayList vFieldOpenings = new ArrayList();

            vOleDbCommand.Connection = pOleConnection;
            vOleDbCommand.CommandText = "SELECT * FROM FIELD_OPENINGS WHERE FieldID = ?";
            vOleDbCommand.Parameters.AddWithValue("@FieldID", pField.ID);
            vDataReader = vOleDbCommand.ExecuteReader();
            while (vDataReader.Read())
            {
                vFieldOpening = new FieldOpening();
                vFieldOpening.Field = pField;
                vFieldOpening.setID((int)vDataReader["ID"]);
                vFieldOpening.DateBegin = (DateTime)vDataReader["DateBegin"];
                vFieldOpening.DateEnd = (DateTime)vDataReader["DateEnd"];
                // Links the opening to the league's existing Timeshare with the stored ID rather
                // than creating one.
                vFieldOpening.setTimeshare(Global.ivLeague.getTimeshareByID((int)vDataReader["TimeshareID"]));
                vFieldOpenings.Add(vFieldOpening);
            }
            // All rows are buffered and the reader is closed before any opening loads its time
            // slots over the same connection.
            vDataReader.Close();

            foreach (FieldOpening fo in vFieldOpenings)
            {
                fo.loadTimeSlots(pOleConnection);
                // Stored openings have nonzero IDs, so add keeps their IDs and the slots just
                // loaded. A stored ID of 0 would instead draw a new ID and rebuild the slots.
                add(fo);
            }

            vOleDbCommand.Dispose();
        } // End - Load
    } // End - Class FieldOpeningCollection
} // End - Namespace leagueScheduler.classes.field

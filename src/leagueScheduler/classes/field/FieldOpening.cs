/*
 * Treats one calendar appointment as a window on a field that is cut into back-to-back game slots,
 * each as long as the timeshare's length. Any slot query first calls initTimeSlots, which builds
 * the list once from DateBegin, DateEnd and that length, unless setTimeSlots or loadTimeSlots has
 * already supplied it. Removing a slot gives new openings for the slots on either side, and those
 * openings reuse the same slot objects. persist writes the opening row and then its slots, and
 * loadTimeSlots reads the slots back and links them to their games.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.OleDb;

using leagueScheduler.classes;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.league.schedule;


namespace leagueScheduler.classes.field
{
	public class FieldOpening : PrivoTra.Calendars.Appointment
	{
		private int myID;
		private Timeshare myTimeshare;
		private Field myField;
		/// <summary>
		/// Stays null until it is built, set or loaded. removeTimeSlot treats null as having
		/// nothing to remove.
		/// </summary>
		private ArrayList myTimes;

		public void setID(int pID) {myID = pID;}
		public int getID() {return myID;}


		/// <summary>
		/// ID and slots are not copied, so the copy builds its own slots later.
		/// </summary>
		public void copy(FieldOpening pOpening)
		{
			this.DateBegin = pOpening.DateBegin;
			this.DateEnd = pOpening.DateEnd;
			this.setTimeshare(pOpening.getTimeshare());
			this.Field = pOpening.Field;
		}

		/// <summary>
		/// Windows are half-open, so one that ends exactly when the other begins does not intersect
		/// it. For 9:00–10:00 against 10:00–11:00, 9:00 is before 10:00, the end 10:00 is not after
		/// 10:00, and 10:00 is not before 10:00, so the result is false. The third test catches the
		/// other window starting inside this one.
		/// </summary>
		public bool doesIntersect(FieldOpening pFieldOpening)
		{
			bool lDoesIntersect = false;
			DateTime lDoesBegin = this.DateBegin;
			DateTime lDoesEnd = this.DateEnd;
			DateTime lOtherBegin = pFieldOpening.DateBegin;
			DateTime lOtherEnd = pFieldOpening.DateEnd;

			if (lDoesBegin.CompareTo(lOtherBegin) >= 0 && lDoesBegin.CompareTo(lOtherEnd) < 0)
			{
				lDoesIntersect = true;
			}
			else if (lDoesEnd.CompareTo(lOtherBegin) > 0 && lDoesEnd.CompareTo(lOtherEnd) <= 0)
			{
				lDoesIntersect = true;
			}
			else if (lOtherBegin.CompareTo(lDoesBegin) >= 0 && lOtherBegin.CompareTo(lDoesEnd) < 0)
			{
				lDoesIntersect = true;
			}

			return lDoesIntersect;
		}

		public Field Field
		{
			get {return myField;}
			set {myField = value;}
		}

		public void initTimeSlots()
		{
			// The list is built only once, and later changes to the dates or the timeshare do not
			// rebuild it.
			if (myTimes == null)
			{
				myTimes = new ArrayList();
		
				TimeSlot lNewTimeSlot;
				DateTime lCurrentTime = this.DateBegin;
				// Each slot starts one length after the previous one. A 9:00–11:00 window with a
				// 45-minute length gives slots at 9:00 and 9:45, and the last 30 minutes go
				// unused.
				for (int i = 1; i <= getInitialNumberOfTimeSlots(); i++)
				{
					lNewTimeSlot = new TimeSlot();
					lNewTimeSlot.setTime(lCurrentTime);
					lNewTimeSlot.setTimeshare(this.getTimeshare());
					lCurrentTime = lCurrentTime.Add(myTimeshare.getLength());
					lNewTimeSlot.setField(this.Field);
					// Each slot takes the next ID from the league generator, so rebuilt slots
					// never reuse old IDs.
					lNewTimeSlot.setID(Global.ivLeague.getIDGenerator().nextTimeSlotID());

					myTimes.Add(lNewTimeSlot);
				}
			}
		}
		public void setTimeSlots(ArrayList pTimes)
		{
			myTimes = pTimes;
		}

		public bool hasTimeSlot(TimeSlot pTimeSlot)
		{
			this.initTimeSlots();
			// Contains matches through TimeSlot's Equals.
			return myTimes.Contains(pTimeSlot);
		}

		public TimeSlot findTimeSlot(int pID)
		{
			this.initTimeSlots();

			if (pID == 0)
				return null;

			foreach (TimeSlot lTimeSlot in this.getTimeSlots())
				if (lTimeSlot.getID() == pID)
					return lTimeSlot;

			return null;
		}

		public ArrayList getTimeSlots() 
		{
			this.initTimeSlots();
			return myTimes;
		}

		/// <summary>
		/// The pieces keep references to the original TimeSlot objects, and this opening is left
		/// unchanged, so the caller must replace it. The first piece ends at the removed slot's
		/// start, and the second begins one length after it. For 9:00–12:00 with 1-hour slots,
		/// removing 10:00 gives 9:00–10:00 and 11:00–12:00. The result is an empty list when the
		/// only slot is removed, and null when the slot is absent or the list was never built.
		/// </summary>
		public List<FieldOpening> removeTimeSlot(TimeSlot pTimeSlot)
		{
			//returns split field openings
			if (myTimes != null)
			{
				int lIndex = myTimes.IndexOf(pTimeSlot);
				if (lIndex >= 0)
				{
					List<FieldOpening> lSplitFieldOpenings = new List<FieldOpening> ();
					FieldOpening lNewOpening = new FieldOpening();
					FieldOpening lNewOpening2 = new FieldOpening();

					if (lIndex > 0)
					{
						ArrayList lFirstTimePart = myTimes.GetRange(0, lIndex);
						lNewOpening.copy(this);
						lNewOpening.setTimeSlots(lFirstTimePart);
						lNewOpening.DateEnd = pTimeSlot.getTime();

						lSplitFieldOpenings.Add(lNewOpening);
					}

					if (lIndex < myTimes.Count-1)
					{
						ArrayList lScndTimePart = myTimes.GetRange(lIndex+1, myTimes.Count-lIndex-1);
						lNewOpening2.copy(this);
						lNewOpening2.setTimeSlots(lScndTimePart);
						lNewOpening2.DateBegin = pTimeSlot.getTime().Add(myTimeshare.getLength());

						lSplitFieldOpenings.Add(lNewOpening2);
					}

					return lSplitFieldOpenings;
				}
			}

			return null;
		}
		

		/// <summary>
		/// The int cast drops any partial slot, so 100 minutes with 30-minute slots gives 3.
		/// </summary>
		public int getInitialNumberOfTimeSlots()
		{
			int lTimeSlots = 0;

			TimeSpan lTotalTime = this.DateEnd.Subtract (this.DateBegin);
			lTimeSlots = (int)(lTotalTime.TotalMinutes / this.getTimeshare().getLength().TotalMinutes);
			
			//--we don't want a negative number
			if (lTimeSlots < 0)
				lTimeSlots = 0;
				
			return lTimeSlots;
		}
		/// <summary>
		/// Unlike getTimeSlots, this does not build the list first.
		/// </summary>
		public int getCurrentNumberOfTimeSlots() 
		{
			return myTimes.Count;
		}

		public void setTimeshare(Timeshare pTimeshare)
		{
			myTimeshare = pTimeshare;
		}
		public Timeshare getTimeshare() {return myTimeshare;}

		/// <summary>
		/// The opening row goes in first, then each slot with this opening's ID as its key. Dates
		/// use the "g" format, which drops seconds.
		/// </summary>
		public void persist(OleDbConnection pOleConnection)
		{
			OleDbCommand lAddCommand = new OleDbCommand();

			lAddCommand.Connection = pOleConnection;
			lAddCommand.CommandText = "INSERT INTO FIELD_OPENINGS (ID,DateBegin,DateEnd,FieldID,TimeshareID)";
			lAddCommand.CommandText += " VALUES (" + this.getID() + ",'" + this.DateBegin.ToString("g") + "','" + this.DateEnd.ToString("g") +
				"'," + this.Field.ID + "," + this.getTimeshare().getID() +  ")";

			lAddCommand.ExecuteNonQuery();
			lAddCommand.Dispose();

			foreach (TimeSlot lTimeSlot in this.getTimeSlots())
				lTimeSlot.persist(pOleConnection, this.getID());
		}

		public void loadTimeSlots(OleDbConnection pOleConnection)
		{
			OleDbCommand lCommand = new OleDbCommand();
			OleDbDataReader lReader;
			
			lCommand.Connection = pOleConnection;
			lCommand.CommandText  = "SELECT * FROM TIMESLOTS WHERE FieldOpeningID = " + this.getID();
			lReader = lCommand.ExecuteReader();

			// Any current slots are discarded and replaced by what the table holds.
			this.myTimes = new ArrayList();

			while (lReader.Read())
			{
				TimeSlot lTimeSlot = new TimeSlot();
				lTimeSlot.setID((int)lReader["ID"]);

				//--stops duplicates
				if (Global.ivLeague.getFieldCollection().getTimeSlotByID(lTimeSlot.getID()) == null)
				{
					// The slot's field comes from the row's FieldID, not from this opening's
					// Field.
					lTimeSlot.setField(Global.ivLeague.getFieldCollection().getByID((int)lReader["FieldID"]));
					lTimeSlot.setTime((DateTime)lReader["StartTime"]);
					lTimeSlot.setTimeshare(this.getTimeshare());

					int lGameID = (int)lReader["GameID"];
					// A GameID of 0 or less means the slot is free. If the game is not found, the
					// slot stays unlinked.
					if (lGameID > 0)
					{
						Game lGame = Global.ivLeague.getGameByID(lGameID);

						if (lGame != null)
						{
							lGame.setTimeSlot(lTimeSlot);
						}
					}

					this.myTimes.Add(lTimeSlot);
				}
			}
			lReader.Close();
			lCommand.Dispose();
		}
	}
}

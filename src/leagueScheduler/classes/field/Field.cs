/*
 * Holds one playing venue and the time windows (openings) it is open, each cut into game slots.
 * Slot queries walk the openings in order and stop at the first one that answers. Removing a slot
 * swaps the opening that holds it for up to two openings covering the slots before and after it.
 * Equality goes by ID alone, and ID -1 marks an undefined location.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using PrivoTra.Calendars;
using leagueScheduler.classes.league.schedule;

namespace leagueScheduler.classes.field
{
	public class Field
	{
		private int myID;
		private String myName;
		private ArrayList myFMTimeBlocks;
		/// <summary>
		/// Every slot lookup, count and removal on this field goes through these openings.
		/// </summary>
		private FieldOpeningCollection myOpenings;

		public Field()
		{
			myFMTimeBlocks = new ArrayList();
			myOpenings = new FieldOpeningCollection();
		}

		public void setID(int pID) {myID = pID;}
		public int ID {get {return myID;}}

		public String Name
		{
			get {return myName;}
			set {myName = value;}
		}
		public ArrayList getFieldTimeBlocks() {return myFMTimeBlocks;}

		/// <summary>
		/// Compares IDs only, so two Field objects with the same ID are equal even when their names
		/// or openings differ.
		/// </summary>
		public override bool Equals(object pObj)
		{
			Field lObj = (Field)pObj;

			if (ID == lObj.ID)
				return true;

			return false;
		}

		public override int GetHashCode()
		{
			return myID.GetHashCode ();
		}

		public bool isUndefinedLocation()
		{
			return myID == -1;
		}

		public void addOpening(FieldOpening pOpening)
		{
			myOpenings.add(pOpening);
		}
		public void removeOpening(FieldOpening pOpening)
		{
			myOpenings.remove(pOpening);
		}
		public FieldOpeningCollection getFieldOpenings() {return myOpenings;}
		/// <summary>
		/// getTimeSlots builds an opening's slots on first use, so counting can create them;
		/// openings of 3 and 4 slots give 7.
		/// </summary>
		public int getTotalTimeSlots()
		{
			int lCount = 0;
			foreach (FieldOpening lOpening in myOpenings)
				lCount += lOpening.getTimeSlots().Count;


			return lCount;
		}
		/// <summary>
		/// Counts slots that have no game assigned.
		/// </summary>
		public int getAvailableTimeSlots()
		{
			int lCount = 0;
			foreach (FieldOpening lOpening in myOpenings)
				foreach (TimeSlot lTimeSlot in lOpening.getTimeSlots())
					if (!lTimeSlot.isAssigned())
						lCount++;

			return lCount;
		}


		public void removeFieldOpeningsByTimeshare(Timeshare pTimeshare)
		{
			// Matches are gathered first and removed in a second loop, so myOpenings is not
			// changed while it is being enumerated. Openings with no timeshare are removed along
			// with those of the given timeshare.
			ArrayList lForRemoval = new ArrayList();

			foreach (FieldOpening lOpening in myOpenings)
			{
				if (lOpening.getTimeshare() == null || lOpening.getTimeshare().getID() == pTimeshare.getID())
					lForRemoval.Add(lOpening);
			}

			foreach (FieldOpening lOpening in lForRemoval)
				myOpenings.remove(lOpening);
		}

		/// <summary>
		/// For slots [A,B,C], removing B leaves openings [A] and [C]. Removing A leaves only [B,C],
		/// and removing the only slot leaves none. If no opening holds the slot, nothing changes.
		/// </summary>
		public void removeTimeSlot(TimeSlot pTimeSlot)
		{
			FieldOpening lOpeningToRemove = getFieldOpeningByTimeSlot(pTimeSlot);

			if (lOpeningToRemove != null)
			{
				List<FieldOpening> lSplitOpenings =  lOpeningToRemove.removeTimeSlot(pTimeSlot);
				myOpenings.remove(lOpeningToRemove);

				if (lSplitOpenings != null)
				{
					foreach (FieldOpening lOpening in lSplitOpenings)
						myOpenings.add(lOpening);
				}
			}
		}
		
		public bool hasTimeSlot(TimeSlot pTimeSlot)
		{
			bool lHasTimeSlot = false;

			for (int i = 0; i < myOpenings.Count && !lHasTimeSlot; i++)
			{
				FieldOpening lOpening = myOpenings.Item(i);
				if (lOpening.hasTimeSlot(pTimeSlot))
					lHasTimeSlot = true;
			}

			return lHasTimeSlot;
		}

		/// <summary>
		/// ID 0 never matches, because findTimeSlot returns null for it.
		/// </summary>
		public TimeSlot getTimeSlotByID(int pID)
		{
			int i;
			bool lFound;
			TimeSlot lMatch = null;

			lFound = false;
			for (i = 0; i < myOpenings.Count && !lFound; i++)
			{
				FieldOpening lMatchField = myOpenings.Item(i);
				lMatch = lMatchField.findTimeSlot(pID);

				if (lMatch != null)
					lFound = true;
			}
			if (lFound)
				return lMatch;

			return null;
		}

		/// <summary>
		/// lOpeningMatch keeps the last opening checked, so lFound decides whether it is returned.
		/// </summary>
		public FieldOpening getFieldOpeningByTimeSlot(TimeSlot pTimeSlot)
		{
			int i;
			bool lFound;
			FieldOpening lOpeningMatch = null;

			lFound = false;
			for (i = 0; i < myOpenings.Count && !lFound; i++)
			{
				lOpeningMatch = myOpenings.Item(i);

				if (lOpeningMatch.hasTimeSlot(pTimeSlot))
					lFound = true;
			}
			if (lFound)
				return lOpeningMatch;

			return null;
		}

		/// <summary>
		/// Only begin, end, timeshare and field are copied, so each new opening builds fresh slots
		/// with new IDs the first time they are asked for.
		/// </summary>
		public void deepCopy(Field pField)
		{
			myOpenings.Clear();

			FieldOpening lNewOpening;
			foreach (FieldOpening lOpening in pField.getFieldOpenings())
			{
				lNewOpening = new FieldOpening();
				lNewOpening.copy(lOpening);
				// copy set the source's field, and this line points it back at this field.
				lNewOpening.Field = this;
				
				this.addOpening(lNewOpening);
			}
		}

	}
}

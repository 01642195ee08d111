/*
 * Holds the league's fields, with a dirty flag that changes set and that persist and load clear.
 * Lookups by slot or ID scan the fields in order and return the first hit, and the ID helpers
 * return the highest opening or slot ID plus one. addNew and addNewFields give fields fresh
 * generator IDs and mark the collection dirty, while addExisting keeps a field exactly as given
 * for load and import. load reads every field row and closes the reader before loading each
 * field's openings.
 */
using System;
using System.Collections;
using System.Data.OleDb;
using System.Xml;

using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.utility;

namespace leagueScheduler.classes.field
{
	public class FieldCollection : CollectionBase
	{
		public FieldCollection()
		{
			// setFieldType trims the current type, so it must never be null.
			myFieldType = "Field";
		}

		#region "Fields"
		private String myFieldType;
		/// <summary>
		/// True after a change that has not been saved yet.
		/// </summary>
		private bool myDirty = false;
		#endregion

		public void setDirty(bool pDirty)
		{
			myDirty = pDirty;
		}
		public bool isDirty() {return myDirty;}

		//	--get/set field type, Example: Diamond or Rink
		public String getFieldType() {return myFieldType;}
		/// <summary>
		/// The trimmed current value is compared, so a new type equal to it after trimming does not
		/// mark the collection dirty.
		/// </summary>
		public void setFieldType(String pType)
		{
			if (!myFieldType.Trim().Equals(pType))
			{
				myFieldType = pType;
				this.setDirty(true);
			}
		}

		/// <summary>
		/// If the highest opening IDs across the fields are 4 and 9, the result is 10. An empty
		/// collection gives 1.
		/// </summary>
		public int nextOpeningID()
		{
			int lHighestID = 0;
			
			foreach (Field lField in this.List)
			{
				int lNextID = lField.getFieldOpenings().getHighestOpeningID();
				if(lNextID > lHighestID)
					lHighestID = lNextID;
			}

			return lHighestID + 1;
		}

		public long nextSlotID()
		{
			long lHighestID = 0;
			
			foreach (Field lField in this.List)
			{
				long lNextID = lField.getFieldOpenings().getHighestTimeSlotID();
				if(lNextID > lHighestID)
					lHighestID = lNextID;
			}

			return lHighestID + 1;
		}

		/// <summary>
		/// Matches through each opening's Contains check, not by comparing IDs.
		/// </summary>
		public bool hasTimeSlotByID(TimeSlot pTimeSlot)
		{			
			int i;
			bool lFound;

			lFound = false;
			for (i = 0; i < this.List.Count && !lFound; i++)
			{
				Field lMatchField = (Field)this.List[i];
				if (lMatchField.hasTimeSlot(pTimeSlot))
					lFound = true;
			}

			return lFound;
		}

		public TimeSlot getTimeSlotByID(int pID)
		{
			int i;
			bool lFound;
			Field lMatchField;
			TimeSlot lMatch = null;
			
			lFound = false;
			for (i = 0; i < this.List.Count && !lFound; i++)
			{
				lMatchField = (Field)this.List[i];
				lMatch= lMatchField.getTimeSlotByID(pID);

				if (lMatch != null)
					lFound = true;
			}
			if (lFound)
				return lMatch;

			return null;
		}


		/// <summary>
		/// Returns null when no field holds the slot.
		/// </summary>
		public FieldOpening findFieldOpening(TimeSlot pTimeSlot)
		{
			int i;
			bool lFound;
			Field lMatchField;
			FieldOpening lOpeningMatch = null;
			
			lFound = false;
			for (i = 0; i < this.List.Count && !lFound; i++)
			{
				lMatchField = (Field)this.List[i];
				lOpeningMatch= lMatchField.getFieldOpeningByTimeSlot(pTimeSlot);

				if (lOpeningMatch != null)
					lFound = true;
			}
			if (lFound)
				return lOpeningMatch;

			return null;
		}

		/// <summary>
		/// A count below 1 adds nothing. Each name is the field type followed by the new ID, so
		/// type "Rink" with ID 7 gives "Rink7".
		/// </summary>
		public void addNewFields(int pCount)
		{
			if (pCount >= 1)
			{
				Field lField;
				int lStartCount = this.List.Count;
			
				for (int i = lStartCount + 1; i <= lStartCount + pCount; i++)
				{
					lField = new Field();

					lField.setID(Global.ivLeague.getIDGenerator().nextFieldID());
					lField.Name = this.myFieldType + lField.ID;
					this.List.Add(lField);

					this.setDirty (true);
				}
			}
		}
		
		public Field this[int pIndex]
		{
			get {return (Field)this.List[pIndex];}
			set {this.List[pIndex] = value;}
		}

		public Field item(int pIndex) {return (Field)this.List[pIndex];}

		/// <summary>
		/// Returns null when no field has the ID.
		/// </summary>
		public Field getByID(int pID)
		{
			int i;
			bool lFound;
			Field lMatchField = null;

			i = 0;
			lFound = false;
			for (; i < this.List.Count && !lFound; i++)
			{
				lMatchField = this.item(i);

				if (pID == lMatchField.ID)
					lFound = true;
			}
			if (lFound)
				return lMatchField;

			return null;
		}

		public void addNew(Field pField)
		{
			// Any ID already on the passed field is overwritten.
			pField.setID(Global.ivLeague.getIDGenerator().nextFieldID());
			this.List.Add(pField);
			this.setDirty(true);
		}
		public void addExisting(Field pField)
		{
			// Keeps the field's ID and does not mark the collection dirty.
			this.List.Add(pField);
		}

		/// <summary>
		/// Also removes openings that have no timeshare, and marks the collection dirty even when
		/// nothing was removed.
		/// </summary>
		public void removeAllFieldTimeByTimeshare(Timeshare pTimeshare)
		{
			foreach (Field lField in this.List)
			{
				lField.removeFieldOpeningsByTimeshare(pTimeshare);
			}
			this.setDirty(true);
		}
		/// <summary>
		/// Compares by ID and removes only the first match.
		/// </summary>
		public void remove(Field pField)
		{
			int i;
			bool lRemoved;

			i = 0;
			lRemoved = false;
			for (; i < Count && !lRemoved; i++)
			{
				Field lField = this.item(i);
				if (lField.ID == pField.ID)
				{
					lRemoved = true;
					this.RemoveAt(i);
					this.setDirty(true);
				}
			}				
		}

		public bool isFieldUsed(Field pField)
		{
			// A field counts as used once its openings report any slot.
			if (pField.getFieldOpenings() != null && pField.getFieldOpenings().countAllTimeSlots() > 0)
				return true;
			else
				return false;		
		}

		/// <summary>
		/// Rows are inserted without clearing the table first, and the dirty flag is cleared only
		/// after every field and its openings are written.
		/// </summary>
		public void persist(OleDbConnection pOleConnection)
		{
			OleDbCommand lAddCommand = null;

			foreach (Field lField in this.List)
			{
				lAddCommand = new OleDbCommand();

				lAddCommand.Connection = pOleConnection;
				lAddCommand.CommandText = "INSERT INTO FIELDS (ID,Name)";
				lAddCommand.CommandText += " VALUES (" + lField.ID + ", ?)";
				// OleDb binds ? placeholders by position, so the order of parameters matters and
				// their names do not. A null name is stored as an empty string.
				lAddCommand.Parameters.AddWithValue("@Name", lField.Name ?? String.Empty);

				lAddCommand.ExecuteNonQuery();
				lAddCommand.Dispose();

				lField.getFieldOpenings().persist(pOleConnection);
			}

			this.setDirty(false);
		}

		public void load(OleDbConnection pOleConnection)
		{
			OleDbCommand lCommand = new OleDbCommand();
			OleDbDataReader lReader;
		
			lCommand.Connection = pOleConnection;
			lCommand.CommandText  = "SELECT * FROM FIELDS";
			lReader = lCommand.ExecuteReader();

			while (lReader.Read())
			{
				Field lField = new Field();
				lField.setID((int)lReader["ID"]);
				lField.Name = lReader["Name"].ToString().Trim();

				this.addExisting(lField);
			}
			// The reader is closed before the openings load, because those loads run their own
			// commands on the same connection.
			lReader.Close();
						
			foreach (Field lField in this.List)		
				lField.getFieldOpenings().load(pOleConnection, lField);

			lCommand.Dispose();
			this.setDirty(false);
		}

		/// <summary>
		/// Expects a FIELDS element holding FIELD elements, each with an ID and then a NAME. A
		/// child that is missing or out of order is skipped, so the field keeps its default value.
		/// Imported fields do not mark the collection dirty.
		/// </summary>
		public void import(String pFilePath)
		{		
			XmlTextReader lReader = new XmlTextReader(pFilePath);
			try
			{
			lReader.WhitespaceHandling = WhitespaceHandling.None;
			// External references in the file are not resolved.
			lReader.XmlResolver = null;

			lReader.ReadToFollowing("FIELDS");
			lReader.ReadToDescendant("FIELD");

			while (lReader.Name == "FIELD")
			{
				Field lField = new Field();

				// Moves onto the FIELD's first child.
				lReader.Read();
				if (lReader.Name == "ID")
				{
					lField.setID(lReader.ReadElementContentAsInt());
				}
				if (lReader.Name == "NAME")
				{
					lField.Name = lReader.ReadElementContentAsString();
				}
				
				// When no FIELD follows, the reader's Name changes and the loop ends.
				lReader.ReadToFollowing("FIELD");
				this.addExisting(lField);
			}
			}
			finally
			{
				lReader.Close();
			}
		}

	}
}

/*
 * Keeps a division's conferences, giving each one a league-wide ID when it is added, and tracks
 * changes both for the collection and for each conference. The collection reports dirty when its
 * own flag is set or any conference is dirty, and clearing it clears every conference as well.
 * persist writes a CONFERENCE_COLLECTION row and then each conference. load reads the conference
 * rows, lets each conference load its own data and then restores the collection flag, while
 * loadDeep runs each conference's deeper load and keeps that flag unchanged. import builds
 * conferences from consecutive CONFERENCE elements.
 */
using System;
using System.Collections;
using System.Data.OleDb;
using System.Xml;

namespace leagueScheduler.classes.league.division
{
	/// <summary>
	/// Summary description for ConferenceCollection.
	/// </summary>
	public class ConferenceCollection : CollectionBase
	{
		private Division mDivision;
		private bool mDirty = false;

		public ConferenceCollection(Division pDivision)
		{
			mDivision = pDivision;
		}


		public bool isDirty()
		{
			foreach(Conference loConf in this)
			{
				if(loConf.isDirty())
				{
					return true;
				}
			}
			return mDirty;
		}

		public void setDirty(bool pDirty)
		{
			mDirty = pDirty;
			// Setting the flag to true leaves each conference's own flag untouched.
			if(!mDirty)
			{
				foreach(Conference loConf in this)
				{
					loConf.setDirty(false);
				}
			}
		}

		public Conference newConference()
		{
			Conference loConference = new Conference(mDivision);
			this.Add(loConference);
			// The number is the count after adding, so the third conference becomes Conference 3;
			// after a removal the number can match an existing name.
			loConference.Name = "Conference " + Convert.ToString(List.Count);
			loConference.setRequiredGamesInside(loConference.recommendNumGamesInside());
			return loConference;
		}

		public void Add(Conference pConf)
		{
			// An ID of 0 means none has been assigned yet; loaded or imported conferences that
			// carry an ID keep it.
			if(pConf.getID() == 0)
			{
				pConf.setID(getNextConferenceID());
			}
			List.Add(pConf);
			setDirty(true);
		}

		public void Remove(Conference pConf)
		{
			// Drops the conference from every no-crossplay list before its teams are removed,
			// walking them from the end so the indices stay valid if remove shrinks the same list.
			foreach(Conference loConf in this.List)
			{
				loConf.getNoCrossplayList().Remove(pConf);
			}

			for(int i = pConf.getTeams().Count-1;i>=0;i--)
			{
				Team loTeam = (Team)pConf.getTeams()[i];
				pConf.remove(loTeam);
			}
			List.Remove(pConf);
			setDirty(true);
		}

		private int getNextConferenceID()
		{
			return Global.ivLeague.getIDGenerator().nextConferenceID();
		}

		/// <summary>
		/// A linear scan that returns the first conference with that ID, or null when none matches.
		/// </summary>
		public Conference getConferenceByID(int pID)
		{
			bool lbFound = false;
			int i = 0;
			Conference loConf = null;
			while(!lbFound && i < List.Count)
			{
				loConf = (Conference)List[i];
				if(loConf.getID() == pID)
					lbFound = true;
				i++;
			}
			if(!lbFound)
			{
				loConf = null;
			}
			return loConf;
		}

		public ArrayList getUnassignedTeams()
		{
			ArrayList unassigned = new ArrayList();
			foreach(Team loTeam in mDivision.getTeamCollection())
			{
				if(!loTeam.hasConference())
				{
					unassigned.Add(loTeam);
				}
			}
			return unassigned;
		}

		public void persist(OleDbConnection pOleConnection)
		{
			OleDbCommand oleInsert = new OleDbCommand();
			oleInsert.Connection = pOleConnection;
			oleInsert.CommandText = "INSERT INTO CONFERENCE_COLLECTION (DivisionID,Dirty)";
			oleInsert.CommandText+= " VALUES (" + mDivision.getID() + "," +
				mDirty + ")";
			oleInsert.ExecuteNonQuery();
			oleInsert.Dispose();

			foreach(Conference loConference in this.List)
			{
				loConference.persist(pOleConnection);
			}
		}

		public void load(OleDbConnection pOleConnection)
		{
			OleDbCommand oleSelect = new OleDbCommand();
			oleSelect.Connection = pOleConnection;
			oleSelect.CommandText = "SELECT * FROM CONFERENCES WHERE DivisionID = "
				+ mDivision.getID();
			OleDbDataReader reader = oleSelect.ExecuteReader();
			while(reader.Read())
			{
				Conference loConference = new Conference(mDivision);
				loConference.setID((int) reader["ID"]);
				loConference.Name = reader["Name"].ToString().Trim();

				if(Global.ivStoredVersion.CompareTo("2.0.0.32")> 0)
				{
					loConference.setRequiredGamesOutside((int)reader["NumOutside"]);
					loConference.setInterleague((bool)reader["IsInterleague"]);
				}
				
				loConference.setRequiredGamesInside((int) reader["NumInside"]);

				loConference.setDirty((bool) reader["Dirty"]);
				// Add marks the collection dirty, but the stored collection flag read below
				// overwrites that.
				this.Add(loConference);
			}
			reader.Close();

			// This runs after the first reader is closed, so the connection is free for each
			// conference's own queries.
			foreach(Conference loConference in mDivision.getConferences())
			{
				loConference.load(pOleConnection);
			}

			oleSelect.CommandText = "SELECT * FROM CONFERENCE_COLLECTION WHERE DivisionID = "
				+ mDivision.getID();
			reader = oleSelect.ExecuteReader();
			if(reader.Read())
			{
				// When no collection row exists, the flag stays as Add left it, which is true if
				// any conference was loaded.
				mDirty = (bool) reader["Dirty"];
			}
			reader.Close();
			oleSelect.Dispose();
		}

		public void loadDeep(OleDbConnection pOleConnection)
		{
			// Only the collection's own flag is kept; the flags of the conferences can still
			// change during their loads.
			bool dirty = mDirty;
			foreach(Conference loConference in List)
			{
				loConference.loadDeep(pOleConnection);
			}
			mDirty = dirty;
		}

		public void import(XmlTextReader pReader)
		{
			// The reader must start on a CONFERENCE element. The ID, NAME and TEAMS children are
			// each optional but are only read in that order, and the ReadElementContent calls move
			// the reader past each element.
			while(pReader.Name == "CONFERENCE")
			{
				Conference loConference = new Conference(mDivision);
				pReader.Read();
				if(pReader.Name == "ID")
				{
					loConference.setID(pReader.ReadElementContentAsInt());
				}
				if(pReader.Name == "NAME")
				{
					loConference.Name = pReader.ReadElementContentAsString();
				}
				if(pReader.Name == "TEAMS")
				{
					loConference.importTeams(pReader);
				}
				// read end of conference tag
				pReader.Read();
				// A conference imported without an ID, or with ID 0, gets a new one here.
				this.Add(loConference);
			}
		}
	}
}

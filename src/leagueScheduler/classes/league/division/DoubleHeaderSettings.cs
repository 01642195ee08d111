/*
 * Holds one division's doubleheader options and records whether any of them changed: the count per
 * team, the games per doubleheader, the rest span range, the same-field and same-opponent flags
 * and the reason. Each setter marks the object dirty only when the new value differs from the
 * stored one, and callers clear the flag with setDirty(false). persist writes the options and the
 * dirty flag as a DH_SETTINGS row keyed by the division ID. load copies the first matching row
 * straight into the fields, bypassing the setters, so it never changes the dirty flag on its own.
 */
using System.Data.OleDb;
using leagueScheduler.classes.league.matchups;

namespace leagueScheduler.classes.league.division
{
	 /// <summary>
	 /// Summary description for DoubleHeaderSettings.
	 /// </summary>
	public class DoubleHeaderSettings
	{
		/// <summary>
		/// This division supplies the ID that keys the stored row, the games-per-team figure used
		/// in getExpectedDHPerTeamExpected and the bindings counted by needsMoreBindings.
		/// </summary>
		private Division mDivision;
		private bool mDirty = false;
		private int mDoublesPerTeam = 0;
		private int mNumGames = 0;
		private int mMinRestSpans = 0;
		private int mMaxRestSpans = 0;
		private bool mSameField = false;
		private bool mSameOpponent = false;
		DH_REASON mReason = DH_REASON.NORMAL;

		/// <summary>
		/// A new division's double headers hold two games, the smallest size the settings screen
		/// offers, so the size list has a valid choice and the per-team count divides by it.
		/// </summary>
		public DoubleHeaderSettings(Division pDivision)
		{
			mDivision = pDivision;
			mNumGames = 2;
		}

		// modified status handling
		public bool isDirty()
		{
			return mDirty;
		}

		public void setDirty(bool pDirty)
		{
			mDirty = pDirty;
		}

		// doubleheader reason functions
		public void setReason(DH_REASON pReason)
		{
			// some settings need to be modified if the reason changes
			// at the current time this is only done for far travel dh's
			if(pReason == DH_REASON.FAR_TRAVEL)
			{
				// This can mark the object dirty even when the reason itself is unchanged, for
				// example choosing FAR_TRAVEL again while same field is off.
				setSameField(true);
			}

			if(mReason != pReason)
			{
				setDirty(true);
			}
			mReason = pReason;
		}

		public DH_REASON getReason()
		{
			return mReason;
		}

		// sub functions for far travel dhs
		public void setSameField(bool pSame)
		{
			if(mSameField != pSame)
			{
				setDirty(true);
			}
			mSameField = pSame;
		}

		public bool getSameField()
		{
			return mSameField;
		}

		public void setSameOpponent(bool pSame)
		{
			if(mSameOpponent != pSame)
			{
				setDirty(true);
			}
			mSameOpponent = pSame;
		}

		public bool getSameOpponent()
		{
			return mSameOpponent;
		}

		// general dh functions
		public void setDoubleHeadersPerTeam(int pCount)
		{
			if(mDoublesPerTeam != pCount)
			{
				setDirty(true);
			}
			mDoublesPerTeam = pCount;
		}

		public int getDoubleHeadersPerTeam()
		{
			return mDoublesPerTeam;
		}

		/// <summary>
		/// An explicit per-team count wins; otherwise games per team are divided by games per
		/// doubleheader. For example, 12 games with size 2 give 6, and integer division turns 13 /
		/// 2 into 6. A size of 0 throws DivideByZeroException.
		/// </summary>
		public int getExpectedDHPerTeamExpected()
		{
			int expectedDHCount = 0;
			if(this.getDoubleHeadersPerTeam() == 0)
			{
				expectedDHCount = mDivision.getGameSettings().getGamesPerTeam()
					/ mDivision.getGameSettings().getDoubleHeaderSettings().getSize();
			}
			else
			{
				expectedDHCount = getDoubleHeadersPerTeam();
			}

			return expectedDHCount;
		}

		public void setSize(int pNumGames)
		{
			if(mNumGames != pNumGames)
			{
				setDirty(true);
			}
			mNumGames = pNumGames;
		}

		public int getSize()
		{
			return mNumGames;
		}

		public void setMinRestSpans(int pNumGameLengths)
		{
			if(mMinRestSpans != pNumGameLengths)
			{
				setDirty(true);
			}
			mMinRestSpans = pNumGameLengths;
			// Keeps max at or above min by raising max. For example, setting min to 3 while max is
			// 1 makes max 3.
			if(mMinRestSpans > mMaxRestSpans)
			{
				mMaxRestSpans = mMinRestSpans;
			}
		}

		public int getMinRestSpans()
		{
			return mMinRestSpans;
		}

		public void setMaxRestSpans(int pNumGameLengths)
		{
			if(mMaxRestSpans != pNumGameLengths)
			{
				setDirty(true);
			}
			mMaxRestSpans = pNumGameLengths;
			// Lowering max below min snaps it back up to min rather than lowering min. For
			// example, max 1 with min 3 stays at 3, yet the object is still marked dirty because 1
			// differed.
			if(mMinRestSpans > mMaxRestSpans)
			{
				mMaxRestSpans = mMinRestSpans;
			}
		}

		public int getMaxRestSpans()
		{
			return mMaxRestSpans;
		}

		/// <summary>
		/// True while the team has fewer double headers than expected, counting the division's
		/// bindings in which the team plays more than one game.
		/// </summary>
		public bool needsMoreBindings(Team pTeam)
		{
			int diff = 0;
			foreach(GameBinding binding in mDivision.getGameBindings())
			{
				if(binding.getBoundGames(pTeam).Count > 1)
				{
					diff++;
				}
			}
			return (diff < getExpectedDHPerTeamExpected());
		}

		// methods to handle schedule persistence
		public void persist(OleDbConnection pOleConnection)
		{
			OleDbCommand oleInsert = new OleDbCommand();
			oleInsert.Connection = pOleConnection;
			oleInsert.CommandText = "INSERT INTO DH_SETTINGS (DivisionID,DHPerTeam,DHSize,";
			oleInsert.CommandText+= "DHMinRestSpans,DHMaxRestSpans,DHReason,DHSameField,";
			oleInsert.CommandText+= "DHSameOpponent,Dirty)";
			// The reason is stored as its integer value, and the booleans are written through
			// their text form (True or False).
			oleInsert.CommandText+= " VALUES (" + mDivision.getID() + "," +
				mDoublesPerTeam + "," + mNumGames + ",";
			oleInsert.CommandText+= mMinRestSpans + "," + mMaxRestSpans + "," +
				(int)mReason + "," + mSameField + ",";
			oleInsert.CommandText+= mSameOpponent + "," + mDirty + ")";
			oleInsert.ExecuteNonQuery();
			oleInsert.Dispose();
		}

		public void load(OleDbConnection pOleConnection)
		{
			OleDbCommand oleSelect = new OleDbCommand();
			oleSelect.Connection = pOleConnection;
			oleSelect.CommandText = "SELECT * FROM DH_SETTINGS WHERE DivisionID = "
				+ mDivision.getID();
			OleDbDataReader reader = oleSelect.ExecuteReader();
			// Only the first matching row is read; when there is none, every field keeps its
			// value.
			if(reader.Read())
			{
				mDoublesPerTeam = (int) reader["DHPerTeam"];
				mNumGames = (int) reader["DHSize"];
				mMinRestSpans = (int) reader["DHMinRestSpans"];
				mMaxRestSpans = (int) reader["DHMaxRestSpans"];
				mReason = (DH_REASON) reader["DHReason"];
				mSameField = (bool) reader["DHSameField"];
				mSameOpponent = (bool) reader["DHSameOpponent"];
				// The stored dirty flag is restored directly, so a loaded object reports the state
				// it was saved with.
				mDirty = (bool) reader["Dirty"];
			}
			reader.Close();
			oleSelect.Dispose();
		}
	}
}

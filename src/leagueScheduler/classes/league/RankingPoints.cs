/*
 * Holds the league's win, loss and tie point values and the index of the chosen tiebreak, and
 * makes copies of itself through Clone. persist adds these four values as a new row in
 * RANKING_POINTS, and load reads them back from that table. The list of tiebreak strings is
 * static, so every instance returns the same shared collection.
 */
using System;
using System.Collections.Specialized;
using System.Data.OleDb;

namespace leagueScheduler.classes.league
{
	/// <summary>
	/// Summary description for Points.
	/// </summary>
	public partial class RankingPoints : ICloneable
	{
		private int mWinPoints = 0;
		private int mLossPoints = 0;
		private int mTiePoints = 0;
		private int mTiebreakIndex = 0;

		private static StringCollection mTiebreakStrings = new StringCollection();

		/// <summary>
		/// Fills the shared tiebreak list once. TiebreakIndex indexes it, and each entry names the
		/// TeamRank figure that decides between teams level on ranking points (the differential is
		/// PointsFor minus PointsAgainst).
		/// </summary>
		static RankingPoints()
		{
			mTiebreakStrings.AddRange(new string[] {
				"Most Wins",
				"Fewest Losses",
				"Most Points For",
				"Fewest Points Against",
				"Best Point Differential"});
		}

		public RankingPoints()
		{
		}

		/// <summary>
		/// Copies the four values, so edits to the copy leave pPoints as it was.
		/// </summary>
		public RankingPoints(RankingPoints pPoints)
		{
			this.WinPoints = pPoints.WinPoints;
			this.LossPoints = pPoints.LossPoints;
			this.TiePoints = pPoints.TiePoints;
			this.TiebreakIndex = pPoints.TiebreakIndex;
		}

		public int WinPoints
		{
			get{return mWinPoints;}
			set{mWinPoints = value;}
		}

		public int LossPoints
		{
			get{return mLossPoints;}
			set{mLossPoints = value;}
		}

		public int TiePoints
		{
			get{return mTiePoints;}
			set{mTiePoints = value;}
		}

		public int TiebreakIndex
		{
			get{return mTiebreakIndex;}
			set{mTiebreakIndex = value;}
		}

		public StringCollection getTiebreakStrings()
		{
			return mTiebreakStrings;
		}

		public object Clone()
		{
			// The copy is built through the constructor that takes a RankingPoints, so all four
			// values come from this instance.
			return new RankingPoints(this);
		}

		public void persist(OleDbConnection pOleConnection)
		{
			OleDbCommand oleInsert = null;
			oleInsert = new OleDbCommand();
			oleInsert.Connection = pOleConnection;
			oleInsert.CommandText = "INSERT INTO RANKING_POINTS "+
				"(WinPoints,LossPoints,TiePoints,TiebreakIndex)";
			// The integers are written straight into the SQL text, so a win of 3, loss of 0 and
			// tie of 1 give VALUES (3,0,1, and the tiebreak index then closes the list.
			oleInsert.CommandText+= " VALUES (" + this.WinPoints + "," +
				this.LossPoints + "," + this.TiePoints + ",";
			oleInsert.CommandText+= this.TiebreakIndex + ")";
			oleInsert.ExecuteNonQuery();
			oleInsert.Dispose();
		}

		public void load(OleDbConnection pOleConnection)
		{
			OleDbCommand oleSelect = new OleDbCommand();
			oleSelect.Connection = pOleConnection;
			oleSelect.CommandText = "SELECT * FROM RANKING_POINTS";
			OleDbDataReader reader = oleSelect.ExecuteReader();
			// Each row overwrites the fields, so when the table holds several rows the last one
			// read wins; an empty table leaves the current values unchanged.
			while(reader.Read())
			{
				// The unboxing casts need integer columns and throw InvalidCastException for any
				// other stored type, including a null.
				this.WinPoints = (int) reader["WinPoints"];
				this.LossPoints = (int) reader["LossPoints"];
				this.TiePoints = (int) reader["TiePoints"];
				this.TiebreakIndex = (int)reader["TiebreakIndex"];
			}
			reader.Close();
			oleSelect.Dispose();
		}
	}
}

/*
 * Holds a division's game bindings and gives new ones IDs from the league generator. It saves or
 * reloads them through an OleDb connection, and each binding handles its own rows.
 */
using System.Collections;
using System.Data.OleDb;

using leagueScheduler.classes.@field;
using leagueScheduler.classes.league.division;

namespace leagueScheduler.classes.league.matchups
{
	public class GameBindingCollection:CollectionBase
	{
		private Division ivDivision;
		private int ivID;
		public GameBindingCollection(Division pDivision)
		{
			this.ivDivision = pDivision;
		}
		public Division getDivision()
		{
			return this.ivDivision;
		}
		public void setID(int pID)
		{
			this.ivID = pID;
		}
		public int getID()
		{
			return this.ivID;
		}
		/// <summary>
		/// An ID of zero marks a binding that is not yet numbered; a nonzero ID, such as one set
		/// while loading, is kept.
		/// </summary>
		public void add(GameBinding pBinding)
		{
			if(pBinding.getID() == 0)
			{
				pBinding.setID(
					Global.ivLeague.getIDGenerator().nextGameBindingID());
			}

            List.Add(pBinding);
		}
		public void remove(GameBinding pBinding)
		{
			List.Remove(pBinding);
		}

		public void persist(OleDbConnection pOleConnection)
		{
			foreach(GameBinding aBinding in this.List)
			{
				aBinding.persist(pOleConnection);
			}
		}

		/// <summary>
		/// Replaces the contents with the division's stored bindings. The reader is closed before
		/// loadDeep runs, so each binding's own queries on the same connection start only after it.
		/// </summary>
		public void load(OleDbConnection pOleConnection)
		{
			OleDbCommand oleCommand = new OleDbCommand();
			oleCommand.Connection = pOleConnection;

			OleDbDataReader oleReader;

			GameBinding newBinding = null;

			oleCommand.CommandText = "SELECT * FROM GAME_BINDINGS WHERE DivisionID = ?";
			oleCommand.Parameters.AddWithValue("@DivisionID", this.ivDivision.getID());
			oleReader = oleCommand.ExecuteReader();

			this.Clear();

			while(oleReader.Read())
			{
				newBinding = new GameBinding(this.ivDivision, (DH_REASON)oleReader["Reason"]);
				newBinding.setID((int)oleReader["ID"]);
				newBinding.setEnforceable((bool)oleReader["Enforceable"]);
				this.add(newBinding);
			}

			oleReader.Close();

			foreach(GameBinding aBinding in List)
			{
				aBinding.loadDeep(pOleConnection);
			}

			oleCommand.Dispose();
		}
	}
}

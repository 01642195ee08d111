/*
 * Holds one division's matchup sets, gives each new set an ID as it is added, merges bindable sets
 * into double-header groups, and saves or loads the set memberships in MATCHUPSET_COLLECTION.
 * doDiffOpponentGamesBindings calls getDHGroup repeatedly; getDHGroup picks sets using
 * bindSetCompairRule, and the chosen sets are folded into the first one and removed. persist and
 * load key the rows by the division reference's ID.
 */
using System;
using System.Data.OleDb;
using System.Collections;
using leagueScheduler.classes.league.division;

namespace leagueScheduler.classes.league.matchups
{
	/// <summary>
	/// Summary description for MatchupSetCollection.
	/// </summary>
	public class MatchupSetCollection : System.Collections.CollectionBase
	{
		private Division					ivDivisionRef;
		private int							ivID;

		public MatchupSetCollection(Division pDivision)
		{
			ivDivisionRef = pDivision;
		}
		
		public void setID(int pID)
		{
			ivID = pID;
		}
		
		public int getID()
		{
			return ivID;
		}
		
		/// <summary>
		/// Sets already held are skipped (Contains compares with Equals), whereas the single-set
		/// add accepts duplicates.
		/// </summary>
		public virtual void add(ArrayList pSets)
		{
			foreach(MatchupSet nextSet in pSets)
			{
				if(!this.List.Contains(nextSet))
				{
					add(nextSet);
				}
			}
		}
		
		public virtual void add(MatchupSet pSet)
		{
			// An ID of 0 means the set has none yet, so it takes the league generator's next ID;
			// sets that already have an ID, such as loaded ones, keep it.
			if(pSet.getID() == 0)
			{
				pSet.setID(Global.ivLeague.getIDGenerator().nextMatchupSetID());
			}
			this.List.Add(pSet);
		}
		
		public virtual void remove(MatchupSet pSet)
		{
			this.List.Remove(pSet);
		}
		
		/// <summary>
		/// Runs once for each expected double header per team; each pass merges one group into its
		/// first set. Reading List[0] up front means an empty collection throws an
		/// ArgumentOutOfRangeException.
		/// </summary>
		public void doDiffOpponentGamesBindings()
		{
			int						dh = 0;
			int						ctr = 0;
			MatchupSet				set = (MatchupSet)this.List[dh];
			MatchupSet				changeSet = null;
			ArrayList				dhSets = new ArrayList();
			ArrayList				bindingGames = null;
			ArrayList				setsFields = null;
			DivisionGamesSummery	sum = new DivisionGamesSummery(ivDivisionRef);
			Game					recGame = null;
			
			for(dh = 0; dh < ivDivisionRef.getGameSettings().getDoubleHeaderSettings().getExpectedDHPerTeamExpected();dh++)
			{
				dhSets = getDHGroup();

				if(dhSets.Count > 1)
				{
					changeSet = (MatchupSet)dhSets[0];
					for(ctr = 1; ctr < dhSets.Count; ctr++)
					{
						set = (MatchupSet)dhSets[ctr];
						// When the merged set and the incoming set both carry an extra team, a
						// recommended game between the two extra teams is added to the division
						// and to the set and bound to the set's games for that team, and the extra
						// team is cleared; otherwise the merged set takes over the incoming set's
						// extra team, if it has one.
						if(changeSet.hasExtraTeam() && set.hasExtraTeam())
						{
							bindingGames = new ArrayList();
							bindingGames.Add(set.getExtraTeam());
							// No allowed fields means every field (see Division.hasAllowedField).
							recGame = sum.recommendGameWithFilters(changeSet.getExtraTeam(),
								ivDivisionRef.getAllowedFields().Count > 0 ? new ArrayList(ivDivisionRef.getAllowedFields())
									: new ArrayList(Global.ivLeague.getFieldCollection()),bindingGames);
							ivDivisionRef.addGame(recGame);
							setsFields = changeSet.getGames(set.getExtraTeam());
							changeSet.add(recGame);
							changeSet.bindGames(recGame, setsFields);
							changeSet.setExtraTeam(null);
						}
						else if(set.hasExtraTeam())
						{
							changeSet.setExtraTeam(set.getExtraTeam());
						}
						
						changeSet.bindGames(set);
						foreach(Game nextGame in set)
						{
							changeSet.add(nextGame);
						}
						// Removing the merged set leaves it out of the next getDHGroup pass.
						remove(set);
					}
				}
			}
		}
		
		/// <summary>
		/// For each start index, greedily gathers later sets that fit every member already chosen,
		/// up to the configured size, and stops at the first full group. Example, size 2: A binds
		/// nothing and B binds C; i=0 gives [A], i=1 gives [B,C] and returns it. If no group fills,
		/// the last partial group is returned; an empty collection gives an empty list.
		/// </summary>
		private ArrayList getDHGroup()
		{
			leagueScheduler.classes.league.division.DoubleHeaderSettings 
				settings = ivDivisionRef.getGameSettings().getDoubleHeaderSettings();
			ArrayList	dhSets = new ArrayList();
			MatchupSet	nextSet = null;
			int			i = 0;
			int			i2 = 0;
			
			for(i = 0; i < this.List.Count && dhSets.Count < settings.getSize(); i++)
			{
				i2 = i;
				dhSets.Clear();
				for(i2 = i; i2 < this.List.Count && dhSets.Count < settings.getSize(); i2++)
				{
					nextSet = (MatchupSet)this.List[i2];
					if(dhSets.Count > 0)
					{
						if(bindSetCompairRule(dhSets,nextSet))
						{
							dhSets.Add(nextSet);
						}
					}
					else
					{
						dhSets.Add(nextSet);
					}
				}
			}
			return dhSets;
		}
		
		/// <summary>
		/// Rejects a set equal to any member or not bindable with any member; isBindable is only
		/// asked from the member's side.
		/// </summary>
		private bool bindSetCompairRule(ArrayList pSets, MatchupSet pSet)
		{
			foreach(MatchupSet nextSet in pSets)
			{
				if(nextSet.Equals(pSet))
				{
					return false;
				}
				if(!(nextSet.isBindable(pSet)))
				{
					return false;
				}
			}
			return true;
		}
		
		public void persist(OleDbConnection pOleConnection)
		{
			OleDbCommand cmd = new OleDbCommand();
			cmd.Connection = pOleConnection;
			
			foreach(MatchupSet nextSet in this.List)
			{
				cmd.CommandText = "INSERT INTO MATCHUPSET_COLLECTION (ID,DivisionID,SetID)";
				cmd.CommandText += " VALUES (?,?,?)";
				// OleDb binds ? placeholders by position in the order parameters are added, so the
				// parameters are cleared and re-added in column order on each pass.
				cmd.Parameters.Clear();
				cmd.Parameters.AddWithValue("@ID", ivID);
				cmd.Parameters.AddWithValue("@DivisionID", ivDivisionRef.getID());
				cmd.Parameters.AddWithValue("@SetID", nextSet.getID());
				cmd.ExecuteNonQuery();
				nextSet.persist(pOleConnection);
			}
			cmd.Dispose();
		}
		
		/// <summary>
		/// Selects by DivisionID only and appends to any sets already held. The reader is closed
		/// before each set loads its own data over the same connection; the SetID cast requires an
		/// integer column.
		/// </summary>
		public void load(OleDbConnection pOleConnection)
		{
			OleDbCommand cmd = new OleDbCommand();
			cmd.Connection = pOleConnection;
			
			OleDbDataReader oReader;
			MatchupSet nextMatchupSet = null;
			
			cmd.CommandText ="SELECT * FROM MATCHUPSET_COLLECTION WHERE DivisionID = ?";
			cmd.Parameters.AddWithValue("@DivisionID", ivDivisionRef.getID());
			
			oReader = cmd.ExecuteReader();
			while(oReader.Read())
			{
				nextMatchupSet = new MatchupSet(ivDivisionRef);
				nextMatchupSet.setID((int)oReader["SetID"]);
				this.add(nextMatchupSet);
			}
			oReader.Close();
	
			foreach(MatchupSet ms in this.List)
			{
				ms.load(pOleConnection);
			}
			cmd.Dispose();
		}
	}
}

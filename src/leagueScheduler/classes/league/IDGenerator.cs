/*
 * Hands out the lowest unused positive ID for each kind of league record by collecting the IDs
 * already in use and finding the first gap. Each next method walks the relevant league
 * collections, or a collection the caller passes in, and places every object at the list index
 * equal to its ID through addToUniqueList. findFirstEmpty then scans from index 1, so holes left
 * by deleted records are filled before the IDs grow past the highest one. Nothing is reserved
 * between calls, so two calls made without adding a record in between return the same ID.
 */
using System;
using leagueScheduler.classes.league.division;
using System.Collections;
using leagueScheduler.classes.field;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.league.teambinding;
using leagueScheduler.classes.league.participants;

namespace leagueScheduler.classes.league
{
	public class IDGenerator
	{
        /// <summary>
        /// League whose divisions, fields, timeshares and participants most next methods scan.
        /// </summary>
        private League ivLeague;

        public IDGenerator(League pLeague)
        {
            this.ivLeague = pLeague;
        }

		public int nextConferenceID()
		{
			/*A conference ID is unique across all divisions*/
			ArrayList lActiveConferenceKeys = new ArrayList();
			
			// Walks the conferences of every division, so an ID used in one division is never
			// handed to a conference in another.
			foreach (Division lDivision in ivLeague.getDivisions())
			{
				
                ConferenceCollection lConferenceCollection = lDivision.getConferences();
				foreach (Conference lConference in lConferenceCollection)
				{
					addToUniqueList(lActiveConferenceKeys, lConference.getID(), lConference);
				}
			}
			
            return findFirstEmpty(lActiveConferenceKeys);
		}

		public int nextTimeBlockID(ArrayList pBlocks)
		{
			ArrayList lActiveBlockKeys = new ArrayList();
			// Scans only the blocks passed in, so the result is unique within that list alone.
			foreach (TimeBlock lBlock in pBlocks)
			{
				addToUniqueList(lActiveBlockKeys, lBlock.getID(), lBlock);
			}
            return findFirstEmpty(lActiveBlockKeys);
		}

		public int nextTeamGroupID(TeamBindings pBindings)
		{
			/* A TeamGroup ID is unique app-wide */
			ArrayList lActiveGroupIDs = new ArrayList();
			
			// IDs come from the groups of the given bindings, not from the league.
			foreach (TeamGroup lGroup in pBindings.getAllGroups())
			{
                addToUniqueList(lActiveGroupIDs, lGroup.ID, lGroup);          
            }
			
            return findFirstEmpty(lActiveGroupIDs);
		}
		
		/// <summary>
		/// Return the next unoccupied team key.
		/// This key is unique application-wide in the current implementation.
		/// </summary>
		/// <returns></returns>
		public int nextTeamID()
		{
			/*A team ID is unique application-wide*/
			ArrayList lActiveTeamIds = new ArrayList();
			
			foreach (Division lDivision in ivLeague.getDivisions())
			{

                TeamCollection lTeamCollection = lDivision.getTeamCollection();
				foreach (Team lTeam in lTeamCollection)
				{
					addToUniqueList(lActiveTeamIds, lTeam.getID(), lTeam);
				}	
			}
			
			return findFirstEmpty(lActiveTeamIds);
		}

		/// <summary>
		/// Return the next unoccupied matchup set key.
		/// This key is unique across all divisions.
		/// </summary>
		/// <returns></returns>
		public int nextMatchupSetID()
		{
			/*A MatchupSet ID is unique across all divisions*/
			ArrayList lActiveMatchupSets = new ArrayList();
			
			foreach (Division lDivision in ivLeague.getDivisions())
			{

                MatchupSetCollection lMatchupSets = lDivision.getMatchupSets();
				foreach (MatchupSet lMatchupSet in lMatchupSets)
				{
					addToUniqueList(lActiveMatchupSets, lMatchupSet.getID(), lMatchupSet);
				}
			}
			
			return findFirstEmpty(lActiveMatchupSets);
		}
		
		
		/// <summary>
		/// Return the next unoccupied FieldOpening key.
		/// This key is unique to the application.
		/// </summary>
		/// <returns></returns>
		public int nextFieldOpeningID()
		{
			/*A FieldOpening ID is unique application-wide*/
			ArrayList lActiveOpenings = new ArrayList();

            foreach (Field lField in ivLeague.getFieldCollection())
			{

				foreach (FieldOpening lOpening in lField.getFieldOpenings())
				{
					addToUniqueList(lActiveOpenings, lOpening.getID(), lOpening);
				}	
			}

			return findFirstEmpty(lActiveOpenings);
		}
		
		/// <summary>
		/// Return the next unoccupied timeslot key.
		/// This key is unique to the application.
		/// </summary>
		/// <returns></returns>
		public int nextTimeSlotID()
		{
			/*A TimeSlot ID is unique to the application*/
			ArrayList lActiveSlots = new ArrayList();

			foreach (Field lField in ivLeague.getFieldCollection())
			{
				foreach (FieldOpening lOpening in lField.getFieldOpenings())
				{
					
					// Slots are reached through fields and their openings, so a slot not attached
					// to any opening does not reserve its ID.
					foreach (TimeSlot lSlot in lOpening.getTimeSlots())
					{
						addToUniqueList(lActiveSlots, lSlot.getID(), lSlot);
					}

				}	
			}

			return findFirstEmpty(lActiveSlots);
		}

		/// NOT USED
		public int nextGameWeekID()
		{
			return -1;
		}

		/// <summary>
		/// Return the next unoccupied timeshare key.
		/// This key is unique to the current application.
		/// </summary>
		/// <returns></returns>
		public int nextTimeshareID()
		{
			/*A Timeshare ID is unique to the application*/
			ArrayList lActiveShares = new ArrayList();

			foreach (Timeshare lShare in ivLeague.getTimeshares())
			{
				addToUniqueList(lActiveShares, lShare.getID(), lShare);
			}

			return findFirstEmpty(lActiveShares);
		}
		
		/// <summary>
		/// Return the next unoccupied field key.
		/// This key is unique to the current application.
		/// </summary>
		/// <returns></returns>
		public int nextFieldID()
		{
			/*A Field ID is unique to the application*/
			ArrayList lActiveFields = new ArrayList();

			foreach (Field lField in ivLeague.getFieldCollection())
			{
				addToUniqueList(lActiveFields, lField.ID, lField);
			}
			
			return findFirstEmpty(lActiveFields);
		}
		
		/// <summary>
		/// Return the next unoccupied division key.
		/// This key is unique to the current project.
		/// </summary>
		/// <returns></returns>
		public int nextDivisionID()
		{
			/*A Division ID is unique to the application*/
			ArrayList lActiveDivs = new ArrayList();

			foreach (Division lDiv in ivLeague.getDivisions())
			{
				addToUniqueList(lActiveDivs, lDiv.getID(), lDiv);
			}
			
			return findFirstEmpty(lActiveDivs);
		}

		/// <summary>
		/// Return the next unoccupied game key.
		/// This key is unique across all divisions.
		/// </summary>
		/// <returns></returns>
		public int nextGameID()
		{
			/*A game ID is unique across all divisions*/
			ArrayList lActiveGameIDs = new ArrayList();

            foreach (Division lDiv in ivLeague.getDivisions())
			{
                GameCollection lGames = lDiv.getGames();
				foreach (Game lGame in lGames)
				{
					addToUniqueList(lActiveGameIDs, lGame.getID(), lGame);
				}
			}
			return findFirstEmpty(lActiveGameIDs);
		}

		/// <summary>
		/// Return the next unoccupied gamebinding key.
		/// This key is unique across all divisions.
		/// </summary>
		/// <returns></returns>
		public int nextGameBindingID()
		{
			/*A gamebinding ID is unique across all divisions*/
			ArrayList lActiveGameBindingIDs = new ArrayList();

			foreach (Division lDiv in ivLeague.getDivisions())
			{
				GameBindingCollection lGameBindings = lDiv.getGameBindings();
				foreach (GameBinding lGameBinding in lGameBindings)
				{
					addToUniqueList(lActiveGameBindingIDs, 
					                lGameBinding.getID(), lGameBinding);
				}
			}
			
			return findFirstEmpty(lActiveGameBindingIDs);
		}

		/// <summary>
		/// Get the next lowest key that is unoccupied for a participant ID.
		/// All keys are unique in this application version
		/// </summary>
		/// <returns></returns>
		public int nextParticipantID()
		{
			/*A teamOrBye ID is unique to the application*/
            ArrayList lActiveParticipantIDs = new ArrayList();

            // The participant controller is iterated directly as a collection of participants.
            foreach (Participant lParticipant in ivLeague.getParticipantController())
			{
				addToUniqueList(lActiveParticipantIDs, lParticipant.ID, lParticipant);
			}

			return findFirstEmpty(lActiveParticipantIDs);
		}

        /// <summary>
        /// Make sure the object is located at it's index by inserting enough placeholders, then insert the object.
        /// </summary>
        /// <param name="pList"></param>
        /// <param name="index"></param>
        /// <param name="pObj"></param>
        private void addToUniqueList(ArrayList pList, int index, object pObj)
        {
            // Pads only when the index lies past the end. A negative ID skips the padding, and the
            // indexed store then throws ArgumentOutOfRangeException. A duplicate ID overwrites the
            // earlier object, so it is counted once.
            if (pList.Count <= index)
            {
                insertPlaceholders(pList, index);
            }
            pList[index] = pObj;
        }

        /// <summary>
        /// Insert padding to make sure the desired location exists.
        /// </summary>
        /// <param name="pList"></param>
        /// <param name="index"></param>
        private void insertPlaceholders(ArrayList pList, int index)
        {
            // Grows the list to index + 11 entries, leaving ten spare nulls after the target. For
            // example, an empty list and ID 1 give a Count of 12, so IDs up to 11 then go in
            // without further padding.
            while (pList.Count <= index + 10)
            {
                pList.Add(null);
            }
        }

        /// <summary>
        /// Index 0 is never tested, so 0 is never returned. IDs 1, 2 and 4 give 3, IDs 1, 2 and 3
        /// give 4, and an empty list gives 1 because the loop never runs. When every index from 1
        /// to the end is filled, the loop stops at Count, which is one past the highest ID.
        /// </summary>
        private int findFirstEmpty(ArrayList pList)
        {
            int c = 1;
            Boolean found = false;
            while (c < pList.Count && !found)
            {
                if (pList[c] == null)
                {
                    found = true;
                }
                else
                {
                    c++;
                }
            }

            return c;
        }
	}
}

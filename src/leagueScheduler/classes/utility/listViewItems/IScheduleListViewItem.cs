/*
 * Defines the contract a schedule list row meets, so list code can read the row's field, game and
 * time slot, drag it, refresh it and remove it, all without knowing its concrete type.
 */
using System.Windows.Forms;

using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.@field;
using leagueScheduler.classes.league;
using leagueScheduler.forms; //neede for ListView access

namespace leagueScheduler.classes.utility.listViewItems
{
	interface IScheduleListViewItem
	{
		Field Field
		{
			get;
		}

		Game Game
		{
			get;
		}

		TimeSlot TimeSlot
		{
			get;
		}

		DragDropListItem DragItem
		{
			get;
		}

		bool IsDraggable();

		void update();

        /// <summary>
        /// The owning list is passed in so the row can take itself out of that list.
        /// </summary>
        void Delete(DoubleBufferListView pList); //must use the interface to ensure protected level is correct
	}
}

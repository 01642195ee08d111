/*
 * A schedule row for a game that can be dragged onto time slots, carrying the placement check that
 * decides whether a drop is allowed. While the game hovers over a row, getHoverStatus runs a fresh
 * validation against that row's slot. On drop, fullValidation walks the remaining constraints and
 * asks the user to accept each warning. The outcome stays in Progress for the caller to act on.
 * Field and TimeSlot are read through the game, so both are null while it is unscheduled.
 */
using System;
using leagueScheduler.classes.exceptions;
using System.Windows.Forms;
using leagueScheduler.classes.placement;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.field;
using leagueScheduler.forms;

namespace leagueScheduler.classes.utility.listViewItems
{
    internal class DragDropListItem
         : GameListItem, IScheduleListViewItem
    {
        public enum ItemSource
        {
            None = 0,
            Clipboard = 1,
            Schedule = 2
        }

        private ItemSource
            ivSource;
        /// <summary>
        /// Shared between the hover check and fullValidation; fullValidation continues from the
        /// state the last hover left.
        /// </summary>
        private PlacementProgress
            ivProgress;
        private int
            ivFromIndex;

        /// <summary>
        /// A schedule row unless another style is given, as the clipboard does.
        /// </summary>
        public DragDropListItem(Game pGame)
            : this(pGame, ListStyle.Schedule)
        {
        }
        public DragDropListItem(Game pGame, ListStyle pStyle)
            : base(pGame, pStyle)
        {
            ivProgress =
                new PlacementProgress();
            ivSource =
                ItemSource.None;
        }


        /* accessors */
        public PlacementProgress Progress
        {
            get
            {
                return
                    ivProgress;
            }
        }
        public ItemSource Source
        {
            get
            {
                return
                    ivSource;
            }

            set
            {
                this.ivSource =
                    value;
            }
        }
        public int FromIndex
        {
            get
            {
                return
                    ivFromIndex;
            }
            set
            {
                ivFromIndex =
                    value;
            }
        }
        /// <summary>
        /// The target must implement IScheduleListViewItem or the cast throws. Resetting first
        /// keeps results from an earlier hover target out of this one.
        /// </summary>
        public ConstraintException.Severity getHoverStatus(ListViewItem pTarget)
        {
            IScheduleListViewItem
                ivTarget =
                    (IScheduleListViewItem)pTarget;

            ivProgress.reset();
            ivProgress =
                PlacementValidator.validateMove(ivProgress, Game, ivTarget.TimeSlot);

            return
                ivProgress.Status;

        }
        public void fullValidation(TimeSlot wSlot)
        {
            // A fatal hover result is only reported; no prompt is offered and Progress stays
            // fatal.
            if (ivProgress.Status == ConstraintException.Severity.Fatal)
            {
                MessageBox.Show(
                    ivProgress.Message,
                    ivProgress.Exception.getWarningTitle(),
                    MessageBoxButtons.OK);
                return;
            }

            // Each pass validates and stops on Okay; otherwise it asks Yes/No. No stops with the
            // warning left in Progress. Yes bumps Case, so the next validateMove call receives the
            // next case number.
            while (true)
            {
                ivProgress =
                    PlacementValidator.validateMove(ivProgress, Game, wSlot);

                if (ivProgress.Status == ConstraintException.Severity.Okay)
                {
                    break;
                }
                if (DialogResult.No == MessageBox.Show(
                    ivProgress.Message,
                    ivProgress.Exception.getWarningTitle(),
                    MessageBoxButtons.YesNo))
                {
                    break;
                }
                ivProgress.Case =
                    ivProgress.Case + 1;
            }
        }
        public void update()
        {
            setListItemStyle();
        }
        public Field Field
        {
            get
            {
                if (ivGame.isScheduled())
                {
                    return
                        ivGame.getTimeSlot().getField();
                }
                return
                    null;
            }
        }
        public Game Game
        {
            get
            {
                return
                    ivGame;
            }
        }
        public TimeSlot TimeSlot
        {
            get
            {
                if (ivGame.isScheduled())
                {
                    return
                        ivGame.getTimeSlot();
                }
                return
                    null;
            }
        }
        public DragDropListItem DragItem
        {
            get
            {
                return
                    this;
            }
        }
        public bool IsDraggable()
        {
            return ivGame.Moveable;
        }
        public void Delete(DoubleBufferListView pList)
        {
            // Field and TimeSlot are captured before releasing, because once the game lets go of
            // its slot both properties return null. The game must be scheduled here.
            Field
                ivField =
                    Field;
            TimeSlot
                ivBacking =
                    TimeSlot;
            ivGame.releaseTimeSlot();
            ivField.removeTimeSlot(ivBacking);
        }
	}
}

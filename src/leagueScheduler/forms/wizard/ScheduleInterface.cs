/*
 * Shows every time slot of the league's fields as one row each, keeps only the rows that pass five
 * combo-box filters, and lets the user move games between slots or out to a shared clipboard
 * window. A row that holds a game is a DragDropListItem and an empty slot is a TimeSlotListItem;
 * both are handled through IScheduleListViewItem. A drag starts in ScheduleList_ItemDrag. DragOver
 * tracks and colors the target row in toListItem, and DragDrop validates the move and stores an
 * accepted source in fromListItem. processDragItem, called after DoDragDrop returns, then swaps
 * the rows, moves the game and marks the league dirty. Menu and button actions change game state
 * or lock flags and call refresh, which updates rows in place, while a filter change calls
 * setupScheduleList, which rebuilds them. setClipBoard must run before any drag, delete or move,
 * because those paths call into the clipboard.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using leagueScheduler.classes.league;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.@field;
using leagueScheduler.classes.placement;
using leagueScheduler.classes.utility.listViewItems;
using static leagueScheduler.classes.Global;
using leagueScheduler.classes.exceptions;
using leagueScheduler.forms.mdi.schedule;

namespace leagueScheduler.forms.wizard
{
    public class ScheduleInterface : Form
    {
        /// <summary>
        /// Clipboard window that receives games released from the schedule and supplies games
        /// dragged back; it is set through setClipBoard and refreshed after every move.
        /// </summary>
        private ClipBoard             myClipboard    = null;
        /// <summary>
        /// Row last highlighted during a drag. It is kept so DragOver, DragLeave and DragDrop can
        /// restore it to black on white when the cursor moves off it.
        /// </summary>
        private IScheduleListViewItem overListItem   = null;
        /// <summary>
        /// Source row of an accepted drop. ScheduleList_DragDrop sets it only when validation
        /// allows the move, and processDragItem clears it; while it is null, the last drop is
        /// discarded.
        /// </summary>
        private IScheduleListViewItem fromListItem   = null;
        /// <summary>
        /// Row under the cursor, updated on every DragOver. validate and processDragItem read it as
        /// the drop target, so it must hold the last hovered row when the drop arrives.
        /// </summary>
        private IScheduleListViewItem toListItem     = null;
        /// <summary>
        /// Quotes shown in turn by the scrolling banner, each drawn in its own text color.
        /// </summary>
        private List<StatusQuote>     quoteList      = null;
        /// <summary>
        /// Index of the next quote to show; label1Update_Tick advances it and wraps it to 0 after
        /// the last entry.
        /// </summary>
        private int currentQuote = 0;

        private IContainer components = null;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private SplitContainer splitContainer3;
        private ComboBox FilterBoxDivision;
        /// <summary>
        /// Column indexes are fixed throughout this form: 0 status icon, 1 date, 2 time, 3
        /// location, 4 division, 5 home, 6 away, 7 score. Reordering the columns changes sorting,
        /// filter-box layout and double-click handling.
        /// </summary>
        private DoubleBufferListView ScheduleList;
        private ColumnHeader dateColumn;
        private ColumnHeader timeColumn;
        private ColumnHeader locationColumn;
        private ColumnHeader divisionColumn;
        private ColumnHeader homeColumn;
        private ColumnHeader awayColumn;
        private ColumnHeader scoreColumn;
        private GroupBox groupBox2;
        /// <summary>
        /// When this is unchecked, highlightRow does nothing, so drag colors are neither painted
        /// nor cleared.
        /// </summary>
        private CheckBox ColorCheckBox;
        /// <summary>
        /// Controls both the confirmation dialogs and how strict drops are. When checked, a drop
        /// needs an Okay status and a non-Okay hover triggers full validation. When unchecked, any
        /// non-Fatal drop is accepted and no confirmation is asked.
        /// </summary>
        private CheckBox WarningCheckBox;
        private GroupBox groupBox1;
        private Button MoveAllButton;
        private Button DeleteSlotButton;
        private Button AddSlotButton;
        private Button GameButton;
        private ComboBox FilterBoxTeam;
        private Button ResetFiltersButton;
        private ComboBox FilterBoxLocation;
        private ComboBox FilterBoxScore;
        private ComboBox FilterBoxTime;
        /// <summary>
        /// Holds the status icons keyed lock, blank, rain and canceled at indexes 0 to 3; they
        /// serve as the list's small images.
        /// </summary>
        private ImageList StatusIconImageList;
        private ColumnHeader statusColumn;
        private ContextMenuStrip ScheduleListMenu;
        private ToolStripMenuItem cMenuMove;
        private ToolStripMenuItem cMenuLockAll;
        private ToolStripMenuItem cMenuUnlockAll;
        private ToolStripSeparator cMenuSeparator1;
        private ToolStripSeparator cMenuSeparator2;
        private ToolStripMenuItem cMenuDelete;
        private ToolStripMenuItem cMenuAdd;
        private ToolStripMenuItem setRainedOutToolStripMenuItem;
        private ToolStripMenuItem setCanceledToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem removeRainedOutToolStripMenuItem;
        private ToolStripMenuItem removeCanceledToolStripMenuItem;
        private Label SolleTraLabel;
        /// <summary>
        /// Ticks every 30 ms and moves the banner label up one pixel; it stops itself after each
        /// quote change.
        /// </summary>
        private Timer label1Update;
        /// <summary>
        /// Ticks every 10 s and restarts label1Update.
        /// </summary>
        private Timer label1NextQuote;

        /// <summary>
        /// The league must be loaded: the filter boxes and the list are filled from it here.
        /// </summary>
        public ScheduleInterface()
        {
            InitializeComponent();

            quoteList = new List<StatusQuote>();
            quoteList.Add(new StatusQuote("Drag a game onto an empty time slot to move it", Color.Navy));
            quoteList.Add(new StatusQuote("Double-click a status icon to lock or unlock a game", Color.DarkGreen));
            quoteList.Add(new StatusQuote("Double-click a score to enter the game's results", Color.DarkRed));
            quoteList.Add(new StatusQuote("Right-click the schedule for more options", Color.Purple));
            quoteList.Add(new StatusQuote("The boxes above the list filter the schedule", Color.DarkOrange));
            quoteList.Add(new StatusQuote("Games on the Clipboard can be dragged back onto free slots", Color.Teal));

            // DoubleBufferListView calls this on every horizontal scroll without checking it.
            ScheduleList.HScrollNotify = alignFilterBoxes;

            // Fills the boxes and, through their selection changes, builds the list.
            setupFilterBoxes();

            // Each 10 s tick scrolls the next quote in.
            label1NextQuote.Start();
        }

        /********* *********
         * Interface Methods
        ********* *********/
        public ListView getScheduleList()
        {
            // Returns the live control, so changes made through it show in this form at once.
            return this.ScheduleList;
        }
        
        /// <summary>
        /// Updates rows in place and keeps the scroll position. The index of the top visible row is
        /// remembered, every row redraws itself, and that row is put back on top only when the list
        /// still has rows and has not shrunk, so the saved index stays in range. Example: with row
        /// 40 on top of 100 rows, it returns to the top if 100 or more rows remain.
        /// </summary>
        public void refresh()
        {
            int topIndex = 0;
            int oldCount = this.ScheduleList.Items.Count;

            if (ScheduleList.TopItem != null)
                topIndex = ScheduleList.TopItem.Index;
            
            refreshList();
        
            if (this.ScheduleList.Items.Count > 0 && this.ScheduleList.Items.Count >= oldCount)
                ScheduleList.TopItem = ScheduleList.Items[topIndex];
            
            // Each assignment of ListViewItemSorter sorts the list at once, so three sorts run:
            // location, then time, then date. The date comparer is the one left in place.
            ScheduleList.ListViewItemSorter = new ListViewItemComparer(3, COMPARE_AS.STRING);  // sub item 3 is the Location column
            ScheduleList.ListViewItemSorter = new ListViewItemComparer(2, COMPARE_AS.DATE);    // sub item 2 is the Time column
            ScheduleList.ListViewItemSorter = new ListViewItemComparer(1, COMPARE_AS.DATE);    // sub item 1 is the Date column
        }

        /// <summary>
        /// This loop adds and removes no rows, so the filters are not re-applied here;
        /// setupScheduleList does that.
        /// </summary>
        private void refreshList()
        {
            foreach (IScheduleListViewItem item in this.ScheduleList.Items)
                item.update();
        }
        
        public void processDragItem()
        {
            // Completes a drop that ScheduleList_DragDrop accepted. It does nothing while
            // fromListItem is null, which is the case after a rejected drop.
            if (fromListItem != null)
            {
                // DragOver refuses rows that hold a game, so the target reaching this point is an
                // empty slot row.
                TimeSlotListItem toItem = (TimeSlotListItem) toListItem;
                TimeSlot toTimeSlot     = toItem.getTimeSlot();
            
                // Each index is taken just before its row is replaced: a replaced row is a new
                // object that IndexOf would no longer find, and replacing a row of the sorted list
                // can sort it again, moving the other rows. For a clipboard source, fromIndex is
                // -1 and is not used.
                int fromIndex = ScheduleList.Items.IndexOf((ListViewItem) fromListItem);
            
                // A game moved within the schedule leaves an empty row for its old time slot. A
                // game dragged from the clipboard is removed from the clipboard list instead.
                if (fromListItem.DragItem.Source == DragDropListItem.ItemSource.Schedule)
                    ScheduleList.Items[fromIndex] = new TimeSlotListItem(fromListItem.Game.getTimeSlot());
                else
                    myClipboard.getClipboardList().Items.Remove((ListViewItem) fromListItem);
                
                int toIndex   = ScheduleList.Items.IndexOf((ListViewItem) toListItem);
                ScheduleList.Items[toIndex] = new DragDropListItem(fromListItem.Game);
                
                // This runs only after the rows are swapped, because the empty row left behind is
                // built from the game's slot before it changes.
                fromListItem.Game.setTimeSlot(toTimeSlot);
                
                refresh();
                myClipboard.refresh();
                
                ivLeague.setDirty(true);

                // Clearing both ends makes a repeated call do nothing until the next accepted
                // drop.
                toListItem   = null;
                fromListItem = null;
            }
        }

        internal void setClipBoard(ClipBoard pClipboard)
        {
            // This must be set before any drag, delete or move, because those paths call into
            // myClipboard.
            myClipboard = pClipboard;
        }

        private void alignFilterBoxes(int column)
        {
            // The column argument is not used; the whole header row is laid out again. The null
            // arguments are fine because the width handler reads neither of them.
            ScheduleList_ColumnWidthChanged(null, null);
        }

        /********* *********
         * Public Methods
        ********* *********/

        /// <summary>
        /// Rebuilds the schedule list from every time slot that passes the current filters.
        /// </summary>
        public void setupScheduleList()
        {
            // Clears the list and rebuilds it from the league. The loops walk fields, then
            // openings, then time slots, so rows appear in collection order until a sort is
            // applied.
            AppController.mousePointerToHourGlass();

            ScheduleList.Items.Clear();

            foreach (Field f in ivLeague.getFieldCollection())
            {
                foreach (FieldOpening o in f.getFieldOpenings())
                {
                    foreach (TimeSlot t in o.getTimeSlots())
                    {
                        // The test is negated because filterMatches returns true when any filter
                        // excludes the slot.
                        if (!filterMatches(t))
                        {
                            IScheduleListViewItem Slot;

                            // Occupied slots become draggable game rows. Empty slots become plain
                            // rows that can only receive drops.
                            if (t.isAssigned())
                            {
                                Slot = new DragDropListItem(t.getGame());
                            }
                            else
                            {
                                Slot = new TimeSlotListItem(t);
                            }

                            ScheduleList.Items.Add((ListViewItem) Slot);
                        }
                    }
                }
            }

            // Clearing the list drops the selection, so Game Results stays disabled until a single
            // game row is clicked again.
            GameButton.Enabled = false;
            AppController.mousePointerToNormal();
        }
        
        /// <summary>
        /// Index 0 of every box is "All", so resetFilters can select it by position.
        /// "&lt;Empty&gt;" follows it in the division and team boxes.
        /// </summary>
        private void setupFilterBoxes()
        {
            FilterBoxTime.Items.Clear();
            FilterBoxTime.Items.Add("All");

            FilterBoxLocation.Items.Clear();
            FilterBoxLocation.Items.Add("All");

            FilterBoxDivision.Items.Clear();
            FilterBoxDivision.Items.Add("All");
            FilterBoxDivision.Items.Add("<Empty>");

            FilterBoxTeam.Items.Clear();
            FilterBoxTeam.Items.Add("All");
            FilterBoxTeam.Items.Add("<Empty>");

            FilterBoxScore.Items.Clear();
            FilterBoxScore.Items.Add("All");
            FilterBoxScore.Items.Add("Played");
            FilterBoxScore.Items.Add("Unplayed");
           
            foreach( Timeshare t in ivLeague.getTimeshares())
            {
                FilterBoxTime.Items.Add(t.Name);
            }

            foreach (Field f in ivLeague.getFieldCollection())
            {
                FilterBoxLocation.Items.Add(f.Name);
            }

            foreach (Division d in ivLeague.getDivisions())
            {
                FilterBoxDivision.Items.Add(d.Name);

                // Teams are added from every division. Two teams with the same name give two
                // identical entries, and the team filter, which compares names, matches both.
                foreach (Team t in d.getTeamCollection())
                {
                    FilterBoxTeam.Items.Add(t.Name);
                }
            }

            // Selects "All" everywhere; each selection change rebuilds the list through
            // filter_SelectedIndexChanged.
            resetFilters();
        }
        
        private void resetFilters()
        {
            // Selecting by index 0 needs the boxes to be filled first; Items[0] throws on an empty
            // box. Each assignment that changes a selection fires filter_SelectedIndexChanged, so
            // up to five rebuilds can run here.
            FilterBoxTime.SelectedItem  = FilterBoxTime.Items[0];
            FilterBoxLocation.SelectedItem  = FilterBoxLocation.Items[0];
            FilterBoxDivision.SelectedItem = FilterBoxDivision.Items[0];
            FilterBoxTeam.SelectedItem     = FilterBoxTeam.Items[0];
            FilterBoxScore.SelectedItem      = FilterBoxScore.Items[0];

            ScheduleList.ListViewItemSorter = new ListViewItemComparer(3, COMPARE_AS.STRING);  // sub item 3 is the Location column
            ScheduleList.ListViewItemSorter = new ListViewItemComparer(2, COMPARE_AS.DATE);    // sub item 2 is the Time column
            ScheduleList.ListViewItemSorter = new ListViewItemComparer(1, COMPARE_AS.DATE);    // sub item 1 is the Date column
        }

        private bool filterMatches(TimeSlot t)
        {
            // Each helper returns false when the slot passes its filter and true when it excludes
            // the slot, so this method returns true as soon as any filter excludes. Example: time
            // "All" plus a location box set to a different field than the slot's gives false and
            // true, so the result is true and the row is left out.
            if (!timeFilterMatches(t) && !locationFilterMatches(t) && !divisionFilterMatches(t) && !teamFilterMatches(t) && !stateFilterMatches(t))
                return false;
            else
                return true;
        }

        private bool timeFilterMatches(TimeSlot t)
        {
            // A null selection counts as excluding, so no slot shows until the box has a
            // selection. "All" passes every slot; otherwise the slot's timeshare name must equal
            // the selected text.
            if (FilterBoxTime.SelectedItem != null)
            {
                if (FilterBoxTime.SelectedItem.ToString() == "All")
                    return false;

                if (t.getTimeshare().Name == FilterBoxTime.SelectedItem.ToString())
                    return false;
            }

            return true;
        }

        private bool locationFilterMatches(TimeSlot t)
        {
            // Works like the time filter, comparing the slot's field name.
            if (FilterBoxLocation.SelectedItem != null)
            {
                if (FilterBoxLocation.SelectedItem.ToString() == "All")
                    return false;

                if (t.getField().Name == FilterBoxLocation.SelectedItem.ToString())
                    return false;
            }

            return true;
        }

        private bool divisionFilterMatches(TimeSlot t)
        {
            // "<Empty>" passes only unassigned slots. A division name passes only assigned slots
            // whose game is in that division, so empty slots are hidden.
            if (FilterBoxDivision.SelectedItem != null)
            {
                if (FilterBoxDivision.SelectedItem.ToString() == "All")
                    return false;

                if (FilterBoxDivision.SelectedItem.ToString() == "<Empty>")
                    return t.isAssigned();

                if (t.isAssigned())
                {
                    if (t.getGame().getDivision().Name == FilterBoxDivision.SelectedItem.ToString())
                        return false;
                }
            }

            return true;
        }

        private bool teamFilterMatches(TimeSlot t)
        {
            // A team name passes any game where that team plays home or away. "<Empty>" and
            // unassigned slots behave as in the division filter.
            if (FilterBoxTeam.SelectedItem != null)
            {
                if (FilterBoxTeam.SelectedItem.ToString() == "All")
                    return false;

                if (FilterBoxTeam.SelectedItem.ToString() == "<Empty>")
                    return t.isAssigned();

                if (t.isAssigned())
                {
                    if (t.getGame().getHomeTeam().Name == FilterBoxTeam.SelectedItem.ToString() || t.getGame().getAwayTeam().Name == FilterBoxTeam.SelectedItem.ToString())
                        return false;
                }
            }

            return true;
        }

        private bool stateFilterMatches(TimeSlot t)
        {
            // "Played" passes any state other than UNPLAYED, and "Unplayed" passes only UNPLAYED.
            // Empty slots are hidden by both.
            if (this.FilterBoxScore.SelectedItem != null)
            {
                if (this.FilterBoxScore.SelectedItem.ToString() == "All")
                    return false;

                if (t.isAssigned())
                {
                    if (FilterBoxScore.SelectedItem.ToString() == "Played" && t.getGame().getGameState() != GAME_STATE.UNPLAYED)
                        return false;
                    if (FilterBoxScore.SelectedItem.ToString() == "Unplayed" && t.getGame().getGameState() == GAME_STATE.UNPLAYED)
                        return false;
                }
            }

            return true;
        }

        private void highlightRow(ListViewItem row, Color text, Color background)
        {
            // Colors are applied only when Show Colors is checked; callers pass black on white to
            // restore a row.
            if (ColorCheckBox.Checked)
            {
                row.BackColor = background;
                row.ForeColor = text;
            }
        }

        private List<Game> selectedUnlockedGames()
        {
            // Returns null, not an empty list, when no selected row holds a movable game, and
            // callers test for null. Locked games and empty slots are skipped.
            List<Game> selectedGames = new List<Game>();

            foreach (IScheduleListViewItem li in ScheduleList.SelectedItems)
            {
                if (li.DragItem != null && li.Game.Moveable)
                    selectedGames.Add(li.Game);
            }

            return selectedGames.Count > 0 ? selectedGames : null;
        }

        /// <summary>
        /// Check to see if the move would be a warning, and display it if requested
        /// </summary>
        private void validate(IScheduleListViewItem olvi)
        {
            // The full check runs against the hovered slot only when the quick hover status was
            // not Okay and warnings are on. ScheduleList_DragDrop then reads Progress.Status to
            // decide whether to keep the drop.
            if (olvi.DragItem.Progress.Status != ConstraintException.Severity.Okay && WarningCheckBox.Checked)
                olvi.DragItem.fullValidation(toListItem.TimeSlot);
        }

        private void enableContextMenus()
        {
            // Starts from a default where only Add is enabled, then opens items based on each
            // selected game row. Items are looked up by Name, so these strings must match the
            // names set in InitializeComponent.
            ScheduleListMenu.Items["cMenuMove"].Enabled = false;
            ScheduleListMenu.Items["cMenuLockAll"].Visible = false;
            ScheduleListMenu.Items["cMenuUnlockAll"].Visible = false;
            ScheduleListMenu.Items["cMenuDelete"].Enabled = false;
            ScheduleListMenu.Items["cMenuAdd"].Enabled = true;
            ScheduleListMenu.Items["setRainedOutToolStripMenuItem"].Enabled = false;
            ScheduleListMenu.Items["removeRainedOutToolStripMenuItem"].Enabled = false;
            ScheduleListMenu.Items["setCanceledToolStripMenuItem"].Enabled = false;
            ScheduleListMenu.Items["removeCanceledToolStripMenuItem"].Enabled = false;

            if (this.ScheduleList.SelectedItems.Count > 0)
            {
                foreach (IScheduleListViewItem item in this.ScheduleList.SelectedItems)
                {
                    if (item.DragItem != null)
                    {
                        // Lock and Unlock are shown, not enabled. A selection that mixes locked
                        // and unlocked games shows both.
                        if (item.Game.Moveable)
                        {
                            ScheduleListMenu.Items["cMenuMove"].Enabled = true;
                            ScheduleListMenu.Items["cMenuLockAll"].Visible = true;
                        }
                        else
                        {
                            ScheduleListMenu.Items["cMenuUnlockAll"].Visible = true;
                        }

                        // Set Rained Out needs at least one unlocked game that is not already
                        // rained out; Set Canceled below follows the same pattern.
                        if (item.Game.Moveable && item.Game.getGameState() != GAME_STATE.RAINOUT)
                        {
                            ScheduleListMenu.Items["setRainedOutToolStripMenuItem"].Enabled = true;
                        }
                        else
                        {
                            ScheduleListMenu.Items["removeRainedOutToolStripMenuItem"].Enabled = (item.Game.getGameState() == GAME_STATE.RAINOUT);
                        }

                        if (item.Game.Moveable && item.Game.getGameState() != GAME_STATE.CANCELED)
                        {
                            ScheduleListMenu.Items["setCanceledToolStripMenuItem"].Enabled = true;
                        }
                        else
                        {
                            ScheduleListMenu.Items["removeCanceledToolStripMenuItem"].Enabled = (item.Game.getGameState() == GAME_STATE.CANCELED);
                        }
                    }
                }

                // Delete is offered for any selection, including empty slots.
                ScheduleListMenu.Items["cMenuDelete"].Enabled = true;
            }
        }

        #region Schedule List Handling

        /// <summary>
        /// After the dialog closes, the calendar index is reset and the list rebuilt whatever the
        /// user chose, so new slots appear under the current filters.
        /// </summary>
        private void addTimeSlots()
        {
            FieldOpeningDetail f = new FieldOpeningDetail();
            f.ShowDialog();

            PlacementValidator.resetCalendarIndex();
            setupScheduleList();
        }

        private void deleteTimeSlots()
        {
            // Starts at Yes, so with warnings off the delete goes ahead without asking.
            DialogResult d = DialogResult.Yes;

            if (WarningCheckBox.Checked)
            {
                // The game-specific wording is used only when some selected game is unlocked. A
                // selection of locked games or empty slots gets the count wording, such as "delete
                // 3 selected time slots".
                List<Game> unlockedGames = selectedUnlockedGames();

                if (unlockedGames != null)
                {
                    d = MessageBox.Show(@"Are you sure you want to delete time slots that have games assigned? (Affected games will be moved to the Clipboard.)", "Warning", MessageBoxButtons.YesNo);
                }
                else
                {
                    d = MessageBox.Show(@"Are you sure you want to delete " + ScheduleList.SelectedItems.Count + @" selected time slots?", "Warning", MessageBoxButtons.YesNo);
                }
            }

            if (d == DialogResult.Yes)
            {
                foreach (IScheduleListViewItem item in ScheduleList.SelectedItems)
                {
                    // Each row is handed the list and carries out its own deletion.
                    item.Delete(ScheduleList);
                }

                PlacementValidator.resetCalendarIndex();
                // The rows leave no list by themselves: the list is rebuilt without the deleted slots.
                setupScheduleList();
            }

            // Both views refresh whether or not the user confirmed.
            refresh();
            myClipboard.refresh();
        }

        private void moveSlotsToClipboard()
        {
            // Only unlocked games are released; locked games and empty slots stay put. With no
            // unlocked game selected, nothing is asked or changed.
            List<Game> unlockedGames = selectedUnlockedGames();

            if (unlockedGames != null)
            {
                if (!WarningCheckBox.Checked || DialogResult.Yes == MessageBox.Show(@"Are you sure you want to move selected unlocked games to the Clipboard?", "Warning", MessageBoxButtons.YesNo))
                {
                    foreach (Game game in unlockedGames)
                    {
                        // Releasing the slot detaches the game; the list is then rebuilt, so the
                        // freed slots show as empty rows, and both views redrawn.
                        game.releaseTimeSlot();
                    }

                    setupScheduleList();
                    refresh();
                    myClipboard.refresh();
                }
            }
        }
        #endregion Schedule List Handling

        #region Interface Events
        #region ContextMenu Events
        private void scheduleGame(object sender, EventArgs e)
        {
            // Opens score entry for the first selected row. The dialog is shown only when that row
            // holds a game, and the rows refresh afterwards to show the result. Game Results and a
            // double-click on the Score column both call this.
            if (ScheduleList.SelectedItems.Count > 0)
            {
                IScheduleListViewItem Slot = (IScheduleListViewItem)ScheduleList.SelectedItems[0];

                ScoreEntry f = new ScoreEntry(Slot.Game);

                if (Slot.DragItem != null)
                {
                    f.ShowDialog();
                    refresh();
                }
            }
        }

        private void cMenuEdit_Click(object sender, EventArgs e)
        {
            // Wired to the Add Time Slots menu item.
            addTimeSlots();
        }

        private void cMenuDelete_Click(object sender, EventArgs e)
        {
            deleteTimeSlots();
        }

        private void cMenuMove_Click(object sender, EventArgs e)
        {
            moveSlotsToClipboard();
        }

        private void resetFiltersButton_Click(object sender, EventArgs e)
        {
            // Resetting the selections rebuilds the list; refresh then restores the scroll
            // position and the date sort.
            resetFilters();
            refresh();
        }

        private void addSlotButton_Click(object sender, EventArgs e)
        {
            addTimeSlots();
        }

        private void delSlotButton_Click(object sender, EventArgs e)
        {
            deleteTimeSlots();
        }

        private void moveAllButton_Click(object sender, EventArgs e)
        {
            moveSlotsToClipboard();
        }

        private void setRainedOutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only scheduled, unlocked games are changed; empty slots and locked games are
            // skipped.
            foreach (IScheduleListViewItem item in ScheduleList.SelectedItems)
            {
                if (item.DragItem != null && item.Game.isScheduled() && item.Game.Moveable)
                {
                    Game game = item.Game;

                    if (game.getGameState() != GAME_STATE.RAINOUT)
                        game.setGameState(GAME_STATE.RAINOUT);
                }
            }

            refresh();
        }

        private void setCanceledToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same rules as Set Rained Out, applied to the canceled state.
            foreach (IScheduleListViewItem item in this.ScheduleList.SelectedItems)
            {
                if (item.DragItem != null && item.Game.isScheduled() && item.Game.Moveable)
                {
                    Game game = item.Game;

                    if (game.getGameState() != GAME_STATE.CANCELED)
                        game.setGameState(GAME_STATE.CANCELED);
                }
            }

            refresh();
        }

        private void removeRainedOutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Returns a rained-out game to UNPLAYED only when it is unlocked; locked rainouts stay
            // as they are.
            foreach (IScheduleListViewItem item in this.ScheduleList.SelectedItems)
            {
                if (item.DragItem != null && item.Game.isScheduled())
                {
                    Game game = item.Game;

                    if (game.getGameState() == GAME_STATE.RAINOUT && game.Moveable)
                        game.setGameState(GAME_STATE.UNPLAYED);
                }
            }

            refresh();
        }

        private void removeCanceledToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same as removing a rainout, applied to canceled games.
            foreach (IScheduleListViewItem item in this.ScheduleList.SelectedItems)
            {
                if (item.DragItem != null && item.Game.isScheduled())
                {
                    Game game = item.Game;

                    if (game.getGameState() == GAME_STATE.CANCELED && game.Moveable)
                        game.setGameState(GAME_STATE.UNPLAYED);
                }
            }

            refresh();
        }

        private void cMenuLockAll_Click(object sender, EventArgs e)
        {
            // Only unlocked selected games are locked, and refresh runs even when the user
            // declines or nothing was unlocked.
            List<Game> unlockedGames = selectedUnlockedGames();

            if (unlockedGames != null)
            {
                if (!WarningCheckBox.Checked || DialogResult.Yes == MessageBox.Show(@"Are you sure you want to lock the selected games?", "Warning", MessageBoxButtons.YesNo))
                {
                    foreach (Game game in unlockedGames)
                    {
                        game.Moveable = false;
                    }
                }
            }

            refresh();
        }

        private void cMenuUnlockAll_Click(object sender, EventArgs e)
        {
            // The question is asked before the selection is checked, and every selected game row
            // is set movable, whether or not it was locked.
            if (!WarningCheckBox.Checked || DialogResult.Yes == MessageBox.Show(@"Are you sure you want to unlock the selected games?", "Warning", MessageBoxButtons.YesNo))
            {
                foreach (IScheduleListViewItem item in this.ScheduleList.SelectedItems)
                {
                    if (item.DragItem != null)
                        item.Game.Moveable = true;
                }
            }

            refresh();
        }

        #endregion ContextMenu Events

        #region Schedule List Events
        /// <summary>
        /// Sort list by selected header
        /// </summary>
        private void ScheduleList_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Column 0 holds only the status icon and is not sorted. Date and Time compare as
            // dates and the other columns as text; setting the sorter sorts at once.
            AppController.mousePointerToHourGlass();
 
            if (e.Column > 0)
            {
                if (e.Column == 1 || e.Column == 2)
                    ScheduleList.ListViewItemSorter = new ListViewItemComparer(e.Column, COMPARE_AS.DATE);
                else
                    ScheduleList.ListViewItemSorter = new ListViewItemComparer(e.Column, COMPARE_AS.STRING);
            }

            AppController.mousePointerToNormal();
        }

        /// <summary>
        /// Process Right and Left Click on a line
        /// </summary>
        private void ScheduleList_MouseUp(object sender, MouseEventArgs e)
        {
            // The buttons are disabled first and then re-enabled from the selection: Game Results
            // needs exactly one game row, Delete any selection, and Move All at least one unlocked
            // game.
            if (e.Button == MouseButtons.Left)
            {
                GameButton.Enabled = false;
                MoveAllButton.Enabled = false;
                DeleteSlotButton.Enabled = false;

                if (ScheduleList.SelectedItems.Count == 1)
                {
                    IScheduleListViewItem item = (IScheduleListViewItem)ScheduleList.SelectedItems[0];
                    
                    if (item.DragItem != null)
                    {
                        GameButton.Enabled = true;
                    }
                }

                if (ScheduleList.SelectedItems.Count > 0)
                {
                    DeleteSlotButton.Enabled = true;

                    if (selectedUnlockedGames() != null)
                        MoveAllButton.Enabled = true;
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Menu items are set before the menu shows so they match the current selection.
                enableContextMenus();

                // The point is built from the form's Location plus the mouse position, converted
                // with the form's PointToClient, and then used relative to ScheduleList. Example:
                // Location (20, 60) and a click at (100, 50) give (120, 110) before conversion.
                var screenX = Location.X + e.X;
                var screenY = Location.Y + e.Y;

                Point pointt = new Point(screenX, screenY);

                Point p = this.PointToClient(pointt);

                ScheduleListMenu.Show(ScheduleList, p);
            }
        }
        /// <summary>
        /// Start the drag/drop. Will only allow drag if in the IScheduleListViewItem allows it, i.e. the TimeSlotListItems are not draggable.
        /// </summary>
        private void ScheduleList_ItemDrag(object sender, ItemDragEventArgs e)
        {
            IScheduleListViewItem Slot = (IScheduleListViewItem)e.Item;
            if (Slot.IsDraggable())
            {
                // Marks the source, so processDragItem leaves an empty slot row behind rather than
                // removing a clipboard row.
                Slot.DragItem.Source = DragDropListItem.ItemSource.Schedule;
                // DoDragDrop blocks until the drop ends, so the calls below run after DragDrop has
                // decided. This form's processDragItem acts only if its own DragDrop accepted the
                // move.
                this.DoDragDrop(new DataObject(DataFormats.Serializable, Slot), DragDropEffects.Move);
                processDragItem();
                myClipboard.processDragItem();
            }
        }

        /// <summary>
        /// Processes the drop event for the TimeSlot on the ListView
        /// </summary>
        private void ScheduleList_DragDrop(object sender, DragEventArgs e)
        {
            // Dragged rows travel as DataFormats.Serializable data here and in DragEnter and
            // DragOver.
            IScheduleListViewItem myitem = (IScheduleListViewItem)e.Data.GetData(DataFormats.Serializable);

            if (overListItem != null)
            {
                // Clears the hover color left by DragOver before the drop is judged.
                highlightRow((ListViewItem)overListItem, Color.Black, Color.White);
            }

            validate(myitem);

            // Reset first, so a rejected drop leaves nothing for processDragItem. With warnings
            // on, only Okay is accepted; with them off, Critical and AdvancedOption also pass and
            // only Fatal is refused.
            fromListItem = null;

            if (WarningCheckBox.Checked)
            {
                if (myitem.DragItem.Progress.Status == ConstraintException.Severity.Okay)
                    fromListItem = myitem;
            }
            else
            {
                if (myitem.DragItem.Progress.Status != ConstraintException.Severity.Fatal)
                    fromListItem = myitem;
            }
        }

        private void ScheduleList_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;

            DragDropListItem myListItem = (DragDropListItem)e.Data.GetData(DataFormats.Serializable);

            // Only the dragged row is left selected while it moves.
            ScheduleList.SelectedItems.Clear();
            myListItem.Selected = true;
        }

        private void ScheduleList_DragLeave(object sender, EventArgs e)
        {
            // Restores the last hovered row when the cursor leaves the list.
            if (overListItem != null)
                highlightRow((ListViewItem)overListItem, Color.Black, Color.White);
        }

        private void ScheduleList_DragOver(object sender, DragEventArgs e)
        {
            IScheduleListViewItem myitem = (IScheduleListViewItem)e.Data.GetData(DataFormats.Serializable);

            // Drag coordinates are in screen space and are converted to list coordinates before
            // the hit test.
            Point point = ScheduleList.PointToClient(new Point(e.X, e.Y));
            toListItem = (IScheduleListViewItem)ScheduleList.GetItemAt(point.X, point.Y);

            // Rows that already hold a game, and the blank area below the rows (no row: null),
            // refuse the drop. Empty slots accept it and are colored by how the move would rate
            // there: green Okay, red Fatal, orange Critical, yellow AdvancedOption.
            if (toListItem == null || toListItem.DragItem != null)
            {
                e.Effect = DragDropEffects.None;
            }
            else
            {
                e.Effect = (DragDropEffects.Move | DragDropEffects.Scroll);

                switch (myitem.DragItem.getHoverStatus((ListViewItem)toListItem))
                {
                    case ConstraintException.Severity.Okay:
                        highlightRow((ListViewItem)toListItem, Color.Black, Color.LawnGreen);
                        break;
                    case ConstraintException.Severity.Fatal:
                        highlightRow((ListViewItem)toListItem, Color.White, Color.Red);
                        break;
                    case ConstraintException.Severity.Critical:
                        highlightRow((ListViewItem)toListItem, Color.Black, Color.Orange);
                        break;
                    case ConstraintException.Severity.AdvancedOption:
                        highlightRow((ListViewItem)toListItem, Color.Black, Color.Yellow);
                        break;
                    default:
                        break;
                }
            }

            // unhighlight the previous line if we are moving away
            if (overListItem != null && (IScheduleListViewItem)overListItem != (IScheduleListViewItem)toListItem)
            {
                highlightRow((ListViewItem)overListItem, Color.Black, Color.White);
            }

            // save where we are
            overListItem = toListItem;

            // Handle Scrolling during Drag
            if (point.Y < ScheduleList.Top + 10)
            {
                // The list fills its panel, so its Top is 0 and its Bottom equals its height. At
                // the designed height of 459, the list scrolls up one row when y < 10 and down one
                // row when y > 429, one row per DragOver event.
                if (ScheduleList.TopItem != null && ScheduleList.TopItem.Index > 0)
                    ScheduleList.TopItem = ScheduleList.Items[ScheduleList.TopItem.Index - 1];
            }
            else if (point.Y > ScheduleList.Bottom - 30)
            {
                if (ScheduleList.TopItem != null && ScheduleList.TopItem.Index + 1 < ScheduleList.Items.Count)
                    ScheduleList.TopItem = ScheduleList.Items[ScheduleList.TopItem.Index + 1];
            }
        }

        private void ScheduleList_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            // Adjust the columns of the controls in the header of the schedule 
            int curPos = -ScheduleList.HScrollValue;
            // -268435455 marks "no pending column". Columns 1 (Date) and 5 (Home) have no filter
            // box, so their position and width are held and merged into the next box: Time spans
            // Date and Time, and Team spans Home and Away. Column 0 gets no box.
            int emptyX = -268435455;
            int emptyWidth = -268435455;

            for (int i = 0; i < ScheduleList.Columns.Count; i++)
            {
                // With no horizontal scroll and the designed widths 18, 104, 60, 75, 70, 71, 77
                // and 60, the boxes are placed as follows: Time at x 18 with width 164, Location
                // at 182 width 75, Division at 257 width 70, Team at 327 width 148, and Score at
                // 475 width 60.
                int offset = curPos;
                int width = ScheduleList.Columns[i].Width;
                curPos += width;

                ComboBox control = null;

                switch (i)
                {
                    case 1:
                    case 5:
                        emptyX = offset;
                        emptyWidth = width;
                        continue;
                    case 2: 
                        control = this.FilterBoxTime;        break;
                    case 3: 
                        control = this.FilterBoxLocation;    break;
                    case 4: 
                        control = this.FilterBoxDivision;    break;
                    case 6: 
                        control = this.FilterBoxTeam;        break;
                    case 7: 
                        control = this.FilterBoxScore;       break;
                }

                if (control != null)
                {
                    Rectangle position = control.Bounds;

                    if (emptyX > -268435455)
                    {
                        offset = emptyX;
                        emptyX = -268435455;
                    }

                    position.X = offset;
                    // Math.Max turns the marker into 0 when no column is pending, so only the
                    // box's own width is used.
                    position.Width = width + Math.Max(0, emptyWidth);
                    control.Bounds = position;

                    // Reset so a held width is added to one box only.
                    if (emptyWidth > -268435455)
                        emptyWidth = -268435455;
                }
            }
        }

        private void ScheduleList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double click the status column to (un)lock an unplayed game, or the score column to enter results
            Point clickPoint = new Point(e.X, e.Y);
            // The bounds of SubItems[0] span the whole row, so the loop keeps the last sub item
            // that contains the click, which is the actual column.
            int selectedColumn = -1;

            for (int i = 0; i < ScheduleList.SelectedItems[0].SubItems.Count; i++)
            {
                ListViewItem.ListViewSubItem selectedSubItem = ScheduleList.SelectedItems[0].SubItems[i];

                if (selectedSubItem.Bounds.Contains(clickPoint))
                    selectedColumn = i;
            }

            // ColumnHeader.ToString gives "ColumnHeader: Text: " followed by the header text. The
            // empty status header therefore ends in "Text: " and the score header in "Text:
            // Score".
            string selectedName = ScheduleList.Columns[selectedColumn].ToString();

            if (selectedName.EndsWith("Text: "))
            {
                IScheduleListViewItem Slot = (IScheduleListViewItem)ScheduleList.SelectedItems[0];

                // Only unplayed games can be toggled; played, rained-out or canceled games and
                // empty slots are left alone.
                if (Slot.Game != null && Slot.Game.getGameState() == GAME_STATE.UNPLAYED)
                {
                    if (Slot.Game.Moveable)
                    {
                        if (!WarningCheckBox.Checked || DialogResult.Yes == MessageBox.Show(@"Are you sure you want to lock this game?", "Warning", MessageBoxButtons.YesNo))
                        {
                            Slot.Game.Moveable = false;
                            refresh();
                        }
                    }
                    else
                    {
                        if (!WarningCheckBox.Checked || DialogResult.Yes == MessageBox.Show(@"Are you sure you want to unlock this game?", "Warning", MessageBoxButtons.YesNo))
                        {
                            Slot.Game.Moveable = true;
                            refresh();
                        }
                    }
                }
            }
            else if(selectedName.EndsWith("Text: Score"))
            {
                scheduleGame(null, null);
            }
        }

        private void ScheduleList_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        #endregion Schedule List Events

        /// <summary>
        /// Interface Events
        /// </summary>

        private void ScheduleInterface_Resize(object sender, EventArgs e)
        {
        }

        private void filter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any change in a filter box rebuilds the list from the league instead of only
            // refreshing it.
            setupScheduleList();
        }

        private void ScheduleInterface_Load(object sender, EventArgs e)
        {
            // Lines the boxes up over their columns once the form is laid out; Mono raises no
            // ColumnWidthChanged when the list is created.
            alignFilterBoxes(0);
        }

        private void ScheduleInterface_Leave(object sender, EventArgs e)
        {
            // Leaving the form disables Delete and Game Results; Move All keeps its state.
            DeleteSlotButton.Enabled = false;
            GameButton.Enabled = false;
        }

        /// <summary>
        /// Label resizing and scrolling header banner for the schedule list
        /// </summary>
        private void label1Update_Tick(object sender, EventArgs e)
        {
            // Once the label has passed fully above the top, the next quote is loaded at Top 20
            // and scrolling stops. Starting from Top 20, a 13-pixel label reaches -14 after 34
            // ticks, about one second.
            SolleTraLabel.Top = SolleTraLabel.Top - 1;

            if (SolleTraLabel.Top < (0 - SolleTraLabel.Height))
            {
                SolleTraLabel.Top = 20;
                SolleTraLabel.Text = quoteList[currentQuote].quote;
                // Centers the label. With the designed widths 538 and 116 this gives 269 - 58 =
                // 211, the designed Left.
                SolleTraLabel.Left = splitContainer3.Width / 2 - SolleTraLabel.Width / 2;
                SolleTraLabel.ForeColor = quoteList[currentQuote].color;

                currentQuote++;
                if (currentQuote == quoteList.Count)
                {
                    currentQuote = 0;
                }

                label1Update.Stop();
            }
        }
        
        private void label1NextQuote_Tick(object sender, EventArgs e)
        {
            // Restarts the scroll, so each new quote rests at its start until the next 10 s tick.
            label1Update.Start();
        }

        private void splitContainer3_Panel1_Paint(object sender, PaintEventArgs e)
        {
        }

        private void label1_Click(object sender, EventArgs e)
        {
        }

        private void splitContainer1_Panel2_Paint(object sender, PaintEventArgs e)
        {
        }

        #endregion Interface Events

        protected override void Dispose(bool disposing)
        {
            // Disposes the timers, image list and context menu created on components, then the
            // form itself.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls. The column order, context menu item names and image keys set here
        /// are used by index or by name elsewhere in this form. All filter boxes share
        /// filter_SelectedIndexChanged, and the banner timers are created here but not started.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ScheduleInterface));
            this.splitContainer1 = new SplitContainer();
            this.splitContainer2 = new SplitContainer();
            this.ScheduleList = new DoubleBufferListView();
            this.statusColumn = new ColumnHeader();
            this.dateColumn = new ColumnHeader();
            this.timeColumn = new ColumnHeader();
            this.locationColumn = new ColumnHeader();
            this.divisionColumn = new ColumnHeader();
            this.homeColumn = new ColumnHeader();
            this.awayColumn = new ColumnHeader();
            this.scoreColumn = new ColumnHeader();
            this.StatusIconImageList = new ImageList(this.components);
            this.ResetFiltersButton = new Button();
            this.groupBox2 = new GroupBox();
            this.ColorCheckBox = new CheckBox();
            this.WarningCheckBox = new CheckBox();
            this.groupBox1 = new GroupBox();
            this.MoveAllButton = new Button();
            this.DeleteSlotButton = new Button();
            this.AddSlotButton = new Button();
            this.GameButton = new Button();
            this.splitContainer3 = new SplitContainer();
            this.SolleTraLabel = new Label();
            this.FilterBoxTime = new ComboBox();
            this.FilterBoxScore = new ComboBox();
            this.FilterBoxLocation = new ComboBox();
            this.FilterBoxTeam = new ComboBox();
            this.FilterBoxDivision = new ComboBox();
            this.ScheduleListMenu = new ContextMenuStrip(this.components);
            this.cMenuMove = new ToolStripMenuItem();
            this.cMenuSeparator1 = new ToolStripSeparator();
            this.cMenuLockAll = new ToolStripMenuItem();
            this.cMenuUnlockAll = new ToolStripMenuItem();
            this.cMenuSeparator2 = new ToolStripSeparator();
            this.cMenuDelete = new ToolStripMenuItem();
            this.cMenuAdd = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.setRainedOutToolStripMenuItem = new ToolStripMenuItem();
            this.removeRainedOutToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.setCanceledToolStripMenuItem = new ToolStripMenuItem();
            this.removeCanceledToolStripMenuItem = new ToolStripMenuItem();
            this.label1Update = new Timer(this.components);
            this.label1NextQuote = new Timer(this.components);
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.ScheduleListMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.splitContainer1.FixedPanel = FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            this.splitContainer1.Panel2.Controls.Add(this.ResetFiltersButton);
            this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
            this.splitContainer1.Panel2.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel2.Paint += new PaintEventHandler(this.splitContainer1_Panel2_Paint);
            this.splitContainer1.Size = new Size(669, 547);
            this.splitContainer1.SplitterDistance = 537;
            this.splitContainer1.TabIndex = 6;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = DockStyle.Fill;
            this.splitContainer2.FixedPanel = FixedPanel.Panel1;
            this.splitContainer2.Location = new Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = Orientation.Horizontal;
            this.splitContainer2.Panel2.Controls.Add(this.ScheduleList);
            this.splitContainer2.Size = new Size(537, 547);
            this.splitContainer2.SplitterDistance = 84;
            this.splitContainer2.TabIndex = 1;
            // 
            // ScheduleList
            // 
            this.ScheduleList.AllowDrop = true;
            this.ScheduleList.Columns.AddRange(new ColumnHeader[] {
                this.statusColumn,
                this.dateColumn,
                this.timeColumn,
                this.locationColumn,
                this.divisionColumn,
                this.homeColumn,
                this.awayColumn,
                this.scoreColumn});
            this.ScheduleList.Dock = DockStyle.Fill;
            this.ScheduleList.FullRowSelect = true;
            this.ScheduleList.GridLines = true;
            this.ScheduleList.Location = new Point(0, 0);
            this.ScheduleList.Name = "ScheduleList";
            this.ScheduleList.Size = new Size(537, 459);
            this.ScheduleList.SmallImageList = this.StatusIconImageList;
            this.ScheduleList.TabIndex = 8;
            this.ScheduleList.UseCompatibleStateImageBehavior = false;
            this.ScheduleList.View = View.Details;
            this.ScheduleList.MouseDoubleClick += new MouseEventHandler(this.ScheduleList_MouseDoubleClick);
            this.ScheduleList.ColumnWidthChanged += new ColumnWidthChangedEventHandler(this.ScheduleList_ColumnWidthChanged);
            this.ScheduleList.SelectedIndexChanged += new EventHandler(this.ScheduleList_SelectedIndexChanged);
            this.ScheduleList.MouseUp += new MouseEventHandler(this.ScheduleList_MouseUp);
            this.ScheduleList.DragDrop += new DragEventHandler(this.ScheduleList_DragDrop);
            this.ScheduleList.ColumnClick += new ColumnClickEventHandler(this.ScheduleList_ColumnClick);
            this.ScheduleList.DragEnter += new DragEventHandler(this.ScheduleList_DragEnter);
            this.ScheduleList.DragLeave += new EventHandler(this.ScheduleList_DragLeave);
            this.ScheduleList.ItemDrag += new ItemDragEventHandler(this.ScheduleList_ItemDrag);
            this.ScheduleList.DragOver += new DragEventHandler(this.ScheduleList_DragOver);
            // 
            // statusColumn
            // 
            this.statusColumn.Text = "";
            this.statusColumn.Width = 18;
            // 
            // dateColumn
            // 
            this.dateColumn.Text = "Date";
            this.dateColumn.Width = 104;
            // 
            // timeColumn
            // 
            this.timeColumn.Text = "Time";
            // 
            // locationColumn
            // 
            this.locationColumn.Text = "Location";
            this.locationColumn.Width = 75;
            // 
            // divisionColumn
            // 
            this.divisionColumn.Text = "Division";
            this.divisionColumn.Width = 70;
            // 
            // homeColumn
            // 
            this.homeColumn.Text = "Home";
            this.homeColumn.Width = 71;
            // 
            // awayColumn
            // 
            this.awayColumn.Text = "Away";
            this.awayColumn.Width = 77;
            // 
            // scoreColumn
            // 
            this.scoreColumn.Text = "Score";
            // 
            // StatusIconImageList
            // 
            this.StatusIconImageList.ImageStream = (ImageListStreamer)resources.GetObject("StatusIconImageList.ImageStream");
            this.StatusIconImageList.TransparentColor = Color.Transparent;
            this.StatusIconImageList.Images.SetKeyName(0, "lock.jpg");
            this.StatusIconImageList.Images.SetKeyName(1, "blank.jpg");
            this.StatusIconImageList.Images.SetKeyName(2, "rain.jpg");
            this.StatusIconImageList.Images.SetKeyName(3, "canceled.jpg");
            // 
            // ResetFiltersButton
            // 
            this.ResetFiltersButton.Location = new Point(14, 61);
            this.ResetFiltersButton.Name = "ResetFiltersButton";
            this.ResetFiltersButton.Size = new Size(97, 23);
            this.ResetFiltersButton.TabIndex = 13;
            this.ResetFiltersButton.Text = "Reset Filters";
            this.ResetFiltersButton.UseVisualStyleBackColor = true;
            this.ResetFiltersButton.Click += new EventHandler(this.resetFiltersButton_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.ColorCheckBox);
            this.groupBox2.Controls.Add(this.WarningCheckBox);
            this.groupBox2.Location = new Point(3, 253);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(118, 72);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            // 
            // ColorCheckBox
            // 
            this.ColorCheckBox.AutoSize = true;
            this.ColorCheckBox.Location = new Point(11, 42);
            this.ColorCheckBox.Name = "ColorCheckBox";
            this.ColorCheckBox.Size = new Size(85, 17);
            this.ColorCheckBox.TabIndex = 1;
            this.ColorCheckBox.Text = "Show Colors";
            this.ColorCheckBox.UseVisualStyleBackColor = true;
            // 
            // WarningCheckBox
            // 
            this.WarningCheckBox.AutoSize = true;
            this.WarningCheckBox.Location = new Point(11, 19);
            this.WarningCheckBox.Name = "WarningCheckBox";
            this.WarningCheckBox.Size = new Size(101, 17);
            this.WarningCheckBox.TabIndex = 0;
            this.WarningCheckBox.Text = "Show Warnings";
            this.WarningCheckBox.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.MoveAllButton);
            this.groupBox1.Controls.Add(this.DeleteSlotButton);
            this.groupBox1.Controls.Add(this.AddSlotButton);
            this.groupBox1.Controls.Add(this.GameButton);
            this.groupBox1.Location = new Point(3, 82);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(118, 165);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            // 
            // MoveAllButton
            // 
            this.MoveAllButton.Location = new Point(11, 126);
            this.MoveAllButton.Name = "MoveAllButton";
            this.MoveAllButton.Size = new Size(97, 23);
            this.MoveAllButton.TabIndex = 10;
            this.MoveAllButton.Text = "Move All >>";
            this.MoveAllButton.UseVisualStyleBackColor = true;
            this.MoveAllButton.Click += new EventHandler(this.moveAllButton_Click);
            // 
            // DeleteSlotButton
            // 
            this.DeleteSlotButton.Location = new Point(11, 87);
            this.DeleteSlotButton.Name = "DeleteSlotButton";
            this.DeleteSlotButton.Size = new Size(97, 23);
            this.DeleteSlotButton.TabIndex = 9;
            this.DeleteSlotButton.Text = "Delete Time Slot";
            this.DeleteSlotButton.UseVisualStyleBackColor = true;
            this.DeleteSlotButton.Click += new EventHandler(this.delSlotButton_Click);
            // 
            // AddSlotButton
            // 
            this.AddSlotButton.Location = new Point(11, 58);
            this.AddSlotButton.Name = "AddSlotButton";
            this.AddSlotButton.Size = new Size(97, 23);
            this.AddSlotButton.TabIndex = 8;
            this.AddSlotButton.Text = "Add Time Slot";
            this.AddSlotButton.UseVisualStyleBackColor = true;
            this.AddSlotButton.Click += new EventHandler(this.addSlotButton_Click);
            // 
            // GameButton
            // 
            this.GameButton.Location = new Point(11, 19);
            this.GameButton.Name = "GameButton";
            this.GameButton.Size = new Size(97, 23);
            this.GameButton.TabIndex = 7;
            this.GameButton.Text = "Game Results";
            this.GameButton.UseVisualStyleBackColor = true;
            this.GameButton.Click += new EventHandler(this.scheduleGame);
            // 
            // splitContainer3
            // 
            this.splitContainer3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.splitContainer3.FixedPanel = FixedPanel.Panel2;
            this.splitContainer3.IsSplitterFixed = true;
            this.splitContainer3.Location = new Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = Orientation.Horizontal;
            this.splitContainer3.Panel1.Controls.Add(this.SolleTraLabel);
            this.splitContainer3.Panel1.Paint += new PaintEventHandler(this.splitContainer3_Panel1_Paint);
            this.splitContainer3.Panel2.Controls.Add(this.FilterBoxTime);
            this.splitContainer3.Panel2.Controls.Add(this.FilterBoxScore);
            this.splitContainer3.Panel2.Controls.Add(this.FilterBoxLocation);
            this.splitContainer3.Panel2.Controls.Add(this.FilterBoxTeam);
            this.splitContainer3.Panel2.Controls.Add(this.FilterBoxDivision);
            this.splitContainer3.Size = new Size(538, 84);
            this.splitContainer3.SplitterDistance = 54;
            this.splitContainer3.TabIndex = 2;
            // 
            // SolleTraLabel
            // 
            this.SolleTraLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.SolleTraLabel.AutoSize = true;
            this.SolleTraLabel.Location = new Point(211, 21);
            this.SolleTraLabel.Name = "label1";
            this.SolleTraLabel.Size = new Size(116, 13);
            this.SolleTraLabel.TabIndex = 0;
            this.SolleTraLabel.Text = "SolleTra Scheduler";
            this.SolleTraLabel.Click += new EventHandler(this.label1_Click);
            // 
            // FilterBoxTime
            // 
            this.FilterBoxTime.DropDownStyle = ComboBoxStyle.DropDownList;
            this.FilterBoxTime.FormattingEnabled = true;
            this.FilterBoxTime.Location = new Point(16, 5);
            this.FilterBoxTime.Name = "FilterBoxTime";
            this.FilterBoxTime.Size = new Size(130, 21);
            this.FilterBoxTime.TabIndex = 5;
            this.FilterBoxTime.SelectedIndexChanged += new EventHandler(this.filter_SelectedIndexChanged);
            // 
            // FilterBoxScore
            // 
            this.FilterBoxScore.DropDownStyle = ComboBoxStyle.DropDownList;
            this.FilterBoxScore.FormattingEnabled = true;
            this.FilterBoxScore.Location = new Point(446, 5);
            this.FilterBoxScore.Name = "FilterBoxScore";
            this.FilterBoxScore.Size = new Size(66, 21);
            this.FilterBoxScore.TabIndex = 4;
            this.FilterBoxScore.SelectedIndexChanged += new EventHandler(this.filter_SelectedIndexChanged);
            // 
            // FilterBoxLocation
            // 
            this.FilterBoxLocation.DropDownStyle = ComboBoxStyle.DropDownList;
            this.FilterBoxLocation.FormattingEnabled = true;
            this.FilterBoxLocation.Location = new Point(152, 5);
            this.FilterBoxLocation.Name = "FilterBoxLocation";
            this.FilterBoxLocation.Size = new Size(66, 21);
            this.FilterBoxLocation.TabIndex = 3;
            this.FilterBoxLocation.SelectedIndexChanged += new EventHandler(this.filter_SelectedIndexChanged);
            // 
            // FilterBoxTeam
            // 
            this.FilterBoxTeam.DropDownStyle = ComboBoxStyle.DropDownList;
            this.FilterBoxTeam.FormattingEnabled = true;
            this.FilterBoxTeam.Location = new Point(302, 5);
            this.FilterBoxTeam.Name = "FilterBoxTeam";
            this.FilterBoxTeam.Size = new Size(138, 21);
            this.FilterBoxTeam.TabIndex = 1;
            this.FilterBoxTeam.SelectedIndexChanged += new EventHandler(this.filter_SelectedIndexChanged);
            // 
            // FilterBoxDivision
            // 
            this.FilterBoxDivision.DropDownStyle = ComboBoxStyle.DropDownList;
            this.FilterBoxDivision.FormattingEnabled = true;
            this.FilterBoxDivision.Location = new Point(224, 5);
            this.FilterBoxDivision.Name = "FilterBoxDivision";
            this.FilterBoxDivision.Size = new Size(72, 21);
            this.FilterBoxDivision.TabIndex = 0;
            this.FilterBoxDivision.SelectedIndexChanged += new EventHandler(this.filter_SelectedIndexChanged);
            // 
            // ScheduleListMenu
            // 
            this.ScheduleListMenu.Items.AddRange(new ToolStripItem[] {
                this.cMenuMove,
                this.cMenuSeparator1,
                this.cMenuLockAll,
                this.cMenuUnlockAll,
                this.cMenuSeparator2,
                this.cMenuDelete,
                this.cMenuAdd,
                this.toolStripSeparator1,
                this.setRainedOutToolStripMenuItem,
                this.removeRainedOutToolStripMenuItem,
                this.toolStripSeparator2,
                this.setCanceledToolStripMenuItem,
                this.removeCanceledToolStripMenuItem});
            this.ScheduleListMenu.Name = "ContextMenu1";
            this.ScheduleListMenu.ShowImageMargin = false;
            this.ScheduleListMenu.Size = new Size(151, 226);
            // 
            // cMenuMove
            // 
            this.cMenuMove.Name = "cMenuMove";
            this.cMenuMove.Size = new Size(150, 22);
            this.cMenuMove.Text = "Move All to Clipboard";
            this.cMenuMove.Click += new EventHandler(this.cMenuMove_Click);
            // 
            // cMenuSeparator1
            // 
            this.cMenuSeparator1.Name = "cMenuSeparator1";
            this.cMenuSeparator1.Size = new Size(147, 6);
            // 
            // cMenuLockAll
            // 
            this.cMenuLockAll.Name = "cMenuLockAll";
            this.cMenuLockAll.Size = new Size(150, 22);
            this.cMenuLockAll.Text = "Lock";
            this.cMenuLockAll.Click += new EventHandler(this.cMenuLockAll_Click);
            // 
            // cMenuUnlockAll
            // 
            this.cMenuUnlockAll.Name = "cMenuUnlockAll";
            this.cMenuUnlockAll.Size = new Size(150, 22);
            this.cMenuUnlockAll.Text = "Unlock";
            this.cMenuUnlockAll.Click += new EventHandler(this.cMenuUnlockAll_Click);
            // 
            // cMenuSeparator2
            // 
            this.cMenuSeparator2.Name = "cMenuSeparator2";
            this.cMenuSeparator2.Size = new Size(147, 6);
            // 
            // cMenuDelete
            // 
            this.cMenuDelete.Name = "cMenuDelete";
            this.cMenuDelete.Size = new Size(150, 22);
            this.cMenuDelete.Text = "Delete Time Slots";
            this.cMenuDelete.Click += new EventHandler(this.cMenuDelete_Click);
            // 
            // cMenuAdd
            // 
            this.cMenuAdd.Name = "cMenuAdd";
            this.cMenuAdd.Size = new Size(150, 22);
            this.cMenuAdd.Text = "Add Time Slots";
            this.cMenuAdd.Click += new EventHandler(this.cMenuEdit_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(147, 6);
            // 
            // setRainedOutToolStripMenuItem
            // 
            this.setRainedOutToolStripMenuItem.Name = "setRainedOutToolStripMenuItem";
            this.setRainedOutToolStripMenuItem.Size = new Size(150, 22);
            this.setRainedOutToolStripMenuItem.Text = "Set Rained Out";
            this.setRainedOutToolStripMenuItem.Click += new EventHandler(this.setRainedOutToolStripMenuItem_Click);
            // 
            // removeRainedOutToolStripMenuItem
            // 
            this.removeRainedOutToolStripMenuItem.Name = "removeRainedOutToolStripMenuItem";
            this.removeRainedOutToolStripMenuItem.Size = new Size(150, 22);
            this.removeRainedOutToolStripMenuItem.Text = "Remove Rained Out";
            this.removeRainedOutToolStripMenuItem.Click += new EventHandler(this.removeRainedOutToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(147, 6);
            // 
            // setCanceledToolStripMenuItem
            // 
            this.setCanceledToolStripMenuItem.Name = "setCanceledToolStripMenuItem";
            this.setCanceledToolStripMenuItem.Size = new Size(150, 22);
            this.setCanceledToolStripMenuItem.Text = "Set Canceled";
            this.setCanceledToolStripMenuItem.Click += new EventHandler(this.setCanceledToolStripMenuItem_Click);
            // 
            // removeCanceledToolStripMenuItem
            // 
            this.removeCanceledToolStripMenuItem.Name = "removeCanceledToolStripMenuItem";
            this.removeCanceledToolStripMenuItem.Size = new Size(150, 22);
            this.removeCanceledToolStripMenuItem.Text = "Remove Canceled";
            this.removeCanceledToolStripMenuItem.Click += new EventHandler(this.removeCanceledToolStripMenuItem_Click);
            // 
            // label1Update
            // 
            this.label1Update.Interval = 30;
            this.label1Update.Tick += new EventHandler(this.label1Update_Tick);
            // 
            // label1NextQuote
            // 
            this.label1NextQuote.Interval = 10000;
            this.label1NextQuote.Tick += new EventHandler(this.label1NextQuote_Tick);
            // 
            // ScheduleInterface
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(670, 547);
            this.ControlBox = false;
            this.Controls.Add(this.splitContainer3);
            this.Controls.Add(this.splitContainer1);
            this.Location = new Point(20, 60);
            this.MaximizeBox = false;
            this.Name = "ScheduleInterface";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Schedule Interface";
            this.Load += new EventHandler(this.ScheduleInterface_Load);
            this.Leave += new EventHandler(this.ScheduleInterface_Leave);
            this.Resize += new EventHandler(this.ScheduleInterface_Resize);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel1.PerformLayout();
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.ScheduleListMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Pairs one banner quote with the color it is drawn in.
        /// </summary>
        private struct StatusQuote
        {
            public string quote;
            public Color  color;
            public StatusQuote(string q, Color c)
            {
                quote      = q;
                color      = c;
            }
        }
    }
}

/*
 * Hosts up to four child calendars behind one toolbar and routes every selection, scrolling,
 * resync and editing call to the child that matches the current view; Daily and WorkWeek share one
 * DailyCalendar that differs only in its column count. The children are created lazily by their
 * property getters. Switching views carries the selection and first visible date across, points
 * the shared appointment and resource collections at the new child, and then shows only that
 * child. Toolbar buttons edit the first selected appointment, redirecting an occurrence to its
 * master, and updateButtons refreshes their enabled and checked state after each resync. An
 * optional MonthCalendar is kept in step in both directions, with the innerSyncLink counter
 * stopping each side from echoing the other, and its dates are bolded from generated periods.
 */
namespace PrivoTra.Calendars
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using PrivoTra.Core;
    using PrivoTra.Properties;
    using PrivoTra.Calendars.Design;

    /// <summary>
    /// Implements a calendar control supporting common calendar formats. Allows for displaying 
    /// Appointments in accordance with a certain time schedule. Iterates Appointments that fit 
    /// a certain period. 
    /// </summary>
    [ToolboxItem(true)]
    [System.Runtime.InteropServices.Guid("182C9E83-5B0B-4029-86EF-9146883F77BA")]
    [Designer(typeof(BaseCalendarDesigner), typeof(IDesigner))]
    [DesignerCategory("component")]
    [ComVisible(true)]
	public class ComboCalendar : RootCalendar
	{
		#region private variables 

		/// <summary>
		/// Every view flag combined; views starts with all of them, so IsAllowedView is true for
		/// every view by default.
		/// </summary>
		private const CalendarView AllViews = CalendarView.Daily | CalendarView.WorkWeek | 
			CalendarView.Weekly | CalendarView.Monthly | CalendarView.Scheduler;

        private CalendarView views = AllViews;
        /// <summary>
        /// Starts as Daily, matching buttonDaily being checked in InitializeComponent.
        /// </summary>
        private CalendarView currentView = CalendarView.Daily;
        private VisibleButtons visibleButtons = VisibleButtons.All;
        private Color toolbarColor = Color.DodgerBlue;
        /// <summary>
        /// Starts as the darkened form of toolbarColor; the ToolbarColor setter recomputes it only
        /// while it still equals that derived shade.
        /// </summary>
        private Color toolbarColorSecond = CalendarTools.Dark(Color.DodgerBlue);

        private EventHandler viewsChanged;
        private CalendarCreatedEventHandler calendarCreated;
        private EventHandler currentViewChanged;
        /// <summary>
        /// Child calendars are null until first requested through their property getters; Calendars
        /// yields only the ones already created.
        /// </summary>
        private ResourceScheduler schedulerCal;
        private DailyCalendar dailyCal;
        private WeeklyCalendar weeklyCal;
        private MonthlyCalendar monthlyCal;
        private EventHandler toolbarVisible;

        /// <summary>
        /// First date of the work week last shown by dailyCal in WorkWeek view; while it is
        /// MinValue, the one-week stepping in dailyCal_FirstDateChanged is skipped.
        /// </summary>
        private DateTime lastFirstDate = DateTime.MinValue;
        private MonthCalendar linkedCalendar;
        private bool boldLinkedDates = true;
        /// <summary>
        /// Display range of the linked calendar for which bold dates were last requested;
        /// resyncBoldDates compares against it to skip repeated resyncs.
        /// </summary>
        private DateTime lastBoldStart = DateTime.MinValue;
        private DateTime lastBoldEnd = DateTime.MinValue;
        /// <summary>
        /// Re-entrancy depth of linked-calendar syncing: while it is above zero, the linked
        /// calendar's events are ignored and syncLinkedCalendar returns at once, so a range pushed
        /// one way is not pushed back.
        /// </summary>
        private int innerSyncLink = 0;

        private EventHandler<CustomRecurrenceEventArgs> customRecurrence;
        /// <summary>
        /// When either collection is empty, resyncBusyCategory fills the matching toolbar menu with
        /// built-in entries instead.
        /// </summary>
        private NamedColorCollection categories = new NamedColorCollection();
        private NamedColorCollection busyStates = new NamedColorCollection();
        private System.ComponentModel.IContainer components;
        private ToolStrip ToolStrip;
        private ToolStripButton buttonDaily;
        private ToolStripButton buttonWorkWeek;
        private ToolStripButton buttonWeekly;
        private ToolStripButton buttonMonthly;
        private ToolStripButton buttonScheduler;
        private ToolStripButton buttonToday;
        private ToolStripButton buttonDelete;
        private ToolStripButton buttonAddNew;
        private ToolStripButton buttonSplit;
        private ToolStripButton buttonOutlook;
        private ToolStripButton buttonRecurrence;
        private ToolStripDropDownButton buttonView;
        private ToolStripSplitButton buttonRecurrenceList;
        private ToolStripButton buttonHighImportance;
        private ToolStripButton buttonLowImportance;
        private ToolStripButton buttonPrivate;
        private ToolStripDropDownButton buttonBusy;
        private ToolStripDropDownButton buttonCategory;

		#endregion

		#region ctor
        /// <summary>Creates a ComboCalendar control and sets its initial values.        ///</summary>
		public ComboCalendar()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint,false);
			InitializeComponent();
			Controls.Add(ToolStrip);
			Size = new Size(150,200);
            // Gives the category collection a back reference to this control.
            categories.calendar = this;

            // The drop-down items are added in this order, so their indexes are Scheduler 0, Daily
            // 1, WorkWeek 2, Weekly 3 and Monthly 4; getButtonDrop hardcodes exactly these
            // indexes, and the two must change together.
            copyView(CalendarView.Scheduler);
            copyView(CalendarView.Daily);
            copyView(CalendarView.WorkWeek);
            copyView(CalendarView.Weekly);
            copyView(CalendarView.Monthly);
            
            // Shows the current view's caption and image on buttonView from the start.
            initButtonView();
        }

        /// <summary>
        /// Prevents serialization of Controls collection.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Control.ControlCollection Controls
        {
            // Hidden from the designer so that child calendars are not serialized as controls;
            // they are serialized through the calendar properties, whose ShouldSerialize methods
            // skip any child not yet created.
            get 
            { 
                return base.Controls; 
            }
        }

        /// <summary>An event raized after the Views property change</summary>
        [Category("Property Changed"), Description("An event raized after the Views property change")]
        public event EventHandler ViewsChanged
        {
            // The synchronized accessors lock on this control while the delegate changes; the
            // other events here use the same pattern.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                viewsChanged += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                viewsChanged -= value;
            }
        }

        /// <summary>
        /// Calls after the Views property change.        ///</summary>
        protected virtual void OnViewsChanged(EventArgs args)
        {
            if (viewsChanged != null)
                viewsChanged(this, args);
        }
		#endregion

		#region CurrentView
        /// <summary>
        /// Determines a calendar currently displayed by a control.        ///</summary>
        [Description("Determines a calendar currently displayed by a control."),DefaultValue(CalendarView.Daily),Category("Calendars")]
        public CalendarView CurrentView 
        {
            get 
            {
                return this.currentView;
            }
            set 
            {
                // Setting the same view does nothing, and no events fire.
                if(CurrentView == value)
                    return;

                // Read before currentView changes, so the old child's selection and first date can
                // be carried over.
                BaseCalendar curCal = CurrentCalendar;

                // If an open in-place editor cannot be closed, the switch is cancelled entirely
                // and the old view stays active.
                if(!curCal.CloseEditor(true))
                    return;
                        
                // From here on, CurrentCalendar resolves to the new child and creates it on first
                // use; for Daily and WorkWeek both views refer to the same DailyCalendar.
                currentView = value;

                BaseCalendar newCal = CurrentCalendar;

                DateTime curBegin = curCal.SelectedDateBegin;
                DateTime curEnd = curCal.SelectedDateEnd;
                DateTime firstDt = curCal.VisibleFirstDateTime;

                // MinValue means nothing is selected; the new child then keeps its own selection.
                if(curBegin != DateTime.MinValue )
                {
                    // A selection of exactly one whole day, moved into a time-slot view, becomes a
                    // time range on that day that reuses the slot times the daily calendar already
                    // had. Example: 10th 00:00 to 11th 00:00 with no earlier slot selection puts
                    // both ends at the 10th at WorkHourBegin; because the end is then not after
                    // the begin, the end becomes begin plus one CellTimeSpan.
                    if(curBegin.AddDays(1) == curEnd && newCal is DailyCalendar)
                    {
                        TimeSpan ts1 = newCal.SelectedDateBegin.TimeOfDay;
                        TimeSpan ts2 = newCal.SelectedDateEnd.TimeOfDay;

                        if(ts1 == TimeSpan.Zero && ts2 == TimeSpan.Zero)
                            ts1 = ts2 = newCal.WorkHourBegin;

						curBegin = curBegin.Date + ts1;
						curEnd = curEnd.AddDays(-1).Date + ts2;
                        
                        if(curEnd <= curBegin)
							curEnd = curBegin + newCal.CellTimeSpan;
                    }
                    else if(newCal is TabularCalendar)
                    {
                        // Day-cell views need whole days: the begin is cut to midnight and a
                        // partial end day is rounded up, so 10th 09:00 to 10th 10:30 becomes 10th
                        // 00:00 to 11th 00:00, while an end already at midnight is kept.
                        curBegin = curBegin.Date;
                        curEnd = curEnd.TimeOfDay == TimeSpan.Zero? curEnd.Date: curEnd.Date.AddDays(1);
                    }
                }

				switch(value)
				{
					// Leaving the work-week layout: when the columns still equal five per visible
					// resource and WorkWeek is allowed, they go back to one per resource, so 2
					// resources shrink from 10 columns to 2.
					case CalendarView.Daily:
						if(dailyCal.VisibleColumns == dailyCal.ResVisibleCount*5 && IsAllowedView(CalendarView.WorkWeek))
							dailyCal.VisibleColumns = dailyCal.ResVisibleCount;
						break;
					// The work week shows five days per resource, and the carried-over first date
					// is snapped to a Monday by FirstDayOfWorkWeek.
					case CalendarView.WorkWeek:
						dailyCal.VisibleColumns = dailyCal.ResVisibleCount*5;
						firstDt = FirstDayOfWorkWeek(firstDt);
						break;
				}
                

                // The selected resource is copied along with the dates, so the same resource
                // column stays selected.
                if(curBegin != DateTime.MinValue )
                {
                    newCal.SelectedDateBegin = curBegin;
                    newCal.SelectedDateEnd = curEnd;
                    newCal.SelectedResource = curCal.SelectedResource;
                }

                // The shared appointment and resource collections are pointed at the new child
                // before it resyncs, so the resync below works on the new child.
                Appointments.calendar = newCal;
                Resources.parent = newCal;

                // An empty resource list gets its own resync before the child is resynced.
                if(Resources.Count == 0)
                    Resources.resync(false);

                newCal.Resync(true);
                // The first visible date is set after the resync, using the snapped value for
                // WorkWeek.
                newCal.VisibleFirstDateTime = firstDt;

                // Visibility is toggled only once a handle exists and the control is shown;
                // otherwise checkControls shows the current child later, from OnCreateControl or
                // OnVisibleChanged.
                if (IsHandleCreated && Visible)
                    // update visible property of all children
                    foreach(BaseCalendar c in Calendars)
                    {
                        bool visible = c == newCal;
                        if(c.Visible != visible)
                            c.Visible = visible;
                    }

                // Gives the new child the area under the toolbar.
                resizeCalendar();

                // Checks exactly one toolbar button and its matching drop-down item.
                foreach (CalendarView x in EnumViews)
                    getButtonDrop(x).Checked = getButton(x).Checked = value == x;

                initButtonView();

                // Listeners run before the linked calendar is moved to the new visible range.
                OnCurrentViewChanged(EventArgs.Empty);
                syncLinkedCalendar();

            }
        }

        /// <summary>
        /// Mirrors the current view's button text, image and transparent colour onto the drop-down
        /// button, so the drop-down shows which view is active.
        /// </summary>
        private void initButtonView()
        {
            var btn = getButton(CurrentView);

            buttonView.Text = btn.Text;
            buttonView.Image = btn.Image;
            buttonView.ImageTransparentColor = btn.ImageTransparentColor;

        }
		#endregion

		#region IsAllowedView

        /// <summary>
        /// Checks if a certain calendar is allowed.        ///</summary>
        /// <param name="value">calendar type.</param>
        public bool IsAllowedView(CalendarView value)
        {
            // views is a flag set, so a combined argument such as Daily | WorkWeek counts as
            // allowed when any of its flags is allowed.
            return (views & value) != 0;
        }

		#endregion
		#region addCalendar

		/// <summary>
		/// Adds a new child hidden, sizes it, copies AllowDrop, makes it the appointments' calendar
		/// if none is set, and then raises CalendarCreated. It is called only from the lazy
		/// getters, which guard on a null field, so each child is created at most once.
		/// </summary>
		private void addCalendar(BaseCalendar cal,CalendarView view)
		{
			cal.Visible = false;
			Controls.Add(cal);

			resizeCalendar();

			// in a newly created calendar AllowDrop property should be set as in a container
			cal.AllowDrop = AllowDrop;

			// Only the first child created claims the appointment collection; later children
			// receive it when CurrentView switches to them.
			if(Appointments.calendar == null)
				Appointments.calendar = cal;

			OnCalendarCreated(new CalendarCreatedEventArgs(cal,view));
		}

        /// <summary>
        /// Multicast delegate allowing to track a moment when event calendar instance created.        ///</summary>
		[Description("Called immediately after creating a new calendar control inside a ComboCalendar"),Category("Behavior")]
        public event CalendarCreatedEventHandler CalendarCreated
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                calendarCreated += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                calendarCreated -= value;
            }
        }

        /// <summary>
        /// Called immediately after creating a new calendar control inside a child Calendar.        /// </summary>
		protected virtual void OnCalendarCreated(CalendarCreatedEventArgs args)
		{
			if(calendarCreated != null)
				calendarCreated(this,args);
		}

		#endregion
		#region resizeCalendar

		private void resizeCalendar()
		{
            // The child fills the whole control below the toolbar, or all of it when the toolbar
            // is hidden; a 150x200 control with a 25-pixel toolbar gives the child 0,25 and
            // 150x175.
            int toolbarHeight = ToolbarVisible ? ToolStrip.Height : 0;
            CurrentCalendar.SetBounds(0,toolbarHeight,Width ,Height - toolbarHeight, BoundsSpecified.All);
        }
        
        #endregion resizeCalendar
        #region CurrentViewChanged

        /// <summary>
        /// Multicast delegate allowing to track a moment when event CurrentView property changes.        ///</summary>
        [Category("Property Changed")]
		public event EventHandler CurrentViewChanged 
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{
				currentViewChanged += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{
				currentViewChanged -= value;
			}

		}
		
		/// <summary>
        /// Called immediately after the CurrentView property changes. Raises the CurrentViewChanged event.        ///</summary>
		protected virtual void OnCurrentViewChanged(EventArgs args)
		{

			if (currentViewChanged != null)
				currentViewChanged(this, args);

		}

		#endregion
		#region CurrentCalendar

        /// <summary>
        /// Current active calendar. It is returned as a BaseCalendar.        ///</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),Browsable(false)]
		public BaseCalendar CurrentCalendar
		{
			get 
			{ 
				// Daily and WorkWeek share the DailyCalendar. Each getter returns null when its
				// view is not allowed, and a CurrentView holding several flags or none throws.
				switch(CurrentView) 
				{
					case CalendarView.Daily:
					case CalendarView.WorkWeek:
						return DailyCalendar;
					case CalendarView.Weekly:
						return WeeklyCalendar;
					case CalendarView.Monthly:
						return MonthlyCalendar;
					case CalendarView.Scheduler:
						return ResourceScheduler;
					default:
						throw new InvalidOperationException();
				} 
			}
		}

		#endregion
		#region ResourceScheduler

        /// <summary>
        /// Calendar control displayed in a sheduler mode.        ///</summary>
		[Description("Calendar control displayed in a sheduler mode."),DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Calendars")]
		public ResourceScheduler ResourceScheduler
		{
			get
			{
				// Created once, on first read, and only while Scheduler is allowed.
				if(schedulerCal == null && IsAllowedView(CalendarView.Scheduler))
					addCalendar(schedulerCal = new ResourceScheduler(this),CalendarView.Scheduler);
			
				return schedulerCal;
			}
		}
        /// <summary>Prevents serialization of child controls in certain cases.        ///</summary>
        public bool ShouldSerializeResourceScheduler()
        {             
            // The designer serializes a child only after it has been created; the other
            // ShouldSerialize methods for children follow the same rule.
            return schedulerCal != null; 
        }
		#endregion
		#region DailyCalendar

        /// <summary>
        /// A calendar control displayed in a daily and work week modes.        ///</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),Description("A calendar control displayed in a daily and work week modes.")]
        [Category("Calendars")]
		public DailyCalendar DailyCalendar
		{
			get
			{
				// Created when either Daily or WorkWeek is allowed, because one instance serves
				// both views.
				if(dailyCal == null && (IsAllowedView(CalendarView.Daily) || IsAllowedView(CalendarView.WorkWeek)))
				{
					addCalendar(dailyCal = new DailyCalendar(this),CalendarView.Daily | CalendarView.WorkWeek);
					// Hooked so that the work-week view can snap and step its first date whenever
					// the daily calendar scrolls.
					dailyCal.FirstDateChanged += new EventHandler(dailyCal_FirstDateChanged);
				}
			
				return dailyCal;
			}
		}

        /// <summary>
        /// Prevents serialization of child controls in certain cases.        ///</summary>
        public bool ShouldSerializeDailyCalendar()
		{ 
			return dailyCal != null; 
		}

		#endregion
		#region WeeklyCalendar

        /// <summary>
        /// Kontrolka kalendarza wyświetlanego w trybie weekly.        ///</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),Description("Kontrolka kalendarza wyświetlanego w trybie weekly.")]
        [Category("Calendars")]
		public WeeklyCalendar WeeklyCalendar
		{
			get
			{
				// Created on first read while Weekly is allowed.
				if(weeklyCal == null && IsAllowedView(CalendarView.Weekly))
					addCalendar(weeklyCal = new WeeklyCalendar(this),CalendarView.Weekly);
			
				return weeklyCal;
			}
		}

        /// <summary>
        /// Prevents serialization of child controls in certain cases.        ///</summary>
        public bool ShouldSerializeWeeklyCalendar() 
		{ 
			return weeklyCal != null; 
		}

		#endregion
		#region MonthlyCalendar

        /// <summary>
        /// Calendar control displayed in a monthly mode.        ///</summary>
		[Description("Calendar control displayed in a monthly mode."),DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Calendars")]
		public MonthlyCalendar MonthlyCalendar
		{
			get
			{
				// Created on first read while Monthly is allowed.
				if(monthlyCal == null && IsAllowedView(CalendarView.Monthly))
					addCalendar(monthlyCal = new MonthlyCalendar(this),CalendarView.Monthly);
			
				return monthlyCal;
			}
		}

        /// <summary>
        /// Prevents serialization of child controls in certain cases.        ///</summary>
        public bool ShouldSerializeMonthlyCalendar() 
		{ 
			return monthlyCal != null; 
		}

		#endregion
	
		#region ToolbarVisible

        /// <summary>
        /// Determines visibility of a toolbar control in the upper part of a Combo control.        ///</summary>
		[Description("Determines visibility of a toolbar control in the upper part of a Combo control."),DefaultValue(true),Category("Behavior")]
		public bool ToolbarVisible 
		{
			get 
			{ 
				// Visibility comes straight from the ToolStrip, so the getter reports what is
				// actually set there.
				return ToolStrip.Visible;
			}
			set 
			{
				// The ToolStrip's visibility changes, and the child's bounds then follow the new
				// toolbar height.
				ToolStrip.Visible = value;
				resizeCalendar();
		
				OnToolbarVisibleChanged(EventArgs.Empty);
			}
		}

        /// <summary>An event raized after the ToolbarVisible property change</summary>
        [Category("Property Changed"),Description("An event raized after the ToolbarVisible property change")]
		public event EventHandler ToolbarVisibleChanged
		{

			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{
				toolbarVisible += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{
				toolbarVisible -= value;
			}
		}

        /// <summary>
        /// Calls after the ToolbarVisble property changes.        ///</summary>
		protected virtual void OnToolbarVisibleChanged(EventArgs args)
		{
			if (toolbarVisible != null)
				toolbarVisible(this, args);
		}
		#endregion

		#region buttonToday_Click

        private void buttonToday_Click(object sender, EventArgs e)
        {
            // Moves the selection to today, keeping its time of day and its length capped at one
            // day. Example: 5th 09:00 to 10:30 becomes today 09:00 to 10:30, and a three-day
            // selection becomes today 00:00 to tomorrow 00:00.
            BaseCalendar cal = CurrentCalendar;

            cal.checkSelected();
            TimeSpan tsBetween = cal.SelectedDateEnd - cal.SelectedDateBegin;
            TimeSpan tsDay = TimeSpan.FromDays(1);

            // Longer selections are cut to exactly one day, so they take the else branch below.
            if(tsBetween > tsDay)
                tsBetween = tsDay;

            var tmp = DateTime.Today;
            if(tsBetween < tsDay)
            {
                cal.SelectedDateBegin = tmp + cal.SelectedDateBegin.TimeOfDay;
                cal.SelectedDateEnd = cal.SelectedDateBegin + tsBetween;
            }
            else
            {
                cal.SelectedDateBegin = tmp;
                cal.SelectedDateEnd = tmp + tsBetween;
            }
            CurrentCalendar.EnsureSelectionVisible();
        }
		#endregion
		#region buttonView_Click

		/// <summary>
		/// Shared handler for the view buttons and their drop-down copies; the sender is matched
		/// against both to find the view, and an unknown sender changes nothing.
		/// </summary>
		private void buttonView_Click(object sender, EventArgs e)
		{
			foreach(CalendarView x in EnumViews) 
			{
				if(sender == getButton(x) || sender == getButtonDrop(x))
				{
					CurrentView = x;
					break;
				}
			}
		}

		#endregion
		#region get_button

		/// <summary>
		/// Maps a single view flag to its toolbar button; combined flags throw.
		/// </summary>
		private ToolStripButton getButton(CalendarView view)
		{
			switch(view)
			{
				case CalendarView.Daily:
					return buttonDaily;
				case CalendarView.Monthly:
					return buttonMonthly;
				case CalendarView.Scheduler:
					return buttonScheduler;
				case CalendarView.Weekly:
					return buttonWeekly;
				case CalendarView.WorkWeek:
					return buttonWorkWeek;
				default:
					throw new ArgumentUnexpectedValueException("view");
			}
		}

		/// <summary>
		/// The indexes follow the order in which the constructor's copyView calls filled
		/// buttonView.
		/// </summary>
		private ToolStripMenuItem getButtonDrop(CalendarView view)
		{
			int? index;
			switch(view)
			{
				case CalendarView.Daily:
					index = 1;
					break;
				case CalendarView.Monthly:
					index = 4;
					break;
				case CalendarView.Scheduler:
					index = 0;
					break;
				case CalendarView.Weekly:
					index = 3;
					break;
				case CalendarView.WorkWeek:
					index = 2;
					break;
				default:
					throw new ArgumentUnexpectedValueException("view");
			}

			return (ToolStripMenuItem)buttonView.DropDownItems[index.Value];
		}

		/// <summary>
		/// Order in which the view loops visit the views; it differs from the drop-down order.
		/// </summary>
		private static readonly CalendarView[] EnumViews = 
			new CalendarView[]{CalendarView.Daily,CalendarView.WorkWeek,CalendarView.Weekly,CalendarView.Monthly,CalendarView.Scheduler};

        /// <summary>
        /// Yields only the children already created, so iterating it never creates one.
        /// </summary>
        private IEnumerable<BaseCalendar> Calendars
        {
            get 
            {
                if (dailyCal != null)
                    yield return dailyCal;

                if (monthlyCal != null)
                    yield return monthlyCal;

                if (weeklyCal != null)
                    yield return weeklyCal;

                if (schedulerCal != null)
                    yield return schedulerCal;
            }
        }
		#endregion

		#region copyView
		/// <summary>
		/// Copies a view button into a drop-down item with the same text, image, tooltip and click
		/// handler; the button must already be set up, so this runs after InitializeComponent.
		/// </summary>
		private void copyView(CalendarView calendarView)
		{
			var btn = getButton(calendarView);

			var item = new ToolStripMenuItem(btn.Text,btn.Image);
			item.Click += new EventHandler(buttonView_Click);
			item.ImageTransparentColor = btn.ImageTransparentColor;
			item.ToolTipText= btn.ToolTipText;

			buttonView.DropDownItems.Add(item);
			
		}

		#endregion

		#region VisibleButtons

        /// <summary>
        /// Determines what buttons are to be visible over a calendar.        ///</summary>
		[Category("Appearance"),Description("Determines what buttons are to be visible over a calendar."),DefaultValue(VisibleButtons.All)]
		public VisibleButtons VisibleButtons 
		{
			get
			{
				return visibleButtons;
			}
			set
			{
				// An unchanged value skips the toolbar relayout.
				if(visibleButtons == value)
					return;

				visibleButtons = value;

				OnButtonsChanged();
			}
		}

		#endregion VisibleButtons
		#region OnButtonsChanged
		
		/// <summary>
		/// Recomputes toolbar visibility from VisibleButtons, the behaviour options, the visible
		/// resources and the allowed views, and then tidies the separators.
		/// </summary>
		internal override void OnButtonsChanged()
		{
			base.OnButtonsChanged ();

			buttonAddNew.Visible 
				= IsBehavior(BehaviorOptions.AllowAddNew) && (VisibleButtons & VisibleButtons.AddNew) != 0;

			// The split button needs at least two visible resources.
			buttonSplit.Visible = Resources.Visible.Count > 1 && (VisibleButtons & VisibleButtons.Split) != 0;

			buttonDelete.Visible 
				= IsBehavior(BehaviorOptions.AllowDelete) && (VisibleButtons & VisibleButtons.Delete) != 0;

			buttonToday.Visible = (VisibleButtons & VisibleButtons.Today) != 0;
			buttonOutlook.Visible = (VisibleButtons & VisibleButtons.Organizer) != 0;
			buttonPrivate.Visible = (VisibleButtons & VisibleButtons.Private) != 0;
			buttonLowImportance.Visible = (VisibleButtons & VisibleButtons.LowImportance) != 0;
			buttonHighImportance.Visible = (VisibleButtons & VisibleButtons.HighImportance) != 0;
			buttonCategory.Visible = (VisibleButtons & VisibleButtons.Category) != 0;
			buttonBusy.Visible = (VisibleButtons & VisibleButtons.Busy) != 0;

			// The plain recurrence button and the split button with the preset menu never show
			// together: CustomRecurrences selects the split button, and without Recurrence neither
			// shows.
			bool isRecurrence = (VisibleButtons & VisibleButtons.Recurrence) != 0;
			bool isRecurrenceList = (VisibleButtons & VisibleButtons.CustomRecurrences) != 0;
			buttonRecurrence.Visible = isRecurrence && !isRecurrenceList;
			buttonRecurrenceList.Visible = isRecurrence && isRecurrenceList;

			buttonView.Visible = (VisibleButtons & VisibleButtons.DropDownView) != 0;


			// Drop-down items follow the allowed views alone; the separate view buttons show only
			// when ChooseView is set and DropDownView is not, so the two styles never appear
			// together.
			foreach (CalendarView x in EnumViews)
            {
            	bool vi = IsAllowedView(x);

				getButtonDrop(x).Visible = vi;
				getButton(x).Visible = vi && (VisibleButtons & VisibleButtons.ChooseView) != 0 
					&& (VisibleButtons & VisibleButtons.DropDownView) == 0;
            }

			// Hides leading, doubled or trailing separators. A separator shows only if a visible
			// item comes before it since the last separator, and the last separator shown is
			// hidden again if nothing visible follows it. Example: with AddNew, Delete and Split
			// hidden, the first separator is hidden; if every view button and buttonOutlook are
			// hidden, the third is hidden at the end.
			bool visibleBefore = false;
			ToolStripSeparator separatorButton = null;
			foreach (ToolStripItem item in ToolStrip.Items)
			{
				var sep = item as ToolStripSeparator;
				if (sep != null)
				{
					if (visibleBefore)
						separatorButton = sep;
					sep.Visible = visibleBefore;
					visibleBefore = false;
				}
				else if (item.Visible)
				{
					visibleBefore = true;
					separatorButton = null;
				}
			}

			if (separatorButton != null)
				separatorButton.Visible = false;

		}
		#endregion

		#region buttonOutlook_Click
		private void buttonOutlook_Click(object sender, EventArgs e)
		{
			OpenOrganizer(true);
		}
		#endregion

		#region updateButtons

		/// <summary>
		/// Derives toolbar state from the selection. main is the first selected appointment, and
		/// mainMaster stays set only while every selected appointment has the same Master, so the
		/// recurrence buttons are enabled only for a selection within one series. Example: two
		/// occurrences of one series keep mainMaster, and adding an unrelated appointment clears
		/// it.
		/// </summary>
		private void updateButtons()
		{
			Appointment main = null;
			Appointment mainMaster = null;
			foreach(Appointment app in Appointments.Selected)
			{
				if(main == null)
				{
					main = app;
					mainMaster = app.Master;
				}
				else if(mainMaster != app.Master)
				{
					mainMaster = null;
					break;
				}
			}

			buttonDelete.Enabled = main != null;
			buttonOutlook.Enabled = main != null;
			buttonPrivate.Enabled = main != null;
			buttonLowImportance.Enabled = main != null;
			buttonHighImportance.Enabled = main != null;
			buttonBusy.Enabled = main != null;
			buttonCategory.Enabled = main != null;
			// Adding a new appointment needs an empty appointment selection and a selected time
			// range.
			buttonAddNew.Enabled = main == null && SelectedDateBegin != DateTime.MinValue;
			buttonRecurrenceList.Enabled = buttonRecurrence.Enabled = mainMaster != null;
			buttonRecurrence.Checked = main != null && main.RecurrenceState != RecurrenceState.NoRecurring;

			buttonPrivate.Checked = main != null? main.Private: false;
			buttonHighImportance.Checked = main != null? main.Importance == AppointmentImportance.High: false;
			buttonLowImportance.Checked = main != null? main.Importance == AppointmentImportance.Low: false;

			// The busy and category menus are built on first use, and their checks follow main.
			resyncBusyCategory(main);
		}
		#endregion updateButtons

		#region buttonDelete_Click
		private void buttonDelete_Click(object sender, EventArgs e)
		{
			// Any open editor must close first; if it refuses, nothing is deleted.
			if(CurrentCalendar.CloseEditor(true))
				CurrentCalendar.Delete();
		}
		#endregion

		#region buttonAddNew_Click
		private void buttonAddNew_Click(object sender, EventArgs e)
		{
			// AddNew(null) runs only after any open editor has closed.
			if(CurrentCalendar.CloseEditor(true))
				CurrentCalendar.AddNew(null);
		}
		#endregion buttonAddNew_Click

		#region buttonSplit_Click

		private void buttonSplit_Click(object sender, EventArgs e)
		{
			buttonSplit.Checked = !buttonSplit.Checked;

			// Split mode is set on the current child only.
			CurrentCalendar.SplitMode = buttonSplit.Checked;
		}

		protected override void OnSplitAppointment(SplitAppointmentEventArgs args)
		{
			base.OnSplitAppointment(args);
			
			// Unchecks the split toggle once a split is reported, after the base handling.
			buttonSplit.Checked = false;
		}
		#endregion
		#region ToolbarColor

        /// <summary>
        /// A color of a toolbar.        ///</summary>
		[Obsolete("This property is not supported now.",false)]
        [Description("A color of a toolbar."),Category("Appearance"),Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color ToolbarColor 
		{
			get 
			{
            	return toolbarColor; 
			}
			set 
			{ 
				if(toolbarColor == value)
					return;

				// The second colour follows the first only while it still equals the darkened old
				// colour, so a second colour set by hand is kept. Example: with both at their
				// defaults, setting Red also sets the second colour to the darkened Red.
				if(CalendarTools.Dark(toolbarColor) == toolbarColorSecond)
					toolbarColorSecond = CalendarTools.Dark(value);

				toolbarColor = value; 
			}
		}

        [Description("Second color for a ToolbarColor property used for a linear gradient"),Category("Appearance"),Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("This property is not supported now.",false)]
        public Color ToolbarColorSecond
        {
            get 
            { 
                return toolbarColorSecond; 
            }
            set 
            { 
                if(toolbarColorSecond == value)
					return; 

                toolbarColorSecond = value;
            }
        }
		#endregion
		#region common button events

		/// <summary>
		/// Asks the top-level container to validate its focused control; a failed validation
		/// cancels the toolbar action, and a control without a container host always passes.
		/// </summary>
		private bool validate()
		{
			ContainerControl cc = TopLevelControl as ContainerControl;
			return cc == null || cc.Validate();
		}

		/// <summary>
		/// Common path for the property buttons: validate, take the first selected appointment,
		/// redirect an occurrence to its master so the whole series changes, apply the delegate,
		/// report an Update change and resync. With nothing selected it does nothing.
		/// </summary>
		private void SetAppointment(AppointmentChangeReason reason,setAppointmentHandler setDelegate)
		{
			if (!validate())
				return;

			Appointment ap = Appointments.FirstSelected;
			if (ap == null)
				return;

			if (ap.RecurrenceState == RecurrenceState.Occurrence)
				ap = ap.Master;

			setDelegate(ap);
			OnAppointmentChanged(new AppointmentEventArgs(ap, reason,ProposalDbAction.Update));
			Resync(true);
		}


		private void buttonHighImportance_Click(object sender, EventArgs e)
		{
			// Toggles: High on an appointment that is already High resets it to Normal; any other
			// importance becomes High.
			SetAppointment(AppointmentChangeReason.ImportanceChanged,
				ap => 
				{
					if(ap.Importance == AppointmentImportance.High)
						ap.Importance = AppointmentImportance.Normal;
					else
						ap.Importance = AppointmentImportance.High;
				});
		}

		private delegate void setAppointmentHandler(Appointment ap);
		
		private void buttonLowImportance_Click(object sender, EventArgs e)
		{
			// Toggles: Low on an appointment that is already Low resets it to Normal; any other
			// importance becomes Low.
			SetAppointment(AppointmentChangeReason.ImportanceChanged,
				ap => 
				{
					if(ap.Importance == AppointmentImportance.Low)
						ap.Importance = AppointmentImportance.Normal;
					else
						ap.Importance = AppointmentImportance.Low;
				});
		}

		private void buttonPrivate_Click(object sender, EventArgs e)
		{
			// Flips Private on the selected appointment, or on its master for an occurrence.
			SetAppointment(AppointmentChangeReason.ImportanceChanged, 
				ap => ap.Private = !ap.Private);
		}

		#endregion common button events

		#region common overrides
    
        /// <summary>
        /// Shows the current child and fits it under the toolbar; this runs when the control is
        /// created or becomes visible, which covers view switches made while it was hidden.
        /// </summary>
        private void checkControls()
        {
            if (Visible)
            {
                CurrentCalendar.Visible=true;
                resizeCalendar();
            }
        }

		protected override void OnCreateControl()
		{
			base.OnCreateControl ();

			checkControls();
		}

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged (e);

            if(Visible)
                checkControls();
        }

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			// Keeps the child filling the area below the toolbar.
			resizeCalendar();
		}
		#endregion
		#region Functions

		#region EnsureVisible

		public override void EnsureVisible(DateTime dateFrom, DateTime dateTo, int resourceIdx)
		{
			// This and the overrides that follow forward to the child for the current view.
			CurrentCalendar.EnsureVisible(dateFrom, dateTo, resourceIdx);
		}

		#endregion
		#region startEdit
		
		internal override void startEdit(Appointment app)
		{
			CurrentCalendar.startEdit(app);
		}
		#endregion
        #region InvalidateControl

        internal override void InvalidateControl()
        {
            CurrentCalendar.InvalidateControl();
        }
		#endregion
		#region OnMinMaxChange

		internal override void OnMinMaxChange()
		{
			CurrentCalendar.OnMinMaxChange();
		}

		#endregion

		#endregion

		#region Selected_zz
		internal override bool AllowNoResources
		{
			get
			{
				return CurrentCalendar.AllowNoResources;
			}
		}
		internal override RootCalendar ParentCalendar
		{
			get
			{
				return CurrentCalendar;
			}
		}
		/// <summary>
		/// The selection properties read and write the current child, so after a view switch they
		/// reflect what the CurrentView setter carried over.
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime SelectedDateBegin
		{
			get
			{
				return CurrentCalendar.SelectedDateBegin;
			}
			set
			{
				CurrentCalendar.SelectedDateBegin = value;
			}
		}
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime SelectedDateEnd
		{
			get
			{
				return CurrentCalendar.SelectedDateEnd;
			}
			set
			{
				CurrentCalendar.SelectedDateEnd = value;
			}
		}
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedResource
		{
			get
			{
				return CurrentCalendar.SelectedResource;
			}
			set
			{
				CurrentCalendar.SelectedResource = value;
			}
		}
		#endregion
		#region Ensure... 
		public void EnsureVisible(DateTime date)
		{
			// Shows a single date in the currently selected resource.
			CurrentCalendar.EnsureVisible(date, date, SelectedResource);
		}

		public void EnsureVisible(int resourceIdx)
		{
			CurrentCalendar.EnsureVisible(SelectedDateBegin, SelectedDateEnd,resourceIdx);
		}

		public void EnsureSelectionVisible()
		{
			CurrentCalendar.EnsureVisible(SelectedDateBegin, SelectedDateEnd, SelectedResource);
		}
		#endregion
		#region  FirstDateTime, VisibleDays, VisibleTimeSpan

        /// <summary>
        /// The first date and span forward to the current child; FirstDateTime and VisibleDays wrap
        /// them.
        /// </summary>
        internal override DateTime VisibleFirstDateTime
        {
            get
            {
                return CurrentCalendar.VisibleFirstDateTime;
            }
            set
            {
                CurrentCalendar.VisibleFirstDateTime = value;
            }
        }

        internal override TimeSpan VisibleTimeSpan
        {
            get { return CurrentCalendar.VisibleTimeSpan; }
            set { CurrentCalendar.VisibleTimeSpan = value; }
        }

        [Category("Data"),Description("An date and hour displayed as the first.")]
        public DateTime FirstDateTime
        {
            get 
            {
            	return VisibleFirstDateTime; 
            }
            set 
            {
            	VisibleFirstDateTime = value; 
            }
        }

        /// <summary>
        /// Prevents serialization of child controls in certain cases.        ///</summary>
        public bool ShouldSerializeFirstDateTime() 
        {
        	// Serialized only when it differs from today's date.
        	return FirstDateTime != DateTime.Today; 
        }

        /// <summary>
        /// A number of days visible in a calendar.        ///</summary>
        [Category("Behavior"),Description("A number of days visible in a calendar.")]
        public int VisibleDays 
        {
            get 
            { 
                // Whole days of the current child's span; partial days are truncated.
                return (int)CurrentCalendar.VisibleTimeSpan.TotalDays;
            }
            
            set
            {
                // Chooses the view that fits the requested day count, then sets the span. Traces:
                // 5 with a Monday first date gives WorkWeek; 1 in WorkWeek stays WorkWeek with 5;
                // 1 in Weekly stays Weekly with 7; 1 in a Daily week view that starts on the
                // culture's first weekday keeps 7; 7 to 13 give Weekly; 14 or more give Monthly.
                var old = CurrentView;
                bool isCalView = false;
                
                if(value == 5 && FirstDateTime.DayOfWeek == DayOfWeek.Monday
                    || value == 1 && CurrentView == CalendarView.WorkWeek)
                {
                    isCalView = IsAllowedView(CalendarView.WorkWeek);

                    if(isCalView)
                    {
                        value = 5;
                        CurrentView = CalendarView.WorkWeek;
                    }
                }
                else if(value == 1 && CurrentView == CalendarView.Weekly)
                {
                    isCalView = IsAllowedView(CalendarView.Weekly);

                    if(isCalView)
                    {
                        value = 7;
                        CurrentView = CalendarView.Weekly;
                    }
                }
                else if(value == 1 && isAllWeek())
                {
                    isCalView = IsAllowedView(CalendarView.Daily);

                    if(isCalView)
                    {
                        value = 7;
                        CurrentView = CalendarView.Daily;
                    }
                }
                else if(7 <= value && value < 14)
                {
                    isCalView = IsAllowedView(CalendarView.Weekly);

                    if(isCalView)
						CurrentView = CalendarView.Weekly;
                }
                else if(value >= 14)
                {
                    isCalView = IsAllowedView(CalendarView.Monthly);

                    if(isCalView)
						CurrentView = CalendarView.Monthly;
                }

                // When nothing matched or the view is not allowed, it falls back to Daily, then
                // Weekly, then Monthly, keeping the requested count; 3, for example, gives Daily
                // with 3 days. If no view is allowed, it throws.
                if(!isCalView)
                {
                    if(IsAllowedView(CalendarView.Daily))
                        CurrentView = CalendarView.Daily;
                    else if(IsAllowedView(CalendarView.Weekly))
                        CurrentView = CalendarView.Weekly;
                    else if(IsAllowedView(CalendarView.Monthly))
                        CurrentView = CalendarView.Monthly;
                    else
                        throw new ArgumentUnexpectedValueException("value");
                }

                // A Monthly view that stays Monthly keeps its own span; every other case receives
                // the count in days.
                if(old != CalendarView.Monthly || CurrentView != CalendarView.Monthly)
                    CurrentCalendar.VisibleTimeSpan = TimeSpan.FromDays(value);

            }
        }

        private bool isAllWeek()
        {
            // True for a seven-day Daily view that starts on the culture's first day of the week;
            // it keeps such a view when one day is requested and aligns its first date to the
            // linked calendar.
            return CurrentView == CalendarView.Daily && VisibleDays == 7 &&
                FirstDateTime.DayOfWeek == DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek;
        }

        /// <summary>
        /// Prevents serialization of child controls in certain cases.        ///</summary>
        public bool ShouldSerializeVisibleDays()
        {
            // A view's natural span is not serialized: 1 for Daily, 5 for WorkWeek and 7 for
            // Weekly; Monthly is always serialized and Scheduler never is.
            switch(CurrentView)
            {
                case CalendarView.Daily:
                    return VisibleDays != 1;
                case CalendarView.WorkWeek:
                    return VisibleDays != 5;
                case CalendarView.Weekly:
                    return VisibleDays != 7;
                case CalendarView.Monthly:
                    return true;
                case CalendarView.Scheduler:
                    return false;
                default:
                    throw new NotImplementedException();
            }
        }
		#endregion
		#region  FirstDayOfWorkWeek

		private static DateTime FirstDayOfWorkWeek(DateTime d)
		{
			// Weekend dates move forward to the following Monday (Sunday plus 1, Saturday plus 2);
			// weekdays are passed to CalendarTools.GetFirstDate with Monday.
			switch(d.DayOfWeek)
			{
				case DayOfWeek.Sunday:
					return d.AddDays(1);
				case DayOfWeek.Saturday:
					return d.AddDays(2);
			}

			return CalendarTools.GetFirstDate(d, DayOfWeek.Monday);
		}

		private void dailyCal_FirstDateChanged(object sender, EventArgs e)
		{
		
			// Keeps the work-week view on whole work weeks and keeps its selection inside the five
			// shown days.
			if(CurrentView == CalendarView.WorkWeek) 
			{
				DateTime FirstDate = FirstDayOfWorkWeek(dailyCal.FirstDate);
				// A scroll of less than a week that was not caused by the linked calendar steps a
				// whole week in that direction. Example: with a last first date of Monday 8th,
				// moving to Sunday 7th lies between the 1st and the 8th and gives Monday 1st, and
				// moving to Tuesday 9th lies between the 8th and the 15th and gives Monday 15th.
				// Otherwise a one-day scroll would snap back to the same Monday.
				if (lastFirstDate != DateTime.MinValue && innerSyncLink == 0) 
				{
					if (lastFirstDate.AddDays(-7) < dailyCal.FirstDate && dailyCal.FirstDate < lastFirstDate) 
						FirstDate = FirstDayOfWorkWeek(lastFirstDate.AddDays(-7));
					else if (lastFirstDate < dailyCal.FirstDate && dailyCal.FirstDate < lastFirstDate.AddDays(7))
						FirstDate = FirstDayOfWorkWeek(lastFirstDate.AddDays(7));
				}

				// Assigns only when snapping changed the date.
				if(dailyCal.FirstDate != FirstDate)
					dailyCal.FirstDate = FirstDate;

				// Remembered after snapping, so the next step is measured from the snapped date.
				lastFirstDate = dailyCal.FirstDate;

				// A selection outside the five shown days is pulled in, keeping its length and
				// time of day: one ending on or before the first day moves to the first day, and
				// one starting on the sixth day or later moves to the fifth. Example: with a first
				// date of Monday 15th, a selection of Friday 12th 10:00 to 11:00 becomes Monday
				// 15th 10:00 to 11:00.
				if(SelectedDateBegin != DateTime.MinValue && SelectedDateEnd != DateTime.MinValue) 
				{
					TimeSpan ts = dailyCal.SelectedDateEnd - dailyCal.SelectedDateBegin;
					if(dailyCal.SelectedDateEnd <= dailyCal.FirstDate)
					{
						dailyCal.SelectedDateEnd = dailyCal.FirstDate + dailyCal.SelectedDateEnd.TimeOfDay;
						dailyCal.SelectedDateBegin = dailyCal.SelectedDateEnd - ts;
					}
					else if(dailyCal.SelectedDateBegin >= dailyCal.FirstDate.AddDays(5))
					{
						dailyCal.SelectedDateBegin = dailyCal.FirstDate.AddDays(4) + dailyCal.SelectedDateBegin.TimeOfDay;
						dailyCal.SelectedDateEnd = dailyCal.SelectedDateBegin + ts;
					}
				}
			}

		}
		#endregion

		#region LinkedCalendar

		[Category("Behavior"),DefaultValue(null)]
		public MonthCalendar LinkedCalendar
		{
			get
			{
				return linkedCalendar;
			}
			set
			{
				// Reassigning the same calendar does nothing; otherwise the old calendar's
				// handlers are removed before the new one is hooked.
				if(linkedCalendar == value)
					return;

				if(linkedCalendar != null)
				{
					linkedCalendar.DateChanged -= linkedCalendar_DateSelected;
					linkedCalendar.MouseUp -= linkedCalendar_MouseUp;
					linkedCalendar.KeyUp -= linkedCalendar_KeyUp;
				}

				linkedCalendar = value;

				if(linkedCalendar != null)
				{
					linkedCalendar.DateChanged += linkedCalendar_DateSelected;
					linkedCalendar.MouseUp += linkedCalendar_MouseUp;
					linkedCalendar.KeyUp += linkedCalendar_KeyUp;

					// Pushes this control's visible range to the new calendar, then bolds its
					// appointment dates.
					syncLinkedCalendar();
					resyncBoldDates();
				}
			}
		}

        /// <summary>
        /// Sets all dates in a linked calendar containing appointments to boldface.        ///</summary>
		[Category("Behavior"),DefaultValue(true),Description("Sets all dates in a linked calendar containing appointments to boldface.")]
        public bool BoldLinkedDates
        {
            get 
            { 
                return boldLinkedDates; 
            }
            set 
            { 
                if(value == boldLinkedDates)
                    return;

                boldLinkedDates = value;

                // Turning bolding on resyncs so the dates get bolded; turning it off clears the
                // linked calendar's bold dates.
                if(value)
                    Resync(true);
                else if(LinkedCalendar != null && !LinkedCalendar.IsDisposed)
                    LinkedCalendar.BoldedDates = null;;
            }
        }

		private void linkedCalendar_DateSelected(object sender, DateRangeEventArgs e)
		{
			if(innerSyncLink > 0)
				return;

            DateTime dt = e.Start;
			// Dates with a year of 9000 or later, or before 1800, are ignored.
			if (dt.Year >= 9000 || e.Start.Year < 1800) 
				return;

			// Once a handle exists, the work is posted with BeginInvoke, so it runs after the
			// MonthCalendar's own event handling has returned.
			if (IsHandleCreated)
				BeginInvoke(new DateRangeEventHandler(linkedCalendar_DateSelected_Invoke),sender,e);
			else 
				linkedCalendar_DateSelected_Invoke(sender,e);
		}
		private void linkedCalendar_DateSelected_Invoke(object sender, DateRangeEventArgs e)
		{
			// Checked again because the posted call may run while a sync is in progress.
			if(innerSyncLink > 0)
				return;

			// Inclusive day count of the picked range: the 3rd to the 9th gives 6 plus 1, or 7
			// days.
			int diffDays = (int)(e.End - e.Start).TotalDays + 1;

            try
            {
                // Raised before this control changes, so syncLinkedCalendar returns at once and
                // the work-week stepping is skipped while the picked range is applied.
                innerSyncLink++;

				// In the scheduler, a single picked day only scrolls into view and the span is
				// left alone.
				if(CurrentView == CalendarView.Scheduler && diffDays <= 1)
					EnsureVisible(e.Start); 
				else
				{
					// Ranges of 360 days or more leave the span unchanged.
					if(diffDays < 360)
						VisibleDays = diffDays;
					// A whole-week Daily view is aligned to the culture's first weekday rather
					// than to the picked date.
					if(isAllWeek())
						FirstDateTime = CalendarTools.GetFirstDate(e.Start, DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek);
					else
						FirstDateTime = e.Start;
				}

                resyncBoldDates();
            }
            finally
            {
                --innerSyncLink;
            }

			// After a long range is ignored, the linked calendar is reset to this control's own
			// range; this runs outside the guard, so syncLinkedCalendar is not blocked.
			if(diffDays >= 360)
				syncLinkedCalendar();
		}

		private void linkedCalendar_MouseUp(object sender, MouseEventArgs e)
		{
			// Mouse and key releases apply this control's range again, replacing any selection the
			// handlers above did not adopt.
			syncLinkedCalendar();
		}
		private void linkedCalendar_KeyUp(object sender, KeyEventArgs e)
		{
			syncLinkedCalendar();
		}

		private void syncLinkedCalendar()
		{
			// Selects FirstDateTime through FirstDateTime plus VisibleDays minus one in the linked
			// calendar, clamped to its MinDate and MaxDate; a first date of the 10th with 5
			// visible days selects the 10th to the 14th. The range is set only when it differs,
			// and innerSyncLink is raised meanwhile so that the resulting DateChanged is ignored.
			if(linkedCalendar == null || innerSyncLink > 0)
				return;

			try
			{
				++innerSyncLink;

				DateTime date1 = FirstDateTime;
				// MinValue means there is no first date yet, so nothing is selected.
				if (FirstDateTime != DateTime.MinValue) 
				{
					DateTime date2 = date1.AddDays(VisibleDays-1);

					if (date1 < linkedCalendar.MinDate) 
						date1 = linkedCalendar.MinDate;
					if (date2 > linkedCalendar.MaxDate) 
						date2 = linkedCalendar.MaxDate;
            
					if(linkedCalendar.SelectionStart != date1 || linkedCalendar.SelectionEnd != date2)
						linkedCalendar.SetSelectionRange(date1,date2);
				}
			}
			finally
			{
				--innerSyncLink;
			}
		}


		private void resyncBoldDates()
		{
			// Resyncs only when the linked calendar's display range has moved since the last
			// request, so repeated calls for the same range do not trigger another resync.
			if(LinkedCalendar == null || !BoldLinkedDates || LinkedCalendar.IsDisposed)
				return;

			var selRange = LinkedCalendar.GetDisplayRange(false);

			if(selRange.Start == lastBoldStart && selRange.End == lastBoldEnd)
				return;

			lastBoldStart = selRange.Start;
			lastBoldEnd = selRange.End;

			// The resync reaches CheckRequestParams, which widens the request to this range, and
			// OnResync, which bolds the dates.
			Resync(true);
		}
		#endregion LinkedCalendar
		#region OnResync

		internal override void OnResync(bool recalc)
		{
			// Forwards the resync to the current child and refreshes button state; after a
			// recalculation it rebolds the linked calendar's dates, posted with BeginInvoke once a
			// handle exists.
			base.OnResync (recalc);

			CurrentCalendar.OnResync(recalc);

			updateButtons();

			if (recalc && LinkedCalendar != null && BoldLinkedDates && !LinkedCalendar.IsDisposed) 
			{
				if(IsHandleCreated)
					BeginInvoke(new MethodInvoker(resync_Invoke));
				else
					resync_Invoke();
			}
		}

		private void resync_Invoke()
		{
			// Refreshes toolbar visibility, then collects every day touched by a period in the
			// linked calendar's display range.
			OnButtonsChanged();

			if (LinkedCalendar != null && !LinkedCalendar.IsDisposed && !this.DesignMode) 
			{
				SetOf<DateTime> dt = new SetOf<DateTime>();

				var selRange = LinkedCalendar.GetDisplayRange(false);

				foreach(Period p in GeneratePeriods(null,selRange.Start,selRange.End))
				{
					// Walks back from the last day touched; subtracting one millisecond stops an
					// end at midnight from bolding the next day. Example: 10th 22:00 to 12th 00:00
					// bolds the 11th and the 10th.
					DateTime currDt = p.End.AddMilliseconds(-1).Date;
					while(currDt >= p.Start.Date)
					{
						dt.Add(currDt);
						currDt = currDt.AddDays(-1);
					}
				}

				// Assigns BoldedDates only when the length or any element differs, so unchanged
				// dates are not assigned again.
				DateTime[] arr = dt.ToArray();
				if(arr.Length != LinkedCalendar.BoldedDates.Length)
					LinkedCalendar.BoldedDates = arr;
				else
				{
					int i = arr.Length;
					while(--i >= 0)
						if(arr[i] != LinkedCalendar.BoldedDates[i])
						{
							LinkedCalendar.BoldedDates = arr;
							break;
						}
				}
			}
		}

		#endregion OnResync
		#region CheckRequestParams

		internal override void CheckRequestParams(RequestAppointmentsEventArgs args)
		{
			// With bolding active, widens every appointment request to the linked calendar's
			// display range, so the periods used for bolding cover all the days shown there, not
			// only this view.
			if (LinkedCalendar == null || !BoldLinkedDates || LinkedCalendar.IsDisposed)
				return;

			var selRange = LinkedCalendar.GetDisplayRange(false);

			args.ExpandTo(selRange.Start, selRange.End);
		}
		#endregion

		#region OnFirstDateChanged

		protected override void OnFirstDateChanged(EventArgs args)
		{
			base.OnFirstDateChanged(args);
			// Every first-date change is mirrored to the linked calendar unless a sync from it is
			// already running.
			syncLinkedCalendar();
		}
		#endregion


		#region CustomRecurrence

        /// <summary>
        /// Allows to set contents of standard recurrence patterns' menus displayed after a button on a
        /// control's toolbar is pressed.        ///</summary>
	    [Category("Action"),Description("Allows to set contents of standard recurrence patterns' menus displayed after a button on a control's toolbar is pressed.")]
        public event EventHandler<CustomRecurrenceEventArgs> CustomRecurrence
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                customRecurrence += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                customRecurrence -= value;
            }
        }

        /// <summary>
        /// Raises the CustomRecurrence event.        ///</summary>
        protected virtual void OnCustomRecurrence(CustomRecurrenceEventArgs args)
        {
            if (customRecurrence != null)
                customRecurrence(this, args);
        }

		/// <summary>
		/// Fills args for one menu index with the default text, and Checked when the index matches
		/// the appointment's pattern, before the CustomRecurrence handlers may change them. Indexes
		/// 0 to 7 have defaults, 6 being a separator; any higher index keeps a null Text unless a
		/// handler sets one, and a null Text ends the menu.
		/// </summary>
		private void invokeCustomRecurrence(CustomRecurrenceEventArgs args)
		{
			// The pattern to check is 0 for no recurrence, 7 for any recurrence that is not a
			// preset or that has an end, and otherwise the matching preset. Example: weekly every
			// 2 with no end date gives 4, while the same with an end date gives 7.
			int currentIndex = 0;

			var r = args.Appointment.Recurrence;
			if (r != null)
			{
				currentIndex = 7; // more

				if (r.Range == RecurrenceRange.None)
				{
					switch(r.RecurrenceType)
					{
						case RecurrenceType.Daily:
							if(r.Interval == 1)
							{
								if(r.DaysOfWeekMask == DaysOfWeek.AllDays)
									currentIndex = 2;
                                else if (r.DaysOfWeekMask == DaysOfWeek.WorkWeek)
                                    currentIndex = 1;
							}
							break;
						case RecurrenceType.Monthly:
							if(r.Interval == 1 && r.NthOfMonth == NthOfMonth.NthDay)
								currentIndex = 5;
							break;
						case RecurrenceType.Weekly:
							if(r.Interval == 1)
								currentIndex = 3;
							else if(r.Interval == 2)
								currentIndex = 4;
							break;
					}
				}
			}
			args.Checked = args.Index == currentIndex;

			switch(args.Index)
			{
				case 0:
					args.Text = global::PrivoTra.Properties.Resources.StrCustomRecurrence0;
					break;
				case 1:
					args.Text = global::PrivoTra.Properties.Resources.StrCustomRecurrence1;
					break;
				case 2:
					args.Text = global::PrivoTra.Properties.Resources.StrCustomRecurrence2;
					break;
				case 3:
					args.Text = global::PrivoTra.Properties.Resources.StrCustomRecurrence3;
					break;
				case 4:
					args.Text = global::PrivoTra.Properties.Resources.StrCustomRecurrence4;
					break;
				case 5:
					args.Text = global::PrivoTra.Properties.Resources.StrCustomRecurrence5;
					break;
				case 6:
					args.Text = "-";
					break;
				case 7:
					args.Text = global::PrivoTra.Properties.Resources.StrCustomRecurrence7;
					break;
			}

			OnCustomRecurrence(args);
		}

		private void buttonRecurrenceList_DropDownOpening(object sender, EventArgs e)
		{
			// The preset menu is rebuilt each time it opens, for the selected appointment's
			// master.
			buttonRecurrenceList.DropDownItems.Clear();

			Appointment appointment = Appointments.FirstSelected;
			if(appointment == null)
				return;

			appointment = appointment.Master;

			// Runs until invokeCustomRecurrence leaves Text null, so a handler can append entries
			// by setting Text for indexes above 7.
			for(int index=0;;index++)
			{
				CustomRecurrenceEventArgs args = new CustomRecurrenceEventArgs(index,appointment,true);

				invokeCustomRecurrence(args);

				if (args.Text == null)
					return;

				if(args.Text == "-")
					buttonRecurrenceList.DropDownItems.Add(new ToolStripSeparator());
				else
				{
					ToolStripMenuItem item = new ToolStripMenuItem(args.Text);
					item.Checked = args.Checked;
					item.Click += new EventHandler(recurrenceItem_Click);
					// The args travel in Tag, so a click reuses the same index and appointment.
					item.Tag = args;
					buttonRecurrenceList.DropDownItems.Add(item);
				}
			}
		}

		private void recurrenceItem_Click(object sender, EventArgs e)
		{
			// Applies the clicked preset to the master stored in the item's args.
			if(!validate())
				return;

			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			CustomRecurrenceEventArgs args = (CustomRecurrenceEventArgs)item.Tag;

			// Marks this call as a click rather than a text request; a handler that sets Cancel
			// skips the built-in change and both events.
			args.onlyGetText = false;

			invokeCustomRecurrence(args);

			if(!args.Cancel)
			{
				switch(args.Index)
				{
					case 0:
						args.Appointment.IsRecurring = false;
						break;
					case 1:
						args.Appointment.IsRecurring = true;

						args.Appointment.Recurrence.RecurrenceType = RecurrenceType.Daily;
						args.Appointment.Recurrence.Interval = 1;
						args.Appointment.Recurrence.DaysOfWeekMask = DaysOfWeek.WorkWeek;
						break;
					case 2:
						args.Appointment.IsRecurring = true;

						args.Appointment.Recurrence.RecurrenceType = RecurrenceType.Daily;
						args.Appointment.Recurrence.Interval = 1;
						args.Appointment.Recurrence.DaysOfWeekMask = DaysOfWeek.AllDays;
						break;
					// Presets 3 to 5 set only the type and interval; the other recurrence fields
					// keep their previous values.
					case 3:
						args.Appointment.IsRecurring = true;

						args.Appointment.Recurrence.RecurrenceType = RecurrenceType.Weekly;
						args.Appointment.Recurrence.Interval = 1;
						break;
					case 4:
						args.Appointment.IsRecurring = true;

						args.Appointment.Recurrence.RecurrenceType = RecurrenceType.Weekly;
						args.Appointment.Recurrence.Interval = 2;
						break;
					case 5:
						args.Appointment.IsRecurring = true;

						args.Appointment.Recurrence.RecurrenceType = RecurrenceType.Monthly;
						args.Appointment.Recurrence.Interval = 1;
						break;
                    // Opens the full recurrence dialog; cancelling it returns before any change is
                    // reported.
                    case 7:
                        using(var form = new RecurrenceForm())
						{
							form.Appointment = args.Appointment;
							if(form.ShowDialog(this) == DialogResult.Cancel)
								return;
						}
                        break;
				}

				// Reported as a recurrence change, followed by a selection change event.
				OnAppointmentChanged(new AppointmentEventArgs(args.Appointment,AppointmentChangeReason.RecurringChanged,ProposalDbAction.Update));
				OnSelectionChanged(AppointmentEventArgs.SelectionCalendarChange);
			}

		}


		private void buttonRecurrence_Click(object sender, EventArgs e)
		{
			// Also wired to buttonRecurrenceList's Click; a press on its drop-down arrow is
			// ignored here, so only the menu opens.
			if(buttonRecurrenceList.DropDownButtonPressed)
				return;

			if(!validate())
				return;

			Appointment appointment = Appointments.FirstSelected;
			if(appointment == null)
				return;

			// Edits the series master even when an occurrence is selected.
			appointment = appointment.Master;


			using(var form = new RecurrenceForm())
			{
				form.Appointment = appointment;
				if(form.ShowDialog(this) == DialogResult.Cancel)
					return;
			}

			OnAppointmentChanged(new AppointmentEventArgs(appointment,AppointmentChangeReason.RecurringChanged,ProposalDbAction.Update));
			OnSelectionChanged(AppointmentEventArgs.SelectionCalendarChange);
		}
		#endregion

		#region Categories

		/// <summary>
		/// An empty collection means the built-in category entries are used; entries whose caption
		/// is - become separators.
		/// </summary>
		[Category("Behavior"),Description("Allows to determine contents of standard recurrence patterns' categories displayed after a button on a control's toolbar is pressed."),DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public NamedColorCollection Categories { get { return categories; } }
		#endregion

		#region BusyStates

		[Category("Behavior"),Description("Allows to determine contents of standard busy/free states of an appointment displayed after a button on a control's toolbar is pressed."),DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public NamedColorCollection BusyStates { get { return busyStates; } }
		#endregion

		#region resyncBusyCategory

		internal void resyncBusyCategory()
		{
			// Rebuilds both drop-down menus from BusyStates and Categories, or from built-in
			// entries when a collection is empty; each item's Tag holds the colour that a click
			// applies.
			buttonBusy.DropDownItems.Clear();

			IEnumerable<NamedColor> def;
			if(busyStates.Count > 0)
				def = BusyStates;
			else
			{
				def = new NamedColor[]{
					new NamedColor(Color.White,global::PrivoTra.Properties.Resources.StrBusyFree),
					new NamedColor(Color.PowderBlue,global::PrivoTra.Properties.Resources.StrBusyTentative),
					new NamedColor(Color.RoyalBlue,global::PrivoTra.Properties.Resources.StrBusyBusy),
					new NamedColor(Color.DarkViolet,global::PrivoTra.Properties.Resources.StrBusyOutOfOffice),
				};
			}

			foreach(var v in def)
				buttonBusy.DropDownItems.Add(v.Caption,v.CreateBusyBitmap(),buttonBusy_Click).Tag = v.Color;


			buttonCategory.DropDownItems.Clear();

			if(categories.Count > 0)
				def = Categories;
			else
			{
				def = new NamedColor[]{

					new NamedColor(Color.Empty,global::PrivoTra.Properties.Resources.StrClearCategory),
					new NamedColor(Color.Yellow,Color.Yellow),
					new NamedColor(ControlPaint.Light(Color.Red),Color.Red),
					new NamedColor(Color.GreenYellow,Color.Green),
					new NamedColor(Color.Aquamarine,Color.Aqua),
					new NamedColor(Color.SkyBlue,Color.Blue),
					new NamedColor(Color.Violet,Color.Violet),
					new NamedColor(Color.LightGray, Color.Gray),
				};
			}

			// A separator follows the first entry when that entry has an empty colour, as the
			// built-in clear item does. Trace: the empty item is added while first is still true,
			// so the second entry finds one item and inserts a separator; had the first entry had
			// a colour, first would be false and no separator would follow.
			bool first = true;
			foreach(var v in def)
			{
				if((buttonCategory.DropDownItems.Count == 1 && first) || v.Caption == "-")
					buttonCategory.DropDownItems.Add(new ToolStripSeparator());

				if(v.Caption != "-")
				{
					// An empty colour gets no swatch image.
					Bitmap image = v.Color == Color.Empty? null: v.CreateCategoryBitmap();

					if(!v.Color.IsEmpty)
						first = false;
					buttonCategory.DropDownItems.Add(v.Caption, image, buttonCategory_Click).Tag = v.Color;
				}
			}

		}
		private void resyncBusyCategory(Appointment ap)
		{
			// Builds the menus on first use, then checks the entries matching the appointment's
			// colours.
			if(buttonCategory.DropDownItems.Count == 0 && buttonBusy.DropDownItems.Count == 0)
				resyncBusyCategory();

			buttonBusy.Enabled = ap != null;

			if(ap != null && buttonBusy.DropDownItems.Count > 0)
			{
				// The busy button shows the image of the lowest checked entry, or of the first
				// entry when none matches.
				ToolStripItem master = buttonBusy.DropDownItems[0];

				for(int i=buttonBusy.DropDownItems.Count;--i>=0;)
				{
					var item = (ToolStripMenuItem)buttonBusy.DropDownItems[i];
					item.Checked = item.Tag.Equals(ap.BusyColor);
					if(item.Checked)
						master = item;
				}

				buttonBusy.Image = master.Image;
			}

			buttonCategory.Enabled = ap != null;

			if(ap != null && buttonCategory.DropDownItems.Count > 0)
			{
				for(int i=buttonCategory.DropDownItems.Count;--i>=0;)
				{
					var item = buttonCategory.DropDownItems[i] as ToolStripMenuItem;
					// Separators carry no colour and are skipped.
					if(item == null)
						continue;
					
					item.Checked = item.Tag.Equals(ap.BackColor);
				}
			}

		}

		private void buttonBusy_Click(object sender, EventArgs args)
		{
			// The colour comes from the clicked item's Tag and is applied through SetAppointment,
			// reaching the master for an occurrence.
			ToolStripMenuItem mi = (ToolStripMenuItem) sender;
			SetAppointment(
				AppointmentChangeReason.BusyChanged,
				ap => ap.BusyColor = (Color) mi.Tag);
		}
		private void buttonCategory_Click(object sender, EventArgs args)
		{
			ToolStripMenuItem mi = (ToolStripMenuItem) sender;
			SetAppointment(
				AppointmentChangeReason.CategoryChanged,
				ap => ap.BackColor = (Color)mi.Tag);
		}
		#endregion resyncBusyCategory

		#region Dispose & Initialization

		protected override void Dispose( bool disposing )
		{
			// Disposes the designer components container before the base dispose.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the toolbar. The order of Items here is what the separator logic in
		/// OnButtonsChanged walks, and the view buttons must exist before the constructor copies
		/// them into buttonView.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComboCalendar));
			this.ToolStrip = new System.Windows.Forms.ToolStrip();
			this.buttonAddNew = new System.Windows.Forms.ToolStripButton();
			this.buttonDelete = new System.Windows.Forms.ToolStripButton();
			this.buttonSplit = new System.Windows.Forms.ToolStripButton();
			this.buttonBusy = new System.Windows.Forms.ToolStripDropDownButton();
			this.buttonRecurrence = new System.Windows.Forms.ToolStripButton();
			this.buttonRecurrenceList = new System.Windows.Forms.ToolStripSplitButton();
			this.buttonPrivate = new System.Windows.Forms.ToolStripButton();
			this.buttonHighImportance = new System.Windows.Forms.ToolStripButton();
			this.buttonLowImportance = new System.Windows.Forms.ToolStripButton();
			this.buttonCategory = new System.Windows.Forms.ToolStripDropDownButton();
			this.buttonToday = new System.Windows.Forms.ToolStripButton();
			this.buttonView = new System.Windows.Forms.ToolStripDropDownButton();
			this.buttonScheduler = new System.Windows.Forms.ToolStripButton();
			this.buttonDaily = new System.Windows.Forms.ToolStripButton();
			this.buttonWorkWeek = new System.Windows.Forms.ToolStripButton();
			this.buttonWeekly = new System.Windows.Forms.ToolStripButton();
			this.buttonMonthly = new System.Windows.Forms.ToolStripButton();
			this.buttonOutlook = new System.Windows.Forms.ToolStripButton();
			ToolStripSeparator toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			ToolStripSeparator toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			ToolStripSeparator toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.ToolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripSeparator1
			// 
			toolStripSeparator1.AccessibleDescription = null;
			toolStripSeparator1.AccessibleName = null;
			resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
			toolStripSeparator1.Name = "toolStripSeparator1";
			// 
			// toolStripSeparator2
			// 
			toolStripSeparator2.AccessibleDescription = null;
			toolStripSeparator2.AccessibleName = null;
			resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");
			toolStripSeparator2.Name = "toolStripSeparator2";
			// 
			// toolStripSeparator3
			// 
			toolStripSeparator3.AccessibleDescription = null;
			toolStripSeparator3.AccessibleName = null;
			resources.ApplyResources(toolStripSeparator3, "toolStripSeparator3");
			toolStripSeparator3.Name = "toolStripSeparator3";
			// 
			// ToolStrip
			// 
			this.ToolStrip.AccessibleDescription = null;
			this.ToolStrip.AccessibleName = null;
			resources.ApplyResources(this.ToolStrip, "ToolStrip");
			this.ToolStrip.BackgroundImage = null;
			this.ToolStrip.Font = null;
			this.ToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonAddNew,
            this.buttonDelete,
            this.buttonSplit,
            toolStripSeparator1,
            this.buttonBusy,
            this.buttonRecurrence,
            this.buttonRecurrenceList,
            this.buttonPrivate,
            this.buttonHighImportance,
            this.buttonLowImportance,
            this.buttonCategory,
            toolStripSeparator2,
            this.buttonToday,
            this.buttonView,
            toolStripSeparator3,
            this.buttonScheduler,
            this.buttonDaily,
            this.buttonWorkWeek,
            this.buttonWeekly,
            this.buttonMonthly,
            this.buttonOutlook});
			this.ToolStrip.Name = "ToolStrip";
			// 
			// buttonAddNew
			// 
			this.buttonAddNew.AccessibleDescription = null;
			this.buttonAddNew.AccessibleName = null;
			resources.ApplyResources(this.buttonAddNew, "buttonAddNew");
			this.buttonAddNew.BackgroundImage = null;
			this.buttonAddNew.Name = "buttonAddNew";
			this.buttonAddNew.Click += new System.EventHandler(this.buttonAddNew_Click);
			// 
			// buttonDelete
			// 
			this.buttonDelete.AccessibleDescription = null;
			this.buttonDelete.AccessibleName = null;
			resources.ApplyResources(this.buttonDelete, "buttonDelete");
			this.buttonDelete.BackgroundImage = null;
			this.buttonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// buttonSplit
			// 
			this.buttonSplit.AccessibleDescription = null;
			this.buttonSplit.AccessibleName = null;
			resources.ApplyResources(this.buttonSplit, "buttonSplit");
			this.buttonSplit.BackgroundImage = null;
			this.buttonSplit.Name = "buttonSplit";
			this.buttonSplit.Click += new System.EventHandler(this.buttonSplit_Click);
			// 
			// buttonBusy
			// 
			this.buttonBusy.AccessibleDescription = null;
			this.buttonBusy.AccessibleName = null;
			resources.ApplyResources(this.buttonBusy, "buttonBusy");
			this.buttonBusy.BackgroundImage = null;
			this.buttonBusy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonBusy.Name = "buttonBusy";
			// 
			// buttonRecurrence
			// 
			this.buttonRecurrence.AccessibleDescription = null;
			this.buttonRecurrence.AccessibleName = null;
			resources.ApplyResources(this.buttonRecurrence, "buttonRecurrence");
			this.buttonRecurrence.BackgroundImage = null;
			this.buttonRecurrence.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonRecurrence.Image = global::PrivoTra.Properties.Resources.Occurrence;
			this.buttonRecurrence.Name = "buttonRecurrence";
			this.buttonRecurrence.Click += new System.EventHandler(this.buttonRecurrence_Click);
			// 
			// buttonRecurrenceList
			// 
			this.buttonRecurrenceList.AccessibleDescription = null;
			this.buttonRecurrenceList.AccessibleName = null;
			resources.ApplyResources(this.buttonRecurrenceList, "buttonRecurrenceList");
			this.buttonRecurrenceList.BackgroundImage = null;
			this.buttonRecurrenceList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonRecurrenceList.Image = global::PrivoTra.Properties.Resources.Occurrence;
			this.buttonRecurrenceList.Name = "buttonRecurrenceList";
			this.buttonRecurrenceList.Click += new System.EventHandler(this.buttonRecurrence_Click);
			this.buttonRecurrenceList.DropDownOpening += new System.EventHandler(this.buttonRecurrenceList_DropDownOpening);
			// 
			// buttonPrivate
			// 
			this.buttonPrivate.AccessibleDescription = null;
			this.buttonPrivate.AccessibleName = null;
			resources.ApplyResources(this.buttonPrivate, "buttonPrivate");
			this.buttonPrivate.BackgroundImage = null;
			this.buttonPrivate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonPrivate.Name = "buttonPrivate";
			this.buttonPrivate.Click += new System.EventHandler(this.buttonPrivate_Click);
			// 
			// buttonHighImportance
			// 
			this.buttonHighImportance.AccessibleDescription = null;
			this.buttonHighImportance.AccessibleName = null;
			resources.ApplyResources(this.buttonHighImportance, "buttonHighImportance");
			this.buttonHighImportance.BackgroundImage = null;
			this.buttonHighImportance.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonHighImportance.Name = "buttonHighImportance";
			this.buttonHighImportance.Click += new System.EventHandler(this.buttonHighImportance_Click);
			// 
			// buttonLowImportance
			// 
			this.buttonLowImportance.AccessibleDescription = null;
			this.buttonLowImportance.AccessibleName = null;
			resources.ApplyResources(this.buttonLowImportance, "buttonLowImportance");
			this.buttonLowImportance.BackgroundImage = null;
			this.buttonLowImportance.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonLowImportance.Name = "buttonLowImportance";
			this.buttonLowImportance.Click += new System.EventHandler(this.buttonLowImportance_Click);
			// 
			// buttonCategory
			// 
			this.buttonCategory.AccessibleDescription = null;
			this.buttonCategory.AccessibleName = null;
			resources.ApplyResources(this.buttonCategory, "buttonCategory");
			this.buttonCategory.BackgroundImage = null;
			this.buttonCategory.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonCategory.Name = "buttonCategory";
			// 
			// buttonToday
			// 
			this.buttonToday.AccessibleDescription = null;
			this.buttonToday.AccessibleName = null;
			resources.ApplyResources(this.buttonToday, "buttonToday");
			this.buttonToday.BackgroundImage = null;
			this.buttonToday.Name = "buttonToday";
			this.buttonToday.Click += new System.EventHandler(this.buttonToday_Click);
			// 
			// buttonView
			// 
			this.buttonView.AccessibleDescription = null;
			this.buttonView.AccessibleName = null;
			resources.ApplyResources(this.buttonView, "buttonView");
			this.buttonView.BackgroundImage = null;
			this.buttonView.Name = "buttonView";
			// 
			// buttonScheduler
			// 
			this.buttonScheduler.AccessibleDescription = null;
			this.buttonScheduler.AccessibleName = null;
			resources.ApplyResources(this.buttonScheduler, "buttonScheduler");
			this.buttonScheduler.BackgroundImage = null;
			this.buttonScheduler.Name = "buttonScheduler";
			this.buttonScheduler.Click += new System.EventHandler(this.buttonView_Click);
			// 
			// buttonDaily
			// 
			this.buttonDaily.AccessibleDescription = null;
			this.buttonDaily.AccessibleName = null;
			resources.ApplyResources(this.buttonDaily, "buttonDaily");
			this.buttonDaily.BackgroundImage = null;
			this.buttonDaily.Checked = true;
			this.buttonDaily.CheckState = System.Windows.Forms.CheckState.Checked;
			this.buttonDaily.Name = "buttonDaily";
			this.buttonDaily.Click += new System.EventHandler(this.buttonView_Click);
			// 
			// buttonWorkWeek
			// 
			this.buttonWorkWeek.AccessibleDescription = null;
			this.buttonWorkWeek.AccessibleName = null;
			resources.ApplyResources(this.buttonWorkWeek, "buttonWorkWeek");
			this.buttonWorkWeek.BackgroundImage = null;
			this.buttonWorkWeek.Name = "buttonWorkWeek";
			this.buttonWorkWeek.Click += new System.EventHandler(this.buttonView_Click);
			// 
			// buttonWeekly
			// 
			this.buttonWeekly.AccessibleDescription = null;
			this.buttonWeekly.AccessibleName = null;
			resources.ApplyResources(this.buttonWeekly, "buttonWeekly");
			this.buttonWeekly.BackgroundImage = null;
			this.buttonWeekly.Name = "buttonWeekly";
			this.buttonWeekly.Click += new System.EventHandler(this.buttonView_Click);
			// 
			// buttonMonthly
			// 
			this.buttonMonthly.AccessibleDescription = null;
			this.buttonMonthly.AccessibleName = null;
			resources.ApplyResources(this.buttonMonthly, "buttonMonthly");
			this.buttonMonthly.BackgroundImage = null;
			this.buttonMonthly.Name = "buttonMonthly";
			this.buttonMonthly.Click += new System.EventHandler(this.buttonView_Click);
			// 
			// buttonOutlook
			// 
			this.buttonOutlook.AccessibleDescription = null;
			this.buttonOutlook.AccessibleName = null;
			resources.ApplyResources(this.buttonOutlook, "buttonOutlook");
			this.buttonOutlook.BackgroundImage = null;
			this.buttonOutlook.Name = "buttonOutlook";
			this.buttonOutlook.Click += new System.EventHandler(this.buttonOutlook_Click);
			// 
			// ComboCalendar
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Font = null;
			this.Controls.Add(this.ToolStrip);
			this.ToolStrip.ResumeLayout(false);
			this.ToolStrip.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion
	}


}

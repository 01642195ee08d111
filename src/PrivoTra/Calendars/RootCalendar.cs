/*
 * Serves as the base for calendar controls that can be nested inside one another. A root calendar
 * creates one shared settings container, and every nested calendar built with that root reuses it,
 * so appointments, resources and display options are literally the same objects for the whole
 * group. Each event is raised on the calendar where it happens, then handed with the same
 * arguments to the parent's raising method, climbing through every enclosing calendar. Only the
 * outermost calendar reports shared settings to the designer. Periods for a time window are
 * produced lazily from plain and recurring appointments. Appointments can be written as iCalendar
 * text, either to a caller's writer or to a temporary file that the shell then opens.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using PrivoTra.Forms;

namespace PrivoTra.Calendars
{
	[DesignerCategory("code")]
	[DefaultEvent("DateTimeClick")]
	[ComVisible(true)]
	public abstract partial class RootCalendar: Control, IResyncable
	{
		/// <summary>
		/// Holds every setting shared by a calendar and its nested calendars. The field
		/// initializers are the defaults that the Reset and ShouldSerialize methods below compare
		/// against, so changing one here means changing the matching method too.
		/// </summary>
		private sealed class PropertiesContainer
		{
			internal PropertiesContainer(RootCalendar calendar)
			{
				// The occurrence collection is bound to the calendar that created the container.
				// That is always the root, since nested calendars reuse the root's container
				// instead of building one.
				appointmentOccurrences = new AppointmentOccerrenceCollection(calendar);
			}

		    public GrowMode growMode;

		    public PrintingMode printingMode;

		    public AmPmMode amPmMode;

		    public ImageList imageList;
		    public ImageList defaultImageList;

		    public readonly AppointmentOccerrenceCollection appointmentOccurrences;

		    /// <summary>
		    /// Read and written only through LastRequest, so every calendar in a nested group sees
		    /// the same last request.
		    /// </summary>
		    public RequestAppointmentsEventArgs lastRequest;

		    public BehaviorOptions behaviorsOptions = BehaviorOptions.Default;
		     
		    /// <summary>
		    /// Starts with every resolution flag set; ResetAvailableResolutions restores this value
		    /// and ShouldSerializeAvailableResolutions treats it as the default.
		    /// </summary>
		    public HoursResolutions availableResolutions = AllResolutions;

		    public  bool showShadows = true;

		    public ContextMenuStrip appointmentMenuStrip;
		    public ContextMenuStrip resourceMenuStrip;
		    public ContextMenuStrip dateTimeMenuStrip;
		    public ContextMenuStrip contextMenuStrip;

		    public ToolTipMode toolTipMode = ToolTipMode.Text;

		    /// <summary>
		    /// Defaults come from MinDateTime and MaxDateTime; the MinDate and MaxDate setters keep
		    /// the pair ordered afterwards.
		    /// </summary>
		    public DateTime minDate = MinDateTime;
		    public DateTime maxDate = MaxDateTime;

		    public DefaultAppointmentIcons defaultIcons = DefaultAppointmentIcons.All;

		    /// <summary>
		    /// Readonly, so the collection instances never change; the root wires their
		    /// back-references once in its constructor.
		    /// </summary>
		    public readonly AppointmentCollection appointments = new AppointmentCollection();
			public readonly ResourceCollection resources = new ResourceCollection();
		}

		/// <summary>
		/// Either created by this calendar or taken from the root, so a write through any property
		/// below lands in state that the whole nested group sees.
		/// </summary>
		private readonly PropertiesContainer pc;

		/// <summary>
		/// Counts resync requests made with recalc set to true; in the code shown, only OnResync
		/// changes it.
		/// </summary>
		internal int resyncCounter = 0;

		#region ZdarzeniaCalendar

		#region RequestAppointments

		private event RequestAppointmentsEventHandler requestAppointments;

		[Description("Called, when new appointments are to be read into Appointments collection.")]
		[Category("Data")]
		public event RequestAppointmentsEventHandler RequestAppointments
		{
			add { requestAppointments += value; }
			remove { requestAppointments -= value; }
		}

		/// <summary>
		/// Every raising method in this region follows the same pattern. Local handlers run first
		/// with this calendar as sender, then the same args instance goes to the parent's raising
		/// method, which repeats the step. In a calendar nested two deep, a change a handler makes
		/// to the args object is therefore visible to handlers of both enclosing calendars. Because
		/// the parent's method is virtual, a parent's override also runs.
		/// </summary>
		protected virtual void OnRequestAppointments(RequestAppointmentsEventArgs args)
		{
		    if(requestAppointments != null)
		        requestAppointments(this, args);

		    // A parent that is not a RootCalendar ends the climb, so ordinary container controls
		    // are never notified.
		    var parentControl = Parent as RootCalendar;

		    if (parentControl != null)
		        parentControl.OnRequestAppointments(args);
		}
		#endregion

		#region AppointmentChanged

		private event AppointmentEventHandler appointmentChanged;
		
		[Description("Called upon an appointment datetime or text has changed.")]
		[Category("Action")]
		public event AppointmentEventHandler AppointmentChanged
		{
			add { appointmentChanged += value; }
			remove { appointmentChanged -= value; }
		}

		protected virtual void OnAppointmentChanged(AppointmentEventArgs args)
		{
		    if(appointmentChanged != null)
		        appointmentChanged(this, args);

		    var parentControl = Parent as RootCalendar;

		    if (parentControl != null)
		        parentControl.OnAppointmentChanged(args);
		}
		#endregion

		#region Default

		private event EventHandler meDefault;

		[Description("Called by an appointment object’s standard Open action.")]
		[Category("Action")]
		public event EventHandler Default
		{
			add { meDefault += value; }
			remove { meDefault -= value; }
		}

		protected virtual void OnDefault(EventArgs args)
		{
		    if(meDefault != null)
		        meDefault(this, args);

		    var parentControl = Parent as RootCalendar;

		    if (parentControl != null)
		        parentControl.OnDefault(args);
		}

		#endregion

		private event EditAppointmentEventHandler editing;

		[Description("An event raised before starting an Appointment object edit.")]
		[Category("Edit")]
		public event EditAppointmentEventHandler Editing
		{
			add { editing += value; }
			remove { editing -= value; }
		}

		protected virtual void OnEditing(EditAppointmentEventArgs args)
		{
		    if(editing != null)
		        editing(this, args);

		    var parentControl = Parent as RootCalendar;

		    if (parentControl != null)
		        parentControl.OnEditing(args);
		}

		private event EditAppointmentEventHandler edited;

		[Description("An event raised after on-screen edit of an appointment object is finished.")]
		[Category("Edit")]
		public event EditAppointmentEventHandler Edited
		{
			add { edited += value; }
			remove { edited -= value; }
		}

		protected virtual void OnEdited(EditAppointmentEventArgs args)
		{
		    if(edited != null)
		        edited(this, args);

		    var parentControl = Parent as RootCalendar;

		    if (parentControl != null)
		        parentControl.OnEdited(args);
		}

		#region Usuwanie appointments
		private event EventHandler<RecurrenceQueryEventArgs> deleting;
		
		[Description("Called before deleting an appointment object from a calendar is started.")]
		[Category("Edit")]
		public event EventHandler<RecurrenceQueryEventArgs> Deleting
		{
			add { deleting += value; }
			remove { deleting -= value; }
		}

		protected virtual void OnDeleting(RecurrenceQueryEventArgs args)
		{
		    if(deleting != null)
		        deleting(this, args);

		    var parentControl = Parent as RootCalendar;

		    if (parentControl != null)
		        parentControl.OnDeleting(args);
		}
		#endregion

		#region Deleted

		private event EventHandler<RecurrenceQueryEventArgs> deleted;

		[Description("Called after an appointment object is deleted from a calendar.")]
		[Category("Edit")]
		public event EventHandler<RecurrenceQueryEventArgs> Deleted
		{
			add { deleted += value; }
			remove { deleted -= value; }
		}

		protected virtual void OnDeleted(RecurrenceQueryEventArgs args)
		{
		    if(deleted != null)
		        deleted(this, args);

		    var parentControl = Parent as RootCalendar;

		    if (parentControl != null)
		        parentControl.OnDeleted(args);
		}
		#endregion

		#region Adding appointment
		private event EventHandler<AddingAppointmentEventArgs> adding;
		
		[Description("Called before adding a new appointment object to a calendar is started.")]
		[Category("Edit")]
		public event EventHandler<AddingAppointmentEventArgs> Adding
		{
			add { adding += value; }
			remove { adding -= value; }
		}

		protected virtual void OnAdding(AddingAppointmentEventArgs args)
		{
		    if(adding != null)
		        adding(this, args);

		    var parentControl = Parent as RootCalendar;

		    if (parentControl != null)
		        parentControl.OnAdding(args);
		}

		#endregion

		#region Added

		private event AppointmentEventHandler added;

		[Description("Called after an appointment object is added to a calendar.")]
		[Category("Edit")]
		public event AppointmentEventHandler Added
		{
			add { added += value; }
			remove { added -= value; }
		}

		protected virtual void OnAdded(AppointmentEventArgs args)
		{
		    if(added != null)
		        added(this, args);

		    var parentControl = Parent as RootCalendar;

		    if (parentControl != null)
		        parentControl.OnAdded(args);
		}
		#endregion

		#region GetDayInfo

		private event GetDayInfoEventHandler getDayInfo;

		[Description("Provides detailed information on a day displayed in a calendar.")]
		[Category("Appearance")]
		public event GetDayInfoEventHandler GetDayInfo
		{
			add { getDayInfo += value; }
			remove { getDayInfo -= value; }
		}

		protected virtual void OnGetDayInfo(GetDayInfoEventArgs args)
		{
		    if(getDayInfo != null)
		        getDayInfo(this, args);

		    var parentControl = Parent as RootCalendar;

		    if (parentControl != null)
		        parentControl.OnGetDayInfo(args);
		}
		#endregion

		#region Łączenie 2 Appointments
		private event MergeAppointmentsEventHandler mergeAppointments;
		[Description("Called during merging two adjacent appointments.")]
		[Category("Action")]
		public event MergeAppointmentsEventHandler MergeAppointments
		{
			add { mergeAppointments += value;}
			remove { mergeAppointments -= value;}
		}

		protected virtual void OnMergeAppointments(MergeAppointmentsEventArgs args)
		{
		    if(mergeAppointments != null)
		        mergeAppointments(this, args);

		    var parentControl = Parent as RootCalendar;

		    if (parentControl != null)
		        parentControl.OnMergeAppointments(args);
		}
		#endregion

		#region Podzielenie Appointment
		private event SplitAppointmentEventHandler splitAppointment;

		[Description("Called during an appointment split operation.")]
		[Category("Action")]
		public event SplitAppointmentEventHandler SplitAppointment
		{
			add { splitAppointment += value;}
			remove { splitAppointment -= value;}
		}

		protected virtual void OnSplitAppointment(SplitAppointmentEventArgs args)
		{
		    if(splitAppointment != null)
		        splitAppointment(this, args);

		    var parentControl = Parent as RootCalendar;

		    if (parentControl != null)
		        parentControl.OnSplitAppointment(args);
		}
		#endregion

		#region PaintAppointment

		private event PaintAppointmentEventHandler paintAppointment;

		[Description("This event enable you to create your own method of painting an appointment in a calendar.")]
		[Category("Appearance")]
		public event PaintAppointmentEventHandler PaintAppointment
		{
			add { paintAppointment += value;}
			remove { paintAppointment -= value;}
		}

	    /// <summary>
	    /// Unlike the other raising methods this one is not virtual, so derived calendars cannot
	    /// override it; it still forwards to the parent the same way.
	    /// </summary>
	    protected void OnPaintAppointment(PaintAppointmentEventArgs args)
		{
			if(paintAppointment != null)
				paintAppointment(this, args);

	        var parentControl = Parent as RootCalendar;

	        if (parentControl != null)
	            parentControl.OnPaintAppointment(args);
		}
		#endregion

		#region SelectionChanged

		private event AppointmentEventHandler selectionChanged;

		[Description("An event raised, when selected days or appointments are changed.")]
		[Category("Property Changed")]
		public event AppointmentEventHandler SelectionChanged
		{
			add { selectionChanged += value; }
			remove { selectionChanged -= value; }
		}

		/// <summary>
		/// Declared protected internal, so other types in the assembly can raise selection changes
		/// directly.
		/// </summary>
		protected internal virtual void OnSelectionChanged(AppointmentEventArgs args)
		{
		    if(selectionChanged != null)
		        selectionChanged(this, args);

		    var parentControl = Parent as RootCalendar;

		    if (parentControl != null)
		        parentControl.OnSelectionChanged(args);
		}
		#endregion

		#region FirstDateChanged
		private event EventHandler firstDateChanged;

		[Description("An event raised, after a FirstDate property is changed")]
		[Category("Property Changed")]
		public event EventHandler FirstDateChanged
		{
			add { firstDateChanged += value; }
			remove { firstDateChanged -= value; }
		}

		protected virtual void OnFirstDateChanged(EventArgs args)
		{
		    if(firstDateChanged != null)
		        firstDateChanged(this, args);

		    var parentControl = Parent as RootCalendar;

		    if (parentControl != null)
		        parentControl.OnFirstDateChanged(args);
		}

		#endregion

		#region QueryAppointmentDrag
		private event QueryAppointmentDragEventHandler queryAppointmentDrag;

		[Description("Checks correctness of a drag&drop operation")]
		[Category("Drag Drop")]
		public event QueryAppointmentDragEventHandler QueryAppointmentDrag
		{
			add { queryAppointmentDrag += value;}
			remove { queryAppointmentDrag -= value;}
		}

		protected virtual void OnQueryAppointmentDrag(QueryAppointmentDragEventArgs args)
		{
		    if(queryAppointmentDrag != null)
		        queryAppointmentDrag(this, args);

		    var parentControl = Parent as RootCalendar;

		    if (parentControl != null)
		        parentControl.OnQueryAppointmentDrag(args);
		}
		#endregion

		#region CreateReccurenceException
		private event EventHandler<CreateReccurenceExceptionEventArgs> createReccurenceException;
		
		[Description("An event is involved when a calendar control has to open an exception in recurrence pattern series. This happens for example when a text of an appointment in series is changed.")]
		[Category("Action")]
		public event EventHandler<CreateReccurenceExceptionEventArgs> CreateReccurenceException
		{
			add { createReccurenceException += value;}
			remove { createReccurenceException -= value;}
		}

		protected virtual void OnCreateReccurenceException(CreateReccurenceExceptionEventArgs args)
		{
		    if(createReccurenceException != null)
		        createReccurenceException(this, args);

		    var parentControl = Parent as RootCalendar;

		    if (parentControl != null)
		        parentControl.OnCreateReccurenceException(args);
		}
		#endregion

		#region ReccurenceQuery

		private event EventHandler<RecurrenceQueryEventArgs> recurrenceQuery;

		[Description("An event determining what Appointment object open or delete action is to be performed on.")]
		[Category("Action")]
		public event EventHandler<RecurrenceQueryEventArgs> RecurrenceQuery
		{
			add { recurrenceQuery += value;}
			remove { recurrenceQuery -= value;}
		}

		protected virtual void OnReccurenceQuery(RecurrenceQueryEventArgs args)
		{
		    if(recurrenceQuery != null)
		        recurrenceQuery(this, args);

		    var parentControl = Parent as RootCalendar;

		    if (parentControl != null)
		        parentControl.OnReccurenceQuery(args);
		}
		#endregion

		#region AppointmentClick
		private event EventHandler<AppointmentClickEventArgs> appointmentClick;

		[Description("Raised after an appointment object is clicked.")]
		[Category("Action")]
		public event EventHandler<AppointmentClickEventArgs> AppointmentClick
		{
			add { appointmentClick += value;}
			remove { appointmentClick -= value;}
		}

		protected virtual void OnAppointmentClick(AppointmentClickEventArgs args)
		{
		    if(appointmentClick != null)
		        appointmentClick(this, args);

		    var parentControl = Parent as RootCalendar;

		    if (parentControl != null)
		        parentControl.OnAppointmentClick(args);
		}
		#endregion

		#region ResourceClick
		private event EventHandler<ResourceClickEventArgs> resourceClick;

		[Description("Raised after a resource label is clicked.")]
		[Category("Action")]
		public event EventHandler<ResourceClickEventArgs> ResourceClick
		{
			add { resourceClick += value; }
			remove { resourceClick -= value; }
		}

		protected virtual void OnResourceClick(ResourceClickEventArgs args)
		{
		    if(resourceClick != null)
		        resourceClick(this, args);

		    var parentControl = Parent as RootCalendar;

		    if (parentControl != null)
		        parentControl.OnResourceClick(args);
		}

		#endregion

		#region DateTimeClick

		private event EventHandler<DateTimeClickEventArgs> dateTimeClick;

		[Description("Raised after date or time field, or a calendar grid is clicked.")]
		[Category("Action")]
		public event EventHandler<DateTimeClickEventArgs> DateTimeClick
		{
			add { dateTimeClick += value; }
			remove { dateTimeClick -= value; }
		}

		protected virtual void OnDateTimeClick(DateTimeClickEventArgs args)
		{
		    if(dateTimeClick != null)
		        dateTimeClick(this, args);

		    var parentControl = Parent as RootCalendar;

		    if (parentControl != null)
		        parentControl.OnDateTimeClick(args);
		}
		#endregion

		#endregion

		internal const int requiredWidth = 40;

		/// <summary>
		/// Every HoursResolutions flag combined into one value; used as the starting value and the
		/// serialization default of the available resolutions.
		/// </summary>
		internal const HoursResolutions AllResolutions =
			HoursResolutions.TwoWeeks | HoursResolutions.Week | HoursResolutions.OneDay | HoursResolutions.Twelve |
			HoursResolutions.Six | HoursResolutions.Four | HoursResolutions.Three | HoursResolutions.Two |
			HoursResolutions.One | HoursResolutions.Half | HoursResolutions.TwentyMinutes | HoursResolutions.Quart |
			HoursResolutions.TenMinutes | HoursResolutions.SixMinutes | HoursResolutions.FiveMinutes | HoursResolutions.Minute |
			HoursResolutions.QuarterMinute | HoursResolutions.Second;

		internal const HoursResolutions MaxResolution = HoursResolutions.Second;

		public static readonly DateTime MinDateTime = new DateTime(1900, 01, 01);
		public static readonly DateTime MaxDateTime = new DateTime(2100, 01, 01);

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int CalendarVersion
		{
			// Always returns 1, and the setter discards whatever is assigned, so designer code
			// that writes this property compiles but changes nothing.
			get { return 1; }
			set {}
		}

		#region Constructor & de-constructor

		/// <summary>
		/// With a null root, this calendar becomes a root: it builds the shared container and
		/// points the appointment and resource collections back at itself. With a root, it takes
		/// that root's container, so its appointments, resources and every setting below are the
		/// root's, and nothing is copied.
		/// </summary>
		protected RootCalendar(RootCalendar root)
		{
		    // AllowDrop only forwards to the base control and never reads pc, so it can run before
		    // the container is assigned.
		    AllowDrop = true;
            if (root == null)
            {
                pc = new PropertiesContainer(this);
                Appointments.calendar = this;
                Resources.parent = this;
            }
            else
                pc = root.pc;
		}

		/// <summary>
		/// The parameterless form always produces a root calendar.
		/// </summary>
		protected RootCalendar()
			: this(null)
		{
		}
		#endregion

		/// <summary>
		/// True only when the direct parent is not a RootCalendar. Every ShouldSerialize method
		/// below starts with this test, so a nested calendar never writes the shared settings into
		/// designer code a second time.
		/// </summary>
		internal bool shouldSerialize()
		{
			return !(Parent is RootCalendar);
		}

		/// <summary>
		/// Hides the inherited Text with a getter only, and keeps it out of the property grid and
		/// designer serialization.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string Text
		{
			get { return base.Text; }
		}

		protected override void OnCreateControl()
		{
            base.OnCreateControl();
			Demo.Show(true);
		}

        /// <summary>
        /// Kept in the shared container, so a nested calendar reads and writes the same value as
        /// its root.
        /// </summary>
        internal RequestAppointmentsEventArgs LastRequest
        {
            get { return pc.lastRequest; }
            set { pc.lastRequest = value; }
        }

		internal abstract void startEdit(Appointment app);

        /// <summary>
        /// Empty hook that derived calendars can override to inspect or adjust request arguments.
        /// </summary>
        internal virtual void CheckRequestParams(RequestAppointmentsEventArgs args)
        {
        }

        /// <summary>
        /// Resolves AmPmMode to a yes or no answer. In System mode it looks for the "tt" designator
        /// in the current culture's short time pattern: "h:mm tt" gives true and "HH:mm" gives
        /// false. The pattern is read on every call, so a culture change on the thread takes effect
        /// at once.
        /// </summary>
        internal bool AMPM
        {
            get
            {
                switch(AmPmMode)
                {
                    case AmPmMode.AmPm:
                        return true;
                    case AmPmMode.Hours24:
                        return false;
                    default:
                        // ReSharper disable ExceptionNotDocumented
                        String pattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
                        // ReSharper restore ExceptionNotDocumented
                        return (pattern.IndexOf(@"tt") >= 0);
                }
            }
        }

		internal abstract void InvalidateControl();

		internal abstract void OnMinMaxChange();

		internal abstract bool AllowNoResources { get; }

		/// <summary>
		/// The base only increments the counter; an override that skips the base call leaves the
		/// counter unchanged.
		/// </summary>
		internal virtual void OnResync(bool recalc)
		{
			if(recalc)
				resyncCounter++;
		}

		/// <summary>
		/// The base returns this calendar itself; derived calendars may override it.
		/// </summary>
		internal virtual RootCalendar ParentCalendar
		{
			get { return this; }
		}

		/// <summary>
		/// Routes the request one level up. If the direct parent is a RootCalendar, that parent's
		/// OnResync handles it and this calendar's own OnResync is not called; otherwise this
		/// calendar handles it. It calls the parent's OnResync rather than its Resync, so routing
		/// goes no further than one level.
		/// </summary>
		internal void Resync(bool recalc)
		{
			RootCalendar parentControl = Parent as RootCalendar;
			if(parentControl != null)
				parentControl.OnResync(recalc);
			else
				OnResync(recalc);
		}

		/// <summary>
		/// The explicit interface members only forward, so callers holding IResyncable get the same
		/// routing and answers.
		/// </summary>
		void IResyncable.Resync(bool recalc)
		{
			Resync(recalc);
		}

		bool IResyncable.AllowNoResources
		{
			get { return AllowNoResources; }
		}

		internal abstract DateTime VisibleFirstDateTime { get; set;}
		internal abstract TimeSpan VisibleTimeSpan { get; set;}

		/// <summary>
		/// Covers the visible window, from VisibleFirstDateTime up to VisibleFirstDateTime plus
		/// VisibleTimeSpan.
		/// </summary>
		internal IEnumerable<Period> GeneratePeriods(Appointment excludedAp)
		{
		    return GeneratePeriods(excludedAp, VisibleFirstDateTime, VisibleFirstDateTime + VisibleTimeSpan);
		}

		/// <summary>
		/// Built with yield, so nothing runs until the result is enumerated; the Appointments
		/// collection is read at that moment, not when the method is called. Null entries in the
		/// collection are skipped.
		/// </summary>
		internal IEnumerable<Period> GeneratePeriods(Appointment excludedAp, DateTime start, DateTime end)
		{
			foreach(Appointment ap in Appointments)
			{
				if(ap == null) continue;
				
                if(ap.RecurrenceState == RecurrenceState.NoRecurring)
			    {
			        // The overlap test is strict at both ends. An appointment from 9:00 to 10:00
			        // is skipped for a window starting at 10:00 and for one ending at 9:00, but
			        // kept for a window from 9:30 to 11:00.
			        if(!(ap.dateStop > start && ap.dateStart < end))
			            continue;

                    // The excluded appointment is left out, so it is never compared with itself.
                    if(ap == excludedAp)
                        continue;

                    yield return ap.period;
				    continue;
			    }

				// Recurring appointments hand expansion to their Recurrence, which receives the
				// excluded appointment and the same window.
				foreach(Period period in ap.Recurrence.GeneratePeriods(excludedAp, start, end))
					yield return period;
			}
		}

        public abstract void EnsureVisible(DateTime dateFrom, DateTime dateTo, int resourceIdx);

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("A list of appointments displayed in a calendar")]
		[Category("Data")]
		public AppointmentCollection Appointments
		{
			// Always returns the shared collection, so a nested calendar returns the root's list.
			get { return pc.appointments; }
		}

		/// <summary>
		/// The ShouldSerialize and Reset pairs follow the Windows Forms designer convention: the
		/// designer calls ShouldSerializeX to decide whether to write X into generated code, and
		/// calls ResetX for the property grid's Reset command.
		/// </summary>
		public bool ShouldSerializeAppointments()
		{
			return shouldSerialize();
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AppointmentOccerrenceCollection AppointmentOccurrences
		{
			get { return pc.appointmentOccurrences; }
		}

		[Category("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("A list of resources displayed in a control.")]
		public ResourceCollection Resources
		{
			get { return pc.resources; }
		}

		public bool ShouldSerializeResources()
		{
			return shouldSerialize();
		}

		[Category("Behavior")]
		[Description("Determines whether deleting appointment objects selected on a calendar is possible.")]
		public BehaviorOptions BehaviorsOptions
		{
			get { return pc.behaviorsOptions; }
			// Returns early on an unchanged value, so OnButtonsChanged fires only on a real
			// change. Since pc is shared, setting this on a nested calendar changes the root's
			// value too, but the notification starts from the calendar it was set on.
			set
			{
				if(pc.behaviorsOptions==value)
					return;
				pc.behaviorsOptions=value;
				OnButtonsChanged();
			}
		}
		public bool ShouldSerializeBehaviorsOptions()
		{
			return shouldSerialize() && BehaviorsOptions!=BehaviorOptions.Default;
		}
		public void ResetBehaviorsOptions()
		{
			BehaviorsOptions=BehaviorOptions.Default;
		}

		/// <summary>
		/// True when any bit of bo is set. For example, with AllowDelete on and AllowAddNew off,
		/// testing AllowDelete | AllowAddNew returns true.
		/// </summary>
		internal bool IsBehavior(BehaviorOptions bo)
		{
			return (BehaviorsOptions&bo)!=0;
		}

		[Category("Behavior")]
		[Description("Determines which hours resolutions the date and time context menu offers.")]
		public HoursResolutions AvailableResolutions
		{
			get { return pc.availableResolutions; }
			set { pc.availableResolutions = value; }
		}

		public bool ShouldSerializeAvailableResolutions()
		{
			return shouldSerialize() && AvailableResolutions!=AllResolutions;
		}
		public void ResetAvailableResolutions()
		{
			AvailableResolutions=AllResolutions;
		}

		#region Role and properties of AllowDrop

		[DefaultValue(true)]
		public new bool AllowDrop
		{
			get { return base.AllowDrop; }
			set { base.AllowDrop = value; }
		}

		public bool ShouldSerializeAllowDrop()
		{
			// AllowDrop defaults to true here and in DefaultValue, so only a false value needs to
			// be written.
			return shouldSerialize() && !AllowDrop;
		}
		#endregion

		#region Behavior*
		[Obsolete("You should use BehaviorsOptions property.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AllowOverlap
		{
			// Each obsolete boolean property maps onto one flag of BehaviorsOptions. Setting true
			// ORs the flag in and false masks it out, and both go through the BehaviorsOptions
			// setter, so its change notification still fires.
			get { return IsBehavior(BehaviorOptions.AllowOverlaps); }
			set
			{
				if(value)
				{
					BehaviorsOptions|=BehaviorOptions.AllowOverlaps;
					return;
				}
				BehaviorsOptions&=~BehaviorOptions.AllowOverlaps;
			}
		}

		[Obsolete("You should use BehaviorsOptions property.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AllowDelete
		{
			get
			{
				return IsBehavior(BehaviorOptions.AllowDelete);
			}
			set
			{
				if(value)
				{
					BehaviorsOptions|=BehaviorOptions.AllowDelete;
					return;
				}
				BehaviorsOptions&=~BehaviorOptions.AllowDelete;
			}
		}

		/// <summary>
		/// The base only forwards to the parent's OnButtonsChanged, so the notification keeps
		/// climbing as long as overrides call the base.
		/// </summary>
		internal virtual void OnButtonsChanged()
		{
			RootCalendar parentControl = Parent as RootCalendar;
			if(parentControl!=null)
				parentControl.OnButtonsChanged();
		}

		[Obsolete("You should use BehaviorsOptions property.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AllowAddNew
		{
			get { return IsBehavior(BehaviorOptions.AllowAddNew); }
			set
			{
				if(value)
				{
					BehaviorsOptions|=BehaviorOptions.AllowAddNew;
					return;
				}
				BehaviorsOptions&=~BehaviorOptions.AllowAddNew;
			}
		}

		#region Role and automatic settings of GrowMode, EnableEditInPlace

		[Description("Determines how a date/time of a linked appointment located at a point of contact of two linked appointmets is changed.")]
		[Category("Behavior")]
		public GrowMode GrowMode
		{
			get
			{
				return pc.growMode;
			}
			// Assigning does not repaint, unlike AmPmMode, DefaultIcons or ImageList; the same
			// holds for ToolTipMode, PrintingMode, ShowShadows and the menu strips.
			set { pc.growMode = value; }
		}

		public bool ShouldSerializeGrowMode()
		{
			return shouldSerialize() && GrowMode!=GrowMode.ChangeLinkTime;
		}

		public void ResetGrowMode()
		{
			GrowMode=GrowMode.ChangeLinkTime;
		}

		[Obsolete("You should use BehaviorsOptions property.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool EnableEditInPlace
		{
			get { return IsBehavior(BehaviorOptions.AllowTextEdit); }
			set
			{
				if(value)
				{
					BehaviorsOptions|=BehaviorOptions.AllowTextEdit;
					return;
				}
				BehaviorsOptions&=~BehaviorOptions.AllowTextEdit;
			}
		}
		#endregion
		#endregion
		#region Role and properies of ToolTipMode

		[Description("Określa zawartość ToolTip, który pojamia się po umieszczeniu kursora myszy nad appointment.")]
		[Category("Behavior")]
		public ToolTipMode ToolTipMode
		{
			get
			{
				return pc.toolTipMode;
			}
			set { pc.toolTipMode = value; }
		}

		public bool ShouldSerializeToolTipMode()
		{
			return shouldSerialize() && ToolTipMode!=ToolTipMode.Text;
		}

		public void ResetToolTipMode()
		{
			ToolTipMode=ToolTipMode.Text;
		}

		#endregion

		#region Role and properties of PrintingMode

		[Category("Appearance")]
		[Description("Określa sposób drukowania kalendarza, które elementy mają być drukowane.")]
		public PrintingMode PrintingMode
		{
			get { return pc.printingMode; }
			
			set { pc.printingMode = value; }
		}

		public bool ShouldSerializePrintingMode()
		{
			return shouldSerialize() && PrintingMode!=PrintingMode.Standard;
		}

		public void ResetPrintingMode()
		{
			PrintingMode=PrintingMode.Standard;
		}
		#endregion

		#region Role and properies of AmPm

		[Description("Determines a format system uses to display time.")]
		[Category("Appearance")]
		public AmPmMode AmPmMode
		{
			get
			{
				return pc.amPmMode;
			}
			set
			{
				// Repaints on every assignment, even when the value is unchanged.
				pc.amPmMode = value;
				InvalidateControl();
			}
		}

		public bool ShouldSerializeAmPmMode()
		{
			return shouldSerialize() && AmPmMode!=AmPmMode.System;
		}

		public void ResetAmPmMode()
		{
			AmPmMode=AmPmMode.System;
		}
		#endregion

		#region DefaultIcons
		[Category("Appearance")]
		[Description("Determines which standard icon for a given appointment are to be displayed.")]
		public DefaultAppointmentIcons DefaultIcons
		{
			get { return pc.defaultIcons; }
			set
			{
				pc.defaultIcons = value;
				InvalidateControl();
			}
		}

		public bool ShouldSerializeDefaultIcons()
		{
			return shouldSerialize() && DefaultIcons!=DefaultAppointmentIcons.All;
		}

		public void ResetDefaultIcons()
		{
			DefaultIcons=DefaultAppointmentIcons.All;
		}

        [Description("Allows to set an image list containing icons displayed for default settings of a given appointment.")]
		[Category("Appearance")]
		public ImageList DefaultImageList
		{
			get
			{
				return pc.defaultImageList;
			}
			set
			{
				pc.defaultImageList = value;
				InvalidateControl();
			}
		}

		public bool ShouldSerializeDefaultImageList()
		{
			// Null counts as the default, so only an assigned image list is serialized.
			return shouldSerialize() && DefaultImageList!=null;
		}

		public void ResetDefaultImageList()
		{
			DefaultImageList=null;
		}

		/// <summary>
		/// Falls back to CalendarTools.DefaultImages when no DefaultImageList has been assigned, so
		/// callers always get a list to draw from.
		/// </summary>
		internal ImageList GetDefaultImageList()
		{
		    return DefaultImageList ?? CalendarTools.DefaultImages;
		}
		#endregion

		#region ShowShadows

		[Description("Determines whether shadows should be painted below graphic elements representing appointments.")]
		[Category("Appearance")]
		public bool ShowShadows
		{
			get
			{
				return pc.showShadows;
			}
			set { pc.showShadows = value; }
		}

		public bool ShouldSerializeShowShadows()
		{
			return shouldSerialize() && !ShowShadows;
		}

		public void ResetShowShadows()
		{
			ShowShadows=true;
		}
		#endregion

		#region ImageList

		[Description("Gets or sets the ImageList that contains the images displayed in an appointment rectangle.")]
		[Category("Appearance")]
		public ImageList ImageList
		{
			get
			{
				return pc.imageList;
			}
			set
			{
				pc.imageList = value;
				InvalidateControl();
			}
		}

		public bool ShouldSerializeImageList()
		{
			return shouldSerialize() && ImageList!=null;
		}

		public void ResetImageList()
		{
			ImageList=null;
		}
		#endregion

		#region Role and wymuszanie granic DateTime

		[Description("Gets or sets the minimum date and time to be displayed in a calendar.")]
		[Category("Appearance")]
		public DateTime MinDate
		{
			get { return pc.minDate; }
			set
			{
				// The equality guard means assigning the current value causes no OnMinMaxChange
				// call and no repaint.
				if(pc.minDate == value)
					return;
                
				pc.minDate = value;

				// Keeps the range ordered by pushing MaxDate past the new minimum. For example,
				// with MaxDate at 20 February, setting MinDate to 1 March moves MaxDate to 2
				// March. A value equal to MaxDate is allowed, so both ends can become the same
				// instant.
				if(pc.maxDate < value)
					pc.maxDate = value.AddDays(1);

                // Lets the derived calendar adjust its view to the new bounds before the repaint
                // is requested.
                OnMinMaxChange();

                InvalidateControl();
			}
		}

		public bool ShouldSerializeMinDate()
		{
			return shouldSerialize() && MinDate != MinDateTime;
		}

		public void ResetMinDate()
		{
			// Goes through the setter, so resetting also applies the range fix-up, OnMinMaxChange
			// and the repaint.
			MinDate = MinDateTime;
		}

		[Description("Gets or sets the maximum date and time to be displayed in a calendar.")]
		[Category("Appearance")]
		public DateTime MaxDate
		{
			get { return pc.maxDate; }
			set
			{
				if(pc.maxDate == value)
					return;
				
                pc.maxDate = value;

				// Mirrors MinDate's rule. For example, setting MaxDate to 10 January while MinDate
				// is 15 January pulls MinDate back to 9 January.
				if(pc.minDate > value)
					pc.minDate = value.AddDays(-1);

				OnMinMaxChange();
				InvalidateControl();
			}
		}

		public bool ShouldSerializeMaxDate()
		{
			return shouldSerialize() && MaxDate != MaxDateTime;
		}

		public void ResetMaxDate()
		{
			MaxDate = MaxDateTime;
		}
		#endregion
		#region Role and properties of ContextMenu

		[Description("Determines a context menu displayed after right clicking an appointment object.")]
		[Category("Behavior")]
		public ContextMenuStrip AppointmentMenuStrip
		{
			get
			{
				// Like every setting in the shared container, the menu strips assigned on a nested
				// calendar also become the root's.
				return pc.appointmentMenuStrip;
			}
			set { pc.appointmentMenuStrip = value; }
		}

		public bool ShouldSerializeAppointmentMenuStrip()
		{
			return shouldSerialize() && AppointmentMenuStrip!=null;
		}

		public void ResetAppointmentMenuStrip()
		{
			AppointmentMenuStrip=null;
		}

		[Description("Determines a context menu displayed after right clicking a resource label.")]
		[Category("Behavior")]
		public ContextMenuStrip ResourceMenuStrip
		{
			get
			{
				return pc.resourceMenuStrip;
			}
			set { pc.resourceMenuStrip = value; }
		}

		public bool ShouldSerializeResourceMenuStrip()
		{
			return shouldSerialize() && ResourceMenuStrip!=null;
		}

		public void ResetResourceMenuStrip()
		{
			ResourceMenuStrip=null;
		}

		[Category("Behavior")]
		[Description("Determines a context menu displayed after right clicking a date or time label.")]
		public ContextMenuStrip DateTimeMenuStrip
		{
			get
			{
				return pc.dateTimeMenuStrip;
			}
			set { pc.dateTimeMenuStrip = value; }
		}

		public bool ShouldSerializeDateTimeMenuStrip()
		{
			return shouldSerialize() && DateTimeMenuStrip!=null;
		}

		public void ResetDateTimeMenuStrip()
		{
			DateTimeMenuStrip=null;
		}

		[Description("Determines a context menu displayed after right-clicking a rectangle representing date, time or a resource on a calendar.")]
		[Category("Behavior")]
		public ContextMenuStrip ContextMenuStrip
		{
			get
			{
				return pc.contextMenuStrip;
			}
			set { pc.contextMenuStrip = value; }
		}

		public bool ShouldSerializeContextMenuStrip()
		{
			return shouldSerialize() && ContextMenuStrip!=null;
		}

		public void ResetContextMenuStrip()
		{
			ContextMenuStrip=null;
		}
		#endregion

		/// <summary>
		/// Writes one VCALENDAR block: the header lines, then each appointment's own entry through
		/// Appointment.WriteIcs, then the closing line. With selected set it walks
		/// Appointments.Selected, otherwise every appointment. An empty set still produces a valid
		/// header and footer. The writer is not closed here; the caller owns it.
		/// </summary>
		public void WriteIcs(TextWriter ics, bool selected)
		{
			ics.WriteLine("BEGIN:VCALENDAR");
			ics.WriteLine("PRODID:-//www.privotra.example//calendar");
			ics.WriteLine("VERSION:2.0");
			ics.WriteLine("METHOD:PUBLISH");

			if (selected)
			{
				foreach (Appointment ap in Appointments.Selected)
				{
					ap.WriteIcs(ics);
				}
			}
			else
			{
				foreach (Appointment ap in Appointments)
				{
					ap.WriteIcs(ics);
				}
			}
			ics.WriteLine("END:VCALENDAR");
		}

		/// <summary>
		/// Writes the appointments to a temporary .ics file, then hands the path to the shell,
		/// which opens it in whatever program is registered for that extension.
		/// </summary>
		public void OpenOrganizer(bool selected)
		{
			var fileName = TemporaryFile.GetFileName(".ics");

			// The using block disposes, and so flushes and closes, the writer before Process.Start
			// runs, so the opening program reads the complete file.
			using (var g = new StreamWriter(fileName))
			{
				WriteIcs(g, selected);
			}
			// On .NET Framework, Process.Start with a bare file path uses shell execution, so it
			// throws if no program is associated with the .ics extension.
			System.Diagnostics.Process.Start(fileName);
		}
	}
}

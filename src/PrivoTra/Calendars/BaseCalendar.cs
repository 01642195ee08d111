/*
 * Provides the shared engine behind the concrete time-grid calendar views: scroll bar layout,
 * colours and work hours, cell rounding, selection and keyboard navigation, appointment hit
 * testing, in-place text editing, recurrence exceptions, split and merge, shadows and printing.
 * Derived views supply geometry through abstract members such as HitDateTimeTest, HitResourceTest,
 * GetAppointmentRectangles, mouseClick and getNext, and this class drives them from mouse,
 * keyboard and drag events. A mouse press installs a MouseHandler in the mouseHandler field, and
 * later move, up and drag events are routed to it until a drop, a leave or the next press clears
 * it. Editor state (editControl, editAppointment, addingNew) is shared by AddNew, startEdit and
 * CloseEditor, and most actions first call CloseEditor(false) so that only one editor exists at a
 * time. While Print runs, printInfo is set, so IsPrinting, InternalWidth, InternalHeight and the
 * scroll bar sizes all switch to the print bounds.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Globalization;
using System.Collections.Generic;
using System.Threading;
using PrivoTra.Core;
using PrivoTra.Forms;
using PrivoTra.Properties;

namespace PrivoTra.Calendars
{
    /// <summary>
    /// Represents the base calendar that can display in hours and days resolution. 
    /// </summary>
    /// <remarks>
    /// This class is an absract base class for the concrete calendar views.
    /// This class should not be diectly instantiate in code.
    /// </remarks>
    [System.Runtime.InteropServices.ComVisible(true)]
    public abstract class BaseCalendar : RootCalendar
    {
        #region common fields & props

        /// <summary>
        /// Null when the derived view asked for no vertical scroll bar, so every use of it checks
        /// for null first; the same holds for hScroll.
        /// </summary>
        internal readonly VScrollBar vScroll;
        internal readonly HScrollBar hScroll;

        /// <summary>
        /// Used by derived views as a one-day step.
        /// </summary>
        internal static readonly TimeSpan OneDay = TimeSpan.FromDays(1);

        /// <summary>
        /// Shared defaults for a new calendar's work hours, 8:00 to 16:00.
        /// </summary>
        private static TimeSpan defaultHourBegin = TimeSpan.FromHours(8);
        private static TimeSpan defaultHourEnd = TimeSpan.FromHours(16);

        /// <summary>
        /// The shadow gradient runs from this nearly opaque black at the centre of the path to
        /// fully transparent black at its edge, giving a soft fade.
        /// </summary>
        private static readonly Color centerColorShadow = Color.FromArgb(230, Color.Black);
        /// <summary>
        /// PathGradientBrush.SurroundColors needs an array; one colour applies to every point on
        /// the path boundary.
        /// </summary>
        private static readonly Color[] colorsShadow = new Color[] { Color.FromArgb(0, Color.Black) };

        private ScrollBars scrollBars = ScrollBars.Both;
        private Color workHourColor = Color.LemonChiffon,
                      workHourColorSecond = Color.FromArgb(255, 255, 128),
                      freeHourColor = Color.Khaki,
                      lineColor = Color.Gold,
                      selectedColor = SystemColors.Highlight,
                      selectedAppointmentColor = SystemColors.HighlightText,
                      todayMarkerColor = Color.DarkOrange;
        private HoursResolutions hoursResolution = HoursResolutions.Half;
        private FreeDays freeDay = FreeDays.Weekend;
        private bool todayMarkerVisible = true;
        private TimeSpan workHourBegin = defaultHourBegin;
        private TimeSpan workHourEnd = defaultHourEnd;
        private string weekFormat = "{0}";
        /// <summary>
        /// DateTime.MinValue means that nothing is selected; EnsureVisible and
        /// EnsureSelectionVisible skip any range that has a MinValue endpoint.
        /// </summary>
        private DateTime selectedDateBegin = DateTime.MinValue,
                         selectedDateEnd = DateTime.MinValue;
        /// <summary>
        /// Records which end of the selection grows when Shift plus an arrow is pressed: true moves
        /// SelectedDateEnd, false moves SelectedDateBegin. growBy and growTo flip it when a shrink
        /// passes the other end.
        /// </summary>
        private bool growEnd = true;
        private FirstDayOfWeek showWeekNumbers;
        /// <summary>
        /// Internal so that derived views can set it directly without raising SelectionChanged or
        /// triggering the range check in the SelectedResource setter.
        /// </summary>
        internal int selectedResource;
        /// <summary>
        /// Appointment whose content area was pressed last; DelayDragHandler opens it for in-place
        /// editing only if the press turns out to be a click and not a drag. DragOver clears it.
        /// </summary>
        private Appointment canEip;
        /// <summary>
        /// Cursor in effect before the first setCursor override, kept so that OnMouseMove can
        /// restore it once the pointer leaves every appointment.
        /// </summary>
        private Cursor saveCursor;
        private Control editControl;
        private Appointment editAppointment;
        /// <summary>
        /// True from AddNew until the editor closes; while it is set, closing the editor with empty
        /// text removes the new appointment again and reports UndoAdding.
        /// </summary>
        private bool addingNew;
        private bool splitMode;

        /// <summary>
        /// Filled during painting by InvokePaintAppointment with appointments whose text did not
        /// fit; setToolTip in Text mode shows a tip only for these or for appointments that have an
        /// explicit ToolTip.
        /// </summary>
        internal SetOf<Appointment> noFittedAps = new SetOf<Appointment>();
        private TipBox tipBox = new TipBox();

        /// <summary>
        /// Opaque, AllPaintingInWmPaint, UserPaint and DoubleBuffer together make the control paint
        /// its whole surface itself into an off-screen buffer, with no separate background erase,
        /// which avoids flicker. ResizeRedraw repaints on every resize, and Selectable lets it take
        /// keyboard focus for arrow navigation.
        /// </summary>
        internal BaseCalendar(RootCalendar root, bool isHScroll, bool isVScroll)
            : base(root)
        {
            SetStyle(ControlStyles.Opaque, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.UserMouse, true);
            // Each scroll bar is created only on request and added as a child control; its Scroll
            // event is wired to a hook the derived view can use.
            if (isVScroll)
            {
                vScroll = new VScrollBar();
                vScroll.Scroll += vScroll_Scroll;
                Controls.Add(vScroll);
            }
            if (isHScroll)
            {
                hScroll = new HScrollBar();
                hScroll.Scroll += hScroll_Scroll;
                Controls.Add(hScroll);
            }
        }

        /// <summary>
        /// Empty in the base class; derived views override it to turn the vertical position into a
        /// visible time range. OnMouseWheel also calls it directly.
        /// </summary>
        internal virtual void vScroll_Scroll(object sender, ScrollEventArgs args)
        {
        }
        void hScroll_Scroll(object sender, ScrollEventArgs args)
        {
            OnHorizontalScroll(args);
        }
        internal abstract void initScrollBars();
        protected abstract void OnHorizontalScroll(ScrollEventArgs args);

        /// <summary>
        /// Derived views return in x1 and x2 how many pixels to reserve left and right of the
        /// horizontal scroll bar, for example for a header column; the base reserves none.
        /// </summary>
        internal virtual void getHScrollMargin(out int x1, out int x2)
        {
            x1 = x2 = 0;
        }

        /// <summary>
        /// Lays the scroll bars out against InternalWidth and InternalHeight, which are the print
        /// bounds while printing. The horizontal bar spans the bottom edge between the margins and
        /// stops short of the vertical bar. The vertical bar spans the right edge above the
        /// horizontal one. Example: width 500, height 300, both bars 17 pixels, margins 50 and 0
        /// give an hScroll at (50, 283) that is 433 wide, and a vScroll at (483, 0) that is 283
        /// tall.
        /// </summary>
        internal void resizeScrollbars(bool withInit)
        {
            if (!Visible)
            {
                return;
            }
            // A bar that does not exist, or any bar while printing, counts as zero so that no
            // space is taken for it.
            int verticalWidth = vScroll == null || IsPrinting ? 0 : VerticalScrollBarWidth;
            int horizontalHeigth = hScroll == null || IsPrinting ? 0 : HorizontalScrollBarHeight;
            int hx1;
            int hx2;
            getHScrollMargin(out hx1, out hx2);
            int hWidth = InternalWidth - verticalWidth - hx1 - hx2;
            // A bar is never given a zero or negative width when the margins use up the whole
            // control.
            if (horizontalHeigth > 0 && hWidth > 0)
            {
                hScroll.SetBounds(hx1, InternalHeight - horizontalHeigth, hWidth, horizontalHeigth);
            }
            if (verticalWidth > 0)
            {
                vScroll.SetBounds(InternalWidth - verticalWidth, 0, verticalWidth, InternalHeight - horizontalHeigth);
            }
            // Passing true also asks the derived view to recompute ranges and values; callers that
            // only moved the bars pass false.
            if (withInit)
            {
                initScrollBars();
            }
        }

        /// <summary>
        /// When both bars are shown, the square in the bottom-right corner where they meet belongs
        /// to neither of them, so it is filled with BackColor here instead of being left unpainted.
        /// </summary>
        internal void paintScrollbarSpace(Graphics g)
        {
            if (ScrollBars == System.Windows.Forms.ScrollBars.Both)
            {
                using (Brush b = new SolidBrush(BackColor))
                {
                    g.FillRectangle(b, InternalWidth - SystemInformation.VerticalScrollBarWidth,
                        InternalHeight - SystemInformation.HorizontalScrollBarHeight, SystemInformation.VerticalScrollBarWidth,
                        SystemInformation.HorizontalScrollBarHeight);
                }
            }
        }

        /// <summary>
        /// Scrolls the vertical bar by wheel notches. Example: one notch reports Delta 120, so with
        /// 3 scroll lines delta is -120*3/120 = -3, and with SmallChange 10 the value drops by 30.
        /// The result is clamped to Minimum and to Maximum - LargeChange + SmallChange.
        /// </summary>
        protected override void OnMouseWheel(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseWheel(e);
			
			if(vScroll != null)
            {
                int delta = -e.Delta * SystemInformation.MouseWheelScrollLines / 120;
                int newValue = vScroll.Value + delta * vScroll.SmallChange;
                newValue = Math.Max(newValue, vScroll.Minimum);
                newValue = Math.Min(newValue, vScroll.Maximum - vScroll.LargeChange + vScroll.SmallChange);
                // Setting Value from code raises no Scroll event, so the view's scroll hook is
                // called by hand to update what is shown.
                vScroll.Value = newValue;
                vScroll_Scroll(this, new ScrollEventArgs(ScrollEventType.ThumbPosition, newValue));
            }
        }

        /// <summary>
        /// Indicates what scroll bar should be visible in the calendar control.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(System.Windows.Forms.ScrollBars.Both)]
        [Description("Which scroll bars should appear calendar control.")]
        public ScrollBars ScrollBars
        {
            // While printing, this reports None, so the scroll bar size properties return zero and
            // no corner fill is painted.
            get
            {
                return IsPrinting ? System.Windows.Forms.ScrollBars.None : scrollBars;
            }
            set
            {
                if (scrollBars == value)
                {
                    return;
                }
                scrollBars = value;
                // Switches on the property, not on the field, so while printing the None case runs
                // and both bars are hidden.
                switch (ScrollBars)
                {
                    case System.Windows.Forms.ScrollBars.Both:
                        if (vScroll != null) vScroll.Visible = true;
                        if (hScroll != null) hScroll.Visible = true;
                        break;
                    case System.Windows.Forms.ScrollBars.Horizontal:
                        if (vScroll != null) vScroll.Visible = false;
                        if (hScroll != null) hScroll.Visible = true;
                        break;
                    case System.Windows.Forms.ScrollBars.Vertical:
                        if (vScroll != null) vScroll.Visible = true;
                        if (hScroll != null) hScroll.Visible = false;
                        break;
                    case System.Windows.Forms.ScrollBars.None:
                        if (vScroll != null) vScroll.Visible = false;
                        if (hScroll != null) hScroll.Visible = false;
                        break;
                }
                // Repaints and relays out because the client area available to the grid changes
                // with the set of visible bars.
                Invalidate();
                resizeScrollbars(true);
            }
        }
        /// <summary>
        /// Width reserved for the vertical bar: the system scroll bar width when the mode includes
        /// a vertical bar, zero otherwise or while printing.
        /// </summary>
        internal int VerticalScrollBarWidth
        {
            get
            {
                switch (ScrollBars)
                {
                    case System.Windows.Forms.ScrollBars.Both:
                    case System.Windows.Forms.ScrollBars.Vertical:
                        return IsPrinting ? 0 : SystemInformation.VerticalScrollBarWidth;
                    default:
                        return 0;
                }
            }
        }
        /// <summary>
        /// Height reserved for the horizontal bar: the system scroll bar height when the mode
        /// includes a horizontal bar, zero otherwise or while printing.
        /// </summary>
        internal int HorizontalScrollBarHeight
        {
            get
            {
                switch (ScrollBars)
                {
                    case System.Windows.Forms.ScrollBars.Both:
                    case System.Windows.Forms.ScrollBars.Horizontal:
                        return IsPrinting ? 0 : SystemInformation.HorizontalScrollBarHeight;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Work is skipped until a window handle exists. An open editor is committed if possible
        /// and cancelled otherwise, because its bounds were computed for the old size. Resync then
        /// rebuilds the layout.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (IsHandleCreated)
            {
                resizeScrollbars(false);
                if (!CloseEditor(false))
                {
                    CloseEditor(true);
                }
                Resync(true);
            }
        }

        /// <summary>
        /// When the calendar becomes visible, the range is refreshed, the scroll bars are sized and
        /// initialised, and the layout is rebuilt, since resizeScrollbars does nothing while the
        /// control is hidden.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                OnMinMaxChange();
                resizeScrollbars(true);
                Resync(true);
            }
        }
        /// <summary>
        /// Focus cannot leave the calendar while the in-place editor refuses to close, for example
        /// when an Edited handler asks to continue editing.
        /// </summary>
        protected override void OnValidating(CancelEventArgs e)
        {
            if (!CloseEditor(false))
            {
                e.Cancel = true;
            }
            else
            {
                base.OnValidating(e);
            }
        }

        internal override void InvalidateControl()
        {
            Invalidate();
        }

        /// <summary>
        /// Raises the CreateControl event.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Scroll bars are sized once the control is created, because resizeScrollbars does
            // nothing before the control is visible.
            resizeScrollbars(true);
        }

        /// <summary>
        /// Time-grid views always work with at least one resource column; ResCount and
        /// ResVisibleCount treat zero resources as one.
        /// </summary>
        internal override bool AllowNoResources
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets a color of day hours containing work hours.
        /// </summary>
        [Description("Background color for workdays (Monday to Friday, 8:00...16:00)")]
        [DefaultValue(typeof(Color), "LemonChiffon")]
        [Category("Colors")]
        public Color WorkHourColor
        {
            get
            {
                return workHourColor;
            }
            set
            {
                if (workHourColor == value)
                {
                    return;
                }
                // The second work-hour colour follows the first only while it still equals the
                // darkened form of the old first colour. A second colour the user has set
                // explicitly is left untouched.
                if (CalendarTools.Dark(workHourColor) == workHourColorSecond)
                {
                    workHourColorSecond = CalendarTools.Dark(value);
                }
                workHourColor = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Gets or sets a second color of day hours containing work hours.
        /// </summary>
        [Category("Colors")]
        [DefaultValue(typeof(Color), "255, 255, 128")]
        [Description("Background color for workdays (Monday to Friday, 8:00...16:00)")]
        public Color WorkHourColorSecond
        {
            get
            {
                return workHourColorSecond;
            }
            set
            {
                if (workHourColorSecond == value)
                {
                    return;
                }
                workHourColorSecond = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets a color of not working hours.
        /// </summary>
        [DefaultValue(typeof(Color), "Khaki")]
        [Category("Colors")]
        [Description("Background color for free hours, outside workdays.")]
        public Color FreeHourColor
        {
            get
            {
                return freeHourColor;
            }
            set
            {
                if (freeHourColor == value)
                {
                    return;
                }
                freeHourColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets a color of day grid, Color.Gold by default.
        /// </summary>
        [DefaultValue(typeof(Color), "Gold")]
        [Category("Colors")]
        [Description("Color of day grid, lines separating the hours etc.")]
        public virtual Color LineColor
        {
            get
            {
                return lineColor;
            }
            set
            {
                if (lineColor == value)
                {
                    return;
                }
                lineColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Selected hours color.
        /// </summary>
        [DefaultValue(typeof(Color), "Highlight")]
        [Category("Colors")]
        [Description("Selected hours color")]
        public Color SelectedColor
        {
            get
            {
                return selectedColor;
            }
            set
            {
                if (selectedColor == value)
                {
                    return;
                }
                selectedColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the selected appointment color.
        /// </summary>
        [DefaultValue(typeof(Color), "HighlightText")]
        [Description("Selected appointments color.")]
        [Category("Colors")]
        public Color SelectedAppointmentColor
        {
            get
            {
                return selectedAppointmentColor;
            }
            set
            {
                if (selectedAppointmentColor == value)
                {
                    return;
                }
                selectedAppointmentColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the today and current time marker color.
        /// </summary>
        [Description("The today and current time marker color.")]
        [DefaultValue(typeof(Color), "DarkOrange")]
        [Category("Colors")]
        public Color TodayMarkerColor
        {
            get
            {
                return todayMarkerColor;
            }
            set
            {
                if (todayMarkerColor == value)
                {
                    return;
                }
                todayMarkerColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the coordinates of the upper-left corner of the control.
        /// </summary>
        [Description("Gets or sets the coordinates of the upper-left corner of the control relative to the upper-left corner of its container.")]
        [Category("Layout")]
        public new Point Location { get { return base.Location; } set { base.Location = value; } }
        /// <summary>
        /// A method called by a designer to determine whether to serialize
        /// the <c>Location</c> property into the designer.
        /// </summary>
        /// <include file='Common_Include.xml' path='CommonControlDocs/ShouldSerializePositionXYZ/*'/>
        /// <returns>true - to serialize the property</returns>
        public bool ShouldSerializeLocation() { return shouldSerialize(); }

        /// <summary>
        /// Gets or sets the name of the control.
        /// </summary>
        [Category("Design")]
        [Description("Gets or sets the name of the control.")]
        public new String Name { get { return base.Name; } set { base.Name = value; } }
        /// <summary>
        /// A method called by a designer to determine whether to serialize
        /// the <c>Name</c> property into the designer.
        /// </summary>
        /// <include file='Common_Include.xml' path='CommonControlDocs/ShouldSerializeName/*'/>
        /// <returns>true - to serialize the property</returns>
        public bool ShouldSerializeName() { return shouldSerialize(); }

        /// <summary>
        /// Gets or sets the height and width of the control.
        /// </summary>
        [Description("Gets or sets the height and width of the control.")]
        [Category("Layout")]
        public new Size Size { get { return base.Size; } set { base.Size = value; } }
        /// <summary>
        /// A method called by a designer to determine whether to serialize
        /// the <c>Size</c> property into the designer.
        /// </summary>
        /// <include file='Common_Include.xml' path='CommonControlDocs/ShouldSerializeSize/*'/>
        /// <returns>true - to serialize the property</returns>
        public bool ShouldSerializeSize() { return shouldSerialize(); }

        /// <summary>
        /// Gets or sets the tab order of the control within its container.
        /// </summary>
        [Description("Gets or sets the tab order of the control within its container.")]
        [Category("Behavior")]
        public new int TabIndex { get { return base.TabIndex; } set { base.TabIndex = value; } }
        /// <summary>
        /// A method called by a designer to determine whether to serialize
        /// the <c>TabIndex</c> property into the designer.
        /// </summary>
        /// <include file='Common_Include.xml' path='CommonControlDocs/ShouldSerializeTabIndex/*'/>
        /// <returns>true - to serialize the property</returns>
        public bool ShouldSerializeTabIndex() { return shouldSerialize(); }

        /// <summary>
        /// Gets or sets a value that indicates whether a server control is rendered as UI on the page.
        /// </summary>
        [Category("Behavior")]
        [Description("Gets or sets a value that indicates whether a server control is rendered as UI on the page.")]
        public new bool Visible { get { return base.Visible; } set { base.Visible = value; } }
        /// <summary>
        /// A method called by a designer to determine whether to serialize
        /// the <c>Visible</c> property into the designer.
        /// </summary>
        /// <returns>true - to serialize the property</returns>
        public bool ShouldSerializeVisible() { return shouldSerialize() && !Visible; }

        /// <summary>
        /// Sets the hour resolution, that is the resolution the hours are displayed with.
        /// </summary>
        [Description("Sets the hour resolution, that is the resolution the hours are displayed with.")]
        [DefaultValue(HoursResolutions.Half)]
        [Category("Appearance")]
        public virtual HoursResolutions HoursResolution
        {
            // Setting a new value fails with an exception unless allowResolution accepts it. The
            // base allowResolution refuses everything, so each derived view has to list its
            // supported resolutions.
            get
            {
                return hoursResolution;
            }
            set
            {
                if (value == hoursResolution)
                {
                    return;
                }
                if (!allowResolution(value))
                {
                    throw new ArgumentUnexpectedValueException("value");
                }
                hoursResolution = value;
                // The change event is raised first, then scroll ranges are recomputed for the new
                // cell size, then the layout is rebuilt.
                OnHoursResolutionChanged(EventArgs.Empty);
                initScrollBars();
                Resync(true);
            }
        }

        /// <summary>
        /// An event raized after the HoursResolution property change
        /// </summary>
        [Description("An event raized after the HoursResolution property change")]
        [Category("Property Changed")]
        public event System.EventHandler HoursResolutionChanged;
        /// <summary>
        /// Raises the HoursResolutionChanged event.
        /// </summary>
        /// <param name="args">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnHoursResolutionChanged(EventArgs args)
        {
            if (HoursResolutionChanged != null)
            {
                HoursResolutionChanged(this, args);
            }
        }
        /// <summary>
        /// Base answer for which resolutions a view supports; used by the HoursResolution setter
        /// and by the resolution context menu.
        /// </summary>
        internal virtual bool allowResolution(HoursResolutions hr)
        {
            return false;
        }

        /// <summary>
        /// Determines which days are holidays (do not contain working hours).
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(FreeDays.Weekend)]
        [Description("Determines which days are holidays (do not contain working hours).")]
        public FreeDays FreeDay
        {
            get
            {
                return freeDay;
            }
            set
            {
                if (freeDay == value)
                {
                    return;
                }
                freeDay = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Determines whether today's and current time marker should be visible.
        /// </summary>
        [DefaultValue(true)]
        [Category("Appearance")]
        [Description("Determines whether today's and current time marker should be visible.")]
        public bool TodayMarkerVisible
        {
            get
            {
                return todayMarkerVisible;
            }
            set
            {
                if (todayMarkerVisible == value)
                {
                    return;
                }
                todayMarkerVisible = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The first working hour within a day
        /// </summary>
        [DefaultValue(typeof(TimeSpan), "8:00")]
        [Category("Behavior")]
        [Description("The first working hour within a day")]
        public TimeSpan WorkHourBegin
        {
            get
            {
                return workHourBegin;
            }
            set
            {
                // The value is rounded down to a whole cell, so with 30-minute cells 8:10 becomes
                // 8:00. A later change of resolution does not round it again.
                value = round(value, false);
                if (workHourBegin == value)
                {
                    return;
                }
                workHourBegin = value;
                // Unlike WorkHourEnd, changing the start of work hours also re-initialises the
                // scroll bars.
                initScrollBars();
                Invalidate();
            }
        }
        /// <summary>
        /// The last working hour within a day
        /// </summary>
        [DefaultValue(typeof(TimeSpan), "16:00")]
        [Category("Behavior")]
        [Description("The last working hour within a day")]
        public TimeSpan WorkHourEnd
        {
            get
            {
                return workHourEnd;
            }
            set
            {
                // Rounded down to a whole cell in the same way as WorkHourBegin.
                value = round(value, false);
                if (workHourEnd == value)
                {
                    return;
                }
                workHourEnd = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Builds the request for the currently shown range and lets a parent RootCalendar adjust
        /// it. The RequestAppointments event is raised only when the previous request does not
        /// already contain the new one, so repaints and scrolls inside a range that was already
        /// loaded cost nothing. The returned args are either the new request or the one that was
        /// skipped.
        /// </summary>
        internal RequestAppointmentsEventArgs forceAppointments()
        {
            RequestAppointmentsEventArgs args = CreateRequestAppointmentsArgs();
            RootCalendar root = Parent as RootCalendar;
            if (root != null)
            {
                root.CheckRequestParams(args);
            }
            if (LastRequest != null && LastRequest.Contains(args))
            {
                return args;
            }
            LastRequest = args;
            OnRequestAppointments(args);
            return args;
        }
        internal abstract RequestAppointmentsEventArgs CreateRequestAppointmentsArgs();
        internal abstract bool IsSelectedAllDay(DateTime from, DateTime to);

        /// <summary>
        /// Checks whether the resourceIdx is in bounds of 0..Resources.Count.
        /// </summary>
        /// <param name="resourceIdx">A resource to check.</param>
        /// <param name="zeroValid">If true, resourceIdx = 0 is valid when Resources.Count == 0</param>
        /// <returns>true if the resource index is valid</returns>
        internal bool isValidResource(int resourceIdx, bool zeroValid)
        {
            // With zeroValid set and no resources defined, index 0 counts as the single implicit
            // column. Example: with 0 resources, (0, true) is true and (0, false) is false; with 3
            // resources, only 0, 1 and 2 are valid.
            return zeroValid && Resources.Count == 0 && resourceIdx == 0 ||
                0 <= resourceIdx && resourceIdx < Resources.Count;
        }
        /// <summary>
        /// At least one column, so layout arithmetic never divides by zero when no resources exist.
        /// </summary>
        internal int ResCount
        {
            get
            {
                return Math.Max(Resources.Count, 1);
            }
        }
        /// <summary>
        /// The same floor of one as ResCount, but counted over visible resources only.
        /// </summary>
        internal int ResVisibleCount
        {
            get
            {
                return Math.Max(Resources.Visible.Count, 1);
            }
        }

        /// <summary>
        /// Determines whether week numbers be visible and which day to appear on.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual FirstDayOfWeek ShowWeekNumbers
        {
            get
            {
                return showWeekNumbers;
            }
            set
            {
                // Week and two-week resolutions always show week numbers, so an attempt to hide
                // them there is ignored.
                if (HoursResolution == HoursResolutions.Week || HoursResolution == HoursResolutions.TwoWeeks)
                {
                    if (value == FirstDayOfWeek.Hidden)
                    {
                        return;
                    }
                }
                if (value == showWeekNumbers)
                {
                    return;
                }
                showWeekNumbers = value;
                // Resync is needed because showing or hiding the week column changes the layout,
                // not only the colours.
                Resync(true);
                Invalidate();
            }
        }
        /// <summary>
        /// Returns the first day of the week: the day named by the setting, or the current
        /// culture's first day when the setting is anything else, Hidden included.
        /// </summary>
        internal DayOfWeek getShowWeekNumbers()
        {
            switch (ShowWeekNumbers)
            {
                case FirstDayOfWeek.FirstSunday: return DayOfWeek.Sunday;
                case FirstDayOfWeek.FirstMonday: return DayOfWeek.Monday;
                default: return CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            }
        }
        /// <summary>
        /// Week start for dt according to the week-number setting; used by round for week and
        /// two-week resolutions.
        /// </summary>
        internal DateTime getFirstDate(DateTime dt)
        {
            return CalendarTools.GetFirstDate(dt, getShowWeekNumbers());
        }
        internal bool isWeekNumbers
        {
            get
            {
                return ShowWeekNumbers != FirstDayOfWeek.Hidden;
            }
        }

        /// <summary>
        /// Gets or sets a format string of how to display the week number column.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string WeekFormat
        {
            get
            {
                return weekFormat;
            }
            set
            {
                if (value == weekFormat)
                {
                    return;
                }
                weekFormat = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets a smallest time span displayed in day resolution.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public TimeSpan CellTimeSpan
        {
            get
            {
                return CalendarTools.CalcMinsResolution(HoursResolution);
            }
        }
        /// <summary>
        /// Snaps a time of day to whole cells using integer division on seconds. Example with
        /// 30-minute cells, so sec = 1800: 8:10 is 29400 s; rounding down gives 29400/1800 = 16
        /// cells, or 8:00; rounding up adds 1799, giving 31199/1800 = 17 cells, or 8:30. A value
        /// already on a boundary is unchanged either way.
        /// </summary>
        internal TimeSpan round(TimeSpan ts, bool up)
        {
            int sec = (int)CellTimeSpan.TotalSeconds;
            int inc = up ? sec - 1 : 0;
            return TimeSpan.FromSeconds(((int)ts.TotalSeconds + inc) / sec * sec);
        }
        /// <summary>
        /// Week and two-week resolutions snap to the start of the week. Rounding up then always
        /// adds a full week or two, even when dt is already at a week start, so Monday 00:00
        /// rounding up gives the following Monday.
        /// </summary>
        internal DateTime round(DateTime dt, bool up)
        {
            switch (HoursResolution)
            {
                case HoursResolutions.Week:
                    dt = getFirstDate(dt);
                    if (up)
                    {
                        dt = dt.AddDays(7);
                    }
                    return dt;
                case HoursResolutions.TwoWeeks:
                    dt = getFirstDate(dt);
                    if (up)
                    {
                        dt = dt.AddDays(2 * 7);
                    }
                    return dt;
            }

            int sec, inc;
            TimeSpan ts = CellTimeSpan;
            sec = (int)ts.TotalSeconds;
            inc = up ? sec - 1 : 0;
            // Other resolutions round only the time part and add it back to midnight, so the
            // result stays on the same date unless rounding up passes the end of the day.
            DateTime ndt = dt.Date;
            return ndt.AddSeconds((((int)dt.TimeOfDay.TotalSeconds + inc) / sec) * sec);
        }

        /// <summary>
        /// Half-open overlap test: ranges that only touch do not intersect. Example: 9:00-10:00 and
        /// 10:00-11:00 give false, while 9:00-10:00 and 9:30-11:00 give true.
        /// </summary>
        internal static bool intersected(DateTime afrom, DateTime ato, DateTime bfrom, DateTime bto)
        {
            return afrom < bto && bfrom < ato;
        }
        internal static bool intersected(DateTime aform, DateTime ato, Appointment ap)
        {
            return intersected(aform, ato, ap.dateStart, ap.dateStop);
        }

        internal abstract void checkSelected();
        /// <summary>
        /// Converts a changed single occurrence of a recurring series into a stored exception
        /// before the change is reported. On success ap is replaced by reference with the
        /// exception's appointment, so callers go on with the object that is actually kept.
        /// Appointments that are not occurrences pass through unchanged with true. False means a
        /// CreateReccurenceException handler cancelled and nothing was added.
        /// </summary>
        internal bool CheckReccurenceException(DateTime date, ref Appointment ap, AppointmentChangeReason reason)
        {
            if (ap.RecurrenceState == RecurrenceState.Occurrence)
            {
                // The exception is keyed by the calendar day of the given date, not by its time.
                ExceptionOfRecurrence exception = ap.Recurrence.CreateException(date.Date);
                if (reason == AppointmentChangeReason.Deleted)
                {
                    // A deletion only marks the exception as deleted; any other change copies the
                    // occurrence's new times and resource into the exception.
                    exception.Deleted = true;
                }
                else
                {
                    exception.Appointment.Start = ap.Start;
                    exception.Appointment.End = ap.End;
                    exception.Appointment.ResourceIndex = ap.ResourceIndex;
                }
                CreateReccurenceExceptionEventArgs args = new CreateReccurenceExceptionEventArgs(ap, exception, reason);
                OnCreateReccurenceException(args);
                if (args.Cancel)
                {
                    return false;
                }
                // The exception is added to the series only after the handlers have had a chance
                // to cancel it.
                ap.Recurrence.Exceptions.Add(exception);
                ap = exception.Appointment;
                if (ap != null)
                {
                    OnAppointmentChanged(new AppointmentEventArgs(
                        exception.Appointment, AppointmentChangeReason.CreateException, ProposalDbAction.AddNew));
                }
            }
            return true;
        }

        #endregion

        #region selection

        /// <summary>
        /// Gets or sets the first selected date.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime SelectedDateBegin
        {
            get
            {
                return selectedDateBegin;
            }
            set
            {
                if (selectedDateBegin == value)
                {
                    return;
                }
                selectedDateBegin = value;
                // Each setter raises SelectionChanged for its own change; updateSelection changes
                // begin, end and resource together with at most one event.
                OnSelectionChanged(AppointmentEventArgs.SelectionCalendarChange);
                Invalidate();
            }
        }
        /// <summary>
        /// Gets or sets the last selected date.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime SelectedDateEnd
        {
            get
            {
                return selectedDateEnd;
            }
            set
            {
                if (selectedDateEnd == value)
                {
                    return;
                }
                selectedDateEnd = value;
                OnSelectionChanged(AppointmentEventArgs.SelectionCalendarChange);
                Invalidate();
            }
        }
        /// <summary>
        /// Gets or sets an index of the selected resource.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedResource
        {
            get
            {
                return selectedResource;
            }
            set
            {
                if (selectedResource == value)
                {
                    return;
                }
                // With zeroValid false, any index fails when there are no resources, so assigning
                // a new value throws in that case.
                if (!isValidResource(value, false))
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                selectedResource = value;
                OnSelectionChanged(AppointmentEventArgs.SelectionCalendarChange);
                Invalidate();
            }
        }
        /// <summary>
        /// Central selection update for mouse and keyboard. The resource is clamped to the existing
        /// columns (with none, -1 becomes 0). A range that starts before MinDate or ends after
        /// MaxDate is ignored silently and leaves growEnd unchanged. SelectionChanged is raised
        /// only when ensureVisible is true, so silent callers can change the selection without the
        /// event.
        /// </summary>
        internal virtual void updateSelection(DateTime newDateBegin, DateTime newDateEnd, int newResource, bool withGrowEnd, bool ensureVisible)
        {
            if (newResource >= Resources.Count)
            {
                newResource = Resources.Count - 1;
            }
            if (newResource < 0)
            {
                newResource = 0;
            }
            if (newDateBegin < MinDate)
            {
                return;
            }
            if (newDateEnd > MaxDate)
            {
                return;
            }
            if (selectedDateBegin != newDateBegin || selectedDateEnd != newDateEnd ||
                selectedResource != newResource)
            {
                selectedDateBegin = newDateBegin;
                selectedDateEnd = newDateEnd;
                selectedResource = newResource;
                if (ensureVisible)
                {
                    OnSelectionChanged(AppointmentEventArgs.SelectionCalendarChange);
                }
                Invalidate();
            }
            growEnd = withGrowEnd;
            if (ensureVisible)
            {
                EnsureSelectionVisible();
            }
        }

        /// <summary>
        /// Moves a one-step selection forward from its end or backward from its start. Example with
        /// 30-minute steps and 9:00-10:00 selected: ts = +30 gives 10:00+30-30, so 10:00-10:30; ts
        /// = -30 gives 9:00-30, so 8:30-9:00.
        /// </summary>
        private void moveBy(TimeSpan ts, TimeSpan step, int resourceIdx)
        {
            DateTime date = ts > TimeSpan.Zero ?
                (SelectedDateEnd + ts - step) :
                (SelectedDateBegin + ts);
            updateSelection(date, date + step, resourceIdx, true, true);
        }
        private void moveTo(DateTime dt, TimeSpan step, int resourceIdx)
        {
            updateSelection(dt, dt + step, resourceIdx, true, true);
        }

        /// <summary>
        /// Grows or shrinks the selection at the growing end. When the change would make it empty
        /// or inverted, the growing end flips and the range is widened by |ts| on both sides.
        /// Example with growEnd and 9:00-9:30: ts = -30 gives 9:00-9:00, which flips to 8:30-9:30,
        /// and later shrinks move the begin instead.
        /// </summary>
        private void growBy(TimeSpan ts, int resourceIdx)
        {
            DateTime resultBegin = SelectedDateBegin,
                     resultEnd = SelectedDateEnd;
            bool resultGrowEnd = growEnd;
            if (growEnd)
            {
                resultEnd += ts;
            }
            else
            {
                resultBegin += ts;
            }
            if (resultBegin >= resultEnd)
            {
                resultGrowEnd = !resultGrowEnd;
                if (ts < TimeSpan.Zero)
                {
                    ts = -ts;
                }
                resultBegin -= ts;
                resultEnd += ts;
            }
            updateSelection(resultBegin, resultEnd, resourceIdx, resultGrowEnd, true);
        }
        /// <summary>
        /// Extends the growing end to the cell at dt. If that crosses the fixed end, the roles swap
        /// so that the anchor cell stays selected. Example with growEnd, 9:00-9:30, 30-minute step
        /// and dt 8:00: the end would be 8:30, so the range becomes 8:00 to 9:30 and the begin now
        /// grows.
        /// </summary>
        private void growTo(DateTime dt, TimeSpan step, int resourceIdx)
        {
            DateTime resultBegin = SelectedDateBegin,
                     resultEnd = SelectedDateEnd;
            bool resultGrowEnd = growEnd;
            if (growEnd)
            {
                resultEnd = dt + step;
            }
            else
            {
                resultBegin = dt;
            }
            if (resultBegin >= resultEnd)
            {
                resultGrowEnd = !resultGrowEnd;
                dt = resultEnd;
                resultEnd = resultBegin + step;
                resultBegin = dt - step;
            }
            updateSelection(resultBegin, resultEnd, resourceIdx, resultGrowEnd, true);
        }

        /// <summary>
        /// Keyboard entry point: grow by an offset when Shift is held, otherwise move a selection
        /// one cursor step long.
        /// </summary>
        internal void moveCursor(bool grow, TimeSpan ts, TimeSpan cursor, int resourceIdx)
        {
            if (grow)
            {
                growBy(ts, resourceIdx);
            }
            else
            {
                moveBy(ts, cursor, resourceIdx);
            }
        }
        /// <summary>
        /// Mouse entry point with an absolute target cell: grow to it when grow is set, otherwise
        /// select exactly the cell at dt.
        /// </summary>
        internal void moveCursor(bool grow, DateTime dt, TimeSpan cursor, int resourceIdx)
        {
            if (grow)
            {
                growTo(dt, cursor, resourceIdx);
            }
            else
            {
                moveTo(dt, cursor, resourceIdx);
            }
        }

        /// <summary>
        /// Ensures viewable area includes the specified date.
        /// </summary>
        /// <param name="date">The date to include within the viewable area.</param>
        public void EnsureVisible(DateTime date)
        {
            // DateTime.MinValue means no date, so nothing is scrolled.
            if (date != DateTime.MinValue)
            {
                EnsureVisible(date, date, SelectedResource);
            }
        }
        /// <summary>
        /// Ensures that the viewable area includes the current selection.
        /// </summary>
        /// <param name="resourceIdx">An index of resource to include within the viewable area.</param>
        public void EnsureVisible(int resourceIdx)
        {
            if (SelectedDateBegin != DateTime.MinValue && SelectedDateEnd != DateTime.MinValue)
            {
                EnsureVisible(SelectedDateBegin, SelectedDateEnd, resourceIdx);
            }
        }
        /// <summary>
        /// Ensures that the viewable area includes the current selection.
        /// </summary>
        public void EnsureSelectionVisible()
        {
            if (SelectedDateBegin != DateTime.MinValue && SelectedDateEnd != DateTime.MinValue)
            {
                EnsureVisible(SelectedDateBegin, SelectedDateEnd, SelectedResource);
            }
        }
        #endregion

        #region appointments & methods

        /// <summary>
        /// Gets or sets an currently focused appointment.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Appointment FocusedAppointment
        {
            // While in-place editing is allowed and an editor is open, the appointment being
            // edited wins over the first selected one, so keyboard actions apply to it.
            get
            {
                if (IsBehavior(BehaviorOptions.AllowTextEdit) && editAppointment != null)
                {
                    return editAppointment;
                }
                return Appointments.FirstSelected;
            }
        }

        /// <summary>
        /// Opens currently focused appointment for editing.Allows the recustance appointment to edit.
        /// </summary>
        /// <remarks>
        /// If recurrented appointment this method raise the 
        /// <see cref="OnReccurenceQuery"/> event.
        /// </remarks>
        public OpenedAppointment OpenAppointment()
        {
            // Opens the focused appointment for a dialog. For recurring appointments a
            // RecurrenceQuery handler, and MakeAnswers after it, decide whether the whole series
            // or just this occurrence is opened. An occurrence is turned into an exception that is
            // added to the series at once, and it is returned together with that exception. Null
            // means nothing is focused or the query was cancelled.
            Appointment ap = FocusedAppointment;
            if (ap == null)
            {
                return null;
            }
            ExceptionOfRecurrence exception = null;
            if (ap.RecurrenceState != RecurrenceState.NoRecurring)
            {
                RecurrenceQueryEventArgs args = new RecurrenceQueryEventArgs(PrivoTra.Calendars.RecurrenceQuery.Opening, new Appointment[] { ap });
                OnReccurenceQuery(args);
                if (args.Cancel)
                {
                    return null;
                }
                // Cancel is checked again because MakeAnswers can also cancel, after the event
                // handlers have run.
                args.MakeAnswers(this);
                if (args.Cancel)
                {
                    return null;
                }
                if (args.GetActions()[0] == RecurrenceActionFor.Series)
                {
                    ap = ap.Master;
                }
                if (ap.RecurrenceState == RecurrenceState.Occurrence)
                {
                    exception = ap.Recurrence.CreateException(ap.Start.Date);
                    ap = exception.Appointment;
                    ap.Recurrence.Exceptions.Add(exception);
                }
            }
            return new OpenedAppointment(ap, exception);
        }

        /// <summary>
        /// Lets a PaintAppointment handler draw the appointment itself. If it does not, the default
        /// drawing runs and reports whether the text fitted. Appointments whose text did not fit
        /// are remembered for Text-mode tooltips.
        /// </summary>
        internal void InvokePaintAppointment(PaintAppointmentEventArgs args)
        {
            OnPaintAppointment(args);
            if (!args.UserPaint)
            {
                args.TextFitted = DrawAppointment(args.Graphics, args.Appointment);
            }
            if (!args.TextFitted)
            {
                noFittedAps.Add(args.Appointment);
            }
        }
        /// <summary>
        /// Draws the appointment.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="ap">An appointment to draw.</param>
        public bool DrawAppointment(Graphics graphics, Appointment ap)
        {
            return DrawAppointment(graphics, ap, DrawAppointmentPart.All);
        }
        /// <summary>
        /// Draws the appointment.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="ap">An appointment to draw.</param>
        /// <param name="part">The part of an appointment to draw</param>
        public abstract bool DrawAppointment(Graphics graphics, Appointment ap, DrawAppointmentPart part);

        /// <summary>
        /// Hits the appointment to pixel.
        /// </summary>
        /// <param name="pt">Pixel to hit test.</param>
        /// <returns>Hitted appointment or null if nothing hitted.</returns>
        public virtual Appointment HitAppointmentTest(Point pt)
        {
            // The first occurrence whose rectangles contain the point wins, so when appointments
            // overlap, the one that comes earlier in AppointmentOccurrences is hit.
            foreach (Appointment ap in AppointmentOccurrences)
            {
                foreach (Rectangle rt in GetAppointmentRectangles(ap))
                {
                    if (rt.Contains(pt))
                    {
                        return ap;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Gets fragments for the appointment which must to draw.
        /// </summary>
        /// <param name="ap">Appointment for processing.</param>
        /// <returns>Enumerator of fragments.</returns>
        public IEnumerable<Rectangle> GetAppointmentRectangles(Appointment ap)
        {
            return GetAppointmentRectangles(ap, false);
        }
        /// <summary>
        /// Gets text region of appointment fragments for the appointment which 
        /// must to draw.
        /// </summary>
        /// <param name="ap">Appointment for processing.</param>
        /// <returns>Region for appointment text output.</returns>
        public abstract Rectangle GetAppointmentTextRectangle(Appointment ap);
        /// <summary>
        /// Gets fragments for the appointment which must be to drawn.
        /// </summary>
        /// <param name="ap">Appointment for processing.</param>
        /// <param name="onlyTextRegion">True if calculate rectangle for inplace editing.</param>
        /// <returns>Enumerator of fragments.</returns>
        public abstract IEnumerable<Rectangle> GetAppointmentRectangles(Appointment ap, bool onlyTextRegion);
        /// <summary>
        /// Hits the resource to pixel.
        /// </summary>
        /// <param name="pt">Pixel to hit test.</param>
        /// <returns>Hitted resource index or -1 if nothing hitted.</returns>
        public abstract int HitResourceTest(Point pt);
        /// <summary>
        /// Hits the DateTime to pixel.
        /// </summary>
        /// <param name="pt">Pixel to hit test.</param>
        /// <returns>Hitted DateTime or DateTime.MinValue if not in area hit.</returns>
        public abstract DateTime HitDateTimeTest(Point pt);

        /// <summary>
        /// Only the first override saves the previous cursor, so repeated overrides still restore
        /// the cursor that was set before any of them.
        /// </summary>
        private void setCursor(Cursor cursor)
        {
            if (saveCursor == null)
            {
                saveCursor = Cursor;
            }
            Cursor = cursor;
        }

        /// <summary>
        /// For dropping process.
        /// Checks whether the appointment can be placed in the new place.
        /// </summary>
        public bool CheckValidDrop(Appointment ap)
        {
            // A drop is refused on a resource index that does not exist, where index 0 is allowed
            // when there are no resources, and on a resource marked ForceEmpty.
            if (!isValidResource(ap.ResourceIndex, true))
            {
                return false;
            }
            if (Resources.Count > 0 && Resources[ap.ResourceIndex].ForceEmpty)
            {
                return false;
            }
            // Unless overlaps are allowed, every appointment of the linked chain is compared with
            // the periods GeneratePeriods yields for it, on the same resource or on the single
            // implicit column. Any overlap makes the drop invalid.
            if (!IsBehavior(BehaviorOptions.AllowOverlaps))
            {
                foreach (Appointment testAp in ap.Linked)
                {
                    foreach (Period period in GeneratePeriods(testAp))
                    {
                        if (Resources.Count == 0 || testAp.ResourceIndex == period.ResourceIndex)
                        {
                            if (intersected(period.Start, period.End, testAp))
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }
        #endregion

        #region mouse handling

        internal abstract AppRegion HitAppointmentRegion(Appointment ap, Point pt);
        /// <summary>
        /// Which part of an appointment a point falls on: the body, the drag marker, or the start
        /// or end margin used for resizing.
        /// </summary>
        internal enum AppRegion
        {
            None,
            Content,
            Marker,
            BeginMargin,
            EndMargin
        }

        internal abstract void invokeClick(System.Windows.Forms.MouseEventArgs e);

        /// <summary>
        /// A click on an appointment raises AppointmentClick, which may show the appointment menu;
        /// a click on empty grid goes to the derived view's invokeClick.
        /// </summary>
        protected override void OnMouseClick(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseClick(e);
            Appointment ap = HitAppointmentTest(e.Location);
            if (ap != null)
            {
                OnAppointmentClick(new AppointmentClickEventArgs(ap, this, e));
            }
            else
            {
                invokeClick(e);
            }
        }

        protected override void OnMouseDoubleClick(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            Appointment ap = HitAppointmentTest(e.Location);
            if (ap != null)
            {
                OnAppointmentClick(new AppointmentClickEventArgs(ap, this, e));
            }
            else
            {
                invokeClick(e);
            }
        }

        /// <summary>
        /// Runs an appointment drag inside or between calendars. It moves the whole linked chain
        /// together, keeping durations and the gaps between its parts, and switches between moving
        /// the originals and moving clones when copying. It can put everything back where it
        /// started.
        /// </summary>
        private class DragDropHandler : MouseHandler
        {
            internal readonly Appointment Base;
            /// <summary>
            /// Offset from the appointment's start to the point where it was grabbed, so the grab
            /// point stays under the cursor; zero for drags that started outside.
            /// </summary>
            internal readonly TimeSpan Delta;
            /// <summary>
            /// Start of the first appointment in the linked chain, used to shift the chain as a
            /// unit and as the date for a recurrence exception on drop.
            /// </summary>
            internal readonly DateTime dateZero;
            internal readonly DateTime saveBegin;
            internal readonly bool saveAllDay;
            internal readonly int saveResource;
            internal readonly int thisIdx;
            /// <summary>
            /// Position of the chain's master in the home calendar's collection, so that moving the
            /// chain back puts it where it was.
            /// </summary>
            internal readonly int firstIdx;
            /// <summary>
            /// Appointments that currently follow the cursor: the original chain, or its clones
            /// while copying.
            /// </summary>
            internal List<Appointment> Changes;
            internal BaseCalendar enteredCalendar;
            /// <summary>
            /// True when the drag started outside this library's handlers; such a drag is always
            /// treated as a copy.
            /// </summary>
            internal readonly bool Outer;
            /// <summary>
            /// False while the current position is refused; the chain is then painted as ghosts,
            /// and a drop restores it.
            /// </summary>
            internal bool Valid = true;

            public DragDropHandler(BaseCalendar calendar, Appointment ap, TimeSpan delta, bool outer)
                : base(calendar)
            {
                Base = ap;
                Changes = new List<Appointment>(ap.Linked);
                Delta = delta;
                Outer = outer;
                dateZero = Changes[0].Start;
                firstIdx = calendar.Appointments.IndexOf(Changes[0].Master);
                thisIdx = Changes.IndexOf(Base);
                enteredCalendar = calendar;
                saveBegin = ap.Start;
                saveAllDay = ap.AllDayEvent;
                saveResource = ap.ResourceIndex;
            }
            /// <summary>
            /// The appointment in Changes at the grabbed one's position, which is the clone of it
            /// while copying.
            /// </summary>
            internal Appointment Appointment
            {
                get
                {
                    return Changes[thisIdx];
                }
            }

            /// <summary>
            /// Converts a hovered time into the start of the grabbed appointment by removing the
            /// grab offset; GetEnd adds that appointment's duration.
            /// </summary>
            public DateTime GetBegin(DateTime dt)
            {
                return dt - Delta;
            }
            public DateTime GetEnd(DateTime dt)
            {
                Appointment ap = Appointment;
                return dt - Delta + (ap.End - ap.Start);
            }

            /// <summary>
            /// Runs on every copy DragOver but clones only once, while Changes still holds the
            /// originals. The clones go into the entered calendar, the originals are moved home and
            /// restored, and from then on the clones are the ones that move.
            /// </summary>
            public void Clone()
            {
                if ((object)Base != (object)Appointment)
                {
                    return;			// clone only first time
                }
                List<Appointment> newChanges = new List<Appointment>(Changes.Count);
                foreach (Appointment ap in Changes)
                {
                    newChanges.Add(ap.Clone());
                }
                enteredCalendar.Appointments.AddRange(newChanges);
                moveToCalendar(calendar);
                Restore();
                Changes = newChanges;
            }
            /// <summary>
            /// Leaves copy mode: any clones are removed from their collection and Changes goes back
            /// to the original chain, which is then moved into the entered calendar.
            /// </summary>
            public void UndoClone()
            {
                if ((object)Base != (object)Appointment)
                {
                    foreach (Appointment ap in Changes)
                    {
                        ap.coll.Remove(ap);
                    }
                    Changes = new List<Appointment>(Base.Linked);
                }
                moveToCalendar(enteredCalendar);
            }

            /// <summary>
            /// If the chain sits in another calendar, all its parts are removed and inserted
            /// together: at firstIdx when returning home, or at the end of the target's collection
            /// otherwise.
            /// </summary>
            private void moveToCalendar(BaseCalendar cal)
            {
                if (Appointment.coll != null && Appointment.coll.calendar != cal)
                {
                    foreach (Appointment ap in Changes)
                    {
                        ap.coll.Remove(ap);
                    }
                    int idx = calendar == cal ? firstIdx : cal.Appointments.Count;
                    foreach (Appointment ap in Changes)
                    {
                        cal.Appointments.Insert(idx++, ap);
                    }
                }
            }

            public void Restore()
            {
                // Puts the chain back at its saved start and resource, adding Delta because Move
                // subtracts it again when the day mode is unchanged.
                Move(saveAllDay ? saveBegin : saveBegin + Delta, saveAllDay);
                Move(saveResource);
            }
            /// <summary>
            /// Lays the chain out starting from a hovered time. Example: A 9:00-10:00 and B
            /// 11:00-12:00, B grabbed at 11:15, so Delta is 15 minutes. Hovering at 14:15 gives dt
            /// = 14:00, shifted by dateZero - saveBegin to 12:00. A becomes 12:00-13:00 and B keeps
            /// its one-hour gap, becoming 14:00-15:00.
            /// </summary>
            public void Move(DateTime dt, bool allDay)
            {
                RootCalendar root = Appointment.coll == null ? null : Appointment.coll.calendar.ParentCalendar;
                // The grab offset is removed only when the all-day state is unchanged and the
                // target calendar is of the same view type, where times correspond directly.
                if (saveAllDay == allDay && root != null && root.GetType() == calendar.GetType())
                {
                    dt -= Delta;
                }
                dt += dateZero - saveBegin;
                DateTime lastEnd = DateTime.MinValue;
                foreach (Appointment ap in Changes)
                {
                    if (lastEnd != DateTime.MinValue)
                    {
                        // Each gap is measured from the old end of the previous part, captured
                        // before that part moved, so the original spacing is kept.
                        dt += ap.dateStart - lastEnd;
                    }
                    lastEnd = ap.dateStop;
                    TimeSpan ts = ap.End - ap.Start;
                    ap.Move(dt, dt + ts, allDay);
                    dt += ts;
                    // In all-day mode, each following part starts one day after the previous
                    // part's end.
                    if (allDay)
                    {
                        dt = dt.AddDays(1);
                    }
                }
            }
            /// <summary>
            /// Only the grabbed appointment changes resource, and only when DenyResourceChange is
            /// not set.
            /// </summary>
            public void Move(int resourceIndex)
            {
                if (!calendar.IsBehavior(BehaviorOptions.DenyResourceChange))
                {
                    Appointment.ResourceIndex = resourceIndex;
                }
            }

            /// <summary>
            /// Returns true only on a real change, so callers repaint only then. Invalid states
            /// turn the whole chain into ghosts.
            /// </summary>
            public bool SetValid(bool valid)
            {
                if (Valid == valid)
                    return false;

                Valid = valid;
                foreach (Appointment ap in Changes)
                {
                    ap.isGhost = !Valid;
                }
                return true;
            }

            /// <summary>
            /// While the position is invalid, the No cursor replaces the default drag cursors.
            /// </summary>
            public override void GiveFeedback(GiveFeedbackEventArgs gfbevent)
            {
                if (!Valid)
                {
                    gfbevent.UseDefaultCursors = false;
                    calendar.setCursor(Cursors.No);
                }
            }

            public override void DragOver(Point pt, DragEventArgs drgevent)
            {
                Point pt2 = pt;
                bool valid = enteredCalendar.recalcPointOnDrag(ref pt2);
                // Clearing canEip makes sure a drag never ends in the in-place editor.
                calendar.canEip = null;
                // A drag counts as a copy when bit 8 of the key state is set or the drag started
                // outside; it is re-evaluated on each DragOver, so changing the key mid-drag
                // switches between moving and copying.
                bool copy = (drgevent.KeyState & 8) != 0 || Outer;
                drgevent.Effect = copy ? DragDropEffects.Copy : DragDropEffects.Move;
                if (copy)
                {
                    Clone();
                }
                else
                {
                    UndoClone();
                }
                // Time and resource are tested separately, so a point outside the time area can
                // still change the resource, and a point outside the resource area can still
                // change the time.
                DateTime dt = enteredCalendar.HitDateTimeTest(pt);
                if (dt != DateTime.MinValue)
                {
                    Move(dt, enteredCalendar.recalcAllDayOnDrag(pt, Appointment));
                }
                int res = enteredCalendar.HitResourceTest(pt);
                if (enteredCalendar.isValidResource(res, true))
                {
                    Move(res);
                }
                foreach (Appointment ap in Changes)
                {
                    if (!enteredCalendar.isValidResource(ap.ResourceIndex, true))
                    {
                        valid = false;
                        break;
                    }
                }
                // Validity builds up in order: the point adjustment, resource indexes of every
                // part, CheckValidDrop, and finally the QueryAppointmentDrag handlers, which get
                // the last word.
                if (valid)
                {
                    QueryAppointmentDragEventArgs args = new QueryAppointmentDragEventArgs(
                        Appointment, enteredCalendar.CheckValidDrop(Appointment), copy, saveResource, saveBegin);
                    enteredCalendar.OnQueryAppointmentDrag(args);
                    valid = args.Valid;
                }
                if (SetValid(valid))
                {
                    enteredCalendar.Invalidate();
                }
            }

            public override void DragDrop(DragEventArgs drgevent)
            {
                // SetValid(true) returns false only when the last position was valid, so the drop
                // is committed. When the position was invalid it clears the ghosts, returns true,
                // and the code below restores the chain.
                if (!SetValid(true))
                {
                    Appointment ap = Appointment;
                    // Dropping a recurring occurrence records it as an exception dated by the
                    // chain's original first start. If a handler cancels that, the drop falls
                    // through to the restore.
                    if (enteredCalendar.CheckReccurenceException(dateZero, ref ap, AppointmentChangeReason.DragDrop))
                    {
                        // Moved originals are reported as updates and dropped clones as new rows.
                        enteredCalendar.OnAppointmentChanged(new AppointmentEventArgs(ap,
                            AppointmentChangeReason.DragDrop, Base == Appointment ? ProposalDbAction.Update : ProposalDbAction.AddNew));
                        // The dropped appointment is merged with a neighbour it now touches on
                        // either side.
                        enteredCalendar.merge(ap, true);
                        enteredCalendar.merge(ap, false);
                        return;
                    }
                }
                // On a refused drop, clones are removed and the originals go back home to their
                // saved place.
                enteredCalendar = calendar;
                UndoClone();
                Restore();
            }

            public override void DragEnter(BaseCalendar enteredCal)
            {
                enteredCalendar = enteredCal;
            }

            public override void DragLeave()
            {
                enteredCalendar = calendar;
                UndoClone();
                Restore();
            }
        }

        /// <summary>
        /// Resizes an appointment by dragging its start or end edge, moving the other linked parts
        /// according to GrowMode. The handler is itself the drag data, so OnDragEnter finds it by
        /// type.
        /// </summary>
        internal class GrowAppointmentHandler : MouseHandler
        {
            internal readonly Appointment Appointment;
            /// <summary>
            /// Original position of the dragged edge, used by Restore.
            /// </summary>
            internal readonly DateTime Start;
            /// <summary>
            /// Original start, used as the date for a recurrence exception on drop.
            /// </summary>
            internal readonly DateTime DateZero;

            internal readonly bool Begin;
            internal bool Valid = true;

            public GrowAppointmentHandler(BaseCalendar calendar, Appointment ap, bool begin)
                : base(calendar)
            {
                Appointment = ap;
                Begin = begin;
                DateZero = ap.Start;
                Start = begin ? ap.Start : ap.End;
            }

            /// <summary>
            /// Moves the edge back to its original position with a zero step.
            /// </summary>
            public void Restore()
            {
                GrowTo(Start, TimeSpan.Zero);
            }

            /// <summary>
            /// Moves the dragged edge to the cell at dt. With step set to one cell, the end edge
            /// covers the whole hovered cell. All-day appointments use a zero step because their
            /// dates are whole days.
            /// </summary>
            public void GrowTo(DateTime dt, TimeSpan step)
            {
                if (Appointment.AllDayEvent)
                {
                    step = TimeSpan.Zero;
                }
                if (Begin)
                {
                    // The start edge never moves past the end.
                    if (Appointment.End >= dt)
                    {
                        // Except in ProjectWithSpace mode, the previous linked part limits how far
                        // the start can move back. dt is clamped so the previous part keeps at
                        // least one step plus the current gap.
                        if (calendar.GrowMode != PrivoTra.Calendars.GrowMode.ProjectWithSpace)
                        {
                            Appointment prevAp = Appointment.PreviousLinked;
                            if (prevAp != null)
                            {
                                TimeSpan ts = Appointment.Start - prevAp.End;
                                if (dt < prevAp.Start + step + ts)
                                {
                                    dt = prevAp.Start + step + ts;
                                }
                                // In ProjectWithSpaceIncreasable, a start before the previous
                                // part's end is refused. In other modes the previous part's end
                                // follows the new start with the same gap, and the move is refused
                                // if that part would shrink to nothing.
                                if (calendar.GrowMode == PrivoTra.Calendars.GrowMode.ProjectWithSpaceIncreasable)
                                {
                                    if (dt < prevAp.End)
                                    {
                                        return;
                                    }
                                }
                                else
                                {
                                    if (prevAp.Start >= dt - ts)
                                    {
                                        return;
                                    }
                                    prevAp.End = dt - ts;
                                }
                            }
                        }
                        // Standard mode just sets the new start. Project modes shift this part and
                        // every later linked part by the same offset, keeping their durations and
                        // gaps, so the chain moves as a block.
                        if (calendar.GrowMode == PrivoTra.Calendars.GrowMode.Standard)
                        {
                            Appointment.Start = dt;
                        }
                        else
                        {
                            List<Appointment> changes = new List<Appointment>(Appointment.Linked);
                            DateTime lastEnd = DateTime.MinValue;
                            for (int idx = changes.IndexOf(Appointment); idx < changes.Count; idx++)
                            {
                                Appointment ap = changes[idx];
                                if (lastEnd != DateTime.MinValue)
                                {
                                    dt += ap.dateStart - lastEnd;
                                }
                                lastEnd = ap.dateStop;
                                TimeSpan ts = ap.End - ap.Start;
                                ap.Move(dt, dt + ts, ap.AllDayEvent);
                                dt = ap.End;
                            }
                        }
                    }
                }
                else
                {
                    // The end covers the hovered cell. Example with 30-minute cells: hovering
                    // 10:00 makes the end 10:30.
                    dt += step;
                    if (Appointment.Start <= dt)
                    {
                        // In Standard mode the next linked part's start follows the new end with
                        // the same gap, and the end is clamped so that part keeps at least one
                        // step. Example: a gap of 0, next part 10:30-12:00, step 30 minutes: the
                        // end can go at most to 11:30.
                        if (calendar.GrowMode == PrivoTra.Calendars.GrowMode.Standard)
                        {
                            Appointment nextAp = Appointment.NextLinked;
                            if (nextAp != null)
                            {
                                TimeSpan ts = nextAp.Start - Appointment.End;
                                if (dt > nextAp.End - step - ts)
                                {
                                    dt = nextAp.End - step - ts;
                                }
                                nextAp.Start = dt + ts;
                            }
                        }
                        else
                        {
                            // Project modes move every later linked part to start after the new
                            // end with its original gap, keeping its duration.
                            DateTime ndt = dt;
                            List<Appointment> changes = new List<Appointment>(Appointment.Linked);
                            DateTime prevEnd = Appointment.dateStop;
                            for (int idx = changes.IndexOf(Appointment) + 1; idx < changes.Count; idx++)
                            {
                                Appointment ap = changes[idx];
                                ndt += ap.dateStart - prevEnd;
                                prevEnd = ap.dateStop;
                                TimeSpan ts = ap.End - ap.Start;
                                ap.Move(ndt, ndt + ts, ap.AllDayEvent);
                                ndt = ap.End;
                            }
                        }
                        Appointment.End = dt;
                    }
                }
            }

            /// <summary>
            /// Same rule as DragDropHandler.SetValid, applied to every linked part.
            /// </summary>
            public bool SetValid(bool valid)
            {
                if (valid == Valid)
                {
                    return false;
                }
                Valid = valid;
                foreach (Appointment ap in Appointment.Linked)
                {
                    ap.isGhost = !Valid;
                }
                return true;
            }

            /// <summary>
            /// Default cursors are always replaced: the No cursor while invalid, otherwise the
            /// resize cursor the derived view gives for the appointment.
            /// </summary>
            public override void GiveFeedback(GiveFeedbackEventArgs gfbevent)
            {
                gfbevent.UseDefaultCursors = false;
                if (!Valid)
                {
                    calendar.setCursor(Cursors.No);
                }
                else
                {
                    calendar.setCursor(calendar.getCursorAppearance(Point.Empty, Appointment));
                }
            }

            public override void DragOver(Point pt, DragEventArgs drgevent)
            {
                Point pt2 = pt;
                // Here the point adjusted by recalcPointOnDrag is the one used for the hit test.
                bool valid = calendar.recalcPointOnDrag(ref pt2);
                DateTime dt = calendar.HitDateTimeTest(pt2);
                if (dt != DateTime.MinValue)
                {
                    drgevent.Effect = drgevent.AllowedEffect;
                    GrowTo(dt, calendar.CellTimeSpan);
                    if (valid)
                    {
                        // The original edge (for a start drag) or the current start is passed so
                        // that handlers can compare the proposed state with the old one.
                        QueryAppointmentDragEventArgs args = new QueryAppointmentDragEventArgs(
                            Appointment, calendar.CheckValidDrop(Appointment), false,
                            Appointment.ResourceIndex, Begin ? Start : Appointment.Start);
                        calendar.OnQueryAppointmentDrag(args);
                        valid = args.Valid;
                    }
                    if (SetValid(valid))
                    {
                        calendar.Invalidate();
                    }
                }
            }

            public override void DragDrop(DragEventArgs drgevent)
            {
                // The commit and restore logic is the same as in DragDropHandler.DragDrop: a valid
                // drop creates a recurrence exception if needed, reports Grow, and merges at the
                // dragged edge.
                if (!SetValid(true))
                {
                    Appointment ap = Appointment;
                    if (calendar.CheckReccurenceException(DateZero, ref ap, AppointmentChangeReason.Grow))
                    {
                        calendar.OnAppointmentChanged(new AppointmentEventArgs(
                            ap, AppointmentChangeReason.Grow, ProposalDbAction.Update));
                        calendar.merge(ap, Begin);
                        return;
                    }
                }
                Restore();
            }

            public override void DragLeave()
            {
                Restore();
            }
        }

        /// <summary>
        /// Base for objects that own a mouse gesture in progress. The calendar forwards mouse and
        /// drag events to the current handler; each hook does nothing unless overridden.
        /// </summary>
        internal abstract class MouseHandler
        {
            internal readonly BaseCalendar calendar;
            public MouseHandler(BaseCalendar calendar)
            {
                this.calendar = calendar;
            }
            public virtual void GiveFeedback(GiveFeedbackEventArgs gfbevent)
            {
            }
            public virtual void DragOver(Point pt, DragEventArgs drgevent)
            {
            }
            public virtual void DragDrop(DragEventArgs drgevent)
            {
            }
            public virtual void DragEnter(BaseCalendar enteredCal)
            {
            }
            public virtual void DragLeave()
            {
            }
            public virtual void MouseMove(System.Windows.Forms.MouseEventArgs e)
            {
            }
            public virtual void MouseUp(System.Windows.Forms.MouseEventArgs e)
            {
            }
        }
        /// <summary>
        /// Waits after a press on an appointment's body to see whether the user drags or clicks.
        /// Moving more than 3 pixels in either axis with the left button down starts a real drag. A
        /// release opens the in-place editor at the later of the release and the one-second timer.
        /// </summary>
        private class DelayDragHandler : MouseHandler
        {
            const int deltaDrag = 3;
            private readonly Point mouseDownPoint;
            private readonly DataObject dataObject;
            private readonly System.Windows.Forms.Timer timer;
            private bool isUp;

            public DelayDragHandler(BaseCalendar calendar, System.Windows.Forms.MouseEventArgs e, DataObject data)
                : base(calendar)
            {
                mouseDownPoint = new Point(e.X, e.Y);
                dataObject = data;

                timer = new System.Windows.Forms.Timer();
                timer.Interval = 1000;
                timer.Tick += timer_Tick;
                timer.Start();
            }
            public override void MouseMove(System.Windows.Forms.MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left)
                {
                    Point pt = mouseDownPoint;
                    // The drag starts only when the offset exceeds the threshold on at least one
                    // axis. Example: from (100,100), a move to (103,102) does not start it and
                    // (104,100) does.
                    if (Math.Abs(pt.X - e.X) > deltaDrag || Math.Abs(mouseDownPoint.Y - e.Y) > deltaDrag)
                    {
                        calendar.DoDragDrop(
                            dataObject,
                            DragDropEffects.Copy | DragDropEffects.Move);
                    }
                }
            }
            public override void MouseUp(System.Windows.Forms.MouseEventArgs e)
            {
                isUp = true;
                base.MouseUp(e);
                // If the timer has already fired, the release opens the editor at once; otherwise
                // timer_Tick does it when it fires.
                if (!timer.Enabled)
                {
                    edit();
                    calendar.mouseHandler = null;
                }
            }
            void timer_Tick(object sender, EventArgs e)
            {
                timer.Stop();
                // Editing happens only if this handler is still current. A drag that has started
                // replaces mouseHandler in OnDragEnter, so it never turns into an edit.
                if (calendar.mouseHandler == this && isUp)
                {
                    edit();
                }
                if (calendar.mouseHandler == this)
                {
                    calendar.mouseHandler = null;
                }
            }
            private void edit()
            {
                // Editing starts only when text editing is allowed, the pressed body belongs to
                // this calendar, and exactly one appointment is selected, so a Ctrl or Shift click
                // that selected several does not open the editor.
                if (calendar.IsBehavior(BehaviorOptions.AllowTextEdit) &&
                    calendar.canEip != null && calendar.canEip.coll == calendar.Appointments && calendar.Appointments.SelectedCount == 1)
                {
                    calendar.startEdit(calendar.canEip);
                }
            }
        }

        /// <summary>
        /// The gesture in progress; null when none. It is reset on every mouse press and cleared
        /// after a drop or a drag leave.
        /// </summary>
        internal MouseHandler mouseHandler;

        /// <summary>
        /// Only the left button acts, and only when any open editor can be closed first. On an
        /// appointment, the press selects it (Ctrl or Shift toggle it instead) and collapses the
        /// time selection. The hit region decides among delayed drag, split then drag, and start or
        /// end resize. On empty grid, the press selects cells, and a double click adds an
        /// appointment or raises Default.
        /// </summary>
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown(e);
            mouseHandler = null;
            Point pt = new Point(e.X, e.Y);
            if (e.Button == System.Windows.Forms.MouseButtons.Left && CloseEditor(false))
            {
                Appointment ap = HitAppointmentTest(pt);
                if (ap != null)
                {
                    AppRegion ar = HitAppointmentRegion(ap, pt);
                    canEip = ar == AppRegion.Content ? ap : null;
                    if ((ModifierKeys & (Keys.Control | Keys.Shift)) == 0)
                    {
                        Appointments.UnselectAll();
                        ap.Selected = true;
                    }
                    else
                    {
                        ap.Selected = !ap.Selected;
                    }
                    // A press on an appointment collapses the time selection, so appointment and
                    // cell selection are not both active.
                    SelectedDateEnd = SelectedDateBegin;
                    switch (ar)
                    {
                        case AppRegion.Content:
                        case AppRegion.Marker:
                            DateTime dt = HitDateTimeTest(pt);
                            // In split mode, a press strictly inside a non-recurring appointment
                            // splits it there. The drag then continues with the part that
                            // InvokeSplitAppointment returns, which is the later half in default
                            // handling. All-day appointments split at the start of a day.
                            if (SplitMode && ap.dateStart < dt && dt < ap.dateStop && ap.RecurrenceState == RecurrenceState.NoRecurring)
                            {
                                DateTime sdt = ap.AllDayEvent ? dt.Date : dt;
                                SplitAppointmentEventArgs args = new SplitAppointmentEventArgs(ap, sdt);
                                InvokeSplitAppointment(args);
                                ap = args.DragAppointment;
                            }
                            if (ap != null && IsBehavior(BehaviorOptions.AllowAppointmentDrag))
                            {
                                DataObject data = new DataObject();
                                // The data carries both the internal handler, for calendars of
                                // this library, and the appointment itself, for other targets,
                                // which create an outer copy handler from it.
                                data.SetData(new DragDropHandler(this, ap, dt - ap.dateStart, false));
                                data.SetData(ap);
                                mouseHandler = new DelayDragHandler(this, e, data);
                            }
                            break;

                        case AppRegion.BeginMargin:
                            if (IsBehavior(BehaviorOptions.AllowStartChange))
                            {
                                mouseHandler = new GrowAppointmentHandler(this, ap, true);
                                // DoDragDrop blocks until the resize ends; the handler is the drag
                                // data, and OnDragEnter finds it by its type.
                                DoDragDrop(mouseHandler, DragDropEffects.All);
                            }
                            break;
                        case AppRegion.EndMargin:
                            if (IsBehavior(BehaviorOptions.AllowEndChange))
                            {
                                mouseHandler = new GrowAppointmentHandler(this, ap, false);
                                DoDragDrop(mouseHandler, DragDropEffects.All);
                            }
                            break;
                    }
                    // A double click drops any pending gesture and raises Default.
                    if (e.Clicks > 1)
                    {
                        mouseHandler = null;
                        OnDefault(EventArgs.Empty);
                    }
                }
                else
                {
                    checkSelected();
                    mouseClick(e, (ModifierKeys & Keys.Shift) != 0);
                    if(e.Clicks > 1)
                    {
                        // A double click on empty grid first tries to add an appointment for the
                        // selection; Default is raised only if that is not allowed or does not
                        // happen.
                        if (IsBehavior(BehaviorOptions.AllowAddNew) && AddNew(null))
                        {
                            return;
                        }
                        OnDefault(EventArgs.Empty);
                    }
                }
            }
        }

        internal abstract void mouseClick(System.Windows.Forms.MouseEventArgs e, bool grow);
        /// <summary>
        /// Derived views may adjust the point during a drag and return false to mark the position
        /// invalid; the base accepts every point unchanged.
        /// </summary>
        internal virtual bool recalcPointOnDrag(ref Point pt)
        {
            return true;
        }
        /// <summary>
        /// Derived views decide whether a drop at this point makes the appointment all-day; the
        /// base keeps its current state.
        /// </summary>
        internal virtual bool recalcAllDayOnDrag(Point pt, Appointment ap)
        {
            return ap.AllDayEvent;
        }

        /// <summary>
        /// A gesture in progress consumes all moves. Otherwise the cursor is set according to the
        /// part of the appointment under the pointer and a tooltip is offered; off appointments,
        /// the saved cursor is restored and a left-button drag extends the cell selection.
        /// </summary>
        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (mouseHandler != null)
            {
                mouseHandler.MouseMove(e);
                return;
            }
            Point pt = new Point(e.X, e.Y);
            Appointment ap = HitAppointmentTest(pt);
            if (ap != null)
            {
                switch (HitAppointmentRegion(ap, pt))
                {
                    case AppRegion.Marker:
                        if (IsBehavior(BehaviorOptions.AllowAppointmentDrag))
                        {
                            setCursor(Cursors.SizeAll);
                        }
                        break;
                    case AppRegion.BeginMargin:
                        if (IsBehavior(BehaviorOptions.AllowStartChange))
                        {
                            setCursor(getCursorAppearance(pt, ap));
                        }
                        break;
                    case AppRegion.EndMargin:
                        if (IsBehavior(BehaviorOptions.AllowEndChange))
                        {
                            setCursor(getCursorAppearance(pt, ap));
                        }
                        break;
                    default:
                        // Plain content shows a cross in split mode to show where a click would
                        // split.
                        setCursor(SplitMode ? Cursors.Cross : Cursors.Default);
                        break;
                }
                setToolTip(ap);
                return;
            }
            if (saveCursor != null)
            {
                Cursor = saveCursor;
                saveCursor = null;
            }
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                checkSelected();
                mouseClick(e, true);
            }
            // Tells the tip box that the pointer is not over any appointment.
            tipBox.MouseMove();
        }

        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (mouseHandler != null)
            {
                mouseHandler.MouseUp(e);
            }
        }

        internal abstract Cursor getCursorAppearance(Point pt, Appointment ap);

        /// <summary>
        /// Builds the tooltip text: the explicit ToolTip, otherwise the appointment text,
        /// optionally prefixed with its times. Example: a 9:00-10:00 appointment on one day uses
        /// "{1:d} {1:t}...{2:t}\n{0}", giving the short date, start and end times, then the text on
        /// a new line. Hidden mode shows nothing.
        /// </summary>
        private void setToolTip(Appointment ap)
        {
            string tip = ap.ToolTip;
            if (String.IsNullOrEmpty(tip))
            {
                tip = ap.Text;
            }
            switch (ToolTipMode)
            {
                case PrivoTra.Calendars.ToolTipMode.Hidden:
                    return;
                case PrivoTra.Calendars.ToolTipMode.FromToText:
                    string format;
                    if (ap.AllDayEvent)
                    {
                        format = ap.Start == ap.End ? "{1:d}\n{0}" : "{1:d}...{2:d}\n{0}";
                    }
                    else
                    {
                        format = ap.Start.Date == ap.End.Date ? "{1:d} {1:t}...{2:t}\n{0}" : "{1:d} {1:t}...{2:d} {2:t}\n{0}";
                    }
                    tip = string.Format(CultureInfo.CurrentCulture, format, tip, ap.Start, ap.End);
                    break;
                case PrivoTra.Calendars.ToolTipMode.Text:
                    // In Text mode an appointment without an explicit tooltip gets one only if its
                    // text did not fit when painted, as recorded in noFittedAps.
                    if (String.IsNullOrEmpty(ap.ToolTip) && !noFittedAps.Contains(ap))
                    {
                        return;
                    }
                    break;
            }
            Rectangle rt = GetAppointmentTextRectangle(ap);
            // The tip is placed over the appointment's text area in screen coordinates, using the
            // appointment's font or, if it has none, the calendar's.
            tipBox.MouseMove(RectangleToScreen(rt), tip, ap.Font == null ? Font : ap.Font);
        }
        protected override void OnGiveFeedback(GiveFeedbackEventArgs gfbevent)
        {
            base.OnGiveFeedback(gfbevent);
            if (mouseHandler != null)
            {
                mouseHandler.GiveFeedback(gfbevent);
            }
        }
        protected override void OnQueryContinueDrag(QueryContinueDragEventArgs qcdevent)
        {
            base.OnQueryContinueDrag(qcdevent);
            // A drag is cancelled with Escape or by pressing the left and right buttons together.
            if (qcdevent.EscapePressed || (MouseButtons & MouseButtons.Left) != 0 && (MouseButtons & MouseButtons.Right) != 0)
            {
                qcdevent.Action = DragAction.Cancel;
            }
        }

        /// <summary>
        /// Picks the handler for an incoming drag: a resize handler, then a move handler, and
        /// otherwise, when dragging is allowed, a copy handler for a bare Appointment with zero
        /// grab offset. Other data is ignored.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
            mouseHandler = (MouseHandler)drgevent.Data.GetData(typeof(GrowAppointmentHandler));
            if (mouseHandler == null)
            {
                mouseHandler = (MouseHandler)drgevent.Data.GetData(typeof(DragDropHandler));
                if (mouseHandler == null)
                {
                    if (IsBehavior(BehaviorOptions.AllowAppointmentDrag))
                    {
                        Appointment ap = (Appointment)drgevent.Data.GetData(typeof(Appointment));
                        if (ap != null)
                        {
                            mouseHandler = new DragDropHandler(this, ap, TimeSpan.Zero, true);
                        }
                    }
                }
            }
            if (mouseHandler != null)
            {
                mouseHandler.DragEnter(this);
            }
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
            if (mouseHandler != null)
            {
                // Drag coordinates are in screen space and are converted to client space before
                // hit testing.
                mouseHandler.DragOver(PointToClient(new Point(drgevent.X, drgevent.Y)), drgevent);
            }
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            if (mouseHandler != null)
            {
                // The handler is dropped after the drop so that later mouse moves go back to
                // normal hover processing.
                mouseHandler.DragDrop(drgevent);
                mouseHandler = null;
            }
        }
        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            if (mouseHandler != null)
            {
                mouseHandler.DragLeave();
                mouseHandler = null;
            }
        }

        protected override void OnAppointmentClick(AppointmentClickEventArgs args)
        {
            base.OnAppointmentClick(args);
            // showContextMenu decides whether this click is one that opens a menu.
            showContextMenu(AppointmentMenuStrip, args);
        }
        protected override void OnResourceClick(ResourceClickEventArgs args)
        {
            base.OnResourceClick(args);
            if (args.ResourceIndex >= 0)
            {
                showContextMenu(ResourceMenuStrip, args);
            }
        }
        protected override void OnDateTimeClick(DateTimeClickEventArgs args)
        {
            base.OnDateTimeClick(args);
            // A right click on a cell with a valid resource and a year above 1000 shows
            // ContextMenuStrip. Other clicks try DateTimeMenuStrip and then a menu of resolutions.
            if (args.ResourceIndex >= 0 && args.DateTime.Year > 1000)
            {
                showContextMenu(ContextMenuStrip, args);
                return;
            }
            if (showContextMenu(DateTimeMenuStrip, args))
            {
                string[] resolutions = PrivoTra.Properties.Resources.StrHoursResolutions.Split('\n');
                ContextMenuStrip cms = null;
                // Walks the single-bit values 1, 2, 4 and so on, from TwoWeeks up to the finest
                // resolution, Second. Each bit idx names its menu item with line idx of a
                // newline-separated resource string, with any carriage returns removed. Only
                // resolutions that the view supports and AvailableResolutions includes are listed,
                // and the current one is checked.
                for (int idx = 0; ; ++idx)
                {
                    HoursResolutions hr = (HoursResolutions)(1 << idx);
                    if (hr > MaxResolution)
                    {
                        break;
                    }
                    if (allowResolution(hr) && (AvailableResolutions & hr) != 0)
                    {
                        if (cms == null)
                        {
                            cms = new ContextMenuStrip();
                        }
                        ToolStripMenuItem tsmi = new ToolStripMenuItem();
                        tsmi.Text = resolutions[idx].Replace("\r", "");
                        tsmi.Tag = hr;
                        tsmi.Checked = hr == HoursResolution;
                        tsmi.Click += hoursResolution_Click;
                        cms.Items.Add(tsmi);
                    }
                }
                showContextMenu(cms, args);
            }
        }
        /// <summary>
        /// The menu item's Tag holds its resolution, which goes through the HoursResolution setter
        /// and its checks.
        /// </summary>
        private void hoursResolution_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
            HoursResolution = (HoursResolutions)tsmi.Tag;
        }
        /// <summary>
        /// Returns true only for a single right click with no button still held. It returns true
        /// even when menuStrip is null, so callers can show a menu of their own.
        /// </summary>
        private bool showContextMenu(ContextMenuStrip menuStrip, System.Windows.Forms.MouseEventArgs args)
        {
            if (MouseButtons != 0 || args.Button != System.Windows.Forms.MouseButtons.Right || args.Clicks != 1)
            {
                return false;
            }
            if (menuStrip != null)
            {
                menuStrip.Show(this, args.Location);
            }
            return true;
        }

        #endregion

        #region key handling

        /// <summary>
        /// Arrow keys, with or without Shift, are kept for selection movement instead of moving
        /// focus between controls.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                case Keys.Shift | Keys.Left:
                case Keys.Shift | Keys.Up:
                case Keys.Shift | Keys.Right:
                case Keys.Shift | Keys.Down:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// During editing, Return commits and Escape cancels. Otherwise Return adds an appointment
        /// when none is focused, or raises Default, and Tab and Shift+Tab move between
        /// appointments. When there is nowhere left to go, base handling moves focus out of the
        /// calendar.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (editAppointment != null)
            {
                switch (keyData)
                {
                    case Keys.Return:
                        CloseEditor(false);
                        return true;
                    case Keys.Escape:
                        CloseEditor(true);
                        return true;
                }
            }
            switch (keyData)
            {
                case Keys.Return:
                    if (IsBehavior(BehaviorOptions.AllowAddNew) && FocusedAppointment == null && AddNew(null))
                    {
                        return true;
                    }
                    OnDefault(EventArgs.Empty);
                    break;
                case Keys.Tab:
                    if (selectNext())
                    {
                        return true;
                    }
                    break;
                case Keys.Shift | Keys.Tab:
                    if (selectPrevious())
                    {
                        return true;
                    }
                    break;
            }
            return base.ProcessDialogKey(keyData);
        }
        /// <summary>
        /// processKey lets the derived view handle navigation keys, after which the selection is
        /// scrolled into view. The Apps key and Shift+F10 open the matching context menu, and
        /// Delete removes the selected appointments when allowed.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            checkSelected();
            if (processKey(e))
            {
                EnsureSelectionVisible();
                e.Handled = true;
            }
            else if (e.KeyData == Keys.Apps || e.KeyData == (Keys.Shift | Keys.F10))
            {
                // open context menu like right click or shift-f10.
                Appointment focus = FocusedAppointment;
                ContextMenuStrip cms = null;
                Point pt = Point.Empty;
                if (focus != null)
                {
                    Rectangle rt = GetAppointmentTextRectangle(focus);
                    // The appointment menu opens at the centre of the focused appointment's text
                    // area; otherwise the cell menu opens at the point the view gives for the
                    // selection start.
                    pt = new Point(rt.X + rt.Width / 2, rt.Y + rt.Height / 2);
                    cms = AppointmentMenuStrip;
                }
                else if (SelectedResource >= 0)
                {
                    pt = GetMenuPoint(SelectedDateBegin, SelectedResource);
                    cms = ContextMenuStrip;
                }
                if (cms != null && pt != Point.Empty)
                {
                    cms.Show(this, pt);
                    e.Handled = true;
                }
            }
            if (e.KeyData == Keys.Delete && IsBehavior(BehaviorOptions.AllowDelete) && Delete())
            {
                e.Handled = true;
            }

            base.OnKeyDown(e);
        }
        /// <summary>
        /// Typing a printable character with no appointment focused creates one that starts with
        /// that character, as the initial text of the editor.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!e.Handled && IsBehavior(BehaviorOptions.AllowAddNew) && e.KeyChar >= ' ' && FocusedAppointment == null)
            {
                if (AddNew(e.KeyChar.ToString()))
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Derived views handle navigation keys here and return true when they did; the base
        /// handles none.
        /// </summary>
        internal virtual bool processKey(KeyEventArgs e)
        {
            return false;
        }

        internal abstract Point GetMenuPoint(DateTime dt, int res);

        /// <summary>
        /// Moves to the appointment after the focused one, or to the one getNext returns for null.
        /// If the open editor refuses to close, Tab is consumed so focus stays put.
        /// </summary>
        private bool selectNext()
        {
            Appointment focused = FocusedAppointment;
            if (focused != null && !CloseEditor(false))    // prevent canceling appointment, catch only focus move
            {
                return true;
            }
            Appointment ap = getNext(focused);
            if (ap == null)
            {
                return false;
            }
            selectAppointment(ap);
            return true;
        }
        /// <summary>
        /// With nothing focused, false lets Shift+Tab leave the calendar. With no earlier
        /// appointment, focus returns to the calendar itself.
        /// </summary>
        private bool selectPrevious()
        {
            Appointment focused = FocusedAppointment;
            if (focused == null)
            {
                return false;
            }
            if (!CloseEditor(false))
            {
                return true;
            }
            Appointment ap = getPrevious(focused);
            if (ap == null)
            {
                Select();
            }
            else
            {
                selectAppointment(ap);
            }
            return true;
        }
        /// <summary>
        /// With text editing allowed, the appointment is put into editing; otherwise the calendar
        /// takes focus and only this appointment is selected.
        /// </summary>
        private void selectAppointment(Appointment ap)
        {
            if (IsBehavior(BehaviorOptions.AllowTextEdit))
            {
                ap.Edit();
            }
            else
            {
                Select();
                Appointments.UnselectAll();
                ap.Selected = true;
            }
        }
        /// <summary>
        /// Tabbing backward into the calendar lands on the appointment getPrevious returns for
        /// null; tabbing forward selects the grid itself.
        /// </summary>
        protected override void Select(bool directed, bool forward)
        {
            if (directed)
            {
                if (forward)
                {
                    Select();
                }
                else
                {
                    Appointment ap = getPrevious(null);
                    if (ap != null)
                    {
                        selectAppointment(ap);
                    }
                    else
                    {
                        Select();
                    }
                }
            }
            else
            {
                base.Select(directed, forward);
            }
        }

        internal abstract Appointment getNext(Appointment ap);
        internal abstract Appointment getPrevious(Appointment ap);

        /// <summary>
        /// Adds the new appointment on used SelectedDateBegin...SelectedDateEnd
        /// and SelectedResource and activates the edit control.
        /// </summary>
        /// <param name="text">New text for appointment or null for input by user.</param>
        /// <returns>True if operation is completed successful, else false.</returns>
        /// <remarks>
        /// If appointment collection has only AllDay appointHitment then the time part
        /// of SelectedDateBegin..SelectedDateEnd has ignored.
        /// </remarks>
        public bool AddNew(string text)
        {
            // An editor that refuses to close blocks adding.
            if (!CloseEditor(false))    // prevent canceling appointment, catch only focus move
            {
                return false;
            }
            DateTime addFrom = SelectedDateBegin, addTo = SelectedDateEnd;
            // For an all-day selection the dates are truncated and the end becomes inclusive.
            // Example: Monday 00:00 to Wednesday 00:00 becomes Monday to Tuesday.
            bool allDay = IsSelectedAllDay(addFrom, addTo);
            if (allDay)
            {
                addFrom = addFrom.Date;
                addTo = addTo.Date.AddDays(-1);
            }
            // By default the new appointment is appended at the end of the collection; an Adding
            // handler can cancel, or change the appointment and index.
            AddingAppointmentEventArgs args = new AddingAppointmentEventArgs(
                addFrom, addTo, allDay, SelectedResource, text, Appointments.Count);
            OnAdding(args);
            if (!args.Cancel)
            {
                Appointment ap = args.Appointment;
                Appointments.Insert(args.Index, ap);
                AppointmentEventArgs addedArgs = new AppointmentEventArgs(ap, AppointmentChangeReason.Added, ProposalDbAction.None);
                OnAdded(addedArgs);
                OnAppointmentChanged(addedArgs);
                // The flag tells CloseEditor that empty text means undoing the add.
                addingNew = true;

                ap.EnsureVisible();
                ap.Edit();
                TextBox tb = EditControl as TextBox;
                if (tb != null)
                {
                    // The caret goes after any text passed in, so typing continues after the first
                    // character.
                    tb.Select(tb.Text.Length, 0);
                }
                // If no editor opened, the flag is cleared so a later, unrelated editor is not
                // taken for a new appointment.
                if (EditAppointment == null || EditControl == null)
                {
                    addingNew = false;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Raises the Deleted event and deletes selected appointments if result of Deleting event is positive.
        /// </summary>
        public bool Delete()
        {
            // Deletes the selected appointments. Recurring ones go through a RecurrenceQuery for
            // series or occurrence; a series or a plain appointment is removed from the
            // collection, and an occurrence or exception is marked as a deleted exception. Deleting
            // is raised before anything goes; Deleted and SelectionChanged are raised once, before
            // the first AppointmentChanged. Returns false when nothing was deleted.
            List<Appointment> deletes = new List<Appointment>();
            List<Appointment> recDeletes = new List<Appointment>();
            foreach (Appointment ap in Appointments.Selected)
            {
                if (ap.RecurrenceState == RecurrenceState.NoRecurring)
                {
                    deletes.Add(ap);
                }
                else
                {
                    recDeletes.Add(ap);
                }
            }
            if (deletes.Count == 0 && recDeletes.Count == 0)
            {
                return false;
            }
            // Recurring entries stay first, so their indexes line up with the answers from args;
            // plain entries follow them.
            bool anyRecurring = recDeletes.Count > 0;
            recDeletes.AddRange(deletes);
            RecurrenceQueryEventArgs args = new RecurrenceQueryEventArgs(PrivoTra.Calendars.RecurrenceQuery.Deleting, recDeletes.ToArray());
            if (anyRecurring)
            {
                OnReccurenceQuery(args);
                if (args.Cancel)
                {
                    return false;
                }
                args.MakeAnswers(this);
                if (args.Cancel)
                {
                    return false;
                }
            }
            // Deleting handlers see every appointment about to go, with the answers, and may still
            // cancel.
            OnDeleting(args);
            if (args.Cancel)
            {
                return false;
            }
            for (int idx = 0; idx < recDeletes.Count; idx++)
            {
                Appointment ap = recDeletes[idx];
                // Entries whose master is no longer in a collection, such as repeats removed
                // earlier in the loop, are skipped.
                if (ap == null || ap.Master.coll == null)
                {
                    recDeletes[idx] = null;
                    continue;
                }
                if (ap.Master.RecurrenceState == RecurrenceState.NoRecurring || args.GetActions()[idx] == RecurrenceActionFor.Series)
                {
                    recDeletes[idx] = ap = ap.Master;
                    int idxAp = Appointments.IndexOf(ap);
                    if (idxAp < 0)
                    {
                        recDeletes[idx] = null;
                        continue;
                    }
                    // When the appointment removed sits in a linked chain, the previous part takes
                    // over its link flag, so the chain skips it without breaking.
                    if (idxAp > 0 && Appointments[idxAp - 1].LinkWithNext)
                    {
                        Appointments[idxAp - 1].LinkWithNext = Appointments[idxAp].LinkWithNext;
                    }
                    Appointments.RemoveAt(idxAp);
                }
                else if (ap.RecurrenceState == RecurrenceState.Exception)
                {
                    // For an existing exception, only the deleted flag is set; an exception
                    // already deleted is skipped.
                    ExceptionOfRecurrence exception = ap.Recurrence.Exceptions.GetValue(ap, false);
                    if (exception == null || exception.Deleted)
                    {
                        recDeletes[idx] = null;
                        continue;
                    }
                    recDeletes[idx] = exception.Appointment;
                    exception.Deleted = true;
                }
                else
                {
                    // For an occurrence without an exception, a deleted exception is created
                    // through CheckReccurenceException; if a handler cancels, the entry is
                    // dropped.
                    ExceptionOfRecurrence exception = ap.Master.Recurrence.Exceptions.GetValue(ap.Start.Date, false);
                    if (exception == null)
                    {
                        Appointment rap = ap;
                        if (!CheckReccurenceException(rap.Start, ref rap, AppointmentChangeReason.Deleted))
                        {
                            recDeletes[idx] = null;
                        }
                        continue;
                    }
                    if (exception.Deleted)
                    {
                        recDeletes[idx] = null;
                        continue;
                    }
                    recDeletes[idx] = exception.Appointment;
                    exception.Deleted = true;
                }
            }
            bool first = true;
            for (int idx = 0; idx < recDeletes.Count; idx++)
            {
                if (recDeletes[idx] != null)
                {
                    if (first)
                    {
                        first = false;
                        OnDeleted(args);
                        OnSelectionChanged(AppointmentEventArgs.SelectionCalendarChange);
                    }
                    OnAppointmentChanged(new AppointmentEventArgs(recDeletes[idx], AppointmentChangeReason.Deleted, ProposalDbAction.Delete));
                }
            }
            return !first;
        }
        #endregion

        #region edit handling

        /// <summary>
        /// Gets the currently used editor control for the appointment.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control EditControl
        {
            get
            {
                return editControl;
            }
        }
        /// <summary>
        /// Gets the currently editiable appointment.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Appointment EditAppointment
        {
            get
            {
                return editAppointment;
            }
        }

        /// <summary>
        /// Opens the in-place editor for app after closing any open one. An Editing handler may
        /// cancel or supply its own control. Without one, a borderless multiline TextBox styled
        /// like the appointment is used. The control covers the appointment's text area and gets
        /// focus, and the appointment is recorded last.
        /// </summary>
        internal override void startEdit(Appointment app)
        {
            if (editControl != null && !CloseEditor(false))
            {
                return;
            }
            EditAppointmentEventArgs args = new EditAppointmentEventArgs(app, addingNew);
            OnEditing(args);
            if (args.Cancel)
            {
                return;
            }

            editControl = args.Control;
            if (editControl == null)
            {
                TextBox ctrl = new TextBox();
                ctrl.Multiline = true;

                ctrl.ForeColor = app.GetForeColor();
                ctrl.BackColor = app.GetBackColor();
                ctrl.Font = app.Font;
                ctrl.BorderStyle = BorderStyle.None;

                editControl = ctrl;
            }
            // Text is copied in only for the default editor; a supplied control keeps whatever the
            // handler put in it.
            if (args.Control == null)
            {
                editControl.Text = app.Text;
            }
            editControl.Bounds = GetAppointmentTextRectangle(app);
            Controls.Add(editControl);
            editControl.Select();
            editAppointment = app;
        }

        /// <summary>
        /// Closes all edit controls raising the EditAppointment event and assigns result value to appointment. <br/>
        /// To get currently edited appointment use EditAppointment property.
        /// </summary>
        public bool CloseEditor(bool cancel)
        {
            // With no editor open this succeeds at once, so callers can always call it first.
            if (editControl == null)
            {
                return true;
            }
            // Unchanged text, or empty text for a new appointment, is treated as a cancel so that
            // no needless update is reported.
            if (String.IsNullOrEmpty(editControl.Text) && addingNew || editControl.Text == editAppointment.Text)
            {
                cancel = true;
            }
            EditAppointmentEventArgs args = new EditAppointmentEventArgs(editAppointment, addingNew);
            args.Control = editControl;
            args.Cancel = cancel;
            OnEdited(args);
            // An Edited handler can keep the editor open; false tells callers that focus and
            // actions must stay with it.
            if (args.ContinueEdit)
            {
                return false;
            }
            try
            {
                if (args.Control != null)
                {
                    if (!args.Cancel)
                    {
                        Appointment ap = editAppointment;
                        // Committed text on an occurrence first becomes a recurrence exception; ap
                        // then refers to the exception's appointment that receives the text.
                        if (!CheckReccurenceException(ap.Start, ref ap, AppointmentChangeReason.EditEnd))
                        {
                            if (args.Control.ContainsFocus)
                            {
                                Focus();
                            }
                            Controls.Remove(args.Control);
                            args.Control.Dispose();
                            return false;
                        }
                        ap.Text = args.Control.Text;
                        OnAppointmentChanged(new AppointmentEventArgs(ap, AppointmentChangeReason.EditEnd,
                            addingNew ? ProposalDbAction.AddNew : ProposalDbAction.Update));
                    }
                    else if (addingNew)
                    {
                        // Cancelling a new appointment undoes the add entirely.
                        OnAppointmentChanged(new AppointmentEventArgs(EditAppointment, AppointmentChangeReason.UndoAdding, ProposalDbAction.None));
                        Appointments.Remove(EditAppointment);
                        OnSelectionChanged(AppointmentEventArgs.SelectionCalendarChange);
                    }
                    // The calendar takes the focus back before its editor goes; Mono leaves it on
                    // the removed control, and no later editor could then take it.
                    if (args.Control.ContainsFocus)
                    {
                        Focus();
                    }
                    Controls.Remove(args.Control);
                    args.Control.Dispose();
                }
            }
            finally
            {
                // Editor state is always reset, even if a handler throws.
                addingNew = false;
                editControl = null;
                editAppointment = null;
            }
            return true;
        }
        #endregion

        #region split and merge

        /// <summary>
        /// Gets or sets the cursor to the split mode when mouse-clicking in any 
        /// local point of appointment splits it (<see cref="Appointment"/>).
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SplitMode
        {
            // A single-use switch: InvokeSplitAppointment clears it on every split attempt.
            get
            {
                return splitMode;
            }
            set
            {
                splitMode = value;
            }
        }

        /// <summary>
        /// Splits the visible area of the <see cref="Appointment"/> at indicated value of time.
        /// </summary>
        /// <param name="args">Arguments of <see cref="OnSplitAppointment"/> event.</param>
        private void InvokeSplitAppointment(SplitAppointmentEventArgs args)
        {
            // Split mode ends with the first split attempt, even if a handler takes over.
            SplitMode = false;
            OnSplitAppointment(args);
            if (!args.Handled)
            {
                // Without a handler, the split time must lie strictly inside the appointment;
                // otherwise this throws.
                if (!(args.Appointment.dateStart < args.SplitTime && args.SplitTime < args.Appointment.dateStop))
                {
                    throw new InvalidOperationException(Properties.Resources.ExInvalidSplitTime);
                }
                // Example: 9:00-11:00 split at 10:00 gives 9:00-10:00 linked with a new
                // 10:00-11:00 inserted right after it. All-day ends are inclusive, so Monday to
                // Friday split at Wednesday gives Monday to Tuesday and Wednesday to Friday.
                DateTime stopTime = args.SplitTime;
                if (args.Appointment.AllDayEvent)
                {
                    stopTime = stopTime.AddDays(-1);
                }
                Appointment newApp = args.Appointment.Clone();
                args.Appointment.End = stopTime;
                args.Appointment.LinkWithNext = true;
                newApp.Start = args.SplitTime;

                Appointments.Insert(Appointments.IndexOf(args.Appointment) + 1, newApp);
                // The later half becomes the appointment that a drag in progress continues with.
                args.DragAppointment = newApp;

                OnAppointmentChanged(new AppointmentEventArgs(args.Appointment,
                    AppointmentChangeReason.Split, ProposalDbAction.Update));
                OnAppointmentChanged(new AppointmentEventArgs(newApp,
                    AppointmentChangeReason.NewSplit, ProposalDbAction.AddNew));
            }
        }

        /// <summary>
        /// Looks for a non-recurring appointment on the same resource that touches ap1: ending
        /// where ap1 starts when before is true, or starting where ap1 ends otherwise. The first
        /// match is offered for merging; the last argument marks whether the two are not yet
        /// linked.
        /// </summary>
        private void merge(Appointment ap1, bool before)
        {
            if (ap1.RecurrenceState != RecurrenceState.NoRecurring)
            {
                return;
            }
            SetOf<Appointment> linked = new SetOf<Appointment>(ap1.Linked);
            MergeAppointmentsEventArgs args = null;
            foreach (Appointment ap2 in Appointments)
            {
                if (ap1.ResourceIndex == ap2.ResourceIndex && !ReferenceEquals(ap1, ap2) && ap2.RecurrenceState == RecurrenceState.NoRecurring)
                {
                    if (before ? ap1.dateStart == ap2.dateStop : ap1.dateStop == ap2.dateStart)
                    {
                        args = new MergeAppointmentsEventArgs(ap1, ap2, !linked.Contains(ap2));
                        if (!args.Cancel)
                        {
                            break;
                        }
                    }
                }
            }
            if (args != null)
            {
                InvokeMergeAppointments(args);
            }
        }

        /// <summary>
        /// Invokes merging appointments and raises <see cref="OnMergeAppointments"/> event.
        /// </summary>
        /// <param name="args">Arguments of <see cref="OnMergeAppointments"/> event.</param>
        private void InvokeMergeAppointments(MergeAppointmentsEventArgs args)
        {
            // After the MergeAppointments event the merge runs only if it was not cancelled and
            // the second appointment is still in the collection.
            OnMergeAppointments(args);
            int idx = Appointments.IndexOf(args.SecondAppointment);
            if (!args.Cancel && idx >= 0)
            {
                // If the second follows the first, the first takes its end, end terminator and
                // link flag; otherwise it takes the second's start and begin terminator. The
                // second is then removed.
                if (args.Appointment.dateStop == args.SecondAppointment.dateStart)
                {
                    args.Appointment.End = args.SecondAppointment.End;
                    args.Appointment.EndTerminator = args.SecondAppointment.EndTerminator;
                    args.Appointment.LinkWithNext = args.SecondAppointment.LinkWithNext;
                }
                else
                {
                    args.Appointment.Start = args.SecondAppointment.Start;
                    args.Appointment.BeginTerminator = args.SecondAppointment.BeginTerminator;
                }

                Appointments.Remove(args.SecondAppointment);
                OnAppointmentChanged(new AppointmentEventArgs(args.Appointment,
                    AppointmentChangeReason.Merge, ProposalDbAction.Update));
                OnAppointmentChanged(new AppointmentEventArgs(args.SecondAppointment,
                    AppointmentChangeReason.RemoveMerge, ProposalDbAction.Delete));
            }
        }

        #endregion

        #region painting

        /// <summary>
        /// An image index outside the list is skipped. While printing, the image is drawn with
        /// Graphics.DrawImage; otherwise the ImageList draws it.
        /// </summary>
        internal void PaintImage(Graphics g, Point pt, ImageInfo info)
        {
            if (info.Index < 0 || info.Index >= info.ImageList.Images.Count)
            {
                return;
            }
            if (IsPrinting)
            {
                Image img = info.ImageList.Images[info.Index];
                g.DrawImage(img, pt);
            }
            else
            {
                info.ImageList.Draw(g, pt, info.Index);
            }
        }

        /// <summary>
        /// Lays images in a row at the left or right of the text rectangle, taking each image's
        /// width from the text. It stops once less than 40 pixels of text width would remain. Text
        /// is drawn on one line with an ellipsis. Returns false when no text space is left or, if
        /// checkTooltip is set, when fewer characters fitted than the text has.
        /// </summary>
        internal bool PaintImageText(Graphics graphics, Rectangle textRt, IEnumerable<ImageInfo> images, ImageHAlign align,
            string text, ContentAlignment textAlign, Font font, Brush textBrush, bool checkTooltip)
        {
            if (images != null)
            {
                int imageWidth;
                int imageY;
                int imageX;
                foreach (ImageInfo info in images)
                {
                    imageWidth = info.ImageList.ImageSize.Width;
                    imageY = textRt.Top + (textRt.Height - info.ImageList.ImageSize.Height) / 2;
                    if (textRt.Width - imageWidth < 40)
                    {
                        break;
                    }
                    switch (align)
                    {
                        case ImageHAlign.Left:
                            imageX = textRt.Left;
                            textRt.X += imageWidth;
                            textRt.Width -= imageWidth;
                            break;
                        case ImageHAlign.Right:
                            textRt.Width -= imageWidth;
                            // For right alignment the text area shrinks first, so each image goes
                            // at the new right edge, moving leftward.
                            imageX = textRt.Right;
                            break;
                        default: throw new InvalidOperationException();
                    }
                    PaintImage(graphics, new Point(imageX, imageY), info);
                }
            }
            if (textRt.Width <= 0)
            {
                return false;
            }
            if (!String.IsNullOrEmpty(text))
            {
                using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.DisplayFormatControl))
                {
                    CalendarTools.SetAlignment(sf, textAlign);
                    sf.Trimming = StringTrimming.EllipsisCharacter;
                    if (font == null)
                    {
                        font = Font;
                    }
                    graphics.DrawString(text, font, textBrush, textRt, sf);
                    if (checkTooltip)
                    {
                        int fit, lf;
                        // MeasureString reports in fit how many characters fit in the rectangle
                        // with this format; a smaller count than the text length means it was cut.
                        graphics.MeasureString(text, font, textRt.Size, sf, out fit, out lf);
                        if (fit < text.Length)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Lays images out in cells of the largest image size plus 2 pixels: a row along the top or
        /// bottom, or a column along the left or right. The text area shrinks by one cell in that
        /// direction. Images that would pass the original rectangle's edge are dropped, and the
        /// text here may wrap.
        /// </summary>
        internal bool PaintImageText(Graphics graphics, Rectangle rt, IEnumerable<ImageInfo> images, ImageTextAlign align,
            string text, ContentAlignment textAlign, Font font, Brush textBrush, bool checkTooltip)
        {
            if (images != null)
            {
                int maxWidth = 0, maxHeight = 0;
                foreach (ImageInfo info in images)
                {
                    maxWidth = Math.Max(maxWidth, info.ImageList.ImageSize.Width + 2);
                    maxHeight = Math.Max(maxHeight, info.ImageList.ImageSize.Height + 2);
                }

                int xMax = rt.Right, yMax = rt.Bottom;
                Point curPt = rt.Location;
                Size delta = new Size(maxWidth, 0);
                switch (align)
                {
                    case ImageTextAlign.Top:
                        rt.Y += maxHeight;
                        rt.Height -= maxHeight;
                        break;
                    case ImageTextAlign.Bottom:
                        rt.Height -= maxHeight;
                        // For bottom alignment the row starts at the new bottom of the shrunken
                        // text area, in the strip that was taken away.
                        curPt = new Point(rt.Left, rt.Bottom);
                        break;
                    case ImageTextAlign.Left:
                        delta = new Size(0, maxHeight);
                        rt.X += maxWidth;
                        rt.Width -= maxWidth;
                        break;
                    case ImageTextAlign.Right:
                        delta = new Size(0, maxHeight);
                        rt.Width -= maxWidth;
                        curPt = new Point(rt.Right, rt.Top);
                        break;
                }
                foreach (ImageInfo info in images)
                {
                    if (curPt.X + maxWidth > xMax || curPt.Y + maxHeight > yMax)
                    {
                        break;
                    }
                    PaintImage(graphics, curPt, info);
                    curPt += delta;
                }
            }
            if (rt.Width <= 0)
            {
                return false;
            }
            if (!String.IsNullOrEmpty(text))
            {
                if (font == null)
                {
                    font = Font;
                }
                using (StringFormat sf = new StringFormat(StringFormatFlags.DisplayFormatControl))
                {
                    CalendarTools.SetAlignment(sf, textAlign);
                    graphics.DrawString(text, font, textBrush, rt, sf);
                    if (checkTooltip)
                    {
                        int fit, lf;
                        graphics.MeasureString(text, font, rt.Size, sf, out fit, out lf);
                        if (fit < text.Length)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Shadows are drawn only when enabled and backgrounds are painted. Ghosts never get one.
        /// With onlyWithBack set, timed appointments that stay within one day and have no back
        /// colour are skipped.
        /// </summary>
        internal void PaintShadows(Graphics g, IEnumerable<Appointment> aps, int deltaShadow, bool onlyWithBack)
        {
            if (ShowShadows && paintBack)
            {
                foreach (Appointment ap in aps)
                {
                    if (!ap.IsGhost && !(onlyWithBack && !ap.AllDayEvent &&
                        ap.Start.Date == ap.End.Date && ap.BackColor.IsEmpty))
                    {
                        PaintShadows(g, ap, deltaShadow);
                    }
                }
            }
        }
        /// <summary>
        /// Fills the shadow outline of each non-empty rectangle with a radial gradient centred on
        /// the offset rectangle. FocusScales keeps a dark core and fades over about three shadow
        /// widths. Example: width 100 and deltaShadow 4 give 1 - 12/104, about 0.88 across the
        /// width.
        /// </summary>
        private void PaintShadows(Graphics g, Appointment ap, int deltaShadow)
        {
            foreach (Rectangle rt in GetAppointmentRectangles(ap))
            {
                if (rt.IsEmpty)
                {
                    continue;
                }
                using (GraphicsPath gp = CreateAppointmentPath(ap, rt, deltaShadow))
                {
                    using (PathGradientBrush b = new PathGradientBrush(gp))
                    {
                        b.CenterColor = centerColorShadow;
                        b.SurroundColors = colorsShadow;
                        b.CenterPoint = new Point(rt.X + (rt.Width + deltaShadow) / 2, rt.Y + (rt.Height + deltaShadow) / 2);
                        b.FocusScales = new PointF(1 - 3.0f * deltaShadow / (rt.Width + deltaShadow), 1 - 3.0f * deltaShadow / (rt.Height + deltaShadow));
                        g.FillPath(b, gp);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a shadowed <see cref="GraphicsPath"/>.
        /// </summary>
        /// <param name="ap">An appointment to create path for.</param>
        /// <param name="rt">Position in coordinates</param>
        /// <param name="deltaShadow">Offset of shadow</param>
        /// <returns></returns>
        internal virtual GraphicsPath CreateAppointmentPath(Appointment ap, Rectangle rt, int deltaShadow)
        {
            // Traces the shadow outline: down the left edge, diagonally to the offset bottom-left,
            // along the bottom, across a bevelled bottom-right corner, up the offset right edge,
            // and back diagonally to the top-right corner of the appointment.
            GraphicsPath gp = new GraphicsPath();
            gp.AddLine(rt.X, rt.Y, rt.X, rt.Y + rt.Height);
            gp.AddLine(rt.X, rt.Y + rt.Height, rt.X + deltaShadow, rt.Y + rt.Height + deltaShadow);
            gp.AddLine(rt.X + deltaShadow, rt.Y + rt.Height + deltaShadow, rt.X + rt.Width + deltaShadow / 2, rt.Y + rt.Height + deltaShadow);
            gp.AddLine(rt.X + rt.Width + deltaShadow / 2, rt.Y + rt.Height + deltaShadow, rt.X + rt.Width + deltaShadow, rt.Y + rt.Height + deltaShadow / 2);
            gp.AddLine(rt.X + rt.Width + deltaShadow, rt.Y + rt.Height + deltaShadow / 2, rt.X + rt.Width + deltaShadow, rt.Y + deltaShadow);
            gp.AddLine(rt.X + rt.Width + deltaShadow, rt.Y + deltaShadow, rt.X + rt.Width, rt.Y);
            return gp;
        }

        #endregion

        #region print support

        /// <summary>
        /// Gets a value indicating whether the calendar is being printed.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsPrinting
        {
            get
            {
                return printInfo != null;
            }
        }
        internal PrintInformation printInfo;
        /// <summary>
        /// Layout width: the control's own width on screen, or the print bounds while printing.
        /// InternalHeight does the same for height.
        /// </summary>
        internal int InternalWidth
        {
            get
            {
                return printInfo == null ? Width : printInfo.Bounds.Width;
            }
        }
        internal int InternalHeight
        {
            get
            {
                return printInfo == null ? Height : printInfo.Bounds.Height;
            }
        }
        /// <summary>
        /// Prints the calendar control using the given information.
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics"/> used to paint the image.</param>
        /// <param name="rect">The size of the image, in hundredths of an inch.</param>
        public void Print(Graphics graphics, Rectangle rect)
        {
            // Bounds are in the units of the graphics passed in, here hundredths of an inch.
            PrintInformation info = new PrintInformation();
            info.Bounds = rect;
            Print(graphics, info);
        }
        /// <summary>
        /// Prints the calendar control using the given information.
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics"/> used to paint the image.</param>
        /// <param name="info">The information about print image.</param>
        public void Print(Graphics graphics, PrintInformation info)
        {
            // Paints the calendar into a rectangle of any Graphics. printInfo makes IsPrinting
            // true for the duration, which hides scroll bars and resizes the layout. Clip and
            // origin are moved to the bounds, the layout is rebuilt around OnPaint, and the
            // finally block rebuilds the screen layout and restores the caller's transform and
            // clip.
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            Rectangle rt = info.Bounds;
            // Empty bounds are refused because the layout would have no size.
            if (rt.IsEmpty)
            {
                throw new ArgumentException(Properties.Resources.ExPrintBoundsNotInitialized, "info");
            }
            using (Matrix saveMatrix = graphics.Transform)
            {
                using (Region saveRegion = graphics.Clip)
                {
                    printInfo = info;
                    using (Region region = saveRegion.Clone())
                    {
                        using (Matrix m = saveMatrix.Clone())
                        {
                            try
                            {
                                // The caller's clip, cloned, is narrowed to the bounds, and the
                                // origin moves to the bounds' corner so that painting at (0,0)
                                // lands there.
                                region.Intersect(info.Bounds);
                                graphics.Clip = region;
                                m.Translate(info.Bounds.X, info.Bounds.Y);
                                graphics.Transform = m;
                                beforePrint();
                                Resync(true);

                                OnPaint(new PaintEventArgs(graphics, info.Bounds));
                                afterPrint();
                            }
                            finally
                            {
                                printInfo = null;
                                Resync(true);
                                graphics.Transform = saveMatrix;
                                graphics.Clip = saveRegion;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Base painting is skipped while printing so that only the calendar's own drawing reaches
        /// the page.
        /// </summary>
        internal void baseOnPaint(PaintEventArgs pe)
        {
            if (!IsPrinting)
            {
                base.OnPaint(pe);
            }
        }
        /// <summary>
        /// Backgrounds, and with them shadows, are always painted on screen; while printing, only
        /// in the Standard printing mode.
        /// </summary>
        internal bool paintBack
        {
            get
            {
                return !IsPrinting || PrintingMode == PrivoTra.Calendars.PrintingMode.Standard;
            }
        }
        /// <summary>
        /// Hooks that derived views override to prepare before print painting and to clean up after
        /// it; empty in the base.
        /// </summary>
        internal virtual void beforePrint()
        {
        }
        internal virtual void afterPrint()
        {
        }

        #endregion
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel.Design.Serialization;

using PrivoTra.Calendars.Design;

using PrivoTra.Core;


namespace PrivoTra.Calendars {
    /// <summary>
    /// Implements a windows control which displays appointments schedule on resources.
    /// </summary>
    [Designer(typeof(BaseCalendarDesigner), typeof(IDesigner))]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class ResourceScheduler : BaseCalendar {
        /// <summary>
        /// Week navigation buttons exist only while week numbers are shown. getHScrollMargin
        /// creates and disposes both together, so they are either both null or both set.
        /// </summary>
        private Button weekLeft;
        private Button weekRight;

        /// <summary>
        /// Cache of the appointment occurrences that match the current request range. Null means
        /// stale: CurrentApps rebuilds it on next access, and OnResync(true) clears it.
        /// </summary>
        private List<Appointment> currentApps;

        /// <summary>
        /// leftGrid holds the authoritative FirstResource and the width reported by
        /// LeftResourceWidth. Both stay true even when the grid is hidden with width 0.
        /// </summary>
        private ResourceGrid leftGrid;
        private ResourceGrid rightGrid;

        /// <summary>
        /// Height of the grids' header row. It is also the height of the band at the bottom of the
        /// ruler header, where the day labels and the today marker are drawn.
        /// </summary>
        private const int resHeaderHeight = 20;

        internal const int markHeight = 7;

        /// <summary>
        /// Apart from being the height of the week-number strip that labelHeight adds, this value
        /// is used as the page multiplier of the scroll range in initScrollBars. It is also the
        /// 15-unit label step for the Minute and Second resolutions and a cell-width threshold for
        /// the AM/PM text and header font size.
        /// </summary>
        private const int weekHeight = 15;

        /// <summary>
        /// Factors applied to the half-height in getTerminator to place the intermediate points of
        /// a Round terminator.
        /// </summary>
        private const double cos30 = 0.13397499999999996;
        private const double sin30 = 0.5;

        /// <summary>
        /// Only the initial value is unrounded. Every later assignment goes through the
        /// FirstDateTime setter, which rounds it first.
        /// </summary>
        private DateTime firstDateTime = DateTime.Today;

        /// <summary>
        /// Pixels per cell. It must stay positive, because getCellCount, OnMinMaxChange and
        /// HitDateTimeTest divide by it.
        /// </summary>
        private int cellWidth = 15;
        /// <summary>
        /// Zero means the row height is derived from the font in resourceHeight.
        /// </summary>
        private int rowHeight;

        /// <summary>
        /// Composite format string using {0}, and {1} for the week-range end in dateWeekToString.
        /// Null selects the per-resolution default in dateToString.
        /// </summary>
        private String dateLabelFormat;

        private Font dateFont;

        ContentAlignment textAlign = ContentAlignment.MiddleLeft;

        ResourceSchedulerHeaderStyle headerStyle;

        AppointmentBoxStyle appointmentStyle;

        ConnectorStyle connectorStyle;

        ImageHAlign imageAlign;

        Color datesLabelColor = SystemColors.Control;
        Color datesLabelColorSecond = SystemColors.Control;

        Color selectedResourceColor = SystemColors.Highlight;

        CalendarWeekRule weekRule;

        /// <summary>
        /// Zero means labelHeight computes the header height from the font and the week numbers.
        /// </summary>
        private int topLabelHeight;

        /// <summary>
        /// Create a new instance.
        /// </summary>
        public ResourceScheduler()
            : this(null) {
        }

        /// <summary>
        /// The grids are created before Size is assigned because a size change runs OnResize, and
        /// OnResize calls resizeGrids, which reads both grids. The left grid starts 100 pixels wide
        /// and visible; the right one starts at width 0 and hidden.
        /// </summary>
        internal ResourceScheduler(RootCalendar root)
            : base(root, true, true) {

            leftGrid = createGrid(100);
            rightGrid = createGrid(0);

            Size = new Size(250, 120);

            // Called explicitly because the Resize event, and the resizeGrids call it brings, only
            // fires when the size actually changes.
            resizeGrids();
        }

        /// <summary>
        /// Maps dates to integer scroll units and opens a scroll window of weekHeight visible spans
        /// on each side of FirstDateTime, clamped to MinDate and MaxDate. For example, with 20
        /// one-hour cells, delta is 19 h and dd is 285 h, so the bar covers from FirstDateTime
        /// minus 285 h to FirstDateTime plus 304 h. OnHorizontalScroll rebuilds this window when
        /// the thumb nears an end.
        /// </summary>
        internal override void initScrollBars() {

            // Before layout the width is zero and there are no cells, so the ranges are left
            // untouched.
            if (InternalWidth == 0) {
                return;
            }

            DateTime dt0 = FirstDateTime;

            TimeSpan cellSpan = CellTimeSpan;
            // Span from the start of the first visible cell to the start of the last one.
            // getCellCount(true) caps the count at MaxDate and can return 0, which makes this
            // negative, hence the clamp below.
            TimeSpan delta = CalendarTools.Mul(cellSpan, getCellCount(true) - 1);

            if (delta < TimeSpan.Zero) {
                delta = TimeSpan.Zero;
            }

            // vr counts the rows that fit plus one partial row, so vr - 1 > 0 means at least one
            // full row height of resource area exists.
            int vr = VisibleResources;

            bool needHScroll = delta > TimeSpan.Zero && vr - 1 > 0;

            TimeSpan dd = CalendarTools.Mul(delta, weekHeight);

            DateTime minScroll = dt0 - dd;

            if (minScroll < MinDate) {
                minScroll = MinDate;
            }

            // Adds delta on top of the dd margin so the right end of the range leaves room for one
            // full page.
            DateTime maxScroll = dt0 + dd + delta;

            if (maxScroll >= MaxDate) {
                maxScroll = MaxDate;
            }

            // Maximum is assigned before Value so that Value falls inside the new range.
            // FirstDateTime is never below MinDate, so it lies between minScroll and maxScroll.
            hScroll.Minimum = GetHScrollValue(minScroll);
            hScroll.Maximum = GetHScrollValue(maxScroll);
            hScroll.Value = GetHScrollValue(dt0);

            // One page scrolls by the visible span and one arrow click by one cell, both in the
            // same day or second unit as the range.
            hScroll.LargeChange = GetHScrollValue(delta);
            hScroll.SmallChange = GetHScrollValue(cellSpan);

            CalendarTools.CheckScroll(hScroll, needHScroll);

            vScroll.Minimum = 0;
            // The vertical bar works in visible-resource positions, with one unit per row, and a
            // page is the number of rows on screen.
            vScroll.Maximum = Resources.Visible.Count;
            vScroll.Value = FirstResource;

            vScroll.LargeChange = vr;
            vScroll.SmallChange = 1;

            // The vertical bar is enabled only when more rows exist than fit, there is more than
            // one visible resource, and the horizontal condition above also holds.
            vScroll.Enabled = vr - 1 < Resources.Visible.Count && Resources.Visible.Count > 1 && needHScroll;
        }

        // helper
        protected int GetHScrollValue(DateTime date) {
            if (HoursResolution <= HoursResolutions.OneDay) {
                return CalendarTools.ToDays(date);
            }

            return CalendarTools.ToSec(date);
        }

        /// <summary>
        /// TimeSpan form used for LargeChange and SmallChange. It picks its unit by the same rule
        /// as the DateTime form, so sizes and positions share one scale.
        /// </summary>
        protected int GetHScrollValue(TimeSpan time) {
            if (HoursResolution <= HoursResolutions.OneDay) {
                return CalendarTools.ToDays(time);
            }

            return CalendarTools.ToSec(time);
        }

        // from Scrollable
        protected override void OnHorizontalScroll(ScrollEventArgs args) {
            if (args.Type != ScrollEventType.EndScroll) {
                DateTime dt;

                if (HoursResolution <= HoursResolutions.OneDay) {
                    dt = CalendarTools.ScrollZero.AddDays(args.NewValue);
                }
                else {
                    dt = CalendarTools.ScrollZero.AddSeconds(args.NewValue);
                }

                // Latest allowed first date: MaxDate minus the visible span plus one cell, since
                // VisibleTime includes the first cell. It falls back to MinDate when the whole
                // range is shorter than one page.
                DateTime max = MaxDate - VisibleTime + CellTimeSpan;

                if (max < MinDate) {
                    max = MinDate;
                }

                if (dt > max) {
                    dt = max;
                }

                // The setter rounds the value, may refuse if an editor will not close, and calls
                // initScrollBars, which resets hScroll.
                FirstDateTime = dt;

                // иначе будет дергание, связано с FirstDateTimeChanged()
                args.NewValue = hScroll.Value;

                return;
            }

            // Example: Minimum 0, Maximum 1000, Value 50 gives dh 50, below dd / 10 = 100, so the
            // window is rebuilt around the new FirstDateTime. Value 900 with LargeChange 50 also
            // triggers the rebuild, because 950 is above 900.
            int dh = hScroll.Value - hScroll.Minimum;
            int dd = hScroll.Maximum - hScroll.Minimum;

            bool recalc = false;

            if (dh < dd / 10) {
                recalc = true;
            }

            if (dh + hScroll.LargeChange > dd - dd / 10) {
                recalc = true;
            }

            if (recalc) {
                initScrollBars();
            }
        }

        // вычисляет левый и правый x-ы кнопок горизонтального скроллбара
        internal override void getHScrollMargin(out int x1, out int x2) {
            x1 = x2 = 0;

            if (isHScrollSmaller()) {
                x1 = LeftResourceWidth;
                x2 = RightResourceWidth;

                leftGrid.ScrollBars = ScrollBars.Horizontal;
                rightGrid.ScrollBars = ScrollBars.Horizontal;
            }
            else {
                leftGrid.ScrollBars = ScrollBars.None;
                rightGrid.ScrollBars = ScrollBars.None;
            }

            // Hiding week numbers disposes both buttons. Showing them creates the buttons once and
            // re-places them on every call.
            if (!isWeekNumbers) {
                if (weekLeft != null) {
                    this.weekLeft.Dispose();
                    this.weekLeft = null;
                    
                    this.weekRight.Dispose();
                    this.weekRight = null;
                }
            }
            else {
                if (weekLeft == null) {
                    weekLeft = new WeekButton(true);
                    weekRight = new WeekButton(false);

                    weekLeft.Click += this.weekLeft_Click;
                    weekRight.Click += this.weekRight_Click;

                    Controls.Add(weekLeft);
                    Controls.Add(weekRight);
                }

                // While printing, or without a bar, dx and dy are zero, so the buttons keep their
                // old bounds.
                int dx = vScroll == null || IsPrinting ? 0 : VerticalScrollBarWidth;
                int dy = hScroll == null || IsPrinting ? 0 : HorizontalScrollBarHeight;

                // ww is the span between the margins up to the vertical bar. The buttons sit at
                // its two ends, on the scroll bar's row.
                int ww = InternalWidth - dx - x1 - x2;

                if (dy > 0 && ww > 0) {
                    weekLeft.SetBounds(x1, InternalHeight - dy , dy, dy);
                    weekRight.SetBounds(x1 + ww - dy, InternalHeight - dy, dy, dy);
                }

                // The bar is shortened by one button width at each end so that it does not run
                // under the buttons.
                x1 = x1 + HorizontalScrollBarHeight;
                x2 = x2 + HorizontalScrollBarHeight;
            }

            resizeGrids();
        }

        // from Scrollable
        internal override void vScroll_Scroll(Object sender, ScrollEventArgs e) {
            // Passes false so the vertical bar being dragged is not reset by initScrollBars in the
            // middle of the scroll.
            setFirstResource(e.NewValue, false);
        }

        /// <summary>
        /// Steps one day back, then keeps stepping while the day before has the same week number.
        /// From a mid-week FirstDateTime this lands on the start of the current week; from a week's
        /// first day it lands on the previous week's first day. AddDays keeps the time of day.
        /// </summary>
        private void weekLeft_Click(Object sender, EventArgs e) {
            DateTime begin = FirstDateTime.AddDays(-1);

            int week = GetWeekNumber(begin);

            while (week == GetWeekNumber(begin.AddDays(-1))) {
                begin = begin.AddDays(-1);
            }

            // The FirstDateTime setter throws below MinDate, so the walk is clamped first.
            if(begin < MinDate) {
                begin = MinDate;
            }

            FirstDateTime = begin;

            // The buttons are not selectable, so focus is handed to the scheduler itself.
            Select();
        }

        /// <summary>
        /// Advances day by day until the week number changes, always by at least one day. It stops
        /// early at end, the latest first date that still shows a full page before MaxDate.
        /// </summary>
        private void weekRight_Click(Object sender, EventArgs e) {
            DateTime begin = FirstDateTime;
            DateTime end = MaxDate - VisibleTime;

            if (end < MinDate) {
                end = MinDate;
            }

            int week = GetWeekNumber(begin);

            // предполагается, что GetWeekNumber правильно работает
            do {
                begin = begin.AddDays(1);
            } while (week == GetWeekNumber(begin) && begin < end);

            if (begin > end) {
                begin = end;
            }
            
            FirstDateTime = begin;

            Select();
        }

        /// <summary>
        /// Week and TwoWeeks resolutions force week numbers on with the Default culture rule.
        /// Reassigning FirstDateTime afterwards passes it through round for the new resolution;
        /// only if the rounded value differs does the setter resync and rebuild the scroll bars.
        /// </summary>
        protected override void OnHoursResolutionChanged(EventArgs args) {
            if (HoursResolution == HoursResolutions.Week || HoursResolution == HoursResolutions.TwoWeeks) {
                if (!isWeekNumbers) {
                    ShowWeekNumbers = FirstDayOfWeek.Default; // default calendar grid
                }
            }

            base.OnHoursResolutionChanged(args);

            FirstDateTime = FirstDateTime;
        }

        /// <summary>
        /// Ensures, that a particular range of time and a resource are visible by calendar view.
        /// </summary>
        /// <param name="dateFrom">Beginning of visible time range.</param>
        /// <param name="dateTo">Ending of visible time range.</param>
        /// <param name="resourceIdx">An index of a resource.</param>
        public override void EnsureVisible(DateTime dateFrom, DateTime dateTo, int resourceIdx) {
            // Translates the resource Index to its position among visible resources. A negative
            // result is treated as not visible, and the method then changes nothing, not even the
            // dates.
            resourceIdx = Resources.GetVisibleIndex(resourceIdx);

            if (resourceIdx < 0) {
                return;
            }

            if (dateFrom < FirstDateTime) {
                FirstDateTime = dateFrom;
            }

            // span runs from FirstDateTime to the start of the last visible cell. Example: 10
            // one-hour cells, FirstDateTime 08:00, dateTo 20:00 gives span 9 h; 20:00 is at or
            // after 17:00, so FirstDateTime becomes 11:00 and 20:00 starts the last cell. When the
            // range is wider than the view, this second shift wins over the first.
            TimeSpan span = VisibleTime - CellTimeSpan;

            if (dateTo >= FirstDateTime + span) {
                FirstDateTime = dateTo - span;
            }

            if (FirstResource > resourceIdx) {
                FirstResource = resourceIdx;

                return;
            }

            // VisibleResources includes one partial row, so rows FirstResource up to FirstResource
            // + VisibleResources - 2 are fully shown. Setting FirstResource to resourceIdx - page
            // places the target on the last full row. The view only ever scrolls forward here.
            int page = VisibleResources - 2;
            int last = resourceIdx - page;

            if (FirstResource <= last && last < Resources.Visible.Count && last >= 0) {
                FirstResource = last;
            }
        }

        /// <summary>
        /// First aligns MinDate and MaxDate with round and returns after assigning them. The
        /// clamping below runs only once both bounds are already aligned. It then keeps
        /// FirstDateTime within MinDate and MaxDate minus the width of all cells, including a
        /// partial last cell.
        /// </summary>
        internal override void OnMinMaxChange() {
            DateTime min = round(MinDate, false);
            DateTime max = round(MaxDate, false);

            if (min != MinDate || max != MaxDate) {
                MinDate = min;
                MaxDate = max;

                return;
            }

            int cw = GetRegionRectangle(Regions.Workspace).Width;

            int cellCount = cw / cellWidth;

            if (cw % cellWidth != 0) {
                cellCount++;
            }

            // Example: 1-hour cells and a workspace of 24 cells give a width of 24 h, so with
            // MaxDate at midnight FirstDateTime may be at most midnight of the day before.
            TimeSpan width = CalendarTools.Mul(CellTimeSpan, cellCount);

            // всегда вычисляем самые левые координаты встанет ли FirstDate в видимую область таблицы
            if (FirstDateTime < MinDate) { // если FirstDate выступает за минимум
                FirstDateTime = MinDate;
            }
            else if (FirstDateTime + width > MaxDate) { // если FirstDate выступает за максимум
                DateTime dt = MaxDate - width;

                if (dt < MinDate) {
                    dt = MinDate;
                }

                FirstDateTime = dt;
            }
        }

        /// <summary>
        /// In-place editing opens only for BoxWithText. The other styles draw a thin bar, with any
        /// text placed outside it.
        /// </summary>
        internal override void startEdit(Appointment app) {
            if (AppointmentBoxStyle == AppointmentBoxStyle.BoxWithText) {
                base.startEdit(app);
            }
        }

        internal override bool AllowNoResources {
            get {
                return true;
            }
        }

        /// <summary>
        /// This view has no all-day area, so no selection counts as all-day.
        /// </summary>
        internal override bool IsSelectedAllDay(DateTime from, DateTime to) {
            return false;
        }

        internal override bool allowResolution(HoursResolutions hr) {
            return true;
        }

        /// <summary>
        /// Builds the resource part of the request from visible positions: first is the Index of
        /// the top visible row and last is one past the Index of the bottom visible row, so last is
        /// exclusive. Example: visible Indexes 0, 2, 5, 7, FirstResource 1 and VisibleResources 2
        /// give first 2 and last 6. Out-of-range positions fall back to 0 and Visible.Count.
        /// </summary>
        internal override RequestAppointmentsEventArgs CreateRequestAppointmentsArgs() {
            int first = FirstResource;

            if (0 <= first && first < Resources.Visible.Count) {
                first = Resources.Visible[first].Index;
            }
            else {
                first = 0;
            }

            int last = Math.Min(FirstResource + VisibleResources, Resources.Visible.Count) - 1;

            if (0 <= last && last < Resources.Visible.Count) {
                last = Resources.Visible[last].Index + 1;
            }
            else {
                last = Resources.Visible.Count;
            }

            // The time part of the request covers exactly the visible span, starting at
            // FirstDateTime.
            return new RequestAppointmentsEventArgs(this, FirstDateTime, FirstDateTime + VisibleTime, first, last);
        }

        /// <summary>
        /// Runs the base resync, then for a bounded MaxDate pulls FirstDateTime back so that the
        /// uncapped number of workspace cells fits before MaxDate. On a recalculating resync it
        /// drops the appointment cache and keeps FirstResource inside the visible list. It always
        /// ends with a scroll-bar resize and a repaint.
        /// </summary>
        internal override void OnResync(bool recalc) {
            base.OnResync(recalc);

            if (MaxDate != DateTime.MaxValue) {
                TimeSpan cellSpan = CellTimeSpan;

                // Uses the uncapped count, since the capped one shrinks as FirstDateTime nears
                // MaxDate. The span is n - 1 cells, from the first cell start to the last cell
                // start.
                cellSpan = TimeSpan.FromSeconds(cellSpan.TotalSeconds * (getCellCount(false) - 1));

                DateTime max = MaxDate - cellSpan;

                if (max < MinDate) {
                    max = MinDate;
                }

                if (FirstDateTime > max) {
                    FirstDateTime = max;
                }
            }

            if (recalc) {
                currentApps = null;

                // If the visible list is empty FirstResource is left alone, because
                // setFirstResource would throw for any value.
                if (FirstResource >= Resources.Visible.Count && Resources.Visible.Count > 0) {
                    FirstResource = Resources.Visible.Count - 1;
                }
            }

            resizeScrollbars(false);
            Invalidate();
        }

        /// <summary>
        /// Lazily fills the cache. forceAppointments yields the current request arguments, and only
        /// occurrences those arguments accept are kept, in AppointmentOccurrences order. Hit
        /// testing, painting and getNext/getPrevious all use this order. If the vertical bar's
        /// Maximum no longer matches the visible count, the bars are rebuilt.
        /// </summary>
        private List<Appointment> CurrentApps {
            get {
                if (currentApps == null) {
                    RequestAppointmentsEventArgs args = forceAppointments();

                    List<Appointment> res = new List<Appointment>();

                    foreach (Appointment app in AppointmentOccurrences) {
                        if (args.Check(app)) {
                            res.Add(app);
                        }
                    }

                    currentApps = res;

                    if (vScroll.Maximum != Resources.Visible.Count) {
                        initScrollBars();
                    }
                }

                return currentApps;
            }
        }

        /// <summary>
        /// The width lives in the grid itself, and 0 hides the grid. Resync(true) follows because
        /// the workspace width, and with it the cell count and visible span, changes.
        /// </summary>
        [Category("Appearance"), DefaultValue(100), Description("Determines width of a left panel containing appointments' resource information.")]
        public int LeftResourceWidth {
            get {
                return leftGrid.Width;
            }
            set {
                if (LeftResourceWidth == value) {
                    return;
                }

                leftGrid.Width = value;
                leftGrid.Visible = (value > 0);

                Resync(true); 
            }
        }

        [Category("Appearance"), DefaultValue(0), Description("Determines width of a right panel containing appointments' resource information.")]
        public int RightResourceWidth {
            get {
                return rightGrid.Width;
            }
            set {
                if (RightResourceWidth == value) {
                    return;
                }

                rightGrid.Width = value;
                rightGrid.Visible = (value > 0);

                Resync(true); 
            }
        }

        /// <summary>
        /// Reading or writing goes through getFirstColumn, which adds a column bound to DataIndex 0
        /// when the left grid has none, so even a read can change LeftResourceColumns.
        /// </summary>
        [Browsable(false), Obsolete("You should set property LeftResource[0].TextAlign instead."), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ContentAlignment ResourceAlign {
            get {
                return getFirstColumn().TextAlign;
            }
            set {
                getFirstColumn().TextAlign = value;
            }
        }

        [Browsable(false), Obsolete("You should set property LeftResource[0].ImageAlign instead."), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ImageHAlign ResourceImageAlign {
            get {
                return getFirstColumn().ImageAlign;
            }
            set {
                getFirstColumn().ImageAlign = value;
            }
        }

        /// <summary>
        /// Alias of LeftResourceWidth, with the same resync on change.
        /// </summary>
        [Browsable(false), Obsolete("You should use LeftResourceWidth"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ResourceWidth {
            get {
                return LeftResourceWidth;
            }
            set {
                LeftResourceWidth = value;
            }
        }
        
        /// <summary>
        /// True only when the control's horizontal bar is visible and a visible grid needs its own
        /// horizontal bar. The result drives both the bar margins in getHScrollMargin and the extra
        /// grid height in resizeGrids.
        /// </summary>
        private bool isHScrollSmaller() {
            if (hScroll == null || !hScroll.Visible) {
                return false;
            }

            return (leftGrid.Visible && leftGrid.IsHScrollRequired()) || (rightGrid.Visible && rightGrid.IsHScrollRequired());
        }

        /// <summary>
        /// Every grid shares the control's Resources collection and reports selection changes and
        /// clicks back through the two handlers. Adding it to Controls makes it a child control,
        /// disposed with the scheduler.
        /// </summary>
        private ResourceGrid createGrid(int width) {
            ResourceGrid grid = new ResourceGrid(Resources);
            grid.Width = width;
            grid.Visible = width > 0;

            grid.headerHeight = resHeaderHeight;
            grid.HeaderColor = Color.Transparent;

            grid.SelectedResourceChanged += this.grid_SelectedResourceChanged;
            grid.ResourceClick += this.grid_ResourceClick;

            Controls.Add(grid);

            return grid;
        }

        /// <summary>
        /// Converts the grid-local point to scheduler coordinates via screen coordinates and
        /// re-raises the click as the scheduler's ResourceClick. Handlers therefore always get
        /// points in this control's client space.
        /// </summary>
        private void grid_ResourceClick(Object sender, ResourceClickEventArgs e) {
            Point pt = e.Location;
            pt = ((Control)sender).PointToScreen(pt);
            pt = PointToClient(pt);
            
            OnResourceClick(new ResourceClickEventArgs(e.ResourceIndex, e.Column, this, new MouseEventArgs(e.Button, e.Clicks, pt.X, pt.Y, e.Delta)));
        }

        [Category("Data"), Description("A collection of columns on resource list located on the left side of a control."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ResourceColumnCollection LeftResourceColumns {
            get {
                return leftGrid.Columns;
            }
        }

        [Category("Data"), Description("A collection of columns on resource list located on the right side of a control."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ResourceColumnCollection RightResourceColumns {
            get {
                return rightGrid.Columns;
            }
        }

        /// <summary>
        /// Each grid starts rh pixels above its region, 20 for the grid header plus the 7-pixel
        /// strip under the dates label, so its header row lines up with the bottom of the date
        /// header. It reaches one scroll-bar height lower when the grids show their own horizontal
        /// bars. Example: with labelHeight 49 the grid top is 22 and its height is the region's
        /// height plus 27.
        /// </summary>
        private void resizeGrids() {
            const int rh = resHeaderHeight + 7;

            int extraHeight = isHScrollSmaller() ? HorizontalScrollBarHeight : 0;

            if (leftGrid.Visible) {
                Rectangle rt = GetRegionRectangle(Regions.ResourcesLabel);

                leftGrid.SetBounds(rt.X, rt.Y - rh, rt.Width, rt.Height + rh + extraHeight);
            }

            if (rightGrid.Visible) {
                Rectangle rt = GetRegionRectangle(Regions.RightResourcesLabel);

                rightGrid.SetBounds(rt.X, rt.Y - rh, rt.Width, rt.Height + rh + extraHeight);
            }
        }

        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            resizeGrids();
        }

        /// <summary>
        /// Makes sure a visible left grid has at least one column, bound to DataIndex 0, before the
        /// control is first shown.
        /// </summary>
        protected override void OnCreateControl() {
            base.OnCreateControl();

            if (LeftResourceWidth != 0) {
                getFirstColumn();
            }

            resizeGrids();
        }

        /// <summary>
        /// Pushes the selected resource into both grids. grid_SelectedResourceChanged carries a
        /// grid-side selection back the other way.
        /// </summary>
        protected internal override void OnSelectionChanged(AppointmentEventArgs args) {
            base.OnSelectionChanged(args);

            leftGrid.SelectedResource = SelectedResource;
            rightGrid.SelectedResource = SelectedResource;
        }

        private void grid_SelectedResourceChanged(Object sender, EventArgs e) {
            SelectedResource = ((ResourceGrid)sender).SelectedResource;
        }

        /// <summary>
        /// Returns column 0 of the left grid, creating it when the collection is empty.
        /// </summary>
        private ResourceColumn getFirstColumn() {
            if (LeftResourceColumns.Count == 0) {
                ResourceColumn col = new ResourceColumn();
                col.DataIndex = 0;

                LeftResourceColumns.Add(col);
            }

            return LeftResourceColumns[0];
        }

        [Category("Colors"), Description("Color of day grid, lines separating the hours etc.")]
        public override Color LineColor {
            get {
                return base.LineColor;
            }
            set {
                // The grids get the same line color so their row lines match the workspace
                // separators.
                base.LineColor = value;

                leftGrid.LineColor = value;
                rightGrid.LineColor = value;
            }
        }

        /// <summary>
        /// The value is rounded before any check, so the comparison, the range test (MinDate
        /// inclusive, MaxDate exclusive) and the stored value all use the rounded time. If the open
        /// editor refuses to close, the assignment is silently dropped, so callers cannot assume it
        /// took effect. The scroll bars are rebuilt after the change event has been raised.
        /// </summary>
        [Category("Data"), Description("An hour displayed as the first (first from the left).")]
        public DateTime FirstDateTime {
            get {
                return firstDateTime;
            }
            set {
                value = round(value, false);

                if (firstDateTime == value) {
                    return;
                }

                if (value < MinDate || value >= MaxDate) {
                    throw new ArgumentOutOfRangeException("value");
                }

                if (!CloseEditor(false)) {
                    return;
                }

                firstDateTime = value;

                Resync(true);

                OnFirstDateTimeChanged(EventArgs.Empty);

                initScrollBars();
            }
        }

        /// <summary>
        /// Designer serialization pattern: the value is persisted only when it differs from today,
        /// and ResetFirstDateTime restores today.
        /// </summary>
        public Boolean ShouldSerializeFirstDateTime() {
            return FirstDateTime != DateTime.Today;
        }

        public void ResetFirstDateTime() {
            FirstDateTime = DateTime.Today;
        }

        /// <summary>
        /// Forwards to the base FirstDateChanged event, so subscribers through either name receive
        /// the same notifications.
        /// </summary>
        [Category("Property Changed"), Description("An event raized after the FirstDateTime property change")]
        public event EventHandler FirstDateTimeChanged {
            add {
                FirstDateChanged += value;
            }
            remove {
                FirstDateChanged -= value;
            }
        }

        protected virtual void OnFirstDateTimeChanged(EventArgs args) {
            OnFirstDateChanged(args);
        }

        
        internal override DateTime VisibleFirstDateTime {
            get {
                return FirstDateTime;
            }
            set {
                FirstDateTime = value;
            }
        }

        /// <summary>
        /// The visible span is derived from the cell width and the workspace width, so it cannot be
        /// set directly.
        /// </summary>
        internal override TimeSpan VisibleTimeSpan {
            get {
                return VisibleTime;
            }
            set {
                throw new NotSupportedException();
            }
        }


        /// <summary>
        /// A position in Resources.Visible, not a resource Index. It is stored in leftGrid even
        /// while that grid is hidden.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int FirstResource {
            get {
                return leftGrid.FirstResource;
            }
            set {
                setFirstResource(value, true);
            }
        }

        /// <summary>
        /// Valid values run from 0 to Visible.Count - 1, and anything else throws, including any
        /// value when no resource is visible. Like FirstDateTime, the change is dropped if the
        /// editor will not close. Both grids are updated before the event so handlers see
        /// consistent rows.
        /// </summary>
        private void setFirstResource(int value, Boolean withScrollBars) {
            if (0 > value || value >= Resources.Visible.Count) {
                throw new ArgumentOutOfRangeException("value");
            }

            if (FirstResource == value) {
                return;
            }

            if (!CloseEditor(false)) {
                return;
            }

            leftGrid.FirstResource = value;
            rightGrid.FirstResource = value;

            if (withScrollBars) {
                initScrollBars();
            }

            OnFirstResourceChanged(EventArgs.Empty);
        }

        [Category("Property Changed"), Description("An event raized after the FirstResource property change")]
        public event EventHandler FirstResourceChanged;

        protected virtual void OnFirstResourceChanged(EventArgs args) {
            if (FirstResourceChanged != null) {
                FirstResourceChanged(this, args);
            }
        }

        /// <summary>
        /// Changing the width changes how many cells fit, so Resync(true) refreshes the request
        /// range and cache.
        /// </summary>
        [Category("Appearance"), DefaultValue(15), Description("Returns width of a cell containing a single period.")]
        public int CellWidth {
            get {
                return cellWidth;
            }
            set {
                if (cellWidth == value) {
                    return;
                }

                cellWidth = value;

                Resync(true); 
            }
        }

        /// <summary>
        /// Also sent to both grids so their rows stay aligned with the workspace rows; 0 returns to
        /// the font-based height.
        /// </summary>
        [Category("Appearance"), DefaultValue(0), Description("Determines height of a row containing appointments' resource information.")]
        public int RowHeight {
            get {
                return rowHeight;
            }
            set {
                if (rowHeight == value) {
                    return;
                }

                rowHeight = value;
                leftGrid.RowHeight = value;
                rightGrid.RowHeight = value;

                Resync(true); 
            }
        }

        /// <summary>
        /// Legacy view of DateLabelFormat. Setting "dd.MM" stores "{0:dd.MM}", and reading unwraps
        /// it again. A stored format not shaped like "{0:...}" is returned unchanged.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Obsolete("You should use DateLabelFormat property")]
        public String DateFormat {
            get {
                if (dateLabelFormat == null) {
                    return null;
                }

                if (dateLabelFormat.StartsWith("{0:") && dateLabelFormat.EndsWith("}")) {
                    return dateLabelFormat.Substring(3, dateLabelFormat.Length - 4);
                }

                return dateLabelFormat;
            }
            set {
                if (String.IsNullOrEmpty(value)) {
                    value = null;
                }

                if (value != null) {
                    value = "{0:" + value + '}';
                }

                if (value == dateLabelFormat) {
                    return;
                }

                dateLabelFormat = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Used for Day and Month header labels and for week ranges in the ruler header. Empty
        /// strings become null, which selects the built-in defaults. A format that fails at paint
        /// time shows the StrInvalidFormat resource text instead.
        /// </summary>
        [Category("Appearance"), DefaultValue((String)null)]
        [Localizable(true)]
        [Description("Format a date displayed in a control's header.")]
        public String DateLabelFormat {
            get {
                return dateLabelFormat;
            }
            set {
                if (String.IsNullOrEmpty(value)) {
                    value = null;
                }

                if (value == dateLabelFormat) {
                    return;
                }

                dateLabelFormat = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Null makes labelHeight reserve 17 pixels and the painters use their own Arial fonts.
        /// Otherwise the reserved space is the font height plus 5.
        /// </summary>
        [Category("Appearance"), DefaultValue((String)null), Description("Font used to display a date in an upper part of a control.")]
        public Font DateFont {
            get {
                return dateFont;
            }
            set {
                dateFont = value;
                Invalidate();
            }
        }

        [Category("Appearance"), DefaultValue(ContentAlignment.MiddleLeft), Description("Gets or sets the alignment of text in the appointment box.")]
        public ContentAlignment TextAlign {
            get {
                return textAlign;
            }
            set {
                if (textAlign == value) {
                    return;
                }

                textAlign = value;
                Invalidate(); 
            }
        }

        /// <summary>
        /// Ruler selects paintDatesLabelRuler, and any other value selects paintDatesLabelCells.
        /// </summary>
        [Category("Appearance"), DefaultValue(ResourceSchedulerHeaderStyle.Ruler), Description("Gets or sets the way a header containing information on date and time is painted.")]
        public ResourceSchedulerHeaderStyle HeaderStyle {
            get {
                return headerStyle;
            }
            set {
                if (headerStyle == value) {
                    return;
                }

                headerStyle = value;

                Resync(true);
                Invalidate();
            }
        }

        [Category("Appearance"), DefaultValue(AppointmentBoxStyle.BoxWithText), Description("Gets or sets a way to paint an appointment on a control.")]
        public AppointmentBoxStyle AppointmentBoxStyle {
            get {
                return appointmentStyle;
            }
            set {
                if (appointmentStyle == value) {
                    return;
                }

                appointmentStyle = value;
                Invalidate();
            }
        }

        [Category("Appearance"), DefaultValue(ConnectorStyle.DashLine), Description("Gets or sets a way to paint a line connecting two adjacent.")]
        public ConnectorStyle ConnectorStyle {
            get {
                return connectorStyle;
            }
            set {
                if (connectorStyle == value) {
                    return;
                }

                connectorStyle = value;
                Invalidate();
            }
        }

        [Category("Appearance"), DefaultValue(ImageHAlign.Left), Description("Determines a portion of an appointment rectangle to draw images in.")]
        public ImageHAlign ImageAlign {
            get {
                return imageAlign;
            }
            set {
                imageAlign = value;
                Invalidate(); 
            }
        }

        /// <summary>
        /// While both gradient colors are equal, the second follows the first, so a plain band
        /// stays plain. A second color set separately is kept, and only then is it serialized.
        /// </summary>
        [Category("Colors"), DefaultValue(typeof(Color), "Control"), Description("A color of an hour bar")]
        public Color DatesLabelColor {
            get {
                return datesLabelColor;
            }
            set {
                if (datesLabelColor == value) {
                    return;
                }

                if (datesLabelColor == datesLabelColorSecond) {
                    datesLabelColorSecond = value;
                }

                datesLabelColor = value;
                Invalidate(); 
            }
        }

        [Category("Colors"), Description("Second color for an hour bar used for a linear gradient")]
        public Color DatesLabelColorSecond {
            get {
                return datesLabelColorSecond;
            }
            set {
                if (datesLabelColorSecond == value) {
                    return;
                }

                datesLabelColorSecond = value;
                Invalidate(); 
            }
        }

        public Boolean ShouldSerializeDatesLabelColorSecond() {
            return datesLabelColor != datesLabelColorSecond;
        }

        /// <summary>
        /// Same coupling as DatesLabelColor, applied to the label colors of both grids.
        /// </summary>
        [Category("Colors"), Description("A color of an resource bar"), DefaultValue(typeof(Color), "Control")]
        public Color ResourcesLabelColor {
            get {
                return leftGrid.LabelColor;
            }
            set {
                if (leftGrid.BackColor == value) {
                    return;
                }

                if (ResourcesLabelColor == ResourcesLabelColorSecond) {
                    ResourcesLabelColorSecond = value;
                }

                leftGrid.LabelColor = value;
                rightGrid.LabelColor = value;
            }
        }

        [Category("Colors"), Description("Second color for an resources bar used for a linear gradient")]
        public Color ResourcesLabelColorSecond {
            get {
                return leftGrid.LabelColorSecond;
            }
            set {
                if (ResourcesLabelColorSecond == value) {
                    return;
                }

                leftGrid.LabelColorSecond = value;
                rightGrid.LabelColorSecond = value;
            }
        }

        public Boolean ShouldSerializeResourcesLabelColorSecond() {
            return leftGrid.ShouldSerializeLabelColorSecond();
        }

        /// <summary>
        /// Also sent to both grids so the selected row looks the same in the lists.
        /// </summary>
        [Category("Colors"), DefaultValue(typeof(Color), "Highlight"), Description("Selected resource's color.")]
        public Color SelectedResourceColor {
            get {
                return selectedResourceColor;
            }
            set {
                if (selectedResourceColor == value) {
                    return;
                }

                selectedResourceColor = value;

                leftGrid.SelectedColor = value;
                rightGrid.SelectedColor = value;

                Invalidate();
            }
        }

        [Category("Appearance"), DefaultValue(FirstDayOfWeek.Hidden), Description("Displays week numbers in a header."), Localizable(true)]
        public override FirstDayOfWeek ShowWeekNumbers {
            get {
                return base.ShowWeekNumbers;
            }
            set {
                base.ShowWeekNumbers = value;
            }
        }

        [Category("Appearance"), DefaultValue("{0}"), Description("A format of a week number displayed on a calendar."), Localizable(true)]
        public override string WeekFormat {
            get {
                return base.WeekFormat;
            }
            set {
                base.WeekFormat = value;
            }
        }

        [Category("Appearance"), DefaultValue(CalendarWeekRule.FirstDay), Description("Determines a method to calculate a day of week number."), Localizable(true)]
        public CalendarWeekRule WeekRule {
            get {
                return weekRule;
            }
            set {
                if (weekRule == value) {
                    return;
                }

                weekRule = value;

                Resync(true);
                Invalidate();
            }
        }

        /// <summary>
        /// FirstSunday and FirstMonday use WeekRule with that first day. Any other setting uses the
        /// current culture's first day and week rule. The number always comes from the current
        /// culture's calendar.
        /// </summary>
        protected virtual int GetWeekNumber(DateTime dt) {
            DayOfWeek dw;
            CalendarWeekRule cwr;

            switch (ShowWeekNumbers) {
                case FirstDayOfWeek.FirstSunday:
                    dw = DayOfWeek.Sunday;
                    cwr = WeekRule;
                    break;

                case FirstDayOfWeek.FirstMonday:
                    dw = DayOfWeek.Monday;
                    cwr = WeekRule;
                    break;

                default:
                    dw = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
                    cwr = CultureInfo.CurrentCulture.DateTimeFormat.CalendarWeekRule;
                    break;
            }

            return CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(dt, cwr, dw);
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int TopLabelHeight {
            get {
                return topLabelHeight;
            }
            set {
                topLabelHeight = value;

                Resync(true); 
            }
        }

        /// <summary>
        /// Header height. Default font without week numbers gives 32 + 17 = 49 pixels; with week
        /// numbers, 64. A non-zero TopLabelHeight replaces the whole computation.
        /// </summary>
        private int labelHeight {
            get {
                if (TopLabelHeight != 0) {
                    return TopLabelHeight;
                }

                int res = 32;

                if (DateFont == null) {
                    res += 17;
                }
                else {
                    res += DateFont.Height + 5;
                }

                if (isWeekNumbers) {
                    res += weekHeight;
                }

                return res;
            }
        }

        /// <summary>
        /// Layout: the dates band spans the top, minus the vertical bar. Below it sit the left
        /// list, the workspace and the right list, all above the horizontal bar. Workspace sizes
        /// are clamped at zero so a tiny control yields an empty rectangle rather than a negative
        /// one. Unknown values throw.
        /// </summary>
        public Rectangle GetRegionRectangle(Regions region) {
            switch (region) {
                case Regions.DatesLabel: {
                        return new Rectangle(Point.Empty, new Size(InternalWidth - VerticalScrollBarWidth, labelHeight));
                    }

                case Regions.ResourcesLabel: {
                        return new Rectangle(new Point(0, labelHeight), new Size(LeftResourceWidth, InternalHeight - HorizontalScrollBarHeight - labelHeight));
                    }

                case Regions.RightResourcesLabel: {
                        return new Rectangle(new Point(InternalWidth - RightResourceWidth - VerticalScrollBarWidth, labelHeight), new Size(RightResourceWidth, InternalHeight - HorizontalScrollBarHeight - labelHeight));
                    }

                case Regions.Workspace: {
                        Size size = new Size(Math.Max(InternalWidth - LeftResourceWidth - RightResourceWidth - VerticalScrollBarWidth, 0), Math.Max(InternalHeight - labelHeight - HorizontalScrollBarHeight, 0));
                        return new Rectangle(new Point(LeftResourceWidth, labelHeight), size);
                    }

                default: {
                        throw new ArgumentUnexpectedValueException("region");
                    }
            }
        }

        /// <summary>
        /// Rounds up, so a partial cell at the right edge counts. Example: a 310-pixel workspace
        /// with 15-pixel cells gives 20 whole cells plus 1. With checkMax the count is also capped
        /// at the cells that reach MaxDate, plus the cell starting at FirstDateTime.
        /// </summary>
        private int getCellCount(Boolean checkMax) {
            int cw = GetRegionRectangle(Regions.Workspace).Width;

            int cellCount = cw / cellWidth;

            if (cw % cellWidth != 0) {
                cellCount++;
            }

            if (!checkMax) {
                return cellCount;
            }

            // максимум клеток видимых не превышает максимума
            double cellPageCount = CalendarTools.Div(MaxDate - FirstDateTime, CellTimeSpan, true) + 1; // +1 !!!

            return Math.Min((int)cellPageCount, cellCount);
        }

        /// <summary>
        /// Takes a resource Index and converts it to a visible position. Returns Empty for rows
        /// scrolled above FirstResource, for negative positions and for rows starting below the
        /// control. The row spans the full control width, one pixel short of the row pitch so the
        /// separator line shows. Example: pitch 20 and labelHeight 49 put the third row from the
        /// top at y 89.
        /// </summary>
        public Rectangle GetResourceRectangle(int index) {
            if (0 > index || index >= Resources.Count) {
                throw new ArgumentOutOfRangeException("index");
            }

            index = Resources.GetVisibleIndex(index);

            // The specified resource is out of current vertical scrolling shifting on a control.
            if (index < FirstResource) {
                return Rectangle.Empty;
            }

            index = index - FirstResource;

            int height = resourceHeight;

            int top = index * resourceHeight + labelHeight;

            if (top >= InternalHeight) {
                return Rectangle.Empty;
            }

            return new Rectangle(0, top, InternalWidth, height - 1);
        }

        /// <summary>
        /// Default row pitch is the font height plus 7 pixels of padding.
        /// </summary>
        private int resourceHeight {
            get {
                if (RowHeight == 0) {
                    return (int)Font.GetHeight() + 7;
                }

                return RowHeight;
            }
        }

        /// <summary>
        /// Rows that fit fully, plus one for a partly shown row. Example: a 100-pixel list with
        /// 20-pixel rows gives 6.
        /// </summary>
        [Browsable(false)]
        public int VisibleResources {
            get {
                int visibleResourcesCount = GetRegionRectangle(Regions.ResourcesLabel).Height / resourceHeight + 1;

                return Math.Max(visibleResourcesCount, 0);
            }
        }

        /// <summary>
        /// Covers the capped cell count, so near MaxDate the visible span shrinks.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeSpan VisibleTime {
            get {
                return CalendarTools.Mul(CellTimeSpan, getCellCount(true));
            }
        }

        /// <summary>
        /// x = LeftResourceWidth + cells elapsed since FirstDateTime × CellWidth. Dates before
        /// FirstDateTime give points left of the workspace, possibly negative. Example: 3 cells
        /// after FirstDateTime, 15-pixel cells and a 100-pixel left list give 145.
        /// </summary>
        public int GetDateTimeLeftPoint(DateTime dt, Boolean truncated) {
            TimeSpan ts = dt - FirstDateTime;

            double cx;

            if (truncated) {
                cx = CalendarTools.Div(ts, CellTimeSpan, true) * cellWidth;
            }
            else {
                cx = CalendarTools.Div(ts, CellTimeSpan, true) * cellWidth;
            }

            return LeftResourceWidth + (int)cx;
        }

        public int GetDateTimeLeftPoint(DateTime dt) {
            return GetDateTimeLeftPoint(dt, false);
        }

        /// <summary>
        /// Every style except BoxWithText trims a quarter of the row pitch from the top and from
        /// the bottom. Example: a 20-pixel row loses 5 pixels at each end.
        /// </summary>
        private void smallerAppointment(ref Rectangle rt) {
            if (AppointmentBoxStyle != AppointmentBoxStyle.BoxWithText) {
                int sm = resourceHeight / 4;

                rt.Y += sm;
                rt.Height -= 2 * sm;
            }
        }

        /// <summary>
        /// Returns Empty for an out-of-range or hidden resource and for an appointment entirely
        /// outside the workspace columns. Otherwise the box is clipped to the workspace, widened to
        /// at least 4 pixels so very short appointments stay visible and hittable, and given the
        /// row's vertical extent. A row scrolled out of view yields Empty from
        /// GetResourceRectangle, so the height below goes negative, and DrawAppointment skips
        /// rectangles whose height is not positive.
        /// </summary>
        public Rectangle GetAppointmentRectangle(Appointment ap) {
            if (ap == null) {
                throw new ArgumentNullException("ap");
            }

            if (0 > ap.ResourceIndex || ap.ResourceIndex >= Resources.Count) {
                return Rectangle.Empty;
            }

            if (ap.VisibleResourceIndex < 0) {
                return Rectangle.Empty;
            }

            Rectangle crt = GetRegionRectangle(Regions.Workspace);

            int left = GetDateTimeLeftPoint(ap.dateStart);
            int right = GetDateTimeLeftPoint(ap.dateStop);

            if (right < crt.Left || left > crt.Right) {
                return Rectangle.Empty;
            }

            left = Math.Max(left, crt.Left);
            right = Math.Min(right, crt.Right);

            // Example: a zero-length appointment at x 200 becomes a box from 200 to 204.
            if (left + 4 > right) {
                right = left + 4;
            }

            crt = GetResourceRectangle(ap.ResourceIndex);

            crt.X = left;
            crt.Width = right - left;

            // чтобы было видно линии
            crt.Height -= 1;

            smallerAppointment(ref crt);

            return crt;
        }
        /// <summary>
        /// Pixels kept clear of text at an end that has the given terminator shape when drawing.
        /// Standard and all pin or triangle shapes reserve nothing.
        /// </summary>
        private static int getTerminatorMargin(AppTerminator term) {
            switch (term) {
                case AppTerminator.Arrow:
                    return 4;

                case AppTerminator.TopArrow:
                case AppTerminator.BottomArrow:
                    return 6;

                case AppTerminator.Round:
                    return 2;

                default: {
                        return 0;
                    }
            }
        }

        public override Rectangle GetAppointmentTextRectangle(Appointment ap) {
            return getAppointmentTextRectangle(ap, true);
        }

        /// <summary>
        /// eip is true for the in-place editor, which reserves half a cell at each non-standard
        /// end; drawing uses the exact per-shape margins instead. The rectangle is then inset by
        /// the margin plus one pixel on the left, by the margin on the right, and by one pixel at
        /// the top.
        /// </summary>
        private Rectangle getAppointmentTextRectangle(Appointment ap, Boolean eip) {
            Rectangle rt = GetAppointmentRectangle(ap);

            int l, r;

            if (eip) {
                l = (ap.BeginTerminator == AppTerminator.Standard ? 0 : CellWidth/2);
                r = (ap.EndTerminator == AppTerminator.Standard ? 0 : CellWidth/2);
            }
            else {
                l = getTerminatorMargin(ap.BeginTerminator);
                r = getTerminatorMargin(ap.EndTerminator);
            }

            if (rt.X < LeftResourceWidth) {
                int d = LeftResourceWidth - rt.X;

                rt.X += d;
                rt.Width -= d;
            }

            rt.X += l + 1;
            rt.Width -= l + 1;
            rt.Width -= r;

            rt.Y += 1;
            rt.Height -= 1;

            return rt;
        }
        
        /// <summary>
        /// Centre of the cell holding dt, moved right to the workspace edge if it falls on the left
        /// list, at the vertical middle of the row. An index at or beyond Resources.Count gives
        /// Point.Empty; a negative one makes GetResourceRectangle throw.
        /// </summary>
        internal override Point GetMenuPoint(DateTime dt, int res) {
            if (res >= Resources.Count) {
                return Point.Empty;
            }

            int x = GetDateTimeLeftPoint(dt, true) + CellWidth/2;

            if (x < LeftResourceWidth) {
                x = LeftResourceWidth;
            }

            return new Point(x, GetResourceRectangle(res).Y + resourceHeight/2);
        }

        /// <summary>
        /// The dates band is tested first, then the left list. Every other point, including the
        /// right list and the scroll bar areas, reports Workspace.
        /// </summary>
        public Regions HitTest(Point pt) {
            Rectangle mk = GetRegionRectangle(Regions.DatesLabel);

            if (mk.Contains(pt)) {
                return Regions.DatesLabel;
            }

            if (GetRegionRectangle(Regions.ResourcesLabel).Contains(pt)) {
                return Regions.ResourcesLabel;
            }

            return Regions.Workspace;
        }

        /// <summary>
        /// Returns DateTime.MinValue as a no-hit marker outside the workspace columns. The
        /// y-coordinate is not checked, so header clicks also map to a time. Example: workspace
        /// left 100, 15-pixel cells and x 137 give d 37, which is 2 whole cells past FirstDateTime.
        /// </summary>
        public override DateTime HitDateTimeTest(Point pt) {
            Rectangle crt = GetRegionRectangle(Regions.Workspace);

            if (pt.X < crt.Left || pt.X >= crt.Right) {
                return DateTime.MinValue;
            }

            int d = pt.X - crt.Left;

            return FirstDateTime + CalendarTools.Mul(CellTimeSpan, d / CellWidth);
        }

        // Returns an index of resource indicated by a Point.
        public override int HitResourceTest(Point pt) {
            int height = pt.Y - labelHeight;
            int index = height / resourceHeight + FirstResource;

            if (index < 0) {
                return -1;
            }

            if (index >= Resources.Visible.Count) {
                return -1;
            }

            return Resources.Visible[index].Index;
        }

        /// <summary>
        /// Selected appointments are painted last, on top, in paintWorkspace, so they are tested
        /// first and a click lands on the box the user sees.
        /// </summary>
        public override Appointment HitAppointmentTest(Point pt) {
            // Primary selected appointment must not be overlapped by other unselected appointments.
            // So we have to check it first.
            foreach (Appointment ap in CurrentApps) {
                if (ap.Selected) {
                    Rectangle rt = GetAppointmentRectangle(ap);

                    if (rt.Contains(pt)) {
                        return ap;
                    }
                }
            }

            foreach (Appointment ap in CurrentApps) {
                if (!ap.Selected) {
                    if (GetAppointmentRectangle(ap).Contains(pt)) {
                        return ap;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The outer 3 pixels at each end are resize handles. The end margin is tested first, so in
        /// a 4-pixel box from 100 to 104 any x from 101 up hits EndMargin and only x 100 hits
        /// BeginMargin.
        /// </summary>
        internal override AppRegion HitAppointmentRegion(Appointment ap, Point pt) {
            Rectangle rt = GetAppointmentRectangle(ap);

            if (!rt.Contains(pt)) {
                return AppRegion.None;
            }

            if (pt.X >= rt.Right - 3) {
                return AppRegion.EndMargin;
            }

            if (pt.X <= rt.Left + 3) {
                return AppRegion.BeginMargin;
            }

            return AppRegion.Content;
        }

        /// <summary>
        /// True when dt starts a new period at this header granularity: midnight for Day, midnight
        /// on the 1st for Month. Year boundaries are drawn by separate loops, so Year always gives
        /// false.
        /// </summary>
        private static Boolean isHeaderRes(HeaderRes hr, DateTime dt) {
            switch (hr) {
                case HeaderRes.Day:
                    return dt.TimeOfDay == TimeSpan.Zero;

                case HeaderRes.Month:
                    return dt.Day == 1 && dt.TimeOfDay == TimeSpan.Zero;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Compares positions in the HoursResolutions enum: below OneDay gives Year labels, above
        /// Twelve gives Day labels, and OneDay through Twelve gives Month labels.
        /// </summary>
        private HeaderRes getHeaderRes() {
            if (HoursResolution < HoursResolutions.OneDay) {
                return HeaderRes.Year;
            }

            if (HoursResolution > HoursResolutions.Twelve) { // остальные
                return HeaderRes.Day;
            }

            return HeaderRes.Month;
        }

        /// <summary>
        /// DateLabelFormat overrides the Day and Month defaults, the long date "D" and the
        /// year-month "y", but Year labels always use the four-digit year.
        /// </summary>
        private String dateToString(HeaderRes hr, DateTime dt) {
            String fmt = DateLabelFormat;
            String txt;

            switch (hr) {
                case HeaderRes.Day: {
                        if (fmt == null) {
                            fmt = "{0:D}"; // Long date format
                        }

                        break;
                    }

                case HeaderRes.Month: {
                        if (fmt == null) {
                            fmt = "{0:y}"; // Year Month
                        }

                        break;
                    }

                case HeaderRes.Year: {
                        fmt = "{0:yyyy}";
                        break;
                    }
            }

            try {
                txt = String.Format(CultureInfo.CurrentCulture, fmt, dt);
            }
            catch (FormatException) {
                txt = PrivoTra.Properties.Resources.StrInvalidFormat;
            }

            return txt;
        }

        /// <summary>
        /// Both the week's start and end dates are passed, so a custom format may show a range
        /// through {1}. The default shows only the start, as day and abbreviated month.
        /// </summary>
        private String dateWeekToString(DateTime dt, DateTime dtTo) {
            String fmt = DateLabelFormat;

            if (fmt == null) {
                fmt = "{0:d MMM}";
            }

            try {
                return String.Format(CultureInfo.CurrentCulture, fmt, dt, dtTo);
            }
            catch (FormatException) {
                return PrivoTra.Properties.Resources.StrInvalidFormat;
            }
        }

        /// <summary>
        /// Ruler header: fills the band above the 7-pixel strip and walks the visible cells,
        /// letting getDateInfo decide each cell's tick height, label, bold line, week marker and
        /// AM/PM suffix. It then adds year boundaries and a leading period label. Finally it paints
        /// the strip with the spans of selected appointments and the selected time range.
        /// </summary>
        private void paintDatesLabelRuler(Graphics g) {
            const int dy = 7;

            Rectangle crt = GetRegionRectangle(Regions.DatesLabel);

            crt.Height -= dy;

            if (crt.Width <= 0) {
                return;
            }

            // Fonts, brushes and pens are created per paint and released by the nested using
            // blocks.
            using(Font font = new Font("Arial", 9)) {
                using(Font fontBig = new Font("Arial", 11)) {
                    using(Font fontSmall = new Font("Arial", 7)) {
                        using(Brush fore2 = new SolidBrush(ForeColor)) {
                            using(Brush wbrush = new SolidBrush(SystemColors.Window)) {
                                using(Pen pen = new Pen(LineColor)) {
                                    using(Pen boldPen = new Pen(ControlPaint.Dark(DatesLabelColorSecond))) {
                                        Font fontBig2 = DateFont == null ? fontBig : DateFont;

                                        if (paintBack) {
                                            CalendarTools.FillRectangle(g, crt, DatesLabelColor, DatesLabelColorSecond, true);
                                        }

                                        HeaderRes hr = getHeaderRes();

                                        int x;

                                        if (TodayMarkerVisible) {
                                            x = GetDateTimeLeftPoint(DateTime.Now);

                                            // Today marker: a 10-pixel gradient ending at the
                                            // current time, fading from transparent to
                                            // TodayMarkerColor, in the bottom 20 pixels of the
                                            // band.
                                            CalendarTools.FillRectangle(g, new Rectangle(x - 10, crt.Bottom - resHeaderHeight, 10, resHeaderHeight), Color.FromArgb(0, TodayMarkerColor), TodayMarkerColor, false);
                                        }

                                        // AM/PM suffixes are used only when labels are hours, that
                                        // is, with Day-level headers.
                                        Boolean ampm = AMPM && hr == HeaderRes.Day;

                                        TimeSpan cellTime = CellTimeSpan;

                                        DateTime dt = FirstDateTime;

                                        int left = LeftResourceWidth;
                                        int actfirst = int.MaxValue;
                                        Boolean first = true;

                                        int cellCount = getCellCount(true);

                                        for (int i = 0; i < cellCount; i++) {
                                            String day = null;
                                            Boolean boldLine = false;
                                            bool week;

                                            // getDateInfo returns true for the cell whose hour
                                            // label gets a suffix. The suffix is cut to one letter
                                            // when cells are narrower than 15 pixels.
                                            if (getDateInfo(dt, ampm, ref first, ref boldLine, ref day, out week)) {
                                                String ms = CalendarTools.GetAMPM(dt.Hour < 12);

                                                if (CellWidth < weekHeight && ms.Length > 1) {
                                                    ms = ms.Substring(0, 1);
                                                }

                                                g.DrawString(ms, fontSmall, fore2, left + 14, crt.Height - resHeaderHeight - 3);
                                            }

                                            // Unlabelled cells get an 8-pixel tick; cells with a
                                            // label, even an empty one, get a 20-pixel tick.
                                            int yLow = 8;

                                            if (day != null) {
                                                g.DrawString(day, font, fore2, left, crt.Height - resHeaderHeight - 2);

                                                yLow = resHeaderHeight;

                                                // Only a non-empty label on a period boundary gets
                                                // the tall bold line and the big period label.
                                                // actfirst records the first such boundary for the
                                                // leading label below.
                                                if (day.Length != 0 && isHeaderRes(hr, dt)) {
                                                    g.DrawLine(boldPen, left, 5, left, crt.Height - 5);
                                                    g.DrawString(dateToString(hr, dt), fontBig2, fore2, left, 5); // YYYY y

                                                    if (actfirst == int.MaxValue) {
                                                        actfirst = left;
                                                    }
                                                }
                                            }

                                            // A week start gets a double bold line from y 21 down
                                            // to the bottom, with the week number in WeekFormat
                                            // beside it.
                                            if (week) {
                                                int wtop = 21;

                                                g.DrawLine(boldPen, left, wtop, left, crt.Bottom);
                                                g.DrawLine(boldPen, left - 1, wtop, left - 1, crt.Bottom);

                                                int weekNr = GetWeekNumber(dt);

                                                String txt;

                                                try {
                                                    txt = String.Format(CultureInfo.CurrentCulture, WeekFormat, weekNr);
                                                }
                                                catch (FormatException) {
                                                    txt = PrivoTra.Properties.Resources.StrInvalidFormat;
                                                }

                                                g.DrawString(txt, font, fore2, left, wtop);
                                            }
                                            else {
                                                g.DrawLine(boldPen, left, crt.Bottom - yLow, left, crt.Bottom);

                                                if (boldLine) {
                                                    g.DrawLine(boldPen, left - 1, crt.Bottom - yLow, left - 1, crt.Bottom);
                                                }
                                            }

                                            dt += cellTime;
                                            left += cellWidth;
                                        }

                                        // Year boundaries are placed with GetDateTimeLeftPoint
                                        // rather than from the cell walk, because at coarse
                                        // resolutions 1 January can fall inside a cell.
                                        if (hr == HeaderRes.Year) {
                                            dt = new DateTime(FirstDateTime.Year, 1, 1);

                                            while (true) {
                                                left = GetDateTimeLeftPoint(dt);

                                                if (left > crt.Right) {
                                                    break;
                                                }

                                                if (left >= crt.Left + LeftResourceWidth) {
                                                    g.DrawLine(boldPen, left, 5, left, crt.Height);
                                                    g.DrawString(dateToString(hr, dt), fontBig2, fore2, left, 5);

                                                    if (actfirst == int.MaxValue) {
                                                        actfirst = left;
                                                    }
                                                }

                                                dt = new DateTime(dt.Year + 1, 1, 1);
                                            }
                                        }

                                        // When no boundary sits at the workspace's left edge, the
                                        // current period's label is drawn ending at the first
                                        // boundary. It is moved further left when it would not
                                        // fit, and never starts to the right of the workspace
                                        // edge.
                                        if (actfirst > LeftResourceWidth) {
                                            String firstLabel = dateToString(hr, FirstDateTime);
                                            float first2 = g.MeasureString(firstLabel, fontBig2).Width;
                                            float actfirst2 = actfirst - first2;

                                            if (actfirst2 > LeftResourceWidth) {
                                                actfirst2 = LeftResourceWidth;
                                            }

                                            g.DrawString(firstLabel, fontBig2, fore2, actfirst2, 5);
                                        }

                                        // resource cells
                                        crt.Y = crt.Bottom;
                                        crt.Height = dy;

                                        if (paintBack) {
                                            g.FillRectangle(wbrush, crt);

                                            foreach (Appointment ap in CurrentApps) {
                                                if (ap.Selected) {
                                                    int v1 = GetDateTimeLeftPoint(ap.dateStart);
                                                    int v2 = GetDateTimeLeftPoint(ap.dateStop);

                                                    // An appointment without a busy color is marked with
                                                    // SelectedColor.
                                                    using(Brush brush = new SolidBrush(ap.BusyColor == Color.Empty ? SelectedColor : ap.BusyColor)) {
                                                        g.FillRectangle(brush, v1, crt.Top, v2 - v1 + 1, crt.Height);
                                                    }
                                                }
                                            }

                                            if (SelectedDateBegin < SelectedDateEnd) {
                                                int p1 = GetDateTimeLeftPoint(SelectedDateBegin);
                                                int p2 = GetDateTimeLeftPoint(SelectedDateEnd);

                                                using(Brush brush = new SolidBrush(SelectedColor)) {
                                                    g.FillRectangle(brush, p1, crt.Top, p2 - p1 + 1, crt.Height);
                                                }
                                            }
                                        }

                                        g.DrawLine(pen, crt.Left, crt.Top, crt.Right, crt.Top);
                                        g.DrawLine(pen, crt.Left, crt.Bottom - 1, crt.Right, crt.Bottom - 1);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Describes one header cell. lbl stays null for no label; "" means a tall tick with no
        /// text. boldLine marks a major line and week a week-start marker. The return value asks
        /// for an AM/PM suffix. Callers must pass lbl as null and boldLine as false, since most
        /// branches only set them in some cases.
        /// </summary>
        private Boolean getDateInfo(DateTime dt, Boolean ampm, ref Boolean first, ref Boolean boldLine, ref String lbl, out bool week) {
            int ihour = dt.Hour;

            // 12-hour conversion: hour 0 becomes 12 and 13 to 23 become 1 to 11, so 15 becomes 3.
            if (ampm) {
                if (ihour == 0) {
                    ihour = 12;
                }
                else if (ihour > 12) {
                    ihour -= 12;
                }
            }

            // The week starts on the day ShowWeekNumbers names, or on the culture's first day of
            // the week for Default.
            DayOfWeek firstDay = getShowWeekNumbers();

            if (!isWeekNumbers) {
                week = false;
            }
            else {
                week = dt.TimeOfDay == TimeSpan.Zero && dt.DayOfWeek == firstDay;
            }

            switch (HoursResolution) {
                // Bold lines and labels appear at week numbers ending in 0 or 1, for example 10,
                // 11, 20 and 21. Labels are suppressed from week 50 on, and the week flag follows
                // the bold line.
                case HoursResolutions.TwoWeeks: {
                        int num = GetWeekNumber(dt);

                        boldLine = num % 10 == 0 || (num - 1) % 10 == 0;

                        if (num < 50) {
                            if (boldLine) {
                                lbl = dateWeekToString(dt, dt.AddDays(13));
                            }
                        }

                        week = boldLine;
                        break;
                    }

                // Bold lines and labels appear at week 1 and every fifth week.
                case HoursResolutions.Week: {
                        int num = GetWeekNumber(dt);

                        boldLine = num == 1 || num % 5 == 0;

                        if (num < 50) {
                            if (boldLine) {
                                lbl = dateWeekToString(dt, dt.AddDays(6));
                            }
                        }

                        week = boldLine;

                        break;
                    }

                // Odd days are labelled, except a month's last day, which would sit beside the
                // label of day 1 when both are odd. The bold line marks the first weekday.
                case HoursResolutions.OneDay: {
                        if (dt.Day % 2 == 1) {
                            if (dt.AddDays(1).Month == dt.Month) {
                                lbl = dt.Day.ToString(CultureInfo.CurrentCulture);
                            }
                        }

                        boldLine = dt.DayOfWeek == firstDay;
                        break;
                    }

                case HoursResolutions.Twelve: {
                        if (dt.TimeOfDay == TimeSpan.Zero) {
                            lbl = dt.Day.ToString(CultureInfo.CurrentCulture);
                            boldLine = dt.DayOfWeek == firstDay;
                        }

                        break;
                    }

                case HoursResolutions.Six:
                case HoursResolutions.Four: {
                        if (ihour % 12 == 0) {
                            lbl = ihour.ToString(CultureInfo.CurrentCulture);
                        }

                        boldLine = ihour % 12 == 0 && dt.Minute == 0;
                        break;
                    }

                case HoursResolutions.Three:
                case HoursResolutions.Two: {
                        if (ihour % 6 == 0) {
                            lbl = ihour.ToString(CultureInfo.CurrentCulture);
                        }

                        boldLine = ihour % 6 == 0 && dt.Minute == 0;
                        break;
                    }

                // Label density follows cell width: every hour from 25 pixels, every 2nd from 10,
                // every 3rd from 6, every 6th from 4. Below that, every 3rd hour gets only a tall
                // tick.
                case HoursResolutions.One: {
                        if (CellWidth >= 25) {
                            lbl = ihour.ToString(CultureInfo.CurrentCulture);
                        }
                        else if (CellWidth >= 10) {
                            if (ihour % 2 == 0) {
                                lbl = ihour.ToString(CultureInfo.CurrentCulture);
                            }
                        }
                        else if (CellWidth >= 6) {
                            if (ihour % 3 == 0) {
                                lbl = ihour.ToString(CultureInfo.CurrentCulture);
                            }
                        }
                        else if (CellWidth >= 4) {
                            if (ihour % 6 == 0) {
                                lbl = ihour.ToString(CultureInfo.CurrentCulture);
                            }
                        }
                        else if (ihour % 3 == 0) {
                            lbl = " ";
                        }

                        boldLine = ihour % 12 == 0 && dt.Minute == 0;

                        break;
                    }

                case HoursResolutions.Half: {
                        if (dt.Minute == 0) {
                            lbl = ihour.ToString(CultureInfo.CurrentCulture);
                        }

                        boldLine = ihour % 3 == 0 && dt.Minute == 0;

                        break;
                    }

                case HoursResolutions.TwentyMinutes:
                case HoursResolutions.Quart:
                case HoursResolutions.TenMinutes:
                case HoursResolutions.SixMinutes:
                // Whole hours get a label and a bold line, and half hours get a tall unlabelled
                // tick.
                case HoursResolutions.FiveMinutes: {
                        if (dt.Minute == 0) {
                            lbl = ihour.ToString(CultureInfo.CurrentCulture);
                            boldLine = true;
                        }
                        else if (dt.Minute == 30) {
                            lbl = "";
                        }

                        break;
                    }

                // Every 15 minutes gets an "hh:mm" label and a bold line, and every 5 minutes a
                // tall tick. "hh" is the 12-hour clock format.
                case HoursResolutions.Minute: {
                        if (dt.Minute % weekHeight == 0) {
                            lbl = dt.ToString("hh:mm", CultureInfo.CurrentCulture);
                            boldLine = true;
                        }
                        else if (dt.Minute % 5 == 0) {
                            lbl = "";
                        }

                        break;
                    }

                case HoursResolutions.QuarterMinute: {
                        if (dt.Minute % 5 == 0 && dt.Second == 0) {
                            lbl = dt.ToString("hh:mm", CultureInfo.CurrentCulture);
                            boldLine = true;
                        }
                        else if (dt.Second == 0) {
                            lbl = "";
                        }

                        break;
                    }

                case HoursResolutions.Second: {
                        if (dt.Second % weekHeight == 0) {
                            lbl = dt.ToString("hh:mm:ss", CultureInfo.CurrentCulture);
                            boldLine = true;
                        }
                        else if (dt.Second % 5 == 0) {
                            lbl = "";
                        }

                        break;
                    }
            }

            // 12 PM
            if (ampm && dt.Minute == 0 && CellWidth > 10) {
                if (ihour == 12) {
                    first = false;
                    lbl = "12";

                    return true;
                }

                if (first) {
                    first = false;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Cells header: rows drawn upward from the bottom of the band, with lbl in the lowest 13
        /// pixels, lbl2 in the row up to 28, an optional week-number row up to 42, and the big
        /// period header above. Each label is drawn lazily when the next one starts, centred in the
        /// span between the previous label's x and the current cell. The first and last cells are
        /// forced to be boundaries so that every open span gets closed.
        /// </summary>
        private void paintDatesLabelCells(Graphics g) {
            const int dy = 7;

            Rectangle crt = GetRegionRectangle(Regions.DatesLabel);

            crt.Height -= dy;

            if (crt.Width <= 0) {
                return;
            }

            // The font shrinks with the cell: 8 points normally, 7 below 20 pixels and 6 below 15.
            int height = 8;

            if (CellWidth < weekHeight) {
                height = 6;
            }
            else if (CellWidth < resHeaderHeight) {
                height = 7;
            }

            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap)) {
                using (Font fontSmall = new Font("Arial", height)) {
                    using (Brush fore2 = new SolidBrush(ForeColor)) {
                        using (Brush wbrush = new SolidBrush(SystemColors.Window)) {
                            using (Pen pen = new Pen(LineColor)) {
                                using (Pen boldPen = new Pen(ControlPaint.Dark(DatesLabelColorSecond))) {
                                    format.Alignment = StringAlignment.Center;
                                    format.Trimming = StringTrimming.Character;

                                    Font fontBig2 = DateFont == null ? fontSmall : DateFont;

                                    if (paintBack) {
                                        CalendarTools.FillRectangle(g, crt, DatesLabelColor, DatesLabelColorSecond, true);
                                    }

                                    HeaderRes hr = getHeaderRes();

                                    int x;

                                    if (TodayMarkerVisible) {
                                        x = GetDateTimeLeftPoint(DateTime.Now);

                                        // Unlike the ruler style, the marker is drawn only when
                                        // the current time lies between the two resource lists.
                                        if (LeftResourceWidth <= x && x <= Width - RightResourceWidth) { // within the boundary
                                            CalendarTools.FillRectangle(g, new Rectangle(x - 10, crt.Bottom - 28, 10, 28), Color.FromArgb(0, TodayMarkerColor), TodayMarkerColor, false);
                                        }
                                    }

                                    Boolean ampm = AMPM && hr == HeaderRes.Day;

                                    TimeSpan cellTime = CellTimeSpan;

                                    DateTime dt = FirstDateTime;

                                    int left = LeftResourceWidth;
                                    Boolean first = true;
                                    int cellCount = getCellCount(true);

                                    String day1 = null;
                                    String day2 = null;
                                    // Holds the week number of the span that began at actfirst. It
                                    // is drawn when the next week boundary closes that span.
                                    int firstDayOfMonth = GetWeekNumber(FirstDateTime);
                                    String headerText = dateToString(hr, FirstDateTime);
                                    int monthPano = 0; // x-coordinate 
                                    int weekPano = 0;
                                    int actfirst = int.MaxValue;
                                    int actlast = int.MaxValue;

                                    // Height available for the big period header above the label
                                    // rows: the band minus 28, or minus 44 with week numbers.
                                    int sizey = crt.Height - (isWeekNumbers ? 44 : 28);

                                    for (int i = 0; i < cellCount; i++) {
                                        string nday1 = null, nday2 = null;
                                        Boolean week = false;

                                        // The first and last cells start with empty labels and a
                                        // week flag, so every row gets a boundary there.
                                        // getDateInfoCells may overwrite them.
                                        if (i == cellCount-1 || i == 0) {
                                            nday1 = nday2 = "";
                                            week = true;
                                        }

                                        this.getDateInfoCells(dt, ampm, ref first, ref nday1, ref nday2, ref week);

                                        int isHeader = 0;

                                        // A new bottom-row label closes and draws the previous one
                                        // across the span it covered.
                                        if (nday1 != null) {
                                            if (day1 != null) {
                                                g.DrawString(day1, fontSmall, fore2, new Rectangle(monthPano, crt.Height - 13, left - monthPano, resHeaderHeight), format);
                                            }

                                            monthPano = left;
                                            day1 = nday1;

                                            isHeader = 13;
                                        }

                                        if (nday2 != null) {
                                            if (day2 != null) {
                                                g.DrawString(day2, fontSmall, fore2, new Rectangle(weekPano, crt.Height - 27, left - weekPano, resHeaderHeight), format);
                                            }

                                            weekPano = left;
                                            day2 = nday2;

                                            isHeader = 28;

                                            if (hr != HeaderRes.Year) {
                                                // The header is closed at period boundaries and at
                                                // the last cell, drawing the previous headerText
                                                // between actlast and this x, then taking this
                                                // cell's text. Year headers are handled by their own
                                                // loop.
                                                if (nday2 != null && isHeaderRes(hr, dt) || i == cellCount-1) {
                                                    g.DrawLine(boldPen, left, 0, left, sizey);
                                                    g.DrawString(headerText, fontBig2, fore2, new Rectangle(actlast, 0, left - actlast, sizey), format);

                                                    headerText = dateToString(hr, dt);
                                                    actlast = left;
                                                }
                                            }
                                        }

                                        // Cell 0 only opens the spans; the last cell records its
                                        // x. Both get a full-height line.
                                        if (i == 0) {
                                            actfirst = actlast = left;
                                            isHeader = crt.Height;
                                        }
                                        else if (i == cellCount-1) {
                                            actlast = left;
                                            isHeader = crt.Height;
                                        }
                                        else if (week) {
                                            // At a week boundary the line reaches the week row and
                                            // the finished week's number is drawn across its span.
                                            if (isHeader < 42) {
                                                isHeader = 42;
                                            }

                                            String txt;

                                            try {
                                                txt = String.Format(CultureInfo.CurrentCulture, WeekFormat, firstDayOfMonth);
                                            }
                                            catch (FormatException) {
                                                txt = PrivoTra.Properties.Resources.StrInvalidFormat;
                                            }

                                            g.DrawString(txt, fontSmall, fore2, new Rectangle(actfirst, crt.Height - 42, left - actfirst, crt.Height - 28), format);
                                            firstDayOfMonth = GetWeekNumber(dt);
                                            actfirst = left;
                                        }

                                        if (isHeader > 0) {
                                            g.DrawLine(boldPen, left, crt.Bottom - isHeader, left, crt.Bottom);
                                        }

                                        dt += cellTime;
                                        left += cellWidth;
                                    }

                                    // Steps back to the last cell's start, so the trailing week
                                    // label and the row separators end there.
                                    left -= cellWidth;

                                    // The last cell takes the branch above, so the final week span
                                    // is closed here.
                                    if (isWeekNumbers && left > actfirst) {
                                        String txt;

                                        try {
                                            txt = string.Format(CultureInfo.CurrentCulture, WeekFormat, firstDayOfMonth);
                                        }
                                        catch (FormatException) {
                                            txt = PrivoTra.Properties.Resources.StrInvalidFormat;
                                        }

                                        g.DrawString(txt, fontSmall, fore2, new Rectangle(actfirst, crt.Height - 42, left - actfirst, crt.Height - 28), format);
                                    }

                                    g.DrawLine(boldPen, LeftResourceWidth, crt.Height - 13, left, crt.Height - 13);
                                    g.DrawLine(boldPen, LeftResourceWidth, crt.Height - 28, left, crt.Height - 28);
                                    if (isWeekNumbers) {
                                        g.DrawLine(boldPen, LeftResourceWidth, crt.Height - 43, left, crt.Height - 43);
                                    }

                                    // Year headers span from each January 1 to the next, clipped
                                    // to the workspace. The first year is moved to the workspace's
                                    // left edge so its label stays visible.
                                    if (hr == HeaderRes.Year) {
                                        dt = new DateTime(FirstDateTime.Year, 1, 1);
                                        int right;

                                        while (true) {
                                            left = GetDateTimeLeftPoint(dt);

                                            if (left > crt.Right) {
                                                break;
                                            }

                                            if (left < crt.Left + LeftResourceWidth) {
                                                left = crt.Left + LeftResourceWidth;
                                            }

                                            if (left >= crt.Left + LeftResourceWidth) {
                                                g.DrawLine(boldPen, left, 0, left, crt.Height);

                                                right = GetDateTimeLeftPoint(dt.AddYears(1));

                                                if (right > crt.Right) {
                                                    right = crt.Right;
                                                }

                                                g.DrawString(dateToString(hr, dt), fontBig2, fore2, new Rectangle(left, 0, right - left, sizey), format);
                                            }

                                            dt = new DateTime(dt.Year + 1, 1, 1);
                                        }
                                    }

                                    // resource cells
                                    crt.Y = crt.Bottom;
                                    crt.Height = 7;

                                    if (paintBack) {
                                        g.FillRectangle(wbrush, crt);

                                        foreach (Appointment ap in CurrentApps) {
                                            if (ap.Selected) {
                                                int v1 = GetDateTimeLeftPoint(ap.dateStart);
                                                int v2 = GetDateTimeLeftPoint(ap.dateStop);

                                                using(Brush brush = new SolidBrush(ap.BusyColor == Color.Empty ? SelectedColor : ap.BusyColor)) {
                                                    g.FillRectangle(brush, v1, crt.Top, v2 - v1 + 1, crt.Height);
                                                }
                                            }
                                        }

                                        if (SelectedDateBegin < SelectedDateEnd) {
                                            int p1 = GetDateTimeLeftPoint(SelectedDateBegin);
                                            int p2 = GetDateTimeLeftPoint(SelectedDateEnd);

                                            using(Brush brush = new SolidBrush(SelectedColor)) {
                                                g.FillRectangle(brush, p1, crt.Top, p2 - p1 + 1, crt.Height);
                                            }
                                        }
                                    }

                                    g.DrawLine(pen, crt.Left, crt.Top, crt.Right, crt.Top);
                                    g.DrawLine(pen, crt.Left, crt.Bottom - 1, crt.Right, crt.Bottom - 1);
                                }
                            }
                        }
                    }
                }
            }
        }

        // ref - перед вызовом нужно инициализировать (случай lbl = null, lbl2 = null) 
        private void getDateInfoCells(DateTime dt, Boolean ampm, ref Boolean first, ref String lbl, ref String lbl2, ref bool week) {
            int ihour = dt.Hour;

            if (ampm) {
                if (ihour == 0) {
                    ihour = 12;
                }
                else if (ihour > 12) {
                    ihour -= 12;
                }
            }

            DayOfWeek firstDay = getShowWeekNumbers();

            if (!isWeekNumbers) {
                week = false;
            }
            else if (dt.TimeOfDay == TimeSpan.Zero && dt.DayOfWeek == firstDay) {
                week = true;
            }

            switch (HoursResolution) {
                case HoursResolutions.TwoWeeks: {
                        int num = GetWeekNumber(dt);

                        week = num % 10 == 0 || (num - 1) % 10 == 0;
                        lbl2 = dt.Day.ToString(CultureInfo.CurrentCulture);
                        lbl = dt.ToString("MMM", CultureInfo.CurrentCulture);
                        break;
                    }

                case HoursResolutions.Week: {
                        int num = GetWeekNumber(dt);

                        week = true;

                        lbl2 = dt.Day.ToString(CultureInfo.CurrentCulture);
                        lbl = dt.ToString("MMM", CultureInfo.CurrentCulture);

                        break;
                    }

                // At midnight the bottom row shows the day number and the row above shows the
                // weekday name, cut to two characters.
                case HoursResolutions.OneDay:
                case HoursResolutions.Twelve: {
                        if (dt.TimeOfDay == TimeSpan.Zero) {
                            lbl = dt.Day.ToString(CultureInfo.CurrentCulture);
                            lbl2 = dt.ToString("ddd", CultureInfo.CurrentCulture);

                            if (lbl2.Length > 2) {
                                lbl2 = lbl2.Substring(0, 2);
                            }
                        }

                        break;
                    }

                case HoursResolutions.Six:
                case HoursResolutions.Four:
                case HoursResolutions.Three:
                case HoursResolutions.Two:
                // The row above shows the hour and the bottom row the minutes. At the first whole
                // hour, or at 12, an AM/PM marker replaces the minutes.
                case HoursResolutions.One: {
                        lbl2 = ihour.ToString(CultureInfo.CurrentCulture);
                        lbl = dt.Minute.ToString("00", CultureInfo.CurrentCulture);

                        if (ampm && dt.Minute == 0 && (ihour == 12 || first)) {
                            first = false;
                            lbl = CalendarTools.GetAMPM(dt.Hour < 12);

                            if (ihour == 12) {
                                lbl2 = "12";
                            }
                        }

                        break;
                    }

                case HoursResolutions.Half:
                case HoursResolutions.TwentyMinutes:
                case HoursResolutions.Quart:
                case HoursResolutions.TenMinutes:
                case HoursResolutions.SixMinutes:
                case HoursResolutions.FiveMinutes:
                // Every cell shows its minutes; whole hours add the hour above, with the same
                // AM/PM rule as the hourly case.
                case HoursResolutions.Minute: {
                        int min = dt.Minute;

                        lbl = min.ToString("00", CultureInfo.CurrentCulture);

                        if (min == 0) {
                            lbl2 = ihour.ToString(CultureInfo.CurrentCulture);

                            if (ampm && (ihour == 12 || first)) {
                                first = false;
                                lbl = CalendarTools.GetAMPM(dt.Hour < 12);

                                if (ihour == 12) {
                                    lbl2 = "12";
                                }
                            }
                        }

                        break;
                    }

                case HoursResolutions.Second:
                // Seconds on the bottom row, and the 12-hour "hh:mm" above at each whole minute.
                case HoursResolutions.QuarterMinute: {
                        int sec = dt.Second;

                        if (sec == 0) {
                            lbl2 = dt.ToString("hh:mm", CultureInfo.CurrentCulture);
                        }

                        lbl = sec.ToString("00", CultureInfo.CurrentCulture);

                        break;
                    }
            }
        }
  
        /// <summary>
        /// Workspace painting, in order: base fill, then per-cell work and free hours, including
        /// per-resource overrides. Next come row backgrounds and lines, the selected cell range,
        /// vertical separators matching the header ticks, and year lines. Appointments and links
        /// are then drawn clipped to the workspace.
        /// </summary>
        private void paintWorkspace(Graphics g) {
            Rectangle crt = GetRegionRectangle(Regions.Workspace);

            if (crt.Height <= 0) {
                return;
            }

            GetDayInfoEventArgs e2 = null;

            using(Pen pen1 = new Pen(LineColor)) {
                using(Pen pen2 = new Pen(LineColor)) {
                    using(Brush fillBrush = new SolidBrush(SelectedColor)) {
                        pen2.DashStyle = DashStyle.Dot;

                        HeaderRes hr = getHeaderRes();

                        int top = 0;
                        // x of MaxDate, where row lines stop. A negative value is replaced by a
                        // large one so lines run to the right edge.
                        int maxx = GetDateTimeLeftPoint(MaxDate);

                        if (maxx < 0) {
                            maxx = 10000000;
                        }

                        if (crt.Width > 0 && paintBack) {
                            CalendarTools.FillRectangle(g, crt, WorkHourColor, WorkHourColorSecond, true);
                        }

                        int cellCount = getCellCount(true);
                        TimeSpan cellSpan = CellTimeSpan;
                        DateTime dt = FirstDateTime;

                        Rectangle rt2 = new Rectangle(LeftResourceWidth, crt.Top, cellWidth, crt.Bottom);

                        // work hours
                        if (paintBack) {
                            for (int i = 0; i < cellCount; i++) {
                                DateTime date = dt.Date;

                                // Cells run in time order, so a day's cells are consecutive and
                                // GetDayInfo is raised once per day rather than once per cell.
                                if (e2 == null || e2.Date != date) {
                                    e2 = new GetDayInfoEventArgs(this, date);
                                    OnGetDayInfo(e2);
                                }

                                bool free = e2.FreeDay;

                                // Only hourly headers compare against the work hours, begin
                                // inclusive and end exclusive. Coarser cells use only FreeDay.
                                if (!free && hr == HeaderRes.Day) {
                                    TimeSpan time = dt.TimeOfDay;

                                    free = !(e2.WorkHourBegin <= time && time < e2.WorkHourEnd); // has workDay and has workHour
                                }

                                if (free) {
                                    using(Brush brush = new SolidBrush(e2.FreeHourColor)) {
                                        g.FillRectangle(brush, rt2);
                                    }
                                }
                                else if (e2.IndividualWorkColor) {
                                    CalendarTools.FillRectangle(g, rt2, e2.WorkHourColor, e2.WorkHourColorSecond, true);
                                }

                                // Per-resource work hours are indexed by resource Index. The loop
                                // stops at the first row that falls outside the workspace.
                                if (e2.resourcesInfo != null) {
                                    for (int j = FirstResource; j < Resources.Visible.Count; j++) {
                                        int index = Resources.Visible[j].Index;
                                        ResourceInfo info = e2.resourcesInfo[index];

                                        if (info != null) {
                                            Rectangle rt3 = GetResourceRectangle(index);

                                            rt3.Intersect(crt);

                                            if (rt3.IsEmpty) {
                                                break;
                                            }

                                            rt3.Intersect(rt2);

                                            free = e2.FreeDay;

                                            if (!free && hr == HeaderRes.Day) {
                                                TimeSpan time = dt.TimeOfDay;

                                                free = !(info.WorkHourBegin <= time && time < info.WorkHourEnd); // has workDay and has workHour
                                            }

                                            using(Brush brush = new SolidBrush(free ? info.FreeHourColor : info.WorkHourColor)) {
                                                g.FillRectangle(brush, rt3);
                                            }
                                        }
                                    }
                                }

                                rt2.Offset(cellWidth, 0);
                                dt += cellSpan;
                            }
                        }

                        // The resources' rows
                        for (int j = FirstResource; j < Resources.Visible.Count; j++) {
                            Resource row = Resources.Visible[j];

                            Rectangle rt3 = GetResourceRectangle(row.Index);

                            rt3.Intersect(crt);

                            if (rt3.IsEmpty) {
                                break;
                            }

                            top = rt3.Bottom;

                            if (row.BackColor != Color.Empty && paintBack) {
                                using(Brush brush = new SolidBrush(row.BackColor)) {
                                    g.FillRectangle(brush, rt3);
                                }
                            }

                            g.DrawLine(pen1, rt3.Left, rt3.Bottom, Math.Min(rt3.Right, maxx), rt3.Bottom);
                        }

                        // selected cell
                        if (0 <= SelectedResource && SelectedResource < Resources.Count && paintBack) {
                            Rectangle rt3 = GetResourceRectangle(SelectedResource);

                            if (!rt3.IsEmpty) {
                                rt3.X = GetDateTimeLeftPoint(SelectedDateBegin);
                                rt3.Width = GetDateTimeLeftPoint(SelectedDateEnd) - rt3.X;
                                rt3.Intersect(crt);

                                g.FillRectangle(fillBrush, rt3);
                            }
                        }

                        // cells on separators
                        if (Resources.Count > 0) {
                            Boolean ampm = AMPM && hr == HeaderRes.Day;

                            dt = FirstDateTime;
                            rt2 = new Rectangle(LeftResourceWidth, crt.Top, cellWidth, top - crt.Top);
                            Boolean first = true;

                            for (int i = 0; i < cellCount; i++) {
                                Boolean boldLine = false;

                                String dummy1 = null;
                                bool dummy2;

                                this.getDateInfo(dt, ampm, ref first, ref boldLine, ref dummy1, out dummy2);

                                Pen pen = (dummy1 != null || dummy2) ? pen1 : pen2;

                                g.DrawLine(pen, rt2.Left, rt2.Top, rt2.Left, rt2.Bottom);

                                if (boldLine || dummy2) {
                                    g.DrawLine(pen, rt2.Left - 1, rt2.Top, rt2.Left - 1, rt2.Bottom);
                                }

                                rt2.Offset(cellWidth, 0);
                                dt += cellSpan;
                            }
                        }

                        // year line
                        if (hr == HeaderRes.Year) {
                            dt = new DateTime(FirstDateTime.Year, 1, 1);
                            int left;

                            while (true) {
                                left = GetDateTimeLeftPoint(dt);

                                if (left > crt.Right) {
                                    break;
                                }

                                if (left >= crt.Left) {
                                    g.DrawLine(pen2, left, rt2.Top, left, rt2.Bottom);
                                }

                                dt = new DateTime(dt.Year + 1, 1, 1);
                            }
                        }
                    }
                }
            }

            // Clipping keeps shadows, boxes and links out of the header and the resource lists.
            g.SetClip(crt);

            // Shadows are drawn before any box so boxes cover them.
            this.PaintShadows(g, this.CurrentApps, 5, true);

            // Unselected appointments first, then selected ones, so selected boxes are on top, in
            // the order HitAppointmentTest relies on.
            foreach (Appointment ap in CurrentApps) {
                if (!ap.Selected) {
                    InvokePaintAppointment(new PaintAppointmentEventArgs(g, ap));
                }
            }

            foreach (Appointment ap in CurrentApps) {
                if (ap.Selected) {
                    InvokePaintAppointment(new PaintAppointmentEventArgs(g, ap));
                }
            }
            // Links are drawn after the boxes, so they appear over them.
            if (this.ConnectorStyle == ConnectorStyle.Arrow) {
                paintArrowLinks(g);
            }
            else {
                paintLinks(g);
            }

            g.ResetClip();
        }

        /// <summary>
        /// y where a link attaches to an end with the given shape: the middle for Round and Arrow,
        /// the tip edge for TopArrow and BottomArrow, and the requested edge for all other shapes.
        /// </summary>
        private static int getYTerminator(AppTerminator term, Rectangle rt, Boolean top) {
            switch (term) {
                case AppTerminator.Round:
                case AppTerminator.Arrow:
                    return rt.Top + rt.Height / 2;

                case AppTerminator.TopArrow:
                    return rt.Top;

                case AppTerminator.BottomArrow:
                    return rt.Bottom;

                default: {
                        return top ? rt.Top : rt.Bottom;
                    }
            }
        }

        /// <summary>
        /// Walks the whole Appointments collection, not only CurrentApps, and links each item
        /// flagged LinkWithNext to the next item in collection order. The pen is 2 pixels wide,
        /// dashed or dotted by ConnectorStyle.
        /// </summary>
        private void paintLinks(Graphics g) {          
            using(Pen pen2 = new Pen(ControlPaint.Dark(LineColor), 2)) {
                if (ConnectorStyle == ConnectorStyle.DashLine) {
                    pen2.DashStyle = DashStyle.Dash;
                }
                else {
                    pen2.DashStyle = DashStyle.Dot;
                }

                for (int i = 0; i < Appointments.Count - 1; i++) {
                    Appointment ap1 = Appointments[i];
                    Appointment ap2 = Appointments[i + 1];

                    if (ap1.LinkWithNext) {
                        Rectangle rt1 = GetAppointmentRectangle(ap1);
                        Rectangle rt2 = GetAppointmentRectangle(ap2);

                        int top1, top2;

                        // 1. Resource index is same
                        if (ap1.ResourceIndex == ap2.ResourceIndex) {
                            top1 = rt1.Top;
                            top2 = rt2.Bottom;
                        }
                        // 2. Different
                        else {
                            // Across rows, above starts true when the first appointment's row
                            // Index is not greater. It flips when the two are not back to back, so
                            // the attachment edges swap.
                            Boolean above = ap1.ResourceIndex <= ap2.ResourceIndex;

                            if (ap2.dateStart != ap1.dateStop) {
                                above = !above;
                            }

                            top1 = getYTerminator(ap1.EndTerminator, rt1, above);
                            top2 = getYTerminator(ap2.BeginTerminator, rt2, !above);
                        }

                        g.DrawLine(pen2, rt1.Right, top1, rt2.Left, top2 + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Filled triangle with its tip at (x, y), pointing right, 6 pixels long and 8 tall.
        /// </summary>
        private static void paintRightArrow(Graphics g, Brush brush, int x, int y) {
            g.FillPolygon(brush, new Point[] { new Point(x - 6, y + 4), new Point(x, y), new Point(x - 6, y - 4) });
        }

        /// <summary>
        /// Tip at (x, y) and base 6 pixels away: above the tip for sign 1 (pointing down), below it
        /// for sign -1.
        /// </summary>
        private static void paintVertArrow(Graphics g, Brush brush, int x, int y, int sign) {
            g.FillPolygon(brush, new Point[] { new Point(x + 4, y - 6 * sign), new Point(x, y), new Point(x - 4, y - 6 * sign) });
        }

        /// <summary>
        /// Arrow-style links. Pairs with both boxes ending left of the workspace are skipped. When
        /// the next box is off-view (Empty), a 12-pixel stub with an arrowhead is drawn instead.
        /// Same-row pairs get a straight arrow, or a detour above the row when the second box
        /// starts before the first ends. Cross-row pairs get an elbow entering the target's top or
        /// bottom half a half-cell inside its left edge.
        /// </summary>
        private void paintArrowLinks(Graphics g) {
            using(Brush brush3 = new SolidBrush(ControlPaint.Dark(LineColor))) {
                using(Pen pen2 = new Pen(ControlPaint.Dark(LineColor))) {
                    for (int i = 0; i < Appointments.Count - 1; i++) {
                        Appointment ap1 = Appointments[i];
                        Appointment ap2 = Appointments[i + 1];

                        if (ap1.LinkWithNext) {
                            int cx = CellWidth / 2;
                            Rectangle rt1 = GetAppointmentRectangle(ap1);
                            // Vertical centre of each box, one pixel lower.
                            int v1 = (rt1.Top + rt1.Bottom) / 2 + 1;

                            Rectangle rt2 = GetAppointmentRectangle(ap2);
                            int v2 = (rt2.Top + rt2.Bottom) / 2 + 1;

                            if (rt1.Right < LeftResourceWidth && rt2.Right < LeftResourceWidth) {
                                continue;
                            }

                            if (rt2.IsEmpty) { // right
                                int x = rt1.Right + 12;

                                g.DrawLine(pen2, rt1.Right, v1, x, v1);

                                paintRightArrow(g, brush3, x, v1);
                            }
                            else if (ap1.ResourceIndex == ap2.ResourceIndex) {
                                if (rt1.Right <= rt2.Left) {
                                    g.DrawLine(pen2, rt1.Right, v1, rt2.Left, v1);

                                    paintRightArrow(g, brush3, rt2.Left, v1);
                                }
                                else {
                                    g.DrawLines(pen2, new Point[] { new Point(rt1.Right, v1), new Point(rt1.Right + cx / 2, v1), new Point(rt1.Right + cx / 2, v1 - cx + 1), new Point(rt2.Left - cx, v1 - cx + 1), new Point(rt2.Left - cx, v1), new Point(rt2.Left, v1) });
                                    paintRightArrow(g, brush3, rt2.Left, v1);
                                }
                            }
                            else { // adjacent vertically
                                int top;
                                int sign;

                                // Going down the list the arrow enters the target's top edge and
                                // points down; going up it enters the bottom edge and points up.
                                if (ap1.ResourceIndex < ap2.ResourceIndex) {
                                    sign = 1;
                                    top = rt2.Top;
                                }
                                else {
                                    sign = -1;
                                    top = rt2.Bottom;
                                }

                                if (rt1.Right <= rt2.Left) {
                                    g.DrawLines(pen2, new Point[] { new Point(rt1.Right, v1), new Point(rt2.Left + cx / 2, v1), new Point(rt2.Left + cx / 2, top) });
                                    paintVertArrow(g, brush3, rt2.Left + cx / 2, top, sign);
                                }
                                else {
                                    // When the boxes overlap in time, the path turns at v, the
                                    // midpoint between the two centres, before running to the
                                    // target.
                                    int v = (v1 + v2) / 2;

                                    g.DrawLines(pen2, new Point[] { new Point(rt1.Right, v1), new Point(rt1.Right + cx / 2, v1), new Point(rt1.Right + cx / 2, v), new Point(rt2.Left + cx / 2, v), new Point(rt2.Left + cx / 2, top) });
                                    paintVertArrow(g, brush3, rt2.Left + cx / 2, top, sign);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// part selects frames, text or both. The return value is false only when PaintImageText
        /// reports that the text did not fit, and a non-positive height means the box is off-view
        /// and nothing is drawn. Ghost appointments use alpha 102 of 255 on every color.
        /// </summary>
        public override bool DrawAppointment(Graphics graphics, Appointment ap, DrawAppointmentPart part) {
            if (ap == null) {
                throw new ArgumentNullException("ap");
            }

            if (graphics == null) {
                throw new ArgumentNullException("graphics");
            }

            Rectangle rt = GetAppointmentRectangle(ap);

            if (rt.Height <= 0) { // invalid rectangle
                return false;
            }

            Boolean complete = true;

            Color bck = ap.Selected ? SelectedAppointmentColor : ap.GetBackColor();

            if (!paintBack) {
                bck = Color.White;
            }

            Color progress = ap.ProgressColor;

            Color fore = ControlPaint.Dark(LineColor);

            Color fore2 = ap.GetForeColor();

            if (ap.IsGhost) {
                bck = Color.FromArgb(102, bck);
                fore = Color.FromArgb(102, fore);
                fore2 = Color.FromArgb(102, fore2);
                progress = Color.FromArgb(102, progress);
            }

            Rectangle textRt = getAppointmentTextRectangle(ap, false);

            using(Brush textBrush = new SolidBrush(fore2)) {
                using(Brush pBrush = new SolidBrush(progress)) {
                    using(Pen pen3 = new Pen(fore)) {
                        using(Brush brush = new SolidBrush(bck)) {
                            if (part != DrawAppointmentPart.Text) {
                                // deltaShadow 0 always uses this class's terminator-shaped
                                // outline.
                                using(GraphicsPath path = CreateAppointmentPath(ap, rt, 0)) {
                                    graphics.FillPath(brush, path);
                                    graphics.DrawPath(pen3, path);
                                }

                                // Progress is drawn as a share of the text area's width: an
                                // 80-pixel area at 25 percent fills 20 pixels. It is inset 2
                                // pixels all round for BoxWithText, only vertically otherwise.
                                if (ap.Progress > 0) {
                                    Rectangle rt2 = textRt;

                                    if (AppointmentBoxStyle == AppointmentBoxStyle.BoxWithText) {
                                        rt2.Inflate(-2, -2);
                                    }
                                    else {
                                        rt2.Inflate(0, -2);
                                    }

                                    rt2.Width = rt2.Width * ap.Progress / 100; // percentCompleted

                                    graphics.FillRectangle(pBrush, rt2);
                                }
                            }

                            if (part != DrawAppointmentPart.Frames) {
                                // tip is true only when the tooltip mode is Text and the
                                // appointment has no tooltip of its own.
                                Boolean tip = ToolTipMode == ToolTipMode.Text && String.IsNullOrEmpty(ap.ToolTip);

                                if (AppointmentBoxStyle == AppointmentBoxStyle.BoxWithText) {
                                    if (!PaintImageText(graphics, textRt, ap.GetImages(), ImageAlign, ap.Text, TextAlign, ap.Font, textBrush, tip)) {
                                        complete = false;
                                    }
                                }
                                else {
                                    PaintImageText(graphics, textRt, ap.GetImages(), ImageAlign, null, TextAlign, ap.Font, textBrush, tip);

                                    // SmallBoxWithText puts the text after the box: half a row
                                    // pitch further right when linked, a quarter otherwise. The
                                    // text runs up to the right list, and the area is grown
                                    // vertically to at least one line of the font, centred on the
                                    // bar.
                                    if (AppointmentBoxStyle == AppointmentBoxStyle.SmallBoxWithText) {
                                        textRt.X = textRt.Right;

                                        if (ap.LinkWithNext) {
                                            textRt.X += resourceHeight / 2;
                                        }
                                        else {
                                            textRt.X += resourceHeight / 4;
                                        }

                                        textRt.Width = InternalWidth - RightResourceWidth - textRt.X;

                                        Font font = ap.Font == null ? Font : ap.Font;

                                        int lh = font.Height;

                                        if (textRt.Height < lh) {
                                            textRt.Inflate(0, (lh - textRt.Height + 1) / 2);
                                        }

                                        if (!PaintImageText(graphics, textRt, null, ImageAlign, ap.Text, ContentAlignment.MiddleLeft, ap.Font, textBrush, tip)) {
                                            complete = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return complete;
        }

        /// <summary>
        /// Builds one end of the outline as X offsets from the edge, growing inward, with s being
        /// half the height; pin, up and down shapes reach s pixels beyond the box. The right end
        /// mirrors the offsets from rt.Right. The left end adds them to rt.Left and is reversed so
        /// it runs bottom to top. Example, Arrow at height 20: s 10, giving points at 10 in on top,
        /// the edge at mid-height and 10 in on the bottom.
        /// </summary>
        private static Point[] getTerminator(AppTerminator term, Rectangle rt, Boolean right) {
            int s = rt.Height / 2;

            Point[] pts = null;

            switch (term) {
                case AppTerminator.Standard: {
                        pts = new Point[] { new Point(0, rt.Top), new Point(0, rt.Bottom) };
                        break;
                    }

                case AppTerminator.Arrow: {
                        pts = new Point[] { new Point(s, rt.Top), new Point(0, rt.Top + s), new Point(s, rt.Bottom) };
                        break;
                    }

                case AppTerminator.TopArrow: {
                        pts = new Point[] { new Point(s, rt.Top), new Point(0, rt.Top), new Point(s, rt.Bottom) };
                        break;
                    }

                case AppTerminator.BottomArrow: {
                        pts = new Point[] { new Point(s, rt.Top), new Point(0, rt.Bottom), new Point(s, rt.Bottom) };
                        break;
                    }

                case AppTerminator.Round: {
                        int cos = (int)(s * cos30);
                        int sin = (int)(s * sin30);

                        pts = new Point[] { new Point(s, rt.Top), new Point(sin, rt.Top + cos), new Point(cos, rt.Top + sin), new Point(0, rt.Top + s), new Point(cos, rt.Bottom - sin), new Point(sin, rt.Bottom - cos), new Point(s, rt.Bottom) };
                        break;
                    }

                case AppTerminator.PinUp: {
                        pts = new Point[] { new Point(1, rt.Top), new Point(1, rt.Top - s), new Point(0, rt.Top - s), new Point(0, rt.Bottom) };
                        break;
                    }

                case AppTerminator.PinDown: {
                        pts = new Point[] { new Point(0, rt.Top), new Point(0, rt.Bottom + s), new Point(1, rt.Bottom + s), new Point(1, rt.Bottom) };
                        break;
                    }

                case AppTerminator.PinUpDown: {
                        pts = new Point[] { new Point(1, rt.Top), new Point(1, rt.Top - s), new Point(0, rt.Top - s), new Point(0, rt.Bottom + s), new Point(1, rt.Bottom + s), new Point(1, rt.Bottom) };
                        break;
                    }

                case AppTerminator.Up: {
                        pts = new Point[] { new Point(s + 1, rt.Top), new Point(0, rt.Top - s - 1), new Point(0, rt.Bottom) };
                        break;
                    }

                case AppTerminator.Down: {
                        pts = new Point[] { new Point(0, rt.Top), new Point(0, rt.Bottom + s + 1), new Point(s + 1, rt.Bottom) };
                        break;
                    }

                case AppTerminator.UpDown: {
                        pts = new Point[] { new Point(s + 1, rt.Top), new Point(0, rt.Top - s - 1), new Point(0, rt.Bottom + s + 1), new Point(s + 1, rt.Bottom) };
                        break;
                    }

                case AppTerminator.TriangleUp: {
                        pts = new Point[] { new Point(2 * s, rt.Top), new Point(s, rt.Top - s - 1), new Point(0, rt.Top), new Point(0, rt.Bottom) };
                        break;
                    }

                case AppTerminator.TriangleDown: {
                        pts = new Point[] { new Point(0, rt.Top), new Point(0, rt.Bottom), new Point(s, rt.Bottom + s + 1), new Point(2 * s, rt.Bottom) };
                        break;
                    }

                case AppTerminator.TriangleUpDown: {
                        pts = new Point[] { new Point(2 * s, rt.Top), new Point(s, rt.Top - s - 1), new Point(0, rt.Top), new Point(0, rt.Bottom), new Point(s, rt.Bottom + s + 1), new Point(2 * s, rt.Bottom) };
                        break;
                    }

                default: {
                        throw new ArgumentUnexpectedValueException("term");
                    }
            }

            // Loops from the last index down to 0 over every point.
            if (right) {
                for (int i = pts.Length; --i >= 0;) {
                    pts[i].X = rt.Right - pts[i].X;
                }
            }
            else {
                for (int i = pts.Length; --i >= 0;) {
                    pts[i].X = rt.Left + pts[i].X;
                }

                Array.Reverse(pts);
            }

            return pts;
        }

        /// <summary>
        /// Shadow requests for boxes with two plain ends use the base path. Everything else is
        /// shifted diagonally by deltaShadow and outlined from the two terminators. f ends at the
        /// top left and s starts at the top right, so the connecting lines close the shape.
        /// </summary>
        internal override GraphicsPath CreateAppointmentPath(Appointment ap, Rectangle rt, int deltaShadow) {
            if (deltaShadow != 0 && ap.BeginTerminator == AppTerminator.Standard && ap.EndTerminator == AppTerminator.Standard) {
                return base.CreateAppointmentPath(ap, rt, deltaShadow);
            }

            rt.X += deltaShadow;
            rt.Y += deltaShadow;

            GraphicsPath gp = new GraphicsPath();

            Point[] f = getTerminator(ap.BeginTerminator, rt, false);
            Point[] s = getTerminator(ap.EndTerminator, rt, true);

            gp.AddLines(f);
            gp.AddLine(f[f.Length - 1].X, f[f.Length - 1].Y, s[0].X, s[0].Y);
            gp.AddLines(s);
            gp.AddLine(s[s.Length - 1].X, s[s.Length - 1].Y, f[0].X, f[0].Y);

            return gp;
        }

        /// <summary>
        /// Paints the header, then the workspace, then fills the horizontal scroll bar strip with
        /// BackColor when horizontal bars are enabled. When printing, the grids are repositioned
        /// and drawn into the same Graphics through their Print method.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {
            noFittedAps.Clear();

            Graphics g = e.Graphics;

            g.SmoothingMode = SmoothingMode.HighQuality;

            if (HeaderStyle == ResourceSchedulerHeaderStyle.Ruler) {
                paintDatesLabelRuler(g);
            }
            else {
                paintDatesLabelCells(g);
            }

            paintWorkspace(g);

            if ((ScrollBars & ScrollBars.Horizontal) != 0) {
                using(Brush brush = new SolidBrush(BackColor)) {
                    g.FillRectangle(brush, 0, InternalHeight - SystemInformation.HorizontalScrollBarHeight, Width, SystemInformation.HorizontalScrollBarHeight);
                }
            }

            if (IsPrinting) {
                resizeGrids();

                if (leftGrid.Visible) {
                    leftGrid.Print(g, new Rectangle(leftGrid.Left, leftGrid.Top, leftGrid.Width, leftGrid.Height));
                }

                if (rightGrid.Visible) {
                    rightGrid.Print(g, new Rectangle(rightGrid.Left, rightGrid.Top, rightGrid.Width, rightGrid.Height));
                }
            }

            baseOnPaint(e);
        }

        /// <summary>
        /// Saves the view in printInfo.Data for afterPrint to restore. Later horizontal pages drop
        /// the left list unless ResourcesOnEveryPage is set. The width is changed before
        /// VisibleTime is read, so the wider workspace counts. A page ends at the start of its last
        /// cell and the next page starts there, so that cell is repeated.
        /// </summary>
        internal override void beforePrint() {
            printInfo.Data["FirstData"] = FirstDateTime;
            printInfo.Data["LeftResourceWidth"] = LeftResourceWidth;
            printInfo.Data["FirstResource"] = FirstResource;

            if (printInfo.HorizontalPageNumber > 0 && !printInfo.ResourcesOnEveryPage) {
                LeftResourceWidth = 0;
            }

            TimeSpan cellSpan = VisibleTime - CellTimeSpan;

            if (printInfo.HorizontalPageNumber > 0) {
                FirstDateTime = (DateTime)printInfo.GetDataH();
            }

            printInfo.printedBeginDateTime = FirstDateTime;
            printInfo.printedEndDateTime = printInfo.printedBeginDateTime + cellSpan;

            printInfo.hasPageAtRight = printInfo.PrintedEndDateTime < MaxDate;

            if (printInfo.hasPageAtRight) {
                printInfo.SetDataH(printInfo.printedEndDateTime);
            }

            if (printInfo.VerticalPageNumber > 0) {
                FirstResource = (int)printInfo.GetDataV();
            }

            // lastfirst is the last visible row position, including a partial row. The next
            // vertical page starts at that row, and printedLastResource is taken one position
            // earlier.
            printInfo.printedFirstResource = Resources.Visible[FirstResource].Index;

            int lastfirst = Math.Min(FirstResource + VisibleResources - 1, Resources.Visible.Count - 1);

            printInfo.printedLastResource = lastfirst > 0 ? Resources.Visible[lastfirst - 1].Index : printInfo.printedFirstResource;

            printInfo.hasPageAtBottom = lastfirst + 1 < Resources.Visible.Count;

            if (printInfo.hasPageAtBottom) {
                printInfo.SetDataV(lastfirst);
            }
        }

        /// <summary>
        /// Restores the view saved in beforePrint through the normal setters, so each step resyncs
        /// and rebuilds the scroll bars.
        /// </summary>
        internal override void afterPrint() {
            FirstDateTime = (DateTime)printInfo.Data["FirstData"];
            LeftResourceWidth = (int)printInfo.Data["LeftResourceWidth"];
            FirstResource = (int)printInfo.Data["FirstResource"];
        }

        /// <summary>
        /// Header clicks report a time with resource -1, list clicks a resource, and workspace
        /// clicks both.
        /// </summary>
        internal override void invokeClick(MouseEventArgs e) {
            switch (HitTest(e.Location)) {
                case Regions.DatesLabel: {
                        OnDateTimeClick(new DateTimeClickEventArgs(HitDateTimeTest(e.Location), false, -1, this, e));
                        break;
                    }

                case Regions.ResourcesLabel:
                case Regions.RightResourcesLabel: {
                        OnResourceClick(new ResourceClickEventArgs(HitResourceTest(e.Location), null, this, e));
                        break;
                    }

                case Regions.Workspace: {
                        OnDateTimeClick(new DateTimeClickEventArgs(HitDateTimeTest(e.Location), false, HitResourceTest(e.Location), this, e));
                        break;
                    }
            }
        }

        /// <summary>
        /// A click in the left list selects the hit resource when it is inside the checked range.
        /// Elsewhere a time outside the workspace columns is ignored, and a click outside the
        /// workspace rows falls back to the selected resource. Appointment selection is cleared
        /// before the cursor moves, and grow extends the selection.
        /// </summary>
        internal override void mouseClick(MouseEventArgs e, bool grow) {
            Point pt = new Point(e.X, e.Y);
            Regions reg = HitTest(pt);

            if (reg == Regions.ResourcesLabel) {
                int res = HitResourceTest(pt);

                if (0 <= res && res < Resources.Count) {
                    SelectedResource = res;
                }

                return;
            }

            DateTime dt = HitDateTimeTest(pt);

            if (dt == DateTime.MinValue) {
                return;
            }

            int resNum = reg == Regions.Workspace ? HitResourceTest(pt) : -1;

            if (resNum < 0) { // possible: Regions.Workspace
                resNum = SelectedResource;
            }

            Appointments.UnselectAll();

            moveCursor(grow, dt, CellTimeSpan, resNum);
        }

        /// <summary>
        /// Only left and right edges can be resized in this view.
        /// </summary>
        internal override Cursor getCursorAppearance(Point pt, Appointment ap) {
            return Cursors.SizeWE;
        }

        internal override bool recalcAllDayOnDrag(Point pt, Appointment ap) {
            return false;
        }

        /// <summary>
        /// When no selection has begun, one is started at FirstDateTime on the selected resource.
        /// </summary>
        internal override void checkSelected() {
            if (SelectedDateBegin == DateTime.MinValue) {
                updateSelection(FirstDateTime, FirstDateTime + CellTimeSpan, SelectedResource, false, false);
            }
        }

        /// <summary>
        /// Up and Down move by visible position, stay inside the list and select by resource Index.
        /// PageUp and PageDown scroll by a page and move the selection by the same amount, then
        /// return false rather than true. Left and Right move the cursor relative to its position
        /// by one cell; Home and End jump to the first or last visible cell.
        /// </summary>
        internal override bool processKey(KeyEventArgs e) {
            TimeSpan cell = CellTimeSpan;

            switch (e.KeyData) {
                case Keys.Down:
                case Keys.Down | Keys.Shift: {
                        int r = Resources.GetVisibleIndex(SelectedResource);

                        // A hidden or unset selection gives -1 here, which Down turns into
                        // position 0.
                        if (r < Resources.Visible.Count - 1) {
                            ++r;
                        }

                        SelectedResource = Resources.Visible[r].Index;

                        return true;
                    }

                case Keys.Up:
                case Keys.Up | Keys.Shift: {
                        int r = Resources.GetVisibleIndex(SelectedResource);

                        if (r > 0) {
                            --r;
                        }
                        else if (r < 0) {
                            r = 0;
                        }

                        SelectedResource = Resources.Visible[r].Index;

                        return true;
                    }

                case Keys.PageUp:
                case Keys.PageUp | Keys.Shift: {
                        FirstResource = Math.Max(FirstResource - VisibleResources, 0);

                        int r = Resources.GetVisibleIndex(SelectedResource);
                        r = Math.Max(r - VisibleResources, 0);
                        SelectedResource = Resources.Visible[r].Index;

                        break;
                    }

                case Keys.PageDown:
                case Keys.PageDown | Keys.Shift: {
                        FirstResource = Math.Max(Math.Min(FirstResource + VisibleResources, Resources.Visible.Count - VisibleResources + 1), 0);

                        int r = Resources.GetVisibleIndex(SelectedResource);
                        r = Math.Min(r + VisibleResources, Resources.Visible.Count - 1);
                        SelectedResource = Resources.Visible[r].Index;

                        break;
                    }

                case Keys.Right:
                case Keys.Right | Keys.Shift: {
                        moveCursor(e.Shift, cell, cell, SelectedResource);

                        return true;
                    }

                case Keys.Left:
                case Keys.Left | Keys.Shift: {
                        moveCursor(e.Shift, -cell, cell, SelectedResource);

                        return true;
                    }

                case Keys.Home:
                case Keys.Home | Keys.Shift: {
                        moveCursor(e.Shift, FirstDateTime, cell, SelectedResource);

                        return true;
                    }

                case Keys.End:
                case Keys.End | Keys.Shift: {
                        moveCursor(e.Shift, FirstDateTime + VisibleTime - cell, cell, SelectedResource);

                        return true;
                    }

                // With Ctrl, Home jumps to the first of FirstDateTime's month and End to the last
                // cell of that month: with one-day cells, the month's last day.
                case Keys.Home | Keys.Control:
                case Keys.Home | Keys.Shift | Keys.Control: { // first day of the month
                        moveCursor(e.Shift, new DateTime(FirstDateTime.Year, FirstDateTime.Month, 1), cell, SelectedResource);

                        return true;
                    }

                case Keys.End | Keys.Control:
                case Keys.End | Keys.Shift | Keys.Control: { // last cell of the month
                        moveCursor(e.Shift, new DateTime(FirstDateTime.Year, FirstDateTime.Month, 1).AddMonths(1) - cell, cell, SelectedResource);

                        return true;
                    }
            }

            return false;
        }

        /// <summary>
        /// Navigates in CurrentApps order. An appointment not in the list gives IndexOf -1, so the
        /// first item is returned.
        /// </summary>
        internal override Appointment getNext(Appointment ap) {
            int n = CurrentApps.IndexOf(ap) + 1;

            if (n < CurrentApps.Count) {
                return CurrentApps[n];
            }

            return null;
        }

        /// <summary>
        /// Null gives the last item, and the first item has no predecessor.
        /// </summary>
        internal override Appointment getPrevious(Appointment ap) {
            if (ap == null) {
                if (CurrentApps.Count > 0) {
                    return CurrentApps[CurrentApps.Count - 1];
                }
            }
            else {
                int n = CurrentApps.IndexOf(ap);

                if (n > 0) {
                    return CurrentApps[n - 1];
                }
            }

            return null;
        }

        /// <summary>
        /// Not selectable, so a click does not take focus from the scheduler. The text is a glyph
        /// code in the WebDings symbol font, one for each direction.
        /// </summary>
        private class WeekButton : Button {
            public WeekButton(Boolean left) {
                SetStyle(ControlStyles.Selectable, false);

                Text = left ? "7" : "8";
                Font = new Font("WebDings", 9);
                FlatStyle = FlatStyle.System;
            }
        }
        
        /// <summary>
        /// Areas returned by GetRegionRectangle and HitTest.
        /// </summary>
        public enum Regions {
            DatesLabel,
            ResourcesLabel,
            RightResourcesLabel,
            Workspace
        }

        /// <summary>
        /// Granularity of the big period labels in the header, chosen by getHeaderRes.
        /// </summary>
        private enum HeaderRes {
            Day,
            Month,
            Year
        }

        /// <summary>
        /// Each appointment occupies a single row here, so exactly one rectangle is yielded: the
        /// text area or the full box.
        /// </summary>
        public override IEnumerable<Rectangle> GetAppointmentRectangles(Appointment ap, bool onlyTextRegion) {
            if (onlyTextRegion) {
                yield return GetAppointmentTextRectangle(ap);
            }
            else {
                yield return GetAppointmentRectangle(ap);
            }
        }
    }
}

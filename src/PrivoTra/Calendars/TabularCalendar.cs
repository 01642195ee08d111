/*
 * Lays out and paints a multi-week calendar grid in which each day cell is split by visible
 * resource, and keeps the first shown date in step with a scroll bar. Changing FirstDate or
 * VisibleWeeks rounds the date, calls Resync and rebuilds the scroll range; OnResync(true) drops
 * the cached per-day appointment tables. GetItems rebuilds those tables on first use through the
 * abstract addAp, fed all-day, then multi-day timed, then single-day timed appointments. Painting
 * reads the same tables: each appointment is drawn once per rectangle it covers, and maxIndexes
 * drives the overflow arrows. Derived classes supply date rounding, the scroll bar, cell
 * rectangles and hit testing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Globalization;

namespace PrivoTra.Calendars {
    /// <summary>
    /// Base for week-style views; subclasses decide how dates are rounded, where cells lie and
    /// which region a point falls in.
    /// </summary>
    [ToolboxItem(false)]
    [ComVisible(true)]
    public abstract class TabularCalendar : BaseCalendar {

        /// <summary>
        /// The default first date is today passed through the subclass's GetRoundedDate, and the
        /// week count comes from the subclass's DefaultVisibleWeeks.
        /// </summary>
        internal TabularCalendar(RootCalendar root, bool isHScroll, bool isVScroll)
            : base(root, isHScroll, isVScroll) {
            Size = new Size(200, 200);
            firstDate = GetRoundedDate(DateTime.Today);
            visibleWeeks = DefaultVisibleWeeks;
        }

        #region Public Properties

        #region Read Only

        /// <summary>
        /// Re-declared with getters only and hidden from the designer, so these base values can be
        /// read but not set through this type.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new HoursResolutions HoursResolution {
            get {
                return base.HoursResolution;
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new TimeSpan WorkHourBegin {
            get {
                return base.WorkHourBegin;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new TimeSpan WorkHourEnd {
            get {
                return base.WorkHourEnd;
            }
        }
        #endregion
        #region Colors

        Color daysLabelColor = SystemColors.Control;
        Color daysLabelColorSecond = SystemColors.Control;
        Color resourcesLabelColor = SystemColors.Control;
        Color resourcesLabelColorSecond = SystemColors.Control;
        Color selectedAppointmentTextColor = SystemColors.HighlightText;

        /// <summary>
        /// When the two gradient colours are equal, setting this one moves the second one too, so
        /// an unpainted gradient stays a single colour. For example, with both at Control, setting
        /// Blue leaves both Blue.
        /// </summary>
        [DefaultValue(typeof(Color), "Control"),
        Category("Colors"),
        Description("Day label color" /*NOXLATE*/)]
        public Color DaysLabelColor {
            get {
                return daysLabelColor;
            }
            set {
                if (daysLabelColor == value) {
                    return;
                }
                if (daysLabelColor == daysLabelColorSecond) {
                    daysLabelColorSecond = value;
                }
                daysLabelColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// This color is used for the linear gradient painting.
        /// </summary>
        [Category("Colors"),
        Description("Second color for a day label property used for linear gradient" /*NOXLATE*/)]
        public Color DaysLabelColorSecond {
            get {
                return daysLabelColorSecond;
            }
            set {
                if (daysLabelColorSecond == value) {
                    return;
                }
                daysLabelColorSecond = value;
                Invalidate();
            }
        }
        /// <summary>
        /// The second colour is saved only when it differs from the first, because the
        /// DaysLabelColor setter already copies equal values across on load.
        /// </summary>
        public bool ShouldSerializeDaysLabelColorSecond() {
            return daysLabelColor != daysLabelColorSecond;
        }

        /// <summary>
        /// Follows the same pairing rule as DaysLabelColor: while the two colours match, the second
        /// follows the first.
        /// </summary>
        [DefaultValue(typeof(Color), "Control"),
        Category("Colors"),
        Description("Resource label color" /*NOXLATE*/)]
        public Color ResourcesLabelColor {
            get {
                return resourcesLabelColor;
            }
            set {
                if (resourcesLabelColor == value) {
                    return;
                }
                if (resourcesLabelColor == resourcesLabelColorSecond) {
                    resourcesLabelColorSecond = value;
                }
                resourcesLabelColor = value;
                Invalidate();
            }
        }
        /// <summary>
        /// This color is used for the linear gradient painting.
        /// </summary>
        [Category("Colors"),
        Description("Second color for a resource label property used for linear gradient" /*NOXLATE*/)]
        public Color ResourcesLabelColorSecond {
            get {
                return resourcesLabelColorSecond;
            }
            set {
                if (resourcesLabelColorSecond == value) {
                    return;
                }
                resourcesLabelColorSecond = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Saved only when it differs, matching the pairing rule in the ResourcesLabelColor setter.
        /// </summary>
        public bool ShouldSerializeResourcesLabelColorSecond() {
            return resourcesLabelColor != resourcesLabelColorSecond;
        }

        /// <summary>
        /// Determines the selected appointments color.
        /// </summary>
        [Category("Colors"),
        DefaultValue(typeof(Color), "Highlight"),
        Description("Selected appointments color." /*NOXLATE*/)]
        public new Color SelectedAppointmentColor {
            get {
                return base.SelectedAppointmentColor;
            }
            set {
                base.SelectedAppointmentColor = value;
            }
        }

        /// <summary>
        /// Determines the text color in the a selected appointment.
        /// </summary>
        [DefaultValue(typeof(Color), "HighlightText"),
        Category("Colors"),
        Description("Selected appointments text color." /*NOXLATE*/)]
        public Color SelectedAppointmentTextColor {
            get {
                return selectedAppointmentTextColor;
            }
            set {
                if (selectedAppointmentTextColor == value) {
                    return;
                }
                selectedAppointmentTextColor = value;
                Invalidate();
            }
        }
        #endregion
        #region VisibleWeeks

        /// <summary>
        /// Backing delegate for VisibleWeeksChanged; the public event only adds and removes
        /// handlers here.
        /// </summary>
        event EventHandler visibleWeeksChanged;

        [Category("Property Changed"),
        Description("An event raised, after a VisibleColumns property is changed" /*NOXLATE*/)]
        public event EventHandler VisibleWeeksChanged {
            add {
                visibleWeeksChanged += value;
            }
            remove {
                visibleWeeksChanged -= value;
            }
        }
        /// <summary>
        /// Triggers the VisibleWeeksChanged event.
        /// </summary>
        protected virtual void OnVisibleWeeksChanged(EventArgs args) {
            if (visibleWeeksChanged != null) {
                visibleWeeksChanged(this, args);
            }
        }

        internal abstract int DefaultVisibleWeeks { get; }

        int visibleWeeks;

        /// <summary>
        /// Values below 1 are rejected. A change raises VisibleWeeksChanged before Resync(true), so
        /// handlers run before the view is rebuilt.
        /// </summary>
        [Description("A number of weeks displayed simultaneously in a calendar." /*NOXLATE*/),
        Category("Appearance")]
        public int VisibleWeeks {
            get {
                return visibleWeeks;
            }
            set {
                if (visibleWeeks == value) {
                    return;
                }
                if (value < 1) {
                    throw new ArgumentOutOfRangeException("value");
                }
                visibleWeeks = value;
                OnVisibleWeeksChanged(EventArgs.Empty);
                Resync(true);
                initScrollBars();
            }
        }
        public bool ShouldSerializeVisibleWeeks() {
            return !(VisibleWeeks == DefaultVisibleWeeks);
        }

        #endregion
        #region TextAlign
        ContentAlignment textAlign = ContentAlignment.TopLeft;
        ContentAlignment textAllDayAlign = ContentAlignment.TopCenter;
        ContentAlignment textDayAlign = ContentAlignment.MiddleRight;
        ContentAlignment textResourceAlign = ContentAlignment.MiddleCenter;
        /// <summary>
        /// Determines the alignment of the text in the appointment box.
        /// </summary>
        [DefaultValue(ContentAlignment.TopLeft),
        Category("Appearance"),
        Description("Gets or sets the alignment of text in the appointment box." /*NOXLATE*/)]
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
        /// Determines the alignment of the text in the appointment box ,if an appointment is "All Day".
        /// </summary>
        [DefaultValue(ContentAlignment.TopCenter),
        Category("Appearance"),
        Description("Gets or sets the alignment of text in the appointment of the all day type box." /*NOXLATE*/)]
        public ContentAlignment TextAllDayAlign {
            get {
                return textAllDayAlign;
            }
            set {
                if (textAllDayAlign == value) {
                    return;
                }
                textAllDayAlign = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Determines the alignment of the text in the days label.
        /// </summary>
        [DefaultValue(ContentAlignment.MiddleRight),
        Category("Appearance"),
        Description("Gets or sets the alignment of text in days label boxes." /*NOXLATE*/)]
        public ContentAlignment TextDayAlign {
            get {
                return textDayAlign;
            }
            set {
                if (textDayAlign == value) {
                    return;
                }
                textDayAlign = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Determines the alignment of the text in the resouces label.
        /// </summary>
        [
        DefaultValue(ContentAlignment.MiddleCenter),
        Category("Appearance"),
        Description("Gets or sets the alignment of text in resources label boxes." /*NOXLATE*/)]
        public ContentAlignment TextResourceAlign {
            get {
                return textResourceAlign;
            }
            set {
                if (textResourceAlign == value) {
                    return;
                }
                textResourceAlign = value;
                Invalidate();
            }
        }
        #endregion

        #region AllowWeekChange
        bool allowWeekChange = true;

        [Description("Allows for changing a current week while a control is being used."),
        DefaultValue(true),
        Category("Behavior")]
        public bool AllowWeekChange {
            get {
                return allowWeekChange;
            }
            set {
                if (allowWeekChange == value) {
                    return;
                }
                allowWeekChange = value;
                // Keeps whatever vertical bar flag is set and adds the horizontal bar only while
                // week changes are allowed.
                ScrollBars = (ScrollBars & ScrollBars.Vertical) | (allowWeekChange ? ScrollBars.Horizontal : ScrollBars.None);
            }
        }

        #endregion

        #region ShowTimeTo
        bool showTimeTo = true;

        [DefaultValue(true),
         Category("Appearance"),
         Description("Displays a time an appointment is finished in a calendar." /*NOXLATE*/)]
        public bool ShowTimeTo {
            get {
                return showTimeTo;
            }
            set {
                if (showTimeTo == value) {
                    return;
                }
                showTimeTo = value;
                Invalidate();
            }
        }

        #endregion
        #region ShowAnalogClock
        bool showAnalogClock;

        [Description("Information on the hour an appointment begins and ends displayed as an analog clock."),
        DefaultValue(false),
        Category("Appearance")]
        public bool ShowAnalogClock {
            get {
                return showAnalogClock;
            }
            set {
                if (showAnalogClock == value) {
                    return;
                }
                showAnalogClock = value;
                Invalidate();
            }
        }
        #endregion

        #region FirstDate

        DateTime firstDate;

        /// <summary>
        /// Setting this always goes through setFirstDate with the scroll bar rebuilt.
        /// </summary>
        [Description("The first date visible in a calendar."),
        Category("Data")]
        public DateTime FirstDate {
            get {
                return firstDate;
            }
            set {
                setFirstDate(value, true);
            }
        }

        /// <summary>
        /// Rounds the value first, so two dates that round alike count as no change. If
        /// CloseEditor(false) returns false, the date stays as it was and no event fires.
        /// </summary>
        internal void setFirstDate(DateTime value, bool withScrollbars) {
            value = GetRoundedDate(value);
            if (firstDate == value) {
                return;
            }
            if (!CloseEditor(false)) {
                return;
            }
            firstDate = value;
            Resync(true);
            // Scrolling passes false here because the scroll bar already sits at the new position;
            // rebuilding its range mid-drag would move the thumb.
            if (withScrollbars) {
                initScrollBars();
            }
            OnFirstDateChanged(EventArgs.Empty);
        }

        /// <summary>
        /// The last shown day, inclusive: with 2 visible weeks it is FirstDate plus 13 days.
        /// </summary>
        internal DateTime LastDate {
            get {
                return FirstDate.AddDays(7 * VisibleWeeks - 1);
            }
        }

        public bool ShouldSerializeFirstDate() {
            return FirstDate != GetRoundedDate(DateTime.Today);
        }

        internal override DateTime VisibleFirstDateTime {
            get {
                return FirstDate;
            }
            set {
                FirstDate = value;
            }
        }

        internal override TimeSpan VisibleTimeSpan {
            get {
                return TimeSpan.FromDays(VisibleWeeks * 7);
            }
            set {
                // TotalDays is cast to int before dividing, so 20.5 days gives 20 / 7 = 2 weeks.
                // Any span under 7 days gives 0, which the VisibleWeeks setter rejects.
                VisibleWeeks = (int)value.TotalDays / 7;
            }
        }
        #endregion

        #region ImageAlign

        ImageHAlign imageAlign;

        /// <summary>
        /// Determines a portion of an appointment rectangle to draw images in.
        /// </summary>
        [Description("Determines a portion of an appointment rectangle to draw images in." /*NOXLATE*/),
        Category("Appearance"),
        DefaultValue(ImageHAlign.Left)]
        public ImageHAlign ImageAlign {
            get {
                return imageAlign;
            }
            set {
                imageAlign = value;
                Invalidate();
            }
        }

        #endregion
        #region ResourceImageAlign

        ImageHAlign resourceImageAlign;

        /// <summary>
        /// Determines a portion of a resource rectangle to draw images in.
        /// </summary>
        [Description("Determines a portion of a resource rectangle to draw images in." /*NOXLATE*/),
        Category("Appearance"),
        DefaultValue(ImageHAlign.Left)]
        public ImageHAlign ResourceImageAlign {
            get {
                return resourceImageAlign;
            }
            set {
                resourceImageAlign = value;
                Invalidate();
            }
        }
        #endregion

        #endregion

        #region Scroll methods

        /// <summary>
        /// The scroll position counts days from MinDate. The range spans 42 days either side of the
        /// current position, clipped to the MinDate..MaxDate span. For example, with FirstDate 100
        /// days after MinDate and 1 visible week: Minimum 58, Maximum min(149, lastDays), Value
        /// 100, LargeChange 7, SmallChange 7.
        /// </summary>
        internal override void initScrollBars() {
            const int mod = 42;
            int firstDays, lastDays;

            TimeSpan tf = FirstDate - MinDate;
            firstDays = Math.Max((int)tf.TotalDays, 0);
            lastDays = (int)(MaxDate - MinDate).TotalDays;
            ScrollBar s = Scroll;
            // A FirstDate before MinDate gives a negative span, which is clamped to 0 above so the
            // bar never runs below MinDate.
            s.Minimum = Math.Max(firstDays - mod, 0);
            s.Maximum = Math.Min(firstDays + mod + VisibleWeeks * 7, lastDays);
            s.Value = firstDays;
            s.LargeChange = VisibleWeeks * 7;
            s.SmallChange = 7;
            CalendarTools.CheckScroll(s, true);
        }

        /// <summary>
        /// While dragging, each new position becomes the first date. When scrolling ends and the
        /// thumb sits near an edge, the 42-day window is re-centred so the user can keep scrolling
        /// past it.
        /// </summary>
        void scroll_Scroll(ScrollEventArgs args) {
            if (args.Type == ScrollEventType.EndScroll) {
                ScrollBar b = Scroll;
                int pos = b.Value - b.Minimum;
                int max = b.Maximum - b.Minimum;
                bool reinit = false;
                // For example, with Minimum 58 and Maximum 149, max is 91: pos below 9, or pos
                // above 75 with LargeChange 7, triggers re-initialising.
                if (pos < max / 10) {
                    reinit = true;
                }
                if (pos + b.LargeChange > max - max / 10) {
                    reinit = true;
                }
                if (reinit) {
                    initScrollBars();
                }
            } else {
                // NewValue is a day offset from MinDate; setFirstDate rounds it, so a drag lands
                // on a rounded start.
                setFirstDate(MinDate.AddDays(args.NewValue), false);
            }
        }

        /// <summary>
        /// The vertical and horizontal bars share one handler; both move the same day offset.
        /// </summary>
        internal override void vScroll_Scroll(object sender, ScrollEventArgs args) {
            scroll_Scroll(args);
        }

        protected override void OnHorizontalScroll(ScrollEventArgs args) {
            scroll_Scroll(args);
        }
        #endregion

        /// <summary>
        /// The three areas HitTest returns; invokeClick chooses which click event to raise from
        /// these.
        /// </summary>
        public enum Regions { ResourcesLabel, DaysLabel, DaysWorkspace }
        /// <summary>
        /// Only whole days are compared. A range starting before the view moves the view to start
        /// there; only otherwise is the end checked.
        /// </summary>
        public override void EnsureVisible(DateTime dateFrom, DateTime dateTo, int resourceIdx) {
            dateFrom = dateFrom.Date;
            dateTo = dateTo.Date;

            if (dateFrom < FirstDate) {
                setFirstDate(dateFrom, true);
                return;
            }
            if (dateTo > LastDate.AddDays(1)) {
                // Subtracting one millisecond makes an end at midnight count as the previous day.
                // Stepping back (VisibleWeeks - 1) weeks then puts that day in the last visible
                // week, after rounding.
                setFirstDate(dateTo.AddMilliseconds(-1).AddDays(-(VisibleWeeks - 1) * 7), true);
            }
        }

        /// <summary>
        /// Use min max dates to change data area. (SHOULD BE ONLY invoked in suspended mode)
        /// </summary>
        internal override void OnMinMaxChange() {
            // Any overlap past MinDate, or past the day before MaxDate, resets the view to the
            // rounded MinDate rather than shifting it the minimum distance.
            if (FirstDate < GetRoundedDate(MinDate) || GetRoundedDate(LastDate) > GetRoundedDate(MaxDate.AddDays(-1))) {
                FirstDate = GetRoundedDate(MinDate);
            }
        }

        /// <summary>
        /// Builds the tables on first call after a resync. A resource index past the end is clamped
        /// to the last visible resource. A day index out of range, or a missing table, yields the
        /// shared empty dictionary, never null.
        /// </summary>
        internal Dictionary<Appointment, int> GetItems(int idx, int resVisibleIndex) {
            if (items == null) {
                initItems();
            }
            Dictionary<Appointment, int> ret = null;
            Dictionary<Appointment, int>[] if0 = items[Math.Min(resVisibleIndex, ResVisibleCount - 1)];
            if (if0 != null && 0 <= idx && idx < if0.Length) {
                ret = if0[idx];
            }
            if (ret == null) {
                ret = EmptyDictionary;
            }
            return ret;
        }

        /// <summary>
        /// Resets items, sortedItems and maxIndexes to the current day count and resource count.
        /// The three passes fix the order addAp sees: all-day first, then timed appointments that
        /// cross midnight, then same-day timed ones. Each occurrence is added exactly once.
        /// </summary>
        void initItems() {
            forceAppointments();
            items = new Dictionary<Appointment, int>[ResVisibleCount][];
            sortedItems = new List<Appointment>();
            maxIndexes = new int[7 * VisibleWeeks, ResVisibleCount];
            for (int i = 0; i < 7 * VisibleWeeks; i++) {
                for (int j = 0; j < ResVisibleCount; j++) {
                    maxIndexes[i, j] = -1;
                }
            }
            foreach (Appointment ap in AppointmentOccurrences) {
                if (ap.AllDayEvent) {
                    addAp(ap);
                }
            }
            foreach (Appointment ap in AppointmentOccurrences) {
                if (!ap.AllDayEvent) {
                    if (ap.Start.Date != ap.End.Date) {
                        addAp(ap);
                    }
                }
            }
            foreach (Appointment ap in AppointmentOccurrences) {
                if (!ap.AllDayEvent) {
                    if (ap.Start.Date == ap.End.Date) {
                        addAp(ap);
                    }
                }
            }
        }

        /// <summary>
        /// After a recalc, the tables are dropped here and rebuilt lazily by the next GetItems
        /// call, for example from paintAppointments.
        /// </summary>
        internal override void OnResync(bool recalc) {
            base.OnResync(recalc);
            if (recalc) {
                items = null;
                sortedItems = null;
            }
            Invalidate();
        }

        /// <summary>
        /// Keyboard order follows sortedItems. An appointment not in the list gives IndexOf -1, so
        /// the first item is returned.
        /// </summary>
        internal override Appointment getNext(Appointment ap) {
            int idx = sortedItems.IndexOf(ap) + 1;
            if (idx < sortedItems.Count) {
                return sortedItems[idx];
            }
            return null;
        }

        /// <summary>
        /// A null appointment means nothing is selected, so backward navigation starts from the
        /// last item.
        /// </summary>
        internal override Appointment getPrevious(Appointment ap) {
            if (ap == null) {
                if (sortedItems.Count > 0) {
                    return sortedItems[sortedItems.Count - 1];
                }
            } else {
                int idx = sortedItems.IndexOf(ap);
                if (idx > 0) {
                    return sortedItems[idx - 1];
                }
            }
            return null;
        }

        /// <summary>
        /// DateTime.MinValue stands for no selection; it is replaced by a one-day selection on
        /// FirstDate.
        /// </summary>
        internal override void checkSelected() {
            if (SelectedDateBegin == DateTime.MinValue) {
                SelectedDateBegin = FirstDate;
                SelectedDateEnd = FirstDate;
            }
        }

        /// <summary>
        /// With week changes off, a selection that begins before FirstDate or ends after the day
        /// following LastDate is ignored, so the view never has to scroll.
        /// </summary>
        internal override void updateSelection(DateTime dateBegin, DateTime dateEnd, int resource, bool growEnd, bool ensureSelection) {
            if (!AllowWeekChange) {
                if (dateBegin.Date < FirstDate) {
                    return;
                }
                if (dateEnd > LastDate.AddDays(1)) {
                    return;
                }
            }
            base.updateSelection(dateBegin, dateEnd, resource, growEnd, ensureSelection);
        }

        /// <summary>
        /// Resource label clicks carry the hit resource. Workspace clicks carry both the date and
        /// the resource. Day label clicks pass -1 because the header is not tied to a resource.
        /// </summary>
        internal override void invokeClick(MouseEventArgs e) {
            switch (HitTest(e.Location)) {
                case Regions.ResourcesLabel: {
                        OnResourceClick(new ResourceClickEventArgs(HitResourceTest(e.Location), null, this, e));
                    }
                    break;
                case Regions.DaysWorkspace: {
                        OnDateTimeClick(new DateTimeClickEventArgs(HitDateTimeTest(e.Location), true, HitResourceTest(e.Location), this, e));
                    }
                    break;
                case Regions.DaysLabel: {
                        OnDateTimeClick(new DateTimeClickEventArgs(HitDateTimeTest(e.Location), true, -1, this, e));
                    }
                    break;
            }
        }
        /// <summary>
        /// A click outside any cell falls back to the current selection's date and resource, so
        /// moveCursor always gets a valid target. Appointments are unselected first, so the click
        /// selects a day cell rather than keeping an appointment selection.
        /// </summary>
        internal override void mouseClick(MouseEventArgs e, bool grow) {
            Point pt = new Point(e.X, e.Y);
            DateTime dt = HitDateTimeTest(pt);

            if (dt == DateTime.MinValue) {
                dt = SelectedDateBegin;
            }
            int res = HitResourceTest(pt);

            if (res < 0) {
                res = SelectedResource;
            }

            Appointments.UnselectAll();
            moveCursor(grow, dt, BaseCalendar.OneDay, res);
        }

        /// <summary>
        /// The horizontal resize cursor is returned for every point; HitAppointmentRegion decides
        /// whether a resize is actually possible.
        /// </summary>
        internal override Cursor getCursorAppearance(Point pt, Appointment ap) {
            return Cursors.SizeWE;
        }

        /// <summary>
        /// Only all-day appointments expose resize edges. A 3-pixel strip on the first rectangle's
        /// left, or the last rectangle's right, counts as a margin, and only when that end lies
        /// inside the visible days.
        /// </summary>
        internal override AppRegion HitAppointmentRegion(Appointment ap, Point pt) {
            List<Rectangle> rts = new List<Rectangle>(GetAppointmentRectangles(ap));

            // The end date is taken one millisecond early, so an end at midnight belongs to the
            // previous day.
            bool dateFirs = getDateIdx(ap.dateStart, false) >= 0;
            bool dateLast = getDateIdx(ap.dateStop, true) < 7 * VisibleWeeks;
            for (int i = 0; i < rts.Count; i++) {
                Rectangle rt = rts[i];
                if (rt.Contains(pt)) {
                    if (ap.AllDayEvent) {
                        if (dateFirs && i == 0 && rt.Left <= pt.X && pt.X < rt.Left + 3) {
                            return AppRegion.BeginMargin;
                        }
                        if (dateLast && i == rts.Count - 1 && rt.Right - 3 <= pt.X && pt.X < rt.Right) {
                            return AppRegion.EndMargin;
                        }
                    }

                    return AppRegion.Content;
                }
            }
            return AppRegion.None;
        }

        /// <summary>
        /// The menu opens at the centre of the cell for that day and resource.
        /// </summary>
        internal override System.Drawing.Point GetMenuPoint(DateTime dt, int res) {
            Rectangle rt = GetResourceRectangle(dt.Date, res);
            return new Point(rt.X + rt.Width / 2, rt.Y + rt.Height / 2);
        }
        /// <summary>
        /// Each stacked slot takes 20 pixels: an 18-pixel bar plus a 2-pixel gap.
        /// </summary>
        internal const int appointmentHeight = 20;
        /// <summary>
        /// Returns the bar for slot idx inside a day cell, inset 2 pixels on the left and 4 on the
        /// right. It is Empty when the bar would cross the cell's bottom. For example, a cell at Y
        /// 100 with height 60 fits slot 2 (Y 140 to 158), but slot 3 would end at 178 and comes
        /// back Empty.
        /// </summary>
        internal static Rectangle recalcAppRt(Rectangle rt, int idx) {
            int maxBottom = rt.Bottom;
            rt.Y += appointmentHeight * idx;
            rt.Height = 18;
            rt.X += 2;
            rt.Width -= 6;
            if (rt.Bottom > maxBottom) {
                rt = Rectangle.Empty;
            }
            return rt;
        }
        /// <summary>
        /// Appointments that end before the first day, or start after the last visible day, are
        /// skipped before any paint event is raised.
        /// </summary>
        internal void paintAppointment(Graphics g, Appointment ap) {
            if (getDateIdx(ap.dateStop, true) < 0) {
                return; //before first date.
            }
            if (getDateIdx(ap.dateStart, false) >= 7 * VisibleWeeks) {
                return;//after last.
            }
            InvokePaintAppointment(new PaintAppointmentEventArgs(g, ap));
        }

        /// <summary>
        /// Draws the specified appointment using custom Graphics instance.
        /// </summary>
        /// <param name="graphics">The custom Graphics to use for drawing.</param>
        /// <param name="ap">An appointment to draw.</param>
        /// <param name="part">The part of the appointment to draw.</param>
        /// <returns>true, if the appointment is painted by the . In this case Calendar will draw the text and the images on top of it, false otherwise</returns>
        public override bool DrawAppointment(Graphics graphics, Appointment ap, DrawAppointmentPart part) {

            // Stays true only if every rectangle's PaintImageText call returns true.
            bool paintImages = true;
            
            System.Drawing.Color moreColor = ap.Selected ? SelectedAppointmentTextColor : ap.GetForeColor();
            System.Drawing.Color apColor = ap.Selected ? SelectedAppointmentColor : ap.BackColor != Color.Empty ? ap.BackColor : System.Drawing.Color.White;
            System.Drawing.Color progressColor = ap.ProgressColor;
            // Ghost appointments are drawn with alpha 102 on the text, fill and progress colours,
            // so the grid shows through.
            if (ap.IsGhost) {
                moreColor = System.Drawing.Color.FromArgb(102, moreColor);
                apColor = System.Drawing.Color.FromArgb(102, apColor);
                progressColor = System.Drawing.Color.FromArgb(102, progressColor);
            }

            using (StringFormat sf = new StringFormat(StringFormatFlags.DisplayFormatControl)) {
                using (Brush brMore = new SolidBrush(moreColor)) {
                    // All-day bars use a darkened second day-label colour for their outline; other
                    // bars use the grid line colour.
                    using (Pen lineToPen = new Pen(ap.AllDayEvent ? ControlPaint.Dark(DaysLabelColorSecond) : LineColor)) {
                        using (SolidBrush brClear = new SolidBrush(apColor)) {
                            // Tell whether the appointment's real start and end fall inside the
                            // view; borders and times are drawn only on ends that are actually
                            // visible.
                            bool dateFirs = getDateIdx(ap.dateStart, false) >= 0;
                            bool dateLast = getDateIdx(ap.dateStop, true) < 7 * VisibleWeeks;

                            bool appNotOneDay = ap.Start.Date != ap.End.Date;
                            // Only the vertical alignment is taken from TextAlign; the horizontal
                            // alignment of sf stays at its default.
                            switch (TextAlign) {
                                case ContentAlignment.TopLeft:
                                case ContentAlignment.TopCenter:
                                case ContentAlignment.TopRight:
                                    sf.LineAlignment = StringAlignment.Near;
                                    break;
                                case ContentAlignment.MiddleLeft:
                                case ContentAlignment.MiddleCenter:
                                case ContentAlignment.MiddleRight:
                                    sf.LineAlignment = StringAlignment.Center;
                                    break;
                                case ContentAlignment.BottomLeft:
                                case ContentAlignment.BottomCenter:
                                case ContentAlignment.BottomRight:
                                    sf.LineAlignment = StringAlignment.Far;
                                    break;
                            }
                            //rectangles- appointment cells.
                            List<Rectangle> rts = new List<Rectangle>(GetAppointmentRectangles(ap));


                            // One rectangle per covered day cell, in order; Empty entries are
                            // slots that did not fit in their cell and are skipped.
                            for (int i = 0; i < rts.Count; i++) {
                                Rectangle rt = rts[i];
                                if (rt == Rectangle.Empty) {
                                    continue;
                                }

                                if (part != DrawAppointmentPart.Text) {

                                    int apProgressWidth = 0;
                                    if (ap.Progress > 0) {
                                        // Integer percentage of the bar width: width 150 at 33
                                        // percent gives 49 pixels, filled from the left.
                                        apProgressWidth = rt.Width * ap.Progress / 100;
                                        using (SolidBrush apProgressBrush = new SolidBrush(progressColor)) {
                                            graphics.FillRectangle(apProgressBrush, rt.Left, rt.Top, apProgressWidth, rt.Height);
                                        }
                                    }

                                    // Same-day appointments with no back colour and no selection
                                    // leave the part past the progress bar unfilled, so the cell
                                    // background shows.
                                    if (ap.BackColor != Color.Empty || ap.Selected || ap.AllDayEvent || appNotOneDay) {
                                        graphics.FillRectangle(brClear, rt.Left + apProgressWidth, rt.Top, rt.Width - apProgressWidth, rt.Height);
                                    }
                                    // Multi-day and all-day bars get top and bottom lines on every
                                    // segment. The left edge is drawn only on the first segment
                                    // and the right edge only on the last, so joined segments read
                                    // as one bar.
                                    if (ap.AllDayEvent || appNotOneDay) {
                                        graphics.DrawLine(lineToPen, rt.Left, rt.Top, rt.Right, rt.Top);
                                        graphics.DrawLine(lineToPen, rt.Left, rt.Bottom, rt.Right, rt.Bottom);
                                        if (dateFirs && i == 0) {
                                            graphics.DrawLine(lineToPen, rt.Left, rt.Top, rt.Left, rt.Bottom);
                                        }
                                        if (dateLast && i == rts.Count - 1) {
                                            graphics.DrawLine(lineToPen, rt.Right, rt.Top, rt.Right, rt.Bottom);
                                        }
                                    }
                                }
                                // Text and times are drawn unless only frames were requested;
                                // frames are drawn unless only text was requested.
                                if (part != DrawAppointmentPart.Frames) {
                                    int left = rt.X + 1;
                                    int right = rt.Right;
                                    int top = rt.Y + 1;
                                    // Shrinks the box by 2 pixels each side, then widens it one
                                    // pixel leftward, so the text starts 1 pixel inside the frame.
                                    rt.Inflate(-2, -2);
                                    rt.X -= 1; rt.Width += 1;
                                    Font tempFont = ap.Font == null ? this.Font : ap.Font;

                                    //draw a clock.
                                    if (!ap.AllDayEvent) {
                                        // A timed appointment crossing midnight shows its start on
                                        // the first visible segment and its end on the last one.
                                        // Each is shown only if the segment still has more than 40
                                        // pixels after the time margin.
                                        if (appNotOneDay) {
                                            if (dateFirs && i == 0) {
                                                if (rt.Width - timeMargin > 40) {
                                                    if (ShowAnalogClock) {
                                                        CalendarTools.PaintClock(graphics, ap.Start, left, top, 16);
                                                    } else {
                                                        graphics.DrawString(ap.Start.ToShortTimeString(), tempFont, brMore, rt, sf);
                                                    }
                                                    rt.X += timeMargin;
                                                    rt.Width -= timeMargin;
                                                }
                                            }
                                            if (dateLast && i == rts.Count - 1) {
                                                if (rt.Width - timeMargin > 40) {
                                                    if (ShowAnalogClock) {
                                                        CalendarTools.PaintClock(graphics, ap.End, right - appointmentHeight + 3, top, 16);
                                                    } else {
                                                        // The end time sits in a box flush with the right
                                                        // edge, four pixels wider than the margin, and the
                                                        // text area loses that margin on the right.
                                                        Rectangle rt2 = rt; rt2.X = rt.Right - timeMargin; rt2.Width = (timeMargin + 4);
                                                        graphics.DrawString(ap.End.ToShortTimeString(), tempFont, brMore, rt2, sf);
                                                    }
                                                    rt.Width -= timeMargin;
                                                }
                                            }
                                        }
                                        else {
                                            // Same-day appointments try to show both times in
                                            // largeTimeMargin. For example, with timeMargin 20, a
                                            // 70-pixel box fails 70 - 40 > 40, so it falls back to
                                            // the start time alone in 20 pixels; a 30-pixel box
                                            // shows no time.
                                            if (rt.Width - timeMargin > 40) {
                                                bool drawSecondTime = this.ShowTimeTo;
                                                int extraMargin = largeTimeMargin;
                                                if (rt.Width - largeTimeMargin <= 40) {
                                                    extraMargin = timeMargin;
                                                    drawSecondTime = false;
                                                }
                                                if (ShowAnalogClock) {
                                                    CalendarTools.PaintClock(graphics, ap.Start, left, top, 16);
                                                    if (drawSecondTime) {
                                                        CalendarTools.PaintClock(graphics, ap.End, left + timeMargin + 1, top, 16);
                                                    }
                                                } else {
                                                    // The t format with CurrentCulture gives
                                                    // culture-specific short times.
                                                    string timeString = drawSecondTime ? "{0:t} {1:t}" :/*NOXLATE*/ "{0:t}"; /*NOXLATE*/
                                                    timeString = string.Format(CultureInfo.CurrentCulture, timeString, ap.Start, ap.End);
                                                    graphics.DrawString(timeString, /*NOXLATE*/ tempFont, brMore, rt, sf);
                                                }
                                                rt.X += extraMargin;
                                                rt.Width -= extraMargin;
                                            }
                                        }
                                    }

                                    // Multi-day and all-day appointments use TextAllDayAlign,
                                    // others use TextAlign. The last argument is true only when
                                    // tooltips are in text mode and the appointment has no tooltip
                                    // of its own.
                                    if (!PaintImageText(graphics, rt, ap.GetImages(), ImageAlign, ap.Text, ap.AllDayEvent || appNotOneDay ? TextAllDayAlign : TextAlign, ap.Font, brMore, this.ToolTipMode == ToolTipMode.Text && String.IsNullOrEmpty(ap.ToolTip))) {
                                        paintImages = false;
                                    }
                                }
                            }

                        }
                    }
                }
            }
            return paintImages;
        }


        /// <summary>
        /// Calling GetItems first makes sure the layout tables and maxIndexes exist before any
        /// rectangle is asked for. Shadows go first, bars next and overflow arrows last, so the
        /// arrows sit on top.
        /// </summary>
        internal void paintAppointments(Graphics g) {
            GetItems(0, 0);
            PaintShadows(g, AppointmentOccurrences, 4, true);
            foreach (Appointment ap in AppointmentOccurrences) {
                if (ap.VisibleResourceIndex >= 0)
                    paintAppointment(g, ap);
            }
            paintMoreIndicators(g);
        }

        /// <summary>
        /// For each day and visible resource, if the highest slot used no longer fits in the cell,
        /// a down arrow is drawn 21 pixels from the right and 8 from the bottom. A value below 0
        /// marks a cell with no appointments.
        /// </summary>
        void paintMoreIndicators(Graphics g) {
            for (int i = 7 * VisibleWeeks; --i >= 0; ) {
                DateTime date = FirstDate.AddDays(i);
                for (int j = ResVisibleCount; --j >= 0; ) {
                    Rectangle rt = GetResourceRectangle(date, Resources.Visible[j].Index);
                    int max = maxIndexes[i, j];
                    if (max >= 0) {
                        if (recalcAppRt(rt, max).IsEmpty) {
                            g.DrawImage(PrivoTra.Properties.Resources.MoreDown, rt.Right - 21, rt.Bottom - 8);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Shared empty result for GetItems misses, so callers never receive null. Because it is
        /// shared, adding to it would show up in every later miss.
        /// </summary>
        static readonly Dictionary<Appointment, int> EmptyDictionary = new Dictionary<Appointment, int>();
        /// <summary>
        /// True when at least one resource exists, whatever resources are visible.
        /// </summary>
        internal bool isResourceBar {
            get {
                return Resources.Count > 0;
            }
        }
        /// <summary>
        /// Returns the day offset of date from FirstDate; it may be negative or past the last
        /// visible day. With prev set, one millisecond is taken off so an end at midnight maps to
        /// the previous day: an end at the start of day 3 gives index 2.
        /// </summary>
        internal int getDateIdx(DateTime date, bool prev) {
            // MinValue returns -1 early, also because subtracting a millisecond from it would
            // throw.
            if (date == DateTime.MinValue) {
                return -1;
            }
            if (prev) {
                date = date.AddMilliseconds(-1);
            }
            return (int)(date.Date - FirstDate).TotalDays;
        }

        /// <summary>
        /// Calculates the text area for the specified appointment. (Contains all visible rectangles).
        /// </summary>
        public override Rectangle GetAppointmentTextRectangle(Appointment ap) {
            // The text area is taken from the first rectangle GetAppointmentRectangles yields;
            // when there are none, the result is Empty.
            foreach (Rectangle rt in GetAppointmentRectangles(ap)) {
                Rectangle textRt = rt;
                textRt.Inflate(-1, -1);

                // Multi-day and all-day bars get back the pixel lost by Inflate in width and
                // height, matching their outlined frame in DrawAppointment.
                bool appDays = ap.Start.Date != ap.End.Date || ap.AllDayEvent;
                if (appDays) {
                    textRt.Width += 1; textRt.Height += 1;
                }
                if (!ap.AllDayEvent) {
                    // Mirrors DrawAppointment's choice of margin. Multi-day bars start from
                    // timeMargin and same-day bars from largeTimeMargin. The margin drops to
                    // timeMargin, then to 0, whenever the remaining width would be 40 pixels or
                    // less.
                    int extraMargin = appDays ? timeMargin : largeTimeMargin;
                    if (textRt.Width - extraMargin <= 40) {
                        extraMargin = timeMargin;
                        if (textRt.Width - extraMargin <= 40) {
                            extraMargin = 0;
                        }
                    }
                    textRt.X += extraMargin;
                    textRt.Width -= extraMargin;
                }
                return textRt;
            }
            return Rectangle.Empty;
        }

        /// <summary>
        /// The request covers FirstDate through LastDate inclusive.
        /// </summary>
        internal override RequestAppointmentsEventArgs CreateRequestAppointmentsArgs() {
            return new RequestAppointmentsEventArgs(this, FirstDate, LastDate, 0, int.MaxValue);
        }

        /// <summary>
        /// Every selection in this view counts as whole days, whatever the times passed.
        /// </summary>
        internal override bool IsSelectedAllDay(DateTime from, DateTime to) {
            return true;
        }

        /// <summary>
        /// Width reserved for one time; it starts at 20 and is remeasured by initMargin.
        /// </summary>
        internal int timeMargin = 20;
        /// <summary>
        /// With analog clocks a fixed 18 pixels is used. Otherwise the width of a late-evening
        /// short time string in the control font, minus 3, fits every time the culture formats.
        /// </summary>
        internal void initMargin(Graphics g) {
            if (ShowAnalogClock) {
                timeMargin = 18;
                return;
            }
            timeMargin = (int)Math.Floor(g.MeasureString(new DateTime(2000, 1, 1, 23, 59, 59).ToShortTimeString(), Font).Width) - 3;
        }

        /// <summary>
        /// Room for the start and end times when ShowTimeTo is on, otherwise for the start time
        /// only.
        /// </summary>
        internal int largeTimeMargin {
            get {
                if (!ShowTimeTo) {
                    return timeMargin;
                }
                return 2 * timeMargin;
            }
        }
        /// <summary>
        /// This field is for internal use only. (Do not use this field) 
        /// Appointments are sorted by dates and resources.
        /// </summary>
        internal Dictionary<Appointment, int>[][] items;

        /// <summary>
        /// This field is for internal use only. (Do not use this field) 
        /// ALL Appointments sorted by dates and they also stored in the items collection(thus duplicated).
        /// </summary>
        internal List<Appointment> sortedItems;
        /// <summary>
        /// This field is for internal use only. (Do not use this field) 
        /// Indexes of the last appointments for an each date. -1 means that no appointment is stored for this date.
        /// </summary>
        internal int[,] maxIndexes;

        /// <summary>
        /// Used on every first-date change and default, so FirstDate always holds a rounded value.
        /// </summary>
        internal abstract DateTime GetRoundedDate(DateTime date);

        /// <summary>
        /// The bar whose position counts days from MinDate, set up by initScrollBars.
        /// </summary>
        internal abstract ScrollBar Scroll { get; }

        /// <summary>
        /// Called by initItems once per appointment, in the all-day, multi-day, same-day order.
        /// </summary>
        internal abstract void addAp(Appointment ap);

        /// <summary>
        /// The cell for one day and resource; paintMoreIndicators and GetMenuPoint build on it.
        /// </summary>
        public abstract Rectangle GetResourceRectangle(DateTime date, int resourceIndex);
        /// <summary>
        /// Decides which click event invokeClick raises.
        /// </summary>
        public abstract Regions HitTest(Point pt);
    }
}

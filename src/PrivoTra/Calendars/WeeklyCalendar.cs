/*
 * Lays out a week-based calendar where every week gets two columns, Monday to Wednesday on the
 * left and Thursday to Sunday on the right. Each column is split into one sub-column per visible
 * resource, and every day box has a 20-pixel label strip at its top. Geometry helpers turn a day
 * of week, a week number and a resource range into pixel rectangles, and hit testing, painting,
 * appointment placement and keyboard moves all go through them. addAp fills the shared items and
 * maxIndexes tables that GetAppointmentRectangles later reads. Printing pages horizontally by
 * replacing FirstDate in beforePrint and restoring it in afterPrint.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using PrivoTra.Calendars.Design;
using PrivoTra.Core;
using PrivoTra.Forms;

namespace PrivoTra.Calendars
{
    [Guid("A69A2FEB-5C06-4d93-A739-66ED40AE4A03"), ComVisible(true)]
    [Designer(typeof (BaseCalendarDesigner), typeof (IDesigner))]
    [ToolboxItem(true)]
    public class WeeklyCalendar : TabularCalendar
    {
        #region Fields

        /// <summary>
        /// Height in pixels of both the resource bar strip and each day's label strip; the
        /// rectangle maths below adds or subtracts it in both roles.
        /// </summary>
        private const int labelHeight = 20;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs an Weekly calendar with its default property settings.
        /// </summary>
        public WeeklyCalendar()
            : this(null)
        {
        }

        /// <summary>
        /// Constructs an Weekly calendar having given root calendar.
        /// </summary>
        /// <param name="root">Root calendar to be assigned.</param>
        internal WeeklyCalendar(RootCalendar root)
            : base(root, /*resourceBarSupported*/true, false)
        {
            SelectedAppointmentColor = SystemColors.Highlight;
        }

        /// <summary>
        /// Gets the default number of displayed weeks.
        /// </summary>
        internal override int DefaultVisibleWeeks
        {
            get { return 1; }
        }

        #endregion

        #region Override BaseCalendar Members

        /// <summary>
        /// Gets the first date of the week containing the specified date.
        /// </summary>
        /// <param name="date">Date to round.</param>
        /// <returns>The Monday of the week containing the specified date.</returns>
        internal override DateTime GetRoundedDate(DateTime date)
        {
            // Rounding to Monday matches the Monday-first layout used by GetDaysLabelY and
            // IsFirstColumn.
            return CalendarTools.GetFirstDate(date, DayOfWeek.Monday);
        }

        #endregion

        #region Override TabularCalendar Members

        /// <summary>
        /// Gets the ScrollBar of the calendar
        /// </summary>
        internal override ScrollBar Scroll
        {
            get { return hScroll; }
        }

        internal override void addAp(Appointment ap)
        {
            int ri = ap.VisibleResourceIndex;
            // A negative visible index means there is no column to place the appointment in.
            if (ri < 0)
                return; // skip empty resources

            // Day indices count from the first visible day; either one can fall outside 0 to
            // 7*VisibleWeeks-1 when the appointment starts before or ends after the visible weeks.
            int startIndex = getDateIdx(ap.dateStart, false);
            int stopIndex = getDateIdx(ap.dateStop, true);
            if (stopIndex < 0 || startIndex >= 7*VisibleWeeks)
                return; // skip hidden appontments

            // Clamping stores a partly visible appointment only on the days shown; e.g. with one
            // week, a span from -2 to 9 becomes 0 to 6.
            startIndex = Math.Max(0, startIndex);
            stopIndex = Math.Min(7*VisibleWeeks - 1, stopIndex);

            sortedItems.Add(ap);
            Dictionary<Appointment, int>[] column = items[ri];
            // The per-resource day array and the per-day dictionaries are created lazily on first
            // use.
            if (column == null) items[ri] = column = new Dictionary<Appointment, int>[7*VisibleWeeks];
            for (int idx = startIndex; idx <= stopIndex; idx++)
            {
                Dictionary<Appointment, int> itemIndexes = column[idx];
                if (itemIndexes == null) column[idx] = itemIndexes = new Dictionary<Appointment, int>();
                // Count before insertion is the next line index on this day, so lines are numbered
                // in the order appointments are added.
                int availableIndex = itemIndexes.Count;
                itemIndexes[ap] = availableIndex;
                // maxIndexes is raised across the whole span, so each covered day's maximum
                // reflects the highest line this appointment takes on any of its days.
                for (int i = startIndex; i <= stopIndex; i++)
                    if (maxIndexes[i, ri] < availableIndex) maxIndexes[i, ri] = availableIndex;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the day display format in the upper portion of a calendar.
        /// </summary>
        /// <remarks>
        /// Allows you to set the format for days, that  displays in the top of a Weekly calendar. By default, its value is "{0:m}".
        /// </remarks>
        [DefaultValue("{0:m}"), Localizable(true), Category("Appearance"),
         Description("Day display format in the upper portion of a calendar")]
        public string DateLabelFormat
        {
            get { return dateLabelFormat; }
            set
            {
                // Equal values return early, so assigning the same format does not trigger a
                // repaint.
                if (dateLabelFormat == value)
                    return;

                dateLabelFormat = value;
                Invalidate();
            }
        }

        #endregion

        #region Painting Scheme

        /// <summary>
        /// Composite format applied to each visible date in paintDaysLabel; the default {0:m} gives
        /// the month-and-day pattern of the current culture.
        /// </summary>
        private string dateLabelFormat = "{0:m}";

        private int clientWidth
        {
            get
            {
                return InternalWidth;
            }
        }

        /// <summary>
        /// Total sub-columns across the control: two half-week columns per week, each split by
        /// visible resource. Example: 2 weeks and 3 resources give 12.
        /// </summary>
        private int NCols
        {
            get { return 2*VisibleWeeks*ResVisibleCount; }
        }

        /// <summary>
        /// Gets the rectangle allocated for the caption of each resource.
        /// </summary>
        /// <returns>Rectangle.Empty, if resources are hiden.</returns>
        public Rectangle GetResourcesLabelRectangle()
        {
            // The full-width strip at the top exists only while the resource bar is shown; the day
            // rectangles start below it.
            if (isResourceBar)
                return new Rectangle(0, 0, clientWidth, labelHeight);
            else
                return Rectangle.Empty;
                
        }

        /// <summary>
        /// Gets the rectangle of workspace.
        /// </summary>
        /// <returns>workspace rectangle</returns>
        public Rectangle GetWorkspaceRectangle()
        {
            // The workspace starts under the resource bar when it is present and stops above the
            // horizontal scroll bar.
            int y = isResourceBar ? labelHeight : 0;
            return new Rectangle(0, y, clientWidth, InternalHeight - y - HorizontalScrollBarHeight);
        }

        /// <summary>
        /// Returns the top of a day's box. The left column splits the height into thirds for
        /// Monday, Tuesday and Wednesday. The right column uses the same thirds for Thursday and
        /// Friday and halves the last third between Saturday and Sunday. Example: with no resource
        /// bar and a height of 600, Monday starts at 0, Tuesday at 200, Wednesday and Saturday at
        /// 400, and Sunday at 500.
        /// </summary>
        private int GetDaysLabelY(DayOfWeek dow)
        {
            int y0 = isResourceBar ? labelHeight : 0;
            int h = InternalHeight - y0 - HorizontalScrollBarHeight;
            switch (dow)
            {
                case DayOfWeek.Monday:
                case DayOfWeek.Thursday:
                    return y0;
                case DayOfWeek.Tuesday:
                case DayOfWeek.Friday:
                    return y0 + h/3;
                case DayOfWeek.Wednesday:
                case DayOfWeek.Saturday:
                    return y0 + 2*h/3;
                // Sunday lands here, and so does the value 7 that GetBoxRectangle builds from
                // Saturday + 1; this gives Saturday its lower edge.
                default:
                    return y0 + 5*h/6;
            }
        }

        /// <summary>
        /// Maps a sub-column index to its left edge by integer division of the width; any index at
        /// or beyond NCols returns the full width, so the last edge is exact. Example: width 700
        /// and 4 columns give edges 0, 175, 350, 525 and 700. When NCols is 0, every index returns
        /// the width, so no division by zero occurs.
        /// </summary>
        private int GetColumnX(int column)
        {
            int x = NCols;
            return (column >= x) ? InternalWidth : (column*InternalWidth/x);
        }

        /// <summary>
        /// Returns true for the days drawn in a week's right-hand column (Thursday to Sunday);
        /// GetBoxRectangle adds one to the column index for them.
        /// </summary>
        private static bool IsFirstColumn(DayOfWeek dow)
        {
            switch (dow)
            {
                case DayOfWeek.Sunday:
                case DayOfWeek.Thursday:
                case DayOfWeek.Friday:
                case DayOfWeek.Saturday:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Builds the box for one day of a week over the half-open visible resource range
        /// resourceFrom to resourceTo. The top comes from GetDaysLabelY. The bottom is the next
        /// day's top, or the workspace bottom for Wednesday and Sunday, which end their columns.
        /// </summary>
        private Rectangle GetBoxRectangle(DayOfWeek dow, int week, int resourceFrom, int resourceTo)
        {
            int y1 = GetDaysLabelY(dow);
            int y2;
            if (dow == DayOfWeek.Wednesday || dow == DayOfWeek.Sunday)
                y2 = InternalHeight - HorizontalScrollBarHeight;
            else
                y2 = GetDaysLabelY((DayOfWeek) ((int) dow + 1));
            // Counts half-week columns, two per week, then scales by the visible resources.
            // Example: with 2 resources, Friday of week 1 gives (2*1+1)*2 = 6, so resource 0 spans
            // sub-columns 6 to 7.
            int colIndex = 2*week;
            if (IsFirstColumn(dow))
                colIndex++;
            colIndex *= ResVisibleCount;
            int x1 = GetColumnX(colIndex + resourceFrom);
            int x2 = GetColumnX(colIndex + resourceTo);
            return new Rectangle(x1, y1, x2 - x1, y2 - y1);
        }

        /// <summary>
        /// Calculates the rectangle for a specific day.
        /// </summary>
        /// <param name="date">The targeted date.</param>
        /// <returns>Rectangle for specified day or Rectangle.Empty if date is outside the visible range.</returns>
        public Rectangle GetDayRectangle(DateTime date)
        {
            // The week is the day offset divided by 7, and the box spans all visible resources.
            if (FirstDate <= date && date <= LastDate)
            {
                int week = getDateIdx(date, false)/7;
                return GetBoxRectangle(date.DayOfWeek, week, 0, ResVisibleCount);
            }
            return Rectangle.Empty;
        }

        /// <summary>
        /// Calculates the rectangle for a specified region (displayed label or workspace) of a specific day.
        /// </summary>
        /// <param name="date">The targeted date.</param>
        /// <param name="region">Only "DaysWorkspace" or "DaysLabel" is allowed!</param>
        /// <returns>Rectangle for specified day's region or Rectangle.Empty if date is outside the visible range.</returns>
        public Rectangle GetDayRectangle(DateTime date, Regions region)
        {
            // Only the two day regions have a meaning here; any other region is rejected.
            if (region != Regions.DaysLabel && region != Regions.DaysWorkspace)
                throw new ArgumentException(PrivoTra.Properties.Resources.ExRegionNotSupported, "region");

            Rectangle rect = GetDayRectangle(date);
            if (rect.IsEmpty)
                return rect;
            // The label is the top labelHeight strip of the day box, and the workspace is what
            // remains below it.
            if (region == Regions.DaysLabel)
            {
                rect.Height = labelHeight;
            }
            else
            {
                rect.Y += labelHeight;
                rect.Height -= labelHeight;
            }
            return rect;
        }

        /// <summary>
        /// Calculates the rectangle for a specific pair of date and resource.
        /// </summary>
        /// <param name="date">The targeted date.</param>
        /// <param name="resourceIndex">The targeted resource.</param>
        /// <returns>Rectangle for specified day and resource or Rectangle.Empty if date is outside the visible range or resource is invisible.</returns>
        public override Rectangle GetResourceRectangle(DateTime date, int resourceIndex)
        {
            // The index is a resource index, not a visible one; it is checked against all
            // resources before being mapped to a visible column.
            if (resourceIndex < 0 || resourceIndex >= ResCount)
                throw new ArgumentOutOfRangeException("resourceIndex");

            int vi = Resources.GetVisibleIndex(resourceIndex);
            if (vi < 0) return Rectangle.Empty; // resource invisible

            if (FirstDate > date || date > LastDate)
                return Rectangle.Empty;

            // Whole days since FirstDate, truncated and divided by 7, give the week; e.g. 9.5 days
            // gives 9, which is week 1.
            int week = (int) (date - FirstDate).TotalDays/7;
            Rectangle rect = GetBoxRectangle(date.DayOfWeek, week, vi, vi + 1);
            // Moving down by labelHeight keeps the resource cell below the day's label strip.
            rect.Y += labelHeight;
            rect.Height -= labelHeight;
            return rect;
        }

        /// <summary>
        /// Checks the resource bar first, then each visible day's label strip; any other point,
        /// even one outside every day, counts as workspace.
        /// </summary>
        public override Regions HitTest(Point pt)
        {
            if (GetResourcesLabelRectangle().Contains(pt))
                return Regions.ResourcesLabel;

            for (DateTime date = LastDate; date >= FirstDate; date = date.AddDays(-1))
                if (GetDayRectangle(date, Regions.DaysLabel).Contains(pt))
                    return Regions.DaysLabel;
            return Regions.DaysWorkspace;
        }

        public override DateTime HitDateTimeTest(Point pt)
        {
            // Returns DateTime.MinValue when the point lies in no visible day box.
            for (DateTime date = LastDate; date >= FirstDate; date = date.AddDays(-1))
                if (GetDayRectangle(date).Contains(pt))
                    return date;
            return DateTime.MinValue;
        }

        /// <summary>
        /// Scans sub-columns from the right and stops at the first whose left edge is at or left of
        /// the point. The column number modulo the visible count picks the resource, because the
        /// same resource order repeats in every half-week. Example: with 1 week, 2 resources and
        /// width 400, an x of 250 hits column 2, which is resource position 0. A point left of
        /// every column, or a layout with no columns, yields 0.
        /// </summary>
        public override int HitResourceTest(Point pt)
        {
            int i = NCols;
            while (--i >= 0)
            {
                int x = GetColumnX(i);
                if (x <= pt.X)
                    return Resources.Visible[i%ResVisibleCount].Index;
            }
            return 0;
        }

        private void paintBackground(Graphics g)
        {
            // Background fills are skipped entirely when paintBack is off, and also for an empty
            // workspace.
            if (paintBack == false) return;

            Rectangle rect = GetWorkspaceRectangle();
            if (rect.Width <= 0 || rect.Height <= 0)
                return;
            CalendarTools.FillRectangle(g, rect, WorkHourColor, WorkHourColorSecond, true);
        }

        private void paintResourcesLabel(Graphics g)
        {
            if (isResourceBar == false) return;

            Rectangle rt = GetResourcesLabelRectangle();
            if (rt.Width <= 0) return;
            if (paintBack)
                CalendarTools.FillRectangle(g, rt, ResourcesLabelColor, ResourcesLabelColorSecond, true);

            // Each week gets two labels per visible resource: one over the Monday to Wednesday
            // column starting at d1, and one over the Thursday to Sunday column starting at d1+3.
            int week = VisibleWeeks;
            while (--week >= 0)
            {
                DateTime d1 = FirstDate.AddDays(7*week);
                int i = Resources.Visible.Count;
                while (--i >= 0)
                {
                    paintResourceLabel(g, rt, d1, d1.AddDays(3), i);
                    paintResourceLabel(g, rt, d1.AddDays(3), d1.AddDays(7), i);
                }
            }
        }

        /// <summary>
        /// Takes the column's X extent from the resource's cell for d1 and replaces its vertical
        /// extent with the resource bar strip. The label is highlighted when its resource is
        /// selected and BaseCalendar.intersected reports that d1 to d2 overlaps the selection.
        /// </summary>
        private void paintResourceLabel(Graphics g, Rectangle rt, DateTime d1, DateTime d2, int resourceIndex)
        {
            Resource res = Resources.Visible[resourceIndex];
            Rectangle rtRes = GetResourceRectangle(d1, res.Index);
            rtRes.Y = rt.Y;
            rtRes.Height = rt.Height;
            bool selected = SelectedResource == res.Index && BaseCalendar.intersected(d1, d2, SelectedDateBegin, SelectedDateEnd);
            if (selected && paintBack)
                using (Brush br = new SolidBrush(SelectedColor))
                    g.FillRectangle(br, rtRes);
            CalendarTools.DrawBorder3D(g, rtRes);
            rtRes.Inflate(-2, -2);

            using (Brush br = new SolidBrush(selected ? SelectedAppointmentTextColor : ForeColor))
                PaintImageText(g, rtRes, res.GetImages(), ResourceImageAlign, res.Text, TextResourceAlign, null, br, false);
        }

        private void paintDaysLabel(Graphics g)
        {
            DateTime today = DateTime.Today;
            using (Pen pn = new Pen(LineColor))
                using (Pen lightPen = new Pen(ControlPaint.Light(LineColor)))
                    using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.DisplayFormatControl))
                        using (Brush selBrush = new SolidBrush(SelectedAppointmentTextColor))
                            using (Brush brush = new SolidBrush(ForeColor))
                            {
                                CalendarTools.SetAlignment(sf, TextDayAlign);
                                sf.Trimming = StringTrimming.EllipsisWord;
                                // draw vertical lines
                                int i = NCols;
                                // Draws lines at every inner sub-column edge, one pixel left of
                                // it. The full colour marks where a half-week ends (index
                                // divisible by the visible count), and a lighter shade separates
                                // resources. The loop stops above 0, so the left edge gets no
                                // line; with no visible resources NCols is 0, so the modulo is
                                // never reached.
                                while (--i > 0)
                                {
                                    int x = GetColumnX(i) - 1;
                                    g.DrawLine(i%ResVisibleCount == 0 ? pn : lightPen, x, 0, x, InternalHeight);
                                }

                                // draw days label
                                for (DateTime day = LastDate; day >= FirstDate; day = day.AddDays(-1))
                                {
                                    Rectangle rtDay = GetDayRectangle(day, Regions.DaysLabel);
                                    // Selection is end-exclusive: a day is selected from
                                    // SelectedDateBegin up to, but not including, SelectedDateEnd.
                                    bool selectedDate = SelectedDateBegin <= day && day < SelectedDateEnd;
                                    Color backColor = selectedDate ? SelectedColor : DaysLabelColorSecond;
                                    // Today's label blends into a light tint of the marker colour
                                    // and gets a marker line three pixels above its bottom.
                                    bool isToday = TodayMarkerVisible && day == today;
                                    if (isToday)
                                        backColor = ControlPaint.LightLight(TodayMarkerColor);
                                    if (paintBack)
                                        CalendarTools.FillRectangle(g, rtDay, selectedDate ? SelectedColor : DaysLabelColor, backColor, true);
                                    if (isToday)
                                        using (Pen tpn = new Pen(TodayMarkerColor))
                                            g.DrawLine(tpn, rtDay.Left, rtDay.Bottom - 3, rtDay.Right, rtDay.Bottom - 3);

                                    CalendarTools.DrawBorder3D(g, rtDay);
                                    rtDay.Inflate(-2, -2);
                                    // Text is drawn only when some width remains after the border
                                    // margin.
                                    if (rtDay.Width > 0)
                                    {
                                        string s;
                                        // A malformed user format raises FormatException; the
                                        // label then shows a resource string instead of breaking
                                        // the whole paint.
                                        try
                                        {
                                            s = string.Format(CultureInfo.CurrentCulture, DateLabelFormat, day);
                                        }
                                        catch (FormatException)
                                        {
                                            s = PrivoTra.Properties.Resources.StrInvalidFormat;
                                        }
                                        g.DrawString(s, Font, selectedDate ? selBrush : brush, rtDay, sf);
                                    }
                                }
                            }
        }

        private void paintDaysWorkspace(Graphics g)
        {
            // paint background
            if (paintBack == false) return;

            // Each visible day raises OnGetDayInfo so handlers can supply per-day colours and
            // free-day flags; days with IndividualWorkColor have their whole workspace refilled
            // with those colours.
            int n = 7*VisibleWeeks;
            while (--n >= 0)
            {
                DateTime day = FirstDate.AddDays(n);
                GetDayInfoEventArgs dayInfo = new GetDayInfoEventArgs(this, day);
                OnGetDayInfo(dayInfo);

                if (dayInfo.IndividualWorkColor)
                {
                    Rectangle rect = GetDayRectangle(day, Regions.DaysWorkspace);
                    CalendarTools.FillRectangle(g, rect, dayInfo.WorkHourColor, dayInfo.WorkHourColorSecond, true);
                }

                int i = ResVisibleCount;
                while (--i >= 0)
                {
                    var res = Resources.Visible[i];
                    ResourceInfo resInfo = dayInfo.resourcesInfo == null ? null : dayInfo.resourcesInfo[res.Index];

                    // A resource's own BackColor wins over the free-day colour. The free-day
                    // colour comes from the per-resource info when the handler gave one, or else
                    // from the day info. Cells left with no colour keep what was painted before.
                    Color c = Color.Empty;
                    if (Resources.Count > 0 && res.BackColor != Color.Empty)
                        c = res.BackColor;
                    else
                        if (dayInfo.FreeDay)
                            c = resInfo == null ? dayInfo.FreeHourColor : resInfo.FreeHourColor;

                    if (c != Color.Empty)
                    {
                        Rectangle rect = GetResourceRectangle(day, res.Index);
                        using (Brush br = new SolidBrush(c))
                            g.FillRectangle(br, rect);
                    }
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The list is emptied before this pass paints appointments.
            noFittedAps.Clear();

            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;
            initMargin(g);
            // The call order sets the layering: backgrounds first, then day cells, labels and the
            // resource bar, with appointments drawn on top.
            paintBackground(g);
            paintDaysWorkspace(g);
            paintDaysLabel(g);
            paintResourcesLabel(g);
            paintAppointments(g);
            baseOnPaint(e);
        }

        /// <summary>
        /// Prints one page per block of VisibleWeeks weeks. The current FirstDate is saved first.
        /// Later horizontal pages take their start from the value stored with SetDataH, and another
        /// page follows while this page's end is before MaxDate. Example: with 2 visible weeks
        /// starting on day D, the first page covers D to D+14 and stores D+14. All resources go on
        /// one page, so there is never a page below.
        /// </summary>
        internal override void beforePrint()
        {
            printInfo.Data["FirstDate"] = FirstDate;
            if (printInfo.HorizontalPageNumber > 0)
                FirstDate = (DateTime) printInfo.GetDataH();

            printInfo.printedBeginDateTime = FirstDate;
            printInfo.printedEndDateTime = FirstDate.AddDays(7*VisibleWeeks);
            printInfo.hasPageAtRight = printInfo.printedEndDateTime < MaxDate;
            if (printInfo.hasPageAtRight)
                printInfo.SetDataH(printInfo.printedEndDateTime);

            printInfo.printedFirstResource = 0;
            printInfo.printedLastResource = ResCount - 1;

            printInfo.hasPageAtBottom = false;
        }

        internal override void afterPrint()
        {
            // Restores the FirstDate saved in beforePrint, so beforePrint must have run first.
            FirstDate = (DateTime) printInfo.Data["FirstDate"];
        }

        /// <summary>
        /// Up and Down step one day, and Home and End jump to the Monday and Sunday of the selected
        /// week. Left and Right go through addColumnIndex. Handled keys return true; any other key
        /// returns false.
        /// </summary>
        internal override bool processKey(KeyEventArgs e)
        {
            switch (e.KeyData)
            {
                case Keys.Down:
                case Keys.Down | Keys.Shift:
                    moveCursor(e.Shift, OneDay, OneDay, SelectedResource);
                    return true;
                case Keys.Up:
                case Keys.Up | Keys.Shift:
                    moveCursor(e.Shift, -OneDay, OneDay, SelectedResource);
                    return true;
                case Keys.Right:
                case Keys.Right | Keys.Shift:
                    int resIdx;
                    TimeSpan ts;
                    if (addColumnIndex(1, out resIdx, out ts))
                        moveCursor(e.Shift, ts, OneDay, resIdx);
                    return true;
                case Keys.Left:
                case Keys.Left | Keys.Shift:
                    if (addColumnIndex(-1, out resIdx, out ts))
                        moveCursor(e.Shift, -ts, OneDay, resIdx);
                    return true;
                case Keys.Home:
                case Keys.Home | Keys.Shift:
                case Keys.Home | Keys.Control:
                case Keys.Home | Keys.Control | Keys.Shift:
                    moveCursor(e.Shift, CalendarTools.GetFirstDate(SelectedDateBegin, DayOfWeek.Monday), OneDay, SelectedResource);
                    return true;
                case Keys.End:
                case Keys.End | Keys.Shift:
                case Keys.End | Keys.Control:
                case Keys.End | Keys.Control | Keys.Shift:
                    moveCursor(e.Shift,
                               CalendarTools.GetFirstDate(SelectedDateBegin, DayOfWeek.Monday).AddDays(6),
                               OneDay, SelectedResource);
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Works out a Left or Right move. The day step keeps the row: Monday +3 is Thursday and
        /// Thursday -3 is Monday, while Thursday +4 is the next Monday and Monday -4 the previous
        /// Thursday. With the resource bar, the visible resource moves by delta first. Only when it
        /// wraps past either end does the method return true so the caller also moves the date by
        /// ts; otherwise it selects the neighbouring resource itself and returns false. Without the
        /// bar it always returns true.
        /// </summary>
        private bool addColumnIndex(int delta, out int resourceIndex, out TimeSpan ts)
        {
            resourceIndex = SelectedResource;

            switch (SelectedDateBegin.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                case DayOfWeek.Monday:
                case DayOfWeek.Tuesday:
                case DayOfWeek.Wednesday:
                    ts = delta > 0 ? new TimeSpan(3, 0, 0, 0) : new TimeSpan(4, 0, 0, 0);
                    break;
                default:
                    ts = delta > 0 ? new TimeSpan(4, 0, 0, 0) : new TimeSpan(3, 0, 0, 0);
                    break;
            }

            if (isResourceBar == false) return true;
            resourceIndex = Resources.GetVisibleIndex(resourceIndex);
            resourceIndex += delta;
            // Going past the last visible resource wraps to the first one, and the caller moves
            // the date.
            if (resourceIndex >= Resources.Visible.Count)
            {
                resourceIndex = Resources.Visible[0].Index;
                return true;
            }

            if (resourceIndex < 0)
            {
                resourceIndex = Resources.Visible[Resources.Visible.Count - 1].Index;
                return true;
            }

            resourceIndex = Resources.Visible[resourceIndex].Index;
            SelectedResource = resourceIndex;
            return false;
        }

        /// <summary>
        /// Yields one rectangle per visible day on which the appointment has a line: the resource
        /// cell for that day, narrowed to the line by recalcAppRt and skipped if empty. For the
        /// text region of all-day or multi-day appointments, the top shrinks by one pixel. Every
        /// segment that continues to a later day is also moved right by one on its first visible
        /// day, or widened by one on the other days. As an iterator, it does no work until the
        /// result is enumerated.
        /// </summary>
        public override IEnumerable<Rectangle> GetAppointmentRectangles(Appointment ap, bool onlyTextRegion)
        {
            int rIdx = ap.VisibleResourceIndex;
            if (rIdx >= 0)
            {
                int startIndex = getDateIdx(ap.dateStart, false);
                int stopIndex = getDateIdx(ap.dateStop, true);
                int startInd = Math.Max(startIndex, 0);
                int stopInd = Math.Min(stopIndex, 7*VisibleWeeks);
                // Differing calendar dates mark a multi-day appointment.
                bool isDayApp = ap.Start.Date != ap.End.Date;
                for (int index = startInd; index <= stopInd; index++)
                {
                    DateTime resDate = FirstDate.AddDays(index);
                    Dictionary<Appointment, int> itemIndexes = GetItems(index, rIdx);
                    int lineIndex;
                    if (!itemIndexes.TryGetValue(ap, out lineIndex))
                        continue;

                    var rt = GetResourceRectangle(resDate, ap.ResourceIndex);
                    rt = recalcAppRt(rt, lineIndex);
                    if (rt.IsEmpty)
                        continue;

                    if (onlyTextRegion && (ap.AllDayEvent || isDayApp))
                    {
                        rt.Y += 1;
                        rt.Height -= 1;

                        if (stopIndex >= 7*VisibleWeeks || index != stopInd)
                        {
                            if (startIndex >= 0 && index == startInd)
                                rt.X += 1;
                            else
                                rt.Width += 1;
                        }
                    }
                    yield return rt;
                }
            }
        }

        #endregion
    }
}

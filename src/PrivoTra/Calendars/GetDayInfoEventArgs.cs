/*
 * Event data that a calendar fills in for one date so handlers can adjust how that day is shown:
 * whether it is a free day, its work hours, its colors and optional per-resource settings. The
 * constructor seeds every value from the owning BaseCalendar; handlers then override them through
 * the setters, and time setters are snapped through cal.round. Per-resource ResourceInfo objects
 * are created on first request and copy the day's values at that moment, so day-level changes made
 * afterwards do not reach them.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace PrivoTra.Calendars
{
    [ComVisible(true)]
    public class GetDayInfoEventArgs : EventArgs
    {
        private readonly DateTime date;
        internal readonly BaseCalendar cal;
        private bool freeDay;
        private TimeSpan workHourBegin, workHourEnd;
        internal ResourceInfo[] resourcesInfo;
        private Color workHourColor, workHourColorSecond, freeHourColor;
        internal bool IndividualWorkColor = false;

        public GetDayInfoEventArgs(BaseCalendar cal, DateTime date)
        {
            // The calendar is needed both for its defaults here and for rounding and resource
            // checks later, so null is refused at once.
            if (cal == null)
                throw new ArgumentNullException("cal");

            this.date = date;
            this.cal = cal;

            workHourColor = cal.WorkHourColor;
            workHourColorSecond = cal.WorkHourColorSecond;
            freeHourColor = cal.FreeHourColor;

            workHourBegin = cal.WorkHourBegin;
            workHourEnd = cal.WorkHourEnd;

            // The free-day flag is worked out only when the resolution is Hours or finer; at
            // coarser resolutions it stays false unless a handler sets it.
            if (cal.HoursResolution >= HoursResolutions.Twelve)
            {
                DayOfWeek dayOfWeek = date.DayOfWeek;
                // Only Sunday and Weekend are handled; any other FreeDays value leaves freeDay
                // false. Example: Weekend on a Saturday gives true, and Sunday on a Saturday gives
                // false.
                switch (cal.FreeDay)
                {
                    case FreeDays.Sunday:
                        freeDay = dayOfWeek == DayOfWeek.Sunday;
                        break;
                    case FreeDays.Weekend:
                        freeDay = dayOfWeek == DayOfWeek.Saturday || dayOfWeek == DayOfWeek.Sunday;
                        break;

                }
            }
        }

        public DateTime Date
        {
            get { return date; }
        }

        public bool FreeDay
        {
            get
            {
                return freeDay;
            }
            set
            {
                freeDay = value;
            }
        }

        public TimeSpan WorkHourBegin
        {
            get
            {
                return workHourBegin;
            }
            set
            {
                // Set values are rounded by the calendar before they are stored, so reading the
                // property can return a different value from the one assigned.
                workHourBegin = cal.round(value, false);
            }
        }

        public TimeSpan WorkHourEnd
        {
            get
            {
                return workHourEnd;
            }
            set
            {
                workHourEnd = cal.round(value, false);
            }
        }

        /// <summary>
        /// A resource index the calendar rejects throws ArgumentOutOfRangeException before any
        /// allocation happens.
        /// </summary>
        public ResourceInfo GetResourceInfo(int resourceIdx)
        {
            if (!cal.isValidResource(resourceIdx, false))
                throw new ArgumentOutOfRangeException("resourceIdx");

            // The array is sized from the resource count on first use and is never resized
            // afterwards.
            if (resourcesInfo == null)
                resourcesInfo = new ResourceInfo[cal.Resources.Count];

            // Each entry is built once from the day's current hours and colors, so handlers should
            // set day-level values before asking for resources that should inherit them.
            if (resourcesInfo[resourceIdx] == null)
                resourcesInfo[resourceIdx] = new ResourceInfo(this);

            return resourcesInfo[resourceIdx];
        }

        public Color WorkHourColor
        {
            get
            {
                return workHourColor;
            }
            set
            {
                // If the WorkHourColorSecond is underivated then derivate if for the new color.
                if (CalendarTools.Dark(workHourColor) == workHourColorSecond)
                    workHourColorSecond = CalendarTools.Dark(value);

                workHourColor = value;
                // Marks the day as having its own work colors; FreeHourColor does not set this
                // flag.
                IndividualWorkColor = true;
            }
        }

        public Color WorkHourColorSecond
        {
            get
            {
                return workHourColorSecond;
            }
            set
            {
                workHourColorSecond = value;
                IndividualWorkColor = true;
            }
        }

        public Color FreeHourColor
        {
            get
            {
                return freeHourColor;
            }
            set
            {
                freeHourColor = value;
            }
        }


    }

    /// <summary>
    /// Per-resource overrides for one day, copied from the owning GetDayInfoEventArgs when created
    /// and independent of it afterwards.
    /// </summary>
    public class ResourceInfo
    {
        private TimeSpan workHourBegin;
        private TimeSpan workHourEnd;
        private Color workHourColor;
        private Color freeHourColor;
        private readonly BaseCalendar cal;

        public ResourceInfo(GetDayInfoEventArgs args)
        {
            // Keeps the calendar so the time setters can round values the same way the day-level
            // setters do.
            cal = args.cal;

            workHourBegin = args.WorkHourBegin;
            workHourEnd = args.WorkHourEnd;
            workHourColor = args.WorkHourColor;
            freeHourColor = args.FreeHourColor;
        }

        public TimeSpan WorkHourBegin
        {
            get
            {
                return workHourBegin;
            }
            set
            {
                // Rounded exactly like the day-level WorkHourBegin.
                workHourBegin = cal.round(value, false);
            }
        }

        public TimeSpan WorkHourEnd
        {
            get
            {
                return workHourEnd;
            }
            set
            {
                workHourEnd = cal.round(value, false);
            }
        }

        public Color WorkHourColor
        {
            get
            {
                return workHourColor;
            }
            set
            {
                // Unlike the day-level setter, this leaves any second color untouched and sets no
                // flag.
                workHourColor = value;
            }
        }

        public Color FreeHourColor
        {
            get
            {
                return freeHourColor;
            }
            set
            {
                freeHourColor = value;
            }
        }


    }
}

/*
 * Turns a recurrence pattern into a lazy sequence of dates. Get maps a RecurrenceType to one
 * shared instance of a nested subclass. That subclass's Emit walks days, week blocks, months or
 * years from an aligned starting point and yields each date that fits the pattern's weekday mask
 * and day-of-month rule. Generator is what callers enumerate: it widens or clamps the window using
 * the pattern's start date, range, end date and occurrence count, then filters Emit's output to
 * that window. Weekly with an interval above one never ends by itself, so its Emit must be
 * enumerated through a loop that stops, as Generator does.
 */
using System;
using System.Collections.Generic;

namespace PrivoTra.Calendars {
    abstract class RecurrenceImpl {
        public abstract RecurrenceType Type { get; }

        /// <summary>
        /// Implementations may yield dates before start or after end, and some may not stop; the
        /// filtering is left to Generator.
        /// </summary>
        public abstract  IEnumerable<DateTime> Emit(DateTime start, DateTime end, RecurrencePattern pattern);

        /// <summary>
        /// Returns the shared instance for the type; any value outside the five handled cases
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public static RecurrenceImpl Get(RecurrenceType type) {
            switch (type) {
                case RecurrenceType.Daily:
                    return Daily.Instance;
                case RecurrenceType.Weekly:
                    return Weekly.Instance;
                case RecurrenceType.Monthly:
                    return Monthly.Instance;
                case RecurrenceType.Yearly:
                    return Yearly.Instance;
                case RecurrenceType.UserDefined:
                    return UserDefined.Instance;
            }
            throw new ArgumentOutOfRangeException("type");
        }

        class Daily : RecurrenceImpl {
            public override RecurrenceType Type { get { return RecurrenceType.Daily; } }

            public static RecurrenceImpl Instance =new Daily();

            public override IEnumerable<DateTime> Emit(DateTime start, DateTime end, RecurrencePattern pattern) {
                int interval = pattern.Interval;
                // With an interval above one, counting must begin at the pattern start so that
                // every interval-th matching day stays aligned to it whatever window is asked for;
                // with interval one every match is yielded, so the caller's start is kept.
                if (interval > 1) {
                    start = pattern.PatternStartDate;
                }
                DaysOfWeek mask = pattern.DaysOfWeekMask;
                // Counts matching days seen so far, not weeks; only every interval-th one is
                // yielded. Example: interval 3, all days in the mask, pattern starting on a Monday
                // gives Monday, Thursday, Sunday and so on.
                int weeks = 0;
                
                for (DateTime dt = start; dt <= end; dt = dt.AddDays(1)) {
                    if ((dt.DayOfWeek.ToDaysOfWeek() & mask) != DaysOfWeek.None) {
                        if (weeks++ % interval != 0) {
                            continue;
                        }
                        yield return dt;
                    }
                }
            }
        }

        class Weekly : RecurrenceImpl {
            public override RecurrenceType Type { get { return RecurrenceType.Weekly; } }

            public static RecurrenceImpl Instance = new Weekly();

            public override IEnumerable<DateTime> Emit(DateTime start, DateTime end, RecurrencePattern pattern) {
                int interval = pattern.Interval;
                DaysOfWeek mask = pattern.DaysOfWeekMask;
                // Interval one needs no alignment: every day from start to end whose weekday is in
                // the mask is yielded.
                if (interval == 1) {
                    for (DateTime dt = start; dt <= end; dt = dt.AddDays(1)) {
                        if ((dt.DayOfWeek.ToDaysOfWeek() & mask) != DaysOfWeek.None) {
                            yield return dt;
                        }
                    }
                } else {
                    DateTime patternStart=pattern.PatternStartDate.GetFirstDate(DayOfWeek.Sunday); 
                    DateTime tdt = start.GetFirstDate(DayOfWeek.Sunday); 
                    // Whole weeks between the two Sunday-adjusted dates, rounded down to a
                    // multiple of the interval so the first block emitted is one the pattern uses.
                    // Example: 35 days apart is week 5; with interval 2 it becomes week 4, one
                    // week before start's block.
                    int week = (int)(tdt - patternStart).TotalDays/7; 
                    week = week / interval * interval;                    
                    // This loop has no exit and yields blocks forever; it ends only when the
                    // enumerator is abandoned, as Generator does at the first date past end.
                    while (true) {
                        DateTime dt = patternStart.AddDays(7 * week);
                        for (int i = 0; i < 7; ++i,dt=dt.AddDays(1)) {
                            if ((dt.DayOfWeek.ToDaysOfWeek() & mask) != DaysOfWeek.None) {
                                yield return dt;
                            }
                        }
                        week += interval;
                    }
                }
            }
        }

        class Monthly : RecurrenceImpl {
            public override RecurrenceType Type { get { return RecurrenceType.Monthly; } }

            static DateTime FirstDayOfMonth(DateTime date) {
                return new DateTime(date.Year, date.Month, 1);
            }

            public static RecurrenceImpl Instance = new Monthly();

            public override IEnumerable<DateTime> Emit(DateTime start, DateTime end, RecurrencePattern pattern) {
                int interval = pattern.Interval;
                // Months are numbered as year times twelve plus month, so differences across year
                // boundaries are plain subtraction.
                int patternStart = pattern.PatternStartDate.Year * 12 + pattern.PatternStartDate.Month;
                int dateStart = start.Year*12+start.Month;
                // The offset is rounded down to a multiple of the interval. Example: pattern
                // starting in March, start in August, interval 2: difference 5 becomes 4, so the
                // first month tried is July.
                int month = (dateStart - patternStart)/interval*interval;
                DaysOfWeek mask = pattern.DaysOfWeekMask;

                start = FirstDayOfMonth(pattern.PatternStartDate).AddMonths(month);
                // Moves end to the first of the next month so the strict comparison below still
                // covers all of end's month; skipped for MaxValue, where AddMonths would pass the
                // DateTime range and throw.
                if (end < DateTime.MaxValue) {
                    end = FirstDayOfMonth(end).AddMonths(1);
                }

                for (DateTime date = start; date < end; date = date.AddMonths(interval)) {
                    int week = 0;
                    switch (pattern.NthOfMonth) {
                        // DayOfMonth past the month's length is clamped to its last day. Example:
                        // DayOfMonth 31 in a 30-day month lands on the next month's 1st, so the
                        // 30th is used instead.
                        case NthOfMonth.NthDay:
                            DateTime toReturn = date.AddDays(pattern.DayOfMonth - 1);
                            if (toReturn.Month != date.Month) {
                                toReturn = date.AddMonths(1).AddDays(-1);
                            }
                            yield return toReturn;
                            break;
                        // DayOfMonth counts back from the month's end: 1 gives the last day, 2 the
                        // day before; values larger than the month fall back to the 1st.
                        case NthOfMonth.LastNthDay:
                            toReturn = date.AddMonths(1).AddDays(-pattern.DayOfMonth);
                            if (toReturn < date) {
                                toReturn = date;
                            }
                            yield return toReturn;
                            break;
                        // The four week cases only set how many matches to count; the search
                        // itself runs after the switch.
                        case NthOfMonth.FirstWeek:
                            week = 1;
                            break;
                        case NthOfMonth.SecondWeek:
                            week = 2;
                            break;
                        case NthOfMonth.ThirdWeek:
                            week = 3;
                            break;
                        case NthOfMonth.FourthWeek:
                            week = 4;
                            break;
                        case NthOfMonth.LastWeek:
                            // Scans back from the last day and yields the first day in the mask;
                            // if no weekday in the month matches, that month yields nothing.
                            for (DateTime dt = date.AddMonths(1).AddDays(-1); dt.Month == date.Month; dt = dt.AddDays(-1)) {
                                if ((dt.DayOfWeek.ToDaysOfWeek() & mask) != DaysOfWeek.None) {
                                    yield return dt;
                                    break;
                                }
                            }
                            break;
                    }
                    if (week > 0) {
                        // Counts matching days from the 1st and yields the week-th one. Each
                        // weekday in the mask counts, so ThirdWeek with a Monday-to-Friday mask
                        // gives the third weekday, not the third Monday.
                        for (DateTime dt = date; dt.Month == date.Month; dt = dt.AddDays(1)) {
                            if ((dt.DayOfWeek.ToDaysOfWeek() & mask) != DaysOfWeek.None) {
                                if ((--week) == 0) {
                                    yield return dt;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        class Yearly : RecurrenceImpl {
            public override RecurrenceType Type { get { return RecurrenceType.Yearly; } }

            public static RecurrenceImpl Instance = new Yearly();

            public override IEnumerable<DateTime> Emit(DateTime start, DateTime end, RecurrencePattern pattern) {
                int interval = pattern.Interval;
                // Same rounding as Monthly but in years: the first year emitted is the last
                // interval step at or before start's year.
                int year = (start.Year - pattern.PatternStartDate.Year)/interval*interval;
                DaysOfWeek mask = pattern.DaysOfWeekMask;

                int startYear = (pattern.PatternStartDate.Year + year);
                // One past end's year, so the whole year containing end is covered by the strict
                // comparison.
                int endYear = end.Year + 1;

                for (int y = startYear; y < endYear;y+=interval) {
                    // Each year only MonthOfYear is examined; the day rules below match Monthly's.
                    DateTime date = new DateTime(y, pattern.MonthOfYear, 1);
                    int week=0;
                    switch (pattern.NthOfMonth) {
                        case NthOfMonth.NthDay:
                            DateTime toReturn = date.AddDays(pattern.DayOfMonth - 1);
                            if (toReturn.Month != pattern.MonthOfYear) {
                                toReturn = date.AddMonths(1).AddDays(-1);
                            }
                            yield return toReturn;
                            break;
                        case NthOfMonth.LastNthDay:
                            toReturn = date.AddMonths(1).AddDays(-pattern.DayOfMonth);
                            if (toReturn < date) {
                                toReturn = date;
                            }
                            yield return toReturn;
                            break;
                        case NthOfMonth.FirstWeek:
                            week = 1;
                            break;
                        case NthOfMonth.SecondWeek:
                            week = 2;
                            break;
                        case NthOfMonth.ThirdWeek:
                            week = 3;
                            break;
                        case NthOfMonth.FourthWeek:
                            week = 4;
                            break;
                        case NthOfMonth.LastWeek:
                            for (DateTime dt = date.AddMonths(1).AddDays(-1); dt.Month == date.Month; dt = dt.AddDays(-1)) {
                                if ((dt.DayOfWeek.ToDaysOfWeek() & mask) != DaysOfWeek.None) {
                                    yield return dt;
                                    break;
                                }
                            }
                            break;
                    }
                    if (week > 0) {
                        for (DateTime dt = date; dt.Month == date.Month; dt = dt.AddDays(1)) {
                            if ((dt.DayOfWeek.ToDaysOfWeek() & mask) != DaysOfWeek.None) {
                                if ((--week) == 0) {
                                    yield return dt;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        class UserDefined : RecurrenceImpl {
            public override RecurrenceType Type { get { return RecurrenceType.UserDefined; } }

            public static RecurrenceImpl Instance = new UserDefined();

            /// <summary>
            /// Ignores start and end and yields the date part of each non-deleted exception's
            /// appointment start, in list order. Because Generator stops at the first date past
            /// end, entries listed after such a date are not reached.
            /// </summary>
            public override IEnumerable<DateTime> Emit(DateTime start, DateTime end, RecurrencePattern pattern) {
                foreach (ExceptionOfRecurrence exception in pattern.Exceptions) {
                    if (exception.Deleted) {
                        continue;
                    }
                    yield return exception.Appointment.Start.Date;
                }
            }
        }

        /// <summary>
        /// Restricts Emit to the window and the pattern's range. With limit false, the pattern's
        /// start, range and count are ignored and only start and end filter.
        /// </summary>
        public IEnumerable<DateTime> Generator(DateTime start, DateTime end, bool limit, RecurrencePattern pattern) {
            TimeSpan duration = pattern.PatternEndTime;
            int maxOccurList = Int32.MaxValue;
            DateTime? emitStart = null;

            // Moves start back by the whole days of PatternEndTime, so dates that many days before
            // the requested start still pass the filter below; skipped for MinValue, where AddDays
            // would throw.
            if (start != DateTime.MinValue) {
                start = start.AddDays(-duration.Days);
            }

            if (limit) {
                if (start < pattern.PatternStartDate) {
                    start = pattern.PatternStartDate;
                }
                // An occurrence count makes Emit begin at the pattern start, so the
                // count always runs from the pattern's beginning whatever window is requested.
                if (pattern.Range == RecurrenceRange.NumberOfOccurrences) {
                    emitStart = pattern.PatternStartDate;
                    maxOccurList = pattern.Occurrences;
                }
                if (pattern.Range == RecurrenceRange.ToDate) {
                    if (end > pattern.PatternEndDate) {
                        end = pattern.PatternEndDate;
                    }
                }
            }

            foreach (DateTime dt in Emit(emitStart ?? start, end, pattern)) {
                // Checked before the start filter, so an Emit that never ends still stops here.
                if (dt > end) {
                    break;
                }
                if (dt >= start) {
                    yield return dt;
                }
                // Decremented for every date at or before end, including dates before start that
                // were not yielded.
                if (--maxOccurList <= 0) {
                    break;
                }
            }
        }
    }
}

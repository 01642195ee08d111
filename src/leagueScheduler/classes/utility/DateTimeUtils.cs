/*
 * Measures the time between two dates in a chosen unit, and keeps the standard tick counts for
 * converting between units.
 */
using System;

namespace leagueScheduler.classes.utility
{
    public class DateTimeUtils
    {
        /// <summary>
        /// One tick is 100 ns: 10,000 per millisecond, times 1000 per second, 60 per minute, 60 per
        /// hour, 24 per day.
        /// </summary>
        public const long TICKS_PER_DAY = 864000000000L;
        public const long TICKS_PER_HOUR = 36000000000L;
        public const long TICKS_PER_MINUTE = 600000000L;
        public const long TICKS_PER_SECOND = 10000000L;
        public const long TICKS_PER_MILLISECOND = 10000L;

        public enum DateInterval
        {
            Minute,
            Second,
            Tick,
            Millisecond,
            Year,
            Day
        }

        /// <summary>
        /// Subtracts endDate from startDate, so the result is positive only when startDate is
        /// later. Day and any unlisted unit fall to the default branch and return TotalDays.
        /// </summary>
        public static double DateDiff(DateInterval pHowtocompare, DateTime startDate, DateTime endDate)
        {
            double diff = 0;
            try
            {
                TimeSpan TS = new TimeSpan(startDate.Ticks - endDate.Ticks);
                switch (pHowtocompare)
                {
                    case DateInterval.Minute :
                        diff = Convert.ToDouble(TS.TotalMinutes);
                        break;
                    case DateInterval.Second:
                        diff = Convert.ToDouble(TS.TotalSeconds);
                        break;
                    case DateInterval.Tick:
                        diff = Convert.ToDouble(TS.Ticks);
                        break;
                    case DateInterval.Millisecond:
                        diff = Convert.ToDouble(TS.TotalMilliseconds);
                        break;
                    case DateInterval.Year:
                        // Years count as 365 days each, so 730 days gives 2.0.
                        diff = Convert.ToDouble(TS.TotalDays / 365);
                        break;
                    default:
                        diff = Convert.ToDouble(TS.TotalDays);
                        break;
                }

            }

            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, "Date Conversion Issue");
                // On an exception the user is shown the message and -1 is returned.
                diff = -1;
            }
            return diff;
        }
    }
}

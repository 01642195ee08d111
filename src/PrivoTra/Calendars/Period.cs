/*
 * A read-only span of time on one resource, as RootCalendar.GeneratePeriods yields them for plain
 * appointments and for the occurrences of recurring ones.
 */
using System;

namespace PrivoTra.Calendars {
    public class Period {
        private readonly DateTime start;
        private readonly DateTime end;
        private readonly int resourceIndex;

        public Period(DateTime start, DateTime end, int resourceIndex) {
            this.start = start;
            this.end = end;
            this.resourceIndex = resourceIndex;
        }

        public DateTime Start {
            get { return start; }
        }

        public DateTime End {
            get { return end; }
        }

        public int ResourceIndex {
            get { return resourceIndex; }
        }
    }
}

/*
 * The exceptions of one recurring series, keyed by their original dates. Adding, removing or
 * deleting an exception resyncs the series, so the calendar shows the exception in place of its
 * occurrence. attach and detach follow the master appointment into and out of an appointment
 * collection, giving the exceptions' appointments the same owner.
 */
using System;
using System.Globalization;
using PrivoTra.Core;

namespace PrivoTra.Calendars {
    public class ExceptionOfRecurrenceCollection : KeyedObjectCollection<DateTime, ExceptionOfRecurrence> {
        private readonly RecurrencePattern pattern;

        public ExceptionOfRecurrenceCollection(RecurrencePattern pattern) {
            this.pattern = pattern;
        }

        protected override DateTime GetItemKey(ExceptionOfRecurrence item) {
            return item.OriginalDate;
        }

        protected override void OnInserted(int index, ExceptionOfRecurrence item) {
            base.OnInserted(index, item);
            item.collection = this;
            if (pattern.Master != null)
                item.appointment.coll = pattern.Master.coll;
            changed();
        }

        protected override void OnDeleting(int index, ExceptionOfRecurrence item) {
            base.OnDeleting(index, item);
            item.collection = null;
        }

        protected override void OnDeleted(ExceptionOfRecurrence item) {
            changed();
        }

        /// <summary>
        /// Finds the exception holding ap; a deleted exception holds none.
        /// </summary>
        public ExceptionOfRecurrence GetValue(Appointment ap, bool throwError) {
            foreach (ExceptionOfRecurrence item in this) {
                if (item.Appointment != null && ReferenceEquals(item.Appointment, ap))
                    return item;
            }
            if (throwError)
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, PrivoTra.Core.Properties.Resources.ExKeyedObjectNotFound, ap));
            return null;
        }

        internal void changed() {
            pattern.changing();
        }

        internal void attach() {
            foreach (ExceptionOfRecurrence item in this)
                item.appointment.coll = pattern.Master.coll;
        }

        internal void detach() {
            foreach (ExceptionOfRecurrence item in this)
                item.appointment.coll = null;
        }
    }
}

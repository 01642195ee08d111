/*
 * Event data for a cancelable callback about an appointment: it carries a fixed index and
 * appointment, and lets the handler hand back a Text and a Checked flag for the raising code to
 * read.
 */
using System;
using System.ComponentModel;

namespace PrivoTra.Calendars
{
    public class CustomRecurrenceEventArgs : CancelEventArgs
    {
        #region Fields

        private readonly int index;
        /// <summary>
        /// Internal and writable, unlike the read-only public property, so code in the assembly can
        /// change it after construction.
        /// </summary>
        internal bool onlyGetText;
        private string text;
        private bool _checked;

        private readonly Appointment ap;

        #endregion

        #region Constructors

        public CustomRecurrenceEventArgs(int index, Appointment ap, bool onlyGetText)
        {
            this.index = index;
            this.onlyGetText = onlyGetText;
            this.ap = ap;
        }

        #endregion

        public int Index
        {
            get { return index; }
        }

        public bool OnlyGetText
        {
            get { return onlyGetText; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public bool Checked
        {
            get { return _checked; }
            set { _checked = value; }
        }

        public Appointment Appointment
        {
            get { return ap; }
        }
    }
}

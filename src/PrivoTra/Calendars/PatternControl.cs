/*
 * Base of the controls that edit a RecurrencePattern. Assigning RecurrencePattern hands the
 * pattern to InvokePatternChanged, which each control overrides to copy the pattern into its
 * inputs; it raises no PatternChanged. A control that has written an edit into the pattern calls
 * OnPatternChanged, which first refreshes the inputs through InvokePatternChanged with the same
 * arguments and then raises PatternChanged. While InvokePatternChanged runs from either, Validate
 * does nothing, so the inputs it sets do not write their old choices back into the pattern.
 * TimeToString and StringToTime convert durations to and from text such as "1 hour 30 minutes".
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using PrivoTra.Properties;

namespace PrivoTra.Calendars
{
    public class PatternControl : UserControl
    {
        private RecurrencePattern recurrencePattern;

        [Description("Raised after an edit has been written into the recurrence pattern.")]
        [Category("Property Changed")]
        public event EventHandler PatternChanged;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RecurrencePattern RecurrencePattern
        {
            get { return recurrencePattern; }
            set
            {
                recurrencePattern = value;
                loadPattern(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Copies RecurrencePattern into the inputs; the base has none.
        /// </summary>
        internal virtual void InvokePatternChanged(EventArgs args)
        {
        }

        /// <summary>
        /// Set while InvokePatternChanged copies the pattern into the inputs.
        /// </summary>
        private bool loadingPattern;

        private void loadPattern(EventArgs args)
        {
            loadingPattern = true;
            try
            {
                InvokePatternChanged(args);
            }
            finally
            {
                loadingPattern = false;
            }
        }

        protected virtual void OnPatternChanged(EventArgs args)
        {
            loadPattern(args);
            if (PatternChanged != null)
                PatternChanged(this, args);
        }

        /// <summary>
        /// Set while Validate raises the events below, so that the inputs the handlers refill do
        /// not start it again.
        /// </summary>
        private bool validating;

        /// <summary>
        /// The inputs call this on every change so that their Validating and Validated handlers
        /// write the new value into the pattern at once. Mono's ContainerControl.Validate does
        /// nothing, so away from Windows the focused input's two events are raised here.
        /// </summary>
        public new bool Validate()
        {
            if (loadingPattern)
                return true;
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                return base.Validate();
            Control control = ActiveControl;
            if (validating || control == null || !control.CausesValidation)
                return true;
            validating = true;
            try
            {
                CancelEventArgs args = new CancelEventArgs();
                typeof(Control).GetMethod("OnValidating", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { args });
                if (args.Cancel)
                    return false;
                typeof(Control).GetMethod("OnValidated", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
                return true;
            }
            finally
            {
                validating = false;
            }
        }

        /// <summary>
        /// Tells the user that the value just entered cannot be read.
        /// </summary>
        protected void ShowError()
        {
            Form form = FindForm();
            MessageBox.Show(this, Resources.StrInvalidFormat, form == null ? "" : form.Text,
                MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1,
                CalendarTools.CalcMsgOptions(this));
        }

        /// <summary>
        /// Whole days, hours and minutes, largest first; zero gives "0 minutes". Example: 26:30
        /// gives "1 day 2 hours 30 minutes".
        /// </summary>
        protected static string TimeToString(TimeSpan ts)
        {
            StringBuilder buf = new StringBuilder();
            appendUnit(buf, ts.Days, "day");
            appendUnit(buf, ts.Hours, "hour");
            if (ts.Minutes != 0 || buf.Length == 0)
                appendUnit(buf, ts.Minutes, "minute", true);
            return buf.ToString();
        }

        private static void appendUnit(StringBuilder buf, int value, string unit, bool always = false)
        {
            if (value == 0 && !always)
                return;
            if (buf.Length > 0)
                buf.Append(' ');
            buf.Append(value.ToString(CultureInfo.CurrentCulture)).Append(' ').Append(unit);
            if (value != 1)
                buf.Append('s');
        }

        /// <summary>
        /// Reads what TimeToString writes: numbers each followed by a unit starting with d, h or m
        /// (day, hour, minute). A bare number counts as hours and a time such as "1:30" is read as
        /// a TimeSpan. Returns TimeSpan.MinValue for text it cannot read.
        /// </summary>
        protected static TimeSpan StringToTime(string s)
        {
            if (s == null)
                return TimeSpan.MinValue;
            s = s.Trim();
            double hours;
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out hours))
                return TimeSpan.FromHours(hours);
            TimeSpan ts;
            if (s.IndexOf(':') >= 0 && TimeSpan.TryParse(s, out ts))
                return ts;

            string[] words = s.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words.Length % 2 != 0)
                return TimeSpan.MinValue;
            ts = TimeSpan.Zero;
            for (int i = 0; i < words.Length; i += 2)
            {
                double value;
                if (!double.TryParse(words[i], NumberStyles.Float, CultureInfo.CurrentCulture, out value))
                    return TimeSpan.MinValue;
                switch (char.ToLower(words[i + 1][0], CultureInfo.CurrentCulture))
                {
                    case 'd':
                        ts += TimeSpan.FromDays(value);
                        break;
                    case 'h':
                        ts += TimeSpan.FromHours(value);
                        break;
                    case 'm':
                        ts += TimeSpan.FromMinutes(value);
                        break;
                    default:
                        return TimeSpan.MinValue;
                }
            }
            return ts;
        }
    }
}

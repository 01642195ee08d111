/*
 * Keeps the yearly part of a shared recurrence pattern and this panel's controls in step, in both
 * directions. InvokePatternChanged copies the pattern into the controls. Each value, index or
 * checked change calls ValidateControls, and that runs the Validating or Validated handlers. Those
 * handlers write the edit back into RecurrencePattern and then call OnPatternChanged. The
 * day-of-week and month combos hold raw values (DaysOfWeek members and ints 1 to 12), so the
 * handlers cast SelectedItem straight back, and the Format handlers supply the display text.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using PrivoTra.Properties;

namespace PrivoTra.Calendars
{
    /// <summary>
    /// Summary description for YearlyPatternControl.
    /// </summary>
    public partial class YearlyPatternControl : PatternControl
    {
        public YearlyPatternControl() : base()
        {
            InitializeComponent();
            Tag = RecurrenceType.Yearly;

            // The items are the enum values themselves, so DaysOfWeekCombo_Validated can cast
            // SelectedItem back directly, and DaysOfWeekCombo_Format turns each one into text.
            this.DaysOfWeekCombo.Items.AddRange(new object[] {
                DaysOfWeek.AllDays, DaysOfWeek.WorkWeek, DaysOfWeek.Weekend, DaysOfWeek.Sunday,
                DaysOfWeek.Monday, DaysOfWeek.Tuesday, DaysOfWeek.Wednesday, DaysOfWeek.Thursday,
                DaysOfWeek.Friday, DaysOfWeek.Saturday});

            // All three month combos get the same boxed ints 1 to 12, so one MonthOfYear value
            // selects the same month in each.
            for (int iMonth = 1; iMonth <= 12; iMonth++)
            {
                this.NthMonthCombo.Items.Add(iMonth);
                this.LastNthMonthCombo.Items.Add(iMonth);
                this.WeekMonthCombo.Items.Add(iMonth);
            }
        }

        internal override void InvokePatternChanged(EventArgs args)
        {
            IntervalEdit.Value = RecurrencePattern.Interval;

            NthOfMonth nthOfMonth = RecurrencePattern.NthOfMonth;
            // Each chained assignment gives the radio and its inputs the same flag, so only the
            // rule in effect is checked and shown or enabled. For example, with LastNthDay,
            // LastDayRadio is checked and its edit and month combo are visible, while the week
            // combos are disabled.
            this.DayRadio.Checked = this.NthDayEdit.Visible = this.NthMonthCombo.Visible =
                nthOfMonth == NthOfMonth.NthDay;
            this.LastDayRadio.Checked = this.LastNthDayEdit.Visible = this.LastNthMonthCombo.Visible =
                nthOfMonth == NthOfMonth.LastNthDay;
            this.WeekRadio.Checked = this.WeekCombo.Enabled = this.DaysOfWeekCombo.Enabled =
                this.WeekMonthCombo.Enabled = nthOfMonth == NthOfMonth.FirstWeek ||
                nthOfMonth == NthOfMonth.SecondWeek || nthOfMonth == NthOfMonth.ThirdWeek ||
                nthOfMonth == NthOfMonth.FourthWeek || nthOfMonth == NthOfMonth.LastWeek;

            // Year 1 is used only to find the month length. For month 2, Feb 1 plus one month
            // minus one day gives Feb 28, so the result is 28, which then becomes 29. Month 4
            // gives 30.
            DateTime firstDayMonth = new DateTime(1, RecurrencePattern.MonthOfYear, 1);
            int maxDaysOfMonth = firstDayMonth.AddMonths(1).AddDays(-1).Day;

            // supporting february 29 to keep compatibility with OL
            if (maxDaysOfMonth == 28)
            {
                maxDaysOfMonth = 29;
            }

            NthDayEdit.Maximum = LastNthDayEdit.Maximum = maxDaysOfMonth;

            // Maps the rule back to WeekCombo positions 0 to 4, in the same order
            // WeekCombo_Validated reads them. FirstWeek and both day-number rules land on 0.
            switch (nthOfMonth)
            {
                case NthOfMonth.SecondWeek:
                    {
                        WeekCombo.SelectedIndex = 1;
                        break;
                    }
                case NthOfMonth.ThirdWeek:
                    {
                        WeekCombo.SelectedIndex = 2;
                        break;
                    }
                case NthOfMonth.FourthWeek:
                    {
                        WeekCombo.SelectedIndex = 3;
                        break;
                    }
                case NthOfMonth.LastWeek:
                    {
                        WeekCombo.SelectedIndex = 4;
                        break;
                    }
                case NthOfMonth.NthDay:
                    {
                        // Both day rules keep their number in the single DayOfMonth field, so only
                        // the edit for the active rule is loaded. Value must lie within the edit's
                        // Minimum and Maximum, or NumericUpDown throws.
                        NthDayEdit.Value = RecurrencePattern.DayOfMonth;
                        WeekCombo.SelectedIndex = 0;
                        break;
                    }
                case NthOfMonth.LastNthDay:
                    {
                        LastNthDayEdit.Value = RecurrencePattern.DayOfMonth;
                        WeekCombo.SelectedIndex = 0;
                        break;
                    }
                default:
                    {
                        WeekCombo.SelectedIndex = 0;
                        break;
                    }
            }

            DaysOfWeekCombo.SelectedItem = RecurrencePattern.DaysOfWeekMask;
            NthMonthCombo.SelectedItem = LastNthMonthCombo.SelectedItem =
                WeekMonthCombo.SelectedItem = RecurrencePattern.MonthOfYear;
        }

        /// <summary>
        /// Shared by every change event. Calling the container's Validate runs the edited control's
        /// validation handlers at once instead of waiting for focus to move away.
        /// </summary>
        private void ValidateControls(object sender, EventArgs e)
        {
            Validate();
        }

        private void IntervalEdit_Validated(object sender, EventArgs e)
        {
            // The cast is exact because the edit keeps whole numbers with a minimum of 1.
            RecurrencePattern.Interval = (int)IntervalEdit.Value;
            OnPatternChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Chooses only the rule family. The week radio always sets FirstWeek, and
        /// WeekCombo_Validated then narrows it to the chosen week. The event is never cancelled,
        /// and OnPatternChanged is raised even when no radio is checked.
        /// </summary>
        private void Radio_Validating(object sender, CancelEventArgs e)
        {
            if (DayRadio.Checked)
            {
                RecurrencePattern.NthOfMonth = NthOfMonth.NthDay;
            }
            else if (LastDayRadio.Checked)
            {
                RecurrencePattern.NthOfMonth = NthOfMonth.LastNthDay;
            }
            else if (WeekRadio.Checked)
            {
                RecurrencePattern.NthOfMonth = NthOfMonth.FirstWeek;
            }

            OnPatternChanged(EventArgs.Empty);
        }

        private void NthDayEdit_Validated(object sender, EventArgs e)
        {
            // Shared by both day edits, with sender telling which one fired. Whether the number
            // counts from the month's start or its end depends on NthOfMonth.
            RecurrencePattern.DayOfMonth = (int)((NumericUpDown)sender).Value;
            OnPatternChanged(EventArgs.Empty);
        }

        private void WeekCombo_Validated(object sender, EventArgs e)
        {
            // Index 0 and no selection (-1) both fall to FirstWeek. For example, index 3 gives
            // FourthWeek.
            switch (WeekCombo.SelectedIndex)
            {
                case 1:
                    {
                        RecurrencePattern.NthOfMonth = NthOfMonth.SecondWeek;
                        break;
                    }
                case 2:
                    {
                        RecurrencePattern.NthOfMonth = NthOfMonth.ThirdWeek;
                        break;
                    }
                case 3:
                    {
                        RecurrencePattern.NthOfMonth = NthOfMonth.FourthWeek;
                        break;
                    }
                case 4:
                    {
                        RecurrencePattern.NthOfMonth = NthOfMonth.LastWeek;
                        break;
                    }
                default:
                    {
                        RecurrencePattern.NthOfMonth = NthOfMonth.FirstWeek;
                        break;
                    }
            }
            OnPatternChanged(EventArgs.Empty);
        }

        private void DaysOfWeekCombo_Validated(object sender, EventArgs e)
        {
            // Stores the selected item as the mask unchanged, because the items were added as
            // DaysOfWeek values.
            RecurrencePattern.DaysOfWeekMask = (DaysOfWeek)DaysOfWeekCombo.SelectedItem;
            OnPatternChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Single days take the current culture's day names. The three combined choices take texts
        /// from the application's resources.
        /// </summary>
        private void DaysOfWeekCombo_Format(object sender, ListControlConvertEventArgs e)
        {
            DaysOfWeek daysOfWeek = (DaysOfWeek)e.ListItem;

            switch (daysOfWeek)
            {
                case DaysOfWeek.Sunday:
                    {
                        e.Value = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DayOfWeek.Sunday);
                        break;
                    }
                case DaysOfWeek.Monday:
                    {
                        e.Value = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DayOfWeek.Monday);
                        break;
                    }
                case DaysOfWeek.Tuesday:
                    {
                        e.Value = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DayOfWeek.Tuesday);
                        break;
                    }
                case DaysOfWeek.Wednesday:
                    {
                        e.Value = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DayOfWeek.Wednesday);
                        break;
                    }
                case DaysOfWeek.Thursday:
                    {
                        e.Value = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DayOfWeek.Thursday);
                        break;
                    }
                case DaysOfWeek.Friday:
                    {
                        e.Value = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DayOfWeek.Friday);
                        break;
                    }
                case DaysOfWeek.Saturday:
                    {
                        e.Value = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DayOfWeek.Saturday);
                        break;
                    }
                case DaysOfWeek.WorkWeek:
                    {
                        e.Value = Resources.StrWeekDay;
                        break;
                    }
                case DaysOfWeek.Weekend:
                    {
                        e.Value = Resources.StrWeekendDay;
                        break;
                    }
                case DaysOfWeek.AllDays:
                    {
                        e.Value = Resources.StrAllDay;
                        break;
                    }
            }
        }

        private void MonthCombo_Format(object sender, ListControlConvertEventArgs e)
        {
            // GetMonthName expects 1 to 12. For example, 3 gives the current culture's name for
            // March.
            e.Value = CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName((int)e.ListItem);
        }

        private void MonthCombo_Validated(object sender, EventArgs e)
        {
            // Used by all three month combos, which share one MonthOfYear. The next
            // InvokePatternChanged resyncs all three and recomputes the day maximum for the new
            // month.
            RecurrencePattern.MonthOfYear = (int)((ComboBox)sender).SelectedItem;
            OnPatternChanged(EventArgs.Empty);
        }
    }
}

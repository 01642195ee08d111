/*
 * Edits the daily part of RecurrencePattern: either every N days, on all days of the week, or
 * every weekday, Monday to Friday. InvokePatternChanged sets the radios and the interval from the
 * pattern. Any check or value change calls Validate, and the Validated handlers write the choice
 * back and raise OnPatternChanged.
 */
using System;
using System.Windows.Forms;

namespace PrivoTra.Calendars
{
    public class DailyPatternControl : PatternControl
    {
        private System.ComponentModel.IContainer components = null;
        protected RadioButton EveryDayRadio;
        protected RadioButton EveryWeekdayRadio;
        protected NumericUpDown IntervalEdit;
        protected Label DaysLabel;

        public DailyPatternControl()
        {
            InitializeComponent();
            // Tags the control with the recurrence type it edits.
            Tag = RecurrenceType.Daily;
        }

        /// <summary>
        /// A work-week mask shows as every weekday; any other mask as every N days.
        /// </summary>
        internal override void InvokePatternChanged(EventArgs args)
        {
            bool weekday = RecurrencePattern.DaysOfWeekMask == DaysOfWeek.WorkWeek;
            IntervalEdit.Value = RecurrencePattern.Interval;
            EveryWeekdayRadio.Checked = weekday;
            EveryDayRadio.Checked = !weekday;
            // The interval is disabled for every weekday because Radio_Validated then fixes it at
            // 1.
            IntervalEdit.Enabled = !weekday;
        }

        /// <summary>
        /// This handles CheckedChanged on both radios and ValueChanged on the interval. Validate
        /// raises the Validated handlers below, so each change reaches the pattern at once. While
        /// InvokePatternChanged sets these inputs, Validate does nothing, so loading writes nothing
        /// back.
        /// </summary>
        private void ValidateControls(object sender, EventArgs e)
        {
            Validate();
        }

        /// <summary>
        /// Every weekday means each day from Monday to Friday, so the interval goes back to 1;
        /// every N days counts all days of the week.
        /// </summary>
        private void Radio_Validated(object sender, EventArgs e)
        {
            if (EveryWeekdayRadio.Checked)
            {
                RecurrencePattern.DaysOfWeekMask = DaysOfWeek.WorkWeek;
                RecurrencePattern.Interval = 1;
            }
            else
            {
                RecurrencePattern.DaysOfWeekMask = DaysOfWeek.AllDays;
                RecurrencePattern.Interval = (int)IntervalEdit.Value;
            }
            // OnPatternChanged reloads the inputs through InvokePatternChanged. After a switch to
            // every weekday, the interval box then shows 1 and is disabled.
            OnPatternChanged(EventArgs.Empty);
        }

        private void IntervalEdit_Validated(object sender, EventArgs e)
        {
            // IntervalEdit keeps its value between 1 and 999, so the interval written here stays
            // in that range.
            RecurrencePattern.Interval = (int)IntervalEdit.Value;
            OnPatternChanged(EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.EveryDayRadio = new System.Windows.Forms.RadioButton();
            this.EveryWeekdayRadio = new System.Windows.Forms.RadioButton();
            this.IntervalEdit = new System.Windows.Forms.NumericUpDown();
            this.DaysLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.IntervalEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // EveryDayRadio
            // 
            this.EveryDayRadio.Location = new System.Drawing.Point(8, 8);
            this.EveryDayRadio.Name = "EveryDayRadio";
            this.EveryDayRadio.Size = new System.Drawing.Size(64, 20);
            this.EveryDayRadio.TabIndex = 0;
            this.EveryDayRadio.TabStop = true;
            this.EveryDayRadio.Text = "Every";
            this.EveryDayRadio.UseVisualStyleBackColor = true;
            this.EveryDayRadio.CheckedChanged += new System.EventHandler(this.ValidateControls);
            this.EveryDayRadio.Validated += new System.EventHandler(this.Radio_Validated);
            // 
            // IntervalEdit
            // 
            this.IntervalEdit.Location = new System.Drawing.Point(76, 8);
            this.IntervalEdit.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.IntervalEdit.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.IntervalEdit.Name = "IntervalEdit";
            this.IntervalEdit.Size = new System.Drawing.Size(48, 20);
            this.IntervalEdit.TabIndex = 1;
            this.IntervalEdit.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.IntervalEdit.ValueChanged += new System.EventHandler(this.ValidateControls);
            this.IntervalEdit.Validated += new System.EventHandler(this.IntervalEdit_Validated);
            // 
            // DaysLabel
            // 
            this.DaysLabel.Location = new System.Drawing.Point(130, 10);
            this.DaysLabel.Name = "DaysLabel";
            this.DaysLabel.Size = new System.Drawing.Size(60, 16);
            this.DaysLabel.TabIndex = 2;
            this.DaysLabel.Text = "day(s)";
            // 
            // EveryWeekdayRadio
            // 
            this.EveryWeekdayRadio.Location = new System.Drawing.Point(8, 36);
            this.EveryWeekdayRadio.Name = "EveryWeekdayRadio";
            this.EveryWeekdayRadio.Size = new System.Drawing.Size(160, 20);
            this.EveryWeekdayRadio.TabIndex = 3;
            this.EveryWeekdayRadio.TabStop = true;
            this.EveryWeekdayRadio.Text = "Every weekday";
            this.EveryWeekdayRadio.UseVisualStyleBackColor = true;
            this.EveryWeekdayRadio.CheckedChanged += new System.EventHandler(this.ValidateControls);
            this.EveryWeekdayRadio.Validated += new System.EventHandler(this.Radio_Validated);
            // 
            // DailyPatternControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.EveryWeekdayRadio);
            this.Controls.Add(this.DaysLabel);
            this.Controls.Add(this.IntervalEdit);
            this.Controls.Add(this.EveryDayRadio);
            this.Name = "DailyPatternControl";
            this.Size = new System.Drawing.Size(340, 96);
            ((System.ComponentModel.ISupportInitialize)(this.IntervalEdit)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

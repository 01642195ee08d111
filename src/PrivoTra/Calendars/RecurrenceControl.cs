/*
 * Edits the inherited RecurrencePattern through three groups: time of day (start, duration, end),
 * recurrence type with one child pattern control per type, and the range (start date and how the
 * series ends). Each input's change event calls Validate, so its Validating handler writes the
 * value into RecurrencePattern at once and then calls OnPatternChanged. Bad input cancels the
 * event and calls ShowError. InvokePatternChanged runs the other way: it reads the pattern back
 * into every control, rebuilds the time lists from the calendar's cell size and hands the pattern
 * to the child controls. The event arguments passed along decide which parts get rebuilt.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrivoTra.Calendars;
using System.Globalization;

namespace PrivoTra.Calendars
{
    public class RecurrenceControl : PatternControl
    {
        /// <summary>
        /// A marker instance compared with Equals in InvokePatternChanged. Handlers that pass this
        /// exact object keep the end-time list and text from being rebuilt. Any other EventArgs,
        /// including EventArgs.Empty, rebuilds them.
        /// </summary>
        private static EventArgs NoEndEventArgs = new EventArgs();

        private System.ComponentModel.IContainer components;

        protected System.Windows.Forms.GroupBox TimeGroup;
        protected System.Windows.Forms.GroupBox PatternGroup;
        protected System.Windows.Forms.GroupBox RangeGroup;
        protected System.Windows.Forms.ComboBox EndCombo;
        protected System.Windows.Forms.ComboBox DurationCombo;
        protected System.Windows.Forms.ComboBox StartCombo;
        protected System.Windows.Forms.Label DurationLabel;
        protected System.Windows.Forms.Label EndLabel;
        protected System.Windows.Forms.Label StartLabel;
        protected System.Windows.Forms.RadioButton YearlyRadio;
        protected System.Windows.Forms.RadioButton MonthlyRadio;
        protected System.Windows.Forms.RadioButton WeeklyRadio;
        protected System.Windows.Forms.RadioButton DailyRadio;
        protected System.Windows.Forms.GroupBox DividerGroup;
        protected MonthlyPatternControl MonthlyPattern;
        protected YearlyPatternControl YearlyPattern;
        protected WeeklyPatternControl WeeklyPattern;
        protected DailyPatternControl DailyPattern;

        protected System.Windows.Forms.DateTimePicker PatternStartEdit;
        protected System.Windows.Forms.Label PatternStartLabel;
        protected System.Windows.Forms.RadioButton EndByRadio;
        protected System.Windows.Forms.RadioButton EndAfterRadio;
        protected System.Windows.Forms.RadioButton NoEndDateRadio;
        protected System.Windows.Forms.Label OccurrencesLabel;
        protected System.Windows.Forms.NumericUpDown OccurrencesEdit;
        protected System.Windows.Forms.DateTimePicker PatternEndEdit;
        /// <summary>
        /// Kept in the order Daily, Weekly, Monthly, Yearly; each Tag holds the matching
        /// RecurrenceType, set in the constructor.
        /// </summary>
        private RadioButton[] typeRadios;
        /// <summary>
        /// Same order as typeRadios; each control's Tag holds its RecurrenceType and decides its
        /// visibility in initRecurrencePattern.
        /// </summary>
        private PatternControl[] patterns;

        /// <summary>
        /// Holds the last calendar found through the pattern's master; if that collection is null
        /// it keeps its earlier value, possibly null, and the start and end lists stay empty.
        /// </summary>
        internal BaseCalendar calendar;
        /// <summary>
        /// Read once from the current culture's short time pattern and used for every time shown in
        /// the start and end combos.
        /// </summary>
        private string timeFormat;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the three groups and applies localized resources. Every input's change event
        /// goes to ValidateControls and its Validating or Validated event writes into
        /// RecurrencePattern. Only DailyPattern and WeeklyPattern report PatternChanged to this
        /// control. OccurrencesEdit accepts 1 to 1000 and starts at 1.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecurrenceControl));
            this.TimeGroup = new System.Windows.Forms.GroupBox();
            this.EndCombo = new System.Windows.Forms.ComboBox();
            this.DurationCombo = new System.Windows.Forms.ComboBox();
            this.StartCombo = new System.Windows.Forms.ComboBox();
            this.DurationLabel = new System.Windows.Forms.Label();
            this.EndLabel = new System.Windows.Forms.Label();
            this.StartLabel = new System.Windows.Forms.Label();
            this.PatternGroup = new System.Windows.Forms.GroupBox();
            this.YearlyPattern = new PrivoTra.Calendars.YearlyPatternControl();
            this.MonthlyPattern = new PrivoTra.Calendars.MonthlyPatternControl();
            this.WeeklyPattern = new PrivoTra.Calendars.WeeklyPatternControl();
            this.DailyPattern = new PrivoTra.Calendars.DailyPatternControl();
            this.DividerGroup = new System.Windows.Forms.GroupBox();
            this.YearlyRadio = new System.Windows.Forms.RadioButton();
            this.MonthlyRadio = new System.Windows.Forms.RadioButton();
            this.WeeklyRadio = new System.Windows.Forms.RadioButton();
            this.DailyRadio = new System.Windows.Forms.RadioButton();
            this.RangeGroup = new System.Windows.Forms.GroupBox();
            this.OccurrencesLabel = new System.Windows.Forms.Label();
            this.OccurrencesEdit = new System.Windows.Forms.NumericUpDown();
            this.EndByRadio = new System.Windows.Forms.RadioButton();
            this.EndAfterRadio = new System.Windows.Forms.RadioButton();
            this.NoEndDateRadio = new System.Windows.Forms.RadioButton();
            this.PatternEndEdit = new System.Windows.Forms.DateTimePicker();
            this.PatternStartEdit = new System.Windows.Forms.DateTimePicker();
            this.PatternStartLabel = new System.Windows.Forms.Label();
            this.TimeGroup.SuspendLayout();
            this.PatternGroup.SuspendLayout();
            this.RangeGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OccurrencesEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // TimeGroup
            // 
            this.TimeGroup.AccessibleDescription = null;
            this.TimeGroup.AccessibleName = null;
            resources.ApplyResources(this.TimeGroup, "TimeGroup");
            this.TimeGroup.BackgroundImage = null;
            this.TimeGroup.Controls.Add(this.EndCombo);
            this.TimeGroup.Controls.Add(this.DurationCombo);
            this.TimeGroup.Controls.Add(this.StartCombo);
            this.TimeGroup.Controls.Add(this.DurationLabel);
            this.TimeGroup.Controls.Add(this.EndLabel);
            this.TimeGroup.Controls.Add(this.StartLabel);
            this.TimeGroup.Font = null;
            this.TimeGroup.Name = "TimeGroup";
            this.TimeGroup.TabStop = false;
            // 
            // EndCombo
            // 
            this.EndCombo.AccessibleDescription = null;
            this.EndCombo.AccessibleName = null;
            resources.ApplyResources(this.EndCombo, "EndCombo");
            this.EndCombo.BackgroundImage = null;
            this.EndCombo.Font = null;
            this.EndCombo.FormattingEnabled = true;
            this.EndCombo.Name = "EndCombo";
            this.EndCombo.Validating += new System.ComponentModel.CancelEventHandler(this.EndCombo_Validating);
            this.EndCombo.SelectedIndexChanged += new System.EventHandler(this.ValidateControls);
            this.EndCombo.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.EndCombo_Format);
            // 
            // DurationCombo
            // 
            this.DurationCombo.AccessibleDescription = null;
            this.DurationCombo.AccessibleName = null;
            resources.ApplyResources(this.DurationCombo, "DurationCombo");
            this.DurationCombo.BackgroundImage = null;
            this.DurationCombo.Font = null;
            this.DurationCombo.FormattingEnabled = true;
            this.DurationCombo.Name = "DurationCombo";
            this.DurationCombo.Validating += new System.ComponentModel.CancelEventHandler(this.DurationCombo_Validating);
            this.DurationCombo.SelectedIndexChanged += new System.EventHandler(this.ValidateControls);
            this.DurationCombo.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.DurationCombo_Format);
            // 
            // StartCombo
            // 
            this.StartCombo.AccessibleDescription = null;
            this.StartCombo.AccessibleName = null;
            resources.ApplyResources(this.StartCombo, "StartCombo");
            this.StartCombo.BackgroundImage = null;
            this.StartCombo.Font = null;
            this.StartCombo.FormattingEnabled = true;
            this.StartCombo.Name = "StartCombo";
            this.StartCombo.Validating += new System.ComponentModel.CancelEventHandler(this.StartCombo_Validating);
            this.StartCombo.SelectedIndexChanged += new System.EventHandler(this.ValidateControls);
            this.StartCombo.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.StartCombo_Format);
            // 
            // DurationLabel
            // 
            this.DurationLabel.AccessibleDescription = null;
            this.DurationLabel.AccessibleName = null;
            resources.ApplyResources(this.DurationLabel, "DurationLabel");
            this.DurationLabel.Font = null;
            this.DurationLabel.Name = "DurationLabel";
            // 
            // EndLabel
            // 
            this.EndLabel.AccessibleDescription = null;
            this.EndLabel.AccessibleName = null;
            resources.ApplyResources(this.EndLabel, "EndLabel");
            this.EndLabel.Font = null;
            this.EndLabel.Name = "EndLabel";
            // 
            // StartLabel
            // 
            this.StartLabel.AccessibleDescription = null;
            this.StartLabel.AccessibleName = null;
            resources.ApplyResources(this.StartLabel, "StartLabel");
            this.StartLabel.Font = null;
            this.StartLabel.Name = "StartLabel";
            // 
            // PatternGroup
            // 
            this.PatternGroup.AccessibleDescription = null;
            this.PatternGroup.AccessibleName = null;
            resources.ApplyResources(this.PatternGroup, "PatternGroup");
            this.PatternGroup.BackgroundImage = null;
            this.PatternGroup.Controls.Add(this.YearlyPattern);
            this.PatternGroup.Controls.Add(this.MonthlyPattern);
            this.PatternGroup.Controls.Add(this.WeeklyPattern);
            this.PatternGroup.Controls.Add(this.DailyPattern);
            this.PatternGroup.Controls.Add(this.DividerGroup);
            this.PatternGroup.Controls.Add(this.YearlyRadio);
            this.PatternGroup.Controls.Add(this.MonthlyRadio);
            this.PatternGroup.Controls.Add(this.WeeklyRadio);
            this.PatternGroup.Controls.Add(this.DailyRadio);
            this.PatternGroup.Font = null;
            this.PatternGroup.Name = "PatternGroup";
            this.PatternGroup.TabStop = false;
            // 
            // YearlyPattern
            // 
            this.YearlyPattern.AccessibleDescription = null;
            this.YearlyPattern.AccessibleName = null;
            resources.ApplyResources(this.YearlyPattern, "YearlyPattern");
            this.YearlyPattern.BackgroundImage = null;
            this.YearlyPattern.Font = null;
            this.YearlyPattern.Name = "YearlyPattern";
            this.YearlyPattern.Tag = PrivoTra.Calendars.RecurrenceType.Yearly;
            // 
            // MonthlyPattern
            // 
            this.MonthlyPattern.AccessibleDescription = null;
            this.MonthlyPattern.AccessibleName = null;
            resources.ApplyResources(this.MonthlyPattern, "MonthlyPattern");
            this.MonthlyPattern.BackgroundImage = null;
            this.MonthlyPattern.Font = null;
            this.MonthlyPattern.Name = "MonthlyPattern";
            this.MonthlyPattern.Tag = PrivoTra.Calendars.RecurrenceType.Monthly;
            // 
            // WeeklyPattern
            // 
            this.WeeklyPattern.AccessibleDescription = null;
            this.WeeklyPattern.AccessibleName = null;
            resources.ApplyResources(this.WeeklyPattern, "WeeklyPattern");
            this.WeeklyPattern.BackgroundImage = null;
            this.WeeklyPattern.Font = null;
            this.WeeklyPattern.Name = "WeeklyPattern";
            this.WeeklyPattern.Tag = PrivoTra.Calendars.RecurrenceType.Weekly;
            this.WeeklyPattern.PatternChanged += new System.EventHandler(this.Pattern_PatternChanged);
            // 
            // DailyPattern
            // 
            this.DailyPattern.AccessibleDescription = null;
            this.DailyPattern.AccessibleName = null;
            resources.ApplyResources(this.DailyPattern, "DailyPattern");
            this.DailyPattern.BackgroundImage = null;
            this.DailyPattern.Font = null;
            this.DailyPattern.Name = "DailyPattern";
            this.DailyPattern.Tag = PrivoTra.Calendars.RecurrenceType.Daily;
            this.DailyPattern.PatternChanged += new System.EventHandler(this.Pattern_PatternChanged);
            // 
            // DividerGroup
            // 
            this.DividerGroup.AccessibleDescription = null;
            this.DividerGroup.AccessibleName = null;
            resources.ApplyResources(this.DividerGroup, "DividerGroup");
            this.DividerGroup.BackgroundImage = null;
            this.DividerGroup.Font = null;
            this.DividerGroup.Name = "DividerGroup";
            this.DividerGroup.TabStop = false;
            // 
            // YearlyRadio
            // 
            this.YearlyRadio.AccessibleDescription = null;
            this.YearlyRadio.AccessibleName = null;
            resources.ApplyResources(this.YearlyRadio, "YearlyRadio");
            this.YearlyRadio.BackgroundImage = null;
            this.YearlyRadio.Font = null;
            this.YearlyRadio.Name = "YearlyRadio";
            this.YearlyRadio.UseVisualStyleBackColor = true;
            this.YearlyRadio.CheckedChanged += new System.EventHandler(this.ValidateControls);
            this.YearlyRadio.Validating += new System.ComponentModel.CancelEventHandler(this.TypeRadio_Validating);
            // 
            // MonthlyRadio
            // 
            this.MonthlyRadio.AccessibleDescription = null;
            this.MonthlyRadio.AccessibleName = null;
            resources.ApplyResources(this.MonthlyRadio, "MonthlyRadio");
            this.MonthlyRadio.BackgroundImage = null;
            this.MonthlyRadio.Font = null;
            this.MonthlyRadio.Name = "MonthlyRadio";
            this.MonthlyRadio.UseVisualStyleBackColor = true;
            this.MonthlyRadio.CheckedChanged += new System.EventHandler(this.ValidateControls);
            this.MonthlyRadio.Validating += new System.ComponentModel.CancelEventHandler(this.TypeRadio_Validating);
            // 
            // WeeklyRadio
            // 
            this.WeeklyRadio.AccessibleDescription = null;
            this.WeeklyRadio.AccessibleName = null;
            resources.ApplyResources(this.WeeklyRadio, "WeeklyRadio");
            this.WeeklyRadio.BackgroundImage = null;
            this.WeeklyRadio.Font = null;
            this.WeeklyRadio.Name = "WeeklyRadio";
            this.WeeklyRadio.UseVisualStyleBackColor = true;
            this.WeeklyRadio.CheckedChanged += new System.EventHandler(this.ValidateControls);
            this.WeeklyRadio.Validating += new System.ComponentModel.CancelEventHandler(this.TypeRadio_Validating);
            // 
            // DailyRadio
            // 
            this.DailyRadio.AccessibleDescription = null;
            this.DailyRadio.AccessibleName = null;
            resources.ApplyResources(this.DailyRadio, "DailyRadio");
            this.DailyRadio.BackgroundImage = null;
            this.DailyRadio.Font = null;
            this.DailyRadio.Name = "DailyRadio";
            this.DailyRadio.TabStop = true;
            this.DailyRadio.UseVisualStyleBackColor = true;
            this.DailyRadio.CheckedChanged += new System.EventHandler(this.ValidateControls);
            this.DailyRadio.Validating += new System.ComponentModel.CancelEventHandler(this.TypeRadio_Validating);
            // 
            // RangeGroup
            // 
            this.RangeGroup.AccessibleDescription = null;
            this.RangeGroup.AccessibleName = null;
            resources.ApplyResources(this.RangeGroup, "RangeGroup");
            this.RangeGroup.BackgroundImage = null;
            this.RangeGroup.Controls.Add(this.OccurrencesLabel);
            this.RangeGroup.Controls.Add(this.OccurrencesEdit);
            this.RangeGroup.Controls.Add(this.EndByRadio);
            this.RangeGroup.Controls.Add(this.EndAfterRadio);
            this.RangeGroup.Controls.Add(this.NoEndDateRadio);
            this.RangeGroup.Controls.Add(this.PatternEndEdit);
            this.RangeGroup.Controls.Add(this.PatternStartEdit);
            this.RangeGroup.Controls.Add(this.PatternStartLabel);
            this.RangeGroup.Font = null;
            this.RangeGroup.Name = "RangeGroup";
            this.RangeGroup.TabStop = false;
            // 
            // OccurrencesLabel
            // 
            this.OccurrencesLabel.AccessibleDescription = null;
            this.OccurrencesLabel.AccessibleName = null;
            resources.ApplyResources(this.OccurrencesLabel, "OccurrencesLabel");
            this.OccurrencesLabel.Font = null;
            this.OccurrencesLabel.Name = "OccurrencesLabel";
            // 
            // OccurrencesEdit
            // 
            this.OccurrencesEdit.AccessibleDescription = null;
            this.OccurrencesEdit.AccessibleName = null;
            resources.ApplyResources(this.OccurrencesEdit, "OccurrencesEdit");
            this.OccurrencesEdit.Font = null;
            this.OccurrencesEdit.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.OccurrencesEdit.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.OccurrencesEdit.Name = "OccurrencesEdit";
            this.OccurrencesEdit.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.OccurrencesEdit.ValueChanged += new System.EventHandler(this.ValidateControls);
            this.OccurrencesEdit.Validated += new System.EventHandler(this.OccurrencesEdit_Validated);
            // 
            // EndByRadio
            // 
            this.EndByRadio.AccessibleDescription = null;
            this.EndByRadio.AccessibleName = null;
            resources.ApplyResources(this.EndByRadio, "EndByRadio");
            this.EndByRadio.BackgroundImage = null;
            this.EndByRadio.Font = null;
            this.EndByRadio.Name = "EndByRadio";
            this.EndByRadio.UseVisualStyleBackColor = true;
            this.EndByRadio.CheckedChanged += new System.EventHandler(this.ValidateControls);
            this.EndByRadio.Validating += new System.ComponentModel.CancelEventHandler(this.PatternEndDateRadio_Validating);
            // 
            // EndAfterRadio
            // 
            this.EndAfterRadio.AccessibleDescription = null;
            this.EndAfterRadio.AccessibleName = null;
            resources.ApplyResources(this.EndAfterRadio, "EndAfterRadio");
            this.EndAfterRadio.BackgroundImage = null;
            this.EndAfterRadio.Font = null;
            this.EndAfterRadio.Name = "EndAfterRadio";
            this.EndAfterRadio.UseVisualStyleBackColor = true;
            this.EndAfterRadio.CheckedChanged += new System.EventHandler(this.ValidateControls);
            this.EndAfterRadio.Validating += new System.ComponentModel.CancelEventHandler(this.PatternEndDateRadio_Validating);
            // 
            // NoEndDateRadio
            // 
            this.NoEndDateRadio.AccessibleDescription = null;
            this.NoEndDateRadio.AccessibleName = null;
            resources.ApplyResources(this.NoEndDateRadio, "NoEndDateRadio");
            this.NoEndDateRadio.BackgroundImage = null;
            this.NoEndDateRadio.Font = null;
            this.NoEndDateRadio.Name = "NoEndDateRadio";
            this.NoEndDateRadio.TabStop = true;
            this.NoEndDateRadio.UseVisualStyleBackColor = true;
            this.NoEndDateRadio.CheckedChanged += new System.EventHandler(this.ValidateControls);
            this.NoEndDateRadio.Validating += new System.ComponentModel.CancelEventHandler(this.PatternEndDateRadio_Validating);
            // 
            // PatternEndEdit
            // 
            this.PatternEndEdit.AccessibleDescription = null;
            this.PatternEndEdit.AccessibleName = null;
            resources.ApplyResources(this.PatternEndEdit, "PatternEndEdit");
            this.PatternEndEdit.BackgroundImage = null;
            this.PatternEndEdit.CalendarFont = null;
            this.PatternEndEdit.CustomFormat = null;
            this.PatternEndEdit.Font = null;
            this.PatternEndEdit.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.PatternEndEdit.Name = "PatternEndEdit";
            this.PatternEndEdit.ValueChanged += new System.EventHandler(this.ValidateControls);
            this.PatternEndEdit.Validating += new System.ComponentModel.CancelEventHandler(this.PatternEndEdit_Validating);
            // 
            // PatternStartEdit
            // 
            this.PatternStartEdit.AccessibleDescription = null;
            this.PatternStartEdit.AccessibleName = null;
            resources.ApplyResources(this.PatternStartEdit, "PatternStartEdit");
            this.PatternStartEdit.BackgroundImage = null;
            this.PatternStartEdit.CalendarFont = null;
            this.PatternStartEdit.CustomFormat = null;
            this.PatternStartEdit.Font = null;
            this.PatternStartEdit.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.PatternStartEdit.Name = "PatternStartEdit";
            this.PatternStartEdit.ValueChanged += new System.EventHandler(this.ValidateControls);
            this.PatternStartEdit.Validating += new System.ComponentModel.CancelEventHandler(this.PatternStartEdit_Validating);
            // 
            // PatternStartLabel
            // 
            this.PatternStartLabel.AccessibleDescription = null;
            this.PatternStartLabel.AccessibleName = null;
            resources.ApplyResources(this.PatternStartLabel, "PatternStartLabel");
            this.PatternStartLabel.Font = null;
            this.PatternStartLabel.Name = "PatternStartLabel";
            // 
            // RecurrenceControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.RangeGroup);
            this.Controls.Add(this.PatternGroup);
            this.Controls.Add(this.TimeGroup);
            this.Font = null;
            this.Name = "RecurrenceControl";
            this.TimeGroup.ResumeLayout(false);
            this.TimeGroup.PerformLayout();
            this.PatternGroup.ResumeLayout(false);
            this.PatternGroup.PerformLayout();
            this.RangeGroup.ResumeLayout(false);
            this.RangeGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OccurrencesEdit)).EndInit();
            this.ResumeLayout(false);

        }

        public RecurrenceControl()
        {
            InitializeComponent();

            timeFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;

            // The Tag values here and on the pattern controls are what initRecurrencePattern and
            // TypeRadio_Validating match against RecurrencePattern.RecurrenceType.
            typeRadios = new RadioButton[] { DailyRadio, WeeklyRadio, MonthlyRadio, YearlyRadio };
            DailyRadio.Tag = RecurrenceType.Daily;
            WeeklyRadio.Tag = RecurrenceType.Weekly;
            MonthlyRadio.Tag = RecurrenceType.Monthly;
            YearlyRadio.Tag = RecurrenceType.Yearly;
            patterns = new PatternControl[] { DailyPattern, WeeklyPattern, MonthlyPattern, YearlyPattern };
        }

        private void Pattern_PatternChanged(object sender, EventArgs e)
        {
            // Wrapping the sender lets InvokePatternChanged skip handing the pattern back to the
            // child control that just changed it.
            OnPatternChanged(new SenderEventArgs(sender));
        }

        /// <summary>
        /// Marks the pattern for regeneration and takes the calendar from the master's collection.
        /// If that calendar is not a BaseCalendar, it is cast to ComboCalendar and its
        /// CurrentCalendar is used. Then the time, type and range controls are refilled, and the
        /// pattern is pushed to every child control except a SenderEventArgs sender.
        /// </summary>
        internal override void InvokePatternChanged(EventArgs args)
        {
            SenderEventArgs senderEventArgs = args as SenderEventArgs;
            RecurrencePattern.Regenerate = true;

            if (RecurrencePattern.Master.coll != null)
            {
                calendar = RecurrencePattern.Master.coll.calendar as BaseCalendar;
                if (calendar == null)
                {
                    calendar = ((ComboCalendar)RecurrencePattern.Master.coll.calendar).CurrentCalendar;
                }
            }

            initAppointmentTime(!NoEndEventArgs.Equals(args));
            initRecurrencePattern();
            initRecurrenceRange();
            foreach (PatternControl patternControl in patterns)
                if (senderEventArgs == null || senderEventArgs.Sender != patternControl)
                    patternControl.RecurrencePattern = RecurrencePattern;
        }

        private void ValidateControls(object sender, EventArgs e)
        {
            // Raises validation at once, so a changed selection, check or value is written to the
            // pattern without waiting for focus to leave.
            Validate();
        }

        /// <summary>
        /// Carries the child pattern control that raised PatternChanged.
        /// </summary>
        private class SenderEventArgs : EventArgs
        {
            public readonly object Sender;

            public SenderEventArgs(object sender)
            {
                Sender = sender;
            }
        }

        private void initAppointmentTime(bool initEnd)
        {
            // Start choices step from midnight by the calendar's cell size while below one day. A
            // 30-minute cell gives 48 items, 00:00 to 23:30.
            StartCombo.Items.Clear();
            if (calendar != null)
            {
                TimeSpan start = TimeSpan.Zero;
                while (start < TimeSpan.FromDays(1))
                {
                    StartCombo.Items.Add(start);
                    start += calendar.CellTimeSpan;
                }
            }
            // Adding the TimeSpan to DateTime.MinValue turns it into a time of day that timeFormat
            // can print.
            StartCombo.Text = string.Format(CultureInfo.CurrentCulture, "{0:" + timeFormat + "}", DateTime.MinValue + RecurrencePattern.PatternStartTime);

            DurationCombo.Items.Clear();
            DurationCombo.Items.Add(TimeSpan.Zero);
            DurationCombo.Items.Add(TimeSpan.FromMinutes(5));
            DurationCombo.Items.Add(TimeSpan.FromMinutes(10));
            DurationCombo.Items.Add(TimeSpan.FromMinutes(15));
            DurationCombo.Items.Add(TimeSpan.FromMinutes(30));
            for (int h = 1; h <= 12; h++)
                DurationCombo.Items.Add(TimeSpan.FromHours(h));
            DurationCombo.Items.Add(TimeSpan.FromHours(18));
            DurationCombo.Items.Add(TimeSpan.FromDays(1));
            DurationCombo.Items.Add(TimeSpan.FromDays(2));
            DurationCombo.Items.Add(TimeSpan.FromDays(3));
            DurationCombo.Items.Add(TimeSpan.FromDays(4));
            DurationCombo.Items.Add(TimeSpan.FromDays(7));
            DurationCombo.Items.Add(TimeSpan.FromDays(14));
            DurationCombo.Text = TimeToString(RecurrencePattern.Duration);

            if (initEnd)
            {
                EndCombo.Items.Clear();
                if (calendar != null)
                {
                    // End items are offsets from the start time, beginning at one cell rather than
                    // zero. A 30-minute cell gives 47 offsets, 0:30 to 23:30.
                    TimeSpan end = calendar.CellTimeSpan;
                    while (end < TimeSpan.FromDays(1))
                    {
                        EndCombo.Items.Add(end);
                        end += calendar.CellTimeSpan;
                    }
                }
                EndCombo.Text = string.Empty;
                EndCombo.Text = string.Format(CultureInfo.CurrentCulture, "{0:" + timeFormat + "}", DateTime.MinValue + RecurrencePattern.PatternEndTime);
            }
        }

        private void StartCombo_Format(object sender, ListControlConvertEventArgs e)
        {
            // Items are TimeSpans; they are shown as clock times in the culture's short time
            // format.
            e.Value = string.Format(CultureInfo.CurrentCulture, "{0:" + timeFormat + "}", DateTime.MinValue + (TimeSpan)e.ListItem);
        }

        private void StartCombo_Validating(object sender, CancelEventArgs e)
        {
            TimeSpan time;
            double hours;
            // A plain number is taken as hours, parsed with the current culture: "9.5" under a
            // culture using a dot becomes 09:30. Other text goes to CalendarTools.TryParse.
            if (double.TryParse(StartCombo.Text, out hours))
            {
                time = TimeSpan.FromHours(hours);
            }
            else if (!CalendarTools.TryParse(StartCombo.Text, out time))
            {
                e.Cancel = true;
                ShowError();
                return;
            }

            // Duration is read before the start time is set and written back afterwards, so the
            // length stays the same whatever the start setter does to it.
            TimeSpan d = RecurrencePattern.Duration;
            RecurrencePattern.PatternStartTime = time;
            RecurrencePattern.Duration = d;

            OnPatternChanged(EventArgs.Empty);
        }

        private void DurationCombo_Format(object sender, ListControlConvertEventArgs e)
        {
            e.Value = TimeToString((TimeSpan)e.ListItem);
        }

        private void DurationCombo_Validating(object sender, CancelEventArgs e)
        {
            TimeSpan d;
            d = StringToTime(DurationCombo.Text);
            // StringToTime returns TimeSpan.MinValue for text it cannot read, and that is the
            // rejection case here.
            if (d == TimeSpan.MinValue)
            {
                e.Cancel = true;
                ShowError();
                return;
            }
            RecurrencePattern.Duration = d;

            OnPatternChanged(EventArgs.Empty);
        }

        private void EndCombo_Format(object sender, ListControlConvertEventArgs e)
        {
            TimeSpan ts;
            ts = (TimeSpan)e.ListItem;
            // The item is an offset after the start, shown as the clock time reached plus the
            // offset in brackets. With start 22:00 and offset 3:00, the shown time is 01:00, since
            // only the time of day is printed.
            if (ts >= TimeSpan.FromDays(1))
                ts -= TimeSpan.FromDays(1);
            e.Value = string.Format(CultureInfo.CurrentCulture, "{0:" + timeFormat + "} ({1})", DateTime.MinValue + RecurrencePattern.PatternStartTime + ts, TimeToString(ts));
        }

        private void EndCombo_Validating(object sender, CancelEventArgs e)
        {
            TimeSpan time;
            string str = EndCombo.Text;
            // Cuts the bracketed offset that EndCombo_Format adds, so only the clock time is
            // parsed.
            int parenIndex = str.IndexOf('(');
            if (parenIndex >= 0)
                str = str.Substring(0, parenIndex);
            str = str.Trim();
            double hours;
            if (double.TryParse(EndCombo.Text, out hours))
            {
                time = TimeSpan.FromHours(hours);
            }
            else if (!CalendarTools.TryParse(str, out time))
            {
                e.Cancel = true;
                ShowError();
                return;
            }

            // An end earlier than the start means the next day: start 22:00 and end 01:00 are
            // stored as 25:00.
            if (time < RecurrencePattern.PatternStartTime)
                time += TimeSpan.FromDays(1);
            RecurrencePattern.PatternEndTime = time;
            // The marker args keep the end list and text from being rebuilt over the value just
            // entered.
            OnPatternChanged(NoEndEventArgs);
        }

        private void initRecurrencePattern()
        {
            // A type with no radio, such as UserDefined, leaves every radio unchecked and every
            // pattern control hidden.
            foreach (RadioButton button in typeRadios)
                button.Checked = RecurrencePattern.RecurrenceType == (RecurrenceType)button.Tag;

            RecurrenceType type = RecurrencePattern.RecurrenceType;
            foreach (PatternControl patternControl in patterns)
                patternControl.Visible = type == (RecurrenceType)patternControl.Tag;
        }

        private void TypeRadio_Validating(object sender, CancelEventArgs e)
        {
            RadioButton rad = (RadioButton)sender;
            // The radio's Tag, set in the constructor, gives the type.
            RecurrenceType type = (RecurrenceType)rad.Tag;
            RecurrencePattern.RecurrenceType = type;
            switch (type)
            {
                // Daily and UserDefined repeat on every weekday. Weekly, Monthly and Yearly start
                // from the single weekday of PatternStartDate. Any other type throws
                // NotSupportedException.
                case RecurrenceType.Daily:
                case RecurrenceType.UserDefined:
                    RecurrencePattern.DaysOfWeekMask = DaysOfWeek.AllDays;
                    break;
                case RecurrenceType.Weekly:
                case RecurrenceType.Monthly:
                case RecurrenceType.Yearly:
                    // Select the single day of week on which the pattern starts
                    RecurrencePattern.DaysOfWeekMask = CalendarTools.ToDaysOfWeek(RecurrencePattern.PatternStartDate.DayOfWeek);
                    break;
                default:
                    throw new NotSupportedException();
            }
            
            OnPatternChanged(EventArgs.Empty);
        }

        private void initRecurrenceRange()
        {
            PatternStartEdit.Value = RecurrencePattern.PatternStartDate;
            // Exactly one radio matches the stored range; each is set from its own comparison.
            NoEndDateRadio.Checked = RecurrencePattern.Range == RecurrenceRange.None;
            EndAfterRadio.Checked = RecurrencePattern.Range == RecurrenceRange.NumberOfOccurrences;
            EndByRadio.Checked = RecurrencePattern.Range == RecurrenceRange.ToDate;
            // The stored count and end date are shown, except values the inputs cannot hold (none
            // generated, or over 1000 occurrences). The end date is not refilled while it is being
            // edited, since regeneration moves it back to the last occurrence.
            if (RecurrencePattern.Range == RecurrenceRange.NumberOfOccurrences &&
                RecurrencePattern.Occurrences >= OccurrencesEdit.Minimum && RecurrencePattern.Occurrences <= OccurrencesEdit.Maximum)
                OccurrencesEdit.Value = RecurrencePattern.Occurrences;
            if (RecurrencePattern.Range == RecurrenceRange.ToDate && ActiveControl != PatternEndEdit &&
                RecurrencePattern.PatternEndDate >= PatternEndEdit.MinDate)
                PatternEndEdit.Value = RecurrencePattern.PatternEndDate;
        }

        private void PatternStartEdit_Validating(object sender, CancelEventArgs e)
        {
            // The start date is checked against the end date only when the series ends on a date.
            // Otherwise any start is accepted.
            if (RecurrencePattern.Range == RecurrenceRange.ToDate)
            {
                if (PatternStartEdit.Value > RecurrencePattern.PatternEndDate)
                {
                    e.Cancel = true;
                    ShowError();
                    return;
                }
            }
            RecurrencePattern.PatternStartDate = PatternStartEdit.Value;

            OnPatternChanged(NoEndEventArgs);
        }

        private void PatternEndDateRadio_Validating(object sender, CancelEventArgs e)
        {
            // Any sender other than the first two radios is taken as EndByRadio, which ends the
            // series on a date.
            if (sender == NoEndDateRadio)
            {
                RecurrencePattern.Range = RecurrenceRange.None;
            }
            else if (sender == EndAfterRadio)
            {
                RecurrencePattern.Range = RecurrenceRange.NumberOfOccurrences;
            }
            else
            {
                RecurrencePattern.Range = RecurrenceRange.ToDate;
            }

            OnPatternChanged(NoEndEventArgs);
        }

        /// <summary>
        /// Runs on Validated, so nothing is rejected here; the count is bounded by
        /// OccurrencesEdit's 1 to 1000 range. Editing the count also switches the range to a number
        /// of occurrences.
        /// </summary>
        private void OccurrencesEdit_Validated(object sender, EventArgs e)
        {
            RecurrencePattern.Range = RecurrenceRange.NumberOfOccurrences;
            RecurrencePattern.Occurrences = (int)OccurrencesEdit.Value;
            OnPatternChanged(NoEndEventArgs);
        }

        private void PatternEndEdit_Validating(object sender, CancelEventArgs e)
        {
            // An end date equal to the start date passes; only an end date before the start is
            // rejected.
            if (RecurrencePattern.PatternStartDate > PatternEndEdit.Value)
            {
                e.Cancel = true;
                ShowError();
                return;
            }

            // Choosing an end date switches the range to ending on a date, even if another range
            // radio was checked.
            RecurrencePattern.Range = RecurrenceRange.ToDate;
            RecurrencePattern.PatternEndDate = PatternEndEdit.Value;

            OnPatternChanged(NoEndEventArgs);
        }
    }
}

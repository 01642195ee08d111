/*
 * Edits the monthly part of RecurrencePattern using three mode radios, spin boxes and two combos.
 * InvokePatternChanged copies the pattern into the controls. In the other direction, every value,
 * check or selection change calls Validate. The per-control Validating and Validated handlers then
 * write the new value back to RecurrencePattern and raise OnPatternChanged. The radios choose the
 * NthOfMonth mode: a day number, a day counted from the month's end, or a week picked in
 * WeekCombo. Each mode is paired with the controls it shows or enables. DaysOfWeekCombo holds
 * DaysOfWeek values and displays them as culture day names or resource strings.
 */
#region Using Directives

using System;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using PrivoTra.Properties;

#endregion

namespace PrivoTra.Calendars
{
  public class MonthlyPatternControl : PatternControl
  {
    System.ComponentModel.IContainer components;
    protected Label EverySufixLabel;
    protected Label EveryLabel;
    protected ComboBox WeekCombo;
    protected RadioButton DayRadio;
    protected RadioButton LastDayRadio;
    protected Label DayLabel;
    protected Label LastDayLabel;
    protected RadioButton WeekRadio;
    protected Label WeekLabel;
    protected ComboBox DaysOfWeekCombo;
    protected NumericUpDown NthDayEdit;
    protected NumericUpDown LastNthDayEdit;
    protected NumericUpDown IntervalEdit;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MonthlyPatternControl));
            this.EverySufixLabel = new System.Windows.Forms.Label();
            this.EveryLabel = new System.Windows.Forms.Label();
            this.WeekCombo = new System.Windows.Forms.ComboBox();
            this.DayRadio = new System.Windows.Forms.RadioButton();
            this.LastDayRadio = new System.Windows.Forms.RadioButton();
            this.DayLabel = new System.Windows.Forms.Label();
            this.LastDayLabel = new System.Windows.Forms.Label();
            this.WeekRadio = new System.Windows.Forms.RadioButton();
            this.WeekLabel = new System.Windows.Forms.Label();
            this.DaysOfWeekCombo = new System.Windows.Forms.ComboBox();
            this.NthDayEdit = new System.Windows.Forms.NumericUpDown();
            this.LastNthDayEdit = new System.Windows.Forms.NumericUpDown();
            this.IntervalEdit = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.NthDayEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LastNthDayEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IntervalEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // EverySufixLabel
            // 
            this.EverySufixLabel.AccessibleDescription = null;
            this.EverySufixLabel.AccessibleName = null;
            resources.ApplyResources(this.EverySufixLabel, "EverySufixLabel");
            this.EverySufixLabel.Font = null;
            this.EverySufixLabel.Name = "EverySufixLabel";
            // 
            // EveryLabel
            // 
            this.EveryLabel.AccessibleDescription = null;
            this.EveryLabel.AccessibleName = null;
            resources.ApplyResources(this.EveryLabel, "EveryLabel");
            this.EveryLabel.Font = null;
            this.EveryLabel.Name = "EveryLabel";
            // 
            // WeekCombo
            // 
            this.WeekCombo.AccessibleDescription = null;
            this.WeekCombo.AccessibleName = null;
            resources.ApplyResources(this.WeekCombo, "WeekCombo");
            this.WeekCombo.BackgroundImage = null;
            this.WeekCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.WeekCombo.Font = null;
            this.WeekCombo.FormattingEnabled = true;
            this.WeekCombo.Items.AddRange(new object[] {
            resources.GetString("WeekCombo.Items"),
            resources.GetString("WeekCombo.Items1"),
            resources.GetString("WeekCombo.Items2"),
            resources.GetString("WeekCombo.Items3"),
            resources.GetString("WeekCombo.Items4")});
            this.WeekCombo.Name = "WeekCombo";
            this.WeekCombo.Validated += new System.EventHandler(this.WeekCombo_Validated);
            this.WeekCombo.SelectedIndexChanged += new System.EventHandler(this.ValidateControls);
            // 
            // DayRadio
            // 
            this.DayRadio.AccessibleDescription = null;
            this.DayRadio.AccessibleName = null;
            resources.ApplyResources(this.DayRadio, "DayRadio");
            this.DayRadio.BackgroundImage = null;
            this.DayRadio.Font = null;
            this.DayRadio.Name = "DayRadio";
            this.DayRadio.TabStop = true;
            this.DayRadio.UseVisualStyleBackColor = true;
            this.DayRadio.CheckedChanged += new System.EventHandler(this.ValidateControls);
            this.DayRadio.Validating += new System.ComponentModel.CancelEventHandler(this.Radio_Validating);
            // 
            // LastDayRadio
            // 
            this.LastDayRadio.AccessibleDescription = null;
            this.LastDayRadio.AccessibleName = null;
            resources.ApplyResources(this.LastDayRadio, "LastDayRadio");
            this.LastDayRadio.BackgroundImage = null;
            this.LastDayRadio.Font = null;
            this.LastDayRadio.Name = "LastDayRadio";
            this.LastDayRadio.TabStop = true;
            this.LastDayRadio.UseVisualStyleBackColor = true;
            this.LastDayRadio.CheckedChanged += new System.EventHandler(this.ValidateControls);
            this.LastDayRadio.Validating += new System.ComponentModel.CancelEventHandler(this.Radio_Validating);
            // 
            // DayLabel
            // 
            this.DayLabel.AccessibleDescription = null;
            this.DayLabel.AccessibleName = null;
            resources.ApplyResources(this.DayLabel, "DayLabel");
            this.DayLabel.Font = null;
            this.DayLabel.Name = "DayLabel";
            // 
            // LastDayLabel
            // 
            this.LastDayLabel.AccessibleDescription = null;
            this.LastDayLabel.AccessibleName = null;
            resources.ApplyResources(this.LastDayLabel, "LastDayLabel");
            this.LastDayLabel.Font = null;
            this.LastDayLabel.Name = "LastDayLabel";
            // 
            // WeekRadio
            // 
            this.WeekRadio.AccessibleDescription = null;
            this.WeekRadio.AccessibleName = null;
            resources.ApplyResources(this.WeekRadio, "WeekRadio");
            this.WeekRadio.BackgroundImage = null;
            this.WeekRadio.Font = null;
            this.WeekRadio.Name = "WeekRadio";
            this.WeekRadio.TabStop = true;
            this.WeekRadio.UseVisualStyleBackColor = true;
            this.WeekRadio.CheckedChanged += new System.EventHandler(this.ValidateControls);
            this.WeekRadio.Validating += new System.ComponentModel.CancelEventHandler(this.Radio_Validating);
            // 
            // WeekLabel
            // 
            this.WeekLabel.AccessibleDescription = null;
            this.WeekLabel.AccessibleName = null;
            resources.ApplyResources(this.WeekLabel, "WeekLabel");
            this.WeekLabel.Font = null;
            this.WeekLabel.Name = "WeekLabel";
            // 
            // DaysOfWeekCombo
            // 
            this.DaysOfWeekCombo.AccessibleDescription = null;
            this.DaysOfWeekCombo.AccessibleName = null;
            resources.ApplyResources(this.DaysOfWeekCombo, "DaysOfWeekCombo");
            this.DaysOfWeekCombo.BackgroundImage = null;
            this.DaysOfWeekCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DaysOfWeekCombo.Font = null;
            this.DaysOfWeekCombo.FormattingEnabled = true;
            this.DaysOfWeekCombo.Name = "DaysOfWeekCombo";
            this.DaysOfWeekCombo.Validated += new System.EventHandler(this.DaysOfWeekCombo_Validated);
            this.DaysOfWeekCombo.SelectedIndexChanged += new System.EventHandler(this.ValidateControls);
            this.DaysOfWeekCombo.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.DaysOfWeekCombo_Format);
            // 
            // NthDayEdit
            // 
            this.NthDayEdit.AccessibleDescription = null;
            this.NthDayEdit.AccessibleName = null;
            resources.ApplyResources(this.NthDayEdit, "NthDayEdit");
            this.NthDayEdit.Font = null;
            this.NthDayEdit.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.NthDayEdit.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.NthDayEdit.Name = "NthDayEdit";
            this.NthDayEdit.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.NthDayEdit.ValueChanged += new System.EventHandler(this.ValidateControls);
            this.NthDayEdit.Validated += new System.EventHandler(this.NthDayEdit_Validated);
            // 
            // LastNthDayEdit
            // 
            this.LastNthDayEdit.AccessibleDescription = null;
            this.LastNthDayEdit.AccessibleName = null;
            resources.ApplyResources(this.LastNthDayEdit, "LastNthDayEdit");
            this.LastNthDayEdit.Font = null;
            this.LastNthDayEdit.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.LastNthDayEdit.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.LastNthDayEdit.Name = "LastNthDayEdit";
            this.LastNthDayEdit.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.LastNthDayEdit.ValueChanged += new System.EventHandler(this.ValidateControls);
            this.LastNthDayEdit.Validated += new System.EventHandler(this.NthDayEdit_Validated);
            // 
            // IntervalEdit
            // 
            this.IntervalEdit.AccessibleDescription = null;
            this.IntervalEdit.AccessibleName = null;
            resources.ApplyResources(this.IntervalEdit, "IntervalEdit");
            this.IntervalEdit.Font = null;
            this.IntervalEdit.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.IntervalEdit.Name = "IntervalEdit";
            this.IntervalEdit.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.IntervalEdit.ValueChanged += new System.EventHandler(this.ValidateControls);
            this.IntervalEdit.Validated += new System.EventHandler(this.IntervalEdit_Validated);
            // 
            // MonthlyPatternControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.LastNthDayEdit);
            this.Controls.Add(this.IntervalEdit);
            this.Controls.Add(this.NthDayEdit);
            this.Controls.Add(this.WeekLabel);
            this.Controls.Add(this.LastDayLabel);
            this.Controls.Add(this.DayLabel);
            this.Controls.Add(this.WeekRadio);
            this.Controls.Add(this.LastDayRadio);
            this.Controls.Add(this.DayRadio);
            this.Controls.Add(this.DaysOfWeekCombo);
            this.Controls.Add(this.WeekCombo);
            this.Controls.Add(this.EverySufixLabel);
            this.Controls.Add(this.EveryLabel);
            this.Font = null;
            this.Name = "MonthlyPatternControl";
            ((System.ComponentModel.ISupportInitialize)(this.NthDayEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LastNthDayEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IntervalEdit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

    }

    /// <summary>
    /// Fills DaysOfWeekCombo only after InitializeComponent has created it. Selection is later
    /// matched by value, not index, so this list's order only sets the display order.
    /// </summary>
    public MonthlyPatternControl()
    {
      InitializeComponent();
      Tag = RecurrenceType.Monthly;
      DaysOfWeekCombo.Items.AddRange(new object[] {
        DaysOfWeek.AllDays,
        DaysOfWeek.WorkWeek,
        DaysOfWeek.Weekend,
        DaysOfWeek.Sunday,
        DaysOfWeek.Monday,
        DaysOfWeek.Tuesday,
        DaysOfWeek.Wednesday,
        DaysOfWeek.Thursday,
        DaysOfWeek.Friday,
        DaysOfWeek.Saturday});
    }

    /// <summary>
    /// Copies RecurrencePattern into the controls. Assigning a NumericUpDown value outside its
    /// range throws, so Interval must be at least 1, and DayOfMonth must be 1 to 31 for the two day
    /// modes.
    /// </summary>
    internal override void InvokePatternChanged(EventArgs args)
    {
      IntervalEdit.Value = RecurrencePattern.Interval;

      var nthOfMonth = RecurrencePattern.NthOfMonth;
      // Each mode sets its radio together with the visibility of its edit and label, so only the
      // current mode's group is shown. The week group is disabled rather than hidden.
      DayRadio.Checked = NthDayEdit.Visible = DayLabel.Visible = nthOfMonth == NthOfMonth.NthDay;
      LastDayRadio.Checked = LastNthDayEdit.Visible = LastDayLabel.Visible = nthOfMonth == NthOfMonth.LastNthDay;
      WeekRadio.Checked = WeekCombo.Enabled = DaysOfWeekCombo.Enabled = nthOfMonth == NthOfMonth.FirstWeek ||
        nthOfMonth == NthOfMonth.SecondWeek ||
        nthOfMonth == NthOfMonth.ThirdWeek ||
        nthOfMonth == NthOfMonth.FourthWeek ||
        nthOfMonth == NthOfMonth.LastWeek;

      // Maps the week modes to WeekCombo indexes 1–4, while FirstWeek and both day modes fall to
      // index 0. For example, ThirdWeek selects index 2, which WeekCombo_Validated maps back to
      // ThirdWeek.
      switch (nthOfMonth)
      {
        case NthOfMonth.SecondWeek:
          WeekCombo.SelectedIndex = 1;
          break;
        case NthOfMonth.ThirdWeek:
          WeekCombo.SelectedIndex = 2;
          break;
        case NthOfMonth.FourthWeek:
          WeekCombo.SelectedIndex = 3;
          break;
        case NthOfMonth.LastWeek:
          WeekCombo.SelectedIndex = 4;
          break;
        case NthOfMonth.NthDay:
          NthDayEdit.Value = RecurrencePattern.DayOfMonth;
          WeekCombo.SelectedIndex = 0;
          break;
        case NthOfMonth.LastNthDay:
          LastNthDayEdit.Value = RecurrencePattern.DayOfMonth;
          WeekCombo.SelectedIndex = 0;
          break;
        default:
          WeekCombo.SelectedIndex = 0;
          break;
      }
      // The item is found by equality with the ten listed DaysOfWeek values. A mask equal to none
      // of them, such as Monday combined with Wednesday, has no entry to select.
      DaysOfWeekCombo.SelectedItem = RecurrencePattern.DaysOfWeekMask;
    }

    /// <summary>
    /// Forces validation on each change, so the Validated handlers store the edit in
    /// RecurrencePattern at once instead of when focus leaves the control.
    /// </summary>
    private void ValidateControls(object sender, EventArgs e)
    {
      Validate();
    }

    private void IntervalEdit_Validated(object sender, EventArgs e)
    {
      RecurrencePattern.Interval = (int)IntervalEdit.Value;
      OnPatternChanged(EventArgs.Empty);
    }

    /// <summary>
    /// Records the mode of whichever radio is checked. Choosing the week radio always stores
    /// FirstWeek; any other week comes only from WeekCombo_Validated.
    /// </summary>
    private void Radio_Validating(object sender, System.ComponentModel.CancelEventArgs e)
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

    /// <summary>
    /// Shared by NthDayEdit and LastNthDayEdit, so it reads the value from sender. Both write the
    /// same DayOfMonth, whose meaning depends on NthOfMonth.
    /// </summary>
    private void NthDayEdit_Validated(object sender, EventArgs e)
    {
      RecurrencePattern.DayOfMonth = (int)((NumericUpDown)sender).Value;
      OnPatternChanged(EventArgs.Empty);
    }

    /// <summary>
    /// Index 0, or -1 when nothing is selected, falls to the default branch and stores FirstWeek.
    /// </summary>
    private void WeekCombo_Validated(object sender, EventArgs e)
    {
      switch (WeekCombo.SelectedIndex)
      {
        case 1:
          RecurrencePattern.NthOfMonth = NthOfMonth.SecondWeek;
          break;
        case 2:
          RecurrencePattern.NthOfMonth = NthOfMonth.ThirdWeek;
          break;
        case 3:
          RecurrencePattern.NthOfMonth = NthOfMonth.FourthWeek;
          break;
        case 4:
          RecurrencePattern.NthOfMonth = NthOfMonth.LastWeek;
          break;
        default:
          RecurrencePattern.NthOfMonth = NthOfMonth.FirstWeek;
          break;
      }

      OnPatternChanged(EventArgs.Empty);
    }

    /// <summary>
    /// With no entry chosen, the mask is left as it was and no change is raised.
    /// </summary>
    private void DaysOfWeekCombo_Validated(object sender, EventArgs e)
    {
      if (DaysOfWeekCombo.SelectedItem != null)
      {
        RecurrencePattern.DaysOfWeekMask = (DaysOfWeek)DaysOfWeekCombo.SelectedItem;
        OnPatternChanged(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Supplies the display text for each DaysOfWeek entry. Single days take the current culture's
    /// day name and the three groups take resource strings; any other value keeps its default text.
    /// </summary>
    private void DaysOfWeekCombo_Format(object sender, ListControlConvertEventArgs e)
    {
      switch ((DaysOfWeek)e.ListItem)
      {
        case DaysOfWeek.Sunday:
          e.Value = DateTimeFormatInfo.CurrentInfo.GetDayName(System.DayOfWeek.Sunday);
          break;
        case DaysOfWeek.Monday:
          e.Value = DateTimeFormatInfo.CurrentInfo.GetDayName(System.DayOfWeek.Monday);
          break;
        case DaysOfWeek.Tuesday:
          e.Value = DateTimeFormatInfo.CurrentInfo.GetDayName(System.DayOfWeek.Tuesday);
          break;
        case DaysOfWeek.Wednesday:
          e.Value = DateTimeFormatInfo.CurrentInfo.GetDayName(System.DayOfWeek.Wednesday);
          break;
        case DaysOfWeek.Thursday:
          e.Value = DateTimeFormatInfo.CurrentInfo.GetDayName(System.DayOfWeek.Thursday);
          break;
        case DaysOfWeek.Friday:
          e.Value = DateTimeFormatInfo.CurrentInfo.GetDayName(System.DayOfWeek.Friday);
          break;
        case DaysOfWeek.Saturday:
          e.Value = DateTimeFormatInfo.CurrentInfo.GetDayName(System.DayOfWeek.Saturday);
          break;
        case DaysOfWeek.WorkWeek:
          e.Value = Resources.StrWeekDay;
          break;
        case DaysOfWeek.Weekend:
          e.Value = Resources.StrWeekendDay;
          break;
        case DaysOfWeek.AllDays:
          e.Value = Resources.StrAllDay;
          break;
      }
    }
  }
}

/*
 * Edits the weekly part of RecurrencePattern: an interval and seven day check boxes.
 * InvokePatternChanged sets each box from the bit its day contributes to DaysOfWeekMask. Any check
 * or value change calls Validate, and the Validated handlers rebuild the interval or mask and
 * raise OnPatternChanged.
 */
#region Using Directives

using System;
using System.Globalization;
using System.Windows.Forms;

#endregion

namespace PrivoTra.Calendars
{
  public class WeeklyPatternControl : PatternControl
  {
    /// <summary>
    /// Index i holds the box for System.DayOfWeek value i, running from 0 for Sunday to 6 for
    /// Saturday.
    /// </summary>
    private CheckBox[] weekChecks;
    System.ComponentModel.IContainer components;
    protected Label EverySufixLabel;
    protected Label EveryLabel;
    protected CheckBox Dow6Check;
    protected CheckBox Dow5Check;
    protected CheckBox Dow4Check;
    protected CheckBox Dow3Check;
    protected CheckBox Dow2Check;
    protected CheckBox Dow1Check;
    protected CheckBox Dow0Check;
    protected NumericUpDown IntervalEdit;

    public WeeklyPatternControl()
    {
      InitializeComponent();
      Tag = RecurrenceType.Weekly;

      // Built after InitializeComponent, once the boxes exist. Each Tag keeps its DayOfWeek, which
      // both mask conversions below read back.
      weekChecks = new CheckBox[] {Dow0Check, Dow1Check, Dow2Check, Dow3Check, Dow4Check, Dow5Check, Dow6Check};

      for (int i = 0; i < weekChecks.Length; i++)
      {
        weekChecks[i].Tag = (System.DayOfWeek)i;
        weekChecks[i].Text = DateTimeFormatInfo.CurrentInfo.GetDayName((System.DayOfWeek)i);
      }
    }

    internal override void InvokePatternChanged(EventArgs args)
    {
      // An Interval below 1 throws, since IntervalEdit's minimum is 1.
      IntervalEdit.Value = RecurrencePattern.Interval;

      foreach (CheckBox weekCheck in weekChecks)
      {
        weekCheck.Checked = ((RecurrencePattern.DaysOfWeekMask & CalendarTools.ToDaysOfWeek((System.DayOfWeek)weekCheck.Tag)) != 0);
      }
    }

    private void ValidateControls(object sender, EventArgs e)
    {
      Validate();
    }

    /// <summary>
    /// Rebuilds the whole mask from all seven boxes, not only the sender. With Monday and Friday
    /// checked it is ToDaysOfWeek(Monday) | ToDaysOfWeek(Friday). The pattern refuses an empty
    /// mask, so unticking the last day keeps the old mask and ticks its boxes again.
    /// </summary>
    private void DowCheck_Validated(object sender, EventArgs e)
    {
      var weekMask = DaysOfWeek.None;

      foreach (CheckBox weekCheck in weekChecks)
      {
        if (weekCheck.Checked)
        {
          weekMask |= CalendarTools.ToDaysOfWeek((System.DayOfWeek)weekCheck.Tag);
        }
      }

      if (weekMask == DaysOfWeek.None)
      {
        InvokePatternChanged(EventArgs.Empty);
        return;
      }

      RecurrencePattern.DaysOfWeekMask = weekMask;
      OnPatternChanged(EventArgs.Empty);
    }

    private void IntervalEdit_Validated(object sender, EventArgs e)
    {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WeeklyPatternControl));
            this.EverySufixLabel = new System.Windows.Forms.Label();
            this.EveryLabel = new System.Windows.Forms.Label();
            this.Dow6Check = new System.Windows.Forms.CheckBox();
            this.Dow5Check = new System.Windows.Forms.CheckBox();
            this.Dow4Check = new System.Windows.Forms.CheckBox();
            this.Dow3Check = new System.Windows.Forms.CheckBox();
            this.Dow2Check = new System.Windows.Forms.CheckBox();
            this.Dow1Check = new System.Windows.Forms.CheckBox();
            this.Dow0Check = new System.Windows.Forms.CheckBox();
            this.IntervalEdit = new System.Windows.Forms.NumericUpDown();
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
            // Dow6Check
            // 
            this.Dow6Check.AccessibleDescription = null;
            this.Dow6Check.AccessibleName = null;
            resources.ApplyResources(this.Dow6Check, "Dow6Check");
            this.Dow6Check.BackgroundImage = null;
            this.Dow6Check.Font = null;
            this.Dow6Check.Name = "Dow6Check";
            this.Dow6Check.UseVisualStyleBackColor = true;
            this.Dow6Check.Validated += new System.EventHandler(this.DowCheck_Validated);
            this.Dow6Check.CheckedChanged += new System.EventHandler(this.ValidateControls);
            // 
            // Dow5Check
            // 
            this.Dow5Check.AccessibleDescription = null;
            this.Dow5Check.AccessibleName = null;
            resources.ApplyResources(this.Dow5Check, "Dow5Check");
            this.Dow5Check.BackgroundImage = null;
            this.Dow5Check.Font = null;
            this.Dow5Check.Name = "Dow5Check";
            this.Dow5Check.UseVisualStyleBackColor = true;
            this.Dow5Check.Validated += new System.EventHandler(this.DowCheck_Validated);
            this.Dow5Check.CheckedChanged += new System.EventHandler(this.ValidateControls);
            // 
            // Dow4Check
            // 
            this.Dow4Check.AccessibleDescription = null;
            this.Dow4Check.AccessibleName = null;
            resources.ApplyResources(this.Dow4Check, "Dow4Check");
            this.Dow4Check.BackgroundImage = null;
            this.Dow4Check.Font = null;
            this.Dow4Check.Name = "Dow4Check";
            this.Dow4Check.UseVisualStyleBackColor = true;
            this.Dow4Check.Validated += new System.EventHandler(this.DowCheck_Validated);
            this.Dow4Check.CheckedChanged += new System.EventHandler(this.ValidateControls);
            // 
            // Dow3Check
            // 
            this.Dow3Check.AccessibleDescription = null;
            this.Dow3Check.AccessibleName = null;
            resources.ApplyResources(this.Dow3Check, "Dow3Check");
            this.Dow3Check.BackgroundImage = null;
            this.Dow3Check.Font = null;
            this.Dow3Check.Name = "Dow3Check";
            this.Dow3Check.UseVisualStyleBackColor = true;
            this.Dow3Check.Validated += new System.EventHandler(this.DowCheck_Validated);
            this.Dow3Check.CheckedChanged += new System.EventHandler(this.ValidateControls);
            // 
            // Dow2Check
            // 
            this.Dow2Check.AccessibleDescription = null;
            this.Dow2Check.AccessibleName = null;
            resources.ApplyResources(this.Dow2Check, "Dow2Check");
            this.Dow2Check.BackgroundImage = null;
            this.Dow2Check.Font = null;
            this.Dow2Check.Name = "Dow2Check";
            this.Dow2Check.UseVisualStyleBackColor = true;
            this.Dow2Check.Validated += new System.EventHandler(this.DowCheck_Validated);
            this.Dow2Check.CheckedChanged += new System.EventHandler(this.ValidateControls);
            // 
            // Dow1Check
            // 
            this.Dow1Check.AccessibleDescription = null;
            this.Dow1Check.AccessibleName = null;
            resources.ApplyResources(this.Dow1Check, "Dow1Check");
            this.Dow1Check.BackgroundImage = null;
            this.Dow1Check.Font = null;
            this.Dow1Check.Name = "Dow1Check";
            this.Dow1Check.UseVisualStyleBackColor = true;
            this.Dow1Check.Validated += new System.EventHandler(this.DowCheck_Validated);
            this.Dow1Check.CheckedChanged += new System.EventHandler(this.ValidateControls);
            // 
            // Dow0Check
            // 
            this.Dow0Check.AccessibleDescription = null;
            this.Dow0Check.AccessibleName = null;
            resources.ApplyResources(this.Dow0Check, "Dow0Check");
            this.Dow0Check.BackgroundImage = null;
            this.Dow0Check.Font = null;
            this.Dow0Check.Name = "Dow0Check";
            this.Dow0Check.UseVisualStyleBackColor = true;
            this.Dow0Check.Validated += new System.EventHandler(this.DowCheck_Validated);
            this.Dow0Check.CheckedChanged += new System.EventHandler(this.ValidateControls);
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
            // WeeklyPatternControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.IntervalEdit);
            this.Controls.Add(this.Dow6Check);
            this.Controls.Add(this.Dow5Check);
            this.Controls.Add(this.Dow4Check);
            this.Controls.Add(this.Dow3Check);
            this.Controls.Add(this.Dow2Check);
            this.Controls.Add(this.Dow1Check);
            this.Controls.Add(this.Dow0Check);
            this.Controls.Add(this.EverySufixLabel);
            this.Controls.Add(this.EveryLabel);
            this.Font = null;
            this.Name = "WeeklyPatternControl";
            ((System.ComponentModel.ISupportInitialize)(this.IntervalEdit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

    }
  }
}

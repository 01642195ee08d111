using System;
using PrivoTra.Properties;

namespace PrivoTra.Calendars
{
    partial class YearlyPatternControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected System.Windows.Forms.Label EverySufixLabel;
        protected System.Windows.Forms.Label EveryLabel;
        protected System.Windows.Forms.ComboBox WeekCombo;
        protected System.Windows.Forms.RadioButton DayRadio;
        protected System.Windows.Forms.RadioButton LastDayRadio;
        protected System.Windows.Forms.RadioButton WeekRadio;
        protected System.Windows.Forms.Label WeekLabel;
        protected System.Windows.Forms.ComboBox DaysOfWeekCombo;
        protected System.Windows.Forms.NumericUpDown NthDayEdit;
        protected System.Windows.Forms.NumericUpDown LastNthDayEdit;
        protected System.Windows.Forms.NumericUpDown IntervalEdit;
        protected System.Windows.Forms.ComboBox NthMonthCombo;
        protected System.Windows.Forms.ComboBox LastNthMonthCombo;
        protected System.Windows.Forms.ComboBox WeekMonthCombo;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region --- form initializer ---------------------------------------

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(YearlyPatternControl));
            this.EverySufixLabel = new System.Windows.Forms.Label();
            this.EveryLabel = new System.Windows.Forms.Label();
            this.WeekCombo = new System.Windows.Forms.ComboBox();
            this.DayRadio = new System.Windows.Forms.RadioButton();
            this.LastDayRadio = new System.Windows.Forms.RadioButton();
            this.WeekRadio = new System.Windows.Forms.RadioButton();
            this.WeekLabel = new System.Windows.Forms.Label();
            this.DaysOfWeekCombo = new System.Windows.Forms.ComboBox();
            this.NthDayEdit = new System.Windows.Forms.NumericUpDown();
            this.LastNthDayEdit = new System.Windows.Forms.NumericUpDown();
            this.IntervalEdit = new System.Windows.Forms.NumericUpDown();
            this.NthMonthCombo = new System.Windows.Forms.ComboBox();
            this.LastNthMonthCombo = new System.Windows.Forms.ComboBox();
            this.WeekMonthCombo = new System.Windows.Forms.ComboBox();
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
            this.DaysOfWeekCombo.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.DaysOfWeekCombo_Format);
            this.DaysOfWeekCombo.SelectedIndexChanged += new System.EventHandler(this.ValidateControls);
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
            // NthMonthCombo
            // 
            this.NthMonthCombo.AccessibleDescription = null;
            this.NthMonthCombo.AccessibleName = null;
            resources.ApplyResources(this.NthMonthCombo, "NthMonthCombo");
            this.NthMonthCombo.BackgroundImage = null;
            this.NthMonthCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.NthMonthCombo.Font = null;
            this.NthMonthCombo.FormattingEnabled = true;
            this.NthMonthCombo.Name = "NthMonthCombo";
            this.NthMonthCombo.Validated += new System.EventHandler(this.MonthCombo_Validated);
            this.NthMonthCombo.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.MonthCombo_Format);
            this.NthMonthCombo.SelectedIndexChanged += new System.EventHandler(this.ValidateControls);
            // 
            // LastNthMonthCombo
            // 
            this.LastNthMonthCombo.AccessibleDescription = null;
            this.LastNthMonthCombo.AccessibleName = null;
            resources.ApplyResources(this.LastNthMonthCombo, "LastNthMonthCombo");
            this.LastNthMonthCombo.BackgroundImage = null;
            this.LastNthMonthCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.LastNthMonthCombo.Font = null;
            this.LastNthMonthCombo.FormattingEnabled = true;
            this.LastNthMonthCombo.Name = "LastNthMonthCombo";
            this.LastNthMonthCombo.Validated += new System.EventHandler(this.MonthCombo_Validated);
            this.LastNthMonthCombo.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.MonthCombo_Format);
            this.LastNthMonthCombo.SelectedIndexChanged += new System.EventHandler(this.ValidateControls);
            // 
            // WeekMonthCombo
            // 
            this.WeekMonthCombo.AccessibleDescription = null;
            this.WeekMonthCombo.AccessibleName = null;
            resources.ApplyResources(this.WeekMonthCombo, "WeekMonthCombo");
            this.WeekMonthCombo.BackgroundImage = null;
            this.WeekMonthCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.WeekMonthCombo.Font = null;
            this.WeekMonthCombo.FormattingEnabled = true;
            this.WeekMonthCombo.Name = "WeekMonthCombo";
            this.WeekMonthCombo.Validated += new System.EventHandler(this.MonthCombo_Validated);
            this.WeekMonthCombo.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.MonthCombo_Format);
            this.WeekMonthCombo.SelectedIndexChanged += new System.EventHandler(this.ValidateControls);
            // 
            // YearlyPatternControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.WeekMonthCombo);
            this.Controls.Add(this.LastNthMonthCombo);
            this.Controls.Add(this.NthMonthCombo);
            this.Controls.Add(this.LastNthDayEdit);
            this.Controls.Add(this.IntervalEdit);
            this.Controls.Add(this.NthDayEdit);
            this.Controls.Add(this.WeekLabel);
            this.Controls.Add(this.WeekRadio);
            this.Controls.Add(this.LastDayRadio);
            this.Controls.Add(this.DayRadio);
            this.Controls.Add(this.DaysOfWeekCombo);
            this.Controls.Add(this.WeekCombo);
            this.Controls.Add(this.EverySufixLabel);
            this.Controls.Add(this.EveryLabel);
            this.Font = null;
            this.Name = "YearlyPatternControl";
            ((System.ComponentModel.ISupportInitialize)(this.NthDayEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LastNthDayEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IntervalEdit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}

/*
 * Runs a modal-style Windows Forms dialog that builds one venue availability window, or a weekly
 * series of them, from a timeshare rule, a location, begin and end times and a repeat choice. It
 * then attaches each window to the chosen location. On load, the controls are filled from the
 * opening being modified, from the last opening this dialog produced, or from defaults and the
 * owner's selected location. The paired date and time pickers, the timeslot count list and the
 * weeks list keep each other in step through their change handlers, so the end time always lands a
 * whole number of timeshare lengths after the begin time. On Create, the form is validated and
 * each candidate date is checked for overlap against the location's existing openings. The user
 * confirms when only some dates are free, and a modified opening is removed first and put back if
 * nothing is saved.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using leagueScheduler.classes.league;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.@field;
using leagueScheduler.classes;

namespace leagueScheduler.forms.wizard
{
    /// <summary>
    /// Dialog for creating or modifying location openings.
    /// </summary>
    public class FieldOpeningDetail : System.Windows.Forms.Form
    {
        ///
       // Data Members.
      //

      // Last created opening.
         static FieldOpening ivFieldOpening = null;

      // Repeat variables
         static RadioButton ivLastRepeatSelection = null;
         /// <summary>
         /// Static, so this index, the last created opening and the last repeat radio button
         /// outlive one dialog and pre-fill the next one; the index is only recorded while Repeat
         /// is checked.
         /// </summary>
         static int ivWeeksUntilLastSelection = 0;

      // Modification Opening.
         private FieldOpening ivModOpening = null;
         /// <summary>
         /// Set only by setFieldOpening; when true, CreateButton_Click takes the existing opening
         /// off its location before checking overlaps and puts it back if nothing is saved.
         /// </summary>
         private bool ivModify = false;

      // Controls.
         private System.Windows.Forms.Label label1;
         private System.Windows.Forms.Label label2;
         private System.Windows.Forms.Label label3;
         private System.Windows.Forms.Label label4;
         private System.Windows.Forms.GroupBox groupBox1;
         private System.Windows.Forms.ComboBox TimeshareList;
         /// <summary>
         /// Despite its name, this list holds the Field locations allowed by the selected
         /// timeshare, and its selected item is cast to Field throughout.
         /// </summary>
         private System.Windows.Forms.ComboBox DurationList;
         private System.Windows.Forms.RadioButton Repeat_RB;
         private System.Windows.Forms.RadioButton TodayOnly_RB;
         private System.Windows.Forms.Label label5;
         private System.Windows.Forms.Button CreateButton;
         private System.Windows.Forms.DateTimePicker BeginDatePicker;
         private System.Windows.Forms.DateTimePicker EndDatePicker;
         private System.Windows.Forms.DateTimePicker BeginTimePicker;
         private System.Windows.Forms.DateTimePicker EndTimePicker;
         private System.Windows.Forms.Button CanclButton;
         /// <summary>
         /// The selected index equals the number of timeslots: index 0 is "--" (no slots), and
         /// index n is n slots of the timeshare length.
         /// </summary>
         private System.Windows.Forms.ComboBox SlotCntList;
         /// <summary>
         /// Items are the integers 2 through 56, so index k stands for k + 2 dates in total: the
         /// first date plus k + 1 weekly repeats.
         /// </summary>
         private System.Windows.Forms.ComboBox NumWeeksList;
         private System.Windows.Forms.Label WeekdayLabel;
         private System.Windows.Forms.Label label6;
         private System.Windows.Forms.Label label7;
         private System.ComponentModel.Container components = null;

        //
       // Constructor / Destructor.
      //
         static FieldOpeningDetail()
         {
         }

         /// <summary>
         /// The dialog starts in create mode; call setFieldOpening before showing it to switch to
         /// modify mode, because loadFields reads that state when the form loads.
         /// </summary>
         public FieldOpeningDetail()
         {
            InitializeComponent();
         }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
         protected override void Dispose(bool disposing)
         {
            if (disposing && components != null)
            {
               components.Dispose();
            }
            base.Dispose(disposing);
         }

        //
       // User Interface.
      //
         private void InitializeComponent()
         {
            this.label1 = new System.Windows.Forms.Label();
            this.TimeshareList = new System.Windows.Forms.ComboBox();
            this.BeginDatePicker = new System.Windows.Forms.DateTimePicker();
            this.EndDatePicker = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.DurationList = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.WeekdayLabel = new System.Windows.Forms.Label();
            this.NumWeeksList = new System.Windows.Forms.ComboBox();
            this.Repeat_RB = new System.Windows.Forms.RadioButton();
            this.TodayOnly_RB = new System.Windows.Forms.RadioButton();
            this.label5 = new System.Windows.Forms.Label();
            this.CreateButton = new System.Windows.Forms.Button();
            this.CanclButton = new System.Windows.Forms.Button();
            this.BeginTimePicker = new System.Windows.Forms.DateTimePicker();
            this.EndTimePicker = new System.Windows.Forms.DateTimePicker();
            this.SlotCntList = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(71, 47);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Timeshare";
            // 
            // TimeshareList
            // 
            this.TimeshareList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TimeshareList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TimeshareList.Location = new System.Drawing.Point(139, 47);
            this.TimeshareList.Name = "TimeshareList";
            this.TimeshareList.Size = new System.Drawing.Size(208, 21);
            this.TimeshareList.TabIndex = 1;
            this.TimeshareList.SelectedIndexChanged += new System.EventHandler(this.TimeshareList_SelectedIndexChanged);
            // 
            // BeginDatePicker
            // 
            this.BeginDatePicker.CustomFormat = "MMM dd, yyyy";
            this.BeginDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.BeginDatePicker.Location = new System.Drawing.Point(133, 110);
            this.BeginDatePicker.Name = "BeginDatePicker";
            this.BeginDatePicker.Size = new System.Drawing.Size(112, 20);
            this.BeginDatePicker.TabIndex = 2;
            this.BeginDatePicker.ValueChanged += new System.EventHandler(this.BeginDatePicker_ValueChanged);
            // 
            // EndDatePicker
            // 
            this.EndDatePicker.CustomFormat = "MMM dd, yyyy";
            this.EndDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.EndDatePicker.Location = new System.Drawing.Point(133, 158);
            this.EndDatePicker.Name = "EndDatePicker";
            this.EndDatePicker.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.EndDatePicker.Size = new System.Drawing.Size(112, 20);
            this.EndDatePicker.TabIndex = 3;
            this.EndDatePicker.ValueChanged += new System.EventHandler(this.EndDatePicker_ValueChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(71, 77);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 16);
            this.label2.TabIndex = 4;
            this.label2.Text = "Location";
            // 
            // DurationList
            // 
            this.DurationList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DurationList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DurationList.Location = new System.Drawing.Point(139, 74);
            this.DurationList.Name = "LocationList";
            this.DurationList.Size = new System.Drawing.Size(208, 21);
            this.DurationList.TabIndex = 5;
            this.DurationList.SelectedIndexChanged += new System.EventHandler(this.DoSelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(71, 110);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 16);
            this.label3.TabIndex = 6;
            this.label3.Text = "Begin";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(71, 158);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 16);
            this.label4.TabIndex = 7;
            this.label4.Text = "End";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.WeekdayLabel);
            this.groupBox1.Controls.Add(this.NumWeeksList);
            this.groupBox1.Controls.Add(this.Repeat_RB);
            this.groupBox1.Controls.Add(this.TodayOnly_RB);
            this.groupBox1.Location = new System.Drawing.Point(8, 196);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(406, 74);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Repeat Options";
            // 
            // WeekdayLabel
            // 
            this.WeekdayLabel.Anchor = (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.WeekdayLabel.Location = new System.Drawing.Point(122, 46);
            this.WeekdayLabel.Name = "WeekdayLabel";
            this.WeekdayLabel.Size = new System.Drawing.Size(244, 20);
            this.WeekdayLabel.TabIndex = 3;
            this.WeekdayLabel.Text = "weekday(s) until [end date]";
            // 
            // NumWeeksList
            // 
            this.NumWeeksList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.NumWeeksList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.NumWeeksList.Location = new System.Drawing.Point(80, 44);
            this.NumWeeksList.Name = "NumWeeksList";
            this.NumWeeksList.Size = new System.Drawing.Size(40, 21);
            this.NumWeeksList.TabIndex = 2;
            this.NumWeeksList.SelectedIndexChanged += new System.EventHandler(this.NumWeeksList_SelectedIndexChanged);
            // 
            // Repeat_RB
            // 
            this.Repeat_RB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Repeat_RB.Location = new System.Drawing.Point(17, 44);
            this.Repeat_RB.Name = "Repeat_RB";
            this.Repeat_RB.Size = new System.Drawing.Size(80, 21);
            this.Repeat_RB.TabIndex = 1;
            this.Repeat_RB.Text = "Repeat";
            this.Repeat_RB.CheckedChanged += new System.EventHandler(this.Repeat_RB_CheckedChanged);
            // 
            // TodayOnly_RB
            // 
            this.TodayOnly_RB.Checked = true;
            this.TodayOnly_RB.Location = new System.Drawing.Point(17, 22);
            this.TodayOnly_RB.Name = "TodayOnly_RB";
            this.TodayOnly_RB.Size = new System.Drawing.Size(152, 16);
            this.TodayOnly_RB.TabIndex = 0;
            this.TodayOnly_RB.TabStop = true;
            this.TodayOnly_RB.Text = "This Date Only";
            this.TodayOnly_RB.CheckedChanged += new System.EventHandler(this.TodayOnly_RB_CheckedChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(136, 137);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(120, 16);
            this.label5.TabIndex = 9;
            this.label5.Text = "Number Of Timeslots:";
            // 
            // CreateButton
            // 
            this.CreateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CreateButton.Location = new System.Drawing.Point(267, 285);
            this.CreateButton.Name = "CreateButton";
            this.CreateButton.Size = new System.Drawing.Size(80, 23);
            this.CreateButton.TabIndex = 10;
            this.CreateButton.Text = "Create";
            this.CreateButton.Click += new System.EventHandler(this.CreateButton_Click);
            // 
            // CanclButton
            // 
            this.CanclButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.CanclButton.Location = new System.Drawing.Point(74, 285);
            this.CanclButton.Name = "CanclButton";
            this.CanclButton.Size = new System.Drawing.Size(80, 24);
            this.CanclButton.TabIndex = 11;
            this.CanclButton.Text = "Cancel";
            this.CanclButton.Click += new System.EventHandler(this.CanclButton_Click);
            // 
            // BeginTimePicker
            // 
            this.BeginTimePicker.CustomFormat = "hh:mm tt";
            this.BeginTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.BeginTimePicker.Location = new System.Drawing.Point(251, 110);
            this.BeginTimePicker.Name = "BeginTimePicker";
            this.BeginTimePicker.ShowUpDown = true;
            this.BeginTimePicker.Size = new System.Drawing.Size(96, 20);
            this.BeginTimePicker.TabIndex = 13;
            this.BeginTimePicker.ValueChanged += new System.EventHandler(this.BeginTimePicker_ValueChanged);
            // 
            // EndTimePicker
            // 
            this.EndTimePicker.CustomFormat = "hh:mm tt";
            this.EndTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.EndTimePicker.Location = new System.Drawing.Point(251, 158);
            this.EndTimePicker.Name = "EndTimePicker";
            this.EndTimePicker.ShowUpDown = true;
            this.EndTimePicker.Size = new System.Drawing.Size(96, 20);
            this.EndTimePicker.TabIndex = 14;
            this.EndTimePicker.ValueChanged += new System.EventHandler(this.EndTimePicker_ValueChanged);
            // 
            // SlotCntList
            // 
            this.SlotCntList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SlotCntList.Location = new System.Drawing.Point(251, 134);
            this.SlotCntList.Name = "SlotCntList";
            this.SlotCntList.Size = new System.Drawing.Size(48, 21);
            this.SlotCntList.TabIndex = 15;
            this.SlotCntList.SelectedIndexChanged += new System.EventHandler(this.SlotCntList_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(25, 6);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(10, 13);
            this.label6.TabIndex = 16;
            this.label6.Text = " ";
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(8, 6);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(406, 20);
            this.label7.TabIndex = 17;
            this.label7.Text = "Create Timeslots For Your Games";
            this.label7.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // FieldOpeningDetail
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(422, 332);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.SlotCntList);
            this.Controls.Add(this.EndTimePicker);
            this.Controls.Add(this.BeginTimePicker);
            this.Controls.Add(this.CanclButton);
            this.Controls.Add(this.CreateButton);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.DurationList);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.EndDatePicker);
            this.Controls.Add(this.BeginDatePicker);
            this.Controls.Add(this.TimeshareList);
            this.Controls.Add(this.label1);
            this.Name = "FieldOpeningDetail";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Location Opening Detail";
            this.Load += new System.EventHandler(this.CreateFieldOpeningDlg_Load);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

         }

         private void CreateFieldOpeningDlg_Load(object sender, System.EventArgs e)
      {
         // Loading is deferred to the Load event so that Owner and any opening passed through
         // setFieldOpening are already set.
         loadFields();
      }

      /// <summary>
      /// Load the fields and associated data.
      /// </summary>
        private void loadFields()
        {
            //
            // Load the timeshares.
            //
            this.TimeshareList.DataSource = Global.ivLeague.getTimeshares();
            // Assigning the timeshares as data source selects an item, and the selection handler
            // then reloads the slot list and the location list from that timeshare.
            this.TimeshareList.DisplayMember = "Name";

            //
            // Load the repeat options.
            //
            for (int i = 1; i <= 55; i++)
            {
                // The loop adds i + 1, so the list starts at 2 rather than 1; see
                // CreateButton_Click and setWeekOccur for how the index maps back to a week count.
                NumWeeksList.Items.Add(i+1);
            }
            // Index 0 shows "2": one original date plus one repeat a week later.
            NumWeeksList.SelectedIndex = 0;

            //Load start/end dates
            if (ivModOpening == null)
            {
                //Not Modification, but Copy...
                if (ivFieldOpening == null)
                {
                    //New Opening...please set the default Times...
                    BeginTimePicker.Text = "12:00 PM";
                    // Equal begin and end times give a zero range, so setSlotCnt picks "--" until
                    // a slot count is chosen below.
                    EndTimePicker.Text = "12:00 PM";

                    //Check the owner to see if there is a field selected in the lookup...
                    if (this.Owner is TimeAssignment)
                    {
                        // Only the Location Availability screen has a selected location; the
                        // field calendar and the schedule view, the other callers, have none.
                        Field f = ((TimeAssignment)this.Owner).selectedField();
                        if (f != null)
                        {
                            // Pre-selects the location the owner already has selected, if the
                            // current timeshare allows it.
                            selectField(f);
                        }
                    }

                    //Load the time slot count list
                    loadTimeSlotCnt();
                    // Choosing one slot fires SlotCntList_SelectedIndexChanged, which moves the
                    // end time to begin plus one timeshare length; with a 90-minute length, 12:00
                    // PM becomes 1:30 PM.
                    SlotCntList.SelectedIndex = 1;
                }
                else
                {
                    // Copy mode: the new dialog starts from the last opening any instance
                    // produced, so the user can enter similar windows quickly. The timeshare goes
                    // first because selecting it rebuilds the location list.
                    selectTimeshare(ivFieldOpening.getTimeshare());
                    selectField(ivFieldOpening.Field);
                    this.BeginDatePicker.Value = ivFieldOpening.DateBegin;
                    // Both pickers of a pair hold the full DateTime; the time picker only shows
                    // the time part, so setting either one carries date and time.
                    this.BeginTimePicker.Value = ivFieldOpening.DateBegin;
                    this.EndDatePicker.Value = ivFieldOpening.DateEnd;
                    this.EndTimePicker.Value = ivFieldOpening.DateEnd;
                }
            }
            else
            {
                // Modify mode takes precedence over copy mode and loads the opening being edited.
                selectTimeshare(ivModOpening.getTimeshare());
                selectField(ivModOpening.Field);
                this.BeginDatePicker.Value = ivModOpening.DateBegin;
                BeginTimePicker.Value = ivModOpening.DateBegin;
                this.EndDatePicker.Value = ivModOpening.DateEnd;
                this.EndTimePicker.Value = ivModOpening.DateEnd;
            }

            //Load the last repeat options
            if (ivLastRepeatSelection != null)
            {
                // The remembered radio button belongs to an earlier dialog instance, so it is
                // matched to this instance's buttons by Text instead of by reference.
                TodayOnly_RB.Checked = (TodayOnly_RB.Text == ivLastRepeatSelection.Text);
                Repeat_RB.Checked = (Repeat_RB.Text == ivLastRepeatSelection.Text);
                // This restore runs after the defaults, so a remembered week count replaces index
                // 0.
                NumWeeksList.SelectedIndex = ivWeeksUntilLastSelection;
            }
        }

      /// <summary>
      /// Cancel the current operaton.
      /// </summary>
        private void CanclButton_Click(object sender, System.EventArgs e)
        {
            Close();
        }

      /// <summary>
      /// This method changes the available time offerings available from the user.
      /// </summary>
        private void TimeshareList_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            //
            // Get the currently selected items.
            //
            Timeshare ts = (Timeshare)TimeshareList.SelectedItem;
            // The location is read before the data source is replaced, because rebinding drops the
            // current selection.
            Field f = (Field)DurationList.SelectedItem;

            //
            // Reload the following lists.
            //
            loadTimeSlotCnt();
            // Assumes a timeshare is selected; SelectedItem is cast and used without a null check.
            DurationList.DataSource = ts.getAllowedFields();
            DurationList.DisplayMember = "Name";

            //
            // Reselect any previously selected items, for user convenience.
            //
            if (f != null && ts.getAllowedFields().Contains(f))
            {
                // The previous location stays selected only when the new timeshare also allows it;
                // otherwise the first bound item stays selected.
                selectField(f);
            }
        }

      /// <summary>
      /// This method sets the Begin Time to the same value as Begin Date.
      /// </summary>
        private void BeginDatePicker_ValueChanged(System.Object sender, System.EventArgs e)
        {
            // Each picker of a pair copies its value to the other only when they differ. Setting
            // the partner fires the partner's handler, which then sees equal values and stops, so
            // the two handlers never loop.
            if (BeginTimePicker.Value != BeginDatePicker.Value)
            {
                BeginTimePicker.Value = BeginDatePicker.Value;
                // A new begin changes the range, so the slot count and the repeat label are
                // recomputed.
                setSlotCnt();
            }
        }

      /// <summary>
      /// This method sets the End Time to the same value as End Date.
      /// </summary>
        private void EndDatePicker_ValueChanged(System.Object sender, System.EventArgs e)
        {
            // Same guarded copy for the end pair; it also runs when
            // SlotCntList_SelectedIndexChanged moves the end time.
            if (EndTimePicker.Value != EndDatePicker.Value)
            {
                EndTimePicker.Value = EndDatePicker.Value;
                setSlotCnt();
            }
        }

      /// <summary>
      /// This method sets the Begin Date to the same value as Begin Time.
      /// </summary>
        private void BeginTimePicker_ValueChanged(System.Object sender, System.EventArgs e)
        {
            // A change made in the time picker is copied to the date picker, so both hold the same
            // instant.
            if (BeginDatePicker.Value != BeginTimePicker.Value)
            {
                BeginDatePicker.Value = BeginTimePicker.Value;
                setSlotCnt();
            }
        }

      /// <summary>
      /// This method sets the End Date to the same value as End Time.
      /// </summary>
        private void EndTimePicker_ValueChanged(System.Object sender, System.EventArgs e)
        {
            // An end time typed by the user is copied here before setSlotCnt snaps it to whole
            // slots.
            if (EndDatePicker.Value != EndTimePicker.Value)
            {
                EndDatePicker.Value = EndTimePicker.Value;
                setSlotCnt();
            }
        }

      /// <summary>
      /// This method loads the Time Per Slot List.
      /// </summary>
        private void loadTimeSlotCnt()
        {
            // With no timeshare selected, the list is left empty.
            Timeshare ts = (Timeshare)TimeshareList.SelectedItem;
            //
            // Clear the listbox.
            //
            SlotCntList.Items.Clear();

            //
            // Insert each timeslot/sched value.
            //
            if (ts != null)
            {
                // Calculate how many lengths are in a duration..
                long tsPerDay = TimeSpan.FromHours(24).Ticks / ts.getLength().Ticks;
                // Entry 0 is "--", so each entry's index equals its slot count.
                SlotCntList.Items.Add("--");

                // The upper bound is exclusive, so at most one day minus one slot is offered. For
                // a 90-minute length, 1440 / 90 = 16, giving "--" and "1" to "15". The length must
                // be positive, or the division above throws.
                for (int i = 1; i < tsPerDay; i++)
                {
                    SlotCntList.Items.Add("" + i);
                }
            }
        }

      /// <summary>
      /// This method sets the Slot Count in the ListBox based on the BeginDate and EndDate.
      /// </summary>
        private void setSlotCnt()
        {
            // Assumes a timeshare is selected whenever the two times differ, since its length is
            // read without a null check.
            Timeshare ts = (Timeshare)TimeshareList.SelectedItem;
            int ts_in_range = 0;
            TimeSpan range;

            if (!EndTimePicker.Value.Equals(BeginTimePicker.Value))
            {
                //
                // Get the number of schedules that fit into the range.
                //
                range = EndTimePicker.Value.Subtract(BeginTimePicker.Value);
                // Integer division drops partial slots. For 12:00 PM to 3:15 PM with 90-minute
                // slots, 195 / 90 = 2, so index 2 is chosen, and the handler below snaps the end
                // time back to 3:00 PM.
                ts_in_range = (int)(range.Ticks / ts.getLength().Ticks);
            }

            // A negative count (end before begin) or one past the list falls back to "--", which
            // isFormValid later rejects.
            if (SlotCntList.Items.Count > 0 &&
                ts_in_range >= 0 && ts_in_range < SlotCntList.Items.Count)
            {
                // Changing the index fires SlotCntList_SelectedIndexChanged, which rewrites the
                // end time; an unchanged index raises no event, so the handler is called here. The
                // rewritten end time runs setSlotCnt again, which finds the same index and sets the
                // same end time, so no further event is raised.
                if (SlotCntList.SelectedIndex == ts_in_range)
                    SlotCntList_SelectedIndexChanged(SlotCntList, EventArgs.Empty);
                else
                    SlotCntList.SelectedIndex = ts_in_range;
            }
            else if (SlotCntList.Items.Count > 0)
            {
                SlotCntList.SelectedIndex = 0;
            }

            // The repeat label depends on the begin date, so it is refreshed on every range
            // change.
            setWeekOccur();
        }

      /// <summary>
      /// This method changes the End Date to be X minutes later than the Begin Date.
      /// </summary>
        private void SlotCntList_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            Timeshare ts = (Timeshare)TimeshareList.SelectedItem;

            // The end time is always rebuilt from the begin time and the index; index 0 makes the
            // end equal to the begin.
            EndTimePicker.Value = BeginTimePicker.Value.AddTicks(SlotCntList.SelectedIndex * ts.getLength().Ticks);

            EndTimePicker.Refresh();
        }

      /// <summary>
      /// This method selects the given item in the location list.
      /// </summary>
      /// <param name="pF">Location to select.</param>
        private void selectField(Field pF)
        {
            // Scans the bound items by Equals. If nothing matches, the selection is left
            // unchanged; if several match, the last one wins.
            int i = 0;
            foreach (Field f in DurationList.Items)
            {
                if (f.Equals(pF))
                {
                    DurationList.SelectedIndex = i;
                }

                i++;
            }
        }

      /// <summary>
      /// This method selects the given item in the time share list.
      /// </summary>
      /// <param name="ts">Timeshare to select.</param>
        private void selectTimeshare(Timeshare ts)
        {
            // Same scan for timeshares; the matched index selection fires
            // TimeshareList_SelectedIndexChanged, which rebuilds the location list.
            int i = 0;
            foreach (Timeshare t in TimeshareList.Items)
            {
                if (t.Equals(ts))
                {
                    TimeshareList.SelectedIndex = i;
                }

                i++;
            }
        }

      /// <summary>
      /// This method returns whether the form is valid or not.
      /// </summary>
        private bool isFormValid()
        {
            // Checks run in order and each failure overwrites str, so the user sees a single
            // message for the first problem found.
            bool ret_value = true;
            string str = "";
            Timeshare selShare = (Timeshare)TimeshareList.SelectedItem;
            Field selField = null;

            if (selShare == null)
            {
                str = "You must select a Timeshare. \n";
                ret_value = false;
            }
            else
            {
                // The location is only checked when a timeshare exists, because the location list
                // comes from the timeshare.
                selField = (Field)DurationList.SelectedItem;
                if (selField == null)
                {
                    str = "You must select a Location. \n";
                    ret_value = false;
                }
            }

            if (ret_value)
            {
                //You must have enough time open to construct at least one time slot...if so, deny and inform user..
                if (SlotCntList.SelectedIndex <= 0)
                {
                    // Index 0 is "--", meaning the range holds no whole timeslot.
                    str = "You must open enough time to create at least 1 Time Slot." +
                        "\n Please review your beginning and end times.";
                    ret_value = false;
                }
            }

            if (ret_value == false)
            {
                MessageBox.Show(this, str, "Invalid Form");
            }

            return ret_value;
        }

      /// <summary>
      /// This method saves the current modifications and closes...
      /// </summary>
        private void CreateButton_Click(object sender, System.EventArgs e)
        {
            //Create / Modify the current Opening...
            Timeshare selShare = null;
            // Every path below ends with the opening being modified either replaced by the new
            // ones or put back on its location.
            Field selField = null;
            FieldOpening fOpening = null;
            FieldOpening validDate = null;
            ArrayList validDates = null;
            bool close_dialog = false;

            // Holds the number of weekly repeats after the first date, derived from NumWeeksList.
            int addWeeks = 0;

            if (ivModify == true)
            {
                // The opening being edited is taken off its location first so that the overlap
                // checks do not count it as a conflict with itself.
                ivModOpening.Field.removeOpening(ivModOpening);
                ivModOpening.setID(0);
            }

            // On an invalid form, the else branch at the end restores the removed opening.
            if (isFormValid() == true)
            {
                selShare = (Timeshare)TimeshareList.SelectedItem;
                selField = (Field)DurationList.SelectedItem;

                //
                //Create the Opening..
                //
                fOpening = new FieldOpening();
                fOpening.Field = selField;
                fOpening.setTimeshare(selShare);
                // Both values come from the time pickers, which carry the full date as well
                // because the handlers keep each pair equal.
                fOpening.DateBegin = BeginTimePicker.Value;
                fOpening.DateEnd = EndTimePicker.Value;
                fOpening.Text = selShare.Name;
                // The tooltip reads the slot count, for example "2 timeslots".
                fOpening.ToolTip = SlotCntList.SelectedIndex + " timeslots";

                //Save this in case of other modifications...
                ivFieldOpening = fOpening;

            //Determine whether the user selected one timeslot (TodaysOnly_RB) ...
                if (TodayOnly_RB.Checked == true)
                {
                    //NO overlaps...
                    if (selField.getFieldOpenings().doesHaveOverlapConflict(fOpening) == true)
                    {
                        // A single-date conflict keeps the dialog open; the restore at the end
                        // puts a modified opening back.
                        if (ivModify == true)
                        {
                            MessageBox.Show(this, "Can't modify this opening because the modification causes an overlap" +
                            "\nwith a previously existing opening on this location.",
                            "Facility Conflict");
                        }
                        else
                        {
                            MessageBox.Show(this, "Can't create this opening because it overlaps" +
                            "\na previously existing opening on this location.",
                            "Facility Conflict");
                        }
                    }
                    else
                    { 
                        //Everything is ok...let's continue...
                        selField.addOpening(fOpening);
                        close_dialog = true;
                    }
                }
                else //or if he/she choose to repeat...
                {
                    // Conflicting dates are collected for one message instead of failing the whole
                    // series.
                    bool displayOverlaps = false;
                    string strOverlaps = "Conflicts exist for openings on the following dates:\n";

                    // Setup the overlap testing...
                    validDates = new ArrayList();

                    //Get the number of weeks they selected to repeat...
                    addWeeks = NumWeeksList.SelectedIndex + 1;

                    //First add the current one, if it's valid to do so..
                    if (selField.getFieldOpenings().doesHaveOverlapConflict(fOpening) == true)
                    {
                        // A conflicting first date is reported and skipped, but it still seeds the
                        // weekly copies below.
                        displayOverlaps = true;
                        strOverlaps = strOverlaps + " -" + fOpening.DateBegin.ToShortDateString() + "\n";
                    }
                    else
                    {
                        validDates.Add(fOpening);
                    }

                    //Loop from 1 to the number of weeks provided by the user...
                    for (int i = 1; i <= addWeeks; i++)
                    {
                        // Each copy is made from the previous one, not from the first, so copy i
                        // falls i weeks after the original: day D, D+7, D+14, and so on.
                        validDate = new FieldOpening();
                        validDate.copy(fOpening);

                        //Add seven days
                        validDate.DateBegin = validDate.DateBegin.AddDays(7);
                        validDate.DateEnd = validDate.DateEnd.AddDays(7);

                        // Each copy is checked only against openings already on the location, not
                        // against the other copies in this batch.
                        if (selField.getFieldOpenings().doesHaveOverlapConflict(validDate) == true)
                        {
                            displayOverlaps = true;
                            strOverlaps = strOverlaps + " -" + validDate.DateBegin.ToShortDateString() + "\n";
                        }
                        else
                        {
                            validDates.Add(validDate);
                        }

                        // Moves the chain forward so the next copy adds another seven days.
                        fOpening = validDate;
                    }

                    //
                    //Now, determine how to proceed...
                    //
                    DialogResult yesNoResult;
                    // When every date conflicts, nothing is added and the dialog stays open.
                    if (validDates.Count == 0)
                    {
                        //Nothing valid
                        MessageBox.Show(this, "Can't create these openings because of conflicts" +
                            "\nwith prexisting openings on this location",
                            "Facility Conflict");
                    }
                    else 
                    {
                        //Nothing to display, or yes was clicked...let's continue...
                        yesNoResult = DialogResult.No;
                        // A partial conflict needs confirmation; a fully clean series is accepted
                        // without asking.
                        if (displayOverlaps == true)
                        {
                            //
                            //Display how will continue...ask if they would like to go ahead...
                            //
                            strOverlaps = strOverlaps + "\n\nHowever, you are permitted to create openings on the" +
                                " following dates:\n";

                            //Iterate through the list of valid dates...
                            foreach (FieldOpening fo in validDates)
                            {
                                strOverlaps = strOverlaps + " -" + fo.DateBegin.ToShortDateString() + "\n";
                            }

                            strOverlaps = strOverlaps + "\n\nWould you like to go ahead and create these?";

                            yesNoResult = MessageBox.Show(this, strOverlaps, "Verify",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        }
                        else
                        {
                            yesNoResult = DialogResult.Yes;
                        }

                        if (yesNoResult == DialogResult.Yes)
                        {
                            foreach (FieldOpening fo in validDates)
                            {
                                // Openings are added only after the user accepts the whole list,
                                // so a No answer leaves the location unchanged.
                                selField.addOpening(fo);
                            }
                            close_dialog = true;
                        }
                    }
                }

                //Perform close actions (or revert to the last modification)
                if (close_dialog == true)
                {
                    // Marks the league as changed before closing.
                    Global.ivLeague.setDirty(true);
                    Close();
                }
                else //Get the current selected item, in case they canceled...
                {
                    if (ivModify == true)
                    {
                        // Nothing was saved, so the edited opening goes back to its location
                        // unchanged and the dialog stays open for another try.
                        ivModOpening.Field.addOpening(ivModOpening);
                    }
                }
            }
            else if (ivModify == true)
            {
                //Restore the opening being modified...
                ivModOpening.Field.addOpening(ivModOpening);
            }
        }

      /// <summary>
      /// This method changes the label next to the week count.
      /// </summary>
        private void NumWeeksList_SelectedIndexChanged(System.Object sender, System.EventArgs e)
      {
            // The label is updated on every change, while the choice is remembered only under
            // Repeat, so a change made while "This Date Only" is checked is not carried to the
            // next dialog.
            setWeekOccur();

         if (Repeat_RB.Checked == true)
         {
                ivWeeksUntilLastSelection = NumWeeksList.SelectedIndex;
         }
      }

      /// <summary>
      /// This method sets the week occurance.
      /// </summary>
        private void setWeekOccur()
        {
            // Index k gives k + 1 weeks, so the label's date is the last repeat date; with index
            // 0, it is one week after the begin date.
            int addWeeks = NumWeeksList.SelectedIndex + 1;
            DateTime enddate = BeginTimePicker.Value;
            enddate = enddate.AddDays(addWeeks * 7);
            WeekdayLabel.Text = BeginTimePicker.Value.DayOfWeek + "(s) until " + enddate.ToShortDateString();

            // The week list and label are greyed out for a single date but still keep their
            // values.
            if (TodayOnly_RB.Checked == true)
                {
                    NumWeeksList.Enabled = false;
                    WeekdayLabel.Enabled = false;

                }
                else
                {
                    NumWeeksList.Enabled = true;
                    WeekdayLabel.Enabled = true;
                }
        }

      /// <summary>
      /// This method updates the Week Occurance and remembers the last repeat selection.
      /// </summary>
        private void TodayOnly_RB_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            // Switching between the radio buttons fires both handlers, one for the button turning
            // off and one for the button turning on; only the one now checked is recorded.
            setWeekOccur();

            if (TodayOnly_RB.Checked == true)
            {
                ivLastRepeatSelection = TodayOnly_RB;
            }
        }

      /// <summary>
      /// This method updates the Week Occurance and remembers the last repeat selection.
      /// </summary>
        private void Repeat_RB_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            setWeekOccur();

            if (Repeat_RB.Checked == true)
            {
                // The control itself is stored; loadFields later matches it by Text against a new
                // dialog's buttons.
                ivLastRepeatSelection = Repeat_RB;
            }
        }

        /// <summary>
        /// Wired to location changes; it does nothing, since the location is read directly when
        /// needed.
        /// </summary>
        private void DoSelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
        }

      /// <summary>
      /// This method allows the caller to specify the field opening being modified.
      /// </summary>
      /// <param name="pOpening">Field Opening to subsequently edit.</param>
         public void setFieldOpening(FieldOpening pOpening)
         {
            // Must be called before the form loads, so that loadFields fills the controls from
            // this opening instead of defaults or the last copy.
            ivModOpening = pOpening;
            CreateButton.Text = "Modify";
            ivModify = true;
         }

      /// <summary>
      /// This method returns a reference to the field opening that was last inserted.
      /// </summary>
      public FieldOpening getLastFieldOpening()
      {
         // The value is static and shared by all instances. It is set on every valid Create click,
         // even when overlaps kept the opening from being added, and after a repeat it holds the
         // last weekly copy.
         return ivFieldOpening;
      }
    }
}

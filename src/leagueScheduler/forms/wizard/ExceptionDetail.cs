/*
 * Shows a modal editor for one blocked time slot and saves it through the league's time-block
 * controller. A caller passes in a result object and, when editing, an existing block, then calls
 * initForm, which fills the division, team and location lists from Global.ivLeague and restores
 * the last-used choices. Static fields hold those choices, so every instance of the dialog in the
 * process shares them. When Create is clicked, a block is built from the controls and checked with
 * verify. If it passes, any stored original is replaced, the result is accepted and the dialog
 * closes.
 */
namespace leagueScheduler.forms.wizard {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using leagueScheduler.classes.utility;
	using leagueScheduler.classes.@field;
	using leagueScheduler.classes.league.division;
	using leagueScheduler.classes.league.schedule;
	using leagueScheduler.classes;
	using leagueScheduler.classes.utility.listViewItems;
	using leagueScheduler.classes.utility.treeNodes;

	public class ExceptionDetail : Form {
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ComboBox DivisionList;
		private System.Windows.Forms.ComboBox TeamList;
		private System.Windows.Forms.ComboBox LocationList;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.DateTimePicker BeginDatePicker;
		private System.Windows.Forms.ComboBox WeekdayList;
		private System.Windows.Forms.RadioButton RepeatOptionWeekly;
		private System.Windows.Forms.RadioButton RepeatOptionOnce;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.DateTimePicker EndTimePicker;
		private System.Windows.Forms.Label BlockLengthLabel;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.DateTimePicker BeginTimePicker;
		private System.Windows.Forms.Button CreateButton;
		private System.Windows.Forms.Button CancButton;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.RadioButton RepeatOptionDaily;

		/// <summary>
		/// Written only by CreateButton_Click. rbOption1Load true selects Once; otherwise
		/// rbOption3Load picks Daily over Weekly. indexOption2 is the weekday list index.
		/// </summary>
		private static bool rbOption1Load=true;
		private static bool rbOption3Load=true;
		private static int indexOption2=0;
		/// <summary>
		/// A default DateTime has zero Ticks, which initTimePickers reads as "nothing saved yet".
		/// </summary>
		private static DateTime oldStartTime;
		private static DateTime oldEndTime;
		private static DateTime oldStartDate;
		
		/// <summary>
		/// Both button handlers call into this, so setResult must run before the dialog is shown.
		/// </summary>
		private FormResult rvResult;
		/// <summary>
		/// Null means a new block is being created. Otherwise it is the block being edited, and it
		/// is the one removed when the edit is saved.
		/// </summary>
		private TimeBlock rvTimeBlock;

		/// <summary>
		/// Builds the controls; setResult, then setTimeBlock when editing, then initForm follow.
		/// </summary>
		public ExceptionDetail() {
			InitializeComponent();
		}

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.DivisionList = new System.Windows.Forms.ComboBox();
			this.TeamList = new System.Windows.Forms.ComboBox();
			this.LocationList = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.RepeatOptionDaily = new System.Windows.Forms.RadioButton();
			this.WeekdayList = new System.Windows.Forms.ComboBox();
			this.RepeatOptionWeekly = new System.Windows.Forms.RadioButton();
			this.RepeatOptionOnce = new System.Windows.Forms.RadioButton();
			this.BeginDatePicker = new System.Windows.Forms.DateTimePicker();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.EndTimePicker = new System.Windows.Forms.DateTimePicker();
			this.BlockLengthLabel = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.BeginTimePicker = new System.Windows.Forms.DateTimePicker();
			this.CreateButton = new System.Windows.Forms.Button();
			this.CancButton = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// DivisionList
			// 
			this.DivisionList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.DivisionList.FormattingEnabled = true;
			this.DivisionList.Location = new System.Drawing.Point(89, 45);
			this.DivisionList.Name = "DivisionList";
			this.DivisionList.Size = new System.Drawing.Size(170, 21);
			this.DivisionList.TabIndex = 0;
			this.DivisionList.SelectedIndexChanged += new System.EventHandler(this.DivisionList_SelectedIndexChanged);
			// 
			// TeamList
			// 
			this.TeamList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.TeamList.FormattingEnabled = true;
			this.TeamList.Location = new System.Drawing.Point(89, 78);
			this.TeamList.Name = "TeamList";
			this.TeamList.Size = new System.Drawing.Size(169, 21);
			this.TeamList.TabIndex = 1;
			// 
			// LocationList
			// 
			this.LocationList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.LocationList.FormattingEnabled = true;
			this.LocationList.Location = new System.Drawing.Point(89, 108);
			this.LocationList.Name = "LocationList";
			this.LocationList.Size = new System.Drawing.Size(169, 21);
			this.LocationList.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(22, 45);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(47, 13);
			this.label1.TabIndex = 23;
			this.label1.Text = "Division:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(22, 78);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(37, 13);
			this.label2.TabIndex = 24;
			this.label2.Text = "Team:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(22, 108);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(51, 13);
			this.label6.TabIndex = 25;
			this.label6.Text = "Location:";
			// 
			// groupBox1
			// 
            this.groupBox1.Controls.Add(this.RepeatOptionDaily);
			this.groupBox1.Controls.Add(this.WeekdayList);
			this.groupBox1.Controls.Add(this.RepeatOptionWeekly);
			this.groupBox1.Controls.Add(this.RepeatOptionOnce);
			this.groupBox1.Controls.Add(this.BeginDatePicker);
			this.groupBox1.Location = new System.Drawing.Point(22, 146);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(287, 107);
			this.groupBox1.TabIndex = 26;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Date Options";
			// 
			// RepeatOptionDaily
			// 
            this.RepeatOptionDaily.AutoSize = true;
            this.RepeatOptionDaily.Location = new System.Drawing.Point(31, 80);
            this.RepeatOptionDaily.Name = "RepeatOptionDaily";
            this.RepeatOptionDaily.Size = new System.Drawing.Size(107, 17);
            this.RepeatOptionDaily.TabIndex = 34;
            this.RepeatOptionDaily.TabStop = true;
            this.RepeatOptionDaily.Text = "Repeat Everyday";
            this.RepeatOptionDaily.UseVisualStyleBackColor = true;
            this.RepeatOptionDaily.CheckedChanged += new System.EventHandler(this.RepeatOptionDaily_CheckedChanged);
            // 
			// WeekdayList
			// 
            this.WeekdayList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.WeekdayList.FormattingEnabled = true;
			this.WeekdayList.Location = new System.Drawing.Point(121, 56);
			this.WeekdayList.Name = "WeekdayList";
			this.WeekdayList.Size = new System.Drawing.Size(112, 21);
			this.WeekdayList.TabIndex = 33;
			// 
			// RepeatOptionWeekly
			// 
			this.RepeatOptionWeekly.AutoSize = true;
			this.RepeatOptionWeekly.Location = new System.Drawing.Point(31, 56);
			this.RepeatOptionWeekly.Name = "RepeatOptionWeekly";
			this.RepeatOptionWeekly.Size = new System.Drawing.Size(90, 17);
			this.RepeatOptionWeekly.TabIndex = 31;
			this.RepeatOptionWeekly.TabStop = true;
			this.RepeatOptionWeekly.Text = "Repeat Every";
			this.RepeatOptionWeekly.UseVisualStyleBackColor = true;
			this.RepeatOptionWeekly.CheckedChanged += new System.EventHandler(this.RepeatOptionWeekly_CheckedChanged);
			// 
			// RepeatOptionOnce
			// 
			this.RepeatOptionOnce.AutoSize = true;
			this.RepeatOptionOnce.Location = new System.Drawing.Point(31, 30);
			this.RepeatOptionOnce.Name = "RepeatOptionOnce";
			this.RepeatOptionOnce.Size = new System.Drawing.Size(81, 17);
			this.RepeatOptionOnce.TabIndex = 30;
			this.RepeatOptionOnce.TabStop = true;
			this.RepeatOptionOnce.Text = "Select Date";
			this.RepeatOptionOnce.UseVisualStyleBackColor = true;
			this.RepeatOptionOnce.CheckedChanged += new System.EventHandler(this.RepeatOptionOnce_CheckedChanged);
			// 
			// BeginDatePicker
			// 
			this.BeginDatePicker.CustomFormat = "MMM dd, yyyy";
			this.BeginDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.BeginDatePicker.Location = new System.Drawing.Point(121, 30);
			this.BeginDatePicker.Name = "BeginDatePicker";
			this.BeginDatePicker.Size = new System.Drawing.Size(112, 20);
			this.BeginDatePicker.TabIndex = 30;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.EndTimePicker);
			this.groupBox2.Controls.Add(this.BlockLengthLabel);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.BeginTimePicker);
			this.groupBox2.Location = new System.Drawing.Point(22, 259);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(287, 98);
			this.groupBox2.TabIndex = 27;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Time Span Options";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label5.Location = new System.Drawing.Point(71, 53);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(41, 12);
			this.label5.TabIndex = 48;
			this.label5.Text = "duration:";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(28, 73);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(59, 13);
			this.label7.TabIndex = 47;
			this.label7.Text = "End Block:";
			// 
			// EndTimePicker
			// 
			this.EndTimePicker.CustomFormat = "hh:mm tt";
			this.EndTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.EndTimePicker.Location = new System.Drawing.Point(107, 69);
			this.EndTimePicker.Name = "EndTimePicker";
			this.EndTimePicker.ShowUpDown = true;
			this.EndTimePicker.Size = new System.Drawing.Size(96, 20);
			this.EndTimePicker.TabIndex = 46;
			this.EndTimePicker.ValueChanged += new System.EventHandler(this.EndTimePicker_ValueChanged);
			// 
			// BlockLengthLabel
			// 
			this.BlockLengthLabel.AutoSize = true;
			this.BlockLengthLabel.Location = new System.Drawing.Point(118, 53);
			this.BlockLengthLabel.Name = "BlockLengthLabel";
			this.BlockLengthLabel.Size = new System.Drawing.Size(40, 13);
			this.BlockLengthLabel.TabIndex = 45;
			this.BlockLengthLabel.Text = "All Day";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(28, 34);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(62, 13);
			this.label3.TabIndex = 43;
			this.label3.Text = "Start Block:";
			// 
			// BeginTimePicker
			// 
			this.BeginTimePicker.CustomFormat = "hh:mm tt";
			this.BeginTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.BeginTimePicker.Location = new System.Drawing.Point(107, 30);
			this.BeginTimePicker.Name = "BeginTimePicker";
			this.BeginTimePicker.ShowUpDown = true;
			this.BeginTimePicker.Size = new System.Drawing.Size(96, 20);
			this.BeginTimePicker.TabIndex = 42;
			this.BeginTimePicker.ValueChanged += new System.EventHandler(this.BeginTimePicker_ValueChanged);
			// 
			// CreateButton
			// 
			this.CreateButton.Location = new System.Drawing.Point(206, 376);
			this.CreateButton.Name = "CreateButton";
			this.CreateButton.Size = new System.Drawing.Size(81, 24);
			this.CreateButton.TabIndex = 28;
			this.CreateButton.Text = "Create";
			this.CreateButton.UseVisualStyleBackColor = true;
			this.CreateButton.Click += new System.EventHandler(this.CreateButton_Click);
			// 
			// CancButton
			// 
			this.CancButton.Location = new System.Drawing.Point(32, 376);
			this.CancButton.Name = "CancButton";
			this.CancButton.Size = new System.Drawing.Size(80, 22);
			this.CancButton.TabIndex = 29;
			this.CancButton.Text = "Cancel";
			this.CancButton.UseVisualStyleBackColor = true;
			this.CancButton.Click += new System.EventHandler(this.CancButton_Click);
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label4.Location = new System.Drawing.Point(4, 9);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(321, 27);
			this.label4.TabIndex = 30;
			this.label4.Text = "Create An Exception Block";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// ExceptionDetail
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(328, 432);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.CancButton);
			this.Controls.Add(this.CreateButton);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.LocationList);
			this.Controls.Add(this.TeamList);
			this.Controls.Add(this.DivisionList);
			this.Name = "ExceptionDetail";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Exception Details";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public void setResult( FormResult pResult ) {
			rvResult = pResult;
			rvResult.reset();
		}
		
		/// <summary>
		/// Call before initForm, because the list and picker setup read rvTimeBlock.
		/// </summary>
		public void setTimeBlock( TimeBlock pBlock ) {
			rvTimeBlock = pBlock;
		}
		
		/// <summary>
		/// Setting DivisionList.SelectedIndex inside initDivisionList fires SelectedIndexChanged,
		/// which fills TeamList before initFromPreviousTimeBlock tries to match a team.
		/// </summary>
		public void initForm() {
			initDivisionList();
			initLocationList();
			initWeekdayList();
			initTimePickers();
			
			if( rvTimeBlock != null ) {
				initFromPreviousTimeBlock();
			}
		}
		
		private void initDivisionList() {
			DivisionList.Items.Clear();
			
			DivisionListItem divisionToAdd = null;
			// Index 0 wraps null and means no division. Selecting it disables the team list.
			DivisionList.Items.Add( new DivisionListItem(null) );
			Division eachDiv;
			foreach( object obj in Global.ivLeague.getDivisions() ) {
				eachDiv = (Division) obj;
				divisionToAdd = new DivisionListItem(eachDiv);
				DivisionList.Items.Add( divisionToAdd );
			}
			
			if( rvTimeBlock != null ) {
				// FindStringExact is a case-insensitive whole-name match that starts after index 0, so it
				// skips the null entry. It returns the first match, or -1 when no name matches.
				if( rvTimeBlock.getDivision() == null )
					DivisionList.SelectedIndex = 0;
				else
					DivisionList.SelectedIndex = DivisionList.FindStringExact(rvTimeBlock.getDivision().Name, 0 );
			} else
				DivisionList.SelectedIndex = 0;
		}
		
		/// <summary>
		/// Index 0 holds a null team for the selected division. It is selected by default after
		/// each rebuild.
		/// </summary>
		private void initTeamList() {
			Division div = ((DivisionListItem)DivisionList.SelectedItem).getDivision();
			TeamList.Items.Clear();

			if( div != null ) {
				TeamList.Enabled = true;
				TeamListItem teamToAdd = null;
				TeamList.Items.Add( new TeamListItem( div, null ) );
				foreach( Team eachTeam in div.getTeamCollection() ) {
					teamToAdd = new TeamListItem( div, eachTeam );
					TeamList.Items.Add( teamToAdd );
				}
				TeamList.SelectedIndex = 0;
			} else {
				// With no division the list stays empty, and CreateButton_Click then sets the team
				// to null without reading it.
				TeamList.Enabled = false;
			}
		}
		
		private void initLocationList() {
			LocationList.Items.Clear();
			
			FieldListItem fieldToAdd = null;
			LocationList.Items.Add( new FieldListItem(null) );
			Field eachField;
			foreach( object obj in Global.ivLeague.getFieldCollection() ) {
				eachField = (Field) obj;
				fieldToAdd = new FieldListItem(eachField);
				LocationList.Items.Add( fieldToAdd );
			}
			LocationList.SelectedIndex = 0;
		}
		
		private void initWeekdayList() {
			// DayOfWeek runs from Sunday as 0 to Saturday as 6, so each list index equals its enum
			// value. Saving and loading cast directly between the two.
			foreach( int i in Enum.GetValues(typeof(DayOfWeek)) ) {
				DayOfWeek dow = (DayOfWeek) i;
				WeekdayList.Items.Add( dow );
			}
			WeekdayList.SelectedIndex = indexOption2;
			// Checking a radio button fires its CheckedChanged handler, which enables the matching
			// date controls. On the first open, Once is chosen.
			if( rbOption1Load )
				RepeatOptionOnce.Checked = true;
			else {
				if( rbOption3Load )
					RepeatOptionDaily.Checked = true;
				else
					RepeatOptionWeekly.Checked = true;
			}
		}
		
		private void initTimePickers() {
			if( rvTimeBlock == null ) {
				// Restores the date and times from the last Create click in this process.
				if( oldStartDate.Ticks > 0 ) {
					BeginDatePicker.Value = new DateTime( oldStartDate.Ticks );
					BeginTimePicker.Value = new DateTime( oldStartTime.Ticks );
					EndTimePicker.Value = new DateTime( oldEndTime.Ticks );
				} else {
					// Both times are equal, so the duration label reads "All Day".
					BeginTimePicker.Text = "12:00 PM";
					EndTimePicker.Text = "12:00 PM";
				}
			} else {
				// The date picker is filled later, in initFromPreviousTimeBlock.
				BeginTimePicker.Value = rvTimeBlock.getStartBlock();
				EndTimePicker.Value = rvTimeBlock.getEndBlock();
			}
		}
		
		private void initFromPreviousTimeBlock() {
			CreateButton.Text = "Apply";
			
			//match team first
			if( rvTimeBlock.getTeam() == null ) {
				// Without a division the team list is empty, so it is cleared to -1. With a
				// division, 0 is the null-team entry.
				if( rvTimeBlock.getDivision() == null ) {
					TeamList.SelectedIndex = -1;
				} else {
					TeamList.SelectedIndex = 0;
				}
			} else {
				// The division that follows was already selected in initDivisionList. Re-selecting
				// the same index raises no event, so this team choice is kept.
				TeamList.SelectedIndex = TeamList.FindStringExact(rvTimeBlock.getTeam().Name, 0 );
			}
			
			//match division
			if( rvTimeBlock.getDivision() != null )
				DivisionList.SelectedIndex = DivisionList.FindStringExact(rvTimeBlock.getDivision().Name, 0 );
			
			//match field
			if( rvTimeBlock.getField() == null ) {
				LocationList.SelectedIndex = 0;
			} else {
				LocationList.SelectedIndex = LocationList.FindStringExact(rvTimeBlock.getField().Name, 0 );
			}

            // Overrides the remembered radio choice with the block's own repeat mode.
            switch (rvTimeBlock.Repeat)
            {
                case TimeBlock.RepeatDate.Daily:
                    RepeatOptionDaily.Checked = true;
                    break;
                case TimeBlock.RepeatDate.Weekly:
                    RepeatOptionWeekly.Checked = true;
                    break;
                default:
                    RepeatOptionOnce.Checked = true;
                    break;
            }
			
			BeginDatePicker.Value = rvTimeBlock.getStartBlock();
			// Relies on the list order matching DayOfWeek values.
			WeekdayList.SelectedIndex = (int)rvTimeBlock.getBlockedWeekDay();
			
			BeginTimePicker.Value = rvTimeBlock.getStartBlock();
			EndTimePicker.Value = rvTimeBlock.getEndBlock();
		}
		
		private void DivisionList_SelectedIndexChanged( object sender, EventArgs e ) {
			initTeamList();
		}
		
		/// <summary>
		/// An edit works on the copy from getShallowCopy. rvTimeBlock itself is passed to remove
		/// only after verify succeeds.
		/// </summary>
		private void CreateButton_Click( object sender, EventArgs e ) {
			//create a new timeblock 
			TimeBlock newBlock;
			if( rvTimeBlock == null )
				newBlock = new TimeBlock();
			else
				newBlock = rvTimeBlock.getShallowCopy();
			
			//save last choices for later
			oldStartDate = BeginDatePicker.Value;
			// These choices are stored before verification, so even a rejected block's settings
			// become the defaults for the next dialog.
			oldStartTime = BeginTimePicker.Value;
			oldEndTime = EndTimePicker.Value;
			rbOption1Load = RepeatOptionOnce.Checked;
			rbOption3Load = RepeatOptionDaily.Checked;
			indexOption2 = WeekdayList.SelectedIndex;
			
			//save the new choices
			newBlock.setDivision( ((DivisionListItem) DivisionList.SelectedItem).getDivision());
			
			// TeamList is empty when there is no division, so it is read only when one is set.
			if( newBlock.getDivision() != null ) 
				newBlock.setTeam( ((TeamListItem) TeamList.SelectedItem).getTeam());
			else
				newBlock.setTeam( null );
			
			newBlock.setField( ((FieldListItem) LocationList.SelectedItem).getField());
			
			if( RepeatOptionWeekly.Checked ) {
				newBlock.Repeat = TimeBlock.RepeatDate.Weekly;
				// Once and Daily leave the weekday at whatever the new or copied block already
				// holds.
				newBlock.setBlockedWeekDay( (DayOfWeek) WeekdayList.SelectedIndex );
			} else if( RepeatOptionDaily.Checked ) {
                newBlock.Repeat = TimeBlock.RepeatDate.Daily;
			} else
                newBlock.Repeat = TimeBlock.RepeatDate.Once;
			
			// Joins the date part of the date picker with the time of day from each time picker.
			// For example, a date picker at 3:17 PM and a start picker at 6:30 PM give 18:30 on
			// that date. Both ends use the same date.
			newBlock.setStartBlock( BeginDatePicker.Value.Date.AddTicks(BeginTimePicker.Value.TimeOfDay.Ticks) );
			newBlock.setEndBlock( BeginDatePicker.Value.Date.AddTicks(EndTimePicker.Value.TimeOfDay.Ticks) );
			
		    // If verify fails, nothing is stored and the dialog stays open for correction.
		    if( Global.ivLeague.getTimeBlockController().verify( newBlock ) ) {
				// A positive ID is treated as an already stored block, so the original is removed
				// before its edited copy is added.
				if( newBlock.getID() > 0 )
					Global.ivLeague.getTimeBlockController().remove( rvTimeBlock );
				Global.ivLeague.getTimeBlockController().add( newBlock );
				
				rvResult.doAccept();
				Close();
			}
		}
		
		private void CancButton_Click( object sender, EventArgs e ) {
			rvResult.doCancel();
			Close();
		}
		
		private void RepeatOptionOnce_CheckedChanged( object sender, EventArgs e ) {
			updateTimeControls();
		}
		
		private void RepeatOptionWeekly_CheckedChanged( object sender, EventArgs e ) {
			updateTimeControls();
		}
		
		private void RepeatOptionDaily_CheckedChanged( object sender, EventArgs e ) {
			updateTimeControls();
		}
		
		/// <summary>
		/// Once enables only the date picker, Weekly only the weekday list, and Daily neither.
		/// </summary>
		private void updateTimeControls() {
			if( RepeatOptionOnce.Checked ) {
				WeekdayList.Enabled = false;
				BeginDatePicker.Enabled = true;
			} else if( RepeatOptionDaily.Checked ) {
				WeekdayList.Enabled = false;
				BeginDatePicker.Enabled = false;
			} else {
				BeginDatePicker.Enabled = false;
				WeekdayList.Enabled = true;
			}

			// This compares the full DateTime values of both pickers. The clamping in the
			// ValueChanged handlers keeps end at or after begin, so the span is not negative. For
			// example, 9:15 AM to 11:45 AM shows "02:30".
			if( EndTimePicker.Value == BeginTimePicker.Value ) {
				BlockLengthLabel.Text = "All Day";
			} else {
				TimeSpan ts = EndTimePicker.Value.Subtract( BeginTimePicker.Value );
				BlockLengthLabel.Text = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00");
			}				
		}
		
		/// <summary>
		/// Call after initForm so the lists are already filled. For DIVISIONTEAM, selecting the
		/// division first rebuilds TeamList, and only then is the team found.
		/// </summary>
		public void initFromSelectedNode( TimeBlockNode pTimeBlockNode ) {
			switch( pTimeBlockNode.getType() ) {
				case TimeBlockNode.TimeBlockNodeType.FIELD:
					LocationList.SelectedIndex = LocationList.FindStringExact(pTimeBlockNode.getField().Name, 0 );
					break;
				case TimeBlockNode.TimeBlockNodeType.DIVISIONTEAM:
					DivisionList.SelectedIndex = DivisionList.FindStringExact(pTimeBlockNode.getDivision().Name, 0 );
					TeamList.SelectedIndex = TeamList.FindStringExact(pTimeBlockNode.getTeam().Name, 0 );
					break;
				case TimeBlockNode.TimeBlockNodeType.DIVISION:
					DivisionList.SelectedIndex = DivisionList.FindStringExact(pTimeBlockNode.getDivision().Name, 0 );
					break;
			}
		}
		
		/// <summary>
		/// Pushes the end up to the start. That assignment fires EndTimePicker_ValueChanged, which
		/// finds nothing to clamp and refreshes the label again.
		/// </summary>
		private void BeginTimePicker_ValueChanged( object sender, EventArgs e ) {
			if( BeginTimePicker.Value > EndTimePicker.Value )
				EndTimePicker.Value = BeginTimePicker.Value;
			
			updateTimeControls();	
		}
		
		/// <summary>
		/// Mirrors the start handler by pulling the start down so the span never goes below zero.
		/// </summary>
		private void EndTimePicker_ValueChanged( object sender, EventArgs e ) {
			if( BeginTimePicker.Value > EndTimePicker.Value ) 
				BeginTimePicker.Value = EndTimePicker.Value;

			updateTimeControls();
		}
	}
}

/*
 * A dialog that places one game into a free time slot on one of the fields its division may use.
 * initForm fills the matchup label and the field combo box. Setting the combo's selection raises
 * fieldChanged, which loads that field's openings into the tree as TimeSlotNodes. Picking a node
 * shows its status and enables Assign only for an empty slot. Assign writes the slot to the game,
 * marks the league dirty and pins the game so later placement leaves it where it is.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using leagueScheduler.classes;
using leagueScheduler.classes.field;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.utility.treeNodes;
using leagueScheduler.classes.utility.listViewItems;

namespace leagueScheduler.forms.wizard	
{
	/// <summary>
	/// Form for manually assigning games to times.
	/// </summary>
	public class ManualAssignmentDetail : System.Windows.Forms.Form
	{

		/// <summary>
		/// Set by initForm; Ok_Clicked writes the chosen slot to this game.
		/// </summary>
		private Game mvSelectedGame;
		/// <summary>
		/// Null until a tree node is picked; Assign stays disabled until then, so Ok_Clicked only
		/// runs once this is set.
		/// </summary>
		private TimeSlotNode mvSelectedNode;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label mvLabel;
		private System.Windows.Forms.ComboBox mvLocationList;
		private System.Windows.Forms.Label mvLocationLabel;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button mvBtnAssign;
		private System.Windows.Forms.TreeView mvTimeSlotTree;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox mvTimeSlotStatus;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;

		/// <summary>
		/// Builds the controls; initForm must follow with the game to place.
		/// </summary>
		public ManualAssignmentDetail()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Initializes all the form with matchup information and fields.
		/// </summary>
		public void initForm( Game pGame )
		{
			int PADDING = 10;

			mvLabel.Text = pGame.getHomeTeam().Name + " vs. " + pGame.getAwayTeam().Name;
			// Centres the label: half the form width minus half the label width, less the padding.
			// For example, a form 298 wide and a label 143 wide give 149 - 71 - 10 = 68.
			mvLabel.Location = new Point( (this.Width>>1) - (mvLabel.Width>>1) - PADDING, mvLabel.Location.Y );

			mvSelectedGame = pGame;

			// Clearing first keeps fields from an earlier call from piling up when the form is
			// reused.
			mvLocationList.Items.Clear();

			// A division with no allowed fields may use every field, so the league's fields are
			// filtered through hasAllowedField.
			foreach( Field f in Global.ivLeague.getFieldCollection() )
			{
				if( pGame.getDivision().hasAllowedField( f ) )
					mvLocationList.Items.Add( new FieldListItem( f ) );
			}

			// Setting index 0 raises SelectedIndexChanged, so fieldChanged fills the tree here.
			mvLocationList.SelectedIndex = 0;

			clearStatus();
		}

		private void clearStatus()
		{
			mvTimeSlotStatus.Text = "";
			mvBtnAssign.Enabled = false;
		}

		/// <summary>
		/// Runs on every combo selection change and rebuilds the tree from the chosen field, with
		/// one top-level node per opening.
		/// </summary>
		private void fieldChanged( object sender, EventArgs e )
		{
			Field f = ((FieldListItem)mvLocationList.SelectedItem).getField();
			mvTimeSlotTree.Nodes.Clear();

			foreach( FieldOpening fo in f.getFieldOpenings() )
			{
				mvTimeSlotTree.Nodes.Add( new TimeSlotNode( fo ) );
			}

			// The previously picked node belonged to the old field's tree, so Assign is disabled
			// until a new slot is chosen.
			clearStatus();
		}


		private void timeSlotSelected( object sender, TreeViewEventArgs e)
		{
			mvSelectedNode = (TimeSlotNode)mvTimeSlotTree.SelectedNode;

			mvTimeSlotStatus.Text = mvSelectedNode.getStatus();

			// Only an empty slot enables Assign, so an occupied slot can be inspected but not
			// taken.
			if( mvSelectedNode.isValid() )
			{
				mvBtnAssign.Enabled = true;
			}
			else
			{
				mvBtnAssign.Enabled = false;
			}
		}

		private void Ok_Clicked(object sender, System.EventArgs e)
		{
			// The slot is checked again at click time, so nothing happens unless it is still
			// empty.
			if( mvSelectedNode.isValid() )
			{
				// Rebuilding the division list of games allows the game priorities to update.
				mvSelectedGame.getDivision().getGames();

				// Assign the game to the desired time slot.
				mvSelectedGame.setTimeSlot( mvSelectedNode.getTimeSlot() );

				// the league needs updating
				Global.ivLeague.setDirty(true);

				// Disable the moveability because you want this game to stay where it was placed.
				mvSelectedGame.Moveable = false;

				// Close the form
				Close();
			}
		}

		private void cancelBtnClicked(object sender, System.EventArgs e)
		{
			// Closes without changing the game or the league.
			Close();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mvLabel = new System.Windows.Forms.Label();
			this.mvLocationList = new System.Windows.Forms.ComboBox();
			this.mvLocationLabel = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.mvBtnAssign = new System.Windows.Forms.Button();
			this.mvTimeSlotTree = new System.Windows.Forms.TreeView();
			this.label1 = new System.Windows.Forms.Label();
			this.mvTimeSlotStatus = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// MatchupLabel
			// 
			this.mvLabel.AutoSize = true;
			this.mvLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.mvLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.mvLabel.Location = new System.Drawing.Point(70, 49);
			this.mvLabel.Name = "MatchupLabel";
			this.mvLabel.Size = new System.Drawing.Size(143, 26);
			this.mvLabel.TabIndex = 0;
			this.mvLabel.Text = "Home vs. Away";
			this.mvLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// LocationList
			// 
			this.mvLocationList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mvLocationList.FormattingEnabled = true;
			this.mvLocationList.Location = new System.Drawing.Point(41, 106);
			this.mvLocationList.Name = "LocationList";
			this.mvLocationList.Size = new System.Drawing.Size(201, 21);
			this.mvLocationList.TabIndex = 1;
			this.mvLocationList.SelectedIndexChanged += new System.EventHandler(this.fieldChanged);
			// 
			// LocationLabel
			// 
			this.mvLocationLabel.AutoSize = true;
			this.mvLocationLabel.Location = new System.Drawing.Point(117, 87);
			this.mvLocationLabel.Name = "LocationLabel";
			this.mvLocationLabel.Size = new System.Drawing.Size(48, 13);
			this.mvLocationLabel.TabIndex = 3;
			this.mvLocationLabel.Text = "Location";
			// 
			// CloseButton
			// 
			this.btnCancel.Location = new System.Drawing.Point(37, 413);
			this.btnCancel.Name = "CloseButton";
			this.btnCancel.Size = new System.Drawing.Size(81, 24);
			this.btnCancel.TabIndex = 31;
			this.btnCancel.Text = "Close";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.cancelBtnClicked);
			// 
			// AssignButton
			// 
			this.mvBtnAssign.Location = new System.Drawing.Point(168, 413);
			this.mvBtnAssign.Name = "AssignButton";
			this.mvBtnAssign.Size = new System.Drawing.Size(81, 24);
			this.mvBtnAssign.TabIndex = 30;
			this.mvBtnAssign.Text = "Assign";
			this.mvBtnAssign.UseVisualStyleBackColor = true;
			this.mvBtnAssign.Click += new System.EventHandler(this.Ok_Clicked);
			// 
			// FieldOpeningTree
			// 
			this.mvTimeSlotTree.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.mvTimeSlotTree.Location = new System.Drawing.Point(41, 158);
			this.mvTimeSlotTree.Name = "FieldOpeningTree";
			this.mvTimeSlotTree.Size = new System.Drawing.Size(201, 159);
			this.mvTimeSlotTree.TabIndex = 32;
			this.mvTimeSlotTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.timeSlotSelected);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(101, 139);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(81, 13);
			this.label1.TabIndex = 33;
			this.label1.Text = "Available Times";
			// 
			// TimeSlotStatus
			// 
			this.mvTimeSlotStatus.BackColor = System.Drawing.SystemColors.Control;
			this.mvTimeSlotStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.mvTimeSlotStatus.Location = new System.Drawing.Point(41, 347);
			this.mvTimeSlotStatus.Multiline = true;
			this.mvTimeSlotStatus.Name = "TimeSlotStatus";
			this.mvTimeSlotStatus.ReadOnly = true;
			this.mvTimeSlotStatus.Size = new System.Drawing.Size(201, 49);
			this.mvTimeSlotStatus.TabIndex = 35;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(123, 328);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(37, 13);
			this.label2.TabIndex = 36;
			this.label2.Text = "Status";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(33, 19);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(216, 20);
			this.label3.TabIndex = 37;
			this.label3.Text = "Select A Time For This Game";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// ManualAssignmentDetail
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(282, 458);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.mvTimeSlotStatus);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.mvTimeSlotTree);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.mvBtnAssign);
			this.Controls.Add(this.mvLocationLabel);
			this.Controls.Add(this.mvLocationList);
			this.Controls.Add(this.mvLabel);
			this.Name = "ManualAssignmentDetail";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Manual Assignment Detail";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}

/*
 * Lets the user pick, for each team of one division, which of the division's allowed fields are
 * its travel fields (the far fields a far-travel double header is played at). It works as
 * HomeFields does for home fields: setDivision fills the team list and a checked list whose rows
 * follow getAllowedFields order, so a row index doubles as a field index. Choosing a team loads its
 * travel fields into the checks; checking a row by hand adds or removes that field on myTeam and
 * marks the division, and with it the league, dirty. The doingBatch flag makes the ItemCheck
 * handler ignore checks set by code while a whole list is rewritten.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.@field;

namespace leagueScheduler.forms.wizard
{
	/// <summary>
	/// Edits the travel fields of each team of a division.
	/// </summary>
	public class TravelFields : Form
	{
		#region Fields

		private System.ComponentModel.Container components = null;
		private GroupBox SelectedFieldGroupBox;
		private CheckedListBox FieldList;
		private Button ClearAllButton;
		private Button SelectAllButton;
		private ListView TeamList;
		private ColumnHeader TeamTravelFieldsHeader;
		private ColumnHeader TeamNameHeader;
		private ColumnHeader TeamIDHeader;
		private Button DoneButton;
		private Label MainLabel;
		private Label DivisionLabel;
		/// <summary>
		/// Set by setDivision and read by every other method, so setDivision must run before the
		/// form is used.
		/// </summary>
		private Division myDivision;
		/// <summary>
		/// The selected team row (its Tag holds the team) and that team; both change only when a
		/// team row is selected.
		/// </summary>
		private ListViewItem mySelectedTeamItem;
		private Team myTeam;
		/// <summary>
		/// True while code sets many checks at once, so FieldList_ItemCheck leaves the team's field
		/// collection alone.
		/// </summary>
		private bool doingBatch=false;

		#endregion Fields

		#region Public Methods

		///
		/// Builds the controls; setDivision must follow before the form is shown.
		///
		public TravelFields() {
			InitializeComponent();
		}

		///
		/// Sets the Division to be edited
		///
		public void setDivision(Division pDiv) {
			myDivision = pDiv;
			DivisionLabel.Text = myDivision.Name;

			createFieldItems();
			createTeamItems();
		}
		#endregion Public Methods

		#region Private Methods
		//used for dispose
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		///
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		///
		private void InitializeComponent() {
			this.SelectedFieldGroupBox = new System.Windows.Forms.GroupBox();
			this.FieldList = new System.Windows.Forms.CheckedListBox();
			this.ClearAllButton = new System.Windows.Forms.Button();
			this.SelectAllButton = new System.Windows.Forms.Button();
			this.TeamList = new System.Windows.Forms.ListView();
			this.TeamIDHeader = new System.Windows.Forms.ColumnHeader();
			this.TeamNameHeader = new System.Windows.Forms.ColumnHeader();
			this.TeamTravelFieldsHeader = new System.Windows.Forms.ColumnHeader();
			this.MainLabel = new System.Windows.Forms.Label();
			this.DoneButton = new System.Windows.Forms.Button();
			this.DivisionLabel = new System.Windows.Forms.Label();
			this.SelectedFieldGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// SelectedFieldGroupBox
			// 
			this.SelectedFieldGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.SelectedFieldGroupBox.Controls.Add(this.FieldList);
			this.SelectedFieldGroupBox.Controls.Add(this.ClearAllButton);
			this.SelectedFieldGroupBox.Controls.Add(this.SelectAllButton);
			this.SelectedFieldGroupBox.Location = new System.Drawing.Point(8, 161);
			this.SelectedFieldGroupBox.Name = "SelectedFieldGroupBox";
			this.SelectedFieldGroupBox.Size = new System.Drawing.Size(344, 159);
			this.SelectedFieldGroupBox.TabIndex = 31;
			this.SelectedFieldGroupBox.TabStop = false;
			this.SelectedFieldGroupBox.Text = "Team Name";
			// 
			// FieldList
			// 
			this.FieldList.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.FieldList.CheckOnClick = true;
			this.FieldList.Location = new System.Drawing.Point(8, 16);
			this.FieldList.Name = "FieldList";
			this.FieldList.Size = new System.Drawing.Size(327, 109);
			this.FieldList.TabIndex = 34;
			this.FieldList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.FieldList_ItemCheck);
			// 
			// ClearAllButton
			// 
			this.ClearAllButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.ClearAllButton.Location = new System.Drawing.Point(272, 131);
			this.ClearAllButton.Name = "ClearAllButton";
			this.ClearAllButton.Size = new System.Drawing.Size(64, 24);
			this.ClearAllButton.TabIndex = 31;
			this.ClearAllButton.Text = "Clear All";
			this.ClearAllButton.Click += new System.EventHandler(this.ClearAllButton_Click);
			// 
			// SelectAllButton
			// 
			this.SelectAllButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.SelectAllButton.Location = new System.Drawing.Point(208, 131);
			this.SelectAllButton.Name = "SelectAllButton";
			this.SelectAllButton.Size = new System.Drawing.Size(64, 24);
			this.SelectAllButton.TabIndex = 30;
			this.SelectAllButton.Text = "Select All";
			this.SelectAllButton.Click += new System.EventHandler(this.SelectAllButton_Click);
			// 
			// TeamList
			// 
			this.TeamList.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.TeamList.Columns.Add(this.TeamIDHeader);
			this.TeamList.Columns.Add(this.TeamNameHeader);
			this.TeamList.Columns.Add(this.TeamTravelFieldsHeader);
			this.TeamList.FullRowSelect = true;
			this.TeamList.GridLines = true;
			this.TeamList.HideSelection = false;
			this.TeamList.Location = new System.Drawing.Point(16, 72);
			this.TeamList.MultiSelect = false;
			this.TeamList.Name = "TeamList";
			this.TeamList.Size = new System.Drawing.Size(328, 81);
			this.TeamList.TabIndex = 30;
			this.TeamList.UseCompatibleStateImageBehavior = false;
			this.TeamList.View = System.Windows.Forms.View.Details;
			this.TeamList.SelectedIndexChanged += new System.EventHandler(this.TeamList_SelectedIndexChanged);
			// 
			// TeamIDHeader
			// 
			this.TeamIDHeader.Text = "TeamID";
			this.TeamIDHeader.Width = 0;
			// 
			// TeamNameHeader
			// 
			this.TeamNameHeader.Text = "Team";
			this.TeamNameHeader.Width = 180;
			// 
			// TeamTravelFieldsHeader
			// 
			this.TeamTravelFieldsHeader.Text = "Travel Field ID(s)";
			this.TeamTravelFieldsHeader.Width = 110;
			// 
			// MainLabel
			// 
			this.MainLabel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.MainLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.MainLabel.Location = new System.Drawing.Point(0, 0);
			this.MainLabel.Name = "MainLabel";
			this.MainLabel.Size = new System.Drawing.Size(360, 32);
			this.MainLabel.TabIndex = 29;
			this.MainLabel.Text = "Travel Field Assignments...";
			this.MainLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// DoneButton
			// 
			this.DoneButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.DoneButton.Location = new System.Drawing.Point(267, 327);
			this.DoneButton.Name = "DoneButton";
			this.DoneButton.Size = new System.Drawing.Size(80, 24);
			this.DoneButton.TabIndex = 32;
			this.DoneButton.Text = "Done";
			this.DoneButton.Click += new System.EventHandler(this.DoneButton_Click);
			// 
			// DivisionLabel
			// 
			this.DivisionLabel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.DivisionLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.DivisionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.DivisionLabel.Location = new System.Drawing.Point(16, 43);
			this.DivisionLabel.Name = "DivisionLabel";
			this.DivisionLabel.Size = new System.Drawing.Size(328, 24);
			this.DivisionLabel.TabIndex = 33;
			this.DivisionLabel.Text = "Division Name";
			this.DivisionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TravelFields
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(360, 365);
			this.Controls.Add(this.DivisionLabel);
			this.Controls.Add(this.DoneButton);
			this.Controls.Add(this.SelectedFieldGroupBox);
			this.Controls.Add(this.TeamList);
			this.Controls.Add(this.MainLabel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TravelFields";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Travel Fields";
			this.SelectedFieldGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		///
		/// Lists the allowed fields of myDivision
		///
		private void createFieldItems() {
			FieldList.Items.Clear ();
			// Rows are added in getAllowedFields order, and ItemCheck relies on that order.
			foreach(Field f in myDivision.getAllowedFields()) {
				FieldList.Items.Add ("[" + f.ID + "]  " +  f.Name);
			}
		}

		///
		/// Lists the teams of myDivision, one row per team with the team in its Tag
		///
		private void createTeamItems() {
			ListViewItem t;

			TeamList.Items.Clear ();
			foreach(Team x in myDivision.getTeamCollection()) {
				t = new ListViewItem(x.getID().ToString());
				t.SubItems.Add(x.Name);
				t.SubItems.Add(getTravelFieldIDs(x));
				t.Tag = x;
				TeamList.Items.Add (t);
			}

			//pop up to the top
			if(TeamList.Items.Count > 0) {
				TeamList.Items[0].Selected = true;
			}
		}

		/// <summary>
		/// Joins the travel field IDs with commas, as Team.HomeFieldIDsString does for home fields:
		/// fields 3 and 7 give "3,7", and no fields give an empty string.
		/// </summary>
		private string getTravelFieldIDs(Team pTeam) {
			string rString = "";
			foreach(Field f in pTeam.getTravelFields()) {
				if(rString.Length > 0) {
					rString += ",";
				}
				rString += f.ID;
			}
			return rString;
		}

		///
		/// Sets up the check boxes (for a new team)
		///
		private void loadTeamFields() {
			int i=0;

			doingBatch = true;
			for(i=0;i<FieldList.Items.Count;i++) {
				// Contains compares fields by ID (Field.Equals), as HomeFields does.
				FieldList.SetItemChecked(i,myTeam.getTravelFields().Contains(myDivision.getAllowedFields()[i]));
			}
			doingBatch = false;
		}

		/// <summary>
		/// Rewrites the selected team's row so its field column reflects the edited travel fields.
		/// </summary>
		private void updateTeamItem() {
			mySelectedTeamItem.SubItems[2].Text = getTravelFieldIDs(myTeam);
			TeamList.Refresh();
		}
		#endregion Private Methods

		private void TeamList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Changing a single selection first clears the old one, which fires this handler with
			// nothing selected; that pass is skipped.
			if(TeamList.SelectedItems.Count > 0) {
				mySelectedTeamItem = TeamList.SelectedItems[0];
				myTeam = (Team) mySelectedTeamItem.Tag;

				SelectedFieldGroupBox.Text = "Travel fields for " + myTeam.Name;
				loadTeamFields();
			}
		}

		private void FieldList_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			Field myField;

			// ItemCheck fires before the check changes, so e.NewValue gives the new state.
			if(!doingBatch && myTeam != null) {
				myField = (Field) myDivision.getAllowedFields()[e.Index];

				//remove/add the field
				if(e.NewValue == CheckState.Checked) {
					if(!myTeam.getTravelFields().Contains(myField)) {
						myTeam.getTravelFields().Add(myField);
					}
				} else {
					myTeam.getTravelFields().Remove(myField);
				}
				myDivision.setDirty(true);

				updateTeamItem();
			}
		}

		private void SelectAllButton_Click(object sender, System.EventArgs e)
		{
			int i=0;

			if(myTeam != null) {
				doingBatch = true;
				for(i=0;i<FieldList.Items.Count;i++) {
					FieldList.SetItemChecked(i,true);
				}
				doingBatch = false;

				//add all fields to collection
				myTeam.getTravelFields().Clear();
				foreach(Field f in myDivision.getAllowedFields()) {
					myTeam.getTravelFields().Add(f);
				}

				updateTeamItem();
				myDivision.setDirty(true);
			}
		}

		private void ClearAllButton_Click(object sender, System.EventArgs e)
		{
			int i=0;

			if(myTeam != null) {
				doingBatch = true;
				for(i=0;i<FieldList.Items.Count;i++) {
					FieldList.SetItemChecked(i,false);
				}
				doingBatch = false;

				//remove all fields from collection
				myTeam.getTravelFields().Clear();

				updateTeamItem();
				myDivision.setDirty(true);
			}
		}

		private void DoneButton_Click(object sender, System.EventArgs e)
		{
			this.Close ();
		}
	}
}

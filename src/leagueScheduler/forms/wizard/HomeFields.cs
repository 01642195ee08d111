/*
 * Lets the user pick, for each team of one division, which of the division's allowed fields are
 * its home fields. setDivision fills the team list and a checked list whose rows follow
 * getAllowedFields order, so a row index doubles as a field index in the check handler and in
 * getAllowedFieldIndex. Choosing a team loads its home fields into the checks. Checking a row by
 * hand adds or removes that field on myTeam and marks the division dirty. The doingBatch flag
 * makes the ItemCheck handler ignore checks set by code while a whole list is rewritten.
 * TravelFields is this dialog for the teams' travel fields, through getTeamFields.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.@field;
using leagueScheduler.classes.utility.listViewItems;

namespace leagueScheduler.forms.wizard
{
	/// <summary>
	/// Summary description for HomeFields.
	/// </summary>
	public class HomeFields : Form
	{
		#region Fields

		private System.ComponentModel.Container components = null;
		private GroupBox SelectedFieldGroupBox;
		private CheckedListBox FieldList;
		private Button ClearAllButton;
		private Button SelectAllButton;
		private ListView TeamList;
		protected ColumnHeader TeamHomeFieldCntHeader;
		private ColumnHeader TeamNameHeader;
		private ColumnHeader TeamIDHeader;
		private Button DoneButton;
		/// <summary>
		/// Set by setDivision and read by every other method, so setDivision must run before the
		/// form is used.
		/// </summary>
		private Division myDivision;
		private Team myTeam;
		/// <summary>
		/// The selected team row and its team; both change only when a team row is selected.
		/// </summary>
		private TeamFieldCntListItem mySelectedTeamItem;
		private Button ToggleCheckButton;
		protected Label MainLabel;
		private Label DivisionLabel;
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
		public HomeFields() {
			InitializeComponent();
		}

		///
		/// Sets the Division to be edited
		///
		public void setDivision(Division pDiv) {
			myDivision = pDiv;
			DivisionLabel.Text = myDivision.Name;

			createTeamItems();
			createFieldItems();
		}
		#endregion Public Methods

		/// <summary>
		/// The list of a team's fields that the dialog edits: its home fields. TravelFields edits
		/// the travel fields instead.
		/// </summary>
		protected virtual ArrayList getTeamFields(Team pTeam) {
			return pTeam.getHomeFields();
		}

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
			this.ToggleCheckButton = new System.Windows.Forms.Button();
			this.FieldList = new System.Windows.Forms.CheckedListBox();
			this.ClearAllButton = new System.Windows.Forms.Button();
			this.SelectAllButton = new System.Windows.Forms.Button();
			this.TeamList = new System.Windows.Forms.ListView();
			this.TeamIDHeader = new System.Windows.Forms.ColumnHeader();
			this.TeamNameHeader = new System.Windows.Forms.ColumnHeader();
			this.TeamHomeFieldCntHeader = new System.Windows.Forms.ColumnHeader();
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
			this.SelectedFieldGroupBox.Controls.Add(this.ToggleCheckButton);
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
			// ToggleCheckButton
			// 
			this.ToggleCheckButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.ToggleCheckButton.Location = new System.Drawing.Point(8, 131);
			this.ToggleCheckButton.Name = "ToggleCheckButton";
			this.ToggleCheckButton.Size = new System.Drawing.Size(64, 24);
			this.ToggleCheckButton.TabIndex = 36;
			this.ToggleCheckButton.Text = "Select";
			this.ToggleCheckButton.Click += new System.EventHandler(this.ToggleCheckButton_Click);
			// 
			// FieldList
			// 
			this.FieldList.Anchor = (System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.FieldList.Location = new System.Drawing.Point(8, 16);
			this.FieldList.Name = "FieldList";
			this.FieldList.Size = new System.Drawing.Size(327, 109);
			this.FieldList.TabIndex = 34;
			this.FieldList.SelectedIndexChanged += new System.EventHandler(this.FieldList_SelectedIndexChanged);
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
			this.TeamList.Columns.Add(this.TeamHomeFieldCntHeader);
			this.TeamList.FullRowSelect = true;
			this.TeamList.GridLines = true;
			this.TeamList.HideSelection = false;
			this.TeamList.Location = new System.Drawing.Point(16, 65);
			this.TeamList.MultiSelect = false;
			this.TeamList.Name = "TeamList";
			this.TeamList.Size = new System.Drawing.Size(328, 88);
			this.TeamList.TabIndex = 30;
			this.TeamList.UseCompatibleStateImageBehavior = false;
			this.TeamList.View = System.Windows.Forms.View.Details;
			this.TeamList.SelectedIndexChanged += new System.EventHandler(this.TeamList_SelectedIndexChanged);
			// 
			// TeamIDHeader
			// 
			this.TeamIDHeader.Text = "DivisionID";
			this.TeamIDHeader.Width = 0;
			// 
			// TeamNameHeader
			// 
			this.TeamNameHeader.Text = "Team";
			this.TeamNameHeader.Width = 180;
			// 
			// TeamHomeFieldCntHeader
			// 
			this.TeamHomeFieldCntHeader.Text = "Home Field ID(s)";
			this.TeamHomeFieldCntHeader.Width = 110;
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
			this.MainLabel.Text = "Home Field Assignments...";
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
			// HomeFields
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
			this.Name = "HomeFields";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Home Fields";
			this.Load += new System.EventHandler(this.HomeFields_Load);
			this.SelectedFieldGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		///
		/// Sets up the check boxes (for a new team);
		///
		private void loadTeamFields() {
			int i=0;

			FieldList.Enabled = false;
			// Without this flag, unchecking would remove each field from the team. The loop below
			// would then add fields back while enumerating that same collection.
			doingBatch = true;

			//unselect all items
			for(i=0;i<FieldList.Items.Count;i++) {
				FieldList.SetItemChecked(i,false);
			}

			//select the fields already there
			foreach(Field f in getTeamFields(myTeam)) {
				// Rows match allowed fields by position, so a field's position in getAllowedFields
				// is its row.
				FieldList.SetItemChecked(getAllowedFieldIndex(f),true);
			}
			setButtonText();
			doingBatch = false;
			FieldList.Enabled = true;
		}

		///
		/// Lists the allowed fields of myDivision
		///
		private void createFieldItems() {
			int i=0;
			Field f;

			FieldList.Items.Clear ();
			// Rows are added in getAllowedFields order, and ItemCheck relies on that order.
			for(i=0;i<myDivision.getAllowedFields().Count;i++) {
				f = (Field) myDivision.getAllowedFields()[i];
				FieldList.Items.Add ("[" + f.ID + "]  " +  f.Name);
			}
		}



		/// <summary>
		/// Finds a field's position in getAllowedFields by ID, not by reference. With allowed IDs
		/// 3, 7, 9, ID 7 gives 1; with no match the loop runs out and Count, here 3, is returned.
		/// </summary>
		private int getAllowedFieldIndex(Field pField) {
			Field f;
			int i=0;
			bool found=false;


			while(i<myDivision.getAllowedFields().Count && !found) {
				f = (Field) myDivision.getAllowedFields()[i];
				if(f.ID == pField.ID) {
					found=true;
				} else {
					i++;
				}
			}

			return i;
		}

		/// <summary>
		/// Rebuilds the selected team's row so its count column reflects the edited home fields; a
		/// team row must be selected.
		/// </summary>
		private void updateTeamCount() {
			mySelectedTeamItem.update ();
			TeamList.Refresh();
		}
		#endregion Private Methods

		private void TeamList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Changing a single selection first clears the old one, which fires this handler with
			// nothing selected; that pass is skipped.
			if(TeamList.SelectedItems.Count > 0) {
				mySelectedTeamItem = (TeamFieldCntListItem) TeamList.SelectedItems[0];
				myTeam = mySelectedTeamItem.getTeam();
				
				SelectedFieldGroupBox.Text = "Fields for " + myTeam.Name;
				loadTeamFields();
			}
		}

		///
		/// Lists the teams of myDivision
		///
		private void createTeamItems() {
			// Expects at least one team, since the first row is selected after the list is filled.
			TeamFieldCntListItem t;

			TeamList.Items.Clear ();
			foreach(Team x in myDivision.getTeamCollection()) {
				t = new TeamFieldCntListItem(x, getTeamFields(x));
				TeamList.Items.Add (t);
			}
			
			//pop up to the top
			TeamList.Items[0].Selected = true;
		}

		private void FieldList_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			Field myField;

			// ItemCheck fires before the check changes, so e.NewValue, not GetItemChecked, gives
			// the new state.
			if(!doingBatch) {
				myField = (Field) myDivision.getAllowedFields()[e.Index];

				//remove/add the field
				if(e.NewValue == CheckState.Checked) {
					getTeamFields(myTeam).Add(myField);
				} else {
					getTeamFields(myTeam).Remove(myField);
				}
				myDivision.setDirty(true);
				// Game settings are marked changed here only when double headers are on; Select
				// All and Clear All mark them regardless.
				if(myDivision.getGameSettings().getDoDoubleHeaders()) {
					myDivision.getGameSettings().setDirty(true);
				}
				// Uses the overload that takes the new state, because the list still reports the
				// old one at this point.
				setButtonText(e.Index,e.NewValue);

				updateTeamCount();
			}
		}

		private void SelectAllButton_Click(object sender, System.EventArgs e)
		{
			int i=0;

			doingBatch = true;
			FieldList.Enabled = false;

			//select all items
			for(i=0;i<FieldList.Items.Count;i++) {
				FieldList.SetItemChecked(i,true);
			}

			//add all fields to collection
			getTeamFields(myTeam).Clear();
			foreach(Field f in myDivision.getAllowedFields()) {
				getTeamFields(myTeam).Add(f);
			}

			updateTeamCount();
			FieldList.Enabled = true;
			setButtonText();

			doingBatch=false;
			myDivision.setDirty(true);
			myDivision.getGameSettings().setDirty(true);
		}

		private void ClearAllButton_Click(object sender, System.EventArgs e)
		{
			int i=0;

			doingBatch = true;
			FieldList.Enabled = false;

			//unselect all items
			for(i=0;i<FieldList.Items.Count;i++) {
				FieldList.SetItemChecked(i,false);
			}

			//remove all fields from collection
			getTeamFields(myTeam).Clear();

			updateTeamCount();
			FieldList.Enabled = true;
			setButtonText();

			doingBatch = false;
			myDivision.setDirty(true);
			myDivision.getGameSettings().setDirty(true);
		}



		private void DoneButton_Click(object sender, System.EventArgs e)
		{
			this.Close ();
		}

		private void FieldList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			setButtonText();
		}

		private void setButtonText(int pIndex, System.Windows.Forms.CheckState pCheckState) {
			if(pIndex >= 0) {
				ToggleCheckButton.Enabled = true;
				if(pCheckState == CheckState.Checked) {
					ToggleCheckButton.Text = "Deselect";
				} else {
					ToggleCheckButton.Text = "Select";
				}
			} else {
				ToggleCheckButton.Enabled = false;
			}
		}

		private void setButtonText() {
			// Reads the selected row's current check; with no row selected the button is disabled.
			if(FieldList.SelectedIndex >= 0) {
				ToggleCheckButton.Enabled = true;
				if(FieldList.GetItemChecked(FieldList.SelectedIndex)) {
					ToggleCheckButton.Text = "Deselect";
				} else {
					ToggleCheckButton.Text = "Select";
				}
			} else {
				ToggleCheckButton.Enabled = false;
			}
		}

		private void ToggleCheckButton_Click(object sender, System.EventArgs e)
		{
			if(FieldList.SelectedIndex >= 0) {
				if(FieldList.GetItemChecked(FieldList.SelectedIndex)) {
					// SetItemChecked raises ItemCheck while doingBatch is false, so that handler
					// updates the team's fields and the dirty flags.
					FieldList.SetItemChecked(FieldList.SelectedIndex,false);
					ToggleCheckButton.Text = "Select";
				} else {
					FieldList.SetItemChecked(FieldList.SelectedIndex,true);
					ToggleCheckButton.Text = "Deselect";
				}
			}
		}

		private void HomeFields_Load(object sender, System.EventArgs e)
		{
		}

	}
}

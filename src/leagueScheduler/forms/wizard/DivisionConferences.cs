/*
 * Wizard step that lists only the divisions using conferences, and shows the conferences of the
 * selected division with New, Edit, Remove and Crossplay actions. Each action opens a dialog, then
 * refreshes both lists. Selecting a division row sets selectedDivision and refills the conference
 * list. That list selects its first row, which sets selectedConferenceItem, so the action buttons
 * depend on this chain of selection events. setFormResult must be called before shouldShow or any
 * button, because they all report through that object. Next accepts only after every conferencing
 * division passes validation; Back and Exit cancel.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

using leagueScheduler.classes.league;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.utility;
using leagueScheduler.classes.utility.listViewItems;
using leagueScheduler.classes;


namespace leagueScheduler.forms.wizard
{
	/// <summary>
	/// Summary description for DivisionConference.
	/// </summary>
	public class DivisionConferences : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView listView_Divisions;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button button_NextButton;
		private System.Windows.Forms.Button button_BackButton;
		private System.Windows.Forms.GroupBox groupBox_DivisionConferences;
		private System.Windows.Forms.ListView listView_Conferences;
		private System.Windows.Forms.ColumnHeader column_Conferences_ConferenceID;
		private System.Windows.Forms.ColumnHeader column_Conferences_ConferenceName;
		private System.Windows.Forms.ColumnHeader column_Conferences_ConferenceTeams;
		
		/// <summary>
		/// Outcome object from setFormResult: accept moves the wizard forward, cancel goes back or
		/// quits.
		/// </summary>
		private leagueScheduler.classes.utility.FormResult formResult;
		private System.Windows.Forms.ColumnHeader columnHeaderDivisionText;
		private System.Windows.Forms.Button button_NewButton;
		private System.Windows.Forms.Button button_EditButton;
		private System.Windows.Forms.Button button_RemoveButton;
		/// <summary>
		/// Set when a division row is selected; the conference list, New and Remove all read it.
		/// </summary>
		private leagueScheduler.classes.league.division.Division selectedDivision;
		private DivisionConferenceCntListItem selectedItem;
		/// <summary>
		/// Set whenever a conference row becomes selected; Edit, Remove and Crossplay act on its
		/// conference.
		/// </summary>
		private ConferenceTeamsListItem selectedConferenceItem;
		private System.Windows.Forms.ColumnHeader column_Divisions_DivisionName;
		private System.Windows.Forms.ColumnHeader column_Divisions_Conferences;
		private System.Windows.Forms.ColumnHeader column_ConferenceID;
		private System.Windows.Forms.Button button_CrossplayButton;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuItem_File;
		private System.Windows.Forms.MenuItem menuItem_Save;
		private System.Windows.Forms.MenuItem menuItem_SaveAs;
		private System.Windows.Forms.MenuItem menuItem21;
		private System.Windows.Forms.MenuItem menuItem_Exit;
		private System.Windows.Forms.MenuItem menuItem_Help;
		private System.Windows.Forms.MenuItem menuItem_HelpHelp;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem_About;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DivisionConferences()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The components container owns the main menu, so disposing it releases the menu before
		/// the base form disposes its controls.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.listView_Divisions = new System.Windows.Forms.ListView();
			this.columnHeaderDivisionText = new System.Windows.Forms.ColumnHeader();
			this.column_Divisions_DivisionName = new System.Windows.Forms.ColumnHeader();
			this.column_Divisions_Conferences = new System.Windows.Forms.ColumnHeader();
			this.label1 = new System.Windows.Forms.Label();
			this.button_NextButton = new System.Windows.Forms.Button();
			this.button_BackButton = new System.Windows.Forms.Button();
			this.groupBox_DivisionConferences = new System.Windows.Forms.GroupBox();
			this.button_CrossplayButton = new System.Windows.Forms.Button();
			this.button_RemoveButton = new System.Windows.Forms.Button();
			this.button_EditButton = new System.Windows.Forms.Button();
			this.button_NewButton = new System.Windows.Forms.Button();
			this.listView_Conferences = new System.Windows.Forms.ListView();
			this.column_ConferenceID = new System.Windows.Forms.ColumnHeader();
			this.column_Conferences_ConferenceName = new System.Windows.Forms.ColumnHeader();
			this.column_Conferences_ConferenceTeams = new System.Windows.Forms.ColumnHeader();
			this.mainMenu = new System.Windows.Forms.MainMenu(this.components);
			this.menuItem_File = new System.Windows.Forms.MenuItem();
			this.menuItem_Save = new System.Windows.Forms.MenuItem();
			this.menuItem_SaveAs = new System.Windows.Forms.MenuItem();
			this.menuItem21 = new System.Windows.Forms.MenuItem();
			this.menuItem_Exit = new System.Windows.Forms.MenuItem();
			this.menuItem_Help = new System.Windows.Forms.MenuItem();
			this.menuItem_HelpHelp = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem_About = new System.Windows.Forms.MenuItem();
			this.groupBox_DivisionConferences.SuspendLayout();
			this.SuspendLayout();
			// 
			// listView_Divisions
			// 
			this.listView_Divisions.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.listView_Divisions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								 this.columnHeaderDivisionText,
																								 this.column_Divisions_DivisionName,
																								 this.column_Divisions_Conferences});
			this.listView_Divisions.FullRowSelect = true;
			this.listView_Divisions.GridLines = true;
			this.listView_Divisions.HideSelection = false;
			this.listView_Divisions.Location = new System.Drawing.Point(8, 45);
			this.listView_Divisions.MultiSelect = false;
			this.listView_Divisions.Name = "DivisionList";
			this.listView_Divisions.Size = new System.Drawing.Size(384, 88);
			this.listView_Divisions.TabIndex = 31;
			this.listView_Divisions.UseCompatibleStateImageBehavior = false;
			this.listView_Divisions.View = System.Windows.Forms.View.Details;
			this.listView_Divisions.SelectedIndexChanged += new System.EventHandler(this.listView_Divisions_SelectedIndexChanged);
			// 
			// columnHeaderDivisionText
			// 
			this.columnHeaderDivisionText.Text = "DivisionID";
			this.columnHeaderDivisionText.Width = 0;
			// 
			// column_Divisions_DivisionName
			// 
			this.column_Divisions_DivisionName.Text = "Division";
			this.column_Divisions_DivisionName.Width = 180;
			// 
			// column_Divisions_Conferences
			// 
			this.column_Divisions_Conferences.Text = "Conferences";
			this.column_Divisions_Conferences.Width = 160;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(8, 2);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(385, 40);
			this.label1.TabIndex = 30;
			this.label1.Text = "Set Up Division Conferences...";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// button_NextButton
			// 
			this.button_NextButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.button_NextButton.Location = new System.Drawing.Point(279, 439);
			this.button_NextButton.Name = "NextButton";
			this.button_NextButton.Size = new System.Drawing.Size(96, 24);
			this.button_NextButton.TabIndex = 29;
			this.button_NextButton.Text = "Next >>";
			this.button_NextButton.Click += new System.EventHandler(this.button_NextButton_Click);
			// 
			// button_BackButton
			// 
			this.button_BackButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.button_BackButton.Location = new System.Drawing.Point(25, 439);
			this.button_BackButton.Name = "BackButton";
			this.button_BackButton.Size = new System.Drawing.Size(96, 24);
			this.button_BackButton.TabIndex = 28;
			this.button_BackButton.Text = "<< Back";
			this.button_BackButton.Click += new System.EventHandler(this.button_BackButton_Click);
			// 
			// groupBox_DivisionConferences
			// 
			this.groupBox_DivisionConferences.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox_DivisionConferences.Controls.Add(this.button_CrossplayButton);
			this.groupBox_DivisionConferences.Controls.Add(this.button_RemoveButton);
			this.groupBox_DivisionConferences.Controls.Add(this.button_EditButton);
			this.groupBox_DivisionConferences.Controls.Add(this.button_NewButton);
			this.groupBox_DivisionConferences.Controls.Add(this.listView_Conferences);
			this.groupBox_DivisionConferences.Location = new System.Drawing.Point(8, 138);
			this.groupBox_DivisionConferences.Name = "DivionGroupBox";
			this.groupBox_DivisionConferences.Size = new System.Drawing.Size(384, 285);
			this.groupBox_DivisionConferences.TabIndex = 32;
			this.groupBox_DivisionConferences.TabStop = false;
			this.groupBox_DivisionConferences.Text = "Division Conferences";
			this.groupBox_DivisionConferences.Enter += new System.EventHandler(this.groupBox_DivisionConferences_Enter);
			// 
			// button_CrossplayButton
			// 
			this.button_CrossplayButton.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.button_CrossplayButton.Location = new System.Drawing.Point(296, 86);
			this.button_CrossplayButton.Name = "CrossplayButton";
			this.button_CrossplayButton.Size = new System.Drawing.Size(80, 26);
			this.button_CrossplayButton.TabIndex = 36;
			this.button_CrossplayButton.Text = "Crossplay...";
			this.button_CrossplayButton.Click += new System.EventHandler(this.button_CrossplayButton_Click);
			// 
			// button_RemoveButton
			// 
			this.button_RemoveButton.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.button_RemoveButton.Location = new System.Drawing.Point(296, 118);
			this.button_RemoveButton.Name = "RemoveButton";
			this.button_RemoveButton.Size = new System.Drawing.Size(80, 24);
			this.button_RemoveButton.TabIndex = 35;
			this.button_RemoveButton.Text = "Remove";
			this.button_RemoveButton.Click += new System.EventHandler(this.button_RemoveButton_Click);
			// 
			// button_EditButton
			// 
			this.button_EditButton.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.button_EditButton.Location = new System.Drawing.Point(296, 56);
			this.button_EditButton.Name = "EditButton";
			this.button_EditButton.Size = new System.Drawing.Size(80, 24);
			this.button_EditButton.TabIndex = 34;
			this.button_EditButton.Text = "Edit";
			this.button_EditButton.Click += new System.EventHandler(this.button_EditButton_Click);
			// 
			// button_NewButton
			// 
			this.button_NewButton.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.button_NewButton.Location = new System.Drawing.Point(296, 24);
			this.button_NewButton.Name = "NewButton";
			this.button_NewButton.Size = new System.Drawing.Size(80, 24);
			this.button_NewButton.TabIndex = 33;
			this.button_NewButton.Text = "New";
			this.button_NewButton.Click += new System.EventHandler(this.button_NewButton_Click);
			// 
			// listView_Conferences
			// 
			this.listView_Conferences.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.listView_Conferences.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																									this.column_ConferenceID,
																									this.column_Conferences_ConferenceName,
																									this.column_Conferences_ConferenceTeams});
			this.listView_Conferences.FullRowSelect = true;
			this.listView_Conferences.GridLines = true;
			this.listView_Conferences.HideSelection = false;
			this.listView_Conferences.Location = new System.Drawing.Point(4, 15);
			this.listView_Conferences.MultiSelect = false;
			this.listView_Conferences.Name = "ConferenceList";
			this.listView_Conferences.Size = new System.Drawing.Size(284, 265);
			this.listView_Conferences.TabIndex = 32;
			this.listView_Conferences.UseCompatibleStateImageBehavior = false;
			this.listView_Conferences.View = System.Windows.Forms.View.Details;
			this.listView_Conferences.SelectedIndexChanged += new System.EventHandler(this.listView_Conferences_SelectedIndexChanged);
			// 
			// column_ConferenceID
			// 
			this.column_ConferenceID.Text = "DivisionID";
			this.column_ConferenceID.Width = 0;
			// 
			// column_Conferences_ConferenceName
			// 
			this.column_Conferences_ConferenceName.Text = "Conference";
			this.column_Conferences_ConferenceName.Width = 150;
			// 
			// column_Conferences_ConferenceTeams
			// 
			this.column_Conferences_ConferenceTeams.Text = "Teams";
			this.column_Conferences_ConferenceTeams.Width = 100;
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem_File,
																					  this.menuItem_Help});
			// 
			// menuItem_File
			// 
			this.menuItem_File.Index = 0;
			this.menuItem_File.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItem_Save,
																						  this.menuItem_SaveAs,
																						  this.menuItem21,
																						  this.menuItem_Exit});
			this.menuItem_File.Text = "File";
			// 
			// menuItem_Save
			// 
			this.menuItem_Save.Index = 0;
			this.menuItem_Save.Text = "Save";
			this.menuItem_Save.Click += new System.EventHandler(this.menuItem_Save_Click);
			// 
			// menuItem_SaveAs
			// 
			this.menuItem_SaveAs.Index = 1;
			this.menuItem_SaveAs.Text = "Save As...";
			this.menuItem_SaveAs.Click += new System.EventHandler(this.menuItem_SaveAs_Click);
			// 
			// menuItem21
			// 
			this.menuItem21.Index = 2;
			this.menuItem21.Text = "-";
			// 
			// menuItem_Exit
			// 
			this.menuItem_Exit.Index = 3;
			this.menuItem_Exit.Text = "Exit";
			this.menuItem_Exit.Click += new System.EventHandler(this.menuItem_Exit_Click);
			// 
			// menuItem_Help
			// 
			this.menuItem_Help.Index = 1;
			this.menuItem_Help.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItem_HelpHelp,
																						  this.menuItem4,
																						  this.menuItem_About});
			this.menuItem_Help.Text = "Help";
			// 
			// menuItem_HelpHelp
			// 
			this.menuItem_HelpHelp.Index = 0;
			this.menuItem_HelpHelp.Text = "Help";
			this.menuItem_HelpHelp.Click += new System.EventHandler(this.menuItem_HelpHelp_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 1;
			this.menuItem4.Text = "-";
			// 
			// menuItem_About
			// 
			this.menuItem_About.Index = 2;
			this.menuItem_About.Text = "About";
			this.menuItem_About.Click += new System.EventHandler(this.menuItem_About_Click);
			// 
			// DivisionConferences
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(400, 514);
			this.ControlBox = false;
			this.Controls.Add(this.groupBox_DivisionConferences);
			this.Controls.Add(this.listView_Divisions);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.button_NextButton);
			this.Controls.Add(this.button_BackButton);
			this.Menu = this.mainMenu;
			this.Name = "DivisionConferences";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Division Conferences";
			this.Load += new System.EventHandler(this.DivisionConferences_Load);
			this.groupBox_DivisionConferences.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Filling the division list selects its first row, which fires SelectedIndexChanged and so
		/// fills the conference list as well.
		/// </summary>
		private void DivisionConferences_Load(object sender, System.EventArgs e)
		{
			populateDivisionList();
		}

		public void setFormResult(FormResult pResult)
		{
			this.formResult = pResult;
		}

		/// <summary>
		/// Returns true at the first division that uses conferences. When none does, it marks the
		/// step accepted so the wizard can pass it without showing the form.
		/// </summary>
		public bool shouldShow()
		{
			foreach (leagueScheduler.classes.league.division.Division division in Global.ivLeague.getDivisions())
			{
				if (division.usesConferences())
				{
					return true;
				}
			}
			this.formResult.doAccept();
			return false;
		}
      
		/// <summary>
		/// On failure, checkDivisionSettings has already shown the message and selected a failing
		/// division, so the form stays open.
		/// </summary>
		private void button_NextButton_Click(object sender, System.EventArgs e)
		{
			if (checkDivisionSettings())
			{
				this.formResult.doAccept();
				this.Close();
			}
		}

		private void button_BackButton_Click(object sender, System.EventArgs e)
		{
			this.formResult.doCancel();
			this.Close();
		}

		/// <summary>
		/// Every conferencing division is checked, and all failures are listed in one message box.
		/// For example, if A and B fail, the message lists " -A" and " -B" and A is selected so its
		/// conferences show. Returns true only when nothing failed.
		/// </summary>
		private bool checkDivisionSettings()
		{
			ArrayList badDivisions = new ArrayList();
			string errMsg = "";
			foreach (leagueScheduler.classes.league.division.Division division in Global.ivLeague.getDivisions())
			{
				if (division.usesConferences())
				{
					if (!checkDivision(division))
					{
						badDivisions.Add(division);
					}
				}
			}
			if (badDivisions.Count > 0)
			{
				errMsg = "You must finish setting up conferences for the following divisions:";
				errMsg += "\n\n";
				foreach (leagueScheduler.classes.league.division.Division badDivision in badDivisions)
				{
					errMsg += " -" + badDivision.Name + "\n";
				}
				MessageBox.Show(errMsg,
					"Incomplete settings");
				selectDivision((leagueScheduler.classes.league.division.Division) badDivisions[0]);
			}
			return (badDivisions.Count == 0);
		}

		private bool checkDivision(leagueScheduler.classes.league.division.Division pDivision)
		{
			// Crossplay is only offered with three or more conferences, so below that count each
			// conference's no-crossplay list is cleared before the checks run.
			if (pDivision.getConferences().Count < 3)
			{
				foreach (leagueScheduler.classes.league.division.Conference conference in pDivision.getConferences())
				{
					conference.getNoCrossplayList().Clear();
				}
			}
			// Any team not placed in a conference fails the whole division.
			if (pDivision.getConferences().getUnassignedTeams().Count > 0)
			{
				return false;
			}
			foreach (leagueScheduler.classes.league.division.Conference conference in pDivision.getConferences())
			{
				// An interleague conference needs at least one team; a regular conference needs at
				// least two.
				if (conference.isInterleague() && conference.getTeams().Count <= 0)
				{
					return false;
				}
				if (!conference.isInterleague() && conference.getTeams().Count <= 1)
				{
					return false;
				}
				// No conference may hold all of the division's teams. With 6 teams, a conference
				// of 6 fails because 6 > 5, while 5 passes.
				if (conference.getTeams().Count > pDivision.getTeamCollection().Count - 1)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Rows are matched by Equals on the division. Selecting a row fires SelectedIndexChanged,
		/// which refreshes the conference pane.
		/// </summary>
		private void selectDivision(leagueScheduler.classes.league.division.Division pDivision)
		{
			foreach (leagueScheduler.classes.utility.listViewItems.DivisionConferenceCntListItem item in this.listView_Divisions.Items)
			{
				if (item.getDivision().Equals(pDivision))
				{
					item.Selected = true;
				}
			}

		}

		/// <summary>
		/// Rows are matched by conference ID. Selecting a row updates selectedConferenceItem
		/// through the selection event.
		/// </summary>
		private void selectConference(leagueScheduler.classes.league.division.Conference pConference)
		{
			foreach (leagueScheduler.classes.utility.listViewItems.ConferenceTeamsListItem item in this.listView_Conferences.Items)
			{
				if (item.getConference().getID() == pConference.getID())
				{
					item.Selected = true;
				}
			}

		}

		//refresh the values displayed in the division listview
		private void updateSelectedDivision()
		{
			// Must follow any change to the selected division's conferences, or its Conferences
			// column shows old values.
			this.selectedItem.update();
			this.listView_Divisions.Refresh();
		}
		//refresh the values displayed in the conference list
		private void updateSelectedConference()
		{
			this.selectedConferenceItem.update();
			this.listView_Conferences.Refresh();
		}

		/// <summary>
		/// Only divisions that use conferences get a row. When there are none, nothing is selected
		/// and selectedDivision stays null.
		/// </summary>
		private void populateDivisionList()
		{
			DivisionConferenceCntListItem item;
			DivisionConferenceCntListItem firstItem = null;

			// Cleared first so that a reload never duplicates rows.
			this.listView_Divisions.Items.Clear();
			// Now fill in the divisions
			foreach (leagueScheduler.classes.league.division.Division division in Global.ivLeague.getDivisions())
			{
				if (division.usesConferences())
				{
					item = new DivisionConferenceCntListItem(division);
					if (firstItem == null)
					{
						firstItem = item;
					}
					this.listView_Divisions.Items.Add(item);
				}
			}
			if (firstItem != null)
			{
				firstItem.Selected = true;
			}
		}

		/// <summary>
		/// Rebuilds the rows for selectedDivision. Selecting the first row enables Edit and Remove
		/// through the selection event.
		/// </summary>
		private void populateConferenceList()
		{
			ConferenceTeamsListItem item;
			ConferenceTeamsListItem firstItem = null;

			this.listView_Conferences.Items.Clear();
			// Now fill in the conferences
			foreach (leagueScheduler.classes.league.division.Conference conference in this.selectedDivision.getConferences())
			{
				item = new ConferenceTeamsListItem(conference);
				if (firstItem == null)
				{
					firstItem = item;
				}
				this.listView_Conferences.Items.Add(item);
			}
			if (firstItem != null)
			{
				firstItem.Selected = true;
				// The three-conference threshold matches the one checkDivision uses when it clears
				// no-crossplay lists.
				if (this.selectedDivision.getConferences().Count >= 3)
				{
					this.button_CrossplayButton.Enabled = true;
				}
				else
				{
					this.button_CrossplayButton.Enabled = false;
				}
			}
			else
			{
				// With no conferences there is nothing to edit, remove or set crossplay for; New
				// stays enabled.
				this.button_EditButton.Enabled = false;
				this.button_RemoveButton.Enabled = false;
				this.button_CrossplayButton.Enabled = false;
			}
		}

		/// <summary>
		/// An empty selection is ignored, so the current division stays in place while the
		/// selection moves from one row to another.
		/// </summary>
		private void listView_Divisions_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.listView_Divisions.SelectedItems.Count > 0)
			{
				this.selectedItem = (leagueScheduler.classes.utility.listViewItems.DivisionConferenceCntListItem) this.listView_Divisions.SelectedItems[0]; 
				this.selectedDivision = this.selectedItem.getDivision();
				this.groupBox_DivisionConferences.Text = "Conferences for " + this.selectedDivision.Name;
				this.populateConferenceList();
			}
		}

		/// <summary>
		/// Edit and Remove follow the selection, so they are disabled whenever no conference row is
		/// selected.
		/// </summary>
		private void listView_Conferences_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.listView_Conferences.SelectedItems.Count > 0)
			{
				this.selectedConferenceItem = (ConferenceTeamsListItem) this.listView_Conferences.SelectedItems[0]; 
				this.button_EditButton.Enabled = true;
				this.button_RemoveButton.Enabled = true;
			}
			else
			{
				this.button_EditButton.Enabled = false;
				this.button_RemoveButton.Enabled = false;
			}
		}

		/// <summary>
		/// The conference is created through the division's collection before the dialog opens. The
		/// list is then rebuilt so it includes the new conference, the division row is refreshed,
		/// and the new conference is selected.
		/// </summary>
		private void button_NewButton_Click(object sender, System.EventArgs e)
		{
			leagueScheduler.classes.Global.AppController.mousePointerToHourGlass();
			leagueScheduler.classes.league.division.Conference newConference = this.selectedDivision.getConferences().newConference();
			ConferenceSettings form = new ConferenceSettings();
			form.setConference(newConference);
			form.ShowDialog(this);
			form.Dispose();
			populateConferenceList();
			updateSelectedDivision();
			selectConference(newConference);
		}

		/// <summary>
		/// The set of conferences does not change, so only the edited row and the division row are
		/// refreshed instead of rebuilt.
		/// </summary>
		private void button_EditButton_Click(object sender, System.EventArgs e)
		{
			leagueScheduler.classes.Global.AppController.mousePointerToHourGlass();
			leagueScheduler.classes.league.division.Conference conference = this.selectedConferenceItem.getConference();
			ConferenceSettings form = new ConferenceSettings();
			form.setConference(conference);
			form.ShowDialog(this);
			form.Dispose();
			updateSelectedConference();
			updateSelectedDivision();
			selectConference(conference);
		}

		/// <summary>
		/// A conference that has teams needs a Yes confirmation, while an empty one is removed at
		/// once. The list is rebuilt either way, which reselects the first remaining conference.
		/// </summary>
		private void button_RemoveButton_Click(object sender, System.EventArgs e)
		{
			DialogResult result;
			leagueScheduler.classes.league.division.Conference conference = this.selectedConferenceItem.getConference();
			bool shouldRemove = false;
			if (conference.getTeams().Count > 0)
			{
				result = MessageBox.Show("Are you sure you want to remove this conference?", "Confirm Removal", MessageBoxButtons.YesNo);
				if (result == DialogResult.Yes)
				{
					shouldRemove = true;
				}
			}
			else
			{
				shouldRemove = true;
			}
			if (shouldRemove)
			{
				leagueScheduler.classes.Global.AppController.mousePointerToHourGlass();
				this.selectedDivision.getConferences().Remove(conference);
				leagueScheduler.classes.Global.AppController.mousePointerToNormal();
			}
			populateConferenceList();
			updateSelectedDivision();
		}

		/// <summary>
		/// Enabled only when the division has three or more conferences; opens a modal dialog for
		/// the selected conference.
		/// </summary>
		private void button_CrossplayButton_Click(object sender, System.EventArgs e)
		{
			leagueScheduler.classes.Global.AppController.mousePointerToHourGlass();
			ConferenceCrossplay form = new ConferenceCrossplay();
			form.setConference(this.selectedConferenceItem.getConference());
			form.ShowDialog(this);
			form.Dispose();
		}

		/// <summary>
		/// Save and Save As differ only in the flag passed to saveLeague.
		/// </summary>
		private void menuItem_Save_Click(object sender, System.EventArgs e)
		{
			Global.AppController.saveLeague(false);
		}

		private void menuItem_SaveAs_Click(object sender, System.EventArgs e)
		{
			Global.AppController.saveLeague(true);
		}

		/// <summary>
		/// Sets the application's exiting flag before cancelling and closing; Back cancels and
		/// closes the same way without setting it.
		/// </summary>
		private void menuItem_Exit_Click(object sender, System.EventArgs e)
		{
			Global.AppController.setIsExiting(true);
			this.formResult.doCancel();
			this.Close();
		}

		/// <summary>
		/// Opens the help page through the shell's default handler, and reports any failure to
		/// start it in a message box instead of letting it propagate.
		/// </summary>
		private void menuItem_HelpHelp_Click(object sender, System.EventArgs e)
		{
			ProcessStartInfo proc1 = new ProcessStartInfo("http://vendor-site.example/help/ls/");
            try
            {
                System.Diagnostics.Process.Start(proc1);
            }
            catch (Exception)
            {
                MessageBox.Show("Unable to launch default browser.");
            }
		}

		/// <summary>
		/// Shown modally with this form as its owner.
		/// </summary>
		private void menuItem_About_Click(object sender, System.EventArgs e)
		{
			leagueScheduler.forms.mdi.AboutBox1 aboutForm = new leagueScheduler.forms.mdi.AboutBox1();
			aboutForm.ShowDialog(this);
		}

		private void groupBox_DivisionConferences_Enter(object sender, EventArgs e)
		{
			
		}
	}
}

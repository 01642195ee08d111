/*
 * Edits one conference in place: setConference loads it, fills both game-count lists, binds the
 * team lists and picks the layout for its type. Every control event then writes straight into the
 * conference, so there is no save or cancel step, and Close only closes the form. One shared flag
 * stops the control changes made while loading from being written back. After each team move, both
 * team lists are re-read from the division and the conference.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using leagueScheduler.classes;
using leagueScheduler.classes.league.division;

namespace leagueScheduler.forms.wizard
{
	public class ConferenceSettings : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox UnassignedList;
		private Conference m_Conf;
		/// <summary>
		/// True only while setConference runs; each change handler that checks it skips its write,
		/// so filling and selecting controls during loading leaves the conference as it was.
		/// </summary>
		private bool m_BlockUpdates_bl = false;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListBox ConfTeamsList;
		private System.Windows.Forms.Button AssignButton;
		private System.Windows.Forms.Button RemoveButton;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox NameTextBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button CloseButton;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox InsideGamesList;
		private System.Windows.Forms.Label OutsideLabel;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button SuggestButton;
		private System.Windows.Forms.CheckBox InterleagueCheckBox;
		private System.Windows.Forms.ComboBox OutsideGamesList;
		private System.Windows.Forms.Label InsideLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Builds the controls; setConference must follow before the form is shown.
		/// </summary>
		public ConferenceSettings() {
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && this.components != null) {
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.UnassignedList = new System.Windows.Forms.ListBox();
			this.label2 = new System.Windows.Forms.Label();
			this.ConfTeamsList = new System.Windows.Forms.ListBox();
			this.AssignButton = new System.Windows.Forms.Button();
			this.RemoveButton = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.NameTextBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.CloseButton = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.InterleagueCheckBox = new System.Windows.Forms.CheckBox();
			this.OutsideGamesList = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.SuggestButton = new System.Windows.Forms.Button();
			this.OutsideLabel = new System.Windows.Forms.Label();
			this.InsideGamesList = new System.Windows.Forms.ComboBox();
			this.InsideLabel = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			base.SuspendLayout();
			this.UnassignedList.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom);
			this.UnassignedList.Location = new System.Drawing.Point(11, 33);
			this.UnassignedList.Name = "UnassignedList";
			this.UnassignedList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.UnassignedList.Size = new System.Drawing.Size(144, 134);
			this.UnassignedList.TabIndex = 0;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.label2.Location = new System.Drawing.Point(183, 17);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(120, 16);
			this.label2.TabIndex = 3;
			this.label2.Text = "In Conference:";
			this.ConfTeamsList.Anchor = (AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom);
			this.ConfTeamsList.Location = new System.Drawing.Point(207, 33);
			this.ConfTeamsList.Name = "ConfTeamsList";
			this.ConfTeamsList.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
			this.ConfTeamsList.Size = new System.Drawing.Size(155, 134);
			this.ConfTeamsList.TabIndex = 2;
			this.AssignButton.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.AssignButton.Location = new System.Drawing.Point(161, 65);
			this.AssignButton.Name = "AssignButton";
			this.AssignButton.Size = new System.Drawing.Size(40, 24);
			this.AssignButton.TabIndex = 4;
			this.AssignButton.Text = ">>";
			this.AssignButton.Click += new System.EventHandler(this.AssignButtonClick);
			this.RemoveButton.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.RemoveButton.Location = new System.Drawing.Point(161, 95);
			this.RemoveButton.Name = "RemoveButton";
			this.RemoveButton.Size = new System.Drawing.Size(40, 24);
			this.RemoveButton.TabIndex = 5;
			this.RemoveButton.Text = "<<";
			this.RemoveButton.Click += new System.EventHandler(this.RemoveButtonClick);
			this.groupBox1.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom);
			this.groupBox1.Controls.Add(this.RemoveButton);
			this.groupBox1.Controls.Add(this.UnassignedList);
			this.groupBox1.Controls.Add(this.ConfTeamsList);
			this.groupBox1.Controls.Add(this.AssignButton);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Location = new System.Drawing.Point(8, 43);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(378, 194);
			this.groupBox1.TabIndex = 6;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Teams";
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.label3.Location = new System.Drawing.Point(11, 17);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(136, 16);
			this.label3.TabIndex = 1;
			this.label3.Text = "Unassigned:";
			this.NameTextBox.Location = new System.Drawing.Point(53, 14);
			this.NameTextBox.Name = "NameTextBox";
			this.NameTextBox.Size = new System.Drawing.Size(232, 20);
			this.NameTextBox.TabIndex = 7;
			this.NameTextBox.TextChanged += new System.EventHandler(this.NameTextBoxTextChanged);
			this.label1.Location = new System.Drawing.Point(5, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 16);
			this.label1.TabIndex = 8;
			this.label1.Text = "Name:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.CloseButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.CloseButton.Location = new System.Drawing.Point(282, 350);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(88, 24);
			this.CloseButton.TabIndex = 25;
			this.CloseButton.Text = "Close";
			this.CloseButton.Click += new System.EventHandler(this.CloseButtonClick);
			this.groupBox2.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.groupBox2.Controls.Add(this.InsideLabel);
			this.groupBox2.Controls.Add(this.InterleagueCheckBox);
			this.groupBox2.Controls.Add(this.SuggestButton);
			this.groupBox2.Controls.Add(this.OutsideLabel);
			this.groupBox2.Controls.Add(this.InsideGamesList);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.OutsideGamesList);
			this.groupBox2.Location = new System.Drawing.Point(8, 243);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(378, 101);
			this.groupBox2.TabIndex = 26;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Match-ups";
			this.groupBox2.Enter += new System.EventHandler(this.GroupBox2Enter);
			this.label4.Location = new System.Drawing.Point(53, 42);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(267, 16);
			this.label4.TabIndex = 25;
			this.label4.Text = "= Inner-Conference Games Per Team [Innerplay]";
			this.InterleagueCheckBox.AutoSize = true;
			this.InterleagueCheckBox.Location = new System.Drawing.Point(14, 16);
			this.InterleagueCheckBox.Name = "InterleagueCheckBox";
			this.InterleagueCheckBox.Size = new System.Drawing.Size(306, 17);
			this.InterleagueCheckBox.TabIndex = 30;
			this.InterleagueCheckBox.Text = "Interleague Conference (visiting teams from another league)";
			this.InterleagueCheckBox.UseVisualStyleBackColor = true;
			this.InterleagueCheckBox.CheckedChanged += new System.EventHandler(this.InterleagueCheckBoxCheckedChanged);
			this.OutsideGamesList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.OutsideGamesList.Location = new System.Drawing.Point(12, 63);
			this.OutsideGamesList.Name = "OutsideGamesList";
			this.OutsideGamesList.Size = new System.Drawing.Size(40, 21);
			this.OutsideGamesList.TabIndex = 31;
			this.OutsideGamesList.SelectedIndexChanged += new System.EventHandler(this.OutsideGamesListSelectedIndexChanged);
			this.label5.Location = new System.Drawing.Point(53, 66);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(267, 16);
			this.label5.TabIndex = 26;
			this.label5.Text = "= Cross-Conference Games Per Team [Crossplay]";
			this.SuggestButton.Location = new System.Drawing.Point(297, 38);
			this.SuggestButton.Name = "SuggestButton";
			this.SuggestButton.Size = new System.Drawing.Size(78, 25);
			this.SuggestButton.TabIndex = 29;
			this.SuggestButton.Text = "Suggest";
			this.SuggestButton.UseVisualStyleBackColor = true;
			this.SuggestButton.Click += new System.EventHandler(this.SuggestButtonClick);
			this.OutsideLabel.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.OutsideLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.OutsideLabel.Location = new System.Drawing.Point(13, 66);
			this.OutsideLabel.Name = "OutsideLabel";
			this.OutsideLabel.Size = new System.Drawing.Size(24, 16);
			this.OutsideLabel.TabIndex = 28;
			this.OutsideLabel.Text = "00";
			this.OutsideLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.InsideGamesList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.InsideGamesList.Location = new System.Drawing.Point(12, 39);
			this.InsideGamesList.Name = "InsideGamesList";
			this.InsideGamesList.Size = new System.Drawing.Size(40, 21);
			this.InsideGamesList.TabIndex = 27;
			this.InsideGamesList.SelectedIndexChanged += new System.EventHandler(this.InsideGamesListSelectedIndexChanged);
			this.InsideLabel.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.InsideLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.InsideLabel.Enabled = false;
			this.InsideLabel.Location = new System.Drawing.Point(13, 42);
			this.InsideLabel.Name = "InsideLabel";
			this.InsideLabel.Size = new System.Drawing.Size(24, 16);
			this.InsideLabel.TabIndex = 32;
			this.InsideLabel.Text = "00";
			this.InsideLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			base.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			base.ClientSize = new System.Drawing.Size(402, 387);
			base.Controls.Add(this.groupBox2);
			base.Controls.Add(this.CloseButton);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.NameTextBox);
			base.Controls.Add(this.groupBox1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			base.Name = "ConferenceSettings";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Conference Settings";
			base.Load += new System.EventHandler(this.FormLoad);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private void FormLoad(object sender, EventArgs e) {
		}

		/// <summary>
		/// Must be called before the dialog is used, since every handler reads m_Conf. With 10
		/// games per team, both lists hold "1" to "9", so list index i means i+1 games.
		/// </summary>
		public void setConference(Conference pConf) {
			this.m_BlockUpdates_bl = true;
			this.m_Conf = pConf;
			this.InsideGamesList.Items.Clear();
			for (int i = 1; i < this.m_Conf.getDivision().getGameSettings().getGamesPerTeam(); i++) {
				this.InsideGamesList.Items.Add(Convert.ToString(i));
			}
			this.OutsideGamesList.Items.Clear();
			for (int i = 1; i < this.m_Conf.getDivision().getGameSettings().getGamesPerTeam(); i++) {
				this.OutsideGamesList.Items.Add(Convert.ToString(i));
			}
			this.dataBind();
			this.showConferenceType();
			this.m_BlockUpdates_bl = false;
			Global.AppController.mousePointerToNormal();
		}

		private void showConferenceType() {
			this.NameTextBox.Text = this.m_Conf.Name;
			if (this.m_Conf.isInterleague()) {
				this.OutsideGamesList.Visible = true;
				this.OutsideLabel.Visible = false;
				this.InsideLabel.Visible = true;
				this.InsideGamesList.Visible = false;
				this.SuggestButton.Enabled = false;
				this.InterleagueCheckBox.Checked = true;
				// A stored outside count below 1 falls back to the first item (1 game), one longer
				// than the list falls back to the last item; otherwise 3 games selects index 2.
				if (this.m_Conf.getRequiredGamesOutside() < 1) {
					this.OutsideGamesList.SelectedIndex = 0;
				} else if (this.m_Conf.getRequiredGamesOutside() > this.OutsideGamesList.Items.Count) {
					this.OutsideGamesList.SelectedIndex = this.OutsideGamesList.Items.Count - 1;
				} else {
					this.OutsideGamesList.SelectedIndex = this.m_Conf.getRequiredGamesOutside() - 1;
				}
			} else {
				this.OutsideGamesList.Visible = false;
				this.OutsideLabel.Visible = true;
				this.InsideLabel.Visible = false;
				this.InsideGamesList.Visible = true;
				this.SuggestButton.Enabled = true;
				this.InterleagueCheckBox.Checked = false;
				// A stored inside count longer than the list is lowered to the last item: with 10
				// games per team, 12 becomes 9 and index 8 is selected.
				if (this.m_Conf.getRequiredGamesInside() > this.InsideGamesList.Items.Count) {
					this.m_Conf.setRequiredGamesInside(this.m_Conf.getDivision().getGameSettings().getGamesPerTeam() - 1);
				}
				this.InsideGamesList.SelectedIndex = this.m_Conf.getRequiredGamesInside() - 1;
				this.OutsideLabel.Text = Convert.ToString(this.m_Conf.getRequiredGamesOutside());
			}
		}

		private void dataBind() {
			// DataSource is cleared first because Items cannot be changed while a list is bound;
			// rebinding refreshes both lists after a move.
			this.UnassignedList.DataSource = null;
			this.UnassignedList.Items.Clear();
			this.UnassignedList.DataSource = this.m_Conf.getDivision().getConferences().getUnassignedTeams();
			this.UnassignedList.DisplayMember = "Name";
			this.ConfTeamsList.DataSource = null;
			this.ConfTeamsList.Items.Clear();
			this.ConfTeamsList.DataSource = this.m_Conf.getTeams();
			this.ConfTeamsList.DisplayMember = "Name";
		}

		private void CloseButtonClick(object sender, EventArgs e) {
			base.Close();
		}

		private void NameTextBoxTextChanged(object sender, EventArgs e) {
			if (!this.m_BlockUpdates_bl) {
				this.m_Conf.Name = this.NameTextBox.Text;
			}
		}

		private void InsideGamesListSelectedIndexChanged(object sender, EventArgs e) {
			if (!this.m_BlockUpdates_bl && this.InsideGamesList.SelectedIndex >= 0) {
				// Index plus one is the game count. The outside label is then read again, so it
				// shows the conference's current outside count.
				this.m_Conf.setRequiredGamesInside(this.InsideGamesList.SelectedIndex + 1);
				this.OutsideLabel.Text = Convert.ToString(this.m_Conf.getRequiredGamesOutside());
			}
		}

		private void OutsideGamesListSelectedIndexChanged(object sender, EventArgs e) {
			if (!this.m_BlockUpdates_bl) {
				// In interleague mode, the chosen outside count is stored and the inside count is
				// set to zero.
				this.m_Conf.setRequiredGamesOutside(this.OutsideGamesList.SelectedIndex + 1);
				this.m_Conf.setRequiredGamesInside(0);
			}
		}

		private void AssignButtonClick(object sender, EventArgs e) {
			// Does nothing when no team is selected; otherwise each selected Team is added, and
			// the lists are rebound once at the end.
			if (this.UnassignedList.SelectedIndex >= 0) {
				Global.AppController.mousePointerToHourGlass();
				foreach (Team team in this.UnassignedList.SelectedItems) {
					this.m_Conf.add(team);
				}
				this.dataBind();
				Global.AppController.mousePointerToNormal();
			}
		}

		private void RemoveButtonClick(object sender, EventArgs e) {
			if (this.ConfTeamsList.SelectedIndex >= 0) {
				Global.AppController.mousePointerToHourGlass();
				foreach (Team team in this.ConfTeamsList.SelectedItems) {
					this.m_Conf.remove(team);
				}
				this.dataBind();
				Global.AppController.mousePointerToNormal();
			}
		}

		private void SuggestButtonClick(object sender, EventArgs e) {
			// The recommended count minus one becomes the index; setting it raises the inside-list
			// handler, which stores the value.
			this.InsideGamesList.SelectedIndex = this.m_Conf.recommendNumGamesInside() - 1;
		}

		private void GroupBox2Enter(object sender, EventArgs e) {
		}

		private void InterleagueCheckBoxCheckedChanged(object sender, EventArgs e) {
			if (!this.m_BlockUpdates_bl) {
				// The type is stored first, so that showConferenceType reads the new type and
				// swaps the visible controls to match.
				this.m_Conf.setInterleague(this.InterleagueCheckBox.Checked);
				this.showConferenceType();
			}
		}
	}
}

/*
 * Modal dialog that adds one game by hand: the user picks a division, then a home and an away team
 * of that division, and Create builds a Game for the division, adds it through
 * MatchupSetFactory.manualAddGame (which calls Division.addGame and places the game in a matchup
 * set) and marks the league dirty. doRecommend, called before ShowDialog for a team that is short
 * of games, presets the division and asks DivisionGamesSummery for an opponent: the inner-conference
 * search while the team's conference quota is unmet, else the cross-conference search, and the
 * division-wide search when conferences are off. When the plain search finds nobody within the
 * game limits, the forced search, which ignores them, is asked; its home and away choice is shown.
 */
namespace leagueScheduler.forms.wizard {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using leagueScheduler.classes;
	using leagueScheduler.classes.league.division;
	using leagueScheduler.classes.league.matchups;
	using leagueScheduler.classes.utility.listViewItems;

	public class NewGameDetail : Form {

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox DivisionList;
		private System.Windows.Forms.ComboBox HomeTeamList;
		private System.Windows.Forms.ComboBox AwayTeamList;
		private System.Windows.Forms.Label RecommendLabel;
		private System.Windows.Forms.Button CreateButton;
		private System.Windows.Forms.Button CancButton;

		/// <summary>
		/// Builds the controls and lists the league's divisions, the first one selected.
		/// </summary>
		public NewGameDetail() {
			InitializeComponent();

			foreach( Division eachDiv in Global.ivLeague.getDivisions() ) {
				DivisionList.Items.Add( new DivisionListItem(eachDiv) );
			}
			// Selecting a division raises SelectedIndexChanged, which fills both team lists.
			if( DivisionList.Items.Count > 0 )
				DivisionList.SelectedIndex = 0;
		}

		/// <summary>
		/// Presets pDiv and a recommended game for pTeam. With no opponent to recommend, pTeam is
		/// set as the home team and the away team is left to the user.
		/// </summary>
		public void doRecommend( Division pDiv, Team pTeam ) {
			DivisionGamesSummery summery = new DivisionGamesSummery(pDiv);
			Game recommended = null;

			if( pDiv.usesConferences() ) {
				Conference conf = pTeam.getConference();
				if( conf.getInnerplayGames().getGames(pTeam).Count < conf.getRequiredGamesInside() ) {
					recommended = summery.recommendInnerplayGame(pTeam);
					if( recommended == null )
						recommended = summery.recommendInnerplayGame(pTeam, true);
				} else {
					recommended = summery.recommendCrossplayGame(pTeam);
					if( recommended == null )
						recommended = summery.recommendCrossplayGame(pTeam, true);
				}
			} else {
				recommended = summery.recommendGame(pTeam);
				if( recommended == null )
					recommended = summery.recommendGame(pTeam, true);
			}

			for( int i = 0; i < DivisionList.Items.Count; i++ ) {
				if( ((DivisionListItem)DivisionList.Items[i]).getDivision() == pDiv )
					DivisionList.SelectedIndex = i;
			}

			if( recommended != null ) {
				selectTeam( HomeTeamList, recommended.getHomeTeam() );
				selectTeam( AwayTeamList, recommended.getAwayTeam() );
				RecommendLabel.Text = "Recommended game for " + pTeam.Name + ": "
					+ recommended.getHomeTeam().Name + " vs. " + recommended.getAwayTeam().Name;
			} else {
				selectTeam( HomeTeamList, pTeam );
				AwayTeamList.SelectedIndex = -1;
				RecommendLabel.Text = "No opponent could be recommended for " + pTeam.Name + ".";
			}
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
			this.label4 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.DivisionList = new System.Windows.Forms.ComboBox();
			this.HomeTeamList = new System.Windows.Forms.ComboBox();
			this.AwayTeamList = new System.Windows.Forms.ComboBox();
			this.RecommendLabel = new System.Windows.Forms.Label();
			this.CreateButton = new System.Windows.Forms.Button();
			this.CancButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label4.Location = new System.Drawing.Point(4, 9);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(300, 27);
			this.label4.TabIndex = 0;
			this.label4.Text = "Create A New Game";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(22, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(47, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Division:";
			// 
			// DivisionList
			// 
			this.DivisionList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.DivisionList.FormattingEnabled = true;
			this.DivisionList.Location = new System.Drawing.Point(99, 45);
			this.DivisionList.Name = "DivisionList";
			this.DivisionList.Size = new System.Drawing.Size(180, 21);
			this.DivisionList.TabIndex = 2;
			this.DivisionList.SelectedIndexChanged += new System.EventHandler(this.DivisionList_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(22, 81);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(63, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "Home Team:";
			// 
			// HomeTeamList
			// 
			this.HomeTeamList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.HomeTeamList.FormattingEnabled = true;
			this.HomeTeamList.Location = new System.Drawing.Point(99, 78);
			this.HomeTeamList.Name = "HomeTeamList";
			this.HomeTeamList.Size = new System.Drawing.Size(180, 21);
			this.HomeTeamList.TabIndex = 4;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(22, 114);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(61, 13);
			this.label3.TabIndex = 5;
			this.label3.Text = "Away Team:";
			// 
			// AwayTeamList
			// 
			this.AwayTeamList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.AwayTeamList.FormattingEnabled = true;
			this.AwayTeamList.Location = new System.Drawing.Point(99, 111);
			this.AwayTeamList.Name = "AwayTeamList";
			this.AwayTeamList.Size = new System.Drawing.Size(180, 21);
			this.AwayTeamList.TabIndex = 6;
			// 
			// RecommendLabel
			// 
			this.RecommendLabel.Location = new System.Drawing.Point(22, 142);
			this.RecommendLabel.Name = "RecommendLabel";
			this.RecommendLabel.Size = new System.Drawing.Size(257, 32);
			this.RecommendLabel.TabIndex = 7;
			// 
			// CreateButton
			// 
			this.CreateButton.Location = new System.Drawing.Point(198, 184);
			this.CreateButton.Name = "CreateButton";
			this.CreateButton.Size = new System.Drawing.Size(81, 24);
			this.CreateButton.TabIndex = 8;
			this.CreateButton.Text = "Create";
			this.CreateButton.UseVisualStyleBackColor = true;
			this.CreateButton.Click += new System.EventHandler(this.CreateButton_Click);
			// 
			// CancButton
			// 
			this.CancButton.Location = new System.Drawing.Point(22, 184);
			this.CancButton.Name = "CancButton";
			this.CancButton.Size = new System.Drawing.Size(80, 24);
			this.CancButton.TabIndex = 9;
			this.CancButton.Text = "Cancel";
			this.CancButton.UseVisualStyleBackColor = true;
			this.CancButton.Click += new System.EventHandler(this.CancButton_Click);
			// 
			// NewGameDetail
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(308, 222);
			this.Controls.Add(this.CancButton);
			this.Controls.Add(this.CreateButton);
			this.Controls.Add(this.RecommendLabel);
			this.Controls.Add(this.AwayTeamList);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.HomeTeamList);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.DivisionList);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label4);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewGameDetail";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "New Game";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Refills both team lists with the chosen division's teams; home starts on the first team
		/// and away on the second.
		/// </summary>
		private void DivisionList_SelectedIndexChanged( object sender, EventArgs e ) {
			Division div = ((DivisionListItem)DivisionList.SelectedItem).getDivision();
			HomeTeamList.Items.Clear();
			AwayTeamList.Items.Clear();
			foreach( Team eachTeam in div.getTeamCollection() ) {
				HomeTeamList.Items.Add( new TeamListItem( div, eachTeam ) );
				AwayTeamList.Items.Add( new TeamListItem( div, eachTeam ) );
			}
			if( HomeTeamList.Items.Count > 0 )
				HomeTeamList.SelectedIndex = 0;
			if( AwayTeamList.Items.Count > 1 )
				AwayTeamList.SelectedIndex = 1;
			RecommendLabel.Text = "";
		}

		private void selectTeam( ComboBox pList, Team pTeam ) {
			for( int i = 0; i < pList.Items.Count; i++ ) {
				if( ((TeamListItem)pList.Items[i]).getTeam() == pTeam )
					pList.SelectedIndex = i;
			}
		}

		private void CreateButton_Click( object sender, EventArgs e ) {
			// A game needs two different teams; otherwise the dialog stays open for correction.
			if( HomeTeamList.SelectedItem == null || AwayTeamList.SelectedItem == null
				|| HomeTeamList.SelectedIndex == AwayTeamList.SelectedIndex ) {
				MessageBox.Show( "Please pick a home team and a different away team.", "New Game" );
				return;
			}

			Division div = ((DivisionListItem)DivisionList.SelectedItem).getDivision();
			Game game = new Game(div);
			game.setHomeTeam( ((TeamListItem)HomeTeamList.SelectedItem).getTeam() );
			game.setAwayTeam( ((TeamListItem)AwayTeamList.SelectedItem).getTeam() );
			MatchupSetFactory.manualAddGame( div, game );
			Global.ivLeague.setDirty(true);
			Close();
		}

		private void CancButton_Click( object sender, EventArgs e ) {
			Close();
		}
	}
}

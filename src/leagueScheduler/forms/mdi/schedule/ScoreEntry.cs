/*
 * Game Results: enters the home and away score of one game and its state (a GAME_STATE value). The fields are filled
 * from the game when the dialog loads, so it can be built for a row with no game and simply not shown. Changing a
 * score moves a result state (unplayed, tie, home win, away win) to the one the scores give; other states (canceled,
 * rainout...) are left as chosen. OK writes the scores and the state to the game and marks the league dirty; Cancel
 * changes nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using leagueScheduler.classes;
using leagueScheduler.classes.league.matchups;

namespace leagueScheduler.forms.mdi.schedule
{
    /// <summary>
    /// Keeps the game given to the constructor and reads or writes it only in Load and OK. Load
    /// fills the team labels, puts every GAME_STATE in the list, sets both score boxes from the
    /// game and selects the game's state. Each score edit runs Score_TextChanged, and OK reads both
    /// boxes through getNumber before writing them back. The list is filled and the state selected
    /// last, so the score events fired while Load sets the boxes find no selection and leave the
    /// state alone.
    /// </summary>
    public class ScoreEntry : Form
    {
        private Game ivGame;

        public ScoreEntry(Game pGame)
        {
            InitializeComponent();
            ivGame = pGame;
        }

        private void ScoreEntry_Load(object sender, EventArgs e)
        {
            HomeTeamLabel.Text = ivGame.getHomeTeam().Name;
            AwayTeamLabel.Text = ivGame.getAwayTeam().Name;

            foreach (GAME_STATE state in Enum.GetValues(typeof(GAME_STATE)))
                StateList.Items.Add(state);

            // Value must be between 0 (the default Minimum) and 9999 (the designer's Maximum). A
            // stored score outside that range makes the setter throw.
            HomeScore.Value = ivGame.getHomeScore();
            AwayScore.Value = ivGame.getAwayScore();
            StateList.SelectedItem = ivGame.getGameState();
        }

        private void Score_TextChanged(object sender, EventArgs e)
        {
            if (StateList.SelectedItem == null)
                return;

            GAME_STATE state = (GAME_STATE)StateList.SelectedItem;
            // Only the four result states follow the scores. For example, home 3 and away 1 with
            // TIE selected becomes HOME_WIN, while any other state stays as chosen.
            if (state != GAME_STATE.UNPLAYED && state != GAME_STATE.TIE && state != GAME_STATE.HOME_WIN && state != GAME_STATE.AWAY_WIN)
                return;

            // Equal scores, 0-0 included, give TIE rather than UNPLAYED.
            if (getNumber(HomeScore) > getNumber(AwayScore))
                StateList.SelectedItem = GAME_STATE.HOME_WIN;
            else if (getNumber(AwayScore) > getNumber(HomeScore))
                StateList.SelectedItem = GAME_STATE.AWAY_WIN;
            else
                StateList.SelectedItem = GAME_STATE.TIE;
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            ivGame.setHomeScore(getNumber(HomeScore));
            ivGame.setAwayScore(getNumber(AwayScore));
            ivGame.setGameState((GAME_STATE)StateList.SelectedItem);

            Global.ivLeague.setDirty(true);
            Close();
        }

        private void CancButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The number the box shows. Mono's NumericUpDown can miss a typed edit (its Value stays behind its text), so
        /// the text is read; text that is no number in the box's range gives the Value, as the box keeps it on Windows.
        /// </summary>
        private static int getNumber(NumericUpDown pBox)
        {
            decimal number;
            // For example, text "12" gives 12, and "12.7" is in range and gives 12 because the
            // cast truncates. Text such as "abc" or "10000" falls back to Value.
            if (decimal.TryParse(pBox.Text, out number) && number >= pBox.Minimum && number <= pBox.Maximum)
                return (int)number;
            return (int)pBox.Value;
        }

        #region Designer generated code
        private Label label1;
        private Label label2;
        private Label label3;
        private Label HomeTeamLabel;
        private Label AwayTeamLabel;
        private NumericUpDown HomeScore;
        private NumericUpDown AwayScore;
        private ComboBox StateList;
        private Button OKButton;
        private Button CancButton;

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.HomeTeamLabel = new Label();
            this.AwayTeamLabel = new Label();
            this.HomeScore = new NumericUpDown();
            this.AwayScore = new NumericUpDown();
            this.StateList = new ComboBox();
            this.OKButton = new Button();
            this.CancButton = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.HomeScore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AwayScore)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(38, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Home:";
            // 
            // HomeTeamLabel
            // 
            this.HomeTeamLabel.AutoEllipsis = true;
            this.HomeTeamLabel.Location = new Point(60, 15);
            this.HomeTeamLabel.Name = "HomeTeamLabel";
            this.HomeTeamLabel.Size = new Size(150, 13);
            this.HomeTeamLabel.TabIndex = 1;
            // 
            // HomeScore
            // 
            this.HomeScore.Location = new Point(220, 13);
            this.HomeScore.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.HomeScore.Name = "HomeScore";
            this.HomeScore.Size = new Size(60, 20);
            this.HomeScore.TabIndex = 2;
            this.HomeScore.TextChanged += new EventHandler(this.Score_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 41);
            this.label2.Name = "label2";
            this.label2.Size = new Size(36, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Away:";
            // 
            // AwayTeamLabel
            // 
            this.AwayTeamLabel.AutoEllipsis = true;
            this.AwayTeamLabel.Location = new Point(60, 41);
            this.AwayTeamLabel.Name = "AwayTeamLabel";
            this.AwayTeamLabel.Size = new Size(150, 13);
            this.AwayTeamLabel.TabIndex = 4;
            // 
            // AwayScore
            // 
            this.AwayScore.Location = new Point(220, 39);
            this.AwayScore.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.AwayScore.Name = "AwayScore";
            this.AwayScore.Size = new Size(60, 20);
            this.AwayScore.TabIndex = 5;
            this.AwayScore.TextChanged += new EventHandler(this.Score_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 70);
            this.label3.Name = "label3";
            this.label3.Size = new Size(35, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "State:";
            // 
            // StateList
            // 
            this.StateList.DropDownStyle = ComboBoxStyle.DropDownList;
            this.StateList.FormattingEnabled = true;
            this.StateList.Location = new Point(60, 67);
            this.StateList.Name = "StateList";
            this.StateList.Size = new Size(220, 21);
            this.StateList.TabIndex = 7;
            // 
            // OKButton
            // 
            this.OKButton.Location = new Point(124, 104);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new Size(75, 23);
            this.OKButton.TabIndex = 8;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new EventHandler(this.OKButton_Click);
            // 
            // CancButton
            // 
            this.CancButton.Location = new Point(205, 104);
            this.CancButton.Name = "CancButton";
            this.CancButton.Size = new Size(75, 23);
            this.CancButton.TabIndex = 9;
            this.CancButton.Text = "Cancel";
            this.CancButton.UseVisualStyleBackColor = true;
            this.CancButton.Click += new EventHandler(this.CancButton_Click);
            // 
            // ScoreEntry
            // 
            this.AcceptButton = this.OKButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.CancButton;
            this.ClientSize = new Size(292, 139);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.HomeTeamLabel);
            this.Controls.Add(this.HomeScore);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.AwayTeamLabel);
            this.Controls.Add(this.AwayScore);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.StateList);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScoreEntry";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Game Results";
            this.Load += new EventHandler(this.ScoreEntry_Load);
            ((System.ComponentModel.ISupportInitialize)(this.HomeScore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AwayScore)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}

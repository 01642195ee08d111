/*
 * Division Rankings: edits the ranking points a team earns for a win, a loss and a tie, and the tiebreak, on the
 * RankingPoints copy handed in through initForm. OK writes the values into that copy, marks the league changed and
 * accepts the shared FormResult; Cancel and the window's X leave the copy as it was and the result not accepted. The
 * caller reads the copy back through getRankingPoints and stores it in the league only when the result is accepted.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using leagueScheduler.classes;
using leagueScheduler.classes.league;
using leagueScheduler.classes.utility;

namespace leagueScheduler.forms.mdi.reports.ranking
{
    public class RankingPointsOptions : Form
    {
        /// <summary>
        /// The RankingPoints object being edited. OK writes into this same object, and
        /// getRankingPoints returns it, so the caller reads the dialog's changes from here.
        /// </summary>
        private RankingPoints ivPoints;
        /// <summary>
        /// Set this through setFormResult before the dialog is shown, because both OKButton_Click
        /// and CancButton_Click call into it.
        /// </summary>
        private FormResult ivResult;

        public RankingPointsOptions()
        {
            InitializeComponent();
        }

        public void initForm(RankingPoints pPoints)
        {
            ivPoints = pPoints;

            // Each value must lie within its box's Minimum and Maximum, which InitializeComponent
            // sets, or the NumericUpDown rejects it.
            WinPoints.Value = pPoints.WinPoints;
            LossPoints.Value = pPoints.LossPoints;
            TiePoints.Value = pPoints.TiePoints;

            // The list is cleared first, so calling initForm again does not add the tiebreak names
            // twice.
            TiebreakList.Items.Clear();
            foreach (string tiebreak in pPoints.getTiebreakStrings())
                TiebreakList.Items.Add(tiebreak);
            // An index past the end of the list is not applied, so the box stays with no
            // selection.
            if (pPoints.TiebreakIndex < TiebreakList.Items.Count)
                TiebreakList.SelectedIndex = pPoints.TiebreakIndex;
        }

        public void setFormResult(FormResult pResult)
        {
            ivResult = pResult;
        }

        public RankingPoints getRankingPoints()
        {
            return ivPoints;
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            ivPoints.WinPoints = getNumber(WinPoints);
            ivPoints.LossPoints = getNumber(LossPoints);
            ivPoints.TiePoints = getNumber(TiePoints);
            // If nothing is selected, the stored TiebreakIndex is left as it was.
            if (TiebreakList.SelectedIndex >= 0)
                ivPoints.TiebreakIndex = TiebreakList.SelectedIndex;

            // The league is marked changed on every OK, even when no value differs from before.
            Global.ivLeague.setDirty(true);
            ivResult.doAccept();
            Close();
        }

        private void CancButton_Click(object sender, EventArgs e)
        {
            // Nothing is written to ivPoints here, so the caller's object keeps its old values.
            ivResult.doCancel();
            Close();
        }

        /// <summary>
        /// The number the box shows. Mono's NumericUpDown can miss a typed edit (its Value stays behind its text), so
        /// the text is read; text that is no number in the box's range gives the Value, as the box keeps it on Windows.
        /// </summary>
        private static int getNumber(NumericUpDown pBox)
        {
            decimal number;
            // For example, with Value 5 and text "12", this returns 12. With text "abc" or "2000",
            // the text fails the parse or the range check, so it returns 5. The cast truncates, so
            // "2.7" gives 2.
            if (decimal.TryParse(pBox.Text, out number) && number >= pBox.Minimum && number <= pBox.Maximum)
                return (int)number;
            return (int)pBox.Value;
        }

        #region Designer generated code
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private NumericUpDown WinPoints;
        private NumericUpDown LossPoints;
        private NumericUpDown TiePoints;
        private ComboBox TiebreakList;
        private Button OKButton;
        private Button CancButton;

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.WinPoints = new NumericUpDown();
            this.LossPoints = new NumericUpDown();
            this.TiePoints = new NumericUpDown();
            this.TiebreakList = new ComboBox();
            this.OKButton = new Button();
            this.CancButton = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.WinPoints)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LossPoints)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TiePoints)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(83, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Points for a win:";
            // 
            // WinPoints
            // 
            this.WinPoints.Location = new Point(120, 13);
            this.WinPoints.Minimum = new decimal(new int[] { 1000, 0, 0, -2147483648 });
            this.WinPoints.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.WinPoints.Name = "WinPoints";
            this.WinPoints.Size = new Size(60, 20);
            this.WinPoints.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 41);
            this.label2.Name = "label2";
            this.label2.Size = new Size(87, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Points for a loss:";
            // 
            // LossPoints
            // 
            this.LossPoints.Location = new Point(120, 39);
            this.LossPoints.Minimum = new decimal(new int[] { 1000, 0, 0, -2147483648 });
            this.LossPoints.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.LossPoints.Name = "LossPoints";
            this.LossPoints.Size = new Size(60, 20);
            this.LossPoints.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 67);
            this.label3.Name = "label3";
            this.label3.Size = new Size(78, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Points for a tie:";
            // 
            // TiePoints
            // 
            this.TiePoints.Location = new Point(120, 65);
            this.TiePoints.Minimum = new decimal(new int[] { 1000, 0, 0, -2147483648 });
            this.TiePoints.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.TiePoints.Name = "TiePoints";
            this.TiePoints.Size = new Size(60, 20);
            this.TiePoints.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(12, 96);
            this.label4.Name = "label4";
            this.label4.Size = new Size(51, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Tiebreak:";
            // 
            // TiebreakList
            // 
            this.TiebreakList.DropDownStyle = ComboBoxStyle.DropDownList;
            this.TiebreakList.FormattingEnabled = true;
            this.TiebreakList.Location = new Point(120, 93);
            this.TiebreakList.Name = "TiebreakList";
            this.TiebreakList.Size = new Size(220, 21);
            this.TiebreakList.TabIndex = 7;
            // 
            // OKButton
            // 
            this.OKButton.Location = new Point(184, 130);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new Size(75, 23);
            this.OKButton.TabIndex = 8;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new EventHandler(this.OKButton_Click);
            // 
            // CancButton
            // 
            this.CancButton.Location = new Point(265, 130);
            this.CancButton.Name = "CancButton";
            this.CancButton.Size = new Size(75, 23);
            this.CancButton.TabIndex = 9;
            this.CancButton.Text = "Cancel";
            this.CancButton.UseVisualStyleBackColor = true;
            this.CancButton.Click += new EventHandler(this.CancButton_Click);
            // 
            // RankingPointsOptions
            // 
            this.AcceptButton = this.OKButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.CancButton;
            this.ClientSize = new Size(352, 165);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.WinPoints);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.LossPoints);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.TiePoints);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.TiebreakList);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RankingPointsOptions";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Division Rankings";
            ((System.ComponentModel.ISupportInitialize)(this.WinPoints)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LossPoints)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TiePoints)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}

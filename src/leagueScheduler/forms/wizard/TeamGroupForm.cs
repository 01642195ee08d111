/*
 * Dialog that edits one team group for TeamBindingsForm: its name and which teams of the league
 * belong to it. setGroup loads the name and lists every team of every division, checked when the
 * group contains it. Nothing reaches the group until OK: then a new group is built from the
 * controls and copied into the given one with copyFrom, and the result is accepted. Cancel leaves
 * the group as it was. setResult must be called before OK or Cancel, since both report their
 * outcome through the result it stores.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using leagueScheduler.classes;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.teambinding;
using leagueScheduler.classes.utility;

namespace leagueScheduler.forms.wizard
{
    public class TeamGroupForm : Form
    {
        /// <summary>
        /// The group being edited; only ButtonOK_Click writes to it.
        /// </summary>
        private TeamGroup ivGroup;
        private FormResult ivResult;
        private IContainer components = null;
        private Label label1;
        private Label label2;
        private TextBox NameTextBox;
        private GroupBox groupBox1;
        private ListView TeamList;
        private ColumnHeader DivisionHeader;
        private ColumnHeader TeamHeader;
        private Button ButtonOK;
        private Button ButtonCancel;

        /// <summary>
        /// Builds the controls; setGroup must follow before the form is shown.
        /// </summary>
        public TeamGroupForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the group's name and checks its teams; each row's Tag holds its Team.
        /// </summary>
        public void setGroup(TeamGroup pGroup)
        {
            ivGroup = pGroup;
            NameTextBox.Text = ivGroup.GroupName;
            TeamList.Items.Clear();
            ListViewItem item = null;
            foreach (Division div in Global.ivLeague.getDivisions())
            {
                foreach (Team team in div.getTeamCollection())
                {
                    item = new ListViewItem(div.Name);
                    item.SubItems.Add(team.Name);
                    item.Tag = team;
                    item.Checked = ivGroup.containsTeam(team);
                    TeamList.Items.Add(item);
                }
            }
        }

        public void setResult(FormResult pResult)
        {
            ivResult = pResult;
            // Cleared so an outcome left over from an earlier showing can't be read as this one's.
            ivResult.reset();
        }


        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // The edited group keeps its ID; copyFrom replaces the name and the members in one go.
            TeamGroup edited = new TeamGroup();
            edited.ID = ivGroup.ID;
            edited.GroupName = NameTextBox.Text;
            foreach (ListViewItem item in TeamList.Items)
            {
                if (item.Checked)
                {
                    edited.addTeam((Team)item.Tag);
                }
            }
            ivGroup.copyFrom(edited);
            ivResult.doAccept();
            // Closed, not hidden: under Mono a modal dialog ended by Hide leaves its owner
            // disabled. The result stays readable in the FormResult.
            this.Close();
        }


        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            ivResult.doCancel();
            this.Close();
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.NameTextBox = new TextBox();
            this.groupBox1 = new GroupBox();
            this.TeamList = new ListView();
            this.DivisionHeader = new ColumnHeader();
            this.TeamHeader = new ColumnHeader();
            this.ButtonOK = new Button();
            this.ButtonCancel = new Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(300, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name the group and check the teams in it";
            // 
            // label2
            // 
            this.label2.Location = new Point(12, 41);
            this.label2.Name = "label2";
            this.label2.Size = new Size(70, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = "Group Name:";
            // 
            // NameTextBox
            // 
            this.NameTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.NameTextBox.Location = new Point(88, 38);
            this.NameTextBox.Name = "NameTextBox";
            this.NameTextBox.Size = new Size(240, 20);
            this.NameTextBox.TabIndex = 2;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBox1.Controls.Add(this.TeamList);
            this.groupBox1.Location = new Point(12, 68);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(316, 220);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Teams";
            // 
            // TeamList
            // 
            this.TeamList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.TeamList.CheckBoxes = true;
            this.TeamList.Columns.Add(this.DivisionHeader);
            this.TeamList.Columns.Add(this.TeamHeader);
            this.TeamList.FullRowSelect = true;
            this.TeamList.GridLines = true;
            this.TeamList.Location = new Point(6, 19);
            this.TeamList.Name = "TeamList";
            this.TeamList.Size = new Size(304, 195);
            this.TeamList.TabIndex = 0;
            this.TeamList.UseCompatibleStateImageBehavior = false;
            this.TeamList.View = View.Details;
            // 
            // DivisionHeader
            // 
            this.DivisionHeader.Text = "Division";
            this.DivisionHeader.Width = 120;
            // 
            // TeamHeader
            // 
            this.TeamHeader.Text = "Team";
            this.TeamHeader.Width = 160;
            // 
            // ButtonOK
            // 
            this.ButtonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.ButtonOK.Location = new Point(253, 298);
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.Size = new Size(75, 23);
            this.ButtonOK.TabIndex = 4;
            this.ButtonOK.Text = "OK";
            this.ButtonOK.UseVisualStyleBackColor = true;
            this.ButtonOK.Click += new EventHandler(this.ButtonOK_Click);
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.ButtonCancel.Location = new Point(168, 298);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new Size(75, 23);
            this.ButtonCancel.TabIndex = 5;
            this.ButtonCancel.Text = "Cancel";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            this.ButtonCancel.Click += new EventHandler(this.ButtonCancel_Click);
            // 
            // TeamGroupForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(340, 333);
            this.ControlBox = false;
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.NameTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "TeamGroupForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Team Group";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

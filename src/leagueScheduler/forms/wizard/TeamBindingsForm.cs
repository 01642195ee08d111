/*
 * Dialog that edits a league's team groups and the timing rules that bind them, working on one
 * bindings object and writing into a second only when OK is pressed. The New, Edit and Remove
 * handlers change the working object and then rebuild or update the list box. populateForm loads
 * the time spinners, the check box and the list from the working object; the check box writes
 * back into it, and updateEnabledState ties the minimum-gap controls to it. setResult must be
 * called before OK or Cancel, since both report their outcome through the result it stores.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using leagueScheduler.classes;
using leagueScheduler.classes.league.teambinding;
using leagueScheduler.classes.utility;
using leagueScheduler.classes.utility.listViewItems;

namespace leagueScheduler.forms.wizard
{
    public class TeamBindingsForm : Form
    {
        /// <summary>
        /// Working set the dialog edits; every group button acts on this object.
        /// </summary>
        private TeamBindings ivBindings;
        private FormResult ivResult;
        /// <summary>
        /// Target that only ButtonOK_Click writes to.
        /// </summary>
        private TeamBindings ivOriginalBindings;
        private IContainer components;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Label label1;
        private Button ButtonOK;
        private Button ButtonCancel;
        private Button RemoveButton;
        private Button ButtonEdit;
        private Button ButtonNew;
        private ListBox GroupsListBox;
        private Label label3;
        private Label label2;
        private CheckBox AllowSameDayCheckBox;
        private Label label4;
        private Label label7;
        private NumericUpDown MaxMinutesUpDown;
        private NumericUpDown MaxHoursUpDown;
        private Label label6;
        private Label label5;
        private NumericUpDown MinMinutesUpDown;
        private NumericUpDown MinHoursUpDown;

        /// <summary>
        /// Takes the league's bindings as the target and edits a deep copy of them, so nothing
        /// reaches the league before OK.
        /// </summary>
        public TeamBindingsForm()
        {
            InitializeComponent();
            ivOriginalBindings = Global.ivLeague.getTeamBindings();
            ivBindings = new TeamBindings();
            ivBindings.copyFrom(ivOriginalBindings);
            populateForm();
        }

        public void setResult(FormResult pResult)
        {
            ivResult = pResult;
            // Cleared so an outcome left over from an earlier showing can't be read as this one's.
            ivResult.reset();
        }


        private void ButtonNew_Click(object sender, EventArgs e)
        {
            TeamGroup group = new TeamGroup();
            // The ID is taken against the working set; an ID of 3 gives the default name "Group
            // 3".
            group.ID = Global.ivLeague.getIDGenerator().nextTeamGroupID(ivBindings);
            group.GroupName = "Group " + group.ID;
            TeamGroupForm form = new TeamGroupForm();
            form.setGroup(group);
            FormResult result = new FormResult();
            form.setResult(result);
            form.ShowDialog(this);
            // A group the user cancels is simply dropped, because it was never added to the
            // working set.
            if (result.isAccepted())
            {
                ivBindings.addGroup(group);
                writeTimes(ivBindings);
                populateForm();
            }
            form.Close();
            form.Dispose();
        }


        private void ButtonOK_Click(object sender, EventArgs e)
        {
            ivOriginalBindings.AllowDiffField = ivBindings.AllowDiffField;
            writeTimes(ivOriginalBindings);
            TeamGroup copy = null;
            // The target's groups are replaced wholesale by new TeamGroup objects, so it never
            // shares group instances with the working set.
            ivOriginalBindings.getAllGroups().Clear();
            foreach (TeamGroup group in ivBindings.getAllGroups())
            {
                copy = new TeamGroup();
                copy.copyFrom(group);
                ivOriginalBindings.addGroup(copy);
            }
            Global.ivLeague.setDirty(true);
            ivResult.doAccept();
            // Closed, not hidden: under Mono a modal dialog ended by Hide leaves its owner
            // disabled. The result stays readable in the FormResult.
            this.Close();
        }


        /// <summary>
        /// Writes the spinners' times into pBindings. Maximum 23 hours and 59 minutes keep both
        /// Int16 conversions in range; 1 hour and 30 minutes gives a TimeSpan of 1:30:00.
        /// </summary>
        private void writeTimes(TeamBindings pBindings)
        {
            pBindings.MaxTimeSameField = new TimeSpan(Convert.ToInt16(MaxHoursUpDown.Value), Convert.ToInt16(MaxMinutesUpDown.Value), 0);
            pBindings.MinTimeDiffField = new TimeSpan(Convert.ToInt16(MinHoursUpDown.Value), Convert.ToInt16(MinMinutesUpDown.Value), 0);
        }


        private void TeamBindingsForm_Load(object sender, EventArgs e)
        {
        }


        private void populateForm()
        {
            // Only the Hours and Minutes parts are shown, so a span of 90 minutes reads as 1 and
            // 30 and any Days part is left out.
            MinHoursUpDown.Value = ivBindings.MinTimeDiffField.Hours;
            MinMinutesUpDown.Value = ivBindings.MinTimeDiffField.Minutes;
            MaxHoursUpDown.Value = ivBindings.MaxTimeSameField.Hours;
            MaxMinutesUpDown.Value = ivBindings.MaxTimeSameField.Minutes;
            AllowSameDayCheckBox.Checked = ivBindings.AllowDiffField;
            GroupsListBox.Items.Clear();
            GroupListItem item = null;
            foreach (TeamGroup group in ivBindings.getAllGroups())
            {
                item = new GroupListItem(group);
                GroupsListBox.Items.Add(item);
            }
            updateEnabledState();
        }


        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            ivResult.doCancel();
            this.Close();
        }


        private void AllowSameDayCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ivBindings.AllowDiffField = AllowSameDayCheckBox.Checked;
            updateEnabledState();
        }


        private void updateEnabledState()
        {
            // The minimum gap between fields only applies when games on different fields are
            // allowed, so its controls follow the check box. The maximum gap stays enabled either
            // way.
            if (AllowSameDayCheckBox.Checked)
            {
                MinHoursUpDown.Enabled = true;
                MinMinutesUpDown.Enabled = true;
                label2.Enabled = true;
                return;
            }
            MinHoursUpDown.Enabled = false;
            MinMinutesUpDown.Enabled = false;
            label2.Enabled = false;
        }


        private void ButtonEdit_Click(object sender, EventArgs e)
        {
            if (GroupsListBox.SelectedItem != null)
            {
                // The group is edited in place, since the list item holds the same object that the
                // working set holds.
                TeamGroup group = ((GroupListItem)GroupsListBox.SelectedItem).getGroup();
                TeamGroupForm form = new TeamGroupForm();
                form.setGroup(group);
                FormResult result = new FormResult();
                form.setResult(result);
                form.ShowDialog(this);
                if (result.isAccepted())
                {
                    writeTimes(ivBindings);
                    populateForm();
                }
                form.Close();
                form.Dispose();
                GroupsListBox.Refresh();
            }
        }


        private void RemoveButton_Click(object sender, EventArgs e)
        {
            if (GroupsListBox.SelectedItem != null)
            {
                TeamGroup group = ((GroupListItem)GroupsListBox.SelectedItem).getGroup();
                // The group is removed from both the working set and the list box, so the two stay
                // in step without a full repopulate.
                ivBindings.removeGroup(group);
                GroupsListBox.Items.Remove(GroupsListBox.SelectedItem);
                GroupsListBox.Refresh();
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// The minute spinners step by 15 but accept any whole value from 0 to 59.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.GroupsListBox = new ListBox();
            this.RemoveButton = new Button();
            this.ButtonEdit = new Button();
            this.ButtonNew = new Button();
            this.groupBox2 = new GroupBox();
            this.label4 = new Label();
            this.label7 = new Label();
            this.MaxMinutesUpDown = new NumericUpDown();
            this.MaxHoursUpDown = new NumericUpDown();
            this.label6 = new Label();
            this.label5 = new Label();
            this.MinMinutesUpDown = new NumericUpDown();
            this.MinHoursUpDown = new NumericUpDown();
            this.label3 = new Label();
            this.label2 = new Label();
            this.AllowSameDayCheckBox = new CheckBox();
            this.label1 = new Label();
            this.ButtonOK = new Button();
            this.ButtonCancel = new Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((ISupportInitialize)(this.MaxMinutesUpDown)).BeginInit();
            ((ISupportInitialize)(this.MaxHoursUpDown)).BeginInit();
            ((ISupportInitialize)(this.MinMinutesUpDown)).BeginInit();
            ((ISupportInitialize)(this.MinHoursUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBox1.Controls.Add(this.GroupsListBox);
            this.groupBox1.Controls.Add(this.RemoveButton);
            this.groupBox1.Controls.Add(this.ButtonEdit);
            this.groupBox1.Controls.Add(this.ButtonNew);
            this.groupBox1.Location = new Point(12, 48);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(252, 218);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Groups";
            // 
            // GroupsListBox
            // 
            this.GroupsListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.GroupsListBox.FormattingEnabled = true;
            this.GroupsListBox.Location = new Point(5, 21);
            this.GroupsListBox.Name = "GroupsListBox";
            this.GroupsListBox.Size = new Size(160, 173);
            this.GroupsListBox.TabIndex = 3;
            // 
            // RemoveButton
            // 
            this.RemoveButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.RemoveButton.Location = new Point(171, 79);
            this.RemoveButton.Name = "RemoveButton";
            this.RemoveButton.Size = new Size(75, 23);
            this.RemoveButton.TabIndex = 2;
            this.RemoveButton.Text = "Remove";
            this.RemoveButton.UseVisualStyleBackColor = true;
            this.RemoveButton.Click += new EventHandler(this.RemoveButton_Click);
            // 
            // ButtonEdit
            // 
            this.ButtonEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ButtonEdit.Location = new Point(171, 50);
            this.ButtonEdit.Name = "ButtonEdit";
            this.ButtonEdit.Size = new Size(75, 23);
            this.ButtonEdit.TabIndex = 1;
            this.ButtonEdit.Text = "Edit";
            this.ButtonEdit.UseVisualStyleBackColor = true;
            this.ButtonEdit.Click += new EventHandler(this.ButtonEdit_Click);
            // 
            // ButtonNew
            // 
            this.ButtonNew.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ButtonNew.Location = new Point(171, 19);
            this.ButtonNew.Name = "ButtonNew";
            this.ButtonNew.Size = new Size(75, 25);
            this.ButtonNew.TabIndex = 0;
            this.ButtonNew.Text = "New";
            this.ButtonNew.UseVisualStyleBackColor = true;
            this.ButtonNew.Click += new EventHandler(this.ButtonNew_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.MaxMinutesUpDown);
            this.groupBox2.Controls.Add(this.MaxHoursUpDown);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.MinMinutesUpDown);
            this.groupBox2.Controls.Add(this.MinHoursUpDown);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.AllowSameDayCheckBox);
            this.groupBox2.Location = new Point(270, 48);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(303, 169);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Bindings";
            // 
            // label4
            // 
            this.label4.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label4.ImageAlign = ContentAlignment.BottomCenter;
            this.label4.Location = new Point(191, 110);
            this.label4.Name = "label4";
            this.label4.Size = new Size(40, 16);
            this.label4.TabIndex = 26;
            this.label4.Text = "Minutes";
            this.label4.TextAlign = ContentAlignment.BottomCenter;
            // 
            // label7
            // 
            this.label7.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new Point(146, 110);
            this.label7.Name = "label7";
            this.label7.Size = new Size(32, 16);
            this.label7.TabIndex = 25;
            this.label7.Text = "Hours";
            this.label7.TextAlign = ContentAlignment.BottomCenter;
            // 
            // MaxMinutesUpDown
            // 
            this.MaxMinutesUpDown.Increment = new decimal(new int[] { 15, 0, 0, 0 });
            this.MaxMinutesUpDown.Location = new Point(193, 126);
            this.MaxMinutesUpDown.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            this.MaxMinutesUpDown.Name = "MaxMinutesUpDown";
            this.MaxMinutesUpDown.Size = new Size(40, 20);
            this.MaxMinutesUpDown.TabIndex = 24;
            this.MaxMinutesUpDown.TextAlign = HorizontalAlignment.Right;
            // 
            // MaxHoursUpDown
            // 
            this.MaxHoursUpDown.Location = new Point(146, 126);
            this.MaxHoursUpDown.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            this.MaxHoursUpDown.Name = "MaxHoursUpDown";
            this.MaxHoursUpDown.Size = new Size(40, 20);
            this.MaxHoursUpDown.TabIndex = 23;
            this.MaxHoursUpDown.TextAlign = HorizontalAlignment.Right;
            // 
            // label6
            // 
            this.label6.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label6.ImageAlign = ContentAlignment.BottomCenter;
            this.label6.Location = new Point(244, 66);
            this.label6.Name = "label6";
            this.label6.Size = new Size(40, 16);
            this.label6.TabIndex = 22;
            this.label6.Text = "Minutes";
            this.label6.TextAlign = ContentAlignment.BottomCenter;
            // 
            // label5
            // 
            this.label5.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new Point(199, 66);
            this.label5.Name = "label5";
            this.label5.Size = new Size(32, 16);
            this.label5.TabIndex = 21;
            this.label5.Text = "Hours";
            this.label5.TextAlign = ContentAlignment.BottomCenter;
            // 
            // MinMinutesUpDown
            // 
            this.MinMinutesUpDown.Increment = new decimal(new int[] { 15, 0, 0, 0 });
            this.MinMinutesUpDown.Location = new Point(246, 82);
            this.MinMinutesUpDown.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            this.MinMinutesUpDown.Name = "MinMinutesUpDown";
            this.MinMinutesUpDown.Size = new Size(40, 20);
            this.MinMinutesUpDown.TabIndex = 20;
            this.MinMinutesUpDown.TextAlign = HorizontalAlignment.Right;
            // 
            // MinHoursUpDown
            // 
            this.MinHoursUpDown.Location = new Point(199, 82);
            this.MinHoursUpDown.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            this.MinHoursUpDown.Name = "MinHoursUpDown";
            this.MinHoursUpDown.Size = new Size(40, 20);
            this.MinHoursUpDown.TabIndex = 19;
            this.MinHoursUpDown.TextAlign = HorizontalAlignment.Right;
            // 
            // label3
            // 
            this.label3.Location = new Point(16, 112);
            this.label3.Name = "label3";
            this.label3.Size = new Size(149, 33);
            this.label3.TabIndex = 2;
            this.label3.Text = "Maximum time between games on the same field";
            // 
            // label2
            // 
            this.label2.Location = new Point(47, 71);
            this.label2.Name = "label2";
            this.label2.Size = new Size(153, 31);
            this.label2.TabIndex = 1;
            this.label2.Text = "Minimum time between games on the different fields";
            // 
            // AllowSameDayCheckBox
            // 
            this.AllowSameDayCheckBox.Location = new Point(11, 19);
            this.AllowSameDayCheckBox.Name = "AllowSameDayCheckBox";
            this.AllowSameDayCheckBox.Size = new Size(189, 54);
            this.AllowSameDayCheckBox.TabIndex = 0;
            this.AllowSameDayCheckBox.Text = "Allow teams in the same group to play on different fields on the same day.";
            this.AllowSameDayCheckBox.UseVisualStyleBackColor = true;
            this.AllowSameDayCheckBox.CheckedChanged += new EventHandler(this.AllowSameDayCheckBox_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(33, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(396, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Set up groups of teams and rules that bind them together";
            // 
            // ButtonOK
            // 
            this.ButtonOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ButtonOK.Location = new Point(465, 232);
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.Size = new Size(75, 23);
            this.ButtonOK.TabIndex = 3;
            this.ButtonOK.Text = "OK";
            this.ButtonOK.UseVisualStyleBackColor = true;
            this.ButtonOK.Click += new EventHandler(this.ButtonOK_Click);
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ButtonCancel.Location = new Point(331, 232);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new Size(75, 23);
            this.ButtonCancel.TabIndex = 4;
            this.ButtonCancel.Text = "Cancel";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            this.ButtonCancel.Click += new EventHandler(this.ButtonCancel_Click);
            // 
            // TeamBindingsForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(585, 278);
            this.ControlBox = false;
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "TeamBindingsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Team Bindings";
            this.Load += new EventHandler(this.TeamBindingsForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            ((ISupportInitialize)(this.MaxMinutesUpDown)).EndInit();
            ((ISupportInitialize)(this.MaxHoursUpDown)).EndInit();
            ((ISupportInitialize)(this.MinMinutesUpDown)).EndInit();
            ((ISupportInitialize)(this.MinHoursUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

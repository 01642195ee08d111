/*
 * Lets the organizer browse and edit the league's block-out time blocks. A tree built from
 * Global.ivLeague holds a root node, one node per division with its teams beneath it, and one node
 * per field; choosing a node fills the list with that node's time blocks. New and Edit open an
 * ExceptionDetail dialog that shares a FormResult with this form, and only an accepted result
 * marks the league dirty. Remove deletes the selected blocks through the league's time block
 * controller. Every action ends in refreshForm, which clears the selection and returns the tree to
 * its root.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using leagueScheduler.classes;
using leagueScheduler.classes.utility;
using leagueScheduler.classes.utility.listViewItems;
using leagueScheduler.classes.utility.treeNodes;
using leagueScheduler.classes.league;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.@field;

namespace leagueScheduler.forms.wizard
{
    public class ExceptionTimes : Form
    {
        private System.ComponentModel.IContainer components = null;

        private Panel panel1;
        private SplitContainer splitContainer1;
        private TreeView TimeBlockTree;
        private ListView TimeBlockList;
        private Button NewButton;
        private Button EditButton;
        private Button RemoveButton;
        private Button CloseButton;
        private ColumnHeader DivHeader;
        private ColumnHeader TeamHeader;
        private ColumnHeader LocationHeader;
        private ColumnHeader TypeHeader;
        private ColumnHeader DateHeader;
        private ColumnHeader StartTimeHeader;
        private ColumnHeader EndTimeHeader;
        private Label label1;
        /// <summary>
        /// First selected row, used only by Edit; refreshForm sets it back to null whenever the
        /// selection is cleared.
        /// </summary>
        private TimeBlockListItem currSelected;

        /// <summary>
        /// Builds the controls; the tree is filled from the league when the form loads.
        /// </summary>
        public ExceptionTimes()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing) 
        {
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the tree on the left and the detail list on the right, with Edit and Remove
        /// disabled until a list row is selected.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.splitContainer1 = new SplitContainer();
            this.TimeBlockTree = new TreeView();
            this.TimeBlockList = new ListView();
            this.DivHeader = new ColumnHeader();
            this.TeamHeader = new ColumnHeader();
            this.LocationHeader = new ColumnHeader();
            this.TypeHeader = new ColumnHeader();
            this.DateHeader = new ColumnHeader();
            this.StartTimeHeader = new ColumnHeader();
            this.EndTimeHeader = new ColumnHeader();
            this.NewButton = new Button();
            this.EditButton = new Button();
            this.RemoveButton = new Button();
            this.CloseButton = new Button();
            this.label1 = new Label();
            this.panel1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();

            this.panel1.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Bottom)
                            | AnchorStyles.Left)
                            | AnchorStyles.Right)));
            this.panel1.Controls.Add(this.splitContainer1);
            this.panel1.Location = new Point(1, 53);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(679, 306);
            this.panel1.TabIndex = 0;

            this.splitContainer1.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Bottom)
                            | AnchorStyles.Left)
                            | AnchorStyles.Right)));
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.TimeBlockTree);
            this.splitContainer1.Panel2.Controls.Add(this.TimeBlockList);
            this.splitContainer1.Size = new Size(679, 306);
            this.splitContainer1.SplitterDistance = 176;
            this.splitContainer1.TabIndex = 0;

            this.TimeBlockTree.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Bottom)
                            | AnchorStyles.Left)
                            | AnchorStyles.Right)));
            this.TimeBlockTree.Location = new Point(0, 0);
            this.TimeBlockTree.Name = "TimeBlockTree";
            this.TimeBlockTree.Size = new Size(174, 306);
            this.TimeBlockTree.TabIndex = 0;
            this.TimeBlockTree.AfterSelect += new TreeViewEventHandler(TimeBlockTree_AfterSelect);

            this.TimeBlockList.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Bottom)
                            | AnchorStyles.Left)
                            | AnchorStyles.Right)));
            this.TimeBlockList.Columns.AddRange(new ColumnHeader[] {
            this.DivHeader,
            this.TeamHeader,
            this.LocationHeader,
            this.TypeHeader,
            this.DateHeader,
            this.StartTimeHeader,
            this.EndTimeHeader});
            this.TimeBlockList.FullRowSelect = true;
            this.TimeBlockList.GridLines = true;
            this.TimeBlockList.Location = new Point(-3, 0);
            this.TimeBlockList.Name = "TimeBlockList";
            this.TimeBlockList.Size = new Size(499, 306);
            this.TimeBlockList.TabIndex = 0;
            this.TimeBlockList.UseCompatibleStateImageBehavior = false;
            this.TimeBlockList.View = View.Details;
            this.TimeBlockList.SelectedIndexChanged += new EventHandler(TimeBlockList_SelectedIndexChanged);
            this.TimeBlockList.ColumnClick += new ColumnClickEventHandler(TimeBlockList_ColumnClick);

            this.DivHeader.Text = "Division";
            this.DivHeader.Width = 65;
            this.TeamHeader.Text = "Team";
            this.LocationHeader.Text = "Location";
            this.LocationHeader.Width = 58;
            this.TypeHeader.Text = "Type";
            this.TypeHeader.Width = 51;
            this.DateHeader.Text = "Date";
            this.DateHeader.Width = 107;
            this.StartTimeHeader.Text = "Start Time";
            this.StartTimeHeader.Width = 69;
            this.EndTimeHeader.Text = "End Time";
            this.EndTimeHeader.Width = 65;

            this.NewButton.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Right)));
            this.NewButton.Location = new Point(686, 64);
            this.NewButton.Name = "NewButton";
            this.NewButton.Size = new Size(95, 25);
            this.NewButton.TabIndex = 1;
            this.NewButton.Text = "New Block";
            this.NewButton.UseVisualStyleBackColor = true;
            this.NewButton.Click += new EventHandler(NewButton_Click);

            this.EditButton.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Right)));
            this.EditButton.Enabled = false;
            this.EditButton.Location = new Point(685, 104);
            this.EditButton.Name = "EditButton";
            this.EditButton.Size = new Size(95, 25);
            this.EditButton.TabIndex = 2;
            this.EditButton.Text = "Edit Block";
            this.EditButton.UseVisualStyleBackColor = true;
            this.EditButton.Click += new EventHandler(EditButton_Click);

            this.RemoveButton.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Right)));
            this.RemoveButton.Enabled = false;
            this.RemoveButton.Location = new Point(685, 144);
            this.RemoveButton.Name = "RemoveButton";
            this.RemoveButton.Size = new Size(95, 25);
            this.RemoveButton.TabIndex = 3;
            this.RemoveButton.Text = "Remove Block";
            this.RemoveButton.UseVisualStyleBackColor = true;
            this.RemoveButton.Click += new EventHandler(RemoveButton_Click);

            this.CloseButton.Anchor = ((AnchorStyles) ((AnchorStyles.Top | AnchorStyles.Right)));
            this.CloseButton.Location = new Point(688, 245);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new Size(92, 35);
            this.CloseButton.TabIndex = 4;
            this.CloseButton.Text = "Close";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new EventHandler(CloseButton_Click);

            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (0)));
            this.label1.Location = new Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new Size(508, 20);
            this.label1.TabIndex = 5;
            this.label1.Text = "Block-Out Dates, Times, and Fields for Teams and/or Divisions";

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(792, 361);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.RemoveButton);
            this.Controls.Add(this.EditButton);
            this.Controls.Add(this.NewButton);
            this.Controls.Add(this.panel1);
            this.Name = "ExceptionTimes";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Block Dates, Times, & Fields";
            this.Load += new EventHandler(ExceptionTimes_Load);
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void ExceptionTimes_Load(object sender, EventArgs e)
        {
            setUpTreeView();
        }

        private void setUpTreeView()
        {
            // Clearing first makes a rebuild replace the tree rather than add a second copy.
            this.TimeBlockTree.Nodes.Clear();
            // This argument-less root node is always Nodes[0], which refreshForm selects.
            TimeBlockNode parentNode = new TimeBlockNode();
            this.TimeBlockTree.Nodes.Add(parentNode);

            TimeBlockNode divNode = null;
            TimeBlockNode teamNode = null;
            foreach (Division div in Global.ivLeague.getDivisions())
            {
                divNode = new TimeBlockNode(div);
                parentNode.Nodes.Add(divNode);
                foreach (Team team in div.getTeamCollection())
                {
                    teamNode = new TimeBlockNode(div, team);
                    divNode.Nodes.Add(teamNode);
                }
            }

            // Field nodes hang directly off the root, beside the divisions; the divNode variable
            // is only reused here.
            foreach (Field field in Global.ivLeague.getFieldCollection())
            {
                divNode = new TimeBlockNode(field);
                parentNode.Nodes.Add(divNode);
            }

            this.TimeBlockTree.ExpandAll();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void NewButton_Click(object sender, EventArgs e)
        {
            // The dialog writes its outcome into the shared FormResult, which is read after
            // ShowDialog returns.
            ExceptionDetail exceptionForm = new ExceptionDetail();
            FormResult result = new FormResult();
            exceptionForm.setResult(result);
            exceptionForm.initForm();
            // With a tree node chosen, the dialog is pre-filled from it; otherwise it opens blank.
            if (TimeBlockTree.SelectedNode != null)
            {
                exceptionForm.initFromSelectedNode((TimeBlockNode)TimeBlockTree.SelectedNode);
            }
            exceptionForm.ShowDialog();
            // The list is reset to the root even when the dialog is cancelled.
            refreshForm();
            if (result.isAccepted())
            {
                Global.ivLeague.setDirty(true);
            }
        }

        private void EditButton_Click(object sender, EventArgs e)
        {
            ExceptionDetail exceptionForm = new ExceptionDetail();
            FormResult result = new FormResult();
            exceptionForm.setResult(result);
            // Nothing opens without a selected row, and here the existing block is handed over
            // before initForm runs.
            if (currSelected != null)
            {
                exceptionForm.setTimeBlock(currSelected.getTimeBlock());
                exceptionForm.initForm();
                exceptionForm.ShowDialog();
                refreshForm();
                if (result.isAccepted())
                {
                    Global.ivLeague.setDirty(true);
                }
            }
        }

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            ListView.SelectedListViewItemCollection selected = TimeBlockList.SelectedItems;
            DialogResult response = DialogResult.Yes;
            String msg = "";
            // One or many selected rows change only the wording; with none, the method returns
            // before asking.
            if (selected.Count == 1)
            {
                TimeBlockListItem timeBlockItem = (TimeBlockListItem)selected[0];
                msg = "Are you sure you want to remove the selected time block?";
            }
            else if (selected.Count > 1)
            {
                msg = "Are you sure you want to remove all of the selected time blocks?";
            }
            else
            {
                return;
            }
            response = MessageBox.Show(msg, "Confirm Remove", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (response == DialogResult.Yes)
            {
                // Each selected row's block is removed from the controller, so a multi-selection
                // removes all of them in one pass.
                foreach (TimeBlockListItem item in selected)
                {
                    Global.ivLeague.getTimeBlockController().remove(item.getTimeBlock());
                }
                setUpTimeBlockList((TimeBlockNode)TimeBlockTree.SelectedNode);
                refreshForm();
                Global.ivLeague.setDirty(true);
            }
        }

        private void TimeBlockTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            setUpTimeBlockList((TimeBlockNode)TimeBlockTree.SelectedNode);
        }

        private void setUpTimeBlockList(TimeBlockNode pNode)
        {
            // The list is cleared first so it only ever shows pNode's blocks; pNode must be
            // non-null because it is dereferenced.
            TimeBlockList.Items.Clear();
            TimeBlockListItem listItem = null;
            foreach (TimeBlock tb in pNode.getTimeBlocks())
            {
                listItem = new TimeBlockListItem(tb);
                TimeBlockList.Items.Add(listItem);
            }
        }

        private void TimeBlockList_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListView.SelectedListViewItemCollection selected = TimeBlockList.SelectedItems;
            // Only the first selected row becomes currSelected, but Remove still acts on every
            // selected row. An emptied selection clears currSelected and disables both buttons.
            if (selected != null && selected.Count > 0)
            {
                currSelected = (TimeBlockListItem)selected[0];
                EditButton.Enabled = true;
                RemoveButton.Enabled = true;
            }
            else
            {
                currSelected = null;
                EditButton.Enabled = false;
                RemoveButton.Enabled = false;
            }
        }


        private void refreshForm()
        {
            currSelected = null;
            this.EditButton.Enabled = false;
            this.RemoveButton.Enabled = false;
            // Selecting the root node also reloads the list with its blocks, leaving the user back
            // at the top.
            TimeBlockTree.SelectedNode = TimeBlockTree.Nodes[0];
            setUpTimeBlockList((TimeBlockNode)TimeBlockTree.SelectedNode);
            TimeBlockTree.Focus();
        }

        private void TimeBlockList_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Each header click installs a fresh string comparer for that column index; assigning
            // ListViewItemSorter makes the ListView sort at once.
            TimeBlockList.ListViewItemSorter = new ListViewItemComparer(e.Column, COMPARE_AS.STRING);
        }
    }
}

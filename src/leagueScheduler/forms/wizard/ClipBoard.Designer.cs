using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using league = leagueScheduler.classes.league;
using util = leagueScheduler.classes.utility;

namespace leagueScheduler.forms.wizard
{
	/// <summary>
	/// Summary description for ClipBoard.
	/// </summary>
	public class ClipBoard : System.Windows.Forms.Form
	{
        private leagueScheduler.classes.utility.listViewItems.DragDropListItem m_ListViewItem;
        private ScheduleInterface m_pSchedule;

        private System.ComponentModel.IContainer m_components;

        private System.Windows.Forms.ListView ClipboardList;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ContextMenuStrip ContextMenu2;
        private System.Windows.Forms.ToolStripMenuItem cMenuMagic;
        private System.Windows.Forms.Button AddGameButton;
        private System.Windows.Forms.Button DeleteGameButton;
        private System.Windows.Forms.Button FlipGameButton;
        private System.Windows.Forms.Button PlaceGameButton;
        private System.Windows.Forms.GroupBox groupBox1;

        public ClipBoard()
        {
            InitializeComponent();
        }

        public void refresh()
        {
            ClipboardList.Items.Clear();
            foreach(league.division.Division d in classes.Global.ivLeague.getDivisions())
            {
                foreach(league.matchups.Game g in d.getGames())
                {
                    if(g.getTimeSlot() == null)
                    {
                        classes.utility.listViewItems.DragDropListItem l = new classes.utility.listViewItems.DragDropListItem(g, classes.utility.listViewItems.GameListItem.ListStyle.Clipboard);
                        ClipboardList.Items.Add(l);
                    }
                }
            }
        }
        public System.Windows.Forms.ListView getClipboardList()
        {
            return ClipboardList;
        }
        public void processDragItem()
        {
            if(m_ListViewItem != null)
            {
                if (m_ListViewItem.Source == classes.utility.listViewItems.DragDropListItem.ItemSource.Schedule)
                {
                    league.matchups.Game g = m_ListViewItem.getGame();
                    int nIndex = m_pSchedule.getScheduleList().Items.IndexOf(m_ListViewItem);

                    if (g != null && nIndex >= 0)
                    {
                        classes.utility.listViewItems.TimeSlotListItem lv;

                        league.schedule.TimeSlot t = g.getTimeSlot();

                        if (t != null)
                        {
                            lv = new classes.utility.listViewItems.TimeSlotListItem(
                                g.getTimeSlot());

                            m_pSchedule.getScheduleList().Items[nIndex] = lv;
                            g.releaseTimeSlot();
                            refresh();
                            m_pSchedule.refresh();

                            classes.Global.ivLeague.setDirty(true);
                        }
                    }
                }
            }
        }

        internal void setSchedule(ScheduleInterface pSchedule)
        {
            m_pSchedule = pSchedule;
        }

        private void DragDrop(object sender, DragEventArgs e)
        {
            classes.utility.listViewItems.DragDropListItem item = (classes.utility.listViewItems.DragDropListItem)e.Data.GetData(DataFormats.Serializable);

            if (item != null)
            {
                m_ListViewItem = item;

            }
        }

        private void DragEnter(object sender, DragEventArgs e)
        {
            classes.utility.listViewItems.DragDropListItem item = (classes.utility.listViewItems.DragDropListItem)e.Data.GetData(DataFormats.Serializable);

            if (item == null)
            {
                return;
            }

            if (item.Source == classes.utility.listViewItems.DragDropListItem.ItemSource.Schedule)
            {

                e.Effect = DragDropEffects.Move;

            }
            else
            {
                ClipboardList.SelectedItems.Clear();
                item.Selected = true;
            }

        }

        private void ListView_ItemDrag(object sender, ItemDragEventArgs e)
        {   
            try{                
                util.listViewItems.DragDropListItem itemDragged = (classes.utility.listViewItems.DragDropListItem)e.Item;
                itemDragged.Source = classes.utility.listViewItems.DragDropListItem.ItemSource.Clipboard;
                this.DoDragDrop(new DataObject(DataFormats.Serializable, itemDragged), DragDropEffects.Move);

                m_pSchedule.processDragItem();
            }
            catch(Exception ex){
                //report the failure to the user
                MessageBox.Show(ex.Message, "Clip Board");
            }
         }

        private void ClipboardList_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                Point p = new Point(e.X, e.Y);

                ContextMenu2.Show(ClipboardList, p);
            }
        }

        private void cMenuMagic_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("Yeah, right.");
        }

        private void AddGameButton_Click(object sender, System.EventArgs e)
        {
            NewGameDetail ngd = new NewGameDetail();
            ngd.ShowDialog();
            this.refresh();
        }
        private void DeleteGameButton_Click(object sender, System.EventArgs e)
        {
            int selectedCount = ClipboardList.SelectedItems.Count;

            if(selectedCount > 0)
            {
                String question = "Are you sure you want to remove " + selectedCount + " game(s)?";
                if(System.Windows.Forms.DialogResult.Yes == System.Windows.Forms.MessageBox.Show(question, "Confirm", System.Windows.Forms.MessageBoxButtons.YesNo))
                {
                    foreach (util.listViewItems.DragDropListItem li in ClipboardList.SelectedItems)
                    {
                        league.matchups.Game g = li.getGame(); 
                        if (g.Moveable)
                        {
                            if (g.isScheduled() == false)
                            {
                                g.releaseTimeSlot();
                            }   


                            league.division.Division d = g.getDivision();
                            d.removeGame(g);
                        }
                    }
                }
            }
            this.refresh();
        }

        private void FlipGameButton_Click(object sender, System.EventArgs e)
        {
            if (ClipboardList.SelectedItems.Count > 0)
            {
                foreach (util.listViewItems.DragDropListItem li in ClipboardList.SelectedItems)
                {
                    league.matchups.Game g = li.getGame();
                    if (g.Moveable)
                    {
                        if (g.isScheduled() == false)
                        {
                            g.releaseTimeSlot();
                        }

                        league.division.Team home = g.getHomeTeam();
                        g.setHomeTeam(g.getAwayTeam());
                        g.setAwayTeam(home);
                    }
                }
            }
            this.refresh();

        }
        private void PlaceGameButton_Click(object sender, System.EventArgs e)
        {
            if (ClipboardList.SelectedItems.Count > 0)
            {
                classes.Global.AppController.mousePointerToHourGlass();

                foreach (util.listViewItems.DragDropListItem li in ClipboardList.SelectedItems)
                {
                    league.matchups.Game g = li.getGame();
                    this.unscheduleGame(g);

                    this.refresh();
                    m_pSchedule.setupScheduleList();
                }

                classes.Global.AppController.mousePointerToNormal();
            }
        }

        private bool unscheduleGame(league.matchups.Game pGame)
        {
            classes.placement.TimeSlotMove move = null;
            DialogResult res = DialogResult.Cancel;

            foreach(classes.@field.Field f in classes.Global.ivLeague.getFieldCollection())
            {
                foreach(classes.@field.FieldOpening fo in f.getFieldOpenings())
                {
                    foreach(league.schedule.TimeSlot o in fo.getTimeSlots())
                    {
                        if(o.isAssigned()) continue;

                        move = new classes.placement.TimeSlotMove(pGame,o);

                        if(move.validate())
                        {
                            classes.Global.AppController.mousePointerToNormal();

                            res = MessageBox.Show(
                                o.getTime() + " on " + o.getField().Name + " is available. " +
                                "Would you like to place it here?",
                                "Placing Game: " + pGame.getHomeTeam().Name + " vs. " + pGame.getAwayTeam().Name,
                                MessageBoxButtons.YesNo);

                            if(res == DialogResult.Yes)
                            {
                                move.perform();
                                return true;
                            }

                            classes.Global.AppController.mousePointerToHourGlass();
                                
                        }
                            
                    }
                }
            }

            classes.Global.AppController.mousePointerToNormal();
            
            MessageBox.Show(
                "There are no more ideal time slot locations available for this game",
                "Placing Game: " + pGame.getAwayTeam().Name + " at " + pGame.getHomeTeam().Name);

            classes.Global.AppController.mousePointerToHourGlass();
            return false;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && m_components != null ) m_components.Dispose();
			base.Dispose( disposing );
		}

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_components = new System.ComponentModel.Container();
            this.ClipboardList = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.ContextMenu2 = new System.Windows.Forms.ContextMenuStrip(this.m_components);
            this.cMenuMagic = new System.Windows.Forms.ToolStripMenuItem();
            this.AddGameButton = new System.Windows.Forms.Button();
            this.DeleteGameButton = new System.Windows.Forms.Button();
            this.FlipGameButton = new System.Windows.Forms.Button();
            this.PlaceGameButton = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ContextMenu2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ClipboardList
            // 
            this.ClipboardList.AllowDrop = true;
            this.ClipboardList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ClipboardList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.ClipboardList.FullRowSelect = true;
            this.ClipboardList.GridLines = true;
            this.ClipboardList.Location = new System.Drawing.Point(0, 0);
            this.ClipboardList.Name = "ClipboardList";
            this.ClipboardList.Size = new System.Drawing.Size(224, 363);
            this.ClipboardList.TabIndex = 0;
            this.ClipboardList.UseCompatibleStateImageBehavior = false;
            this.ClipboardList.View = System.Windows.Forms.View.Details;
            this.ClipboardList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ClipboardList_MouseUp);
            this.ClipboardList.DragDrop += new System.Windows.Forms.DragEventHandler(this.DragDrop);
            this.ClipboardList.DragEnter += new System.Windows.Forms.DragEventHandler(this.DragEnter);
            this.ClipboardList.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.ListView_ItemDrag);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Division";
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Home";
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Away";
            // 
            // ContextMenu2
            // 
            this.ContextMenu2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cMenuMagic});
            this.ContextMenu2.Name = "ContextMenu2";
            this.ContextMenu2.ShowImageMargin = false;
            this.ContextMenu2.Size = new System.Drawing.Size(255, 26);
            // 
            // cMenuMagic
            // 
            this.cMenuMagic.Name = "cMenuMagic";
            this.cMenuMagic.Size = new System.Drawing.Size(254, 22);
            this.cMenuMagic.Text = "Magically Schedule All Selected Games";
            this.cMenuMagic.Click += new System.EventHandler(this.cMenuMagic_Click);
            // 
            // AddGameButton
            // 
            this.AddGameButton.Location = new System.Drawing.Point(6, 19);
            this.AddGameButton.Name = "AddGameButton";
            this.AddGameButton.Size = new System.Drawing.Size(95, 23);
            this.AddGameButton.TabIndex = 1;
            this.AddGameButton.Text = "Add Game";
            this.AddGameButton.UseVisualStyleBackColor = true;
            this.AddGameButton.Click += new System.EventHandler(this.AddGameButton_Click);
            // 
            // DeleteGameButton
            // 
            this.DeleteGameButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.DeleteGameButton.Location = new System.Drawing.Point(115, 19);
            this.DeleteGameButton.Name = "DeleteGameButton";
            this.DeleteGameButton.Size = new System.Drawing.Size(95, 23);
            this.DeleteGameButton.TabIndex = 2;
            this.DeleteGameButton.Text = "Delete Game";
            this.DeleteGameButton.UseVisualStyleBackColor = true;
            this.DeleteGameButton.Click += new System.EventHandler(this.DeleteGameButton_Click);
            // 
            // FlipGameButton
            // 
            this.FlipGameButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.FlipGameButton.Location = new System.Drawing.Point(6, 51);
            this.FlipGameButton.Name = "FlipGameButton";
            this.FlipGameButton.Size = new System.Drawing.Size(95, 23);
            this.FlipGameButton.TabIndex = 3;
            this.FlipGameButton.Text = "Flip Game";
            this.FlipGameButton.UseVisualStyleBackColor = true;
            this.FlipGameButton.Click += new System.EventHandler(this.FlipGameButton_Click);
            // 
            // PlaceGameButton
            // 
            this.PlaceGameButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.PlaceGameButton.Location = new System.Drawing.Point(115, 51);
            this.PlaceGameButton.Name = "PlaceGameButton";
            this.PlaceGameButton.Size = new System.Drawing.Size(95, 23);
            this.PlaceGameButton.TabIndex = 4;
            this.PlaceGameButton.Text = "Place Game";
            this.PlaceGameButton.UseVisualStyleBackColor = true;
            this.PlaceGameButton.Click += new System.EventHandler(this.PlaceGameButton_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.AddGameButton);
            this.groupBox1.Controls.Add(this.FlipGameButton);
            this.groupBox1.Controls.Add(this.PlaceGameButton);
            this.groupBox1.Controls.Add(this.DeleteGameButton);
            this.groupBox1.Location = new System.Drawing.Point(0, 367);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(224, 80);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Functions";
            // 
            // ClipBoard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(224, 447);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.ClipboardList);
            this.Location = new System.Drawing.Point(770, 60);
            this.MaximizeBox = false;
            this.Name = "ClipBoard";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Clip Board";
            this.ContextMenu2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

	}
}

/*
 * Lists every game of the league, one GameListItem row in the Manual style (home, away, field,
 * division, date, time, status), so the organizer can pin chosen games to time slots before the
 * schedule is generated. initForm fills the list; Assign (or a double click on a row) opens
 * ManualAssignmentDetail for the selected game, which writes the slot, locks the game and marks
 * the league dirty. The list is then filled again so the row shows the game's new field and time.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using leagueScheduler.classes;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.utility.listViewItems;

namespace leagueScheduler.forms.wizard
{
	/// <summary>
	/// Form for picking the game to assign manually to a time.
	/// </summary>
	public class ManualGameAssignment : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListView mvGameList;
		private System.Windows.Forms.ColumnHeader HomeHeader;
		private System.Windows.Forms.ColumnHeader AwayHeader;
		private System.Windows.Forms.ColumnHeader FieldHeader;
		private System.Windows.Forms.ColumnHeader DivisionHeader;
		private System.Windows.Forms.ColumnHeader DateHeader;
		private System.Windows.Forms.ColumnHeader TimeHeader;
		private System.Windows.Forms.ColumnHeader StatusHeader;
		private System.Windows.Forms.Button mvBtnAssign;
		private System.Windows.Forms.Button btnClose;

		/// <summary>
		/// Builds the controls; initForm must follow to fill the game list.
		/// </summary>
		public ManualGameAssignment()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Lists the games of every division, in division order. Assign stays disabled until a row
		/// is selected.
		/// </summary>
		public void initForm()
		{
			mvGameList.Items.Clear();
			foreach( Division div in Global.ivLeague.getDivisions() )
			{
				foreach( Game game in div.getGames() )
				{
					mvGameList.Items.Add( new GameListItem( game, GameListItem.ListStyle.Manual ) );
				}
			}
			mvBtnAssign.Enabled = false;
		}

		private void gameSelected(object sender, System.EventArgs e)
		{
			mvBtnAssign.Enabled = (mvGameList.SelectedItems.Count > 0);
		}

		private void Assign_Clicked(object sender, System.EventArgs e)
		{
			if( mvGameList.SelectedItems.Count > 0 )
			{
				Game game = ((GameListItem)mvGameList.SelectedItems[0]).getGame();
				ManualAssignmentDetail detail = new ManualAssignmentDetail();
				detail.initForm( game );
				detail.ShowDialog( this );
				initForm();
			}
		}

		private void closeBtnClicked(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary> 
		/// Clean up any resources being used.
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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.mvGameList = new System.Windows.Forms.ListView();
			this.HomeHeader = new System.Windows.Forms.ColumnHeader();
			this.AwayHeader = new System.Windows.Forms.ColumnHeader();
			this.FieldHeader = new System.Windows.Forms.ColumnHeader();
			this.DivisionHeader = new System.Windows.Forms.ColumnHeader();
			this.DateHeader = new System.Windows.Forms.ColumnHeader();
			this.TimeHeader = new System.Windows.Forms.ColumnHeader();
			this.StatusHeader = new System.Windows.Forms.ColumnHeader();
			this.mvBtnAssign = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(12, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(300, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "Select A Game To Assign To A Time";
			// 
			// GameList
			// 
			this.mvGameList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mvGameList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.HomeHeader,
				this.AwayHeader,
				this.FieldHeader,
				this.DivisionHeader,
				this.DateHeader,
				this.TimeHeader,
				this.StatusHeader});
			this.mvGameList.FullRowSelect = true;
			this.mvGameList.GridLines = true;
			this.mvGameList.HideSelection = false;
			this.mvGameList.Location = new System.Drawing.Point(12, 44);
			this.mvGameList.MultiSelect = false;
			this.mvGameList.Name = "GameList";
			this.mvGameList.Size = new System.Drawing.Size(608, 300);
			this.mvGameList.TabIndex = 1;
			this.mvGameList.UseCompatibleStateImageBehavior = false;
			this.mvGameList.View = System.Windows.Forms.View.Details;
			this.mvGameList.SelectedIndexChanged += new System.EventHandler(this.gameSelected);
			this.mvGameList.DoubleClick += new System.EventHandler(this.Assign_Clicked);
			// 
			// HomeHeader
			// 
			this.HomeHeader.Text = "Home";
			this.HomeHeader.Width = 110;
			// 
			// AwayHeader
			// 
			this.AwayHeader.Text = "Away";
			this.AwayHeader.Width = 110;
			// 
			// FieldHeader
			// 
			this.FieldHeader.Text = "Field";
			this.FieldHeader.Width = 90;
			// 
			// DivisionHeader
			// 
			this.DivisionHeader.Text = "Division";
			this.DivisionHeader.Width = 90;
			// 
			// DateHeader
			// 
			this.DateHeader.Text = "Date";
			this.DateHeader.Width = 100;
			// 
			// TimeHeader
			// 
			this.TimeHeader.Text = "Time";
			this.TimeHeader.Width = 60;
			// 
			// StatusHeader
			// 
			this.StatusHeader.Text = "Status";
			this.StatusHeader.Width = 44;
			// 
			// AssignButton
			// 
			this.mvBtnAssign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mvBtnAssign.Enabled = false;
			this.mvBtnAssign.Location = new System.Drawing.Point(426, 356);
			this.mvBtnAssign.Name = "AssignButton";
			this.mvBtnAssign.Size = new System.Drawing.Size(100, 24);
			this.mvBtnAssign.TabIndex = 2;
			this.mvBtnAssign.Text = "Assign Time...";
			this.mvBtnAssign.UseVisualStyleBackColor = true;
			this.mvBtnAssign.Click += new System.EventHandler(this.Assign_Clicked);
			// 
			// CloseButton
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.Location = new System.Drawing.Point(539, 356);
			this.btnClose.Name = "CloseButton";
			this.btnClose.Size = new System.Drawing.Size(81, 24);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "Close";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.closeBtnClicked);
			// 
			// ManualGameAssignment
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(632, 392);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.mvBtnAssign);
			this.Controls.Add(this.mvGameList);
			this.Controls.Add(this.label1);
			this.Name = "ManualGameAssignment";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Manual Game Assignment";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}

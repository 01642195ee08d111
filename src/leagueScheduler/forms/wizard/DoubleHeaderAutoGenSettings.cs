/*
 * Lets the organiser edit the double-header settings of each division that plays double headers,
 * one division at a time, and decides when the wizard may move past this step. The list shows only
 * those divisions. Selecting a row makes it the chosen division and reloads every settings control
 * from its stored settings, with change handlers muted. After that, each control change writes
 * straight back to the division's settings and refreshes its row. The Next button runs a
 * completeness check and a match-up notice, and the result object passed in beforehand tells the
 * caller whether the step was accepted or cancelled.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using leagueScheduler.classes;
using leagueScheduler.classes.utility;
using leagueScheduler.classes.league;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.utility.listViewItems;

namespace leagueScheduler.forms.wizard
{
	public class DoubleHeaderAutoGenSettings:Form
	{
		
		/// <summary>
		/// Must be set through setFormResult before shouldShow, Next, Back or Exit run, since all
		/// of them call it.
		/// </summary>
		FormResult _result;
		Division _chosenDivision;
		/// <summary>
		/// The list row for _chosenDivision; updateDivisionItem redraws it after any settings
		/// change.
		/// </summary>
		DivisionDoubleHeadListItem _activeDivisionItem;
		/// <summary>
		/// True while initLoad pushes stored values into the controls, so the change handlers do
		/// not write those same values back.
		/// </summary>
		bool _ignoreChangeNotifications = false;
		
		/// <summary>
		/// Limits the placement warning to once per division load; initLoad resets it.
		/// </summary>
		bool _isFirstChangeWarning = true;

		private ListView DivisionList;
		private ColumnHeader DivisionIdColumn;
		private ColumnHeader DivisionColumn;
		private ColumnHeader TypeColumn;
		private Label label1;
		private Button NextButton;
		private Button BackButton;
		private GroupBox DivisionGroupBox;
		private Panel NormalTypePanel;
		private GroupBox groupBox2;
		private RadioButton SameOpponentRB;
		private RadioButton DifferentOpponentRB;
		private Label label3;
		private ComboBox NumDoublesList;
		private Panel GeneralPanel;
		private GroupBox groupBox3;
		private Label label5;
		private ComboBox MaxRestSpanList;
		private Label label4;
		private ComboBox MinRestSpanList;
		private Panel SameFieldPanel;
		private Button TravelButton;
		private Panel TravelPanel;
		private CheckBox SameFieldCheckBox;
		private Panel SizePanel;
		private Label label2;
		private ComboBox DoubleHeaderSizeList;
		private ColumnHeader MessageColumn;
		private MainMenu mainMenu;
		private MenuItem fileMenuItem;
		private MenuItem saveMenuItem;
		private MenuItem saveAsMenuItem;
		private MenuItem separatorMenuItem;
		private MenuItem exitMenuItem;
		private IContainer components;


		#region METHODS

		public DoubleHeaderAutoGenSettings()
		{
			InitializeComponent();
		}

		public void setFormResult (FormResult pResult)
		{
			_result = pResult;
		}
		
		
		/// <summary>
		/// Returns true if any division plays double headers; otherwise it accepts the result
		/// itself, so the caller can skip this step without showing the form.
		/// </summary>
		public bool shouldShow ()
		{
			foreach(Division d in Global.ivLeague.getDivisions()){
				if (d.getGameSettings().getDoDoubleHeaders()) {
					return true;
				}
			}
			_result.doAccept();
			return false;
		}

		
		/// <summary>
		/// If the check fails, the form stays open with the first incomplete division selected.
		/// </summary>
		void onNextBtnClick (object sender, EventArgs e)
		{
			if (okToClose())
			{
				_result.doAccept();
				this.Close();
			}
		}
		void onBackBtnClick (object sender, EventArgs e)
		{
			_result.doCancel();
			this.Close();
		}
		
		
		

		/// <summary>
		/// Runs two passes. Far-travel divisions whose teams have no travel fields block closing.
		/// Only when none block does it give a non-blocking notice for normal divisions that use
		/// conferences and same opponents. Returns true exactly when nothing blocked.
		/// </summary>
		bool okToClose ()
		{
			ArrayList erroredDivisions	= new ArrayList();
			ArrayList notifyDivisions	= new ArrayList();
			string m;
			
			//notify if FAR TRAVEL but no TRAVEL FIELDS are set.
			foreach(Division d in Global.ivLeague.getDivisions()){
				if (d.getGameSettings().getDoDoubleHeaders() && d.getGameSettings().getDoubleHeaderSettings().getReason()==DH_REASON.FAR_TRAVEL && !divisionCheckFarTravel(d)){
					erroredDivisions.Add(d);
				}
			}
			if (erroredDivisions.Count > 0)
			{
				m =  "You must complete settings for the following divisions:";
				m += "\n\n";
				foreach(Division d in erroredDivisions)
					m += " -" + d.Name + "\n";
				MessageBox.Show(m, "Incomplete settings");
				
				// Selecting the row fires onDivisionItemSelect, which loads that division's
				// settings into the controls.
				switchToDivision( (Division)erroredDivisions[0]);
			}
			else
			{
				//notify if CONF and SAME OPPONENT are used.
				foreach(Division d in Global.ivLeague.getDivisions()){
					if (d.getGameSettings().getDoDoubleHeaders() && d.getGameSettings().getDoubleHeaderSettings().getReason()==DH_REASON.NORMAL && d.getGameSettings().getDoubleHeaderSettings().getSameOpponent() && d.usesConferences()){
						notifyDivisions.Add(d);
					}
				}
				if (notifyDivisions.Count > 0)
				{
					m =  "The following divisions use Conference Play and \nrequire Same Opponent Double Headers:";
					m += "\n\n";
					foreach(Division d in notifyDivisions)
						m += " -" + d.Name + "\n";
					m += "\n";
					m += "Because of complexities with the game generator, \nthese conditions require that you take upon yourself \nto manually check the auto-generated match-ups for \npossible anomalies.";
					MessageBox.Show(m, "Possible Matchup Anomalies");
				}
			}
			
			return (erroredDivisions.Count == 0);
		}
		
		void switchToDivision (Division pDivision)
		{
			foreach (DivisionDoubleHeadListItem lvi in DivisionList.Items){
				if (lvi.getDivision().Equals(pDivision)){
					lvi.Selected = true;
				}
			}
		}
		
		/// <summary>
		/// True as soon as any single team has travel fields; a division with no teams gives false.
		/// </summary>
		bool divisionCheckFarTravel(Division pDivision)
		{
			foreach(Team t in pDivision.getTeamCollection())
			{
				if (t.hasTravelFields())
					return true;
			}
			
			return false;
		}
		
		

		
		/// <summary>
		/// Needs a selected row; handlers only reach it after onDivisionItemSelect has set
		/// _activeDivisionItem.
		/// </summary>
		void updateDivisionItem ()
		{
			_activeDivisionItem.update();
			DivisionList.Refresh();
		}

		/// <summary>
		/// Selecting the first row triggers onDivisionItemSelect and so initLoad. If no division
		/// plays double headers, nothing is selected and the settings controls stay unloaded.
		/// </summary>
		void initLoadView()
		{
			DivisionDoubleHeadListItem _first = null;
			DivisionDoubleHeadListItem _d;
			DivisionList.Items.Clear();
			foreach(Division _div in Global.ivLeague.getDivisions()){
				if (_div.getGameSettings().getDoDoubleHeaders()){
					_d = new DivisionDoubleHeadListItem(_div);
					if (_first == null)
						_first = _d;
					DivisionList.Items.Add(_d);
				}
			}
			if (_first != null)
				_first.Selected = true;
		}

		#endregion  //METHODS
		
		
		#region Windows Forms Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The DivisionID column has width 0, so it is hidden. NormalTypePanel and TravelPanel
		/// occupy nearly the same spot, and loadTravelOptions shows at most one of them.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.DivisionList = new ListView();
			this.DivisionIdColumn = new ColumnHeader();
			this.DivisionColumn = new ColumnHeader();
			this.TypeColumn = new ColumnHeader();
			this.MessageColumn = new ColumnHeader();
			this.label1 = new Label();
			this.NextButton = new Button();
			this.BackButton = new Button();
			this.DivisionGroupBox = new GroupBox();
			this.GeneralPanel = new Panel();
			this.SizePanel = new Panel();
			this.label2 = new Label();
			this.DoubleHeaderSizeList = new ComboBox();
			this.groupBox3 = new GroupBox();
			this.label5 = new Label();
			this.MaxRestSpanList = new ComboBox();
			this.label4 = new Label();
			this.MinRestSpanList = new ComboBox();
			this.SameFieldPanel = new Panel();
			this.SameFieldCheckBox = new CheckBox();
			this.NormalTypePanel = new Panel();
			this.groupBox2 = new GroupBox();
			this.SameOpponentRB = new RadioButton();
			this.DifferentOpponentRB = new RadioButton();
			this.label3 = new Label();
			this.NumDoublesList = new ComboBox();
			this.TravelPanel = new Panel();
			this.TravelButton = new Button();
			this.mainMenu = new MainMenu(this.components);
			this.fileMenuItem = new MenuItem();
			this.saveMenuItem = new MenuItem();
			this.saveAsMenuItem = new MenuItem();
			this.separatorMenuItem = new MenuItem();
			this.exitMenuItem = new MenuItem();
			this.DivisionGroupBox.SuspendLayout();
			this.GeneralPanel.SuspendLayout();
			this.SizePanel.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SameFieldPanel.SuspendLayout();
			this.NormalTypePanel.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.TravelPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// DivisionList
			// 
			this.DivisionList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.DivisionList.Columns.AddRange(new ColumnHeader[] {
				this.DivisionIdColumn,
				this.DivisionColumn,
				this.TypeColumn,
				this.MessageColumn});
			this.DivisionList.FullRowSelect = true;
			this.DivisionList.GridLines = true;
			this.DivisionList.HideSelection = false;
			this.DivisionList.Location = new Point(0, 42);
			this.DivisionList.MultiSelect = false;
			this.DivisionList.Name = "DivisionList";
			this.DivisionList.Size = new Size(382, 182);
			this.DivisionList.TabIndex = 35;
			this.DivisionList.UseCompatibleStateImageBehavior = false;
			this.DivisionList.View = View.Details;
			this.DivisionList.SelectedIndexChanged += new EventHandler(this.onDivisionItemSelect);
			// 
			// DivisionIdColumn
			// 
			this.DivisionIdColumn.Text = "DivisionID";
			this.DivisionIdColumn.Width = 0;
			// 
			// DivisionColumn
			// 
			this.DivisionColumn.Text = "Division";
			this.DivisionColumn.Width = 155;
			// 
			// TypeColumn
			// 
			this.TypeColumn.Text = "Type";
			this.TypeColumn.Width = 105;
			// 
			// MessageColumn
			// 
			this.MessageColumn.Text = "Message";
			this.MessageColumn.Width = 100;
			// 
			// label1
			// 
			this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.label1.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label1.Location = new Point(5, 0);
			this.label1.Name = "label1";
			this.label1.Size = new Size(376, 48);
			this.label1.TabIndex = 34;
			this.label1.Text = "Double Header Match-Up Settings...";
			this.label1.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// NextButton
			// 
			this.NextButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.NextButton.Location = new Point(264, 480);
			this.NextButton.Name = "NextButton";
			this.NextButton.Size = new Size(96, 24);
			this.NextButton.TabIndex = 33;
			this.NextButton.Text = "Next >>";
			this.NextButton.Click += new EventHandler(this.onNextBtnClick);
			// 
			// BackButton
			// 
			this.BackButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.BackButton.Location = new Point(24, 480);
			this.BackButton.Name = "BackButton";
			this.BackButton.Size = new Size(96, 24);
			this.BackButton.TabIndex = 32;
			this.BackButton.Text = "<< Back";
			this.BackButton.Click += new EventHandler(this.onBackBtnClick);
			// 
			// DivisionGroupBox
			// 
			this.DivisionGroupBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.DivisionGroupBox.Controls.Add(this.GeneralPanel);
			this.DivisionGroupBox.Controls.Add(this.NormalTypePanel);
			this.DivisionGroupBox.Controls.Add(this.TravelPanel);
			this.DivisionGroupBox.Location = new Point(2, 223);
			this.DivisionGroupBox.Name = "DivisionGroupBox";
			this.DivisionGroupBox.Size = new Size(378, 248);
			this.DivisionGroupBox.TabIndex = 36;
			this.DivisionGroupBox.TabStop = false;
			this.DivisionGroupBox.Text = "Settings";
			// 
			// GeneralPanel
			// 
			this.GeneralPanel.Controls.Add(this.SizePanel);
			this.GeneralPanel.Controls.Add(this.groupBox3);
			this.GeneralPanel.Controls.Add(this.SameFieldPanel);
			this.GeneralPanel.Location = new Point(8, 16);
			this.GeneralPanel.Name = "GeneralPanel";
			this.GeneralPanel.Size = new Size(360, 136);
			this.GeneralPanel.TabIndex = 6;
			// 
			// SizePanel
			// 
			this.SizePanel.Controls.Add(this.label2);
			this.SizePanel.Controls.Add(this.DoubleHeaderSizeList);
			this.SizePanel.Location = new Point(4, 0);
			this.SizePanel.Name = "SizePanel";
			this.SizePanel.Size = new Size(348, 24);
			this.SizePanel.TabIndex = 8;
			// 
			// label2
			// 
			this.label2.Location = new Point(44, 7);
			this.label2.Name = "label2";
			this.label2.Size = new Size(221, 16);
			this.label2.TabIndex = 8;
			this.label2.Text = "= Number Of Games In A Double Header";
			// 
			// DoubleHeaderSizeList
			// 
			this.DoubleHeaderSizeList.DropDownStyle = ComboBoxStyle.DropDownList;
			this.DoubleHeaderSizeList.Items.AddRange(new object[] {
				"2",
				"3",
				"4"});
			this.DoubleHeaderSizeList.Location = new Point(5, 2);
			this.DoubleHeaderSizeList.Name = "DoubleHeaderSizeList";
			this.DoubleHeaderSizeList.Size = new Size(40, 21);
			this.DoubleHeaderSizeList.TabIndex = 7;
			this.DoubleHeaderSizeList.SelectedIndexChanged += new EventHandler(this.onDoubleHeaderSizeChange);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.label5);
			this.groupBox3.Controls.Add(this.MaxRestSpanList);
			this.groupBox3.Controls.Add(this.label4);
			this.groupBox3.Controls.Add(this.MinRestSpanList);
			this.groupBox3.Location = new Point(10, 61);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new Size(232, 72);
			this.groupBox3.TabIndex = 7;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Rest Time Between Games";
			// 
			// label5
			// 
			this.label5.Location = new Point(109, 43);
			this.label5.Name = "label5";
			this.label5.Size = new Size(115, 16);
			this.label5.TabIndex = 3;
			this.label5.Text = "= Maximum Allowed";
			// 
			// MaxRestSpanList
			// 
			this.MaxRestSpanList.DropDownStyle = ComboBoxStyle.DropDownList;
			this.MaxRestSpanList.Items.AddRange(new object[] {
				"no rest time",
				"1 Game Length",
				"2 Game Lengths",
				"3 Game Lengths",
				"4 Game Lengths",
				"5 Game Lengths",
				"6 Game Lengths",
				"7 Game Lengths",
				"8 Game Lengths",
				"9 Game Lengths"});
			this.MaxRestSpanList.Location = new Point(8, 40);
			this.MaxRestSpanList.Name = "MaxRestSpanList";
			this.MaxRestSpanList.Size = new Size(104, 21);
			this.MaxRestSpanList.TabIndex = 2;
			this.MaxRestSpanList.SelectedIndexChanged += new EventHandler(this.onMaxRestSpansChange);
			// 
			// label4
			// 
			this.label4.Location = new Point(110, 20);
			this.label4.Name = "label4";
			this.label4.Size = new Size(114, 16);
			this.label4.TabIndex = 1;
			this.label4.Text = "= Minimum Required";
			// 
			// MinRestSpanList
			// 
			this.MinRestSpanList.DropDownStyle = ComboBoxStyle.DropDownList;
			this.MinRestSpanList.Items.AddRange(new object[] {
				"no minimum",
				"1 Game Length",
				"2 Game Lengths",
				"3 Game Lengths",
				"4 Game Lengths",
				"5 Game Lengths",
				"6 Game Lengths",
				"7 Game Lengths",
				"8 Game Lengths",
				"9 Game Lengths"});
			this.MinRestSpanList.Location = new Point(8, 16);
			this.MinRestSpanList.Name = "MinRestSpanList";
			this.MinRestSpanList.Size = new Size(104, 21);
			this.MinRestSpanList.TabIndex = 0;
			this.MinRestSpanList.SelectedIndexChanged += new EventHandler(this.onMinRestSpansChange);
			// 
			// SameFieldPanel
			// 
			this.SameFieldPanel.Controls.Add(this.SameFieldCheckBox);
			this.SameFieldPanel.Location = new Point(3, 28);
			this.SameFieldPanel.Name = "SameFieldPanel";
			this.SameFieldPanel.Size = new Size(345, 24);
			this.SameFieldPanel.TabIndex = 7;
			// 
			// SameFieldCheckBox
			// 
			this.SameFieldCheckBox.Location = new Point(8, 3);
			this.SameFieldCheckBox.Name = "SameFieldCheckBox";
			this.SameFieldCheckBox.Size = new Size(192, 16);
			this.SameFieldCheckBox.TabIndex = 2;
			this.SameFieldCheckBox.Text = "Must Play On The Same Field";
			this.SameFieldCheckBox.CheckedChanged += new EventHandler(this.onSameFieldCheckedChanged);
			// 
			// NormalTypePanel
			// 
			this.NormalTypePanel.Controls.Add(this.groupBox2);
			this.NormalTypePanel.Controls.Add(this.label3);
			this.NormalTypePanel.Controls.Add(this.NumDoublesList);
			this.NormalTypePanel.Location = new Point(8, 155);
			this.NormalTypePanel.Name = "NormalTypePanel";
			this.NormalTypePanel.Size = new Size(360, 88);
			this.NormalTypePanel.TabIndex = 5;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.SameOpponentRB);
			this.groupBox2.Controls.Add(this.DifferentOpponentRB);
			this.groupBox2.Location = new Point(7, 27);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new Size(216, 56);
			this.groupBox2.TabIndex = 6;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Opponent Selection";
			// 
			// SameOpponentRB
			// 
			this.SameOpponentRB.Location = new Point(8, 16);
			this.SameOpponentRB.Name = "SameOpponentRB";
			this.SameOpponentRB.Size = new Size(176, 16);
			this.SameOpponentRB.TabIndex = 1;
			this.SameOpponentRB.Text = "Must Play Same Opponent";
			this.SameOpponentRB.CheckedChanged += new EventHandler(this.onSameOpponentCheckedChanged);
			// 
			// DifferentOpponentRB
			// 
			this.DifferentOpponentRB.Location = new Point(8, 31);
			this.DifferentOpponentRB.Name = "DifferentOpponentRB";
			this.DifferentOpponentRB.Size = new Size(176, 16);
			this.DifferentOpponentRB.TabIndex = 0;
			this.DifferentOpponentRB.Text = "Must Play Different Opponents";
			this.DifferentOpponentRB.CheckedChanged += new EventHandler(this.onDiffOpponentCheckedChanged);
			// 
			// label3
			// 
			this.label3.Location = new Point(55, 7);
			this.label3.Name = "label3";
			this.label3.Size = new Size(242, 16);
			this.label3.TabIndex = 5;
			this.label3.Text = "= Number Of Double Headers For Each Team";
			// 
			// NumDoublesList
			// 
			this.NumDoublesList.DropDownStyle = ComboBoxStyle.DropDownList;
			this.NumDoublesList.Location = new Point(7, 3);
			this.NumDoublesList.Name = "NumDoublesList";
			this.NumDoublesList.Size = new Size(49, 21);
			this.NumDoublesList.TabIndex = 4;
			this.NumDoublesList.SelectedIndexChanged += new EventHandler(this.onDoubleHeadersPerTeam);
			// 
			// TravelPanel
			// 
			this.TravelPanel.Controls.Add(this.TravelButton);
			this.TravelPanel.Location = new Point(8, 153);
			this.TravelPanel.Name = "TravelPanel";
			this.TravelPanel.Size = new Size(360, 33);
			this.TravelPanel.TabIndex = 8;
			// 
			// TravelButton
			// 
			this.TravelButton.Location = new Point(8, 2);
			this.TravelButton.Name = "TravelButton";
			this.TravelButton.Size = new Size(136, 27);
			this.TravelButton.TabIndex = 0;
			this.TravelButton.Text = "Team Travel Fields";
			this.TravelButton.Click += new EventHandler(this.onTravelFieldsClick);
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new MenuItem[] {
				this.fileMenuItem});
			// 
			// fileMenuItem
			// 
			this.fileMenuItem.Index = 0;
			this.fileMenuItem.MenuItems.AddRange(new MenuItem[] {
				this.saveMenuItem,
				this.saveAsMenuItem,
				this.separatorMenuItem,
				this.exitMenuItem});
			this.fileMenuItem.Text = "File";
			// 
			// saveMenuItem
			// 
			this.saveMenuItem.Index = 0;
			this.saveMenuItem.Text = "Save";
			this.saveMenuItem.Click += new EventHandler(this.onSaveMenuClick);
			// 
			// saveAsMenuItem
			// 
			this.saveAsMenuItem.Index = 1;
			this.saveAsMenuItem.Text = "Save As...";
			this.saveAsMenuItem.Click += new EventHandler(this.onSaveAsMenuClick);
			// 
			// separatorMenuItem
			// 
			this.separatorMenuItem.Index = 2;
			this.separatorMenuItem.Text = "-";
			// 
			// exitMenuItem
			// 
			this.exitMenuItem.Index = 3;
			this.exitMenuItem.Text = "Exit";
			this.exitMenuItem.Click += new EventHandler(this.onExitMenuClick);
			// 
			// DoubleHeaderAutoGenSettings
			// 
			this.AutoScaleBaseSize = new Size(5, 13);
			this.ClientSize = new Size(384, 517);
			this.ControlBox = false;
			this.Controls.Add(this.DivisionGroupBox);
			this.Controls.Add(this.DivisionList);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.NextButton);
			this.Controls.Add(this.BackButton);
			this.Menu = this.mainMenu;
			this.Name = "DoubleHeaderAutoGenSettings";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Special Double Header Settings";
			this.Load += new EventHandler(this.onFormLoad);
			this.DivisionGroupBox.ResumeLayout(false);
			this.GeneralPanel.ResumeLayout(false);
			this.SizePanel.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.SameFieldPanel.ResumeLayout(false);
			this.NormalTypePanel.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.TravelPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
		
		
		#region CONTROL HANDLERS (Click, SelectedIndexChange)
		//CONTROL METHODS
		void onFormLoad (object sender, System.EventArgs e)
		{
			initLoadView();
		}

		
		void initLoad()
		{

				_ignoreChangeNotifications = true;
				_isFirstChangeWarning = true;
				
				// Sizes 2 to 4 map to indexes 0 to 2; size 3 selects index 1.
				DoubleHeaderSizeList.SelectedIndex = _chosenDivision.getGameSettings().getDoubleHeaderSettings().getSize() - 2;
				// The rest-span index equals the number of game lengths, with 0 meaning none.
				MinRestSpanList.SelectedIndex = _chosenDivision.getGameSettings().getDoubleHeaderSettings().getMinRestSpans();
				MaxRestSpanList.SelectedIndex = _chosenDivision.getGameSettings().getDoubleHeaderSettings().getMaxRestSpans();
				// Must follow the size, because the per-team choices depend on it.
				loadnumDoublesList();
				if (_chosenDivision.getGameSettings().getDoubleHeaderSettings().getSameOpponent()){
					DifferentOpponentRB.Checked = false;
					SameOpponentRB.Checked = true;
				} else {
					SameOpponentRB.Checked = false;
					DifferentOpponentRB.Checked = true;
				}
				SameFieldCheckBox.Checked = _chosenDivision.getGameSettings().getDoubleHeaderSettings().getSameField();
				
				loadTravelOptions();
				updateDivisionItem();
				
				_ignoreChangeNotifications = false;
		}
		
		/// <summary>
		/// Index 0 is "max" and index n means n double headers. With 10 games per team and size 3,
		/// the maximum is 10/3 = 3, giving max,1,2,3. A stored value of 5 is clamped to 3, and a
		/// stored 0 selects "max". If games per team is less than the size, only "max" is offered.
		/// </summary>
		void loadnumDoublesList()
		{
			int _maxPossible = _chosenDivision.getGameSettings().getGamesPerTeam() / _chosenDivision.getGameSettings().getDoubleHeaderSettings().getSize();
			NumDoublesList.Items.Clear();
			NumDoublesList.Items.Add("max");
			for (int _i=1; _i<=_maxPossible; _i++)
			{
				NumDoublesList.Items.Add(Convert.ToString(_i));
			}
			if (_chosenDivision.getGameSettings().getDoubleHeaderSettings().getDoubleHeadersPerTeam() > _maxPossible){
				_chosenDivision.getGameSettings().getDoubleHeaderSettings().setDoubleHeadersPerTeam(_maxPossible);
			}
			NumDoublesList.SelectedIndex = _chosenDivision.getGameSettings().getDoubleHeaderSettings().getDoubleHeadersPerTeam();
		}
		
		/// <summary>
		/// A reason other than these three leaves the panels as they were.
		/// </summary>
		void loadTravelOptions()
		{
			switch (_chosenDivision.getGameSettings().getDoubleHeaderSettings().getReason())
			{
				case DH_REASON.NORMAL:
					SizePanel.Enabled = true;
					TravelPanel.Visible = false;
					NormalTypePanel.Visible = true;
					SameFieldPanel.Enabled = true;
					break;
				case DH_REASON.FAR_TRAVEL:
					SizePanel.Enabled = true;
					TravelPanel.Visible = true;
					NormalTypePanel.Visible = false;
					SameFieldPanel.Enabled = false;
					break;
				case DH_REASON.ODD_TEAMS:
					SizePanel.Enabled = false;
					TravelPanel.Visible = false;
					NormalTypePanel.Visible = false;
					SameFieldPanel.Enabled = true;
					break;
			}
		}
		
		
		/// <summary>
		/// SelectedIndexChanged also fires when the selection is cleared, so an empty selection is
		/// ignored.
		/// </summary>
		void onDivisionItemSelect (object sender, EventArgs e)
		{
			if (DivisionList.SelectedItems.Count > 0){
				_activeDivisionItem = (DivisionDoubleHeadListItem)DivisionList.SelectedItems[0];
				_chosenDivision = _activeDivisionItem.getDivision();
				DivisionGroupBox.Text = "Settings for " + _chosenDivision.Name;
				initLoad();
			}
		}
		
		/// <summary>
		/// The travel-fields dialog is modal. The row is refreshed afterwards because the
		/// division's travel fields may have changed.
		/// </summary>
		void onTravelFieldsClick(object sender, EventArgs e)
		{
			TravelFields _tf = new TravelFields();
			_tf.setDivision(_chosenDivision);
			_tf.ShowDialog(this);
			_tf.Dispose();
			updateDivisionItem();
		}
		void onSameFieldCheckedChanged (object sender, EventArgs e)
		{
			if (!_ignoreChangeNotifications){
				_chosenDivision.getGameSettings().getDoubleHeaderSettings().setSameField(SameFieldCheckBox.Checked);
				updateDivisionItem();
				onPossibleAnomaly();
			}
		}

		/// <summary>
		/// Warns only when the division has more than one allowed field, some team has a home
		/// field, same field is checked and different opponents is chosen.
		/// </summary>
		void onPossibleAnomaly()
		{
			string _m = "You have Different Opponents and Same Field selected.\n" +
						" Because you also have Home Fields assigned, this\n" +
						" will mostly likely lead to game placement difficulties.";
			if (_isFirstChangeWarning && _chosenDivision.getAllowedFields().Count>1 && _chosenDivision.getTeamCollection().doAnyTeamsHaveHomeFields() && SameFieldCheckBox.Checked && DifferentOpponentRB.Checked){
				MessageBox.Show(_m, "Warning: Potential Game Placement Issue");
				_isFirstChangeWarning = false;
			}
		}
		
		void onSameOpponentCheckedChanged (object sender, EventArgs e)
		{
			if (!_ignoreChangeNotifications){
				_chosenDivision.getGameSettings().getDoubleHeaderSettings().setSameOpponent(true);
				updateDivisionItem();
			}
		}
		/// <summary>
		/// Different opponents is one of the warning's conditions, so the check runs here.
		/// </summary>
		void onDiffOpponentCheckedChanged (object sender, EventArgs e)
		{
			if (!_ignoreChangeNotifications){
				_chosenDivision.getGameSettings().getDoubleHeaderSettings().setSameOpponent(false);
				updateDivisionItem();
				onPossibleAnomaly();
			}
		}
		void onDoubleHeadersPerTeam (object sender, EventArgs e)
		{
			// The index is stored directly, so 0 stores "max".
			if (!_ignoreChangeNotifications && NumDoublesList.SelectedIndex >= 0){
				_chosenDivision.getGameSettings().getDoubleHeaderSettings().setDoubleHeadersPerTeam(NumDoublesList.SelectedIndex);
				updateDivisionItem();
			}
		}
		/// <summary>
		/// Index 2 stores size 4. The per-team list is rebuilt because its maximum depends on the
		/// size.
		/// </summary>
		void onDoubleHeaderSizeChange (object sender, EventArgs e)
		{
			if (!_ignoreChangeNotifications && DoubleHeaderSizeList.SelectedIndex >= 0){
				_chosenDivision.getGameSettings().getDoubleHeaderSettings().setSize(DoubleHeaderSizeList.SelectedIndex +2);
				loadnumDoublesList();
				updateDivisionItem();
			}
		}
		void onMinRestSpansChange (object sender, EventArgs e)
		{
			if (!_ignoreChangeNotifications && MinRestSpanList.SelectedIndex >= 0){
				// initLoad reloads every control for the division and also re-arms the once-only
				// warning.
				_chosenDivision.getGameSettings().getDoubleHeaderSettings().setMinRestSpans(MinRestSpanList.SelectedIndex);
				initLoad();
			}
		}
		void onMaxRestSpansChange (object sender, EventArgs e)
		{
			if (!_ignoreChangeNotifications && MaxRestSpanList.SelectedIndex >= 0){
				_chosenDivision.getGameSettings().getDoubleHeaderSettings().setMaxRestSpans(MaxRestSpanList.SelectedIndex);
				initLoad();
			}
		}
		
		
		
		void onSaveMenuClick (object sender, EventArgs e)
		{
			Global.AppController.saveLeague(false);
		}
		
		void onSaveAsMenuClick(object sender, System.EventArgs e)
		{
			Global.AppController.saveLeague(true);
		}

		/// <summary>
		/// Marks the application as exiting and cancels this step before closing.
		/// </summary>
		void onExitMenuClick (object sender, System.EventArgs e)
		{
			Global.AppController.setIsExiting(true);
			_result.doCancel();
			this.Close();
		}

		#endregion  //CONTROL HANDLERS (click, SelectedIndexChange)

	}
}

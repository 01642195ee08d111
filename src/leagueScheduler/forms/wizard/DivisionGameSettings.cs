/*
 * Shows one row per league division and edits the selected division's game settings and placement
 * constraints directly on its Division object. Picking a row triggers updateDivisionSettings,
 * which either shows a short setup panel or copies the stored values into the tabbed controls.
 * While it does this, _InternalUpdate is raised so that the change handlers skip writing back.
 * Each handler then pushes its value into the division and recalculates the controls that depend
 * on it, mostly through chbDHBreaks, updateDoubleHeaderReasons and updateIntraweekBalance. Next
 * only closes the form once every division has a nonzero games-per-team count, reporting the
 * result through the FormResult object supplied by the caller.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using leagueScheduler.classes.utility;
using leagueScheduler.classes.utility.listViewItems;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes;
using leagueScheduler.forms.mdi;

namespace leagueScheduler.forms.wizard
{
	/// <summary>
	/// Wizard form, shown without a control box; it is left through Next, Back or File &gt; Exit,
	/// each of which closes it after signalling _FormResult.
	/// </summary>
	public class DivisionGameSettings : Form
	{
		private ListView lstDivisions;
		private ColumnHeader hdrDivision;
		private ColumnHeader chDivisionName;
		private ColumnHeader chSeason;
		private GroupBox grSettingsGroupBox;
		private Button btnNext;
		private Button btnBack;
		private Label lblStep1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;
		/// <summary>
		/// Supplied by the caller through setFormResult. Next, Back and Exit call it without a null
		/// check, so it must be set before the form is shown.
		/// </summary>
		private FormResult _FormResult;
		/// <summary>
		/// Division of the selected row; every handler reads and writes its settings, so it is only
		/// valid after a row has been selected.
		/// </summary>
		private Division _CurrentDivision = null;
		private Label label2;
		private ColumnHeader chWeekly;
		private CheckBox chkSplitConferences;
		private CheckBox chkDoubleHeaders;
		private Label label7;
		private ComboBox ddlInfractions;
		private Label label5;
		private Label label114113;
		private Label label113;
		private Label label1;
		private ComboBox ddlIntraWeekDays;
		private Label label11;
		private Label label12;
		private Label label8;
		private Label label13;
		private ComboBox ddlIntraWeekend;
		private Label label3;
		private Label label111;
		private CheckBox chkCanExceedIdealGPW;
		private CheckBox chkBalanceIntra;
		private ComboBox ddlMinDaysBetween;
		private Label label96;
		/// <summary>
		/// Selected row; kept so refreshDiv can redraw just that division's counts after an edit.
		/// </summary>
		private DivisionGameCntListItem _ListItem;
		private TabPage tpMatchups;
		private TabPage tpWeek;
		private TabPage tpSeries;
		private ComboBox ddlMaxAway;
		private CheckBox chbRepeatGames;
		private CheckBox chbBackToBack;
		private Label label27;
		/// <summary>
		/// True while updateDivisionSettings loads stored values into controls; handlers check it
		/// so that loading a division does not write the same values back or pop up warnings.
		/// </summary>
		private bool _InternalUpdate;
		private TabControl tbGameOptions;
		private Panel pnlNotConfigured;
		private ColumnHeader chTeams;
		private Label label14;
		private Label label15;
		private Button btnCreateSettings;
		private Label label17;
		private NumericUpDown nudGPT;
		private RadioButton rbNormalDoubles;
		private RadioButton rbRoundOff;
		private RadioButton rbDHOnTravel;
		private GroupBox grDHReasons;
		private bool _WarnMinDays = true;
		private bool _WarnAwayStreak = true;
		private NumericUpDown udDHDelta;
		private NumericUpDown nudGPW;
		private Label lblAutoMax;
		private NumericUpDown udIdealGPT;
		private MainMenu mainMenu;
		private MenuItem menuFile;
		private MenuItem miMenuSave;
		private MenuItem miMenuSaveAs;
		private MenuItem miMenuSplitter;
		private MenuItem miMenuExit;
		private MenuItem miMenuHelp;
		private MenuItem menuHelp;
		private MenuItem miMenuSplitter2;
		private MenuItem miMenuAbout;
		public DivisionGameSettings()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed teardown touches components; the designer container owns the main menu.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lstDivisions = new System.Windows.Forms.ListView();
			this.hdrDivision = new System.Windows.Forms.ColumnHeader();
			this.chDivisionName = new System.Windows.Forms.ColumnHeader();
			this.chTeams = new System.Windows.Forms.ColumnHeader();
			this.chSeason = new System.Windows.Forms.ColumnHeader();
			this.chWeekly = new System.Windows.Forms.ColumnHeader();
			this.grSettingsGroupBox = new System.Windows.Forms.GroupBox();
			this.tbGameOptions = new System.Windows.Forms.TabControl();
			this.tpMatchups = new System.Windows.Forms.TabPage();
			this.grDHReasons = new System.Windows.Forms.GroupBox();
			this.rbNormalDoubles = new System.Windows.Forms.RadioButton();
			this.rbDHOnTravel = new System.Windows.Forms.RadioButton();
			this.rbRoundOff = new System.Windows.Forms.RadioButton();
			this.chkDoubleHeaders = new System.Windows.Forms.CheckBox();
			this.chkSplitConferences = new System.Windows.Forms.CheckBox();
			this.udDHDelta = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.tpWeek = new System.Windows.Forms.TabPage();
			this.ddlInfractions = new System.Windows.Forms.ComboBox();
			this.nudGPW = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.lblAutoMax = new System.Windows.Forms.Label();
			this.ddlIntraWeekDays = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.ddlIntraWeekend = new System.Windows.Forms.ComboBox();
			this.chkBalanceIntra = new System.Windows.Forms.CheckBox();
			this.chkCanExceedIdealGPW = new System.Windows.Forms.CheckBox();
			this.label11 = new System.Windows.Forms.Label();
			this.label114113 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.tpSeries = new System.Windows.Forms.TabPage();
			this.ddlMinDaysBetween = new System.Windows.Forms.ComboBox();
			this.label111 = new System.Windows.Forms.Label();
			this.label96 = new System.Windows.Forms.Label();
			this.chbBackToBack = new System.Windows.Forms.CheckBox();
			this.chbRepeatGames = new System.Windows.Forms.CheckBox();
			this.label27 = new System.Windows.Forms.Label();
			this.ddlMaxAway = new System.Windows.Forms.ComboBox();
			this.pnlNotConfigured = new System.Windows.Forms.Panel();
			this.udIdealGPT = new System.Windows.Forms.NumericUpDown();
			this.label17 = new System.Windows.Forms.Label();
			this.btnCreateSettings = new System.Windows.Forms.Button();
			this.label15 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.nudGPT = new System.Windows.Forms.NumericUpDown();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnBack = new System.Windows.Forms.Button();
			this.lblStep1 = new System.Windows.Forms.Label();
			this.label113 = new System.Windows.Forms.Label();
			this.mainMenu = new System.Windows.Forms.MainMenu(this.components);
			this.menuFile = new System.Windows.Forms.MenuItem();
			this.miMenuSave = new System.Windows.Forms.MenuItem();
			this.miMenuSaveAs = new System.Windows.Forms.MenuItem();
			this.miMenuSplitter = new System.Windows.Forms.MenuItem();
			this.miMenuExit = new System.Windows.Forms.MenuItem();
			this.menuHelp = new System.Windows.Forms.MenuItem();
			this.miMenuHelp = new System.Windows.Forms.MenuItem();
			this.miMenuSplitter2 = new System.Windows.Forms.MenuItem();
			this.miMenuAbout = new System.Windows.Forms.MenuItem();
			this.grSettingsGroupBox.SuspendLayout();
			this.tbGameOptions.SuspendLayout();
			this.tpMatchups.SuspendLayout();
			this.grDHReasons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.udDHDelta)).BeginInit();
			this.tpWeek.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudGPW)).BeginInit();
			this.tpSeries.SuspendLayout();
			this.pnlNotConfigured.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.udIdealGPT)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudGPT)).BeginInit();
			this.SuspendLayout();
			// 
			// lstDivisions
			// 
			this.lstDivisions.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lstDivisions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.hdrDivision,
            this.chDivisionName,
            this.chTeams,
            this.chSeason,
            this.chWeekly});
			this.lstDivisions.FullRowSelect = true;
			this.lstDivisions.GridLines = true;
			this.lstDivisions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lstDivisions.HideSelection = false;
			this.lstDivisions.Location = new System.Drawing.Point(16, 48);
			this.lstDivisions.MultiSelect = false;
			this.lstDivisions.Name = "DivisionList";
			this.lstDivisions.Size = new System.Drawing.Size(341, 80);
			this.lstDivisions.TabIndex = 28;
			this.lstDivisions.UseCompatibleStateImageBehavior = false;
			this.lstDivisions.View = System.Windows.Forms.View.Details;
			this.lstDivisions.SelectedIndexChanged += new System.EventHandler(this.lstDivisions_SelectedIndexChanged);
			// 
			// hdrDivision
			// 
			this.hdrDivision.Text = "DivisionID";
			this.hdrDivision.Width = 0;
			// 
			// chDivisionName
			// 
			this.chDivisionName.Text = "Division";
			this.chDivisionName.Width = 160;
			// 
			// chTeams
			// 
			this.chTeams.Text = "Teams";
			this.chTeams.Width = 50;
			// 
			// chSeason
			// 
			this.chSeason.Text = "Season";
			this.chSeason.Width = 54;
			// 
			// chWeekly
			// 
			this.chWeekly.Text = "Weekly";
			this.chWeekly.Width = 54;
			// 
			// grSettingsGroupBox
			// 
			this.grSettingsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grSettingsGroupBox.Controls.Add(this.tbGameOptions);
			this.grSettingsGroupBox.Controls.Add(this.pnlNotConfigured);
			this.grSettingsGroupBox.Location = new System.Drawing.Point(16, 136);
			this.grSettingsGroupBox.Name = "SelectedFieldGroupBox";
			this.grSettingsGroupBox.Size = new System.Drawing.Size(349, 363);
			this.grSettingsGroupBox.TabIndex = 29;
			this.grSettingsGroupBox.TabStop = false;
			this.grSettingsGroupBox.Text = "Game Options";
			// 
			// tbGameOptions
			// 
			this.tbGameOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tbGameOptions.Controls.Add(this.tpMatchups);
			this.tbGameOptions.Controls.Add(this.tpWeek);
			this.tbGameOptions.Controls.Add(this.tpSeries);
			this.tbGameOptions.Location = new System.Drawing.Point(8, 16);
			this.tbGameOptions.Name = "GameOptionsTabControl";
			this.tbGameOptions.SelectedIndex = 0;
			this.tbGameOptions.Size = new System.Drawing.Size(333, 339);
			this.tbGameOptions.TabIndex = 21;
			// 
			// tpMatchups
			// 
			this.tpMatchups.Controls.Add(this.grDHReasons);
			this.tpMatchups.Controls.Add(this.chkDoubleHeaders);
			this.tpMatchups.Controls.Add(this.chkSplitConferences);
			this.tpMatchups.Controls.Add(this.udDHDelta);
			this.tpMatchups.Controls.Add(this.label2);
			this.tpMatchups.Location = new System.Drawing.Point(4, 22);
			this.tpMatchups.Name = "MatchUpTabPage";
			this.tpMatchups.Size = new System.Drawing.Size(325, 313);
			this.tpMatchups.TabIndex = 0;
			this.tpMatchups.Text = "Match-ups";
			// 
			// grDHReasons
			// 
			this.grDHReasons.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.grDHReasons.Controls.Add(this.rbNormalDoubles);
			this.grDHReasons.Controls.Add(this.rbDHOnTravel);
			this.grDHReasons.Controls.Add(this.rbRoundOff);
			this.grDHReasons.Location = new System.Drawing.Point(26, 148);
			this.grDHReasons.Name = "DHReasonsGroupBox";
			this.grDHReasons.Size = new System.Drawing.Size(279, 74);
			this.grDHReasons.TabIndex = 13;
			this.grDHReasons.TabStop = false;
			this.grDHReasons.Text = "Reason";
			// 
			// rbNormalDoubles
			// 
			this.rbNormalDoubles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.rbNormalDoubles.Location = new System.Drawing.Point(14, 16);
			this.rbNormalDoubles.Name = "NormalDoublesRB";
			this.rbNormalDoubles.Size = new System.Drawing.Size(263, 16);
			this.rbNormalDoubles.TabIndex = 0;
			this.rbNormalDoubles.Text = "Normal or shortened season play";
			this.rbNormalDoubles.CheckedChanged += new System.EventHandler(this.rbNormalDoubles_CheckedChanged);
			// 
			// rbDHOnTravel
			// 
			this.rbDHOnTravel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.rbDHOnTravel.Location = new System.Drawing.Point(14, 48);
			this.rbDHOnTravel.Name = "DHOnTravelRB";
			this.rbDHOnTravel.Size = new System.Drawing.Size(263, 16);
			this.rbDHOnTravel.TabIndex = 2;
			this.rbDHOnTravel.Text = "Too far too travel for single game";
			this.rbDHOnTravel.CheckedChanged += new System.EventHandler(this.rbDHOnTravel_CheckedChanged);
			// 
			// rbRoundOff
			// 
			this.rbRoundOff.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.rbRoundOff.Location = new System.Drawing.Point(14, 32);
			this.rbRoundOff.Name = "RoundOffRB";
			this.rbRoundOff.Size = new System.Drawing.Size(261, 16);
			this.rbRoundOff.TabIndex = 1;
			this.rbRoundOff.Text = "Odd number of teams needs weekly round offs";
			this.rbRoundOff.CheckedChanged += new System.EventHandler(this.rbRoundOff_CheckedChanged);
            // 
            // chkDoubleHeaders
            // 
            this.chkDoubleHeaders.Location = new System.Drawing.Point(10, 64);
            this.chkDoubleHeaders.Name = "DoubleHeadersCheckBox";
            this.chkDoubleHeaders.Size = new System.Drawing.Size(200, 16);
            this.chkDoubleHeaders.TabIndex = 7;
            this.chkDoubleHeaders.Text = "Use Double Headers";
            this.chkDoubleHeaders.CheckedChanged += new System.EventHandler(this.chkDoubleHeaders_CheckedChanged);
            // 
            // chkSplitConferences
            // 
            this.chkSplitConferences.Location = new System.Drawing.Point(10, 42);
            this.chkSplitConferences.Name = "UseConferencesCheckBox";
            this.chkSplitConferences.Size = new System.Drawing.Size(200, 16);
            this.chkSplitConferences.TabIndex = 6;
            this.chkSplitConferences.Text = "Split Teams Into Conferences";
            this.chkSplitConferences.CheckedChanged += new System.EventHandler(this.chkSplitConferences_CheckedChanged);
			// 
			// udDHDelta
			// 
			this.udDHDelta.Location = new System.Drawing.Point(10, 10);
			this.udDHDelta.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
			this.udDHDelta.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udDHDelta.Name = "NumGames";
			this.udDHDelta.Size = new System.Drawing.Size(40, 20);
			this.udDHDelta.TabIndex = 5;
			this.udDHDelta.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udDHDelta.ValueChanged += new System.EventHandler(this.udDHDelta_ValueChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(50, 12);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(136, 16);
			this.label2.TabIndex = 6;
			this.label2.Text = "= Games Per Team";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tpWeek
			// 
			this.tpWeek.Controls.Add(this.ddlInfractions);
			this.tpWeek.Controls.Add(this.nudGPW);
			this.tpWeek.Controls.Add(this.label3);
			this.tpWeek.Controls.Add(this.label8);
			this.tpWeek.Controls.Add(this.lblAutoMax);
			this.tpWeek.Controls.Add(this.ddlIntraWeekDays);
			this.tpWeek.Controls.Add(this.label1);
			this.tpWeek.Controls.Add(this.label13);
			this.tpWeek.Controls.Add(this.ddlIntraWeekend);
			this.tpWeek.Controls.Add(this.chkBalanceIntra);
			this.tpWeek.Controls.Add(this.chkCanExceedIdealGPW);
			this.tpWeek.Controls.Add(this.label11);
			this.tpWeek.Controls.Add(this.label114113);
			this.tpWeek.Controls.Add(this.label12);
			this.tpWeek.Controls.Add(this.label5);
			this.tpWeek.Controls.Add(this.label7);
			this.tpWeek.Location = new System.Drawing.Point(4, 22);
			this.tpWeek.Name = "WeekTabPage";
			this.tpWeek.Size = new System.Drawing.Size(325, 286);
			this.tpWeek.TabIndex = 1;
			this.tpWeek.Text = "Games Per Week";
			// 
			// ddlInfractions
			// 
			this.ddlInfractions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ddlInfractions.Items.AddRange(new object[] {"lots", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "15", "16", "17", "18", "19", "20"});
			this.ddlInfractions.Location = new System.Drawing.Point(185, 67);
			this.ddlInfractions.Name = "NumInfractionsList";
			this.ddlInfractions.Size = new System.Drawing.Size(46, 21);
			this.ddlInfractions.TabIndex = 9;
			this.ddlInfractions.Visible = false;
			this.ddlInfractions.SelectedIndexChanged += new System.EventHandler(this.ddlInfractions_SelectedIndexChanged);
			// 
			// nudGPW
			// 
			this.nudGPW.Location = new System.Drawing.Point(11, 11);
			this.nudGPW.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
			this.nudGPW.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudGPW.Name = "GamesPerWeekUpDown";
			this.nudGPW.Size = new System.Drawing.Size(34, 20);
			this.nudGPW.TabIndex = 33;
			this.nudGPW.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudGPW.ValueChanged += new System.EventHandler(this.chkNumSeasonGames_ValueChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(51, 11);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(216, 16);
			this.label3.TabIndex = 32;
			this.label3.Text = "= Ideal Games Per Week For Each Team";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(42, 135);
			this.label8.Name = "IntraMaxLabel1";
			this.label8.Size = new System.Drawing.Size(31, 16);
			this.label8.TabIndex = 31;
			this.label8.Text = "Max:";
			// 
			// lblAutoMax
			// 
			this.lblAutoMax.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.lblAutoMax.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblAutoMax.Location = new System.Drawing.Point(214, 135);
			this.lblAutoMax.Name = "MaxWeekendLabel";
			this.lblAutoMax.Size = new System.Drawing.Size(24, 16);
			this.lblAutoMax.TabIndex = 28;
			this.lblAutoMax.Text = "00";
			// 
			// ddlIntraWeekDays
			// 
			this.ddlIntraWeekDays.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ddlIntraWeekDays.Location = new System.Drawing.Point(122, 135);
			this.ddlIntraWeekDays.Name = "MaxWeekdayList";
			this.ddlIntraWeekDays.Size = new System.Drawing.Size(40, 21);
			this.ddlIntraWeekDays.TabIndex = 30;
			this.ddlIntraWeekDays.SelectedIndexChanged += new System.EventHandler(this.ddlIntraWeekDays_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(40, 111);
			this.label1.Name = "IntraIdealLabel1";
			this.label1.Size = new System.Drawing.Size(32, 16);
			this.label1.TabIndex = 26;
			this.label1.Text = "Ideal:";
			// 
			// label13
			// 
			this.label13.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.label13.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label13.Location = new System.Drawing.Point(215, 111);
			this.label13.Name = "IdealWeekendLabel";
			this.label13.Size = new System.Drawing.Size(24, 16);
			this.label13.TabIndex = 23;
			this.label13.Text = "00";
			// 
			// ddlIntraWeekend
			// 
			this.ddlIntraWeekend.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ddlIntraWeekend.Location = new System.Drawing.Point(122, 111);
			this.ddlIntraWeekend.Name = "IdealWeekdayList";
			this.ddlIntraWeekend.Size = new System.Drawing.Size(40, 21);
			this.ddlIntraWeekend.TabIndex = 25;
			this.ddlIntraWeekend.SelectedIndexChanged += new System.EventHandler(this.ddlIntraWeekend_SelectedIndexChanged);
			// 
			// chkBalanceIntra
			// 
			this.chkBalanceIntra.Location = new System.Drawing.Point(10, 92);
			this.chkBalanceIntra.Name = "IntraweekCheckBox";
			this.chkBalanceIntra.Size = new System.Drawing.Size(144, 16);
			this.chkBalanceIntra.TabIndex = 21;
			this.chkBalanceIntra.Text = "Do Intraweek Balancing";
			this.chkBalanceIntra.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
			// 
			// chkCanExceedIdealGPW
			// 
			this.chkCanExceedIdealGPW.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.chkCanExceedIdealGPW.Location = new System.Drawing.Point(10, 38);
			this.chkCanExceedIdealGPW.Name = "CanExceedCheckBox";
			this.chkCanExceedIdealGPW.Size = new System.Drawing.Size(305, 26);
			this.chkCanExceedIdealGPW.TabIndex = 11;
			this.chkCanExceedIdealGPW.Text = "Allow Teams to Exceed Ideal Games Per Week";
			this.chkCanExceedIdealGPW.CheckedChanged += new System.EventHandler(this.chkCanExceedIdealGPW_CheckedChanged);
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(77, 112);
			this.label11.Name = "IntraIdealLabel2";
			this.label11.Size = new System.Drawing.Size(64, 16);
			this.label11.TabIndex = 22;
			this.label11.Text = "Mon-Fri:";
			// 
			// label114113
			// 
			this.label114113.Location = new System.Drawing.Point(77, 135);
			this.label114113.Name = "IntraMaxLabel2";
			this.label114113.Size = new System.Drawing.Size(64, 16);
			this.label114113.TabIndex = 27;
			this.label114113.Text = "Mon-Fri:";
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(170, 111);
			this.label12.Name = "IntraIdealLabel3";
			this.label12.Size = new System.Drawing.Size(48, 16);
			this.label12.TabIndex = 24;
			this.label12.Text = "Sat-Sun:";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(170, 135);
			this.label5.Name = "IntraMaxLabel3";
			this.label5.Size = new System.Drawing.Size(48, 16);
			this.label5.TabIndex = 29;
			this.label5.Text = "Sat-Sun:";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(36, 69);
			this.label7.Name = "NumInfractionsLabel";
			this.label7.Size = new System.Drawing.Size(160, 11);
			this.label7.TabIndex = 10;
			this.label7.Text = "Infractions Allowed Per Team:";
            this.label7.Visible = false;
			// 
			// tpSeries
			// 
			this.tpSeries.Controls.Add(this.ddlMinDaysBetween);
			this.tpSeries.Controls.Add(this.label111);
			this.tpSeries.Controls.Add(this.label96);
			this.tpSeries.Controls.Add(this.chbBackToBack);
			this.tpSeries.Controls.Add(this.chbRepeatGames);
			this.tpSeries.Controls.Add(this.label27);
			this.tpSeries.Controls.Add(this.ddlMaxAway);
			this.tpSeries.Location = new System.Drawing.Point(4, 22);
			this.tpSeries.Name = "SeriesTabPage";
			this.tpSeries.Size = new System.Drawing.Size(325, 286);
			this.tpSeries.TabIndex = 2;
			this.tpSeries.Text = "Series Play";
			// 
			// ddlMinDaysBetween
			// 
			this.ddlMinDaysBetween.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ddlMinDaysBetween.Items.AddRange(new object[] {"Auto", "1", "2", "3"});
			this.ddlMinDaysBetween.Location = new System.Drawing.Point(9, 11);
			this.ddlMinDaysBetween.Name = "MinDaysBetweenList";
			this.ddlMinDaysBetween.Size = new System.Drawing.Size(48, 21);
			this.ddlMinDaysBetween.TabIndex = 13;
			this.ddlMinDaysBetween.SelectedIndexChanged += new System.EventHandler(this.ddlMinDaysBetween_SelectedIndexChanged);
			// 
			// label111
			// 
			this.label111.Location = new System.Drawing.Point(56, 15);
			this.label111.Name = "label8";
			this.label111.Size = new System.Drawing.Size(196, 16);
			this.label111.TabIndex = 12;
			this.label111.Text = "= Minimum Days Between Games";
			// 
			// label96
			// 
			this.label96.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label96.Location = new System.Drawing.Point(42, 112);
			this.label96.Name = "ForceNoteLabel";
			this.label96.Size = new System.Drawing.Size(185, 16);
			this.label96.TabIndex = 6;
			this.label96.Text = "(requires manual game series definions)";
            this.label96.Visible = false;
			// 
			// chbBackToBack
			// 
			this.chbBackToBack.Location = new System.Drawing.Point(10, 76);
			this.chbBackToBack.Name = "AvoidBackToBackCheckBox";
			this.chbBackToBack.Size = new System.Drawing.Size(253, 16);
			this.chbBackToBack.TabIndex = 5;
			this.chbBackToBack.Text = "Avoid Same Opponent Back-To-Back Games";
			this.chbBackToBack.CheckedChanged += new System.EventHandler(this.chkAvoidBackToBackOpp_CheckedChanged);
			// 
			// chbRepeatGames
			// 
			this.chbRepeatGames.Location = new System.Drawing.Point(10, 96);
			this.chbRepeatGames.Name = "ForceSeriesPlayCheckBox";
			this.chbRepeatGames.Size = new System.Drawing.Size(253, 16);
			this.chbRepeatGames.TabIndex = 4;
			this.chbRepeatGames.Text = "Force Same Opponent Back-To-Back Games";
			this.chbRepeatGames.Visible = false;
			this.chbRepeatGames.CheckedChanged += new System.EventHandler(this.chkForceSeries_CheckedChanged);
			// 
			// label27
			// 
			this.label27.Location = new System.Drawing.Point(56, 44);
			this.label27.Name = "label6";
			this.label27.Size = new System.Drawing.Size(192, 16);
			this.label27.TabIndex = 3;
			this.label27.Text = "= Maximum Away Games In A Row";
			// 
			// ddlMaxAway
			// 
			this.ddlMaxAway.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ddlMaxAway.Items.AddRange(new object[] {"Auto", "3", "4", "5", "6", "7", "8", "9", "10"});
			this.ddlMaxAway.Location = new System.Drawing.Point(9, 40);
			this.ddlMaxAway.Name = "MaxAwayList";
			this.ddlMaxAway.Size = new System.Drawing.Size(48, 21);
			this.ddlMaxAway.TabIndex = 2;
			this.ddlMaxAway.SelectedIndexChanged += new System.EventHandler(this.ddlMaxAway_SelectedIndexChanged);
            // 
            // pnlNotConfigured
            // 
            this.pnlNotConfigured.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlNotConfigured.BackColor = System.Drawing.Color.Silver;
            this.pnlNotConfigured.Controls.Add(this.udIdealGPT);
            this.pnlNotConfigured.Controls.Add(this.label17);
            this.pnlNotConfigured.Controls.Add(this.btnCreateSettings);
            this.pnlNotConfigured.Controls.Add(this.label15);
            this.pnlNotConfigured.Controls.Add(this.label14);
            this.pnlNotConfigured.Controls.Add(this.nudGPT);
            this.pnlNotConfigured.Location = new System.Drawing.Point(6, 14);
            this.pnlNotConfigured.Name = "NoGamesPanel";
            this.pnlNotConfigured.Size = new System.Drawing.Size(340, 343);
            this.pnlNotConfigured.TabIndex = 22;
            // 
            // udIdealGPT
            // 
            this.udIdealGPT.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.udIdealGPT.Location = new System.Drawing.Point(33, 60);
            this.udIdealGPT.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.udIdealGPT.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udIdealGPT.Name = "StartingGPWUpDown";
            this.udIdealGPT.Size = new System.Drawing.Size(40, 22);
            this.udIdealGPT.TabIndex = 14;
            this.udIdealGPT.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label17
            // 
            this.label17.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label17.Location = new System.Drawing.Point(79, 35);
            this.label17.Name = "GamesRoundLabel";
            this.label17.Size = new System.Drawing.Size(176, 12);
            this.label17.TabIndex = 13;
            this.label17.Text = "(# games = a full round of team vs. team)";
            this.label17.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnCreateSettings
            // 
            this.btnCreateSettings.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnCreateSettings.Location = new System.Drawing.Point(88, 107);
            this.btnCreateSettings.Name = "CreateButton";
            this.btnCreateSettings.Size = new System.Drawing.Size(152, 34);
            this.btnCreateSettings.TabIndex = 10;
            this.btnCreateSettings.Text = "Apply Game Settings";
            this.btnCreateSettings.UseVisualStyleBackColor = false;
            this.btnCreateSettings.Click += new System.EventHandler(this.btnCreateSettings_Click);
            // 
            // label15
            // 
            this.label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label15.Location = new System.Drawing.Point(74, 62);
            this.label15.Name = "label10";
            this.label15.Size = new System.Drawing.Size(270, 16);
            this.label15.TabIndex = 8;
            this.label15.Text = "= Ideal Games Per Week For Each Team";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label14
            // 
            this.label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label14.Location = new System.Drawing.Point(74, 21);
            this.label14.Name = "label9";
            this.label14.Size = new System.Drawing.Size(150, 16);
            this.label14.TabIndex = 5;
            this.label14.Text = "= Games Per Team";
            // 
            // nudGPT
            // 
            this.nudGPT.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nudGPT.Location = new System.Drawing.Point(33, 18);
            this.nudGPT.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.nudGPT.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudGPT.Name = "StartingGPTUpDown";
            this.nudGPT.Size = new System.Drawing.Size(40, 22);
            this.nudGPT.TabIndex = 4;
            this.nudGPT.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// btnNext
			// 
			this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnNext.Location = new System.Drawing.Point(253, 512);
			this.btnNext.Name = "NextButton";
			this.btnNext.Size = new System.Drawing.Size(96, 24);
			this.btnNext.TabIndex = 31;
			this.btnNext.Text = "Next >>";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnBack
			// 
			this.btnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnBack.Location = new System.Drawing.Point(32, 512);
			this.btnBack.Name = "BackButton";
			this.btnBack.Size = new System.Drawing.Size(96, 24);
			this.btnBack.TabIndex = 30;
			this.btnBack.Text = "<< Back";
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			// 
			// lblStep1
			// 
			this.lblStep1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblStep1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblStep1.Location = new System.Drawing.Point(0, 0);
			this.lblStep1.Name = "label1";
			this.lblStep1.Size = new System.Drawing.Size(381, 24);
			this.lblStep1.TabIndex = 32;
			this.lblStep1.Text = "Options For Season Games...";
			this.lblStep1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label113
            // 
            this.label113.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label113.Location = new System.Drawing.Point(226, 31);
            this.label113.Name = "label4";
            this.label113.Size = new System.Drawing.Size(110, 25);
            this.label113.TabIndex = 33;
            this.label113.Text = "Games Per Team";
            this.label113.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuFile,
            this.menuHelp});
			// 
			// menuFile
			// 
			this.menuFile.Index = 0;
			this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miMenuSave,
            this.miMenuSaveAs,
            this.miMenuSplitter,
            this.miMenuExit});
			this.menuFile.Text = "File";
			// 
			// miMenuSave
			// 
			this.miMenuSave.Index = 0;
			this.miMenuSave.Text = "Save";
			this.miMenuSave.Click += new System.EventHandler(this.miMenuSave_Click);
			// 
			// miMenuSaveAs
			// 
			this.miMenuSaveAs.Index = 1;
			this.miMenuSaveAs.Text = "Save As...";
			this.miMenuSaveAs.Click += new System.EventHandler(this.btnSaveAs_Click);
			// 
			// miMenuSplitter
			// 
			this.miMenuSplitter.Index = 2;
			this.miMenuSplitter.Text = "-";
			// 
			// miMenuExit
			// 
			this.miMenuExit.Index = 3;
			this.miMenuExit.Text = "Exit";
			this.miMenuExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// menuHelp
			// 
			this.menuHelp.Index = 1;
			this.menuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miMenuHelp,
            this.miMenuSplitter2,
            this.miMenuAbout});
			this.menuHelp.Text = "Help";
			// 
			// miMenuHelp
			// 
			this.miMenuHelp.Index = 0;
			this.miMenuHelp.Text = "Help";
			this.miMenuHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// miMenuSplitter2
			// 
			this.miMenuSplitter2.Index = 1;
			this.miMenuSplitter2.Text = "-";
			// 
			// miMenuAbout
			// 
			this.miMenuAbout.Index = 2;
			this.miMenuAbout.Text = "About";
			this.miMenuAbout.Click += new System.EventHandler(this.btnAbout_Click);
			// 
			// DivisionGameSettings
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(381, 552);
			this.ControlBox = false;
			this.Controls.Add(this.lblStep1);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.btnBack);
			this.Controls.Add(this.grSettingsGroupBox);
			this.Controls.Add(this.lstDivisions);
			this.Controls.Add(this.label113);
			this.Menu = this.mainMenu;
			this.Name = "DivisionGameSettings";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Matchup Settings";
			this.Load += new System.EventHandler(this.DivisionGameSettings_Load);
			this.grSettingsGroupBox.ResumeLayout(false);
			this.tbGameOptions.ResumeLayout(false);
			this.tpMatchups.ResumeLayout(false);
			this.grDHReasons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.udDHDelta)).EndInit();
			this.tpWeek.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudGPW)).EndInit();
			this.tpSeries.ResumeLayout(false);
			this.pnlNotConfigured.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.udIdealGPT)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudGPT)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
		public void setFormResult(FormResult pResult)
		{
			// Must be called before the user can press Next, Back or Exit, since those use the
			// result object directly.
			_FormResult = pResult;
		}

		#region Event handlers
		private void btnNext_Click(object sender, System.EventArgs e)
		{
			// The form stays open with the first unset division selected when validation fails.
			if(validateDivSettings())
			{
				_FormResult.doAccept();
				this.Close();
			}
		}

		private void btnBack_Click(object sender, System.EventArgs e)
		{
			// Back discards nothing already written: edits were applied to the divisions as they
			// were made.
			_FormResult.doCancel();
			this.Close();
		}

		/// <summary>
		/// Validate that user has applied game settings to all divisions
		/// </summary>
		/// <returns></returns>
		private bool validateDivSettings()
		{
			// A division counts as unset when its games-per-team is 0, which is the state that
			// shows the setup panel.
			ArrayList divsNotSet = new ArrayList();
			string strMessage;
			foreach(Division division in Global.ivLeague.getDivisions())
			{
				if(division.getGameSettings().getGamesPerTeam() == 0)
				{
					divsNotSet.Add(division);
				}
			}
			// Builds one message naming every unset division, e.g. " -North\n -South\n", so the
			// user sees all of them at once.
			if( divsNotSet.Count > 0)
			{
				strMessage = "You must apply game settings to the following divisions:";
				strMessage += "\n\n";
				foreach(Division DN in divsNotSet)
				{
					strMessage += " -" + DN.Name + "\n";
				}
				MessageBox.Show(strMessage, "Incomplete settings");
				// Selecting the first unset division moves the user straight to its setup panel.
				selectDivision((Division)divsNotSet[0]);
			}
			return (divsNotSet.Count == 0);
		}

		/// <summary>
		/// Rebuilds the list from the league's divisions and selects the first row. That selection
		/// raises SelectedIndexChanged, which loads the settings for that row.
		/// </summary>
		private void populateDivisionsList()
		{
			DivisionGameCntListItem item;
			DivisionGameCntListItem itemToSelect = null;
			lstDivisions.Items.Clear();
			foreach(Division division in Global.ivLeague.getDivisions())
			{
				item = new DivisionGameCntListItem(division);
				if(itemToSelect == null)
				{
					itemToSelect = item;
				}
				lstDivisions.Items.Add(item);
			}
			// Assumes the league has at least one division; with none, itemToSelect stays null.
			itemToSelect.Selected = true;
		}

		/// <summary>
		/// The list is single-select, so setting Selected on the matching row replaces the current
		/// selection and fires the load of that division.
		/// </summary>
		private void selectDivision(Division p_division)
		{
			foreach(DivisionGameCntListItem item in lstDivisions.Items)
			{
				if(item.getDivision().Equals(p_division))
				{
					item.Selected = true;
				}
			}
		}
		private void refreshDiv()
		{
			// The row re-reads its division so that the Season and Weekly columns reflect the edit
			// just made.
			_ListItem.update();
			lstDivisions.Refresh();
		}
		/// <summary>
		/// Loads the selected division into the controls. Games-per-team 0 means it is not
		/// configured yet, so only the setup panel is shown; otherwise every tab is filled from the
		/// stored settings.
		/// </summary>
		private void updateDivisionSettings()
		{
			int oldIndex = 0;
			_InternalUpdate = true;
			if(_CurrentDivision.getGameSettings().getGamesPerTeam() == 0)
			{
				pnlNotConfigured.Visible = true;
				tbGameOptions.Visible = false;
				grSettingsGroupBox.Text = "Required Settings for " + _CurrentDivision.Name;
				// Suggests one full round: with 6 teams the default is 5 games per team and the
				// hint reads "(5 games = 1 full round...)".
				oldIndex = _CurrentDivision.getTeamCollection().Count - 1;
				label17.Text = "(" + Convert.ToString(oldIndex) + " games = 1 full round of team vs. team)";
				udIdealGPT.Value = 1;
				nudGPT.Value = Math.Max(nudGPT.Minimum, oldIndex);
			}
			else
			{
				tbGameOptions.Visible = true;
				pnlNotConfigured.Visible = false;
				grSettingsGroupBox.Text = "Advanced Options for " + _CurrentDivision.Name;
				// Reuses the games-per-team value stored in the division's game settings.
				udDHDelta.Value = _CurrentDivision.getGameSettings().getGamesPerTeam();
				// Conferences need at least 4 teams and more than one game per team, so the box is
				// cleared and locked otherwise.
				if(_CurrentDivision.getTeamCollection().Count < 4 ||
					_CurrentDivision.getGameSettings().getGamesPerTeam() == 1)
				{
					chkSplitConferences.Enabled = false;
					chkSplitConferences.Checked = false;
				}
				else
				{
					chkSplitConferences.Enabled = true;
					chkSplitConferences.Checked = _CurrentDivision.usesConferences();
				}
				chkDoubleHeaders.Checked = _CurrentDivision.getGameSettings().getDoDoubleHeaders();
				// Radio buttons are checked while _InternalUpdate is still true, so their handlers
				// only re-run chbDHBreaks and do not store a reason.
				if(_CurrentDivision.getGameSettings().getDoubleHeaderSettings().getReason() == DH_REASON.ODD_TEAMS)
				{
					rbRoundOff.Checked = true;
				}
				else if(_CurrentDivision.getGameSettings().getDoubleHeaderSettings().getReason() == DH_REASON.FAR_TRAVEL)
				{
					rbDHOnTravel.Checked = true;
				}
				else
				{
					rbNormalDoubles.Checked = true;
				}
				// Runs after the reason is set so that a reason no longer allowed, such as
				// ODD_TEAMS with conferences, can be reset.
				updateDoubleHeaderReasons();
				nudGPW.Value = _CurrentDivision.getPlacementConstraints().getIdealGamesPerWeek();
				chbDHBreaks();
				chkCanExceedIdealGPW.Checked = _CurrentDivision.getPlacementConstraints().getCanExceedIdealGPW();
				// Index maps directly to the list: 0 is "lots" and n is "n" infractions.
				ddlInfractions.SelectedIndex = _CurrentDivision.getPlacementConstraints().getMaxInfractions();
				chkBalanceIntra.Checked = _CurrentDivision.getPlacementConstraints().getDoIntraweekBalance();
				updateIntraweekBalance();
				// Index 0 is "Auto"; 1 to 3 are the day counts themselves.
				ddlMinDaysBetween.SelectedIndex = _CurrentDivision.getPlacementConstraints().getMinDaysBetweenGames();
				// A stored streak of 0 means Auto. Otherwise the list starts at "3" in index 1, so
				// a streak of 5 maps to index 3.
				if(_CurrentDivision.getPlacementConstraints().getLongestAwayStreak() == 0)
				{
					ddlMaxAway.SelectedIndex = 0;
				}
				else
				{
					ddlMaxAway.SelectedIndex = _CurrentDivision.getPlacementConstraints().getLongestAwayStreak() - 2;
				}
				chbRepeatGames.Checked = _CurrentDivision.getPlacementConstraints().getForceBackToBackGames();
				chbBackToBack.Checked = _CurrentDivision.getPlacementConstraints().getAvoidBackToBack();
			}
			_InternalUpdate = false;
		}
		private void updateDoubleHeaderReasons()
		{
			// Reasons are shown only while double headers are on, and the valid reasons depend on
			// team count, conferences and fields.
			grDHReasons.Visible = chkDoubleHeaders.Checked;
			// Round-off needs an odd team count and no conferences: 7 teams without conferences
			// enables it, but 8 teams or conferences do not.
			if(grDHReasons.Visible)
			{
				//
				//populate odd teams reason
				//
				if(MathUtils.isOdd(_CurrentDivision.getTeamCollection().Count) && !_CurrentDivision.usesConferences())
				{
					rbRoundOff.Enabled = true;
				}
				else
				{
					rbRoundOff.Enabled = false;
					// If the current reason became invalid, it falls back to NORMAL in the stored
					// settings as well and double headers are switched off.
					if(rbRoundOff.Checked)
					{
						rbNormalDoubles.Checked = true;
						_CurrentDivision.getGameSettings().getDoubleHeaderSettings().setReason(DH_REASON.NORMAL);
						chkDoubleHeaders.Checked = false;
					}
				}
				// Travel double headers make no sense with a single allowed field, so that reason
				// is locked out and dropped if selected.
				if(_CurrentDivision.getAllowedFields().Count == 1)
				{
					rbDHOnTravel.Enabled = false;
					if(rbDHOnTravel.Checked)
					{
						rbNormalDoubles.Checked = true;
						_CurrentDivision.getGameSettings().getDoubleHeaderSettings().setReason(DH_REASON.NORMAL);
						chkDoubleHeaders.Checked = false;
					}
				}
				else
				{
					rbDHOnTravel.Enabled = true;
				}
			}
		}

		private void lstDivisions_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Clearing a selection also raises this event with no items selected; that case keeps
			// the previous division.
			if(lstDivisions.SelectedItems.Count > 0)
			{
				_ListItem = (DivisionGameCntListItem)lstDivisions.SelectedItems[0];
				_CurrentDivision = _ListItem.getDivision();
				updateDivisionSettings();
			}
		}

		private void DivisionGameSettings_Load(object sender, System.EventArgs e)
		{
			populateDivisionsList();
		}

		private void ddlMaxAway_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!_InternalUpdate)
			{
				if(ddlMaxAway.SelectedIndex > 0 && _WarnAwayStreak)
				{
					MessageBox.Show("Please use this setting with caution. It may weaken \nthe general strength of the game placement engine.", "Warning");
					_WarnAwayStreak = false;
				}
				// Index 0 ("Auto") stores 0; otherwise the item text is parsed, so "6" stores a
				// streak of 6.
				if(ddlMaxAway.SelectedIndex > 0)
				{
					_CurrentDivision.getPlacementConstraints().setLongestAwayStreak(Convert.ToInt16(ddlMaxAway.SelectedItem.ToString()));
				}
				else
				{
					_CurrentDivision.getPlacementConstraints().setLongestAwayStreak(0);
				}
			}
		}

		/// <summary>
		/// Shows or hides the weekday/weekend split. Balancing is only offered when the ideal is
		/// more than 1 game per week, and the Max row appears only if teams may exceed the ideal.
		/// </summary>
		private void updateIntraweekBalance()
		{
			// With an ideal of 1, the checkbox is also unchecked and hidden, and its handler
			// stores that.
			if(_CurrentDivision.getPlacementConstraints().getIdealGamesPerWeek() <= 1 ||
				!chkBalanceIntra.Checked)
			{
				//
				//Intraweek balancing not applicable
				//
				if(_CurrentDivision.getPlacementConstraints().getIdealGamesPerWeek() <= 1)
				{
					if(chkBalanceIntra.Checked)
					{
						chkBalanceIntra.Checked = false;
					}
					chkBalanceIntra.Visible = false;
				}
				else
				{
					chkBalanceIntra.Visible = true;
				}
				label1.Visible = false;
				label11.Visible = false;
				label12.Visible = false;
				ddlIntraWeekend.Visible = false;
				label13.Visible = false;
				label8.Visible = false;
				label114113.Visible = false;
				label5.Visible = false;
				ddlIntraWeekDays.Visible = false;
				lblAutoMax.Visible = false;
			}
			else
			{
				//
				//Populate the values...
				//
				chkBalanceIntra.Visible = true;
				// updateIntraList must run before the labels are shown, because its selections
				// fill the computed weekend labels.
				if(chkBalanceIntra.Checked)
				{
					//
					//populate the ideal breakdowns
					//
					updateIntraList();
					label1.Visible = true;
					label11.Visible = true;
					label12.Visible = true;
					ddlIntraWeekend.Visible = true;
					label13.Visible = true;
					if(_CurrentDivision.getPlacementConstraints().getCanExceedIdealGPW())
					{
						label8.Visible = true;
						label114113.Visible = true;
						label5.Visible = true;
						ddlIntraWeekDays.Visible = true;
						lblAutoMax.Visible = true;
					}
					else
					{
						label8.Visible = false;
						label114113.Visible = false;
						label5.Visible = false;
						ddlIntraWeekDays.Visible = false;
						lblAutoMax.Visible = false;
					}
				}
			}
		}
		private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
		{
			if(chkBalanceIntra.Checked)
			{
				//
				//make sure it's on
				//
				if(_CurrentDivision.getPlacementConstraints().getDoIntraweekBalance() == false)
				{
					// On first enabling, defaults put all but one game on weekdays: an ideal of 4
					// gives 3 weekday and 1 weekend as ideal, and 3 weekday and 2 weekend as the
					// maximum.
					_CurrentDivision.getPlacementConstraints().setNumIntraWeekday_Ideal(_CurrentDivision.getPlacementConstraints().getIdealGamesPerWeek() - 1);
					_CurrentDivision.getPlacementConstraints().setNumIntraWeekend_Ideal(1);
					_CurrentDivision.getPlacementConstraints().setNumIntraWeekday_Max(_CurrentDivision.getPlacementConstraints().getIdealGamesPerWeek() - 1);
					_CurrentDivision.getPlacementConstraints().setNumIntraWeekend_Max(2);
				}
				_CurrentDivision.getPlacementConstraints().setDoIntraweekBalance(true);
			}
			else
			{
				_CurrentDivision.getPlacementConstraints().setDoIntraweekBalance(false);
				
			}
			if(!_InternalUpdate)
			{
				_CurrentDivision.getPlacementConstraints().setDoIntraweekBalance(chkBalanceIntra.Checked);
			}
			updateIntraweekBalance();
		}
		/// <summary>
		/// Fills both lists with 0 to the weekly ideal, then adds the weekly maximum as an extra
		/// last entry for the weekday max.
		/// </summary>
		private void updateIntraList()
		{
			ddlIntraWeekend.Items.Clear();
			ddlIntraWeekDays.Items.Clear();
			// For an ideal of 3, both lists get "0" to "3" (indexes 0 to 3); the weekday max list
			// then gets the maximum at index 4.
			for(int pos = 0;pos <= _CurrentDivision.getPlacementConstraints().getIdealGamesPerWeek();pos++)
			{
				ddlIntraWeekend.Items.Add(Convert.ToString(pos));
				ddlIntraWeekDays.Items.Add(Convert.ToString(pos));
			}
            // Selected indexes are used as counts elsewhere, so the extra entry at index ideal+1
            // is read as that count rather than as its text.
            ddlIntraWeekDays.Items.Add(Convert.ToString(_CurrentDivision.getPlacementConstraints().getMaxGamesPerWeek()));

            // Clamps a stored weekday ideal that exceeds the current weekly ideal to the last
            // entry; with an ideal of 3, a stored value of 5 selects "3".
            if (_CurrentDivision.getPlacementConstraints().getNumIntraWeekday_Ideal() <= _CurrentDivision.getPlacementConstraints().getIdealGamesPerWeek())
            {
                ddlIntraWeekend.SelectedIndex = (_CurrentDivision.getPlacementConstraints().getNumIntraWeekday_Ideal());
            }
            else
            {
                ddlIntraWeekend.SelectedIndex = (_CurrentDivision.getPlacementConstraints().getIdealGamesPerWeek());
            }
            // The same clamp for the weekday maximum, using the extra last entry at index ideal+1.
            if (_CurrentDivision.getPlacementConstraints().getNumIntraWeekday_Max() <= _CurrentDivision.getPlacementConstraints().getIdealGamesPerWeek() + 1)
            {
                ddlIntraWeekDays.SelectedIndex = _CurrentDivision.getPlacementConstraints().getNumIntraWeekday_Max();
            }
            else
            {
                ddlIntraWeekDays.SelectedIndex = (_CurrentDivision.getPlacementConstraints().getIdealGamesPerWeek() + 1);
            }
        }
        /// <summary>
        /// Avoiding and forcing back-to-back games against the same opponent exclude each other:
        /// checking this one clears and locks the other option and its note.
        /// </summary>
        private void chkAvoidBackToBackOpp_CheckedChanged(object sender, System.EventArgs e)
		{
			if(chbBackToBack.Checked)
			{
				if(chbRepeatGames.Checked)
				{
					chbRepeatGames.Checked = false;
				}
				chbRepeatGames.Enabled = false;
				label96.Enabled = false;
			}
			else
			{
				chbRepeatGames.Enabled = true;
				label96.Enabled = true;
			}
			if(!_InternalUpdate)
			{
				_CurrentDivision.getPlacementConstraints().setAvoidBackToBack(chbBackToBack.Checked);
			}
		}
		
		/// <summary>
		/// Mirror of the back-to-back rule: forcing series play clears and locks the avoid option.
		/// </summary>
		private void chkForceSeries_CheckedChanged(object sender, System.EventArgs e)
		{
			if(chbRepeatGames.Checked)
			{
				if(chbBackToBack.Checked)
				{
					chbBackToBack.Checked = false;
				}
				chbBackToBack.Enabled = false;
			}
			else
			{
				chbBackToBack.Enabled = true;
			}
			if(!_InternalUpdate)
			{
				_CurrentDivision.getPlacementConstraints().setForceBackToBackGames(chbRepeatGames.Checked);
			}
		}
		
		/// <summary>
		/// Stores the new games-per-team and re-applies the conference rule, at least 4 teams and
		/// more than 1 game. It does not touch the stored conference flag when conferences stay
		/// enabled.
		/// </summary>
		private void udDHDelta_ValueChanged(object sender, System.EventArgs e)
		{
			if(!_InternalUpdate)
			{
				_CurrentDivision.getGameSettings().setGamesPerTeam(Convert.ToInt16(udDHDelta.Value));
				if(_CurrentDivision.getTeamCollection().Count < 4 ||
					_CurrentDivision.getGameSettings().getGamesPerTeam() == 1)
				{
					chkSplitConferences.Enabled = false;
					chkSplitConferences.Checked = false;
				}
				else
				{
					chkSplitConferences.Enabled = true;
				}
				refreshDiv();
			}
		}
		
		private void ddlMinDaysBetween_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!_InternalUpdate)
			{
				// The warning shows only for a real day count (index above 0) and at most once,
				// because the flag is cleared afterwards.
				if(ddlMinDaysBetween.SelectedIndex > 0 && _WarnMinDays)
				{
					MessageBox.Show("The minimum days between games option can easily lead to impossible schedules.\nPlease use this option only if this is an absolute requirement for your league.", "Warning");
					_WarnMinDays = false;
				}
				// The index is stored as is, with 0 meaning Auto.
				_CurrentDivision.getPlacementConstraints().setMinDaysBetweenGames(ddlMinDaysBetween.SelectedIndex);
			}
		}

		private void chkSplitConferences_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!_InternalUpdate)
			{
				// Conferences change whether the odd-team round-off reason is allowed, so the
				// reasons are re-checked.
				_CurrentDivision.setUsesConferences(chkSplitConferences.Checked);
				updateDoubleHeaderReasons();
			}
		}

		private void chkDoubleHeaders_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!_InternalUpdate)
			{
				_CurrentDivision.getGameSettings().setDoDoubleHeaders(chkDoubleHeaders.Checked);
				// Set here as well, because updateDoubleHeaderReasons may uncheck double headers
				// and hide the group again.
				grDHReasons.Visible = chkDoubleHeaders.Checked;
				updateDoubleHeaderReasons();
				chbDHBreaks();
			}
		}

		private void chkNumSeasonGames_ValueChanged(object sender, System.EventArgs e)
		{
			if(!_InternalUpdate)
			{
				// A new weekly ideal changes the list column, the double-header locks and whether
				// intraweek balancing applies.
				_CurrentDivision.getPlacementConstraints().setIdealGamesPerWeek((int)nudGPW.Value);
				refreshDiv();
				chbDHBreaks();
				updateIntraweekBalance();
			}
		}
		
		private void chkCanExceedIdealGPW_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!_InternalUpdate)
			{
				_CurrentDivision.getPlacementConstraints().setCanExceedIdealGPW(chkCanExceedIdealGPW.Checked);
			}
			// The infractions setting is only shown while teams may exceed the ideal. This also
			// runs during loading, so the controls match the stored flag.
			label7.Visible = false;
			ddlInfractions.Visible = false;
			if(chkCanExceedIdealGPW.Checked)
			{
				label7.Visible = true;
				ddlInfractions.Visible = true;
			}
			updateIntraweekBalance();
			refreshDiv();
		}
		
		private void ddlInfractions_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!_InternalUpdate)
			{
				// Index 0 stores "lots"; any other index stores that number of infractions.
				_CurrentDivision.getPlacementConstraints().setMaxInfractions(ddlInfractions.SelectedIndex);
			}
		}
		
		private void ddlIntraWeekend_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!_InternalUpdate)
			{
				// ddlIntraWeekend holds the weekday (Mon-Fri) ideal; the weekend ideal is the
				// remainder, e.g. an ideal of 4 with 3 chosen leaves 1 weekend game.
				_CurrentDivision.getPlacementConstraints().setNumIntraWeekday_Ideal(ddlIntraWeekend.SelectedIndex);
				_CurrentDivision.getPlacementConstraints().setNumIntraWeekend_Ideal(_CurrentDivision.getPlacementConstraints().getIdealGamesPerWeek() - ddlIntraWeekend.SelectedIndex);
			}
			// Updated even during loading, so the read-only weekend label always shows the stored
			// value.
			label13.Text = Convert.ToString(_CurrentDivision.getPlacementConstraints().getNumIntraWeekend_Ideal());
		}
		
		private void ddlIntraWeekDays_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!_InternalUpdate)
			{
				_CurrentDivision.getPlacementConstraints().setNumIntraWeekday_Max(ddlIntraWeekDays.SelectedIndex);
				// The weekend max is the weekly maximum minus the chosen weekday max: a maximum of
				// 5 with 3 on weekdays gives 2.
				_CurrentDivision.getPlacementConstraints().setNumIntraWeekend_Max(_CurrentDivision.getPlacementConstraints().getMaxGamesPerWeek() - ddlIntraWeekDays.SelectedIndex);
			}
			lblAutoMax.Text = Convert.ToString(_CurrentDivision.getPlacementConstraints().getNumIntraWeekend_Max());
		}

		#region No Game Configured
		/// <summary>
		/// Leaves the setup panel: once games-per-team is nonzero, updateDivisionSettings switches
		/// to the full tabs.
		/// </summary>
		private void btnCreateSettings_Click(object sender, System.EventArgs e)
		{
			_CurrentDivision.getGameSettings().setGamesPerTeam(Convert.ToInt16(nudGPT.Value));
			_CurrentDivision.getPlacementConstraints().setIdealGamesPerWeek((int)udIdealGPT.Value);
			refreshDiv();
			updateDivisionSettings();
		}
		#endregion
		#region Util functions
		/// <summary>
		/// Enforces the links between double headers and weekly limits. With double headers on,
		/// exceeding the ideal is reset and infractions are set to 1. An ideal below 2 then forces
		/// exceeding on, and the ODD_TEAMS reason forces an ideal of 1.
		/// </summary>
		private void chbDHBreaks()
		{
			// Without double headers, all weekly controls are simply unlocked and keep their
			// values.
			if(_CurrentDivision.getGameSettings().getDoDoubleHeaders() == false)
			{
				nudGPW.Enabled = true;
				chkCanExceedIdealGPW.Enabled = true;
				label7.Enabled = true;
				ddlInfractions.Enabled = true;
			}
			else
			{
				nudGPW.Enabled = true;
				// Clearing and then re-checking the box raises its handler, which stores the flag
				// when not loading.
				chkCanExceedIdealGPW.Checked = false;
				chkCanExceedIdealGPW.Enabled = true;
				label7.Enabled = true;
				ddlInfractions.Enabled = true;
				ddlInfractions.SelectedIndex = 1;
				// Uses the control value rather than the stored ideal, so it also works mid-load.
				if(nudGPW.Value < 2)
				{
					chkCanExceedIdealGPW.Checked = true;
					chkCanExceedIdealGPW.Enabled = false;
					label7.Enabled = false;
					ddlInfractions.Enabled = false;
				}
				else if(_CurrentDivision.getGameSettings().getDoubleHeaderSettings().getReason() == DH_REASON.ODD_TEAMS)
				{
					// Setting the value raises the weekly-ideal handler, which stores 1 outside of
					// loading.
					nudGPW.Enabled = false;
					nudGPW.Value = 1;
					chkCanExceedIdealGPW.Enabled = false;
					chkCanExceedIdealGPW.Checked = true;
					label7.Enabled = false;
					ddlInfractions.Enabled = false;
					// Traced: 10 games and 5 teams give 10/5 = 2; 2*5 = 10 is not below 10, so it
					// stays 2, and index 3 selects "3".
					int infractions = _CurrentDivision.getGameSettings().getGamesPerTeam() / _CurrentDivision.getTeamCollection().Count;
					if(infractions * _CurrentDivision.getTeamCollection().Count < _CurrentDivision.getGameSettings().getGamesPerTeam())
					{
						infractions++;
					}
					ddlInfractions.SelectedIndex = infractions + 1;
				}
			}
		}
		#endregion

		private void rbNormalDoubles_CheckedChanged(object sender, System.EventArgs e)
		{
			// Stores NORMAL on both check and uncheck outside of loading, since unchecking is
			// followed by another button's check that overwrites it.
			if(!_InternalUpdate)
			{
				_CurrentDivision.getGameSettings().getDoubleHeaderSettings().setReason(DH_REASON.NORMAL);
			}
			chbDHBreaks();
		}

		private void rbRoundOff_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!_InternalUpdate && rbRoundOff.Checked)
			{
				// Round-off double headers require one game per week, so a different ideal is
				// changed to 1 and the user is told.
				if(_CurrentDivision.getPlacementConstraints().getIdealGamesPerWeek() != 1)
				{
					_CurrentDivision.getPlacementConstraints().setIdealGamesPerWeek(1);
					string strMessage = "'Weekly Round Off Double Headers' has set your Ideal Games Per Week ";
					strMessage += "\nFor Each Team to 1.";
					MessageBox.Show(strMessage, "Games Per Week Reminder");
				}
				_CurrentDivision.getGameSettings().getDoubleHeaderSettings().setReason(DH_REASON.ODD_TEAMS);
			}
			chbDHBreaks();
		}

		private void rbDHOnTravel_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!_InternalUpdate && rbDHOnTravel.Checked)
			{
				// Only a reminder: the weekly settings are left unchanged when the travel reason
				// is chosen.
				if(_CurrentDivision.getPlacementConstraints().getIdealGamesPerWeek() != 0)
				{
					string strMessage = "Please review the 'Games Per Week' tab to make sure that you have";
					strMessage += "\nallowed for the new requirement of 'Far Travel Double Headers'  ";
					strMessage += "\nto take place.";
					MessageBox.Show(strMessage, "Games Per Week Reminder");
				}
				_CurrentDivision.getGameSettings().getDoubleHeaderSettings().setReason(DH_REASON.FAR_TRAVEL);
			}
			chbDHBreaks();
		}

		#endregion

		#region Menu events
		private void miMenuSave_Click(object sender, System.EventArgs e)
		{
			// The argument selects plain Save (false) or Save As (true).
			Global.AppController.saveLeague(false);
		}
		private void btnSaveAs_Click(object sender, System.EventArgs e)
		{
			Global.AppController.saveLeague(true);
		}
		
		private void btnExit_Click(object sender, System.EventArgs e)
		{
			// Marks the application as exiting before cancelling, so the caller can tell quitting
			// apart from a plain Back.
			Global.AppController.setIsExiting(true);
			_FormResult.doCancel();
			this.Close();
		}
		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			// Opens the help page in the default browser; any failure to start it only shows a
			// message.
			System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo("http://www.vendor.example/help/ls/");

			try
			{
				Process.Start(startInfo);
			}
			catch (System.Exception)
			{
				MessageBox.Show("Unable to launch default browser.");
			}
		}
		private void btnAbout_Click(object sender, System.EventArgs e)
		{
			AboutBox1 a = new AboutBox1();
			// Modal over this form, so the wizard waits until it is closed.
			a.ShowDialog(this);
		}
		#endregion
	}
}

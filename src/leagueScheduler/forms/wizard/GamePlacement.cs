/*
 * Runs the game placement engine on a separate thread and shows its progress in this wizard step.
 * Load creates the engine, passed this form, and keeps its stats object. It builds the thread but
 * does not start it. The Start button then moves through three states: it starts the thread, asks
 * the engine to pause, or releases a held thread. updateInterface reads the engine's state to
 * refresh the labels, the progress bar and the selected tab's list; called from the engine thread,
 * it does that on the UI thread. It also holds the engine thread once the engine reports a pause
 * (a wait on an event, since Thread.Suspend and Resume do not work under Mono), and unlocks the
 * controls once it reports completion. Accept,
 * Back and Exit report the outcome through the FormResult given to setFormResult.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Collections;
using leagueScheduler.classes;
using leagueScheduler.classes.placement;
using leagueScheduler.classes.league.schedule;
using leagueScheduler.classes.field;
using leagueScheduler.classes.utility;
using leagueScheduler.classes.utility.listViewItems;

namespace leagueScheduler.forms.wizard
{
    	/// <summary>
	/// Summary description for GamePlacement.
	/// </summary>
	public class GamePlacement : Form
	{

        #region Variables

        /// <summary>
        /// Receives the outcome of this step. It must be set through setFormResult before the user
        /// can press Accept or Back or choose Exit, because those handlers call it directly.
        /// </summary>
        private FormResult                      m_formResult;
        /// <summary>
        /// Built once in Load around the engine's run method. Start is called on it only from the
        /// branch where the engine reports it is not running, since a Thread can be started only
        /// once.
        /// </summary>
        private Thread                          m_engineThread;
        private GamePlacementEngine             m_gamePlacementEngine;
        /// <summary>
        /// Kept from the engine once in Load. updateInterface reads the calendar and weeks through
        /// this reference, while the game counts are read by calling getPlacementStats again.
        /// </summary>
        private GamePlacementStats              m_gamePlacementStats;
        /// <summary>
        /// Set to true when the engine reports completion, whether or not every game was placed.
        /// </summary>
        private bool                            m_showCalendarProblems = false;
        internal System.Windows.Forms.Label    EngineStatusLabel;
        internal System.Windows.Forms.Label    EngineLabel;
        internal System.Windows.Forms.GroupBox GroupBox2;
        internal System.Windows.Forms.GroupBox EngineGroupBox;
        internal System.Windows.Forms.Label    TotalGamesLabel;
        internal System.Windows.Forms.Label    PlacedGamesLabel;
        internal System.Windows.Forms.Label    GameTotalTitleLabel;
        internal System.Windows.Forms.Label    GameTitleLabel;
        internal System.Windows.Forms.Label    AIMinorTitleLabel;
        internal System.Windows.Forms.Button   StartButton;
        internal System.Windows.Forms.Label    PhaseLabel;
        internal System.Windows.Forms.Label    StepLabel;
        internal System.Windows.Forms.Label    AIMajorTitleLabel;
        internal System.Windows.Forms.ProgressBar ProgressBar1;
        internal System.Windows.Forms.Label    MainMessageLabel;
        internal System.Windows.Forms.Button   BackButton;
        internal System.Windows.Forms.Button   OKButton;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem menuItem5;
        private System.Windows.Forms.TabControl ProgressTabs;
        private System.Windows.Forms.TabPage tabWeeks;
        private System.Windows.Forms.TabPage tabFields;
        private DoubleBufferListView weekTSListView;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ListView fieldTSListView;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader fieldNameColumnHeader;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.TabPage tabTimeshare;
        private System.Windows.Forms.ListView timeshareTSListView;
        private System.Windows.Forms.ColumnHeader columnHeader12;
        private System.Windows.Forms.ColumnHeader timeshareNameColumnHeader;
        private System.Windows.Forms.ColumnHeader columnHeader15;
        private System.Windows.Forms.ColumnHeader columnHeader16;
        private System.Windows.Forms.ColumnHeader columnHeader17;
        private System.Windows.Forms.ColumnHeader columnHeader18;
        private System.Windows.Forms.MenuItem menuItem6;
        private System.Windows.Forms.MenuItem menuItem7;
        private System.Windows.Forms.MenuItem menuItem8;
        private System.Windows.Forms.MenuItem menuItem9;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The engine thread waits on this after each refresh. updateInterface resets it when it
        /// shows a pause, and Continue sets it again.
        /// </summary>
        private ManualResetEvent                m_resumeEvent = new ManualResetEvent(true);
        /// <summary>
        /// True from the refresh that shows a pause until Continue releases the engine thread.
        /// </summary>
        private bool                            m_engineHeld = false;

        #endregion

        public GamePlacement()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Releases the designer components. If the engine is paused, it also stops the engine and
        /// its thread so that a held thread does not outlive the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                try
                {
                    // This runs only when paused. A running or finished engine is left alone here.
                    // If Load never ran, the engine field is null, and the exception is caught
                    // below and shown in a message box.
                    if (m_gamePlacementEngine.isPaused())
                    {
                        m_gamePlacementEngine.kill();
                        // The held thread receives the abort where it waits, so it never runs on
                        // without its form.
                        m_engineThread.Abort();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show( ex.ToString() );
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components             = new System.ComponentModel.Container();
            this.EngineStatusLabel      = new System.Windows.Forms.Label();
            this.EngineLabel            = new System.Windows.Forms.Label();
            this.GroupBox2              = new System.Windows.Forms.GroupBox();
            this.ProgressTabs           = new System.Windows.Forms.TabControl();
            this.tabWeeks               = new System.Windows.Forms.TabPage();
            this.weekTSListView         = new DoubleBufferListView();
            this.columnHeader1          = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2          = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3          = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4          = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5          = new System.Windows.Forms.ColumnHeader();
            this.tabFields              = new System.Windows.Forms.TabPage();
            this.fieldTSListView        = new System.Windows.Forms.ListView();
            this.columnHeader6          = new System.Windows.Forms.ColumnHeader();
            this.fieldNameColumnHeader  = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9          = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8          = new System.Windows.Forms.ColumnHeader();
            this.columnHeader10         = new System.Windows.Forms.ColumnHeader();
            this.tabTimeshare           = new System.Windows.Forms.TabPage();
            this.timeshareTSListView    = new System.Windows.Forms.ListView();
            this.columnHeader12         = new System.Windows.Forms.ColumnHeader();
            this.timeshareNameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.columnHeader15         = new System.Windows.Forms.ColumnHeader();
            this.columnHeader16         = new System.Windows.Forms.ColumnHeader();
            this.columnHeader17         = new System.Windows.Forms.ColumnHeader();
            this.columnHeader18         = new System.Windows.Forms.ColumnHeader();
            this.EngineGroupBox         = new System.Windows.Forms.GroupBox();
            this.ProgressBar1           = new System.Windows.Forms.ProgressBar();
            this.TotalGamesLabel        = new System.Windows.Forms.Label();
            this.PlacedGamesLabel       = new System.Windows.Forms.Label();
            this.GameTotalTitleLabel    = new System.Windows.Forms.Label();
            this.GameTitleLabel         = new System.Windows.Forms.Label();
            this.AIMinorTitleLabel      = new System.Windows.Forms.Label();
            this.StartButton            = new System.Windows.Forms.Button();
            this.PhaseLabel             = new System.Windows.Forms.Label();
            this.StepLabel              = new System.Windows.Forms.Label();
            this.AIMajorTitleLabel      = new System.Windows.Forms.Label();
            this.MainMessageLabel       = new System.Windows.Forms.Label();
            this.BackButton             = new System.Windows.Forms.Button();
            this.OKButton               = new System.Windows.Forms.Button();
            this.mainMenu1              = new System.Windows.Forms.MainMenu(this.components);
            this.menuItem1              = new System.Windows.Forms.MenuItem();
            this.menuItem2              = new System.Windows.Forms.MenuItem();
            this.menuItem3              = new System.Windows.Forms.MenuItem();
            this.menuItem4              = new System.Windows.Forms.MenuItem();
            this.menuItem5              = new System.Windows.Forms.MenuItem();
            this.menuItem6              = new System.Windows.Forms.MenuItem();
            this.menuItem7              = new System.Windows.Forms.MenuItem();
            this.menuItem8              = new System.Windows.Forms.MenuItem();
            this.menuItem9              = new System.Windows.Forms.MenuItem();
            this.GroupBox2.SuspendLayout();
            this.ProgressTabs.SuspendLayout();
            this.tabWeeks.SuspendLayout();
            this.tabFields.SuspendLayout();
            this.tabTimeshare.SuspendLayout();
            this.EngineGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // EngineStatusLabel
            // 
            this.EngineStatusLabel.AutoSize = true;
            this.EngineStatusLabel.Location         = new System.Drawing.Point(128, 67);
            this.EngineStatusLabel.Name             = "EngineStatusLabel";
            this.EngineStatusLabel.Size             = new System.Drawing.Size(30, 13);
            this.EngineStatusLabel.TabIndex         = 17;
            this.EngineStatusLabel.Text             = "- Idle";
            // 
            // EngineLabel
            // 
            this.EngineLabel.Location               = new System.Drawing.Point(37, 67);
            this.EngineLabel.Name                   = "EngineLabel";
            this.EngineLabel.Size                   = new System.Drawing.Size(99, 16);
            this.EngineLabel.TabIndex               = 16;
            this.EngineLabel.Text                   = "Placement Engine";
            // 
            // GroupBox2
            // 
            this.GroupBox2.Anchor                   = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.GroupBox2.Controls.Add(this.ProgressTabs);
            this.GroupBox2.Location                 = new System.Drawing.Point(280, 67);
            this.GroupBox2.Name                     = "GroupBox2";
            this.GroupBox2.Size                     = new System.Drawing.Size(391, 465);
            this.GroupBox2.TabIndex                 = 15;
            this.GroupBox2.TabStop                  = false;
            this.GroupBox2.Text                     = "Time Slot Distribution";
            // 
            // ProgressTabs
            // 
            this.ProgressTabs.Controls.Add(this.tabWeeks);
            this.ProgressTabs.Controls.Add(this.tabFields);
            this.ProgressTabs.Controls.Add(this.tabTimeshare);
            this.ProgressTabs.Dock                  = System.Windows.Forms.DockStyle.Fill;
            this.ProgressTabs.Location              = new System.Drawing.Point(3, 16);
            this.ProgressTabs.Name                  = "ProgressTabs";
            this.ProgressTabs.SelectedIndex         = 0;
            this.ProgressTabs.Size                  = new System.Drawing.Size(385, 446);
            this.ProgressTabs.TabIndex              = 0;
            this.ProgressTabs.Selecting             += new System.Windows.Forms.TabControlCancelEventHandler(this.ProgressTabs_Selecting);
            // 
            // tabWeeks
            // 
            this.tabWeeks.Controls.Add(this.weekTSListView);
            this.tabWeeks.Location                  = new System.Drawing.Point(4, 22);
            this.tabWeeks.Name                      = "tabWeeks";
            this.tabWeeks.Padding                   = new System.Windows.Forms.Padding(3);
            this.tabWeeks.Size                      = new System.Drawing.Size(377, 420);
            this.tabWeeks.TabIndex                  = 0;
            this.tabWeeks.Text                      = "By Weeks";
            this.tabWeeks.UseVisualStyleBackColor   = true;
            // 
            // weekTSListView
            // 
            this.weekTSListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this.weekTSListView.Dock                = System.Windows.Forms.DockStyle.Fill;
            this.weekTSListView.LabelEdit           = true;
            this.weekTSListView.Location            = new System.Drawing.Point(3, 3);
            this.weekTSListView.Name                = "weekTSListView";
            this.weekTSListView.Size                = new System.Drawing.Size(371, 414);
            this.weekTSListView.TabIndex            = 0;
            this.weekTSListView.UseCompatibleStateImageBehavior = false;
            this.weekTSListView.View                = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text                 = "";
            this.columnHeader1.Width                = 0;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text                 = "Week #";
            this.columnHeader2.Width                = 59;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text                 = "Total";
            this.columnHeader3.Width                = 88;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text                 = "Available";
            this.columnHeader4.Width                = 108;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text                 = "Used";
            this.columnHeader5.Width                = 89;
            // 
            // tabFields
            // 
            this.tabFields.Controls.Add(this.fieldTSListView);
            this.tabFields.Location                 = new System.Drawing.Point(4, 22);
            this.tabFields.Name                     = "tabFields";
            this.tabFields.Padding                  = new System.Windows.Forms.Padding(3);
            this.tabFields.Size                     = new System.Drawing.Size(377, 399);
            this.tabFields.TabIndex                 = 1;
            this.tabFields.Text                     = "By Fields";
            this.tabFields.UseVisualStyleBackColor  = true;
            // 
            // fieldTSListView
            // 
            this.fieldTSListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] 
            {
            this.columnHeader6,
            this.fieldNameColumnHeader,
            this.columnHeader8,
            this.columnHeader9,
            this.columnHeader10});
            this.fieldTSListView.Dock               = System.Windows.Forms.DockStyle.Fill;
            this.fieldTSListView.Location           = new System.Drawing.Point(3, 3);
            this.fieldTSListView.Name               = "fieldTSListView";
            this.fieldTSListView.Size               = new System.Drawing.Size(371, 393);
            this.fieldTSListView.TabIndex           = 0;
            this.fieldTSListView.UseCompatibleStateImageBehavior = false;
            this.fieldTSListView.View               = System.Windows.Forms.View.Details;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Width                = 2;
            // 
            // fieldNameColumnHeader
            // 
            this.fieldNameColumnHeader.Text         = "Field Name";
            this.fieldNameColumnHeader.Width        = 78;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text                 = "Total";
            this.columnHeader8.Width                = 89;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text                 = "Available";
            this.columnHeader9.Width                = 109;
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text                = "Used";
            this.columnHeader10.Width               = 89;
            // 
            // tabTimeshare
            // 
            this.tabTimeshare.Controls.Add(this.timeshareTSListView);
            this.tabTimeshare.Location              = new System.Drawing.Point(4, 22);
            this.tabTimeshare.Name                  = "tabTimeshare";
            this.tabTimeshare.Padding               = new System.Windows.Forms.Padding(3);
            this.tabTimeshare.Size                  = new System.Drawing.Size(377, 399);
            this.tabTimeshare.TabIndex              = 2;
            this.tabTimeshare.Text                  = "By Timeshare";
            this.tabTimeshare.UseVisualStyleBackColor = true;
            // 
            // timeshareTSListView
            // 
            this.timeshareTSListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] 
            {
            this.columnHeader12,
            this.timeshareNameColumnHeader,
            this.columnHeader15,
            this.columnHeader16,
            this.columnHeader17,
            this.columnHeader18});
            this.timeshareTSListView.Dock           = System.Windows.Forms.DockStyle.Fill;
            this.timeshareTSListView.Location       = new System.Drawing.Point(3, 3);
            this.timeshareTSListView.Name           = "timeshareTSListView";
            this.timeshareTSListView.Size           = new System.Drawing.Size(371, 393);
            this.timeshareTSListView.TabIndex       = 1;
            this.timeshareTSListView.UseCompatibleStateImageBehavior = false;
            this.timeshareTSListView.View           = System.Windows.Forms.View.Details;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Width               = 2;
            // 
            // timeshareNameColumnHeader
            // 
            this.timeshareNameColumnHeader.Text     = "Timeshare Name";
            this.timeshareNameColumnHeader.Width    = 92;
            // 
            // columnHeader15
            // 
            this.columnHeader15.Text                = "Total";
            this.columnHeader15.Width               = 56;
            // 
            // columnHeader16
            // 
            this.columnHeader16.Text                = "Games Assigned";
            this.columnHeader16.Width               = 91;
            // 
            // columnHeader17
            // 
            this.columnHeader17.Text                = "Available";
            this.columnHeader17.Width               = 62;
            // 
            // columnHeader18
            // 
            this.columnHeader18.Text                = "Used";
            this.columnHeader18.Width               = 64;
            // 
            // EngineGroupBox
            // 
            this.EngineGroupBox.Controls.Add(this.ProgressBar1);
            this.EngineGroupBox.Controls.Add(this.TotalGamesLabel);
            this.EngineGroupBox.Controls.Add(this.PlacedGamesLabel);
            this.EngineGroupBox.Controls.Add(this.GameTotalTitleLabel);
            this.EngineGroupBox.Controls.Add(this.GameTitleLabel);
            this.EngineGroupBox.Controls.Add(this.AIMinorTitleLabel);
            this.EngineGroupBox.Controls.Add(this.StartButton);
            this.EngineGroupBox.Controls.Add(this.PhaseLabel);
            this.EngineGroupBox.Controls.Add(this.StepLabel);
            this.EngineGroupBox.Controls.Add(this.AIMajorTitleLabel);
            this.EngineGroupBox.Location            = new System.Drawing.Point(24, 67);
            this.EngineGroupBox.Name                = "EngineGroupBox";
            this.EngineGroupBox.Size                = new System.Drawing.Size(248, 136);
            this.EngineGroupBox.TabIndex            = 14;
            this.EngineGroupBox.TabStop             = false;
            // 
            // ProgressBar1
            // 
            this.ProgressBar1.Location              = new System.Drawing.Point(2, 45);
            this.ProgressBar1.Name                  = "ProgressBar1";
            this.ProgressBar1.Size                  = new System.Drawing.Size(240, 13);
            this.ProgressBar1.Style                 = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.ProgressBar1.TabIndex              = 40;
            this.ProgressBar1.Visible               = false;
            // 
            // TotalGamesLabel
            // 
            this.TotalGamesLabel.BackColor          = System.Drawing.Color.Gainsboro;
            this.TotalGamesLabel.BorderStyle        = System.Windows.Forms.BorderStyle.Fixed3D;
            this.TotalGamesLabel.Location           = new System.Drawing.Point(165, 61);
            this.TotalGamesLabel.Name               = "TotalGamesLabel";
            this.TotalGamesLabel.Size               = new System.Drawing.Size(40, 16);
            this.TotalGamesLabel.TabIndex           = 44;
            this.TotalGamesLabel.Text               = "0000";
            this.TotalGamesLabel.TextAlign          = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // PlacedGamesLabel
            // 
            this.PlacedGamesLabel.BackColor         = System.Drawing.Color.Gainsboro;
            this.PlacedGamesLabel.BorderStyle       = System.Windows.Forms.BorderStyle.Fixed3D;
            this.PlacedGamesLabel.Location          = new System.Drawing.Point(104, 61);
            this.PlacedGamesLabel.Name              = "PlacedGamesLabel";
            this.PlacedGamesLabel.Size              = new System.Drawing.Size(40, 16);
            this.PlacedGamesLabel.TabIndex          = 43;
            this.PlacedGamesLabel.Text              = "0000";
            this.PlacedGamesLabel.TextAlign         = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // GameTotalTitleLabel
            // 
            this.GameTotalTitleLabel.Location       = new System.Drawing.Point(148, 61);
            this.GameTotalTitleLabel.Name           = "GameTotalTitleLabel";
            this.GameTotalTitleLabel.Size           = new System.Drawing.Size(16, 16);
            this.GameTotalTitleLabel.TabIndex       = 42;
            this.GameTotalTitleLabel.Text           = "of";
            // 
            // GameTitleLabel
            // 
            this.GameTitleLabel.Location            = new System.Drawing.Point(16, 61);
            this.GameTitleLabel.Name                = "GameTitleLabel";
            this.GameTitleLabel.Size                = new System.Drawing.Size(88, 16);
            this.GameTitleLabel.TabIndex            = 41;
            this.GameTitleLabel.Text                = "Games Placed:";
            this.GameTitleLabel.TextAlign           = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // AIMinorTitleLabel
            // 
            this.AIMinorTitleLabel.Font             = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AIMinorTitleLabel.Location         = new System.Drawing.Point(142, 24);
            this.AIMinorTitleLabel.Name             = "AIMinorTitleLabel";
            this.AIMinorTitleLabel.Size             = new System.Drawing.Size(16, 16);
            this.AIMinorTitleLabel.TabIndex         = 32;
            this.AIMinorTitleLabel.Text             = "-";
            this.AIMinorTitleLabel.TextAlign        = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // StartButton
            // 
            this.StartButton.Font                   = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.StartButton.Location               = new System.Drawing.Point(48, 88);
            this.StartButton.Name                   = "StartButton";
            this.StartButton.Size                   = new System.Drawing.Size(152, 32);
            this.StartButton.TabIndex               = 30;
            this.StartButton.Text                   = "Start";
            this.StartButton.Click                  += new System.EventHandler(this.StartButton_Click);
            // 
            // PhaseLabel
            // 
            this.PhaseLabel.BackColor               = System.Drawing.Color.Gainsboro;
            this.PhaseLabel.BorderStyle             = System.Windows.Forms.BorderStyle.Fixed3D;
            this.PhaseLabel.Location                = new System.Drawing.Point(104, 24);
            this.PhaseLabel.Name                    = "PhaseLabel";
            this.PhaseLabel.Size                    = new System.Drawing.Size(40, 16);
            this.PhaseLabel.TabIndex                = 28;
            this.PhaseLabel.Text                    = "--";
            this.PhaseLabel.TextAlign               = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // StepLabel
            // 
            this.StepLabel.BackColor                = System.Drawing.Color.Gainsboro;
            this.StepLabel.BorderStyle              = System.Windows.Forms.BorderStyle.Fixed3D;
            this.StepLabel.Location                 = new System.Drawing.Point(160, 24);
            this.StepLabel.Name                     = "StepLabel";
            this.StepLabel.Size                     = new System.Drawing.Size(48, 16);
            this.StepLabel.TabIndex                 = 24;
            this.StepLabel.Text                     = "----";
            this.StepLabel.TextAlign                = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // AIMajorTitleLabel
            // 
            this.AIMajorTitleLabel.Location         = new System.Drawing.Point(24, 24);
            this.AIMajorTitleLabel.Name             = "AIMajorTitleLabel";
            this.AIMajorTitleLabel.Size             = new System.Drawing.Size(72, 16);
            this.AIMajorTitleLabel.TabIndex         = 20;
            this.AIMajorTitleLabel.Text             = "A.I. Phase:";
            this.AIMajorTitleLabel.TextAlign        = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // MainMessageLabel
            // 
            this.MainMessageLabel.Anchor            = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.MainMessageLabel.Font              = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MainMessageLabel.Location          = new System.Drawing.Point(32, 11);
            this.MainMessageLabel.Name              = "MainMessageLabel";
            this.MainMessageLabel.Size              = new System.Drawing.Size(627, 48);
            this.MainMessageLabel.TabIndex          = 13;
            this.MainMessageLabel.Text              = "Press \'Start\' to Generate Your Schedule";
            this.MainMessageLabel.TextAlign         = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // BackButton
            // 
            this.BackButton.Anchor                  = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BackButton.Location                = new System.Drawing.Point(12, 562);
            this.BackButton.Name                    = "BackButton";
            this.BackButton.Size                    = new System.Drawing.Size(80, 23);
            this.BackButton.TabIndex                = 12;
            this.BackButton.Text                    = "<< Back";
            this.BackButton.Click                   += new System.EventHandler(this.BackButton_Click);
            // 
            // OKButton
            // 
            this.OKButton.Anchor                    = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OKButton.Location                  = new System.Drawing.Point(591, 561);
            this.OKButton.Name                      = "OKButton";
            this.OKButton.Size                      = new System.Drawing.Size(80, 24);
            this.OKButton.TabIndex                  = 11;
            this.OKButton.Text                      = "Accept";
            this.OKButton.Click                     += new System.EventHandler(this.OKButton_Click);
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem6});
            // 
            // menuItem1
            // 
            this.menuItem1.Index                    = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem2,
            this.menuItem3,
            this.menuItem4,
            this.menuItem5});
            this.menuItem1.Text                     = "File";
            // 
            // menuItem2
            // 
            this.menuItem2.Index                    = 0;
            this.menuItem2.Text                     = "Save";
            this.menuItem2.Click                    += new System.EventHandler(this.saveMenuItem_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index                    = 1;
            this.menuItem3.Text                     = "Save As...";
            this.menuItem3.Click                    += new System.EventHandler(this.saveAsMenuItem_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index                    = 2;
            this.menuItem4.Text                     = "-";
            // 
            // menuItem5
            // 
            this.menuItem5.Index                    = 3;
            this.menuItem5.Text                     = "Exit";
            this.menuItem5.Click                    += new System.EventHandler(this.exitMenuItem_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Index                    = 1;
            this.menuItem6.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem7,
            this.menuItem8,
            this.menuItem9});
            this.menuItem6.Text                     = "Help";
            // 
            // menuItem7
            // 
            this.menuItem7.Index                    = 0;
            this.menuItem7.Text                     = "Help";
            this.menuItem7.Click                    += new System.EventHandler(this.helpMenuItem_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Index                    = 1;
            this.menuItem8.Text                     = "-";
            // 
            // menuItem9
            // 
            this.menuItem9.Index                    = 2;
            this.menuItem9.Text                     = "About";
            this.menuItem9.Click                    += new System.EventHandler(this.aboutMenuItem_Click);
            // 
            // GamePlacement
            // 
            this.AutoScaleBaseSize                  = new System.Drawing.Size(5, 13);
            this.ClientSize                         = new System.Drawing.Size(683, 597);
            this.ControlBox                         = false;
            this.Controls.Add(this.EngineStatusLabel);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.EngineLabel);
            this.Controls.Add(this.GroupBox2);
            this.Controls.Add(this.EngineGroupBox);
            this.Controls.Add(this.BackButton);
            this.Controls.Add(this.MainMessageLabel);
            this.MaximizeBox                        = false;
            this.Menu                               = this.mainMenu1;
            this.MinimizeBox                        = false;
            this.Name                               = "GamePlacement";
            this.ShowIcon                           = false;
            this.ShowInTaskbar                      = false;
            this.StartPosition                      = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text                               = "Game Placement Engine";
            this.Load                               += new System.EventHandler(this.GamePlacement_Load);
            this.GroupBox2.ResumeLayout(false);
            this.ProgressTabs.ResumeLayout(false);
            this.tabWeeks.ResumeLayout(false);
            this.tabFields.ResumeLayout(false);
            this.tabTimeshare.ResumeLayout(false);
            this.EngineGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// The order matters. The engine must exist before its stats are read and before the thread
        /// is bound to its run method. initInterface must set the progress bar Maximum before
        /// updateInterface assigns a Value.
        /// </summary>
        private void GamePlacement_Load(object sender, System.EventArgs e)
        {
            Global.AppController.mousePointerToNormal();
            m_gamePlacementEngine = new GamePlacementEngine( this );
            m_gamePlacementStats = m_gamePlacementEngine.getPlacementStats();
            m_engineThread = new Thread( new ThreadStart( m_gamePlacementEngine.run ) );
            // A thread held at a pause when the wizard moves on must not keep the program alive.
            m_engineThread.IsBackground = true;
            // Accept starts enabled only when the league does not report itself dirty. Running the
            // engine disables it until a pause or completion.
            OKButton.Enabled = !Global.ivLeague.isDirty();
            initInterface();
            updateInterface();
        }

        /// <summary>
        /// Resets the given result before keeping it, so an outcome left from an earlier use of
        /// that object does not carry into this step.
        /// </summary>
        public void setFormResult(FormResult pResult)
        {
            pResult.reset();
            m_formResult = pResult;
        }

        #region Buttons
        /// <summary>
        /// Records acceptance before closing, so the caller sees the result once the form is gone.
        /// </summary>
        private void OKButton_Click(object sender, System.EventArgs e)
        {
            m_formResult.doAccept();
            Close();
        }

        /// <summary>
        /// Records a cancel, which the caller treats as going back, then closes.
        /// </summary>
        private void BackButton_Click(object sender, System.EventArgs e)
        {
            m_formResult.doCancel();
            Close();
        }

        /// <summary>
        /// Chooses the action from the state. If the engine is not running, the thread starts. If
        /// the thread is held, scheduling resumes. In any other case a pause is requested. The
        /// hourglass is shown for the duration of the click.
        /// </summary>
        private void StartButton_Click(object sender, System.EventArgs e)
        {
            Global.AppController.mousePointerToHourGlass();

            if ( ! m_gamePlacementEngine.isRunning() )
            {
                MainMessageLabel.Text               = "Please wait while I schedule your games...";
                EngineStatusLabel.ForeColor         = Color.DarkGreen;
                EngineStatusLabel.Text              = "- [running]";
                PhaseLabel.TextAlign                = ContentAlignment.MiddleRight;
                StepLabel.TextAlign                 = ContentAlignment.MiddleRight;
                StartButton.Text                    = "Pause";
                // Accept, the File menu and Back are locked while the engine runs, so the league
                // cannot be saved, accepted or left in the middle of placement.
                OKButton.Enabled                    = false;
                menuItem1.Enabled                   = false;
                BackButton.Enabled                  = false;
                ProgressBar1.Visible                = true;
                m_engineThread.Start();
            }
            else
            {
                // The choice is based on whether the thread is held, not the engine's pause flag.
                // The thread is held only through the pause branch of updateInterface.
                switch ( m_engineHeld )
                {
                    case true                   :
                        MainMessageLabel.Text           = "Game placement has been resumed. Scheduling...";
                        EngineStatusLabel.ForeColor     = Color.DarkGreen;
                        EngineStatusLabel.Text          = "- [running]";
                        StartButton.Text                = "Pause";
                        menuItem1.Enabled               = false;
                        OKButton.Enabled                = false;
                        BackButton.Enabled              = false;
                        // The engine's pause flag is cleared before the thread runs again.
                        // Otherwise the next updateInterface would still see isPaused and hold
                        // it at once.
                        m_gamePlacementEngine.unPause();
                        m_engineHeld = false;
                        m_resumeEvent.Set();
                        break;
                    default                     :
                        MainMessageLabel.Text           = "Attempting to 'Pause' placement engine. This must be done safely and may take a minute or two.";
                        EngineStatusLabel.ForeColor     = Color.Firebrick;
                        EngineStatusLabel.Text          = "- [halting]";
                        StartButton.Text                = "halting...";
                        // This only asks the engine to pause. The thread keeps running until
                        // updateInterface sees isPaused, holds it and turns the button into
                        // Continue. Until then Start stays disabled, so the request cannot be sent
                        // twice.
                        m_gamePlacementEngine.pause();
                        StartButton.Enabled             = false;
                        OKButton.Enabled                = false;
                        BackButton.Enabled              = false;
                        break;
                }
            }
            Global.AppController.mousePointerToNormal();
        }
        #endregion

        #region Update Methods

        /// <summary>
        /// Sizes the progress bar to the total number of games and clears the status. With 120
        /// games, Maximum becomes 120, Value becomes 0, and the total label reads 120.
        /// </summary>
        public void initInterface()
        {
            ProgressBar1.Maximum                        = m_gamePlacementEngine.getPlacementStats().getNumGames();
            TotalGamesLabel.Text                        = m_gamePlacementEngine.getPlacementStats().getNumGames().ToString();
            EngineStatusLabel.ForeColor                 = Color.Black;
            EngineStatusLabel.Text                      = "";
            ProgressBar1.Value                          = 0;
        }

        /// <summary>
        /// Refreshes the form from the engine in three parts. The placed count is always updated.
        /// Phase, step, progress and the selected tab's list are updated only while the engine
        /// runs. The final state is shown once it reports completion.
        /// </summary>
        public void updateInterface()
        {
            ArrayList               items;
            
            int                     numPlacedGames;
            int                     count;
            int                     firstWeek;
            ProgressTimeSlotListViewItem    item;

            // Once the form is closed there is nothing left to refresh; this also covers a refresh
            // the engine thread queued just before the form closed.
            if ( IsDisposed )
            {
                return;
            }
            // From the engine thread the refresh runs on the UI thread, which owns the controls.
            // The engine thread then waits while the engine is held at a pause.
            if ( InvokeRequired )
            {
                if ( !IsHandleCreated )
                {
                    return;
                }
                Invoke( new MethodInvoker( updateInterface ) );
                m_resumeEvent.WaitOne();
                return;
            }
            
            // update the number of placed games

            numPlacedGames = m_gamePlacementEngine.getPlacementStats().getNumPlacedGames();
            PlacedGamesLabel.Text   = numPlacedGames.ToString();
            
            if ( m_gamePlacementEngine.isRunning() )
            {
                //set engine related stuff
                PhaseLabel.Text     = "" + m_gamePlacementEngine.getPlacementStats().phase_major;
                StepLabel.Text      = "" + m_gamePlacementEngine.getPlacementStats().phase_minor;
                // This stays within range while the placed count is no larger than the total set
                // as Maximum. For example, 45 placed of 120 fills about three eighths of the bar.
                ProgressBar1.Value  = numPlacedGames;

                // update the gui
                try
                {
                   
                    // No list is filled until the stats have a calendar. Before that, only the
                    // counts and labels change.
                    if (m_gamePlacementStats.getCalendar() != null)
                    {
                        // Only the tab that is currently selected is refreshed, which keeps each
                        // call limited to one list.
                        switch (ProgressTabs.SelectedTab.Name)
                        {
                            #region weeks

                            case "tabWeeks":
                                items = m_gamePlacementStats.getWeeks();
                                if ((items != null) && (items.Count > 0))
                                {
                                    // The first week in the list is the base for the display
                                    // numbers, so it is shown as week 1.
                                    firstWeek = ((TimeSlotWeek)items[0]).getWeekNum();
                                    // way faster - no need to create objects then wipe them out
                                    if (weekTSListView.Items.Count != 0)
                                    {
                                        // Once a list has rows, they are updated in place. The set
                                        // of rows is fixed by the first fill and is never rebuilt.
                                        foreach (ProgressTimeSlotListViewItem tmpitem in weekTSListView.Items)
                                        {
                                            ((ProgressTimeSlotListViewItem)tmpitem).update();
                                        }
                                    }
                                    else
                                    {
                                        //populate everything. Time consumer
                                        foreach (TimeSlotWeek week in items)
                                        {
                                            // This gives the week's position counted from the base
                                            // week.
                                            count = week.getWeekNum() - firstWeek + 1;
                                            // A week number that wraps past the end of the year
                                            // gives zero or less, so 53 is added. With a first
                                            // week of 50, week 2 gives 2-50+1 = -47, plus 53 = 6,
                                            // which follows weeks 50 to 53 and week 1.
                                            if ((week.getWeekNum() - firstWeek + 1) <= 0)
                                            {
                                                count = week.getWeekNum() - firstWeek + 1 + 53;
                                            }
                                            
                                            item = new ProgressTimeSlotListViewItem(week, count);
                                            weekTSListView.Items.Add(item);
                                        }
                                    }
                                }
                                break;

                            #endregion

                            #region Fields
                            case "tabFields":
                                //way faster
                                if (fieldTSListView.Items.Count != 0)
                                {
                                    foreach (ProgressTimeSlotListViewItem tmpitem in fieldTSListView.Items)
                                    {
                                        ((ProgressTimeSlotListViewItem)tmpitem).update();
                                    }
                                }
                                else
                                {
                                    // Field rows come from the league's field collection, one row
                                    // for each field.
                                    foreach (Field fieldPtr in Global.ivLeague.getFieldCollection())
                                    {
                                        fieldTSListView.Items.Add(new ProgressTimeSlotListViewItem(fieldPtr));
                                    }
                                }
                                break;
                            #endregion

                            #region Timeshares
                            case "tabTimeshare":
                                //way faster
                                if(timeshareTSListView.Items.Count != 0) {
                                    foreach(ProgressTimeSlotListViewItem tmpitem in timeshareTSListView.Items) {
                                        ((ProgressTimeSlotListViewItem)tmpitem).update();
                                    }
                                }
                                else
                                {
                                    // Timeshare rows come from the league's timeshares, one row
                                    // for each timeshare.
                                    foreach (Timeshare timeshare in Global.ivLeague.getTimeshares())
                                    {
                                        timeshareTSListView.Items.Add(new ProgressTimeSlotListViewItem(timeshare));
                                    }
                                }
                                break;
                            #endregion
                        }
                    }
                }
                catch ( NullReferenceException nullEx )
                {
                    // A null reference during the list refresh is shown to the user. The method
                    // then goes on to the pause check, so a paused engine is still handled.
                    MessageBox.Show( nullEx.Message, "Summery Grid Update Error", MessageBoxButtons.OK);
                }
                // When the engine has reached a pause, the controls are unlocked and Start becomes
                // Continue. The thread is then held, which is the state that StartButton_Click
                // checks to release it.
                if (m_gamePlacementEngine.isPaused())
                  {
                    MainMessageLabel.Text   = "Paused. Press 'Continue' to finish scheduling.";
                    EngineStatusLabel.ForeColor = Color.Firebrick;
                    EngineStatusLabel.Text  = "- [idle]";
                    StartButton.Text        = "Continue";
                    StartButton.Enabled     = true;
                    OKButton.Enabled        = true;
                    menuItem1.Enabled       = true;
                    BackButton.Enabled      = true;
                    m_engineHeld            = true;
                    m_resumeEvent.Reset();
                }

              } // is running
              // This is checked whether or not the engine reports it is running, so completion is
              // shown even on a call after the engine has stopped.
              if (m_gamePlacementEngine.isComplete())
              {
                StartButton.Text            = "Start";
                // Start stays disabled after completion, because the thread cannot be started
                // again.
                StartButton.Enabled         = false;
                OKButton.Enabled            = true;
                menuItem1.Enabled           = true;
                BackButton.Enabled          = true;
                PhaseLabel.Enabled          = false;
                StepLabel.Enabled           = false;
                EngineStatusLabel.ForeColor = Color.Black;
                EngineStatusLabel.Text      = "";
                ProgressBar1.Visible        = false;
                PhaseLabel.TextAlign        = ContentAlignment.MiddleCenter;
                StepLabel.TextAlign         = ContentAlignment.MiddleCenter;
                PhaseLabel.Text             = "--";
                StepLabel.Text              = "---";

                // Compares the total games with the placed games to choose between the shortfall
                // message and the success message.
                if (m_gamePlacementEngine.getPlacementStats().getNumGames() != m_gamePlacementEngine.getPlacementStats().getNumPlacedGames())
                {
                  // With 120 games and 117 placed, count is 3, and the message reads "3 games were
                  // not scheduled." followed by the report hint.
                  count = m_gamePlacementEngine.getPlacementStats().getNumGames() - m_gamePlacementEngine.getPlacementStats().getNumPlacedGames();
                  // A count of 1 gets the singular wording.
                  if ( count == 1 )
                  {
                    MainMessageLabel.Text = "1 game was not scheduled.";
                  }
                  else
                  {
                    MainMessageLabel.Text = "" + count + " games were not scheduled.";
                  }
                  MainMessageLabel.Text += " Review your placement report for details.";

                  if ( ! m_showCalendarProblems )
                  {
                    m_showCalendarProblems = true;
                  }
                }
                else
                {
                    // When every game is placed, the counts and phase labels turn blue to mark
                    // success.
                    TotalGamesLabel.ForeColor   = Color.Blue;
                    PlacedGamesLabel.ForeColor  = Color.Blue;
                    PhaseLabel.ForeColor        = Color.Blue;
                    StepLabel.ForeColor         = Color.Blue;
                    menuItem1.Enabled           = true;
                    MainMessageLabel.Text       = "Success! All games were scheduled.";
                    if ( ! m_showCalendarProblems )
                    {
                        m_showCalendarProblems = true;
                    }
                }
                // and now, one last redraw in case we hit the end of a phase since the last
                // check and the user may not have seen it.
                this.Refresh();
              } // is complete
        } // update
      #endregion

        /// <summary>
        /// Saves the league with false, as the plain Save item.
        /// </summary>
        private void saveMenuItem_Click(object sender, System.EventArgs e)
        {
            Global.AppController.saveLeague(false);
        }

        /// <summary>
        /// Saves the league with true, as the Save As item.
        /// </summary>
        private void saveAsMenuItem_Click(object sender, System.EventArgs e)
        {
            Global.AppController.saveLeague(true);
        }

        /// <summary>
        /// Marks the application as exiting before recording a cancel and closing, so the caller
        /// can tell Exit apart from Back.
        /// </summary>
        private void exitMenuItem_Click(object sender, System.EventArgs e)
        {
            Global.AppController.setIsExiting(true);
            m_formResult.doCancel();
            Close();
        }

        /// <summary>
        /// Switching tabs triggers a refresh, so a list can be filled even while the engine is not
        /// producing updates.
        /// </summary>
        private void ProgressTabs_Selecting(object sender, System.Windows.Forms.TabControlCancelEventArgs e)
        {
            BeginInvoke(new MethodInvoker(updateInterface));
        }
        #region Help_Menu
        /// <summary>
        /// Opens the help page in the default browser through the shell. Any failure to launch it
        /// shows a message instead of throwing.
        /// </summary>
        private void helpMenuItem_Click(object sender, System.EventArgs e) {
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo("http://scheduler.example/help/ls/");
            try {
                System.Diagnostics.Process.Start(startInfo);
            }catch(Exception) {
                MessageBox.Show("Unable to launch default browser.");
            }
        }

        /// <summary>
        /// Shows the about box modally, owned by this form.
        /// </summary>
        private void aboutMenuItem_Click(object sender, System.EventArgs e) {
            leagueScheduler.forms.mdi.AboutBox1 a = new leagueScheduler.forms.mdi.AboutBox1();
            a.ShowDialog(this);
        }
        #endregion
    }
}

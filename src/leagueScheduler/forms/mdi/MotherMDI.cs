/*
 * Main window that hosts the program's child forms and turns each menu command into a call on
 * Global.AppController or a dialog it opens. InitializeComponent builds and wires the whole menu
 * tree once. Each top-level menu's Popup handler then enables or hides its entries from
 * Global.ivApplicationMode and the registrar's license state each time it opens, so the
 * availability rules live there and not in the click handlers. On load the form probes for a
 * network connection and starts an asynchronous update check, whose completion handler reveals a
 * hidden top-level menu item and can start the interactive update. Closing asks the controller to
 * unload the league, and the close is cancelled if that fails.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using leagueScheduler.forms.mdi.reports;
using leagueScheduler.classes;
using leagueScheduler.classes.utility;
using leagueScheduler.classes.exceptions;
using leagueScheduler.classes.league;
using System.Deployment.Application;
using leagueScheduler.forms.mdi.registration;
using leagueScheduler.forms.mdi.reports.ranking;
using leagueScheduler.forms.mdi.participants;
using leagueScheduler.classes.league.sync;
using System.Diagnostics;
using System.IO;
using leagueScheduler.forms.mdi.reports.schedule;
using leagueScheduler.forms.mdi.exports.xml;
	/**
	 * Form Name:  			MotherMDI
	 * Description:			Main form containing all other forms and
	 * 						program logic.
	 **/
namespace leagueScheduler.forms.mdi
{
	public class MotherMDI : Form
	{	private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem iVseperator1;
private System.Windows.Forms.MenuItem iVseperator2;
private System.Windows.Forms.MenuItem iVschedule;
private System.Windows.Forms.MenuItem iVsetCon;
private System.Windows.Forms.MenuItem iVrb;
private System.Windows.Forms.MenuItem iVonline;
private System.Windows.Forms.MenuItem iVhelp;
private System.Windows.Forms.MenuItem iVhelpTutorial;
private System.Windows.Forms.MenuItem iVhelpHelp;
private System.Windows.Forms.MenuItem iVhelpSeperator1;
private System.Windows.Forms.MenuItem iVhelpAbout;
private System.Windows.Forms.MenuItem iVfile;
private System.Windows.Forms.MenuItem iVnew;
private System.Windows.Forms.MenuItem iVopen;
private System.Windows.Forms.MenuItem iVsave;
private System.Windows.Forms.MenuItem iVsaveAs;
private System.Windows.Forms.MenuItem iVonline_accManager;
private System.Windows.Forms.SaveFileDialog saveFileDialog;
private System.Windows.Forms.OpenFileDialog openFileDialog;
private System.Windows.Forms.MenuItem iVprint;
private System.Windows.Forms.MenuItem iVexportData;
private System.Windows.Forms.MenuItem iVexit;
private System.Windows.Forms.MenuItem iVsetConAll;
private System.Windows.Forms.MenuItem iVlegSetup;
private System.Windows.Forms.MenuItem iVsetConSep1;
private System.Windows.Forms.MenuItem iVdivSetup;
private System.Windows.Forms.MenuItem iVtimeAlloc;
private System.Windows.Forms.MenuItem iVschPlcmt;
private System.Windows.Forms.MenuItem iVlegSetupAll;
private System.Windows.Forms.MenuItem iVlegSetupLegName;
private System.Windows.Forms.MenuItem iVlegSetupSep1;
private System.Windows.Forms.MenuItem iVlegSetupFieldName;
private System.Windows.Forms.MenuItem iVdivSetupAll;
private System.Windows.Forms.MenuItem iVdivSetupSep1;
private System.Windows.Forms.MenuItem iVdivSetupDivNames;
private System.Windows.Forms.MenuItem iVdivSetupAllowedFields;
private System.Windows.Forms.MenuItem iVdivSetupInfo;
private System.Windows.Forms.MenuItem iVdivSetupMatchups;
private System.Windows.Forms.MenuItem iVdivSetupMatchupMgr;
private System.Windows.Forms.MenuItem iVtimeAllocAll;
private System.Windows.Forms.MenuItem iVtimeAllocTimeshares;
private System.Windows.Forms.MenuItem iVtimeAllocSeperator1;
private System.Windows.Forms.MenuItem iVtimeAllocLocAvail;
private System.Windows.Forms.MenuItem iVschPlcmtAll;
private System.Windows.Forms.MenuItem iVschPlcmtAdvOption;
private System.Windows.Forms.MenuItem iVschPlcmtSchedAlgo;
private System.Windows.Forms.MenuItem iVschPlcmtSeperator1;
private System.Windows.Forms.MenuItem iVrbsDivRankings;
private System.Windows.Forms.MenuItem iVrbGames;
private System.Windows.Forms.MenuItem iVrbTeams;
private System.Windows.Forms.MenuItem iVrbsTimeslots;
private System.Windows.Forms.MenuItem iVrbsContacts;
private System.Windows.Forms.MenuItem iVhelpCheckForUpdates;
private System.Windows.Forms.MenuItem iVrbsRanking;
private System.Windows.Forms.MenuItem iVsetConRrbSeperator1;
private System.Windows.Forms.MenuItem iVsetConRrbSep2;
private System.Windows.Forms.MenuItem iVrbsSeperator2;
private System.Windows.Forms.MenuItem iVonline_publish;
private System.Windows.Forms.MenuItem iVonline_seperator1;
/// <summary>
/// Top-level item that starts hidden; only m_UpdateCheck_CheckForUpdateCompleted makes it visible,
/// after a check reports an update.
/// </summary>
private System.Windows.Forms.MenuItem iVnewUpdateAvailable;
private System.Windows.Forms.MenuItem iVpublish;
private System.Windows.Forms.MenuItem iVhelpRegister;
/// <summary>
/// AppLife update controller configured in InitializeComponent; checkForUpdates starts its
/// background check and the Check for Updates item starts its interactive update.
/// </summary>
public Ralbevio.AppLife.Update.Controller.UpdateController updateController1;
private System.Windows.Forms.MenuItem iVrbsBalancing;
private System.Windows.Forms.MenuItem iVhelpUpgrade;
private System.Windows.Forms.MenuItem iVhelpSeperator2;
private System.Windows.Forms.MenuItem iVhelpSeperator3;
private System.Windows.Forms.MenuItem iVexportRaw;
private System.Windows.Forms.MenuItem iVexportReport;
		/// <summary>
		/// Owns mainMenu and updateController1, so disposing it in Dispose releases both.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public MotherMDI()
		{
			InitializeComponent();
		}


		/// <summary>
		/// Releases the owned components only on explicit disposal (disposing true), then always
		/// lets the base Form clean up.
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
		/// Each item's Index sets its position within its parent menu. Items such as League/Field
		/// Setup get no Click handler because they only open submenus.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MotherMDI));
			this.mainMenu = new System.Windows.Forms.MainMenu(this.components);
			this.iVfile = new System.Windows.Forms.MenuItem();
			this.iVnew = new System.Windows.Forms.MenuItem();
			this.iVopen = new System.Windows.Forms.MenuItem();
			this.iVsave = new System.Windows.Forms.MenuItem();
			this.iVsaveAs = new System.Windows.Forms.MenuItem();
			this.iVseperator1 = new System.Windows.Forms.MenuItem();
			this.iVprint = new System.Windows.Forms.MenuItem();
			this.iVexportData = new System.Windows.Forms.MenuItem();
			this.iVexportRaw = new System.Windows.Forms.MenuItem();
			this.iVexportReport = new System.Windows.Forms.MenuItem();
			this.iVpublish = new System.Windows.Forms.MenuItem();
			this.iVseperator2 = new System.Windows.Forms.MenuItem();
			this.iVexit = new System.Windows.Forms.MenuItem();
			this.iVschedule = new System.Windows.Forms.MenuItem();
			this.iVsetConRrbSeperator1 = new System.Windows.Forms.MenuItem();
			this.iVsetCon = new System.Windows.Forms.MenuItem();
			this.iVsetConAll = new System.Windows.Forms.MenuItem();
			this.iVsetConSep1 = new System.Windows.Forms.MenuItem();
			this.iVlegSetup = new System.Windows.Forms.MenuItem();
			this.iVlegSetupAll = new System.Windows.Forms.MenuItem();
			this.iVlegSetupSep1 = new System.Windows.Forms.MenuItem();
			this.iVlegSetupLegName = new System.Windows.Forms.MenuItem();
			this.iVlegSetupFieldName = new System.Windows.Forms.MenuItem();
			this.iVdivSetup = new System.Windows.Forms.MenuItem();
			this.iVdivSetupAll = new System.Windows.Forms.MenuItem();
			this.iVdivSetupSep1 = new System.Windows.Forms.MenuItem();
			this.iVdivSetupDivNames = new System.Windows.Forms.MenuItem();
			this.iVdivSetupAllowedFields = new System.Windows.Forms.MenuItem();
			this.iVdivSetupInfo = new System.Windows.Forms.MenuItem();
			this.iVdivSetupMatchups = new System.Windows.Forms.MenuItem();
			this.iVdivSetupMatchupMgr = new System.Windows.Forms.MenuItem();
			this.iVtimeAlloc = new System.Windows.Forms.MenuItem();
			this.iVtimeAllocAll = new System.Windows.Forms.MenuItem();
			this.iVtimeAllocSeperator1 = new System.Windows.Forms.MenuItem();
			this.iVtimeAllocTimeshares = new System.Windows.Forms.MenuItem();
			this.iVtimeAllocLocAvail = new System.Windows.Forms.MenuItem();
			this.iVschPlcmt = new System.Windows.Forms.MenuItem();
			this.iVschPlcmtAll = new System.Windows.Forms.MenuItem();
			this.iVschPlcmtSeperator1 = new System.Windows.Forms.MenuItem();
			this.iVschPlcmtAdvOption = new System.Windows.Forms.MenuItem();
			this.iVschPlcmtSchedAlgo = new System.Windows.Forms.MenuItem();
			this.iVsetConRrbSep2 = new System.Windows.Forms.MenuItem();
			this.iVrb = new System.Windows.Forms.MenuItem();
			this.iVrbGames = new System.Windows.Forms.MenuItem();
			this.iVrbTeams = new System.Windows.Forms.MenuItem();
			this.iVrbsTimeslots = new System.Windows.Forms.MenuItem();
			this.iVrbsRanking = new System.Windows.Forms.MenuItem();
			this.iVrbsBalancing = new System.Windows.Forms.MenuItem();
			this.iVrbsSeperator2 = new System.Windows.Forms.MenuItem();
			this.iVrbsDivRankings = new System.Windows.Forms.MenuItem();
			this.iVrbsContacts = new System.Windows.Forms.MenuItem();
			this.iVonline = new System.Windows.Forms.MenuItem();
			this.iVonline_accManager = new System.Windows.Forms.MenuItem();
			this.iVonline_seperator1 = new System.Windows.Forms.MenuItem();
			this.iVonline_publish = new System.Windows.Forms.MenuItem();
			this.iVhelp = new System.Windows.Forms.MenuItem();
			this.iVhelpTutorial = new System.Windows.Forms.MenuItem();
			this.iVhelpHelp = new System.Windows.Forms.MenuItem();
			this.iVhelpSeperator1 = new System.Windows.Forms.MenuItem();
			this.iVhelpCheckForUpdates = new System.Windows.Forms.MenuItem();
			this.iVhelpSeperator2 = new System.Windows.Forms.MenuItem();
			this.iVhelpRegister = new System.Windows.Forms.MenuItem();
			this.iVhelpUpgrade = new System.Windows.Forms.MenuItem();
			this.iVhelpSeperator3 = new System.Windows.Forms.MenuItem();
			this.iVhelpAbout = new System.Windows.Forms.MenuItem();
			this.iVnewUpdateAvailable = new System.Windows.Forms.MenuItem();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.updateController1 = new Ralbevio.AppLife.Update.Controller.UpdateController(this.components);
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.iVfile,
				this.iVschedule,
				this.iVonline,
				this.iVhelp,
				this.iVnewUpdateAvailable});
			// 
			// iVfile
			// 
			this.iVfile.Index = 0;
			this.iVfile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.iVnew,
				this.iVopen,
				this.iVsave,
				this.iVsaveAs,
				this.iVseperator1,
				this.iVprint,
				this.iVexportData,
				this.iVpublish,
				this.iVseperator2,
				this.iVexit});
			this.iVfile.Text = "File";
			this.iVfile.Popup += new System.EventHandler(this.iVfile_Popup);
			this.iVfile.Click += new System.EventHandler(this.iVfile_Click);
			// 
			// iVnew
			// 
			this.iVnew.Index = 0;
			this.iVnew.Text = "New";
			this.iVnew.Click += new System.EventHandler(this.iVnew_Click);
			// 
			// iVopen
			// 
			this.iVopen.Index = 1;
			this.iVopen.Text = "Open";
			this.iVopen.Click += new System.EventHandler(this.iVopen_Click);
			// 
			// iVsave
			// 
			this.iVsave.Index = 2;
			this.iVsave.Text = "Save";
			this.iVsave.Click += new System.EventHandler(this.iVsave_Click);
			// 
			// iVsaveAs
			// 
			this.iVsaveAs.Index = 3;
			this.iVsaveAs.Text = "Save As...";
			this.iVsaveAs.Click += new System.EventHandler(this.iVsaveAs_Click);
			// 
			// iVseperator1
			// 
			this.iVseperator1.Index = 4;
			this.iVseperator1.Text = "-";
			// 
			// iVprint
			// 
			this.iVprint.Index = 5;
			this.iVprint.Text = "Print";
			this.iVprint.Click += new System.EventHandler(this.iVprint_Click);
			// 
			// iVexportData
			// 
			this.iVexportData.Index = 6;
			this.iVexportData.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.iVexportRaw,
				this.iVexportReport});
			this.iVexportData.Text = "Export...";
			this.iVexportData.Click += new System.EventHandler(this.iVexportData_Click);
			// 
			// iVexportRaw
			// 
			this.iVexportRaw.Index = 0;
			this.iVexportRaw.Text = "Raw Data";
			this.iVexportRaw.Click += new System.EventHandler(this.iVexportRaw_Click);
			// 
			// iVexportReport
			// 
			this.iVexportReport.Index = 1;
			this.iVexportReport.Text = "Reports";
			this.iVexportReport.Click += new System.EventHandler(this.iVexportReport_Click);
			// 
			// iVpublish
			// 
			this.iVpublish.Index = 7;
			this.iVpublish.Text = "Publish...";
			this.iVpublish.Click += new System.EventHandler(this.iVpublish_Click);
			// 
			// iVseperator2
			// 
			this.iVseperator2.Index = 8;
			this.iVseperator2.Text = "-";
			// 
			// iVexit
			// 
			this.iVexit.Index = 9;
			this.iVexit.Text = "Exit";
			this.iVexit.Click += new System.EventHandler(this.iVexit_Click);
			// 
			// iVschedule
			// 
			this.iVschedule.Index = 1;
			this.iVschedule.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.iVsetConRrbSeperator1,
				this.iVsetCon,
				this.iVsetConRrbSep2,
				this.iVrb,
				this.iVrbsSeperator2,
				this.iVrbsDivRankings,
				this.iVrbsContacts});
			this.iVschedule.Text = "My Schedule";
			this.iVschedule.Popup += new System.EventHandler(this.iVschedule_Popup);
			this.iVschedule.Click += new System.EventHandler(this.iVschedule_Click);
			// 
			// iVsetConRrbSeperator1
			// 
			this.iVsetConRrbSeperator1.Index = 0;
			this.iVsetConRrbSeperator1.Text = "-";
			// 
			// iVsetCon
			// 
			this.iVsetCon.Index = 1;
			this.iVsetCon.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.iVsetConAll,
				this.iVsetConSep1,
				this.iVlegSetup,
				this.iVdivSetup,
				this.iVtimeAlloc,
				this.iVschPlcmt});
			this.iVsetCon.Text = "Settings && Constraints";
			this.iVsetCon.Click += new System.EventHandler(this.iVsetCon_Click);
			// 
			// iVsetConAll
			// 
			this.iVsetConAll.Index = 0;
			this.iVsetConAll.Text = "All";
			this.iVsetConAll.Click += new System.EventHandler(this.iVsetConAll_Click);
			// 
			// iVsetConSep1
			// 
			this.iVsetConSep1.Index = 1;
			this.iVsetConSep1.Text = "-";
			// 
			// iVlegSetup
			// 
			this.iVlegSetup.Index = 2;
			this.iVlegSetup.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.iVlegSetupAll,
				this.iVlegSetupSep1,
				this.iVlegSetupLegName,
				this.iVlegSetupFieldName});
			this.iVlegSetup.Text = "League/Field Setup";
			// 
			// iVlegSetupAll
			// 
			this.iVlegSetupAll.Index = 0;
			this.iVlegSetupAll.Text = "All";
			this.iVlegSetupAll.Click += new System.EventHandler(this.iVlegSetupAll_Click);
			// 
			// iVlegSetupSep1
			// 
			this.iVlegSetupSep1.Index = 1;
			this.iVlegSetupSep1.Text = "-";
			// 
			// iVlegSetupLegName
			// 
			this.iVlegSetupLegName.Index = 2;
			this.iVlegSetupLegName.Text = "League Name";
			this.iVlegSetupLegName.Click += new System.EventHandler(this.iVlegSetupLegName_Click);
			// 
			// iVlegSetupFieldName
			// 
			this.iVlegSetupFieldName.Index = 3;
			this.iVlegSetupFieldName.Text = "Field Names";
			this.iVlegSetupFieldName.Click += new System.EventHandler(this.iVlegSetupFieldName_Click);
			// 
			// iVdivSetup
			// 
			this.iVdivSetup.Index = 3;
			this.iVdivSetup.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.iVdivSetupAll,
				this.iVdivSetupSep1,
				this.iVdivSetupDivNames,
				this.iVdivSetupAllowedFields,
				this.iVdivSetupInfo,
				this.iVdivSetupMatchups,
				this.iVdivSetupMatchupMgr});
			this.iVdivSetup.Text = "Division Setup";
			// 
			// iVdivSetupAll
			// 
			this.iVdivSetupAll.Index = 0;
			this.iVdivSetupAll.Text = "All";
			this.iVdivSetupAll.Click += new System.EventHandler(this.iVdivSetupAll_Click);
			// 
			// iVdivSetupSep1
			// 
			this.iVdivSetupSep1.Index = 1;
			this.iVdivSetupSep1.Text = "-";
			// 
			// iVdivSetupDivNames
			// 
			this.iVdivSetupDivNames.Index = 2;
			this.iVdivSetupDivNames.Text = "Division Names";
			this.iVdivSetupDivNames.Click += new System.EventHandler(this.iVdivSetupDivNames_Click);
			// 
			// iVdivSetupAllowedFields
			// 
			this.iVdivSetupAllowedFields.Index = 3;
			this.iVdivSetupAllowedFields.Text = "Allowed Fields";
			this.iVdivSetupAllowedFields.Click += new System.EventHandler(this.iVdivSetupAllowedFields_Click);
			// 
			// iVdivSetupInfo
			// 
			this.iVdivSetupInfo.Index = 4;
			this.iVdivSetupInfo.Text = "Teams Names && Home Preferences";
			this.iVdivSetupInfo.Click += new System.EventHandler(this.iVdivSetupInfo_Click);
			// 
			// iVdivSetupMatchups
			// 
			this.iVdivSetupMatchups.Index = 5;
			this.iVdivSetupMatchups.Text = "Matchup Settings";
			this.iVdivSetupMatchups.Click += new System.EventHandler(this.iVdivSetupMatchups_Click);
			// 
			// iVdivSetupMatchupMgr
			// 
			this.iVdivSetupMatchupMgr.Index = 6;
			this.iVdivSetupMatchupMgr.Text = "Review && Generate Matchups";
			this.iVdivSetupMatchupMgr.Click += new System.EventHandler(this.iVdivSetupMatchupMgr_Click);
			// 
			// iVtimeAlloc
			// 
			this.iVtimeAlloc.Index = 4;
			this.iVtimeAlloc.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.iVtimeAllocAll,
				this.iVtimeAllocSeperator1,
				this.iVtimeAllocTimeshares,
				this.iVtimeAllocLocAvail});
			this.iVtimeAlloc.Text = "Time Allocation";
			// 
			// iVtimeAllocAll
			// 
			this.iVtimeAllocAll.Index = 0;
			this.iVtimeAllocAll.Text = "All";
			this.iVtimeAllocAll.Click += new System.EventHandler(this.iVtimeAllocAll_Click);
			// 
			// iVtimeAllocSeperator1
			// 
			this.iVtimeAllocSeperator1.Index = 1;
			this.iVtimeAllocSeperator1.Text = "-";
			// 
			// iVtimeAllocTimeshares
			// 
			this.iVtimeAllocTimeshares.Index = 2;
			this.iVtimeAllocTimeshares.Text = "Timeshares [Game Length(s)]";
			this.iVtimeAllocTimeshares.Click += new System.EventHandler(this.iVtimeAllocTimeshares_Click);
			// 
			// iVtimeAllocLocAvail
			// 
			this.iVtimeAllocLocAvail.Index = 3;
			this.iVtimeAllocLocAvail.Text = "Location Availibility";
			this.iVtimeAllocLocAvail.Click += new System.EventHandler(this.iVtimeAllocLocAvail_Click);
			// 
			// iVschPlcmt
			// 
			this.iVschPlcmt.Index = 5;
			this.iVschPlcmt.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.iVschPlcmtAll,
				this.iVschPlcmtSeperator1,
				this.iVschPlcmtAdvOption,
				this.iVschPlcmtSchedAlgo});
			this.iVschPlcmt.Text = "Game Placement";
			// 
			// iVschPlcmtAll
			// 
			this.iVschPlcmtAll.Index = 0;
			this.iVschPlcmtAll.Text = "All";
			this.iVschPlcmtAll.Click += new System.EventHandler(this.iVschPlcmtAll_Click);
			// 
			// iVschPlcmtSeperator1
			// 
			this.iVschPlcmtSeperator1.Index = 1;
			this.iVschPlcmtSeperator1.Text = "-";
			// 
			// iVschPlcmtAdvOption
			// 
			this.iVschPlcmtAdvOption.Index = 2;
			this.iVschPlcmtAdvOption.Text = "Advanced Options";
			this.iVschPlcmtAdvOption.Click += new System.EventHandler(this.iVschPlcmtAdvOption_Click);
			// 
			// iVschPlcmtSchedAlgo
			// 
			this.iVschPlcmtSchedAlgo.Index = 3;
			this.iVschPlcmtSchedAlgo.Text = "Schedule Generator";
			this.iVschPlcmtSchedAlgo.Click += new System.EventHandler(this.iVschPlcmtSchedAlgo_Click);
			// 
			// iVsetConRrbSep2
			// 
			this.iVsetConRrbSep2.Index = 2;
			this.iVsetConRrbSep2.Text = "-";
			// 
			// iVrb
			// 
			this.iVrb.Index = 3;
			this.iVrb.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.iVrbGames,
				this.iVrbTeams,
				this.iVrbsTimeslots,
				this.iVrbsRanking,
				this.iVrbsBalancing});
			this.iVrb.Text = "Report Builder";
			// 
			// iVrbGames
			// 
			this.iVrbGames.Index = 0;
			this.iVrbGames.Text = "Games";
			this.iVrbGames.Click += new System.EventHandler(this.iVrbGames_Click);
			// 
			// iVrbTeams
			// 
			this.iVrbTeams.Index = 1;
			this.iVrbTeams.Text = "Teams";
			this.iVrbTeams.Click += new System.EventHandler(this.iVrbTeams_Click);
			// 
			// iVrbsTimeslots
			// 
			this.iVrbsTimeslots.Index = 2;
			this.iVrbsTimeslots.Text = "Timeslots";
			this.iVrbsTimeslots.Click += new System.EventHandler(this.iVrbsTimeslots_Click);
			// 
			// iVrbsRanking
			// 
			this.iVrbsRanking.Index = 3;
			this.iVrbsRanking.Text = "Rankings";
			this.iVrbsRanking.Click += new System.EventHandler(this.iVrbsRanking_Click);
			// 
			// iVrbsBalancing
			// 
			this.iVrbsBalancing.Index = 4;
			this.iVrbsBalancing.Text = "Balancing";
			this.iVrbsBalancing.Click += new System.EventHandler(this.iVrbsBalancing_Click);
			// 
			// iVrbsSeperator2
			// 
			this.iVrbsSeperator2.Index = 4;
			this.iVrbsSeperator2.Text = "-";
			// 
			// iVrbsDivRankings
			// 
			this.iVrbsDivRankings.Index = 5;
			this.iVrbsDivRankings.Text = "Division Rankings";
			this.iVrbsDivRankings.Click += new System.EventHandler(this.iVrbsDivRankings_Click);
			// 
			// iVrbsContacts
			// 
			this.iVrbsContacts.Index = 6;
			this.iVrbsContacts.Text = "Address Book";
			this.iVrbsContacts.Click += new System.EventHandler(this.iVReportBuilder_Address_Book_Click);
			// 
			// iVonline
			// 
			this.iVonline.Index = 2;
			this.iVonline.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.iVonline_accManager,
				this.iVonline_seperator1,
				this.iVonline_publish});
			this.iVonline.Text = "Online";
			this.iVonline.Popup += new System.EventHandler(this.iVOnline_Popup);
			this.iVonline.Click += new System.EventHandler(this.iVonline_Click);
			// 
			// iVonline_accManager
			// 
			this.iVonline_accManager.Index = 0;
			this.iVonline_accManager.Text = "Account Manager";
			this.iVonline_accManager.Click += new System.EventHandler(this.iVonline_accManager_Click);
			// 
			// iVonline_seperator1
			// 
			this.iVonline_seperator1.Index = 1;
			this.iVonline_seperator1.Text = "-";
			// 
			// iVonline_publish
			// 
			this.iVonline_publish.Index = 2;
			this.iVonline_publish.Text = "Publish Game Results [web-sync]";
			this.iVonline_publish.Click += new System.EventHandler(this.iVonline_publish_Click);
			// 
			// iVhelp
			// 
			this.iVhelp.Index = 3;
			this.iVhelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.iVhelpTutorial,
				this.iVhelpHelp,
				this.iVhelpSeperator1,
				this.iVhelpCheckForUpdates,
				this.iVhelpSeperator2,
				this.iVhelpRegister,
				this.iVhelpUpgrade,
				this.iVhelpSeperator3,
				this.iVhelpAbout});
			this.iVhelp.Text = "Help";
			this.iVhelp.Popup += new System.EventHandler(this.iVhelp_Popup);
			this.iVhelp.Click += new System.EventHandler(this.iVhelp_Click);
			// 
			// iVhelpTutorial
			// 
			this.iVhelpTutorial.Index = 0;
			this.iVhelpTutorial.Text = "Tutorial";
			this.iVhelpTutorial.Click += new System.EventHandler(this.iVhelpTutorial_Click);
			// 
			// iVhelpHelp
			// 
			this.iVhelpHelp.Index = 1;
			this.iVhelpHelp.Text = "Help";
			this.iVhelpHelp.Click += new System.EventHandler(this.iVhelpHelp_Click);
			// 
			// iVhelpSeperator1
			// 
			this.iVhelpSeperator1.Index = 2;
			this.iVhelpSeperator1.Text = "-";
			// 
			// iVhelpCheckForUpdates
			// 
			this.iVhelpCheckForUpdates.Index = 3;
			this.iVhelpCheckForUpdates.Text = "Check for Updates";
			this.iVhelpCheckForUpdates.Click += new System.EventHandler(this.iVhelpCheckForUpdates_Click);
			// 
			// iVhelpSeperator2
			// 
			this.iVhelpSeperator2.Index = 4;
			this.iVhelpSeperator2.Text = "-";
			// 
			// iVhelpRegister
			// 
			this.iVhelpRegister.Index = 5;
			this.iVhelpRegister.Text = "Register Now...";
			this.iVhelpRegister.Click += new System.EventHandler(this.iVhelpRegister_Click);
			// 
			// iVhelpUpgrade
			// 
			this.iVhelpUpgrade.Index = 6;
			this.iVhelpUpgrade.Text = "Upgrade License...";
			this.iVhelpUpgrade.Click += new System.EventHandler(this.iVhelpUpgrade_Click);
			// 
			// iVhelpSeperator3
			// 
			this.iVhelpSeperator3.Index = 7;
			this.iVhelpSeperator3.Text = "-";
			// 
			// iVhelpAbout
			// 
			this.iVhelpAbout.Index = 8;
			this.iVhelpAbout.Text = "About";
			this.iVhelpAbout.Click += new System.EventHandler(this.iVhelpAbout_Click);
			// 
			// iVnewUpdateAvailable
			// 
			this.iVnewUpdateAvailable.Index = 4;
			this.iVnewUpdateAvailable.Text = "New Update Available";
			this.iVnewUpdateAvailable.Visible = false;
			this.iVnewUpdateAvailable.Click += new System.EventHandler(this.iVnewUpdateAvailable_Click);
			// 
			// updateController1
			// 
			this.updateController1.AllowElevatedPrivileges = true;
			this.updateController1.ApplicationId = new System.Guid("00000000-0000-0000-0000-000000000000");
			this.updateController1.BypassProxyOnLocal = true;
			this.updateController1.PublicKeyToken = resources.GetString("updateController1.PublicKeyToken");
			this.updateController1.UpdateLocation = "http://www.sportsoft.example/downloads/scheduler/";
			this.updateController1.Version = ((System.Version)(resources.GetObject("updateController1.Version")));
			this.updateController1.CheckForUpdateCompleted += new Ralbevio.AppLife.Update.Controller.CheckForUpdateCompletedEventHandler(this.m_UpdateCheck_CheckForUpdateCompleted);
			// 
			// MotherMDI
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(508, 317);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.Menu = this.mainMenu;
			this.Name = "MotherMDI";
			this.Text = "League Scheduler 2009";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.MotherMDI_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MotherMDI_Closing);
			this.ResumeLayout(false);
		}
		/// <summary>
		/// Load runs before the form is first shown, and isInternetAvailable blocks while it
		/// connects, so a slow network delays the window's appearance.
		/// </summary>
		private void MotherMDI_Load(object sender, EventArgs e)
		{
			checkForUpdates();

			// Check premium membership
			if(Global.AppController.getRegistrar().isPremium()) 
			{
				// iVhelp_Popup recomputes this visibility on every open, so this only covers the
				// time before Help is first opened.
				this.iVhelpUpgrade.Visible = false;
			}
		}
		/// <summary>
		/// Returns the one save dialog created in InitializeComponent, so other code shares it
		/// rather than creating its own.
		/// </summary>
		public SaveFileDialog getSaveDialog()
		{
			return this.saveFileDialog;
		}
		public OpenFileDialog getOpenDialog()
		{
			return this.openFileDialog;
		}
		/// <summary>
		/// A false result from unloadLeague(true) cancels the close and clears the exiting flag
		/// that iVexit_Click set. A true result calls Application.Exit on Windows, which also
		/// closes the modeless report windows opened from the menus.
		/// </summary>
		private void MotherMDI_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!Global.AppController.unloadLeague(true))
			{
				e.Cancel = true;
				Global.AppController.setIsExiting(false);
			}
			else if (Environment.OSVersion.Platform == PlatformID.Win32NT)
			{
				// Mono's Application.Exit fires this handler again for every open form, endlessly;
				// there the closing main window ends Application.Run by itself.
				Application.Exit();
			}
		}
		/// <summary>
		/// Save and Save As differ only in the flag passed to saveLeague: false here, true in
		/// iVsaveAs_Click.
		/// </summary>
		private void iVsave_Click(object sender, System.EventArgs e)
		{
			Global.AppController.saveLeague(false);
		}
		private void iVsaveAs_Click(object sender, System.EventArgs e)
		{
			Global.AppController.saveLeague(true);
		}
		private void iVopen_Click(object sender, System.EventArgs e)
		{
			Global.AppController.openLeague();
		}
		/// <summary>
		/// The choice is read from the dialog's Result and Style properties after it closes; the
		/// ShowDialog return value is ignored. Anything other than OK with FILE or WIZARD does
		/// nothing.
		/// </summary>
		private void iVnew_Click(object sender, System.EventArgs e)
		{
			DialogResult result = DialogResult.None;
			StartNewOptions startNewOptions = new StartNewOptions(result);
			startNewOptions.ShowDialog();
			if (startNewOptions.Result == DialogResult.OK) 
			{
				if (startNewOptions.Style == StartNewOptions.NewLeagueStyle.FILE) 
				{					
					Global.AppController.importXML();
				}
				else if (startNewOptions.Style == StartNewOptions.NewLeagueStyle.WIZARD) 
				{
					Global.AppController.startNewLeague();
				}
			}
		}
		/// <summary>
		/// The flag is set before Close so it is already in place while MotherMDI_Closing runs;
		/// that handler resets it if the close is cancelled.
		/// </summary>
		private void iVexit_Click(object sender, System.EventArgs e)
		{
			Global.AppController.setIsExiting(true);
			this.Close();	
		}
		/// <summary>
		/// The first argument picks the wizard step to open. Every call here passes 17 as the
		/// second argument, except League Name, which uses the one-argument form. Both "All" items
		/// open step 1.
		/// </summary>
		private void iVsetConAll_Click(object sender, System.EventArgs e)
		{
			Global.AppController.jumpToWizard(1, 17);
		}
		private void iVlegSetupAll_Click(object sender, System.EventArgs e)
		{
			Global.AppController.jumpToWizard(1, 17);
		}
		private void iVlegSetupLegName_Click(object sender, System.EventArgs e)
		{
			// The only call that uses the one-argument jumpToWizard.
			Global.AppController.jumpToWizard(2);
		}
		private void iVlegSetupFieldName_Click(object sender, System.EventArgs e)
		{
			Global.AppController.jumpToWizard(3, 17);
		}
		private void iVdivSetupAll_Click(object sender, System.EventArgs e)
		{
			Global.AppController.jumpToWizard(4, 17);
		}
		private void iVdivSetupDivNames_Click(object sender, System.EventArgs e)
		{
			Global.AppController.jumpToWizard(5, 17);
		}
		private void iVdivSetupAllowedFields_Click(object sender, System.EventArgs e)
		{
			Global.AppController.jumpToWizard(6, 17);
		}
		private void iVdivSetupInfo_Click(object sender, System.EventArgs e)
		{
			Global.AppController.jumpToWizard(7, 17);
		}		
		private void iVdivSetupMatchups_Click(object sender, System.EventArgs e)
		{
			Global.AppController.jumpToWizard(8, 17);
		}
		private void iVdivSetupMatchupMgr_Click(object sender, System.EventArgs e)
		{
			Global.AppController.jumpToWizard(11, 17);
		}
		private void iVtimeAllocAll_Click(object sender, System.EventArgs e)
		{
			Global.AppController.jumpToWizard(12, 17);
		}
		private void iVtimeAllocTimeshares_Click(object sender, System.EventArgs e)
		{
			Global.AppController.jumpToWizard(13, 17);
		}
		private void iVtimeAllocLocAvail_Click(object sender, System.EventArgs e)
		{
			Global.AppController.jumpToWizard(14, 17);
		}
		private void iVschPlcmtAll_Click(object sender, System.EventArgs e)
		{
			Global.AppController.jumpToWizard(15, 17);
		}
		private void iVschPlcmtAdvOption_Click(object sender, System.EventArgs e)
		{
			Global.AppController.jumpToWizard(16, 17);
		}
		private void iVschPlcmtSchedAlgo_Click(object sender, System.EventArgs e)
		{
			// The last step: both arguments are 17.
			Global.AppController.jumpToWizard(17,17);
		}
		/// <summary>
		/// The dialog edits the object returned by Clone, not the league's own instance. The league
		/// changes only through setRankingPoints, and only when the shared FormResult reports
		/// acceptance; on cancel the edited object is dropped.
		/// </summary>
		private void iVrbsDivRankings_Click(object sender, System.EventArgs e)
		{
			FormResult result = new FormResult();
			RankingPoints points = (RankingPoints)Global.ivLeague.getRankingPoints().Clone();
			RankingPointsOptions rpOptions = new RankingPointsOptions();
			rpOptions.initForm(points);
			rpOptions.setFormResult(result);
			rpOptions.ShowDialog();
			if (result.isAccepted())
			{
				Global.ivLeague.setRankingPoints(rpOptions.getRankingPoints());
			}
		}
		/// <summary>
		/// ReportLoader codes do not follow menu order: Games 1, Rankings 2, Teams 3, Timeslots 4.
		/// Show is modeless, so several report windows can be open at once.
		/// </summary>
		private void iVrbGames_Click(object sender, System.EventArgs e)
		{
			ReportLoader loader = new ReportLoader(1);
			loader.Show();
			
		}
		private void iVrbTeams_Click(object sender, System.EventArgs e)
		{
			ReportLoader loader = new ReportLoader(3);
			loader.Show();
		}
		private void iVrbsTimeslots_Click(object sender, System.EventArgs e)
		{
			ReportLoader loader = new ReportLoader(4);
			loader.Show();
		}
		private void iVrbsRanking_Click(object sender, System.EventArgs e)
		{
			ReportLoader loader = new ReportLoader(2);
			loader.Show();
		}

		private void iVReportBuilder_Address_Book_Click(object sender, System.EventArgs e)
		{
			using (AddressBook2 addressBook = new AddressBook2())
			{
				addressBook.ShowDialog();
			}
		}
		/// <summary>
		/// Also called with null arguments by iVnewUpdateAvailable_Click and by the
		/// update-completion handler; it never reads sender or e. Any exception from the update
		/// becomes one generic message box.
		/// </summary>
		private void iVhelpCheckForUpdates_Click(object sender, System.EventArgs e)
		{
			try
			{
				updateController1.UpdateInteractive(this);
			
			}
			catch (System.Exception )
			{
				MessageBox.Show("An error occurred during the upgrade, please contact customer support.", "Upgrade Error",MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
		private void iVexportData_Click(object sender, EventArgs e)
		{

		}

		private void iVnewUpdateAvailable_Click(object sender, EventArgs e)
		{
			this.iVhelpCheckForUpdates_Click(null, null);
		}

		/// <summary>
		/// Same call as iVpublish_Click, so File &gt; Publish and Online &gt; Publish behave
		/// identically.
		/// </summary>
		private void iVonline_publish_Click(object sender, EventArgs e)
		{
			SyncGameFactory.syncGames();
		}

		private void iVonline_accManager_Click(object sender, EventArgs e)
		{
			AccountManagerLibrary.AccountFactory.showAccountManager();
		}

		/// <summary>
		/// Starts only the asynchronous check; its result arrives through CheckForUpdateCompleted.
		/// Every exception is swallowed, so a failed start never stops the form from loading.
		/// </summary>
		private void checkForUpdates()
		{
			try
			{
				if (isInternetAvailable())
				{
					updateController1.CheckForUpdateAsync();
				}
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Opens a TCP connection to a public web host on port 80 and closes it at once. Any
		/// failure, such as name lookup, refusal or timeout, yields false. It blocks the calling
		/// thread until the attempt finishes.
		/// </summary>
		private bool isInternetAvailable()
		{
			try
			{
				System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient("www.google.com", 80);
				client.Close();
				return true;
			}
			catch (System.Exception)
			{
				return false;
			}
		}

		private void m_UpdateCheck_ApplicationUpdateReady(object sender, System.Deployment.Application.CheckForUpdateCompletedEventArgs e)
		{
			if (e.UpdateAvailable)
			{
				this.iVnewUpdateAvailable.Visible = true;
			}
		}

		private void iVfile_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Runs on every open of File. Only NO_SCHEDULE and GAME_INTERFACE are handled; in any
		/// other mode the items keep whatever Enabled values they last had, which start as true.
		/// </summary>
		private void iVfile_Popup(object sender, System.EventArgs e)
		{
			switch (Global.ivApplicationMode)
			{
				case (APPLICATION_MODE.NO_SCHEDULE):
					this.iVnew.Enabled = true;
					this.iVopen.Enabled = true;
					this.iVsave.Enabled = false;
					this.iVsaveAs.Enabled = false;
					this.iVprint.Enabled = false;
					this.iVexportData.Enabled = false;
					this.iVpublish.Enabled = false;
					this.iVexit.Enabled = true;
					break;
				case (APPLICATION_MODE.GAME_INTERFACE):
					this.iVnew.Enabled = true;
					this.iVopen.Enabled = true;
					this.iVsave.Enabled = true;
					this.iVsaveAs.Enabled = true;
					this.iVprint.Enabled = true;
					this.iVexportData.Enabled = true;
					this.iVpublish.Enabled = true;
					this.iVexit.Enabled = true;
					break;
			}
		}

		private void iVsetCon_Click(object sender, EventArgs e)
		{
		}

		private void iVschedule_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// The same mode pattern as iVfile_Popup, applied to the My Schedule submenu parents;
		/// disabling a parent blocks all of its children.
		/// </summary>
		private void iVschedule_Popup(object sender, EventArgs e)
		{
			switch (Global.ivApplicationMode)
			{
				case (APPLICATION_MODE.NO_SCHEDULE):
					this.iVsetCon.Enabled = false;
					this.iVrb.Enabled = false;
					this.iVrbsDivRankings.Enabled = false;
					this.iVrbsContacts.Enabled = false;
					break;
				case (APPLICATION_MODE.GAME_INTERFACE):
					this.iVsetCon.Enabled = true;
					this.iVrb.Enabled = true;
					this.iVrbsDivRankings.Enabled = true;
					this.iVrbsContacts.Enabled = true;
					break;
			}
		}

		private void iVonline_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Account Manager is enabled in every mode. Publishing results is enabled only in
		/// GAME_INTERFACE, and the default case matches NO_SCHEDULE.
		/// </summary>
		private void iVOnline_Popup(object sender, System.EventArgs e)
		{
			switch (Global.ivApplicationMode) 
			{
				case (APPLICATION_MODE.NO_SCHEDULE):
				
					/* SET OPTIONS FOR NO_SCHEDULE STATE */
					this.iVonline_accManager.Enabled = true;
					this.iVonline_publish.Enabled = false;
					break;
				case (APPLICATION_MODE.GAME_INTERFACE):
					/* SET OPTIONS FOR GAME_INTERFACE AVAILABLE STATE */
					this.iVonline_accManager.Enabled = true;
					this.iVonline_publish.Enabled = true;
					break;
				default:
					this.iVonline_accManager.Enabled = true;
					this.iVonline_publish.Enabled = false; 
					break;
			}
		}

		private void iVhelp_Click(object sender, EventArgs e)
		{
			MessageBox.Show("Item not available yet.");
		}

		/// <summary>
		/// Register and Upgrade visibility depend on the license state. Unregistered and not
		/// leased: Register shown and enabled, Upgrade hidden. Leased but not fully registered:
		/// Register disabled, its visibility left as before, and Upgrade shown unless premium.
		/// Fully registered: Register hidden and Upgrade shown unless premium.
		/// </summary>
		private void iVhelp_Popup(object sender, System.EventArgs e)
		{
			// Show register tip (or hide - if registered)

			//if we haven't registered - show the register now menu
			if(!Global.AppController.getRegistrar().isFullyRegistered() && !Global.AppController.getRegistrar().isLeased()) 
			{
				this.iVhelpRegister.Visible = true;
				this.iVhelpRegister.Enabled = true;
				this.iVhelpUpgrade.Visible = false;
			}
			else //already registered or leased
			{
				// hide register button if registered
				if(Global.AppController.getRegistrar().isFullyRegistered()) 
				{
					this.iVhelpRegister.Visible = false;
				}
			
				// show upgrade button unless premium
				if(!Global.AppController.getRegistrar().isPremium()) 
				{
					this.iVhelpUpgrade.Visible = true;

				}
				else 
				{
					this.iVhelpUpgrade.Visible = false;
				}
		
				this.iVhelpRegister.Enabled = false;
			}

			// Tutorial is disabled in every mode but hidden only in the two known modes; the
			// default case leaves its visibility unchanged.
			switch (Global.ivApplicationMode)
			{
				case (APPLICATION_MODE.NO_SCHEDULE):
				{				
					this.iVhelpTutorial.Enabled = false;
					this.iVhelpTutorial.Visible = false;
					this.iVhelpHelp.Enabled = true;
					this.iVhelpCheckForUpdates.Enabled = true;
					this.iVhelpAbout.Enabled = true;
					break;
				}
				case (APPLICATION_MODE.GAME_INTERFACE):
				{					
					this.iVhelpTutorial.Enabled = false;
					this.iVhelpTutorial.Visible = false;
					this.iVhelpHelp.Enabled = true;
					this.iVhelpCheckForUpdates.Enabled = true;
					this.iVhelpAbout.Enabled = true;
					break;
				}
				default:
				{
					this.iVhelpTutorial.Enabled = false;
					this.iVhelpHelp.Enabled = true;
					this.iVhelpCheckForUpdates.Enabled = true;
					this.iVhelpAbout.Enabled = true;
					break;
				}
			}
		}

		/// <summary>
		/// e.Result true means an update was found. The menu item is revealed before the prompt, so
		/// the update stays reachable after the user answers No. Yes runs the same interactive path
		/// as Help &gt; Check for Updates.
		/// </summary>
		private void m_UpdateCheck_CheckForUpdateCompleted(object sender, Ralbevio.AppLife.Update.Controller.CheckForUpdateCompletedEventArgs e)
		{
			if (e.Result)
			{
				this.iVnewUpdateAvailable.Visible = true;
				if(MessageBox.Show("A free update is available! Would you like to update LeagueScheduler now?", "Upgrade", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
				{
					this.iVhelpCheckForUpdates_Click(null, null);
				}
			}

		}

		/// <summary>
		/// Opened modelessly, like the ReportLoader windows.
		/// </summary>
		private void iVrbsBalancing_Click(object sender, EventArgs e)
		{
			leagueScheduler.forms.mdi.reports.BalancingReports balancingReport = new BalancingReports();
			balancingReport.Show();
		}

		/// <summary>
		/// Register, About and Upgrade are modal with this form as owner, so the main window is
		/// blocked until they close.
		/// </summary>
		private void iVhelpRegister_Click(object sender, System.EventArgs e)
		{
			RegisterNow registerNow = new RegisterNow();
			registerNow.ShowDialog(this);
		}
		private void iVhelpAbout_Click(object sender, System.EventArgs e)
		{
			AboutBox1 aboutBox = new AboutBox1();
			aboutBox.ShowDialog(this);
		}
		private void iVhelpUpgrade_Click(object sender, System.EventArgs e)
		{
			Upgrade upgradeBox = new Upgrade();
			upgradeBox.ShowDialog(this);
		}

		private void iVstdtmrRegNowTip_Tick(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// Modeless, with this form as owner. iVexportReport_Click opens the same dialog type under
		/// a different title.
		/// </summary>
		private void iVprint_Click(object sender, System.EventArgs e)
		{
			PrintReportDialog reportForm = new PrintReportDialog();
			reportForm.Show(this);
		}

		/// <summary>
		/// Opens the help page through the shell, which uses the default browser. Any failure to
		/// start it, for example no registered handler, is caught and reported. Tutorial opens the
		/// same page.
		/// </summary>
		private void iVhelpHelp_Click(object sender, System.EventArgs e)
		{
			ProcessStartInfo pStartInfo = new ProcessStartInfo("http://www.sportsoft.example/help/ls/");
			try
			{
				Process.Start(pStartInfo);
			}
			catch(Exception)
			{
				MessageBox.Show("Unable to launch default browser.");
			}

		}

		private void iVhelpTutorial_Click(object sender, EventArgs e)
		{
			ProcessStartInfo pStartInfo = new ProcessStartInfo("http://www.sportsoft.example/help/ls/");
			try
			{
				Process.Start(pStartInfo);
			}
			catch(Exception)
			{
				MessageBox.Show("Unable to launch default browser.");
			}
		}

		private void iVpublish_Click(object sender, EventArgs e)
		{
			SyncGameFactory.syncGames();
		}

		/// <summary>
		/// Raw export is modal and has no owner argument, unlike the report export below.
		/// </summary>
		private void iVexportRaw_Click(object sender, EventArgs e)
		{
			Export exportDialog = new Export();
			exportDialog.ShowDialog();
		}

		/// <summary>
		/// Reuses the print dialog for exporting; only the title string passed to its constructor
		/// differs.
		/// </summary>
		private void iVexportReport_Click(object sender, EventArgs e)
		{
			PrintReportDialog reportForm = new PrintReportDialog("Export Reports");
			reportForm.Show(this);
		}

	}
}

using System;
using System.Windows;
using leagueScheduler.classes.utility;
using leagueScheduler.classes.league;
using System.Windows.Forms;
using leagueScheduler.classes.application;
using System.Deployment.Application;


namespace leagueScheduler.classes
{
    /// <summary>
    /// Process-wide constants and shared state: the league file extension and dialog filter, the
    /// app title and version, the open league, the controller and the current application mode.
    /// Team reaches the open league through ivLeague to resolve participants and fields.
    /// </summary>
    public class Global
    {
        public const String FILE_EXTENTION = "leag";
        public const String FILE_DIALOG_FILTER = "League Files (*.leag)|*.leag|All Files (*.*) |*.*";
        
        //app title        
        public static readonly string APP_TITLE = "League Scheduler 2009";
        /// <summary>
        /// Shows the deployed version when the app runs as a ClickOnce install, otherwise the text
        /// "Develop Mode".
        /// </summary>
        public static string VERSION = ApplicationDeployment.IsNetworkDeployed ? ApplicationDeployment.CurrentDeployment.CurrentVersion.ToString() : "Develop Mode";
        public static string ivStoredVersion = "";
        public static DateTime ivStoredDate;

        public static Controller AppController = null;

        public static League ivLeague = null;

        public static APPLICATION_MODE ivApplicationMode = APPLICATION_MODE.NO_SCHEDULE;

    }
}

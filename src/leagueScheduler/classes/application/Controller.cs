/*
 * Drives the whole application from the one Controller kept in Global.AppController. Main builds
 * the main MDI window, runs the start-up checks, optionally opens a .leag file named on the
 * command line, then hands the window to the Windows Forms message loop. The current league and
 * the application mode live in shared Global fields, and every screen change goes through
 * switchToMode: it closes all child and owned windows, then shows the splash screen, runs the
 * wizard loop, or opens the schedule and clipboard pair. Opening, importing or starting a league
 * first calls unloadLeague, and a Cancel in its prompts stops the whole action.
 */
using System;
using System.Windows.Forms;
using leagueScheduler.classes.league;
using leagueScheduler.forms.mdi;
using leagueScheduler.forms.mdi.registration;
using leagueScheduler.forms.wizard;
using leagueScheduler.classes.registration;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.classes.league.division;
using leagueScheduler.classes.league.sync;

namespace leagueScheduler.classes.application
{
    /// <summary>
    /// Holds the main window, the registration checker, the current wizard and the exiting flag;
    /// Main creates the instance and stores it in Global.AppController, where other code reaches
    /// it.
    /// </summary>
    public class Controller
    {
        /// <summary>
        /// Main MDI parent used by every dialog, child window and title update, so setMom must run
        /// before startApplication or any other method here.
        /// </summary>
        private MotherMDI ivMom;
        /// <summary>
        /// Written only through setIsExiting; switchToMode reads it to skip reopening the splash
        /// screen, and the wizard loop reads it to close the main window instead of restarting.
        /// </summary>
        private bool exitApplication = false;
        /// <summary>
        /// Null until the first startApplication call, which replaces it every time; the open and
        /// import paths call into it, so they rely on startApplication having run.
        /// </summary>
        private Registrar ivRegistrar;
        /// <summary>
        /// Windows Forms and the common file dialogs need a single-threaded apartment on the UI
        /// thread.
        /// </summary>
        [STAThread]
        public static void Main(params string[] pParms)
        {
            Application.EnableVisualStyles();
            // Stays empty unless some argument ends in LEAG; when several match, the last one
            // wins.
            string fileToOpen = "";
            Global.AppController = new Controller();            

            Global.AppController.setMom(new MotherMDI());  
            if (pParms.Length > 0)
            {
                foreach (String aParm in pParms)
                {
                    // Case-insensitive test of the last four characters: club.leag becomes
                    // CLUB.LEAG and matches, and so would a name ending in leag with no dot. The
                    // length guard stops Substring from throwing on short arguments such as "-v".
                    if (aParm.Length >= 4 && aParm.ToUpper().Substring(aParm.Length - 4, 4).Equals("LEAG"))
                    {
                        fileToOpen = aParm;
                    }                    
                }
            }
         
            //Intro Screen
            Global.AppController.startApplication();            
         
            // Runs after startApplication, so the registrar exists and the splash screen is
            // already up when the file is loaded.
            if (fileToOpen.Length> 0) {
                Global.AppController.doOpenWizardLeague(fileToOpen);
            }
        
            // Run shows the main window and blocks until it closes.
            try
            {
                Application.Run((MotherMDI)Global.AppController.getMom());
            }
            catch (ObjectDisposedException e)
            {

                // Run throws ObjectDisposedException when it is given a window that was already
                // closed and disposed, which happens when startApplication closes it during the
                // checks; the catch simply ends the application.
                Application.Exit();
            }

        }//END main class

        /// <summary>
        /// Rebuilds the title from scratch on each call, so the league name never piles up. For
        /// example, a league named Spring U10 in game mode gives the fixed title followed by " -
        /// [Spring U10]". No league, a blank or whitespace name, or NO_SCHEDULE mode leaves the
        /// fixed title alone.
        /// </summary>
        public void updateHeaderTitle()
        {
            ivMom.Text = "League Scheduler 2009";
            if (Global.ivApplicationMode != APPLICATION_MODE.NO_SCHEDULE && Global.ivLeague != null && Global.ivLeague.getName().Trim().Length > 0)
            {
                ivMom.Text += " - [" + Global.ivLeague.getName() + "]";
            }
        }

        public void setMom(MotherMDI pMom)
        {
            ivMom = pMom;
        }

        public MotherMDI getMom()
        {
            return ivMom;
        }

        public Registrar getRegistrar()
        {
            return ivRegistrar;
        }

        public void startApplication()
        {
            // The splash form is created before the checks but is only attached and shown when the
            // checks allow it.
            Intro intro = new Intro();
            ivRegistrar = new Registrar();

            // change app mode
            Global.ivApplicationMode = APPLICATION_MODE.NO_SCHEDULE;
            // Runs after the mode change; this is what clears the schedule or wizard windows when
            // switchToMode returns to NO_SCHEDULE.
            closeMDIForms(); //kick out all mdi windows

            // A tampered registrar closes the main window when doLockdownMessage returns false.
            // When it returns true, the block below is skipped as well, so no splash screen is
            // shown.
            if (ivRegistrar.isTampered() && (!ivRegistrar.doLockdownMessage()))
            {
                ivMom.Close();
            }

            if (!ivRegistrar.isTampered())
            {
                // Expired means not fully registered, not leased and a negative day count; a count
                // of exactly zero takes the else branch and shows the splash screen.
                if (!ivRegistrar.isFullyRegistered() && !ivRegistrar.isLeased() && (ivRegistrar.getTrialDaysRemaining() < 0))
                {
                    MessageBox.Show("Your active period has expired. Please enter your registration key on the following screen.");
                    RegisterNow registerNow = new RegisterNow(); // at the front of the splashScreen
                    // Modal over the main window, so the check below sees whatever state the
                    // registration dialog left behind.
                    registerNow.ShowDialog((IWin32Window)getMom());
                    if (ivRegistrar.isFullyRegistered() || ivRegistrar.isLeased())
                    {
                        // MDI windows shows up
                        // place the splashScreen among mdi childs
                        makeMDIChild(intro);
                        // show splashScreen window
                        intro.Show();
                    }
                    else
                    {
                        // The flag is set before Close, so any switchToMode reached during
                        // shutdown skips startApplication instead of reopening the splash screen.
                        Global.AppController.setIsExiting(true);
                        ivMom.Close();
                    }
                }
                else
                {
                    // place the splashScreen among mdi childs
                    makeMDIChild(intro);

                    // show splashScreen window
                    intro.Show();
                }
            }
        }

        /// <summary>
        /// Asks about pending sync and save work, then drops the league. retVal starts true; Cancel
        /// on either prompt sets it false, and Yes on the save prompt sets it to saveLeague's
        /// result. With pAllowSaveWarning false, as after load errors, the league is dropped
        /// without any prompt. On success the league is cleared and the mode becomes NO_SCHEDULE,
        /// but no windows are closed here.
        /// </summary>
        public bool unloadLeague(bool pAllowSaveWarning)
        {
            bool retVal = true;
            // Despite its name, this becomes true as soon as any one game in any division is
            // scheduled; the sync prompt is offered only then.
            bool allgamesscheduled = false;
            retVal = true;

            if (Global.ivLeague != null) 
            {
               
                foreach (Division leagueDiv in Global.ivLeague.getDivisions())
                {
                    foreach(Game gameselect in leagueDiv.getGames())
                    {
                        if (gameselect.isScheduled())
                        {
                            allgamesscheduled = true;
                            break;
                        }
                    } if (allgamesscheduled)
                    {
                        // The inner break leaves only the game loop; this check carries the exit
                        // out of the division loop too.
                        break;
                     }
                    
                } 
                
            }
           
        
                // Both prompts need the flag set, a loaded league and a mode other than
                // NO_SCHEDULE. This one keys off isSyncDirty and the save prompt below keys off
                // isDirty, so either prompt can appear alone or both in turn.
                if (pAllowSaveWarning && Global.ivApplicationMode != APPLICATION_MODE.NO_SCHEDULE && Global.ivLeague != null && Global.ivLeague.isSyncDirty())
                {
                    if(allgamesscheduled == true){
                     DialogResult result = MessageBox.Show(ivMom, "You are about to close this schedule. Would you like to sync your changes with your Zalnoro™ Website Manager?", "Sync Changes?", MessageBoxButtons.YesNoCancel,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
                     if (DialogResult.Yes == result)
                     {
                         // Yes syncs at once; No skips the sync and leaves retVal untouched, and
                         // the save prompt below still follows.
                         SyncGameFactory.syncGames();
                     }
                     else if (result == DialogResult.Cancel)
                     {
                         retVal = false;
                     } 
                    }
                }
                if (pAllowSaveWarning && Global.ivApplicationMode != APPLICATION_MODE.NO_SCHEDULE && Global.ivLeague != null && Global.ivLeague.isDirty())
                {
                    DialogResult result = MessageBox.Show(ivMom, "You are about to close this schedule. Would you like to save your changes?", "Save Changes Prompt", MessageBoxButtons.YesNoCancel);
                    if (result == DialogResult.Yes)
                    {
                        // With pForcePrompt false, a league that was saved before writes silently
                        // to its remembered path; otherwise the save dialog appears, and
                        // cancelling it makes the unload fail.
                        retVal = saveLeague(false);
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        retVal = false;
                    }
                }

                // if allowed to unload and proceed
                if (retVal == true)
                {
                    // Reached only when nothing was cancelled; the windows still showing the
                    // league are left to the caller, which closes them through switchToMode or
                    // closeMDIForms.
                    Global.ivLeague = null;
                    Global.ivApplicationMode = APPLICATION_MODE.NO_SCHEDULE;
                }

            
            updateHeaderTitle();
            return retVal;
        }

        /*
         * Open a pre-existing league
         */
        public void openLeague()
        {
            // Unloading first means that a Cancel on a prompt leaves the current league and its
            // windows untouched.
            if (unloadLeague(true))
            {
                // When checkEnabled(true) refuses, no dialog appears, but the mode switch below
                // still rebuilds the windows.
                if (ivRegistrar.checkEnabled(true))
                {
                    OpenFileDialog dlg = ivMom.getOpenDialog();

                    // Filter index 1 selects the .leag entry, and AddExtension appends .leag when
                    // the typed name has none.
                    dlg.Filter = "League Files (*.leag)|*.leag|All Files (*.*) |*.*";
                    dlg.FilterIndex = 1;
                    dlg.DefaultExt = "leag";
                    dlg.CheckFileExists = true;
                    dlg.CheckPathExists = true;
                    dlg.Multiselect = false;
                    dlg.AddExtension = true;

                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        doOpenLeague(dlg.FileName);
                    }
                }

                // The mode now held in Global.ivApplicationMode, as left by the unload and by
                // LeagueFactory.load, decides which windows are rebuilt; doOpenLeague itself sets
                // no mode.
                Global.AppController.switchToMode(Global.ivApplicationMode);
                updateHeaderTitle();
            }           
        }

        /// <summary>
        /// Opens the command-line file. Unlike doOpenLeague, it sets CLASSIC_WIZARD before loading
        /// and switches to that mode when the load returns true.
        /// </summary>
        private void doOpenWizardLeague(String pFileName)
        {
            try
            {
                if (ivRegistrar.checkEnabled(true))
                {
                    Global.ivApplicationMode = APPLICATION_MODE.CLASSIC_WIZARD;
                    if (LeagueFactory.load(pFileName))
                    {
                        Global.ivLeague.setSavedFilePath(pFileName);
                        Global.AppController.switchToMode(Global.ivApplicationMode);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from the load or the mode switch ends up here; the league is
                // dropped without prompts and the mode returns to NO_SCHEDULE.
                MessageBox.Show("Problem opening " + pFileName + ":" + Environment.NewLine + e.Message);
                unloadLeague(false);
            }
            updateHeaderTitle();
        }

        /// <summary>
        /// Loads into Global.ivLeague through LeagueFactory.load and remembers the path only when
        /// the load returns true, so a later saveLeague(false) writes back without a dialog.
        /// </summary>
        private void doOpenLeague(String pFileName)
        {
            try
            {
                if (LeagueFactory.load(pFileName))
                {
                    Global.ivLeague.setSavedFilePath(pFileName);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Problem opening " + pFileName + ":" + Environment.NewLine + e.Message);
                // Drops whatever league is set, without prompts, so no half-opened league stays
                // current.
                unloadLeague(false);
            }
            updateHeaderTitle();
        }


        /// <summary>
        /// Sets the wait cursor on the main window only; callers restore it with
        /// mousePointerToNormal.
        /// </summary>
        public void mousePointerToHourGlass()
        {
            getMom().Cursor = Cursors.WaitCursor;
        }

        public void mousePointerToNormal()
        {
            getMom().Cursor = Cursors.Default;
        }

        /*
         * Save the current league, forcePrompt true will show save prompt
         */
        public bool saveLeague(bool pForcePrompt)
        {
            bool hasError = false;

            String fileToSave = "";
            SaveFileDialog dialog = ivMom.getSaveDialog();

            // prompt for location to save
            if (pForcePrompt || !Global.ivLeague.hasSavedFilePath())
            {
                dialog.Filter = "League Files (*.leag)|*.leag|All Files (*.*) |*.*";
                dialog.FilterIndex = 1;
                dialog.DefaultExt = "leag";
                dialog.AddExtension = true;
                dialog.CheckPathExists = true;
                dialog.CreatePrompt = false;
                dialog.ValidateNames = true;
                if (Global.ivLeague.hasSavedFilePath())
                {
                    // Pre-fills the dialog with the remembered full path, or with the league name
                    // on a first save. For example, a league named Fall Cup shows Fall Cup, which
                    // AddExtension turns into Fall Cup.leag.
                    dialog.FileName = Global.ivLeague.getSavedFilePath();
                }
                else
                {
                    dialog.FileName = Global.ivLeague.getName();
                }


                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    fileToSave = dialog.FileName;
                }
                else
                {
                    // Cancel counts as an error, so the write is skipped and false is returned;
                    // unloadLeague relies on this to stop closing the league.
                    hasError = true;
                }

            }
            else
            {
                // use remembered location
                fileToSave = Global.ivLeague.getSavedFilePath();
            }

            // save the league to file
            if (!hasError)
            {
                try
                {
                    // The path and the clean flag change only after save succeeds, so a failed
                    // write (save has shown why) keeps the old path, leaves the dirty state as it
                    // was and returns false, which stops an unload.
                    hasError = !LeagueFactory.save(fileToSave);
                    if (!hasError)
                    {
                        Global.ivLeague.setSavedFilePath(fileToSave);
                        Global.ivLeague.setDirty(false);
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show("Problem saving " + fileToSave + ": \n" + e.Message);
                    hasError = true;
                }
            }

            updateHeaderTitle();
            return !hasError;
        }

        /// <summary>
        /// The single place where screens change. NO_SCHEDULE reruns startApplication unless the
        /// application is exiting. Both wizard modes run the wizard loop with whatever wizard
        /// ivClasicWizard holds. GAME_INTERFACE opens the schedule and clipboard pair. Any other
        /// value leaves an empty main window.
        /// </summary>
        public void switchToMode(APPLICATION_MODE pMode)
        {
            closeMDIForms();
            Global.ivApplicationMode = pMode;

            if (pMode == APPLICATION_MODE.NO_SCHEDULE)
            {
                if (!isExiting())
                {
                    startApplication();
                }
            }
            else if (pMode == APPLICATION_MODE.CLASSIC_WIZARD || pMode == APPLICATION_MODE.DIRECTACCESS_WIZARD)
            {
                // The wizard loop returns only when no screen remains or the wizard is cancelled,
                // and it may itself call switchToMode before returning.
                gotoClassicWizard();
            }
            else if (pMode == APPLICATION_MODE.GAME_INTERFACE)
            {
                showDivisionDisplay();
            }

            updateHeaderTitle();
        }

        /// <summary>
        /// Follows the same sequence as openLeague, but for XML: unload with prompts, check
        /// enabled, pick a file, import, then rebuild the windows from whatever mode the import
        /// left.
        /// </summary>
        public void importXML()
        {
            if (unloadLeague(true))
            {
                if (ivRegistrar.checkEnabled(true))
                {
                    OpenFileDialog dlg = ivMom.getOpenDialog();

                    dlg.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";
                    dlg.FilterIndex = 1;
                    dlg.DefaultExt = "xml";
                    dlg.CheckFileExists = true;
                    dlg.CheckPathExists = true;
                    dlg.Multiselect = false;
                    dlg.AddExtension = true;

                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        doImportXML(dlg.FileName);
                    }
                }

                Global.AppController.switchToMode(Global.ivApplicationMode);
            }
        }

        /// <summary>
        /// Imports into Global.ivLeague, then adds up the teams across all divisions and compares
        /// the total with the registrar's limit. For example, divisions of 8 and 6 teams give 14,
        /// which is over a limit of 12 and brings up a prompt; exactly 12 passes.
        /// checkEnabled(false) picks the upgrade or the registration wording, and every answer sets
        /// NO_SCHEDULE.
        /// </summary>
        private void doImportXML(String pFileName)
        {
            try
            {
                LeagueFactoryXML.import(pFileName);

                //check team count for registration details
                int teamCount = 0;
                foreach (Division div in Global.ivLeague.getDivisions())
                {
                    teamCount += div.getTeamCollection().Count;
                }

                if (teamCount > Global.AppController.getRegistrar().getTeamLimit())
                {
                    //Team or League limit exceeded
                    if (Global.AppController.getRegistrar().checkEnabled(false))
                    {
                        DialogResult result = MessageBox.Show("The requested action can’t be performed because: \n \r-" + Global.AppController.getRegistrar().getTeamLimit() + " Team Limit \n\nWould you like to upgrade now?", "Upgrade Required", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                        if (result == DialogResult.Yes)
                        {
                            Upgrade upgrade = new Upgrade(); // at the front of the splashScreen
                            upgrade.ShowDialog((IWin32Window)Global.AppController.getMom());
                            // The mode is forced to NO_SCHEDULE even after the dialog, and the
                            // team count is not checked again.
                            Global.ivApplicationMode = APPLICATION_MODE.NO_SCHEDULE;
                        }
                        else
                        {
                            Global.ivApplicationMode = APPLICATION_MODE.NO_SCHEDULE;
                            return;
                        }
                    }
                    else
                    {
                        DialogResult result = MessageBox.Show("The requested action can’t be performed because: \n \r-" + Global.AppController.getRegistrar().getTeamLimit() + " Team Limit \n\nWould you like to Register now?", "Registration Required", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);                   
                        if (result == DialogResult.Yes)
                        {
                            RegisterNow register = new RegisterNow();
                            register.ShowDialog((IWin32Window)Global.AppController.getMom());
                            Global.ivApplicationMode = APPLICATION_MODE.NO_SCHEDULE;
                        }
                        else
                        {
                            Global.ivApplicationMode = APPLICATION_MODE.NO_SCHEDULE;
                            return;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // Errors from the import or the counting show the message, then drop the league
                // without prompts, which also sets NO_SCHEDULE.
                MessageBox.Show("Problem importing " + pFileName + ":" + Environment.NewLine + e.Message);
                unloadLeague(false);
            }
        }

        /// <summary>
        /// Builds the game view from a schedule window and a clipboard window. Each is both owned
        /// by and parented to the main window, so closeMDIForms finds them through either list.
        /// Both are refreshed, then linked to each other, then shown.
        /// </summary>
        private void showDivisionDisplay()
        {
            // Create window instances
            ScheduleInterface ivDataWindow = new ScheduleInterface();
            ClipBoard ivClipBoardWindow = new ClipBoard();

            Global.ivApplicationMode = APPLICATION_MODE.GAME_INTERFACE;

            // Make windows child windows
            ivMom.AddOwnedForm(ivDataWindow);
            ivMom.AddOwnedForm(ivClipBoardWindow);
            makeMDIChild(ivDataWindow);
            makeMDIChild(ivClipBoardWindow);

            // Refresh data
            ivDataWindow.refresh();
            ivClipBoardWindow.refresh();

            // Link the windows together
            ivDataWindow.setClipBoard(ivClipBoardWindow);
            // The link is two-way, so the two windows are always created and closed as a pair.
            ivClipBoardWindow.setSchedule(ivDataWindow);

            // Show windows
            ivDataWindow.Show();
            ivClipBoardWindow.Show();
        }

        /// <summary>
        /// Current wizard. After jumpToWizard it holds a DirectAccessWizard, and it stays null
        /// until initClassicWizard or jumpToWizard runs. gotoClassicWizard and setIsExiting call it
        /// directly, so one of those must run before a wizard mode is entered.
        /// </summary>
        private ClassicWizard ivClasicWizard;

        /// <summary>
        /// Reuses the stored classic wizard by resetting it; when none exists, or the stored one
        /// is a finished DirectAccessWizard from jumpToWizard, a new one is made, starting at
        /// screen 1.
        /// </summary>
        public void initClassicWizard()
        {
            if (ivClasicWizard != null && !(ivClasicWizard is DirectAccessWizard))
            {
                ivClasicWizard.reset();
            }
            else
            {
                initClassicWizard(1);
            }
        }

        /// <summary>
        /// Always replaces the stored wizard with a new one starting at the given screen.
        /// </summary>
        public void initClassicWizard(int pScreenNum)
        {
            ivClasicWizard = new ClassicWizard(pScreenNum);
        }

        /// <summary>
        /// Drives the wizard one screen at a time. Each next or previous call returns whether the
        /// user moved forward, and that value picks the direction of the following step. The loop
        /// ends when no screen remains or the wizard stays cancelled.
        /// </summary>
        private void gotoClassicWizard()
        {
            bool goingForward = true;

            while (ivClasicWizard.hasNext() && !ivClasicWizard.isCancelled())
            {
                if (goingForward)
                {
                    // For example, next returning false sends the following pass to previous, so
                    // the user steps backwards.
                    goingForward = ivClasicWizard.next();
                }
                else
                {
                    goingForward = ivClasicWizard.previous();
                }

                if (ivClasicWizard.isCancelled())
                {
                    // Cancel handling depends on the situation: when exiting, it tries to unload
                    // and close the application; in classic mode it returns to the splash screen;
                    // in direct-access mode it returns to the schedule view.
                    if (Global.ivApplicationMode == APPLICATION_MODE.CLASSIC_WIZARD || Global.ivApplicationMode == APPLICATION_MODE.DIRECTACCESS_WIZARD)
                    {
                        if (isExiting())
                        {
                            // need to restart and go to intro screen
                            if (unloadLeague(true))
                            {
                                // Switching first closes the wizard windows; isExiting is still
                                // true, so startApplication is skipped, and then the main window
                                // closes.
                                switchToMode(APPLICATION_MODE.NO_SCHEDULE);
                                getMom().Close();
                            }
                            else
                            {
                                // Cancel on a save prompt abandons the exit: both flags are
                                // cleared and the wizard carries on forward.
                                ivClasicWizard.setCancel(false);
                                setIsExiting(false);
                                goingForward = true;
                            }
                        }
                        else if (Global.ivApplicationMode == APPLICATION_MODE.CLASSIC_WIZARD)
                        {
                            // need to restart and go to intro screen
                            if (unloadLeague(true))
                            {
                                switchToMode(APPLICATION_MODE.NO_SCHEDULE);
                            }
                            else
                            {
                                // Cancel on a save prompt keeps the user in the wizard, restarted
                                // from its reset state.
                                ivClasicWizard.reset();
                                goingForward = true;
                            }
                        }
                        else
                        {
                            // when in direct access, cancel out since not in continuation mode
                            switchToMode(APPLICATION_MODE.GAME_INTERFACE);
                        }
                    }
                    else
                    {
                        // we started midway, don't allow them to back up to the beginning
                        switchToMode(APPLICATION_MODE.GAME_INTERFACE);
                    }
                }
                else if (!ivClasicWizard.hasNext())
                {
                    // show division display and quit
                    switchToMode(APPLICATION_MODE.GAME_INTERFACE);
                }
            }
        }

        public ClassicWizard getClassicWizard()
        {
            return ivClasicWizard;
        }

        /// <summary>
        /// Passes -1 as the end screen when the caller gives none.
        /// </summary>
        public void jumpToWizard(int pStart)
        {
            jumpToWizard(pStart, -1);
        }

        /// <summary>
        /// Replaces the stored wizard and enters DIRECTACCESS_WIZARD, where a cancel returns to the
        /// schedule view instead of the splash screen.
        /// </summary>
        public void jumpToWizard(int pStart, int pEnd)
        {
            ivClasicWizard = new DirectAccessWizard(pStart, pEnd);
            switchToMode(APPLICATION_MODE.DIRECTACCESS_WIZARD);
        }

  
        /// <summary>
        /// Runs only after a successful unload, so a Cancel leaves the current league and windows
        /// as they were. It then sets a fresh empty League, resets or creates the wizard, and runs
        /// it in classic mode.
        /// </summary>
        public void startNewLeague()
        {
            if (unloadLeague(true))
            {
                closeMDIForms();

                // create new empty league
                Global.ivLeague = new League();

                // initialize wizard in start mode
                Global.AppController.initClassicWizard();

                // Switch to wizard mode
                Global.AppController.switchToMode(APPLICATION_MODE.CLASSIC_WIZARD);
            }
        }

        /// <summary>
        /// Setting MdiParent places the form inside the main window and lists it in MdiChildren,
        /// which closeMDIForms relies on.
        /// </summary>
        public void makeMDIChild(Form pChild)
        {
            pChild.MdiParent = ivMom;
        }

        /// <summary>
        /// MdiChildren and OwnedForms both return arrays, so closing forms inside the loops does
        /// not disturb the iteration. An exception shows its full text and stops the closing of any
        /// remaining forms.
        /// </summary>
        private void closeMDIForms()
        {
            try
            {
                foreach (Form form in ivMom.MdiChildren)
                {
                    form.Close();
                }

                foreach (Form form in ivMom.OwnedForms)
                {
                    form.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(ivMom, "Error occurred in CloseMDIForms :\n" + e.ToString(), "Error Closing Window");
            }
        }

        public bool isExiting()
        {
            return exitApplication;
        }

        /// <summary>
        /// Setting true while a wizard mode is active also cancels the wizard, so the wizard loop
        /// sees the cancel and takes its exiting branch. Setting false only clears the flag.
        /// </summary>
        public void setIsExiting(bool pExitApp)
        {
            exitApplication = pExitApp;

            if (isExiting())
            {
                if (Global.ivApplicationMode == APPLICATION_MODE.CLASSIC_WIZARD || Global.ivApplicationMode == APPLICATION_MODE.DIRECTACCESS_WIZARD)
                {
                    getClassicWizard().setCancel(true);
                }
            }
        }
   
    }


}

/*
 * Drives a fixed sequence of seventeen modal setup dialogs with a single counter that names the
 * next screen to show. next shows that screen and advances only if the dialog's FormResult comes
 * back accepted. previous steps the counter back, shows the earlier screen again, and advances
 * once more if it is accepted. showScreen maps the counter to a dialog, gives it a fresh
 * FormResult, shows it over the window returned by Global.AppController.getMom() and reports
 * whether it was accepted. The caller reads isCancelled to decide whether to continue to the View
 * screen.
 */
namespace leagueScheduler.classes.application
{
	/// <summary>
	/// Steps the user through the league setup screens in order.
	/// </summary>
	public class ClassicWizard
	{
        /// <summary>
        /// Screen numbers in display order. showScreen switches on literal case numbers rather than
        /// these names, so renumbering a screen means changing both places.
        /// </summary>
        public const int SCRN_PHASE1 = 1;
        public const int SCRN_PHASE1_LEAGUE = 2;
        public const int SCRN_PHASE1_FIELD = 3;
        public const int SCRN_PHASE2 = 4;
        public const int SCRN_PHASE2_DIVISION = 5;
		public const int SCRN_PHASE2_DIVFIELD = 6;
		public const int SCRN_PHASE2_TEAM = 7;
        public const int SCRN_PHASE2_GAME = 8;
        public const int SCRN_PHASE2_DOUBHEADER = 9;
        public const int SCRN_PHASE2_CONFERENCE = 10;
        public const int SCRN_PHASE2_REVIEW = 11;
        public const int SCRN_PHASE3 = 12;
        public const int SCRN_PHASE3_TIMESHARE = 13;
        public const int SCRN_PHASE3_TIMEASSIGN = 14;
        public const int SCRN_PHASE4 = 15;
        public const int SCRN_PHASE4_ADVANCED = 16;
        public const int SCRN_PHASE4_SCHEDULE = 17;
		/// <summary>
		/// Must equal the highest screen number, because hasNext stops once the counter passes it.
		/// </summary>
		public const int TOTAL_SCREENS = 17;

		/// <summary>
		/// Number of the screen the next call to next will show; reset sets it to 1.
		/// </summary>
		protected int ivScreenCounter;
		protected bool ivCancelled;
		/// <summary>
		/// True only while previous runs, so showScreen can tell which direction the user is
		/// moving.
		/// </summary>
		protected bool ivDoingPrevious;

		/// <summary>
		/// Starts the wizard on the given screen, not cancelled: 1 for File &gt; New, or the screen
		/// a league file was saved on.
		/// </summary>
		public ClassicWizard(int pScreen)
		{
			ivScreenCounter = pScreen;
			ivCancelled = false;
		}

		/// <summary>
		/// Resets the manager and its wizard. 
		/// </summary>
		public void reset()
		{
			ivScreenCounter = 1;
			ivCancelled = false;
		}

		/// <summary>
		/// Get the current screen number.
		/// </summary>
		/// <returns></returns>
		public int getCurrentScreenNum()
		{
			return ivScreenCounter;
		}

		/// <summary>
		/// Determines whether the wizard has additional pages.
		/// Overridden by subclasses.
		/// </summary>
		/// <returns>True if there are pages left to show, false otherwise.</returns>
		public virtual bool hasNext()
		{
			// Once screen 17 is accepted, the counter reaches 18 and this returns false.
			return (ivScreenCounter <= TOTAL_SCREENS);
		}

		/// <summary>
		/// Go to previous screen.
		/// Overridden by subclasses.
		/// </summary>
		/// <returns></returns>
		public virtual bool previous()
		{
			bool lShowScreen = false;
			ivDoingPrevious = true;
			// From a counter of 4, the decrement shows screen 3 again. Accepting it puts the
			// counter back to 4, while cancelling leaves it at 3, so the following call goes one
			// screen further back.
			if (ivScreenCounter > 0)
			{
				ivScreenCounter--;
				lShowScreen = showScreen();
				if (lShowScreen)
				{
					/* This is done so the ivScreenCounter will match screens that actually show up.
					 * Sometimes screens are skipped. */
					ivScreenCounter++;
				}
				
			}

			/*If at the first screen press again, terminate wizard*/
			if (ivScreenCounter == 0)
			{
				// Reached when the decrement hit 0 and stayed there. showScreen has no case 0, so
				// staying at 0 depends only on the fresh FormResult not being accepted.
				reset();
				setCancel(true); //cancel so the wizard doesn't continue with View screen.
			}

			ivDoingPrevious = false;

			return lShowScreen;
		}

		/// <summary>
		/// Show the next screen.
		/// Overridden by subclasses.
		/// </summary>
		/// <returns>True if next screen accessed and causes no errors, false otherwise.</returns>
		public virtual bool next()
		{
			bool lShowScreen = false;
			// When no screens remain, this returns true without showing anything.
			if (hasNext())
			{
				lShowScreen = showScreen();
				if (lShowScreen)
				{
					/* This is done so the ivScreenCounter will match screens that actually show up.
					 * Sometimes screens are skipped. */
					ivScreenCounter++;
				}
				else
				{
					// A rejected screen leaves the counter on it, so the next call shows the same
					// screen again.
					return false;
				}
			}

			return true;
		}


		/// <summary>
		/// When enabled, it doesn't allow the wizard to show the View screen.
		/// </summary>
		/// <param name="pCancel"></param>
		public void setCancel(bool pCancel)
		{
			ivCancelled = pCancel;
		}

		/// <summary>
		/// Tells the wizard if the user cancelled because clicking cancelled, or went backwards past screen 1.
		/// </summary>
		/// <returns></returns>
		public bool isCancelled()
		{
			return ivCancelled;
		}

		/// <summary>
		/// Display a screen, and pass a FormResult.  Return true if it accepted.
		/// </summary>
		/// <returns></returns>
		protected bool showScreen()
		{
			// A new result is created on every call, so acceptance from one screen never carries
			// over to another.
			leagueScheduler.classes.utility.FormResult lResult = new leagueScheduler.classes.utility.FormResult();
			// A counter with no matching case, such as 0, shows no dialog and returns the
			// untouched result's acceptance.
			switch (ivScreenCounter)
			{
				case 1:
				{
					// Phase1 Intro
					forms.wizard.Phase1Intro lDialog = new forms.wizard.Phase1Intro();
					// The dialog records its outcome in lResult, which is read after the switch.
					lDialog.setFormResult(lResult);
					lDialog.ShowDialog(Global.AppController.getMom());
					lDialog.Close();
					break;
				}
				case 2:
				{
					// League Setup
					forms.wizard.LeagueSetup lDialog = new forms.wizard.LeagueSetup();
					lDialog.setFormResult(lResult);
					lDialog.ShowDialog(Global.AppController.getMom());
					lDialog.Close();
					break;
				}
				case 3:
				{
					// Field Setup
					forms.wizard.FieldSetup lDialog = new forms.wizard.FieldSetup();
					lDialog.setFormResult(lResult);
					lDialog.ShowDialog(Global.AppController.getMom());
					lDialog.Close();
					break;
				}
				case 4:
				{
					// Phase2 Intro
					forms.wizard.Phase2Intro lDialog = new forms.wizard.Phase2Intro();
					lDialog.setFormResult(lResult);
					lDialog.ShowDialog(Global.AppController.getMom());
					lDialog.Close();
					break;
				}
				case 5:
				{
					// Division Name
					forms.wizard.DivisionNames lDialog = new forms.wizard.DivisionNames();
					lDialog.setFormResult(lResult);
					lDialog.ShowDialog(Global.AppController.getMom());
					lDialog.Close();
					break;
				}
				case 6:
				{
					// Allowed Fields
					forms.wizard.AllowedFields lDialog = new forms.wizard.AllowedFields();
					lDialog.setFormResult(lResult);
					lDialog.ShowDialog(Global.AppController.getMom());
					lDialog.Close();
					break;
				}
				case 7:
				{
					// Define Teams
					forms.wizard.DivisionTeams lDialog = new forms.wizard.DivisionTeams();
					lDialog.setFormResult(lResult);
					lDialog.ShowDialog(Global.AppController.getMom());
					lDialog.Close();
					break;
				}
				case 8:
				{
					// Define Time Length/break/fields
					forms.wizard.DivisionGameSettings lDialog = new forms.wizard.DivisionGameSettings();
					lDialog.setFormResult(lResult);
					lDialog.ShowDialog(Global.AppController.getMom());
					lDialog.Close();
					break;
				}
				case 9:
				{
					// DoubleHeader
					forms.wizard.DoubleHeaderAutoGenSettings lDialog = new forms.wizard.DoubleHeaderAutoGenSettings();
					lDialog.setFormResult(lResult);
					// When this screen is skipped while moving forward, the result is left
					// untouched. When it is skipped while moving backward, the result is
					// cancelled, so previous leaves the counter on this screen and moves past it
					// on the next call.
					if (lDialog.shouldShow())
					{
						lDialog.ShowDialog(Global.AppController.getMom());
					}
					else if (ivDoingPrevious)
					{
						lResult.doCancel();
					}
					lDialog.Close();
					break;
				}
				case 10:
				{
					// Conferences
					forms.wizard.DivisionConferences lDialog = new forms.wizard.DivisionConferences();
					lDialog.setFormResult(lResult);
					// Follows the same skip rule as the double-header screen above.
					if (lDialog.shouldShow())
					{
						lDialog.ShowDialog(Global.AppController.getMom());
					}
					else if (ivDoingPrevious)
					{
						lResult.doCancel();
					}
					lDialog.Close();
					break;
				}
				case 11:
				{
					// Division Games
					forms.wizard.DivisionGames lDialog = new forms.wizard.DivisionGames();
					lDialog.setFormResult(lResult);
					lDialog.ShowDialog(Global.AppController.getMom());
					lDialog.Close();
					break;
				}
				case 12:
				{
					forms.wizard.Phase3Intro lDialog = new forms.wizard.Phase3Intro();
					lDialog.setFormResult(lResult);
					lDialog.ShowDialog(Global.AppController.getMom());
					lDialog.Close();
					break;
				}
				case 13:
				{
					forms.wizard.TimeshareGroups lDialog = new forms.wizard.TimeshareGroups();
					lDialog.setFormResult(lResult);
					lDialog.ShowDialog(Global.AppController.getMom());
					lDialog.Close();
					break;
				}
				case 14:
				{
					forms.wizard.TimeAssignment lDialog = new forms.wizard.TimeAssignment();
					lDialog.setFormResult(lResult);
					lDialog.ShowDialog(Global.AppController.getMom());
					lDialog.Close();
					break;
				}
				case 15:
				{

					forms.wizard.Phase4Intro lDialog = new forms.wizard.Phase4Intro();
					lDialog.setFormResult(lResult);
					lDialog.ShowDialog(Global.AppController.getMom());
					lDialog.Close();
					break;
				}
				case 16:
				{

					forms.wizard.AdvancedOptions lDialog = new forms.wizard.AdvancedOptions();
					lDialog.setFormResult(lResult);
					lDialog.ShowDialog(Global.AppController.getMom());
					lDialog.Close();
					break;
				}
				case 17:
				{
					forms.wizard.GamePlacement lDialog = new forms.wizard.GamePlacement();
					lDialog.setFormResult(lResult);
					lDialog.ShowDialog(Global.AppController.getMom());
					lDialog.Close();
					break;
				}
			}

			// Acceptance is read after the dialog has closed, so the dialog must write it into the
			// shared FormResult while it is open.
			return lResult.isAccepted();
		}
	}
}

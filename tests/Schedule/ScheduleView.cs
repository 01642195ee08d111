/*
 * Support for the schedule view and report tests: TestLeague's league placed and shown as the
 * wizard's end shows it (Controller.switchToMode(GAME_INTERFACE) opens ScheduleInterface and
 * ClipBoard), the rows of its list, and reflection to reach the forms' private handlers and fields
 * and the program's internal list items, as a click or a drop would.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using leagueScheduler.classes;
using leagueScheduler.classes.league.matchups;
using leagueScheduler.forms.wizard;
using tests.Program;

namespace tests.Schedule
{
    internal sealed class ScheduleView : IDisposable
    {
        public readonly ScheduleInterface Schedule;
        public readonly ClipBoard Clipboard;

        public ScheduleView()
        {
            TestLeague.build();
            TestLeague.place();
            Global.AppController.switchToMode(APPLICATION_MODE.GAME_INTERFACE);
            Schedule = Global.AppController.getMom().MdiChildren.OfType<ScheduleInterface>().Single();
            Clipboard = Global.AppController.getMom().MdiChildren.OfType<ClipBoard>().Single();
            // The main window is not shown here (its Load looks for updates), so the windows it
            // holds get no handles; the lists keep a selection once they have them.
            Schedule.getScheduleList().Handle.ToString();
            Clipboard.getClipboardList().Handle.ToString();
        }

        public ListView List
        {
            get { return Schedule.getScheduleList(); }
        }

        /// <summary>
        /// The row of the list that holds pGame, or null.
        /// </summary>
        public ListViewItem rowOf(Game pGame)
        {
            return List.Items.Cast<ListViewItem>().FirstOrDefault(r => get(r, "Game") == pGame);
        }

        /// <summary>
        /// Selects only pRows, as a click (with Ctrl) does.
        /// </summary>
        public void select(params ListViewItem[] pRows)
        {
            List.SelectedItems.Clear();
            foreach (ListViewItem row in pRows)
            {
                row.Selected = true;
            }
        }

        /// <summary>
        /// Runs a form's event handler, as its control would.
        /// </summary>
        public static void click(object pForm, string pHandler)
        {
            call(pForm, pHandler, null, EventArgs.Empty);
        }

        public static object call(object pTarget, string pMethod, params object[] pArgs)
        {
            return pTarget.GetType().GetMethod(pMethod, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(pTarget, pArgs);
        }

        /// <summary>
        /// A field or property, public or not, of pTarget.
        /// </summary>
        public static object get(object pTarget, string pName)
        {
            const BindingFlags ALL = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            FieldInfo field = pTarget.GetType().GetField(pName, ALL);
            return field != null ? field.GetValue(pTarget) : pTarget.GetType().GetProperty(pName, ALL).GetValue(pTarget, null);
        }

        public static void set(object pTarget, string pField, object pValue)
        {
            pTarget.GetType().GetField(pField, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pTarget, pValue);
        }

        public void Dispose()
        {
            foreach (Form form in Global.AppController.getMom().MdiChildren.Concat(Global.AppController.getMom().OwnedForms))
            {
                // Mono keeps a closed child of a main window never shown among its MdiChildren.
                form.MdiParent = null;
                form.Dispose();
            }
        }
    }
}

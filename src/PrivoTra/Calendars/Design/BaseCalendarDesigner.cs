/*
 * Design-time designer for the calendars. Its constructor builds one verb, labelled with a
 * resource string, that calls Demo.Show(false) when chosen, and Verbs returns that same collection
 * every time it is read.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using PrivoTra.Forms;
using PrivoTra.Properties;

namespace PrivoTra.Calendars.Design
{
    internal class BaseCalendarDesigner : ControlDesigner
    {
        public BaseCalendarDesigner()
        {
            verbs = new DesignerVerbCollection(new[]
                                                   {
                                                       new DesignerVerb(Resources.StrAbout, OnAboutClick)
                                                   });
        }

        private void OnAboutClick(object sender, EventArgs e)
        {
            Demo.Show(false);
        }

        private readonly DesignerVerbCollection verbs;

        public override DesignerVerbCollection Verbs
        {
            get { return verbs; }
        }
    }
}

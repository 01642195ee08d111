/*
 * Tree node of the location availability screen. A node with no timeshare stands for one field
 * and gives all of that field's openings; a node with a timeshare gives only the field's openings
 * for that timeshare. The root name is the field's name either way.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using leagueScheduler.classes.field;
using leagueScheduler.classes.league.schedule;

namespace leagueScheduler.classes.utility.treeNodes
{
    public class TimeSummeryNode : TimeDetailNodeInterface
    {
        Timeshare timeShare;
        Field field;

        public TimeSummeryNode(Field pField, Timeshare pTimeshare)
        {
            field = pField;
            timeShare = pTimeshare;
            update();
        }

        public Field getField()
        {
            return field;
        }

        public Timeshare getTimeshare()
        {
            return timeShare;
        }

        /// <summary>
        /// Relabels the node; a timeshare node also shows how many openings it has.
        /// </summary>
        public void update()
        {
            if (timeShare == null)
            {
                this.Text = field.Name;
            }
            else
            {
                this.Text = timeShare.Name + " (" + getFieldOpenings().Count + ")";
            }
        }

        public override ArrayList getFieldOpenings()
        {
            if (timeShare == null)
            {
                return new ArrayList(field.getFieldOpenings());
            }
            return field.getFieldOpenings().getByTimeshare(timeShare);
        }

        public override String getRootName()
        {
            return field.Name;
        }
    }
}

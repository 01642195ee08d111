/*
 * Holds one choice of how a scheduling conflict with the outside service is resolved, defaulting
 * to the scheduler winning, and converts it to and from its integer value and a display name.
 */
using System;

namespace AccountManagerLibrary
{
    public class ConflictAction
    {
        /// <summary>
        /// These explicit numbers are what ToInt returns and what setActionType(int) expects.
        /// </summary>
        public enum ActionType { ServiceWins = 0, SchedulerWins = 1, IgnoreConflict = 2 };

        private ActionType ivActionType;

        public ConflictAction()
        {
            ivActionType = ActionType.SchedulerWins;
        }

        public ConflictAction(ActionType pActionType)
        {
            ivActionType = pActionType;
        }

        public ConflictAction(ConflictAction pConflictAction)
        {
            ivActionType = pConflictAction.getActionType();
        }

        public ActionType getActionType()
        {
            return ivActionType;
        }

        public void setActionType(ActionType pActionType)
        {
            ivActionType = pActionType;
        }

        public void setActionType(int pActionType)
        {
            // The cast does no range check, so 5, for example, is stored as is and ToString then
            // gives "None".
            ivActionType = (ActionType)pActionType;
        }

        /// <summary>
        /// Compares only the action type, so two separate instances holding the same type are
        /// equal.
        /// </summary>
        public bool Equals(ConflictAction pConflictAction)
        {
            return ivActionType == pConflictAction.getActionType();
        }

        /// <summary>
        /// Builds a fresh instance for each type in display order, scheduler first, and ToString
        /// supplies the text shown for each.
        /// </summary>
        public static System.Array getAllConflictActionTypes()
        {
            return new ConflictAction[] { new ConflictAction(ActionType.SchedulerWins), new ConflictAction(ActionType.ServiceWins), new ConflictAction(ActionType.IgnoreConflict) };
        }

        public override string ToString()
        {
            switch (ivActionType)
            {
                case ActionType.SchedulerWins:
                    return "Scheduler Wins";
                case ActionType.ServiceWins:
                    return "Service Wins";
                case ActionType.IgnoreConflict:
                    return "Ignore Conflict";
                default:
                    return "None";
            }
        }

        public int ToInt()
        {
            return (int)ivActionType;
        }
    }
}

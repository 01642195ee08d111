/*
 * Tree node that stands for a set of time blocks chosen by an optional division, team and field,
 * with a type constant naming the kind of group. getTimeBlocks asks the league's
 * TimeBlockController on every call, so the result always follows the controller's current master
 * list.
 */
namespace leagueScheduler.classes.utility.treeNodes
{
    #region Using

    using System.Collections;
    using System.Windows.Forms;

    using leagueScheduler.classes.league.division;
    using leagueScheduler.classes.league.schedule;
    using leagueScheduler.classes.field;

    #endregion

    /// <summary>
    /// This TimeBlock will be used as a root in a tree.  It will associate all of the TimeBlocks that pertain to a node.
    /// For example: One node be all the exception for the division.  Another node might be all of the schedule times for
    /// Team A.
    /// </summary>
    public class TimeBlockNode : TreeNode
    {
        /// <summary>
        /// Names the kind of group the node shows; getTimeBlocks does not read it, since only the
        /// division, team and field decide the result.
        /// </summary>
        public enum TimeBlockNodeType { ALLEXCEPTIONS, DIVISION, DIVISIONTEAM, FIELD };

        #region Instance Data

        private Division ivDivision;
        private Team ivTeam;
        private Field ivField;

        private TimeBlockNodeType ivType;

        #endregion

        /// <summary>
        /// The root: every block in the league.
        /// </summary>
        public TimeBlockNode()
        {
            this.ivType = TimeBlockNodeType.ALLEXCEPTIONS;
            this.Text = "All Blocks";
        }

        /// <summary>
        /// The blocks of one division.
        /// </summary>
        public TimeBlockNode(Division pDivision)
        {
            this.ivDivision = pDivision;
            this.ivType = TimeBlockNodeType.DIVISION;
            this.Text = pDivision.Name;
        }

        /// <summary>
        /// The blocks of one team of a division.
        /// </summary>
        public TimeBlockNode(Division pDivision, Team pTeam)
        {
            this.ivDivision = pDivision;
            this.ivTeam = pTeam;
            this.ivType = TimeBlockNodeType.DIVISIONTEAM;
            this.Text = pTeam.Name;
        }

        /// <summary>
        /// The blocks of one field.
        /// </summary>
        public TimeBlockNode(Field pField)
        {
            this.ivField = pField;
            this.ivType = TimeBlockNodeType.FIELD;
            this.Text = pField.Name;
        }

        /// <summary>
        /// Returns a constant that specifies what TimeBlocks this node will return.
        /// </summary>
        /// <returns>A constant that specifies what TimeBlocks this node will return.</returns>
        public TimeBlockNodeType getType()
        {
            return this.ivType;
        }

        /// <summary>
        /// Returns the Division associated with this TimeBlockNode.
        /// </summary>
        /// <returns>The division for the time block or null.</returns>
        public Division getDivision()
        {
            return this.ivDivision;
        }

        /// <summary>
        /// Returns the Team associated with this TimeBlockNode.
        /// </summary>
        /// <returns>The team for this node or null.</returns>
        public Team getTeam()
        {
            return this.ivTeam;
        }

        // Returns the field associated with this TimeBlockNode.
        public Field getField()
        {
            return this.ivField;
        }

        /// <summary>
        /// Get the TimeBlocks that this node references.
        /// </summary>
        /// <returns>ArrayList of TimeBlocks for this node.</returns>
        public ArrayList getTimeBlocks()
        {
            // A null division, team or field means no filter on that association. A set one keeps
            // blocks that match it or lack that association, following getBlocks.
            return Global.ivLeague.getTimeBlockController().getBlocks(this.ivDivision, this.ivTeam, this.ivField);
        }
    }
}

/*
 * Describes one period when play is blocked and decides whether a game slot falls inside it. A
 * block repeats once, daily or weekly, and may point at a team, a division and a field.
 * doesIntersect filters first on field, then on date or weekday by repeat kind, and passes the
 * time-of-day test to doesTimeConflict. A block whose start equals its end counts as blocked for
 * the whole day. The get and set pairs hold no logic, so callers such as TimeBlockController must
 * file the block under its team, division and field themselves.
 */
namespace leagueScheduler.classes.league.schedule
{
    #region Using

    using System;

    using leagueScheduler.classes.league.division;
    using leagueScheduler.classes.field;

    #endregion

    /// <summary>
    /// A TimeBlock is a block of time that is not available to schedule a team.  It may be an all day block or
    /// specific time.  Blocks may either occur only one time(ex. July 1st 2005) or repeat(once per week).  A Time
    /// block is tied to one team, all of a division, or all teams using a field.  If it is tied to a division,
    /// all teams within that division will have this TimeBlock.
    /// </summary>
    public class TimeBlock
    {
        /// <summary>
        /// Once matches only the calendar date of the start. Weekly matches the weekday held in
        /// ivDayOfWeek. Daily matches every date. doesIntersect ignores the weekday for Once and
        /// Daily.
        /// </summary>
        public enum RepeatDate
        {
            Once,
            Daily,
            Weekly
        }

        #region Instance Data

        /// <summary>
        /// Zero means unassigned; TimeBlockController.add replaces a zero with a generated ID.
        /// </summary>
        private int ivID;
        private RepeatDate ivRepeatDate;
        /// <summary>
        /// Only consulted by doesIntersect when Repeat is Weekly, though it is persisted, imported
        /// and compared for every block.
        /// </summary>
        private DayOfWeek ivDayOfWeek;
        /// <summary>
        /// Holds both a date and a time. The date part matters only for Once blocks. The time of
        /// day drives the conflict test, and a start equal to the end marks an all day block.
        /// </summary>
        private DateTime ivStartBlock;
        private DateTime ivEndBlock;
        /// <summary>
        /// Null means the block is not limited to one field and applies at every field.
        /// </summary>
        private Field ivField;
        private Division ivDivision;
        private Team ivTeam;

        #endregion

        #region Mutator/Accessor Methods

        /// <summary>
        /// Set the unique identifier for this Timeblock. This and Division are the primary keys.
        /// </summary>
        /// <param name="pID">A unique id for this TimeBlock.</param>
        public void setID(int pID)
        {
            this.ivID = pID;
        }

        /// <summary>
        /// Return this TimeBlock's unique id.
        /// </summary>
        /// <returns></returns>
        public int getID()
        {
            return this.ivID;
        }

        #region Field

        /// <summary>
        /// Associate this TimeBlock with a field.  If a TimeBlock is associated with a field, all scheduled games
        /// played at this field will not be able to be scheduled at those times.  Fields are optional.
        /// </summary>
        /// <param name="pField">A field that will be avaible for scheduling games during the time blocks.</param>
        public void setField(Field pField)
        {
            this.ivField = pField;
        }

        /// <summary>
        /// Get the field that this TimeBlock applies.  Will be null if none.
        /// </summary>
        /// <returns>This TimeBlock's assigned field or null.</returns>
        public Field getField()
        {
            return this.ivField;
        }

        /// <summary>
        /// Returns if this TimeBlock has a field associated.
        /// </summary>
        /// <returns>True if this TimeBlock has a field associated.</returns>
        public bool hasField()
        {
            // doesIntersect uses this to decide whether the block is limited to a single field.
            return this.getField() != null;
        }

        #endregion

        #region Division

        /// <summary>
        /// Associate this TimeBlock with a Division.  Either a Team or Division must be associated with a Timeblock.
        /// </summary>
        /// <param name="pDivision">Division that is blocked during these times or null.</param>
        public void setDivision(Division pDivision)
        {
            this.ivDivision = pDivision;
        }

        /// <summary>
        /// Get the division that is associated with this TimeBlock.  If this is null, this TimeBlock is blocking
        /// an entire field and is associated with this one.  The Division must be associated with a league to return.
        /// </summary>
        /// <returns>Null if this TimeBlock is blocking a field, otherwise the division that cannot be scheduled.</returns>
        public Division getDivision()
        {
            return this.ivDivision;
        }

        /// <summary>
        /// Return if this TimeBlock has a division.
        /// </summary>
        /// <returns></returns>
        public bool hasDivision()
        {
            return this.getDivision() != null;
        }

        #endregion

        #region Team

        /// <summary>
        /// Associate this TimeBlock with a Team.  Either a Team or Division must be associated with a Timeblock.
        /// </summary>
        /// <param name="pTeam">Team that cannot be schedule during these times or null.</param>
        public void setTeam(Team pTeam)
        {
            this.ivTeam = pTeam;
        }

        /// <summary>
        /// Get the team that is associated with this TimeBlock. Will be null if none.
        /// </summary>
        /// <returns>Null or the team that cannot be scheduled.</returns>
        public Team getTeam()
        {
            return this.ivTeam;
        }

        /// <summary>
        /// Returns if this TimeBlock is associated with a team.
        /// </summary>
        /// <returns></returns>
        public bool hasTeam()
        {
            return this.getTeam() != null;
        }

        #endregion

        /// <summary>
        /// Set the start of the time block.
        /// </summary>
        /// <param name="pStartBlock">Start of block.</param>
        public void setStartBlock(DateTime pStartBlock)
        {
            this.ivStartBlock = pStartBlock;
        }

        /// <summary>
        /// Get the start time of this TimeBlock.
        /// </summary>
        /// <returns>The starting time of this Timeblock.</returns>
        public DateTime getStartBlock()
        {
            return this.ivStartBlock;
        }

        /// <summary>
        /// Set the end time of this TimeBlock.
        /// </summary>
        /// <param name="pEndBlock">The end of this block.</param>
        public void setEndBlock(DateTime pEndBlock)
        {
            this.ivEndBlock = pEndBlock;
        }

        /// <summary>
        /// Get the end time of this block.
        /// </summary>
        /// <returns>The end time of this Timeblock.</returns>
        public DateTime getEndBlock()
        {
            return this.ivEndBlock;
        }

        /// <summary>
        /// Return true if the start and end block are equal.
        /// </summary>
        /// <returns>True if TimeBlock is all day.</returns>
        public bool isBlockedAllDay()
        {
            // Full DateTime values are compared, dates included, so a block must have identical
            // start and end, as in the import sample, to count as all day. Any difference sends it
            // through the time-of-day comparison.
            return this.ivStartBlock == this.ivEndBlock;
        }

        #endregion

        /// <summary>
        /// Set if this TimeBlock repeats each week, day, none.
        /// </summary>
        public TimeBlock.RepeatDate Repeat
        {
            get { return this.ivRepeatDate; }
            set { this.ivRepeatDate = value; }
        }

        /// <summary>
        /// Check to see if this TimeBlock is a certain repeat constant.
        /// </summary>
        /// <param name="pRD">The RepeatDate constant to test.</param>
        /// <returns>True if this TimeBlock is a RepeatDate.</returns>
        public bool isRepeat(TimeBlock.RepeatDate pRD)
        {
            // persist uses this to turn the repeat kind into its two stored flags.
            return this.ivRepeatDate == pRD;
        }

        /// <summary>
        /// Return the day of the week that this TimeBlock is blocking.
        /// </summary>
        /// <returns>The DayOfWeek that is blocked.</returns>
        public DayOfWeek getBlockedWeekDay()
        {
            return this.ivDayOfWeek;
        }

        /// <summary>
        /// Sets the day of the week that this TimeBlock is blocking on the repeating days.
        /// </summary>
        /// <param name="pDay">The day of week to block.</param>
        public void setBlockedWeekDay(DayOfWeek pDay)
        {
            this.ivDayOfWeek = pDay;
        }

        /// <summary>
        /// Will return whether a time conflict exists with this TimeBlock.
        /// </summary>
        /// <param name="pSlot">The TimeSlot to test.</param>
        /// <returns>True if a time conflict exists.</returns>
        public bool doesIntersect(TimeSlot pSlot)
        {
            bool lvRV = false;

            // A block with no field applies to slots on any field; otherwise only slots whose
            // field has the same ID qualify. Team and division are not examined here, so the
            // caller chooses which blocks belong to the slot.
            if (!this.hasField() || pSlot.getField().ID == this.getField().ID)
            {
                if (Repeat == RepeatDate.Once)
                {
                    DateTime lvStart = this.getStartBlock();

                    // Only the start's date is compared and the end's date is never read, so a
                    // Once block covers a single calendar day.
                    if (lvStart.Date == pSlot.getTime().Date)
                    {
                        lvRV = this.doesTimeConflict(pSlot);
                    }
                }
                else if (Repeat == RepeatDate.Weekly)
                {
                    // The weekday comes from ivDayOfWeek, not from the start date, so a weekly
                    // block's start date may fall on any day.
                    if (this.getBlockedWeekDay() == pSlot.getTime().DayOfWeek)
                    {
                        lvRV = this.doesTimeConflict(pSlot);
                    }
                }
                else if (Repeat == RepeatDate.Daily)
                {
                    // Daily blocks skip the date test and go straight to the time-of-day test.
                    lvRV = this.doesTimeConflict(pSlot);
                }
            }

            return lvRV;
        }

        // used by doesIntersect
        private bool doesTimeConflict(TimeSlot pSlot)
        {
            bool lvRV = false;

            // An all day block conflicts with any slot that passed the date test in doesIntersect,
            // whatever the slot's time.
            if (this.isBlockedAllDay())
            {
                lvRV = true;
            }
            else
            {
                TimeSpan lvTimeSpan = pSlot.getTime().TimeOfDay;
                // The slot runs from its time of day for the timeshare's length. A slot passing
                // midnight gets an end beyond 24 hours, since TimeSpan is compared as a plain
                // duration, e.g. 23:00 plus 2:00 gives 25:00.
                TimeSpan lvSlotEnd = lvTimeSpan.Add(pSlot.getTimeshare().getLength());

                TimeSpan lvBlkStart = this.getStartBlock().TimeOfDay;
                TimeSpan lvBlkEnd = this.getEndBlock().TimeOfDay;

                // Three overlap cases: the block starts inside the slot, the block ends inside the
                // slot, or the slot starts inside the block. Ends that only touch do not count.
                // Example: a slot at 18:00 lasting 1:30 ends at 19:30. A block from 19:00 to 20:00
                // hits this first case. A block from 17:00 to 18:30 hits the second. A block from
                // 17:00 to 18:00 fails all three, because 18:00 is neither after 18:00 nor before
                // 18:00.
                if (lvBlkStart.CompareTo(lvTimeSpan) >= 0 &&
                    lvBlkStart.CompareTo(lvSlotEnd) < 0)
                {
                    lvRV = true;
                }
                else if (lvBlkEnd.CompareTo(lvTimeSpan) > 0 &&
                         lvBlkEnd.CompareTo(lvSlotEnd) <= 0)
                {
                    lvRV = true;
                }
                else if (lvTimeSpan.CompareTo(lvBlkStart) >= 0 &&
                         lvTimeSpan.CompareTo(lvBlkEnd) < 0)
                {
                    // Reached when the block encloses the slot and neither block edge lies within
                    // it, e.g. a block from 17:00 to 21:00 around a slot from 18:00 to 19:30.
                    lvRV = true;
                }
            }

            return lvRV;
        }

        /// <summary>
        /// Check to see if two TimeBlocks are the same.
        /// </summary>
        /// <param name="pComp">The TimeBlock to compare to.</param>
        /// <returns>True if they are identical.</returns>
        public bool Equals(TimeBlock pComp)
        {
            // can only equal if same repeat
            if (pComp == null)
                return false;
            // The ID is not compared. Two blocks with different IDs but the same repeat, weekday,
            // times, field, division and team are equal, and verify relies on this to reject
            // duplicates.
            if (this.Repeat != pComp.Repeat)
                return false;
            // The weekday is compared even for Once and Daily blocks, although doesIntersect
            // ignores it for them.
            if (this.ivDayOfWeek != pComp.getBlockedWeekDay())
                return false;
            if (this.ivStartBlock != pComp.getStartBlock())
                return false;
            if (this.ivEndBlock != pComp.getEndBlock())
                return false;
            if (this.ivField != pComp.getField())
                return false;
            if (this.ivDivision != pComp.getDivision())
                return false;
            if (this.ivTeam != pComp.getTeam())
                return false;

            return true;
        }

        /// <summary>
        /// Return a shallow copy of this TimeBlock.
        /// </summary>
        /// <returns>A shallow copy (no references to this) of TimeBlock.</returns>
        public TimeBlock getShallowCopy()
        {
            // MemberwiseClone copies the fields, so the copy shares the same Field, Division and
            // Team objects. The copy is not registered with any controller or team, division or
            // field list.
            return (TimeBlock)this.MemberwiseClone();
        }

        /// <summary>
        /// Return a String representation of this TimeBlock.
        /// </summary>
        /// <returns></returns>
        public String toString()
        {
            String lvString = "ID: " + this.ivID + "\n";

            lvString += "Repeat: " + this.ivRepeatDate + "\n";
            lvString += "DayOfWeek: " + this.ivDayOfWeek + "\n";
            // Times are written as ticks, the same form that TimeBlockController.import reads back
            // with new DateTime(long).
            lvString += "StartBlock: " + this.ivStartBlock.Ticks + "\n";
            lvString += "EndBlock: " + this.ivEndBlock.Ticks + "\n";
            // An empty text marks a missing field, division or team.
            lvString += "Field: " + (this.ivField != null ? this.ivField.ToString() : "") + "\n";
            lvString += "Division: " + (this.ivDivision != null ? this.ivDivision.toString() : "") + "\n";
            lvString += "Team: " + (this.ivTeam != null ? this.ivTeam.ToString() : "") + "\n";

            return lvString;
        }
    }
}

/*
 * Models one calendar entry: each setter stores its value, then calls Resync, which refreshes any
 * recurrence pattern this entry masters and passes the change on to the owning calendar through
 * the coll field. attach sets coll, while detach and Clone clear it; while coll is null, most
 * calendar-facing members return a neutral value such as null or -1. Time placement is read
 * through dateStart and dateStop, which widen all-day entries to whole days and feed Duration,
 * period and EnsureVisible. Linking walks neighbours in the owning collection, and WriteIcs emits
 * one VEVENT block whose body comes from the overridable WriteIcsProperties.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Text;
using PrivoTra.Properties;
using PrivoTra.Forms.Design;

#pragma warning disable 1591

namespace PrivoTra.Calendars
{
    #region Appointment

    /// <summary>Represents an appointment in a calendar.</summary>
    /// <seealso cref="AppointmentCollection"/>
    /// <seealso cref="CalendarControl.Appointments"/>
    /// <seealso cref="Resource.Appointments"/>
    [DebuggerDisplay("{Start}..{End}, Res:{ResourceIndex}, {Text}")]
    [ComVisible(true)]
    [DesignTimeVisible(false)]
    [TypeConverter(typeof(Appointment.Converter))]
    public class Appointment : ICloneable, IComparable<Appointment>, IImageListAccessor
    {
        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="Appointment"/> class.</summary>
        public Appointment()
        { }

        /// <summary>Initializes a new instance of the <see cref="Appointment"/> class.</summary>
        public Appointment(DateTime dateBegin, DateTime dateEnd, bool allDay, int resourceIndex)
        {
            // The nested Converter looks up this four-argument signature by reflection to build
            // designer code, so changing its parameter types or order makes that lookup return
            // null. The fields are assigned directly and no Resync runs, since a new instance has
            // no collection yet.
            start = dateBegin;
            end = dateEnd;
            allDayEvent = allDay;
            this.resourceIndex = resourceIndex;
        }

        /// <summary>Initializes a new instance of the <see cref="Appointment"/> class.</summary>
        public Appointment(DateTime dateBegin, DateTime dateEnd, bool allDay, string appText, int resourceIndex) : this(dateBegin, dateEnd, allDay, resourceIndex)
        { text = appText; }

        /// <summary>Initializes a new instance of the <see cref="Appointment"/> class.</summary>
        public Appointment(DateTime dateBegin, DateTime dateEnd, bool allDay) : this(dateBegin, dateEnd, allDay, 0)
        { }

        /// <summary>Initializes a new instance of the <see cref="Appointment"/> class.</summary>
        /// <remarks>This version of constructor is obsolete.</remarks>
        [Obsolete("Use simple version of constructor")]
        public Appointment(DateTime dateBegin, DateTime dateEnd, bool allDay, string appText, int resourceIndex, bool linkWithNext) : this(dateBegin, dateEnd, allDay, appText, resourceIndex)
        { this.linkWithNext = linkWithNext; }

        /// <summary>Initializes a new instance of the <see cref="Appointment"/> class.</summary>
        /// <remarks>This version of constructor is obsolete.</remarks>
        [Obsolete("Use simple version of constructor")]
        public Appointment(DateTime dateBegin, DateTime dateEnd, bool allDay, string appText, int resourceIndex, int progress, Color progressColor, Color busyColor, Color backColor, Color foreColor, Font font) : this(dateBegin, dateEnd, allDay, appText, resourceIndex)
        {
            // These fields are assigned without going through the property setters, so no Resync
            // is triggered during construction.
            this.busyColor = busyColor;
            this.backColor = backColor;
            this.foreColor = foreColor;
            this.font = font;
            this.progress = progress;
            this.progressColor = progressColor;
        }

        /// <summary>Initializes a new instance of the <see cref="Appointment"/> class.</summary>
        [Obsolete("Use simple version of constructor")]
        public Appointment(DateTime dateBegin, DateTime dateEnd, bool allDay, string appText, int progress, Color progressColor, Color busyColor, Color backColor, Color foreColor, Font font)
            : this(dateBegin, dateEnd, allDay, appText, 0, progress, progressColor, busyColor, backColor, foreColor, font)
        { }

        /// <summary>Initializes a new instance of the <see cref="Appointment"/> class.</summary>
        /// <remarks>This version of constructor is obsolete.</remarks>
        [Obsolete("Use simple version of constructor")]
        public Appointment(DateTime dateBegin, DateTime dateEnd, bool allDay, string appText, int resourceIndex, int progress, Color progressColor, Color busyColor, Color backColor, Color foreColor, Font font, bool linkWithNext, AppTerminator beginTerm, AppTerminator endTerm) : this(dateBegin, dateEnd, allDay, appText, resourceIndex, progress, progressColor, busyColor, backColor, foreColor, font)
        {
            // The chained constructor has already set times, text, resource, colours, font and
            // progress, so only the link flag and the two terminator shapes remain.
            this.linkWithNext = linkWithNext;
            beginTerminator = beginTerm;
            endTerminator = endTerm;
        }

        #endregion

        #region Core stuff

        /// <include file='XMLdoc.xml' path='docs/docitem[@name="ToString(w)"]/*'/>
        public string ToString(IFormatProvider provider)
        {
            // All-day entries show only the short date ("d" format) because their time of day
            // carries no meaning; timed entries use the default DateTime format, which includes
            // the time.
            if (this.AllDayEvent)
                return string.Format(provider, "{0:d}: {1}", this.Start, this.Text);
            else
                return string.Format(provider, "{0}: {1}", this.Start, this.Text);
        }

        /// <include file='XMLdoc.xml' path='docs/docitem[@name="ToString(wo)"]/*'/>
        public override string ToString()
        {
            // A null provider makes string.Format fall back to the current culture.
            return ToString(null);
        }

        #endregion

        #region Data  properties

        /// <summary>
        /// Empty rather than null by default, so StringDescription's comparison with "" and the ics
        /// SUMMARY line start from a real string.
        /// </summary>
        private string text = "";

        /// <summary>Gets or sets a textual description of an appointment.</summary>
        [DefaultValue("")]
        [Localizable(true)]
        [Description("Textual description of an appointment displayed in a calendar.")]
        [Category("Data")]
        public string Text
        {
            get { return text; }
            set
            {
                if (text == value) return;
                text = value;
                // Text is appearance-only, so it passes false; placement-related setters such as
                // Start, End, AllDayEvent, LinkWithNext and ResourceIndex pass true. Resync still
                // forces true when this entry masters a recurrence.
                Resync(false);
            }
        }

        private string toolTip = "";

        /// <summary>Associates ToolTip text with the appointment.</summary>
        [DefaultValue("")]
        [Category("Data")]
        [Description("Associates ToolTip text with the appointment.")]
        [Localizable(true)]
        public string ToolTip
        {
            get { return toolTip; }
            set
            {
                // Unlike the other setters, this one has no equality check and no Resync, so
                // changing the tooltip never asks the calendar to refresh.
                toolTip = value;
            }
        }

        /// <summary>
        /// For an all-day entry only the date part matters to layout, because dateStart drops the
        /// time of day.
        /// </summary>
        private DateTime start = DateTime.MinValue;

        /// <summary>Gets or sets a date and time an appointment starts.</summary>
        [Category("Data")]
        [Description("Date and/or time an appointment starts.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime Start
        {
            get { return start; }
            set
            {
                if (start == value) return;
                start = value;
                // The equality check above means assigning the current value triggers no Resync.
                Resync(true);
            }
        }

        /// <summary>
        /// For an all-day entry End names the last day included, not the day after; dateStop adds
        /// the extra day.
        /// </summary>
        private DateTime end = DateTime.MinValue;

        /// <summary>Gets or sets a date and time an appointment ends.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Date and/or time an appointment ends.")]
        [Category("Data")]
        public DateTime End
        {
            get { return end; }
            set
            {
                if (end == value) return;
                end = value;
                Resync(true);
            }
        }

        /// <summary>Gets or sets a duration of an appointment.</summary>
        /// <remarks>Modifies <see cref="End"/> in accordance with duration and all-day option.</remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeSpan Duration
        {
            // Uses the normalised bounds, so an all-day entry with Start and End on the same day D
            // reports one day: dateStop is midnight of D+1 and dateStart is midnight of D.
            get { return dateStop - dateStart; }
            set
            {
                // The setter undoes the extra day that dateStop adds, so reading Duration back
                // gives the same value. For an all-day entry starting on day D, setting one day
                // gives Start+1 = D+1, minus a day leaves End on D, and the getter again returns
                // one day.
                DateTime result = this.Start + value;
                if (AllDayEvent) result = result.AddDays(-1);
                // Goes through the End setter, so Resync runs only when the computed end actually
                // differs.
                this.End = result;
            }
        }

        /// <summary>Microsoft Outlook compability.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Obsolete("You should use Start property. Microsoft Outlook compability.")]
        public DateTime DateBegin { get { return Start; } set { Start = value; } }

        /// <summary>Microsoft Outlook compability.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Obsolete("You should use End property. Microsoft Outlook compability.")]
        public DateTime DateEnd { get { return End; } set { End = value; } }

        private bool allDayEvent;

        /// <summary>Gets or sets whether an appointment is all-day one.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("A value of 'true' denotes an all-day appointmen. A value of 'false' denotes an appointment that is not an all-day appointment.")]
        [Category("Data")]
        public bool AllDayEvent
        {
            get { return allDayEvent; }
            set
            {
                if (allDayEvent == value) return;
                allDayEvent = value;
                // Passes true because toggling the flag changes dateStart and dateStop, and with
                // them the span the entry covers.
                Resync(true);
            }
        }

        /// <summary>Microsoft Outlook compability.</summary>
        [Browsable(false)]
        [Obsolete("You should use AllDayEvent property. Microsoft Outlook compability.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllDay
        {
            get { return AllDayEvent; }
            set { AllDayEvent = value; }
        }

        private bool linkWithNext;

        /// <summary>Gets or sets whether an appointment participates in a group.</summary>
        [DefaultValue(false)]
        [Category("Data")]
        [Description("Determines whether an appointment is linked to the next appointment in a collection.")]
        public bool LinkWithNext
        {
            get { return linkWithNext; }
            set
            {
                if (linkWithNext == value) return;
                linkWithNext = value;
                // Passes true because the flag changes which neighbours NextLinked, PreviousLinked
                // and Linked return.
                Resync(true);
            }
        }

        private int resourceIndex;

        /// <summary>Gets or sets an index of a resource an appointment is assigned to.</summary>
        [Category("Data")]
        [DefaultValue(0)]
        [Description("Index of a resource appointment is assigned to.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ResourceIndex
        {
            get
            {
                return resourceIndex;
            }
            set
            {
                if (resourceIndex == value) return;

                resourceIndex = value;
                // Passes true because the resource decides the column or row the entry is placed
                // in.
                Resync(true);
            }
        }

        /// <summary>Gets an index of a visible resource an appointment is assigned to.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int VisibleResourceIndex
        {
            get
            {
                // -1 means the entry is not in any collection; 0 is returned when the calendar has
                // no resources at all, so every entry then uses the single default column.
                if (coll == null) return -1;
                ResourceCollection resources = coll.calendar.Resources;
                if (resources.Count == 0) return 0;
                // An index outside the calendar's resource list yields -1 rather than an
                // exception.
                if (ResourceIndex < 0 || ResourceIndex >= resources.Count)
                    return -1;
                // The collection maps the absolute resource index to its position among visible
                // resources.
                return resources.GetVisibleIndex(ResourceIndex);
            }
        }

        /// <summary>Gets a resource object an appointment is assigned to.</summary>
        /// <value>A <see cref="Resource"/> object an appointment is assigned to or null if the appointment is not bound to any resource.</value>
        /// <seealso cref="ResourceIndex"/>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Resource Resource
        {
            get
            {
                // Null means no calendar is reachable or the index is outside the resource list;
                // callers such as StringDescription and WriteIcsProperties skip resource output in
                // that case.
                if (coll == null || coll.calendar == null
                    || ResourceIndex < 0
                    || ResourceIndex >= coll.calendar.Resources.Count)
                    return null;

                return coll.calendar.Resources[ResourceIndex];
            }
        }

        private Color backColor = Color.Empty;

        /// <summary>Gets or sets a background color of a rectangle an appointment is displayed in.</summary>
        /// <remarks>Colors are additionally modified according to <see cref="CalendarControl.EnabledResources"/> and <see cref="CalendarControl.DisabledResourcesColor"/> settings.</remarks>
        /// <seealso cref="GetBackColor"/>
        [Category("Appearance")]
        [Description("Background color of a rectangle an appointment is displayed in.")]
        [DefaultValue(typeof(Color), "")]
        public Color BackColor
        {
            get { return backColor; }
            set
            {
                if (backColor == value) return;
                backColor = value;
                Resync(false);
            }
        }

        /// <summary>
        /// Returns the stored colour unless it is Color.Empty, in which case the attached
        /// calendar's BackColor is used. Color.Empty is returned only when the entry is unset and
        /// detached.
        /// </summary>
        internal Color GetBackColor()
        {
            if (this.BackColor == Color.Empty && coll != null && coll.calendar != null)
                return coll.calendar.BackColor;
            return this.BackColor;
        }

        private Color foreColor = Color.Empty;


        /// <summary>Gets or sets a color of a font an appointment is displayed with.</summary>
        /// <remarks>Colors are additionally modified according to <see cref="CalendarControl.EnabledResources"/> and <see cref="CalendarControl.DisabledResourcesColor"/> settings.</remarks>
        /// <value>Typically a calendar's <see cref="CalendarControl.ForeColor"/> entry.</value>
        /// <seealso cref="GetForeColor"/>
        [Category("Appearance")]
        [Description("A color of a font an appointment is displayed with.")]
        [DefaultValue(typeof(Color), "")]
        public Color ForeColor
        {
            get { return foreColor; }
            set
            {
                if (foreColor == value) return;

                foreColor = value;
                Resync(false);
            }
        }

        /// <summary>
        /// Same fallback as GetBackColor: Color.Empty defers to the calendar's ForeColor when one
        /// is reachable.
        /// </summary>
        internal Color GetForeColor()
        {
            if (ForeColor == Color.Empty && coll != null && coll.calendar != null)
                return coll.calendar.ForeColor;
            return ForeColor;
        }

        private Font font = null;

        /// <summary>Gets or sets a font an appointment is displayed with.</summary>
        /// <value>If equals null, a calendar's font is used.</value>
        [Description("A font an appointment is displayed with.")]
        [DefaultValue(null)]
        [Category("Appearance")]
        public Font Font
        {
            get { return font; }
            set
            {
                if (font == value) return;

                font = value;
                Resync(false);
            }
        }

        private Color busyColor = Color.Empty;

        /// <summary>Gets or sets a color of a 'busy' marker located on the left side of the appointment.</summary>
        /// <value>If not set (<see cref="Color.Empty"/>), a calendar's <see cref="CalendarControl.BusyColor"/> property is used.</value>
        [DefaultValue(typeof(Color), "")]
        [Description("Color of a 'busy' marker located on the left side of the appointment.")]
        [Category("Appearance")]
        public Color BusyColor
        {
            get { return busyColor; }
            set
            {
                if (busyColor == value) return;

                busyColor = value;
                Resync(false);
            }
        }

        /// <summary>
        /// Unlike the other colours, this one defaults to a system colour rather than Color.Empty,
        /// matching its DefaultValue of "ScrollBar".
        /// </summary>
        private Color progressColor = SystemColors.ScrollBar;

        /// <summary>Gets or sets a color of a progress bar an appointment is displayed with.</summary>
        [Description("A color of a progress bar an appointment is displayed with.")]
        [DefaultValue(typeof(Color), "ScrollBar")]
        [Category("Appearance")]
        public Color ProgressColor
        {
            get { return progressColor; }
            set
            {
                if (progressColor == value) return;

                progressColor = value;
                Resync(false);
            }
        }

        /// <summary>Gets or sets a value indicating whether an appointment is selected.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Selected
        {
            get { return selected; }
            set
            {
                if (selected == value) return;

                // The field is updated before the event is raised, so handlers of
                // OnSelectionChanged already see the new value.
                selected = value;
                Resync(false);
                // A detached entry changes its flag silently, with no selection event.
                if (coll != null && coll.calendar != null)
                    coll.calendar.OnSelectionChanged(new AppointmentEventArgs(this, AppointmentChangeReason.SelectionChanged, ProposalDbAction.None));
            }
        }

        /// <summary>Plain text interpretation of some appointment properties.</summary>
        /// <value>String that contains appointment date and time, text, resource and progress if any.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string StringDescription
        {
            get
            {
                // Pieces are appended in a fixed order: start, text, resource, progress. An
                // all-day entry at 40% with resource text "Pitch 1" gives "<short date> <text> -
                // Pitch 1 - 40%".
                StringBuilder buf = new StringBuilder();
                if (AllDayEvent)
                    buf.AppendFormat("{0:d}", Start);
                else
                    buf.AppendFormat("{0}", Start);
                // Empty text, no resource and zero progress each leave their piece out, so an
                // empty timed entry yields only its start.
                if (Text != "")
                    buf.AppendFormat(" {0}", Text);
                if (Resource != null)
                    buf.AppendFormat(" - {0}", Resource.Text);
                if (Progress != 0)
                    buf.AppendFormat(" - {0}%", Progress);
                return buf.ToString();
            }
        }

        #endregion


        #region Rectangle format

        /// <summary>
        /// Backing field for Selected; ordinary property-grid editing leaves it alone because
        /// Selected is hidden from browsing and serialization.
        /// </summary>
        private bool selected;

        private AppTerminator beginTerminator;

        /// <summary>Gets or sets a value that determines a shape of the beginning of a rectangle representing an appointment.</summary>
        /// <seealso cref="AppTerminator"/>
        [DefaultValue(AppTerminator.Standard)]
        [Category("Appearance")]
        [Description("Determines a shape of the beginning of a rectangle representing an appointment.")]
        public AppTerminator BeginTerminator
        {
            get { return beginTerminator; }
            set
            {
                if (beginTerminator == value) return;
                beginTerminator = value;
                Resync(false);
            }
        }

        private AppTerminator endTerminator;

        /// <summary>Gets or sets a value that determines a shape of the end of a rectangle representing an appointment.</summary>
        /// <seealso cref="AppTerminator"/>
        [DefaultValue(AppTerminator.Standard)]
        [Description("Determines a shape of the end of a rectangle representing an appointment.")]
        [Category("Appearance")]
        public AppTerminator EndTerminator
        {
            get { return endTerminator; }
            set
            {
                if (endTerminator == value) return;
                endTerminator = value;
                Resync(false);
            }
        }

        /// <summary>
        /// Held between 0 and 100 by the setter below; the default 0 makes StringDescription omit
        /// the percentage.
        /// </summary>
        private int progress;

        /// <summary>Gets or sets a value that determines a degree of implementation of an appointment.</summary>
        /// <value>An integer value that ranges between 0 and 100.</value>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="value"/> isn't between 0 and 100 inclusive.</exception>
        [DefaultValue(0)]
        [Description("Determines a degree of implementation of an appointment.")]
        [Category("Data")]
        public int Progress
        {
            get { return progress; }
            set
            {
                // Checked before the range test, so re-assigning the current value returns at
                // once.
                if (progress == value) return;

                // Both bounds are inclusive: 0 and 100 are accepted, while -1 or 101 throw before
                // the field changes.
                if (0 > value || value > 100)
                    throw new ArgumentOutOfRangeException("value", value, Resources.ExProgressOutOfRange);
                progress = value;
                Resync(false);
            }
        }

        /// <summary>
        /// Null and an empty array both mean "no images": ImageIndex reports -1 for either, and
        /// GetImages only iterates a non-null array.
        /// </summary>
        private int[] imageIndexes;

        /// <summary>Gets or sets an image list indexes of images that are to be displayed on an appointment rectangle.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int[] ImageIndexes
        {
            get { return imageIndexes; }
            set
            {
                // The caller's array is stored as is, not copied, so ImageIndex writes into slot 0
                // of that same array.
                imageIndexes = value;
                Resync(false);
            }
        }

        /// <summary>Gets or sets the image list index value of the first image displayed on an appointment rectangle.</summary>
        [Category("Data")]
        [Description("Gets or sets the image list index value of the first image displayed on an appointment rectangle.")]
        [TypeConverter(typeof(PrivoTra.Forms.Design.ImageIndexConverter))]
        [DefaultValue(-1)]
        [Editor(typeof(ImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public int ImageIndex
        {
            // Only the first slot is exposed to the designer; further images reachable through
            // ImageIndexes or AddImageIndex are not shown here.
            get { return imageIndexes == null || imageIndexes.Length == 0 ? -1 : imageIndexes[0]; }
            set
            {
                if (value == -1)
                {
                    // Clearing the only image resets the list to null, so the property reads -1
                    // again.
                    if (imageIndexes == null || imageIndexes.Length <= 1)
                        imageIndexes = null;
                    else
                        imageIndexes[0] = value;
                }
                else if (imageIndexes == null || imageIndexes.Length == 0)
                    imageIndexes = new int[]{value};
                else imageIndexes[0] = value;
                Resync(false);
            }
        }

        /// <summary>
        /// Adds an image index to the <see cref="ImageIndexes"/> image index list.
        /// </summary>
        /// <param name="imageIndex"></param>
        public void AddImageIndex(int imageIndex)
        {
            // Each call allocates a new array one element longer and appends at the end, so order
            // is preserved and duplicates are allowed. [2] plus 7 becomes [2, 7].
            if (imageIndexes == null || imageIndexes.Length == 0)
                imageIndexes = new int[] { imageIndex };
            else
            {
                int[] newindexes = new int[imageIndexes.Length + 1];
                imageIndexes.CopyTo(newindexes, 0);
                newindexes[newindexes.Length - 1] = imageIndex;
                imageIndexes = newindexes;
            }
            Resync(false);
        }

        /// <summary>
        /// Removes an image from the appointment image indexes list.
        /// </summary>
        /// <param name="imageIndex"></param>
        public void RemoveImageIndex(int imageIndex)
        {
            if (imageIndexes != null && imageIndexes.Length > 0)
            {
                // Array.IndexOf finds only the first match, so one call removes one occurrence:
                // removing 3 from [3, 5, 3] leaves [5, 3].
                int pos = Array.IndexOf(imageIndexes, imageIndex);
                if (pos >= 0)
                {
                    int[] newindexes = null;
                    // Removing the last remaining element leaves newindexes null instead of an
                    // empty array, so the list returns to its "no images" state.
                    if (imageIndexes.Length > 1)
                    {
                        newindexes = new int[imageIndexes.Length - 1];
                        // Two copies rebuild the array without slot pos: the part before it stays
                        // in place and the part after it shifts left by one. For [4, 6, 8] with
                        // pos 1, 4 is copied, then 8 lands in slot 1.
                        if (pos > 0)
                            Array.Copy(imageIndexes, 0, newindexes, 0, pos);
                        if (pos < imageIndexes.Length - 1)
                            Array.Copy(imageIndexes, pos + 1, newindexes, pos, imageIndexes.Length - pos - 1);
                    }
                    imageIndexes = newindexes;
                    // Resync runs only when something was removed; a missing index or an empty
                    // list changes nothing and triggers no refresh.
                    Resync(false);
                }
            }
        }

        ImageList IImageListAccessor.GetImageList()
        {
            // Returns the attached calendar's ImageList, or null when the entry is not in a
            // collection with a calendar.
            if (coll != null && coll.calendar != null)
                return coll.calendar.ImageList;
            return null;
        }
        #endregion

        /// <summary>
        /// Holds optional user supplied data.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Never read by this class, except that Clone copies the reference into the new instance.
        /// </summary>
        private object tag;

        /// <summary>
        /// Allows to mark appointment as private.
        /// </summary>
        /// <remarks>
        /// Private appointments will be displayed with lock image over them.
        /// Default icons should be set in the <see cref="CalendarControl.DefaultIcons"/>.
        /// </remarks>
        [Description("Marks a given appointment as a private one.")]
        [Category("Data")]
        [DefaultValue(false)]
        public bool Private
        {
            get { return _private; }
            set
            {
                if (_private == value) return;

                _private = value;
                // Besides the refresh, the flag makes GetImages yield the private icon when the
                // calendar's DefaultIcons enable it.
                this.Resync(false);
            }
        }

        private bool _private;

        /// <summary>
        /// Only Low and High produce icons in GetImages; Normal adds none.
        /// </summary>
        private AppointmentImportance importance = AppointmentImportance.Normal;

        /// <summary>
        /// Gets or sets appointment importance.
        /// </summary>
        /// <remarks>
        /// Low and high important appointments will have different icons indicating their importance.
        /// Default icons should be set in the <see cref="CalendarControl.DefaultIcons"/>.
        /// </remarks>
        [DefaultValue(AppointmentImportance.Normal)]
        [Description("Determines importance of an appointment.")]
        [Category("Data")]
        public AppointmentImportance Importance
        {
            get { return importance; }
            set
            {
                if (importance == value) return;
                importance = value;
                Resync(false);
            }
        }

        private RecurrencePattern recurrence;

        /// <summary>
        /// Stored separately from the pattern; the RecurrenceState property ignores it and reports
        /// NoRecurring whenever recurrence is null.
        /// </summary>
        private RecurrenceState recurrenceState = RecurrenceState.Master;

        /// <summary>
        /// Assigns a pattern and state in one step without Resync. With a pattern, coll is taken
        /// from the pattern's master, so the entry reaches the same calendar as its master; without
        /// one it becomes detached.
        /// </summary>
        internal void init(RecurrencePattern newRecurrence, RecurrenceState newRecurrenceState)
        {
            recurrence = newRecurrence;
            recurrenceState = newRecurrenceState;
            if (recurrence != null)
                coll = recurrence.Master.coll;
            else
                coll = null;
        }

        #region Recurring

        /// <summary>
        /// Gets or sets whether an appointment is recurring or not. 
        /// </summary>
        [DefaultValue(false)]
        [Category("Recurrence")]
        [Description("Determines whether there is a recurrence pattern defined for a given appointment.")]
        public bool IsRecurring
        {
            get { return recurrence != null; }
            set
            {
                // Tests the raw field, not the property, so an entry built normally (field default
                // Master) may toggle recurrence, while one given another state through init always
                // throws here.
                if (recurrenceState != RecurrenceState.Master)
                    throw new InvalidOperationException();
                if (value != IsRecurring)
                {
                    // Turning recurrence on makes this entry the master of a new pattern, and
                    // Resync then regenerates it; turning it off drops the pattern and everything
                    // it held.
                    if (value)
                        recurrence = new RecurrencePattern(this);
                    else
                        recurrence = null;
                    this.Resync(true);
                }
            }
        }

        /// <summary>
        /// Gets recurrence pattern for the given appointment.
        /// </summary>
        [Description("Allows to set recurrence pattern rules.")]
        [Category("Recurrence")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RecurrencePattern Recurrence
        {
            get { return this.recurrence; }
        }


        /// <summary>
        /// Indicates whether the <see cref="Recurrence"/> property should be persisted.
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeRecurrence()
        {
            // Follows the designer ShouldSerialize naming convention, so the pattern is written
            // out only for its master and never for entries that share it.
            return this.RecurrenceState == RecurrenceState.Master;
        }

        /// <summary>
        /// Gets recurrence state for this appointment.
        /// </summary>
        [Browsable(false)]
        public RecurrenceState RecurrenceState
        {
            // Combines pattern presence with the stored state: any entry without a pattern reports
            // NoRecurring, whatever the field holds.
            get { return recurrence == null ? RecurrenceState.NoRecurring : recurrenceState; }
        }

        internal void Resync(bool recalc)
        {
            // The Master state is reported only when a pattern exists, so recurrence is never null
            // in this branch.
            if (this.RecurrenceState == RecurrenceState.Master)
            {
                // Any change to a master may alter its generated occurrences, so a full
                // recalculation is forced even for appearance-only edits, and the cached
                // occurrences are thrown away first.
                recalc = true;
                recurrence.clearOccurrencesCache();
                if (recurrence.Regenerate)
                    recurrence.generate(true);
            }
            // A detached entry still updates its own pattern above but tells no calendar.
            if (coll != null && coll.calendar != null)
                coll.calendar.Resync(recalc);
        }
        #endregion

        /// <summary>
        /// Only read through IsGhost here; nothing in this class assigns it.
        /// </summary>
        internal bool isGhost;

        /// <summary>Gets whether an appointment is a ghost one.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsGhost
        {
            get { return isGhost; }
        }

        internal Appointment Master
        {
            // An entry without a pattern is its own master; otherwise the pattern's master is
            // returned, which may be a different instance.
            get { return recurrence == null ? this : recurrence.Master; }
        }

        /// <summary>
        /// The exceptions collection is attached as well, so exception entries follow their master
        /// into the collection. AreExceptions is checked first, so a pattern without exceptions is
        /// left as it is.
        /// </summary>
        internal void attach(AppointmentCollection value)
        {
            coll = value;
            if (recurrence != null && recurrence.AreExceptions)
                recurrence.Exceptions.attach();
        }

        /// <summary>
        /// Mirrors attach: clearing coll makes the calendar-facing members return null or -1 and
        /// stops Resync from reaching the calendar.
        /// </summary>
        internal void detach()
        {
            coll = null;
            if (recurrence != null && recurrence.AreExceptions)
                recurrence.Exceptions.detach();
        }

        /// <summary>
        /// The owning collection and, through its calendar field, the calendar; set by attach or
        /// init and cleared by detach, init or Clone.
        /// </summary>
        internal AppointmentCollection coll;

        /// <summary>Compares two Appointment objects.</summary>
        /// <param name="other">The object to compare with the current Appointment object.</param>
        /// <returns>An integer that indicates whether the current Appointment object is earlier than, equal to, or later than another object.</returns>
        public int CompareTo(Appointment other)
        {
            // Ordering is by Start, then End, then Text compared case-insensitively in the current
            // culture. Two entries with the same start, ending at 10:00 and 11:00, sort by end;
            // with equal times, "arsenal" and "Arsenal" compare equal.
            if (other == null) throw new ArgumentNullException("other");

            int result;
            result = Start.CompareTo(other.Start);
            if (result != 0) return result;
            result = End.CompareTo(other.End);
            if (result != 0) return result;
            return string.Compare(Text, other.Text, true, System.Globalization.CultureInfo.CurrentCulture);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>Creates a clone of current object.</summary>
        /// <returns>An <see cref="Appointment"/> object.</returns>
        public virtual Appointment Clone()
        {
            // MemberwiseClone copies every field, so the clone shares reference values such as the
            // imageIndexes array, the Font and the Tag with the original.
            Appointment result = (Appointment)this.MemberwiseClone();
            // Clearing coll leaves the clone detached; it joins a calendar only when a collection
            // attaches it.
            result.coll = null;
            // With no pattern the clone reports NoRecurring and counts as its own Master, even if
            // the original was an occurrence or exception.
            result.recurrence = null;
            return result;
        }

        /// <summary>Makes a calendar show the range an appointment is located in.</summary>
        public void EnsureVisible()
        {
            if (coll == null || coll.calendar == null) throw new InvalidOperationException();
            // Uses the normalised bounds, so an all-day entry asks for its whole days to be shown,
            // not just its start time.
            coll.calendar.EnsureVisible(dateStart, dateStop, ResourceIndex);
        }

        /// <summary>Switches a calendar to appointment EditMode.</summary>
        public void Edit()
        {
            if (coll == null || coll.calendar == null) throw new InvalidOperationException();
            // Everything is unselected before this entry is selected, so this entry ends up as the
            // only selection when editing starts; the Selected setter raises the selection event
            // on the way.
            coll.calendar.Appointments.UnselectAll();
            this.Selected = true;
            coll.calendar.startEdit(this);
        }

        /// <summary>Moves an appointment to another time.</summary>
        /// <param name="newDateBegin">A new starting date and time.</param>
        /// <param name="newDateEnd">A new ending date and time.</param>
        /// <param name="newAllDay">An all-day value.</param>
        public void Move(DateTime newDateBegin, DateTime newDateEnd, bool newAllDay)
        {
            // Returns early when nothing differs, so a no-op move triggers no refresh.
            if (newDateBegin == this.Start && newDateEnd == this.End && newAllDay == this.AllDayEvent)
                return;

            // Writing the fields directly instead of the three setters results in a single
            // Resync(true) instead of up to three.
            start = newDateBegin;
            end = newDateEnd;
            allDayEvent = newAllDay;
            Resync(true);
        }

        internal DateTime dateStart
        {
            // All-day entries start at midnight of their start day, whatever time Start holds.
            get { return AllDayEvent ? this.Start.Date : this.Start; }
        }

        internal DateTime dateStop
        {
            // All-day entries end at midnight after End's day, so End is an inclusive last day:
            // Start and End both on day D give the range from D to D+1.
            get { return AllDayEvent ? (this.End.Date.AddDays(1)) : this.End; }
        }

        internal Period period
        {
            // Combines the normalised bounds with the raw resource index, not the visible one.
            get { return new Period(dateStart, dateStop, resourceIndex); }
        }

        /// <summary>Indicates the next linked appointment in a sequence.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Appointment NextLinked
        {
            get
            {
                // Needs both this entry's flag and a collection; the link always points at the
                // very next item in collection order.
                if (!LinkWithNext || coll == null)
                    return null;
                int index = coll.IndexOf(this);
                // The last item in the collection has no successor, so its flag leads nowhere and
                // null is returned.
                if (0 <= index && index < coll.Count - 1)
                    return coll[index + 1];
                return null;
            }
        }

        /// <summary>Indicates the previous linked appointment in a sequence.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Appointment PreviousLinked
        {
            get
            {
                if (coll == null) return null;
                int index = coll.IndexOf(this);
                // The link belongs to the previous item, so this entry's own LinkWithNext plays no
                // part here.
                if (index > 0 && coll[index - 1].LinkWithNext)
                    return coll[index - 1];
                return null;
            }
        }

        /// <summary>Enumerates all appointments that linked to given ones.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IEnumerable<Appointment> Linked
        {
            get
            {
                // Detached or recurring entries never form groups and yield only themselves.
                if (coll == null || RecurrenceState != RecurrenceState.NoRecurring)
                {
                    yield return this;
                    yield break;
                }

                int index = coll.IndexOf(this);
                int start = index;
                // Walks back while the preceding item links forward, then ahead while the current
                // item does. With A and B linked forward and C not, asking C yields A, B, C, and
                // asking D after C yields only D.
                while (start > 0 && coll[start - 1].LinkWithNext)
                    start--;

                int stop = index;
                while (stop < coll.Count - 1 && coll[stop].LinkWithNext)
                    stop++;

                // Items come out in collection order, this entry included, and a non-empty
                // sequence is always produced.
                for (int i = start; i <= stop; i++)
                    yield return coll[i];
            }
        }

        /// <summary>
        /// Positions within the calendar's default image list, not within the user's ImageList.
        /// </summary>
        private const int occurrenceImageIndex = 0;
        private const int exceptionImageIndex = 1;
        private const int highImportantImageIndex = 2;
        private const int lowImportantImageIndex = 3;
        private const int privateImageIndex = 4;

        internal IEnumerable<ImageInfo> GetImages()
        {
            // Reads coll.calendar without a null test, so the entry must be attached to a calendar
            // before its images are enumerated.
            RootCalendar calendar = coll.calendar;
            ImageList defaultList = calendar.GetDefaultImageList();

            // Icons come out in a fixed order: recurrence state, then importance, then privacy,
            // then the user's own images. Each default icon appears only if its flag is set in
            // DefaultIcons.
            switch (this.RecurrenceState)
            {
                // A master or non-recurring entry gets no recurrence icon; only occurrences and
                // exceptions do.
                case PrivoTra.Calendars.RecurrenceState.Occurrence:
                    if ((calendar.DefaultIcons & DefaultAppointmentIcons.Occurrence) != 0)
                        yield return new ImageInfo(defaultList, occurrenceImageIndex);
                    break;
                case PrivoTra.Calendars.RecurrenceState.Exception:
                    if ((calendar.DefaultIcons & DefaultAppointmentIcons.Exception) != 0)
                        yield return new ImageInfo(defaultList, exceptionImageIndex);
                    break;
            }

            switch (this.Importance)
            {
                case AppointmentImportance.Low:
                    if ((calendar.DefaultIcons & DefaultAppointmentIcons.LowImportant) != 0)
                        yield return new ImageInfo(defaultList, lowImportantImageIndex);
                    break;
                case AppointmentImportance.High:
                    if ((calendar.DefaultIcons & DefaultAppointmentIcons.HighImportant) != 0)
                        yield return new ImageInfo(defaultList, highImportantImageIndex);
                    break;
            }

            if (this.Private && (calendar.DefaultIcons & DefaultAppointmentIcons.Private) != 0)
                yield return new ImageInfo(defaultList, privateImageIndex);

            // User indexes are resolved against the calendar's ImageList, which may differ from
            // the default list used above.
            if (this.ImageIndexes != null)
                foreach (int imgIndex in this.ImageIndexes)
                    yield return new ImageInfo(calendar.ImageList, imgIndex);
        }

        #region Designer support

        internal class Converter : ExpandableObjectConverter
        {
            /// <summary>
            /// Must match the public four-argument constructor exactly, or GetConstructor returns
            /// null.
            /// </summary>
            private static readonly Type[] constructorParameters = new Type[] { typeof(DateTime), typeof(DateTime), typeof(bool), typeof(int) };

            public override bool CanConvertTo(ITypeDescriptorContext ctx, Type t)
            {
                // Announcing InstanceDescriptor support makes the designer write the entry as a
                // constructor call instead of a property-by-property assignment.
                if (t == typeof(InstanceDescriptor))
                    return true;
                return base.CanConvertTo(ctx, t);
            }

            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                if (destinationType == typeof(InstanceDescriptor))
                {
                    Appointment appointment = (Appointment)value;
                    // Start, End, AllDayEvent and ResourceIndex are hidden from designer
                    // serialization, so these constructor arguments are the only place their
                    // values are saved.
                    object[] arguments = new object[] { appointment.Start, appointment.End, appointment.AllDayEvent, appointment.ResourceIndex };
                    ConstructorInfo constructor = typeof(Appointment).GetConstructor(constructorParameters);
                    // Passing false marks the description as incomplete, so the designer still
                    // writes the remaining serializable properties, such as Text and colours, as
                    // separate assignments.
                    return new InstanceDescriptor(constructor, arguments, false);
                }
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }

        #endregion

        #region ICS export

        /// <summary>
        /// A shared zero-length array; being empty, it cannot be changed through its elements.
        /// </summary>
        public static readonly Appointment[] EmptyArray = new Appointment[0];

        protected internal virtual void WriteIcs(TextWriter ics)
        {
            // Every event is wrapped in its own BEGIN/END pair, with subclasses supplying the body
            // through WriteIcsProperties; no calendar-level header is written here.
            if (ics == null) throw new ArgumentNullException("ics");
            ics.WriteLine("BEGIN:VEVENT");
            WriteIcsProperties(ics);
            ics.WriteLine("END:VEVENT");
        }

        private static string replaceIcs(string s)
        {
            // Backslashes, semicolons and commas get a backslash, and each line break becomes the
            // two characters backslash and n, the iCalendar text escapes, so a multi-line text
            // keeps its breaks inside one property value. Null gives an empty value.
            if (s == null) return "";
            return s.Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "\\n");
        }

        /// <summary>
        /// Outputs appointment's properties in iCalendar format.
        /// </summary>
        /// <param name="ics"></param>
        protected virtual void WriteIcsProperties(TextWriter ics)
        {

            Resource resource = this.Resource;
            // The organizer comes from the assigned resource; an entry with no resource or an
            // empty organizer gets no ORGANIZER line.
            if (resource != null && !string.IsNullOrEmpty(resource.Organizer))
            {
                ics.Write("ORGANIZER:");
                ics.WriteLine(resource.Organizer);
            }

            if (AllDayEvent)
            {
                // All-day entries write whole days: DTSTART on Start's date and an exclusive DTEND
                // on the day after End's date, so End's day is included, matching dateStop.
                ics.WriteLine("DTSTART;VALUE=DATE:{0:yyyyMMdd}", dateStart);
                ics.WriteLine("DTEND;VALUE=DATE:{0:yyyyMMdd}", dateStop);
            }
            else
            {
                // Timed entries write Start and End as given, with no zone suffix; the quoted 'T'
                // keeps the separator from being read as a format character.
                ics.WriteLine("DTSTART:{0:yyyyMMdd'T'HHmmss}", Start);
                ics.WriteLine("DTEND:{0:yyyyMMdd'T'HHmmss}", End);
            }

            // Busy is judged by the busy marker colour: Color.Empty or white means free, any other
            // colour means busy. Comparing ToArgb values makes a named White and an equal ARGB
            // white both count as white.
            bool opaque = !this.BusyColor.IsEmpty && this.BusyColor.ToArgb() != Color.White.ToArgb();

            if (!opaque)
                ics.WriteLine("TRANSP:TRANSPARENT");
            else
                ics.WriteLine("TRANSP:OPAQUE");

            // SUMMARY is written even when Text is empty, giving an empty value; DESCRIPTION below
            // appears only when a tooltip is set.
            ics.Write("SUMMARY:");
            ics.WriteLine(replaceIcs(Text));

            if (!string.IsNullOrEmpty(ToolTip))
            {
                ics.Write("DESCRIPTION:");
                ics.WriteLine(replaceIcs(ToolTip));
            }
        }
        #endregion
    }
#endregion
}

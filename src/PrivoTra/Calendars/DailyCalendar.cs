/*
 * A Windows Forms day view that shows a grid of columns, one for each pair of day and visible
 * resource. The grid starts at FirstDate/FirstResource, and the columns are numbered by GetColumn.
 * Hour rows start at FirstHour and are anchored to the bottom, with an all-day band above them.
 * Every screen rectangle is cut from GetRegionRectangle through getColumnsRectangle, so
 * hit-testing and painting share one layout. The appointment lists and their side-by-side slots
 * are built lazily by initHoursDays/itemsInit. OnResync(true) clears them so the next paint or
 * hit-test rebuilds them. The horizontal scroll value counts columns since MinDate, and the
 * vertical value counts seconds after FirstHourOfDay. Printing saves the view, pages through
 * columns, and restores the view afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PrivoTra.Core;
using PrivoTra.Calendars.Design;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace PrivoTra.Calendars {
	/// <summary>
	/// Represents a day calendar.
	/// </summary>
	[ToolboxItem(true), ComVisible(true), Guid("AFFCA82A-4BDD-4f48-A03D-60A35A15018C"), Designer(typeof(BaseCalendarDesigner), typeof(IDesigner))]
	public class DailyCalendar : BaseCalendar {
					/// <summary>
					/// Width of the busy marker at the left of an appointment.
					/// </summary>
					public const int MarkerWidth = 6;

					/// <summary>
					/// The public constructor creates a stand-alone calendar by passing a null root
					/// to the internal constructor.
					/// </summary>
					public DailyCalendar() : this(null) { }
					/// <summary>
					/// Passes the root and two true flags to the base class, then gives the control
					/// a default size of 150 by 200 pixels.
					/// </summary>
					internal DailyCalendar(RootCalendar root) : base(root, true, true) { Size = new Size(150, 200); }

					/// <summary>
					/// A selection counts as all-day when both ends fall exactly on the logical day
					/// boundary. For example, with FirstHourOfDay 6:00, a selection from Monday
					/// 6:00 to Tuesday 6:00 qualifies.
					/// </summary>
					internal override bool IsSelectedAllDay(DateTime from, DateTime to) {
						return from.TimeOfDay == FirstHourOfDay && to.TimeOfDay == FirstHourOfDay;
					}

					/// <summary>
					/// Clicks from the hours label carry a date of DateTime.MinValue plus a time,
					/// and only those keep the current resolutions. Clicks that carry a real date
					/// disable resolutions while the base handler runs.
					/// </summary>
					protected override void OnDateTimeClick(DateTimeClickEventArgs args) {
						HoursResolutions oldHr = AvailableResolutions;
						try {
							if (args.DateTime.Date != DateTime.MinValue)
								AvailableResolutions = HoursResolutions.None;
							base.OnDateTimeClick(args);
						} finally {
							// Restored in finally, so the original resolutions come back even if
							// the base handler or an event subscriber throws.
							AvailableResolutions = oldHr;
						}
					}

					#region Properties

					#region Hours Label Color

					/// <summary>
					/// Both hour-bar colours start equal, so the bar is drawn flat until a distinct
					/// second colour is set.
					/// </summary>
					Color hoursLabelColor = SystemColors.Control;
					/// <summary>
					/// Gets or sets a color of an hour bar.
					/// </summary>
					/// <remarks>
					/// It is a color of the left part of a control containing hours labels. 
					/// </remarks>
					[Category("Colors"), DefaultValue(typeof(Color), "Control"), Description("A color of an hour bar")]
					public Color HoursLabelColor {
						get { return hoursLabelColor; }
						set {
							if (hoursLabelColor == value)
								return;
							// When the two colours were equal, the second one follows the first. A
							// flat fill therefore stays flat instead of turning into a gradient
							// towards the old colour.
							if (hoursLabelColor == hoursLabelColorSecond)
								hoursLabelColorSecond = value;
							hoursLabelColor = value;
							Invalidate();
						}
					}

					Color hoursLabelColorSecond = SystemColors.Control;
					/// <summary>
					/// Gets or sets a second color for an hour bar used for a linear gradient.
					/// </summary>
					[Category("Colors"), Description("Second color for an hour bar used for a linear gradient")]
					public Color HoursLabelColorSecond {
						get { return hoursLabelColorSecond; }
						set {
							if (hoursLabelColorSecond == value)
								return;
							hoursLabelColorSecond = value;
							Invalidate();
						}
					}

					/// <summary>
					/// Indicates whether the HoursLabelColorSecond property should be persisted.
					/// </summary>
					/// <returns>true if the property should be persisted; otherwise, false.</returns>
					public bool ShouldSerializeHoursLabelColorSecond() {
						// The second colour is persisted only when it differs from the first,
						// because otherwise the first setter already reproduces it.
						return hoursLabelColor != hoursLabelColorSecond;
					}

					#endregion
					#region Days Label Color

					Color daysLabelColor = SystemColors.Control;
					/// <summary>
					/// Gets or sets a day label color.
					/// </summary>
					/// <remarks>
					/// It is a color of an upper label part containing days labels. 
					/// </remarks>
					[Category("Colors"), DefaultValue(typeof(Color), "Control"), Description("Day label color")]
					public Color DaysLabelColor {
						get { return daysLabelColor; }
						set {
							if (daysLabelColor == value)
								return;
							// Same follow rule as the hour bar: an equal second colour moves with
							// the first, so the day label stays flat.
							if (daysLabelColor == daysLabelColorSecond)
								daysLabelColorSecond = value;
							daysLabelColor = value;
							Invalidate();
						}
					}

					Color daysLabelColorSecond = SystemColors.Control;
					/// <summary>
					/// Gets or sets a second color for a day label property used for linear gradient.
					/// </summary>
					[Category("Colors"), Description("Second color for a day label property used for linear gradient")]
					public Color DaysLabelColorSecond {
						get { return daysLabelColorSecond; }
						set {
							if (daysLabelColorSecond == value)
								return;
							daysLabelColorSecond = value;
							Invalidate();
						}
					}

					/// <summary>
					/// Indicates whether the DaysLabelColorSecond property should be persisted.
					/// </summary>
					/// <returns>true if the property should be persisted; otherwise, false.</returns>
					public bool ShouldSerializeDaysLabelColorSecond() {
						// Persisted only when the label is really a gradient.
						return daysLabelColor != daysLabelColorSecond;
					}

					#endregion
					#region Resources Label Color

					Color resourcesLabelColor = SystemColors.Control;

					/// <summary>
					/// Gets or sets a resource label color.
					/// </summary>
					/// <remarks>
					/// It is a color of a portion of the control containing resource labels.
					/// </remarks>
					[Category("Colors"), DefaultValue(typeof(Color), "Control"), Description("Resource label color")]
					public Color ResourcesLabelColor {
						get { return resourcesLabelColor; }
						set {
							if (resourcesLabelColor == value)
								return;
							// Same follow rule as the other label colours, applied to the resource
							// strip.
							if (resourcesLabelColor == resourcesLabelColorSecond)
								resourcesLabelColorSecond = value;
							resourcesLabelColor = value;
							Invalidate();
						}
					}

					Color resourcesLabelColorSecond = SystemColors.Control;
					/// <summary>
					/// Gets or sets a second color for a resource label property used for linear gradient.
					/// </summary>
					[Category("Colors"), Description("Second color for a resource label property used for linear gradient")]
					public Color ResourcesLabelColorSecond {
						get { return resourcesLabelColorSecond; }
						set {
							if (resourcesLabelColorSecond == value)
								return;
							resourcesLabelColorSecond = value;
							Invalidate();
						}
					}

					/// <summary>
					/// Indicates whether the ResourcesLabelColorSecond property should be persisted.
					/// </summary>
					/// <returns>true if the property should be persisted; otherwise, false.</returns>
					public bool ShouldSerializeResourcesLabelColorSecond() {
						// Persisted only when the resource strip is really a gradient.
						return resourcesLabelColor != resourcesLabelColorSecond;
					}

					#endregion
					#region Days Workspace Color

					Color daysWorkspaceColor = SystemColors.ControlDark;
					/// <summary>
					/// Gets or sets a background color for a day located it an upper portion of calendar, over the hours.
					/// </summary>
					[Category("Colors"), DefaultValue(typeof(Color), "ControlDark"), Description("Background color for a day located it an upper portion of a calendar, over the hours.")]
					public Color DaysWorkspaceColor {
						get { return daysWorkspaceColor; }
						set {
							if (daysWorkspaceColor == value)
								return;
							// The second workspace colour follows the first while they are equal.
							if (daysWorkspaceColor == daysWorkspaceColorSecond)
								daysWorkspaceColorSecond = value;
							daysWorkspaceColor = value;
							Invalidate();
						}
					}

					Color daysWorkspaceColorSecond = SystemColors.ControlDark;
					/// <summary>
					/// Gets or sets a second color for a day property used for a linear gradient.
					/// </summary>
					[Category("Colors"), Description("Second color for a day property used for a linear gradient")]
					public Color DaysWorkspaceColorSecond {
						get { return daysWorkspaceColorSecond; }
						set {
							if (daysWorkspaceColorSecond == value)
								return;
							daysWorkspaceColorSecond = value;
							Invalidate();
						}
					}

					/// <summary>
					/// Indicates whether the DaysWorkspaceColorSecond property should be persisted.
					/// </summary>
					/// <returns>true if the property should be persisted; otherwise, false.</returns>
					public bool ShouldSerializeDaysWorkspaceColorSecond() {
						// Persisted only when the all-day band background is a gradient.
						return daysWorkspaceColor != daysWorkspaceColorSecond;
					}

					#endregion
					#region Selected Day color

					/// <summary>
					/// This colour is used to fill an all-day cell whose whole logical day is
					/// selected for the selected resource.
					/// </summary>
					Color selectedDayColor = SystemColors.Window;
					/// <summary>
					/// Gets or sets a selected day color.
					/// </summary>
					[Category("Colors"), DefaultValue(typeof(Color), "Window"), Description("Selected day color")]
					public Color SelectedDayColor {
						get { return selectedDayColor; }
						set {
							if (selectedDayColor == value)
								return;
							selectedDayColor = value;
							Invalidate();
						}
					}
					#endregion
					#region VisibleDays|Columns
					[Obsolete("You should use VisibleColumnsChanged event."), Browsable(false)]
					public event EventHandler VisibleDaysChanged {
						// The obsolete event only forwards subscriptions to VisibleColumnsChanged,
						// so both names reach the same handlers.
						add { VisibleColumnsChanged += value; }
						remove { VisibleColumnsChanged -= value; }
					}
					/// <summary>
					/// An event raised, after a VisibleColumns property is changed.
					/// </summary>
					[Category("Property Changed"), Description("An event raised, after a VisibleColumns property is changed")]
					public event EventHandler VisibleColumnsChanged;
					/// <summary>
					/// A method raising VisibleColumnsChanged event. You may override it.
					/// </summary>
					/// <param name="args">An argument passed after event.</param>
					protected virtual void OnVisibleColumnsChanged(EventArgs args) {
						if (VisibleColumnsChanged != null)
							VisibleColumnsChanged(this, args);
					}


					/// <summary>
					/// Counts day-resource columns, not days. With three visible resources, a value
					/// of 6 shows two days.
					/// </summary>
					int visibleColumns = 1;
					[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Obsolete("You should use VisibleColumns property."), Browsable(false)]
					public int VisibleDays { get { return VisibleColumns; } set { VisibleColumns = value; } }
					/// <summary>
					/// A number of columns displayed simultaneously in a calendar.Introduced to replace a VisibleDays property
					/// </summary>
					[Category("Behavior"), Description("A number of columns displayed simultaneously in a calendar."), DefaultValue(1)]
					public int VisibleColumns {
						get { return visibleColumns; }
						set {
							if (visibleColumns == value)
								return;
							// Zero or negative column counts are rejected, because
							// getColumnsRectangle divides the width by this value.
							if (value < 1)
								throw new ArgumentUnexpectedValueException("value");
							visibleColumns = value;
							// Handlers see the new count before the appointment lists are rebuilt
							// and before the scroll bars are reset.
							OnVisibleColumnsChanged(EventArgs.Empty);
							Resync(true);
							initScrollBars();
						}
					}
					#endregion
					#region First Hour

					/// <summary>
					/// By default, the top visible hour row is 7:00.
					/// </summary>
					System.TimeSpan firstHour = System.TimeSpan.FromHours(7);
					/// <summary>
					/// An event raized after the FirstHour property change.
					/// </summary>
					[Category("Property Changed"), Description("An event raized after the FirstHour property change")]
					public event EventHandler FirstHourChanged;
					/// <summary>
					/// A method raising an FirstHourChanged event.
					/// </summary>
					/// <param name="args">An argument passed after event.</param>
					protected virtual void OnFirstHourChanged(EventArgs args) {
						if (FirstHourChanged != null)
							FirstHourChanged(this, args);
					}

					/// <summary>
					/// Gets or sets an hour displayed as the first (first from the top).
					/// </summary>
					[Category("Data"), DefaultValue(typeof(TimeSpan), "7:00"), Description("An hour displayed as the first (first from the top).")]
					public System.TimeSpan FirstHour {
						get { return firstHour; }
						set {
							// Whole days are removed first. For example, 1.03:00 becomes 3:00, so
							// the value is always a time within one day before rounding.
							if (value.TotalDays >= 1)
								value -= System.TimeSpan.FromDays((int)value.TotalDays);
							// The value is passed through round with false, and only the rounded
							// value is compared and stored.
							value = round(value, false);

							if (firstHour == value)
								return;
							// If the open editor refuses to close, the change is dropped without
							// any exception.
							if (!CloseEditor(false))
								return;

							firstHour = value;
							OnFirstHourChanged(EventArgs.Empty);
							// initScrollBars may clamp FirstHour again through this same setter
							// when the visible hours would run past the end of the logical day.
							// Here Resync(false) only repaints and keeps the cached appointment
							// layout.
							initScrollBars();
							Resync(false);
							Invalidate();
						}
					}

					System.TimeSpan firstHourOfDay = TimeSpan.Zero;
					/// <summary>
					/// Gets of sets and hou the day begins.
					/// </summary>
					[Category("Data"), DefaultValue(typeof(TimeSpan), "0:00"), Description("Gets of sets and hou the day begins.")]
					public TimeSpan FirstHourOfDay {
						get { return firstHourOfDay; }
						set {
							if (firstHourOfDay == value)
								return;
							// Must lie in [0, one day). The value shifts every day-splitting
							// calculation, such as GetHourRectangle, calcFirstLastColumns and
							// EnsureVisible.
							if (value < TimeSpan.Zero || value >= OneDay)
								throw new ArgumentUnexpectedValueException("value");
							if (!CloseEditor(false))
								return;

							firstHourOfDay = value;
							// Resync(true) is needed because changing where a day begins changes
							// which column each timed appointment falls in.
							Resync(true);
							initScrollBars();
						}
					}
					#endregion
					#region TextAlign
					ContentAlignment textAlign = System.Drawing.ContentAlignment.TopLeft;
					/// <summary>
					/// Gets or sets the alignment of text in the appointment box.
					/// </summary>
					[Category("Appearance"), DefaultValue(ContentAlignment.TopLeft), Description("Gets or sets the alignment of text in the appointment box.")]
					public System.Drawing.ContentAlignment TextAlign {
						get { return textAlign; }
						set {
							if (textAlign == value)
								return;
							textAlign = value;
							Invalidate();
						}
					}

					ContentAlignment textAllDayAlign = System.Drawing.ContentAlignment.MiddleCenter;
					/// <summary>
					/// Gets or sets the alignment of text in an all-day appointment box.
					/// </summary>
					[Category("Appearance"), DefaultValue(ContentAlignment.MiddleCenter), Description("Gets or sets the alignment of text in an all-day appointment box.")]
					public System.Drawing.ContentAlignment TextAllDayAlign {
						get { return textAllDayAlign; }
						set {
							if (textAllDayAlign == value)
								return;
							textAllDayAlign = value;
							Invalidate();
						}
					}

					ContentAlignment textHeaderAlign = System.Drawing.ContentAlignment.MiddleCenter;
					/// <summary>
					/// Gets or sets the alignment of text in resources and days label boxes.
					/// </summary>
					[Category("Appearance"), DefaultValue(ContentAlignment.MiddleCenter), Description("Gets or sets the alignment of text in resources and days label boxes.")]
					public System.Drawing.ContentAlignment TextHeaderAlign {
						get { return textHeaderAlign; }
						set {
							if (textHeaderAlign == value)
								return;
							textHeaderAlign = value;
							Invalidate();
						}
					}
					#endregion
					#region AllowDateChange

					bool allowDateChange = true;
					/// <summary>
					/// Allows for changing a current date while a control is being used.
					/// </summary>
					[Category("Behavior"), DefaultValue(true), Description("Allows for changing a current date while a control is being used.")]
					public bool AllowDateChange {
						get { return allowDateChange; }
						set {
							if (allowDateChange == value)
								return;
							allowDateChange = value;
							// The vertical bit is kept as it is. The horizontal scroll bar is
							// shown only when the date may be changed.
							ScrollBars = (ScrollBars & ScrollBars.Vertical) | (allowDateChange ? ScrollBars.Horizontal : ScrollBars.None);
						}
					}

					#endregion
					#region AllDayVisible

					bool allDayVisible = true;
					/// <summary>
					/// Display a rectangle containing all-day appointments in an upper portion of a control.
					/// </summary>
					[Category("Appearance"), DefaultValue(true), Description("Display a rectangle containing all-day appointments in an upper portion of a control.")]
					public bool AllDayVisible {
						get { return allDayVisible; }
						set {
							if (allDayVisible == value)
								return;
							// initHoursDays sends all-day appointments to the hours list when the
							// band is hidden, so the lists must be rebuilt.
							allDayVisible = value;
							Resync(true);
						}
					}

					#endregion
					#region ShowFullDay
					/// <summary>
					/// When true, horizontal scrolling snaps to resource 0 and steps a whole day at
					/// a time, and EnsureVisible brings a date's full set of resources into view.
					/// </summary>
					bool showFullDay;

					/// <summary>
					/// Forces displaying a day on a calendar starting always at the first resource. 
					/// </summary>
					[Category("Appearance"), DefaultValue(false), Description("Forces displaying a day on a calendar starting always at the first resource.")]
					public bool ShowFullDay {
						get {
							return showFullDay;
						}
						set {
							if (showFullDay == value)
								return;
							showFullDay = value;
							initScrollBars();
						}
					}
					#endregion
					private ImageTextAlign imageAlign = ImageTextAlign.Left;
					#region ImageAlign

					/// <summary>
					/// Determines a portion of an appointment rectangle to draw images in.
					/// </summary>
					[Category("Appearance"), DefaultValue(ImageTextAlign.Left), Description("Determines a portion of an appointment rectangle to draw images in.")]
					public ImageTextAlign ImageAlign {
						get { return imageAlign; }
						set {
							// There is no equality check here, so every assignment repaints.
							imageAlign = value;
							Invalidate();
						}
					}
					#endregion
					#region FirstDate & FirstResource
					DateTime firstDate = DateTime.Today;
					/// <summary>
					/// Date displayed in a calendar. If it is more than one day, the first displayed day.
					/// </summary>
					[Category("Data"), Description("Date displayed in a calendar. If it is more than one day, the first displayed day.")]
					public System.DateTime FirstDate {
						get { return firstDate; }
						set {
							if (firstDate == value)
								return;
							// Only midnight values are accepted, because GetColumn counts whole
							// days from FirstDate.
							if (value.TimeOfDay != System.TimeSpan.Zero)
								throw new ArgumentException(Properties.Resources.ExPartTimeNotAllowed, "value");
							if (!CloseEditor(false))
								return;

							firstDate = value.Date;
							// The appointment lists are rebuilt before FirstDateChanged is raised,
							// so handlers see the new layout. Scroll bars are reset last.
							Resync(true);
							OnFirstDateChanged(EventArgs.Empty);
							initScrollBars();
						}
					}
					/// <summary>
					/// Indicates whether the FirstDate property should be persisted.
					/// </summary>
					/// <returns>true if the property should be persisted; otherwise, false.</returns>
					public bool ShouldSerializeFirstDate() {
						// Today is the default, so the value is persisted only when another date
						// is shown.
						return FirstDate != DateTime.Today;
					}
					/// <summary>
					/// Resets the FirstDate property to its default value.
					/// </summary>
					public void ResetFirstDate() {
						// Goes through the setter, so the editor-closing check and the resync
						// still apply.
						FirstDate = DateTime.Today;
					}
					int firstResource;
					/// <summary>
					/// Resource displayed in a calendar. If it is more than one day and resource, the first displayed from the left.
					/// </summary>
					[Category("Data"), DefaultValue(0), Description("Resource displayed in a calendar. If it is more than one day and resource, the first displayed from the left.")]
					public int FirstResource {
						get { return firstResource; }
						set {
							// The range check comes before the equality check. A value outside [0,
							// ResVisibleCount) throws even if it equals the stored one.
							if (value < 0 || value >= ResVisibleCount)
								throw new ArgumentOutOfRangeException("value");
							if (firstResource == value)
								return;
							if (!CloseEditor(false))
								return;
							firstResource = value;
							Resync(true);
							initScrollBars();
						}
					}
					#endregion
					#region Date Label Format
					/// <summary>
					/// A composite format string that receives the date as argument 0.
					/// paintDaysLabel shows a resource message when the format is invalid.
					/// </summary>
					string dateLabelFormat = "{0:m}";
					/// <summary>
					/// Day display format in the upper portion of a calendar
					/// </summary>
					[Category("Appearance"), Localizable(true), DefaultValue("{0:m}"), Description("Day display format in the upper portion of a calendar")]
					public string DateLabelFormat {
						get { return dateLabelFormat; }
						set {
							if (dateLabelFormat == value)
								return;
							dateLabelFormat = value;
							Invalidate();
						}
					}

					#endregion

					/// <summary>
					/// The delegate type lets OnHorizontalScroll queue setFirst through
					/// BeginInvoke.
					/// </summary>
					private delegate void setFirstHandler(DateTime dt, int resIdx, bool withScroll);

					/// <summary>
					/// Sets date and resource together by writing the fields directly. This causes
					/// a single resync and skips the per-property range checks that the caller is
					/// responsible for.
					/// </summary>
					private void setFirst(DateTime dt, int r, bool withScrollbars) {
						if (FirstDate == dt && FirstResource == r)
							return;
						if (!CloseEditor(false))
							return;

						firstResource = r;
						firstDate = dt;
						Resync(true);
						OnFirstDateChanged(EventArgs.Empty);
						// The scroll handler passes false, so the scroll bar is not rebuilt under
						// the user's drag.
						if (withScrollbars)
							initScrollBars();
					}

					#region VisibleFirstDateTime and VisibleTimeSpan
					internal override DateTime VisibleFirstDateTime {
						get { return FirstDate; }
						// Any time part is dropped so that the FirstDate setter accepts the value.
						set { FirstDate = value.Date; }
					}
					internal override TimeSpan VisibleTimeSpan {
						// Whole days are derived by integer division of columns by resources, with
						// at least 1. For example, 7 columns and 3 resources give 2 days.
						get { return System.TimeSpan.FromDays(Math.Max(VisibleColumns / ResVisibleCount, 1)); }
						// The reverse mapping: 2 days with 3 resources sets 6 columns.
						set { VisibleColumns = ((int)value.TotalDays) * ResVisibleCount; }
					}
					#endregion
					internal override bool allowResolution(HoursResolutions hr) {
						// Relies on enum order, coarsest first: only the resolutions finer than a
						// day, which this view paints as rows of hours, are offered.
						return hr > HoursResolutions.OneDay;
					}
					protected override void OnHoursResolutionChanged(EventArgs args) {
						base.OnHoursResolutionChanged(args);
						// Reassigning the same value makes the setter round it again for the new
						// resolution and refresh the scroll bars.
						FirstHour = FirstHour;
					}
					#region MinDayWidth
					[DefaultValue(0), Category("Behavior"), Description("Denotes a minimum witdth of a day. After it is reached, the number of days in a calendar is decreased."), Obsolete("Functionality is not supported")]
					public int MinDayWidth { get { return 0; } set { } }
					#endregion
					#region ResourceImageAlign
					ImageHAlign resourceImageAlign = ImageHAlign.Left;
					/// <summary>
					/// Determines a portion of a resource rectangle to draw images in.
					/// </summary>
					[DefaultValue(ImageHAlign.Left), Category("Appearance"), Description("Determines a portion of a resource rectangle to draw images in.")]
					public ImageHAlign ResourceImageAlign {
						get { return resourceImageAlign; }
						set {
							resourceImageAlign = value;
							Invalidate();
						}
					}
					#endregion
					#endregion
				#region Sizes
				/// <summary>
				/// Updated on every paint by measures. Until the first paint it stays at 20.
				/// </summary>
				int labelHeight = 20;
				/// <summary>
				/// A resource header row is shown whenever the Resources collection is not empty.
				/// </summary>
				private bool isResourceBar { get { return Resources.Count > 0; } }
				/// <summary>
				/// Counts how many hour rows fit below the headers and the all-day band. For
				/// example: height 400, minus a 20 px day label, a 20 px resource label, 2 all-day
				/// rows of 21 px and a 17 px scroll bar, leaves 301 px, and 301/19 gives 15 rows.
				/// The count is capped at the number of cells in a day and is never negative.
				/// </summary>
				private int hourItemCount {
					get {
						int hhh = InternalHeight;
						hhh -= labelHeight;
						if(isResourceBar)
							hhh -= labelHeight;
						if(AllDayVisible)
							hhh -= Math.Max(DayTaskCount, 1)*dayTaskHeight;
						hhh -= HorizontalScrollBarHeight;
						int itemCount = hhh/hourTaskHeight;
						int dayItemCount = (int)CalendarTools.Div(OneDay, CellTimeSpan, true);
						return Math.Max(0, Math.Min(itemCount, dayItemCount));
					}
				}
				/// <summary>
				/// Fixed pixel heights of one all-day row and one hour row. All vertical arithmetic
				/// depends on them.
				/// </summary>
				const int dayTaskHeight = 21, hourTaskHeight = 19;

				#region HoursLabelWidth

				int hoursLabelWidth = 0;
				/// <summary>
				/// Determines width of hours label in a left part of a control.
				/// </summary>
				[Category("Appearance"), DefaultValue(0), Description("Determines width of hours label in a left part of a control.")]
				public int HoursLabelWidth {
					get { return hoursLabelWidth; }
					set {
						// There is no equality check. Resync(false) repaints without rebuilding
						// the appointment lists.
						hoursLabelWidth = value;
						Resync(false);
					}
				}
				private int getHoursLabelWidth() {
					// A value of 0 means automatic: 65 px in Second resolution, which needs room
					// for minute:second labels, and 50 px otherwise.
					if (hoursLabelWidth != 0) return hoursLabelWidth;
					return HoursResolution == HoursResolutions.Second ? 65 : 50;
				}
				#endregion
				#region VisibleHours

				/// <summary>
				/// Gets a time span of a portion displayed in the hours part of a control.
				/// </summary>
				[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
				public System.TimeSpan VisibleHours { get { return CalendarTools.Mul(CellTimeSpan, hourItemCount); } }
				#endregion
				#region DaysLabelHeight

				/// <summary>
				/// 0 means the height is measured from the font in measures. Any other value fixes
				/// the header height and allows wrapped label text.
				/// </summary>
				int daysLabelHeight = 0;
				/// <summary>
				/// Gets or sets the height of a label containing a date in a list header.
				/// </summary>
				[Category("Behavior"), DefaultValue(0), Description("Determines height of a label containing a date in a list header.")]
				public int DaysLabelHeight {
					get { return daysLabelHeight; }
					set {
						daysLabelHeight = value;
						Invalidate();
					}
				}

				/// <summary>
				/// The width of the drawable area without the vertical scroll bar.
				/// </summary>
				int clientWidth { get { return InternalWidth - VerticalScrollBarWidth; } }

				/// <summary>
				/// Gets a rectangle describing a region in a control in the daily calendar.
				/// </summary>
				/// <param name="region">A region which rectangle is to be get.</param>
				/// <returns>A rectangle.</returns>
				public Rectangle GetRegionRectangle(Regions region) {
					// The hours label spans the full height on the left. The day label sits in the
					// top strip, with the resource label below it when resources exist. The hours
					// workspace is anchored to the bottom, with a height of rows × 19. The all-day
					// band takes whatever is left between the headers and the hours.
					switch (region) {
						case Regions.HoursLabel:
							return new Rectangle(Point.Empty, new Size(getHoursLabelWidth(), InternalHeight - HorizontalScrollBarHeight));
						case Regions.DaysLabel:
							return new Rectangle(getHoursLabelWidth(), 0, Math.Max(0, clientWidth - getHoursLabelWidth()), labelHeight);
						case Regions.ResourcesLabel:
							if (!isResourceBar) return Rectangle.Empty;
							return new Rectangle(getHoursLabelWidth(), labelHeight, Math.Max(0, clientWidth - getHoursLabelWidth()), labelHeight);
						case Regions.HoursWorkspace: {
								int h = hourItemCount * hourTaskHeight;
								return new Rectangle(new Point(getHoursLabelWidth(), InternalHeight - h - HorizontalScrollBarHeight), new Size(Math.Max(0, clientWidth - getHoursLabelWidth()), h));
							}
						case Regions.DaysWorkspace:
							if (!AllDayVisible) return Rectangle.Empty;
							return getDaysWorkspaceRt();
						default:
							// Any other enum value throws, so every new region has to be added
							// here.
							throw new ArgumentUnexpectedValueException("region");
					}
				}

				/// <summary>
				/// Also used when the band is hidden: paintDaysWorkspace still fills its
				/// background. The leftover pixels from the integer row count therefore always land
				/// in this band.
				/// </summary>
				private Rectangle getDaysWorkspaceRt() {
					int h = hourItemCount * hourTaskHeight;
					int rh = isResourceBar ? labelHeight : 0;
					return new Rectangle(getHoursLabelWidth(), labelHeight + rh, Math.Max(0, clientWidth - getHoursLabelWidth()), Math.Max(0, InternalHeight - h - rh - labelHeight - HorizontalScrollBarHeight));
				}
				#endregion
				#region GetHourRectangle & GetHourTopPoint

				/// <summary>
				/// Gets a rectangle corresponding to the specified hour.
				/// </summary>
				/// <param name="hour">A hour which is the rectangle to be get.</param>
				/// <param name="inner">Determines whether unvisible hour should be count.</param>
				/// <param name="roundToRes">Rounds hour depending on resolution.</param>
				/// <returns>A rectangle.</returns>
				[Obsolete("You should use GetHourRectangle method without last third parameter.")]
				public Rectangle GetHourRectangle(System.TimeSpan hour, bool inner, bool roundToRes) { return GetHourRectangle(hour, inner); }

				/// <summary>
				/// Gets a rectangle corresponding to the specified hour.
				/// </summary>
				/// <param name="hour">A hour which is the rectangle to be get.</param>
				/// <param name="inner">Determines whether unvisible hour should be count.</param>
				/// <returns>A rectangle.</returns>
				public Rectangle GetHourRectangle(System.TimeSpan hour, bool inner) {
					// Times earlier than the start of the logical day belong to its end. For
					// example, with FirstHourOfDay 6:00, FirstHour 20:00 and 30-minute cells, 2:00
					// becomes 26:00, then 6 h after FirstHour, which is row 12.
					if (hour < FirstHourOfDay)
						hour += OneDay;
					hour -= FirstHour;
					// With inner set, rows above or below the visible range give Rectangle.Empty.
					// Without it, off-screen rectangles are returned with y outside the workspace.
					if (inner && hour < TimeSpan.Zero) return Rectangle.Empty;
					int order = (int)CalendarTools.Div(hour, CellTimeSpan, true);
					int itemCount = hourItemCount;
					if (inner && order >= itemCount) return Rectangle.Empty;
					// The rectangle spans from x=0 across the whole client width, including the
					// hours label. Callers intersect it with a column.
					return new Rectangle(
						0,
						InternalHeight - (itemCount - order) * hourTaskHeight - HorizontalScrollBarHeight,
						clientWidth,
						hourTaskHeight
					);
				}
				/// <summary>
				/// Returns a vertical top position of an hour.
				/// </summary>
				public int GetHourTopPoint(System.TimeSpan hour) {
					if (hour < FirstHourOfDay)
						hour += OneDay;
					hour -= FirstHour;
					// Keeps the fractional row, so positions inside a cell work. For example, with
					// 30-minute cells, 7:15 after FirstHour 7:00 is half a row, 9.5 px below the
					// row top. The final -1 puts it on the grid line.
					double order = CalendarTools.Div(hour, CellTimeSpan, true);
					int itemCount = hourItemCount;
					return (int)(InternalHeight - (itemCount - order) * hourTaskHeight - HorizontalScrollBarHeight) - 1;
				}
				#endregion
				#region GetDayRectangle & GetResourceRectangle
				
				/// <summary>
				/// Gets a rectangle corresponding to the specified day in the given region.
				/// </summary>
				/// <param name="date">A date which is the rectangle to be get.</param>
				/// <param name="region">A region which must be either Daily or AllDay.</param>
				/// <returns>A rectangle.</returns>
				public Rectangle GetDayRectangle(DateTime date, Regions region) {
					// The hours label has no day columns, so it is rejected. Other regions give
					// the day's columns clipped to that region's height.
					if (region == Regions.HoursLabel)
						throw new ArgumentUnexpectedValueException("region");
					return getDayRectangle(GetRegionRectangle(region), date);
				}

				/// <summary>
				/// Gets a rectangle corresponding to the specified day in the Daily region.
				/// </summary>
				/// <param name="date">A date which is the rectangle to be get.</param>
				/// <returns>A rectangle.</returns>
				public Rectangle GetDayRectangle(DateTime date) {
					// Uses the full control height from the top, with x starting right of the
					// hours label. Hit-testing uses this so that the headers and band also map to
					// a day.
					Rectangle rt = GetRegionRectangle(Regions.HoursLabel);
					rt.X = rt.Right;
					rt.Width = clientWidth - rt.X;
					return getDayRectangle(rt, date);
				}

				/// <summary>
				/// Gets a rectangle corresponding to the specified day in a resource bar.
				/// </summary>
				/// <param name="date">A date which is the rectangle to be get.</param>
				/// <param name="resourceIndex">An index of the resource.</param>
				/// <returns>A rectangle.</returns>
				/// <remarks>A resource index is an index declared in the Resources collections.</remarks>
				public Rectangle GetResourceRectangle(DateTime date, int resourceIndex) {
					// The caller passes an index into Resources. It is turned into a visible
					// index, and hidden resources give Rectangle.Empty.
					int resVisibleIndex = Resources.GetVisibleIndex(resourceIndex);
					if (resVisibleIndex < 0)
						return Rectangle.Empty;

					Rectangle rt = GetRegionRectangle(Regions.HoursLabel);
					rt.X = rt.Right;
					rt.Width = clientWidth - rt.X;
					return getResourceRectangle(rt, date, resVisibleIndex);
				}


				private System.Drawing.Rectangle getDayRectangle(System.Drawing.Rectangle rt, System.DateTime date) {
					// Spans from resource 0 of the date up to resource 0 of the next day, which
					// covers every resource column of that day.
					return getColumnsRectangle(rt, GetColumn(date, 0), GetColumn(date.AddDays(1), 0));
				}
				private Rectangle getResourceRectangle(Rectangle rt, DateTime date, int resVisibleIndex) {
					int c = GetColumn(date, resVisibleIndex);
					return getColumnsRectangle(rt, c, c + 1);
				}
				/// <summary>
				/// Every column gets the integer width rect.Width / VisibleColumns. Indices at or
				/// below 0 snap to the left edge, and indices at or above the count snap to the
				/// right edge, so partly visible spans are clipped. For example, width 500 with 3
				/// columns gives w=166, and column 2 runs from 332 to 500, picking up the
				/// remainder.
				/// </summary>
				private Rectangle getColumnsRectangle(Rectangle rt, int from, int to) {
					int vc = VisibleColumns;
					int w = rt.Width / vc;
					int l = from <= 0 ? rt.Left : rt.Left + w * from;
					int r = to >= vc ? rt.Right : rt.Left + w * to;
					return new Rectangle(l, rt.Top, r - l, rt.Height);
				}
				/// <summary>
				/// Walks every logical day the appointment touches, using midnight-based days for
				/// all-day items. It returns how many consecutive days have a visible column for
				/// its resource, plus the first such column and date. The walk stops at the first
				/// hidden day after the run. For example, Mon 22:00 to Wed 3:00, with FirstDate
				/// Tue, one resource and 3 columns, gives count 2, column 0, date Tue.
				/// </summary>
				private int calcFirstLastColumns(Appointment ap, out int column, out DateTime date) {
					column = int.MinValue;
					date = DateTime.MinValue;
					int vc = VisibleColumns;
					int count = 0;
					TimeSpan firstHour = ap.AllDayEvent ? TimeSpan.Zero : FirstHourOfDay;
					int i = ap.VisibleResourceIndex;
					if (i >= 0) {
						DateTime last = (ap.End - firstHour).Date, first = (ap.Start - firstHour).Date;
						for (DateTime date2 = first; date2 <= last; date2 = date2.AddDays(1)) {
							int c = GetColumn(date2, i);
							if (0 <= c && c < vc) {
								if (column == int.MinValue) {
									column = c;
									date = date2;
								}
								count++;
							} else if (column != int.MinValue)
								break;
						}
					}
					return count;
				}
				#endregion

				#region AllDayRectangle & HoursRectangle
				/// <summary>
				/// Gets the rectangles an appointment occupies in the control.
				/// </summary>
				public override IEnumerable<Rectangle> GetAppointmentRectangles(Appointment ap, bool onlyTextRegion) {
					// All-day items use the band only while it is visible, otherwise they are laid
					// out as timed items. Without resources, one spanning rectangle is returned.
					// With resources, one is returned per day, because a resource's columns on
					// consecutive days are not adjacent.
					if (ap.AllDayEvent && AllDayVisible) {
						if (!isResourceBar)
							yield return getAllDayRtNoResource(ap, onlyTextRegion);
						else
							foreach (Rectangle rt in getAllDayRt(ap, onlyTextRegion))
								yield return rt;
					} else
						foreach (Rectangle rt in getHoursRt(ap, onlyTextRegion))
							yield return rt;
				}

				private Rectangle getAllDayRtNoResource(Appointment ap, bool onlyTextRegion) {
					// The appointment's position in CurrentDays selects its row slot in itemsDays,
					// which is built in the same order by itemsInit.
					int rhIdx = CurrentDays.IndexOf(ap);
					int first = Math.Max(0, GetColumn(ap.dateStart, 0));
					// dateStop's column works as an exclusive end. For example, Mon to Wed with
					// FirstDate Mon covers columns 0 and 1, clipped to the visible count.
					int last = Math.Min(VisibleColumns, GetColumn(ap.dateStop, 0));

					Rectangle rt = getColumnsRectangle(GetRegionRectangle(Regions.DaysWorkspace), first, last);
					// Insets 4 px on each side, moves down 2 px plus 21 px per row slot, and uses
					// a fixed height of 18 px.
					rt = new Rectangle(rt.Left + 4, rt.Top + 2 + itemsDays[rhIdx].Index * dayTaskHeight, rt.Width - 2 * 4, 18);

					if (onlyTextRegion)
						rt.Inflate(-1, -1);
					return rt;
				}
				IEnumerable<Rectangle> getAllDayRt(Appointment ap, bool onlyTextRegion) {
					int rhIdx = CurrentDays.IndexOf(ap);
					int first;
					DateTime date;
					int count = calcFirstLastColumns(ap, out first, out date);
					if (count <= 0)
						yield break;

					Rectangle all = GetRegionRectangle(Regions.DaysWorkspace);
					for (int i = 0; i < count; i++) {
						Rectangle rt = getColumnsRectangle(all, first, first + 1); // One column only.
						rt = new Rectangle(rt.Left + 4, rt.Top + 2 + itemsDays[rhIdx].Index * dayTaskHeight, rt.Width - 2 * 4, 18);

						if (onlyTextRegion)
							rt.Inflate(-1, -1);
						yield return rt;
						// Jumps one whole day of columns ahead to reach the same resource on the
						// next day.
						first += ResVisibleCount;
					}
				}
				
				/// <summary>
				/// Gets the shape of the appointment, the area that can be painted over.
				/// </summary>
				public override Rectangle GetAppointmentTextRectangle(Appointment ap) {
					// Only the first rectangle is used. Timed items skip the 7 px busy strip on
					// the left, and selected ones also lose 6 px at the top and bottom for the
					// resize markers.
					foreach (Rectangle rt in GetAppointmentRectangles(ap)) {
						Rectangle rt2 = rt;
						if (ap.AllDayEvent) {
							rt2.X += 1;
							rt2.Y += 1;
							rt2.Width -= 1;
							rt2.Height -= 1;
						} else {
							rt2.Y += 1;
							rt2.Height -= 1;
							if (ap.Selected) {
								rt2.Y += 6;
								rt2.Height -= 12;
							}
							rt2.X += 7;
							rt2.Width -= 7;
						}
						return rt2;
					}
					return Rectangle.Empty;
				}
				/// <summary>
				/// Index is the appointment's sub-column within a group of overlapping items, and
				/// Count is how many sub-columns that group needs.
				/// </summary>
				private struct CurrentItem {
					public int Index, Count;
				}
				/// <summary>
				/// Produces one rectangle per visible day. Each one is clipped to that logical day
				/// and placed in the appointment's sub-column, and selected items are enlarged to
				/// hold the resize markers.
				/// </summary>
				private IEnumerable<Rectangle> getHoursRt(Appointment ap, bool onlyTextRegion) {
					int i, first;
					DateTime date;
					int count = calcFirstLastColumns(ap, out first, out date);
					if (count <= 0)
						yield break;

					int resIndex = ap.VisibleResourceIndex;
					if (resIndex < 0)
						yield break;
					DateTime start = ap.dateStart - FirstHourOfDay, stop = ap.dateStop - FirstHourOfDay;
					// A zero-length appointment is given one cell of height so that it stays
					// visible and clickable.
					if (ap.dateStart == ap.dateStop) stop += CellTimeSpan;
					int firstColumn = GetColumn(start.Date, resIndex);
					int lastColumn = GetColumn(stop.Date, resIndex);
					Rectangle all = GetRegionRectangle(Regions.HoursWorkspace);
					i = CurrentHours.IndexOf(ap);
					if (i < 0)
						yield break;
					for (int i2 = 0; i2 < count; i2++) {
						DateTime date0 = date.AddDays(i2);
						if (date0 < start)
							date0 = start;
						TimeSpan startTime = date0.TimeOfDay;

						DateTime date1 = date.AddDays(i2 + 1);
						// The end is clamped to one minute before stop, plus one cell.
						if (date1 > stop.AddMinutes(-1) + CellTimeSpan)
							date1 = stop.AddMinutes(-1) + CellTimeSpan;
						TimeSpan finalTime = date1.TimeOfDay;
						// A time of 0:00 here means the end of the logical day, so it is turned
						// into a full day and the rectangle reaches the last row.
						if (finalTime == TimeSpan.Zero)
							finalTime = OneDay;

						Rectangle rt = Rectangle.Empty;

						if (startTime < finalTime) {
							Rectangle rt0 = GetHourRectangle(startTime + FirstHourOfDay, false);
							if (rt0 != Rectangle.Empty) {
								Rectangle rt1 = GetHourRectangle(finalTime + FirstHourOfDay, false);
								if (rt0 != Rectangle.Empty) {
									rt = getColumnsRectangle(all, first, first + 1);
									// Splits the column between overlapping items. For example, a
									// 120 px column with Count 3 gives w=40, slot 2 starts at +80,
									// and it is 34 px wide after the 6 px gap.
									int w = rt.Width / Math.Max(itemsHours[i].Count, 1);
									rt.X += w * itemsHours[i].Index;
									rt.Width = w - 2 * 3;
									rt.Y = rt0.Top - 1;
									rt.Height = rt1.Top - rt0.Top;
									if (onlyTextRegion) {
										rt.Y += 1;
										rt.Height -= 1;
										rt.X += 7;
										rt.Width -= 7 - 2;

									} else if (ap.Selected) {
										// The top marker extends the rectangle upwards only on the
										// appointment's starting column. On the very first
										// rectangle that happens only when it does not start at
										// the top of the day.
										if (first == firstColumn) // First column.
											if (i2 != 0 /* The first draw. */ || startTime != TimeSpan.Zero) {
												rt.Y -= MarkerWidth;
												rt.Height += MarkerWidth;
											}

										if (first == lastColumn) {
											// The last column.
											rt.Height += MarkerWidth;
										}
									}
									yield return rt;
								}
							}
						}
						// Moves one day ahead for the same resource, matching how
						// calcFirstLastColumns counted.
						first += ResVisibleCount;
					}
				}
				#endregion
				/// <summary>
				/// Column = whole days since FirstDate × visible resources − FirstResource +
				/// resource. For example, with FirstDate Mon, FirstResource 1 and 3 resources, Tue
				/// resource 0 gives 3−1+0=2. Negative results or results at or above VisibleColumns
				/// are off screen.
				/// </summary>
				private int GetColumn(DateTime date, int resVisibleIndex) {
					int daysDiff = (int)(date - FirstDate).TotalDays;
					return daysDiff * ResVisibleCount - FirstResource + resVisibleIndex;
				}
				#endregion
				internal override Point GetMenuPoint(DateTime dt, int res) {
					int left = GetResourceRectangle(dt.Date, res).X;
					int top = GetHourTopPoint(dt.TimeOfDay);
					// Offsets 9 px into the cell at the column's left edge and the hour's top
					// line.
					return new Point(left + 9, top + 9);
				}

				/// <summary>
				/// Advances n columns. With resources, the visible index wraps to 0 and the date
				/// moves on by one day; for example, with 3 resources, index 2 plus 2 gives index 1
				/// on the next day. Without resources, it simply adds n days.
				/// </summary>
				private void Increment(ref DateTime date, ref int resVisibleIndex, int n) {
					if (n <= 0)
						return;
					if (isResourceBar) {
						while (--n >= 0) {
							if (++resVisibleIndex >= Resources.Visible.Count) {
								resVisibleIndex = 0;
								date = date.AddDays(1);						
							}
						}
					} else
						date = date.AddDays(n);
				}
				/// <summary>
				/// The mirror of Increment. Stepping below visible index 0 wraps to the last
				/// visible resource of the previous day.
				/// </summary>
				private void Decrement(ref DateTime date, ref int resVisibleIndex, int n) {
					if (n <= 0)
						return;
					if (isResourceBar) {
						while (--n >= 0) {
							if (--resVisibleIndex < 0) {
								resVisibleIndex = Resources.Visible.Count - 1;
								date = date.AddDays(-1);
							}
						}
					} else
						date = date.AddDays(-n);
				}

				internal override void initScrollBars() {
					// While printing, the view is moved page by page, so the bars are left alone.
					if (IsPrinting)
						return;
					// The window spans four screens of columns on each side of the current
					// position.
					int sc = 4 * VisibleColumns;
					int cur = (int)(FirstDate - MinDate).TotalDays * ResVisibleCount + FirstResource;

					if (AllowDateChange) { // Infinite scrolling
						// Infinite scrolling uses a moving window clamped to the MinDate–MaxDate
						// range. OnHorizontalScroll rebuilds it when the thumb nears either end.
						hScroll.Minimum = Math.Max(cur - sc, 0);
						int maxId = (int)(MaxDate - MinDate).TotalDays * ResVisibleCount;
						hScroll.Maximum = Math.Min(cur + sc + ResVisibleCount, maxId);
					} else { // No infinite scrolling
						hScroll.Minimum = (int)(FirstDate.Date - MinDate.Date).TotalDays * ResVisibleCount;
						// Rounds the visible columns up to whole days. For example, 5 columns with
						// 3 resources give 2 days, so the range covers 6 positions.
						int vc = (VisibleColumns - 1) / ResVisibleCount + 1;
						hScroll.Maximum = hScroll.Minimum + vc * ResVisibleCount - 1;
					}
					hScroll.Value = cur;
					hScroll.LargeChange = VisibleColumns;
					// With ShowFullDay, the arrows step a whole day of resources at a time.
					hScroll.SmallChange = ShowFullDay ? ResVisibleCount : 1;

					CalendarTools.CheckScroll(hScroll, true);

					// The vertical scroll bar works in seconds after FirstHourOfDay, and one arrow
					// step is one cell.
					int fh = (int)FirstHourOfDay.TotalSeconds, il = hourItemCount, iw = (int)CellTimeSpan.TotalSeconds;
					int xp = iw * il;
					// FirstHour earlier than FirstHourOfDay lies after midnight, at the end of the
					// logical day.
					int fhr = (int)FirstHour.TotalSeconds - fh;
					if (fhr < 0)
						fhr += 86400;
					// The bar is needed only when the visible rows cover less than a day. For
					// example, 15 rows × 1800 s is 27000 s, which is less than 86400 s.
					vScroll.Enabled = xp < 86400;
					if (vScroll.Enabled) {
						vScroll.Minimum = 0;
						vScroll.Maximum = 86400;
						vScroll.Value = fhr;
						vScroll.SmallChange = iw;
						vScroll.LargeChange = xp;
						vScroll.Enabled = il > 0 && GetRegionRectangle(Regions.HoursWorkspace).Width > 0;
					}
					// Keeps the last row inside the logical day. For example, with FirstHourOfDay
					// 0 and FirstHour 20:00, 72000+27000 exceeds 86400, so FirstHour becomes 59400
					// s, which is 16:30. The setter then calls this method again.
					if (fhr + xp > 86400)
						FirstHour = System.TimeSpan.FromSeconds(86400 + fh - xp);
				}

				internal override void vScroll_Scroll(object sender, ScrollEventArgs args) {
					// The scroll value counts seconds after the start of the logical day. For
					// example, with FirstHourOfDay 6:00, 72000 s gives 26:00, which wraps to 2:00.
					TimeSpan s = System.TimeSpan.FromSeconds(args.NewValue);
					s += FirstHourOfDay;
					if (s >= OneDay)
						s -= OneDay;
					FirstHour = s;
				}

				protected override void OnHorizontalScroll(ScrollEventArgs args) {
					if (args.Type != ScrollEventType.EndScroll) {
						// Splits the position back into a date and a resource. For example, value
						// 10 with 3 resources gives MinDate plus 3 days and resource 1, or
						// resource 0 with ShowFullDay.
						DateTime date = MinDate.AddDays(args.NewValue / ResVisibleCount);
						int resVisibleIndex = ShowFullDay ? 0 : args.NewValue % ResVisibleCount;
						// Queued with BeginInvoke so the scroll event finishes before the view
						// changes. Before a handle exists, the change is made at once.
						if (IsHandleCreated)
							BeginInvoke(new setFirstHandler(setFirst), new object[] { date, resVisibleIndex, false });
						else
							setFirst(date, resVisibleIndex, false);
						return;
					}
					if (AllowDateChange) {
						// Once scrolling ends, the window is rebuilt around the new position when
						// the thumb is within the outer tenth of the range. For example, with a
						// range of 40, any value below 4 triggers it.
						int v = hScroll.Value - hScroll.Minimum, m = hScroll.Maximum - hScroll.Minimum;
						bool initScroll = false;
						if (v < m / 10)
							initScroll = true;
						if (v + hScroll.LargeChange > m - m / 10)
							initScroll = true;
						if (initScroll)
							initScrollBars();
					}
				}

				public override void EnsureVisible(DateTime dateFrom, DateTime dateTo, int resourceIdx) {
					if (dateFrom == DateTime.MinValue)
						throw new ArgumentUnexpectedValueException("dateFrom");
					if (dateTo == DateTime.MinValue)
						throw new ArgumentUnexpectedValueException("dateTo");

					// Hidden resources are ignored. The rest of the method works with visible
					// indices.
					resourceIdx = Resources.GetVisibleIndex(resourceIdx);
					if (resourceIdx < 0)
						return;

					int lastResVisibleIndex = resourceIdx;
					if (ShowFullDay) {
						resourceIdx = 0;
						lastResVisibleIndex = Resources.Visible.Count - 1;
					}
					// Both ends are moved into logical-day coordinates, so day and time checks are
					// made relative to FirstHourOfDay.
					dateFrom -= FirstHourOfDay;
					dateTo -= FirstHourOfDay;

					// Is all day?
					if (dateFrom.TimeOfDay == TimeSpan.Zero && dateTo.TimeOfDay == TimeSpan.Zero)
						dateTo = dateTo.AddDays(-1);

					DateTime first = FirstDate;
					int resId = FirstResource;
					int col = GetColumn(dateTo.Date, lastResVisibleIndex);
					// Scrolls only when both ends lie past the right edge. The end column then
					// becomes the last visible one.
					if (col >= VisibleColumns)
						if (GetColumn(dateFrom.Date, resourceIdx) >= VisibleColumns) {
							first = dateTo.Date;
							resId = lastResVisibleIndex;
							Decrement(ref first, ref resId, VisibleColumns - 1);
						}
					// Is selected date before first visible day?
					int dateIndex = (int)(dateFrom.Date - first).TotalDays;
					int resIndex = dateIndex * ResVisibleCount - resId + resourceIdx;
					// If the start is before the first visible column, it becomes the first column
					// and takes priority over the end.
					if (resIndex < 0) {
						first = dateFrom.Date;
						resId = resourceIdx;
					}
					setFirst(first, resId, true);

					// Is only date? Do not be worried about first hours. In such occasion they are equal.
					if (dateFrom.TimeOfDay != TimeSpan.Zero || dateTo.TimeOfDay != TimeSpan.Zero) {
						// The bottom limit is the end time when both ends fall on the same day,
						// otherwise the end of the day.
						TimeSpan last = dateFrom.Date == dateTo.Date ? dateTo.TimeOfDay : OneDay;
						if (last > FirstHour + VisibleHours - FirstHourOfDay)
							FirstHour = last - VisibleHours + FirstHourOfDay;
						// Checked after the end, so when the range is taller than the view its
						// start is what stays visible.
						if (dateFrom.TimeOfDay < FirstHour - FirstHourOfDay)
							FirstHour = dateFrom.TimeOfDay + FirstHourOfDay;
					}
				}
				
				internal override void OnMinMaxChange() {
					// Jumps back to MinDate when the view starts before the new minimum, or when
					// the visible columns reach MaxDate's column.
					if (FirstDate < MinDate.Date || VisibleColumns >= GetColumn(MaxDate.Date, 0))
						FirstDate = MinDate.Date;
				}

				internal override RequestAppointmentsEventArgs CreateRequestAppointmentsArgs() {
					DateTime last = FirstDate;
					int res = FirstResource;
					// Finds the date of the last visible column, so the requested range runs from
					// FirstDate to the day after it, an exclusive end.
					Increment(ref last, ref res, VisibleColumns - 1);
					return new RequestAppointmentsEventArgs(this, FirstDate, last.AddDays(1), 0, int.MaxValue);
				}

				#region Fields

				/// <summary>
				/// Builds the hours list and all-day list from the occurrences accepted by the
				/// request arguments, and assigns their sub-column slots. Hidden controls that are
				/// not printing get empty lists.
				/// </summary>
				private void initHoursDays() {
					if (Visible || IsPrinting) {
						RequestAppointmentsEventArgs args = forceAppointments();
						if (AppointmentOccurrences.Count != 0) {
							currentHours = new List<Appointment>();
							currentDays = new List<Appointment>();
							foreach (Appointment ap in AppointmentOccurrences) {
								if (args.Check(ap))
									(ap.AllDayEvent && AllDayVisible ? currentDays : currentHours).Add(ap);
							}
							// The largest slot count over all resources becomes the number of
							// all-day rows reserved by hourItemCount.
							dayTaskCount = itemsInit(currentDays, out itemsDays);
							itemsInit(currentHours, out itemsHours);
							return;
						}
					}
					// The shared empty list is never passed to itemsInit, so it is never sorted or
					// filled.
					currentHours = currentDays = emptyArray;
					dayTaskCount = 0;
				}
				private static readonly List<Appointment> emptyArray = new List<Appointment>();
				/// <summary>
				/// Assigns slots greedily for each resource. It sorts the appointments, then for
				/// each one frees the slots whose occupant has already ended and takes the first
				/// free slot, adding a new slot when none is free. When every slot of a resource
				/// has been freed, that group closes and its members receive the group's slot
				/// count. For example, A 9–10, B 9:30–11, C 10–12 give A slot 0, B slot 1 and C
				/// slot 0, all with Count 2.
				/// </summary>
				int itemsInit(List<Appointment> arr, out CurrentItem[] items) {
					arr.Sort();
					int resItemCount = ResVisibleCount;
					Appointment[][] resArr = new Appointment[resItemCount][];
					for (int i = 0; i < resArr.Length; i++)
						resArr[i] = new Appointment[1];

					items = new CurrentItem[arr.Count];
					int[] itemCount = new int[resItemCount], firstIdx = new int[resItemCount], j = new int[resItemCount];
					for (int i = 0; i < arr.Count; i++) {
						Appointment appointment = arr[i];

						int resIndex = appointment.VisibleResourceIndex;
						if (resIndex >= 0 && resIndex < resArr.Length) {
							Appointment[] aps = resArr[resIndex];
							for (int ii = 0; ii < aps.Length && j[resIndex] > 0; ii++) {
								if (aps[ii] != null) {
									// Now check time frames. It is not assured that array contains sorted records. We have to take into account cross cases.
									DateTime appointmentStart = round(appointment.dateStart, false);
									DateTime appointmentEnd = round(aps[ii].dateStop, true);
									// A zero-length occupant keeps its slot for one cell, matching
									// the height getHoursRt gives it.
									if (aps[ii].dateStart == aps[ii].dateStop) appointmentEnd += CellTimeSpan;

									if (appointmentEnd <= appointmentStart) {
										aps[ii] = null;
										// The last active slot was freed, so every earlier
										// appointment of this resource since the group began gets
										// the group's width. Counting then starts over.
										if (--j[resIndex] == 0) {// No appointments left
											int jj;
											for (jj = firstIdx[resIndex]; jj < i; jj++) {
												Appointment apJj = arr[jj];
												if (apJj.VisibleResourceIndex == resIndex)
													items[jj].Count = itemCount[resIndex];
											}
											firstIdx[resIndex] = jj;
											itemCount[resIndex] = 0;
										}
									}
								}
							}
							// Reuses the lowest freed slot, so items move back to the left once
							// earlier overlaps end.
							int idx = Array.IndexOf(aps, null);
							if (idx < 0) {
								idx = aps.Length;
								Appointment[] arr2 = new Appointment[aps.Length + 1];
								aps.CopyTo(arr2, 0);
								resArr[resIndex] = aps = arr2;
							}
							aps[idx] = appointment;
							items[i].Index = idx;
							if (idx >= itemCount[resIndex])
								itemCount[resIndex] = idx + 1;
							j[resIndex]++;
						}
					}
					// Groups still open at the end get their Count here.
					for (int i = 0; i < resItemCount; i++)
						for (int jj = firstIdx[i]; jj < arr.Count; jj++) {
							Appointment apJj = arr[jj];
							if (apJj.VisibleResourceIndex == i)
								items[jj].Count = itemCount[i];
						}
					// Returns the largest number of slots any resource ever needed.
					int result = resArr[0].Length;
					for (int i = 1; i < resItemCount; i++)
						if (resArr[i].Length > result)
							result = resArr[i].Length;
					return result;
				}

				/// <summary>
				/// Gets a list of currently displayed hour appointments.
				/// </summary>
				private List<Appointment> CurrentHours {
					get {
						// Built lazily: OnResync(true) sets these fields to null, and the next
						// access rebuilds both lists together.
						if (currentHours == null) initHoursDays();
						return currentHours;
					}
				}
				/// <summary>
				/// Gets a list of currently displayed all-day appointments.
				/// </summary>
				private List<Appointment> CurrentDays {
					get {
						if (currentDays == null) initHoursDays();
						return currentDays;
					}
				}
				/// <summary>
				/// Gets a number of all-day rows visible at the moment.
				/// </summary>
				private int DayTaskCount {
					get {
						// -1 is the "not computed" marker, so a real count of 0 is not recomputed.
						if (dayTaskCount == -1) initHoursDays(); 
						return dayTaskCount;
					}
				}
				List<Appointment> currentHours, currentDays;
				int dayTaskCount = -1;
				/// <summary>
				/// Parallel to CurrentHours and CurrentDays: entry k belongs to the appointment at
				/// index k of the sorted list.
				/// </summary>
				CurrentItem[] itemsHours, itemsDays;
				#endregion

				internal override void OnResync(bool recalc) {
					base.OnResync(recalc);
					if (recalc) {
						currentHours = currentDays = null;
						dayTaskCount = -1;
						// Keeps the first resource valid after resources are hidden or removed,
						// because GetColumn and the painters index Resources.Visible with it.
						if (firstResource >= ResVisibleCount)
							firstResource = ResVisibleCount - 1;
					}
					Invalidate();
				}

				/// <summary>
				/// A fixed sample date used only to measure the height of typical short-date text.
				/// </summary>
				private static readonly DateTime SampleDate = new DateTime(2002, 12, 31);
				private void measures(Graphics g) {
					// Adds 6 px padding to the measured text height unless DaysLabelHeight fixes
					// it. Every region rectangle depends on this value, so it runs before
					// painting.
					labelHeight = DaysLabelHeight != 0 ? DaysLabelHeight : (int)g.MeasureString(SampleDate.ToShortDateString(), Font).Height + 6;
				}

				#region Drawing Appointments
				/// <summary>
				/// Draws an appointment on the specified graphic object. It is a method for advancet users only. 
				/// </summary>
				/// <param name="graphics">A graphic object to be drawed.</param>
				/// <param name="ap">An appointment to be drawed.</param>
				/// <param name="part">A part of an appointment to be painted. <see cref="DrawAppointmentPart"/></param>
				/// <returns>Indicates whether the current graphic object is not clipped. Appointment text may not fit in a rectangle and this event is raised. Use the result to determine whether the further part of the appointment text is not clipped.</returns>
				public override bool DrawAppointment(Graphics graphics, Appointment ap, DrawAppointmentPart part) {
					int vi = ap.VisibleResourceIndex;
					// Appointments of hidden resources draw nothing and report that their text
					// fit.
					if (vi < 0) return true;
					bool result = true;
					Color textColor = ap.GetForeColor(), busyBrushColor = ap.BusyColor == Color.Empty ? SystemColors.Window : ap.BusyColor,
						backColor = ap.AllDayEvent && ap.Selected ? SelectedAppointmentColor : ap.GetBackColor();
					// Without background painting, appointment bodies are white.
					if (!paintBack)
						backColor = Color.White;
					Color progressColor = ap.ProgressColor;
					if (ap.IsGhost) {
						// Ghost appointments are drawn at alpha 102 in every colour, so they show
						// as translucent.
						textColor = Color.FromArgb(102, textColor);
						busyBrushColor = Color.FromArgb(102, busyBrushColor);
						backColor = Color.FromArgb(102, backColor);
						progressColor = Color.FromArgb(102, progressColor);
					}
					using (Brush textBrush = new SolidBrush(textColor))
						using (Pen linePen = new Pen(ap.AllDayEvent ? ControlPaint.Dark(DaysLabelColorSecond) : LineColor))
							using (SolidBrush busyBrush = new SolidBrush(busyBrushColor))
								using (SolidBrush brush = new SolidBrush(backColor)) {
									TimeSpan firstHour = ap.AllDayEvent ? TimeSpan.Zero : FirstHourOfDay;
									// These flags tell whether the first and last rectangles are
									// the real start and end, or pieces cut off at the view's
									// edges.
									bool isFirstDate = GetColumn((ap.Start - firstHour).Date, vi) >= 0,
										isLastDate = GetColumn((ap.End - firstHour).Date, vi) < VisibleColumns;
									List<Rectangle> rects = new List<Rectangle>(GetAppointmentRectangles(ap));
									for (int i = 0; i < rects.Count; i++) {
										Rectangle rt = rects[i];
										// Timed items get selection markers and a busy strip. The
										// text area then starts 6 px to the right, past the strip.
										if (!ap.AllDayEvent) {
											if (ap.Selected)
												rt = drawAppointmentSelected(graphics, part, linePen, busyBrush, rects, i, rt);
											if (part != DrawAppointmentPart.Text) {
												drawAppointmentBusy(graphics, ap, linePen, busyBrush, isFirstDate, isLastDate, rects, i, rt);
											}
											rt.X += 6;
											rt.Width -= 6;
										}
										if (part != DrawAppointmentPart.Text) {
											drawAppointmentText(graphics, ap, ref progressColor, linePen, brush, isFirstDate, isLastDate, rects, i, ref rt);
										}
										if (part != DrawAppointmentPart.Frames) {
											// Shrinks the area by 2 px on each side, then widens
											// it by 1 px on each side, so text gets a 1 px inset
											// horizontally and 2 px vertically.
											rt.Inflate(-2, -2);
											rt.X -= 1;
											rt.Width += 2;
											// Passed into PaintImageText, and the method's result
											// reports clipping. Any piece whose text does not fit
											// makes the whole call return false.
											bool tt = this.ToolTipMode == ToolTipMode.Text && string.IsNullOrEmpty(ap.ToolTip);
											if (ap.AllDayEvent)
												tt = PaintImageText(graphics, rt, ap.GetImages(), ImageAlign == default(ImageTextAlign) || ImageAlign == ImageTextAlign.Left ? ImageHAlign.Left : ImageHAlign.Right, ap.Text, TextAllDayAlign, ap.Font, textBrush, tt);
											else
												tt = PaintImageText(graphics, rt, ap.GetImages(), ImageAlign, ap.Text, TextAlign, ap.Font, textBrush, tt);
											if (!tt) result = false;
										}
									}
								}
					return result;
				}

				/// <summary>
				/// Draws the top marker on the first piece and the bottom marker on the last. The
				/// rectangle shrinks for each marker even when only text is drawn, so the text and
				/// frame passes share one layout.
				/// </summary>
				private static Rectangle drawAppointmentSelected(Graphics graphics, DrawAppointmentPart part, Pen linePen, SolidBrush busyBrush, List<Rectangle> rects, int i, Rectangle rt) {
					if (i == 0) {
						if (part != DrawAppointmentPart.Text) {
							Rectangle markerUp = new Rectangle(rt.X, rt.Y, rt.Width, MarkerWidth);
							graphics.FillRectangle(busyBrush, markerUp);
							graphics.DrawRectangle(linePen, markerUp);
						}
						rt.Y += MarkerWidth;
						rt.Height -= MarkerWidth;
					}
					if (i == rects.Count - 1) {
						if (part != DrawAppointmentPart.Text) {
							Rectangle markerDown = new Rectangle(rt.X, rt.Bottom - MarkerWidth, rt.Width, MarkerWidth);
							graphics.FillRectangle(busyBrush, markerDown);
							graphics.DrawRectangle(linePen, markerDown);
						}
						rt.Height -= MarkerWidth;
					}
					return rt;
				}

				/// <summary>
				/// Fills the progress share with the progress colour and the rest with the
				/// background. For example, width 100 with Progress 40 gives 40 px of progress.
				/// </summary>
				private static void drawAppointmentText(Graphics graphics, Appointment ap, ref Color progressColor, Pen linePen, SolidBrush brush, bool isFirst, bool isLast, List<Rectangle> rects, int i, ref Rectangle rt) {
					int progPart = 0;
					if (ap.Progress > 0) {
						progPart = rt.Width * ap.Progress / 100;
						using (Brush pb = new SolidBrush(progressColor)) {
							graphics.FillRectangle(pb, rt.Left, rt.Top, progPart, rt.Height);
						}
					}
					graphics.FillRectangle(brush, rt.Left + progPart, rt.Top, rt.Width - progPart, rt.Height);
					// All-day pieces get top and bottom lines. Side edges are drawn only where the
					// appointment really begins or ends, so continued pieces look open.
					if (ap.AllDayEvent) {
						graphics.DrawLine(linePen, rt.Left, rt.Top, rt.Right, rt.Top);
						graphics.DrawLine(linePen, rt.Left, rt.Bottom, rt.Right, rt.Bottom);
						if (isFirst && i == 0)
							graphics.DrawLine(linePen, rt.Left, rt.Top, rt.Left, rt.Bottom);
						if (isLast && i == rects.Count - 1)
							graphics.DrawLine(linePen, rt.Right, rt.Top, rt.Right, rt.Bottom);
					} else {
						graphics.DrawRectangle(linePen, rt);
					}
				}

				/// <summary>
				/// The busy strip runs from the start time to the end time. Pieces that continue
				/// from another day use the logical day's start or end instead.
				/// </summary>
				private void drawAppointmentBusy(Graphics graphics, Appointment ap, Pen linePen, SolidBrush busyBrush, bool isFirst, bool isLast, List<Rectangle> rects, int i, Rectangle rt) {
					int startHourY = GetHourTopPoint(isFirst && i == 0 ? ap.Start.TimeOfDay : FirstHourOfDay);
					int endHourY = GetHourTopPoint(isLast && i == rects.Count - 1 ? ap.End.TimeOfDay : FirstHourOfDay + OneDay);
					// A zero-length appointment shows a small triangle in the strip instead of a
					// bar.
					if (ap.dateStart == ap.dateStop) {
						Point[] busyEmptyHead = new Point[] { new Point(rt.Left, startHourY), new Point(rt.Left + MarkerWidth, startHourY), new Point(rt.Left + MarkerWidth, startHourY + MarkerWidth) };
						graphics.FillPolygon(busyBrush, busyEmptyHead);
						graphics.DrawPolygon(linePen, busyEmptyHead);
					} else {
						graphics.FillRectangle(busyBrush, new Rectangle(rt.Left, startHourY, MarkerWidth, endHourY - startHourY));
						graphics.DrawLine(linePen, rt.Left, rt.Top, rt.Left, rt.Bottom);
						graphics.DrawLine(linePen, rt.Left + MarkerWidth, rt.Top, rt.Left + MarkerWidth, rt.Bottom);
						graphics.DrawLine(linePen, rt.Left, startHourY, rt.Left + MarkerWidth, startHourY);
						graphics.DrawLine(linePen, rt.Left, endHourY, rt.Left + MarkerWidth, endHourY);
						graphics.DrawLine(linePen, rt.Left, rt.Top, rt.Left + MarkerWidth, rt.Top);
						graphics.DrawLine(linePen, rt.Left, rt.Bottom, rt.Left + MarkerWidth, rt.Bottom);
					}
				}

				#endregion
				#region Painting Labels
				private void paintHoursLabel(Graphics g) {
					// Hour digits are larger and the minute text smaller. Both fonts are smaller
					// in resolution One.
					using (Font hourFont = new Font("Arial", HoursResolution == HoursResolutions.One ? 12 : 18))
						using (Font minuteFont = new Font("Arial", HoursResolution == HoursResolutions.One ? 7 : 9))
							using (Brush textBrush = new SolidBrush(ForeColor))
								using (Pen linePen = new Pen(ControlPaint.Dark(HoursLabelColorSecond), 1)) {
									bool ampm = AMPM;
									int hoursLabelWidth = getHoursLabelWidth();

									// In Second resolution, wh moves 15 px further left to make
									// room for minute:second text. wh is the x where minute text
									// starts and where hour digits end.
									int w = HoursResolution == HoursResolutions.Second ? 15 : 0, wh = (hoursLabelWidth - w) / 2 + 2;
									Rectangle labelRt = GetRegionRectangle(Regions.HoursLabel);
									if (paintBack) CalendarTools.FillRectangle(g, labelRt, HoursLabelColor, HoursLabelColorSecond, false);
									if (TodayMarkerVisible) {
										System.DateTime now = System.DateTime.Now;
										int yNow = GetHourTopPoint(now.TimeOfDay);
										Color clr = ControlPaint.LightLight(TodayMarkerColor);
										CalendarTools.FillRectangle(g, new Rectangle(labelRt.Left, yNow - 10, labelRt.Width, 10), Color.FromArgb(0, clr), clr, true);
										using (Pen linePen2 = new Pen(TodayMarkerColor))
											g.DrawLine(linePen2, labelRt.Left, yNow, labelRt.Right, yNow);
									}
									TimeSpan cellTimeSpan = CellTimeSpan;
									string lstHH = null, lstMM = null; int lstY = 0;
									int il = hourItemCount;
									// Walks the rows from the bottom up, down to row -1, the row
									// just above the first visible one. Times before 0:00 stop the
									// walk.
									for (int i = il; --i >= -1; ) {
										TimeSpan currentTime = CalendarTools.Mul(cellTimeSpan, i) + FirstHour;
										if (currentTime < TimeSpan.Zero)
											break;
										int m = currentTime.Minutes;
										string text = m.ToString("00", System.Globalization.CultureInfo.CurrentCulture);
										bool text0, useHalfLine;
										// text0 marks rows that get an hour label and a full-width
										// line, and useHalfLine marks rows with a medium line and
										// minute text. The remaining rows get a short tick.
										switch (HoursResolution) {
											case HoursResolutions.QuarterMinute:
												useHalfLine = currentTime.Seconds == 0;
												text0 = (currentTime.Minutes % 5 == 0) && useHalfLine;
												break;
											case HoursResolutions.Minute:
												text0 = currentTime.Minutes % 10 == 0;
												useHalfLine = currentTime.Minutes % 5 == 0;
												break;
											case HoursResolutions.Second:
												useHalfLine = currentTime.Seconds % 5 == 0;
												text0 = currentTime.Seconds % 15 == 0;
												text = currentTime.Minutes.ToString("00", System.Globalization.CultureInfo.CurrentCulture) + ":" + currentTime.Seconds.ToString("00", System.Globalization.CultureInfo.CurrentCulture);
												break;
											default:
												text0 = currentTime.Minutes == 0;
												useHalfLine = currentTime.Minutes == 30 && HoursResolution != HoursResolutions.Half;
												break;
										}
										Rectangle rt = GetHourRectangle(currentTime, false);
										if (i == 0)
											labelRt.Height = labelRt.Top + rt.Top - 1;

										int lw = wh + 2;
										if (text0) lw = 0; else if (useHalfLine) lw = lw / 2 + 1;
										g.DrawLine(linePen, lw, rt.Top - 1, hoursLabelWidth - 5, rt.Top - 1);

										if (text0) {
											int addW = HoursResolution == HoursResolutions.One ? 0 : 2;
											int hh = currentTime.Hours;
											if (ampm) {
												// Uses a 12-hour display: 0 becomes 12 and 13–23
												// lose 12.
												if (hh == 0)
													hh = 12;
												else if (hh > 12)
													hh -= 12;
		}
											string strHH = hh.ToString(System.Globalization.CultureInfo.CurrentCulture);
											float ww = g.MeasureString(strHH, hourFont).Width;
											g.DrawString(strHH, hourFont, textBrush, wh + 5 - ww, rt.Top + addW);
											// Because the walk goes upwards, each new label
											// flushes the minute text of the label below it. The
											// topmost label keeps lstHH, which in AM/PM mode is
											// the designator, and it is drawn after the loop.
											if (currentTime >= FirstHour) {
												if (lstHH != null)
													g.DrawString(lstMM, minuteFont, textBrush, wh, lstY);
												lstHH = lstMM = text;
												lstY = rt.Top + addW + 1;
												if (ampm && currentTime.Minutes == 0 && currentTime.Seconds == 0) {
													lstHH = CalendarTools.GetAMPM(0 <= currentTime.Hours && currentTime.Hours < 12);
													// Noon and midnight labels also show the designator
													// instead of "00".
													if (currentTime.Hours % 12 == 0)
														lstMM = lstHH;
												}
											}
										} else if (useHalfLine) {
											g.DrawString(text, minuteFont, textBrush, wh, rt.Top + 3);
										}
									}
									if (lstHH != null)
										g.DrawString(lstHH, minuteFont, textBrush, wh, lstY);
									TimeSpan tsFirstHour = FirstHour + CalendarTools.Mul(cellTimeSpan, hourItemCount);
									bool isStartedNow = tsFirstHour.Minutes == 0;
									// The bottom line runs the full width only when the time after
									// the last row is on the hour.
									g.DrawLine(linePen, isStartedNow ? 0 : 29, InternalHeight - 1, hoursLabelWidth - 5, InternalHeight - 1);

									// Refilling the strip above the first row covers whatever rows
									// above the view drew there.
									if (paintBack) CalendarTools.FillRectangle(g, labelRt, HoursLabelColor, HoursLabelColorSecond, false);

									TimeSpan tsLast = FirstHour + VisibleHours;
									bool more1 = false, more2 = false;
									// Compares times of day only. An appointment ending at or
									// before FirstHour adds the up arrow, and one starting at or
									// after the last visible time adds the down arrow.
									foreach (Appointment appointment in CurrentHours) {
										DateTime start = appointment.dateStop;
										if (start.TimeOfDay <= FirstHour)
											more1 = true;
										if (appointment.dateStart.TimeOfDay >= tsLast)
											more2 = true;
									}
									if (more1)
										g.DrawImage(Properties.Resources.MoreUp, hoursLabelWidth - Properties.Resources.MoreUp.Width, InternalHeight - il * hourTaskHeight - HorizontalScrollBarHeight - 1);
									if (more2)
										g.DrawImage(Properties.Resources.MoreDown, hoursLabelWidth - Properties.Resources.MoreUp.Width, InternalHeight - HorizontalScrollBarHeight - 8);
								}
				}
				/// <summary>
				/// This event enable you to create your own method of painting a day label in a daily calendar. 
				/// </summary>
				[Category("Appearance"), Description("This event enable you to create your own method of painting a day label in a daily calendar.")]
				public event PaintLabelEventHandler PaintDayLabel;

				/// <summary>
				/// Raises the PaintDayLabel event.
				/// </summary>
				/// <param name="args">A PaintLabelEventArgs that contains the event data.</param>
				protected virtual void OnPaintDayLabel(PaintLabelEventArgs args) {
					if (PaintDayLabel != null)
						PaintDayLabel(this, args);
				}

				private void paintDaysLabel(Graphics g) {
					Rectangle labelRt = GetRegionRectangle(Regions.DaysLabel);
					if (labelRt.Width <= 0)
						return;
					DateTime today = DateTime.Today;
					using (Pen linePen = new Pen(ControlPaint.Dark(DaysLabelColorSecond), 1))
						using (StringFormat sf = new StringFormat(StringFormatFlags.DisplayFormatControl))
							using (Brush textBrush = new SolidBrush(ForeColor)) {
								CalendarTools.SetAlignment(sf, TextHeaderAlign);
								// With the automatic header height, labels stay on one line with
								// an ellipsis.
								if (DaysLabelHeight == 0) {
									sf.Trimming = StringTrimming.EllipsisCharacter;
									sf.FormatFlags |= StringFormatFlags.NoWrap;
								}
								// One argument object is reused for every day. UserPaint is reset
								// before each call, so a handler takes over one label at a time.
								PaintLabelEventArgs args = new PaintLabelEventArgs(g);
								// Stops at the first column past the view, past MaxDate, or when
								// the rectangle collapses.
								for (DateTime date = FirstDate; GetColumn(date, 0) < VisibleColumns; date = date.AddDays(1)) {
									if (date > MaxDate) break;
									Rectangle rt = getDayRectangle(labelRt, date);
									if (rt.Width <= 0 || rt.Height <= 0) break;
									args.date = date;
									args.UserPaint = false;
									OnPaintDayLabel(args);
									if (!args.UserPaint) {
										Color clr = DaysLabelColorSecond;
										bool today_ = TodayMarkerVisible && date == today;
										if (today_) clr = ControlPaint.LightLight(TodayMarkerColor);
										if (paintBack) CalendarTools.FillRectangle(g, rt, DaysLabelColor, clr, true);
										if (today_) {
											using (Pen linePen2 = new Pen(TodayMarkerColor))
												g.DrawLine(linePen2, rt.Left, rt.Bottom - 3, rt.Right, rt.Bottom - 3);
										}
										CalendarTools.DrawBorder3D(g, rt);

										rt.Inflate(-2, -2);
										if (rt.Width > 0) {
											string txt;
											try {
												txt = string.Format(System.Globalization.CultureInfo.CurrentCulture, DateLabelFormat, date);
											} catch (FormatException) {
												txt = Properties.Resources.StrInvalidFormat;
											}
											g.DrawString(txt, this.Font, textBrush, rt, sf);
										}
									}
								}
							}
				}

				private void paintResourcesLabel(Graphics g) {
					Rectangle labelRt = GetRegionRectangle(Regions.ResourcesLabel);
					if (labelRt.Width <= 0)
						return;
					using (Pen linePen = new Pen(ControlPaint.Dark(ResourcesLabelColorSecond), 1))
						using (Brush textBrush = new SolidBrush(ForeColor)) {
							if (paintBack) CalendarTools.FillRectangle(g, labelRt, ResourcesLabelColor, ResourcesLabelColorSecond, true);
							DateTime date = FirstDate;
							int resVisibleIndex = FirstResource;
							// Visits the columns left to right, wrapping resources into the next
							// day through Increment.
							while (GetColumn(date, resVisibleIndex) < VisibleColumns) {
								if (date > MaxDate) break;
								Resource resource = Resources.Visible[resVisibleIndex];
								Rectangle rt = getResourceRectangle(labelRt, date, resVisibleIndex);
								if (rt.Left > labelRt.Right)
									break;
								CalendarTools.DrawBorder3D(g, rt);
								rt.Inflate(-2, -2);
								PaintImageText(g, rt, resource.GetImages(), ResourceImageAlign, resource.Text, TextHeaderAlign, null, textBrush, false);
								Increment(ref date, ref resVisibleIndex, 1);
							}
						}
				}
				private void paintDaysWorkspace(Graphics g) {
					Rectangle workspace = getDaysWorkspaceRt();
					if (workspace.Width <= 0 || workspace.Height <= 0)
						return;
					using (Brush brush = new SolidBrush(this.SelectedDayColor))
					using (Pen pen = new Pen(ControlPaint.Dark(DaysLabelColorSecond), 1)) {
						// The background is filled even when the band is hidden, because the space
						// left over above the hours must still be painted.
						if (paintBack) CalendarTools.FillRectangle(g, workspace, DaysWorkspaceColor, DaysWorkspaceColorSecond, true);
						if (!AllDayVisible)
							return;
						DateTime current = this.FirstDate;
						int resVisibleIndex = FirstResource;
						while (true) {
							if (current > MaxDate)
								break;
							Rectangle rt = getResourceRectangle(workspace, current, resVisibleIndex);
							if (rt.Left > workspace.Right)
								break;
							rt.Width -= 1;
							rt.X += 1;
							// A cell is highlighted only when the selection covers that resource's
							// whole logical day.
							if (paintBack && SelectedDateBegin <= current + FirstHourOfDay && current.AddDays(1) + FirstHourOfDay <= SelectedDateEnd &&
								Resources.Visible[resVisibleIndex].Index == SelectedResource) {
								g.FillRectangle(brush, rt);
							}
							g.DrawLine(pen, rt.Right, rt.Top, rt.Right, rt.Bottom);
							Increment(ref current, ref resVisibleIndex, 1);
						}
						// All day appointments
						PaintShadows(g, CurrentDays, MarkerWidth, false);
						foreach (Appointment appointment in this.CurrentDays)
							InvokePaintAppointment(new PaintAppointmentEventArgs(g, appointment));
					}
				}

				private void paintHoursWorkspace(Graphics g) {
					Rectangle restrictRt = GetRegionRectangle(Regions.HoursWorkspace);
					if (restrictRt.Width <= 0 || restrictRt.Height <= 0)
						return;
					using (Brush brush = new SolidBrush(SelectedColor))
						using (Pen pen = new Pen(LineColor, 1))
							using (Pen butPen = new Pen(LineColor, 1)) {
								butPen.DashStyle = DashStyle.Dot;
								// A selection that lies exactly on logical-day boundaries is shown
								// in the band, not in the hour cells.
								bool paintSelectedDate = SelectedDateBegin.TimeOfDay != FirstHourOfDay || SelectedDateEnd.TimeOfDay != FirstHourOfDay;

								int n = VisibleColumns;
								DateTime date = FirstDate;
								int resVisibleIndex = FirstResource;
								GetDayInfoEventArgs vacation = null;
								ResourceInfo resWI = null;
								for (int i = 0; i < n; i++) {
									if (date > MaxDate)
										break;
									Resource resource = Resources.Visible[resVisibleIndex];
									Rectangle dayRt = getResourceRectangle(restrictRt, date, resVisibleIndex);
									g.DrawLine(pen, dayRt.Right - 1, dayRt.Top, dayRt.Right - 1, dayRt.Bottom);
									// Day info is requested once per date and shared by every
									// resource column of that day, because Increment visits a
									// date's resources one after another.
									if (vacation == null || vacation.Date != date) {
										vacation = new GetDayInfoEventArgs(this, date);
										OnGetDayInfo(vacation);
										// The fallback used for resources without their own info
										// entry.
										resWI = new ResourceInfo(vacation);
									}
									ResourceInfo resInfo = vacation.resourcesInfo == null ? null : vacation.resourcesInfo[resource.Index];
									if (paintBack && dayRt.Width > 0)
										CalendarTools.FillRectangle(g, dayRt, vacation.WorkHourColor, vacation.WorkHourColorSecond, true);

									Color busyColor = SystemColors.Window;
									// The first all-day appointment found, scanning from the end,
									// that covers this date for this resource and has a busy
									// colour, sets the busy strip colour.
									for (int j = CurrentDays.Count; --j >= 0; ) {
										Appointment appointment = CurrentDays[j];
										if (appointment.dateStart <= date && date < appointment.dateStop && appointment.BusyColor != Color.Empty && appointment.ResourceIndex == resource.Index) {
											busyColor = appointment.BusyColor;
											break;
										}
									}
									Color wColor = Color.Empty;
									// A resource's own back colour wins over its work-hour colour
									// and fills every cell that is not selected.
									bool hasRank = Resources.Count > 0 && resource.BackColor != Color.Empty;
									if (hasRank)
										wColor = resource.BackColor;
									else if (resInfo != null)
										wColor = resInfo.WorkHourColor;
									if (resInfo == null)
										resInfo = resWI;
									using (Brush standardFreeColor = new SolidBrush(resInfo.FreeHourColor))
										using (Brush specificFreeColor = new SolidBrush(busyColor))
											using (Brush specificColor = wColor == Color.Empty ? null : new SolidBrush(wColor)) {

												TimeSpan cellTimeSpan = CellTimeSpan;
												for (int j = hourItemCount; --j >= 0; ) {
													TimeSpan s = FirstHour + CalendarTools.Mul(cellTimeSpan, j);
													DateTime time = date.Add(s);
													bool workTime;
													if (resInfo != null)
														workTime = resInfo.WorkHourBegin <= s && s < resInfo.WorkHourEnd;
													else
														workTime = vacation.WorkHourBegin <= s && s < vacation.WorkHourEnd;
													if (workTime && vacation.FreeDay)
														workTime = false;
													Rectangle rt = GetHourRectangle(s, true);
													rt.Intersect(dayRt);
													bool iw = true;
													Brush opBrush = standardFreeColor;
													if (paintSelectedDate && SelectedDateBegin <= time && time < SelectedDateEnd && resource.Index == SelectedResource) {
														opBrush = brush;
													} else {
														// Work hours without a specific colour are left
														// unpainted, so the day's work-hour gradient shows
														// through. Other cells get the free colour.
														if (specificColor != null && (workTime || hasRank)) {
															opBrush = specificColor;
														} else if (workTime) {
															iw = false;
														}
													}
													if (iw && paintBack && rt.Width > 0)
														g.FillRectangle(opBrush, rt);
												}
												// Hour lines
												for (int j = hourItemCount; --j >= 0; ) {
													System.TimeSpan s = FirstHour + CalendarTools.Mul(cellTimeSpan, j);
													Rectangle rt = GetHourRectangle(s, true);
													rt.Intersect(dayRt);
													// Full hours get solid lines, and other cells get
													// dotted lines.
													bool hh = s.Minutes == 0 && s.Seconds == 0;
													g.DrawLine(hh ? pen : butPen, rt.Left, rt.Top - 1, rt.Right, rt.Top - 1);
												}

												if (!paintBack) {
													dayRt.Y -= 1;
													g.DrawLine(pen, dayRt.Left, dayRt.Top, dayRt.Right, dayRt.Top);
												}
												// The 6 px busy strip at the left edge of each
												// column, drawn in the busy colour found above.
												g.FillRectangle(specificFreeColor, new Rectangle(dayRt.Location, new System.Drawing.Size(6, dayRt.Height)));
												g.DrawLine(pen, dayRt.Left, dayRt.Top, dayRt.Left, dayRt.Bottom);
												g.DrawLine(pen, dayRt.Left + 6, dayRt.Top, dayRt.Left + 6, dayRt.Bottom);
											}
									Increment(ref date, ref resVisibleIndex, 1);
								}
								// Hour appointments
								PaintShadows(g, CurrentHours, MarkerWidth, false);
								// Unselected items are painted first so that selected ones and
								// their markers end up on top.
								foreach (Appointment appointment in this.CurrentHours)
									if (!appointment.Selected)
										InvokePaintAppointment(new PaintAppointmentEventArgs(g, appointment));
								foreach (Appointment appointment in this.CurrentHours)
									if (appointment.Selected)
										InvokePaintAppointment(new PaintAppointmentEventArgs(g, appointment));
							}
				}

				private void paintLinks(Graphics g) {
					Rectangle restrictRt = GetRegionRectangle(Regions.HoursWorkspace);
					using (Pen linePen = new Pen(ControlPaint.Dark(LineColor), 2)) {
						linePen.DashStyle = DashStyle.Dash;
						// Links join consecutive entries of Appointments in collection order, not
						// in display order.
						for (int i = 0; i < Appointments.Count - 1; i++) {
							Appointment ap1 = Appointments[i];
							Appointment ap2 = Appointments[i + 1];
							int vri1 = ap1.VisibleResourceIndex;
							int vri2 = ap2.VisibleResourceIndex;
							if (ap1.LinkWithNext && vri1 >= 0 && vri2 >= 0 && !ap1.AllDayEvent && !ap2.AllDayEvent) {
								int top1 = GetHourTopPoint(ap1.End.TimeOfDay);
								int top2 = GetHourTopPoint(ap2.Start.TimeOfDay);
								// Only drawn when the second item's start is within the hours
								// workspace, with 2 px of slack at the top.
								if (restrictRt.Top - 2 <= top2 && top2 <= restrictRt.Bottom) {
									// Ordered so that ap1 is the one in the lower visible resource
									// index, which decides which end is taken from which
									// appointment.
									if (vri1 > vri2) { // Exchange
										Appointment tmp = ap1;
										ap1 = ap2;
										ap2 = tmp;
										int tmpI = vri1;
										vri1 = vri2;
										vri2 = tmpI;
										tmpI = top1;
										top1 = top2;
										top2 = tmpI;
									}
									// The first can be to the left of restrictRt, in such a case we have to draw in
									int left = int.MinValue, c = GetColumn(ap1.dateStop.Date, vri1);
									if (c < VisibleColumns) {
										// If ap1 ends before the first visible column, the line
										// starts at the workspace's left edge. Otherwise it starts
										// at its last rectangle, and nothing is drawn if it has
										// none.
										if (c < 0) {
											left = restrictRt.Left;
										} else {
											foreach (Rectangle rt in GetAppointmentRectangles(ap1)) {
												left = rt.Left;
											}
											if (left == int.MinValue)
												continue;
										}

										int right = int.MinValue;
										c = GetColumn(ap2.dateStart.Date, vri2);
										if (c >= 0) {
											// If ap2 starts past the last column, the line ends at
											// the right edge. Otherwise it ends at its last
											// rectangle, and is skipped if ap2 starts before the
											// view.
											if (c >= VisibleColumns) {
												right = restrictRt.Right;
											} else {
												foreach (Rectangle rt in GetAppointmentRectangles(ap2)) {
													right = rt.Right;
												}
												if (right == int.MinValue)
													continue;
											}
											g.DrawLine(linePen, left, top1, right, top2);
										}
									}
								}
							}
						}
					}
				}

				#endregion


				/// <summary>
				/// OnPaint function overload.
				/// </summary>
				/// <param name="e">PaintEvenrArgs</param>
				protected override void OnPaint(PaintEventArgs e) {
					// measures runs before any painting because labelHeight feeds every region
					// rectangle used below.
					noFittedAps.Clear();
					Graphics g = e.Graphics;
					measures(g);

					paintHoursWorkspace(g); // must be 1st due to filling a background
					paintHoursLabel(g);
					paintDaysLabel(g);
					paintResourcesLabel(g);
					paintDaysWorkspace(g);
					paintLinks(g);
					paintScrollbarSpace(g);
					baseOnPaint(e);
				}

				#region Printing
				internal override void beforePrint() {
					// The current view is saved so that afterPrint can restore it once every page
					// is done.
					printInfo.Data["FirstDate"] = FirstDate;
					printInfo.Data["FirstResource"] = FirstResource;
					printInfo.Data["FirstHour"] = FirstHour;

					DateRes dr;
					// Later horizontal pages continue from the position the previous page stored.
					if (printInfo.HorizontalPageNumber > 0) {
						dr = (DateRes)printInfo.GetDataH();
						FirstDate = dr.Date;
						FirstResource = dr.Resource;
					}
					dr = new DateRes(FirstDate, FirstResource);
					printInfo.printedBeginDateTime = FirstDate;
					Increment(ref dr.Date, ref dr.Resource, VisibleColumns);// minus one not taken into account
					printInfo.printedEndDateTime = dr.Date;
					// Another page to the right is needed when the next column is before MaxDate,
					// or on MaxDate with resources left.
					printInfo.hasPageAtRight = dr.Date < MaxDate || dr.Date == MaxDate && dr.Resource < Resources.Visible.Count;
					if (printInfo.hasPageAtRight)
						printInfo.SetDataH(dr);
					// Every resource is printed and there is never a page below, so pages only run
					// horizontally.
					printInfo.printedFirstResource = 0;
					printInfo.printedLastResource = ResCount - 1;
					printInfo.hasPageAtBottom = false;
				}

				/// <summary>
				/// A mutable pair so its fields can be advanced by ref through Increment and stored
				/// between pages.
				/// </summary>
				private class DateRes {
					public DateTime Date;
					public int Resource;
					public DateRes(DateTime date, int resource) {
						Date = date;
						Resource = resource;
					}
				}

				internal override void afterPrint() {
					// FirstDate is restored before FirstResource, so the resource range check runs
					// against the restored layout.
					FirstDate = (DateTime)printInfo.Data["FirstDate"];
					FirstResource = (int)printInfo.Data["FirstResource"];
					FirstHour = (System.TimeSpan)printInfo.Data["FirstHour"];
				}
				#endregion


				/// <summary>
				/// Determines a location of the specified point.
				/// </summary>
				/// <param name="pt">A point to be tested.</param>
				/// <returns>A Regions member.</returns>
				public Regions HitTest(Point pt) {
					// Regions are tested in a fixed order. Any point that matches none of them,
					// such as the scroll bar corner, is reported as DaysLabel.
					Rectangle rt = GetRegionRectangle(Regions.DaysWorkspace);
					if (rt.Contains(pt))
						return Regions.DaysWorkspace;

					rt = GetRegionRectangle(Regions.ResourcesLabel);
					if (rt.Contains(pt))
						return Regions.ResourcesLabel;

					rt = GetRegionRectangle(Regions.HoursLabel);
					if (rt.Contains(pt))
						return Regions.HoursLabel;

					if (GetRegionRectangle(Regions.HoursWorkspace).Contains(pt))
						return Regions.HoursWorkspace;

					return Regions.DaysLabel;
				}

				/// <summary>
				/// Day rectangles start right of the hours label and cover the full height, so
				/// points in the hours label or past the last day return DateTime.MinValue.
				/// </summary>
				private DateTime HitDayTest(Point pt) {
					DateTime date = FirstDate;
					while (true) {
						Rectangle rt = GetDayRectangle(date);
						if (rt.Left > InternalWidth)
							return DateTime.MinValue;
						else if (rt.Contains(pt))
							return date;

						date = date.AddDays(1);
					}
				}

				private TimeSpan HitHourTest(Point pt) {
					// The x range covers the whole client width, including the hours label, so
					// label clicks also resolve to a time.
					if (0 > pt.X || pt.X >= clientWidth)
						return TimeSpan.MinValue;

					int itemCount = hourItemCount;
					int y0 = InternalHeight - itemCount * hourTaskHeight - HorizontalScrollBarHeight;
					if (pt.Y < y0)
						return TimeSpan.MinValue;

					y0 = pt.Y - y0; // From a control's top
					// Whole rows from the top of the workspace. For example, a workspace top at
					// 150 and a click at y=200 give 50/19 = row 2, which is FirstHour plus two
					// cells.
					y0 /= hourTaskHeight;
					TimeSpan result = FirstHour + CalendarTools.Mul(CellTimeSpan, y0);

					return result;
				}

				/// <summary>
				/// Gets a date and time corresponding to the specified point in a control.
				/// </summary>
				/// <param name="pt">A point in a control.</param>
				/// <returns>A date and time.</returns>
				/// <remarks>The method is used when clicking on the control. The time is calcualted from an hour rectangle.</remarks>
				public override DateTime HitDateTimeTest(Point pt) {
					DateTime date = HitDayTest(pt);
					if (date == DateTime.MinValue)
						return DateTime.MinValue;
					TimeSpan time = HitHourTest(pt);
					if (time == TimeSpan.MinValue)
						time = TimeSpan.Zero;
					else if (time < FirstHourOfDay)
						time += OneDay;
					return date + time;
				}


				/// <summary>
				/// Return a resourse index corresponding to the point in a resource bar.
				/// </summary>
				/// <param name="pt">A point to be tested.</param>
				/// <returns>A resource index if the point is in a resource column of the control; otherwise 0.</returns>
				public override int HitResourceTest(Point pt) {
					// Uses full-height columns right of the hours label. It returns the Resources
					// index, and 0 once the point is past the last column.
					Rectangle all = new Rectangle(getHoursLabelWidth(), 0, InternalWidth - getHoursLabelWidth() - VerticalScrollBarWidth, InternalHeight);
					DateTime date = FirstDate;
					int res = FirstResource;
					while (true) {
						Rectangle rt = getResourceRectangle(all, date, res);
						if (rt.Contains(pt))
							return Resources.Visible[res].Index;
						else if (rt.Left > all.Right)
							return 0;
						Increment(ref date, ref res, 1);
					}
				}

				/// <summary>
				/// Gets an Appointment located in the specified point of a control.
				/// </summary>
				/// <param name="pt">A point.</param>
				/// <returns>An Appointment object if it was located at the point; otherwise null.</returns>
				public override Appointment HitAppointmentTest(Point pt) {
					// Selected items are searched first in both areas because they are painted on
					// top.
					bool isDays = HitTest(pt) == Regions.DaysWorkspace;

					// Find selected
					if (isDays) {
						foreach (Appointment ap in this.CurrentDays)
							if (ap.Selected)
								foreach (Rectangle rt in GetAppointmentRectangles(ap))
									if (rt.Contains(pt))
										return ap;
						foreach (Appointment ap in this.CurrentDays)
							if (!ap.Selected)
								foreach (Rectangle rt in GetAppointmentRectangles(ap))
									if (rt.Contains(pt))
										return ap;
					} else {
						// Hours
						foreach (Appointment ap in this.CurrentHours)
							if (ap.Selected) {
								foreach (Rectangle rt in GetAppointmentRectangles(ap))
									if (rt.Contains(pt))
										return ap;
							}

						foreach (Appointment ap in this.CurrentHours)
							if (!ap.Selected) {
								foreach (Rectangle rt in GetAppointmentRectangles(ap))
									if (rt.Contains(pt))
										return ap;
							}
					}
					return null;
				}
				internal override AppRegion HitAppointmentRegion(Appointment ap, Point pt) {
					int resourceIndex = ap.VisibleResourceIndex;
					if (resourceIndex < 0) return AppRegion.None;
					List<Rectangle> rects = new List<Rectangle>(GetAppointmentRectangles(ap));

					// Same first/last piece test as in DrawAppointment, but here all-day items are
					// also shifted by FirstHourOfDay.
					bool isFirstDate = GetColumn((ap.Start - FirstHourOfDay).Date, resourceIndex) >= 0,
						isLastDate = GetColumn((ap.End - FirstHourOfDay).Date, resourceIndex) < VisibleColumns;

					for (int i = 0; i < rects.Count; i++) {
						Rectangle rt = rects[i];
						if (rt.Contains(pt)) {
							if (ap.AllDayEvent) {
								// For all-day items, the outer 3 px are resize margins, only on
								// the real first or last piece and only within the visible days.
								if (isFirstDate && i == 0 && rt.Left <= pt.X && pt.X < rt.Left + 3 && ap.dateStart >= FirstDate)
									return AppRegion.BeginMargin;
								if (isLastDate && i == rects.Count - 1 && rt.Right - 3 <= pt.X && pt.X < rt.Right && ap.dateStop <= FirstDate.AddDays(VisibleColumns))
									return AppRegion.EndMargin;
							} else {
								// For timed items, the left busy strip is its own region for
								// dragging.
								if (rt.X <= pt.X && pt.X < rt.X + MarkerWidth)
									return AppRegion.Marker;
								// Selected items use the marker height as their top and bottom
								// resize margin, and others use 3 px, only on the first and last
								// pieces.
								int idx = ap.Selected ? MarkerWidth : 3;
								if (rt.Top <= pt.Y && pt.Y < rt.Top + idx && i == 0) return AppRegion.BeginMargin;
								else if (rt.Bottom - idx <= pt.Y && pt.Y < rt.Bottom && i == rects.Count - 1) return AppRegion.EndMargin;
							}
							return AppRegion.Content;
						}
					}
					return AppRegion.None;
				}

				#region Keyboard Support
				private TimeSpan cursorTime {
					get {
						DateTime dt = SelectedDateBegin;
						// The keyboard selection spans a whole day when both ends sit at midnight,
						// and one cell otherwise.
						if (dt.TimeOfDay == System.TimeSpan.Zero && SelectedDateEnd.TimeOfDay == System.TimeSpan.Zero)
							return OneDay;
						return CellTimeSpan;
					}
				}
				internal override void checkSelected() {
					if (SelectedDateBegin == DateTime.MinValue) {
						// With no selection yet, the cursor starts at the top visible row of the
						// first day.
						SelectedDateBegin = FirstDate.Add(FirstHour);
						SelectedDateEnd = SelectedDateBegin;
					}
				}

				internal override void updateSelection(DateTime dateBegin, DateTime dateEnd, int resource, bool growEnd, bool ensureSelection) {
					// When the date may not change, selections starting before the first day or
					// ending after the last visible day are ignored.
					if (!AllowDateChange) {
						if (dateBegin.Date < FirstDate)
							return;

						DateTime last = FirstDate;
						int res = FirstResource;
						Increment(ref last, ref res, VisibleColumns - 1);
						if (dateEnd > last.AddDays(1))
							return;
					}
					base.updateSelection(dateBegin, dateEnd, resource, growEnd, ensureSelection);
				}

				internal override bool processKey(KeyEventArgs e) {
					switch (e.KeyData) {
						#region Walk
						case Keys.Down:
						case Keys.Down | Keys.Shift:
							// Down and Up move by one cell. With Shift, the selection is extended
							// instead of moved.
							moveCursor(e.Shift, this.CellTimeSpan, this.cursorTime, SelectedResource);
							return true;
						case Keys.Up | Keys.Shift:
						case Keys.Up:
							moveCursor(e.Shift, -this.CellTimeSpan, this.cursorTime, SelectedResource);
							return true;
						case Keys.Right | Keys.Shift:
						case Keys.Right:
							int resId2;
							// Right and Left move to the next or previous resource. The time moves
							// by a day only when no resources exist or the resource index wraps.
							if (addColumnIndex(1, out resId2))
								moveCursor(e.Shift, OneDay, this.cursorTime, resId2);
							return true;
						case Keys.Left | Keys.Shift:
						case Keys.Left:
							if (addColumnIndex(-1, out resId2))
								moveCursor(e.Shift, -OneDay, this.cursorTime, resId2);
							return true;
						#endregion
						case Keys.Home:
						case Keys.Home | Keys.Shift:
							// Home and End go to the work hours of the selected day. The Control
							// variants go to the logical day's edges.
							moveCursor(e.Shift, SelectedDateBegin.Date + WorkHourBegin, cursorTime, SelectedResource);
							return true;
						case Keys.End:
						case Keys.End | Keys.Shift:
							moveCursor(e.Shift, SelectedDateEnd.Date + WorkHourEnd - CellTimeSpan, cursorTime, SelectedResource);
							return true;
						case Keys.Home | Keys.Control:
						case Keys.Home | Keys.Shift | Keys.Control:
							moveCursor(e.Shift, SelectedDateBegin.Date + FirstHourOfDay, cursorTime, SelectedResource);
							return true;
						case Keys.End | Keys.Control:
						case Keys.End | Keys.Shift | Keys.Control:
							moveCursor(e.Shift, SelectedDateEnd.Date + FirstHourOfDay - CellTimeSpan, cursorTime, SelectedResource);
							return true;
					}
					return false;
				}
				/// <summary>
				/// Without resources, it returns true and keeps the selected resource, so the
				/// cursor moves by a day. With resources, stepping past either end wraps and
				/// returns true for a day move. Otherwise it selects the neighbour itself and
				/// returns false. For example, at visible index 2 of 3, +1 wraps to index 0 and the
				/// next day.
				/// </summary>
				private bool addColumnIndex(int delta, out int resourceIndex) {
					resourceIndex = SelectedResource;
					if (!isResourceBar)
						return true;
					resourceIndex = Resources.GetVisibleIndex(resourceIndex);
					resourceIndex += delta;
					if (resourceIndex >= Resources.Visible.Count) {
						resourceIndex = Resources.Visible[0].Index;
						return true;
					}
					if (resourceIndex < 0) {
						resourceIndex = Resources.Visible[Resources.Visible.Count - 1].Index;
						return true;
					}
					resourceIndex = Resources.Visible[resourceIndex].Index;
					SelectedResource = resourceIndex;
					return false;
				}
				#endregion

				internal override Appointment getNext(Appointment ap) {
					if (ap == null) {
						// Tab order visits all-day items first, then timed items.
						if(CurrentDays.Count > 0)
							return CurrentDays[0];
						else if(CurrentHours.Count > 0)
							return CurrentHours[0];
					} else {
						int idx = CurrentDays.IndexOf(ap);
						if(idx >= 0) {
							idx++;
							if(idx < CurrentDays.Count)
								return CurrentDays[idx];
							idx = 0;
						} else
							idx = CurrentHours.IndexOf(ap) + 1;
						if(idx < CurrentHours.Count)
							return CurrentHours[idx];
					}
					return null;
				}

				internal override Appointment getPrevious(Appointment ap) {
					if(ap == null) {
						if(CurrentHours.Count > 0)
							return CurrentHours[CurrentHours.Count - 1];
						else if(CurrentDays.Count > 0)
							return CurrentDays[CurrentDays.Count - 1];
					} else {
						// Reverse order: the first timed item steps back to the last all-day item.
						int idx = CurrentHours.IndexOf(ap);
						if (idx > 0)
							return CurrentHours[idx - 1];
						else if(idx == 0)
							idx = CurrentDays.Count;
						else
							idx = CurrentDays.IndexOf(ap);
						if(--idx >= 0)
							return CurrentDays[idx];
					}
					return null;
				}

				internal override void invokeClick(MouseEventArgs e) {
					switch (HitTest(e.Location)) {
						case Regions.DaysWorkspace:
							OnDateTimeClick(new DateTimeClickEventArgs(HitDayTest(e.Location), true, HitResourceTest(e.Location), this, e));
							break;
						case Regions.ResourcesLabel:
							OnResourceClick(new ResourceClickEventArgs(HitResourceTest(e.Location), this, e));
							break;
						case Regions.HoursLabel:
							TimeSpan ts = HitHourTest(e.Location);
							if (ts >= TimeSpan.Zero)
								OnDateTimeClick(new DateTimeClickEventArgs(new System.DateTime(1, 1, 1) + ts, false, -1, this, e));
							break;
						case Regions.HoursWorkspace:
							OnDateTimeClick(new DateTimeClickEventArgs(HitDateTimeTest(e.Location), false, HitResourceTest(e.Location), this, e));
							break;
						case Regions.DaysLabel:
							OnDateTimeClick(new DateTimeClickEventArgs(HitDayTest(e.Location), true, -1, this, e));
							break;
					}
				}

				internal override void mouseClick(MouseEventArgs e, bool grow) {
					Point pt = new Point(e.X, e.Y);
					DateTime d = HitDayTest(pt);
					if (d == DateTime.MinValue) return;
					// Selection length defaults to a whole day, which is used for the band and the
					// labels. Clicks in the hours use one cell.
					TimeSpan sp = OneDay; int r = -1;
					Regions hitRg = HitTest(pt);
					switch (hitRg) {
						case Regions.ResourcesLabel:
						case Regions.DaysWorkspace:
							// While the band is hidden, clicks in it or on resource labels do
							// nothing.
							if (!AllDayVisible) return;
							r = HitResourceTest(pt);
							d += FirstHourOfDay;
							break;
						case Regions.HoursLabel:
						case Regions.HoursWorkspace:
							TimeSpan ts = HitHourTest(pt);
							if (ts == TimeSpan.MinValue) return;
							if (hitRg == Regions.HoursWorkspace)
								r = HitResourceTest(pt);
							d += ts;
							sp = CellTimeSpan;
							break;
						case Regions.DaysLabel:
							d += FirstHourOfDay;
							break;
					}
					if (r < 0)
						r = SelectedResource;
					Appointments.UnselectAll();
					moveCursor(grow, d, sp, r);
				}
				#region Canges
				internal override System.Windows.Forms.Cursor getCursorAppearance(Point pt, Appointment ap) {
					// All-day items are resized horizontally across days, and timed items
					// vertically across hours.
					return ap.AllDayEvent ? Cursors.SizeWE : Cursors.SizeNS;
				}

				internal override bool recalcPointOnDrag(ref Point pt) {
					// With the band hidden, dragging over the top labels is refused.
					if (!AllDayVisible) {
						Regions x = HitTest(pt);
						if (x == Regions.ResourcesLabel || x == Regions.DaysLabel)
							return false;
					}
					GrowAppointmentHandler growHandler = mouseHandler as GrowAppointmentHandler;
					if (growHandler != null) {
						if (!growHandler.Appointment.AllDayEvent && growHandler.Appointment.Selected) {
							// For a selected timed item, the point is offset by 6 px towards the
							// body, to make up for the resize markers drawn outside it.
							if (growHandler.Begin) pt.Y += 6;
							else pt.Y -= 6;
						}
					}
					return true;
				}

				internal override bool recalcAllDayOnDrag(Point pt, Appointment ap) {
					if (!AllDayVisible)
						return false;
					Regions x = HitTest(pt);
					// Dropping on the band or the day label turns the drag into an all-day one,
					// but only while the band is visible.
					return x == Regions.DaysWorkspace || x == Regions.DaysLabel;
				}
				#endregion
				#region Regions
				/// <summary>
				/// Regions enumerator.
				/// </summary>
				public enum Regions {
					/// <summary>
					/// The left portion of a control containing hour labels.
					/// </summary>
					HoursLabel,
					/// <summary>
					/// The top portion containing resource labels.
					/// </summary>
					ResourcesLabel,
					/// <summary>
					/// The top portion containing labels of days.
					/// </summary>
					DaysLabel,
					/// <summary>
					/// The bottom great part below the days.
					/// </summary>
					HoursWorkspace,
					/// <summary>
					/// It is the dark rectangle which shows all appointments and free and busy hours.
					/// </summary>
					DaysWorkspace
				};
				#endregion
	}
}

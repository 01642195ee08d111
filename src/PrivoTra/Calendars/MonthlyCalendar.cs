/*
 * Lays out a month grid of week rows and day columns, optionally with a resource column on the
 * left that splits each day cell into one horizontal band per visible resource. Geometry builds up
 * from GetColumnX and GetRowY to GetDayRectangle and then GetResourceRectangle, and hit testing,
 * painting and appointment placement all reuse that chain. addAp gives each appointment a stacking
 * level in per-resource, per-week dictionaries and records the highest level per day in
 * maxIndexes, and GetAppointmentRectangles reads those levels back to yield one rectangle per week
 * segment. Printing stores FirstDate in beforePrint, pages downward through blocks of weeks, and
 * restores FirstDate in afterPrint.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PrivoTra.Calendars.Design;

namespace PrivoTra.Calendars
{
	/// <summary>
	/// MonthlyCalendar.
	/// </summary>
	[DesignerAttribute(typeof(BaseCalendarDesigner))]
	[GuidAttribute("724C8078-7349-42b4-AF8B-BB2592F7164C")]
	[ComVisible(true),
	ToolboxItem(true)]
	public class MonthlyCalendar : TabularCalendar
	{
		/// <summary>
		/// Height of the weekday header strip; GetRowY offsets every week row by this amount.
		/// </summary>
		private const int labelHeight = 20;
		/// <summary>
		/// Height of the day-number strip at the top of each day cell; resource bands in
		/// GetResourceRectangle start below it, and the header region in GetRegionRectangle uses it
		/// too, so both constants must stay equal for rows to line up.
		/// </summary>
		private const int dayLabelHeight = 20;

		public MonthlyCalendar() : this(null) {}

		private MonthlyViewModes viewMode = MonthlyViewModes.FirstMonday;
		private string dayLabelFormat = "{0:%d}";
		private string dayMonthLabelFormat = "{0:MMMM} {0:%d}";
		private Color alternativeMonthColor = Color.Cornsilk;

		internal MonthlyCalendar(RootCalendar root) : base(root,false, true)
		{
			SelectedAppointmentColor = SystemColors.Highlight;
		}

		#region ??????? ????????? ?????

		/// <summary>
		/// A month view shows five week rows unless VisibleWeeks is set otherwise.
		/// </summary>
		internal override int DefaultVisibleWeeks
		{
			get
			{
				return 5;
			}
		}

		internal override ScrollBar Scroll
		{
			get
			{
				return vScroll;
			}
		}

		/// <summary>
		/// Places an appointment by first fit. For every visible week it touches, it takes the
		/// lowest level at which no appointment already in that week overlaps its inclusive day
		/// range. Example: A covers days 2–4 at level 0, so B on days 4–5 collides at day 4 and
		/// gets level 1, and C on days 5–6 fits back at level 0.
		/// </summary>
		internal override void addAp(Appointment ap)
		{
			int idx = ap.VisibleResourceIndex;
			// A negative visible index means the resource is hidden, so the appointment is not
			// laid out.
			if (idx < 0) return;
			int startIdx = getDateIdx(ap.dateStart, false);
			int endIdx = getDateIdx(ap.dateStop, true);

			int w1 = startIdx / 7;
			int w2 = endIdx / 7;

			// Nothing is stored when w2 is negative or w1 is at or past the last visible week; the
			// loop below clamps the rest of the range to weeks 0..VisibleWeeks-1.
			if (w2 < 0 || VisibleWeeks <= w1) return;

			sortedItems.Add(ap);

			Dictionary<Appointment,int>[] row = items[idx];

			// The per-week array for a resource is created only when its first appointment
			// arrives, with one slot per visible week.
			if (row == null)
			{
				items[idx] = row = new Dictionary<Appointment, int>[this.VisibleWeeks];
			}

			for (int i = Math.Max(0,w1); i <= Math.Min(VisibleWeeks-1, w2); i++)
			{
				Dictionary<Appointment,int> r = row[i];

				if (r == null)
				{
					row[i] = r = new Dictionary<Appointment,int>();
				}

				int level = 0;

				while (true)
				{
					bool isOk = true;

					// Only entries already on the candidate level are checked, and their day
					// indexes are recomputed from their own start and stop dates.
					foreach (KeyValuePair<Appointment,int> p in r)
					{
						if (p.Value == level)
						{
							int s = getDateIdx(p.Key.dateStart, false);
							int e = getDateIdx(p.Key.dateStop, true);

							if (e >= startIdx && endIdx >= s)
							{
								isOk = false;
								break;
							}
						}
					}

					if (isOk)
					{
						r[ap] = level;

						// Raises maxIndexes for each day of week i that the appointment covers.
						// Example: in week 1, for an appointment on days 5–9, j runs 7 to 9.
						for (int j = Math.Max(7*i,startIdx); j <= Math.Min(7*i+6,endIdx);j++)
						{
							if (maxIndexes[j,idx] < level)
							{
								maxIndexes[j,idx] = level;
							}
						}

						break;
					}

					level++;
				}
			}
		}

		[Category("Appearance")]
		[DefaultValue(MonthlyViewModes.FirstMonday)]
		[Description("Determines the first day on the left side of a calendar or placing Saturday and Sunday in a single column.")]
		public MonthlyViewModes ViewMode
		{
			get
			{
				return viewMode;
			}
			// Switching into or out of FirstSunday moves FirstDate by one day so the grid still
			// starts on the matching weekday. Changes between FirstMonday and SaturdayWithSunday
			// keep FirstDate, because both start on Monday.
			set
			{
				if (viewMode == value) return;

				bool oldValue = isFirstSunday;

				viewMode = value;

				if (oldValue && !isFirstSunday)
				{
					this.FirstDate = this.FirstDate.AddDays(1);
				}
				else if (!oldValue && isFirstSunday)
				{
					this.FirstDate = this.FirstDate.AddDays(-1);
				}

				Invalidate();
			}
		}

		private bool isFirstSunday
		{
			get
			{
				return ViewMode == MonthlyViewModes.FirstSunday;
			}
		}

		/// <summary>
		/// Snaps a date back to the start of its week, on Sunday in FirstSunday mode and on Monday
		/// otherwise.
		/// </summary>
		internal override DateTime GetRoundedDate(DateTime date)
		{
			if (isFirstSunday)
			{
				return CalendarTools.GetFirstDate(date,DayOfWeek.Sunday);
			}

			return CalendarTools.GetFirstDate(date,DayOfWeek.Monday);
		}

		/// <summary>
		/// Without a resource bar, SaturdayWithSunday folds the weekend into a sixth column; with a
		/// resource bar all seven days keep their own column index.
		/// </summary>
		private int NCols
		{
			get
			{
				if (ViewMode == MonthlyViewModes.SaturdayWithSunday && !isResourceBar)
				{
					return 6;
				}
				return 7;
			}
		}
		
		[Category("Appearance")]
		[DefaultValue("{0:%d}")]
		[Description("Determines a format of a day number displayed in headers of day rectangles.")]
		public string DayLabelFormat
		{
			get
			{
				return dayLabelFormat;
			}
			set
			{
				dayLabelFormat = value;
				Invalidate();
			}
		}

		[Category("Appearance")]
		[DefaultValue("{0:MMMM} {0:%d}")]
		[Description("Sets a format of a number of day and month in headers of rectangles of the first and the last day of a month.")]
		public string DayMonthLabelFormat
		{
			get
			{
				return dayMonthLabelFormat;
			}
			set
			{
				dayMonthLabelFormat = value;
				Invalidate();
			}
		}

		[Category("Colors")]
		[DefaultValue(typeof(Color),"Cornsilk")]
		[Description("Alternatywny kolor dni roboczych w miesiącu.")]
		public Color AlternativeMonthColor
		{
			get
			{
				return alternativeMonthColor;
			}
			set
			{
				if (alternativeMonthColor == value) return;

				alternativeMonthColor = value;

				Invalidate();
			}
		}

		# region ??????? ????????? ???????? (??? ??????)

		private int resourceWidth
		{
			get
			{
				if (!this.isResourceBar) return 0;

				return 60;
			}
		}

		/// <summary>
		/// Width left for day columns after the resource column and the vertical scroll bar are
		/// taken out.
		/// </summary>
		private int workspaceWidth
		{
			get
			{
				return InternalWidth - resourceWidth - VerticalScrollBarWidth;
			}
		}

		public Rectangle GetRegionRectangle(Regions region)
		{
			switch (region)
			{
				case Regions.DaysLabel:
					return new Rectangle(resourceWidth, 0, workspaceWidth, dayLabelHeight);
				case Regions.DaysWorkspace:
					return new Rectangle(resourceWidth, dayLabelHeight, workspaceWidth, InternalHeight - dayLabelHeight);
				case Regions.ResourcesLabel:
					if (!this.isResourceBar)
					{
						return Rectangle.Empty;
					}
					return new Rectangle(0, 0, resourceWidth, InternalHeight);
				default:
					throw new ArgumentOutOfRangeException("region");
			}
		}

		/// <summary>
		/// Returns the left x of a column by dividing the workspace evenly. In SaturdayWithSunday,
		/// column 6 (Sunday, used only with a resource bar) starts halfway across the sixth column,
		/// so Saturday and Sunday sit side by side. Example: w=600 gives column 5 at 500, column 6
		/// at 550 and the right edge at 600, each plus resourceWidth.
		/// </summary>
		private int GetColumnX(int column)
		{
			int cols;

			if (ViewMode == MonthlyViewModes.SaturdayWithSunday)
			{
				cols = 6;
			}
			else
			{
				cols = 7;
			}

			int w = workspaceWidth;

			if (column >= cols)
			{
				if (column == 6 && this.isResourceBar)
				{
					return w + resourceWidth - w/cols/2;
				}

				return w + resourceWidth;
			}

			return (column*w)/cols + resourceWidth;
		}

		/// <summary>
		/// Row y is spread evenly below the header, and any row past the last one returns
		/// InternalHeight so the bottom row reaches the control's edge. Example: InternalHeight 520
		/// with 5 weeks gives row 2 at 2*500/5+20 = 220.
		/// </summary>
		private int GetRowY(int row)
		{
			int height = InternalHeight - labelHeight;

			if (row >= this.VisibleWeeks) return InternalHeight;

			return (row*height)/this.VisibleWeeks + labelHeight;
		}

		/// <summary>
		/// Returns Rectangle.Empty for dates outside FirstDate..LastDate. In SaturdayWithSunday
		/// without a resource bar, Saturday and Sunday share the last column: Saturday takes the
		/// top half and Sunday the rest.
		/// </summary>
		public Rectangle GetDayRectangle(DateTime date)
		{
			Rectangle rt = Rectangle.Empty;

			if (FirstDate <= date && date <= LastDate)
			{
				int i  = getDateIdx(date, false);

				int w = i/7;
				int d = Math.Min(i % 7, this.NCols-1);

				int left = GetColumnX(d);
				int top = GetRowY(w);

				rt = new Rectangle(left,top,GetColumnX(d+1)-left,GetRowY(w+1)-top);

				if (ViewMode == MonthlyViewModes.SaturdayWithSunday && !isResourceBar && i % 7 >= 5)
				{
					int h2 = rt.Height/2;
                    
					if (i % 7 == 5)
					{
						rt.Height = h2;
					}
					else
					{
						rt.Y += h2;
						rt.Height -= h2;
					}
				}
			}

			return rt;
		}

		/// <summary>
		/// Splits the part of a day cell below its day-number strip into equal bands, one per
		/// visible resource. Example: a 100-pixel cell with 3 visible resources leaves 80; band 1
		/// spans 26 to 53, so it starts 46 pixels down and is 27 pixels high.
		/// </summary>
		public override Rectangle GetResourceRectangle(DateTime date, int resourceIndex)
		{
			// The index is checked against all resources and then mapped to its visible position;
			// a hidden resource yields an empty rectangle rather than an exception.
			if (0 > resourceIndex || resourceIndex >= ResCount)
			{
				throw new ArgumentOutOfRangeException("resourceIndex");
			}

			resourceIndex = Resources.GetVisibleIndex(resourceIndex);

			if (resourceIndex < 0)
			{
				return Rectangle.Empty;
			}
			
			Rectangle dt = GetDayRectangle(date);

			if (dt == Rectangle.Empty) return dt;

			int top = (resourceIndex*(dt.Height-dayLabelHeight))/ResVisibleCount;
			int bottom = ((resourceIndex+1)*(dt.Height-dayLabelHeight))/ResVisibleCount;

			dt.Y += top + dayLabelHeight;
			dt.Height = bottom - top;

			return dt;
		}

		/// <summary>
		/// The header is tested first. The resources label is empty without a resource bar, so
		/// every other point counts as workspace.
		/// </summary>
		public override Regions HitTest(Point pt)
		{
			Rectangle rc = GetRegionRectangle(Regions.DaysLabel);

			if (rc.Contains(pt))
			{
				return Regions.DaysLabel;
			}

			if (GetRegionRectangle(Regions.ResourcesLabel).Contains(pt))
			{
				return Regions.ResourcesLabel;
			}

			return Regions.DaysWorkspace;
		}

		/// <summary>
		/// Scans visible days from last to first and returns the first cell containing the point,
		/// or DateTime.MinValue when none does.
		/// </summary>
		public override DateTime HitDateTimeTest(Point pt)
		{
			for (DateTime date = LastDate; date >= FirstDate; date = date.AddDays(-1))
			{
				if (GetDayRectangle(date).Contains(pt))
				{
					return date;
				}
			}

			return DateTime.MinValue;
		}

		/// <summary>
		/// Only the y coordinate is compared. Bands are tried week by week in top-down order, so a
		/// point in a week's day-number strip resolves to that week's first visible resource.
		/// Returns -1 below the last band.
		/// </summary>
		public override int HitResourceTest(Point pt)
		{
			for (int w = 0; w < VisibleWeeks; w++)
			{
				for (int r = 0; r < ResVisibleCount; r++)
				{
					int res = Resources.Visible[r].Index;
					
					Rectangle rt = GetResourceRectangle(
						FirstDate.AddDays(7*w),
						res
						);

					if (pt.Y < rt.Bottom)
					{
						return res;
					}
				}
			}

			return -1;
		}
		#endregion

		#region ???????
		/// <summary>
		/// Draws one name cell per visible resource in every week row. Each cell takes its vertical
		/// extent from the matching band of the week's first day and is widened to the resource
		/// column. A light line separates resources and a normal line separates weeks.
		/// </summary>
		private void paintResourcesLabel(Graphics g)
		{
			if (!this.isResourceBar) return;

			Rectangle rt = GetRegionRectangle(Regions.ResourcesLabel);

			if (rt.Width <= 0) return;

			if (paintBack)
				CalendarTools.FillRectangle(g,rt, ResourcesLabelColor, ResourcesLabelColorSecond,false);

			using (Pen linePenResBright = new Pen(ControlPaint.LightLight(LineColor),1))
			using (Pen linePen = new Pen(LineColor,1))
			using (Brush bodyBrush = new SolidBrush(ForeColor))
			using (Brush bodyBrushSel = new SolidBrush(SelectedAppointmentTextColor))
			{
				for (int w = 0; w < VisibleWeeks; w++)
				{
					DateTime start = this.FirstDate.AddDays(7*w);
					DateTime finish = start.AddDays(7);

					// A resource cell is filled with SelectedColor only when the week overlaps the
					// selected dates and that resource is the selected one.
					bool isWeekSelected = intersected(start,finish,SelectedDateBegin,SelectedDateEnd);

					for (int r = 0; r < ResVisibleCount; r++)
					{
						Resource res = Resources.Visible[r];

						Rectangle resRt = GetResourceRectangle(
							FirstDate.AddDays(7*w),
							res.Index
							);

						resRt.X = rt.X;
						resRt.Width = rt.Width;

						if (r > 0)
						{
							g.DrawLine(linePenResBright,0,resRt.Y-1,InternalWidth,resRt.Y-1);
						}

						bool isResourceSelected = isWeekSelected && SelectedResource == res.Index;
						
						if (isResourceSelected && paintBack)
						{
							using (Brush pb = new SolidBrush(this.SelectedColor))
							{
								g.FillRectangle(pb,resRt);
							}
						}

						resRt.Inflate(-1,-1);

						PaintImageText(g, resRt,
							res.GetImages(),
							ResourceImageAlign == ImageHAlign.Left ? ImageTextAlign.Left : ImageTextAlign.Right,
							res.Text,
							TextResourceAlign,
							null, bodyBrush,
							false
							);
					}

					if (w > 0)
					{
						Rectangle dayRt = GetDayRectangle(start);
						g.DrawLine(linePen,0,dayRt.Y-1,resourceWidth,dayRt.Y-1);
					}
				}

				g.DrawLine(linePen,resourceWidth,0,resourceWidth,InternalHeight);
			}
		}

		/// <summary>
		/// Draws one header per column from the first week's dates, plus the vertical grid line
		/// left of each column after the first, running from the header down to the control's
		/// bottom.
		/// </summary>
		private void paintDaysLabel(Graphics g)
		{
			using (Pen linePen = new Pen(LineColor,1))
			using (StringFormat hdrFormat = new StringFormat(StringFormatFlags.NoWrap|StringFormatFlags.DisplayFormatControl))
			using (Brush hdrBrush = new SolidBrush(ForeColor))
			{
				CalendarTools.SetAlignment(hdrFormat, TextDayAlign);

				hdrFormat.Trimming = StringTrimming.EllipsisWord;

				Rectangle rt = GetRegionRectangle(Regions.DaysLabel);

				if (paintBack)
					CalendarTools.FillRectangle(g,rt, DaysLabelColor, DaysLabelColorSecond);

				for (int d = 0; d < this.NCols; d++)
				{
					DateTime day = this.FirstDate.AddDays(d);

					Rectangle t = GetDayRectangle(day);

					if (d > 0)
					{
						g.DrawLine(linePen,t.X-1,rt.Bottom,t.X-1,InternalHeight);
					}

					t.Y = rt.Y;
					t.Height = rt.Height;

					CalendarTools.DrawBorder3D(g, t);

					t.Inflate(-2,-2);

					if (t.Width > 0)
					{
						string label;

						// Shared weekend columns get abbreviated names: a single day when Saturday
						// and Sunday have their own half columns beside the resource bar, or both
						// days in one label when they share a cell.
						if (d >= 5 && this.ViewMode == MonthlyViewModes.SaturdayWithSunday)
						{
							if (isResourceBar)
							{
								label = string.Format(CultureInfo.CurrentCulture,"{0:ddd}", day);
							}
							else
							{
								label = string.Format(CultureInfo.CurrentCulture,"{0:ddd}/{1:ddd}", day, day.AddDays(1));
							}
						}
						else
						{
							label = string.Format(CultureInfo.CurrentCulture,"{0:dddd}", day);
						}

						g.DrawString(
							label,
							this.Font, hdrBrush, t, hdrFormat
							);
					}
				}
			}
		}

		/// <summary>
		/// Paints every day cell of every visible week: background colour, the day-number strip,
		/// selection and today markers, and the day label.
		/// </summary>
		private void paintDaysWorkspace(Graphics g)
		{
			DateTime today = DateTime.Today;

			Rectangle rc = GetRegionRectangle(Regions.DaysWorkspace);

			if (rc.Width <= 0 || rc.Height <= 0) return;

			if (paintBack)
				CalendarTools.FillRectangle(g,rc, WorkHourColor, WorkHourColorSecond);

			using (StringFormat dFormat = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.DisplayFormatControl))
			using (Brush textBrush = new SolidBrush(ForeColor))
			using (Brush textBrushSel = new SolidBrush(SelectedAppointmentTextColor))
			using (Pen linePen = new Pen(LineColor,1))
			{
				CalendarTools.SetAlignment(dFormat, ContentAlignment.MiddleRight);

				for (int w = 0; w < this.VisibleWeeks; w++)
				{
					DateTime weekDate = this.FirstDate.AddDays(7*w);

					for (int d = 0; d < 7; d++)
					{
						DateTime date = weekDate.AddDays(d);

						Rectangle t = GetDayRectangle(date);

						GetDayInfoEventArgs ee = new GetDayInfoEventArgs(this, date);
						// Handlers of the GetDayInfo event can set a per-day colour; a free day
						// uses FreeHourColor ahead of an individual WorkHourColor.
						OnGetDayInfo(ee);

                        Color dayColor = Color.Empty;
						if ( ee.IndividualWorkColor
                            || ee.FreeDay
                            )
						{
						    dayColor = ee.FreeDay ? ee.FreeHourColor : ee.WorkHourColor;
						}
                        // Without a colour from the event, months whose number differs from the
                        // current month's by an odd amount get AlternativeMonthColor. Example: in
                        // March, April gives 3+4=7 and is shaded, while March and May stay plain.
                        if ( ( (today.Month + date.Month  ) % 2 != 0 )
                            && dayColor == Color.Empty
                            )
						{
							dayColor = AlternativeMonthColor;
						}

						if (dayColor != Color.Empty && paintBack)
						{
							using (Brush b = new SolidBrush(dayColor))
							{
								g.FillRectangle(b,t);
							}
						}
                        
						t.Height = dayLabelHeight;
						g.DrawLine(linePen,t.Left, t.Top-1, t.Right, t.Top-1);

						t.Width -= 1;
						t.Inflate(-1,-1);


						// The selected range is inclusive at SelectedDateBegin and exclusive at
						// SelectedDateEnd.
						bool isWeekSelected = SelectedDateBegin <= date && date < SelectedDateEnd;
						bool isToday = TodayMarkerVisible && date == today;


						if (isWeekSelected || isToday)
						{
							if (t.Width > 0)
							{
								// The gradient runs from SelectedColor, or transparent on an
								// unselected today, toward the lightened today colour on today or
								// toward SelectedColor otherwise; today also gets a marker line
								// two pixels above the strip's bottom.
								if (paintBack)
									CalendarTools.FillRectangle(g,t, isWeekSelected ? SelectedColor : Color.FromArgb(0,0,0,0),
									isToday ? ControlPaint.LightLight(TodayMarkerColor) : SelectedColor);
								if (isToday)
								{
									using (Pen tp = new Pen(TodayMarkerColor))
									{
										g.DrawLine(tp, t.Left, t.Bottom-2, t.Right, t.Bottom-2);
									}
								}
							}
						}

						string format;

						// The first of each month and the first visible cell use the day-and-month
						// format. Both formats are passed to string.Format with the date as
						// argument 0.
						if (date.Day == 1 || (w == 0 && d == 0))
						{
							format = this.DayMonthLabelFormat;
						}
						else
						{
							format = this.DayLabelFormat;
						}

						t.Inflate(-1,-1);

						g.DrawString(
							string.Format(CultureInfo.CurrentCulture,format, date),
							this.Font, (isWeekSelected ? textBrushSel : textBrush), t, dFormat
							);
					}
				}
			}
		}
		#endregion
		#endregion

		/// <summary>
		/// Clears noFittedAps, calls initMargin, then paints backgrounds, the resource column and
		/// headers before appointments, so appointments are drawn on top of the cells.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			noFittedAps.Clear();

			Graphics g = e.Graphics;

			g.SmoothingMode = SmoothingMode.HighQuality;

			initMargin(g);

			this.paintDaysWorkspace(g);
			this.paintResourcesLabel(g);
			this.paintDaysLabel(g);

			this.paintAppointments(g);

			baseOnPaint(e);
		}

		#region ?????? ??? ????????????????? ????????

		/// <summary>
		/// Keeps FirstDate in printInfo.Data for afterPrint. Pages after the first start at the
		/// date the previous page saved with SetDataV. Each page covers 7*VisibleWeeks days, for
		/// example 35 with five weeks, and another page follows while its end is before MaxDate.
		/// All resources fit on one page, so there is never a page to the right.
		/// </summary>
		internal override void beforePrint()
		{
			printInfo.Data["FirstDate"] = FirstDate;

			if (printInfo.VerticalPageNumber > 0)
			{
				FirstDate = (DateTime)printInfo.GetDataV();
			}

			printInfo.printedBeginDateTime = FirstDate;
			printInfo.printedEndDateTime = FirstDate.AddDays(7*VisibleWeeks);
			printInfo.hasPageAtBottom = printInfo.printedEndDateTime < MaxDate;

			if (printInfo.hasPageAtBottom)
			{
				printInfo.SetDataV(printInfo.printedEndDateTime);
			}

			printInfo.printedFirstResource = 0;
			printInfo.printedLastResource = ResCount-1;

			printInfo.hasPageAtRight = false;
		}

		internal override void afterPrint()
		{
			FirstDate = (DateTime)printInfo.Data["FirstDate"];
		}

		#endregion

		#region ver

		/// <summary>
		/// Handles navigation keys and returns true when a key was consumed. Shift is passed on to
		/// moveCursor. Right and Left move one day, Page Down and Page Up move the whole visible
		/// span, and Home and End go to the Monday and the following Sunday of the week, as
		/// CalendarTools.GetFirstDate computes it from SelectedDateBegin.
		/// </summary>
		internal override bool processKey(KeyEventArgs e)
		{
			switch (e.KeyData)
			{
				case Keys.Down:
				case Keys.Down | Keys.Shift:
				{
					int idx;
					TimeSpan ts;

					// When addColumnIndex returns false it has already moved the selection to
					// another resource within the same week, so the date stays put.
					if (addColumnIndex(1, out idx, out ts))
						moveCursor(e.Shift,ts, BaseCalendar.OneDay, idx);
					
					return true;
				}

				case Keys.Up:
				case Keys.Up | Keys.Shift:
				{
					int idx;
					TimeSpan ts;

					if (addColumnIndex(-1, out idx, out ts))
						moveCursor(e.Shift,-ts, BaseCalendar.OneDay, idx);
					
					return true;
				}

				case Keys.Right:
				case Keys.Right | Keys.Shift:
					moveCursor(e.Shift,BaseCalendar.OneDay, BaseCalendar.OneDay, SelectedResource);
					return true;

				case Keys.Left:
				case Keys.Left | Keys.Shift:
					moveCursor(e.Shift,-BaseCalendar.OneDay, BaseCalendar.OneDay, SelectedResource);
					return true;

				case Keys.Next:
				case Keys.Next | Keys.Shift:
					moveCursor(e.Shift, TimeSpan.FromDays(7*VisibleWeeks), BaseCalendar.OneDay, SelectedResource);
					return true;

				case Keys.Prior:
				case Keys.Prior | Keys.Shift:
					moveCursor(e.Shift, - TimeSpan.FromDays(7*VisibleWeeks), BaseCalendar.OneDay, SelectedResource);
					return true;

				case Keys.Home:
				case Keys.Home | Keys.Shift:
				case Keys.Control | Keys.Home:
				case Keys.Control | Keys.Home| Keys.Shift:
					moveCursor(e.Shift, CalendarTools.GetFirstDate(SelectedDateBegin, DayOfWeek.Monday), BaseCalendar.OneDay, SelectedResource);
					return true;

				case Keys.End:
				case Keys.End | Keys.Shift:
				case Keys.Control | Keys.End:
				case Keys.Control | Keys.End| Keys.Shift:
					moveCursor(e.Shift,CalendarTools.GetFirstDate(SelectedDateBegin, DayOfWeek.Monday).AddDays(6) , BaseCalendar.OneDay, SelectedResource);
					return true;
			}

			return false;
		}

		/// <summary>
		/// Works out what one vertical step means. Without a resource bar it is a week, except in
		/// SaturdayWithSunday, where Saturday sits above Sunday: Down goes Saturday to Sunday (1
		/// day) and Sunday to next Saturday (6 days), and Up does the reverse. With a resource bar
		/// it steps to the next or previous visible resource.
		/// </summary>
		private bool addColumnIndex(int delta, out int resourceIndex, out TimeSpan ts)
		{
			resourceIndex = SelectedResource;
			ts = new TimeSpan(7,0,0,0);

			if (!this.isResourceBar)
			{
				if (this.ViewMode == MonthlyViewModes.SaturdayWithSunday)
				{
					switch (this.SelectedDateBegin.DayOfWeek)
					{
						case DayOfWeek.Sunday:

							if (delta > 0)
							{
								ts = new TimeSpan(6,0,0,0);
							}
							else
							{
								ts = new TimeSpan(1,0,0,0);
							}

							break;

						case DayOfWeek.Saturday:

							if (delta > 0)
							{
								ts = new TimeSpan(1,0,0,0);
							}
							else
							{
								ts = new TimeSpan(6,0,0,0);
							}

							break;
					}
				}

				return true;
			}
			
			resourceIndex = Resources.GetVisibleIndex(resourceIndex);

			resourceIndex += delta;

			// Stepping past the last visible resource wraps to the first and returns true, so the
			// caller also moves a week; stepping before the first wraps to the last in the same
			// way. Example: with 3 visible resources and the last selected, Down selects the first
			// resource one week later.
			if (resourceIndex >= Resources.Visible.Count)
			{
				resourceIndex = Resources.Visible[0].Index;
				return true;
			}
			
			if (resourceIndex < 0)
			{
				resourceIndex = Resources.Visible[Resources.Visible.Count-1].Index;
				return true;
			}

			resourceIndex = Resources.Visible[resourceIndex].Index;

			SelectedResource = resourceIndex;
			return false;
		}
		
		/// <summary>
		/// Yields one rectangle per visible week in which addAp gave the appointment a slot, with
		/// the range clamped to the visible weeks and hidden resources skipped.
		/// </summary>
		public override IEnumerable<Rectangle> GetAppointmentRectangles(
			Appointment ap, 
			bool onlyTextRegion)
		{
			int startIndex = getDateIdx(ap.dateStart, false);
			int stopIndex = getDateIdx(ap.dateStop, true);

			int clampedStart = Math.Max(startIndex,0);
			int clampedStop = Math.Min(stopIndex,7*this.VisibleWeeks);

			if (clampedStart > clampedStop) yield break;

			int resourceIndex = ap.VisibleResourceIndex;

			if (resourceIndex < 0) yield break;

			int firstWeek = clampedStart/7;
			int lastWeek = clampedStop/7;

			bool spansMultipleDays = ap.Start.Date != ap.End.Date;

			for (int weekCursor = firstWeek; weekCursor <= lastWeek; weekCursor++)
			{
				Dictionary<Appointment,int> slotsInWeek = GetItems(weekCursor,resourceIndex);

				int slotIndex;

				if (slotsInWeek.TryGetValue(ap,out slotIndex))
				{
					// A segment starts on the appointment's own date only in its first week and
					// when that start was not clamped; otherwise it starts on the week's first
					// day. Its end mirrors this, using the clamped stop or the week's last day.
					DateTime segmentStart = (weekCursor == firstWeek && startIndex == clampedStart ? ap.dateStart.Date : FirstDate.AddDays(weekCursor*7));

					DateTime segmentEnd =
						(weekCursor == lastWeek && stopIndex == clampedStop ?
							FirstDate.AddDays(clampedStop):
							FirstDate.AddDays((weekCursor+1)*7-1));

					// In SaturdayWithSunday, Sunday does not sit to the right of Saturday, so a
					// segment ending on Sunday is cut back to Saturday and Sunday gets its own
					// rectangle below.
					bool endsOnSunday = ViewMode == MonthlyViewModes.SaturdayWithSunday && segmentEnd.DayOfWeek == DayOfWeek.Sunday;

					if (endsOnSunday)
					{
						segmentEnd = segmentEnd.AddDays(-1);
					}

					Rectangle segmentRectangle = GetResourceRectangle(segmentStart, ap.ResourceIndex);
					Rectangle endRectangle = GetResourceRectangle(segmentEnd, ap.ResourceIndex);

					segmentRectangle.Width = endRectangle.Right-segmentRectangle.Left;

					segmentRectangle = recalcAppRt(segmentRectangle, slotIndex);

					if (!segmentRectangle.IsEmpty)
					{
						if (onlyTextRegion)
						{
							// For text regions of all-day or multi-day items, the top moves down
							// one pixel. Unless this is the last week with the item running past
							// the visible range, the first week's segment moves right one pixel
							// when the item starts inside the range, and any other segment widens
							// by one pixel.
							if (ap.AllDayEvent || spansMultipleDays)
							{
								segmentRectangle.Y += 1;
								segmentRectangle.Height -= 1;
								if (clampedStop < 7*this.VisibleWeeks || weekCursor != lastWeek)
								{
									if (startIndex >= 0 && weekCursor == firstWeek)
									{
										segmentRectangle.X += 1;
									}
									else
									{
										segmentRectangle.Width += 1;
									}
								}
							}
						}

						yield return segmentRectangle;
					}

					if (endsOnSunday)
					{
						segmentRectangle = GetResourceRectangle(segmentEnd.AddDays(1), ap.ResourceIndex);

						segmentRectangle = recalcAppRt(segmentRectangle, slotIndex);

						if (!segmentRectangle.IsEmpty)
						{
							yield return segmentRectangle;
						}
					}
				}
			}
		}

		#endregion
	}
}

/*
 * Paints a grid in which each visible resource is a row and each ResourceColumn is a cell, with a
 * caption header on top and a horizontal scroll bar that moves whole columns at a time. Layout
 * depends on FirstResource, FirstColumn, the row height and headerHeight. GetResourceRectangle,
 * GetColumnRectangle, HitResourceTest and HitColumnTest repeat the same arithmetic, so painting
 * and hit testing line up. Setters call Invalidate or Resync, and Resync also passes the change on
 * to a parent IResyncable. OnPaint records which cells had their text cut off, and mouse moves
 * read that record to show a tip, so tips reflect the last paint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PrivoTra.Core;
using PrivoTra.Forms;
using PrivoTra.Properties;

namespace PrivoTra.Calendars
{
	/// <summary>
	///  A resource grid, which is the component used to display <see cref="Resources"/> in BaseCalendar controls.
	/// </summary>
	[ComVisible(true), DesignerCategory("code"), Designer(typeof(Design.BaseCalendarDesigner), typeof(System.ComponentModel.Design.IDesigner))]
	public class ResourceGrid : Control, IResyncable
	{
		/// <summary>
		/// Column definitions; init sets the collection's grid back-reference to this control.
		/// </summary>
		private readonly ResourceColumnCollection columns = new ResourceColumnCollection();
        private System.Windows.Forms.HScrollBar hScroll;
		private ScrollBars scrollBars = ScrollBars.Both;
		private Color lineColor = SystemColors.ControlDark;
		private Color selectedColor = SystemColors.Highlight;
		/// <summary>
		/// -1 means no selection; the getter also reports -1 when the stored index is at or past
		/// the end of Resources.
		/// </summary>
		private int selectedResource = -1;
		private Color labelColor = SystemColors.Control;
		private Color labelColorSecond = SystemColors.Control;
		private Color headerColor = SystemColors.Control;
		private ResourceCollection resources;
		private ImageList imageList;
		private readonly TipBox tipBox = new TipBox();
		/// <summary>
		/// Keys from GetNoFitIndex for cells whose text did not fit during the last paint; OnPaint
		/// clears it first, and setTipBox reads it.
		/// </summary>
		private readonly SetOf<int> noFittedRes = new SetOf<int>();
		/// <summary>
		/// A rowHeight of 0 means rows are sized from the font: its height plus 7 pixels.
		/// </summary>
		private int rowHeight = 0, firstResource, firstColumn;
	    private Font headerFont;

		/// <summary>
		/// Owns its own resource collection and makes itself that collection's parent.
		/// </summary>
		public ResourceGrid()
		{
			init();
			resources = new ResourceCollection();
			resources.parent = this;
		}

		/// <summary>
		/// Uses a collection supplied by the caller and leaves the collection's parent unchanged.
		/// </summary>
		internal ResourceGrid(ResourceCollection resources)
		{
		    init();
		    this.resources = resources;
		}

	    /// <summary>
	    /// Setup shared by both constructors: owner-drawn double-buffered painting, a full repaint
	    /// on resize, and the horizontal scroll bar as a child control.
	    /// </summary>
	    private void init()
		{
		    columns.grid = this;

		    // System.Windows.Forms.Control
		    this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			// Not selectable, so the grid does not take the input focus.
			this.SetStyle(ControlStyles.Selectable, false);
            this.SetStyle(ControlStyles.UserMouse, true);
            
            // Instantiate the sub-components
            this.hScroll = new HScrollBar();
            // Scroll events are turned into whole-column changes of FirstColumn.
            this.hScroll.Scroll += new ScrollEventHandler(Horizontalscroll_Scroll);
            this.Controls.Add(this.hScroll);
        }

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			resizeScrollbars();
			Demo.Show(true);
		}

		/// <summary>
		/// Layout is skipped until the window handle exists, because the scroll bar cannot be
		/// placed before then.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (IsHandleCreated)
			{
				resizeScrollbars();
				Resync(true);
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible)
			{
				resizeScrollbars();
				Resync(true);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Data"), Description("This property contains a collection of ResourceColumn objects defining ways to display information in corresponding columns of a grid.")]
		public ResourceColumnCollection Columns
		{
			get { return columns; }
		}

        /// <summary>
        /// Maps columns to pixel positions on the scroll bar, counting each column as Width + 1 for
        /// its separator line. Example: widths 100, 80 and 120 give Maximum 303, and FirstColumn 2
        /// gives Value 182. Both change sizes equal the control width. The bar is enabled when
        /// columns are already scrolled or their total is wider than the control.
        /// </summary>
        private void initScrollBars()
        {
            int totalWidth = 0, beforeFirst = 0;

            for (int i = 0; i < this.Columns.Count; i++)
            {
                int w = this.Columns[i].Width + 1;
                if (i < this.FirstColumn)
                    beforeFirst += w;
                totalWidth += w;
            }

            this.hScroll.SmallChange = this.Width;
            this.hScroll.LargeChange = this.Width;

            this.hScroll.Minimum = 0;
            this.hScroll.Maximum = totalWidth;
            this.hScroll.Value = beforeFirst;
            this.hScroll.Enabled = this.FirstColumn > 0 || this.Width < totalWidth;
        }

        /// <summary>
        /// Each case picks a new FirstColumn. The code after the switch then overwrites
        /// args.NewValue with that column's pixel offset, so the thumb always snaps to a column
        /// boundary.
        /// </summary>
        private void Horizontalscroll_Scroll(object sender, ScrollEventArgs args)
        {
            switch (args.Type)
            {
                case ScrollEventType.SmallDecrement:
                    // Left arrow click
                    if (this.FirstColumn > 0)
                        this.FirstColumn--;
                    break;

                case ScrollEventType.SmallIncrement:
                    // right arrow click
                    if (this.FirstColumn < this.Columns.Count - 1)
                        this.FirstColumn++;
                    break;

                // Walks left from the column just before FirstColumn, adding widths until they
                // fill the control width. The column where the walk stops becomes the first
                // column, which brings the previous page into view.
                case ScrollEventType.LargeDecrement:
                    // Left Shaft
                    int col = this.FirstColumn - 1;

                    int colWidth = Columns[col].Width + 1;
                    int totalWidth = colWidth;
                    for (; col > 0; col--)
                    {
                        totalWidth += Columns[col - 1].Width + 1;
                        if (totalWidth >= this.Width)
                            break;
                    }
                    if (col >= 0)
                        FirstColumn = col;
                    break;

                // Sums widths starting at FirstColumn and stops at the first column whose addition
                // reaches the control width, or at the last column. Example: with a width of 200
                // and columns of 100, 80 and 120, the sums are 101, 182 and 303, so FirstColumn
                // becomes 2.
                case ScrollEventType.LargeIncrement:
                    // right shaft
                    int fst = this.FirstColumn, width = Columns[fst++].Width + 1;
                    for (; fst < this.Columns.Count; fst++)
                    {
                        width += Columns[fst].Width + 1;
                        if (width >= this.Width || fst >= Columns.Count - 1)
                            break;
                    }
                    if (fst < Columns.Count) FirstColumn = fst;
                    break;

                // Maximum - LargeChange + 1 is the highest value a scroll bar thumb can reach. At
                // that end the code picks the first column that still lets the last columns fill
                // the width. Otherwise it picks the column that contains pixel NewValue. Example:
                // widths 101, 81 and 121 with NewValue 150 stop at i = 2, so FirstColumn becomes
                // 1.
                case ScrollEventType.ThumbTrack:
                    // Thumbtrack
                    if (args.NewValue == this.hScroll.Maximum - this.hScroll.LargeChange + 1)
                    {
                        col = Columns.Count - 1;
                        colWidth = Columns[col].Width + 1;
                        totalWidth = colWidth;
                        for (; col > 0; col--)
                        {
                            totalWidth += Columns[col - 1].Width + 1;
                            if (totalWidth >= this.Width)
                                break;
                        }
                        if (col >= 0)
                            FirstColumn = col;
                    }
                    else
                    {
                        int i = 0;
                        int v = 0;
                        while (i < Columns.Count && v < args.NewValue + 1)
                        {
                            v += Columns[i++].Width + 1;
                        }
                        FirstColumn = i - 1;
                    }
                    break;
            }

            // reset the scrollbar to what it should be
            int newValue = 0;
            for (int i = 0; i < FirstColumn; i++)
                newValue += Columns[i].Width + 1;
            args.NewValue = newValue;
        }

		[Category("Appearance"), Description("Which scroll bars should appear resource grid control."), DefaultValue(ScrollBars.Both)]
		public ScrollBars ScrollBars
		{
			// While the parent calendar is printing, the grid reports no scroll bars, whatever was
			// set.
			get { return IsPrinting ? ScrollBars.None : this.scrollBars; }

			set
			{
				if (this.scrollBars == value)
				    return;
			    this.scrollBars = value;
			    // Only a horizontal bar exists, so Both and Horizontal show it, and Vertical and
			    // None hide it.
			    switch (ScrollBars)
			    {
			        case ScrollBars.Both:       // Show both scroll bars
			            this.hScroll.Visible = true;
			            break;

			        case ScrollBars.Horizontal: // Show Horizontal Scrollbar
			            this.hScroll.Visible = true;
			            break;

			        case ScrollBars.Vertical:   // Show Vertical Scrollbar
			            this.hScroll.Visible = false;
			            break;

			        case ScrollBars.None:       // Show no scroll bars
			            this.hScroll.Visible = false;
			            break;
			    }
			    this.Invalidate();
			    this.resizeScrollbars();
			}
		}

        /// <summary>
        /// Does nothing while hidden. Places the bar along the bottom edge when it has a height; at
        /// zero height its bounds stay as they were. Then it recomputes the scroll range.
        /// </summary>
        private void resizeScrollbars()
        {
            if (!Visible)
                return;

            int hbHeight = IsPrinting ? 0 : HorizontalScrollBarHeight;
            if (hbHeight > 0)
                hScroll.SetBounds(0, this.Height - hbHeight, Width, hbHeight);

            this.initScrollBars();
        }

        private int HorizontalScrollBarHeight
        {
            get
            {
                if (!IsPrinting && (this.ScrollBars == ScrollBars.Both || this.ScrollBars == ScrollBars.Horizontal))
                    return SystemInformation.HorizontalScrollBarHeight;
                return 0;
            }
        }

        /// <summary>
        /// Reports whether the columns, separators included, are wider than the control. Starting
        /// from Width + 1 allows for one separator. Example: Width 200 with two 100-pixel columns
        /// gives 201 - 101 - 101 = -1, so a scroll is required. A single column never needs one.
        /// </summary>
        internal bool IsHScrollRequired()
        {
            if (Columns.Count <= 1)
                return false;
            int width = Width + 1;
            foreach (ResourceColumn col in Columns)
            {
                width -= col.Width + 1;
                if (width < 0)
                    return true;
            }
            return false;
        }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("This property contains a collection of Resource objects representing rows of a grid.")]
		[Category("Data")]
		public ResourceCollection Resources
		{
			get { return resources; }
		}

		[DefaultValue(null), Description("Gets or sets the ImageList that contains the images displayed in a resource rectangle."), Category("Appearance")]
		public ImageList ImageList
		{
			// Inside a BaseCalendar the calendar's ImageList is used, and the field is ignored.
			get
			{
				BaseCalendar parent = Parent as BaseCalendar;
			    return parent != null ? parent.ImageList : imageList;
			}
			set
			{
				// Setting the list is refused while the grid is hosted by a BaseCalendar, because
				// the getter would never return it.
				if (Parent is BaseCalendar)
					throw new InvalidOperationException(global::PrivoTra.Properties.Resources.ExSettingNotAllowed);
				imageList = value;
				Invalidate();
			}
		}

		[Category("Appearance"), Description("Determines heights of lines (resources) in pixels."), DefaultValue(0)]
		public int RowHeight
		{
			get
			{
				return this.rowHeight;
			}
			set
			{
				if (this.rowHeight == value)
				    return;
			    this.rowHeight = value;
			    this.Resync(true);
			}
		}

		[Category("Appearance"), Description("Determines an index of the first resource visible in a grid."), DefaultValue(0)]
		public int FirstResource
		{
			get { return this.firstResource; }
			set
			{
				// A change of FirstResource resyncs with reload true, while a change of
				// FirstColumn resyncs with false.
				if (this.firstResource == value) return;
				this.firstResource = value;
				Resync(true);
			}
		}

		[Description("Determines an index of the first column visible in a grid."), DefaultValue(0), Category("Appearance")]
		public int FirstColumn
		{
			get { return this.firstColumn; }
			set
			{
				if (this.firstColumn == value) return;
				this.firstColumn = value;
				Resync(false);
			}
		}

		[DefaultValue(null), Description("Font used to display a header in an upper part of a control."), Category("Appearance")]
		public Font HeaderFont
		{
			get { return this.headerFont; }
			set
			{
				this.headerFont = value;
				Invalidate();
			}
		}

		[DefaultValue(typeof(Color), "ControlDark"), Category("Colors"), Description("Color of grid line, lines separating the resources and columns")]
		public Color LineColor
		{
			get { return lineColor; }
			set
			{
				if (this.lineColor == value)
				    return;
			    this.lineColor = value;
			    Invalidate();
			}
		}

		[DefaultValue(typeof(Color), "Highlight"), Description("Selected resource's color."), Category("Colors")]
		public Color SelectedColor
		{
			get { return selectedColor; }
			set
			{
				if (this.selectedColor == value)
				    return;
			    this.selectedColor = value;
			    Invalidate();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public int SelectedResource
		{
			// Out-of-range stored indexes read as -1, so callers never receive an index past the
			// collection.
			get { return selectedResource < Resources.Count ? selectedResource : -1; }

			set
			{
				if (this.selectedResource == value)
				    return;
			    this.selectedResource = value;
			    // An index at or past Count is still stored, but it raises no event and causes no
			    // repaint.
			    if (selectedResource < Resources.Count)
			    {
			        OnSelectedResourceChanged(EventArgs.Empty);
			        Invalidate();
			    }
			}
		}

		[Category("Property Changed"), Description("An event raized after the SelectedResource property change")]
		public event EventHandler SelectedResourceChanged;

		protected virtual void OnSelectedResourceChanged(EventArgs args)
		{
			EventHandler eh = SelectedResourceChanged;
			if (eh != null) eh(this, args);
		}

		[DefaultValue(typeof(Color), "Control"), Category("Colors"), Description("Determines a default background color of a grid.")]
		public Color LabelColor
		{
			get { return labelColor; }
			set
			{
				if (labelColor == value)
				    return;
			    // When the two label colours match (a solid fill), the second colour follows the
			    // first, so the fill stays solid.
			    if (labelColor == labelColorSecond)
			        labelColorSecond = value;
			    labelColor = value;
			    Invalidate();
			}
		}

		[Category("Colors"), Description("Second color for a resource label property used for linear gradient")]
		public Color LabelColorSecond
		{
			get { return labelColorSecond; }
			set
			{
				if (labelColorSecond == value)
				    return;
			    this.labelColorSecond = value;
			    Invalidate();
			}
		}

		/// <summary>
		/// Designer serialization hook: the second colour is written only when it differs from
		/// LabelColor.
		/// </summary>
		public bool ShouldSerializeLabelColorSecond()
		{
		    return labelColor != labelColorSecond;
		}

		[DefaultValue(typeof(Color), "Control"), Category("Colors"), Description("Determines a default header background color of a grid.")]
		public Color HeaderColor
		{
			get { return headerColor; }
			set
			{
				if (headerColor == value)
				    return;
			    headerColor = value;
			    // A transparent header needs the SupportsTransparentBackColor style before
			    // BackColor can be set to Transparent.
			    if (HeaderColor == Color.Transparent)
			    {
			        this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			        this.BackColor = Color.Transparent;
			    }
			    else
			        this.SetStyle(ControlStyles.SupportsTransparentBackColor, false);
			    Invalidate();
			}
		}

		[Description("Event is raised when user clicks on the resource row."), Category("Action")]
		public event EventHandler<ResourceClickEventArgs> ResourceClick;

		protected virtual void OnResourceClick(ResourceClickEventArgs args)
		{
			EventHandler<ResourceClickEventArgs> handler = ResourceClick;
			if (handler != null)
				handler(this, args);
		}

		/// <summary>
		/// Repaints, recomputes the scroll range and passes the reload flag on to a parent that
		/// implements IResyncable.
		/// </summary>
		internal void Resync(bool reload)
		{
			Invalidate();
			initScrollBars();
			var parent = Parent as IResyncable;
			if (parent != null) parent.Resync(reload);
		}

		void IResyncable.Resync(bool reload)
		{
			Resync(reload);
		}

		bool IResyncable.AllowNoResources
		{
			// The grid accepts an empty resource collection.
			get { return true; }
		}

		/// <summary>
		/// Takes a Resources index, converts it to the row's visible position and returns Empty for
		/// rows scrolled off the top. Row height falls back to the font height + 7 when RowHeight
		/// is 0.
		/// </summary>
		public Rectangle GetResourceRectangle(int index)
		{
			if (index < 0 || index >= Resources.Count)
				throw new ArgumentOutOfRangeException("index");
			index = Resources[index].VisibleIndex;
			if (index < this.FirstResource) return Rectangle.Empty;
			int height;
		    if (this.RowHeight == 0)
		        height = (int)this.Font.GetHeight() + 7;
		    else
		        height = this.RowHeight;
		    return this.GetResourceRectangle(index, height);
		}

		/// <summary>
		/// Rows stack below the header area. That area is one row tall when headerHeight is 0, and
		/// headerHeight + 6 otherwise. Example: headerHeight 0, height 20, FirstResource 2 and
		/// visibleIndex 5 give top = 20 + 60 = 80. A row that starts at or below the scroll bar
		/// returns Empty, and OnPaint stops painting rows there.
		/// </summary>
		private Rectangle GetResourceRectangle(int visibleIndex, int height)
		{
			int top;
			// Do not use double term, because will cause rounding mismatch
			top = 0;
			if (headerHeight == 0)
				top += height;
			else top += headerHeight + 7 - 1;
			top += height * (visibleIndex - FirstResource);
			if (top >= Height - HorizontalScrollBarHeight) return Rectangle.Empty;
			return new Rectangle(0, top, Width, height);
		}

		/// <summary>
		/// Columns before FirstColumn, and columns that start past the right edge, return Empty.
		/// The last visible column, or one that crosses the edge, is stretched or clipped to the
		/// control width. The rectangle spans the full control height.
		/// </summary>
		public Rectangle GetColumnRectangle(int column)
		{
			if (column >= this.FirstColumn)
			{
				int left = 0;
				int maxRight = this.Width;
				int right;
				for (int i = FirstColumn; i <= column && left < this.Width; left = right, i++)
				{
					right = left + this.Columns[i].Width + 1;
					if (i == this.Columns.Count - 1 || right >= maxRight)
						right = maxRight;
					if (i == column)
						return new Rectangle(left, 0, right - left, this.Height);
				}
			}
			return Rectangle.Empty;
		}

		/// <summary>
		/// Returns the Resources index of the row under y. Returns -1 over the scroll bar, over the
		/// header area (one row, or headerHeight + 7) or below the last visible row.
		/// </summary>
		public int HitResourceTest(int y)
		{
			int height;
		    if (this.RowHeight == 0)
		        height = (int)this.Font.GetHeight() + 7;
		    else
		        height = this.RowHeight;
		    
			if (y >= this.Height - this.HorizontalScrollBarHeight)
			    return -1;
		    if (this.headerHeight == 0)
		        y -= height;
		    else
		        y -= this.headerHeight + 7;
			if (y < 0)
			    return -1;
		    int lineNumber = y / height + this.FirstResource;
			if (lineNumber >= this.Resources.Visible.Count) return -1;
			return this.Resources.Visible[lineNumber].Index;
		}

		/// <summary>
		/// Uses the same column layout as GetColumnRectangle, so the stretched last column catches
		/// every x up to the control width.
		/// </summary>
		public int HitColumnTest(int x)
		{
			int left = 0;
			int maxRight = this.Width;
			int right;
			for (int i = this.FirstColumn; i < this.Columns.Count && left < maxRight; left = right, i++)
			{
				right = left + this.Columns[i].Width + 1;
				if (i == this.Columns.Count - 1 || right >= maxRight)
					right = maxRight;
				if (left <= x && x < right)
					return i;
			}
			return -1;
		}

	    private bool IsPrinting
		{
			get
			{
				BaseCalendar c = Parent as BaseCalendar;
				return c != null && c.IsPrinting;
			}
		}

		/// <summary>
		/// Backgrounds are filled except while the parent calendar prints in a mode other than
		/// Standard.
		/// </summary>
		private bool paintBack
		{
			get
			{
				BaseCalendar calendar = Parent as BaseCalendar;
				return calendar == null || !calendar.IsPrinting || calendar.PrintingMode == PrintingMode.Standard;
			}
		}

		/// <summary>
		/// 0 means the header area is one row tall. When it is positive, OnPaint adds a 7-pixel
		/// band under the header.
		/// </summary>
		internal int headerHeight;
		/// <summary>
		/// Row height worked out once at the start of each paint and then used for every row.
		/// </summary>
		private int cacheRowHeight;

		/// <summary>
		/// Paints the header background and band, then the label fill, then each visible column's
		/// caption, rows, images and text, recording cells whose text was cut off.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			noFittedRes.Clear();
			Graphics g = e.Graphics;
			// Base painting is skipped while printing.
			if (!IsPrinting)
				base.OnPaint(e);
		    if (this.RowHeight == 0)
		        this.cacheRowHeight = (int)this.Font.GetHeight() + 7;
		    else
		        this.cacheRowHeight = this.RowHeight;
		    int contentTop = this.headerHeight;
		    if (contentTop == 0)
		        contentTop = this.cacheRowHeight;
			int gridTop = contentTop + 1;
			Rectangle rect = new Rectangle(0, contentTop, Width, 7);
			using (Pen pen = new Pen(LineColor))
			{
				// With a header height set, the 7-pixel band is filled and closed by a line, and
				// the rows start below the band.
				if (headerHeight > 0)
				{
					if (paintBack)
					{
						using (Brush brush = new SolidBrush(SystemColors.Window))
							g.FillRectangle(brush, rect);
					}
					g.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
					gridTop = rect.Bottom;
				}
				g.DrawLine(pen, rect.Left, rect.Top, rect.Right, rect.Top);
			}
			if (this.HeaderColor != Color.Transparent && paintBack)
			{
				using (Brush brush = new SolidBrush(HeaderColor))
					g.FillRectangle(brush, 0, 0, Width, contentTop);
			}
			if (Height > gridTop && paintBack)
				CalendarTools.FillRectangle(g, new Rectangle(0, gridTop, Width, Height - gridTop), LabelColor, LabelColorSecond, false);
			// Columns are laid out left to right from FirstColumn until the control width is used
			// up, and the last one is stretched to the edge.
			for (int left = 0, right = 0, maxRight = this.Width, i = FirstColumn; i < Columns.Count && left < this.Width; left = right, i++)
			{
				ResourceColumn column = Columns[i];
				right = left + column.Width + 1;
				if (i == this.Columns.Count - 1 || right >= maxRight) right = maxRight;
				using (Pen linePen = new Pen(LineColor))
				using (Pen textPen = new Pen(ForeColor))
				using (Brush textBrush = new SolidBrush(ForeColor))
				{
					using (StringFormat sf = new StringFormat(StringFormatFlags.DisplayFormatControl | StringFormatFlags.NoWrap))
					{
						sf.Trimming = StringTrimming.EllipsisCharacter;
						CalendarTools.SetAlignment(sf, column.CaptionAlign);
						Rectangle textRect = new Rectangle(left, 0, right - left - 1, contentTop);
						g.DrawString(column.Caption, this.HeaderFont != null ? this.HeaderFont : this.Font, textBrush, textRect, sf);
						g.DrawLine(textPen, right, 0, right, contentTop);
						int textTop = 0, textBottom = 0;
						// Rows run from FirstResource until GetResourceRectangle returns Empty at
						// the bottom edge.
						for (int j = this.FirstResource; j < this.Resources.Visible.Count; j++)
						{
							Rectangle rectangle = GetResourceRectangle(j, cacheRowHeight);
							if (rectangle == Rectangle.Empty)
								break; // break in j
							Resource resource = this.Resources.Visible[j];
							bool selected = resource.Index == this.SelectedResource;
							rectangle.X = left;
							rectangle.Width = right - left;
							string text = "";
							int imageIndex = -1;
							// DataIndex 0 shows the resource's own text and image. A positive
							// index within range shows that sub-item. Any other index leaves the
							// cell blank.
							if (column.DataIndex == 0)
							{
								text = resource.Text;
								imageIndex = resource.ImageIndex;
							}
							else if (0 < column.DataIndex && column.DataIndex < resource.SubItems.Count)
							{
								ResourceItem item = resource.SubItems[column.DataIndex];
								text = item.Text;
								imageIndex = item.ImageIndex;
							}
							// The selection colour takes priority over a resource's own back
							// colour.
							if (selected || resource.BackColor != Color.Empty)
							{
								if (paintBack)
								{
									using (Brush brush = new SolidBrush(selected ? SelectedColor : resource.BackColor))
										g.FillRectangle(brush, rectangle);
								}
							}
							g.DrawLine(linePen, rectangle.Left, rectangle.Bottom, rectangle.Right, rectangle.Bottom);
							textBottom = rectangle.Bottom;
							// textTop and textBottom bound the vertical separator that is drawn
							// after the rows.
							if (j == this.FirstResource)
								textTop = rectangle.Top;
							// A 2-pixel inset keeps images and text off the grid lines.
							rectangle.Inflate(-2, -2);
							if (this.ImageList != null && imageIndex >= 0)
							{
								int iW = ImageList.ImageSize.Width;
								int iY = rectangle.Top + (rectangle.Height - ImageList.ImageSize.Height) / 2;
								// The image is drawn only when at least 40 pixels stay free for
								// text. Otherwise no image is drawn and the text keeps the full
								// width.
								if (rectangle.Width - iW >= 40)
								{
									int iX;
									switch (column.ImageAlign)
									{
										case ImageHAlign.Left:
											iX = rectangle.Left;
											rectangle.X += iW;
											rectangle.Width -= iW;
											break;

										case ImageHAlign.Right:
											rectangle.Width -= iW;
											iX = rectangle.Right;
											break;

										// Any ImageAlign other than Left or Right throws.
										default:
											throw new InvalidOperationException();
									}
									// Printing draws the image from ImageList.Images; on screen,
									// ImageList.Draw is used.
									if (IsPrinting)
									{
										Image image = ImageList.Images[imageIndex];
										g.DrawImage(image, iX, iY);
									}
                                    else
                                    {
                                        ImageList.Draw(g, iX, iY, imageIndex);
                                    }
								}
							}
							if (rectangle.Width > 0 && !string.IsNullOrEmpty(text))
							{
								Brush brush = ((selected) ? SystemBrushes.ActiveCaptionText : textBrush);
								using (StringFormat format = new StringFormat(StringFormatFlags.DisplayFormatControl | StringFormatFlags.NoWrap))
								{
									CalendarTools.SetAlignment(format, column.TextAlign);
									format.Trimming = StringTrimming.EllipsisCharacter;
									g.DrawString(text, Font, brush, rectangle, format);
									int charactersFitted;
									int linesFilled;
									// Text counts as cut off when fewer characters fit than it
									// has. Those cells get a tooltip.
									g.MeasureString(text, Font, rectangle.Size, format, out charactersFitted, out linesFilled);
									if (charactersFitted < text.Length)
										noFittedRes.Add(GetNoFitIndex(resource.Index, i));
								}
							}
						}
						g.DrawLine(linePen, right, textTop, right, textBottom);
					}
				}
			}
		}

		/// <summary>
		/// Clips to rect and moves the origin to its top-left corner, so OnPaint draws at that
		/// place on the target Graphics. The finally block restores the caller's transform and
		/// clip.
		/// </summary>
		internal void Print(Graphics graphics, Rectangle rect)
		{
			Matrix oldMatrix = graphics.Transform;
			Region oldRegion = graphics.Clip;
			try
			{
				using (Region newRegion = oldRegion.Clone())
				{
					using (Matrix newMatrix = oldMatrix.Clone())
					{
						newRegion.Intersect(rect);
						graphics.Clip = newRegion;
						newMatrix.Translate(rect.X, rect.Y);
						graphics.Transform = newMatrix;
						OnPaint(new PaintEventArgs(graphics, rect));
					}
				}
			}
			finally
			{
				graphics.Transform = oldMatrix;
				graphics.Clip = oldRegion;
			}
		}

		/// <summary>
		/// Packs a resource and a column into one key. Example: resource 3, column 2, four columns
		/// gives 14. Keys stay unique only while the column count is unchanged.
		/// </summary>
		private int GetNoFitIndex(int resource, int column)
		{
			return resource* Columns.Count + column;
		}

		/// <summary>
		/// Only the left button selects. It runs on mouse down and on mouse move, so dragging with
		/// the left button moves the selection along the rows.
		/// </summary>
		private void mouseEvent(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				int r = this.HitResourceTest(e.Y);
				if (r >= 0) this.SelectedResource = r;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			this.mouseEvent(e);
			this.setTipBox(e.X, e.Y);
		}

		/// <summary>
		/// Shows the full text only for cells recorded as cut off at the last paint. Otherwise
		/// tipBox.MouseMove is called with no arguments. The tip area is the cell where the row and
		/// the column meet.
		/// </summary>
		private void setTipBox(int x, int y)
		{
			int r = this.HitResourceTest(y);
			if (r < 0) return;
			Resource resource = Resources[r];
			int c = this.HitColumnTest(x);
			if (c < 0) return;
			string text = "";
			// The text is read through the column's DataIndex, as painting does.
			int d = Columns[c].DataIndex;
			if (noFittedRes.Contains(GetNoFitIndex(r, c)))
			{
				if (d == 0)
					text = resource.Text;
				else if (0 < d && d < resource.SubItems.Count)
					text = resource.SubItems[d].Text;
			}
			Rectangle rect = this.GetResourceRectangle(r);
			rect.Intersect(this.GetColumnRectangle(c));
			if (string.IsNullOrEmpty(text))
			{
				tipBox.MouseMove();
				return;
			}
			tipBox.MouseMove(RectangleToScreen(rect), text, base.Font);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			this.mouseEvent(e);
		}

		/// <summary>
		/// OnMouseClick and OnMouseDoubleClick both raise ResourceClick, so a double-click reaches
		/// handlers twice; MouseEventArgs.Clicks tells the two apart.
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			this.invokeClick(e);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			this.invokeClick(e);
		}

		/// <summary>
		/// The resource index can be -1 and the column can be null when the click misses a row or a
		/// column.
		/// </summary>
		private void invokeClick(MouseEventArgs e)
		{
			int index = HitColumnTest(e.X);
			ResourceColumn column = index < 0 ? null : Columns[index];
			OnResourceClick(new ResourceClickEventArgs(HitResourceTest(e.Y), column, this, e));
		}
	}
};

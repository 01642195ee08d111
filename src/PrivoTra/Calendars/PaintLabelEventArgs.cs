/*
 * Carries the Graphics used to paint a label and the date to paint. Date stays MinValue unless set
 * internally, and that value means all events are painted. A handler sets UserPaint to take over
 * the drawing.
 */
using System;
using System.Drawing;

namespace PrivoTra.Calendars
{

    public class PaintLabelEventArgs : EventArgs
	{
		private readonly Graphics g;
		private bool userPaint = false;
		internal DateTime date = DateTime.MinValue;

		public PaintLabelEventArgs(Graphics g)
		{
			this.g = g;
		}

	    /// <summary>
		/// Graphics, used for drawing
		/// </summary>
		public Graphics Graphics
		{
			get { return g; }
		}

		/// <summary>
		/// Date for painting.  It can be MinValue, in that case, ALL event should be painted.
		/// </summary>
		public DateTime Date
		{
			get { return date; }
		}

		/// <summary>
		/// Labels no more painted by control, USER's code will.
		/// </summary>
		public bool UserPaint
		{
			get { return userPaint; }
			set { userPaint = value; }
		}
	}
}

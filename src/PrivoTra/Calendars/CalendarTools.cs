/*
 * Static helpers shared by the calendar controls. They convert dates and spans into int seconds or
 * whole days counted from the fixed ScrollZero origin, parse clock times typed with the culture's
 * AM/PM marks, and paint small pieces with GDI+: gradient fills, etched borders, rounded outlines
 * and clock icons. No state is kept beyond the read-only image list and the origin, so each call
 * stands alone.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using PrivoTra.Properties;
using System.Drawing.Drawing2D;

namespace PrivoTra.Calendars {
public static class CalendarTools {
    
    /// <summary>
    /// Shared 16x16 image list, built once. Pure red pixels in the resource images show as
    /// transparent, and the image indexes follow the order in which CalcImageList adds them, so
    /// Occurrence is 0 and Remainder is 5.
    /// </summary>
    internal static readonly ImageList DefaultImages = CalcImageList();
    /// <summary>
    /// Fixed origin for ToSec and ToDays; every converted date is measured from midnight of this
    /// day.
    /// </summary>
    internal static readonly DateTime ScrollZero = new DateTime(2000, 1, 1);
    /// <summary>
    /// Sine and cosine of 30 degrees, which PaintClock uses to place the hour ticks that are not on
    /// the axes.
    /// </summary>
    const float sin30 = 0.5f;
    const float cos30 = 0.86602540f;
    
    static ImageList CalcImageList() {
        return new ImageList {
            ImageSize       = new Size(16, 16),
            ColorDepth      = ColorDepth.Depth24Bit,
            TransparentColor= Color.FromArgb(255, 0, 0),
            Images={
                Resources.Occurrence,
                Resources.Exception,
                Resources.Important,
                Resources.Low,
                Resources.Private,
                Resources.Remainder,
            }
        };
    }        
    /// <summary>
    /// Paints rt with a solid brush when both colours match. Otherwise it uses a two-colour
    /// gradient running top to bottom when vertical is true, or left to right when it is false. The
    /// brush is created and disposed on each call.
    /// </summary>
    internal static void FillRectangle( Graphics g, Rectangle rt, Color color1, Color color2, bool vertical ) {
        if ( color1 == color2 ) {
            using ( Brush br = new SolidBrush(color1) )
                g.FillRectangle(br, rt);
        }
        else {
            using ( Brush br = new LinearGradientBrush(rt, color1, color2,
               vertical ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal) )
                g.FillRectangle(br, rt);
        }
    }    
    /// <summary>
    /// Two-colour fill with the gradient running top to bottom.
    /// </summary>
    internal static void FillRectangle( Graphics g, Rectangle rt, Color color1, Color color2 ) {
        FillRectangle(g, rt, color1, color2, true);
    }
    /// <summary>
    /// Maps each resolution step to its span, from 14 days down to one second; for example, Quart
    /// gives 15 minutes and SixMinutes gives 6 minutes. Any value without a case throws
    /// InvalidOperationException.
    /// </summary>
    public static TimeSpan CalcMinsResolution(HoursResolutions hres) {
        switch (hres) {
        case HoursResolutions.TwoWeeks:        return new TimeSpan(14, 0, 0, 0);
        case HoursResolutions.Week:            return new TimeSpan( 7, 0, 0, 0);
        case HoursResolutions.OneDay:          return new TimeSpan( 1, 0, 0, 0);
        case HoursResolutions.Twelve:          return new TimeSpan(12, 0, 0);
        case HoursResolutions.Six:             return new TimeSpan( 6, 0, 0);
        case HoursResolutions.Four:            return new TimeSpan( 4, 0, 0);
        case HoursResolutions.Three:           return new TimeSpan( 3, 0, 0);
        case HoursResolutions.Two:             return new TimeSpan( 2, 0, 0);
        case HoursResolutions.One:             return new TimeSpan( 1, 0, 0);
        case HoursResolutions.Half:            return new TimeSpan(0, 30, 0);
        case HoursResolutions.TwentyMinutes:   return new TimeSpan(0, 20, 0);
        case HoursResolutions.Quart:           return new TimeSpan(0, 15, 0);
        case HoursResolutions.TenMinutes:      return new TimeSpan(0, 10, 0);
        case HoursResolutions.SixMinutes:      return new TimeSpan(0,  6, 0);
        case HoursResolutions.FiveMinutes:     return new TimeSpan(0,  5, 0);
        case HoursResolutions.Minute:          return new TimeSpan(0,  1, 0);
        case HoursResolutions.QuarterMinute:   return new TimeSpan(0,  0, 15);
        case HoursResolutions.Second:          return new TimeSpan(0,  0,  1);
        default:                               throw new InvalidOperationException();
        }
    }    
    /// <summary>
    /// Scales a span by multiplying its ticks, so Mul(15 minutes, 4) returns one hour; no range
    /// check is made on the product.
    /// </summary>
    internal static TimeSpan Mul(TimeSpan ts, int rank) {
        return new TimeSpan(ts.Ticks * rank);
    }    
    /// <summary>
    /// Returns how many times ts2 fits into ts1, measured in seconds; for example, 90 minutes over
    /// 30 minutes gives 3.0.
    /// </summary>
    internal static double Div(TimeSpan ts1, TimeSpan ts2, bool restrict) {

        double res = ts1.TotalSeconds / ts2.TotalSeconds;
        // With restrict set, the ratio is clamped to half the int range, -1073741824 to
        // 1073741823, which keeps it castable to int and leaves room to add two such values. A
        // zero ts2 gives an infinity that is clamped to those ends. A zero ts1 over a zero ts2
        // gives NaN, which fails both tests and is returned unchanged.
        if (restrict) {
            if (res < int.MinValue / 2)
                return int.MinValue / 2;
            if (res > int.MaxValue / 2)
                return int.MaxValue / 2;
        }
        return res;
    }    
    /// <summary>
    /// Parses a time such as "3:30 pm" into a span from midnight. The culture's AM or PM mark is
    /// cut from the end, ignoring case, and the rest goes to TimeSpan.TryParse, so "3:30 pm"
    /// becomes 15:30. s must not be null, because Trim is called on it first.
    /// </summary>
    internal static bool TryParse(string s, out TimeSpan ts) {
        s = s.Trim();
        bool am = s.EndsWith(GetAMPM(true), StringComparison.CurrentCultureIgnoreCase);
        bool pm = s.EndsWith(GetAMPM(false), StringComparison.CurrentCultureIgnoreCase);
        if (am)
            s = s.Substring(0, s.Length - GetAMPM(true).Length);
        if (pm)
            s = s.Substring(0, s.Length - GetAMPM(false).Length);
        s = s.Trim();
        bool ok = TimeSpan.TryParse(s, out ts);
        // The twelve o'clock hour is the special case of the 12-hour clock: "12:30 am" becomes
        // 0:30 and "12:30 pm" stays at 12:30, while every other PM time gets 12 hours added. This
        // adjustment also runs after a failed parse, when ts is zero, so ts is only meaningful
        // when true is returned.
        if (ts >= TimeSpan.FromHours(12) && ts < TimeSpan.FromHours(13)) {
            if (am)
                ts = ts.Subtract(TimeSpan.FromHours(12));
        }
        else {
            if (pm)
                ts = ts.Add(TimeSpan.FromHours(12));
        }
        return ok;
    }    
    /// <summary>
    /// Seconds from ScrollZero to dt, truncated toward zero and clamped to the int range, which
    /// covers roughly 68 years on either side of the origin.
    /// </summary>
    internal static int ToSec(DateTime dt) {
        long seconds = (long)(dt - ScrollZero).TotalSeconds;
        if (seconds < int.MinValue)
            return int.MinValue;
        if (seconds > int.MaxValue)
            return int.MaxValue;
        return (int)seconds;
    }    
    /// <summary>
    /// Whole seconds of the span, truncated toward zero; unlike the DateTime overload, this one
    /// does not clamp.
    /// </summary>
    internal static int ToSec(TimeSpan ts) {
        return (int)ts.TotalSeconds;
    }    
    /// <summary>
    /// Whole days from ScrollZero, truncated toward zero, so a moment 36 hours before the origin
    /// gives -1, not -2.
    /// </summary>
    internal static int ToDays(DateTime dt) {
        return (int)(dt - ScrollZero).TotalDays;
    }    
    internal static int ToDays(TimeSpan ts) {
        return (int)ts.TotalDays;
    }    
    /// <summary>
    /// Takes a tenth off one channel using integer division: 200 becomes 180, and any value below
    /// 10 stays unchanged.
    /// </summary>
    static int dark(int c) {
        return c - (c / 10);
    }    
    /// <summary>
    /// Darkens each channel by a tenth. The result is always fully opaque, because the alpha of c
    /// is not carried over.
    /// </summary>
    internal static Color Dark(Color c) {
        return Color.FromArgb(dark(c.R), dark(c.G), dark(c.B));
    }    
    /// <summary>
    /// The row of ca sets LineAlignment and its column sets Alignment, so BottomRight gives Far for
    /// both. A value outside the nine named alignments leaves sf unchanged.
    /// </summary>
    internal static void SetAlignment(StringFormat sf, ContentAlignment ca) {

        switch (ca) {
        case ContentAlignment.BottomLeft:
        case ContentAlignment.BottomCenter:
        case ContentAlignment.BottomRight:
            sf.LineAlignment = StringAlignment.Far;
            break;
        case ContentAlignment.TopLeft:
        case ContentAlignment.TopCenter:
        case ContentAlignment.TopRight:
            sf.LineAlignment = StringAlignment.Near;
            break;
        case ContentAlignment.MiddleLeft:
        case ContentAlignment.MiddleCenter:
        case ContentAlignment.MiddleRight:
            sf.LineAlignment = StringAlignment.Center;
            break;
        }
        switch (ca) {
        case ContentAlignment.TopLeft:
        case ContentAlignment.MiddleLeft:
        case ContentAlignment.BottomLeft:
            sf.Alignment = StringAlignment.Near;
            break;
        case ContentAlignment.TopCenter:
        case ContentAlignment.MiddleCenter:
        case ContentAlignment.BottomCenter:
            sf.Alignment = StringAlignment.Center;
            break;
        case ContentAlignment.TopRight:
        case ContentAlignment.MiddleRight:
        case ContentAlignment.BottomRight:
            sf.Alignment = StringAlignment.Far;
            break;
        }
    }        
    /// <summary>
    /// Returns midnight of the first day of the week that holds dt, for a week starting on dow. For
    /// a Wednesday with dow set to Monday, the difference 3 - 1 = 2 steps back two days.
    /// </summary>
    internal static DateTime GetFirstDate(this DateTime dt, DayOfWeek dow) {

        dt = dt.Date;
        // When dt comes earlier in the enum than dow, as Sunday (0) does against Monday (1), the
        // date first moves back a week. Subtracting -1 then adds one day, landing on the Monday
        // six days before dt.
        if (dt.DayOfWeek < dow)
            dt = dt.AddDays(-7);
        return dt.AddDays(-(dt.DayOfWeek - dow));
    }    
    /// <summary>
    /// Returns the culture's AM or PM designator in lower case, or the resource text when the
    /// culture defines none; TryParse matches either ignoring case.
    /// </summary>
    internal static string GetAMPM(bool am) {
        string ampm = am ? CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator
                         : CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator;
        if (string.IsNullOrEmpty(ampm))
            return  (am ? Resources.StrAM : Resources.StrPM);
        else
            return ampm.ToLower(CultureInfo.CurrentCulture);
    }    
    internal static void PaintClock(Graphics g, DateTime time, int x, int y, int size) {
        PaintClock(g, time, new Rectangle(x, y, size, size));
    }    
    /// <summary>
    /// Draws a clock face for the time of day. The window colours are reversed for hours from noon
    /// onward, so morning and afternoon faces look different, while the outline always uses
    /// WindowText.
    /// </summary>
    internal static void PaintClock(Graphics g, DateTime time, Rectangle rect) {

        Color fill, line;
        if (time.Hour >= 12) {
            fill = SystemColors.WindowText;
            line = SystemColors.Window;
        }
        else {
            fill = SystemColors.Window;
            line = SystemColors.WindowText;
        }
        using (Pen pendot = new Pen(line))
        using ( Brush br = new SolidBrush(fill) )
        using (Pen pen = new Pen(SystemColors.WindowText)) {
            // r1 is the face radius, taken from the height only, and the ticks run inward from r1
            // to r2, which is r1 less r1/4.5; for an 18-pixel clock, r1 is 9 and r2 is 7.
            float r1 = rect.Height / 2f;
            float r2 = r1 - (r1 / 4.5f);
            float cx = rect.X + rect.Width / 2f;
            float cy = rect.Y + rect.Height / 2f;
            float sr1 = sin30 * r1;
            float sr2 = sin30 * r2;
            float cr1 = cos30 * r1;
            float cr2 = cos30 * r2;
            // The twelve ticks are drawn after the fill so they sit on top of it: four on the
            // axes, and eight at 30 and 60 degrees off them using the sine and cosine constants.
            g.FillPie(br, rect, 0f, 360f);
            g.DrawLine(pendot, cx,     cy - r1, cx,     cy - r2);
            g.DrawLine(pendot, cx,     cy + r1, cx,     cy + r2);
            g.DrawLine(pendot, cx - r1,     cy, cx - r2,     cy);
            g.DrawLine(pendot, cx + r1,     cy, cx + r2,     cy);
            g.DrawLine(pendot, cx - sr1, cy + cr1, cx - sr2, cy + cr2);
            g.DrawLine(pendot, cx - sr1, cy - cr1, cx - sr2, cy - cr2);
            g.DrawLine(pendot, cx + sr1, cy + cr1, cx + sr2, cy + cr2);
            g.DrawLine(pendot, cx + sr1, cy - cr1, cx + sr2, cy - cr2);
            g.DrawLine(pendot, cx - cr1, cy + sr1, cx - cr2, cy + sr2);
            g.DrawLine(pendot, cx - cr1, cy - sr1, cx - cr2, cy - sr2);
            g.DrawLine(pendot, cx + cr1, cy + sr1, cx + cr2, cy + sr2);
            g.DrawLine(pendot, cx + cr1, cy - sr1, cx + cr2, cy - sr2);
            g.DrawArc( pen, rect, 0f, 360f);
            // Hand angles are measured clockwise from twelve, so x uses the sine and y the
            // negative cosine; the minute hand reaches the full radius.
            double param = 2.0d * Math.PI * time.Minute / 60.0d;
            g.DrawLine(pendot, cx, cy, cx + (float)Math.Sin(param) * r1, cy - (float)Math.Cos(param) * r1);
            // The hour hand is half as long and turns once every 720 minutes. At 15:00 the angle
            // is 2π·900/720 = 2.5π, which points the same way as 3 o'clock.
            param = 2.0d * Math.PI * (60 * time.Hour + time.Minute) / (60 * 12);
            g.DrawLine(pendot, cx, cy, cx + (float)Math.Sin(param) * r1 / 2, cy - (float)Math.Cos(param) * r1 / 2);
        }
    }    
    /// <summary>
    /// Draws an etched frame. A dark rectangle stops one pixel short on the right and bottom, with
    /// light lines just inside its top and left edges and along the last column and row of rt.
    /// </summary>
    internal static void DrawBorder3D( Graphics g, Rectangle rt ) {

        g.DrawRectangle( SystemPens.ControlDark, rt.X,  rt.Y, rt.Width-2,  rt.Height-2 );
        g.DrawLine( SystemPens.ControlLightLight, rt.X+1, rt.Y+1, rt.Right-3, rt.Y+1 );
        g.DrawLine( SystemPens.ControlLightLight, rt.X+1, rt.Y+1, rt.X+1, rt.Bottom-3 );
        g.DrawLine( SystemPens.ControlLightLight, rt.X, rt.Bottom-1, rt.Right-1, rt.Bottom-1 );
        g.DrawLine( SystemPens.ControlLightLight, rt.Right-1, rt.Y, rt.Right-1, rt.Bottom-1 );
    }                                                                      
    /// <summary>
    /// Enables the bar only when enable is true and there is somewhere to scroll. That holds when
    /// the value is above the minimum, which keeps the bar usable for scrolling back, or when a
    /// page is smaller than the range.
    /// </summary>
    internal static void CheckScroll(ScrollBar scroll, bool enable) {
        scroll.Enabled = enable &&
           ( scroll.Value > scroll.Minimum ||
             scroll.LargeChange < scroll.Maximum - scroll.Minimum );
    }    
    /// <summary>
    /// Turns a day into a single flag bit, 1 &lt;&lt; day number, so Sunday (0) gives 1 and
    /// Saturday (6) gives 64.
    /// </summary>
    public static DaysOfWeek ToDaysOfWeek(this DayOfWeek dow) {
        return (DaysOfWeek)(1 << (int)dow);
    }    
    internal static GraphicsPath RoundedRectangle( int x, int y, int width, int height, int roundLen ) {
        return RoundedRectangle(new Rectangle(x, y, width, height), roundLen);
    }    
    /// <summary>
    /// Builds an outline clockwise from just after the top-left corner, with a quarter arc of
    /// radius roundLen in each corner; the last arc ends where the first line starts. The straight
    /// edges have positive length only when roundLen is at most half the width and height. The
    /// caller owns the returned path and must dispose it.
    /// </summary>
    internal static GraphicsPath RoundedRectangle( Rectangle rt, int roundLen ) {

        GraphicsPath path = new GraphicsPath();
        path.AddLine(rt.Left+roundLen, rt.Top, rt.Right-roundLen, rt.Top);
        path.AddArc(rt.Right-2*roundLen, rt.Top, 2*roundLen, 2*roundLen, 270, 90);
        path.AddLine(rt.Right, rt.Top+roundLen, rt.Right, rt.Bottom-roundLen);
        path.AddArc(rt.Right-2*roundLen, rt.Bottom-2*roundLen, 2*roundLen, 2*roundLen, 0, 90);
        path.AddLine(rt.Right-roundLen, rt.Bottom, rt.Left+roundLen, rt.Bottom);
        path.AddArc(rt.Left, rt.Bottom-2*roundLen, 2*roundLen, 2*roundLen, 90, 90);
        path.AddLine(rt.Left, rt.Bottom-roundLen, rt.Left, rt.Top+roundLen);
        path.AddArc(rt.Left, rt.Top, 2*roundLen, 2*roundLen, 180, 90);
        return path;
    }                       
	/// <summary>
	/// Returns right-aligned, right-to-left message box options when the control, or its nearest
	/// ancestor whose RightToLeft is not Inherit, is set to Yes. A null control yields no options.
	/// </summary>
	internal static MessageBoxOptions CalcMsgOptions(Control control) {
	    MessageBoxOptions options = 0;
	    RightToLeft rtol = RightToLeft.Inherit;
		if (control != null)
	        rtol = control.RightToLeft;
	    // Climbs the parent chain while the value is still Inherit.
	    for (Control ctl = control; rtol == RightToLeft.Inherit && ctl != null; ctl = ctl.Parent, rtol = ctl.RightToLeft) {}
	    if (rtol == RightToLeft.Yes)
	        options |= MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
	    return options;
	}		   
}
}

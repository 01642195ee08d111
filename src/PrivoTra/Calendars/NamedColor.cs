/*
 * Pairs a colour with a caption for categories and busy states, and holds such pairs in a
 * collection. When an item's Color or Caption changes, or an item is added or removed, the
 * collection asks its calendar to resync the busy and category display, reaching it through the
 * item's coll back-reference. Each item can also draw 16x16 busy and category icons, and a type
 * converter lets the designer write an item as a call to the public colour-and-caption
 * constructor.
 */
using System;
using PrivoTra.Core;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.Remoting.Messaging;

namespace PrivoTra.Calendars {
/// <summary>
/// Represents a color-caption-pair.<br />
/// </summary>
/// <remarks>
/// You can use NamedColors instances to specify constant colors e.g. for categories and
/// busy states. While <b>Color</b> specifies the categories color, <b>Caption</b> the displayed name.
/// </remarks>
[ComVisible(true)]
[DesignTimeVisible(false)]
[ToolboxItem(false)]
[DefaultProperty("Color")]
[TypeConverter(typeof(Converter))]
public class NamedColor {
    const int busySize = 16;
    const int categorySize = 16;
    
    /// <summary>
    /// Back-reference to the owning collection, set on insertion and cleared before removal; while
    /// it is null, edits notify no one.
    /// </summary>
    internal NamedColorCollection coll;
    Color color = Color.Empty;
    /// <summary>
    /// Starts empty rather than null; both constructors and the setter keep Caption non-null.
    /// </summary>
    string caption = "";

    /// <summary>
    /// Constructor
    /// </summary>
    public NamedColor() {
    }
    
    /// <summary>
    /// See <see cref="Caption"/> and <see cref="Color"/>.
    /// </summary>
    /// <param name="color">Category color</param>
    /// <param name="caption">Category name (caption)</param>
    public NamedColor(Color color, string caption) {
        if (caption == null)
            throw new ArgumentNullException("caption");
        this.caption = caption;
        this.color = color;
    }
    
    /// <summary>
    /// The caption becomes the HTML text of colorName, which is a colour name for named colours and
    /// hex such as #FF8000 otherwise, while color sets the drawn colour.
    /// </summary>
    internal NamedColor(Color color, Color colorName) {
        this.caption = ColorTranslator.ToHtml(colorName);
        this.color = color;
    }

    /// <summary>
    /// Returns <see cref="Caption"/>.
    /// </summary>
    /// <returns>Returns the instance's Caption.</returns>
    public override string ToString() {
        return Caption;
    }
    
    /// <summary>
    /// Category color.
    /// </summary>
    [Category("Appearance")]
    [Description("Determines busy/free state or a category.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Color Color {
        get { 
            return color;
        }
        set {
            // An unchanged value returns early and triggers no resync. Color equality also
            // compares the name and kind, so assigning Color.Red over a plain ARGB 255,0,0 value
            // still counts as a change.
            if (color == value)
                return;
            color = value;
            change();
        }
    }
    
    /// <summary>
    /// A named color title displayed at right-side of a list
    /// </summary>
    [Category("Appearance")]
    [Description("A named color title displayed at right-side of a list")]
    [Localizable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Caption {
        get { 
            return caption;
        }
        set {
            if (value == null)
                throw new ArgumentNullException("value");
            if (caption == value)
                return;
            caption = value;
            change();
        }
    }

    /// <summary>
    /// Passes a change on to the owning collection, which resyncs its calendar; nothing happens for
    /// an item that is not in a collection.
    /// </summary>
    void change() {
        if (coll != null)
            coll.resync();
    }

    /// <summary>
    /// Busy bitmap, 16x16.
    /// </summary>
    public Bitmap CreateBusyBitmap() {
        // Returns a new bitmap owned by the caller. It has a one-pixel darker border around a
        // 14x14 fill, shaded left to right from Color to a slightly darker tone.
        Bitmap bmp = new Bitmap(16, 16);
        using (Pen pen = new Pen(ControlPaint.Dark(Color)))
        using (Brush br = new LinearGradientBrush(
                    new Point(1, 1), new Point(15, 1), Color, ControlPaint.Dark(Color, 0.04f)))
        using (Graphics g = Graphics.FromImage(bmp)) {
            g.DrawRectangle(pen, 0, 0, 15, 15);
            g.FillRectangle(br, 1, 1, 14, 14);
        }
        return bmp;
    }
    
    /// <summary>
    /// Category bitmap, 16x16.
    /// </summary>
    public Bitmap CreateCategoryBitmap() {
        Bitmap bmp = new Bitmap(16, 16);
        // The 15x15 rounded outline with 3-pixel corners leaves the last row and column free for
        // the pen. Anti-aliasing smooths the corners, and the fill shades top to bottom to a
        // darker tone than the busy icon uses.
        using (GraphicsPath gp = CalendarTools.RoundedRectangle(0, 0, 15, 15, 3))
        using (Pen pen = new Pen(ControlPaint.Dark(Color)))
        using (Brush br = new LinearGradientBrush(
                    new Point(1, 1), new Point(1, 15), Color, ControlPaint.Dark(Color, 0.2f)))
        using (Graphics g = Graphics.FromImage(bmp)) {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.FillRectangle(Brushes.Transparent, 0, 0, 16, 16);
            g.FillPath(br, gp);
            g.DrawPath(pen, gp);
        }
        return bmp;
    }
    
    /// <summary>
    /// Lets the Windows Forms designer serialize an item as new NamedColor(color, caption) code.
    /// </summary>
    internal class Converter: ExpandableObjectConverter {
        /// <summary>
        /// Parameter types of the public constructor. GetConstructor finds only public
        /// constructors, so the internal colour-pair constructor is never chosen.
        /// </summary>
        static readonly Type[] constPars = new Type[] { typeof(Color), typeof(string) };
        
        public override bool CanConvertTo(ITypeDescriptorContext ctx, Type t) {
            return t == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) ?
               true : base.CanConvertTo(ctx, t);
        }    
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
           object value, Type destinationType) {
            if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) {
                NamedColor holiday = (NamedColor)value;
                Type[] constPars = Converter.constPars;
                object[] pars = new object[] { holiday.Color, holiday.Caption };
                System.Reflection.ConstructorInfo cInfo = typeof(NamedColor).GetConstructor(constPars);
                // The true flag marks the descriptor as complete, so the designer emits no further
                // property assignments after the constructor call.
                return new System.ComponentModel.Design.Serialization.InstanceDescriptor(cInfo, pars, true);
            }
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}

/// <summary>
/// A collection of named colors
/// </summary>
public class NamedColorCollection: ObjectCollection<NamedColor> {

    /// <summary>
    /// Calendar that is told to resync when the items change; while it is null, changes go nowhere.
    /// </summary>
    internal ComboCalendar calendar;
        
    /// <summary>
    /// Adopts the item before resyncing, so later edits to the item also reach this collection.
    /// </summary>
    protected override void OnInserted(int index, NamedColor item) {
        item.coll = this;
        resync();
    }
    
    /// <summary>
    /// Drops the back-reference before removal, so a removed item no longer triggers resyncs. The
    /// resync itself waits for OnDeleted, when the list no longer holds the item.
    /// </summary>
    protected override void OnDeleting(int index, NamedColor item) {
        item.coll = null;
    }
    protected override void OnDeleted(NamedColor item) {
        resync();
    }
    
    internal void resync() {
        if (calendar != null)
            calendar.resyncBusyCategory();
    }
}
}

/*
 * A clickable show/hide details toggle that paints one of six state bitmaps next to its caption
 * and raises ExpandedChanged only when Expanded really changes. The mouse and keyboard handlers
 * record hover, button and key state in fields, and SetImage turns those fields into the bitmap to
 * draw. Bitmaps are built at scale 1 by the constructor, then again by ScaleControl or a system
 * colour change, at the accumulated scale (Mono does not scale a form whose factor is 1). Until
 * SetImage has picked one, OnPaint draws nothing, not even the text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ralbevio.AppLife.Update.Controller.Properties;

namespace AppLife.Update.Controller.Internal
{
  [DefaultEvent("ExpandedChanged")]
  internal class ExpandableDetailsControl : Control
  {
    /// <summary>
    /// A single shared key identifies the ExpandedChanged delegates in each instance's Events list.
    /// </summary>
    private static readonly object ExpandedChangedEvent = new object();
    private bool
      _expanded,
      _mouseIn,
      _keyDown,
      _currentlyPressed;
    /// <summary>
    /// Flags for the Left and/or Right buttons currently held over the control; other buttons are
    /// never recorded.
    /// </summary>
    private MouseButtons _mouseState;
    private Bitmap
      _collapsedImage,
      _collapsedButtonPressedImage,
      _collapsedButtonHotImage,
      _expandedImage,
      _expandedButtonPressedImage,
      _expandedButtonHotImage,
      _currentImage;
    /// <summary>
    /// The product of every scaling ratio applied so far, starting at 1 by 1; for example, passes
    /// at 1.25 and then 1.2 give 1.5.
    /// </summary>
    private SizeF scaleDimensions;
    private IContainer components;

    public ExpandableDetailsControl()
      : base()
    {
      this.InitializeComponent();
      // Selectable lets the control take focus, and the double buffering avoids flicker when state
      // changes force a repaint.
      this.SetStyle(ControlStyles.Selectable | ControlStyles.OptimizedDoubleBuffer, true);
      this.SetStyle(ControlStyles.StandardDoubleClick, false);
      this.scaleDimensions = new SizeF(1f, 1f);
      this.Text = Resources.Form_ShowDetails;
      this.LoadData();
      this.SetImage();
    }

    protected override void ScaleControl(SizeF ratio, BoundsSpecified specified)
    {
      base.ScaleControl(ratio, specified);
      // Ratios multiply into the running total, so repeated scaling passes compound. The rebuilt
      // bitmaps are new references, so SetImage always repaints afterwards.
      this.scaleDimensions.Width *= ratio.Width;
      this.scaleDimensions.Height *= ratio.Height;
      this.LoadData();
      this.SetImage();
    }

    private void LoadData()
    {
      if (_collapsedImage != null) _collapsedImage.Dispose();
      if (_collapsedButtonPressedImage != null) _collapsedButtonPressedImage.Dispose();
      if (_collapsedButtonHotImage != null) _collapsedButtonHotImage.Dispose();
      if (_expandedImage != null) _expandedImage.Dispose();
      if (_expandedButtonPressedImage != null) _expandedButtonPressedImage.Dispose();
      if (_expandedButtonHotImage != null) _expandedButtonHotImage.Dispose();
      ThemeIcons.CreateStateBitmaps(
        out this._collapsedImage,
        out this._expandedImage,
        out this._collapsedButtonHotImage,
        out this._expandedButtonHotImage,
        out this._collapsedButtonPressedImage,
        out this._expandedButtonPressedImage,
        this.scaleDimensions);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (_collapsedImage != null)
          _collapsedImage.Dispose();
        if (_collapsedButtonPressedImage != null)
          _collapsedButtonPressedImage.Dispose();
        if (_collapsedButtonHotImage != null)
          _collapsedButtonHotImage.Dispose();
        if (_expandedImage != null)
          _expandedImage.Dispose();
        if (_expandedButtonPressedImage != null)
          _expandedButtonPressedImage.Dispose();
        if (_expandedButtonHotImage != null)
          _expandedButtonHotImage.Dispose();
        if (components != null)
          components.Dispose();
      }
      base.Dispose(disposing);
    }

    [Category("Property")]
    [DefaultValue(false)]
    [Description("Indicates whether the details have been expanded.")]
    public bool Expanded
    {
      get { return this._expanded; }
      set
      {
        // Setting the current value does nothing, so a listener that resizes the form runs exactly
        // once per real toggle.
        if (value == this._expanded)
          return;
        // The caption, the image and the field all change before the event is raised, so handlers
        // see the new state.
        if (value)
          this.Text = Resources.Form_HideDetails;
        else
          this.Text = Resources.Form_ShowDetails;
        this._expanded = value;
        this.SetImage();
        this.OnExpandedChanged(EventArgs.Empty);
      }
    }

    protected override void OnGotFocus(EventArgs e)
    {
      base.OnGotFocus(e);
      this.Invalidate();
    }

    protected override void OnLostFocus(EventArgs e)
    {
      base.OnLostFocus(e);
      this.Invalidate();
    }

    protected override void OnSystemColorsChanged(EventArgs e)
    {
      base.OnSystemColorsChanged(e);
      LoadData();
      this.SetImage();
    }

    protected override void OnClick(EventArgs e)
    {
      base.OnClick(e);
      // Mouse clicks and the Space and Enter key-up handlers all toggle through here.
      this.Expanded = !this.Expanded;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      Rectangle textRectangle = new Rectangle();
      base.OnPaint(e);
      if (this._currentImage != null)
      {
        e.Graphics.DrawImageUnscaled(this._currentImage, Point.Empty);
        // The vertical text offset is 4 pixels times the accumulated height scale, so 4 × 1.5
        // gives 6. Text starts 2 pixels right of the image and fills the rest of the client area
        // on a single line.
        int leftPadding = (int)Math.Round(4 * scaleDimensions.Height);
        int textStartOffset = 2;
        textRectangle = new Rectangle(this._currentImage.Width + textStartOffset, leftPadding, this.ClientSize.Width - this._currentImage.Width - textStartOffset, this.ClientSize.Height - leftPadding);
        TextRenderer.DrawText(e.Graphics, this.Text, this.Font, textRectangle, this.ForeColor, this.BackColor, TextFormatFlags.SingleLine);
        if (this.Focused)
        {
          // The focus rectangle hugs the measured caption rather than the whole text area.
          Size size = TextRenderer.MeasureText(e.Graphics, this.Text, this.Font, textRectangle.Size, TextFormatFlags.SingleLine);
          ControlPaint.DrawFocusRectangle(e.Graphics, new Rectangle(textRectangle.Location, size));
        }
      }
    }

    protected override void OnMouseEnter(EventArgs e)
    {
      base.OnMouseEnter(e);
      this._mouseIn = true;
      this.SetImage();
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);
      this._mouseIn = false;
      this.SetImage();
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      // Hover is recomputed from the pointer position on each move, so moving out while a button
      // is held drops the pressed look.
      bool mouseIn = new Rectangle(Point.Empty, this.ClientSize).Contains(e.X, e.Y);
      if (mouseIn != this._mouseIn)
      {
        this._mouseIn = mouseIn;
        this.SetImage();
      }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      // Only Left and Right count as pressing; taking focus here makes the control show its focus
      // rectangle.
      if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
      {
        this.Focus();
        this._mouseState |= e.Button;
      }
      this.SetImage();
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
        this._mouseState &= ~e.Button;
      this.SetImage();
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);
      // Space and Enter keep separate flags, so each key shows the pressed image from key down to
      // key up and toggles on key up.
      if (e.KeyCode == Keys.Space)
      {
        this._keyDown = true;
        this.SetImage();
      }
      else if (e.KeyCode == Keys.Return)
      {
        this._currentlyPressed = true;
        this.SetImage();
      }
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
      base.OnKeyUp(e);
      if (e.KeyCode == Keys.Space)
      {
        this._keyDown = false;
        // Going through OnClick also raises the Click event, just as a mouse click does.
        this.OnClick(EventArgs.Empty);
      }
      else if (e.KeyCode == Keys.Return)
      {
        this._currentlyPressed = false;
        this.OnClick(EventArgs.Empty);
      }
    }

    private void SetImage()
    {
      Bitmap currentImage = null;
      // The priority order is: Space held, then a mouse button held with the pointer inside, then
      // Enter held, then hover, and otherwise the resting image. The expanded and collapsed sets
      // use the same order. For example, holding a button and dragging outside gives the resting
      // image.
      if (this.Expanded)
      {
        if (this._keyDown)
          currentImage = this._expandedButtonPressedImage;
        else if (this._mouseState != MouseButtons.None && this._mouseIn)
          currentImage = this._expandedButtonPressedImage;
        else if (this._currentlyPressed)
          currentImage = this._expandedButtonPressedImage;
        else if (this._mouseIn)
          currentImage = this._expandedButtonHotImage;
        else
          currentImage = this._expandedImage;
      }
      else
      {
        if (this._keyDown)
          currentImage = this._collapsedButtonPressedImage;
        else if (this._mouseState != MouseButtons.None && this._mouseIn)
          currentImage = this._collapsedButtonPressedImage;
        else if (this._currentlyPressed)
          currentImage = this._collapsedButtonPressedImage;
        else if (this._mouseIn)
          currentImage = this._collapsedButtonHotImage;
        else
          currentImage = this._collapsedImage;
      }
      // Comparing references means a repaint is requested only when a different bitmap is chosen.
      if ((Object)this._currentImage != (Object)currentImage)
      {
        this._currentImage = currentImage;
        this.Invalidate();
      }
    }

    protected virtual void OnExpandedChanged(EventArgs e)
    {
      // A null entry means no handlers are attached, so nothing is raised.
      EventHandler eh = (EventHandler)this.Events[ExpandedChangedEvent];
      if (eh != null)
        eh(this, e);
    }

    public event EventHandler ExpandedChanged
    {
      add { this.Events.AddHandler(ExpandedChangedEvent, value); }
      remove { this.Events.RemoveHandler(ExpandedChangedEvent, value); }
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // DetailsControl
      // 
      this.Name = "DetailsControl";
      this.Size = new System.Drawing.Size(105, 22);
      this.ResumeLayout(false);

    }

    #endregion
  }
}

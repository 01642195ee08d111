/*
 * Shows an update error message in a fixed-size dialog. Only when the display level is
 * ShowExceptionMessage does it fill in the exception chain from ExceptionFormatter and reveal the
 * expander. Each time the expander toggles, the form grows or shrinks by the height of the details
 * panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ralbevio.AppLife.Update.Controller;

namespace AppLife.Update.Controller.Internal
{
  internal partial class BasicUpdateErrorForm : Form
  {
    public BasicUpdateErrorForm(string message, Exception exception, ErrorDisplayLevel displayLevel)
    {
      this.InitializeComponent();
      this.CancelButton = this.btnCancel;
      int originalTopHeight = this.pnlTop.Height;
      this.lblDetail.Text = message;
      // Grows the form by however much the top panel's height changed once the message was set;
      // for example, a panel going from 80 to 110 adds 30.
      this.Height += this.pnlTop.Height - originalTopHeight;
      if (displayLevel == ErrorDisplayLevel.ShowExceptionMessage)
      {
        this.txtErrorDetails.Text = ExceptionFormatter.Format(exception);
        this.detailsControl.Visible = true;
      }
    }

    private void OnExpandedChanged(object sender, EventArgs e)
    {
      this.UpdateDetailsPanel();
    }

    protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
    {
      base.ScaleControl(factor, specified);
      this.txtErrorDetails.Left = 9;
      this.txtErrorDetails.Width = 318;
      this.txtErrorDetails.Top = 6;
      this.txtErrorDetails.Height = 50;
    }

    private void UpdateDetailsPanel()
    {
      if (this.detailsControl.Expanded)
      {
        // Height is added before the panel is shown and removed after it is hidden, so each toggle
        // restores the previous size.
        this.Height += this.pnlErrorDetails.Height;
        this.pnlErrorDetails.Visible = true;
        return;
      }
      this.pnlErrorDetails.Visible = false;
      this.Height -= this.pnlErrorDetails.Height;
    }
  }
}

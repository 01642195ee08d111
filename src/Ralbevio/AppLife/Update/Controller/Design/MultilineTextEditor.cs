/*
 * Design-time editor that edits a string property in a drop-down multiline text box.
 */
namespace Ralbevio.AppLife.Update.Controller.Design
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    internal class MultilineTextEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Shows a 300 by 100 word-wrapped text box with a vertical scroll bar and returns its text
        /// once the drop-down closes. Without an editor service the value comes back unchanged; the
        /// cast expects value to be a string or null.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (provider == null) { throw new System.ArgumentNullException("provider"); }

            IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)
                provider.GetService(typeof(IWindowsFormsEditorService));
            if (edSvc == null) { return value; }

            TextBox tb = new TextBox();
            tb.Multiline = true;
            tb.Size = new Size(300, 100);
            tb.ScrollBars = ScrollBars.Vertical;
            tb.WordWrap = true;
            tb.Text = (string)value;
            edSvc.DropDownControl(tb);

            return tb.Text;
        }
    }
}

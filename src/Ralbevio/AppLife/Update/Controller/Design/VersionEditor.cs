/*
 * Design-time drop-down editor for a Version property, hosted in a VersionEditorControl.
 */
namespace Ralbevio.AppLife.Update.Controller.Design
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using Properties;

    internal class VersionEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
        /// <summary>
        /// The control starts from the current Version and the instance's UseHostAssemblyVersion
        /// flag, which stays false when the context is missing or its instance is not an
        /// UpdateController. Whatever BuildVersion holds when the drop-down closes becomes the new
        /// value; without an editor service the value is returned unchanged.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (provider == null) { throw new System.ArgumentNullException("provider"); }
            IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)
                provider.GetService(typeof(IWindowsFormsEditorService));
            if (edSvc == null) { return value; }

            bool existingValue = false;

            if (context != null)
            {
                UpdateController c = context.Instance as UpdateController;
                if (c != null)
                {
                    existingValue = c.UseHostAssemblyVersion;
                }
            }

            VersionEditorControl control = new VersionEditorControl((Version)value, existingValue);
            edSvc.DropDownControl(control);
            return control.BuildVersion;
        }
    }
}

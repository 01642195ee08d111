/*
 * Lets a designer property grid edit a Version as text, parsing strings into Version and
 * formatting a Version back into a string. In design mode, when the edited UpdateController is set
 * to use the host assembly version, the grid shows a resource text instead of the number. Other
 * source or destination types fall back to the base converter.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Ralbevio.AppLife.Update.Controller;
using Ralbevio.AppLife.Update.Controller.Properties;

namespace AppLife.Update.Controller.Internal
{
    /// <summary>
    /// Type converter to allow it to be shown in property grid.
    /// </summary>
    internal class VersionTypeConverter : TypeConverter
    {
        public VersionTypeConverter() { }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only allow conversion from strings.
            if (sourceType == typeof(string))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Only allow conversion to strings.
            if (destinationType == typeof(string))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            // Parsing is left to the Version constructor, so text such as "1.2" works but
            // malformed text throws.
            if (text != null)
                return new Version(text);

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                var version = value as Version;

                // If we have a version, convert it to a string.
                if (version != null)
                {
                    // On the designer, when the Host assembly's version is used, return a string saying so.
                    if (context != null)
                    {
                        var controller = context.Instance as UpdateController;
                        // All conditions must hold: the instance is an UpdateController with a
                        // site, it is in design mode, and UseHostAssemblyVersion is set. Otherwise
                        // the real number is shown even in the designer.
                        if (controller != null && controller.Site != null && controller.Site.DesignMode && controller.UseHostAssemblyVersion)
                            return Resources.HostAssemblyVersion;
                    }

                    // Version.ToString prints only the components that were set, so a version
                    // parsed from "1.2" shows as "1.2".
                    return version.ToString();
                }
            }

            // For everything else, use the default behavior.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}

/*
 * Property category and description attributes that treat the text they are given as a key, and
 * look up the displayed string in the program's resource table.
 */
using System.ComponentModel;
using System.Resources;

namespace AppLife.Update.Controller.Internal
{
    internal sealed class LocalizedCategoryAttribute : CategoryAttribute
    {
        public LocalizedCategoryAttribute()
        {
        }

        public LocalizedCategoryAttribute(string category)
            : base(category)
        {
        }

        /// <summary>
        /// CategoryAttribute calls this with the category text when it builds its displayed
        /// category.
        /// </summary>
        protected override string GetLocalizedString(string value)
        {
            return global::Ralbevio.AppLife.Update.Controller.Properties.Resources.ResourceManager.GetString(value);
        }
    }

    internal sealed class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        public LocalizedDescriptionAttribute()
        { 
        }

        public LocalizedDescriptionAttribute(string description)
            : base(description)
        {
        }

        public override string Description
        {
            get
            {
                // The lookup runs on every read; a key missing from the resources makes
                // ResourceManager.GetString return null.
                return global::Ralbevio.AppLife.Update.Controller.Properties.Resources.ResourceManager.GetString(base.DescriptionValue);
            }
        }
    }
}

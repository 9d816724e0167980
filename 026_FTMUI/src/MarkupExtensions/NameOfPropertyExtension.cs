/*
 * XAML markup extension that checks that a named public property exists on Type and returns its
 * name, so a missing name fails when the markup is loaded.
 */
using System;
using System.Windows.Markup;

namespace FTM.UI.MarkupExtensions
{
    public class NameOfPropertyExtension : MarkupExtension
    {
        public Type Type { get; set; }

        public string Property { get; set; }

        public NameOfPropertyExtension()
        {
        }

        public NameOfPropertyExtension(Type type, string property)
        {
            Type = type;
            Property = property;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if ((Type == null) || string.IsNullOrEmpty(Property))
                throw new ArgumentException("Type and Property must be set.");

            // This lookup is case-sensitive and sees public properties only.
            var prop = Type.GetProperty(Property);
            if (prop == null)
                throw new ArgumentException(@"Property '" + Property + @"' not found on type '" + Type.FullName + "'.");

            return prop.Name;
        }
    }
}
